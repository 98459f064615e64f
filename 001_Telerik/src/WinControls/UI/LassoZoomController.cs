/*
 * Implements drag-to-zoom on a cartesian chart. A left press records a clipped start corner, and
 * left drags record the clipped current corner and ask for a repaint. While the button is held,
 * OnDraw returns the shared result, whose LassoZoomView paints the rectangle from
 * CreateLassoRectangle. Release turns the rectangle into a zoom and pan, and Escape cancels. The
 * wheel zooms around the cursor, and the ZoomAndPan overloads zoom horizontally to a percentage
 * range.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Telerik.Charting;
using System.ComponentModel;
using Telerik.WinControls.Analytics;

namespace Telerik.WinControls.UI
{
    public class LassoZoomController : ChartViewController
    {
        /// <summary>
        /// A single result is reused for every returned action. It carries the LassoZoomView that
        /// paints the lasso, and its ShouldInvalidate flag is reset before each return.
        /// </summary>
        private ViewResult result;

        public LassoZoomController()
        {
            this.result = new ViewResult(new LassoZoomView(this));
        }

        /// <summary>
        /// Both corners use Point.Empty to mean unset; OnDraw and OnMouseUp act only when both
        /// corners are set.
        /// </summary>
        public System.Drawing.Point MouseDownLocation { get; set; }

        public System.Drawing.Point MouseMoveLocation { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public bool ZoomOutUnderMouse { get; set; }

        protected internal override ActionResult OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Clipping keeps the start corner inside the cartesian plot rectangle.
                this.MouseDownLocation = this.ClipLocation(e.Location);
                result.ShouldInvalidate = true;
            }

            return base.OnMouseDown(e);
        }

        protected internal override ActionResult OnDraw(EventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Left) == 0 ||
                this.MouseDownLocation == Point.Empty ||
                this.MouseMoveLocation == Point.Empty) {
                return base.OnDraw(e);
            }

            // When the owner's parent is a ChartWrapper, the lasso is drawn only while that
            // wrapper's parent reports the mouse inside it.
            if (this.Area.Owner != null && this.Area.Owner.Parent != null && this.Area.Owner.Parent is ChartWrapper)
            {
                if (!((ChartWrapper)this.Area.Owner.Parent).Parent.ContainsMouse)
                {
                    return base.OnDraw(e);
                }
            }

            // OnDraw returns the result so its view paints the lasso, and the cleared flag means
            // drawing does not itself request another repaint.
            result.ShouldInvalidate = false;
            return result;
        }

        protected internal override ActionResult OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.MouseMoveLocation = this.ClipLocation(e.Location);
                result.ShouldInvalidate = true;
                return result;
            }

            return base.OnMouseMove(e);
        }

        protected internal override ActionResult OnMouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left ||
                this.MouseDownLocation == Point.Empty ||
                this.MouseMoveLocation == Point.Empty)
            {
                return base.OnMouseUp(e);
            }

            // If the press and the last drag position are equal, no zoom happens and the corners
            // are not reset.
            if (this.MouseDownLocation != this.MouseMoveLocation)
            {
                this.MouseMoveLocation = this.ClipLocation(e.Location);

                CartesianArea cartesianArea = this.Area.View.GetArea<CartesianArea>();
                if (cartesianArea != null)
                {
                    IChartView view = this.Area.View;
 
                    RectangleF rect = cartesianArea.GetCartesianClipRect();
                    // Taking Min and Max of each coordinate normalizes the rectangle for any drag
                    // direction; these use the start corner and the raw release position.
                    Point thisPoint = new Point(Math.Min(this.MouseDownLocation.X, e.X), Math.Min(this.MouseDownLocation.Y, e.Y));
                    Point thatPoint = new Point(Math.Max(this.MouseDownLocation.X, e.X), Math.Max(this.MouseDownLocation.Y, e.Y));

                    RectangleF clipRect = new RectangleF(thisPoint, new Size(thatPoint.X - thisPoint.X, thatPoint.Y - thisPoint.Y));
                
                    // New zoom is the current zoom times the plot-to-lasso width ratio. For
                    // example, a 400-wide plot at zoom 1 with a 100-wide lasso gives 4. A
                    // zero-width lasso gives infinity, which clamps to 100.
                    double zw = view.ZoomWidth * (rect.Width / clipRect.Width);
                    zw = this.ClampValue(zw, 1, 100);
                    
                    // The lasso's left edge is measured in the zoomed content and then scaled to
                    // the new zoom. Example: plot X 0, origin 0, zoom 1, width 400, lasso X 100
                    // gives normX 0.25. At zoom 4 the content is 1600 wide, so the offset is 400,
                    // clamped to the range 0 to 1200.
                    double panX = clipRect.X - rect.X - view.PlotOriginX;
                    double totalWidth = rect.Width * view.ZoomWidth;
                    double normX = panX / totalWidth;
                    double absoluteWidth = rect.Width * zw;
                    double relativeX = absoluteWidth * normX;
                    relativeX = this.ClampValue(relativeX, 0, rect.Width * (zw - 1));

                    // The vertical axis follows the same computation, using height, Y and
                    // PlotOriginY.
                    double zh = view.ZoomHeight * (rect.Height / clipRect.Height);
                    zh = this.ClampValue(zh, 1, 100);

                    double panY = clipRect.Y - rect.Y - view.PlotOriginY;
                    double totalHeight = rect.Height * view.ZoomHeight;
                    double normY = panY / totalHeight;
                    double absoluteHeight = rect.Height * zh;
                    double relativeY = absoluteHeight * normY;
                    relativeY = this.ClampValue(relativeY, 0, rect.Height * (zh - 1));

                    // Zoom is applied first; the pan is then set negated to the offset computed
                    // for the new zoom level.
                    this.Area.View.Zoom(zw, zh);  
                    this.Area.View.Pan(-relativeX, -relativeY);

                    RadControl owner = ((ChartWrapper)this.Area.View.Owner).ElementTree.Control as RadControl;

                    Telerik.WinControls.Analytics.ControlTraceMonitor.TrackAtomicFeature(owner, "Zoom", "");
                    Telerik.WinControls.Analytics.ControlTraceMonitor.TrackAtomicFeature(owner, "Pan", "");
                }

                // Clearing both corners ends the drag, so OnDraw stops painting the lasso.
                this.MouseDownLocation = this.MouseMoveLocation = Point.Empty;
            }
            
            result.ShouldInvalidate = true;
            return result;
        }

        protected internal override ActionResult OnKeyPress(KeyPressEventArgs e)
        {
            // Character 27 is Escape; it discards both corners, which cancels the lasso, and
            // requests a repaint.
            if (e.KeyChar == 27)
            {
                this.MouseDownLocation = Point.Empty;
                this.MouseMoveLocation = Point.Empty;
                result.ShouldInvalidate = true;
                return result;
            }

            return base.OnKeyPress(e);
        }

        /// <summary>
        /// Clamps each coordinate to the cartesian clip rectangle's edges, with the bounds
        /// truncated to int. Example: with rect (10,10,300,200), point (5,250) becomes (10,210).
        /// Without a cartesian area the point is returned unchanged.
        /// </summary>
        private Point ClipLocation(Point point)
        {
            CartesianArea cartesianArea = this.Area.View.GetArea<CartesianArea>();
            if (cartesianArea != null)
            {
                RectangleF rect = cartesianArea.GetCartesianClipRect();

                if (point.X < rect.X)
                {
                    point = new Point((int)(rect.X), point.Y);
                }
                if (point.X > rect.Width + rect.X)
                {
                    point = new Point((int)rect.Width + (int)rect.X, point.Y);
                }
                if (point.Y < rect.Y)
                {
                    point = new Point(point.X, (int)(rect.Y));
                }
                if (point.Y > rect.Height + rect.Y)
                {
                    point = new Point(point.X, (int)rect.Height + (int)rect.Y);
                }

            }

            return point;

        }

        /// <summary>
        /// Zooms and pans into the given range of values.
        /// </summary>
        public virtual void ZoomAndPan(Point from, Point to)
        {
            // Converts pixel X positions to percentages of the viewport width, ignoring Y. In a
            // 500-wide viewport, X values 100 and 300 become 20 and 60.
            if (from == to) {
                return;
            }
            
            this.ZoomAndPan((float)from.X / (float)this.Area.View.Viewport.Width * 100f, (float)to.X / (float)this.Area.View.Viewport.Width * 100f);
        }

        /// <summary>
        /// Zooms and pans horizontally between the given start (left side) and end (right side).
        /// </summary>
        /// <param name="from">Start offset (0-100)</param>
        /// <param name="to">End Offset (0-100)</param>
        public virtual void ZoomAndPan(float from, float to)
        {
            if (from == to) {
                return;
            }
            // Argument order does not matter because of Min and Abs. Example: 20 to 60 gives zoom
            // 100/40 = 2.5. In a 500-wide viewport the pan is 500 × 2.5 / 100 × 20 = 250.
            float top = Math.Min(from, to);
            double zoom = 100f / Math.Abs(to - from);
            double horizontalPan = this.Area.View.Viewport.Width * zoom / 100d * top;

            // Only the width is zoomed; height zoom is set back to 1.
            this.Area.View.Zoom(this.TruncateZoom((float)zoom), 1.0D);
            this.Area.View.Pan(-horizontalPan, 0);

            RadControl owner = ((ChartWrapper)this.Area.View.Owner).ElementTree.Control as RadControl;

            Telerik.WinControls.Analytics.ControlTraceMonitor.TrackAtomicFeature(owner, "Zoom", "");
            Telerik.WinControls.Analytics.ControlTraceMonitor.TrackAtomicFeature(owner, "Pan", "");
        }

        /// <summary>
        /// Builds a normalized rectangle from the two corners, whatever the drag direction.
        /// </summary>
        public virtual Rectangle CreateLassoRectangle()
        {
            Point start = this.MouseDownLocation;
            Point end = this.MouseMoveLocation;

            return new Rectangle(
                Math.Min(start.X, end.X),
                Math.Min(start.Y, end.Y),
                Math.Abs(start.X - end.X),
                Math.Abs(start.Y - end.Y));
        }

        protected internal override ActionResult OnMouseWheel(MouseEventArgs e)
        {
            // Each 120 units of wheel delta change both zooms by 0.1.
            IChartView view = this.Area.View;
            double zoomWidth = view.ZoomWidth;
            zoomWidth += e.Delta / 1200.0;

            double zoomHeight = view.ZoomHeight;

			zoomHeight += e.Delta / 1200.0;

            double panX = e.X - this.Area.AreaModel.LayoutSlot.X - view.PlotOriginX;
            double totalWidth = this.Area.AreaModel.LayoutSlot.Width * view.ZoomWidth;
            double normX = panX / totalWidth;
            
            double absoluteWidth = this.Area.AreaModel.LayoutSlot.Width * zoomWidth;
            // The pan keeps the content under the cursor in place. Example: slot X 0, width 400,
            // zoom 1, origin 0, e.X 200 and delta 120 give zoom 1.1 and normX 0.5. Content width
            // 440 gives 220 − 200 = 20, clamped to 0–40, so the pan is −20. If the zoom drops
            // below 1, the upper bound is negative and the pan clamps to 0.
            double relativeX = absoluteWidth * normX - (e.X - this.Area.AreaModel.LayoutSlot.X);
            relativeX = this.ClampValue(relativeX, 0, this.Area.AreaModel.LayoutSlot.Width * (zoomWidth - 1));
            
            double panY = e.Y - this.Area.AreaModel.LayoutSlot.Y- view.PlotOriginY;
            double totalHeight = this.Area.AreaModel.LayoutSlot.Height * view.ZoomHeight;
            double normY = panY / totalHeight;
            
            double absoluteHeight = this.Area.AreaModel.LayoutSlot.Height * zoomHeight;
            double relativeY = absoluteHeight * normY - (e.Y - this.Area.AreaModel.LayoutSlot.Y);
            relativeY = this.ClampValue(relativeY, 0, this.Area.AreaModel.LayoutSlot.Height * (zoomHeight - 1));
            
            // Zooms are clamped only after the pan offsets were computed from the unclamped
            // values.
            zoomWidth = this.ClampValue(zoomWidth, 1, 100);
            zoomHeight = this.ClampValue(zoomHeight, 1, 100);

            this.Area.View.Zoom(zoomWidth, zoomHeight);
            this.Area.View.Pan(-relativeX, -relativeY);
            return base.OnMouseWheel(e);
        }

        /// <summary>
        /// Keeps zoom in the same 1–100 range that ClampValue enforces elsewhere; subclasses may
        /// override it.
        /// </summary>
        protected virtual float TruncateZoom(float value)
        {
            if (value < 1.0f)
            {
                return 1.0f;
            }

            if (value > 100.0f)
            {
                return 100.0f;
            }

            return value;
        }

        /// <summary>
        /// If minValue exceeds maxValue, minValue is returned.
        /// </summary>
        private double ClampValue(double value, double minValue, double maxValue)
        {
            return Math.Max(minValue, Math.Min(value, maxValue));
        }

        /// <summary>
        /// The view carried by the shared result. It reads the owner's current corners on each
        /// Render and fills a half-transparent light-blue rectangle with a light-blue outline.
        /// </summary>
        private class LassoZoomView : IView
        {
            private LassoZoomController owner;

            public LassoZoomView(LassoZoomController owner)
            {
                this.owner = owner;
            }

            public void Render(object context)
            {
                Graphics graphics = context as Graphics;

                using (SolidBrush brush = new SolidBrush(Color.FromArgb(127, Color.LightBlue)))
                {
                    Rectangle lassoRectangle = this.owner.CreateLassoRectangle();
                    graphics.FillRectangle(brush, lassoRectangle);
                    graphics.DrawRectangle(Pens.LightBlue, lassoRectangle);
                }
            }
        }
    }
}
