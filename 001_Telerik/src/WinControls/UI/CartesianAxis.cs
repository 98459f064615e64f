using System;
using System.ComponentModel;
using System.Drawing;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// An axis of a cartesian area: horizontal when it is the area's first axis, vertical when it
    /// is the second, placed on either side of the plot and optionally crossing another axis at
    /// a value of it (StartPositionAxis, StartPositionValue).
    /// </summary>
    public abstract class CartesianAxis : LineAxis
    {
        public static RadProperty IsMultiAxisProperty = RadProperty.Register("IsMultiAxis", typeof(bool), typeof(CartesianAxis), new RadPropertyMetadata(false));

        private bool clipLabels;
        private double scaleBreakSize = 5d;
        private ScaleBreakStyle scaleBreakStyle = ScaleBreakStyle.Straight;
        private Color scaleBreakBackColor = Color.White;
        private Color scaleBreakBorderColor = Color.Gray;
        private Axis startPositionAxis;
        private object startPositionValue;

        [DefaultValue(AxisHorizontalLocation.Left)]
        public AxisHorizontalLocation HorizontalLocation
        {
            get { return this.Model.HorizontalLocation; }
            set
            {
                this.Model.HorizontalLocation = value;
                this.OnNotifyPropertyChanged("HorizontalLocation");
            }
        }

        [DefaultValue(AxisVerticalLocation.Bottom)]
        public AxisVerticalLocation VerticalLocation
        {
            get { return this.Model.VerticalLocation; }
            set
            {
                this.Model.VerticalLocation = value;
                this.OnNotifyPropertyChanged("VerticalLocation");
            }
        }

        /// <summary>
        /// Clips the labels to the axis slot, widened by one character on each side.
        /// </summary>
        [DefaultValue(false)]
        public bool ClipLabels
        {
            get { return this.clipLabels; }
            set { this.SetField(ref this.clipLabels, value, "ClipLabels"); }
        }

        [DefaultValue(5d)]
        public double ScaleBreakSize
        {
            get { return this.scaleBreakSize; }
            set { this.SetField(ref this.scaleBreakSize, value, "ScaleBreakSize"); }
        }

        [DefaultValue(ScaleBreakStyle.Straight)]
        public ScaleBreakStyle ScaleBreakStyle
        {
            get { return this.scaleBreakStyle; }
            set { this.SetField(ref this.scaleBreakStyle, value, "ScaleBreakStyle"); }
        }

        public Color ScaleBreakBackColor
        {
            get { return this.scaleBreakBackColor; }
            set { this.SetField(ref this.scaleBreakBackColor, value, "ScaleBreakBackColor"); }
        }

        public Color ScaleBreakBorderColor
        {
            get { return this.scaleBreakBorderColor; }
            set { this.SetField(ref this.scaleBreakBorderColor, value, "ScaleBreakBorderColor"); }
        }

        /// <summary>
        /// The axis that this one crosses; null keeps it at the edge of the plot.
        /// </summary>
        [DefaultValue(null)]
        public Axis StartPositionAxis
        {
            get { return this.startPositionAxis; }
            set { this.SetField(ref this.startPositionAxis, value, "StartPositionAxis"); }
        }

        /// <summary>
        /// The value of StartPositionAxis where this axis is drawn.
        /// </summary>
        [DefaultValue(null)]
        public object StartPositionValue
        {
            get { return this.startPositionValue; }
            set { this.SetField(ref this.startPositionValue, value, "StartPositionValue"); }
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
        /// The position of a value along this axis, in the coordinates of the axis slot: an x for
        /// the first (horizontal) axis, a y for the second.
        /// </summary>
        public double GetLocationOfValue(object value)
        {
            AxisPlotInfo info = this.Model.CreatePlotInfo(value) as AxisPlotInfo;
            RadRect slot = this.Model.LayoutSlot;
            if (info == null)
            {
                return this.AxisType == AxisType.First ? slot.X : slot.Bottom;
            }
            return this.AxisType == AxisType.First ? info.CenterX(slot) : info.CenterY(slot);
        }

        /// <summary>
        /// A series that plotted against this axis left the area: the axis range is worked out
        /// again from the series that remain.
        /// </summary>
        public void SeriesDettached(CartesianSeries series)
        {
            if (series.HorizontalAxis == this || series.VerticalAxis == this)
            {
                this.Model.ResetState();
            }
        }

        protected override void OnAttached(UIChartElement parent)
        {
            base.OnAttached(parent);
            this.UpdateMultiAxis(parent as ChartArea);
        }

        protected override void OnDettached()
        {
            ChartArea area = this.Parent as ChartArea;
            base.OnDettached();
            this.UpdateMultiAxis(area);
        }

        /// <summary>
        /// Marks the axes of an area that share their direction with another axis, for the
        /// IsMultiAxis visual state.
        /// </summary>
        private void UpdateMultiAxis(ChartArea area)
        {
            if (area == null)
            {
                return;
            }
            foreach (Axis axis in area.Axes)
            {
                int sameType = 0;
                foreach (Axis other in area.Axes)
                {
                    if (other.AxisType == axis.AxisType && other.Parent == area)
                    {
                        sameType++;
                    }
                }
                axis.SetValue(IsMultiAxisProperty, sameType > 1);
            }
        }
    }

    /// <summary>
    /// An axis of categories: one slot for each distinct category of its series' data points.
    /// </summary>
    public class CategoricalAxis : CartesianAxis
    {
        internal override AxisModel CreateModel()
        {
            return new CategoricalAxisModel();
        }
    }

    /// <summary>
    /// A categorical axis whose categories are dates.
    /// </summary>
    public class DateTimeCategoricalAxis : CategoricalAxis
    {
        public DateTimeCategoricalAxis()
        {
            // Dates are labelled by their short date unless a format is set.
            this.SetDefaultValueOverride(LabelFormatProperty, "{0:d}");
        }
    }

    /// <summary>
    /// An axis of numbers whose range and step follow its series' values unless set.
    /// </summary>
    public abstract class NumericalAxis : CartesianAxis
    {
    }

    /// <summary>
    /// A numerical axis whose ticks are powers of its logarithm base.
    /// </summary>
    public class LogarithmicAxis : NumericalAxis
    {
        internal override AxisModel CreateModel()
        {
            return new LogarithmicAxisModel();
        }
    }

    /// <summary>
    /// A continuous time axis: dates are placed by their time, with a date step between ticks.
    /// </summary>
    public class DateTimeContinuousAxis : CartesianAxis
    {
        /// <summary>
        /// Dates are labelled by their short date, with their time when the step is under a day,
        /// unless a format is set.
        /// </summary>
        protected internal override object GetDefaultValue(RadProperty property)
        {
            if (property == LabelFormatProperty)
            {
                DateTimeContinuousAxisModel model = (DateTimeContinuousAxisModel)this.Model;
                return model.MajorStepMonths == 0 && model.MajorStepTime < TimeSpan.FromDays(1) ? "{0:g}" : "{0:d}";
            }

            return base.GetDefaultValue(property);
        }

        internal override AxisModel CreateModel()
        {
            return new DateTimeContinuousAxisModel();
        }
    }
}
