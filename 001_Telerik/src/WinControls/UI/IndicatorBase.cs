using System;
using System.Collections.Generic;
using System.ComponentModel;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A financial indicator: a line whose value at each point is worked out from the points'
    /// bound base values (GetProcessedValue). The values are worked out again whenever the
    /// points, their members or the indicator's settings change; points appended at the end
    /// are worked out alone, so earlier cached results stay.
    /// </summary>
    public abstract class IndicatorBase : LineSeriesBase
    {
        private readonly Dictionary<byte, IndicatorCacheCollection> cache = new Dictionary<byte, IndicatorCacheCollection>();
        private PointSeriesModel model;

        protected IndicatorBase()
        {
            this.DataPoints.CollectionChanged += this.DataPoints_CollectionChanged;
        }

        public override ChartSeriesModel Model
        {
            get { return this.model; }
        }

        protected override ChartDataPointCollection CreateModel()
        {
            this.model = new PointSeriesModel();
            return new ChartDataPointCollection(this);
        }

        protected override DataPoint CreateDefaultDataPoint()
        {
            return new IndicatorValueDataPoint();
        }

        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new CartesianLinePointElement(point);
        }

        /// <summary>
        /// Results worked out before, by name and point index.
        /// </summary>
        public Dictionary<byte, IndicatorCacheCollection> Cache
        {
            get { return this.cache; }
        }

        public abstract double GetProcessedValue(int currentIndex);

        private void ResetCache()
        {
            foreach (IndicatorCacheCollection collection in this.cache.Values)
            {
                collection.Clear();
            }
        }

        /// <summary>
        /// The slots of the points that the members bound to the indicator's values fill.
        /// </summary>
        protected virtual void BindValueMembers()
        {
            this.DataPoints.BindingSource.Bind(null, CategoricalDataPoint.ValueIndex);
            this.DataPoints.BindingSource.Bind(this.ValueMember, IndicatorValueDataPoint.BaseValueIndex);
        }

        internal void Recalculate(int startIndex)
        {
            if (startIndex <= 0)
            {
                startIndex = 0;
                this.ResetCache();
            }
            for (int i = startIndex; i < this.DataPoints.Count; i++)
            {
                CategoricalDataPoint point = this.DataPoints[i] as CategoricalDataPoint;
                if (point != null)
                {
                    point.Value = this.GetProcessedValue(i);
                }
            }
        }

        private void DataPoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool appended = e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex == this.DataPoints.Count - 1;
            this.Recalculate(appended ? e.NewStartingIndex : 0);
        }

        protected internal override void BindMembers()
        {
            base.BindMembers();
            this.BindValueMembers();
            this.Recalculate(0);
        }

        protected override void OnNotifyPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnNotifyPropertyChanged(e);
            if (e.PropertyName.EndsWith("Member"))
            {
                this.BindValueMembers();
                this.Recalculate(0);
            }
        }

        /// <summary>
        /// A period change works out the values again before the change is handed on to a
        /// child indicator, which reads them.
        /// </summary>
        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            if (e.Property.Name.EndsWith("Period"))
            {
                this.Recalculate(0);
            }

            base.OnPropertyChanged(e);
        }
    }

    /// <summary>
    /// An indicator of one value a point over a period of points.
    /// </summary>
    public abstract class ValuePeriodIndicatorBase : IndicatorBase
    {
        public static readonly RadProperty PeriodProperty = RadProperty.Register("Period", typeof(int), typeof(ValuePeriodIndicatorBase), new RadPropertyMetadata(1));

        public int Period
        {
            get { return (int)this.GetValue(PeriodProperty); }
            set { this.SetValue(PeriodProperty, Math.Max(1, value)); }
        }
    }

    /// <summary>
    /// An exponential moving average: each value moves from the one before toward the point's
    /// value by 2 / (period + 1); the first period points take the plain average.
    /// </summary>
    public class ExponentialMovingAverageIndicator : ValuePeriodIndicatorBase
    {
        public ExponentialMovingAverageIndicator()
        {
            this.Cache.Add(0, new IndicatorCacheCollection());
        }

        /// <summary>
        /// The next average from the one before; a modified average moves by 1 / period instead.
        /// </summary>
        public static double CalculateCurrentValue(bool isModified, int period, double value, double prevValue)
        {
            double alpha = isModified ? 1d / period : 2d / (period + 1);
            return prevValue + alpha * (value - prevValue);
        }

        public override double GetProcessedValue(int currentIndex)
        {
            double result;
            double value = ((IndicatorValueDataPoint)this.DataPoints[currentIndex]).BaseValue;
            if (currentIndex < this.Period)
            {
                double sum = 0;
                for (int i = 0; i <= currentIndex; i++)
                {
                    sum += ((IndicatorValueDataPoint)this.DataPoints[i]).BaseValue;
                }
                result = sum / (currentIndex + 1);
            }
            else
            {
                result = CalculateCurrentValue(false, this.Period, value, this.Cache[0][currentIndex - 1]);
            }
            this.Cache[0][currentIndex] = result;
            return result;
        }
    }

    /// <summary>
    /// An indicator over a short and a long period of points, as MACD.
    /// </summary>
    public abstract class ShortLongPeriodCacheIndicatorBase : IndicatorBase
    {
        public static readonly RadProperty ShortPeriodProperty = RadProperty.Register("ShortPeriod", typeof(int), typeof(ShortLongPeriodCacheIndicatorBase), new RadPropertyMetadata(1));
        public static readonly RadProperty LongPeriodProperty = RadProperty.Register("LongPeriod", typeof(int), typeof(ShortLongPeriodCacheIndicatorBase), new RadPropertyMetadata(1));

        protected ShortLongPeriodCacheIndicatorBase()
        {
            this.InitializeCache();
        }

        public int ShortPeriod
        {
            get { return (int)this.GetValue(ShortPeriodProperty); }
            set { this.SetValue(ShortPeriodProperty, Math.Max(1, value)); }
        }

        public int LongPeriod
        {
            get { return (int)this.GetValue(LongPeriodProperty); }
            set { this.SetValue(LongPeriodProperty, Math.Max(1, value)); }
        }

        /// <summary>
        /// Makes the caches the indicator keeps.
        /// </summary>
        public virtual void InitializeCache()
        {
        }
    }

    /// <summary>
    /// An indicator of the high, low and close values of the points.
    /// </summary>
    public abstract class HighLowCloseCacheIndicatorBase : IndicatorBase
    {
        private string highValueMember;
        private string lowValueMember;
        private string closeValueMember;

        public string HighValueMember
        {
            get { return this.highValueMember; }
            set { this.SetMember(ref this.highValueMember, value, "HighValueMember"); }
        }

        public string LowValueMember
        {
            get { return this.lowValueMember; }
            set { this.SetMember(ref this.lowValueMember, value, "LowValueMember"); }
        }

        public string CloseValueMember
        {
            get { return this.closeValueMember; }
            set { this.SetMember(ref this.closeValueMember, value, "CloseValueMember"); }
        }

        internal void SetMember(ref string field, string value, string propertyName)
        {
            if (field != value)
            {
                field = value;
                this.OnNotifyPropertyChanged(propertyName);
            }
        }

        protected override DataPoint CreateDefaultDataPoint()
        {
            return new IndicatorHlcValueDataPoint();
        }

        protected override void BindValueMembers()
        {
            base.BindValueMembers();
            this.DataPoints.BindingSource.Bind(this.HighValueMember, IndicatorHlcValueDataPoint.HighIndex);
            this.DataPoints.BindingSource.Bind(this.LowValueMember, IndicatorHlcValueDataPoint.LowIndex);
            this.DataPoints.BindingSource.Bind(this.CloseValueMember, IndicatorHlcValueDataPoint.CloseIndex);
        }
    }

    /// <summary>
    /// An indicator of the high, low and close values over a period of points.
    /// </summary>
    public abstract class HighLowClosePeriodIndicatorBase : HighLowCloseCacheIndicatorBase
    {
        public static readonly RadProperty PeriodProperty = RadProperty.Register("Period", typeof(int), typeof(HighLowClosePeriodIndicatorBase), new RadPropertyMetadata(1));

        public int Period
        {
            get { return (int)this.GetValue(PeriodProperty); }
            set { this.SetValue(PeriodProperty, Math.Max(1, value)); }
        }
    }

    /// <summary>
    /// Results an indicator worked out, by point index.
    /// </summary>
    public class IndicatorCacheCollection : Dictionary<int, double>
    {
        public bool Contains(int index)
        {
            return this.ContainsKey(index);
        }
    }

    /// <summary>
    /// A point of an indicator: the base value it is worked out from, and the indicator's value.
    /// </summary>
    public class IndicatorValueDataPoint : CategoricalDataPoint
    {
        internal const int BaseValueIndex = 10;

        private double baseValue;

        public double BaseValue
        {
            get { return this.ContainsBoundValue(BaseValueIndex) ? this.GetBoundValue<double>(BaseValueIndex) : this.baseValue; }
            set { this.baseValue = value; }
        }
    }

    /// <summary>
    /// A point of an indicator worked out from high, low and close values.
    /// </summary>
    public class IndicatorHlcValueDataPoint : IndicatorValueDataPoint
    {
        internal const int HighIndex = 11;
        internal const int LowIndex = 12;
        internal const int CloseIndex = 13;

        private double high;
        private double low;
        private double close;

        public double High
        {
            get { return this.ContainsBoundValue(HighIndex) ? this.GetBoundValue<double>(HighIndex) : this.high; }
            set { this.high = value; }
        }

        public double Low
        {
            get { return this.ContainsBoundValue(LowIndex) ? this.GetBoundValue<double>(LowIndex) : this.low; }
            set { this.low = value; }
        }

        public double Close
        {
            get { return this.ContainsBoundValue(CloseIndex) ? this.GetBoundValue<double>(CloseIndex) : this.close; }
            set { this.close = value; }
        }
    }
}
