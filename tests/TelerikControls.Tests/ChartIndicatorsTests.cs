using System.ComponentModel;
using System.Linq;
using Telerik.Charting;
using Telerik.WinControls.UI;
using Xunit;

namespace TelerikControls.Tests
{
    /// <summary>
    /// Financial indicators bound to a list of daily bars, against values worked out by hand.
    /// </summary>
    public class ChartIndicatorsTests
    {
        public class Bar
        {
            public string Day { get; set; }
            public double High { get; set; }
            public double Low { get; set; }
            public double Close { get; set; }
        }

        static BindingList<Bar> Bars()
        {
            double[,] v = { { 12, 9, 11 }, { 13, 10, 12 }, { 14, 11, 13 }, { 13, 10, 10 }, { 12, 8, 9 }, { 11, 8, 11 }, { 15, 11, 14 }, { 16, 13, 15 } };
            BindingList<Bar> bars = new BindingList<Bar>();
            for (int i = 0; i < v.GetLength(0); i++)
            {
                bars.Add(new Bar { Day = "d" + i, High = v[i, 0], Low = v[i, 1], Close = v[i, 2] });
            }

            return bars;
        }

        static double[] Values(IndicatorBase indicator)
        {
            return indicator.DataPoints.Cast<CategoricalDataPoint>().Select(p => System.Math.Round(p.Value.Value, 2)).ToArray();
        }

        static T Hlc<T>(T indicator, object bars) where T : HighLowCloseCacheIndicatorBase
        {
            indicator.DataSource = bars;
            indicator.CategoryMember = "Day";
            indicator.HighValueMember = "High";
            indicator.LowValueMember = "Low";
            indicator.CloseValueMember = "Close";
            return indicator;
        }

        [Fact]
        public void IndicatorsWorkTheirValuesOutOfTheBars()
        {
            BindingList<Bar> bars = Bars();
            var wma = new WeightedMovingAverageIndicator { Period = 3, DataSource = bars, CategoryMember = "Day", ValueMember = "Close" };
            var macd = new MacdIndicator { ShortPeriod = 2, LongPeriod = 4, SignalPeriod = 3, DataSource = bars, CategoryMember = "Day", ValueMember = "Close" };
            var fast = Hlc(new StochasticFastIndicator { MainPeriod = 3, SignalPeriod = 2 }, bars);
            var slow = Hlc(new StochasticSlowIndicator { MainPeriod = 3, SlowingPeriod = 2, SignalPeriod = 2 }, bars);
            var ultimate = Hlc(new UltimateOscillatorIndicator { Period = 2, Period2 = 3, Period3 = 4 }, bars);
            var chart = new RadChartView();
            chart.Series.AddRange(wma, macd, fast, slow, ultimate);

            // Closes weighted 1, 2, 3 over the last three bars (fewer at the start).
            Assert.Equal(new[] { 11, 11.67, 12.33, 11.33, 10, 10.17, 12.17, 14 }, Values(wma));
            // EMA(2) - EMA(4) of the closes, each seeded with the plain average; signal EMA(3) of it.
            Assert.Equal(new[] { 0, 0, 0.5, -0.67, -0.89, -0.16, 0.83, 1.07 }, Values(macd));
            Assert.Equal(new[] { 0, 0, 0.17, -0.25, -0.57, -0.37, 0.23, 0.65 }, Values(macd.ChildIndicator));
            // %K: the close within the highest high and lowest low of three bars; %D its average over two.
            double[] k = { 66.67, 75, 80, 0, 16.67, 60, 85.71, 87.5 }, d = { 66.67, 70.83, 77.5, 40, 8.33, 38.33, 72.86, 86.61 };
            Assert.Equal(k, Values(fast));
            Assert.Equal(d, Values(fast.InnerIndicator));
            // Slow %K is the fast %D; its signal is its average over two bars.
            Assert.Equal(d, Values(slow));
            Assert.Equal(new[] { 66.67, 68.75, 74.17, 58.75, 24.17, 23.33, 55.6, 79.73 }, Values(slow.InnerIndicator));
            // Buying pressure over true range (from the previous close) over 2, 3 and 4 bars, weighted 4:2:1.
            Assert.Equal(new[] { 66.67, 66.67, 66.67, 38.89, 22.23, 50.68, 74.3, 72.86 }, Values(ultimate));
        }

        [Fact]
        public void IndicatorsWorkTheirValuesOutAgainWhenPeriodsOrBarsChange()
        {
            BindingList<Bar> bars = Bars();
            var macd = new MacdIndicator { ShortPeriod = 2, LongPeriod = 4, SignalPeriod = 3, DataSource = bars, CategoryMember = "Day", ValueMember = "Close" };
            var slow = Hlc(new StochasticSlowIndicator { MainPeriod = 3, SlowingPeriod = 2, SignalPeriod = 2 }, bars);

            // The child's signal line follows its owner's new values.
            macd.ShortPeriod = 3;
            Assert.Equal(new[] { 0, 0, 0, -0.5, -0.5, -0.2, 0.23, 0.41 }, Values(macd));
            Assert.Equal(new[] { 0, 0, 0, -0.25, -0.38, -0.29, -0.03, 0.19 }, Values(macd.ChildIndicator));
            slow.MainPeriod = 2;
            Assert.Equal(new[] { 66.67, 68.75, 72.92, 56.25, 23.75, 28.75, 63.93, 81.61 }, Values(slow.InnerIndicator));

            // A bar changed in the list, and a bar added to it.
            bars[0].Close = 12;
            bars.ResetItem(0);
            bars.Add(new Bar { Day = "d8", High = 17, Low = 14, Close = 16 });
            Assert.Equal(new[] { 100, 87.5, 75, 37.5, 10, 47.5, 80.36, 82.86, 77.5 }, Values(slow));
            Assert.Equal(0.47, Values(macd)[8]);
        }
    }
}
