using System;

namespace Telerik.Charting
{
    /// <summary>
    /// A point in the chart's logical coordinates.
    /// </summary>
    public struct RadPoint
    {
        public double X;
        public double Y;

        public RadPoint(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }
    }

    /// <summary>
    /// A size in the chart's logical coordinates.
    /// </summary>
    public struct RadSize
    {
        public static readonly RadSize Empty = new RadSize();

        public double Width;
        public double Height;

        public RadSize(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }
    }

    /// <summary>
    /// A rectangle in the chart's logical coordinates; the layout slot of every model node.
    /// </summary>
    public struct RadRect
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public RadRect(double x, double y, double width, double height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// The rectangle spanned by two corners, in any order.
        /// </summary>
        public RadRect(RadPoint point1, RadPoint point2)
        {
            this.X = Math.Min(point1.X, point2.X);
            this.Y = Math.Min(point1.Y, point2.Y);
            this.Width = Math.Abs(point2.X - point1.X);
            this.Height = Math.Abs(point2.Y - point1.Y);
        }

        public RadRect(RadSize size)
            : this(0, 0, size.Width, size.Height)
        {
        }

        public double Left
        {
            get
            {
                return this.X;
            }
        }

        public double Top
        {
            get
            {
                return this.Y;
            }
        }

        public double Right
        {
            get
            {
                return this.X + this.Width;
            }
        }

        public double Bottom
        {
            get
            {
                return this.Y + this.Height;
            }
        }

        public RadPoint Location
        {
            get
            {
                return new RadPoint(this.X, this.Y);
            }
        }

        public RadSize Size
        {
            get
            {
                return new RadSize(this.Width, this.Height);
            }
        }

        public RadPoint Center
        {
            get
            {
                return new RadPoint(this.X + this.Width / 2, this.Y + this.Height / 2);
            }
        }

        public bool IsEmpty
        {
            get
            {
                return this.Width == 0 || this.Height == 0;
            }
        }

        /// <summary>
        /// A size is valid when both dimensions are finite and not negative.
        /// </summary>
        public bool IsSizeValid()
        {
            return this.Width >= 0 && this.Height >= 0 && !double.IsInfinity(this.Width) && !double.IsInfinity(this.Height) && !double.IsNaN(this.Width) && !double.IsNaN(this.Height);
        }

        /// <summary>
        /// Rounds the edges to whole pixels, so that neighbouring slots meet without gaps.
        /// </summary>
        public static RadRect Round(RadRect rect)
        {
            double x = Math.Round(rect.X);
            double y = Math.Round(rect.Y);
            return new RadRect(x, y, Math.Round(rect.Right) - x, Math.Round(rect.Bottom) - y);
        }

        /// <summary>
        /// A square of the smaller side, centred in the rectangle.
        /// </summary>
        public static RadRect ToSquare(RadRect rect)
        {
            double side = Math.Min(rect.Width, rect.Height);
            return new RadRect(rect.X + (rect.Width - side) / 2, rect.Y + (rect.Height - side) / 2, side, side);
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}, {3}", this.X, this.Y, this.Width, this.Height);
        }
    }

    /// <summary>
    /// A circle given by its centre and radius.
    /// </summary>
    public struct RadCircle
    {
        public RadPoint Center;
        public double Radius;

        public RadCircle(RadPoint center, double radius)
        {
            this.Center = center;
            this.Radius = radius;
        }

        public RadRect Bounds
        {
            get
            {
                return new RadRect(this.Center.X - this.Radius, this.Center.Y - this.Radius, this.Radius * 2, this.Radius * 2);
            }
        }
    }

    /// <summary>
    /// A line from a centre to a point at a given angle, in degrees.
    /// </summary>
    public struct RadPolarVector
    {
        public RadPoint Center;
        public RadPoint Point;
        public double Angle;
    }

    /// <summary>
    /// Math helpers shared by the chart's layout code.
    /// </summary>
    public static class RadMath
    {
        public const double Epsilon = 0.00000153;
        public const double DegToRad = Math.PI / 180;
        public const double RadToDeg = 180 / Math.PI;

        /// <summary>
        /// Two values are close when they differ by less than a small epsilon relative to their
        /// size, so repeated additions of a step still meet their target.
        /// </summary>
        public static bool AreClose(double value1, double value2)
        {
            if (value1 == value2)
            {
                return true;
            }

            double tolerance = (Math.Abs(value1) + Math.Abs(value2) + 10) * Epsilon;
            double delta = value1 - value2;
            return -tolerance < delta && tolerance > delta;
        }

        public static double Coerce(double value, double min, double max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>
        /// The point on a circle at the given angle; angles grow clockwise on screen, from the
        /// positive X direction.
        /// </summary>
        public static RadPoint GetArcPoint(double angle, RadPoint center, double radius)
        {
            double radians = angle * DegToRad;
            return new RadPoint(center.X + Math.Cos(radians) * radius, center.Y + Math.Sin(radians) * radius);
        }
    }
}
