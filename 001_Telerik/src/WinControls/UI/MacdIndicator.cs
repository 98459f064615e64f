/*
 * Computes MACD as the short EMA minus the long EMA of each point's base value, with a paired
 * inner indicator that turns those values into a signal line. Both derive from MacdIndicatorBase,
 * which keeps per-index caches keyed by small byte constants. Each EMA step reads the previous
 * index's cached EMA, so points must be processed in ascending index order. The inner indicator
 * reads the owner's cached MACD values, so the owner must process an index before the inner one
 * does. The owner creates the inner indicator, attaches and detaches it with itself, and copies
 * data and period properties to it when they change.
 */
namespace Telerik.WinControls.UI
{
	using System;
	using System.ComponentModel;
	using Telerik.Charting;
	
	public abstract class MacdIndicatorBase : ShortLongPeriodCacheIndicatorBase
	{
		/// <summary>
		/// Cache keys. The inner indicator adds key 3 for its signal EMAs, so a new key must not
		/// reuse 0 through 3.
		/// </summary>
		public const byte macdValues = 0;
		public const byte shortEMAs = 1;
		public const byte longEMAs = 2;
        
		public override void InitializeCache()
		{
			this.Cache.Add(MacdIndicatorBase.macdValues, new IndicatorCacheCollection());
			this.Cache.Add(MacdIndicatorBase.shortEMAs, new IndicatorCacheCollection());
			this.Cache.Add(MacdIndicatorBase.longEMAs, new IndicatorCacheCollection());
		}
		
		public static readonly RadProperty SignalPeriodProperty = RadProperty.Register(
			"SignalPeriod", typeof(int), typeof(MacdIndicatorBase),
			new RadPropertyMetadata(1));
        
		public int SignalPeriod
		{
			get
			{
				return (int)base.GetValue(SignalPeriodProperty);
			}
			set
			{
				// Values below 1 are clamped to 1, which keeps the averaging divisors positive.
				this.SetValue(SignalPeriodProperty, Math.Max(1, value));
			}
		}
	
		public override double GetProcessedValue(int currentIndex)
		{
			// Each computed value is also stored under macdValues, where the inner indicator's
			// signal calculation looks it up.
			double val = this.CalculateMacdValue(currentIndex, this.LongPeriod, this.ShortPeriod);
			this.Cache[MacdIndicatorBase.macdValues].Add(currentIndex, val);
			return val;
		}
		
		protected double CalculateMacdValue(int currentIndex, int longPeriod, int shortPeriod)
		{
			IndicatorValueDataPoint dataPoint = this.DataPoints[currentIndex] as IndicatorValueDataPoint;
			
			double value = dataPoint.BaseValue;

			double longMA = 0d;
			double shortMA = 0d;

			if (this.Cache[MacdIndicatorBase.longEMAs].Contains(currentIndex))
			{
				longMA = this.Cache[MacdIndicatorBase.longEMAs][currentIndex];
			}
			else
			{
				// Until a full period of points exists, the EMA is seeded with a simple average of
				// the points available so far.
				if (currentIndex < longPeriod)
				{
					longMA = this.CalculateCurrentValue(currentIndex, longPeriod);
				}
				else
				{
					// Reads the EMA cached for the previous index, so that index must already have
					// been calculated.
					int indexPrev = Math.Max(0, currentIndex - 1);
					longMA = ExponentialMovingAverageIndicator.CalculateCurrentValue(
						false, longPeriod, value, this.Cache[MacdIndicatorBase.longEMAs][indexPrev]);
				}
				this.Cache[MacdIndicatorBase.longEMAs].Add(currentIndex, longMA);
			}

			if (this.Cache[MacdIndicatorBase.shortEMAs].Contains(currentIndex))
			{
				shortMA = this.Cache[MacdIndicatorBase.shortEMAs][currentIndex];
			}
			else
			{
				if (currentIndex < shortPeriod)
				{
					shortMA = this.CalculateCurrentValue(currentIndex, shortPeriod);
				}
				else
				{
					int indexPrev = Math.Max(0, currentIndex - 1);
					shortMA = ExponentialMovingAverageIndicator.CalculateCurrentValue(
						false, shortPeriod, value, this.Cache[MacdIndicatorBase.shortEMAs][indexPrev]);
				}
				this.Cache[MacdIndicatorBase.shortEMAs].Add(currentIndex, shortMA);
			}
			// Example: a short EMA of 10.5 minus a long EMA of 10.2 gives a MACD of 0.3.
			double res = shortMA - longMA;
			return res;
		}
		
		protected virtual double CalculateCurrentValue(int currentIndex, int period)
		{
			double value = 0d;
			// Walks backwards over at most period points and stops at index 0. Example: index 1
			// with period 3 adds points 1 and 0 and divides by min(2, 3) = 2.
			for (int i = currentIndex; i > currentIndex - period; i--)
			{
				if (i < 0)
				{
					break;
				}
				
				value += (this.DataPoints[i] as IndicatorValueDataPoint).BaseValue;
			}
			
			value = value / Math.Min(currentIndex + 1, period);
			return value;
		}
	}

	public class MacdIndicator : MacdIndicatorBase, IParentIndicator
	{
		private MacdInnerIndicator childIndicator;

		public MacdIndicator()
		{
			// The child gets a back-reference, through which it reads this indicator's cached MACD
			// values.
			this.childIndicator = new MacdInnerIndicator(this);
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
		
		protected override void OnAttached(UIChartElement parent)
		{
			base.OnAttached(parent);
			this.childIndicator.Attach(parent);
		}
		
		protected override void OnDettached()
		{
			base.OnDettached();
			this.childIndicator.Dettach();
		}
		    	
		protected override void OnNotifyPropertyChanged(PropertyChangedEventArgs e)
		{
			// Forwards each changed data-binding or period property to the child, so both
			// indicators stay configured alike.
			base.OnNotifyPropertyChanged(e);
			if (e.PropertyName == "DataSource")
			{
				this.childIndicator.DataSource = this.DataSource;
			}
			if (e.PropertyName == "CategoryMember")
			{
				this.childIndicator.CategoryMember = this.CategoryMember;
			}
			if (e.PropertyName == "ValueMember")
			{
				this.childIndicator.ValueMember = this.ValueMember;
			}
			if (e.PropertyName == "ShortPeriod")
			{
				this.childIndicator.ShortPeriod = this.ShortPeriod;
			}
			if (e.PropertyName == "LongPeriod")
			{
				this.childIndicator.LongPeriod = this.LongPeriod;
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

	public class MacdInnerIndicator : MacdIndicatorBase, IChildIndicator
	{
        /// <summary>
        /// Extends the base keys 0 to 2 with a slot for the signal line's EMAs.
        /// </summary>
        public const byte signalEMAs = 3;
        
		private MacdIndicator owner;
		
		#region IChildIndicator Members

		public MacdInnerIndicator(MacdIndicator owner)
		{
			this.owner = owner;
		}

		public IndicatorBase OwnerIndicator
		{
			get { return owner; }
		}

		#endregion

		public override void InitializeCache()
		{
			base.InitializeCache();
			this.Cache.Add(MacdInnerIndicator.signalEMAs, new IndicatorCacheCollection());
		}

		public override double GetProcessedValue(int currentIndex)
		{
			double val = 0d;
			val = this.CalculateSignal(currentIndex, this.SignalPeriod);
			return val;
		}
		
		protected double CalculateSignal(int currentIndex, int signalPeriod)
		{
			double longMA = 0d;
			
			if (this.Cache[MacdInnerIndicator.signalEMAs].Contains(currentIndex))
			{
				longMA = this.Cache[MacdInnerIndicator.signalEMAs][currentIndex];
			}
			else
			{
				// Until signalPeriod MACD values exist, the signal is the simple average of the
				// owner's cached MACD values so far. After that it is an EMA step from the
				// previous cached signal.
				if (currentIndex < signalPeriod)
				{
					longMA = this.CalculateCurrentValue1(currentIndex, signalPeriod);
				}
				else
				{
					int indexPrev = Math.Max(0, currentIndex - 1);
					// Needs the owner's MACD value at currentIndex, so the owner must already have
					// processed this index.
					longMA = ExponentialMovingAverageIndicator.CalculateCurrentValue(
						false,
						signalPeriod, 
						(this.OwnerIndicator as MacdIndicatorBase).Cache[MacdIndicatorBase.macdValues][currentIndex],
						this.Cache[MacdInnerIndicator.signalEMAs][indexPrev]);
				}
				this.Cache[MacdInnerIndicator.signalEMAs].Add(currentIndex, longMA);
			}
			
			return longMA;
		}
		
		protected double CalculateCurrentValue1(int currentIndex, int period)
		{
			double value = 0d;
			// Same backward window as CalculateCurrentValue, but it sums the owner's cached MACD
			// values instead of base values.
			for (int i = currentIndex; i > currentIndex - period; i--)
			{
				if (i < 0)
				{
					break;
				}
				
				value += (this.OwnerIndicator as MacdIndicatorBase).Cache[MacdIndicatorBase.macdValues][i];
			}
			
			value = value / Math.Min(currentIndex + 1, period);
			return value;
		}
	}
}
