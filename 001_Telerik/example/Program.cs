using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.UI;

namespace ChartExample
{
    /// <summary>
    /// Shows a chart of monthly sales as bars and the monthly target as a line, on a category
    /// axis of months and a linear axis of amounts, with a legend and a title.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();

            string[] months = { "Jan", "Feb", "Mar", "Apr", "May" };
            double[] sales = { 20, 35, 50, 40, 25 };
            double[] target = { 30, 30, 45, 45, 30 };

            BarSeries bars = new BarSeries { LegendTitle = "Sales" };
            LineSeries line = new LineSeries { LegendTitle = "Target", PointSize = new SizeF(8, 8) };
            for (int i = 0; i < months.Length; i++)
            {
                bars.DataPoints.Add(new CategoricalDataPoint(sales[i], months[i]));
                line.DataPoints.Add(new CategoricalDataPoint(target[i], months[i]));
            }

            RadChartView chart = new RadChartView { Dock = DockStyle.Fill, AreaType = ChartAreaType.Cartesian };
            chart.View.Palette = KnownPalette.Metro;
            bars.HorizontalAxis = new CategoricalAxis { Title = "Month" };
            bars.VerticalAxis = new LinearAxis { AxisType = AxisType.Second, Title = "Amount" };
            line.HorizontalAxis = bars.HorizontalAxis;
            line.VerticalAxis = bars.VerticalAxis;
            // The first series is drawn last, over the others.
            chart.Series.Add(line);
            chart.Series.Add(bars);
            chart.ShowLegend = true;
            chart.ShowTitle = true;
            chart.Title = "Sales by month";

            Form form = new Form { Text = "Chart example", ClientSize = new Size(640, 440) };
            form.Controls.Add(chart);
            Application.Run(form);
        }
    }
}
