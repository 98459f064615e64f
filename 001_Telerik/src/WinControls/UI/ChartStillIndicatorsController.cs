/*
 * Lets the user drag still-line indicators across a cartesian chart area and reads a series value
 * where an indicator crosses that series. A mouse down hit-tests the indicators and remembers the
 * one under the cursor in draggedIndicator. Each mouse move then stores the cursor position,
 * relative to the plot origin, in that indicator's Point and raises StillIndicatorMoving. Mouse up
 * raises StillIndicatorMoved and clears the drag. A nested view draws every indicator as a line
 * across the clip rectangle, carried by one shared ViewResult whose ShouldInvalidate flag each
 * handler sets. The mouse and draw handlers and the view do nothing when the area is not a
 * CartesianArea.
 */
namespace Telerik.WinControls.UI
{
    using System;
	using System.Drawing;
	using Charting;
	using System.Windows.Forms;

    /// <summary>
    /// Controls still line indicators for cartesian area.
    /// </summary>
	public class ChartStillIndicatorsController:ChartViewController
	{
        /// <summary>
        /// One ViewResult is created once and returned by the move and draw handlers; only its
        /// ShouldInvalidate flag changes between calls.
        /// </summary>
        protected ViewResult result;
        /// <summary>
        /// Set by OnMouseDown on a hit and cleared by OnMouseUp; while it is non-null, OnMouseMove
        /// moves this indicator.
        /// </summary>
        protected ChartStillIndicator draggedIndicator;
        ChartStillIndicatorCollection indicators;
        /// <summary>
        /// Extra pixels added on each side of an indicator's pen width when hit-testing, so a thin
        /// line is easier to grab.
        /// </summary>
        float additionalHitTestArea = 3f;

		public ChartStillIndicatorsController()
		{
            result = new ViewResult(new StillIndicatorsView(this));
            result.IsDirtyHost = true;
            indicators = new ChartStillIndicatorCollection();

		}
        /// <summary>
        /// Gets the collection of still indicators.
        /// </summary>
        public ChartStillIndicatorCollection Indicators
        {
            get
            {
                return this.indicators;
            }
        }

        /// <summary>
        /// Gets or sets the additional hit test area.
        /// </summary>
        public float AdditionalHitTestArea
        {
            get
            {
                return additionalHitTestArea;
            }
            set
            {
                additionalHitTestArea = value;
            }
        }

        /// <summary>
        /// Gets the current value of the specified indicator.
        /// </summary>
        /// <param name="indicator"></param>
        /// <param name="series"></param>
        /// <returns></returns>
        public double? GetIndicatorValue(ChartStillIndicator indicator, LineSeriesBase series)
        {
            // Returns null when the controller is not attached to a cartesian area; the
            // orientation then picks which screen axis the indicator crosses.
            CartesianArea are = this.Area as CartesianArea;
            if (are == null)
            {
                return null;
            }

            if (are.Orientation == Orientation.Vertical)
            {
                return GetVerticalIndicatorValue(indicator, series);
            }
            else
            {
                return GetHorizontalIndicatorValue(indicator, series);
            }

        }

        /// <summary>
        /// In horizontal orientation the indicator is a horizontal line, so the series is cut at a
        /// fixed Y. The value comes from the pair of neighbouring points whose layout Y values lie
        /// on either side of the indicator.
        /// </summary>
        private double? GetHorizontalIndicatorValue(ChartStillIndicator indicator, LineSeriesBase series)
        {
            CategoricalDataPoint v = null;
            CategoricalDataPoint w = null;
            // v becomes the last point whose offset Y is still greater than the indicator's Y; w
            // is the first point after that, and the loop stops there. If no point passes the
            // test, or every point does, one of them stays null and the method returns null.
            foreach (CategoricalDataPoint dp in series.DataPoints)
            {
                double top = dp.LayoutSlot.Y + 40;
                if (top > indicator.Point.Y)
                {
                    v = dp;
                }
                else
                {
                    w = dp;
                    break;
                }
            }
            if (v == null || w == null || v.CheckIsEmpty() || w.CheckIsEmpty())
            {
                return null;
            }
            // Solves a*x + b*y = c, the line through v and w, against v1*y = w1, a horizontal
            // line, by Cramer's rule. xI is the crossing X. If v and w share the same Y, then a is
            // 0 and c1 is 0, and an ArgumentException is thrown.
            double v1 = 11;
            double w1 = v1 * (indicator.Point.Y - 40);
            double a = w.layoutSlot.Y - v.layoutSlot.Y;
            double b = v.layoutSlot.X - w.layoutSlot.X;
            double c = a * v.layoutSlot.X + b * v.layoutSlot.Y;
            double c1 = a * v1 - 0 * b;
            if (c1 == 0)
            {
                throw new ArgumentException("Lines are parallel");
            }
            double xI = (v1 * c - b * w1) / c1;
            double yI = (a * w1 - 0 * c) / c1;
            double vy, wy;
            vy = v.Value.Value;
            wy = w.Value.Value;
            double min = Math.Min(vy, wy);
            double max = Math.Max(vy, wy);
            double minx = Math.Min(v.LayoutSlot.X, w.LayoutSlot.X);
            double maxx = Math.Max(v.LayoutSlot.X, w.LayoutSlot.X);
            // Interpolates linearly along X from the larger value down to the smaller one. For
            // example, with X from 10 to 30, xI = 20 and values 10 and 20, rv = 20 - 10*10/20 =
            // 15.
            double aa = max - min;
            double ab = maxx - xI;
            double ac = maxx - minx;
            double rv = ac == 0 ? max : max - aa * ab / ac;
            return rv;
        }

        /// <summary>
        /// In vertical orientation the indicator is a vertical line, so the series is cut at a
        /// fixed X, using the two neighbouring points whose offset X values lie on either side of
        /// it.
        /// </summary>
        private double? GetVerticalIndicatorValue(ChartStillIndicator indicator, LineSeriesBase series)
        {
            CategoricalDataPoint v = null;
            CategoricalDataPoint w = null;
            foreach (CategoricalDataPoint dp in series.DataPoints)
            {
                double right = dp.LayoutSlot.X + 40;
                if (right < indicator.Point.X)
                {
                    v = dp;
                }
                else
                {
                    w = dp;
                    break;
                }
            }
            if (v == null || w == null || v.CheckIsEmpty() || w.CheckIsEmpty())
            {
                return null;
            }
            // Here the second line is v1*x = w1, so c1 is 0, and an exception follows, only when v
            // and w share the same X. Traced example: v at (10,100), w at (30,60), indicator X =
            // 60 gives the line x = 20; a = -40, b = -20, c = -2400, w1 = 220, c1 = 220, yI = 80.
            double v1 = 11;
            double w1 = v1 * (indicator.Point.X - 40);
            double a = w.layoutSlot.Y - v.layoutSlot.Y;
            double b = v.layoutSlot.X - w.layoutSlot.X;
            double c = a * v.layoutSlot.X + b * v.layoutSlot.Y;
            double c1 = a * 0 - v1 * b;
            if (c1 == 0)
            {
                throw new ArgumentException("Lines are parallel");
            }
            double xI = (0 * c - b * w1) / c1;
            double yI = (a * w1 - v1 * c) / c1;
            double vy, wy;
            vy = v.Value.Value;
            wy = w.Value.Value;
            double min = Math.Min(vy, wy);
            double max = Math.Max(vy, wy);
            double minx = Math.Min(v.LayoutSlot.Y, w.LayoutSlot.Y);
            double maxx = Math.Max(v.LayoutSlot.Y, w.LayoutSlot.Y);
            // Continuing the example with values 10 and 20: aa = 10, ab = 100 - 80 = 20, ac = 40,
            // so rv = 10*20/40 + 10 = 15. A point pair with equal Y yields min.
            double aa = max - min;
            double ab = maxx - yI;
            double ac = maxx - minx;
            double rv = ac == 0 ? min : aa * ab / ac + min;
            return rv;
        }

        protected internal override void ControllerAdded(ChartArea area)
        {
            base.ControllerAdded(area);
            // Seeds a "Default" black indicator at the viewport centre only when the user added
            // none, so an attached controller always shows at least one line.
            if (this.Indicators.Count == 0)
            {
                ChartStillIndicator ind = new ChartStillIndicator("Default", Color.Black, 2f);
                ind.Point = new PointF((float)area.View.Viewport.Center.X, (float)area.View.Viewport.Center.Y);
                this.indicators.Add(ind);
            }
            // Asks for a repaint so the indicators appear, or disappear after removal, without
            // waiting for other input.
            result.ShouldInvalidate = true;
            area.Invalidate();
        }

        protected internal override void ControllerRemoved()
        {
            base.ControllerRemoved();
            result.ShouldInvalidate = true;
            this.Area.Invalidate();
        }

        protected internal override ActionResult OnMouseDown(MouseEventArgs e)
        {
            if (!((this.Area) is CartesianArea))
            {
                return Controller.Empty;
            }
            else
            {
                // ProcessNext stays true unless an indicator is hit below.
                ProcessNext = true;
            }
            CartesianArea cartesianArea = this.Area as CartesianArea;

            RectangleF clipRect = cartesianArea.GetCartesianClipRect();
            // Walks from the last indicator to the first. The view draws in collection order, so
            // the line drawn on top wins when lines overlap.
            for (int i = indicators.Count - 1; i >= 0; i--)
            {
                ChartStillIndicator indicator = indicators[i];
                RectangleF rect;
                if (cartesianArea.Orientation == Orientation.Vertical)
                {
                    // Point is stored relative to the plot origin, so PlotOriginX is added back
                    // before comparing with the mouse location. For example, Point.X = 100, Width
                    // = 2, AdditionalHitTestArea = 3 and PlotOriginX = 10 give a band from 106 to
                    // 114 spanning the full clip height.
                    rect = new RectangleF(indicator.Point.X - indicator.Width / 2 - this.AdditionalHitTestArea + (float)((IChartView)cartesianArea.View).PlotOriginX, clipRect.Y, indicator.Width + 2 * this.AdditionalHitTestArea, clipRect.Height);

                    if (rect.Contains(e.Location))
                    {
                        this.draggedIndicator = indicator;
                        ProcessNext = false;
                        break;
                    }
                }
                else
                {
                    // The same hit band as the vertical case, turned on its side: it spans the
                    // full clip width and is centred on Point.Y plus PlotOriginY.
                    RectangleF rect2 = new RectangleF(clipRect.X, indicator.Point.Y - indicator.Width / 2 - this.AdditionalHitTestArea + (float)((IChartView)cartesianArea.View).PlotOriginY, clipRect.Width, indicator.Width + AdditionalHitTestArea * 2);
                    if (rect2.Contains(e.Location))
                    {
                        this.draggedIndicator = indicator;
                        ProcessNext = false;
                        break;
                    }
                }
            }
            return base.OnMouseDown(e);
        }

        protected internal override ActionResult OnMouseMove(MouseEventArgs e)
        {
            if (!((this.Area) is CartesianArea))
            {
                return Controller.Empty;
            }
            base.OnMouseMove(e);
            if (draggedIndicator == null)
            {
                // Without a drag, the move asks for no repaint and leaves ProcessNext true.
                result.ShouldInvalidate = false;
                ProcessNext = true;
                return result;
            }
            // Subtracts the plot origin so the stored Point matches what the view and the hit test
            // add back. It is updated before the event, so handlers calling GetIndicatorValue read
            // the new position.
            draggedIndicator.Point = new PointF(e.Location.X - (float)((IChartView)this.Area.View).PlotOriginX, e.Location.Y - (float)((IChartView)this.Area.View).PlotOriginY);
            this.OnStillIndicatorMoving(new StillIndicatorEventArgs(draggedIndicator));
            ProcessNext = false;
            result.ShouldInvalidate = true;
            return result;
        }

        protected internal override ActionResult OnMouseUp(MouseEventArgs e)
        {
            if (!((this.Area) is CartesianArea))
            {
                return Controller.Empty;
            }
            if (draggedIndicator != null)
            {
                // The event is raised before draggedIndicator is cleared, so its arguments still
                // carry the indicator that was released.
                this.OnStillIndicatorMoved(new StillIndicatorEventArgs(draggedIndicator));
                draggedIndicator = null;
                ProcessNext = true;
            }
            return base.OnMouseUp(e);
        }
        protected internal override ActionResult OnDraw(EventArgs e)
        {
            if (!((this.Area) is CartesianArea))
            {
                return Controller.Empty;
            }
            // Drawing asks for no further repaint, or the chart would repaint without end.
            result.ShouldInvalidate = false;
            return result;
        }

        /// <summary>
        /// Draws the indicators for its owning controller; the owner's constructor hands it to the
        /// shared ViewResult.
        /// </summary>
        private class StillIndicatorsView : IView
        {
            ChartStillIndicatorsController owner;

            public StillIndicatorsView(ChartStillIndicatorsController owner)
            {
                this.owner = owner;
            }

            public void Render(object context)
            {
                Graphics g = context as Graphics;

                if (!((owner.Area) is CartesianArea))
                {
                    return;
                }
                foreach (ChartStillIndicator indicator in owner.Indicators)
                {
                    // A pen is created and disposed for each indicator because color and width are
                    // per indicator.
                    using (Pen pen = new Pen(indicator.Color, indicator.Width))
                    {
                        CartesianArea cartesianArea = owner.Area as CartesianArea;

                        RectangleF clipRect = cartesianArea.GetCartesianClipRect();
                        IChartView view = cartesianArea.View;
                        float x = (float)view.PlotOriginX;
                        float y = (float)view.PlotOriginY;

                        PointF lineStart;
                        PointF lineEnd;
                        // Vertical orientation draws a vertical line at Point.X plus the plot
                        // origin; horizontal draws a horizontal line at Point.Y. Both are inset
                        // one pixel from the clip rectangle's edges.
                        if (cartesianArea.Orientation == Orientation.Vertical)
                        {
                            lineStart = new PointF(indicator.Point.X + x, clipRect.Y + 1);
                            lineEnd = new PointF(indicator.Point.X + x, clipRect.Bottom - 1);
                        }
                        else
                        {
                            lineStart = new PointF(clipRect.X + 1, indicator.Point.Y + y);
                            lineEnd = new PointF(clipRect.Right - 1, indicator.Point.Y + y);
                        }
                        g.DrawLine(pen, lineStart, lineEnd);
                    }
                }
            }
        }

        /// <summary>
        /// Raised everytime the indicator is moved.
        /// </summary>
        public event StillIndicatorEventHandler StillIndicatorMoving;
        /// <summary>
        /// Raises the StillIndicatorMoving event.
        /// </summary>
        protected virtual void OnStillIndicatorMoving(StillIndicatorEventArgs e)
        {
            // Skipped when no handler is attached; raised on every mouse move during a drag.
            if (this.StillIndicatorMoving != null)
            {
                this.StillIndicatorMoving(this, e);
            }
        }
        /// <summary>
        /// Raised when user stops moving the still indicator.
        /// </summary>
        public event StillIndicatorEventHandler StillIndicatorMoved;
        /// <summary>
        /// Raises the StillIndicatorMoved event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnStillIndicatorMoved(StillIndicatorEventArgs e)
        {
            // Raised once per drag, on mouse up.
            if (this.StillIndicatorMoved != null)
            {
                this.StillIndicatorMoved(this, e);
            }
        }


    }
}
