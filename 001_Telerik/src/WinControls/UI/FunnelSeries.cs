using System;
using Telerik.Charting;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.Data;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Presents a specific type of visualization for the funnel chart series.
    /// </summary>
    /// <remarks>
    /// A funnel series is a type of chart usually used to visualize the stages in a process. 
    /// </remarks>
    public class FunnelSeries : ChartSeries
    {
        /// <summary>
        /// Identifies the <see cref="LabelAlignment"/> property.
        /// </summary>
        public static RadProperty LabelAlignmentProperty = RadProperty.Register("LabelAlignment",
            typeof(ContentAlignment), typeof(FunnelSeries), new RadPropertyMetadata(ContentAlignment.MiddleCenter));

        /// <summary>
        /// Set in OnAttached, and used to clear the area's legend entries when the points are
        /// reset.
        /// </summary>
        private FunnelArea area;
        private FunnelSeriesModel model;
        private ChartDataPointCollection collection;
        private string valueMember;
        private string legendTitleMember;

        public FunnelSeries()
        : base()
        {
        }

        public FunnelSeries(string valueMember)
        : base()
        {
            this.valueMember = valueMember;
        }

        public FunnelSeries(string valueMember, string legendTitleMember)
            : base ()
        {
            this.valueMember = valueMember;
            this.legendTitleMember = legendTitleMember;
        }

        /// <summary>
        /// The model is created here along with the point collection, so model and collection exist
        /// from this call onward.
        /// </summary>
        protected override ChartDataPointCollection CreateModel()
        {
            this.model = new FunnelSeriesModel();
            this.collection = new ChartDataPointCollection(this);
            this.collection.CollectionChanged +=new NotifyCollectionChangedEventHandler(collection_CollectionChanged);
            return this.collection;
        }

        protected override void DisposeManagedResources()
        {
            this.collection.CollectionChanged -= new NotifyCollectionChangedEventHandler(collection_CollectionChanged);
            base.DisposeManagedResources();
        }

        void collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A reset drops every point, so the area's legend entries are cleared too; before
            // attachment there is no area to clear.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                if (this.area != null)
                {
                    this.area.LegendInfosInternal.Clear();
                }
            }
        }

        [DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment LabelAlignment
        {
            get
            {
                return this.model.LabelAlignment;
            }
            set
            {
                this.model.LabelAlignment = value;
            }
        }

        /// <summary>
        /// Gets or sets the ratio between the width of the bottom and the width of the top
        /// </summary>
        /// <value> The ratio of neck size to funnel size. Default value: 1f </value>
        [DefaultValue(1f)]
        public float NeckRatio
        {
            get
            {
                return this.model.NeckRatio;
            }
            set
            {
                this.model.NeckRatio = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the slope of the funnel to be same for all segments.
        /// </summary>
        /// <value>if the slope of the funnel to be same for all segments. Default value: false </value>
        [DefaultValue(false)]
        public bool DynamicSlope
        {
            get
            {
                return this.model.DynamicSlope;
            }
            set
            {
                this.model.DynamicSlope = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether each funnel segment will be with different height.
        /// </summary>
        /// <value>Each funnel segment will be with different height. Default value: true </value>
        [DefaultValue(true)]
        public bool DynamicHeight
        {
            get
            {
                return this.model.DynamicHeight;
            }
            set
            {
                this.model.DynamicHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical distance between funnel segments.
        /// </summary>
        /// <value> The vertical distance between funnel segments. Default value: 1 </value>
        [DefaultValue(1f)]
        public int SegmentSpacing
        {
            get
            {
                return this.model.SegmentSpacing;
            }
            set
            {
                this.model.SegmentSpacing = value;
            }
        }

        public override ChartSeriesModel Model
        {
            get
            {
                return this.model;
            }
        }

        /// <summary>
        /// Returns the palette color for segment i, or null when no palette or entry exists. Note
        /// that the check uses this.Palette while the lookup reads View.Palette.
        /// </summary>
        public PaletteEntry GetFunnelSegmentColors(int i)
        {
            if ((this.Palette) != null)
            {
                PaletteEntry r = this.View.Palette.GetEntry(Family, i);
                if ((r != null))
                    return r;
            }
            return null;
        }

        /// <summary>
        /// Only a FunnelArea can host this series; the area reference is stored after the base
        /// attach, and the view is laid out again.
        /// </summary>
        protected override void OnAttached(UIChartElement parent)
        {
            if (!(parent is FunnelArea))
                throw new InvalidOperationException("FunnelSeries can be attached to funnel area");
            base.OnAttached(parent);
            this.area = (FunnelArea)parent;
            if (this.View != null)
                this.View.Layout();
        }

        /// <summary>
        /// Each funnel point is detached before the base detach.
        /// </summary>
        protected override void OnDettached()
        {
            foreach (FunnelPointElement e in this.Children)
                e.Dettach();
            base.OnDettached();
        }

        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new FunnelPointElement(point as FunnelDataPoint);
        }

        /// <summary>
        /// Any property change marks the data points as modified and forces a new layout, so funnel
        /// geometry is recomputed.
        /// </summary>
        protected override void OnNotifyPropertyChanged(string propertyName)
        {
            base.OnNotifyPropertyChanged(propertyName);
            if ((this.model != null))
                model.OnDataPointsModified();
            if ((this.View != null))
                this.View.Layout();
        }

        protected override DataPoint CreateDefaultDataPoint()
        {
            return new FunnelDataPoint();
        }

        /// <summary>
        /// Only value[0] is used; a call with no values throws IndexOutOfRangeException.
        /// </summary>
        internal override DataPoint CreateDataPoint(params double[] value)
        {
            FunnelDataPoint point = new FunnelDataPoint(value[0]);
            return point;
        }

        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DefaultValue(null)]
        [Browsable(true)]
        public string ValueMember
        {
            get
            {
                return this.valueMember;
            }
            set
            {
                if (this.valueMember != value)
                {
                    this.valueMember = value;
                    // Binding slot 0 holds the value member and slot 1 holds the legend title
                    // member; BindMembers rebinds both.
                    this.DataPoints.BindingSource.Bind(this.valueMember, 0);
                }
            }
        }

        [DefaultValue(null)]
        [Editor(
           "Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e",
           "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"
         )]
        [Browsable(true)]
        public string LegendTitleMember
        {
            get
            {
                return this.legendTitleMember;
            }
            set
            {
                if (this.legendTitleMember != value)
                {
                    this.legendTitleMember = value;
                    this.DataPoints.BindingSource.Bind(this.legendTitleMember, 1);
                }
            }
        }

        protected internal override void BindMembers()
        {
            base.BindMembers();
            this.DataPoints.BindingSource.Bind(this.valueMember, 0);
            this.DataPoints.BindingSource.Bind(this.legendTitleMember, 1);
            // After binding, the model is told the points changed so the segments are recomputed.
            this.model.OnDataPointsModified();
        }

        /// <exclude/>
        protected internal override void ValidatePoint(DataPoint item)
        {
            if (!(item is FunnelDataPoint))
                throw new System.ArgumentException("The DataPoint is not valid for this ChartSeries.");
        }
    }
}
