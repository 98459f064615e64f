/*
 * Supplies the GDI+ side of chart rendering. It keeps the surface handed to Draw and exposes it as
 * a Graphics when it is one. It also measures plain and rotated label text and converts chart
 * geometry types to System.Drawing types. Initialize lays out smart labels through the first
 * SmartLabelsController in the view, using the view's client area as an integer rectangle.
 * Graphics stays null until Draw has stored a Graphics surface.
 */
namespace Telerik.WinControls.UI
{
    using System;
    using System.Drawing;
    using Telerik.Charting;

    ///<exclude/>	
	public class ChartRenderer : IChartRenderer
	{
        private object surface;
        private ChartArea area;
        
		public ChartRenderer(ChartArea area)
		{
            this.area = area;
        }
		
        protected virtual void Initialize()
        {
            // Only the first SmartLabelsController in the list is used; the return inside the loop
            // stops the search, so any later ones are ignored.
            SmartLabelsController smartLabelsController = null;
            for (int i = 0; i < area.View.Controllers.Count; i++)
            {
                smartLabelsController = area.View.Controllers[i] as SmartLabelsController;
                if (smartLabelsController != null)
                {
                    var clientBounds = area.View.ClientRectangle;

                    // Casting to int truncates fractional bounds, so a width of 99.8 becomes 99.
                    Rectangle clientRect = new Rectangle((int)clientBounds.X, (int)area.View.ClientRectangle.Y,
                            (int)area.View.ClientRectangle.Width, (int)area.View.ClientRectangle.Height);

                    smartLabelsController.CalculateLabelsPositions(area.View.Series, clientRect);
                    return;
                }
            }
        }
        
		public virtual void Draw(object context)
		{
            // A null context leaves the previously stored surface in place.
            if (context != null)
            {
                this.surface = context;
            }
        }

        public object Surface 
        {
            get { return this.surface; }
            internal set { this.surface = value; }
        }

        public Graphics Graphics
        {
			get { return this.Surface as Graphics; }
		}

		public virtual RadSize MeasureText(string text, object context)
		{
			SizeF size = Size.Empty;
			// Text is measured against a screen device context made from a null window handle, so
			// this works before Draw has stored any surface; context must be a Font for the cast
			// to succeed.
			using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				size = g.MeasureString(text, (Font)context);
			}
			return new RadSize(size.Width, size.Height);
		}

        public virtual RadSize MeasureRotatedLabels(string text, object context, double rotationAngle)
        {
            RadSize baseSize = this.MeasureText(text, context);

            // Starts from half the unrotated height and adds the rotated extent on top; a 40x10
            // label at 30 degrees gives 5 + cos30*10 + sin30*40 ≈ 33.66.
            double height = baseSize.Height / 2.0d;

            // Folds the angle into one half-turn, so 180 acts like 0 and 210 like 30; a negative
            // remainder, like 0, skips the rotation and leaves half the height.
            rotationAngle = rotationAngle % 180.0d;
            
            if (rotationAngle > 0.0d)
            {
                double angleInRadians = rotationAngle * RadMath.DegToRad;
                // Past 90 degrees the sine of the supplement and of the excess over 90 are used;
                // at 120 degrees the same 40x10 label gives 5 + sin60*40 + sin30*10 ≈ 44.64.
                if (rotationAngle <= 90)
                {                    
                    height += (Math.Cos(angleInRadians) * baseSize.Height) + (Math.Sin(angleInRadians) * baseSize.Width);                                        
                }
                else
                {                    
				    //reduce height component after 90 degrees - we need to estimate the widht of label for each arbitrary angle
                    height += (Math.Sin(Math.PI - angleInRadians) * baseSize.Width) + (Math.Sin(angleInRadians - Math.PI / 2) * baseSize.Height);                   
                }
            }
            
            // Only the height reflects the rotation; the width is returned unchanged.
            return new RadSize(baseSize.Width, height);
        }

        public virtual void Invalidate(object model)
        { }

        public float GetDistanceBetweenPoints(PointF start, PointF end)
        {
            // Euclidean distance; (0,0) to (3,4) gives 5.
            return (float)Math.Sqrt(Math.Pow(end.X - start.X, 2) + Math.Pow(end.Y - start.Y, 2));
        }

        public virtual DataPoint HitTest(int x, int y)
        {
            return null;
        }

        public static RectangleF ToRectangleF(RadRect rect)
        {
            return new RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }

        public static Rectangle ToRectangle(RadRect rect)
        {
            // Each component is rounded half away from zero, so 2.5 becomes 3 and -2.5 becomes -3,
            // where the default to-even rounding would give 2 and -2.
            return new Rectangle((int)Math.Round(rect.X, MidpointRounding.AwayFromZero), (int)Math.Round(rect.Y, MidpointRounding.AwayFromZero), (int)Math.Round(rect.Width, MidpointRounding.AwayFromZero), (int)Math.Round(rect.Height, MidpointRounding.AwayFromZero));
        }

        public static SizeF ToSizeF(RadSize size)
        {
            return new SizeF((float)size.Width, (float)size.Height);
        }

        public static Size ToSize(RadSize size)
        {
            return new Size((int)Math.Round(size.Width, MidpointRounding.AwayFromZero), (int)Math.Round(size.Height, MidpointRounding.AwayFromZero));
        }

        public static Point ToPoint(RadPoint point)
        {
            return new Point((int)Math.Round(point.X, MidpointRounding.AwayFromZero), (int)Math.Round(point.Y, MidpointRounding.AwayFromZero));
        }

        public static PointF ToPointF(RadPoint point)
        {
            return new PointF((float)point.X, (float)point.Y);
        }
	}
}
