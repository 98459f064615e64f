/*
 * Lays out several chart series by exporting a chart to an image, then compares each data point's
 * layout slot, to within one pixel, with the position its axis gives for the value. Export is the
 * shared entry point: it adds the series to a new chart and renders it to a discarded stream,
 * which is what fills in the layout slots. One test reads the rendered pixels to see whether a
 * line crosses a hidden point. The last test lays out bare models through
 * ChartEngineAxisTests.Layout, with no control at all.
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
    /// Categorical and scatter series of an exported chart, placed on the values of their axes.
    /// </summary>
    public class ChartSeriesTests
    {
        /// <summary>
        /// No size is set on the chart, so the 400x300 export size drives the layout. The stream is
        /// never read back.
        /// </summary>
        private static RadChartView Export(params ChartSeries[] series)
        {
            RadChartView chart = new RadChartView();
            foreach (ChartSeries item in series)
            {
                chart.Series.Add(item);
            }

            chart.ExportToImage(new MemoryStream(), new Size(400, 300));
            return chart;
        }

        /// <summary>
        /// Assumes that the series child at index is a data point element whose first child is its
        /// label. Either cast throws otherwise.
        /// </summary>
        private static string LabelText(ChartSeries series, int index)
        {
            return ((LabelElement)((DataPointElement)series.Children[index]).Children[0]).Text;
        }

        [Fact]
        public void CategoricalSeriesSpanTheirValuesAndLabelThem()
        {
            WaterfallSeries waterfall = new WaterfallSeries();
            RangeBarSeries range = new RangeBarSeries { ShowLabels = true };
            OhlcSeries ohlc = new OhlcSeries { ShowLabels = true };
            HlcSeries hlc = new HlcSeries();
            double[] steps = { 50, 20, -30, 0, 15 };
            for (int i = 0; i < steps.Length; i++)
            {
                // The first flag is true only for index 3, the point the test treats as the
                // summary. Its step value of 0 is the value it is given.
                waterfall.DataPoints.Add(new WaterfallDataPoint(steps[i], i == 3, false, "c" + i));
                // High is 10i + 20 and low is 10i - 5. For i = 2 that is 40 and 15, the values the
                // bar edges and its label "15 - 40" are checked against.
                range.DataPoints.Add(new RangeDataPoint(10 * i + 20, 10 * i - 5, "c" + i));
                // Only the fourth argument varies (20 + i). For i = 4 it is 24, the label checked
                // below.
                ohlc.DataPoints.Add(new OhlcDataPoint(10, 30, 5, 20 + i, "c" + i));
                // For i = 2 the first value is -12, the box's top, and -30 is its bottom.
                hlc.DataPoints.Add(new HlcDataPoint(-10 - i, -30, -20, "c" + i));
            }

            Export(waterfall, range, ohlc, hlc);

            // Each step runs from the total before it to the total after it; the summary from 0.
            double[] from = { 0, 50, 70, 0, 40 }, to = { 50, 70, 40, 40, 55 };
            for (int i = 0; i < steps.Length; i++)
            {
                RadRect slot = waterfall.DataPoints[i].LayoutSlot;
                // Min and Max are taken because a falling step such as 70 to 40 has its top at the
                // earlier total. Screen Y grows downward, so Bottom meets the smaller value and Y
                // meets the larger.
                Assert.InRange(slot.Bottom - waterfall.VerticalAxis.GetLocationOfValue(Math.Min(from[i], to[i])), -1, 1);
                Assert.InRange(slot.Y - waterfall.VerticalAxis.GetLocationOfValue(Math.Max(from[i], to[i])), -1, 1);
            }

            // The summary runs back from its total, where the connection to the next bar starts.
            WaterfallDataPoint summary = (WaterfallDataPoint)waterfall.DataPoints[3];
            // A normalized From above To means the plot is stored from the total down towards 0,
            // not upward.
            Assert.True(summary.NumericalPlot.NormalizedFrom > summary.NumericalPlot.NormalizedTo);

            RadRect bar = range.DataPoints[2].LayoutSlot;
            Assert.InRange(bar.Y - range.VerticalAxis.GetLocationOfValue(40), -1, 1);
            Assert.InRange(bar.Bottom - range.VerticalAxis.GetLocationOfValue(15), -1, 1);
            // The label lists low before high, unlike the constructor's order.
            Assert.Equal("15 - 40", LabelText(range, 2));
            Assert.Equal("24", LabelText(ohlc, 4));

            // A box below the origin runs from its high down to its low.
            RadRect box = hlc.DataPoints[2].LayoutSlot;
            Assert.InRange(box.Y - hlc.VerticalAxis.GetLocationOfValue(-12), -1, 1);
            Assert.InRange(box.Bottom - hlc.VerticalAxis.GetLocationOfValue(-30), -1, 1);
        }

        [Fact]
        public void ScatterSeriesPlaceTheirPointsOnBothLinearAxes()
        {
            ScatterLineSeries line = new ScatterLineSeries();
            BubbleSeries bubbles = new BubbleSeries();
            BezierSeries bezier = new BezierSeries();
            double[] x = { -4, 2.5, 7, 11, 19 }, y = { 3.2, -1.5, 6.8, 4.4, 2 };
            for (int i = 0; i < x.Length; i++)
            {
                line.DataPoints.Add(new ScatterDataPoint(x[i], y[i]));
                bubbles.DataPoints.Add(new BubbleDataPoint(x[i], y[i], i + 1));
                bezier.DataPoints.Add(new BezierDataPoint(x[i], y[i], x[i] - 1, y[i] + 8, x[i] + 1, y[i] - 8));
            }

            Export(line, bubbles, bezier);

            CartesianAxis horizontal = line.HorizontalAxis, vertical = line.VerticalAxis;
            Assert.IsType<LinearAxis>(horizontal);
            Assert.IsType<LinearAxis>(vertical);
            for (int i = 0; i < x.Length; i++)
            {
                // Scatter points are matched by the slot's top-left corner and bubbles by the
                // slot's centre, so both must coincide.
                RadPoint point = line.DataPoints[i].LayoutSlot.Location, bubble = bubbles.DataPoints[i].LayoutSlot.Center;
                Assert.InRange(point.X - horizontal.GetLocationOfValue(x[i]), -1, 1);
                Assert.InRange(point.Y - vertical.GetLocationOfValue(y[i]), -1, 1);
                Assert.InRange(bubble.X - point.X, -1, 1);
                Assert.InRange(bubble.Y - point.Y, -1, 1);
                // Width is 10 per unit of the third constructor argument. The bubble at i = 0,
                // with size 1, is 10 wide; the one at i = 4, with size 5, is 50 wide.
                Assert.InRange(bubbles.DataPoints[i].LayoutSlot.Width - 10 * (i + 1), -1, 1);
            }

            // The control points widen the range and lie on their values.
            BezierDataPoint first = (BezierDataPoint)bezier.DataPoints[0];
            // The lowest control point is -1.5 - 8 = -9.5 (at i = 1), below every data value, and
            // the range's minimum comes out at -10.
            Assert.Equal(-10, ((LinearAxisModel)vertical.Model).ActualRange.Minimum);
            // The first point's first control point is (x - 1, y + 8) = (-5, 11.2) and its second
            // is (x + 1, y - 8) = (-3, -4.8).
            Assert.InRange(first.ControlPoint1LayoutSlot.Y - vertical.GetLocationOfValue(11.2), -1, 1);
            Assert.InRange(first.ControlPoint2LayoutSlot.X - horizontal.GetLocationOfValue(-3), -1, 1);
        }

        [Fact]
        public void AHiddenPointIsLeftOutAndTheLineGoesOnToThePointsAfterIt()
        {
            LineSeries line = new LineSeries { PointSize = new SizeF(8, 8) };
            ScatterLineSeries scatter = new ScatterLineSeries { PointSize = new SizeF(8, 8) };
            ScatterAreaSeries area = new ScatterAreaSeries();
            for (int i = 0; i < 5; i++)
            {
                line.DataPoints.Add(new CategoricalDataPoint(10 + 5 * i, "c" + i));
                scatter.DataPoints.Add(new ScatterDataPoint(i, 10 + 5 * i));
                area.DataPoints.Add(new ScatterDataPoint(i, 10 + 5 * i));
            }

            // A line series breaks at the hidden point; the scatter lines join its neighbours.
            foreach (ChartSeries series in new ChartSeries[] { line, scatter, area })
            {
                // The first export gives the series its layout slots. The chart is then sized, the
                // middle point's element is hidden, and the chart is exported again to an image
                // that is read back.
                RadChartView chart = Export(series);
                chart.Size = new Size(400, 300);
                // Children[2] is the element of the point at index 2, which lies between points 1
                // and 3.
                series.Children[2].IsVisible = false;
                using (MemoryStream stream = new MemoryStream())
                {
                    chart.ExportToImage(stream, new Size(400, 300));
                    Bitmap image = new Bitmap(stream);
                    RadRect from = series.DataPoints[1].LayoutSlot, to = series.DataPoints[3].LayoutSlot;
                    // The midpoint of the slots of points 1 and 3, offset by the viewport origin
                    // to reach image coordinates. The values rise by 5 per step, so this is where
                    // point 2 would sit on a straight line.
                    int x = (int)((from.X + to.X) / 2 + chart.View.Viewport.X), y = (int)((from.Y + to.Y) / 2 + chart.View.Viewport.Y);
                    // Looks at the three pixels from y - 1 to y + 1 for anything darker than half
                    // brightness, which allows for a one-pixel offset of the line.
                    bool drawn = Enumerable.Range(-1, 3).Any(d => image.GetPixel(x, y + d).GetBrightness() < 0.5);
                    // Only the categorical LineSeries must leave the gap blank.
                    Assert.Equal(series != line, drawn);
                }
            }
        }

        [Fact]
        public void EmptyPointsKeepTheirCategoryAndTheirPlaceInTheLine()
        {
            PointSeriesModel line = new PointSeriesModel();
            // Index 1 is null and index 3 is NaN, two ways of giving a point no value.
            double?[] values = { 20, null, 50, double.NaN, 30 };
            for (int i = 0; i < values.Length; i++)
            {
                line.DataPoints.Add(new CategoricalDataPoint(values[i], "C" + i));
            }

            CategoricalAxisModel x = new CategoricalAxisModel();
            ChartEngineAxisTests.Layout(x, new LinearAxisModel(), line);

            Assert.Equal("C0 C1 C2 C3 C4", string.Join(" ", x.Labels.Select(l => l.Content)));
            double[] positions = line.DataPoints.Cast<DataPoint>().Select(p => p.LayoutSlot.X).ToArray();
            // Comparing with the sorted copy shows the X positions never decrease, so empty points
            // keep their category order. The next assert also requires the empty point at index 1
            // to stand to the right of index 0.
            Assert.Equal(positions.OrderBy(p => p), positions);
            Assert.True(positions[0] < positions[1]);
        }
    }
}
