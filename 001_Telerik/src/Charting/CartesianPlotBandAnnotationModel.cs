/*
 * Lays out a band between two positions on one cartesian axis and stores the resulting rectangle
 * in rect. The band covers the full zoomed height for the first axis and the full zoomed width
 * otherwise, and its corners are clamped to one pixel outside the available area.
 */
using System;

namespace Telerik.Charting
{
    internal class CartesianPlotBandAnnotationModel : PlotBandAnnotationModel
    {
        internal RadRect rect;

        protected override RadRect ArrangeCore(RadRect availableRect)
        {
            IChartView view = this.chartArea.view;

            RadRect rect = 
                new RadRect(
                availableRect.X, 
                availableRect.Y, 
                availableRect.Width * view.ZoomWidth,
                availableRect.Height * view.ZoomHeight);

            double x, y, right, bottom;
            // For the first axis, the two plot positions bound X and the band fills the zoomed
            // area vertically; for the other axis, the roles swap.
            if (this.Axis.Type == AxisType.First)
            {
                x = view.PlotOriginX + this.firstPlotInfo.CenterX(rect);
                y = rect.Y + view.PlotOriginY;
                right = view.PlotOriginX + this.secondPlotInfo.CenterX(rect);
                bottom = rect.Bottom + view.PlotOriginY;
            }
            else
            {
                x = rect.X + view.PlotOriginX;
                y = view.PlotOriginY + this.firstPlotInfo.CenterY(rect);
                right = rect.Right + view.PlotOriginX;
                bottom = view.PlotOriginY + this.secondPlotInfo.CenterY(rect);
            }

            double chartMinX = availableRect.X - 1;
            double chartMaxX = availableRect.Right + 1;
            double chartMinY = availableRect.Y - 1;
            double chartMaxY = availableRect.Bottom + 1;
            RadPoint point1 = new RadPoint(RadMath.Coerce(x, chartMinX, chartMaxX), RadMath.Coerce(y, chartMinY, chartMaxY));
            RadPoint point2 = new RadPoint(RadMath.Coerce(right, chartMinX, chartMaxX), RadMath.Coerce(bottom, chartMinY, chartMaxY));
            this.rect = new RadRect(point1, point2);
            return this.rect;
        }
    }
}
