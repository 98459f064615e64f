/*
 * Lays charts out by exporting a 400 by 400 image, then reads point layout slots, axis labels and
 * annotation models from the result. Chart builds a RadChartView of the given area type holding
 * the given series. Export must run before any layout value is read, because the slots are only
 * filled by that layout. Direction turns a point's slot position into an angle about the plot
 * centre, which the polar tests compare with expected angles.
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
    /// The polar, pie and funnel areas, their annotations, legend, palettes and smart labels, as
    /// a chart control lays them out and exports them.
    /// </summary>
    public class ChartAreasTests
    {
        /// <summary>
        /// Whatever the chart's own size, the layout is done for a 400 by 400 image.
        /// </summary>
        private static Bitmap Export(RadChartView chart)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                chart.ExportToImage(stream, new Size(400, 400));
                return new Bitmap(stream);
            }
        }

        private static RadChartView Chart(ChartAreaType type, params ChartSeries[] series)
        {
            // The area type is set before the series are added, so the series join an area of that
            // type.
            RadChartView chart = new RadChartView { AreaType = type };
            foreach (ChartSeries s in series)
            {
                chart.Series.Add(s);
            }

            return chart;
        }

        /// <summary>The direction of a point from the centre of the plot, in degrees counter-clockwise from the right.</summary>
        private static double Direction(RadChartView chart, DataPoint point)
        {
            // Screen Y grows downwards, so center.Y - point.Y is positive above the centre. Atan2
            // gives -180 to 180 degrees; adding 360 before the modulo maps that to 0 up to 360,
            // which is then rounded. For example, a point straight above the centre gives 90.
            RadPoint center = chart.Area.AreaModel.PlotArea.LayoutSlot.Center;
            double angle = Math.Atan2(center.Y - point.LayoutSlot.Y, point.LayoutSlot.X - center.X) * 180 / Math.PI;
            return Math.Round((angle + 360) % 360);
        }

        [Theory]
        [InlineData(0, SweepDirection.Counterclockwise, 90)]
        [InlineData(90, SweepDirection.Counterclockwise, 180)]
        [InlineData(90, SweepDirection.Clockwise, 0)]
        public void PolarPointsLieAtTheirAngleFromTheStartAngleAndAtTheirDistance(double startAngle, SweepDirection sweep, double direction)
        {
            PolarLineSeries line = new PolarLineSeries();
            line.DataPoints.Add(new PolarDataPoint(30, 90));
            line.DataPoints.Add(new PolarDataPoint(-15, 0));
            RadChartView chart = Chart(ChartAreaType.Polar, line);
            chart.GetArea<PolarArea>().StartAngle = startAngle;
            ((RadialAxis)line.Axes[1]).SweepDirection = sweep;
            Export(chart);

            // A turn is split into eight steps; 360 falls on 0 and has no label of its own.
            Assert.Equal("0 45 90 135 180 225 270 315", string.Join(" ", line.Axes[1].Model.Labels.Select(l => l.Content)));
            Assert.Equal(direction, Direction(chart, line.DataPoints[0]));
            // A negative distance plots as its size.
            RadRect plot = chart.Area.AreaModel.PlotArea.LayoutSlot;
            double radius = Math.Sqrt(Math.Pow(line.DataPoints[1].LayoutSlot.X - plot.Center.X, 2) + Math.Pow(line.DataPoints[1].LayoutSlot.Y - plot.Center.Y, 2));
            // Half the plot width is the radius of the axis maximum, so radius / half width *
            // maximum is the plotted distance. For -15 it must come out between 14.5 and 15.5.
            Assert.InRange(radius / (plot.Width / 2) * ((NumericalAxisModel)line.Axes[0].Model).ActualRange.Maximum, 14.5, 15.5);
        }

        [Fact]
        public void RadarKeepsTheCategoryOfAnEmptyPointAndPlotsItAtTheCentre()
        {
            RadarAreaSeries area = new RadarAreaSeries();
            foreach (string category in new[] { "A", "B", "C", "D" })
            {
                // C gets a null value, which makes it an empty point.
                area.DataPoints.Add(new CategoricalDataPoint(category == "C" ? (double?)null : 20, category));
            }

            RadChartView chart = Chart(ChartAreaType.Polar, area);
            Export(chart);

            Assert.Equal("A B C D", string.Join(" ", area.Axes[1].Model.Labels.Select(l => l.Content)));
            // Four categories split the turn into quarters from 0: A at 0, B at 90, D at 270. C is
            // skipped because it sits on the centre, where there is no direction.
            Assert.Equal(new double[] { 0, 90, 270 }, new[] { 0, 1, 3 }.Select(i => Direction(chart, area.DataPoints[i])));
            Assert.Equal(chart.Area.AreaModel.PlotArea.LayoutSlot.Center, area.DataPoints[2].LayoutSlot.Location);
        }

        [Fact]
        public void DonutSlicesTakeTheirShareFromTheStartAngleAndThePaletteSetAfterThem()
        {
            // Worked through: the values' sizes 10, 10, 0 and 20 total 40, so 10 sweeps 90 and 20
            // sweeps 180. Starting at 270, the starts are 270, 360, 450 and 450.
            DonutSeries donut = new DonutSeries { ShowLabels = true, Range = new AngleRange(270, 360) };
            double[] values = { 10, -10, double.NaN, 20 };
            foreach (double value in values)
            {
                donut.DataPoints.Add(new PieDataPoint(value));
            }

            RadChartView chart = Chart(ChartAreaType.Pie, donut);
            // The palette is set after the series is added, and the slices still take its colours.
            chart.View.Palette = KnownPalette.Autumn;
            chart.ShowLegend = true;
            Bitmap image = Export(chart);

            // A negative value counts by its size; an empty one takes no room and has no label.
            PieDataPoint[] slices = donut.DataPoints.Cast<PieDataPoint>().ToArray();
            Assert.Equal(new double[] { 270, 360, 450, 450 }, slices.Select(p => p.StartAngle));
            Assert.Equal(new double[] { 90, 90, 0, 180 }, slices.Select(p => p.SweepAngle));
            Assert.Null(slices[2].Label);
            // The empty point still gets a legend entry, giving four items for four points.
            Assert.Equal(4, chart.ChartElement.LegendElement.Items.Count);

            // The slices show the palette colours of their index, in the shares of their sweeps.
            int[] colours = KnownPalette.Autumn.GlobalEntries.Take(4).Select(e => e.Fill.ToArgb()).ToArray();
            int[] pixels = new int[4];
            for (int x = 0; x < image.Width; x++)
            {
                for (int y = 0; y < image.Height; y++)
                {
                    int found = Array.IndexOf(colours, image.GetPixel(x, y).ToArgb());
                    // Math.Max keeps the index in range for unmatched pixels, which add 0.
                    pixels[Math.Max(0, found)] += found < 0 ? 0 : 1;
                }
            }

            // Slices 0 and 1 both sweep 90, so their areas match. Slice 3 sweeps 180, twice slice
            // 0. Slice 2 has no sweep, so only a few stray pixels of its colour are allowed.
            Assert.InRange(pixels[1] * 1.0 / pixels[0], 0.9, 1.1);
            Assert.InRange(pixels[3] * 1.0 / pixels[0], 1.8, 2.2);
            Assert.InRange(pixels[2], 0, 200);
        }

        [Theory]
        [InlineData(true, new double[] { 40, 30, 20, 10 })]
        [InlineData(false, new double[] { 25, 25, 25, 25 })]
        public void FunnelSegmentsShareTheHeightByValueOrEqually(bool dynamicHeight, double[] shares)
        {
            FunnelSeries funnel = new FunnelSeries { DynamicHeight = dynamicHeight };
            for (int i = 0; i < 4; i++)
            {
                // The values 40, 30, 20 and 10 total 100. With dynamic height the height shares
                // equal the values; without it each of the four segments gets 25.
                funnel.DataPoints.Add(new FunnelDataPoint(40 - 10 * i, "stage " + i));
            }

            // Built with no series so that the palette is set before the funnel is added.
            RadChartView chart = Chart(ChartAreaType.Funnel);
            chart.View.Palette = KnownPalette.Metro;
            chart.Series.Add(funnel);
            chart.ShowLegend = true;
            Export(chart);

            double total = funnel.DataPoints.Sum(p => p.LayoutSlot.Height);
            Assert.Equal(shares, funnel.DataPoints.Select(p => Math.Round(p.LayoutSlot.Height / total * 100)));
            // The segments narrow towards the neck and each has its palette colour and legend entry.
            Assert.True(funnel.DataPoints[0].LayoutSlot.Width > funnel.DataPoints[3].LayoutSlot.Width);
            // Children[2] belongs to the third point and takes palette entry 2.
            Assert.Equal(KnownPalette.Metro.GlobalEntries[2].Fill, funnel.Children[2].BackColor);
            Assert.Equal("stage 0 stage 1 stage 2 stage 3", string.Join(" ", chart.ChartElement.LegendElement.Items.Select(i => i.Title)));
        }

        [Fact]
        public void RadialAnnotationsLieWhereTheRadialAxisShowsTheirValues()
        {
            RadarLineSeries radar = new RadarLineSeries();
            foreach (string category in new[] { "A", "B", "C", "D" })
            {
                radar.DataPoints.Add(new CategoricalDataPoint(10, category));
            }

            RadChartView chart = Chart(ChartAreaType.Polar, radar);
            // With a start angle of 90, category A sits at the top.
            chart.GetArea<PolarArea>().StartAngle = 90;
            // A line on B, a band from B to C, and a circle at distance 5.
            RadialAxisGridLineAnnotation line = new RadialAxisGridLineAnnotation("B");
            RadialAxisPlotBandAnnotation band = new RadialAxisPlotBandAnnotation("B", "C");
            PolarAxisGridLineAnnotation circle = new PolarAxisGridLineAnnotation(5);
            chart.Annotations.Add(line);
            chart.Annotations.Add(band);
            chart.Annotations.Add(circle);
            Export(chart);

            // B lies a quarter turn on from A at the top, on the left; C at the bottom.
            RadialPlotBandAnnotationModel bandModel = (RadialPlotBandAnnotationModel)band.Model;
            // radialLine, polarVector1, polarVector2 and polarLine are read straight from the
            // models after the export.
            Assert.Equal(180, Math.Round(((RadialGridLineAnnotationModel)line.Model).radialLine.Angle));
            Assert.Equal(new double[] { 180, 90 }, new[] { bandModel.polarVector1.Angle, bandModel.polarVector2.Angle }.Select(a => Math.Round(a)));
            // The circle's radius must be half the plot width times 5 over the axis maximum,
            // within one unit.
            double radius = chart.Area.AreaModel.PlotArea.LayoutSlot.Width / 2 * 5 / ((NumericalAxisModel)radar.Axes[0].Model).ActualRange.Maximum;
            Assert.InRange(((PolarGridLineAnnotationModel)circle.Model).polarLine.Radius - radius, -1, 1);
        }

        [Fact]
        public void SmartLabelsPartOverlappingLabelsAndLeavePieLabelsInPlace()
        {
            // At each category the second series is 0.5 above the first, so their labels would
            // overlap if left where they are laid out.
            LineSeries first = new LineSeries { ShowLabels = true }, second = new LineSeries { ShowLabels = true };
            for (int i = 0; i < 3; i++)
            {
                first.DataPoints.Add(new CategoricalDataPoint(20 + i, "c" + i));
                second.DataPoints.Add(new CategoricalDataPoint(20.5 + i, "c" + i));
            }

            RadChartView chart = Chart(ChartAreaType.Cartesian, first, second);
            chart.ShowSmartLabels = true;
            Export(chart);
            Rectangle a = ((LabelElement)first.Children[1].Children[0]).SmartRectangle, b = ((LabelElement)second.Children[1].Children[0]).SmartRectangle;
            // The smart rectangle must be set and must not touch the other series' label.
            Assert.False(a.IsEmpty || a.IntersectsWith(b));

            // Pie labels are drawn where they are laid out, with no offset of the viewport.
            PieSeries pie = new PieSeries { ShowLabels = true };
            pie.DataPoints.Add(new PieDataPoint(1));
            pie.DataPoints.Add(new PieDataPoint(3));
            RadChartView pieChart = Chart(ChartAreaType.Pie, pie);
            // Here Layout is called directly instead of an export, and the controller then runs
            // over a 1000 by 1000 area.
            pieChart.View.Layout();
            new SmartLabelsController().CalculateLabelsPositions(pieChart.View.Series, new Rectangle(0, 0, 1000, 1000));
            LabelElement label = (LabelElement)pie.Children[0].Children[0];
            // A pie label's smart rectangle equals its own layout slot.
            Assert.Equal(ChartRenderer.ToRectangle(label.GetLayoutSlot()), label.SmartRectangle);
        }
    }
}
