using System;
using System.Collections.Generic;
using Telerik.Charting.Primitives.Axes;

namespace Telerik.Charting
{
    /// <summary>
    /// The model of an axis of categories: one slot a distinct category, in the order the data
    /// first name them.
    /// </summary>
    public class CategoricalAxisModel : AxisModel
    {
        internal static readonly int GapLengthPropertyKey = PropertyKeys.Register(typeof(CategoricalAxisModel), "GapLength", ChartAreaInvalidateFlags.All);
        internal static readonly int MajorTickIntervalPropertyKey = PropertyKeys.Register(typeof(CategoricalAxisModel), "MajorTickInterval", ChartAreaInvalidateFlags.All);

        internal List<object> categories = new List<object>();
        private Dictionary<object, int> categoryIndexes = new Dictionary<object, int>();
        private bool hasNullCategory;

        /// <summary>
        /// The share of a category slot left empty around what is plotted in it.
        /// </summary>
        public double GapLength
        {
            get
            {
                return this.GetTypedValue<double>(CategoricalAxisModel.GapLengthPropertyKey, 0.3d);
            }
            set
            {
                this.SetValue(CategoricalAxisModel.GapLengthPropertyKey, RadMath.Coerce(value, 0, 1));
            }
        }

        /// <summary>
        /// A tick every n categories.
        /// </summary>
        public int MajorTickInterval
        {
            get
            {
                return this.GetTypedValue<int>(CategoricalAxisModel.MajorTickIntervalPropertyKey, 1);
            }
            set
            {
                this.SetValue(CategoricalAxisModel.MajorTickIntervalPropertyKey, Math.Max(1, value));
            }
        }

        public IList<object> Categories
        {
            get
            {
                return this.categories;
            }
        }

        internal override void ResetData()
        {
            base.ResetData();
            this.categories.Clear();
            this.categoryIndexes.Clear();
            this.hasNullCategory = false;
        }

        internal override void AddValue(object value)
        {
            if (value == null)
            {
                this.hasNullCategory = true;
                return;
            }

            if (!this.categoryIndexes.ContainsKey(value))
            {
                this.categoryIndexes.Add(value, this.categories.Count);
                this.categories.Add(value);
            }
        }

        internal int GetCategoryIndex(object value)
        {
            int index;
            return value != null && this.categoryIndexes.TryGetValue(value, out index) ? index : -1;
        }

        /// <summary>
        /// Where category slot i starts and how long it is, from 0 to 1, in the actual plot mode.
        /// </summary>
        internal void GetSlot(int index, out double position, out double length)
        {
            int count = this.categories.Count;
            if (this.ActualPlotMode == AxisPlotMode.OnTicks && count > 1)
            {
                length = 1d / (count - 1);
                position = index * length - length / 2;
            }
            else
            {
                length = 1d / Math.Max(1, count);
                position = index * length;
            }

            if (this.isInverse)
            {
                position = 1 - position - length;
            }
        }

        /// <summary>
        /// The slot of the category less the gap, shared evenly on both sides.
        /// </summary>
        internal override object CreatePlotInfo(object value)
        {
            int index = this.GetCategoryIndex(value);
            if (index < 0)
            {
                return null;
            }

            double position, length;
            this.GetSlot(index, out position, out length);
            double gap = length * this.GapLength;
            CategoricalAxisPlotInfo info = CategoricalAxisPlotInfo.Create(this, position + gap / 2, length - gap);
            info.CategoryKey = value;
            info.CategoryIndex = index;
            return info;
        }

        /// <summary>
        /// Between ticks: a tick at each slot border, n + 1 for n categories. On ticks: a tick at
        /// each category, from one end to the other. On ticks padded: a tick at each slot centre.
        /// </summary>
        internal override IEnumerable<AxisTickModel> GenerateTicks(ValueRange<decimal> visibleRange)
        {
            int count = this.categories.Count;
            if (count == 0)
            {
                yield break;
            }

            AxisPlotMode mode = this.ActualPlotMode;
            int tickCount = mode == AxisPlotMode.BetweenTicks ? count + 1 : count;
            int interval = this.MajorTickInterval;
            for (int i = 0; i < tickCount; i += interval)
            {
                decimal normalized;
                if (mode == AxisPlotMode.BetweenTicks)
                {
                    normalized = (decimal)i / count;
                }
                else if (mode == AxisPlotMode.OnTicks)
                {
                    normalized = count > 1 ? (decimal)i / (count - 1) : 0.5M;
                }
                else
                {
                    normalized = (i + 0.5M) / count;
                }

                if (normalized < visibleRange.minimum || normalized > visibleRange.maximum)
                {
                    continue;
                }

                yield return new MajorTickModel() { normalizedValue = this.isInverse ? 1 - normalized : normalized, value = i, virtualIndex = i / interval };
            }
        }

        /// <summary>
        /// Between ticks, the label of a category sits half a slot after its tick; the closing
        /// tick has none.
        /// </summary>
        internal override object GetLabelContent(AxisTickModel tick)
        {
            int index = (int)tick.value;
            return index < this.categories.Count ? this.categories[index] : null;
        }

        internal override decimal GetLabelPosition(AxisTickModel tick)
        {
            if (this.ActualPlotMode != AxisPlotMode.BetweenTicks)
            {
                return tick.normalizedValue;
            }

            decimal half = 0.5M / this.categories.Count;
            return this.isInverse ? tick.normalizedValue - half : tick.normalizedValue + half;
        }
    }

    /// <summary>
    /// A categorical axis running around a polar area; each category gets an equal arc.
    /// </summary>
    public class CategoricalRadialAxisModel : CategoricalAxisModel
    {
        public bool IsLargeArc { get; set; }

        internal override AxisModelLayoutStrategy CreateLayoutStrategy()
        {
            return new RadialAxisLayoutStrategy();
        }

        /// <summary>
        /// Around a circle the last slot border is the first one: a tick a category, no gap.
        /// </summary>
        internal override IEnumerable<AxisTickModel> GenerateTicks(ValueRange<decimal> visibleRange)
        {
            int count = this.categories.Count;
            for (int i = 0; i < count; i += this.MajorTickInterval)
            {
                yield return new MajorTickModel() { normalizedValue = (decimal)i / count, value = i, virtualIndex = i };
            }
        }

        internal override decimal GetLabelPosition(AxisTickModel tick)
        {
            return tick.normalizedValue;
        }

        internal override object CreatePlotInfo(object value)
        {
            int index = this.GetCategoryIndex(value);
            if (index < 0)
            {
                return null;
            }

            CategoricalAxisPlotInfo info = CategoricalAxisPlotInfo.Create(this, (double)index / this.categories.Count - 0.5 / this.categories.Count, 1d / this.categories.Count);
            info.CategoryKey = value;
            info.CategoryIndex = index;
            return info;
        }
    }

    /// <summary>
    /// A continuous axis of dates: points lie at their date, and the major step is a whole
    /// number of seconds, minutes, hours, days, months or years.
    /// </summary>
    public class DateTimeContinuousAxisModel : AxisModel
    {
        private static readonly TimeSpan[] TimeSteps = new TimeSpan[]
        {
            TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(15), TimeSpan.FromSeconds(30),
            TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(2), TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(15), TimeSpan.FromMinutes(30),
            TimeSpan.FromHours(1), TimeSpan.FromHours(2), TimeSpan.FromHours(3), TimeSpan.FromHours(6), TimeSpan.FromHours(12),
            TimeSpan.FromDays(1), TimeSpan.FromDays(2), TimeSpan.FromDays(7), TimeSpan.FromDays(14)
        };

        private static readonly int[] MonthSteps = new int[] { 1, 2, 3, 6, 12 };

        internal static readonly int GapLengthPropertyKey = PropertyKeys.Register(typeof(DateTimeContinuousAxisModel), "GapLength", ChartAreaInvalidateFlags.All);

        internal List<DateTime> dates = new List<DateTime>();
        internal DateTime minimum;
        internal DateTime maximum;
        internal TimeSpan stepTime;
        internal int stepMonths;
        internal double slotLength;

        public double GapLength
        {
            get
            {
                return this.GetTypedValue<double>(DateTimeContinuousAxisModel.GapLengthPropertyKey, 0.3d);
            }
            set
            {
                this.SetValue(DateTimeContinuousAxisModel.GapLengthPropertyKey, RadMath.Coerce(value, 0, 1));
            }
        }

        /// <summary>
        /// How many ticks the automatic step aims at.
        /// </summary>
        public int DesiredTickCount { get; set; } = 8;

        /// <summary>
        /// The chosen step when it is a time span; zero when it counts months.
        /// </summary>
        public TimeSpan MajorStepTime
        {
            get
            {
                return this.stepTime;
            }
        }

        /// <summary>
        /// The chosen step in months (12 a year); zero when it is a time span.
        /// </summary>
        public int MajorStepMonths
        {
            get
            {
                return this.stepMonths;
            }
        }

        internal override void ResetData()
        {
            base.ResetData();
            this.dates.Clear();
        }

        internal override void AddValue(object value)
        {
            if (value is DateTime)
            {
                this.dates.Add((DateTime)value);
            }
        }

        /// <summary>
        /// The range is the dates' span; between ticks it grows by half the smallest distance of
        /// two dates on each side, so the bars at the ends fit.
        /// </summary>
        internal override void EndData()
        {
            this.dates.Sort();
            DateTime first = this.dates.Count > 0 ? this.dates[0] : DateTime.Today;
            DateTime last = this.dates.Count > 0 ? this.dates[this.dates.Count - 1] : first.AddDays(1);
            TimeSpan smallest = TimeSpan.MaxValue;
            for (int i = 1; i < this.dates.Count; i++)
            {
                TimeSpan distance = this.dates[i] - this.dates[i - 1];
                if (distance > TimeSpan.Zero && distance < smallest)
                {
                    smallest = distance;
                }
            }

            if (smallest == TimeSpan.MaxValue)
            {
                smallest = TimeSpan.FromDays(1);
            }

            if (last <= first)
            {
                first = first.AddTicks(-smallest.Ticks / 2);
                last = last.AddTicks(smallest.Ticks / 2);
            }
            else if (this.ActualPlotMode == AxisPlotMode.BetweenTicks)
            {
                first = first.AddTicks(-smallest.Ticks / 2);
                last = last.AddTicks(smallest.Ticks / 2);
            }

            this.minimum = first;
            this.maximum = last;
            this.slotLength = (double)smallest.Ticks / (last - first).Ticks;
            this.ChooseStep(last - first);
            base.EndData();
        }

        /// <summary>
        /// The smallest step that leaves no more than the desired number of steps in the range.
        /// </summary>
        internal void ChooseStep(TimeSpan range)
        {
            int count = Math.Max(1, this.DesiredTickCount - 1);
            this.stepTime = TimeSpan.Zero;
            this.stepMonths = 0;
            foreach (TimeSpan step in DateTimeContinuousAxisModel.TimeSteps)
            {
                if (range.Ticks / step.Ticks <= count)
                {
                    this.stepTime = step;
                    return;
                }
            }

            double months = range.TotalDays / 30.4375;
            foreach (int step in DateTimeContinuousAxisModel.MonthSteps)
            {
                if (months / step <= count)
                {
                    this.stepMonths = step;
                    return;
                }
            }

            double years = months / 12 / count;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(years)));
            double fraction = years / magnitude;
            this.stepMonths = 12 * (int)Math.Max(1, (fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10) * magnitude);
        }

        internal double Normalize(DateTime date)
        {
            double result = (double)(date - this.minimum).Ticks / (this.maximum - this.minimum).Ticks;
            return this.isInverse ? 1 - result : result;
        }

        /// <summary>
        /// The first tick is the first whole step at or after the range start: midnight for
        /// days, the first of a month for months, the first of a year for years.
        /// </summary>
        internal DateTime GetFirstTick()
        {
            DateTime start = this.minimum;
            DateTime tick;
            if (this.stepMonths > 0)
            {
                tick = new DateTime(start.Year, 1, 1);
                if (this.stepMonths >= 12)
                {
                    tick = tick.AddYears(-(tick.Year % (this.stepMonths / 12)));
                }

                while (tick < start)
                {
                    tick = tick.AddMonths(this.stepMonths);
                }

                return tick;
            }

            long ticks = this.stepTime.Ticks;
            DateTime origin = this.dates.Count > 0 ? this.dates[0].Date : start.Date;
            long steps = (long)Math.Ceiling((double)(start - origin).Ticks / ticks);
            return origin.AddTicks(steps * ticks);
        }

        internal override IEnumerable<AxisTickModel> GenerateTicks(ValueRange<decimal> visibleRange)
        {
            if (this.maximum <= this.minimum)
            {
                yield break;
            }

            int index = 0;
            for (DateTime tick = this.GetFirstTick(); tick <= this.maximum; tick = this.stepMonths > 0 ? tick.AddMonths(this.stepMonths) : tick.Add(this.stepTime), index++)
            {
                decimal normalized = (decimal)this.Normalize(tick);
                decimal position = this.isInverse ? 1 - normalized : normalized;
                if (position < visibleRange.minimum || position > visibleRange.maximum)
                {
                    continue;
                }

                yield return new MajorTickModel() { normalizedValue = normalized, value = tick.Ticks, virtualIndex = index };
            }
        }

        internal override object GetLabelContent(AxisTickModel tick)
        {
            return new DateTime((long)tick.value);
        }

        /// <summary>
        /// A point's slot is centred on its date and as wide as the smallest distance of two
        /// dates, less the gap.
        /// </summary>
        internal override object CreatePlotInfo(object value)
        {
            if (!(value is DateTime))
            {
                return null;
            }

            double length = this.slotLength * (1 - this.GapLength);
            double center = this.Normalize((DateTime)value);
            CategoricalAxisPlotInfo info = CategoricalAxisPlotInfo.Create(this, center - length / 2, length);
            info.CategoryKey = value;
            info.CategoryIndex = this.dates.IndexOf((DateTime)value);
            return info;
        }
    }
}
