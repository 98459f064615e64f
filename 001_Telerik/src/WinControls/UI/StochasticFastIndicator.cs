/*
 * Computes the fast stochastic oscillator. The owner indicator produces the main line, and a
 * paired inner indicator averages it into the signal line. CalculateMainValue expresses the close
 * as a percentage of the high-low range of the last MainPeriod points. The owner caches each main
 * value by index in one cache slot, and the inner indicator reads that slot directly, so the owner
 * must process an index before the inner one asks for it. The owner creates, attaches and detaches
 * the inner indicator alongside itself and forwards data-binding and period properties when they
 * change.
 */
namespace Telerik.WinControls.UI
{
	using System;
	using System.ComponentModel;
	using Telerik.Charting;

	public abstract class StochasticFastIndicatorBase : HighLowCloseCacheIndicatorBase
	{
		/// <summary>
		/// Default 1; the setter below clamps values under 1 to 1.
		/// </summary>
		public static readonly RadProperty MainPeriodProperty = RadProperty.Register(
			"MainPeriod", typeof(int), typeof(StochasticFastIndicator),
			new RadPropertyMetadata(1));
		
		public static readonly RadProperty SignalPeriodProperty = RadProperty.Register(
			"SignalPeriod", typeof(int), typeof(StochasticFastIndicator),
			new RadPropertyMetadata(1));
		
		public int MainPeriod
		{
			get
			{
				return (int)base.GetValue(MainPeriodProperty);
			}
			set
			{
				this.SetValue(MainPeriodProperty, Math.Max(1, value));
			}
		}
		
		public int SignalPeriod
		{
			get
			{
				return (int)base.GetValue(SignalPeriodProperty);
			}
			set
			{
				this.SetValue(SignalPeriodProperty, Math.Max(1, value));
			}
		}
		
		protected virtual double CalculateMainValue(int currentIndex, double close)
		{
			// Starting from the opposite extremes means the first point visited sets both max and
			// min.
			double max = double.MinValue;
			double min = double.MaxValue;
			
			// Uses a window of at most MainPeriod points ending at currentIndex, cut short at
			// index 0.
			for (int i = currentIndex; i > currentIndex - this.MainPeriod; i--)
			{
				if (i < 0)
				{
					break;
				}
				IndicatorHlcValueDataPoint dataPoint = (IndicatorHlcValueDataPoint)this.DataPoints[i];
				if (max < dataPoint.High)
				{
					max = dataPoint.High;
				}
				if (min > dataPoint.Low)
				{
					min = dataPoint.Low;
				}
			}
			
			// Example: highs 10, 12, 11, lows 8, 9, 7 and close 10 give max 12, min 7 and (10 − 7)
			// / 5 × 100 = 60.
			double val = (close - min) / (max - min) * 100d;
			
			return val;
		}
	}

	public class StochasticFastIndicator : StochasticFastIndicatorBase, IParentIndicator
	{
        public const byte mainValues = 0;
        
		private StochasticFastInnerIndicator childIndicator;
		
        public StochasticFastIndicator()
        {
            // The child reads this slot through its owner reference.
            this.Cache.Add(StochasticFastIndicator.mainValues, new IndicatorCacheCollection());
			this.childIndicator = new StochasticFastInnerIndicator(this);
        }

		#region IParentIndicator Implementation
		public IndicatorBase ChildIndicator
		{
			get
			{
				return this.childIndicator;
			}
		}
		#endregion

		/// <summary>
		/// Returns the same object as ChildIndicator, typed as the concrete inner indicator.
		/// </summary>
		public StochasticFastInnerIndicator InnerIndicator
		{
			get
			{
				return this.childIndicator;
			}
		}
		
        public override double GetProcessedValue(int currentIndex)
        {
			IndicatorHlcValueDataPoint dataPoint = this.DataPoints[currentIndex] as IndicatorHlcValueDataPoint;
			
			double high = dataPoint.High;
			double low = dataPoint.Low;
			double close = dataPoint.Close;
			
			double mainValue;
			// Computed at most once per index while the cache holds it.
			if (this.Cache[StochasticFastIndicator.mainValues].Contains(currentIndex))
			{
				mainValue = this.Cache[StochasticFastIndicator.mainValues][currentIndex];
			}
			else
			{
				mainValue = this.CalculateMainValue(currentIndex, close);
				this.Cache[StochasticFastIndicator.mainValues].Add(currentIndex, mainValue);
			}
			
			return mainValue;
		}
        
		protected override void OnAttached(UIChartElement parent)
		{
			base.OnAttached(parent);
			this.InnerIndicator.Attach(parent);
		}
		
		protected override void OnDettached()
		{
			base.OnDettached();
			this.InnerIndicator.Dettach();
		}

		/// <summary>
		/// Forwards changed binding and period properties to the child, so its settings follow this
		/// indicator's.
		/// </summary>
		protected override void OnNotifyPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnNotifyPropertyChanged(e);
			if (e.PropertyName == "DataSource")
			{
				this.childIndicator.DataSource = this.DataSource;
			}
			if (e.PropertyName == "CategoryMember")
			{
				this.childIndicator.CategoryMember = this.CategoryMember;
			}
			if (e.PropertyName == "HighValueMember")
			{
				this.childIndicator.HighValueMember = this.HighValueMember;
			}
			if (e.PropertyName == "LowValueMember")
			{
				this.childIndicator.LowValueMember = this.LowValueMember;
			}
			if (e.PropertyName == "CloseValueMember")
			{
				this.childIndicator.CloseValueMember = this.CloseValueMember;
			}
			if (e.PropertyName == "MainPeriod")
			{
				this.childIndicator.MainPeriod = this.MainPeriod;
			}
			if (e.PropertyName == "SignalPeriod")
			{
				this.childIndicator.SignalPeriod = this.SignalPeriod;
			}
			if (e.PropertyName == "PointSize" && this.childIndicator != null)
			{
				this.childIndicator.PointSize = this.PointSize;
			}
		}
	}
	
	public class StochasticFastInnerIndicator : StochasticFastIndicatorBase, IChildIndicator
	{
		private StochasticFastIndicator owner;
		
		#region IChildIndicator Members

		public IndicatorBase OwnerIndicator
		{
			get { return owner; }
		}

		public StochasticFastInnerIndicator(StochasticFastIndicator owner)
		{
			this.owner = owner;
		}
		#endregion
        
        public override double GetProcessedValue(int currentIndex)
        {
			double value = 0d;
			// Example: index 1 with SignalPeriod 3 averages the cached main values at indices 1
			// and 0 and divides by min(2, 3) = 2.
			for (int i = currentIndex; i > currentIndex - this.SignalPeriod; i--)
			{
				if (i < 0)
				{
					break;
				}
				value += this.owner.Cache[StochasticFastIndicator.mainValues][i];
			}
			value = value / Math.Min(currentIndex + 1, this.SignalPeriod);
			return value;
        }
	}
}
