using System;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A pie: each data point is a slice whose angle is its share of the total. Slices take their
    /// colours one by one from the view's palette, and each has an entry in the area's legend.
    /// </summary>
    public class PieSeries : ChartSeries, ILegendInfoProvider
    {
        private PieSeriesModel model;
        private float radiusFactor = 1f;
        private float labelsOffsetFromCenter = 0.5f;
        private PieLabelModes labelMode = PieLabelModes.Horizontal;

        public override ChartSeriesModel Model
        {
            get { return this.model; }
        }

        /// <summary>
        /// The diameter of the pie as a share of the smaller side of the plot.
        /// </summary>
        public float RadiusFactor
        {
            get { return this.radiusFactor; }
            set { this.SetField(ref this.radiusFactor, value, "RadiusFactor"); }
        }

        /// <summary>
        /// How far out from the centre the labels are, as a share of the radius.
        /// </summary>
        public float LabelsOffsetFromCenter
        {
            get { return this.labelsOffsetFromCenter; }
            set { this.SetField(ref this.labelsOffsetFromCenter, value, "LabelsOffsetFromCenter"); }
        }

        public PieLabelModes LabelMode
        {
            get { return this.labelMode; }
            set { this.SetField(ref this.labelMode, value, "LabelMode"); }
        }

        /// <summary>
        /// The angle where the first slice starts and the angle all slices sweep together.
        /// </summary>
        public AngleRange Range
        {
            get { return this.model.Range; }
            set
            {
                this.model.Range = value;
                this.OnNotifyPropertyChanged("Range");
                if (this.View != null)
                {
                    this.View.Layout();
                }
            }
        }

        LegendItemCollection ILegendInfoProvider.LegendInfos
        {
            get { return this.View == null ? null : this.View.Area.LegendInfosInternal; }
        }

        private void SetField<T>(ref T field, T value, string propertyName)
        {
            if (!object.Equals(field, value))
            {
                field = value;
                this.OnNotifyPropertyChanged(propertyName);
                this.Invalidate();
            }
        }

        /// <summary>
        /// The colours of a slice: the palette entry of its index, or the series' own.
        /// </summary>
        public PaletteEntry GetPieSegmentColors(int index)
        {
            PaletteEntry entry = this.View != null && this.View.Palette != null ? this.View.Palette.GetEntry(this.Family, index) : null;
            return entry ?? this.Palette;
        }

        /// <summary>
        /// Each slice takes the palette entry of its index, also when the palette comes after the
        /// slices.
        /// </summary>
        protected override void OnApplyPalette()
        {
            base.OnApplyPalette();
            foreach (DataPointElement element in this.Children)
            {
                PaletteEntry entry = this.Palette == null ? null : this.GetPieSegmentColors(this.DataPoints.IndexOf(element.DataPoint));
                if (entry != null)
                {
                    element.SetValue(BackColorProperty, entry.Fill);
                    element.SetValue(BorderColorProperty, entry.Stroke);
                }
                else
                {
                    element.ResetValue(BackColorProperty, ValueResetFlags.Local);
                    element.ResetValue(BorderColorProperty, ValueResetFlags.Local);
                }
            }
        }

        protected override ChartDataPointCollection CreateModel()
        {
            this.model = new PieSeriesModel();
            return new ChartDataPointCollection(this);
        }

        protected override DataPoint CreateDefaultDataPoint()
        {
            return new PieDataPoint();
        }

        protected internal override void ValidatePoint(DataPoint item)
        {
            if (!(item is PieDataPoint))
            {
                throw new ArgumentException("The DataPoint is not valid for this ChartSeries.");
            }
        }

        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new PiePointElement((PieDataPoint)point);
        }

        protected override void OnAttached(UIChartElement parent)
        {
            if (!(parent is PieArea))
            {
                throw new InvalidOperationException("PieSeries can be attached to a pie area only");
            }
            base.OnAttached(parent);
        }
    }

    /// <summary>
    /// A pie with a hole: InnerRadiusFactor is the share of the radius left empty.
    /// </summary>
    public class DonutSeries : PieSeries
    {
        private float innerRadiusFactor = 0.5f;

        public float InnerRadiusFactor
        {
            get { return this.innerRadiusFactor; }
            set
            {
                if (this.innerRadiusFactor != value)
                {
                    this.innerRadiusFactor = value;
                    this.OnNotifyPropertyChanged("InnerRadiusFactor");
                    this.Invalidate();
                }
            }
        }

        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new DonutPointElement((PieDataPoint)point);
        }
    }
}
