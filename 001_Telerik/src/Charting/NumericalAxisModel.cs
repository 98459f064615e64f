using System;
using System.Collections.Generic;
using Telerik.Charting.Primitives.Axes;

namespace Telerik.Charting
{
    /// <summary>
    /// The sides a numerical axis may grow by a step when the data reaches its end.
    /// </summary>
    [Flags]
    public enum NumericalAxisRangeExtendDirection
    {
        None = 0,
        Positive = 1,
        Negative = 2,
        Both = Positive | Negative
    }

    /// <summary>
    /// A run of a numerical axis between two scale breaks, and its share of the axis length.
    /// </summary>
    public class NumericalAxisSegment
    {
        public ValueRange<double> ValueRange;
        public double Step;
        public double FractionFromAxis;
        public double NormalizedStart;
    }

    /// <summary>
    /// The model of an axis of numbers: the range comes from the data, rounded out to a nice
    /// step, unless a minimum, maximum or step is set.
    /// </summary>
    public abstract class NumericalAxisModel : AxisModel
    {
        internal static readonly int MinimumPropertyKey = PropertyKeys.Register(typeof(NumericalAxisModel), "Minimum", ChartAreaInvalidateFlags.All);
        internal static readonly int MaximumPropertyKey = PropertyKeys.Register(typeof(NumericalAxisModel), "Maximum", ChartAreaInvalidateFlags.All);
        internal static readonly int MajorStepPropertyKey = PropertyKeys.Register(typeof(NumericalAxisModel), "MajorStep", ChartAreaInvalidateFlags.All);
        internal static readonly int DesiredTickCountPropertyKey = PropertyKeys.Register(typeof(NumericalAxisModel), "DesiredTickCount", ChartAreaInvalidateFlags.All);
        internal static readonly int RangeExtendDirectionPropertyKey = PropertyKeys.Register(typeof(NumericalAxisModel), "RangeExtendDirection", ChartAreaInvalidateFlags.All);

        internal ValueRange<double> actualRange = new ValueRange<double>(0, 1);
        internal ValueRange<double> dataRange;
        internal double majorStep = 1;
        internal List<NumericalAxisSegment> segments;
        internal bool isStack100;
        private bool hasData;

        /// <summary>
        /// The lower end set by the user; negative infinity when the data decide it.
        /// </summary>
        public double Minimum
        {
            get
            {
                return this.GetTypedValue<double>(NumericalAxisModel.MinimumPropertyKey, double.NegativeInfinity);
            }
            set
            {
                this.SetOrClear(NumericalAxisModel.MinimumPropertyKey, value, !double.IsInfinity(value) && !double.IsNaN(value));
            }
        }

        /// <summary>
        /// The upper end set by the user; positive infinity when the data decide it.
        /// </summary>
        public double Maximum
        {
            get
            {
                return this.GetTypedValue<double>(NumericalAxisModel.MaximumPropertyKey, double.PositiveInfinity);
            }
            set
            {
                this.SetOrClear(NumericalAxisModel.MaximumPropertyKey, value, !double.IsInfinity(value) && !double.IsNaN(value));
            }
        }

        /// <summary>
        /// The distance between two major ticks; 0 lets the axis choose it.
        /// </summary>
        public double MajorStep
        {
            get
            {
                return this.GetTypedValue<double>(NumericalAxisModel.MajorStepPropertyKey, 0d);
            }
            set
            {
                this.SetOrClear(NumericalAxisModel.MajorStepPropertyKey, value, value > 0);
            }
        }

        /// <summary>
        /// How many ticks the automatic step aims at.
        /// </summary>
        public int DesiredTickCount
        {
            get
            {
                return this.GetTypedValue<int>(NumericalAxisModel.DesiredTickCountPropertyKey, this.DefaultTickCount);
            }
            set
            {
                this.SetOrClear(NumericalAxisModel.DesiredTickCountPropertyKey, value, value > 0);
            }
        }

        public NumericalAxisRangeExtendDirection RangeExtendDirection
        {
            get
            {
                return this.GetTypedValue<NumericalAxisRangeExtendDirection>(NumericalAxisModel.RangeExtendDirectionPropertyKey, NumericalAxisRangeExtendDirection.Both);
            }
            set
            {
                this.SetValue(NumericalAxisModel.RangeExtendDirectionPropertyKey, value);
            }
        }

        public ValueRange<double> ActualRange
        {
            get
            {
                return this.actualRange;
            }
        }

        public double ActualMajorStep
        {
            get
            {
                return this.majorStep;
            }
        }

        internal virtual int DefaultTickCount
        {
            get
            {
                return 8;
            }
        }

        private void SetOrClear(int key, object value, bool set)
        {
            if (set)
            {
                this.SetValue(key, value);
            }
            else
            {
                this.ClearValue(key);
            }
        }

        #region Values and range

        internal virtual double TransformValue(double value)
        {
            return value;
        }

        internal virtual double ReverseTransformValue(double value)
        {
            return value;
        }

        /// <summary>
        /// The lower end the axis takes when none is set: the range reaches down to 0, so bars
        /// grow from the origin.
        /// </summary>
        internal virtual double GetDefaultMinimumOverride(ValueRange<double> valueRange)
        {
            return Math.Min(0, valueRange.minimum);
        }

        internal virtual double GetDefaultMaximumOverride(ValueRange<double> valueRange)
        {
            return Math.Max(0, valueRange.maximum);
        }

        internal override void ResetData()
        {
            base.ResetData();
            this.hasData = false;
            this.isStack100 = false;
        }

        internal override void AddValue(object value)
        {
            Hlc? hlc = value as Hlc?;
            Ohlc ohlc = value as Ohlc;
            ValueRange<double>? range = value as ValueRange<double>?;
            if (hlc != null)
            {
                this.AddNumber(hlc.Value.High);
                this.AddNumber(hlc.Value.Low);
            }
            else if (ohlc != null)
            {
                this.AddNumber(ohlc.High);
                this.AddNumber(ohlc.Low);
            }
            else if (range != null)
            {
                this.AddNumber(range.Value.minimum);
                this.AddNumber(range.Value.maximum);
            }
            else
            {
                double number;
                if (NumericalAxisModel.TryGetNumber(value, out number))
                {
                    this.AddNumber(number);
                }
            }
        }

        internal static bool TryGetNumber(object value, out double number)
        {
            number = double.NaN;
            if (value is double)
            {
                number = (double)value;
            }
            else if (value is IConvertible && !(value is string) && !(value is DateTime) && !(value is bool))
            {
                number = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            }

            return !double.IsNaN(number) && !double.IsInfinity(number);
        }

        internal void AddNumber(double value)
        {
            value = this.TransformValue(value);
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return;
            }

            if (!this.hasData)
            {
                this.dataRange = new ValueRange<double>(value, value);
                this.hasData = true;
            }
            else
            {
                this.dataRange.minimum = Math.Min(this.dataRange.minimum, value);
                this.dataRange.maximum = Math.Max(this.dataRange.maximum, value);
            }
        }

        internal override void EndData()
        {
            this.UpdateActualRange();
            base.EndData();
        }

        /// <summary>
        /// The range and step: from the data (or 0 to 1 without data), reaching to the origin,
        /// rounded out to whole steps of a nice size, and grown by a step where the data touch a
        /// rounded end; a minimum, maximum or step set by the user is kept as it is.
        /// </summary>
        internal void UpdateActualRange()
        {
            ValueRange<double> data = this.hasData ? this.dataRange : new ValueRange<double>(0, 1);
            bool autoMin = double.IsNegativeInfinity(this.Minimum);
            bool autoMax = double.IsPositiveInfinity(this.Maximum);
            double min = autoMin ? this.GetDefaultMinimumOverride(data) : this.TransformValue(this.Minimum);
            double max = autoMax ? this.GetDefaultMaximumOverride(data) : this.TransformValue(this.Maximum);

            if (max < min)
            {
                if (autoMax)
                {
                    max = min;
                }
                else
                {
                    min = max;
                }
            }

            if (RadMath.AreClose(min, max))
            {
                if (autoMax)
                {
                    max = min + 1;
                }
                else
                {
                    min = max - 1;
                }
            }

            double step = this.MajorStep > 0 ? this.TransformStep(this.MajorStep) : this.GetAutoStep((max - min) / Math.Max(1, this.DesiredTickCount - 1));
            NumericalAxisRangeExtendDirection extend = this.isStack100 ? NumericalAxisRangeExtendDirection.None : this.RangeExtendDirection;
            if (autoMin)
            {
                double rounded = Math.Floor(min / step + RadMath.Epsilon) * step;
                if ((extend & NumericalAxisRangeExtendDirection.Negative) != 0 && this.hasData && rounded != 0 && RadMath.AreClose(rounded, data.minimum))
                {
                    rounded -= step;
                }

                min = rounded;
            }

            if (autoMax)
            {
                double rounded = Math.Ceiling(max / step - RadMath.Epsilon) * step;
                if ((extend & NumericalAxisRangeExtendDirection.Positive) != 0 && this.hasData && rounded != 0 && RadMath.AreClose(rounded, data.maximum))
                {
                    rounded += step;
                }

                max = rounded;
            }

            this.actualRange = new ValueRange<double>(min, max);
            this.majorStep = step;
            this.UpdateSegments();
        }

        internal virtual double TransformStep(double step)
        {
            return step;
        }

        internal virtual double GetAutoStep(double step)
        {
            return this.NormalizeStep(step);
        }

        /// <summary>
        /// The nice step nearest above a rough one: 1, 2 or 5 times a power of ten. Step 6.25
        /// gives 10, step 0.3 gives 0.5.
        /// </summary>
        public double NormalizeStep(double step)
        {
            if (step <= 0 || double.IsNaN(step) || double.IsInfinity(step))
            {
                return 1;
            }

            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(step)));
            double fraction = step / magnitude;
            double nice = fraction <= 1 + RadMath.Epsilon ? 1 : (fraction <= 2 + RadMath.Epsilon ? 2 : (fraction <= 5 + RadMath.Epsilon ? 5 : 10));
            return (double)((decimal)nice * (decimal)magnitude);
        }

        /// <summary>
        /// The segments between the scale breaks, each with a share of the axis as large as its
        /// share of the values.
        /// </summary>
        private void UpdateSegments()
        {
            this.segments = null;
            if (!this.HasScaleBreaks)
            {
                return;
            }

            List<ValueRange<double>> breaks = new List<ValueRange<double>>();
            foreach (AxisScaleBreak scaleBreak in this.ScaleBreaks)
            {
                double from, to;
                if (NumericalAxisModel.TryGetNumber(scaleBreak.From, out from) && NumericalAxisModel.TryGetNumber(scaleBreak.To, out to))
                {
                    from = this.TransformValue(from);
                    to = this.TransformValue(to);
                    breaks.Add(new ValueRange<double>(Math.Min(from, to), Math.Max(from, to)));
                }
            }

            breaks.Sort((a, b) => a.minimum.CompareTo(b.minimum));
            List<ValueRange<double>> ranges = new List<ValueRange<double>>();
            double start = this.actualRange.minimum;
            foreach (ValueRange<double> scaleBreak in breaks)
            {
                if (scaleBreak.minimum > start && scaleBreak.minimum < this.actualRange.maximum)
                {
                    ranges.Add(new ValueRange<double>(start, scaleBreak.minimum));
                }

                start = Math.Max(start, scaleBreak.maximum);
            }

            if (start < this.actualRange.maximum)
            {
                ranges.Add(new ValueRange<double>(start, this.actualRange.maximum));
            }

            double total = 0;
            foreach (ValueRange<double> range in ranges)
            {
                total += range.maximum - range.minimum;
            }

            if (ranges.Count < 2 || total <= 0)
            {
                return;
            }

            this.segments = new List<NumericalAxisSegment>();
            double normalizedStart = 0;
            foreach (ValueRange<double> range in ranges)
            {
                NumericalAxisSegment segment = new NumericalAxisSegment();
                segment.ValueRange = range;
                segment.FractionFromAxis = (range.maximum - range.minimum) / total;
                segment.NormalizedStart = normalizedStart;
                segment.Step = Math.Min(this.majorStep, this.NormalizeStep((range.maximum - range.minimum) / 2));
                normalizedStart += segment.FractionFromAxis;
                this.segments.Add(segment);
            }
        }

        #endregion

        #region Plot

        /// <summary>
        /// The place of a transformed value from 0 to 1 along the axis; null inside a scale break.
        /// </summary>
        internal double? Normalize(double value)
        {
            double result;
            if (this.segments == null)
            {
                double span = this.actualRange.maximum - this.actualRange.minimum;
                result = span > 0 ? (value - this.actualRange.minimum) / span : 0;
            }
            else
            {
                NumericalAxisSegment found = null;
                foreach (NumericalAxisSegment segment in this.segments)
                {
                    if (value <= segment.ValueRange.maximum || RadMath.AreClose(value, segment.ValueRange.maximum))
                    {
                        found = segment;
                        break;
                    }
                }

                found = found ?? this.segments[this.segments.Count - 1];
                if (value < found.ValueRange.minimum && !RadMath.AreClose(value, found.ValueRange.minimum) && found != this.segments[0])
                {
                    return null;
                }

                result = found.NormalizedStart + (value - found.ValueRange.minimum) / (found.ValueRange.maximum - found.ValueRange.minimum) * found.FractionFromAxis;
            }

            return this.isInverse ? 1 - result : result;
        }

        /// <summary>
        /// The value bars grow from: 0 when the range holds it, else the nearer end.
        /// </summary>
        internal virtual double GetPlotOriginValue()
        {
            return RadMath.Coerce(0, this.actualRange.minimum, this.actualRange.maximum);
        }

        internal double NormalizedOrigin
        {
            get
            {
                double? origin = this.Normalize(this.GetPlotOriginValue());
                return origin ?? 0;
            }
        }

        internal override object CreatePlotInfo(object value)
        {
            double origin = this.NormalizedOrigin;
            double plotOffset = this.isInverse ? 1 - origin : origin;
            Hlc? hlc = value as Hlc?;
            Ohlc ohlc = value as Ohlc;
            ValueRange<double>? range = value as ValueRange<double>?;
            if (ohlc != null)
            {
                double? high = this.NormalizeRaw(ohlc.High), low = this.NormalizeRaw(ohlc.Low), close = this.NormalizeRaw(ohlc.Close), open = this.NormalizeRaw(ohlc.Open);
                if (high == null || low == null || close == null || open == null)
                {
                    return null;
                }

                NumericalAxisOhlcPlotInfo info = new NumericalAxisOhlcPlotInfo();
                info.Axis = this;
                info.PlotOriginOffset = plotOffset;
                info.NormalizedOrigin = origin;
                info.NormalizedHigh = high.Value;
                info.NormalizedLow = low.Value;
                info.NormalizedClose = close.Value;
                info.NormalizedOpen = open.Value;
                info.RelativeClose = high.Value == low.Value ? 0 : (close.Value - low.Value) / (high.Value - low.Value);
                info.RelativeOpen = high.Value == low.Value ? 0 : (open.Value - low.Value) / (high.Value - low.Value);
                info.SnapOpenTickIndex = this.GetSnapTickIndex(open.Value);
                info.SnapBaseTickIndex = this.GetSnapTickIndex(Math.Min(high.Value, low.Value));
                info.SnapCloseTickIndex = this.GetSnapTickIndex(close.Value);
                return info;
            }

            if (hlc != null)
            {
                double? high = this.NormalizeRaw(hlc.Value.High), low = this.NormalizeRaw(hlc.Value.Low), close = this.NormalizeRaw(hlc.Value.Close);
                if (high == null || low == null || close == null)
                {
                    return null;
                }

                NumericalAxisHlcPlotInfo info = NumericalAxisHlcPlotInfo.Create(this, plotOffset, high.Value, low.Value, close.Value, origin);
                info.SnapBaseTickIndex = this.GetSnapTickIndex(Math.Min(high.Value, low.Value));
                info.SnapCloseTickIndex = this.GetSnapTickIndex(close.Value);
                return info;
            }

            if (range != null)
            {
                double? low = this.NormalizeRaw(range.Value.minimum), high = this.NormalizeRaw(range.Value.maximum);
                if (low == null || high == null)
                {
                    return null;
                }

                NumericalAxisRangePlotInfo info = new NumericalAxisRangePlotInfo();
                info.Axis = this;
                info.PlotOriginOffset = plotOffset;
                info.NormalizedOrigin = origin;
                info.NormalizedHigh = high.Value;
                info.NormalizedLow = low.Value;
                info.SnapTickIndex = this.GetSnapTickIndex(high.Value);
                info.SnapBaseTickIndex = this.GetSnapTickIndex(low.Value);
                return info;
            }

            double number;
            if (!NumericalAxisModel.TryGetNumber(value, out number))
            {
                return null;
            }

            double? normalized = this.NormalizeRaw(number);
            return normalized == null ? null : NumericalAxisPlotInfo.Create(this, plotOffset, normalized.Value, origin, this.isInverse);
        }

        /// <summary>
        /// The plot of a span of values, such as a stacked point from the sum below it to its top.
        /// </summary>
        internal NumericalAxisPlotInfo CreateStackedPlotInfo(double from, double to)
        {
            double? start = this.NormalizeRaw(from), end = this.NormalizeRaw(to);
            if (start == null || end == null)
            {
                return null;
            }

            return NumericalAxisPlotInfo.Create(this, this.isInverse ? 1 - start.Value : start.Value, end.Value, start.Value, this.isInverse);
        }

        internal double? NormalizeRaw(double value)
        {
            value = this.TransformValue(value);
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return null;
            }

            return this.Normalize(value);
        }

        /// <summary>
        /// The index of the tick at the normalized value, or -1 when no tick is there.
        /// </summary>
        internal int GetSnapTickIndex(double normalizedValue)
        {
            for (int i = 0; i < this.ticks.Count; i++)
            {
                if (RadMath.AreClose((double)this.ticks[i].normalizedValue, normalizedValue))
                {
                    return i;
                }
            }

            return -1;
        }

        internal override object GetLabelContent(AxisTickModel tick)
        {
            return tick.value;
        }

        #endregion
    }

    /// <summary>
    /// A numerical axis whose values grow by powers of its base: 1, 10, 100 lie at equal
    /// distances.
    /// </summary>
    public class LogarithmicAxisModel : LinearAxisModel
    {
        internal static readonly int LogarithmBasePropertyKey = PropertyKeys.Register(typeof(LogarithmicAxisModel), "LogarithmBase", ChartAreaInvalidateFlags.All);

        public double LogarithmBase
        {
            get
            {
                return this.GetTypedValue<double>(LogarithmicAxisModel.LogarithmBasePropertyKey, 10d);
            }
            set
            {
                this.SetValue(LogarithmicAxisModel.LogarithmBasePropertyKey, value);
            }
        }

        /// <summary>
        /// Values at or below 0 have no logarithm and are left out.
        /// </summary>
        internal override double TransformValue(double value)
        {
            return value > 0 ? Math.Log(value, this.LogarithmBase) : double.NaN;
        }

        internal override double ReverseTransformValue(double value)
        {
            return Math.Pow(this.LogarithmBase, value);
        }

        internal override double GetDefaultMinimumOverride(ValueRange<double> valueRange)
        {
            return valueRange.minimum;
        }

        internal override double GetDefaultMaximumOverride(ValueRange<double> valueRange)
        {
            return valueRange.maximum;
        }

        internal override double GetPlotOriginValue()
        {
            return this.actualRange.minimum;
        }

        /// <summary>
        /// A step is a whole number of powers: a step of 100 on base 10 is two powers.
        /// </summary>
        internal override double TransformStep(double step)
        {
            return Math.Max(1, Math.Round(Math.Log(step, this.LogarithmBase)));
        }

        internal override double GetAutoStep(double step)
        {
            return Math.Max(1, Math.Ceiling(step));
        }
    }

    /// <summary>
    /// A numerical axis running around a polar area, from the start angle through a full turn.
    /// </summary>
    public class NumericRadialAxisModel : LinearAxisModel
    {
        public bool IsLargeArc { get; set; }

        internal override int DefaultTickCount
        {
            get
            {
                return 8;
            }
        }

        internal override AxisModelLayoutStrategy CreateLayoutStrategy()
        {
            return new RadialAxisLayoutStrategy();
        }

        /// <summary>
        /// A turn is 0 to 360 unless the data reach further; the last tick is not drawn, since it
        /// falls on the first.
        /// </summary>
        internal override double GetDefaultMinimumOverride(ValueRange<double> valueRange)
        {
            return Math.Min(0, valueRange.minimum);
        }

        internal override double GetDefaultMaximumOverride(ValueRange<double> valueRange)
        {
            return Math.Max(360, valueRange.maximum);
        }
    }
}
