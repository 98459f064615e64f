/*
 * Computes a weighted moving average of base values over the last Period points, giving the newest
 * point the largest weight; near index 0 the window shrinks to the points available.
 */
namespace Telerik.WinControls.UI
{
	using System;
	using Telerik.Charting;

	public class WeightedMovingAverageIndicator : ValuePeriodIndicatorBase
	{
		public override double GetProcessedValue(int currentIndex)
		{
			int period = Math.Min(currentIndex + 1, this.Period);
			double value = 0d;
			int start = Math.Max(currentIndex - this.Period + 1, 0);
			for (int i = start; i <= currentIndex; i++)
			{
				double? v = (this.DataPoints[i] as IndicatorValueDataPoint).BaseValue;
				if (v.HasValue)
				{
					value += (double)v * (i - start + 1);
				}
			}
			
			// Example: index 1 with Period 3 uses weights 1 and 2 on indices 0 and 1 and divides
			// by 2 × 3 / 2 = 3.
			double result = value / (period * (period + 1) / 2);
			
			return result;
		}
	}
}
