using System;
using System.ComponentModel;
using Telerik.WinControls.UI;

namespace Telerik.Charting
{
    /// <summary>
    /// The base of the points of every series: selection, visibility, emptiness, the label and
    /// the values read from a bound data item.
    /// </summary>
    public abstract class DataPoint : ChartNode
    {
        public static readonly int IsSelectedPropertyKey = PropertyKeys.Register(typeof(DataPoint), "IsSelected", ChartAreaInvalidateFlags.None);
        public static readonly int LabelPropertyKey = PropertyKeys.Register(typeof(DataPoint), "Label", ChartAreaInvalidateFlags.None);

        internal bool isVisible = true;
        internal bool isEmpty;
        internal bool isSelected;
        internal object dataItem;
        internal ChartDataPointBindingSource bindingSource;
        private DataPointElement element;

        /// <summary>
        /// The visual element that draws the point.
        /// </summary>
        [Browsable(false)]
        public DataPointElement Element
        {
            get
            {
                return this.element;
            }
            set
            {
                this.element = value;
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.SetValue(DataPoint.IsSelectedPropertyKey, value);
            }
        }

        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return this.isEmpty;
            }
        }

        /// <summary>
        /// The item of the data source the point was made from.
        /// </summary>
        [Browsable(false)]
        public object DataItem
        {
            get
            {
                return this.dataItem;
            }
        }

        /// <summary>
        /// The label set on the point, else the bound display member, else the default label.
        /// </summary>
        public object Label
        {
            get
            {
                object label = this.GetValue(DataPoint.LabelPropertyKey);
                if (label != null)
                {
                    return label;
                }

                if (this.dataItem != null && this.ContainsBoundValue(ChartDataPointBindingSource.DisplayIndex))
                {
                    return this.GetBoundValue<object>(ChartDataPointBindingSource.DisplayIndex);
                }

                return this.GetDefaultLabel();
            }
            set
            {
                this.SetValue(DataPoint.LabelPropertyKey, value);
            }
        }

        [Browsable(false)]
        public virtual bool IsInPlotRange
        {
            get
            {
                return true;
            }
        }

        internal virtual object GetDefaultLabel()
        {
            return null;
        }

        internal virtual object GetTooltipValue()
        {
            return this.Label;
        }

        /// <summary>
        /// The value a series passes to the given axis for this point.
        /// </summary>
        internal virtual object GetValueForAxis(AxisModel axis)
        {
            return null;
        }

        /// <summary>
        /// Takes the plot information that the axis made of the point's value.
        /// </summary>
        internal virtual void SetValueFromAxis(AxisModel axis, object value)
        {
        }

        internal virtual void SetNotInRange(AxisModel axis)
        {
        }

        internal virtual bool CheckIsEmpty()
        {
            return false;
        }

        #region Bound values

        public bool ContainsBoundValue(int index)
        {
            return this.bindingSource != null && this.bindingSource.IsBound(index);
        }

        /// <summary>
        /// The value of the member bound at the index, converted to T; default(T) when nothing is
        /// bound there or the item has no value.
        /// </summary>
        public T GetBoundValue<T>(int index)
        {
            object value = this.bindingSource != null ? this.bindingSource.GetValue(this.dataItem, index) : null;
            if (value == null || value is DBNull)
            {
                return default(T);
            }

            if (value is T)
            {
                return (T)value;
            }

            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type == typeof(object) || !(value is IConvertible))
            {
                return (T)value;
            }

            return (T)Convert.ChangeType(value, type, System.Globalization.CultureInfo.CurrentCulture);
        }

        public void SetBoundValue(int index, object value)
        {
            if (this.bindingSource != null)
            {
                this.bindingSource.SetValue(this.dataItem, index, value);
            }
        }

        #endregion

        /// <summary>
        /// Keeps the selection flag, and the element bound to the key, in step with the value.
        /// </summary>
        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == DataPoint.IsSelectedPropertyKey)
            {
                this.isSelected = (bool)e.NewValue;
                ChartSeries series = this.Presenter as ChartSeries;
                if (series != null)
                {
                    series.OnDataPointIsSelectedChanged(this);
                }
            }

            if (this.element != null)
            {
                this.element.SetRadValue(e.Key, e.NewValue);
            }

            base.OnPropertyChanged(e);
        }
    }

    /// <summary>
    /// A point with a category and values on one numerical axis.
    /// </summary>
    public abstract class CategoricalDataPointBase : DataPoint
    {
        public static readonly int CategoryPropertyKey = PropertyKeys.Register(typeof(CategoricalDataPointBase), "Category", ChartAreaInvalidateFlags.All);
        internal const int CategoryIndex = 1;

        internal CategoricalAxisPlotInfo categoricalPlot;
        internal bool isInNumericalRange;
        internal bool isInCategoricalRange;
        internal bool isPositive = true;
        private object category;

        [TypeConverter(typeof(StringConverter))]
        public object Category
        {
            get
            {
                if (this.dataItem != null && this.ContainsBoundValue(CategoricalDataPointBase.CategoryIndex))
                {
                    return this.GetBoundValue<object>(CategoricalDataPointBase.CategoryIndex);
                }

                return this.category;
            }
            set
            {
                if (this.dataItem != null && this.ContainsBoundValue(CategoricalDataPointBase.CategoryIndex))
                {
                    this.SetBoundValue(CategoricalDataPointBase.CategoryIndex, value);
                }

                this.SetValue(CategoricalDataPointBase.CategoryPropertyKey, value);
            }
        }

        internal CategoricalAxisPlotInfo CategoricalPlot
        {
            get
            {
                return this.categoricalPlot;
            }
        }

        public override bool IsInPlotRange
        {
            get
            {
                return this.isInNumericalRange && this.isInCategoricalRange;
            }
        }

        /// <summary>
        /// The category as the axis shows it: a point without a category is numbered by its
        /// place in the series, starting at 1.
        /// </summary>
        internal object GetDisplayCategoryForTooltip()
        {
            object displayCategory = this.Category;
            if (displayCategory == null && this.parent is ChartSeriesModel)
            {
                displayCategory = ((ChartSeriesModel)this.parent).DataPointsInternal.IndexOf(this) + 1;
            }

            return displayCategory;
        }

        /// <summary>
        /// A numerical axis gives the point its value's plot, any other axis its category's.
        /// </summary>
        internal override void SetValueFromAxis(AxisModel axis, object value)
        {
            if (axis is NumericalAxisModel)
            {
                this.SetNumericalPlot(value);
                this.isInNumericalRange = true;
            }
            else
            {
                this.categoricalPlot = value as CategoricalAxisPlotInfo;
                this.isInCategoricalRange = true;
            }
        }

        internal override void SetNotInRange(AxisModel axis)
        {
            if (axis is NumericalAxisModel)
            {
                this.isInNumericalRange = false;
                this.SetNumericalPlot(null);
            }
            else
            {
                this.isInCategoricalRange = false;
                this.categoricalPlot = null;
            }
        }

        internal virtual void SetNumericalPlot(object plot)
        {
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == CategoricalDataPointBase.CategoryPropertyKey)
            {
                this.category = e.NewValue;
            }

            base.OnPropertyChanged(e);
        }
    }

    /// <summary>
    /// A point with a single value and a category.
    /// </summary>
    public class CategoricalDataPoint : CategoricalDataPointBase
    {
        public static readonly int ValuePropertyKey = PropertyKeys.Register(typeof(CategoricalDataPoint), "Value", ChartAreaInvalidateFlags.All);
        internal const int ValueIndex = 0;

        internal NumericalAxisPlotInfo numericalPlot;
        private double? value;

        public CategoricalDataPoint()
        {
            this.isEmpty = true;
        }

        public CategoricalDataPoint(double value)
        {
            this.Value = value;
        }

        public CategoricalDataPoint(double? value, object category)
        {
            this.Value = value;
            this.Category = category;
        }

        [TypeConverter(typeof(NullableConverter))]
        public double? Value
        {
            get
            {
                if (this.dataItem != null && this.ContainsBoundValue(CategoricalDataPoint.ValueIndex))
                {
                    return this.GetBoundValue<double?>(CategoricalDataPoint.ValueIndex);
                }

                return this.value;
            }
            set
            {
                if (this.dataItem != null && this.ContainsBoundValue(CategoricalDataPoint.ValueIndex))
                {
                    this.SetBoundValue(CategoricalDataPoint.ValueIndex, value);
                }

                this.SetValue(CategoricalDataPoint.ValuePropertyKey, value);
            }
        }

        internal NumericalAxisPlotInfo NumericalPlot
        {
            get
            {
                return this.numericalPlot;
            }
        }

        internal override object GetDefaultLabel()
        {
            return this.Value;
        }

        internal override object GetTooltipValue()
        {
            return string.Format("Value: {0}{2}Category: {1}", this.Value, this.GetDisplayCategoryForTooltip(), Environment.NewLine);
        }

        internal override object GetValueForAxis(AxisModel axis)
        {
            if (axis is NumericalAxisModel)
            {
                return this.Value;
            }

            return this.Category;
        }

        internal override void SetNumericalPlot(object plot)
        {
            this.numericalPlot = plot as NumericalAxisPlotInfo;
            this.isPositive = this.numericalPlot == null || this.numericalPlot.NormalizedValue >= this.numericalPlot.NormalizedOrigin;
        }

        internal override bool CheckIsEmpty()
        {
            double? current = this.Value;
            return current == null || double.IsNaN(current.Value);
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == CategoricalDataPoint.ValuePropertyKey)
            {
                this.value = (double?)e.NewValue;
                this.isEmpty = this.CheckIsEmpty();
            }

            base.OnPropertyChanged(e);
        }
    }

    /// <summary>
    /// A point with a low and a high value and a category, used by range series.
    /// </summary>
    public class RangeDataPoint : CategoricalDataPointBase
    {
        public static readonly int HighPropertyKey = PropertyKeys.Register(typeof(RangeDataPoint), "High", ChartAreaInvalidateFlags.All);
        public static readonly int LowPropertyKey = PropertyKeys.Register(typeof(RangeDataPoint), "Low", ChartAreaInvalidateFlags.All);

        internal NumericalAxisRangePlotInfo numericalPlot;
        private double high;
        private double low;

        public RangeDataPoint()
        {
        }

        public RangeDataPoint(double high, double low, object category)
        {
            this.High = high;
            this.Low = low;
            this.Category = category;
        }

        public double High
        {
            get
            {
                return this.dataItem != null && this.ContainsBoundValue((int)RangeAxisProperty.High) ? this.GetBoundValue<double>((int)RangeAxisProperty.High) : this.high;
            }
            set
            {
                if (this.dataItem != null && this.ContainsBoundValue((int)RangeAxisProperty.High))
                {
                    this.SetBoundValue((int)RangeAxisProperty.High, value);
                }

                this.SetValue(RangeDataPoint.HighPropertyKey, value);
            }
        }

        public double Low
        {
            get
            {
                return this.dataItem != null && this.ContainsBoundValue((int)RangeAxisProperty.Low) ? this.GetBoundValue<double>((int)RangeAxisProperty.Low) : this.low;
            }
            set
            {
                if (this.dataItem != null && this.ContainsBoundValue((int)RangeAxisProperty.Low))
                {
                    this.SetBoundValue((int)RangeAxisProperty.Low, value);
                }

                this.SetValue(RangeDataPoint.LowPropertyKey, value);
            }
        }

        internal override object GetValueForAxis(AxisModel axis)
        {
            if (axis is NumericalAxisModel)
            {
                return new ValueRange<double>(Math.Min(this.Low, this.High), Math.Max(this.Low, this.High));
            }

            return this.Category;
        }

        internal override object GetTooltipValue()
        {
            return string.Format("High: {0}{3}Low: {1}{3}Category: {2}", this.High, this.Low, this.GetDisplayCategoryForTooltip(), Environment.NewLine);
        }

        internal override void SetNumericalPlot(object plot)
        {
            this.numericalPlot = plot as NumericalAxisRangePlotInfo;
        }

        internal override bool CheckIsEmpty()
        {
            return double.IsNaN(this.High) || double.IsNaN(this.Low);
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == RangeDataPoint.HighPropertyKey)
            {
                this.high = (double)e.NewValue;
            }
            else if (e.Key == RangeDataPoint.LowPropertyKey)
            {
                this.low = (double)e.NewValue;
            }

            if (e.Key == RangeDataPoint.HighPropertyKey || e.Key == RangeDataPoint.LowPropertyKey)
            {
                this.isEmpty = this.CheckIsEmpty();
            }

            base.OnPropertyChanged(e);
        }
    }

    /// <summary>
    /// Which member of a range point a data source member is bound to; the values are the
    /// bound-value slots, after the value (0) and the category (1).
    /// </summary>
    public enum RangeAxisProperty
    {
        High = 2,
        Low = 3
    }

    /// <summary>
    /// A point placed by two numerical values, X on the first axis and Y on the second.
    /// </summary>
    public class ScatterDataPoint : DataPoint
    {
        public static readonly int XValuePropertyKey = PropertyKeys.Register(typeof(ScatterDataPoint), "XValue", ChartAreaInvalidateFlags.All);
        public static readonly int YValuePropertyKey = PropertyKeys.Register(typeof(ScatterDataPoint), "YValue", ChartAreaInvalidateFlags.All);
        internal const int XValueIndex = 0;
        internal const int YValueIndex = 1;

        internal NumericalAxisPlotInfo xPlot;
        internal NumericalAxisPlotInfo yPlot;
        private double xValue;
        private double? yValue;

        public ScatterDataPoint()
        {
            this.isEmpty = true;
        }

        public ScatterDataPoint(double xValue, double yValue)
        {
            this.XValue = xValue;
            this.YValue = yValue;
        }

        public double XValue
        {
            get
            {
                return this.dataItem != null && this.ContainsBoundValue(ScatterDataPoint.XValueIndex) ? this.GetBoundValue<double>(ScatterDataPoint.XValueIndex) : this.xValue;
            }
            set
            {
                if (this.dataItem != null && this.ContainsBoundValue(ScatterDataPoint.XValueIndex))
                {
                    this.SetBoundValue(ScatterDataPoint.XValueIndex, value);
                }

                this.SetValue(ScatterDataPoint.XValuePropertyKey, value);
            }
        }

        public double? YValue
        {
            get
            {
                return this.dataItem != null && this.ContainsBoundValue(ScatterDataPoint.YValueIndex) ? this.GetBoundValue<double?>(ScatterDataPoint.YValueIndex) : this.yValue;
            }
            set
            {
                if (this.dataItem != null && this.ContainsBoundValue(ScatterDataPoint.YValueIndex))
                {
                    this.SetBoundValue(ScatterDataPoint.YValueIndex, value);
                }

                this.SetValue(ScatterDataPoint.YValuePropertyKey, value);
            }
        }

        public override bool IsInPlotRange
        {
            get
            {
                return this.xPlot != null && this.yPlot != null;
            }
        }

        /// <summary>
        /// The size of the point's marker, from its element; a bare point has no size.
        /// </summary>
        public RadSize Measure()
        {
            if (this.Element != null)
            {
                System.Drawing.SizeF size = this.Element.PointSize;
                return new RadSize(size.Width, size.Height);
            }

            return RadSize.Empty;
        }

        internal override object GetDefaultLabel()
        {
            return this.YValue;
        }

        internal override object GetTooltipValue()
        {
            return string.Format("X: {0}{2}Y: {1}", this.XValue, this.YValue, Environment.NewLine);
        }

        internal override object GetValueForAxis(AxisModel axis)
        {
            if (axis.type == AxisType.First)
            {
                return this.XValue;
            }

            return this.YValue;
        }

        internal override void SetValueFromAxis(AxisModel axis, object value)
        {
            if (axis.type == AxisType.First)
            {
                this.xPlot = value as NumericalAxisPlotInfo;
            }
            else
            {
                this.yPlot = value as NumericalAxisPlotInfo;
            }
        }

        internal override void SetNotInRange(AxisModel axis)
        {
            if (axis.type == AxisType.First)
            {
                this.xPlot = null;
            }
            else
            {
                this.yPlot = null;
            }
        }

        internal override bool CheckIsEmpty()
        {
            return this.YValue == null || double.IsNaN(this.XValue) || double.IsNaN(this.YValue.Value);
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == ScatterDataPoint.XValuePropertyKey)
            {
                this.xValue = (double)e.NewValue;
            }
            else if (e.Key == ScatterDataPoint.YValuePropertyKey)
            {
                this.yValue = (double?)e.NewValue;
            }

            if (e.Key == ScatterDataPoint.XValuePropertyKey || e.Key == ScatterDataPoint.YValuePropertyKey)
            {
                this.isEmpty = this.CheckIsEmpty();
            }

            base.OnPropertyChanged(e);
        }
    }

    /// <summary>
    /// A point with one value and no axis, such as a pie slice or a funnel segment.
    /// </summary>
    public class SingleValueDataPoint : DataPoint
    {
        public static readonly int ValuePropertyKey = PropertyKeys.Register(typeof(SingleValueDataPoint), "Value", ChartAreaInvalidateFlags.All);
        internal const int ValueIndex = 0;

        private double value;

        public SingleValueDataPoint()
        {
        }

        public SingleValueDataPoint(double value)
        {
            this.Value = value;
        }

        public double Value
        {
            get
            {
                return this.dataItem != null && this.ContainsBoundValue(SingleValueDataPoint.ValueIndex) ? this.GetBoundValue<double>(SingleValueDataPoint.ValueIndex) : this.value;
            }
            set
            {
                if (this.dataItem != null && this.ContainsBoundValue(SingleValueDataPoint.ValueIndex))
                {
                    this.SetBoundValue(SingleValueDataPoint.ValueIndex, value);
                }

                this.SetValue(SingleValueDataPoint.ValuePropertyKey, value);
            }
        }

        internal override object GetDefaultLabel()
        {
            return this.Value;
        }

        internal override bool CheckIsEmpty()
        {
            return double.IsNaN(this.Value);
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == SingleValueDataPoint.ValuePropertyKey)
            {
                this.value = (double)e.NewValue;
                this.isEmpty = this.CheckIsEmpty();
            }

            base.OnPropertyChanged(e);
        }
    }

    /// <summary>
    /// A slice of a pie: the series sets its start and sweep angles from its share of the total.
    /// </summary>
    public class PieDataPoint : SingleValueDataPoint
    {
        public static readonly int OffsetFromCenterPropertyKey = PropertyKeys.Register(typeof(PieDataPoint), "OffsetFromCenter", ChartAreaInvalidateFlags.All);
        internal const int LegendTitleIndex = 1;

        internal double startAngle;
        internal double sweepAngle;
        internal double percent;
        private string legendTitle;

        public PieDataPoint()
        {
        }

        public PieDataPoint(double value)
            : base(value)
        {
        }

        public PieDataPoint(double value, string legendTitle)
            : base(value)
        {
            this.legendTitle = legendTitle;
        }

        /// <summary>
        /// How far the slice is pulled out of the pie, as a share of the radius.
        /// </summary>
        public double OffsetFromCenter
        {
            get
            {
                return this.GetTypedValue<double>(PieDataPoint.OffsetFromCenterPropertyKey, 0d);
            }
            set
            {
                this.SetValue(PieDataPoint.OffsetFromCenterPropertyKey, value);
            }
        }

        public double StartAngle
        {
            get
            {
                return this.startAngle;
            }
        }

        public double SweepAngle
        {
            get
            {
                return this.sweepAngle;
            }
        }

        /// <summary>
        /// The slice's share of the series total, from 0 to 100.
        /// </summary>
        public double Percent
        {
            get
            {
                return this.percent;
            }
        }

        public string LegendTitle
        {
            get
            {
                if (this.dataItem != null && this.ContainsBoundValue(PieDataPoint.LegendTitleIndex))
                {
                    return this.GetBoundValue<string>(PieDataPoint.LegendTitleIndex);
                }

                return string.IsNullOrEmpty(this.legendTitle) ? Convert.ToString(this.Label) : this.legendTitle;
            }
            set
            {
                if (this.dataItem != null && this.ContainsBoundValue(PieDataPoint.LegendTitleIndex))
                {
                    this.SetBoundValue(PieDataPoint.LegendTitleIndex, value);
                }

                this.legendTitle = value;
            }
        }
    }

    /// <summary>
    /// A point of a polar series: a value on the polar (radius) axis and an angle on the radial
    /// axis.
    /// </summary>
    public class PolarDataPoint : DataPoint
    {
        public static readonly int ValuePropertyKey = PropertyKeys.Register(typeof(PolarDataPoint), "Value", ChartAreaInvalidateFlags.All);
        public static readonly int AnglePropertyKey = PropertyKeys.Register(typeof(PolarDataPoint), "Angle", ChartAreaInvalidateFlags.All);
        internal const int ValueIndex = 0;
        internal const int AngleIndex = 1;

        internal NumericalAxisPlotInfo valuePlot;
        internal NumericalAxisPlotInfo anglePlot;
        private double value;
        private double angle;

        public PolarDataPoint()
        {
        }

        public PolarDataPoint(double value, double angle)
        {
            this.Value = value;
            this.Angle = angle;
        }

        public double Value
        {
            get
            {
                return this.dataItem != null && this.ContainsBoundValue(PolarDataPoint.ValueIndex) ? this.GetBoundValue<double>(PolarDataPoint.ValueIndex) : this.value;
            }
            set
            {
                if (this.dataItem != null && this.ContainsBoundValue(PolarDataPoint.ValueIndex))
                {
                    this.SetBoundValue(PolarDataPoint.ValueIndex, value);
                }

                this.SetValue(PolarDataPoint.ValuePropertyKey, value);
            }
        }

        public double Angle
        {
            get
            {
                return this.dataItem != null && this.ContainsBoundValue(PolarDataPoint.AngleIndex) ? this.GetBoundValue<double>(PolarDataPoint.AngleIndex) : this.angle;
            }
            set
            {
                if (this.dataItem != null && this.ContainsBoundValue(PolarDataPoint.AngleIndex))
                {
                    this.SetBoundValue(PolarDataPoint.AngleIndex, value);
                }

                this.SetValue(PolarDataPoint.AnglePropertyKey, value);
            }
        }

        public override bool IsInPlotRange
        {
            get
            {
                return this.valuePlot != null && this.anglePlot != null;
            }
        }

        internal override object GetDefaultLabel()
        {
            return this.Value;
        }

        internal override object GetValueForAxis(AxisModel axis)
        {
            return axis is PolarAxisModel ? this.Value : this.Angle;
        }

        internal override void SetValueFromAxis(AxisModel axis, object value)
        {
            if (axis is PolarAxisModel)
            {
                this.valuePlot = value as NumericalAxisPlotInfo;
            }
            else
            {
                this.anglePlot = value as NumericalAxisPlotInfo;
            }
        }

        internal override void SetNotInRange(AxisModel axis)
        {
            this.SetValueFromAxis(axis, null);
        }

        internal override bool CheckIsEmpty()
        {
            return double.IsNaN(this.Value) || double.IsNaN(this.Angle);
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == PolarDataPoint.ValuePropertyKey)
            {
                this.value = (double)e.NewValue;
            }
            else if (e.Key == PolarDataPoint.AnglePropertyKey)
            {
                this.angle = (double)e.NewValue;
            }

            this.isEmpty = this.CheckIsEmpty();
            base.OnPropertyChanged(e);
        }
    }

    /// <summary>
    /// The open, high, low and close values of a financial point.
    /// </summary>
    public class Ohlc
    {
        public Ohlc()
        {
        }

        public Ohlc(double high, double low, double open, double close)
        {
            this.High = high;
            this.Low = low;
            this.Open = open;
            this.Close = close;
        }

        public double High { get; set; }

        public double Low { get; set; }

        public double Open { get; set; }

        public double Close { get; set; }
    }
}
