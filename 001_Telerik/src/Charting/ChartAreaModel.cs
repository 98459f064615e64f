using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.Charting.Primitives.Axes;
using Telerik.WinControls.UI;

namespace Telerik.Charting
{
    /// <summary>
    /// The view that hosts a chart area model: its viewport, zoom and pan.
    /// </summary>
    public interface IChartView
    {
        IChartViewHost Owner { get; set; }

        ChartAxisCollection Axes { get; }

        ChartSeriesCollection Series { get; }

        ChartViewControllerCollection Controllers { get; }

        bool ShowTrackBall { get; set; }

        Padding Margin { get; set; }

        RectangleF ClientRectangle { get; }

        RadRect Viewport { get; set; }

        double ViewportWidth { get; }

        double ViewportHeight { get; }

        double ZoomWidth { get; }

        double ZoomHeight { get; }

        double PlotOriginX { get; }

        double PlotOriginY { get; }

        RadRect PlotAreaClip { get; }

        void Layout();

        void Layout(RadRect rect);

        T GetArea<T>() where T : ChartArea;

        void Zoom(double horizontalScaleFactor, double verticalScaleFactor);

        void Pan(double offsetX, double offsetY);
    }

    /// <summary>
    /// The part of the area where the series are plotted; it also holds the annotations.
    /// </summary>
    public class PlotAreaModel : ChartElement
    {
        private ElementCollection<ChartAnnotationModel> annotations;

        public PlotAreaModel()
        {
            this.annotations = new ElementCollection<ChartAnnotationModel>(this);
        }

        public ElementCollection<ChartAnnotationModel> Annotations
        {
            get
            {
                return this.annotations;
            }
        }

        internal override ModifyChildrenResult CanAddChild(ChartNode child)
        {
            return child is ChartAnnotationModel ? ModifyChildrenResult.Accept : ModifyChildrenResult.Refuse;
        }

        internal override void OnChildInserted(int index, ChartNode child)
        {
            base.OnChildInserted(index, child);
            ((ChartAnnotationModel)child).ResetState();
            this.Invalidate();
        }

        internal override void OnAttached(ChartAreaModel area)
        {
            base.OnAttached(area);
            foreach (ChartAnnotationModel annotation in this.annotations)
            {
                annotation.OnAttached(area);
            }
        }
    }

    /// <summary>
    /// The model of a chart area without axes, such as a pie: every series fills the plot area.
    /// </summary>
    public class ChartAreaModel : ChartElement
    {
        internal IChartView view;
        internal PlotAreaModel plotArea;
        internal ChartAreaInvalidateFlags invalidateFlags = ChartAreaInvalidateFlags.All;
        private ElementCollection<ChartSeriesModel> series;
        private int updateCount;

        public ChartAreaModel()
        {
            this.chartArea = this;
            this.plotArea = new PlotAreaModel();
            this.series = new ElementCollection<ChartSeriesModel>(this);
            this.children.Add(this.plotArea);
        }

        public PlotAreaModel PlotArea
        {
            get
            {
                return this.plotArea;
            }
        }

        public ElementCollection<ChartSeriesModel> Series
        {
            get
            {
                return this.series;
            }
        }

        public IChartView View
        {
            get
            {
                return this.view;
            }
        }

        internal override ModifyChildrenResult CanAddChild(ChartNode child)
        {
            return ModifyChildrenResult.Accept;
        }

        internal override void OnChildInserted(int index, ChartNode child)
        {
            base.OnChildInserted(index, child);
            this.Invalidate(ChartAreaInvalidateFlags.All);
        }

        internal override void OnChildRemoved(int index, ChartNode child)
        {
            base.OnChildRemoved(index, child);
            this.Invalidate(ChartAreaInvalidateFlags.All);
        }

        internal override void OnAttached(ChartAreaModel area)
        {
        }

        internal override void OnDetached()
        {
        }

        /// <summary>
        /// Binds the model tree to the view that presents it; from then on changes reach the view.
        /// </summary>
        public void LoadElementTree(IChartView chartView)
        {
            this.view = chartView;
            this.presenter = chartView as IChartElementPresenter;
            foreach (ChartNode child in this.children)
            {
                child.OnAttached(this);
            }

            foreach (ChartSeriesModel seriesModel in this.series)
            {
                seriesModel.OnAttached(this);
            }

            this.invalidateFlags = ChartAreaInvalidateFlags.All;
        }

        public void BeginUpdate()
        {
            this.updateCount++;
        }

        public void EndUpdate()
        {
            if (this.updateCount > 0 && --this.updateCount == 0)
            {
                this.Invalidate(ChartAreaInvalidateFlags.All);
            }
        }

        /// <summary>
        /// Records what must be rebuilt at the next arrange and asks the view to redraw.
        /// </summary>
        public void Invalidate(ChartAreaInvalidateFlags flags)
        {
            if (flags == ChartAreaInvalidateFlags.None)
            {
                return;
            }

            this.InvalidateCore(flags);
            if (this.updateCount == 0)
            {
                this.Invalidate();
            }
        }

        public virtual void InvalidateCore(ChartAreaInvalidateFlags flags)
        {
            this.invalidateFlags |= flags;
            this.isArrangeValid = false;
            foreach (ChartSeriesModel seriesModel in this.series)
            {
                seriesModel.isArrangeValid = false;
            }
        }

        public void OnZoomChanged()
        {
            this.InvalidateCore(ChartAreaInvalidateFlags.InvalidateAxes);
        }

        public void OnPlotOriginChanged()
        {
            this.InvalidateCore(ChartAreaInvalidateFlags.InvalidateAxes);
        }

        internal override RadRect ArrangeOverride(RadRect rect)
        {
            this.plotArea.Arrange(rect, false);
            this.ArrangeSeries(rect);
            this.invalidateFlags = ChartAreaInvalidateFlags.None;
            return rect;
        }

        internal void ArrangeSeries(RadRect plot)
        {
            foreach (ChartSeriesModel seriesModel in this.series)
            {
                if (seriesModel.IsVisible)
                {
                    seriesModel.Arrange(plot, false);
                    seriesModel.ApplyLayoutRounding();
                }
                else
                {
                    seriesModel.isArrangeValid = true;
                }
            }
        }

        internal void ArrangeAnnotations(RadRect plot)
        {
            foreach (ChartAnnotationModel annotation in this.plotArea.Annotations)
            {
                annotation.Update();
                if (annotation.IsUpdated)
                {
                    annotation.Arrange(plot, false);
                }
            }
        }
    }

    /// <summary>
    /// An area whose series are plotted against axes: before the layout each axis takes the
    /// values of its series and builds its range, ticks and labels; then every point gets its
    /// plot information, with clustered and stacked series combined.
    /// </summary>
    public abstract class ChartAreaModelWithAxes : ChartAreaModel
    {
        internal ChartGridModel grid;
        private List<AxisModel> firstAxes = new List<AxisModel>();
        private List<AxisModel> secondAxes = new List<AxisModel>();
        internal List<CombinedSeries> combinedSeries = new List<CombinedSeries>();

        public IList<AxisModel> FirstAxes
        {
            get
            {
                return this.firstAxes;
            }
        }

        public IList<AxisModel> SecondAxes
        {
            get
            {
                return this.secondAxes;
            }
        }

        public ChartGridModel Grid
        {
            get
            {
                return this.grid;
            }
        }

        public void SetGrid(ChartGridModel gridModel)
        {
            if (this.grid != null)
            {
                this.children.Remove(this.grid);
            }

            this.grid = gridModel;
            if (gridModel != null)
            {
                this.children.Add(gridModel);
            }
        }

        public void SetAxis(AxisModel axis, AxisType type)
        {
            if (axis == null)
            {
                return;
            }

            this.firstAxes.Remove(axis);
            this.secondAxes.Remove(axis);
            axis.type = type;
            (type == AxisType.First ? this.firstAxes : this.secondAxes).Add(axis);
            if (!this.children.Contains(axis))
            {
                this.children.Add(axis);
            }
            else
            {
                this.Invalidate(ChartAreaInvalidateFlags.All);
            }
        }

        public void RemoveAxis(AxisModel axis)
        {
            this.firstAxes.Remove(axis);
            this.secondAxes.Remove(axis);
            this.children.Remove(axis);
        }

        internal IEnumerable<AxisModel> Axes
        {
            get
            {
                foreach (AxisModel axis in this.firstAxes)
                {
                    yield return axis;
                }

                foreach (AxisModel axis in this.secondAxes)
                {
                    yield return axis;
                }
            }
        }

        internal IEnumerable<ISeriesModelWithAxes> SeriesWithAxes
        {
            get
            {
                foreach (ChartSeriesModel seriesModel in this.Series)
                {
                    ISeriesModelWithAxes withAxes = seriesModel as ISeriesModelWithAxes;
                    if (withAxes != null && seriesModel.IsVisible)
                    {
                        yield return withAxes;
                    }
                }
            }
        }

        internal override RadRect ArrangeOverride(RadRect rect)
        {
            if ((this.invalidateFlags & ChartAreaInvalidateFlags.InvalidateAxes) != 0 || this.invalidateFlags == ChartAreaInvalidateFlags.All)
            {
                this.UpdateAxesAndPlots();
            }

            RadRect plot = this.ArrangeAxes(rect);
            if (this.grid != null)
            {
                this.grid.Arrange(plot, false);
            }

            this.ArrangeSeries(plot);
            this.ArrangeAnnotations(plot);
            this.invalidateFlags = ChartAreaInvalidateFlags.None;
            return rect;
        }

        /// <summary>
        /// Measures the axes, places them around the plot area and returns the plot area.
        /// </summary>
        internal abstract RadRect ArrangeAxes(RadRect rect);

        #region Axes update

        internal void UpdateAxesAndPlots()
        {
            foreach (AxisModel axis in this.Axes)
            {
                axis.ResetData();
                axis.DefaultPlotMode = this.GetDefaultPlotMode(axis);
            }

            this.BuildCombinedSeries();
            foreach (ISeriesModelWithAxes seriesModel in this.SeriesWithAxes)
            {
                IAxisPlotter plotter = (IAxisPlotter)seriesModel;
                foreach (AxisModel axis in new AxisModel[] { seriesModel.FirstAxis, seriesModel.SecondAxis })
                {
                    if (axis != null && !(this.IsStacked(seriesModel) && axis == plotter.ValueAxis))
                    {
                        plotter.CollectValues(axis);
                    }
                }
            }

            foreach (CombinedSeries combined in this.combinedSeries)
            {
                CombinedSeriesPlotter.CollectStackValues(combined);
            }

            foreach (AxisModel axis in this.Axes)
            {
                axis.EndData();
            }

            foreach (ISeriesModelWithAxes seriesModel in this.SeriesWithAxes)
            {
                IAxisPlotter plotter = (IAxisPlotter)seriesModel;
                foreach (AxisModel axis in new AxisModel[] { seriesModel.FirstAxis, seriesModel.SecondAxis })
                {
                    if (axis != null)
                    {
                        plotter.PlotPoints(axis);
                    }
                }
            }

            foreach (CombinedSeries combined in this.combinedSeries)
            {
                CombinedSeriesPlotter.PlotCombined(combined);
            }
        }

        /// <summary>
        /// Between ticks when any series on the axis asks for it, else what the first asks for.
        /// </summary>
        private AxisPlotMode GetDefaultPlotMode(AxisModel axis)
        {
            AxisPlotMode? mode = null;
            foreach (ISeriesModelWithAxes seriesModel in this.SeriesWithAxes)
            {
                if (seriesModel.FirstAxis == axis || seriesModel.SecondAxis == axis)
                {
                    AxisPlotMode seriesMode = ((ChartSeriesModel)seriesModel).DefaultPlotMode;
                    if (mode == null || seriesMode == AxisPlotMode.BetweenTicks)
                    {
                        mode = seriesMode;
                    }
                }
            }

            return mode ?? AxisPlotMode.BetweenTicks;
        }

        private bool IsStacked(ISeriesModelWithAxes seriesModel)
        {
            ISupportCombineMode combined = seriesModel as ISupportCombineMode;
            return combined != null && (combined.CombineMode == ChartSeriesCombineMode.Stack || combined.CombineMode == ChartSeriesCombineMode.Stack100);
        }

        /// <summary>
        /// Groups the combinable series by type, combine mode and axes.
        /// </summary>
        private void BuildCombinedSeries()
        {
            this.combinedSeries.Clear();
            foreach (ISeriesModelWithAxes seriesModel in this.SeriesWithAxes)
            {
                ISupportCombineMode combinable = seriesModel as ISupportCombineMode;
                IAxisPlotter plotter = (IAxisPlotter)seriesModel;
                if (combinable == null || combinable.CombineMode == ChartSeriesCombineMode.None || plotter.CategoryAxis == null || plotter.ValueAxis == null)
                {
                    continue;
                }

                CombinedSeries found = null;
                foreach (CombinedSeries combined in this.combinedSeries)
                {
                    if (combined.SeriesType == seriesModel.GetType() && combined.CombineMode == combinable.CombineMode && combined.StackAxis == plotter.CategoryAxis && combined.StackValueAxis == plotter.ValueAxis)
                    {
                        found = combined;
                        break;
                    }
                }

                if (found == null)
                {
                    found = new CombinedSeries();
                    found.SeriesType = seriesModel.GetType();
                    found.CombineMode = combinable.CombineMode;
                    found.StackAxis = plotter.CategoryAxis;
                    found.StackValueAxis = plotter.ValueAxis;
                    found.CombineIndex = this.combinedSeries.Count;
                    this.combinedSeries.Add(found);
                }

                found.Series.Add((ChartSeriesModel)seriesModel);
            }
        }

        #endregion
    }

    /// <summary>
    /// What the area needs of a series plotted against axes.
    /// </summary>
    internal interface IAxisPlotter
    {
        AxisModel ValueAxis { get; }

        AxisModel CategoryAxis { get; }

        void CollectValues(AxisModel axis);

        void PlotPoints(AxisModel axis);

        object GetAxisValue(DataPoint point, AxisModel axis, int index);
    }

    /// <summary>
    /// Clusters and stacks the points of combined series.
    /// </summary>
    internal static class CombinedSeriesPlotter
    {
        /// <summary>
        /// Puts each point into the stack of its category: a new stack a series when clustered,
        /// the stack of its group key when stacked; a stack sums its positive and its negative
        /// values apart.
        /// </summary>
        internal static void BuildGroups(CombinedSeries combined)
        {
            combined.Groups.Clear();
            Dictionary<object, CombineGroup> groups = new Dictionary<object, CombineGroup>();
            foreach (ChartSeriesModel seriesModel in combined.Series)
            {
                IAxisPlotter plotter = (IAxisPlotter)seriesModel;
                IList<DataPoint> points = seriesModel.DataPointsInternal;
                for (int i = 0; i < points.Count; i++)
                {
                    object key = plotter.GetAxisValue(points[i], combined.StackAxis, i);
                    if (key == null)
                    {
                        continue;
                    }

                    CombineGroup group;
                    if (!groups.TryGetValue(key, out group))
                    {
                        group = new CombineGroup();
                        group.Key = key;
                        groups.Add(key, group);
                        combined.Groups.Add(group);
                    }

                    CombineStack stack = group.GetStack((ISupportCombineMode)seriesModel);
                    stack.Points.Add(points[i]);
                    double value = GetValue(points[i]);
                    if (value >= 0)
                    {
                        stack.PositiveSum += value;
                    }
                    else
                    {
                        stack.NegativeSum += value;
                    }
                }
            }
        }

        private static double GetValue(DataPoint point)
        {
            CategoricalDataPoint categoricalPoint = point as CategoricalDataPoint;
            if (categoricalPoint == null || categoricalPoint.isEmpty || categoricalPoint.Value == null || double.IsNaN(categoricalPoint.Value.Value))
            {
                return 0;
            }

            return categoricalPoint.Value.Value;
        }

        /// <summary>
        /// The value axis of stacked series takes the sums of the stacks; stacked to 100 % it
        /// takes the shares, from -100 to 100.
        /// </summary>
        internal static void CollectStackValues(CombinedSeries combined)
        {
            BuildGroups(combined);
            if (combined.CombineMode != ChartSeriesCombineMode.Stack && combined.CombineMode != ChartSeriesCombineMode.Stack100)
            {
                return;
            }

            NumericalAxisModel numericalAxis = combined.StackValueAxis as NumericalAxisModel;
            if (numericalAxis != null && combined.CombineMode == ChartSeriesCombineMode.Stack100)
            {
                numericalAxis.isStack100 = true;
            }

            foreach (CombineGroup group in combined.Groups)
            {
                foreach (CombineStack stack in group.Stacks)
                {
                    if (combined.CombineMode == ChartSeriesCombineMode.Stack100)
                    {
                        double total = stack.PositiveSum - stack.NegativeSum;
                        combined.StackValueAxis.AddValue(total > 0 ? stack.PositiveSum / total * 100 : 0);
                        combined.StackValueAxis.AddValue(total > 0 ? stack.NegativeSum / total * 100 : 0);
                    }
                    else
                    {
                        combined.StackValueAxis.AddValue(stack.PositiveSum);
                        combined.StackValueAxis.AddValue(stack.NegativeSum);
                    }
                }
            }
        }

        /// <summary>
        /// A stacked point spans from the sum of the points below it in its stack to that sum
        /// plus its value; clustered bars share their category slot, a stack side by side.
        /// </summary>
        internal static void PlotCombined(CombinedSeries combined)
        {
            NumericalAxisModel valueAxis = combined.StackValueAxis as NumericalAxisModel;
            bool stacked = combined.CombineMode == ChartSeriesCombineMode.Stack || combined.CombineMode == ChartSeriesCombineMode.Stack100;
            foreach (CombineGroup group in combined.Groups)
            {
                for (int stackIndex = 0; stackIndex < group.Stacks.Count; stackIndex++)
                {
                    CombineStack stack = group.Stacks[stackIndex];
                    double positive = 0, negative = 0;
                    double total = stack.PositiveSum - stack.NegativeSum;
                    foreach (DataPoint point in stack.Points)
                    {
                        CategoricalDataPoint categoricalPoint = point as CategoricalDataPoint;
                        if (categoricalPoint == null)
                        {
                            continue;
                        }

                        if (stacked && valueAxis != null && !categoricalPoint.isEmpty)
                        {
                            double value = GetValue(point);
                            if (combined.CombineMode == ChartSeriesCombineMode.Stack100)
                            {
                                value = total > 0 ? value / total * 100 : 0;
                            }

                            double from = value >= 0 ? positive : negative;
                            double to = from + value;
                            if (value >= 0)
                            {
                                positive = to;
                            }
                            else
                            {
                                negative = to;
                            }

                            NumericalAxisPlotInfo info = valueAxis.CreateStackedPlotInfo(from, to);
                            if (info != null)
                            {
                                categoricalPoint.SetValueFromAxis(valueAxis, info);
                                categoricalPoint.isPositive = value >= 0;
                            }
                        }

                        if (group.Stacks.Count > 1 && categoricalPoint.parent is BarSeriesModel && categoricalPoint.categoricalPlot != null)
                        {
                            CategoricalAxisPlotInfo plot = categoricalPoint.categoricalPlot;
                            double length = plot.Length / group.Stacks.Count;
                            CategoricalAxisPlotInfo clustered = CategoricalAxisPlotInfo.Create(plot.Axis, plot.Position + stackIndex * length, length);
                            clustered.CategoryKey = plot.CategoryKey;
                            clustered.CategoryIndex = plot.CategoryIndex;
                            categoricalPoint.SetValueFromAxis(plot.Axis, clustered);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A cartesian area: first axes run along the bottom or top of the plot area, second axes
    /// along its left or right; several axes on one side stand next to each other.
    /// </summary>
    public class CartesianChartAreaModel : ChartAreaModelWithAxes
    {
        internal override RadRect ArrangeAxes(RadRect rect)
        {
            Dictionary<AxisModel, double> thickness = new Dictionary<AxisModel, double>();
            double left = 0, right = 0, top = 0, bottom = 0;
            foreach (AxisModel axis in this.Axes)
            {
                double size = axis.Measure();
                thickness[axis] = size;
                if (axis.type == AxisType.First)
                {
                    if (axis.VerticalLocation == AxisVerticalLocation.Top)
                    {
                        top += size;
                    }
                    else
                    {
                        bottom += size;
                    }
                }
                else if (axis.HorizontalLocation == AxisHorizontalLocation.Right)
                {
                    right += size;
                }
                else
                {
                    left += size;
                }
            }

            RadRect plot = new RadRect(rect.X + left, rect.Y + top, Math.Max(0, rect.Width - left - right), Math.Max(0, rect.Height - top - bottom));
            plot = RadRect.Round(plot);
            this.plotArea.Arrange(plot, false);
            double nextLeft = plot.X, nextRight = plot.Right, nextTop = plot.Y, nextBottom = plot.Bottom;
            foreach (AxisModel axis in this.Axes)
            {
                double size = thickness[axis];
                RadRect slot;
                if (axis.type == AxisType.First)
                {
                    if (axis.VerticalLocation == AxisVerticalLocation.Top)
                    {
                        nextTop -= size;
                        slot = new RadRect(plot.X, nextTop, plot.Width, size);
                    }
                    else
                    {
                        slot = new RadRect(plot.X, nextBottom, plot.Width, size);
                        nextBottom += size;
                    }
                }
                else if (axis.HorizontalLocation == AxisHorizontalLocation.Right)
                {
                    slot = new RadRect(nextRight, plot.Y, size, plot.Height);
                    nextRight += size;
                }
                else
                {
                    nextLeft -= size;
                    slot = new RadRect(nextLeft, plot.Y, size, plot.Height);
                }

                axis.Arrange(slot, false);
            }

            return plot;
        }
    }

    /// <summary>
    /// A polar area: the plot is the largest circle that leaves room for the radial axis'
    /// labels; angles start at StartAngle and grow counter-clockwise.
    /// </summary>
    public class PolarChartAreaModel : ChartAreaModelWithAxes
    {
        internal static readonly int StartAnglePropertyKey = PropertyKeys.Register(typeof(PolarChartAreaModel), "StartAngle", ChartAreaInvalidateFlags.All);

        public double StartAngle
        {
            get
            {
                return this.GetTypedValue<double>(PolarChartAreaModel.StartAnglePropertyKey, 0d);
            }
            set
            {
                this.SetValue(PolarChartAreaModel.StartAnglePropertyKey, value);
            }
        }

        /// <summary>
        /// The axis of angles: the one laid out around the circle.
        /// </summary>
        internal AxisModel RadialAxis
        {
            get
            {
                foreach (AxisModel axis in this.Axes)
                {
                    if (axis.layoutStrategy is RadialAxisLayoutStrategy)
                    {
                        return axis;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The axis of distances from the centre.
        /// </summary>
        internal AxisModel PolarAxis
        {
            get
            {
                foreach (AxisModel axis in this.Axes)
                {
                    if (axis is PolarAxisModel)
                    {
                        return axis;
                    }
                }

                return null;
            }
        }

        internal override RadRect ArrangeAxes(RadRect rect)
        {
            double margin = 0;
            foreach (AxisModel axis in this.Axes)
            {
                margin = Math.Max(margin, axis.Measure());
            }

            RadRect square = RadRect.ToSquare(rect);
            RadRect plot = RadRect.Round(new RadRect(square.X + margin, square.Y + margin, Math.Max(0, square.Width - 2 * margin), Math.Max(0, square.Height - 2 * margin)));
            this.plotArea.Arrange(plot, false);
            foreach (AxisModel axis in this.Axes)
            {
                axis.Arrange(plot, false);
            }

            return plot;
        }
    }

    /// <summary>
    /// The base of the models of the grid lines and stripes drawn in the plot area.
    /// </summary>
    public class ChartGridModel : ChartElement
    {
    }

    /// <summary>
    /// A grid line between two points.
    /// </summary>
    public class GridLine
    {
        public RadPoint Point1;
        public RadPoint Point2;
        public AxisTickModel Tick;
    }

    /// <summary>
    /// The band between two grid lines; every other one may be filled.
    /// </summary>
    public class GridStripe
    {
        public RadRect FillRect;
        public RadRect BorderRect;
        public int StripeVirtualIndex;
    }

    /// <summary>
    /// The lines at the ticks of the first (x) and second (y) axes of a cartesian area, and the
    /// stripes between them.
    /// </summary>
    public class CartesianChartGridModel : ChartGridModel
    {
        internal List<GridLine> xLines = new List<GridLine>();
        internal List<GridLine> yLines = new List<GridLine>();
        internal List<GridStripe> xStripes = new List<GridStripe>();
        internal List<GridStripe> yStripes = new List<GridStripe>();

        internal override RadRect ArrangeOverride(RadRect rect)
        {
            CartesianChartAreaModel area = this.chartArea as CartesianChartAreaModel;
            this.xLines.Clear();
            this.yLines.Clear();
            this.xStripes.Clear();
            this.yStripes.Clear();
            if (area == null)
            {
                return rect;
            }

            AxisModel xAxis = area.FirstAxes.Count > 0 ? area.FirstAxes[0] : null;
            AxisModel yAxis = area.SecondAxes.Count > 0 ? area.SecondAxes[0] : null;
            if (xAxis != null)
            {
                this.BuildLines(xAxis, rect, true);
            }

            if (yAxis != null)
            {
                this.BuildLines(yAxis, rect, false);
            }

            return rect;
        }

        /// <summary>
        /// A line at each tick across the plot; a stripe between each two ticks.
        /// </summary>
        private void BuildLines(AxisModel axis, RadRect rect, bool vertical)
        {
            List<GridLine> lines = vertical ? this.xLines : this.yLines;
            List<GridStripe> stripes = vertical ? this.xStripes : this.yStripes;
            List<AxisTickModel> ticks = new List<AxisTickModel>(axis.ticks);
            ticks.Sort((a, b) => vertical ? a.layoutSlot.X.CompareTo(b.layoutSlot.X) : b.layoutSlot.Y.CompareTo(a.layoutSlot.Y));
            for (int i = 0; i < ticks.Count; i++)
            {
                AxisTickModel tick = ticks[i];
                GridLine line = new GridLine();
                line.Tick = tick;
                if (vertical)
                {
                    double x = tick.layoutSlot.X + tick.layoutSlot.Width / 2;
                    line.Point1 = new RadPoint(x, rect.Y);
                    line.Point2 = new RadPoint(x, rect.Bottom);
                }
                else
                {
                    double y = tick.layoutSlot.Y + tick.layoutSlot.Height / 2;
                    line.Point1 = new RadPoint(rect.X, y);
                    line.Point2 = new RadPoint(rect.Right, y);
                }

                lines.Add(line);
                if (i > 0)
                {
                    GridLine previous = lines[i - 1];
                    GridStripe stripe = new GridStripe();
                    stripe.StripeVirtualIndex = i - 1;
                    stripe.FillRect = vertical
                        ? new RadRect(previous.Point1.X, rect.Y, line.Point1.X - previous.Point1.X, rect.Height)
                        : new RadRect(rect.X, line.Point1.Y, rect.Width, previous.Point1.Y - line.Point1.Y);
                    stripe.BorderRect = stripe.FillRect;
                    stripes.Add(stripe);
                }
            }
        }
    }

    /// <summary>
    /// The lines of a polar area: from the centre to each tick of the radial axis, and a circle
    /// at each tick of the polar axis.
    /// </summary>
    public class PolarChartGridModel : ChartGridModel
    {
        internal List<RadPolarVector> polarLines = new List<RadPolarVector>();
        internal List<RadCircle> radialLines = new List<RadCircle>();

        internal override RadRect ArrangeOverride(RadRect rect)
        {
            this.polarLines.Clear();
            this.radialLines.Clear();
            PolarChartAreaModel area = this.chartArea as PolarChartAreaModel;
            if (area == null)
            {
                return rect;
            }

            RadPoint center = rect.Center;
            if (area.RadialAxis != null)
            {
                foreach (AxisTickModel tick in area.RadialAxis.ticks)
                {
                    RadPolarVector vector = new RadPolarVector();
                    vector.Center = center;
                    vector.Point = tick.layoutSlot.Location;
                    vector.Angle = Math.Atan2(vector.Point.Y - center.Y, vector.Point.X - center.X) * RadMath.RadToDeg;
                    this.polarLines.Add(vector);
                }
            }

            if (area.PolarAxis != null)
            {
                foreach (AxisTickModel tick in area.PolarAxis.ticks)
                {
                    this.radialLines.Add(new RadCircle(center, (double)tick.normalizedValue * rect.Width / 2));
                }
            }

            return rect;
        }
    }
}
