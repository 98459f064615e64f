using System;
using System.ComponentModel;
using System.Linq;

namespace Telerik.Charting
{
    /// <summary>
    /// Represents a data point, used in waterfall series.
    /// </summary>
    public class WaterfallDataPoint : CategoricalDataPoint
    {
        /// <summary>
        /// Slots in the data-bound value list read and written through GetBoundValue/SetBoundValue
        /// when a DataItem is present.
        /// </summary>
        internal const int IsSummaryIndex = 2;
        internal const int IsTotalIndex = 3;

        /// <summary>
        /// Changing either flag invalidates the whole chart area, since it alters how the waterfall
        /// is laid out.
        /// </summary>
        internal static readonly int IsSummaryPropertyKey = PropertyKeys.Register(typeof(WaterfallDataPoint), "IsSummary", ChartAreaInvalidateFlags.All);
        internal static readonly int IsTotalPropertyKey = PropertyKeys.Register(typeof(WaterfallDataPoint), "IsTotal", ChartAreaInvalidateFlags.All);

        internal NumericalAxisWaterfallPlotInfo numericalPlot;

        bool isSummary;
        bool isTotal;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:WaterfallDataPoint"/> class.
        /// </summary>
        public WaterfallDataPoint()
        {
            // The empty flag is recomputed from Value only when Value or Category changes, in
            // OnPropertyChanged.
            isEmpty = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:WaterfallDataPoint"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isSummary">The is summary.</param>
        /// <param name="isTotal">The is total.</param>
        public WaterfallDataPoint(double value, bool isSummary, bool isTotal)
            : base(value)
        {
            // Fields are set directly, so no property change is raised and nothing is written to a
            // bound item.
            this.isSummary = isSummary;
            this.isTotal = isTotal;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:WaterfallDataPoint"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isSummary">if set to <c>true</c> [is summary].</param>
        /// <param name="isTotal">if set to <c>true</c> [is total].</param>
        /// <param name="category">The category.</param>
        public WaterfallDataPoint(double value, bool isSummary, bool isTotal, object category)
            : this(value, isSummary, isTotal)
        {
            this.Category = category;
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is the last bar, usually 
        /// representing the total values for all categories.
        /// </summary>
        public bool IsSummary
        {
            // When bound, the DataItem is the source of truth; the backing field serves only
            // unbound points.
            get
            {
                if (this.DataItem != null)
                {
                    return this.GetBoundValue<bool>(IsSummaryIndex);
                }
                return this.isSummary;
            }
            set
            {
                if (this.DataItem != null)
                {
                    this.SetBoundValue(IsSummaryIndex, value);
                }
                // SetValue raises the change that OnPropertyChanged copies into the field, so the
                // field stays in sync even when the point is bound.
                this.SetValue(IsSummaryPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance represents a total value between two bars rendered as a rectangle.
        /// </summary>
        public bool IsTotal
        {
            get
            {
                if (this.DataItem != null)
                {
                    return this.GetBoundValue<bool>(IsTotalIndex);
                }
                return this.isTotal;
            }
            set
            {
                if (this.DataItem != null)
                {
                    this.SetBoundValue(IsTotalIndex, value);
                }
                this.SetValue(IsTotalPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the point is in its plot range.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsInPlotRange
        {
            get
            {
                // The point counts as plotted only after both the numerical and the categorical
                // axis have placed it.
                return this.isInNumericalRange && this.isInCategoricalRange;
            }
        }

        internal NumericalAxisWaterfallPlotInfo NumericalPlot
        {
            get
            {
                return this.numericalPlot;
            }
        }

        /// <summary>
        /// A numerical axis receives Value; every other axis receives Category.
        /// </summary>
        internal override object GetValueForAxis(AxisModel axis)
        {
            if (axis is NumericalAxisModel)
            {
                return this.Value;
            }
            return this.Category;
        }

        internal override object GetTooltipValue()
        {
            // {2} is the line break, e.g. "Value: 5", a new line, then "Category: Q1".
            string format = "Value: {0}{2}Category: {1}";
            object category = this.GetDisplayCategoryForTooltip();
            return string.Format(format, this.Value, category, System.Environment.NewLine);
        }

        internal override void SetValueFromAxis(AxisModel axis, object value)
        {
            // Waterfall points are always marked positive, whatever the sign of Value.
            this.isPositive = true;
            if (axis is NumericalAxisModel)
            {
                // If value is not a waterfall plot info, the plot becomes null while the range
                // flag is still set.
                this.numericalPlot = value as NumericalAxisWaterfallPlotInfo;
                this.isInNumericalRange = true;
            }
            else if (axis is CategoricalAxisModel || axis is DateTimeContinuousAxisModel)
            {
                this.categoricalPlot = value as CategoricalAxisPlotInfo;
                this.isInCategoricalRange = true;
            }
        }

        /// <summary>
        /// Clearing the plot keeps a point that left the axis range from being arranged with a
        /// stale position.
        /// </summary>
        internal override void SetNotInRange(AxisModel axis)
        {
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

        /// <summary>
        /// Fields are synced before base handling, so anything reacting to the change reads the new
        /// flags.
        /// </summary>
        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == IsSummaryPropertyKey)
            {
                this.isSummary = (bool)e.NewValue;
            }
            else if (e.Key == IsTotalPropertyKey)
            {
                this.isTotal = (bool)e.NewValue;
            }

            if (e.Key == ValuePropertyKey || e.Key == CategoryPropertyKey)
            {
                this.isEmpty = this.CheckIsEmpty();
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// A missing or NaN Value makes the point empty.
        /// </summary>
        internal override bool CheckIsEmpty()
        {
            if (this.Value != null)
            {
                return double.IsNaN(this.Value.Value);
            }
            return true;
        }
    }
}
