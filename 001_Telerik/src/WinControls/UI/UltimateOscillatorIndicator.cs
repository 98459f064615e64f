/*
 * Computes the Ultimate Oscillator from high, low and close points. One backward pass accumulates
 * buying pressure and true range over three nested windows, Period, Period2 and Period3. The three
 * pressure-to-range ratios are then combined with weights 4, 2 and 1.
 */
namespace Telerik.WinControls.UI
{
	using System;
	using Telerik.Charting;
	
	public class UltimateOscillatorIndicator : HighLowClosePeriodIndicatorBase
	{
        public static readonly RadProperty Period2Property = RadProperty.Register(
			"Period2", typeof(int), typeof(UltimateOscillatorIndicator),
			new RadPropertyMetadata(1));
        
        public static readonly RadProperty Period3Property = RadProperty.Register(
			"Period3", typeof(int), typeof(UltimateOscillatorIndicator),
			new RadPropertyMetadata(1));
        
		public int Period2
		{
			get
			{
				return (int)base.GetValue(Period2Property);
			}
			set
			{
				this.SetValue(Period2Property, Math.Max(1, value));
			}
		}

		public int Period3
		{
			get
			{
				return (int)base.GetValue(Period3Property);
			}
			set
			{
				this.SetValue(Period3Property, Math.Max(1, value));
			}
		}
		
        public override double GetProcessedValue(int currentIndex)
        {
            double cAvg1 = 0d;
            double cAvg2 = 0d;
            double cAvg3 = 0d;
            
            double trAvg1 = 0d;
            double trAvg2 = 0d;
            double trAvg3 = 0d;
            
            // Only Period3 points are visited, so the Period and Period2 sums include only points
            // inside that window.
            for (int i = currentIndex; i > currentIndex - this.Period3; i--)
            {
                if (i < 0)
                {
                    break;
                }
                
                IndicatorHlcValueDataPoint dataPoint = this.DataPoints[i] as IndicatorHlcValueDataPoint;
                double pricesClose = dataPoint.Close;
                
                // The previous point's close widens the range; the first point has no predecessor
                // and uses its own close.
                if (i > 0)
                {
                    pricesClose = (this.DataPoints[i - 1] as IndicatorHlcValueDataPoint).Close;
                }
                
                // Example: high 12, low 9 and previous close 8 give a true range of 12 − 8 = 4 and
                // a buying pressure of close − 8.
                double trueRange = Math.Max(dataPoint.High, pricesClose) - Math.Min(dataPoint.Low, pricesClose);
                double trueClose = dataPoint.Close - Math.Min(dataPoint.Low, pricesClose);

                if (i > currentIndex - this.Period)
                {
                    cAvg1 += trueClose;
                    trAvg1 += trueRange;
                }
                if (i > currentIndex - this.Period2)
                {
                    cAvg2 += trueClose;
                    trAvg2 += trueRange;
                }
                cAvg3 += trueClose;
                trAvg3 += trueRange;
            }
            
            // Each ratio's numerator and denominator are divided by the same count, so the
            // averaging leaves the ratios unchanged.
            cAvg1 = cAvg1 / Math.Min(currentIndex + 1, this.Period);
            cAvg2 = cAvg2 / Math.Min(currentIndex + 1, this.Period2);
            cAvg3 = cAvg3 / Math.Min(currentIndex + 1, this.Period3);
            
            trAvg1 = trAvg1 / Math.Min(currentIndex + 1, this.Period);
            trAvg2 = trAvg2 / Math.Min(currentIndex + 1, this.Period2);
            trAvg3 = trAvg3 / Math.Min(currentIndex + 1, this.Period3);
            
            // Example: all three ratios at 0.5 give 100 × (2 + 1 + 0.5) / 7 = 50.
            double uo = 100d * (4d * cAvg1 / trAvg1 + 2d * cAvg2 / trAvg2 + cAvg3 / trAvg3) / 7d;
            return uo;
        }
	}
}
