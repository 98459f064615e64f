/*
 * Builds charts with several axes, exports each to an image so that layout runs, then checks tick
 * values, formatted labels and layout slots, and reads pixels of the exported bitmap to see where
 * scale-break markers and clipped labels are drawn. Each test attaches its axes and series, adds
 * the series to a RadChartView and only then calls ExportToImage. The assertions read the axis
 * models afterwards, so they rely on that export having laid the chart out. Ticks flattens an axis
 * into one comparable string.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Telerik.Charting;
using Telerik.WinControls.UI;
using Xunit;

namespace TelerikControls.Tests
{
    /// <summary>
    /// The axes of an exported chart: their sides, ranges, steps, breaks, label formats and rows.
    /// </summary>
    public class ChartAxesTests
    {
        /// <summary>
        /// Joins the tick values in model order with single spaces, so a whole axis compares as one
        /// string such as "10 25 40 55".
        /// </summary>
        private static string Ticks(Axis axis)
        {
            return string.Join(" ", axis.Model.Ticks.Select(t => t.Value));
        }

        [Fact]
        public void AxesOnBothSidesKeepTheirRangeStepBreaksFormatAndLabelRows()
        {
            BarSeries bars = new BarSeries();
            // growth is kept out of the legend, which the legend count near the end depends on.
            LineSeries line = new LineSeries(), growth = new LineSeries { IsVisibleInLegend = false };
            DateTime day = new DateTime(2024, 3, 1);
            for (int i = 0; i < 12; i++)
            {
                // Bar values run 12, 15, … 45 in steps of 3, all inside the fixed 10..55 range of
                // the weight axis.
                bars.DataPoints.Add(new CategoricalDataPoint(12 + i * 3, day.AddDays(i)));
                // The first six values are 0, 8, … 40 and the rest 256..261, so the data jumps
                // from below 50 to above 250, the span the right axis breaks out.
                line.DataPoints.Add(new CategoricalDataPoint(i < 6 ? 8 * i : 250 + i, day.AddDays(i)));
                // Values are 10^(i/3): i = 0 gives 1, i = 3 gives 10, i = 9 gives 1000 and i = 11
                // about 4642, so the logarithmic axis ends at the decade 10000.
                growth.DataPoints.Add(new CategoricalDataPoint(Math.Pow(10, i / 3.0), day.AddDays(i)));
            }

            // MultiLine fit mode lets crowded date labels take stacked rows, which the last three
            // assertions check.
            DateTimeCategoricalAxis days = new DateTimeCategoricalAxis { LabelFitMode = AxisLabelFitMode.MultiLine };
            // With the last label hidden, the tick at 55 stays but the labels stop at 40.0 kg; the
            // minimum and maximum are set on the model directly.
            LinearAxis weight = new LinearAxis { AxisType = AxisType.Second, MajorStep = 15, LabelFormat = "{0:0.0} kg", Title = "Weight", LastLabelVisibility = AxisLastLabelVisibility.Hidden };
            ((LinearAxisModel)weight.Model).Minimum = 10;
            ((LinearAxisModel)weight.Model).Maximum = 55;
            // This axis has no fixed range; its break from 50 to 250 removes the empty stretch
            // between the two groups of line values.
            LinearAxis right = new LinearAxis { AxisType = AxisType.Second, HorizontalLocation = AxisHorizontalLocation.Right };
            right.Model.ScaleBreaks.Add(new AxisScaleBreak("gap", 50, 250));
            // All three series share one date axis, so only their vertical axes differ.
            bars.HorizontalAxis = line.HorizontalAxis = growth.HorizontalAxis = days;
            bars.VerticalAxis = weight;
            line.VerticalAxis = right;
            growth.VerticalAxis = new LogarithmicAxis { AxisType = AxisType.Second };

            RadChartView chart = new RadChartView();
            chart.Series.Add(bars);
            chart.Series.Add(line);
            chart.Series.Add(growth);
            // The export lays the chart out at 500×350; the image stream is discarded and only the
            // resulting layout is read.
            chart.ExportToImage(new MemoryStream(), new Size(500, 350));

            // 10 to 55 in steps of 15 gives exactly four ticks.
            Assert.Equal("10 25 40 55", Ticks(weight));
            // Each label goes through the "{0:0.0} kg" format; 55 has no label because the last
            // one is hidden.
            Assert.Equal("10.0 kg 25.0 kg 40.0 kg", string.Join(" ", weight.Model.Labels.Select(l => weight.GetFormattedLabelContent(l))));
            // Ticks run 0..50 in steps of 10 and resume at 250..300; none fall inside the break.
            Assert.Equal("0 10 20 30 40 50 250 260 270 280 290 300", Ticks(right));
            Assert.Equal("1 10 100 1000 10000", Ticks(growth.VerticalAxis));
            // The first date label uses the current culture's short date pattern "d".
            Assert.Equal(day.ToString("d"), days.GetFormattedLabelContent(days.Model.Labels[0]));

            // Both left axes stand left of the plot side by side, the third right of it.
            RadRect plot = chart.GetArea<CartesianArea>().AreaModel.PlotArea.LayoutSlot;
            // Which of the two left axes is inner is not fixed here, so the checks below use Max
            // and Min rather than naming one.
            RadRect inner = weight.Model.LayoutSlot, outer = growth.VerticalAxis.Model.LayoutSlot;
            Assert.Equal(plot.X, Math.Max(inner.Right, outer.Right));
            // Together with the line above, this means the two left axes sit flush with each other
            // and with the plot, with no gap.
            Assert.Equal(Math.Min(inner.X, outer.X) + inner.Width + outer.Width, plot.X);
            Assert.Equal(plot.Right, right.Model.LayoutSlot.X);
            RadRect title = weight.TitleElement.GetLayoutSlot();
            // The title is laid out wider than it is tall and with a nonzero height.
            Assert.True(title.Width > title.Height && title.Height > 0, "the title has no room");

            // A series kept out of the legend is not listed there.
            Assert.Equal(2, chart.ChartElement.LegendElement.Items.Count);

            // The crowded dates take three rows in turn.
            RadRect first = days.Model.Labels[0].LayoutSlot, second = days.Model.Labels[1].LayoutSlot;
            // The second label starts exactly where the first one ends, one row lower.
            Assert.Equal(first.Bottom, second.Y);
            // Label 3 is back on the first row, so the labels cycle through three rows: 0, 1, 2,
            // 0, …
            Assert.Equal(first.Y, days.Model.Labels[3].LayoutSlot.Y);
            // The axis extends below the plot by its tick length plus three label rows, compared
            // to whole units.
            Assert.Equal(plot.Bottom + days.TickLength + 3 * first.Height, days.Model.LayoutSlot.Bottom, 0);
        }

        [Fact]
        public void ScaleBreaksOfCategoricalAndDateTimeAxesTakeASlotAndAreDrawnThere()
        {
            DateTime day = new DateTime(2024, 1, 1);
            CategoricalAxis letters = new CategoricalAxis { ScaleBreakBackColor = Color.Red };
            DateTimeContinuousAxis dates = new DateTimeContinuousAxis { ScaleBreakBackColor = Color.Red };
            // The categorical break runs from "B" to "E"; the labels checked at the end show that
            // C and D are cut out.
            letters.Model.ScaleBreaks.Add(new AxisScaleBreak("cut", "B", "E"));
            // The date break runs from day 6 to day 25, so the point on day 10 falls inside it.
            dates.Model.ScaleBreaks.Add(new AxisScaleBreak("cut", day.AddDays(6), day.AddDays(25)));
            // Only index 3 (day 10) lies in the date break, just as index 3 ("D") lies in the
            // category break.
            int[] days = { 0, 1, 2, 10, 26, 27, 28 };
            foreach (CartesianAxis axis in new CartesianAxis[] { letters, dates })
            {
                BarSeries bars = new BarSeries { HorizontalAxis = axis };
                for (int i = 0; i < 7; i++)
                {
                    // The cast to object gives both branches of the conditional one type, a
                    // one-letter string or a date.
                    bars.DataPoints.Add(new CategoricalDataPoint(10 + i, axis == letters ? (object)"ABCDEFG".Substring(i, 1) : day.AddDays(days[i])));
                }

                // The control is as large as the image, so it is laid out again as it was drawn.
                RadChartView chart = new RadChartView { Size = new Size(500, 300) };
                chart.Series.Add(bars);
                Bitmap image;
                using (MemoryStream stream = new MemoryStream())
                {
                    chart.ExportToImage(stream, new Size(500, 300));
                    image = new Bitmap(stream);
                }

                // What the break cuts out lies outside the axis; one tick marks the break, and the
                // marker fills the middle of its slot.
                Assert.False(bars.DataPoints[3].IsInPlotRange);
                // Exactly one tick is flagged by scaleBreakTick; together with its next tick it
                // bounds the slot the break takes.
                AxisTickModel mark = axis.Model.Ticks.Single(t => t.scaleBreakTick);
                RadRect plot = chart.GetArea<CartesianArea>().AreaModel.PlotArea.LayoutSlot;
                RadRect viewport = chart.View.Viewport;
                // Samples the pixel halfway between the break tick and the tick after it, at the
                // plot's vertical centre, shifted into image coordinates by the viewport; the +
                // 0.5 rounds to the nearest pixel.
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel((int)(viewport.X + (mark.LayoutSlot.X + mark.next.LayoutSlot.X) / 2 + 0.5), (int)(viewport.Y + plot.Center.Y)).ToArgb());
            }

            // C and D are dropped, and the labels resume at E.
            Assert.Equal("A B E F G", string.Join(" ", letters.Model.Labels.Select(l => l.Content)));
            // Labels step by two days, and everything from 1/6 to 1/25 is skipped, so 1/5 is
            // followed by 1/27.
            Assert.Equal("1/1 1/3 1/5 1/27 1/29", string.Join(" ", dates.Model.Labels.Select(l => ((DateTime)l.Content).ToString("M/d"))));
        }

        [Fact]
        public void LastLabelClipCutsTheLastLabelAtTheEdgeOfTheView()
        {
            // Clip mode draws the last label cut off at the view edge rather than hiding or
            // shifting it.
            LineSeries line = new LineSeries { HorizontalAxis = new CategoricalAxis { LastLabelVisibility = AxisLastLabelVisibility.Clip } };
            // The last category is long, so its label would run past the right edge of a 400-pixel
            // chart.
            foreach (string day in new[] { "Monday", "Tuesday", "Saturday and Sunday" })
            {
                line.DataPoints.Add(new CategoricalDataPoint(day.Length, day));
            }

            RadChartView chart = new RadChartView { Size = new Size(400, 200) };
            chart.Series.Add(line);
            Bitmap image;
            using (MemoryStream stream = new MemoryStream())
            {
                chart.ExportToImage(stream, new Size(400, 200));
                image = new Bitmap(stream);
            }

            // The last label is drawn up to the right edge of the view and no further.
            RadRect view = chart.View.Viewport, label = line.HorizontalAxis.Model.Labels[2].LayoutSlot;
            // A column counts as inked if any pixel within the last label's rows, shifted by the
            // viewport, has a brightness below 0.5.
            Func<int, bool> inked = x => Enumerable.Range((int)(view.Y + label.Y), (int)label.Height).Any(y => image.GetPixel(x, y).GetBrightness() < 0.5);
            // Three pixels inside the right edge, the label still shows ink.
            Assert.True(inked((int)view.Right - 3));
            // No column from one past the view's right edge to the image's edge has any ink.
            Assert.False(Enumerable.Range((int)view.Right + 1, image.Width - (int)view.Right - 1).Any(inked));
        }
    }
}
