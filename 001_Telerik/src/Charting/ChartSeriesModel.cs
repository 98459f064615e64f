using System;
using System.Collections.Generic;
using Telerik.Charting.Primitives.Axes;

namespace Telerik.Charting
{
    /// <summary>
    /// How the series of one type that share their axes are plotted together: side by side,
    /// stacked, or stacked to a total of 100 %.
    /// </summary>
    public enum ChartSeriesCombineMode
    {
        None,
        Cluster,
        Stack,
        Stack100
    }

    /// <summary>
    /// A series that can be combined with others of its type.
    /// </summary>
    public interface ISupportCombineMode
    {
        ChartSeriesCombineMode CombineMode { get; set; }

        object StackGroupKey { get; set; }
    }

    /// <summary>
    /// A series plotted against a first (horizontal) and a second (vertical) axis.
    /// </summary>
    public interface ISeriesModelWithAxes
    {
        AxisModel FirstAxis { get; }

        AxisModel SecondAxis { get; }

        void AttachAxis(AxisModel axis, AxisType type);

        void DetachAxis(AxisModel axis);
    }

    /// <summary>
    /// The base of the models of all series.
    /// </summary>
    public abstract class ChartSeriesModel : ChartElement
    {
        private bool isVisible = true;

        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }
            set
            {
                if (this.isVisible != value)
                {
                    this.isVisible = value;
                    if (this.chartArea != null)
                    {
                        this.chartArea.Invalidate(ChartAreaInvalidateFlags.All);
                    }
                }
            }
        }

        internal abstract IList<DataPoint> DataPointsInternal { get; }

        /// <summary>
        /// The plot mode the series asks of a categorical axis.
        /// </summary>
        internal virtual AxisPlotMode DefaultPlotMode
        {
            get
            {
                return AxisPlotMode.BetweenTicks;
            }
        }

        /// <summary>
        /// Points were added, removed or changed: the area lays the chart out anew.
        /// </summary>
        internal virtual void OnDataPointsModified()
        {
            this.isArrangeValid = false;
            if (this.chartArea != null)
            {
                this.chartArea.Invalidate(ChartAreaInvalidateFlags.All);
            }
        }

        /// <summary>
        /// The plot area stretched by the view's zoom; the view adds the pan when drawing.
        /// </summary>
        public RadRect GetZoomedRect(RadRect rect)
        {
            IChartView view = this.chartArea != null ? this.chartArea.view : null;
            if (view == null)
            {
                return rect;
            }

            return new RadRect(rect.X, rect.Y, rect.Width * view.ZoomWidth, rect.Height * view.ZoomHeight);
        }

        internal virtual void ApplyLayoutRounding()
        {
        }
    }

    /// <summary>
    /// A series model that holds its points in a typed collection.
    /// </summary>
    public abstract class DataPointSeriesModel<T> : ChartSeriesModel where T : DataPoint
    {
        private DataPointCollection<T> dataPoints;

        protected DataPointSeriesModel()
        {
            this.dataPoints = new DataPointCollection<T>(this);
        }

        public DataPointCollection<T> DataPoints
        {
            get
            {
                return this.dataPoints;
            }
        }

        internal override IList<DataPoint> DataPointsInternal
        {
            get
            {
                return this.dataPoints;
            }
        }

        /// <summary>
        /// When set, a change of a point's property marks the points as modified.
        /// </summary>
        public bool TrackPropertyChanged { get; set; }

        internal override ModifyChildrenResult CanAddChild(ChartNode child)
        {
            return child is T ? ModifyChildrenResult.Accept : base.CanAddChild(child);
        }

        internal override void OnChildInserted(int index, ChartNode child)
        {
            base.OnChildInserted(index, child);
            DataPoint point = child as DataPoint;
            if (point != null)
            {
                point.isEmpty = point.CheckIsEmpty();
                this.OnDataPointsModified();
            }
        }

        internal override void OnChildRemoved(int index, ChartNode child)
        {
            base.OnChildRemoved(index, child);
            if (child is DataPoint)
            {
                this.OnDataPointsModified();
            }
        }

        internal override void OnAttached(ChartAreaModel area)
        {
            base.OnAttached(area);
            foreach (T point in this.dataPoints)
            {
                point.OnAttached(area);
            }
        }

        internal override void OnDetached()
        {
            foreach (T point in this.dataPoints)
            {
                point.OnDetached();
            }

            base.OnDetached();
        }

        internal override void ProcessMessage(ChartMessage message)
        {
            if (this.TrackPropertyChanged && message.Id == ChartNode.PropertyChangedMessage && message.Sender is T)
            {
                this.OnDataPointsModified();
            }

            base.ProcessMessage(message);
        }
    }

    /// <summary>
    /// A series model plotted against two axes: the area hands each point the plot information
    /// its axes made of its values, and the series turns it into layout slots.
    /// </summary>
    public abstract class SeriesModelWithAxes<T> : DataPointSeriesModel<T>, ISeriesModelWithAxes, IAxisPlotter where T : DataPoint
    {
        internal AxisModel firstAxis;
        internal AxisModel secondAxis;

        public AxisModel FirstAxis
        {
            get
            {
                return this.firstAxis;
            }
        }

        public AxisModel SecondAxis
        {
            get
            {
                return this.secondAxis;
            }
        }

        public void AttachAxis(AxisModel axis, AxisType type)
        {
            if (type == AxisType.First)
            {
                this.firstAxis = axis;
            }
            else
            {
                this.secondAxis = axis;
            }

            if (axis != null)
            {
                axis.type = type;
            }

            if (this.chartArea != null)
            {
                this.chartArea.Invalidate(ChartAreaInvalidateFlags.All);
            }
        }

        public void DetachAxis(AxisModel axis)
        {
            if (this.firstAxis == axis)
            {
                this.firstAxis = null;
            }

            if (this.secondAxis == axis)
            {
                this.secondAxis = null;
            }
        }

        /// <summary>
        /// The axis the values grow along: the second one, unless only the first is numerical.
        /// </summary>
        internal AxisModel ValueAxis
        {
            get
            {
                return this.firstAxis is NumericalAxisModel && !(this.secondAxis is NumericalAxisModel) ? this.firstAxis : this.secondAxis;
            }
        }

        internal AxisModel CategoryAxis
        {
            get
            {
                return this.ValueAxis == this.firstAxis ? this.secondAxis : this.firstAxis;
            }
        }

        AxisModel IAxisPlotter.ValueAxis
        {
            get
            {
                return this.ValueAxis;
            }
        }

        AxisModel IAxisPlotter.CategoryAxis
        {
            get
            {
                return this.CategoryAxis;
            }
        }

        void IAxisPlotter.CollectValues(AxisModel axis)
        {
            this.CollectValues(axis);
        }

        void IAxisPlotter.PlotPoints(AxisModel axis)
        {
            this.PlotPoints(axis);
        }

        object IAxisPlotter.GetAxisValue(DataPoint point, AxisModel axis, int index)
        {
            return this.GetAxisValue(point, axis, index);
        }

        /// <summary>
        /// The value a point gives an axis; a point without a category takes its number in the
        /// series, from 1.
        /// </summary>
        internal object GetAxisValue(DataPoint point, AxisModel axis, int index)
        {
            object value = point.GetValueForAxis(axis);
            if (value == null && axis is CategoricalAxisModel)
            {
                return index + 1;
            }

            WaterfallDataPoint waterfallPoint = point as WaterfallDataPoint;
            if (waterfallPoint != null && axis is NumericalAxisModel)
            {
                return this.GetWaterfallRange(index);
            }

            return value;
        }

        /// <summary>
        /// A waterfall bar runs from the running total before it to the total after it; a
        /// summary or total bar runs from 0 to the running total.
        /// </summary>
        private ValueRange<double> GetWaterfallRange(int index)
        {
            double total = 0;
            double start = 0;
            for (int i = 0; i <= index; i++)
            {
                WaterfallDataPoint point = (WaterfallDataPoint)this.DataPointsInternal[i];
                start = total;
                if (point.IsSummary || point.IsTotal)
                {
                    start = 0;
                }
                else if (point.Value != null && !double.IsNaN(point.Value.Value))
                {
                    total += point.Value.Value;
                }
            }

            return new ValueRange<double>(start, total);
        }

        /// <summary>
        /// Hands the axis the values of the visible points.
        /// </summary>
        internal virtual void CollectValues(AxisModel axis)
        {
            IList<DataPoint> points = this.DataPointsInternal;
            for (int i = 0; i < points.Count; i++)
            {
                if (!points[i].isEmpty)
                {
                    axis.AddValue(this.GetAxisValue(points[i], axis, i));
                }
            }
        }

        /// <summary>
        /// Gives each point the plot information of the axis.
        /// </summary>
        internal virtual void PlotPoints(AxisModel axis)
        {
            IList<DataPoint> points = this.DataPointsInternal;
            for (int i = 0; i < points.Count; i++)
            {
                DataPoint point = points[i];
                object info = point.isEmpty ? null : axis.CreatePlotInfo(this.GetAxisValue(point, axis, i));
                ValueRange<double>? range = this.GetAxisValue(point, axis, i) as ValueRange<double>?;
                if (info is NumericalAxisRangePlotInfo && point is WaterfallDataPoint && range != null)
                {
                    NumericalAxisRangePlotInfo rangeInfo = (NumericalAxisRangePlotInfo)info;
                    info = NumericalAxisWaterfallPlotInfo.Create(axis, rangeInfo.PlotOriginOffset, ((NumericalAxisModel)axis).NormalizeRaw(range.Value.minimum).Value, ((NumericalAxisModel)axis).NormalizeRaw(range.Value.maximum).Value, axis.isInverse);
                }

                if (info != null)
                {
                    point.SetValueFromAxis(axis, info);
                }
                else
                {
                    point.SetNotInRange(axis);
                }
            }

            if (axis == this.ValueAxis && axis is NumericalAxisModel)
            {
                this.SetValue(AxisModel.PlotOriginPropertyKey, ((NumericalAxisModel)axis).NormalizedOrigin);
            }

            this.SetValue(AxisModel.PlotDirectionPropertyKey, this.ValueAxis == this.firstAxis ? AxisPlotDirection.Horizontal : AxisPlotDirection.Vertical);
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == AxisModel.PlotOriginPropertyKey || e.Key == AxisModel.PlotDirectionPropertyKey)
            {
                return;
            }

            base.OnPropertyChanged(e);
        }
    }

    /// <summary>
    /// The model of series of categorical points, which may be clustered or stacked with others.
    /// </summary>
    public abstract class CategoricalSeriesModel : SeriesModelWithAxes<CategoricalDataPoint>, ISupportCombineMode
    {
        private ChartSeriesCombineMode combineMode = ChartSeriesCombineMode.None;
        private object stackGroupKey;

        public ChartSeriesCombineMode CombineMode
        {
            get
            {
                return this.combineMode;
            }
            set
            {
                if (this.combineMode != value)
                {
                    this.combineMode = value;
                    this.OnDataPointsModified();
                }
            }
        }

        /// <summary>
        /// Stacked series with equal keys share a stack.
        /// </summary>
        public object StackGroupKey
        {
            get
            {
                return this.stackGroupKey;
            }
            set
            {
                if (!object.Equals(this.stackGroupKey, value))
                {
                    this.stackGroupKey = value;
                    this.OnDataPointsModified();
                }
            }
        }
    }

    /// <summary>
    /// Bars: each point fills its category slot from the plot origin (or the stack below it) to
    /// its value.
    /// </summary>
    public class BarSeriesModel : CategoricalSeriesModel
    {
        internal override RadRect ArrangeOverride(RadRect rect)
        {
            RadRect plot = this.GetZoomedRect(rect);
            bool horizontal = this.GetTypedValue<AxisPlotDirection>(AxisModel.PlotDirectionPropertyKey, AxisPlotDirection.Vertical) == AxisPlotDirection.Horizontal;
            foreach (CategoricalDataPoint point in this.DataPoints)
            {
                if (!point.IsInPlotRange || point.numericalPlot == null || point.categoricalPlot == null)
                {
                    continue;
                }

                double from = Math.Min(point.numericalPlot.NormalizedOrigin, point.numericalPlot.NormalizedValue);
                double to = Math.Max(point.numericalPlot.NormalizedOrigin, point.numericalPlot.NormalizedValue);
                RadRect slot;
                if (horizontal)
                {
                    double height = point.categoricalPlot.Length * plot.Height;
                    slot = new RadRect(plot.X + from * plot.Width, plot.Bottom - point.categoricalPlot.Position * plot.Height - height, (to - from) * plot.Width, height);
                }
                else
                {
                    slot = new RadRect(plot.X + point.categoricalPlot.Position * plot.Width, plot.Y + (1 - to) * plot.Height, point.categoricalPlot.Length * plot.Width, (to - from) * plot.Height);
                }

                point.Arrange(slot, true);
            }

            return plot;
        }
    }

    /// <summary>
    /// Lines and areas: each point lies at the centre of its category slot, at its value.
    /// </summary>
    public class PointSeriesModel : CategoricalSeriesModel
    {
        internal override AxisPlotMode DefaultPlotMode
        {
            get
            {
                return AxisPlotMode.OnTicks;
            }
        }

        internal override RadRect ArrangeOverride(RadRect rect)
        {
            RadRect plot = this.GetZoomedRect(rect);
            bool horizontal = this.GetTypedValue<AxisPlotDirection>(AxisModel.PlotDirectionPropertyKey, AxisPlotDirection.Vertical) == AxisPlotDirection.Horizontal;
            foreach (CategoricalDataPoint point in this.DataPoints)
            {
                if (!point.IsInPlotRange || point.numericalPlot == null || point.categoricalPlot == null)
                {
                    continue;
                }

                double x = horizontal ? point.numericalPlot.CenterX(plot) : point.categoricalPlot.CenterX(plot);
                double y = horizontal ? point.categoricalPlot.CenterY(plot) : point.numericalPlot.CenterY(plot);
                point.Arrange(new RadRect(x, y, 0, 0), false);
            }

            return plot;
        }
    }

    /// <summary>
    /// Range series: each point spans its slot from its low to its high value.
    /// </summary>
    public class RangeSeriesBaseModel : SeriesModelWithAxes<RangeDataPoint>
    {
        internal override AxisPlotMode DefaultPlotMode
        {
            get
            {
                return AxisPlotMode.OnTicks;
            }
        }

        internal override RadRect ArrangeOverride(RadRect rect)
        {
            RadRect plot = this.GetZoomedRect(rect);
            bool horizontal = this.GetTypedValue<AxisPlotDirection>(AxisModel.PlotDirectionPropertyKey, AxisPlotDirection.Vertical) == AxisPlotDirection.Horizontal;
            RangeSeriesBaseRoundLayoutContext context = new RangeSeriesBaseRoundLayoutContext(this);
            foreach (RangeDataPoint point in this.DataPoints)
            {
                if (!point.IsInPlotRange || point.numericalPlot == null || point.categoricalPlot == null)
                {
                    continue;
                }

                double low = Math.Min(point.numericalPlot.NormalizedLow, point.numericalPlot.NormalizedHigh);
                double high = Math.Max(point.numericalPlot.NormalizedLow, point.numericalPlot.NormalizedHigh);
                if (horizontal)
                {
                    double height = point.categoricalPlot.Length * plot.Height;
                    point.Arrange(new RadRect(plot.X + low * plot.Width, plot.Bottom - point.categoricalPlot.Position * plot.Height - height, (high - low) * plot.Width, height), true);
                }
                else
                {
                    point.Arrange(new RadRect(plot.X + point.categoricalPlot.Position * plot.Width, plot.Y + (1 - high) * plot.Height, point.categoricalPlot.Length * plot.Width, (high - low) * plot.Height), true);
                }

                if (context.PlotArea.Width > 0)
                {
                    context.SnapPointToGridLine(point);
                }
            }

            return plot;
        }
    }

    /// <summary>
    /// Range bars: as range series, with each bar filling its category slot.
    /// </summary>
    public class RangeBarSeriesModel : RangeSeriesBaseModel
    {
        internal override AxisPlotMode DefaultPlotMode
        {
            get
            {
                return AxisPlotMode.BetweenTicks;
            }
        }
    }

    /// <summary>
    /// Open-high-low-close points: as high-low-close, with the open's pixel offset in the slot.
    /// </summary>
    internal class OhlcSeriesModel : HlcSeriesModel
    {
        internal override RadRect ArrangeOverride(RadRect plotAreaRect)
        {
            RadRect plot = this.GetZoomedRect(plotAreaRect);
            foreach (HlcDataPoint hlcPoint in this.DataPoints)
            {
                OhlcDataPoint point = hlcPoint as OhlcDataPoint;
                if (point == null || !point.IsInPlotRange || point.categoricalPlot == null || point.numericalPlot == null)
                {
                    continue;
                }

                NumericalAxisOhlcPlotInfo plot2 = point.numericalPlot;
                double height = Math.Abs(plot2.NormalizedHigh - plot2.NormalizedLow) * plot.Height;
                double y = plot.Y + (1 - Math.Max(plot2.NormalizedHigh, plot2.NormalizedLow)) * plot.Height;
                plot2.PhysicalClose = (int)((1 - plot2.RelativeClose) * height);
                plot2.PhysicalOpen = (int)((1 - plot2.RelativeOpen) * height);
                point.Arrange(new RadRect(plot.X + point.categoricalPlot.Position * plot.Width, y, point.categoricalPlot.Length * plot.Width, height), true);
            }

            return plot;
        }

        internal override void ApplyLayoutRounding()
        {
        }
    }

    /// <summary>
    /// Bubbles: scatter points whose size grows with their value.
    /// </summary>
    internal class BubbleSeriesModel : ScatterSeriesModel
    {
        private double scale = 1;
        private bool autoScale = true;
        private int autoScaleMaxWidth = 50;

        /// <summary>
        /// Without auto scale, a bubble's diameter is its value times this scale.
        /// </summary>
        public double Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                this.scale = value;
                this.OnDataPointsModified();
            }
        }

        /// <summary>
        /// With auto scale, the largest bubble is AutoScaleMaxWidth wide and the others in
        /// proportion to their value.
        /// </summary>
        public bool AutoScale
        {
            get
            {
                return this.autoScale;
            }
            set
            {
                this.autoScale = value;
                this.OnDataPointsModified();
            }
        }

        public int AutoScaleMaxWidth
        {
            get
            {
                return this.autoScaleMaxWidth;
            }
            set
            {
                this.autoScaleMaxWidth = value;
                this.OnDataPointsModified();
            }
        }

        internal override RadRect ArrangeOverride(RadRect rect)
        {
            RadRect plot = this.GetZoomedRect(rect);
            double largest = 0;
            foreach (ScatterDataPoint point in this.DataPoints)
            {
                BubbleDataPoint bubble = point as BubbleDataPoint;
                if (bubble != null)
                {
                    largest = Math.Max(largest, Math.Abs(bubble.Value));
                }
            }

            foreach (ScatterDataPoint point in this.DataPoints)
            {
                BubbleDataPoint bubble = point as BubbleDataPoint;
                if (bubble == null || !point.IsInPlotRange)
                {
                    continue;
                }

                double diameter = this.autoScale ? (largest > 0 ? Math.Abs(bubble.Value) / largest * this.autoScaleMaxWidth : 0) : Math.Abs(bubble.Value) * this.scale;
                double cx = point.xPlot.CenterX(plot);
                double cy = point.yPlot.CenterY(plot);
                point.Arrange(new RadRect(cx - diameter / 2, cy - diameter / 2, diameter, diameter), false);
            }

            return plot;
        }
    }

    /// <summary>
    /// Bezier curves: scatter points with two control points each, placed by the same axes.
    /// </summary>
    internal class BezierSeriesModel : ScatterSeriesModel
    {
        internal override void PlotPoints(AxisModel axis)
        {
            base.PlotPoints(axis);
            foreach (ScatterDataPoint point in this.DataPoints)
            {
                BezierDataPoint bezier = point as BezierDataPoint;
                if (bezier != null)
                {
                    bezier.SetControlPoint1ValueFromAxis(axis, axis.CreatePlotInfo(bezier.GetControlPoint1ValueForAxis(axis)));
                    bezier.SetControlPoint2ValueFromAxis(axis, axis.CreatePlotInfo(bezier.GetControlPoint2ValueForAxis(axis)));
                }
            }
        }

        internal override void CollectValues(AxisModel axis)
        {
            foreach (ScatterDataPoint point in this.DataPoints)
            {
                BezierDataPoint bezier = point as BezierDataPoint;
                if (bezier != null && !point.isEmpty)
                {
                    axis.AddValue(bezier.GetMinValueForAxis(axis));
                    axis.AddValue(bezier.GetMaxValueForAxis(axis));
                }
                else if (!point.isEmpty)
                {
                    axis.AddValue(point.GetValueForAxis(axis));
                }
            }
        }

        internal override RadRect ArrangeOverride(RadRect rect)
        {
            RadRect plot = this.GetZoomedRect(rect);
            foreach (ScatterDataPoint point in this.DataPoints)
            {
                BezierDataPoint bezier = point as BezierDataPoint;
                if (!point.IsInPlotRange)
                {
                    continue;
                }

                point.Arrange(new RadRect(point.xPlot.CenterX(plot), point.yPlot.CenterY(plot), 0, 0), false);
                if (bezier != null && bezier.controlPoint1XPlot != null && bezier.controlPoint1YPlot != null && bezier.controlPoint2XPlot != null && bezier.controlPoint2YPlot != null)
                {
                    bezier.ControlPoint1LayoutSlot = new RadRect(bezier.controlPoint1XPlot.CenterX(plot), bezier.controlPoint1YPlot.CenterY(plot), 0, 0);
                    bezier.ControlPoint2LayoutSlot = new RadRect(bezier.controlPoint2XPlot.CenterX(plot), bezier.controlPoint2YPlot.CenterY(plot), 0, 0);
                }
            }

            return plot;
        }
    }

    /// <summary>
    /// The angles a pie takes: it starts at StartAngle and sweeps SweepAngle degrees.
    /// </summary>
    public class AngleRange
    {
        internal double startAngle;
        internal double sweepAngle = 360;

        public AngleRange()
        {
        }

        public AngleRange(double startAngle, double sweepAngle)
        {
            this.startAngle = startAngle;
            this.sweepAngle = sweepAngle;
        }

        public double StartAngle
        {
            get
            {
                return this.startAngle;
            }
            set
            {
                this.startAngle = value;
            }
        }

        public double SweepAngle
        {
            get
            {
                return this.sweepAngle;
            }
            set
            {
                this.sweepAngle = value;
            }
        }
    }

    /// <summary>
    /// A pie: each slice sweeps its share of the total of the range's angle, in point order.
    /// </summary>
    public class PieSeriesModel : DataPointSeriesModel<PieDataPoint>
    {
        private AngleRange range = new AngleRange();

        public AngleRange Range
        {
            get
            {
                return this.range;
            }
            set
            {
                this.range = value ?? new AngleRange();
                this.OnDataPointsModified();
            }
        }

        /// <summary>
        /// Negative values count by their size; empty points take no room.
        /// </summary>
        internal override RadRect ArrangeOverride(RadRect rect)
        {
            double total = 0;
            foreach (PieDataPoint point in this.DataPoints)
            {
                if (!point.isEmpty)
                {
                    total += Math.Abs(point.Value);
                }
            }

            double angle = this.range.startAngle;
            foreach (PieDataPoint point in this.DataPoints)
            {
                double share = total > 0 && !point.isEmpty ? Math.Abs(point.Value) / total : 0;
                point.percent = share * 100;
                point.startAngle = angle;
                point.sweepAngle = share * this.range.sweepAngle;
                angle += point.sweepAngle;
                point.Arrange(rect, false);
            }

            return rect;
        }
    }

    /// <summary>
    /// Polar and radar points: each lies at its angle on the radial axis and its distance on
    /// the polar axis; the slot's location is the point.
    /// </summary>
    public class PolarSeriesModel : SeriesModelWithAxes<DataPoint>
    {
        internal override RadRect ArrangeOverride(RadRect rect)
        {
            PolarChartAreaModel area = this.chartArea as PolarChartAreaModel;
            RadRect plot = area != null ? area.plotArea.layoutSlot : rect;
            double radius = plot.Width / 2;
            foreach (DataPoint point in this.DataPoints)
            {
                double? distance = null, angle = null;
                PolarDataPoint polarPoint = point as PolarDataPoint;
                CategoricalDataPoint categoricalPoint = point as CategoricalDataPoint;
                if (polarPoint != null && polarPoint.valuePlot != null && polarPoint.anglePlot != null)
                {
                    distance = polarPoint.valuePlot.NormalizedValue;
                    angle = polarPoint.anglePlot.NormalizedValue;
                }
                else if (categoricalPoint != null && categoricalPoint.numericalPlot != null && categoricalPoint.categoricalPlot != null)
                {
                    distance = categoricalPoint.numericalPlot.NormalizedValue;
                    angle = categoricalPoint.categoricalPlot.Position + categoricalPoint.categoricalPlot.Length / 2;
                }

                if (distance == null)
                {
                    continue;
                }

                RadialAxisLayoutStrategy radial = area != null && area.RadialAxis != null ? area.RadialAxis.layoutStrategy as RadialAxisLayoutStrategy : null;
                double screenAngle = radial != null ? radial.GetAngle(angle.Value) : 360 - angle.Value * 360;
                RadPoint location = RadMath.GetArcPoint(screenAngle, plot.Center, distance.Value * radius);
                point.Arrange(new RadRect(location.X, location.Y, 0, 0), false);
            }

            return plot;
        }

        internal override ModifyChildrenResult CanAddChild(ChartNode child)
        {
            return child is PolarDataPoint || child is CategoricalDataPoint ? ModifyChildrenResult.Accept : ModifyChildrenResult.Refuse;
        }
    }
}
