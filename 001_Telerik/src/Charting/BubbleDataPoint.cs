namespace Telerik.Charting
{
    using System.ComponentModel;
    using Telerik.Windows.Controls.Converters;

    /// <summary>
    /// Represents a data point with an additional value used to present <see cref="BubbleSeriesModel"/>.
    /// </summary>
    public class BubbleDataPoint : ScatterDataPoint
    {
        /// <summary>
        /// A change to the bubble value invalidates the whole chart area.
        /// </summary>
        internal static readonly int ValuePropertyKey = PropertyKeys.Register(typeof(BubbleDataPoint), 
            "Value", ChartAreaInvalidateFlags.All);

        /// <summary>
        /// Bound-value slot for the bubble value. It must match the slot the series uses for its
        /// value member.
        /// </summary>
        internal const int ValueIndex = 2;

        private double value;

        internal NumericalAxisPlotInfo plot;

        /// <summary>
        /// Initializes a new instance of the <see cref="BubbleDataPoint"/> class.
        /// </summary>
        public BubbleDataPoint()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BubbleDataPoint"/> class.
        /// </summary>
        /// <param name="x">The X value.</param>
        /// <param name="y">The Y value.</param>
        /// <param name="value">The data point value.</param>
        public BubbleDataPoint(double x, double y, double value)
            : base(x, y)
        {
            this.value = value;
        }

        /// <summary>
        /// Gets or sets the value of the data point.
        /// </summary>
        [TypeConverter(typeof(StringToDoubleConverter))]
        public double Value
        {
            get
            {
                // When bound, the data item is the only source; the local field is read only for
                // unbound points.
                if (this.DataItem != null)
                {
                    return this.GetBoundValue<double>(BubbleDataPoint.ValueIndex);
                }

                return this.value;
            }
            set
            {
                if (this.DataItem != null)
                {
                    // The bound item is written first. SetValue then raises the change that
                    // OnPropertyChanged copies into the field.
                    this.SetBoundValue(BubbleDataPoint.ValueIndex, value);
                }

                this.SetValue(BubbleDataPoint.ValuePropertyKey, value);
            }
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            // This copy is what makes an unbound point's getter return the new value.
            if (e.Key == BubbleDataPoint.ValuePropertyKey)
            {
                this.value = (double)e.NewValue;
            }
            base.OnPropertyChanged(e);
        }
    }
}
