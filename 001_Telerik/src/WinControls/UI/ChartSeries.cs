/*
 * Base for chart series. It pairs a chart model with a ChartDataPointCollection that the subclass
 * builds in CreateModel during construction, and its data binding properties delegate to that
 * collection. Drawing-related RadProperty values invalidate the owning control when they change.
 * On attach to a ChartArea, the model is added to the area model, a palette entry is chosen by
 * family and series index, and the view's data source is inherited if the series has none. Point
 * creation asks series handlers, then view handlers, then the subclass default. Point element
 * creation asks view handlers and then the subclass factory.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Telerik.Charting;
using System.Collections.Generic;

namespace Telerik.WinControls.UI
{
    ///<summary>
    ///Abstract base class for all ChartSeries
    ///</summary>
    public abstract class ChartSeries : UIChartElement, IChartSeries, IChartElementPresenter, IAxisProvider
    {
        /// <summary>Identifies the <see cref="PointSize"/> dependency property</summary>
        public static RadProperty PointSizeProperty = RadProperty.Register(
            "PointSize", typeof(SizeF), typeof(ChartSeries),
                new RadPropertyMetadata(new SizeF(5f, 5f)));

        /// <summary>Identifies the <see cref="LabelFormat"/> dependency property</summary>
        public static RadProperty LabelFormatProperty = RadProperty.Register(
          "LabelFormat", typeof(string), typeof(ChartSeries),
              new RadPropertyMetadata(string.Empty));

        /// <summary>Identifies the <see cref="DrawLinesToLabels"/> dependency property</summary>
        public static RadProperty DrawLinesToLabelsProperty = RadProperty.Register(
            "DrawLinesToLabels", typeof(bool), typeof(ChartSeries),
                new RadPropertyMetadata(false));

        /// <summary>Identifies the <see cref="SyncLinesToLabelsColor"/> dependency property</summary>
        public static RadProperty SyncLinesToLabelsColorProperty = RadProperty.Register(
           "SyncLinesToLabelsColor", typeof(bool), typeof(ChartSeries),
               new RadPropertyMetadata(true));

        /// <summary>Identifies the <see cref="LinesToLabelsColor"/> dependency property</summary>
        public static RadProperty LinesToLabelsColorProperty = RadProperty.Register(
         "LinesToLabelsColor", typeof(Color), typeof(ChartSeries),
             new RadPropertyMetadata(Color.Black));

        /// <summary>Identifies the <see cref="LabelRotationAngle"/> dependency property</summary>
        public static RadProperty LabelRotationAngleProperty = RadProperty.Register(
            "LabelRotationAngle", typeof(double), typeof(ChartSeries),
                new RadPropertyMetadata(0.0));

        private string name;
        private bool showLabels;
        /// <summary>
        /// Created once by CreateModel in the constructor and returned by DataPoints. DataSource,
        /// DataMember and DisplayMember read and write through it.
        /// </summary>
        private ChartDataPointCollection points;
        /// <summary>
        /// Created lazily on first read of SelectedStyle.
        /// </summary>
        private ChartStyle selectedStyle;
        /// <summary>
        /// Changed only through Palette, which applies its fill and stroke as back and border
        /// colors.
        /// </summary>
        private PaletteEntry palette;
        private IFormatProvider labelFormatProvider;
        /// <summary>
        /// Backing delegate for the CreatePoint event. It is updated by compare-exchange loops and
        /// read once per raise in OnCreatePoint.
        /// </summary>
        private ChartViewCreatePointEventHandler createPointElementMethod;
        /// <summary>
        /// Backing delegate for TrackballPointTextNeeded, updated the same lock-free way as
        /// createPointElementMethod.
        /// </summary>
        private TrackballPointTextNeededEventHandler trackballPointTextNeededMethod;

        #region Model

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public abstract ChartSeriesModel Model
        {
            get;
        }

        #endregion

        /// <summary>
        /// Creates the collection that mediates the communication between the ChartSeries and its Model
        /// </summary>
        /// <returns></returns>
        protected abstract ChartDataPointCollection CreateModel();

        /// <summary>
        /// Creates the default value of the DataPoints in the series
        /// </summary>
        /// <returns></returns>
        protected abstract Telerik.Charting.DataPoint CreateDefaultDataPoint();

        /// <summary>
        /// Creates a visualization element for the specified model DataPoint
        /// </summary>
        /// <param name="point">The model point for which a visual element is created</param>
        /// <returns>The created DataPointElement</returns>
        protected abstract DataPointElement CreatePointElement(Telerik.Charting.DataPoint point);

        /// <summary>
        /// CreateModel is a virtual call made before any subclass constructor body runs. Overrides
        /// may therefore only rely on state they set themselves or on field initializers.
        /// </summary>
        public ChartSeries()
        {
            this.points = this.CreateModel();
            // Children is replaced with a collection tied to this series. GetElement relies on its
            // indices matching DataPoints.
            this.Children = new ChartDataPointElementCollection(this);
        }

        /// <summary>
        /// Gets a style adjusted for selection on the given series
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual ChartStyle SelectedStyle
        {
            get
            {
                // Created on first access and reused afterwards.
                if (this.selectedStyle == null)
                {
                    this.selectedStyle = new ChartStyle(this);
                }

                return this.selectedStyle;
            }
        }

        /// <summary>
        /// Gets or sets the label format string.
        /// </summary>
        [DefaultValue("")]
        public string LabelFormat
        {
            get
            {
                return (string)this.GetValue(ChartSeries.LabelFormatProperty);
            }
            set
            {
                this.SetValue(ChartSeries.LabelFormatProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets if the labels should be drawn
        /// </summary>
        [DefaultValue(false)]
        public bool ShowLabels
        {
            get
            {
                return this.showLabels;
            }
            set
            {
                if (this.showLabels != value)
                {
                    this.showLabels = value;

                    // Without a view, only the field changes and the notification is raised;
                    // nothing is repainted.
                    if (this.View != null)
                    {
                        this.View.Owner.Invalidate();
                    }

                    this.OnNotifyPropertyChanged("ShowLabels");
                }
            }
        }

        /// <summary>
        /// Gets or sets the IFormatProvider for the current series.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IFormatProvider LabelFormatProvider
        {
            get
            {
                return this.labelFormatProvider;
            }
            set
            {
                if (this.labelFormatProvider != value)
                {
                    // The comparison is by reference, so assigning the same provider instance
                    // again raises no notification.
                    this.labelFormatProvider = value;
                    this.OnNotifyPropertyChanged("LabelFormatProvider");
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of the points.
        /// </summary>
        public SizeF PointSize
        {
            get
            {
                return (SizeF)this.GetValue(PointSizeProperty);
            }
            set
            {
                this.SetValue(PointSizeProperty, value);
            }
        }

        /// <summary>
        /// Sets or gets if a line will be drawn from a chart series point to their labels
        /// </summary>
        [DefaultValue(false)]
        public bool DrawLinesToLabels
        {
            get
            {
                return (bool)this.GetValue(DrawLinesToLabelsProperty);
            }
            set
            {
                this.SetValue(DrawLinesToLabelsProperty, value);
            }
        }

        /// <summary>
        /// Sets or gets if the line that connects the chart series point with their labels will share the same color with the series border
        /// </summary>
        [DefaultValue(true)]
        public bool SyncLinesToLabelsColor
        {
            get
            {
                return (bool)this.GetValue(SyncLinesToLabelsColorProperty);
            }
            set
            {
                this.SetValue(SyncLinesToLabelsColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the line color that connects the chart series point with its label. 
        /// </summary>
        public Color LinesToLabelsColor
        {
            get
            {
                return (Color)this.GetValue(LinesToLabelsColorProperty);
            }
            set
            {
                this.SetValue(LinesToLabelsColorProperty, value);
            }
        }

        public void OnDataPointIsSelectedChanged(Telerik.Charting.DataPoint point)
        {
            // Selection changes are forwarded to the parent area's selected points list. When the
            // parent is not a ChartArea, nothing happens.
            var chartArea = this.Parent as ChartArea;
            if (chartArea != null)
            {
                chartArea.SelectedDataPoints.ProcessItem(point);
            }
        }

        /// <summary>
        /// Gets the collection with DataPoints mediators
        /// </summary>
        [Editor("Telerik.WinControls.UI.Design.ChartDataPointCollectionEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartDataPointCollection DataPoints
        {
            get
            {
                return this.points;
            }
        }

        /// <summary>
        /// Gets or sets the data source that the <see cref="ChartSeries" /> is displaying data for.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(null)]
        [Category("Data")]
        [Description("Gets or sets the data source that the ChartSeries is displaying data for.")]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get
            {
                return this.points.DataSource;
            }
            set
            {
                // The value is stored on the point collection, and the notification is raised on
                // every assignment, even when the value is unchanged.
                this.points.DataSource = value;
                this.OnNotifyPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DataSource"));
            }
        }

        /// <summary>
        /// Gets or sets the name of the list or table in the data source for which the <see cref="ChartSeries" /> is displaying data.
        /// </summary>
        [Category("Data")]
        [Browsable(true)]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Description("Gets or sets the name of the list or table in the data source for which the ChartSeries is displaying data. ")]
        [DefaultValue("")]
        public string DataMember
        {
            get
            {
                return this.points.DataMember;
            }
            set
            {
                // As with DataSource, the member is stored on the collection and the notification
                // is raised on every assignment.
                this.points.DataMember = value;
                this.OnNotifyPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DataMember"));
            }
        }

        /// <summary>
        /// Gets or sets the DisplayMember property. DisplayMember specifies the property or 
        /// column to be displayed in the control. 
        /// </summary>
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Gets or sets the display member. ")]
        [Browsable(true)]
        [Category("Data")]
        [DefaultValue(null)]
        public string DisplayMember
        {
            get
            {
                return this.points.DisplayMember;
            }
            set
            {
                // DisplayMember is kept on the point collection. BindMembers refreshes the display
                // index from it when it is not empty.
                this.points.DisplayMember = value;
                this.OnNotifyPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DisplayMember"));
            }
        }

        /// <summary>
        /// Exposes a string representation of the series type
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual string Family
        {
            get
            {
                // Every occurrence of "Series" is removed from the concrete type name, so a type
                // named BarSeries yields Bar. OnAttached uses this value to look up palette
                // entries.
                string type = this.GetType().Name;
                return type.Replace("Series", "");
            }
        }

        protected internal virtual void BindMembers()
        {
            // The display index is refreshed only when a display member is set. Overrides call
            // this first and then bind their own members.
            if (!string.IsNullOrEmpty(this.DisplayMember))
            {
                this.DataPoints.BindingSource.UpdateDisplayIndex();
            }
        }
        #region IChartSeries interface implementation

        /// <summary>
        /// Gets or sets the name of the chart series
        /// </summary>
        [Browsable(true)]
        [DefaultValue(null)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Compares strings by value, so setting an equal name raises no notification.
                if (name != value)
                {
                    name = value;
                    OnNotifyPropertyChanged("Name");
                }
            }
        }

        #endregion

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual Axis[] Axes
        {
            get
            {
                // Series without axes report an empty array, and Cartesian series override this
                // with their two axes.
                return new Axis[0];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal override Telerik.Charting.ChartElement Element
        {
            get
            {
                return this.Model;
            }
        }

        /// <summary>
        /// Gets the available screen area for the ChartSeries
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RectangleF Bounds
        {
            get
            {
                // Copies the model's layout slot, converting each double coordinate to float.
                // Without a model the result is RectangleF.Empty.
                if(this.Model != null)
                {
                return new RectangleF((float)this.Model.layoutSlot.X,
                    (float)this.Model.layoutSlot.Y,
                    (float)this.Model.layoutSlot.Width,
                    (float)this.Model.layoutSlot.Height);
                }
                return RectangleF.Empty;
            }
        }

        public override bool IsVisible
        {
            get
            {
                return base.IsVisible;
            }
            set
            {
                // Model is dereferenced without a check, so the subclass model must exist before
                // IsVisible is set. The model is updated before the element.
                this.Model.IsVisible = value;
                base.IsVisible = value;
            }
        }

        /// <summary>
        /// Gets or Sets a Palette entry for this series
        /// </summary>
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public PaletteEntry Palette
        {
            get
            {
                return this.palette;
            }
            set
            {
                if (this.palette != value)
                {
                    this.palette = value;
                    // The palette is applied before the view is invalidated, so the repaint
                    // already uses the new colors.
                    this.OnApplyPalette();
                    if (this.View != null)
                    {
                        this.View.Invalidate();
                    }
                    this.OnNotifyPropertyChanged("Palette");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that presents the degree of the label rotation.
        /// </summary>
        [DefaultValue(0)]
        public double LabelRotationAngle
        {
            get
            {
                return (double)this.GetValue(LabelRotationAngleProperty);
            }
            set
            {
                this.SetValue(LabelRotationAngleProperty, value);
            }
        }

        protected virtual string TrackballFormatString
        {
            get
            {
                return string.Empty;
            }
        }

        protected override void OnAttached(UIChartElement parent)
        {
            // This check accepts any ChartArea. CartesianSeries narrows it to CartesianArea before
            // calling here.
            if (!(parent is ChartArea))
            {
                throw new ArgumentException("Only ChartArea parent is valid");
            }
            base.OnAttached(parent);

            //initialization per view
            ChartArea chartArea = (ChartArea)parent;
            // The model is added only when a view exists and the area model does not already
            // contain it, so attaching again does not add it twice.
            if (this.View != null && !chartArea.AreaModel.Series.Contains(this.Model))
            {
                chartArea.AreaModel.Series.Add(this.Model);
            }

            if (this.View != null)
            {
                // A palette entry is chosen only when the view has a palette, the series is in the
                // view's list and no palette was set. For example, the third series of family Bar
                // asks for entry ("Bar", 2).
                int index = this.View.Series.IndexOf(this);
                if (this.View.Palette != null && index > -1 && this.Palette == null)
                {
                    this.Palette = this.View.Palette.GetEntry(this.Family, index);
                }

                // The view's data source is inherited only if the view uses one and the series has
                // none. DataMember is assigned first, taking the view's member when its own is
                // empty, so it is in place when DataSource is set.
                if (this.View.UseDataSource && this.View.DataSource != null && this.DataSource == null)
                {
                    this.DataMember = string.IsNullOrEmpty(this.DataMember) ? this.View.DataMember : this.DataMember;
                    this.DataSource = this.View.DataSource;
                }
            }

            // When points exist but the first has no DataItem while a source is set, the binding
            // source regenerates the points.
            if (this.DataSource != null && this.DataPoints != null && this.DataPoints.Count > 0 && this.DataPoints[0].DataItem == null)
            {
                this.DataPoints.BindingSource.ResetPoints();
            }
        }

        protected internal virtual void EnsureVisualState(ChartArea area)
        {
            // The state name combines the theme role with the 1-based position in the area. For
            // example, role X as the third series gives "X.3", and a series not in the list gives
            // "X.0".
            this.VisualState = this.ThemeRole + "." + (1 + area.Series.IndexOf(this));
        }

        protected override void OnDettached()
        {
            ChartArea chartArea = this.Parent as ChartArea;
            if (chartArea != null)
            {
                // Only the model is removed here. Subclasses such as CartesianSeries clean up
                // their legend and axes before calling this.
                chartArea.AreaModel.Series.Remove(this.Model);
            }

            base.OnDettached();
        }

        protected override void ApplyStyleSettingsCore(PropertySettingGroup group)
        {
            // Styling is skipped until the series has a ChartArea parent. The style index comes
            // from the overridable GetStyleIndex.
            ChartArea area = this.Parent as ChartArea;
            if (area == null)
            {
                return;
            }
            int styleIndex = this.GetStyleIndex();
            this.ApplyStyleByIndex(group, styleIndex);
        }

        public override void Refresh()
        {
            // The model is told its points changed before the base element refresh runs.
            this.Model.OnDataPointsModified();
            base.Refresh();
        }

        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            // These six properties only affect drawing. The owning control is invalidated before
            // the base handler runs, and only when a view exists.
            if (e.Property == PointSizeProperty ||
                e.Property == LabelFormatProperty ||
                e.Property == DrawLinesToLabelsProperty ||
                e.Property == SyncLinesToLabelsColorProperty ||
                e.Property == LinesToLabelsColorProperty ||
                e.Property == LabelRotationAngleProperty)
            {
                if (this.View != null)
                {
                    this.View.Owner.Invalidate();
                }
            }
            base.OnPropertyChanged(e);
        }

        protected internal Telerik.Charting.DataPoint CreateDataPoint()
        {
            // Create point in the series
            var componentPointEventArg = new ChartViewCreatePointEventArgs(this, null);
            // A series-level handler may supply the point by setting DataPoint. If it stays null,
            // the view is asked next.
            this.OnCreatePoint(componentPointEventArg);
            if (componentPointEventArg.DataPoint != null)
            {
                return componentPointEventArg.DataPoint;
            }

            // Create point in the view
            if (this.View != null)
            {
                // View-level handlers get a fresh args object. The owner must be a ChartWrapper
                // for this cast to succeed.
                var viewPointEventArg = new ChartViewCreatePointEventArgs(this, null);
                ((ChartWrapper)this.View.Owner).OnCreatePoint(viewPointEventArg);
                if (viewPointEventArg.DataPoint != null)
                {
                    return viewPointEventArg.DataPoint;
                }
            }

            // return default point
            return this.CreateDefaultDataPoint();
        }

        /// <summary>
        /// The base version ignores the values and goes through the handler chain. CartesianSeries
        /// overrides it to build a CategoricalDataPoint from value[0].
        /// </summary>
        internal virtual Telerik.Charting.DataPoint CreateDataPoint(params double[] value)
        {
            return this.CreateDataPoint();
        }

        protected internal DataPointElement CreateDataPointElement(Telerik.Charting.DataPoint point)
        {
            // Only view-level handlers can supply an element. Otherwise, or without a view, the
            // subclass factory is used.
            if (this.View != null)
            {
                ChartViewCreatePointElementEventArgs e = new ChartViewCreatePointElementEventArgs(this, point);
                ((ChartWrapper)this.View.Owner).OnCreatePointElement(e);

                if (e.DataPointElement != null)
                {
                    return e.DataPointElement;
                }
            }

            return this.CreatePointElement(point);
        }

        /// <summary>
        /// Hook for subclasses to reject unsuitable point types. LineSeriesBase throws for
        /// non-categorical points.
        /// </summary>
        protected internal virtual void ValidatePoint(Telerik.Charting.DataPoint item)
        {
            //do nothing by default
        }

        protected virtual void OnApplyPalette()
        {
            if (this.palette != null)
            {
                // The palette fill becomes the back color and the stroke becomes the border color,
                // both as local values.
                this.SetValue(BackColorProperty, this.palette.Fill);
                this.SetValue(BorderColorProperty, this.palette.Stroke);
            }
            else
            {
                // Without a palette, the local back and border color values are removed.
                this.ResetValue(BackColorProperty, ValueResetFlags.Local);
                this.ResetValue(BorderColorProperty, ValueResetFlags.Local);
            }
        }

        /// <summary>
        /// Returns the Element from this series at the given viewport coordinates
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public DataPointElement GetElement(Point pt)
        {
            if (this.View == null)
                return null;

            // The renderer hit test covers every series. A point from another series is not in
            // this DataPoints, so IndexOf returns -1 and the result is null.
            Telerik.Charting.DataPoint dataPoint = this.View.Area.Renderer.HitTest(pt.X, pt.Y);
            if (dataPoint == null)
            {
                return null;
            }
            int index = this.DataPoints.IndexOf(dataPoint);
            if (index >= 0)
            {
                // Relies on Children being in the same order as DataPoints.
                return this.Children[index] as DataPointElement;
            }
            return null;
        }
        #region Events

        #region CreatePoint

        public event ChartViewCreatePointEventHandler CreatePoint
        {
            add
            {
                // Lock-free add: combine with the current delegate and publish with
                // CompareExchange. If another thread changed the field in between, the returned
                // value differs and the loop retries.
                ChartViewCreatePointEventHandler handler = this.createPointElementMethod;
                ChartViewCreatePointEventHandler obj;
                do
                {
                    obj = handler;
                    ChartViewCreatePointEventHandler value2 = (ChartViewCreatePointEventHandler)Delegate.Combine(obj, value);
                    handler = System.Threading.Interlocked.CompareExchange<ChartViewCreatePointEventHandler>(ref this.createPointElementMethod, value2, obj);
                }
                while (obj != handler);
            }
            remove
            {
                // Lock-free remove, using the same retry loop as add. Removing a handler that was
                // never added leaves the delegate unchanged.
                ChartViewCreatePointEventHandler handler = this.createPointElementMethod;
                ChartViewCreatePointEventHandler obj;
                do
                {
                    obj = handler;
                    ChartViewCreatePointEventHandler value2 = (ChartViewCreatePointEventHandler)Delegate.Remove(obj, value);
                    handler = System.Threading.Interlocked.CompareExchange<ChartViewCreatePointEventHandler>(ref this.createPointElementMethod, value2, obj);
                }
                while (obj != handler);
            }
        }

        protected internal virtual void OnCreatePoint(ChartViewCreatePointEventArgs e)
        {
            // The delegate is copied to a local so that a concurrent removal between the null
            // check and the call cannot make it null.
            ChartViewCreatePointEventHandler createPointDelegate = this.createPointElementMethod;
            if (createPointDelegate != null)
            {
                createPointDelegate(this, e);
            }
        }

        #endregion

        #region Trackball points

        public Telerik.Charting.DataPoint HitTest(int x, int y)
        {
            // This assumes View is set; on a detached series View is null and the call throws.
            // The renderer hit tests every series; only a point of this series is this series' hit.
            Telerik.Charting.DataPoint point = this.View.Area.Renderer.HitTest(x, y);
            // For example, a hit on a point whose Presenter is another series returns null, even
            // though the renderer found a point.
            return point != null && point.Presenter == this ? point : null;
        }

        protected virtual int GetStyleIndex()
        {
            ChartArea area = this.Parent as ChartArea;

            // Returns 0 without a ChartArea parent; otherwise returns the series' position in the
            // area's series list.
            if (area == null)
            {
                return 0;
            }
            return area.Series.IndexOf(this);
        }

        /// <summary>
        /// Event raised when a tooltip should be shown for a DataPoint.
        /// </summary>
        public event TrackballPointTextNeededEventHandler TrackballPointTextNeeded
        {
            add
            {
                TrackballPointTextNeededEventHandler handler = this.trackballPointTextNeededMethod;
                TrackballPointTextNeededEventHandler obj;
                do
                {
                    obj = handler;
                    TrackballPointTextNeededEventHandler value2 = (TrackballPointTextNeededEventHandler)Delegate.Combine(obj, value);
                    handler = System.Threading.Interlocked.CompareExchange<TrackballPointTextNeededEventHandler>(ref this.trackballPointTextNeededMethod, value2, obj);
                }
                while (obj != handler);
            }
            remove
            {
                TrackballPointTextNeededEventHandler handler = this.trackballPointTextNeededMethod;
                TrackballPointTextNeededEventHandler obj;
                do
                {
                    obj = handler;
                    TrackballPointTextNeededEventHandler value2 = (TrackballPointTextNeededEventHandler)Delegate.Remove(obj, value);
                    handler = System.Threading.Interlocked.CompareExchange<TrackballPointTextNeededEventHandler>(ref this.trackballPointTextNeededMethod, value2, obj);
                }
                while (obj != handler);
            }
        }

        protected internal virtual void OnTrackballPointTextNeeded(TrackballPointTextNeededEventArgs e)
        {
            // Handlers receive this series as sender and can set the trackball text on the args.
            if (this.trackballPointTextNeededMethod != null)
            {
                trackballPointTextNeededMethod(this, e);
            }
        }

        protected internal virtual string GetDefaultTrackballTextForPoint(Telerik.Charting.DataPoint point)
        {
            // Empty by default; LineSeriesBase overrides it with formatted values.
            return string.Empty;
        }

        #endregion

        #endregion
    }
}
