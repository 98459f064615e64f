/*
 * Turns mouse and touch input into panning, zooming and rotation of a chart area. Mouse down and
 * the pan-gesture begin store the view's plot origin in offsetX/offsetY and set panPoint. Later
 * mouse moves and pan-gesture updates push a clamped origin to the view's Pan, and mouse up or
 * leave clears panPoint so further moves stop panning. Ctrl+wheel and pinch change the view zoom,
 * but a pinch on a pie area pushes slices out from the centre instead. Rotation turns pie and
 * polar start angles and can flip a cartesian area's orientation, and PanZoomMode picks the axes
 * each input affects.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class ChartPanZoomController : ChartViewController
    {
        #region constructor

        public ChartPanZoomController()
        {
        }
        #endregion

        #region Public members

        /// <summary>
        /// Mouse pan, Ctrl+wheel and the pan gesture act horizontally for Default or Both and
        /// vertically for Vertical or Both. The zoom gesture has separate Horizontal, Vertical and
        /// Both cases and none for Default.
        /// </summary>
        public ChartPanZoomMode PanZoomMode
        {
            get
            {
                return panZoomMode;
            }
            set
            {
                panZoomMode = value;
            }
        }
     
        #endregion 

        #region IChartViewController members

        /// <summary>
        /// A press with any button records the start point, but OnMouseMove pans only while the
        /// left button is held.
        /// </summary>
        protected internal override ActionResult OnMouseDown(MouseEventArgs e)
        {
            InitializePanPoint(e.Location);

            return base.OnMouseDown(e);
        }

        protected internal override ActionResult OnMouseMove(MouseEventArgs e)
        {
            if (!(base.Area is CartesianArea))
            {
                return base.OnMouseMove(e);
            }
            // Panning needs the left button and a start point from OnMouseDown; after mouse up or
            // leave, moves pass straight to the base class.
            if (e.Button == MouseButtons.Left && panPoint.HasValue)
            {
                // offsetX still holds the plot origin from drag start, because it is not updated
                // while dragging. The new origin is therefore that start origin plus the total
                // pointer travel. It is clamped to −(axis width × (ZoomWidth − 1))..0 so the
                // zoomed plot never uncovers empty space. Example: width 400 and ZoomWidth 2 allow
                // −400..0, and a start origin of −100 dragged from x=300 to x=250 gives −150.
                double offsetXDelta1 = this.offsetX;
                if (this.PanZoomMode == ChartPanZoomMode.Default || this.PanZoomMode == ChartPanZoomMode.Both)
                {
                    offsetXDelta1 += (panPoint.Value.X - e.Location.X)*-1;
                    if (offsetXDelta1 > 0)
                        offsetXDelta1 = 0;
                    if (offsetXDelta1 < -base.Area.GetDefaultFirstAxis().Model.layoutSlot.Width * (base.Area.View.ZoomWidth - 1))
                    {
                        offsetXDelta1 = -base.Area.GetDefaultFirstAxis().Model.layoutSlot.Width * (base.Area.View.ZoomWidth - 1);
                    }
                }

                // The vertical origin follows the same rule, using the second axis height and
                // ZoomHeight.
                double offsetYDelta1 = this.offsetY;
                if (this.PanZoomMode == ChartPanZoomMode.Vertical || this.PanZoomMode == ChartPanZoomMode.Both)
                {
                    offsetYDelta1 += (panPoint.Value.Y - e.Location.Y) * -1;
                    if (offsetYDelta1 > 0)
                        offsetYDelta1 = 0;
                    if (offsetYDelta1 < -base.Area.GetDefaultSecondAxis().Model.layoutSlot.Height * (base.Area.View.ZoomHeight - 1))
                    {
                        offsetYDelta1 = -base.Area.GetDefaultSecondAxis().Model.layoutSlot.Height * (base.Area.View.ZoomHeight - 1);
                    }
                }
                // Both values are at or below zero and are passed to Pan as the new plot origin.
                base.Area.View.Pan(offsetXDelta1, offsetYDelta1);
            }

            return base.OnMouseMove(e);
        }

        protected internal override ActionResult OnMouseLeave(EventArgs e)
        {
            // Clearing the start point ends the drag, so moving back in with the button still down
            // does not pan until the next mouse down.
            ResetPanPoint();
            return base.OnMouseLeave(e);
        }

        protected internal override ActionResult OnMouseUp(MouseEventArgs e)
        {
            ResetPanPoint();
            return base.OnMouseUp(e);
        }

        protected internal override ActionResult OnMouseWheel(MouseEventArgs e)
        {
            // Zooming needs Ctrl held on a cartesian area. A standard wheel notch (Delta 120)
            // changes the zoom by 0.1 on each affected axis.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control && base.Area is CartesianArea)
            {
                IChartView view = base.Area.View;

                double zoomWidth = view.ZoomWidth;
                if (this.PanZoomMode == ChartPanZoomMode.Default || PanZoomMode == ChartPanZoomMode.Both)
                {
                    zoomWidth += e.Delta / 1200.0;
                }
                double zoomHeight = view.ZoomHeight;
                if (PanZoomMode == ChartPanZoomMode.Vertical || PanZoomMode == ChartPanZoomMode.Both)
                {
                    zoomHeight += e.Delta / 1200.0;
                }

                // The point under the cursor stays fixed. percentX is the cursor's fraction of the
                // currently zoomed plot width, and the new offset puts that same fraction under
                // the cursor in the resized plot. Example: slot X 0, width 400, zoom 1, origin 0
                // and cursor at 200 give 0.5; zoom 1.1 makes the virtual width 440 and the offset
                // 220 − 200 = 20.
                double pixelX = e.X - base.Area.AreaModel.LayoutSlot.X - view.PlotOriginX;
                double realAreaWidth = base.Area.AreaModel.LayoutSlot.Width * view.ZoomWidth;
                double percentX = pixelX / realAreaWidth;

                double virtualAreaWidth = base.Area.AreaModel.LayoutSlot.Width * zoomWidth;
                double offsetX = virtualAreaWidth * percentX - (e.X - base.Area.AreaModel.LayoutSlot.X);
                // Here offsets are positive distances, clamped to 0..width × (zoom − 1) and
                // negated in the Pan call; in the example the range is 0..40, so 20 stays. If
                // zoomWidth has dropped below 1, the upper bound is negative and ClampValue
                // returns 0.
                offsetX = this.ClampValue(offsetX, 0, base.Area.AreaModel.LayoutSlot.Width * (zoomWidth - 1));

                // The vertical offset uses the same computation with PlotOriginY and ZoomHeight.
                double pixelY = e.Y - base.Area.AreaModel.LayoutSlot.Y - view.PlotOriginY;
                double PlotAreaHeight = base.Area.AreaModel.LayoutSlot.Height * view.ZoomHeight;
                double percentY = pixelY / PlotAreaHeight;

                double virtualAreaHeight = base.Area.AreaModel.LayoutSlot.Height * zoomHeight;
                double offsetY = virtualAreaHeight * percentY - (e.Y - base.Area.AreaModel.LayoutSlot.Y);
                offsetY = this.ClampValue(offsetY, 0, base.Area.AreaModel.LayoutSlot.Height * (zoomHeight - 1));

                // clamp zoom parameters to avoid extreme zooms
                zoomWidth = this.ClampValue(zoomWidth, 1, 100);
                zoomHeight = this.ClampValue(zoomHeight, 1, 100);

                // The offsets above were computed from the zoom values before the 1..100 clamp.
                base.Area.View.Zoom(zoomWidth, zoomHeight);
                base.Area.View.Pan(-offsetX, -offsetY);

            }
            return base.OnMouseWheel(e);
        }

        protected internal override ActionResult OnZoomGesture(ZoomGestureEventArgs args)     
        {
            // A factor of 1 means no change, so the gesture is marked handled without touching the
            // view.
            if (args.ZoomFactor == 1)
            {
                args.Handled = true;
                return base.OnZoomGesture(args);
            }
            // currentZoom holds the factor of this gesture step; the view zoom is multiplied by it
            // and never drops below 1.
            currentZoom = args.ZoomFactor;

            // On a pie area a pinch moves every slice of the first series toward or away from the
            // centre instead of zooming.
            if (base.Area is PieArea && base.Area.Series.Count > 0)
            {
                PieSeries series = base.Area.Series[0] as PieSeries;
                foreach (PieDataPoint dp in series.DataPoints)
                {
                    // OffsetFromCenter is turned into a scale of 1 + offset, multiplied by the
                    // factor and clamped to 1..2, so the stored offset stays within 0..1. Example:
                    // offset 0.2 and factor 1.5 give 1.8, an offset of 0.8. Factor 0.5 gives 0.6,
                    // raised to 1, an offset of 0.
                    double currentZoom1 = dp.OffsetFromCenter + 1;
                    if (currentZoom1 <= 1)
                        currentZoom1 = 1;
                    currentZoom1 *= args.ZoomFactor;
                    if (currentZoom1 > 2)
                        currentZoom1 = 2;
                    if (currentZoom1 < 1)
                        currentZoom1 = 1;
                    dp.OffsetFromCenter = (currentZoom1 - 1);
                }
            }
            else
            {
                double zoomWidth = base.Area.View.ZoomWidth;
                double zoomHeight = base.Area.View.ZoomHeight;

                // The factor multiplies the current view zoom on the chosen axes, with a floor of
                // 1. Default matches no case and leaves the zoom as it is.
                switch (this.PanZoomMode)
                {
                    case ChartPanZoomMode.Horizontal:
                        base.Area.View.Zoom(Math.Max(1, zoomWidth * currentZoom), zoomHeight);
                        break;
                    case ChartPanZoomMode.Vertical:
                        base.Area.View.Zoom(zoomWidth, Math.Max(1, zoomHeight * currentZoom));
                        break;
                    case ChartPanZoomMode.Both:
                        base.Area.View.Zoom(Math.Max(1, zoomWidth * currentZoom), Math.Max(1, zoomHeight * currentZoom));
                        break;
                }
            }
            
            args.Handled = true;
           return  base.OnZoomGesture(args);
        }

        protected internal override ActionResult OnRotateGesture(RotateGestureEventArgs args)
        {
            // totalAngle sums the rotation of one gesture, from begin to end.
            if (args.IsBegin)
            {
                this.totalAngle = 0;
            }

            if (!args.IsBegin && !args.IsEnd)
            {
                // The gesture angle arrives in radians and is converted to degrees, and start
                // angles move opposite to it.
                double angle = args.Angle * 180/Math.PI;
                PieArea pieArea = base.Area as PieArea;
                if (pieArea != null && pieArea.Series.Count > 0)
                {
                    // Only the first series is rotated; it is cast directly to PieSeries and the
                    // changed range is assigned back through Range.
                    AngleRange range = ((PieSeries)pieArea.Series[0]).Range;
                    // A result outside 0..360 is wrapped by adding 360 and taking the remainder.
                    // Example: start 10 and angle 30 give −20, which becomes 340. A result of
                    // exactly 360 is kept as is.
                    if (range.startAngle - angle < 0 || range.startAngle - angle > 360)
                    {
                        range.StartAngle = (range.startAngle - angle + 360) % 360;
                    }
                    else
                    {
                        range.StartAngle = range.startAngle - angle;
                    }
                    ((PieSeries)pieArea.Series[0]).Range = range;
                }

                PolarArea polarArea = base.Area as PolarArea;
                if (polarArea != null)
                {
                    if (polarArea.StartAngle - angle < 0 || polarArea.StartAngle - angle > 360)
                    {
                        polarArea.StartAngle = (polarArea.StartAngle - angle + 360) % 360;
                    }
                    else
                    {
                        polarArea.StartAngle = polarArea.StartAngle - angle;
                    }
                }

                this.totalAngle += angle;
            }

            if (args.IsEnd)
            {
                // At gesture end, a total turn of more than 90 degrees either way swaps a
                // cartesian area between vertical and horizontal orientation. Smaller turns leave
                // it as it is.
                if (this.totalAngle > 90 || this.totalAngle < -90)
                {
                    CartesianArea cartesianArea = base.Area as CartesianArea;
                    if (cartesianArea != null)
                    {
                        if (cartesianArea.Orientation == Orientation.Vertical)
                        {
                            cartesianArea.Orientation = Orientation.Horizontal;
                   }
                        else
                        {
                            cartesianArea.Orientation = Orientation.Vertical;
                  }
                  }
              }
            }

            args.Handled = true;
            return base.OnRotateGesture(args);
        }

        protected internal override ActionResult OnPanGesture(PanGestureEventArgs args)
        {
            if (!(base.Area is CartesianArea))
            {
                return base.OnPanGesture(args);
            }
            
            // Begin stores the current plot origin as the running offset.
            if (args.IsBegin)
            {
                this.InitializePanPoint(args.Location);
            }

            if (!args.IsBegin && !args.IsEnd)
            {
                // Unlike the mouse drag, each update adds its own delta to the running
                // offsetX/offsetY. These are clamped to the same range as in OnMouseMove, but
                // against Axes[0] and Axes[1] rather than the default first and second axes.
                if (this.panZoomMode == ChartPanZoomMode.Default || this.panZoomMode == ChartPanZoomMode.Both)
                {
                    this.offsetX += args.Offset.Width;
                    if (this.offsetX > 0)
                        this.offsetX = 0;
                    if (this.offsetX < -base.Area.Axes[0].Model.layoutSlot.Width * (base.Area.View.ZoomWidth - 1))
                    {
                        this.offsetX = -base.Area.Axes[0].Model.layoutSlot.Width * (base.Area.View.ZoomWidth - 1);
                    }
                }

                if (this.panZoomMode == ChartPanZoomMode.Vertical || this.panZoomMode == ChartPanZoomMode.Both)
                {
                    this.offsetY += args.Offset.Height;
                    if (this.offsetY > 0)
                        this.offsetY = 0;
                    if (this.offsetY < -base.Area.Axes[1].Model.layoutSlot.Height * (base.Area.View.ZoomHeight - 1))
                    {
                        this.offsetY = -base.Area.Axes[1].Model.layoutSlot.Height * (base.Area.View.ZoomHeight - 1);
                    }
                }

              
                base.Area.View.Pan(this.offsetX, this.offsetY);

            }
            else if (args.IsEnd)
            {
                // End only clears the start point. The offsets keep the last origin until the next
                // begin or mouse down resets them.
                this.panPoint = null;
            }

            args.Handled = true;
           return  base.OnPanGesture(args);
        }

        #endregion

        #region Private members

        protected void ResetPanPoint()
        {
            panPoint = null;
        }
        /// <summary>
        /// Seeds offsetX/offsetY with the view's current plot origin so a new drag starts from
        /// where the chart already is. Setting panPoint marks a mouse drag as active.
        /// </summary>
        protected void InitializePanPoint(Point location)
        {
            Point plotPoint = new Point((int)base.Area.View.PlotOriginX, (int)base.Area.View.PlotOriginY);
            this.offsetX = base.Area.View.PlotOriginX;
            this.offsetY = base.Area.View.PlotOriginY;
            this.panPoint = location;
            panPoint.Value.Offset(plotPoint);
        }

        /// <summary>
        /// If maxValue is below minValue, minValue is returned.
        /// </summary>
        private double ClampValue(double value, double minValue, double maxValue)
        {
            return Math.Max(minValue, Math.Min(value, maxValue));
        }
        #endregion

        #region Memebers

        /// <summary>
        /// Pointer position at drag start; null when no mouse drag is active.
        /// </summary>
        System.Nullable<Point> panPoint;
        /// <summary>
        /// Factor of the latest zoom gesture step.
        /// </summary>
        double currentZoom = 1;
        /// <summary>
        /// Degrees turned so far in the current rotate gesture.
        /// </summary>
        double totalAngle = 0;
        /// <summary>
        /// Plot origin at drag start for mouse panning, and the running origin for pan gestures;
        /// the pan clamps keep it at or below 0.
        /// </summary>
        double offsetX = 0;
        double offsetY = 0;
        ChartPanZoomMode panZoomMode = ChartPanZoomMode.Default;

        #endregion

    }

}
