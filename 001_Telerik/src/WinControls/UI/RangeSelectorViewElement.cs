/*
 * Builds a reduced copy of a main chart for a range selector and keeps the two in step. The
 * constructor subscribes to the main chart's size, zoom and pan events, finds or adds a pan/zoom
 * controller, and copies the series through UpdateRangeChartView. That copy clones each series,
 * its axes (shared through axisDic) and its data points, and SeriesInitializing can change the
 * series type or skip a series. UpdateScales lays out the copy, turns the labels of each
 * first-type axis into scale elements and hides the copy's own axes. Selection percentages go to
 * the main chart through UpdateAssociatedView, and the main chart's pan and zoom come back through
 * UpdateAssociatedRangeSelector, which recomputes start and end and raises RefreshNeeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.Charting;
using MarginConverter = System.Windows.Forms.Padding;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the chart element that displays an overview of an associated chart in a range selector.
    /// </summary>
    public class RangeSelectorViewElement : RadChartElement, IRangeSelectorElement
    {
        // Fields
        RadChartElement associatedViewElement;
        /// <summary>
        /// Either a LassoZoomController already on the main chart or a new controller that the
        /// constructor adds there.
        /// </summary>
        ChartPanZoomController associatedViewElementZoomControler;
        float rangeSelectorViewZoomEnd = 100;
        /// <summary>
        /// Smallest selection width in percent of the full range. View_ZoomChanging cancels any
        /// zoom whose visible share, 100 divided by the factor, is under it; with 3, factors above
        /// about 33.3 are refused.
        /// </summary>
        float minSelectionLenght = 3;
        bool enablePanAndZoomSynchronization = true;
        /// <summary>
        /// Start and end of the selection in percent (0 to 100), read by UpdateAssociatedView to
        /// zoom and pan the main chart.
        /// </summary>
        float associatedViewStart;
        float associatedViewEnd;
        /// <summary>
        /// Written by UpdateAssociatedRangeSelector from the main chart's plot origin and zoom
        /// before RefreshNeeded is raised.
        /// </summary>
        float rangeSelectorViewStart;
        float rangeSelectorViewEnd;
        float rangeSelectorViewZoomStart;
        ViewPosition scalesPosition = ViewPosition.BottomRight;
        List<RangeSelectorScaleContainerElement> topLeftScales;
        List<RangeSelectorScaleContainerElement> bottomRightScales;
        /// <summary>
        /// Maps each main-chart axis to its copy, so series sharing an axis also share one copied
        /// axis. Entries stay across calls of UpdateRangeChartView, so an axis seen before maps to
        /// the same copy again.
        /// </summary>
        Dictionary<CartesianAxis, CartesianAxis> axisDic = new Dictionary<CartesianAxis, CartesianAxis>();
        /// <summary>
        /// Set while UpdateAssociatedView runs, so a nested call made during the zoom and pan it
        /// starts returns at once.
        /// </summary>
        bool isUpdating;
        /// <summary>
        /// Size of the main chart's Cartesian clip rectangle, refreshed by both update methods; it
        /// stays empty until a Cartesian area is found.
        /// </summary>
        SizeF areaSize = SizeF.Empty;

        /// <summary>
        /// Initializes new instance of the RangeSelectorViewElement class. 
        /// </summary>
        public RangeSelectorViewElement(RadChartElement mainChartElement)
        {
            this.StretchHorizontally = true;
            this.StretchVertically = true;
            // With no margin, the copied plot spans the whole element, which is what the scale
            // label positions rely on.
            this.View.Margin = MarginConverter.Empty;
            this.associatedViewElement = mainChartElement;
            // These four handlers tie the copy to the main chart and are removed again in
            // DisposeManagedResources.
            this.associatedViewElement.RenderSizeChanged += associatedViewElement_RenderSizeChanged;
            this.associatedViewElement.View.ZoomChanging += View_ZoomChanging;
            this.associatedViewElement.View.ZoomChanged += View_ZoomChanged;
            this.associatedViewElement.View.PanChanged += View_PanChanged;

            bool hasDefault = false;
            this.associatedViewElementZoomControler = this.CreateAssociatedViewZoomControler(out hasDefault);
            // A controller the main chart already has is not added a second time.
            if (!hasDefault)
            {
                this.associatedViewElement.View.Controllers.Add(this.associatedViewElementZoomControler);
            }

            this.topLeftScales = new List<RangeSelectorScaleContainerElement>();
            this.bottomRightScales = new List<RangeSelectorScaleContainerElement>();
            // The main chart's series are copied right away, so a non-Cartesian series there makes
            // the constructor throw.
            this.UpdateRangeChartView();
        }

        protected override void DisposeManagedResources()
        {
            if (this.associatedViewElement != null)
            {
                // Unsubscribing lets the main chart stop calling into a disposed selector.
                this.associatedViewElement.RenderSizeChanged -= this.associatedViewElement_RenderSizeChanged;
                this.associatedViewElement.View.ZoomChanging -= View_ZoomChanging;
                this.associatedViewElement.View.ZoomChanged -= View_ZoomChanged;
                this.associatedViewElement.View.PanChanged -= View_PanChanged;
            }

            base.DisposeManagedResources();
        }
        public RadChartElement AssociatedViewElement
        {
            get
            {
                return this.associatedViewElement;
            }
        }

        public ChartPanZoomController AssociatedViewElementZoomControler
        {
            get
            {
                return this.associatedViewElementZoomControler;
            }
        }

        public List<RangeSelectorScaleContainerElement> TopLeftScales
        {
            get
            {
                return this.topLeftScales;
            }
        }

        public List<RangeSelectorScaleContainerElement> BottomRightScales
        {
            get
            {
                return this.bottomRightScales;
            }
        }
        /// <summary>
        /// Indicates the position of the Scales.
        /// </summary>
        public ViewPosition ScalesPosition
        {
            get
            {
                return this.scalesPosition;
            }
            set
            {
                // Scales are rebuilt only when the position really changes.
                if (this.scalesPosition != value)
                {
                    this.scalesPosition = value;
                    this.UpdateScales();
                }
            }
        }

        public SizeF AreaSize
        {
            get
            {
                return this.areaSize;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating the Minmum Selection Lenght  of RangeSelector.
        /// </summary>
        public float MinSelectionLenght
        {
            get
            {
                return this.minSelectionLenght;
            }
            set
            {
                this.minSelectionLenght = value;
            }
        }

        /// <summary>
        /// Indentifies whether Pan and Zoom commands for the main chart
        /// will update the position of the selector in the Range Selector design time
        /// </summary>
        public bool EnablePanAndZoomSynchronization
        {
            get
            {
                return this.enablePanAndZoomSynchronization;
            }
            set
            {
                this.enablePanAndZoomSynchronization = value;
            }
        }
        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(RadChartElement);
            }
        }

        #region IRangeSelectorViewElement Members

        #region Zoom, Pan properties

        /// <summary>
        /// Indicates the Start position of associated view element in the Range Selector design time
        /// Float value between 0 - 100
        /// </summary>
        public float AssociatedViewStart
        {
            get
            {
                return this.associatedViewStart;
            }
            // Setting this only stores the value; UpdateAssociatedView must be called to apply it
            // to the main chart.
            set
            {
                if (this.associatedViewStart != value)
                {
                    this.associatedViewStart = value;
                }
            }
        }

        /// <summary>
        /// Indicates the End position of associated view element in the Range Selector design time
        /// Float value between 0 - 100
        /// </summary>
        public float AssociatedViewEnd
        {
            get
            {
                return this.associatedViewEnd;
            }
            set
            {
                if (this.associatedViewEnd != value)
                {
                    this.associatedViewEnd = value;
                }
            }
        }

        /// <summary>
        /// Indicates the Zoom start position of Range Selector.
        /// </summary>
        public float RangeSelectorViewZoomStart
        {
            get
            {
                return this.rangeSelectorViewZoomStart;
            }
            set
            {
                if (this.rangeSelectorViewZoomStart != value)
                {
                    this.rangeSelectorViewZoomStart = value;
                }
            }
        }

        /// <summary>
        /// Indicates the Zoom end position of Range Selector.
        /// </summary>
        public float RangeSelectorViewZoomEnd
        {
            get
            {
                return this.rangeSelectorViewZoomEnd;
            }
            set
            {
                if (this.rangeSelectorViewZoomEnd != value)
                {
                    this.rangeSelectorViewZoomEnd = value;
                }
            }
        }

        /// <summary>
        /// Indicates the Pan start position of Range Selector.
        /// </summary>
        public float RangeSelectorViewStart
        {
            get
            {
                return this.rangeSelectorViewStart;
            }
            set
            {
                if (this.rangeSelectorViewStart != value)
                {
                    this.rangeSelectorViewStart = value;
                }
            }
        }

        /// <summary>
        /// Indicates the Pan end position of Range Selector.
        /// </summary>
        public float RangeSelectorViewEnd
        {
            get
            {
                return this.rangeSelectorViewEnd;
            }
            set
            {
                if (this.rangeSelectorViewEnd != value)
                {
                    this.rangeSelectorViewEnd = value;
                }
            }
        }

        #endregion

        public void UpdateAssociatedView()
        {
            if (isUpdating)
            {
                return;
            }


            isUpdating = true;

            // The zoom factor is the inverse share of the selection: start 20 and end 45 give 100
            // / 25 = 4.
            double x = 100d / (this.AssociatedViewEnd - this.AssociatedViewStart);

            // A width over 100 gives less than 1 and is raised to 1; a width under 1 gives more
            // than 100 and is held at 100.
            if (x < 1)
            {
                x = 1;
            }
            if (x > 100)
            {
                x = 100;
            }

            // A zero-width selection leaves the main chart unchanged.
            if (this.AssociatedViewEnd == this.AssociatedViewStart)
            {
                this.isUpdating = false;
                return;
            }

            var area = this.associatedViewElement.View.GetArea<CartesianArea>();
            if (area != null)
            {
                this.areaSize = area.GetCartesianClipRect().Size;
            }

            // A zero width means the main chart's area has no size yet, so no pan distance can be
            // computed.
            if (this.areaSize.Width == 0)
            {
                this.isUpdating = false;
                return;
            }

            // The zoomed width is the area width times the factor, and the pan is that times the
            // start value: width 500, factor 4 and start 20 give 2000 and -40000.
            double localMaxY = this.areaSize.Width * x / 100;
            double localX = localMaxY * this.associatedViewStart;

            // The vertical factor stays 1, so only the horizontal extent changes.
            // View_ZoomChanging may cancel this call.
            this.associatedViewElement.View.Zoom(x, 1);
            if (((Telerik.Charting.IChartView)this.associatedViewElement.View).ZoomWidth != x)
            {
                // The zoom was refused, as for a range under MinSelectionLenght: no pan for it,
                // and the range selector goes back to the view.
                this.isUpdating = false;
                this.UpdateAssociatedRangeSelector();
                return;
            }

            // The pan is negated so that a later start moves the plot origin further left.
            this.associatedViewElement.View.Pan(-localX, 0);

            this.isUpdating = false;
        }

        /// <summary>
        /// Update RangeSelectorView.
        /// </summary>
        public void UpdateRangeSelectorView()
        {
        }

        /// <summary>
        /// Gets the Top Scales of the chart.
        /// </summary>
        /// <returns></returns>
        public List<RangeSelectorScaleContainerElement> GetTopLeftScales()
        {
            // This is the list object that UpdateScales clears and refills, so callers see later
            // rebuilds.
            return this.topLeftScales;
        }

        /// <summary>
        /// Gets the Bottom Scales of the chart.
        /// </summary>
        /// <returns></returns>
        public List<RangeSelectorScaleContainerElement> GetBottomRightScales()
        {
            return this.bottomRightScales;
        }

        /// <summary>
        /// Initialize the RangeSelectorView.
        /// </summary>
        /// <param name="width">RangeSelectorView width.</param>
        /// <param name="height">RangeSelectorView height.</param>
        public void InitializeRangeSelectorView(float width, float height)
        {
            // Series come first because UpdateScales reads the axes that the series copy creates.
            this.UpdateRangeChartView();
            this.UpdateScales();
        }

        #endregion

        protected virtual ChartPanZoomController CreateAssociatedViewZoomControler(out bool hasDefault)
        {
            // The first LassoZoomController found is reused and reported through hasDefault, so
            // the constructor does not add it again.
            hasDefault = false;
            foreach (var controller in this.associatedViewElement.View.Controllers)
            {
                if (controller is LassoZoomController)
                {
                    hasDefault = true;
                    return controller as ChartPanZoomController;
                }
            }

            return new ChartPanZoomController();
        }

        public virtual void UpdateRangeChartView()
        {
            // The copy is emptied and laid out before refilling, so no series or axis from an
            // earlier call remains in the view.
            this.View.Series.Clear();
            this.View.Axes.Purge();
            this.View.Layout();

            foreach (ChartSeries oldSeries in this.associatedViewElement.View.Series)
            {
                if (!(oldSeries is CartesianSeries))
                {
                    // The check runs series by series, so the series before a non-Cartesian one
                    // have already been added when this throws.
                    throw new ArgumentException("RadRangeSelector supports only CartesianSeries");
                }
                var newSeries = this.SeriesFactory(oldSeries as CartesianSeries);
                // Null means a SeriesInitializing handler cancelled this series, so it is left out
                // and SeriesInitialized is not raised.
                if (newSeries != null)
                {
                    this.View.Series.Add(newSeries);
                    OnSeriesInitialized(new SeriesInitializedEventArgs(newSeries as CartesianSeries));
                }
            }
        }

        private ChartSeries SeriesFactory(CartesianSeries series)
        {
            // The runtime type of the original is the default, and a handler may change SeriesType
            // or set Cancel.
            var eventArgs = new SeriesInitializingEventArgs(series.GetType(), series);
            this.OnSeriesInitializing(eventArgs);
            if (eventArgs.Cancel)
            {
                return null;
            }

            // The type must have a public parameterless constructor for Activator to create it.
            var factoredSeries = Activator.CreateInstance(
                eventArgs.SeriesType) as CartesianSeries;
            // Spline is copied only when both the original and the new series are line series.
            if (factoredSeries is LineSeries && series is LineSeries)
            {
                (factoredSeries as LineSeries).Spline = (series as LineSeries).Spline;
            }
            factoredSeries.Name = series.Name;

            // Axes are set before points are added, so the points go into a series that already
            // has its axes.
            this.AxisFactory(factoredSeries, series);
            this.DataPointsFactory(factoredSeries, series);

            return factoredSeries;
        }

        private void AxisFactory(CartesianSeries newSeries, CartesianSeries oldSeries)
        {
            CartesianAxis newHorizonalAxis;
            CartesianAxis newVerticalAxis;

            // A shared axis is copied only once, through axisDic.
            if (this.axisDic.ContainsKey(oldSeries.HorizontalAxis))
            {
                newHorizonalAxis = this.axisDic[oldSeries.HorizontalAxis];
            }
            else
            {
                // The first matching check wins, so a subclass listed after its base class gets a
                // copy of the base type.
                if (oldSeries.HorizontalAxis is CategoricalAxis)
                {
                    newHorizonalAxis = new CategoricalAxis();
                }
                else if (oldSeries.HorizontalAxis is DateTimeContinuousAxis)
                {
                    newHorizonalAxis = new DateTimeContinuousAxis();
                }
                else if (oldSeries.HorizontalAxis is DateTimeCategoricalAxis)
                {
                    newHorizonalAxis = new DateTimeCategoricalAxis();
                }
                else if (oldSeries.HorizontalAxis is LinearAxis)
                {
                    newHorizonalAxis = new LinearAxis();
                }
                else if (oldSeries.HorizontalAxis is LogarithmicAxis)
                {
                    newHorizonalAxis = new LogarithmicAxis();
                }
                else
                {
                    newHorizonalAxis = null;
                }
                // Only horizontal copies are marked First, and UpdateScales builds scales from
                // First axes alone, so vertical axes never get a scale.
                newHorizonalAxis.AxisType = AxisType.First;
                // Only IsPrimary and Title come from the original; the range of the copy follows
                // from the copied points.
                newHorizonalAxis.IsPrimary = oldSeries.HorizontalAxis.IsPrimary;
                newHorizonalAxis.Title = oldSeries.HorizontalAxis.Title;
                this.axisDic.Add(oldSeries.HorizontalAxis, newHorizonalAxis);
            }

            if (this.axisDic.ContainsKey(oldSeries.VerticalAxis))
            {
                newVerticalAxis = this.axisDic[oldSeries.VerticalAxis];
            }
            else
            {
                if (oldSeries.VerticalAxis is CategoricalAxis)
                {
                    newVerticalAxis = new CategoricalAxis();
                }
                else if (oldSeries.VerticalAxis is DateTimeContinuousAxis)
                {
                    newVerticalAxis = new DateTimeContinuousAxis();
                }
                else if (oldSeries.VerticalAxis is DateTimeCategoricalAxis)
                {
                    newVerticalAxis = new DateTimeCategoricalAxis();
                }
                else if (oldSeries.VerticalAxis is LinearAxis)
                {
                    newVerticalAxis = new LinearAxis();
                }
                else if (oldSeries.VerticalAxis is LogarithmicAxis)
                {
                    newVerticalAxis = new LogarithmicAxis();
                }
                else
                {
                    newVerticalAxis = null;
                }
                newVerticalAxis.AxisType = AxisType.Second;
                newVerticalAxis.IsPrimary = oldSeries.VerticalAxis.IsPrimary;
                newVerticalAxis.Title = oldSeries.VerticalAxis.Title;
                this.axisDic.Add(oldSeries.VerticalAxis, newVerticalAxis);
            }

            newSeries.HorizontalAxis = newHorizonalAxis;
            newSeries.VerticalAxis = newVerticalAxis;
        }

        /// <summary>
        /// The first matching series type decides the point type each point is cast to. Each point
        /// is rebuilt from its values, so changes to the copy do not reach the main chart. Any
        /// other Cartesian series falls through to CategoricalDataPoint.
        /// </summary>
        private void DataPointsFactory(ChartSeries newSeries, ChartSeries oldSeries)
        {
            if (oldSeries is RangeSeriesBase)
            {
                foreach (RangeDataPoint dataPoint in oldSeries.DataPoints)
                {
                    var newDataPoint = new RangeDataPoint(dataPoint.High, dataPoint.Low, dataPoint.Category);
                    newSeries.DataPoints.Add(newDataPoint);
                }
            }
            else if (oldSeries is BezierSeries)
            {
                foreach (BezierDataPoint dataPoint in oldSeries.DataPoints)
                {
                    var newDataPoint = new BezierDataPoint(
                        dataPoint.XValue,
                        dataPoint.YValue.Value,
                        dataPoint.ControlPoint1XValue,
                        dataPoint.ControlPoint1YValue,
                        dataPoint.ControlPoint2XValue,
                        dataPoint.ControlPoint2YValue);
                    newSeries.DataPoints.Add(newDataPoint);
                }
            }
            else if (oldSeries is BubbleSeries)
            {
                foreach (BubbleDataPoint dataPoint in oldSeries.DataPoints)
                {
                    var newDataPoint = new BubbleDataPoint(
                        dataPoint.XValue,
                        dataPoint.YValue.Value,
                        dataPoint.Value);
                    newSeries.DataPoints.Add(newDataPoint);
                }
            }
            else if (oldSeries is OpenHighLowCloseSeriesBase)
            {
                foreach (OhlcDataPoint dataPoint in oldSeries.DataPoints)
                {
                    var newDataPoint = new OhlcDataPoint(dataPoint.Open, dataPoint.High, dataPoint.Low, dataPoint.Close, dataPoint.Category);
                    newSeries.DataPoints.Add(newDataPoint);
                }
            }
            else if (oldSeries is HlcSeries)
            {
                foreach (HlcDataPoint dataPoint in oldSeries.DataPoints)
                {
                    var newDataPoint = new HlcDataPoint(dataPoint.High, dataPoint.Low, dataPoint.Close, dataPoint.Category);
                    newSeries.DataPoints.Add(newDataPoint);
                }
            }
            else if (oldSeries is WaterfallSeries)
            {
                foreach (WaterfallDataPoint dataPoint in oldSeries.DataPoints)
                {
                    var newDataPoint = new WaterfallDataPoint();
                    // A waterfall point has no constructor call here, so its value, summary and
                    // total flags and category are set one by one.
                    newDataPoint.Value = dataPoint.Value;
                    newDataPoint.IsSummary = dataPoint.IsSummary;
                    newDataPoint.IsTotal = dataPoint.IsTotal;
                    newDataPoint.Category = dataPoint.Category;
                    newSeries.DataPoints.Add(newDataPoint);
                }
            }
            else if (oldSeries is ScatterSeries)
            {
                foreach (ScatterDataPoint dataPoint in oldSeries.DataPoints)
                {
                    var newDataPoint = new ScatterDataPoint();
                    newDataPoint.XValue = dataPoint.XValue;
                    newDataPoint.YValue = dataPoint.YValue;
                    newSeries.DataPoints.Add(newDataPoint);
                }
            }
            else if (oldSeries is CartesianSeries)
            {
                foreach (CategoricalDataPoint dataPoint in oldSeries.DataPoints)
                {
                    var newDataPoint = new CategoricalDataPoint(dataPoint.Value, dataPoint.Category);
                    newSeries.DataPoints.Add(newDataPoint);
                }
            }
        }

        public void UpdateScales()
        {
            // Both lists are emptied first, so each call replaces the scales instead of adding to
            // them.
            this.topLeftScales.Clear();
            this.bottomRightScales.Clear();
            
            #region Align sccales from the MainChatr
            // Layout comes before the labels are read so that their layout slots hold current
            // positions.
            this.View.Layout();
            foreach (Axis axis in this.View.Axes)
            {
                if (axis.AxisType == AxisType.First && axis is CartesianAxis)
                {
                    this.AddScale(axis);
                }
            }
            #endregion 
            // The copied axes are hidden after their labels have been taken, so the scales show
            // the labels instead.
            foreach (var axis in this.View.Axes)
            {
                axis.IsVisible = false;
            }
        }

        private void AddScale(Axis axis)
        {
            var scale = new RangeSelectorChartScaleContainerElement();
            scale.Title = axis.Title;
            // OnTicks is the default; it becomes BetweenTicks as soon as one bar or candlestick
            // series is in the copy.
            scale.PloteMode = AxisPlotMode.OnTicks;
            foreach (var series in this.View.Series)
            {
                if (series is BarSeries || series is CandlestickSeries)
                {
                    scale.PloteMode = AxisPlotMode.BetweenTicks;
                    break;
                }
            }

            foreach (var chartElement in axis.Children)
            {
                var label = chartElement as AxisLabelElement;
                if (label != null)
                {
                    // Each label keeps its X, width and height from the axis label's slot, with Y
                    // set to 0 inside the scale.
                    var eventArgs = new LabelInitializingEventArgs(
                        new RangeSelectorChartScaleLabelElement() 
                        { 
                            Text = label.Text, 
                            X = label.GetLayoutSlot().X, 
                            Y = 0,
                            Width = label.GetLayoutSlot().Width,
                            Height = label.GetLayoutSlot().Height 
                        });
                    this.OnLabelInitializing(eventArgs);
                    // A handler may cancel a label or replace the LabelElement that gets added.
                    if (!eventArgs.Cancel)
                    {
                        scale.Children.Add(eventArgs.LabelElement);
                    }
                }
            }
            // Every scale from one UpdateScales call goes into the single list chosen by
            // ScalesPosition.
            if (this.ScalesPosition == ViewPosition.TopLeft)
            {
                scale.ScalePostion = ViewPosition.TopLeft;
                this.topLeftScales.Add(scale);
            }
            else
            {
                scale.ScalePostion = ViewPosition.BottomRight;
                this.bottomRightScales.Add(scale);
            }
        }

        #region Events

        #region RangeSelector Events

        /// <summary>
        /// Occures when series is Initializing .
        /// </summary>
        [
        Description("Occurs when series is Initializing."),
        Category("Behavior")
        ]
        public event SeriesInitializingEventHandler SeriesInitializing;

        /// <summary>
        /// Occurs when series is initialized.
        /// </summary>
        [
        Description("Occurs when series is Initialized."),
        Category("Behavior")
        ]
        public event SeriesInitializedEventHandler SeriesInitialized;

        /// <summary>
        /// Raised by UpdateAssociatedRangeSelector after a valid new start and end have been
        /// stored.
        /// </summary>
        public event EventHandler RefreshNeeded;

        /// <summary>
        /// Occurs when a label is initializing. This event firing only for the labels that are displaying in RadRangeSelector
        /// </summary>
        [Description("Occurs when labels in scale element are initializing. This event firing only for the labels that are displaying in RadRangeSelector."),
        Category("Behavior")]
        public event LabelInitializingEventHandler LabelInitializing;

        // Methods
        public virtual void OnSeriesInitializing(SeriesInitializingEventArgs e)
        {
            // Copying the delegate first means a handler removed after the null check is still
            // called safely.
            SeriesInitializingEventHandler handler = this.SeriesInitializing;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public virtual void OnSeriesInitialized(SeriesInitializedEventArgs e)
        {
            SeriesInitializedEventHandler handler = this.SeriesInitialized;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public virtual void OnLabelInitializing(LabelInitializingEventArgs e)
        {
            LabelInitializingEventHandler handler = this.LabelInitializing;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnRefreshNeeded(EventArgs e)
        {
            if (RefreshNeeded != null)
            {
                RefreshNeeded(this, e);
            }
        }
        #endregion
        #endregion

        #region Event handlers

        void associatedViewElement_RenderSizeChanged(object sender, EventArgs e)
        {
            // A resize changes the area width, so the stored selection is applied to the main
            // chart again.
            this.UpdateAssociatedView();
        }

        void View_ZoomChanging(object sender, ZoomChangingEventArgs e)
        {
            var view = this.associatedViewElement.View;

            // 100 divided by the new factor is the visible share in percent: a factor of 40 gives
            // 2.5, under the default 3, so the zoom is cancelled.
            if ((100f / e.NewHorizontalScaleFactor) < this.MinSelectionLenght)
            {
                e.Cancel = true;
            }
        }

        void View_PanChanged(object sender, EventArgs e)
        {
            this.UpdateAssociatedRangeSelector();
        }

        void View_ZoomChanged(object sender, EventArgs e)
        {
            this.UpdateAssociatedRangeSelector();
        }

        private void UpdateAssociatedRangeSelector()
        {
            // With synchronization off, pan and zoom on the main chart leave the selector's values
            // as they are.
            if (this.EnablePanAndZoomSynchronization == false)
            {
                return;
            }
            
            Telerik.Charting.IChartView view = this.associatedViewElement.View;

            var area = this.associatedViewElement.View.GetArea<CartesianArea>();
            if (area != null)
            {
                this.areaSize = area.GetCartesianClipRect().Size;
            }

            // Start is the panned-off share of the zoomed width: width 500, zoom 4 and plot origin
            // -400 give 400 / 2000 × 100 = 20.
            this.RangeSelectorViewStart = (float)((-view.PlotOriginX / (areaSize.Width * view.ZoomWidth)) * 100);

            // End adds the visible share, so a zoom of 4 gives 20 + 25 = 45.
            this.RangeSelectorViewEnd = this.RangeSelectorViewStart + (float)(100d / view.ZoomWidth);

            if (this.RangeSelectorViewStart < 0)
            {
                this.RangeSelectorViewStart = 0;
            }
            if (this.RangeSelectorViewEnd > 100)
            {
                this.RangeSelectorViewEnd = 100;
            }

            // A range under the minimum, e.g. after clamping at an edge, is stored but does not
            // trigger a refresh.
            if (this.RangeSelectorViewEnd - this.RangeSelectorViewStart < this.MinSelectionLenght)
            {
                return;
            }


            // A range lying wholly outside 0 to 100 also gets no refresh.
            if ((this.RangeSelectorViewStart > 100) ||
                (this.RangeSelectorViewEnd < 0))
            {
                return;
            }

            this.OnRefreshNeeded(new EventArgs());
        }

        #endregion
    }
}
