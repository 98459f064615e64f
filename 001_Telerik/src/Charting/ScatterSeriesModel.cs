namespace Telerik.Charting
{
    /// <summary>
    /// Places each scatter point centred on its X and Y plot coordinates within the zoomed plot
    /// area.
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
                    cx = point.xPlot.CenterX(rect);
                    cy = point.yPlot.CenterY(rect);

                    // Measured first so the size is known before centring, e.g. a 10×10 point at
                    // (50, 80) gets the slot (45, 75, 10, 10).
                    RadSize s = point.Measure();
                    point.Arrange(new RadRect(cx - s.Width / 2, cy - s.Height / 2, s.Width, s.Height), false);
                }
            }

            return rect;
        }
    }
}
