/*
 * LayoutPair builds two bar series from value arrays, gives both the same combine mode and lays
 * them out with ChartEngineAxisTests.Layout on a shared categorical axis and the given linear
 * axis. The tests then compare the layout slots of matching points. All results come from the
 * 400×300 area that Layout arranges.
 */
using System.Linq;
using Telerik.Charting;
using Xunit;

namespace TelerikControls.Tests
{
    /// <summary>
    /// How bar series that share their axes are clustered and stacked.
    /// </summary>
    public class ChartEngineCombineModeTests
    {
        private static BarSeriesModel[] LayoutPair(ChartSeriesCombineMode mode, LinearAxisModel y, double[] first, double[] second)
        {
            BarSeriesModel bars1 = ChartEngineAxisTests.Bars(first.Select(v => (double?)v).ToArray());
            BarSeriesModel bars2 = ChartEngineAxisTests.Bars(second.Select(v => (double?)v).ToArray());
            bars1.CombineMode = bars2.CombineMode = mode;
            ChartEngineAxisTests.Layout(new CategoricalAxisModel(), y, bars1, bars2);
            return new BarSeriesModel[] { bars1, bars2 };
        }

        [Fact]
        public void ClusteredBarsShareTheCategorySlotSideBySide()
        {
            // In the first category the values are 10 and 30, so the second bar should be three
            // times as tall.
            BarSeriesModel[] bars = LayoutPair(ChartSeriesCombineMode.Cluster, new LinearAxisModel(), new double[] { 10, 20 }, new double[] { 30, 40 });

            RadRect left = bars[0].DataPoints[0].LayoutSlot, right = bars[1].DataPoints[0].LayoutSlot;
            // The bars touch within a pixel and have equal widths.
            Assert.InRange(right.X - left.Right, -1, 1);
            Assert.InRange(right.Width - left.Width, -1, 1);
            Assert.Equal(left.Bottom, right.Bottom);
            // The height ratio is 3 to 1, with a 2-pixel tolerance for rounding.
            Assert.InRange(right.Height - 3 * left.Height, -2, 2);
        }

        [Fact]
        public void StackedBarsStartWhereTheBarBelowEndsAndTheAxisTakesTheSums()
        {
            LinearAxisModel y = new LinearAxisModel();
            // The first category sums to 10 + 30 = 40 and the second to -20 + -40 = -60.
            BarSeriesModel[] bars = LayoutPair(ChartSeriesCombineMode.Stack, y, new double[] { 10, -20 }, new double[] { 30, -40 });

            // The sums -60 and 40 fall on steps of 20, so the range grows a step on both sides.
            Assert.Equal(-80, y.ActualRange.Minimum);
            Assert.Equal(60, y.ActualRange.Maximum);
            RadRect lower = bars[0].DataPoints[0].LayoutSlot, upper = bars[1].DataPoints[0].LayoutSlot;
            // The upper bar sits directly on top of the lower one, in the same column.
            Assert.Equal(lower.Y, upper.Bottom);
            Assert.Equal(lower.X, upper.X);
            RadRect negative1 = bars[0].DataPoints[1].LayoutSlot, negative2 = bars[1].DataPoints[1].LayoutSlot;
            // Negative values stack downward: the second negative bar hangs below the first.
            Assert.Equal(negative1.Bottom, negative2.Y);
            // Negative stacks start at the baseline where positive stacks begin, at zero.
            Assert.Equal(lower.Bottom, negative1.Y);
        }

        [Fact]
        public void StackedTo100PercentFillsTheWholeAxisWithTheShares()
        {
            LinearAxisModel y = new LinearAxisModel();
            // Both categories split 25 % and 75 % despite their different sizes, so each stack
            // fills 0..100.
            BarSeriesModel[] bars = LayoutPair(ChartSeriesCombineMode.Stack100, y, new double[] { 10, 1 }, new double[] { 30, 3 });

            Assert.Equal(0, y.ActualRange.Minimum);
            Assert.Equal(100, y.ActualRange.Maximum);
            for (int i = 0; i < 2; i++)
            {
                RadRect lower = bars[0].DataPoints[i].LayoutSlot, upper = bars[1].DataPoints[i].LayoutSlot;
                Assert.InRange(upper.Height - 3 * lower.Height, -2, 2);
                Assert.Equal(lower.Y, upper.Bottom);
                // 300 is the area height given by Layout, and the axis ticks take MajorTickLength
                // below the plot.
                Assert.Equal(300 - y.MajorTickLength, lower.Bottom, 0);
            }
        }
    }
}
