namespace Telerik.Charting
{
    using System;
    using System.ComponentModel;
    using Telerik.Windows.Controls.Converters;

    /// <summary>
    /// Represents a data point that uses natural units on one axis and category on the other used with <see cref="OhlcSeriesModel"/>.
    /// </summary>
    public class OhlcDataPoint : HlcDataPoint
    {
        internal static readonly int OpenPropertyKey = PropertyKeys.Register(typeof(OhlcDataPoint), 
            "Open", ChartAreaInvalidateFlags.All);

        /// <summary>
        /// Follows CloseIndex 4 in the bound-value slots.
        /// </summary>
        internal const int OpenIndex = 5;

        internal NumericalAxisOhlcPlotInfo numericalPlot;

        private double open;

        /// <summary>
        /// Initializes a new instance of the <see cref="OhlcDataPoint"/> class.
        /// </summary>
        public OhlcDataPoint()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OhlcDataPoint"/> class.
        /// </summary>
        /// <param name="open">The Open component.</param>
        /// <param name="high">The High component.</param>
        /// <param name="low">The Low component.</param>
        /// <param name="close">The Close component.</param>
        /// <param name="category">The category the data point belongs to.</param>
        public OhlcDataPoint(double open, double high, double low, double close, object category)
            : base(high, low, close, category)
        {
            // The base constructor has already assigned High, Low, Close and Category, so Open is
            // set last.
            this.Open = open;
        }

        /// <summary>
        /// Gets a value indicating whether the current point is rising, that is Open &lt; Close.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsRising
        {
            // Both IsRising and IsFalling are false when Open equals Close, and also when either
            // value is NaN.
            get
            {
                return this.Open < this.Close;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current point is falling, that is Open &gt; Close.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsFalling
        {
            get
            {
                return this.Open > this.Close;
            }
        }

        /// <summary>
        /// Gets or sets the open component of the Open-High-Low-Close data point.
        /// </summary>
        [TypeConverter(typeof(StringToDoubleConverter))]
        public double Open
        {
            get
            {
                if (this.DataItem != null && this.ContainsBoundValue(OhlcDataPoint.OpenIndex))
                {
                    return this.GetBoundValue<double>(OhlcDataPoint.OpenIndex);
                }

                return this.open;
            }
            set
            {
                // The binding is written only when Open is actually bound, matching the High, Low
                // and Close setters.
                if (this.DataItem != null && this.ContainsBoundValue(OhlcDataPoint.OpenIndex))
                {
                    this.SetBoundValue(OhlcDataPoint.OpenIndex, value);
                }

                this.SetValue(OhlcDataPoint.OpenPropertyKey, value);
            }
        }

        /// <summary>
        /// This reads the numericalPlot field declared in this class, which SetValueFromAxis below
        /// fills.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal NumericalAxisOhlcPlotInfo NumericalPlot
        {
            get
            {
                return this.numericalPlot;
            }
        }

        internal override bool CheckIsEmpty()
        {
            // Open is included here, so the base class's recheck after a High, Low or Close change
            // also considers Open.
            return (double.IsNaN(this.Open) ||
                double.IsNaN(this.High) ||
                double.IsNaN(this.Low) ||
                double.IsNaN(this.Close));
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == OhlcDataPoint.OpenPropertyKey)
            {
                this.open = (double)e.NewValue;
            }
            // The base call runs first, and emptiness is then recomputed for an Open change. The
            // base handles the recheck for the other three components.
            base.OnPropertyChanged(e);

            if (e.Key == OhlcDataPoint.OpenPropertyKey)
            {
                this.isEmpty = this.CheckIsEmpty();
            }
        }

        internal override object GetValueForAxis(AxisModel axis)
        {
            if (axis is NumericalAxisModel)
            {
                // The Ohlc constructor takes High, Low, Open, Close in that order, which differs
                // from the OHLC naming.
                return new Ohlc(this.High, this.Low, this.Open, this.Close);
            }

            return this.Category;
        }

        internal override object GetTooltipValue()
        {
            // For example, High 10, Low 8, Open 8.5, Close 9 and category "Mon" produce five
            // lines, with Open listed after Low.
            string template = "High: {0}" + Environment.NewLine +
                          "Low: {1}" + Environment.NewLine +
                          "Open: {2}" + Environment.NewLine +
                          "Close: {3}" + Environment.NewLine +
                          "Category: {4}";

            object category = this.GetDisplayCategoryForTooltip();

            return string.Format(template, this.High, this.Low, this.Open, this.Close, category);
        }

        internal override void SetValueFromAxis(AxisModel axis, object value)
        {
            // isPositive is always set to true. Any axis type not listed leaves the plot and range
            // flags unchanged.
            this.isPositive = true;
            if (axis is NumericalAxisModel)
            {
                this.numericalPlot = value as NumericalAxisOhlcPlotInfo;
                this.isInNumericalRange = true;
            }
            else if (axis is CategoricalAxisModel || axis is DateTimeContinuousAxisModel)
            {
                this.categoricalPlot = value as CategoricalAxisPlotInfo;
                this.isInCategoricalRange = true;
            }
        }

        internal override void SetNotInRange(AxisModel axis)
        {
            // Clearing the plot together with the flag keeps IsInPlotRange false until the axis
            // places the point again.
            if (axis is NumericalAxisModel)
            {
                this.isInNumericalRange = false;
                this.numericalPlot = null;
            }
            else if (axis is CategoricalAxisModel || axis is DateTimeContinuousAxisModel)
            {
                this.isInCategoricalRange = false;
                this.categoricalPlot = null;
            }
        }
    }
}
