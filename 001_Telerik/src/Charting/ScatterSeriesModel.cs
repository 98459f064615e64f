namespace Telerik.Charting
{
    /// <summary>
    /// Places each scatter point at its X and Y plot coordinates within the zoomed plot area.
    /// </summary>
    internal class ScatterSeriesModel : SeriesModelWithAxes<ScatterDataPoint>
    {
        internal override ModifyChildrenResult CanAddChild(ChartNode child)
        {
            if (child is ScatterDataPoint)
            {
                return ModifyChildrenResult.Accept;
            }

            return base.CanAddChild(child);
        }

        internal override RadRect ArrangeOverride(RadRect rect)
        {
            rect = this.GetZoomedRect(rect);
            double cx = 0.0;
            double cy = 0.0;

            foreach (ScatterDataPoint point in this.DataPoints)
            {
                // Points outside the plot range or lacking either plot are left without a new
                // arrange.
                if (point.IsInPlotRange &&
                    point.xPlot != null &&
                    point.yPlot != null)
                {
                    // The slot is the point itself: the draw parts centre the marker on it.
                    cx = point.xPlot.CenterX(rect);
                    cy = point.yPlot.CenterY(rect);
                    point.Arrange(new RadRect(cx, cy, 0, 0), false);
                }
            }

            return rect;
        }
    }
}
