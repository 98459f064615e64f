/*
 * Defines the high-low-close value and a series model that lays out HLC points in the vertical
 * plot direction only. ArrangeOverride turns each point's categorical and numerical plot data into
 * a box spanning low to high within the zoomed plot area, and records where the close falls inside
 * that box. ApplyLayoutRounding then passes each point to
 * HlcSeriesRoundLayoutContext.SnapPointToGrid.
 */
using System;
using System.Drawing.Drawing2D;
using Telerik.WinControls;

namespace Telerik.Charting
{
    /// <summary>
    /// Represents the high-low-close (HLC) value of a Stock data point.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{High} - {Low} - {Close}")]
    public struct Hlc
    {
        public Hlc(double high, double low, double close)
            : this()
        {
            this.High = high;
            this.Low = low;
            this.Close = close;
        }

        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
    }
    
    class HlcSeriesModel : SeriesModelWithAxes<HlcDataPoint>
    {
        internal override AxisPlotMode DefaultPlotMode
        {
            get 
            {
                return AxisPlotMode.OnTicksPadded;
            }
        }

        internal override void ApplyLayoutRounding()
        {
            foreach (HlcDataPoint point in this.DataPointsInternal)
            {
                HlcSeriesRoundLayoutContext.SnapPointToGrid(point);
            }
        }

        internal override RadRect ArrangeOverride(RadRect plotAreaRect)
        {
            AxisPlotDirection plotDirection = this.GetTypedValue<AxisPlotDirection>(
                AxisModel.PlotDirectionPropertyKey, AxisPlotDirection.Vertical);

            // A horizontal plot direction is rejected with NotSupportedException before any point
            // is arranged.
            if (plotDirection == AxisPlotDirection.Horizontal)
            {
                throw new NotSupportedException("Horizontal HLC series are not supported.");
            }

            plotAreaRect = this.GetZoomedRect(plotAreaRect);

            double x = 0;
            double y = 0;
            double width = 0;
            double height = 0;
            foreach (HlcDataPoint point in this.DataPoints)
            {
                // Points out of plot range, or lacking either plot, are left unarranged. The box's
                // left edge and width come from the categorical position and length, taken as
                // fractions of the plot width.
                if (point.IsInPlotRange && point.categoricalPlot != null && point.numericalPlot != null)
                {
                    x = plotAreaRect.X + point.categoricalPlot.Position * plotAreaRect.Width;
                    width = point.categoricalPlot.Length * plotAreaRect.Width;
                    // Height is the spread between the normalized high and low, so swapped values
                    // still give a positive height.
                    height = Math.Abs(point.numericalPlot.NormalizedHigh - point.numericalPlot.NormalizedLow) * plotAreaRect.Height;
                    // Screen y grows downward, so the top comes from 1 minus the higher of the
                    // high and the low. For example, 0.8 with a plot at Y 0 and height
                    // 500 gives 100.
                    y = plotAreaRect.Y + (1.0 - Math.Max(point.numericalPlot.NormalizedHigh, point.numericalPlot.NormalizedLow)) * plotAreaRect.Height;
                    // PhysicalClose is the close's offset down from the box top, truncated to int:
                    // RelativeClose 0.25 in a 200-high box gives 150.
                    point.numericalPlot.PhysicalClose = (int)((1.0 - point.numericalPlot.RelativeClose) * height);
                    point.Arrange(new RadRect(x, y, width, height), true);
                }
            }

            // Returns the zoomed rect rather than the one passed in.
            return plotAreaRect;
        }

        internal override ModifyChildrenResult CanAddChild(ChartNode child)
        {
            if (child is HlcDataPoint)
            {
                return ModifyChildrenResult.Accept;
            }
            return base.CanAddChild(child);
        }
    }
}
