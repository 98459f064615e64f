/*
 * Defines a categorical bar series whose BarSeriesModel is created at the same time as its point
 * collection. The series accepts only categorical points and builds one bar element per point. It
 * resolves an automatic label placement from the model's combine mode, and either pushes palette
 * colors onto its point elements or clears them when no palette is set.
 */
using System;
using System.ComponentModel;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class BarSeries : CartesianSeries
    {
        private BarSeriesModel model;

        protected override ChartDataPointCollection CreateModel()
        {
            // The model field is set here as a side effect of building the point collection. Model
            // and the LabelMode getter both read it, so this must have run first.
            this.model = new BarSeriesModel();
            return new ChartDataPointCollection(this);
        }

        public BarSeries()
            : base()
        {
        }

        public BarSeries(string valueMember)
            : base(valueMember)
        {
        }

        public BarSeries(string valueMember, string categoryMember)
            : base(valueMember, categoryMember)
        {
        }

        /// <summary>
        /// The stored value starts as Default, which the getter turns into Top or Center.
        /// </summary>
        public static readonly RadProperty LabelModeProperty = RadProperty.Register("LabelMode", typeof(BarLabelModes), typeof(BarSeries), new RadPropertyMetadata(BarLabelModes.Default));
        [DefaultValue(BarLabelModes.Default)]
        public BarLabelModes LabelMode
        {
            get
            {
                BarLabelModes mode = (BarLabelModes)GetValue(LabelModeProperty);
                // Default is resolved on every read: clustered bars get Top labels and any
                // other combine mode gets Center. The getter never returns Default.
                if (mode == BarLabelModes.Default)
                {
                    mode = (this.model.CombineMode == ChartSeriesCombineMode.Cluster ? BarLabelModes.Top : BarLabelModes.Center);
                }
                return mode;
            }
            set
            {
                this.SetValue(BarSeries.LabelModeProperty, value);
                this.OnNotifyPropertyChanged("LabelMode");
            }
        }

        public override ChartSeriesModel Model
        {
            get
            {
                return this.model;
            }
        }

        protected internal override void ValidatePoint(DataPoint item)
        {
            // Any other point type is rejected with ArgumentException before it joins the series.
            if (!(item is CategoricalDataPoint))
            {
                throw new ArgumentException("The DataPoint is not valid for this ChartSeries.");
            }
        }

        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new BarPointElement(point);
        }

        protected internal override string GetDefaultTrackballTextForPoint(DataPoint point)
        {
            // Joins the series name and the point value with a space, so a series named Sales with
            // value 42 yields "Sales 42".
            return string.Format("{0} {1}", this.Name, ((CategoricalDataPoint)point).Value);
        } 
        
        protected override void OnApplyPalette()
        {
            base.OnApplyPalette();

            // With a palette, each point element gets the fill as its back color and the stroke as
            // its border color, both as local values.
            if (this.Palette != null)
            {
                foreach (DataPointElement element in this.Children)
                {
                    element.SetValue(BarSeries.BackColorProperty, this.Palette.Fill);
                    element.SetValue(BarSeries.BorderColorProperty, this.Palette.Stroke);
                }
            }
            else
            {
                foreach (DataPointElement element in this.Children)
                {
                    // Without a palette, the local values set above are cleared, so the colors
                    // fall back to other value sources.
                    element.ResetValue(BarSeries.BackColorProperty, ValueResetFlags.Local);
                    element.ResetValue(BarSeries.BorderColorProperty, ValueResetFlags.Local);
                }
            }
        }
    }
}
