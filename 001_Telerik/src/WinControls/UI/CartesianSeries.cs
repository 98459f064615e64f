/*
 * Connects a series to a Cartesian chart area through a horizontal and a vertical axis, and binds
 * the value and category data members to binding slots 0 and 1. Setting an axis removes the old
 * axis model from the area model if the area holds it. It then attaches the new axis to the series
 * model as the first or second axis and adds it to the area's axes. OnAttached records the area,
 * registers both axes (taking the area's defaults when none is set), copies CombineMode to a
 * categorical model and adds the legend item. Change notifications re-lay out the view, except
 * while the suspended flag is set during a CombineMode change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public abstract class CartesianSeries : ChartSeries
    {
        public static RadProperty CombineModeProperty = RadProperty.Register(
            "CombineMode", typeof(Telerik.Charting.ChartSeriesCombineMode), typeof(CartesianSeries),
            new RadPropertyMetadata(Telerik.Charting.ChartSeriesCombineMode.Cluster));

        /// <summary>
        /// The registered default is null, while LegendTitle declares DefaultValue(""). Changes to
        /// the title are copied to the legend item in OnPropertyChanged.
        /// </summary>
        public static RadProperty LegendTitleProperty = RadProperty.Register("LegendTitle", typeof(string), typeof(CartesianSeries), new RadPropertyMetadata(null));

        public static RadProperty IsVisibleInLegendProperty = RadProperty.Register("IsVisibleInLegend", typeof(bool), typeof(CartesianSeries), new RadPropertyMetadata(true));

        /// <summary>
        /// Set in OnAttached to the parent area and null before that. The axis setters and the
        /// IsVisibleInLegend handling skip every area update while it is null.
        /// </summary>
        internal CartesianArea area;

        /// <summary>
        /// Holds the cast of Model to ISeriesModelWithAxes, filled on first access through
        /// AxisModel.
        /// </summary>
        private ISeriesModelWithAxes axisModel;

        private CartesianAxis horizontalAxis;

        private CartesianAxis verticalAxis;

        private string valueMember;
        private string categoryMember;

        /// <summary>
        /// Set only while a CombineMode change is being applied, and cleared at the end of every
        /// OnPropertyChanged call. While it is true, OnNotifyPropertyChanged skips its layout pass.
        /// </summary>
        internal bool suspended;
        
        /// <summary>
        /// Created once per series in the constructor. It is added to or removed from the area's
        /// legend infos on attach, detach and IsVisibleInLegend changes, and its Title follows
        /// LegendTitle.
        /// </summary>
        private LegendItem legendItem;

        /// <summary>
        /// Both other constructors chain here, so legendItem exists no matter which constructor is
        /// used.
        /// </summary>
        public CartesianSeries()
        {
            this.legendItem = new LegendItem(this);
        }

        public CartesianSeries(string valueMember)
            : this()
        {
            this.valueMember = valueMember;
        }

        public CartesianSeries(string valueMember, string categoryMember)
            : this()
        {
            this.valueMember = valueMember;
            this.categoryMember = categoryMember;
        }

        [Browsable(true)]
        [DefaultValue("")]
        public string LegendTitle
        {
            get
            {
                return (string)this.GetValue(LegendTitleProperty);
            }
            set
            {
                this.SetValue(LegendTitleProperty, value);
            }
        }

        [DefaultValue(true)]
        public bool IsVisibleInLegend
        {
            get
            {
                return (bool)this.GetValue(IsVisibleInLegendProperty);
            }
            set
            {
                this.SetValue(IsVisibleInLegendProperty, value);
            }
        }

        [TypeConverter(typeof(StringConverter))]
        [Editor("Telerik.WinControls.UI.Design.AxisTypeEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(UITypeEditor))]
        [DefaultValue(null)]
        public CartesianAxis HorizontalAxis
        {
            get
            {
                return this.horizontalAxis;
            }
            set
            {
                if (this.horizontalAxis != value)
                {
                    // The old axis model is removed only when the area's model currently contains
                    // it. Replacing an axis before the series is attached therefore leaves the
                    // area untouched.
                    if (this.horizontalAxis != null && this.area != null && this.area.AreaModel.children.Contains(this.horizontalAxis.Model))
                    {
                        ((CartesianChartAreaModel)this.area.AreaModel).RemoveAxis(this.horizontalAxis.Model);
                    }

                    this.horizontalAxis = value;
                    if (this.horizontalAxis != null)
                    {
                        // The axis is attached to the series model as its first axis even before
                        // the series has an area. The area's axis list is only updated once area
                        // is set.
                        this.AxisModel.AttachAxis(this.horizontalAxis.Model, AxisType.First);
                        if (this.area != null && !this.area.Axes.Contains(this.horizontalAxis))
                        {
                            this.area.Axes.Add(this.horizontalAxis);
                        }
                    }

                    // When the series is attached and both axes are set, this notification
                    // triggers a view layout through OnNotifyPropertyChanged. Assigning null
                    // removes the old axis model but attaches nothing, and then no layout runs.
                    this.OnNotifyPropertyChanged("HorizontalAxis");
                }
            }
        }

        [Editor("Telerik.WinControls.UI.Design.AxisTypeEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(UITypeEditor))]
        [DefaultValue(null)]
        [TypeConverter(typeof(StringConverter))]
        public CartesianAxis VerticalAxis
        {
            get
            {
                return this.verticalAxis;
            }
            set
            {
                if (this.verticalAxis != value)
                {
                    if (this.verticalAxis != null && this.area != null && this.area.AreaModel.children.Contains(this.verticalAxis.Model))
                    {
                        ((CartesianChartAreaModel)this.area.AreaModel).RemoveAxis(this.verticalAxis.Model);
                    }

                    this.verticalAxis = value;
                    if (this.verticalAxis != null)
                    {
                        // The vertical axis is attached as AxisType.Second, mirroring the
                        // horizontal setter, including the rule that area.Axes is only touched
                        // once area is set.
                        this.AxisModel.AttachAxis(this.verticalAxis.Model, AxisType.Second);
                        if (this.area != null && !this.area.Axes.Contains(this.verticalAxis))
                        {
                            this.area.Axes.Add(this.verticalAxis);
                        }
                    }

                    this.OnNotifyPropertyChanged("VerticalAxis");
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object StackGroupKey
        {
            get
            {
                // Only a CategoricalSeriesModel carries a stack group key. For any other model the
                // getter returns null and the setter ignores the value.
                CategoricalSeriesModel categoricalModel = this.Model as CategoricalSeriesModel;
                if (categoricalModel != null)
                {
                    return categoricalModel.StackGroupKey;
                }

                return null;
            }
            set
            {
                CategoricalSeriesModel categoricalModel = this.Model as CategoricalSeriesModel;
                if (categoricalModel != null)
                {
                    categoricalModel.StackGroupKey = value;
                }
            }
        }

        [DefaultValue(null)]
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(UITypeEditor))]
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
                    // Slot 0 of the binding source holds the value member. BindMembers binds the
                    // same slot, so both paths stay consistent.
                    this.DataPoints.BindingSource.Bind(this.valueMember, 0);
                    this.OnNotifyPropertyChanged("ValueMember");
                }
            }
        }

        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(UITypeEditor))]
        [Browsable(true)]
        [DefaultValue(null)]
        public string CategoryMember
        {
            get
            {
                return this.categoryMember;
            }
            set
            {
                if (this.categoryMember != value)
                {
                    this.categoryMember = value;
                    // Slot 1 of the binding source holds the category member, matching
                    // BindMembers.
                    this.DataPoints.BindingSource.Bind(this.categoryMember, 1);
                    this.OnNotifyPropertyChanged("CategoryMember");
                }
            }
        }

        [DefaultValue(Telerik.Charting.ChartSeriesCombineMode.Cluster)]
        public Telerik.Charting.ChartSeriesCombineMode CombineMode
        {
            get
            {
                return (Telerik.Charting.ChartSeriesCombineMode)this.GetValue(CombineModeProperty);
            }
            set
            {
                this.SetValue(CombineModeProperty, value);
            }
        }

        [Browsable(false)]
        public override Axis[] Axes
        {
            get
            {
                // The array always has exactly two entries in horizontal, vertical order. An entry
                // is null when that axis is unset.
                return new Axis[] { this.HorizontalAxis, this.VerticalAxis };
            }
        }

        internal ISeriesModelWithAxes AxisModel
        {
            get
            {
                // If Model is null or does not implement ISeriesModelWithAxes, the cast yields
                // null, nothing is cached, and the cast is retried on the next read.
                if (this.axisModel == null)
                {
                    this.axisModel = this.Model as ISeriesModelWithAxes;
                }

                return this.axisModel;
            }
        }

        protected override void OnAttached(UIChartElement parent)
        {
            // Only a CartesianArea may host this series. This check runs before base.OnAttached
            // applies the broader ChartArea check.
            if(!(parent is CartesianArea))
            {
                throw new InvalidOperationException("CartesianSeries can be attached to CartesianView");
            }
            base.OnAttached(parent);

            // area must be assigned before the Register calls, because they read area.firstAxis,
            // area.secondAxis and the area's default axes.
            this.area = (CartesianArea)parent;

            // The horizontal axis is registered before the vertical one. A default axis assigned
            // here goes through the axis setter, which attaches it to the series model and adds it
            // to area.Axes.
            this.RegisterHorizontalAxis(this.View);
            this.RegisterVerticalAxis(this.View);

            CategoricalSeriesModel categoricalModel = this.Model as CategoricalSeriesModel;
            if (categoricalModel != null)
            {
                // Copies CombineMode to the categorical model when the series is attached, so the
                // model matches the property even if it was never changed.
                categoricalModel.CombineMode = this.CombineMode;
            }

            if (this.IsVisibleInLegend)
            {
                this.area.LegendInfosInternal.Add(this.legendItem);
            }

            // This runs only for the first series in the area, and the grid theme role comes from
            // the concrete type name. For example, a series type named BarSeries gives the role
            // BarSeriesGrid.
            if (this.area.Series.Count == 1)
            {
                this.area.Grid.ThemeRole = this.GetType().Name + "Grid";
            }
        }

        protected override void OnDettached()
        {
            // The legend item is removed without checking whether it was added. Each Cartesian
            // axis of the area is then told the series is leaving, and only after that does the
            // base remove the model from the area model.
            this.area.LegendInfosInternal.Remove(this.legendItem);

            foreach (Axis axis in this.area.Axes)
            {
                CartesianAxis cartesianAxis = axis as CartesianAxis;
                if (cartesianAxis != null)
                {
                    cartesianAxis.SeriesDettached(this);
                }
            }

            base.OnDettached();
        }

        protected internal override void BindMembers()
        {
            base.BindMembers();
            // After the base has refreshed the display index, the value member is rebound to slot
            // 0 and the category member to slot 1.
            this.DataPoints.BindingSource.Bind(this.valueMember, 0);
            this.DataPoints.BindingSource.Bind(this.categoryMember, 1);
        }

        protected override Telerik.Charting.DataPoint CreateDefaultDataPoint()
        {
            // Categorical points are the fallback point type when no CreatePoint handler supplies
            // one.
            return new Telerik.Charting.CategoricalDataPoint();
        }

        internal override Telerik.Charting.DataPoint CreateDataPoint(params double[] value)
        {
            // Only value[0] is used and any further values are ignored. An empty array throws
            // IndexOutOfRangeException.
            Telerik.Charting.CategoricalDataPoint obj = new Telerik.Charting.CategoricalDataPoint(value[0]);
            return obj;
        }

        internal virtual void RegisterHorizontalAxis(ChartView chartView)
        {
            if (this.horizontalAxis != null)
            {
                if (!chartView.Axes.Contains(this.horizontalAxis))
                {
                    chartView.Axes.Add(this.horizontalAxis);
                }

                // The first series to register a horizontal axis makes it the area's first axis.
                // Later series with other axes leave that choice unchanged.
                if (area.firstAxis == null)
                {
                    area.firstAxis = this.horizontalAxis;
                }
            }
            else
            {
                // With no axis set, the area's default first axis is assigned through the
                // HorizontalAxis setter. The setter attaches it to the model and adds it to
                // area.Axes, but it is not added to chartView.Axes here.
                this.HorizontalAxis = (CartesianAxis)area.GetDefaultFirstAxis();
            }
        }

        internal virtual void RegisterVerticalAxis(ChartView chartView)
        {
            if (this.verticalAxis != null)
            {
                if (!chartView.Axes.Contains(this.verticalAxis))
                {
                    chartView.Axes.Add(this.verticalAxis);
                }

                // The first series to register a vertical axis makes it the area's second axis.
                // Later series leave it unchanged.
                if (area.secondAxis == null)
                {
                    area.secondAxis = this.verticalAxis;
                }
            }
            else
            {
                this.VerticalAxis = (CartesianAxis)area.GetDefaultSecondAxis();
            }
        }

        public virtual Color GetColorForMultiAxis()
        {
            // Returns BorderColor, which OnApplyPalette sets from the palette's stroke color.
            return this.BorderColor;
        }

        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == CartesianSeries.CombineModeProperty)
            {
                // While this flag is set, OnNotifyPropertyChanged skips its layout. The flag is
                // cleared at the end of this method for every property.
                this.suspended = true;
                CategoricalSeriesModel model = this.Model as CategoricalSeriesModel;
                if (model != null)
                {
                    model.CombineMode = (Telerik.Charting.ChartSeriesCombineMode)e.NewValue;
                    // The layout runs directly only when the owning control has no Site, that is,
                    // when it is not placed on a design surface.
                    if (this.View != null && this.View.Owner.Control.Site == null)
                    {
                        this.View.Layout();
                    }
                }
            }

            if (e.Property == CartesianSeries.LegendTitleProperty)
            {
                this.legendItem.Title = (string)e.NewValue;
            }

            // Legend membership is only changed once the series is attached. Before that,
            // OnAttached reads IsVisibleInLegend itself.
            if (e.Property == CartesianSeries.IsVisibleInLegendProperty && this.area != null)
            {
                if ((bool)e.NewValue)
                {
                    this.area.LegendInfosInternal.Add(this.legendItem);
                }
                else
                {
                    this.area.LegendInfosInternal.Remove(this.legendItem);
                }
            }

            this.suspended = false;
        }

        protected override void OnNotifyPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnNotifyPropertyChanged(e);
            // A layout runs only when the series is attached, has a view, has both axes set, and
            // no CombineMode change is in progress.
            if (this.IsAttached && !this.suspended && this.View != null && this.VerticalAxis != null && this.HorizontalAxis != null)
            {
                this.View.Layout();
            }
        }
    }
}
