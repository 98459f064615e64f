/*
 * Models a High-Low-Close chart point that is placed by a category on one axis and by three
 * numbers on the other. Each component comes from a bound data item when one exists and its slot
 * is bound, and otherwise from a backing field. Setters push the value to the binding first and
 * then call SetValue, and OnPropertyChanged copies the new value into the field and recomputes
 * isEmpty. During layout the axes pull values through GetValueForAxis and hand plot results back
 * through SetValueFromAxis or SetNotInRange, and IsInPlotRange combines the range flags those two
 * methods set.
 */
namespace Telerik.Charting
{
    using System;
    using System.ComponentModel;
    using Telerik.Windows.Controls.Converters;

    /// <summary>
    /// Represents a data point that uses natural units on one axis and category on the other used with <see cref="HilowSeriesModel"/>.
    /// </summary>
    public class HlcDataPoint : CategoricalDataPointBase
    {
        internal static readonly int HighPropertyKey = PropertyKeys.Register(typeof(OhlcDataPoint), 
            "High", ChartAreaInvalidateFlags.All);
        internal static readonly int LowPropertyKey = PropertyKeys.Register(typeof(OhlcDataPoint), 
            "Low", ChartAreaInvalidateFlags.All);
        internal static readonly int ClosePropertyKey = PropertyKeys.Register(typeof(OhlcDataPoint), 
            "Close", ChartAreaInvalidateFlags.All);

        /// <summary>
        /// Slots in the bound-value storage for the three components; OhlcDataPoint continues the
        /// sequence with Open at 5.
        /// </summary>
        internal const int HighIndex = 2;
        internal const int LowIndex = 3;
        internal const int CloseIndex = 4;

        /// <summary>
        /// Numerical-axis plot result, set by SetValueFromAxis and cleared to null by
        /// SetNotInRange.
        /// </summary>
        internal NumericalAxisHlcPlotInfo numericalPlot;

        /// <summary>
        /// Backing values used when no binding supplies the component; within this class they are
        /// assigned only in OnPropertyChanged.
        /// </summary>
        double high;
        double low;
        double close;

        /// <summary>
        /// Initializes a new instance of the <see cref="HlcDataPoint"/> class.
        /// </summary>
        public HlcDataPoint()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HlcDataPoint"/> class.
        /// </summary>
        /// <param name="high">The High component.</param>
        /// <param name="low">The Low component.</param>
        /// <param name="close">The Close component.</param>
        /// <param name="category">The category the data point belongs to.</param>
        public HlcDataPoint(double high, double low, double close, object category)
        {
            // Assigning through the properties rather than the fields routes each value through
            // SetValue.
            this.High = high;
            this.Low = low;
            this.Close = close;
            this.Category = category;
        }

        /// <summary>
        /// Gets or sets the high component of the High-Low-Close data point.
        /// </summary>
        [TypeConverter(typeof(StringToDoubleConverter))]
        public double High
        {
            get
            {
                // The getter reads the binding only when there is a data item and this slot
                // has a member bound.
                if (this.DataItem != null && this.ContainsBoundValue(HighIndex))
                {
                    return this.GetBoundValue<double>(HighIndex);
                }

                return this.high;
            }
            set
            {
                // Without a bound slot the value goes only to SetValue, so an unbound component
                // keeps using its backing field even when a data item is present.
                if (this.DataItem != null && this.ContainsBoundValue(HighIndex))
                {
                    this.SetBoundValue(HighIndex, value);
                }

                this.SetValue(HlcDataPoint.HighPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets or sets the low component of the High-Low-Close data point.
        /// </summary>
        [TypeConverter(typeof(StringToDoubleConverter))]
        public double Low
        {
            get
            {
                if (this.DataItem != null && this.ContainsBoundValue(LowIndex))
                {
                    return this.GetBoundValue<double>(LowIndex);
                }

                return this.low;
            }
            set
            {
                if (this.DataItem != null && this.ContainsBoundValue(LowIndex))
                {
                    this.SetBoundValue(LowIndex, value);
                }

                this.SetValue(HlcDataPoint.LowPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets or sets the close component of the High-Low-Close data point.
        /// </summary>
        [TypeConverter(typeof(StringToDoubleConverter))]
        public double Close
        {
            get
            {
                if (this.DataItem != null && this.ContainsBoundValue(CloseIndex))
                {
                    return this.GetBoundValue<double>(CloseIndex);
                }

                return this.close;
            }
            set
            {
                if (this.DataItem != null && this.ContainsBoundValue(CloseIndex))
                {
                    this.SetBoundValue(CloseIndex, value);
                }

                this.SetValue(HlcDataPoint.ClosePropertyKey, value);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal NumericalAxisHlcPlotInfo NumericalHlcPlot
        {
            get
            {
                return this.numericalPlot;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool IsInPlotRange
        {
            get
            {
                // A point counts as plotted only when both axes accepted it; after
                // SetValueFromAxis on the numerical axis but SetNotInRange on the categorical one,
                // this returns false.
                return this.isInNumericalRange && this.isInCategoricalRange;
            }
        }

        internal override bool CheckIsEmpty()
        {
            // A point is empty when any component is NaN; High 10, Low NaN and Close 8 give true.
            return (double.IsNaN(this.High) ||
                double.IsNaN(this.Low) ||
                double.IsNaN(this.Close));
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == HlcDataPoint.HighPropertyKey)
            {
                this.high = (double)e.NewValue;
            }
            else if (e.Key == HlcDataPoint.LowPropertyKey)
            {
                this.low = (double)e.NewValue;
            }
            else if (e.Key == HlcDataPoint.ClosePropertyKey)
            {
                this.close = (double)e.NewValue;
            }

            // isEmpty is recomputed after the field update because CheckIsEmpty reads the
            // properties, which fall back to those fields when unbound; the reverse order would
            // test the old value.
            if (e.Key == HlcDataPoint.HighPropertyKey || e.Key == HlcDataPoint.LowPropertyKey || e.Key == HlcDataPoint.ClosePropertyKey)
            {
                this.isEmpty = this.CheckIsEmpty();
            }

            base.OnPropertyChanged(e);
        }

        internal override object GetValueForAxis(AxisModel axis)
        {
            // Numerical axes receive all three components packed into one Hlc value, and every
            // other axis type, date-time ones included, receives the Category.
            if (axis is NumericalAxisModel)
            {
                return new Hlc(this.High, this.Low, this.Close);
            }

            return this.Category;
        }

        internal override object GetDefaultLabel()
        {
            return this.Close;
        }

        internal override object GetTooltipValue()
        {
            string template = "High: {0}" + Environment.NewLine +
                          "Low: {1}" + Environment.NewLine +
                          "Close: {2}" + Environment.NewLine +
                          "Category: {3}";

            object category = this.GetDisplayCategoryForTooltip();

            // High 10, Low 5, Close 8 and category Q1 give four lines reading High: 10, Low: 5,
            // Close: 8 and Category: Q1, with the numbers formatted by the current culture.
            return string.Format(template, this.High, this.Low, this.Close, category);
        }

        internal override void SetValueFromAxis(AxisModel axis, object value)
        {
            // isPositive is set for every axis passed in, before the axis type is checked.
            this.isPositive = true;
            if (axis is NumericalAxisModel)
            {
                // The value is converted with the as operator, so an object of another type stores
                // null.
                this.numericalPlot = value as NumericalAxisHlcPlotInfo;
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
            // Clears the range flag and drops the plot for the matching axis; axis types not
            // matched here leave the point unchanged.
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
