/*
 * ChartView is the chart's view element. It holds one chart area (Cartesian, polar, pie or funnel)
 * and reaches that area's series, axes, annotations and controllers through it, so replacing the
 * area replaces all of them. The host (IChartViewHost) supplies the client rectangle, visibility
 * and invalidation. Layout turns the margin and minimum size into a viewport, loads the area
 * model's element tree the first time, and arranges the model in that viewport. Mouse, keyboard
 * and gesture input from the host goes to the controllers in list order, and each returned
 * ActionResult is passed to the wrapper. Zoom and pan factors are stored here and exposed to the
 * model through IChartView. A suspension counter batches refresh requests until ResumeRefresh or
 * disposal of a DeferRefresh token.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a view that contains a collection of <see cref="ChartSeries"/>, an axis and a coordinate system.
    /// </summary>
    public class ChartView : UIChartElement, IChartView, IChartElementPresenter
    {
        static object sync = new object();

        /// <summary>
        /// Registered property whose default is 40 on every side. Layout insets the viewport from
        /// the host's client rectangle by this amount, and a change to it is handled in
        /// OnPropertyChanged, which recomputes the viewport and lays out again.
        /// </summary>
        static public RadProperty MarginProperty = RadProperty.Register("Margin", typeof(Padding), typeof(ChartView), new RadPropertyMetadata(new Padding(40)));
        /// <summary>
        /// Default 100 x 100. Layout uses it as a lower bound on viewport width and height, so a
        /// host smaller than the margins still gets a plot area of at least this size instead of a
        /// negative one.
        /// </summary>
        static public RadProperty MinSizeProperty = RadProperty.Register("MinSize", typeof(SizeF), typeof(ChartView), new RadPropertyMetadata(new SizeF(100, 100)));

        /// <summary>
        /// Set through DataSource: it is either handed to an IChartDataProvider or copied to the
        /// series that have no source of their own.
        /// </summary>
        object dataSource;
        string dataMember = string.Empty;
        /// <summary>
        /// Host of the view. It supplies the client rectangle, visibility and Invalidate, and
        /// Layout and ProcessResult cast it to ChartWrapper.
        /// </summary>
        IChartViewHost owner;
        /// <summary>
        /// The current area. Series, Axes, Annotations and Controllers all read through this field,
        /// so after AreaType or AreaDesign replaces it, those properties return the new area's
        /// collections.
        /// </summary>
        ChartArea area;
        /// <summary>
        /// Starts as Cartesian, which matches the CartesianArea the main constructor creates.
        /// </summary>
        ChartAreaType areaType = ChartAreaType.Cartesian;
        /// <summary>
        /// Nesting depth of SuspendRefresh calls. While it is above zero, Layout() returns at once
        /// and PerformRefresh only records what needs refreshing. ResumeRefresh clamps it at zero.
        /// </summary>
        int refreshSuspendedCount;
        /// <summary>
        /// Refresh queued during a suspension. The view itself means a full layout is pending,
        /// another element means a repaint is enough, and null means nothing is queued.
        /// </summary>
        UIChartElement updateNode;
        /// <summary>
        /// One-shot action. Draw runs it after the area renders and then clears it, so each
        /// assignment runs at most once.
        /// </summary>
        ViewResult viewResult;
        /// <summary>
        /// Plot rectangle in host coordinates. Layout sets it from margin and minimum size, and
        /// Layout(RadRect) and the Viewport setter assign it directly.
        /// </summary>
        RadRect viewport;
        /// <summary>
        /// Horizontal and vertical scale factors. One means not zoomed on that axis, and Zoom
        /// accepts only values from 1 to 100.
        /// </summary>
        RadSize zoom = new RadSize(1, 1);
        /// <summary>
        /// Plot origin offset exposed as PlotOriginX and PlotOriginY. Pan keeps an axis at 0 while
        /// that axis's zoom factor is 1.
        /// </summary>
        RadPoint pan = new RadPoint(0, 0);
        /// <summary>
        /// Only stored and returned by this class.
        /// </summary>
        bool useDataSource = true;
        /// <summary>
        /// Palette applied to the series. The setter assigns entries by series family and index.
        /// </summary>
        ChartPalette palette;
        string viewName = string.Empty;

        #region Events

        #region SelectedPointChanging

        ChartViewSelectedChangingEventHandler selectedPointChanging;
        /// <summary>
        /// Occurs when the data point that is selected in the current view is changed.
        /// </summary>
        public event ChartViewSelectedChangingEventHandler SelectedPointChanging
        {
            // Lock-free subscription. The loop reads the current delegate, builds a combined one,
            // and publishes it with CompareExchange only if the field still holds the delegate
            // that was read. If another thread changed the field in between, CompareExchange
            // returns that newer value and the loop retries with it, so no concurrent add or
            // remove is lost.
            add
            {
                ChartViewSelectedChangingEventHandler handler1 = this.selectedPointChanging;
                ChartViewSelectedChangingEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewSelectedChangingEventHandler handler3 = (ChartViewSelectedChangingEventHandler)System.Delegate.Combine(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartViewSelectedChangingEventHandler>(ref this.selectedPointChanging, handler3, handler2);
                }
                while (handler1 != handler2);
            }
            // Same compare-and-swap retry as add, with Delegate.Remove. Removing a handler that
            // was never added leaves the list unchanged, and the loop still ends after one pass.
            remove
            {
                ChartViewSelectedChangingEventHandler handler1 = this.selectedPointChanging;
                ChartViewSelectedChangingEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewSelectedChangingEventHandler handler3 = (ChartViewSelectedChangingEventHandler)System.Delegate.Remove(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartViewSelectedChangingEventHandler>(ref this.selectedPointChanging, handler3, handler2);
                }
                while (handler1 != handler2);
            }
        }
        /// <summary>
        /// Raises the <see cref="SelectedPointChanging"/> event.
        /// </summary>
        /// <param name="e">Event args</param>
        protected internal virtual void OnSelectedPointChanging(ChartViewSelectedPointChangingEventArgs e)
        {
            // Raised with this view as sender. Handlers receive the same args instance the caller
            // passed in.
            if (this.selectedPointChanging != null)
            {
                this.selectedPointChanging(this, e);
            }
        }

        #endregion

        #region SelectedPointChanged

        /// <summary>
        /// Backing delegate for SelectedPointChanged. It uses the same compare-and-swap accessors
        /// as SelectedPointChanging.
        /// </summary>
        ChartViewSelectedChangedEventHandler selectedPointChanged;
        /// <summary>
        /// Occurs when the data point that is selected in the current view has changed.
        /// </summary>
        public event ChartViewSelectedChangedEventHandler SelectedPointChanged
        {
            // Retries the combine until no other thread has replaced the delegate between the read
            // and the CompareExchange.
            add
            {
                ChartViewSelectedChangedEventHandler handler1 = this.selectedPointChanged;
                ChartViewSelectedChangedEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewSelectedChangedEventHandler handler3 = (ChartViewSelectedChangedEventHandler)System.Delegate.Combine(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartViewSelectedChangedEventHandler>(ref this.selectedPointChanged, handler3, handler2);
                }
                while (handler1 != handler2);
            }
            // Retry loop for removal, matching the add accessor.
            remove
            {
                ChartViewSelectedChangedEventHandler handler1 = this.selectedPointChanged;
                ChartViewSelectedChangedEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewSelectedChangedEventHandler handler3 = (ChartViewSelectedChangedEventHandler)System.Delegate.Remove(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartViewSelectedChangedEventHandler>(ref this.selectedPointChanged, handler3, handler2);
                }
                while (handler1 != handler2);
            }
        }
        /// <summary>
        /// Raises the <see cref="SelectedPointChanged"/> event.
        /// </summary>
        /// <param name="e">Event args</param>
        protected internal virtual void OnSelectedPointChanged(ChartViewSelectedPointChangedEventArgs e)
        {
            if (this.selectedPointChanged != null)
            {
                this.selectedPointChanged(this, e);
            }
        }

        #endregion

        #region CreateRenderer

        /// <summary>
        /// Backing delegate for CreateRenderer, which lets subscribers take part in renderer
        /// creation through the args.
        /// </summary>
        ChartViewCreateRendererEventHandler createRenderer;
        public event ChartViewCreateRendererEventHandler CreateRenderer
        {
            // Same compare-and-swap subscription loop as the other custom events in this class.
            add
            {
                ChartViewCreateRendererEventHandler handler1 = this.createRenderer;
                ChartViewCreateRendererEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewCreateRendererEventHandler handler3 = (ChartViewCreateRendererEventHandler)System.Delegate.Combine(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartViewCreateRendererEventHandler>(ref this.createRenderer, handler3, handler2);
                }
                while (handler1 != handler2);
            }
            // Removal through the same retry loop.
            remove
            {
                ChartViewCreateRendererEventHandler handler1 = this.createRenderer;
                ChartViewCreateRendererEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewCreateRendererEventHandler handler3 = (ChartViewCreateRendererEventHandler)System.Delegate.Remove(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartViewCreateRendererEventHandler>(ref this.createRenderer, handler3, handler2);
                }
                while (handler1 != handler2);
            }
        }

        /// <summary>
        /// The handler list is copied to a local first, so the null check and the call use the same
        /// delegate even if another thread unsubscribes in between. The sender is passed through
        /// rather than replaced by this view.
        /// </summary>
        protected internal virtual void OnCreateRenderer(object sender, ChartViewCreateRendererEventArgs e)
        {
            ChartViewCreateRendererEventHandler handler1 = this.createRenderer;
            if (handler1 != null)
            {
                handler1(sender, e);
            }
        }

        #endregion

        #region DataError

        /// <summary>
        /// Backing delegate for DataError. Whether anyone subscribes decides how OnDataError
        /// reports a failure.
        /// </summary>
        ChartViewDataErrorEventHandler dataError;
        /// <summary>
        /// Occurs when invalid data is entered.
        /// </summary>
        public event ChartViewDataErrorEventHandler DataError
        {
            // Compare-and-swap subscription, as for the other events.
            add
            {
                ChartViewDataErrorEventHandler handler1 = this.dataError;
                ChartViewDataErrorEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewDataErrorEventHandler handler3 = (ChartViewDataErrorEventHandler)System.Delegate.Combine(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartViewDataErrorEventHandler>(ref this.dataError, handler3, handler2);
                }
                while (handler1 != handler2);
            }
            // Compare-and-swap removal, as for the other events.
            remove
            {
                ChartViewDataErrorEventHandler handler1 = this.dataError;
                ChartViewDataErrorEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewDataErrorEventHandler handler3 = (ChartViewDataErrorEventHandler)System.Delegate.Remove(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartViewDataErrorEventHandler>(ref this.dataError, handler3, handler2);
                }
                while (handler1 != handler2);
            }
        }
        /// <summary>
        /// With at least one subscriber, the exception is wrapped in ChartViewDataErrorEventArgs
        /// and handed over, and no dialog appears. With none, a modal message box shows the
        /// exception message, so an unhandled data error still becomes visible to the user.
        /// </summary>
        protected internal virtual void OnDataError(Exception exception)
        {
            ChartViewDataErrorEventHandler selectedHandler = dataError;
            if (selectedHandler != null)
            {
                selectedHandler(this, new ChartViewDataErrorEventArgs(exception));
            }
            else
            {
                MessageBox.Show(exception.Message, "RadChartView Data Exception", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }
        #endregion

        #region CreatePointElement

        /// <summary>
        /// Backing delegate for CreatePointElement. Its accessors follow the same lock-free
        /// pattern, with the CompareExchange type argument inferred.
        /// </summary>
        ChartViewCreatePointElementEventHandler createPointElement;
        public event ChartViewCreatePointElementEventHandler CreatePointElement
        {
            // Combines the new handler and publishes it only if no concurrent change happened,
            // otherwise retries.
            add
            {
                ChartViewCreatePointElementEventHandler handler1 = this.createPointElement;
                ChartViewCreatePointElementEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewCreatePointElementEventHandler handler3 = (ChartViewCreatePointElementEventHandler)System.Delegate.Combine(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange(ref this.createPointElement, handler3, handler2);
                }
                while (handler1 != handler2);
            }
            // Removes the handler with the same retry loop.
            remove
            {
                ChartViewCreatePointElementEventHandler handler1 = this.createPointElement;
                ChartViewCreatePointElementEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewCreatePointElementEventHandler handler3 = (ChartViewCreatePointElementEventHandler)System.Delegate.Remove(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange(ref createPointElement, handler3, handler2);
                }
                while (handler1 != handler2);
            }
        }
        /// <summary>
        /// Raises the <see cref="CreatePointElement"/> event.
        /// </summary>
        /// <param name="e">Event args</param>
        protected internal virtual void OnCreatePointElement(ChartViewCreatePointElementEventArgs e)
        {
            // Local copy taken so the null check and the invocation see the same handler list.
            ChartViewCreatePointElementEventHandler selectedHandler = createPointElement;
            if (selectedHandler != null)
            {
                selectedHandler(this, e);
            }
        }
        #endregion

        #region CreatePoint

        /// <summary>
        /// Backing delegate for CreatePoint, with the same accessor pattern as CreatePointElement.
        /// </summary>
        ChartViewCreatePointEventHandler createPoint;
        public event ChartViewCreatePointEventHandler CreatePoint
        {
            // Compare-and-swap add loop.
            add
            {
                ChartViewCreatePointEventHandler handler1 = this.createPoint;
                ChartViewCreatePointEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewCreatePointEventHandler handler3 = (ChartViewCreatePointEventHandler)System.Delegate.Combine(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange(ref this.createPoint, handler3, handler2);
                }
                while (handler1 != handler2);
            }
            // Compare-and-swap remove loop.
            remove
            {
                ChartViewCreatePointEventHandler handler1 = this.createPoint;
                ChartViewCreatePointEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewCreatePointEventHandler handler3 = (ChartViewCreatePointEventHandler)System.Delegate.Remove(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange(ref createPoint, handler3, handler2);
                }
                while (handler1 != handler2);
            }
        }
        /// <summary>
        /// Raises the <see cref="CreatePoint"/> event.
        /// </summary>
        /// <param name="e">Event args</param>
        protected internal virtual void OnCreatePoint(ChartViewCreatePointEventArgs e)
        {
            // The handler is read once into a local before it is invoked, with this view as
            // sender.
            ChartViewCreatePointEventHandler selectedHandler = createPoint;
            if (selectedHandler != null)
            {
                selectedHandler(this, e);
            }
        }
        #endregion

        #region LabelFormatting

        /// <summary>
        /// Backing delegate for LabelFormatting. The attributes on the event expose it in the
        /// designer's Action category.
        /// </summary>
        ChartViewLabelFormattingEventHandler labelFormatting;

        [Category("Action")]
        [Description("Fires when the content of a point label needs to be formatted for display.")]
        [Browsable(true)]
        public event ChartViewLabelFormattingEventHandler LabelFormatting
        {
            // Lock-free add loop shared by every custom event here.
            add
            {
                ChartViewLabelFormattingEventHandler handler1 = this.labelFormatting;
                ChartViewLabelFormattingEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewLabelFormattingEventHandler handler3 = (ChartViewLabelFormattingEventHandler)System.Delegate.Combine(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartViewLabelFormattingEventHandler>(ref this.labelFormatting, handler3, handler2);
                }
                while (handler1 != handler2);
            }
            // Lock-free remove loop.
            remove
            {
                ChartViewLabelFormattingEventHandler handler1 = this.labelFormatting;
                ChartViewLabelFormattingEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartViewLabelFormattingEventHandler handler3 = (ChartViewLabelFormattingEventHandler)System.Delegate.Remove(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartViewLabelFormattingEventHandler>(ref this.labelFormatting, handler3, handler2);
                }
                while (handler1 != handler2);
            }
        }

        /// <summary>
        /// The sender is forwarded unchanged, so handlers see whichever object asked for the label,
        /// not necessarily this view.
        /// </summary>
        protected internal virtual void OnLabelFormatting(object sender, ChartViewLabelFormattingEventArgs e)
        {
            if (this.labelFormatting != null)
            {
                this.labelFormatting(sender, e);
            }
        }

        #endregion

        #region AxisLabelFormatting

        /// <summary>
        /// Backing delegate for AxisLabelFormatting.
        /// </summary>
        ChartAxisLabelFormattingEventHandler axisLabelFormatting;

        [Category("Action")]
        [Description("Occurs when the content of a axis label needs to be formatted for display.")]
        [Browsable(true)]
        public event ChartAxisLabelFormattingEventHandler AxisLabelFormatting
        {
            // Lock-free add, retried until the CompareExchange succeeds.
            add
            {
                ChartAxisLabelFormattingEventHandler handler1 = this.axisLabelFormatting;
                ChartAxisLabelFormattingEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartAxisLabelFormattingEventHandler handler3 = (ChartAxisLabelFormattingEventHandler)System.Delegate.Combine(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartAxisLabelFormattingEventHandler>(ref this.axisLabelFormatting, handler3, handler2);
                }
                while (handler1 != handler2);
            }
            // Lock-free remove, retried until the CompareExchange succeeds.
            remove
            {
                ChartAxisLabelFormattingEventHandler handler1 = this.axisLabelFormatting;
                ChartAxisLabelFormattingEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ChartAxisLabelFormattingEventHandler handler3 = (ChartAxisLabelFormattingEventHandler)System.Delegate.Remove(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ChartAxisLabelFormattingEventHandler>(ref this.axisLabelFormatting, handler3, handler2);
                }
                while (handler1 != handler2);
            }
        }
        /// <summary>
        /// Forwards the caller's sender and args to subscribers, or does nothing when there are
        /// none.
        /// </summary>
        protected internal virtual void OnAxisLabelFormatting(object sender, ChartAxisLabelFormattingEventArgs e)
        {
            if (this.axisLabelFormatting != null)
            {
                this.axisLabelFormatting(sender, e);
            }
        }

        #endregion

        #region ZoomChanging

        /// <summary>
        /// Backing delegate for ZoomChanging. Zoom reads the Cancel flag on the args after raising
        /// it.
        /// </summary>
        ZoomChangingEventHandler zoomChanging;

        /// <summary>
        /// Occurs before the zoom is changed.
        /// </summary>
        public event ZoomChangingEventHandler ZoomChanging
        {
            // Same compare-and-swap add loop.
            add
            {
                ZoomChangingEventHandler handler1 = this.zoomChanging;
                ZoomChangingEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ZoomChangingEventHandler handler3 = (ZoomChangingEventHandler)System.Delegate.Combine(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ZoomChangingEventHandler>(ref this.zoomChanging, handler3, handler2);
                }
                while (handler1 != handler2);
            }
            // Same compare-and-swap remove loop.
            remove
            {
                ZoomChangingEventHandler handler1 = this.zoomChanging;
                ZoomChangingEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    ZoomChangingEventHandler handler3 = (ZoomChangingEventHandler)System.Delegate.Remove(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<ZoomChangingEventHandler>(ref this.zoomChanging, handler3, handler2);
                }
                while (handler1 != handler2);
            }
        }

        /// <summary>
        /// Raises the <see cref="ZoomChanging"/> event.
        /// </summary>
        /// <param name="e">Event args</param>
        public virtual void OnZoomChanging(ZoomChangingEventArgs e)
        {
            // Copied to a local before invocation. A handler that sets Cancel on the args stops
            // Zoom before any state changes.
            ZoomChangingEventHandler handler1 = this.zoomChanging;
            if (handler1 != null)
            {
                handler1(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Occurs when the zoom of the coordinate system has changed.
        /// </summary>
        public event EventHandler ZoomChanged;

        /// <summary>
        /// Raises the <see cref="ZoomChanged"/> event.
        /// </summary>
        /// <param name="e">Event args</param>
        public virtual void OnZoomChanged(EventArgs e)
        {
            // ZoomChanged is a field-like event, so C# provides its accessors. It is raised only
            // after the new zoom is stored and the layout has run.
            EventHandler handler = this.ZoomChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs before the pan offsets are changed.
        /// </summary>
        public event PanChangingEventHandler PanChanging;
        /// <summary>
        /// Raises the <see cref="PanChanging"/> event.
        /// </summary>
        /// <param name="e">Event args</param>
        public virtual void OnPanChanging(PanChangingEventArgs e)
        {
            // Zoom also reaches this event through UpdatePanOnZoom. Setting Cancel here leaves the
            // pan offsets unchanged.
            PanChangingEventHandler handler1 = this.PanChanging;
            if (handler1 != null)
            {
                handler1(this, e);
            }
        }

        /// <summary>
        /// Occurs when the pan offsets have changed.
        /// </summary>
        public event EventHandler PanChanged;

        /// <summary>
        /// Raises the <see cref="PanChanged"/> event.
        /// </summary>
        /// <param name="e">Event args</param>
        public virtual void OnPanChanged(EventArgs e)
        {
            // Raised after the offsets are stored and the layout has run.
            EventHandler handler = this.PanChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartView"/> class.
        /// </summary>
        public ChartView(IChartViewHost owner)
        {
            // The owner is stored before the area is built, because the area receives this view. A
            // CartesianArea is created to match the default areaType and added to Children so it
            // joins the element tree.
            this.owner = owner;

            this.area = new CartesianArea(this);
            Children.Add(this.area);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartView"/> class.
        /// </summary>
        public ChartView(RadChartElement owner)
            : this((IChartViewHost)owner.Wrapper)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartView"/> class.
        /// </summary>
        public ChartView(RadChartView owner)
            : this((IChartViewHost)owner.ChartElement.Wrapper)
        {
        }

        /// <summary>
        /// Read and cleared by Draw, which executes the result once after rendering.
        /// </summary>
        public ViewResult ViewResult
        {
            get
            {
                return viewResult;
            }
            set
            {
                viewResult = value;
            }
        }

        /// <summary>
        /// The view itself has no chart model element, so this override returns null.
        /// </summary>
        internal override ChartElement Element
        {
            get { return null; }
        }

        /// <summary>
        /// Assigning the same host does nothing. A different host is stored, invalidated so it
        /// repaints, and reported through the Owner property change.
        /// </summary>
        public IChartViewHost Owner
        {
            get
            {
                return this.owner;
            }
            set
            {
                if (this.owner != value)
                {
                    this.owner = value;
                    this.owner.Invalidate();
                    OnNotifyPropertyChanged("Owner");
                }
            }
        }

        /// <summary>
        /// Read-only runtime access to the area. It is hidden from designer serialization, while
        /// AreaDesign is the serialized form.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ChartArea Area
        {
            get
            {
                return this.area;
            }
        }

        /// <summary>
        /// Designer-facing setter that swaps in an existing area object. The old area leaves
        /// Children, the new one is given this view as Owner and added, and then the controllers
        /// are pointed at it. The Controllers property already reads from the new area when the
        /// loop runs, so those are the new area's controllers.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ChartArea AreaDesign
        {
            get
            {
                return this.area;
            }
            set
            {
                if (this.area != value)
                {
                    if (this.area != null)
                    {
                        this.Children.Remove(this.area);
                    }

                    this.area = value;
                    this.area.Owner = this;
                    this.Children.Add(this.area);

                    foreach (ChartViewController controller in this.Controllers)
                    {
                        controller.Area = area;
                    }
                }
            }
        }

        /// <summary>
        /// Null when no area is set, otherwise the area's own renderer.
        /// </summary>
        public IChartRenderer Renderer
        {
            get { return this.area == null ? null : this.area.Renderer; }
        }

        /// <summary>
        /// Changing the type builds a new area of the matching kind and discards the old one from
        /// Children. The series, axes and controllers reached through this view are then the new
        /// area's collections.
        /// </summary>
        public ChartAreaType AreaType
        {
            get
            {
                return this.areaType;
            }
            set
            {
                if (this.areaType != value)
                {
                    if (this.area != null)
                    {
                        this.Children.Remove(this.area);
                    }

                    this.areaType = value;

                    switch (this.areaType)
                    {
                        case ChartAreaType.Cartesian:
                            this.area = new CartesianArea(this);
                            break;
                        case ChartAreaType.Polar:
                            this.area = new PolarArea(this);
                            break;
                        case ChartAreaType.Pie:
                            this.area = new PieArea(this);
                            break;
                        case ChartAreaType.Funnel:
                            this.area = new FunnelArea(this);
                            break;
                    }

                    this.Children.Add(this.area);
                    // The legend update relies on this view's parent being a ChartWrapper whose
                    // grandparent is a RadChartElement. The legend then takes its items from the
                    // new area.
                    ChartWrapper wrapper = this.Parent as ChartWrapper;

                    ((RadChartElement)wrapper.Parent.Parent).LegendElement.Provider = this.area;

                    // Walks backwards so removing an item doesn't shift the indices still to be
                    // visited. Every ChartDataPointElementController is removed before a single
                    // new one is added, leaving exactly one.
                    for (int i = this.Controllers.Count - 1; i >= 0; --i)
                    {
                        if (this.Controllers[i] is ChartDataPointElementController)
                        {
                            this.Controllers.Remove(this.Controllers[i]);
                        }
                    }

                    this.Controllers.Add(new ChartDataPointElementController());
                }
            }
        }

        /// <summary>
        /// Axes of the current area. After AreaType changes, this returns a different collection.
        /// </summary>
        public ChartAxisCollection Axes
        {
            get
            {
                return this.area.Axes;
            }
        }

        /// <summary>
        /// Plain stored name. The setter doesn't notify or refresh.
        /// </summary>
        public virtual string ViewName
        {
            get
            {
                return viewName;
            }
            set
            {
                viewName = value;
            }
        }

        /// <summary>
        /// Data source shared by the view, with the designer metadata for data binding.
        /// </summary>
        [DefaultValue(null)]
        [Category("Data")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Gets or sets the data source that the ChartSeries is displaying data for.")]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get
            {
                return this.dataSource;
            }
            set
            {
                // Assigning the same object does nothing.
                if (this.dataSource != value)
                {
                    this.dataSource = value;

                    // A source that implements IChartDataProvider is bound to this view first and
                    // then asked to update the chart data, so it fills the chart itself. Any other
                    // object is copied only into series whose DataSource is still null, and series
                    // with their own source keep it.
                    IChartDataProvider provider = this.dataSource as IChartDataProvider;

                    if (provider != null)
                    {
                        provider.SetChartView(this);
                        provider.UpdateChartData();
                    }
                    else
                    {
                        for (int i = 0; i < this.Series.Count; i++)
                        {
                            if (this.Series[i].DataSource == null)
                            {
                                this.Series[i].DataSource = dataSource;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Name of the list inside the data source, designer-editable with the standard data member
        /// editor.
        /// </summary>
        [DefaultValue("")]
        [Category("Data")]
        [Description("Gets or sets the name of the list or table in the data source for which the ChartSeries is displaying data. ")]
        [Browsable(true)]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string DataMember
        {
            get
            {
                return this.dataMember;
            }
            set
            {
                if (this.dataMember != value)
                {
                    this.dataMember = value;

                    // Only series whose DataMember is null receive the view's member. A series
                    // holding an empty string keeps it, because empty is not null.
                    for (int i = 0; i < this.Series.Count; i++)
                    {
                        if (this.Series[i].DataMember == null)
                        {
                            this.Series[i].DataMember = this.dataMember;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Series of the current area, so the DataSource, DataMember and Palette setters reach
        /// whichever area is active.
        /// </summary>
        public ChartSeriesCollection Series
        {
            get
            {
                return this.area.Series;
            }
        }

        /// <summary>
        /// Annotations of the current area.
        /// </summary>
        public ChartAnnotationCollection Annotations
        {
            get
            {
                return this.area.Annotations;
            }
        }

        /// <summary>
        /// Gets or sets whether chart data source is used for initializing the series. Set false when the data is entered in code-behind.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(true)]
        public bool UseDataSource
        {
            // Stored flag that this class only returns.
            get
            {
                return this.useDataSource;
            }
            set
            {
                this.useDataSource = value;
            }
        }

        /// <summary>
        /// Runtime-only palette, not serialized by the designer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ChartPalette Palette
        {
            get { return this.palette; }
            set
            {
                if (this.palette != value)
                {
                    // Entries are looked up by series family and position. For example, the third
                    // series asks for GetEntry(family, 2). A null entry leaves that series'
                    // current palette untouched.
                    this.palette = value;
                    if (this.palette != null)
                    {
                        for (int i = 0; i < Series.Count; i++)
                        {
                            ChartSeries s = Series[i];
                            PaletteEntry entry = this.palette.GetEntry(s.Family, i);
                            if (entry != null)
                            {
                                s.Palette = entry;
                            }
                        }
                    }
                    else
                    {
                        // Clearing the palette removes only predefined entries from the series, so
                        // palettes a series was given individually survive.
                        for (int i = 0; i < Series.Count; i++)
                        {
                            ChartSeries s = Series[i];
                            if (s.Palette != null && s.Palette.IsPredefined)
                            {
                                s.Palette = null;
                            }
                        }
                    }
                    // Raised only when the reference actually changed.
                    OnNotifyPropertyChanged("Palette");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether pan and zoom commands are enabled.
        /// </summary>
        public bool ShowPanZoom
        {
            // True when any pan/zoom controller is present. The setting is held by membership in
            // the current area's controller list, not in a field.
            get
            {
                for (int i = 0; i < this.Controllers.Count; i++)
                {
                    if (this.Controllers[i] is ChartPanZoomController)
                    {
                        return true;
                    }
                }

                return false;
            }
            set
            {
                bool shown = this.ShowPanZoom;

                // Nothing to do when the requested state already holds.
                if ((shown && value) || (!shown && !value))
                {
                    return;
                }

                // After the early return, not shown implies value is true, so this branch always
                // adds one controller and returns.
                if (!shown)
                {
                    if (value)
                    {
                        this.Controllers.Add(new ChartPanZoomController());

                        return;
                    }
                }

                // Turning off removes every ChartPanZoomController, not just the first. The index
                // advances only when nothing was removed, because RemoveAt shifts the next item
                // into the current slot.
                int i = 0;
                while (i < this.Controllers.Count)
                {
                    if (this.Controllers[i] is ChartPanZoomController)
                    {
                        this.Controllers.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether trackball is displayed.
        /// </summary>
        public bool ShowTrackBall
        {
            // The trackball is on when a ChartTrackballController is in the list.
            get
            {
                for (int i = 0; i < this.Controllers.Count; i++)
                {
                    if (this.Controllers[i] is ChartTrackballController)
                    {
                        return true;
                    }
                }

                return false;
            }
            set
            {
                // Same add-one or remove-all toggle as ShowPanZoom, applied to trackball
                // controllers.
                bool shown = this.ShowTrackBall;

                if ((shown && value) || (!shown && !value))
                {
                    return;
                }

                if (!shown)
                {
                    if (value)
                    {
                        this.Controllers.Add(new ChartTrackballController());

                        return;
                    }
                }

                int i = 0;
                // Removes every trackball controller. The index stays put after a removal so the
                // shifted item is still checked.
                while (i < this.Controllers.Count)
                {
                    if (this.Controllers[i] is ChartTrackballController)
                    {
                        this.Controllers.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the tool tip should be displayed.
        /// </summary>
        public bool ShowToolTip
        {
            // The tooltip is on when a ChartTooltipController is in the list.
            get
            {
                for (int i = 0; i < this.Controllers.Count; i++)
                {
                    if (this.Controllers[i] is ChartTooltipController)
                    {
                        return true;
                    }
                }

                return false;
            }
            set
            {
                // Same toggle pattern: no-op when unchanged, add one when turned on, remove all
                // when turned off.
                bool shown = this.ShowToolTip;

                if ((shown && value) || (!shown && !value))
                {
                    return;
                }

                if (!shown)
                {
                    if (value)
                    {
                        this.Controllers.Add(new ChartTooltipController());

                        return;
                    }
                }

                int i = 0;
                // Index-stable removal of every tooltip controller.
                while (i < this.Controllers.Count)
                {
                    if (this.Controllers[i] is ChartTooltipController)
                    {
                        this.Controllers.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether smart labels arrangement is enabled.
        /// </summary>
        public bool ShowSmartLabels
        {
            // Smart labels are on when a SmartLabelsController is in the list.
            get
            {
                for (int i = 0; i < this.Controllers.Count; i++)
                {
                    if (this.Controllers[i] is SmartLabelsController)
                    {
                        return true;
                    }
                }

                return false;
            }
            set
            {
                // Toggle matching the other Show properties, keyed on SmartLabelsController.
                bool shown = this.ShowSmartLabels;

                if ((shown && value) || (!shown && !value))
                {
                    return;
                }

                if (!shown)
                {
                    if (value)
                    {
                        this.Controllers.Add(new SmartLabelsController());

                        return;
                    }
                }

                int i = 0;
                // Removes all smart label controllers.
                while (i < this.Controllers.Count)
                {
                    if (this.Controllers[i] is SmartLabelsController)
                    {
                        this.Controllers.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether still indicators are enabled.
        /// </summary>
        public bool ShowStillIndicators
        {
            // Still indicators are on when a ChartStillIndicatorsController is in the list.
            get
            {
                for (int i = 0; i < this.Controllers.Count; i++)
                {
                    if (this.Controllers[i] is ChartStillIndicatorsController)
                    {
                        return true;
                    }
                }

                return false;
            }
            set
            {
                // Same toggle, keyed on ChartStillIndicatorsController.
                bool shown = this.ShowStillIndicators;

                if ((shown && value) || (!shown && !value))
                {
                    return;
                }

                if (!shown)
                {
                    if (value)
                    {
                        this.Controllers.Add(new ChartStillIndicatorsController());

                        return;
                    }
                }

                // Removes every still indicators controller with the same index-stable loop.
                int i = 0;
                while (i < this.Controllers.Count)
                {
                    if (this.Controllers[i] is ChartStillIndicatorsController)
                    {
                        this.Controllers.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether point selection is enabled and what kind of selection should be enabled: by point, series or category (point from each series).
        /// </summary>
        public ChartSelectionMode SelectionMode
        {
            // Reports the mode of the first ChartSelectionController in list order, or None when
            // there is no selection controller.
            get
            {
                for (int i = 0; i < this.Controllers.Count; i++)
                {
                    ChartSelectionController controller = Controllers[i] as ChartSelectionController;
                    if (controller != null)
                    {
                        return controller.SelectionMode;
                    }
                }

                return ChartSelectionMode.None;
            }
            set
            {
                // None is represented by having no selection controller at all, so every one is
                // removed rather than set to None.
                if (value == ChartSelectionMode.None)
                {
                    int i = 0;
                    while (i < this.Controllers.Count)
                    {
                        if (Controllers[i] is ChartSelectionController)
                        {
                            this.Controllers.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }

                    return;
                }

                // For any other mode, the first existing selection controller is switched and the
                // method returns. A new controller is created only when none exists, so this
                // setter never adds a second one.
                if (this.SelectionMode != value)
                {
                    for (int i = 0; i < this.Controllers.Count; i++)
                    {
                        ChartSelectionController controller = Controllers[i] as ChartSelectionController;
                        if (controller != null)
                        {
                            controller.SelectionMode = value;
                            return;
                        }
                    }

                    ChartSelectionController selController = new ChartSelectionController();
                    selController.SelectionMode = value;
                    this.Controllers.Add(selController);
                }
            }
        }

        /// <summary>
        /// Controllers of the current area. Every input handler and Draw iterate this list, and its
        /// order decides which controller sees an event first.
        /// </summary>
        public ChartViewControllerCollection Controllers
        {
            get
            {
                return this.area.Controllers;
            }
        }

        /// <summary>
        /// Backed by MarginProperty, so a change reaches OnPropertyChanged and triggers a new
        /// layout.
        /// </summary>
        public Padding Margin
        {
            get
            {
                return (Padding)this.GetValue(MarginProperty);
            }
            set { this.SetValue(MarginProperty, value); }
        }

        /// <summary>
        /// Backed by MinSizeProperty. The value takes effect the next time Layout() runs.
        /// </summary>
        public SizeF MinSize
        {
            get
            {
                return (SizeF)this.GetValue(MinSizeProperty);
            }
            set { this.SetValue(MinSizeProperty, value); }
        }

        /// <summary>
        /// Builds the visual state once the view joins a parent, after the base attachment is done.
        /// </summary>
        protected override void OnAttached(UIChartElement parent)
        {
            base.OnAttached(parent);
            this.BuildVisualState();
        }

        public void Layout()
        {
            // While refresh is suspended, this call does nothing. PerformRefresh queues the layout
            // instead.
            if (this.refreshSuspendedCount == 0)
            {
                try
                {
                    // Viewport derived from the host's client rectangle. For a client rectangle of
                    // (0, 0, 500, 300) and a margin of 40, it is (40, 40, 420, 220). With a client
                    // width of 150, the width would be 150 - 80 = 70, which the minimum raises to
                    // 100.
                    this.viewport = new RadRect(this.Margin.Left + owner.ClientRectangle.X, this.Margin.Top + owner.ClientRectangle.Y, Math.Max(owner.ClientRectangle.Width - (this.Margin.Left + this.Margin.Right), this.MinSize.Width), Math.Max(owner.ClientRectangle.Height - (this.Margin.Top + this.Margin.Bottom), this.MinSize.Height));

                    // The model's element tree is loaded lazily on the first layout and reused
                    // after that.
                    if (!this.area.AreaModel.IsTreeLoaded)
                    {
                        this.area.AreaModel.LoadElementTree(this);
                    }

                    // The host is invalidated only after a successful arrange. A thrown exception
                    // skips the repaint and goes to the wrapper's data error route instead.
                    this.area.AreaModel.Arrange(viewport, true);
                    this.owner.Invalidate();
                }
                catch (Exception ex)
                {
                    ((ChartWrapper)this.owner).OnDataError(ex);
                }
            }
        }

        /// <summary>
        /// Lays out into a caller-given rectangle, ignoring margin, minimum size and any refresh
        /// suspension, and doesn't invalidate the host.
        /// </summary>
        public void Layout(RadRect rect)
        {
            // Any exception is caught and dropped here, without the data error route that Layout()
            // uses.
            try
            {
                viewport = rect;

                if (!this.area.AreaModel.IsTreeLoaded)
                {
                    this.area.AreaModel.LoadElementTree(this);
                }

                this.area.AreaModel.Arrange(viewport, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Typed access to the area. Returns null when the current area is not a T, for example a
        /// PieArea asked for as CartesianArea.
        /// </summary>
        public T GetArea<T>() where T : ChartArea
        {
            return this.area as T;
        }

        /// <summary>
        /// Resets the state of every axis model, then lays out again. While refresh is suspended,
        /// that layout is skipped.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < Axes.Count; i++)
            {
                Axes[i].Model.ResetState();
            }
            this.Layout();
        }

        /// <summary>
        /// Calls nest, and each must be matched by ResumeRefresh before layouts run again.
        /// </summary>
        public void SuspendRefresh()
        {
            this.refreshSuspendedCount++;
        }

        /// <summary>
        /// Records refresh requests while suspended and carries out the queued one otherwise.
        /// </summary>
        public void PerformRefresh(UIChartElement element, bool updateLayout)
        {
            // While suspended and no full layout is queued, the request is only recorded. A layout
            // request replaces any queued element with the view itself. Otherwise the element with
            // the larger Level is kept. For example, a queued element at Level 2 is replaced by
            // one at Level 3 and kept against one at Level 1.
            if (this.refreshSuspendedCount > 0 && this.updateNode != this)
            {
                if (updateLayout)
                {
                    this.updateNode = this;
                }
                else
                {
                    if (element != null)
                    {
                        if (this.updateNode == null)
                        {
                            this.updateNode = element;
                        }
                        else if (this.updateNode.Level < element.Level)
                        {
                            this.updateNode = element;
                        }
                    }
                }

                return;
            }

            // Outside a suspension the call acts on what was queued. A queued full layout runs
            // Layout, and anything else just invalidates the host. The queue is then emptied.
            if (this.updateNode == this)
            {
                this.Layout();
            }
            else
            {
                this.owner.Invalidate();
            }

            this.updateNode = null;
        }

        /// <summary>
        /// The count is clamped at zero so extra resume calls can't make it negative. Refresh runs
        /// only when the outermost suspension ends. For example, two suspends followed by one
        /// resume leave the count at 1 and refresh nothing.
        /// </summary>
        public void ResumeRefresh()
        {
            this.refreshSuspendedCount--;
            if (this.refreshSuspendedCount <= 0)
            {
                this.refreshSuspendedCount = 0;
                this.Refresh();
            }
        }

        /// <summary>
        /// Suspends now and returns a token whose Dispose resumes, so a using block pairs the two
        /// calls even when the body throws.
        /// </summary>
        public virtual IDisposable DeferRefresh()
        {
            this.SuspendRefresh();
            return new DeferHelper(this);
        }

        /// <summary>
        /// Called only by DeferHelper.Dispose.
        /// </summary>
        void EndDefer()
        {
            this.ResumeRefresh();
        }

        /// <summary>
        /// Disposable token returned by DeferRefresh.
        /// </summary>
        private class DeferHelper : IDisposable
        {
            ChartView owner;

            public DeferHelper(ChartView owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// The owner reference is cleared after the first call, so disposing the token twice
            /// resumes only once and can't unbalance the suspension count.
            /// </summary>
            public void Dispose()
            {
                if (owner != null)
                {
                    owner.EndDefer();
                    owner = null;
                }
            }
        }
        #region Zoom and pan

        /// <summary>
        /// Both factors must lie in 1 to 100 inclusive, or the call throws before anything changes.
        /// </summary>
        public void Zoom(double horizontalScaleFactor, double verticalScaleFactor)
        {
            if ((horizontalScaleFactor < 1 || horizontalScaleFactor > 100) || ((verticalScaleFactor < 1) || verticalScaleFactor > 100))
            {
                throw new ArgumentOutOfRangeException("Zoom ScaleFactor can be between 1 and 100");
            }

            // Unchanged factors are a no-op and raise no events. ZoomChanging carries the new and
            // the old factors.
            if ((zoom.Width != horizontalScaleFactor) || (zoom.Height != verticalScaleFactor))
            {
                ZoomChangingEventArgs args = new ZoomChangingEventArgs(horizontalScaleFactor, verticalScaleFactor, this.zoom.Width, this.zoom.Height);
                this.OnZoomChanging(args);

                if (args.Cancel)
                {
                    return;
                }

                // The pan is updated before zoom is overwritten, because UpdatePanOnZoom divides
                // by the old factors. Pan therefore runs while zoom still holds the previous
                // values.
                UpdatePanOnZoom(horizontalScaleFactor, verticalScaleFactor);

                zoom = new RadSize(horizontalScaleFactor, verticalScaleFactor);
                // The model is notified before Layout so that arrangement uses the new zoom.
                // ZoomChanged fires last.
                this.area.AreaModel.OnZoomChanged();
                this.Layout();
                OnZoomChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Scales the pan with the zoom change so the same content stays at the origin. For
        /// example, pan.X = -100 at zoom 2 becomes -200 when zooming to 4.
        /// </summary>
        protected virtual void UpdatePanOnZoom(double horizontalScaleFactor, double verticalScaleFactor)
        {
            double horizontalOffset = pan.X * horizontalScaleFactor / zoom.Width;
            double verticalOffset = pan.Y * verticalScaleFactor / zoom.Height;

            // The edge clamp applies only to Cartesian areas, whose clip rectangle is known. Other
            // areas get only the proportional scaling.
            CartesianArea cArea = this.GetArea<CartesianArea>();

            if (cArea != null)
            {
                RectangleF rect = cArea.GetCartesianClipRect();
                SizeF clipSize = rect.Size;
                // If the zoomed plot would end before the clip's far edge, the offset is pulled
                // back so the plot ends exactly at that edge. For example, with a clip width of
                // 400, a factor of 2 and an offset of -500: 800 - 500 = 300, which is less than
                // 400, so the offset becomes -400 and 800 - 400 = 400.
                if ((clipSize.Width * horizontalScaleFactor + horizontalOffset) < clipSize.Width)
                {
                    horizontalOffset += clipSize.Width - (clipSize.Width * horizontalScaleFactor + horizontalOffset);
                }
                if ((clipSize.Height * verticalScaleFactor + verticalOffset) < clipSize.Height)
                {
                    verticalOffset += clipSize.Height - (clipSize.Height * verticalScaleFactor + verticalOffset);
                }
            }

            // The result goes through Pan, so PanChanging can still cancel it.
            Pan(horizontalOffset, verticalOffset);
        }

        /// <summary>
        /// Moves the plot origin to the given offsets.
        /// </summary>
        public void Pan(double offsetX, double offsetY)
        {
            // Offsets equal to the current pan do nothing and raise no events.
            if ((pan.X != offsetX) || (pan.Y != offsetY))
            {
                PanChangingEventArgs args = new PanChangingEventArgs(offsetX, offsetY, pan.X, pan.Y);
                this.OnPanChanging(args);

                if (args.Cancel)
                {
                    return;
                }

                // An axis at zoom factor 1 is always pinned to 0, whatever offset was requested,
                // because there is nothing to scroll.
                if (zoom.Width > 1)
                {
                    pan.X = offsetX;
                }
                else
                {
                    pan.X = 0;
                }

                if (zoom.Height > 1)
                {
                    pan.Y = offsetY;
                }
                else
                {
                    pan.Y = 0;
                }

                // The model learns of the new origin before Layout arranges with it. PanChanged
                // fires last.
                this.area.AreaModel.OnPlotOriginChanged();
                this.Layout();
                OnPanChanged(new EventArgs());
            }
        }
        #endregion

        #region IChartView Members

        /// <summary>
        /// Passes through the host's client rectangle, the same one Layout measures from.
        /// </summary>
        public RectangleF ClientRectangle
        {
            get
            {
                return this.owner.ClientRectangle;
            }
        }

        /// <summary>
        /// The setter stores the rectangle without laying out or invalidating. The next Layout()
        /// recomputes it.
        /// </summary>
        public RadRect Viewport
        {
            get
            {
                return this.viewport;
            }
            set
            {
                this.viewport = value;
            }
        }

        double IChartView.ViewportWidth
        {
            get
            {
                return this.viewport.Width;
            }
        }

        double IChartView.ViewportHeight
        {
            get
            {
                return this.viewport.Height;
            }
        }

        double IChartView.ZoomWidth
        {
            get
            {
                return zoom.Width;
            }
        }

        double IChartView.ZoomHeight
        {
            get
            {
                return zoom.Height;
            }
        }

        double IChartView.PlotOriginX
        {
            get { return pan.X; }
        }

        double IChartView.PlotOriginY
        {
            get { return pan.Y; }
        }

        /// <summary>
        /// Clip rectangle at the negated pan with the viewport's size. For example, a pan of (-120,
        /// 0) gives a clip starting at (120, 0) in plot coordinates.
        /// </summary>
        RadRect IChartView.PlotAreaClip
        {
            get { return new RadRect(-pan.X, -pan.Y, viewport.Width, viewport.Height); }
        }

        /// <summary>
        /// Paints the view into the given context.
        /// </summary>
        public virtual void Draw(object context)
        {
            // Each controller gets OnDraw before the area renders, and its result goes through
            // ProcessResult.
            foreach (ChartViewController controller in Controllers)
            {
                this.ProcessResult(controller.OnDraw(EventArgs.Empty));
            }

            this.area.Render(context);

            // A pending view result runs after rendering, so it can draw on top, and is then
            // cleared so it runs only once.
            if (this.viewResult != null)
            {
                this.viewResult.Execute(context);
                this.viewResult = null;
            }
        }

        #endregion

        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // A margin change rebuilds the viewport from margin and client size only. Layout then
            // recomputes it with the client offset and minimum size, unless refresh is suspended,
            // in which case this simpler rectangle stays.
            if (e.Property == MarginProperty)
            {
                this.viewport = new RadRect(this.Margin.Left, this.Margin.Top, owner.ClientRectangle.Width - (this.Margin.Left + this.Margin.Right), owner.ClientRectangle.Height - (this.Margin.Top + this.Margin.Bottom));
                this.Layout();
            }
        }

        #region IChartElementPresenter Members

        /// <summary>
        /// Visibility is the host's visibility.
        /// </summary>
        bool IChartElementPresenter.IsVisible
        {
            get { return this.owner.Visible; }
        }

        /// <summary>
        /// The node is ignored. Any node refresh repaints the whole host.
        /// </summary>
        void IChartElementPresenter.RefreshNode(ChartNode node)
        {
            this.owner.Invalidate();
        }

        /// <summary>
        /// Returns an empty size for every node and content.
        /// </summary>
        RadSize IChartElementPresenter.MeasureContent(ChartNode owner, object content)
        {
            return RadSize.Empty;
        }

        /// <summary>
        /// A palette change only repaints the host.
        /// </summary>
        void IChartElementPresenter.InvalidatePalette()
        {
            this.owner.Invalidate();
        }

        #endregion

        /// <summary>
        /// Hands each controller's result to the host, cast to ChartWrapper, and returns its
        /// answer.
        /// </summary>
        protected virtual bool ProcessResult(ActionResult actionResult)
        {
            return (this.owner as ChartWrapper).ProcessResult(actionResult);
        }

        #region Event handling

        /// <summary>
        /// Each controller sees the event in list order until one reports ProcessNext as false. The
        /// loop uses break rather than return, so IsMouseDown is set and the visual state rebuilt
        /// even when a controller stops the chain.
        /// </summary>
        protected internal virtual void OnMouseDown(MouseEventArgs e)
        {
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnMouseDown(e));
                    if (!controller.ProcessNext)
                    {
                        break;
                    }
                }
            }

            this.SetValue(IsMouseDownProperty, true);
            this.BuildVisualState();
        }

        protected internal virtual void OnMouseCaptureChanged(EventArgs e)
        {
            // Stops at the first controller that doesn't let the event pass. No visual state is
            // touched.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnMouseCaptureChanged(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnMouseClick(MouseEventArgs e)
        {
            // Click dispatch returns as soon as a controller stops the chain, so later controllers
            // never see that click.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnMouseClick(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Double clicks follow the same stop-on-ProcessNext chain as clicks.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnMouseDoubleClick(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnMouseEnter(EventArgs e)
        {
            // Uses break so IsMouseOver is always set afterwards, even if a controller ends the
            // chain early.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnMouseEnter(e));
                    if (!controller.ProcessNext)
                    {
                        break;
                    }
                }
            }

            this.SetValue(IsMouseOverProperty, true);
            this.BuildVisualState();
        }

        protected internal virtual void OnMouseHover(EventArgs e)
        {
            // Hover is dispatched until a controller stops it, with no state change in this view.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnMouseHover(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnMouseLeave(EventArgs e)
        {
            // Uses break so IsMouseOver is always cleared and the visual state rebuilt, matching
            // OnMouseEnter.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnMouseLeave(e));
                    if (!controller.ProcessNext)
                    {
                        break;
                    }
                }
            }

            this.SetValue(IsMouseOverProperty, false);
            this.BuildVisualState();
        }

        protected internal virtual void OnMouseMove(MouseEventArgs e)
        {
            // Movement goes to controllers in order, and the first one that sets ProcessNext to
            // false hides it from the rest.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnMouseMove(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnMouseUp(MouseEventArgs e)
        {
            // Uses break so IsMouseDown is always reset after dispatch, pairing with OnMouseDown.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnMouseUp(e));
                    if (!controller.ProcessNext)
                    {
                        break;
                    }
                }
            }

            this.SetValue(IsMouseDownProperty, false);
            this.BuildVisualState();
        }

        protected internal virtual void OnMouseWheel(MouseEventArgs e)
        {
            // Wheel input follows the same chain. The zooming itself, if any, happens inside the
            // controllers or their results.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnMouseWheel(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnKeyDown(KeyEventArgs e)
        {
            // Key down is dispatched in list order until a controller ends the chain.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnKeyDown(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnKeyPress(KeyPressEventArgs e)
        {
            // Character input follows the same chain as key down.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnKeyPress(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnKeyUp(KeyEventArgs e)
        {
            // Key up follows the same chain, with no state change in this view.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnKeyUp(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        #region Touch support

        protected internal virtual void OnGesture(GestureEventArgs e)
        {
            // General gestures go through the same controller chain as mouse input.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnGesture(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnZoomGesture(ZoomGestureEventArgs e)
        {
            // Zoom gestures are passed to controllers. This handler calls neither Zoom nor Pan
            // itself.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnZoomGesture(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnRotateGesture(RotateGestureEventArgs e)
        {
            // Rotate gestures are dispatched in order and stopped by ProcessNext.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnRotateGesture(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnPanGesture(PanGestureEventArgs e)
        {
            // Pan gestures are handed to the controllers in list order.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnPanGesture(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal virtual void OnTwoFingerTapGesture(GestureEventArgs e)
        {
            // Two-finger taps follow the same chain.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnTwoFingerTapGesture(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }

        protected internal void OnPressAndTapGesture(PressAndTapGestureEventArgs e)
        {
            // Unlike the other gesture handlers this one isn't virtual, so subclasses can't
            // override it. It dispatches the same way.
            for (int i = 0; i < Controllers.Count; i++)
            {
                ChartViewController controller = Controllers[i] as ChartViewController;
                if (controller != null)
                {
                    this.ProcessResult(controller.OnPressAndTapGesture(e));
                    if (!controller.ProcessNext)
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
