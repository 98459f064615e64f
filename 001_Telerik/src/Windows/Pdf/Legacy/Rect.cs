/*
 * Provides mutable float rectangle and double point structs, with scaling and explicit conversions
 * to System.Drawing types.
 */
using System.Drawing;

namespace Telerik.Fixed.Legacy {
    /// <summary>
    /// A rectangle value in page units.
    /// </summary>
    public struct Rect {
        public Rect(float x, float y, float width, float height)
            : this() {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        /// <summary>
        /// Scales the location and the size alike.
        /// </summary>
        public void Scale(double scaleX, double scaleY) {
            // Each double factor is cast to float before multiplying. Because Rect is a struct,
            // calling Scale on a copy, such as one returned by a property, leaves the original
            // unchanged.
            this.X *= (float)scaleX;
            this.Y *= (float)scaleY;
            this.Width *= (float)scaleX;
            this.Height *= (float)scaleY;
        }

        public static explicit operator RectangleF(Rect rect) {
            // The four values are copied as they are, so a negative width or height is not
            // normalised.
            return new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }

    /// <summary>
    /// A point value in page units.
    /// </summary>
    public struct Point {
        public Point(double x, double y)
            : this() {
            this.X = x;
            this.Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public static explicit operator System.Drawing.Point(Point point) {
            // The int casts truncate toward zero, so (2.7, -2.7) becomes (2, -2).
            return new System.Drawing.Point((int)point.X, (int)point.Y);
        }
    }
}
