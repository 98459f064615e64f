/*
 * Exports a three-bar chart to a 400x300 bitmap and checks it twice. Against the model, each bar's
 * layout slot must match the scale of the vertical axis ticks. Against the pixels, runs of columns
 * in the palette's first fill colour give the drawn bar heights, and their ratios must match the
 * values. The axis, labels and ticks are read only after the export, which is what lays the chart
 * out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Telerik.Charting;
using Telerik.WinControls.UI;
using Xunit;

namespace TelerikControls.Tests
{
    /// <summary>
    /// A chart control with a bar series, laid out and drawn by the control's own export.
    /// </summary>
    public class ChartViewTests
    {
        [Fact]
        public void ExportedBarsStandToScaleOnTheAxisTicks()
        {
            RadChartView chart = new RadChartView();
            chart.View.Palette = KnownPalette.Metro;
            BarSeries bars = new BarSeries();
            double[] values = { 20, 35, 50 };
            for (int i = 0; i < values.Length; i++)
            {
                bars.DataPoints.Add(new CategoricalDataPoint(values[i], "c" + i));
            }
            chart.Series.Add(bars);

            Bitmap image;
            using (MemoryStream stream = new MemoryStream())
            {
                chart.ExportToImage(stream, new Size(400, 300));
                image = new Bitmap(stream);
            }

            Assert.IsType<CategoricalAxis>(bars.HorizontalAxis);
            Assert.Equal(new[] { "c0", "c1", "c2" }, bars.HorizontalAxis.Model.Labels.Select(l => l.Content));
            IList<AxisTickModel> ticks = bars.VerticalAxis.Model.Ticks;
            // Values up to 50 give ticks from 0 to 60 in steps of 10, so ticks[6] is 60.
            Assert.Equal(new decimal[] { 0, 10, 20, 30, 40, 50, 60 }, ticks.Select(t => t.Value));

            // Each bar stands on the 0 tick and reaches its value on the scale of the ticks.
            double zero = ticks[0].LayoutSlot.Y, perUnit = (ticks[6].LayoutSlot.Y - zero) / 60;
            for (int i = 0; i < values.Length; i++)
            {
                RadRect slot = bars.DataPoints[i].LayoutSlot;
                Assert.InRange(slot.Bottom - zero, -1, 1);
                Assert.InRange(slot.Y - (zero + perUnit * values[i]), -1, 1);
            }

            // The height of each run of columns in the series' fill colour is a bar.
            int fill = KnownPalette.Metro.GlobalEntries[0].Fill.ToArgb();
            List<int> heights = new List<int>();
            int height = 0;
            for (int x = 0; x < image.Width; x++)
            {
                // Counts the fill-coloured pixels in each column. A run ends at the first column
                // with none, and its tallest column is taken as the bar height. A run still open
                // at the last column is not added.
                int column = Enumerable.Range(0, image.Height).Count(y => image.GetPixel(x, y).ToArgb() == fill);
                if (column > 0)
                {
                    height = Math.Max(height, column);
                }
                else if (height > 0)
                {
                    heights.Add(height);
                    height = 0;
                }
            }

            Assert.Equal(3, heights.Count);
            // Scaled so that the third bar reads 50. The first two must then read within one unit
            // of 20 and 35.
            Assert.InRange(heights[0] * 50.0 / heights[2], 19, 21);
            Assert.InRange(heights[1] * 50.0 / heights[2], 34, 36);
        }
    }
}
