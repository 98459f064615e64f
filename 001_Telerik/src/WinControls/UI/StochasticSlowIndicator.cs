/*
 * Computes the slow stochastic oscillator. The owner averages fast stochastic values over
 * SlowingPeriod to form the main line, and a paired inner indicator averages those results over
 * SignalPeriod for the signal line. The owner keeps two caches, one of fast values and one of
 * slowed values, both by index. The inner indicator reads the slowed cache through its owner
 * reference, so the owner must process an index before the inner one. Creation, attaching,
 * detaching and property forwarding follow the fast stochastic pair, with SlowingPeriod also
 * forwarded.
 */
namespace Telerik.WinControls.UI
{
	using System;
	using System.ComponentModel;
	using Telerik.Charting;
	
	public abstract class StochasticSlowIndicatorBase : StochasticFastIndicatorBase
	{
		/// <summary>
		/// Default 1; the setter clamps values under 1 to 1, which keeps the divisor of the slowing
		/// average positive.
		/// </summary>
		public static readonly RadProperty SlowingPeriodProperty = RadProperty.Register(
			"SlowingPeriod", typeof(int), typeof(StochasticSlowIndicator),
			new RadPropertyMetadata(1));
		
		public int SlowingPeriod
		{
			get
			{
				return (int)base.GetValue(SlowingPeriodProperty);
			}
			set
			{
				this.SetValue(SlowingPeriodProperty, Math.Max(1, value));
			}
		}
	}

	public class StochasticSlowIndicator : StochasticSlowIndicatorBase, IParentIndicator
	{
        public const byte fastStochValues = 0;
        public const byte slowStochValues = 1;
        
        private StochasticSlowInnerIndicator childIndicator;
		
        public StochasticSlowIndicator()
        {
            // Slot 0 holds fast values; slot 1 holds the slowed values that the inner indicator
            // averages.
            this.Cache.Add(StochasticSlowIndicator.fastStochValues, new IndicatorCacheCollection());
            this.Cache.Add(StochasticSlowIndicator.slowStochValues, new IndicatorCacheCollection());
			this.childIndicator = new StochasticSlowInnerIndicator(this);
        }

		public StochasticSlowInnerIndicator InnerIndicator
		{
			get
			{
				return this.childIndicator;
			}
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
		
		public override double GetProcessedValue(int currentIndex)
        {
			IndicatorHlcValueDataPoint dataPoint = this.DataPoints[currentIndex] as IndicatorHlcValueDataPoint;
			
			double high = dataPoint.High;
			double low = dataPoint.Low;
			double close = dataPoint.Close;
			
			double slowingValue = 0d;
			
			// Walks at most SlowingPeriod indices back from currentIndex, stopping at 0. Fast
			// values already cached for those indices are reused rather than recomputed.
			for (int i = currentIndex; i > currentIndex - this.SlowingPeriod; i--)
			{
				if (i < 0)
				{
					break;
				}
			
				double mainValue;
				if (this.Cache[StochasticSlowIndicator.fastStochValues].Contains(i))
				{
					mainValue = this.Cache[StochasticSlowIndicator.fastStochValues][i];
				}
				else
				{
					mainValue = this.CalculateMainValue(i, close);
					this.Cache[StochasticSlowIndicator.fastStochValues].Add(i, mainValue);
				}
				
				slowingValue += mainValue;
			}
			
			// Example: SlowingPeriod 3 at index 1 averages the fast values at indices 1 and 0 and
			// divides by min(2, 3) = 2.
			slowingValue = slowingValue / Math.Min(currentIndex + 1, this.SlowingPeriod);
			// Stored so the inner indicator can average it into the signal line.
			this.Cache[StochasticSlowIndicator.slowStochValues].Add(currentIndex, slowingValue);
			
			return slowingValue;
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
			if (e.PropertyName == "SlowingPeriod")
			{
				this.childIndicator.SlowingPeriod = this.SlowingPeriod;
			}
			if (e.PropertyName == "PointSize" && this.childIndicator != null)
			{
				this.childIndicator.PointSize = this.PointSize;
			}
		}
	}
	
	public class StochasticSlowInnerIndicator : StochasticSlowIndicatorBase, IChildIndicator
	{
		private StochasticSlowIndicator owner;
		
		#region IChildIndicator Members

		public IndicatorBase OwnerIndicator
		{
			get { return owner; }
		}

		public StochasticSlowInnerIndicator(StochasticSlowIndicator owner)
		{
			this.owner = owner;
		}
		#endregion
        
        public override double GetProcessedValue(int currentIndex)
        {
			double value = 0d;
			// Reads the owner's slowed values for up to SignalPeriod indices ending at
			// currentIndex, so each must already be in the owner's cache.
			for (int i = currentIndex; i > currentIndex - this.SignalPeriod; i--)
			{
				if (i < 0)
				{
					break;
				}
				double v = this.owner.Cache[StochasticSlowIndicator.slowStochValues][i];
				value += v;
			}
			value = value / Math.Min(currentIndex + 1, this.SignalPeriod);
			return value;
        }
	}
}
