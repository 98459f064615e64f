/*
 * Arranges waterfall bars: each point that has both plots and is in plot range gets a rectangle
 * inside the zoomed plot area. The category plot gives the bar's position and thickness, and the
 * numeric From/To span gives its length. The plot direction property decides whether bars run
 * vertically or horizontally, and the zoomed rectangle is returned.
 */
namespace Telerik.Charting
{
    public class WaterfallSeriesModel : SeriesModelWithAxes<WaterfallDataPoint>
    {
        internal override RadRect ArrangeOverride(RadRect plotAreaRect)
        {
            var direction = this.GetTypedValue(AxisModel.PlotDirectionPropertyKey, AxisPlotDirection.Vertical);
            plotAreaRect = this.GetZoomedRect(plotAreaRect);
            double offset = 0d;
            double pre = 0d;
            double width = 0d;
            double height = 0d;

            foreach (WaterfallDataPoint point in this.DataPoints)
            {
                if (point.categoricalPlot == null ||
                    point.numericalPlot == null ||
                    !point.IsInPlotRange)
                {
                    continue;
                }

                // From and To are ordered, so a falling step, where To lies below From, still
                // gives a length that is not negative.
                var normalizedFrom = System.Math.Min(point.numericalPlot.NormalizedFrom, point.numericalPlot.NormalizedTo);
                var normalizedTo = System.Math.Max(point.numericalPlot.NormalizedFrom, point.numericalPlot.NormalizedTo);

                if (direction == AxisPlotDirection.Horizontal)
                {
                    height = point.categoricalPlot.Length * plotAreaRect.Height;
                    // Categories are counted up from the bottom: Position 0, Length 0.25 and
                    // Height 400 give height 100 and offset Bottom - 100.
                    offset = plotAreaRect.Bottom - (point.categoricalPlot.Position * plotAreaRect.Height + height);
                    width = (normalizedTo - normalizedFrom) * plotAreaRect.Width;
                    pre = plotAreaRect.X + normalizedFrom * plotAreaRect.Width;
                }
                else
                {
                    pre = plotAreaRect.X + point.categoricalPlot.Position * plotAreaRect.Width;
                    width = point.categoricalPlot.Length * plotAreaRect.Width;
                    height = (normalizedTo - normalizedFrom) * plotAreaRect.Height;
                    // The top of the bar comes from the larger value; normalizedTo 0.75 with
                    // Height 400 puts it at Y + 100.
                    offset = plotAreaRect.Y + (1.0d - normalizedTo) * plotAreaRect.Height;
                }

                RadRect pointRect = new RadRect(
                    pre,
                    offset,
                    width,
                    height);
                point.Arrange(pointRect, true);
            }

            return plotAreaRect;
        }

        internal override AxisPlotMode DefaultPlotMode
        {
            get
            {
                return AxisPlotMode.BetweenTicks;
            }
        }

        /// <summary>
        /// Only WaterfallDataPoint children are accepted here; any other child is left to the base
        /// rule.
        /// </summary>
        internal override ModifyChildrenResult CanAddChild(ChartNode child)
        {
            if (child is WaterfallDataPoint)
            {
                return ModifyChildrenResult.Accept;
            }

            return base.CanAddChild(child);
        }
    }
}
