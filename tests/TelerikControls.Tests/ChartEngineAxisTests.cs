/*
 * Lays out bare engine models without a control. Layout puts the axis models into a
 * CartesianChartAreaModel, attaches every series to both axes and arranges the area in a 400×300
 * rectangle. After that, ActualRange, ActualMajorStep, the ticks and the labels can be read. Bars
 * builds a bar series whose categories are C0, C1, …, and Range prints a numeric axis as "min..max
 * step s". Other test classes reuse Layout and Bars.
 */
using System;
using System.Linq;
using Telerik.Charting;
using Xunit;

namespace TelerikControls.Tests
{
    /// <summary>
    /// The range, step and ticks the axis models make of the data of a laid-out area.
    /// </summary>
    public class ChartEngineAxisTests
    {
        /// <summary>
        /// The axes are given to the area first, then every series is attached to both of them, and
        /// Arrange runs last on the fixed 400×300 rectangle. The layout numbers asserted elsewhere,
        /// such as the height 300, come from that rectangle.
        /// </summary>
        internal static CartesianChartAreaModel Layout(AxisModel x, AxisModel y, params ChartSeriesModel[] series)
        {
            CartesianChartAreaModel area = new CartesianChartAreaModel();
            area.SetAxis(x, AxisType.First);
            area.SetAxis(y, AxisType.Second);
            foreach (ChartSeriesModel model in series)
            {
                ((ISeriesModelWithAxes)model).AttachAxis(x, AxisType.First);
                ((ISeriesModelWithAxes)model).AttachAxis(y, AxisType.Second);
                area.Series.Add(model);
            }

            area.Arrange(new RadRect(0, 0, 400, 300), true);
            return area;
        }

        internal static BarSeriesModel Bars(params double?[] values)
        {
            BarSeriesModel bars = new BarSeriesModel();
            for (int i = 0; i < values.Length; i++)
            {
                // A null value still adds a point; each point's category is "C" plus its index, so
                // the labels read C0, C1, ….
                bars.DataPoints.Add(new CategoricalDataPoint(values[i], "C" + i));
            }

            return bars;
        }

        private static string Range(LinearAxisModel axis)
        {
            // Prints, for example, "0..60 step 10".
            return axis.ActualRange.Minimum + ".." + axis.ActualRange.Maximum + " step " + axis.ActualMajorStep;
        }

        /// <summary>
        /// The range reaches down to zero and rounds up to a multiple of the step. For example,
        /// 12..50 gives 0..60 step 10, and -30..45 gives -40..60 step 20. A single 7 gives 0..8
        /// step 1, and three equal 3s give 0..3.5 step 0.5.
        /// </summary>
        [Theory]
        [InlineData(new double[] { 12, 35, 50, 20 }, "0..60 step 10")]
        [InlineData(new double[] { -30, 45 }, "-40..60 step 20")]
        [InlineData(new double[] { 7 }, "0..8 step 1")]
        [InlineData(new double[] { 3, 3, 3 }, "0..3.5 step 0.5")]
        [InlineData(new double[] { 0.12, 0.9 }, "0..1 step 0.2")]
        public void NumericalAxisRangeReachesTheOriginAndRoundsOutToANiceStep(double[] values, string expected)
        {
            LinearAxisModel y = new LinearAxisModel();
            Layout(new CategoricalAxisModel(), y, Bars(values.Select(v => (double?)v).ToArray()));

            Assert.Equal(expected, Range(y));
            // The first and last ticks lie exactly on the range ends.
            Assert.Equal(y.ActualRange.Minimum, (double)y.Ticks.First().Value);
            Assert.Equal(y.ActualRange.Maximum, (double)y.Ticks.Last().Value);
        }

        [Fact]
        public void NumericalAxisKeepsMinimumMaximumAndStepSetByTheUser()
        {
            LinearAxisModel y = new LinearAxisModel();
            y.Minimum = 5;
            y.Maximum = 45;
            y.MajorStep = 20;
            Layout(new CategoricalAxisModel(), y, Bars(12, 35, 50, 20));

            Assert.Equal("5..45 step 20", Range(y));
            // Stepping by 20 from 5 gives 5, 25 and 45; tick values are decimals, which is why the
            // expected array is decimal[].
            Assert.Equal(new decimal[] { 5, 25, 45 }, y.Ticks.Select(t => t.Value).ToArray());
        }

        [Fact]
        public void NumericalAxisSkipsEmptyPointsAndHasADefaultRangeWithoutData()
        {
            LinearAxisModel y = new LinearAxisModel();
            // Both null and NaN become empty points, so only the 4 shapes the range, giving 0..5
            // step 1.
            BarSeriesModel bars = Bars(4, null, double.NaN);
            Layout(new CategoricalAxisModel(), y, bars);

            Assert.Equal("0..5 step 1", Range(y));
            Assert.True(bars.DataPoints[1].IsEmpty);
            Assert.True(bars.DataPoints[2].IsEmpty);

            LinearAxisModel empty = new LinearAxisModel();
            // With no points at all, the axis falls back to 0..1 step 0.2.
            Layout(new CategoricalAxisModel(), empty, Bars());
            Assert.Equal("0..1 step 0.2", Range(empty));
        }

        /// <summary>
        /// There are four categories. BetweenTicks puts ticks on quarters with labels in the middle
        /// of each slot. OnTicks spreads four ticks over three intervals, with labels on them.
        /// OnTicksPadded puts both ticks and labels at the slot centres.
        /// </summary>
        [Theory]
        [InlineData(AxisPlotMode.BetweenTicks, "0 0.25 0.5 0.75 1", "0.125 0.375 0.625 0.875")]
        [InlineData(AxisPlotMode.OnTicks, "0 0.333 0.667 1", "0 0.333 0.667 1")]
        [InlineData(AxisPlotMode.OnTicksPadded, "0.125 0.375 0.625 0.875", "0.125 0.375 0.625 0.875")]
        public void CategoricalAxisPlacesTicksAndCategoriesByPlotMode(AxisPlotMode mode, string ticks, string labels)
        {
            CategoricalAxisModel x = new CategoricalAxisModel();
            x.PlotMode = mode;
            BarSeriesModel bars = Bars(1, 2, 3, 4);
            RadRect plot = Layout(x, new LinearAxisModel(), bars).PlotArea.LayoutSlot;

            Assert.Equal(ticks, string.Join(" ", x.Ticks.Select(t => t.NormalizedValue.ToString("0.###"))));
            // Each label's X is given as a fraction of the plot's width, measured from the plot's
            // left edge.
            Assert.Equal(labels, string.Join(" ", x.Labels.Select(l => ((l.LayoutSlot.X - plot.X) / plot.Width).ToString("0.###"))));
            Assert.Equal("C0 C1 C2 C3", string.Join(" ", x.Labels.Select(l => l.Content)));
            for (int i = 0; i < 4; i++)
            {
                // Each label is within one pixel of its bar's horizontal centre.
                Assert.InRange(x.Labels[i].LayoutSlot.X - (bars.DataPoints[i].LayoutSlot.X + bars.DataPoints[i].LayoutSlot.Width / 2), -1, 1);
            }
        }

        /// <summary>
        /// Unit 0 steps by days, 1 by months and 2 by hours. Ten days give a 2-day step, 24 months
        /// give a 6-month step with no time part, and 49 hours give a 12-hour step.
        /// </summary>
        [Theory]
        [InlineData(10, 0, "2.00:00:00", 0, "01-01 01-03 01-05 01-07 01-09")]
        [InlineData(24, 1, "00:00:00", 6, "2024-01 2024-07 2025-01 2025-07")]
        [InlineData(49, 2, "12:00:00", 0, "01-01 00 01-01 12 01-02 00 01-02 12 01-03 00")]
        public void DateTimeAxisChoosesAWholeStepForTheRange(int count, int unit, string stepTime, int stepMonths, string labels)
        {
            DateTimeContinuousAxisModel x = new DateTimeContinuousAxisModel();
            PointSeriesModel line = new PointSeriesModel();
            DateTime start = new DateTime(2024, 1, 1);
            for (int i = 0; i < count; i++)
            {
                DateTime date = unit == 0 ? start.AddDays(i) : unit == 1 ? start.AddMonths(i) : start.AddHours(i);
                line.DataPoints.Add(new CategoricalDataPoint(i, date));
            }

            Layout(x, new LinearAxisModel(), line);

            string format = unit == 0 ? "MM-dd" : unit == 1 ? "yyyy-MM" : "MM-dd HH";
            // TimeSpan's default format prints two days as "2.00:00:00".
            Assert.Equal(stepTime, x.MajorStepTime.ToString());
            Assert.Equal(stepMonths, x.MajorStepMonths);
            Assert.Equal(labels, string.Join(" ", x.Labels.Select(l => ((DateTime)l.Content).ToString(format))));
        }
    }
}
