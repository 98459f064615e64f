/*
 * Defines the abstract plot area of a chart view. It builds its model through a subclass hook and
 * owns the series, axis and annotation collections, each given the area as owner. The renderer is
 * made lazily on first read through the view's and host's CreateRenderer events, and Render draws
 * with it. FunnelArea is a concrete area with a plain model, a funnel renderer and its own legend
 * entries. LegendItemCollection raises a change event after each insert, removal or clear so a
 * legend can follow it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The plot area of a chart view: it holds the series, axes and annotations, their model,
    /// and the renderer that draws them.
    /// </summary>
    public abstract class ChartArea : UIChartElement, ILegendInfoProvider
    {
        /// <summary>
        /// Made once by CreateModel in the constructor and returned both as AreaModel and as
        /// Element.
        /// </summary>
        private readonly ChartAreaModel model;
        private readonly ChartSeriesCollection series;
        private readonly ChartAxisCollection axes;
        private readonly ChartAnnotationCollection annotations;
        private readonly SelectedDataPointCollection selectedDataPoints = new SelectedDataPointCollection();
        /// <summary>
        /// Set by the constructor, by the Owner setter, or by OnAttached when the parent is a
        /// ChartView.
        /// </summary>
        private ChartView owner;
        /// <summary>
        /// Cached by the Renderer getter; it stays null until the getter runs while the area is in
        /// a view.
        /// </summary>
        private ChartRenderer renderer;

        /// <summary>
        /// An area made this way has no owner until Owner is set or OnAttached sees a ChartView
        /// parent.
        /// </summary>
        protected ChartArea()
            : this(null)
        {
        }

        protected ChartArea(ChartView owner)
        {
            this.owner = owner;
            // CreateModel is a virtual call from this base constructor, so an override runs before
            // the derived constructor's body. It can use the derived class's field initializers
            // but not state set in that body. The model exists before the collections are made.
            this.model = this.CreateModel();
            this.series = new ChartSeriesCollection(this);
            this.axes = new ChartAxisCollection(this);
            this.annotations = new ChartAnnotationCollection(this);
        }

        internal abstract ChartAreaModel CreateModel();

        protected abstract IChartRenderer CreateDefaultRenderer();

        [Browsable(false)]
        public ChartAreaModel AreaModel
        {
            get { return this.model; }
        }

        internal override ChartElement Element
        {
            get { return this.model; }
        }

        /// <summary>
        /// The view the area is in, as the model and the draw parts see it.
        /// </summary>
        [Browsable(false)]
        public new IChartView View
        {
            // Hides the base View, which the Renderer getter reads as a ChartView, behind the
            // IChartView interface.
            get { return base.View; }
        }

        [Browsable(false)]
        public ChartView Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }

        public ChartSeriesCollection Series
        {
            get { return this.series; }
        }

        public ChartAxisCollection Axes
        {
            get { return this.axes; }
        }

        public ChartAnnotationCollection Annotations
        {
            get { return this.annotations; }
        }

        [Browsable(false)]
        public SelectedDataPointCollection SelectedDataPoints
        {
            get { return this.selectedDataPoints; }
        }

        [Browsable(false)]
        public virtual ChartGrid Grid
        {
            // Null here; an area type with a grid overrides this.
            get { return null; }
        }

        [Browsable(false)]
        public ChartViewControllerCollection Controllers
        {
            // Null while the area is in no view or the view has no host; otherwise it is the
            // host's Controlers list.
            get { return this.View == null || this.View.Owner == null ? null : this.View.Owner.Controlers; }
        }

        /// <summary>
        /// Made on first use, once the area is in a view: handlers of the view's and the host's
        /// CreateRenderer event may supply it, otherwise the area's default renderer is used.
        /// </summary>
        [Browsable(false)]
        public ChartRenderer Renderer
        {
            get
            {
                // With no view, nothing is made and null is returned, and the renderer field stays
                // null so a later read tries again.
                ChartView view = base.View;
                if (this.renderer == null && view != null)
                {
                    ChartViewCreateRendererEventArgs e = new ChartViewCreateRendererEventArgs(this);
                    // The view's handlers go first. The host wrapper is asked only if the view's
                    // handlers left Renderer null, and CreateDefaultRenderer is the last resort.
                    view.OnCreateRenderer(view, e);
                    ChartWrapper wrapper = view.Owner as ChartWrapper;
                    if (e.Renderer == null && wrapper != null)
                    {
                        wrapper.OnCreateRenderer(view, e);
                    }
                    // The default renderer comes back as IChartRenderer and is cast here, so an
                    // override of CreateDefaultRenderer must return a ChartRenderer.
                    this.renderer = e.Renderer ?? (ChartRenderer)this.CreateDefaultRenderer();
                }
                return this.renderer;
            }
        }

        internal virtual LegendItemCollection LegendInfosInternal
        {
            // No legend entries unless a subclass overrides this, as FunnelArea does.
            get { return null; }
        }

        LegendItemCollection ILegendInfoProvider.LegendInfos
        {
            // The interface member routes to the internal virtual property so that subclasses can
            // supply the list.
            get { return this.LegendInfosInternal; }
        }

        protected internal virtual Axis GetDefaultFirstAxis()
        {
            return null;
        }

        protected internal virtual Axis GetDefaultSecondAxis()
        {
            return null;
        }

        public void Render(object context)
        {
            // Reading Renderer may create the renderer here; outside a view it is null and nothing
            // is drawn.
            ChartRenderer chartRenderer = this.Renderer;
            if (chartRenderer != null)
            {
                chartRenderer.Draw(context);
            }
        }

        public void EnsureSeriesVisualState()
        {
            // Each series is handed this area to bring its visual state in line with it.
            foreach (ChartSeries chartSeries in this.series)
            {
                chartSeries.EnsureVisualState(this);
            }
        }

        internal void OnNotifyAxesCollectionChanged(Axis axis)
        {
            // Any axis change is reported as a change of the Axes property as a whole.
            this.OnNotifyPropertyChanged("Axes");
        }

        protected override void OnAttached(UIChartElement parent)
        {
            base.OnAttached(parent);
            // Only a ChartView parent replaces the owner; attaching to another kind of element
            // keeps the previous one.
            ChartView view = parent as ChartView;
            if (view != null)
            {
                this.owner = view;
            }
        }

        /// <summary>
        /// The data points selected in the area's series, in the order they were selected.
        /// </summary>
        public class SelectedDataPointCollection : Collection<DataPoint>
        {
            /// <summary>
            /// Follows the point's IsSelected flag. A selected point is appended once, and an
            /// unselected one is removed. Selecting A then B gives [A, B], and deselecting A then
            /// leaves [B]. Removing a point not in the list does nothing.
            /// </summary>
            public void ProcessItem(DataPoint point)
            {
                if (point.IsSelected)
                {
                    if (!this.Contains(point))
                    {
                        this.Add(point);
                    }
                }
                else
                {
                    this.Remove(point);
                }
            }
        }
    }

    /// <summary>
    /// The area of a funnel series: the plain area model and its own legend items.
    /// </summary>
    public class FunnelArea : ChartArea
    {
        /// <summary>
        /// Returned through LegendInfosInternal, so a funnel area, unlike the base area, reports
        /// legend entries.
        /// </summary>
        private readonly LegendItemCollection legendInfos = new LegendItemCollection();

        public FunnelArea(ChartView owner)
            : base(owner)
        {
        }

        internal override ChartAreaModel CreateModel()
        {
            // The plain ChartAreaModel, with no axis-specific model.
            return new ChartAreaModel();
        }

        internal override LegendItemCollection LegendInfosInternal
        {
            get { return this.legendInfos; }
        }

        protected override IChartRenderer CreateDefaultRenderer()
        {
            return new FunnelRenderer(this);
        }
    }

    /// <summary>
    /// The legend entries of an area; the legend element follows its changes.
    /// </summary>
    public class LegendItemCollection : Collection<LegendItem>
    {
        /// <summary>
        /// Handlers get this collection as sender and the change arguments built by the overrides
        /// below.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void InsertItem(int index, LegendItem item)
        {
            base.InsertItem(index, item);
            // Raised after the base insert, so handlers already see the item at index.
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal so the Remove notice can carry it along with its old
            // index.
            LegendItem item = this[index];
            base.RemoveItem(index);
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        protected override void ClearItems()
        {
            // Clear sends a Reset without items, so handlers must rebuild from the now empty list.
            base.ClearItems();
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from causing a null call.
            NotifyCollectionChangedEventHandler handler = this.CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
