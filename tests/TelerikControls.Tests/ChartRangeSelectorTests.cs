using System.Drawing;
using System.Linq;
using Telerik.Charting;
using Telerik.WinControls.UI;
using Xunit;

namespace TelerikControls.Tests
{
    /// <summary>
    /// A range selector showing a line chart of ten weeks, and the chart's zoom and pan following its range.
    /// </summary>
    public class ChartRangeSelectorTests
    {
        [Fact]
        public void RangeZoomsAndPansTheChartAndFollowsIt()
        {
            RadChartView chart = new RadChartView { Size = new Size(400, 300) };
            LineSeries line = new LineSeries();
            for (int i = 0; i < 10; i++)
            {
                line.DataPoints.Add(new CategoricalDataPoint(i * i, "w" + i));
            }
            chart.Series.Add(line);
            chart.LoadElementTree();
            RadRangeSelector selector = new RadRangeSelector { Size = new Size(400, 100), AssociatedControl = chart };
            selector.LoadElementTree();

            // The selector shows a copy of the series, whose plot spans the view, with a scale of its categories.
            var view = (RangeSelectorViewElement)selector.RangeSelectorElement.Children[0];
            var copy = (LineSeries)view.View.Series.Single();
            Assert.Equal(line.DataPoints.Cast<CategoricalDataPoint>().Select(p => p.Value), copy.DataPoints.Cast<CategoricalDataPoint>().Select(p => p.Value));
            Assert.InRange(view.View.GetArea<CartesianArea>().GetCartesianClipRect().Width - view.Size.Width, -1, 1);
            Assert.Equal(line.DataPoints.Select(p => ((CategoricalDataPoint)p).Category), view.BottomRightScales.Single().Children.Select(l => (object)((RangeSelectorChartScaleLabelElement)l).Text));

            // The range 20..45 shows a quarter of the chart, from a fifth of its zoomed width.
            selector.StartRange = 20;
            selector.EndRange = 45;
            IChartView zoomed = chart.View;
            double width = chart.View.GetArea<CartesianArea>().GetCartesianClipRect().Width;
            Assert.Equal(4, zoomed.ZoomWidth);
            Assert.Equal(-width * 4 * 0.2, zoomed.PlotOriginX, 3);

            // A range under the smallest selection (3%) is refused, and goes back to the chart's.
            selector.EndRange = 21;
            Assert.Equal(4, zoomed.ZoomWidth);
            Assert.Equal(45, selector.EndRange, 3);

            // Panned in code, the chart moves the range along.
            chart.View.Pan(-width * 4 * 0.5, 0);
            Assert.Equal(50, selector.StartRange, 3);
            Assert.Equal(75, selector.EndRange, 3);
        }

        [Fact]
        public void ZoomedBarsLabelTheCategoriesWhoseMiddlesAreInView()
        {
            RadChartView chart = new RadChartView { Size = new Size(400, 300) };
            BarSeries bars = new BarSeries();
            for (int i = 0; i < 10; i++)
            {
                bars.DataPoints.Add(new CategoricalDataPoint(i, "w" + i));
            }
            chart.Series.Add(bars);
            chart.LoadElementTree();

            // From 42% to 67% of the categories: w4 and w6 are partly in view.
            chart.View.Zoom(4, 1);
            chart.View.Pan(-bars.HorizontalAxis.Model.LayoutSlot.Width * 4 * 0.42, 0);
            Assert.Equal(new object[] { "w4", "w5", "w6" }, bars.HorizontalAxis.Model.Labels.Select(l => l.Content));
        }
    }
}
