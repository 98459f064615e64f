/*
 * Paints a Cartesian area by turning its grid, annotations, series, axes and series labels into an
 * ordered list of draw parts. The list is rebuilt on every Draw, and its order is both the paint
 * order and the hit-test order. Before painting, Draw can defer up to two times while series
 * layouts are still invalid. The axis offset helpers move an axis to a value on another axis while
 * keeping it inside the area's layout slot.
 */
using System.Collections.Generic;
using System.Drawing;
using Telerik.Charting;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a renderer used to draw Cartesian charts.
    /// </summary>
    public class CartesianRenderer : ChartRenderer
    {
        #region Fields

        private CartesianArea area;
        /// <summary>
        /// Counts consecutive draws that were skipped to wait for layout; a completed draw resets
        /// it to 0.
        /// </summary>
        private int renderPass = 0;
        private List<IDrawPart> drawParts = new List<IDrawPart>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CartesianRenderer class.
        /// </summary>
        /// <param name="area">The CartesianArea to get render data from.</param>
        public CartesianRenderer(CartesianArea area)
            : base(area)
        {
            this.area = area;
            this.Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the CartesianArea associated with this renderer.
        /// </summary>
        public CartesianArea Area
        {
            get { return this.area; }
        }

        protected List<IDrawPart> DrawParts
        {
            get { return this.drawParts; }
        }

        #endregion

        #region Methods

        protected override void Initialize()
        {
            base.Initialize();
            // Clearing first keeps parts from piling up, since Draw calls this on every pass.
            this.drawParts.Clear();

            // This order sets the stacking: the grid is at the back, then annotations below the
            // series, the series, annotations above the series, the axes, and finally the series
            // labels on top.
            this.InitializeGrid();
            this.InitializeAnnotations(AnnotationDrawMode.BelowSeries);
            this.InitializeSeries();
            this.InitializeAnnotations(AnnotationDrawMode.AboveSeries);
            this.InitializeAxes(); 
            this.InitializeSeriesLabels();
        }

        protected virtual void InitializeGrid()
        {
            if (this.area.Grid is CartesianGrid)
            {
                this.drawParts.Add(new CartesianGridDrawPart((CartesianGrid)this.area.Grid, this));
            }
        }

        protected virtual void InitializeSeries()
        {
            // Iterates backwards, so the first series in the collection is painted last and ends
            // up on top of later series.
            for (int s = this.Area.Series.Count - 1; s >= 0; s--)
            {
                // The first matching check wins. SteplineSeries derives from LineSeriesBase, so
                // its check has to come before the LineSeriesBase one. A series that matches none
                // of these types gets no part.
                if (this.area.Series[s] is AreaSeries)
                {
                    this.drawParts.Add(new AreaSeriesDrawPart((AreaSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is SteplineSeries)
                {
                    this.drawParts.Add(new SteplineDrawPart((SteplineSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is LineSeriesBase)
                {
                    // The child indicator's line is added before the parent's, so it is painted
                    // beneath it.
                    if (this.area.Series[s] is IParentIndicator)
                    {
                        this.drawParts.Add(new LineSeriesDrawPart(((IParentIndicator)this.area.Series[s]).ChildIndicator, this));
                    }

                    this.drawParts.Add(new LineSeriesDrawPart((LineSeriesBase)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is BarSeries)
                {
                    this.drawParts.Add(new BarSeriesDrawPart((BarSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is BezierSeries)
                {
                    this.drawParts.Add(new BezierSeriesDrawPart((BezierSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is ScatterAreaSeries)
                {
                    this.drawParts.Add(new ScatterAreaSeriesDrawPart((ScatterAreaSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is ScatterLineSeries)
                {
                    this.drawParts.Add(new ScatterLineSeriesDrawPart((ScatterLineSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is BubbleSeries)
                {
                    this.drawParts.Add(new BubbleSeriesDrawPart((BubbleSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is ScatterSeries)
                {
                    this.drawParts.Add(new ScatterSeriesDrawPart((ScatterSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is CandlestickSeries)
                {
                    this.drawParts.Add(new CandlestickSeriesDrawPart((CandlestickSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is OhlcSeries)
                {
                    this.drawParts.Add(new OhlcSeriesDrawPart((OhlcSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is HlcSeries)
                {
                    this.drawParts.Add(new HlcSeriesDrawPart((HlcSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is RangeSeries)
                {
                    this.drawParts.Add(new RangeSeriesDrawPart((RangeSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is RangeBarSeries)
                {
                    this.drawParts.Add(new RangeBarSeriesDrawPart((RangeBarSeries)this.area.Series[s], this));
                    continue;
                }

                if (this.area.Series[s] is WaterfallSeries)
                {
                    this.drawParts.Add(new WaterfallSeriesDrawPart((WaterfallSeries)this.area.Series[s], this));
                    continue;
                }
            }
        }

        protected virtual void InitializeAxes()
        {
            // Each axis, in render enumerator order, contributes three parts: its line, then its
            // labels, then its title.
            var enumerator = area.Axes.GetRenderEnumerator();
            while (enumerator.MoveNext())
            {
                this.drawParts.Add(new CartesianAxisDrawPart((CartesianAxis)enumerator.Current, this));
                this.drawParts.Add(new AxisLabelDrawPart(enumerator.Current, this));
                this.drawParts.Add(new AxisTitleDrawPart(enumerator.Current, this));
            }
        }

        protected virtual void InitializeSeriesLabels()
        {
            for (int s = 0; s < this.area.Series.Count; s++)
            {
                // Bar and OHLC series get the bar label part; every other series gets the point
                // label part. Labels are added in forward series order.
                if (this.area.Series[s] is BarSeries || this.area.Series[s] is OhlcSeries)
                {
                    this.drawParts.Add(new BarLabelElementDrawPart(this.area.Series[s], this));
                }
                else
                {
                    this.drawParts.Add(new PointLabelElementDrawPart(this.area.Series[s], this));
                }
            }
        }

        protected virtual void InitializeAnnotations(AnnotationDrawMode drawMode)
        {
            // This runs once for each draw mode, so every annotation of a supported type is added
            // in exactly one pass. Annotations of any other type get no part.
            for (int i = 0; i < this.Area.Annotations.Count; i++)
            {
                CartesianGridLineAnnotation gridLineAnnotation = this.Area.Annotations[i] as CartesianGridLineAnnotation;
                if (gridLineAnnotation != null && this.Area.Annotations[i].DrawMode == drawMode)
                {
                    this.drawParts.Add(new CartesianGridLineAnnotationDrawPart(this.area.Annotations[i] as CartesianGridLineAnnotation, this));
                    continue;
                }

                CartesianMarkedZoneAnnotation markedZoneAnnotation = this.Area.Annotations[i] as CartesianMarkedZoneAnnotation;
                if (markedZoneAnnotation != null && this.Area.Annotations[i].DrawMode == drawMode)
                {
                    this.drawParts.Add(new CartesianMarkedZoneAnnotationDrawPart(this.area.Annotations[i] as CartesianMarkedZoneAnnotation, this));
                    continue;
                }

                CartesianPlotBandAnnotation plotBandAnnotation = this.Area.Annotations[i] as CartesianPlotBandAnnotation;
                if (plotBandAnnotation != null && this.Area.Annotations[i].DrawMode == drawMode)
                {
                    this.drawParts.Add(new CartesianPlotBandAnnotationDrawPart(this.area.Annotations[i] as CartesianPlotBandAnnotation, this));
                    continue;
                }
            }
        }

        /// <summary>
        /// Draws the rendered area.
        /// </summary>
        public override void Draw(object context)
        {
            // Deferral happens only when the control has no Site and fewer than two passes have
            // been skipped. Example: layout invalid on pass 0 → Layout, count 1; still invalid →
            // Layout, count 2; the third call paints anyway.
            if (this.renderPass < 2 && area.View.Owner.Control.Site == null)
            {
                for (int i = 0; i < this.area.Series.Count; i++)
                {
                    if (!this.area.Series[i].Model.IsArrangeValid)
                    {
                        this.area.View.Layout();
                        this.renderPass++;
                        return;
                    }
                }
            }

            base.Draw(context);
            // Rebuilding here makes the parts match the current series, annotations and axes.
            this.Initialize();
            for (int i = 0; i < this.drawParts.Count; i++)
            {
                this.drawParts[i].Draw();
            }
            this.renderPass = 0;
        }

        public virtual float OffsetX
        {
            // Viewport origin plus plot origin; for example, a viewport X of 10 and a plot origin
            // X of 5 give 15.
            get { return (float)(this.Area.View.Viewport.X + ((IChartView)this.Area.View).PlotOriginX); }
        }

        public virtual float OffsetY
        {
            get { return (float)(this.Area.View.Viewport.Y + ((IChartView)this.Area.View).PlotOriginY); }
        }

        public override DataPoint HitTest(int x, int y)
        {
            // Parts are asked in list order and the first point found wins, so the grid and the
            // below-series annotations are asked before the series. Only when no part returns a
            // point does the base test run.
            for (int i = 0; i < this.drawParts.Count; i++)
            {
                DataPoint point = this.drawParts[i].HitTest(new Point(x, y));
                if (point != null)
                {
                    return point;
                }
            }
            return base.HitTest(x, y);
        }

        public virtual SizeF GetAxisOffset(CartesianAxis axis)
        {
            // Without both a start axis and a start value, the axis stays where it was laid out.
            if (axis.StartPositionAxis == null || axis.StartPositionValue == null)
            {
                return SizeF.Empty;
            }

            CartesianAxis anotherAxis = axis.StartPositionAxis as CartesianAxis;

            if (anotherAxis == null)
            {
                return SizeF.Empty;
            }

            // The pixel location of the start value along the other axis.
            double axisCoordinate = anotherAxis.GetLocationOfValue(axis.StartPositionValue);
            CartesianArea area = (CartesianArea)axis.View.Area;

            // A horizontally running axis (first in vertical orientation, second in horizontal) is
            // moved vertically; any other axis is moved horizontally.
            if ((area.Orientation == Orientation.Vertical && axis.AxisType == AxisType.First) ||
                (area.Orientation == Orientation.Horizontal && axis.AxisType == AxisType.Second))
            {
                double offset = axisCoordinate - axis.Model.LayoutSlot.Y;
                offset = this.ContainWithinChartArea(axis, offset, true);
                return new SizeF(0, (float)offset);
            }
            else
            {
                double offset = axisCoordinate - axis.Model.LayoutSlot.X;
                offset = this.ContainWithinChartArea(axis, offset, false);
                return new SizeF((float)offset, 0);
            }
        }

        protected virtual double ContainWithinChartArea(CartesianAxis axis, double suggestedOffset, bool isVertical)
        {
            double offset = suggestedOffset;

            if (isVertical)
            {
                // A top axis can only move down: the offset loses the axis height and is floored
                // at 0. It is then capped so the axis bottom stays inside the area slot. Example:
                // viewport Y 0, slot Y 0 and height 30, area bottom 400, and a suggested offset of
                // 200 give 170.
                if (axis.VerticalLocation == AxisVerticalLocation.Top)
                {
                    offset -= axis.Model.LayoutSlot.Height;
                    if (offset < 0)
                    {
                        offset = 0;
                    }

                    if (this.Area.View.Viewport.Y + axis.Model.LayoutSlot.Bottom + offset > this.area.AreaModel.LayoutSlot.Bottom)
                    {
                        RadRect slot = this.area.AreaModel.LayoutSlot;
                        offset = slot.Bottom - this.Area.View.Viewport.Y - axis.Model.LayoutSlot.Height;
                    }
                }
                else
                {
                    // A bottom axis can only move up, and never above the area slot's top edge.
                    if (offset > 0)
                    {
                        offset = 0;
                    }

                    if (this.Area.View.Viewport.Y + axis.Model.LayoutSlot.Y + offset < this.area.AreaModel.LayoutSlot.Y)
                    {
                        offset = this.area.AreaModel.LayoutSlot.Y - this.Area.View.Viewport.Y - axis.Model.LayoutSlot.Y;
                    }
                }
            }
            else
            {
                if (axis.HorizontalLocation == AxisHorizontalLocation.Left)
                {
                    // A left axis follows the same rule as a top axis, along X: it moves only
                    // right, and its right edge stays inside the area slot.
                    offset -= axis.Model.LayoutSlot.Width;
                    if (offset < 0)
                    {
                        offset = 0;
                    }

                    if (this.Area.View.Viewport.X + axis.Model.LayoutSlot.Right + offset > this.area.AreaModel.LayoutSlot.Right)
                    {
                        offset =  this.area.AreaModel.LayoutSlot.Right - this.Area.View.Viewport.X - axis.Model.LayoutSlot.Width;
                    }
                }
                else
                {
                    // A right axis can only move left, and never past the area slot's left edge.
                    if (offset > 0)
                    {
                        offset = 0;
                    }

                    if (this.Area.View.Viewport.X + axis.Model.LayoutSlot.X + offset < this.area.AreaModel.LayoutSlot.X)
                    {
                        offset = this.area.AreaModel.LayoutSlot.X - this.Area.View.Viewport.X - axis.Model.LayoutSlot.X;
                    }
                }
            }

            return offset;
        }

        #endregion
    }
}
