/*
 * Lays out a rectangular marked zone between optional from/to positions on both cartesian axes,
 * and tracks whether each given position has a resolved plot. ArrangeCore maps the plots onto the
 * zoomed plot area, sends any side without a plot to infinity, and clamps the zone to one pixel
 * beyond the available area. ResetState clears isUpdated, and each property change and each
 * UpdateCore recomputes it.
 */
using System;

namespace Telerik.Charting
{
    internal class CartesianMarkedZoneAnnotationModel : CartesianFromToAnnotationModel
    {
        internal RadRect rect;
        private bool isUpdated;

        public override bool IsUpdated
        {
            get
            {
                return this.isUpdated;
            }
        }

        internal override void ResetState()
        {
            base.ResetState();
            this.isUpdated = false;
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            base.OnPropertyChanged(e);
            this.RenewIsUpdated();
        }

        protected override void UpdateCore()
        {
            base.UpdateCore();
            this.RenewIsUpdated();
        }

        /// <summary>
        /// Positions are computed against the available area scaled by the view zoom and then
        /// shifted by the plot origin, while the clamping bounds below use the unscaled area.
        /// </summary>
        protected override RadRect ArrangeCore(RadRect availableRect)
        {
            IChartView view = this.chartArea.view;

            RadRect rect = 
                new RadRect(
                availableRect.X, 
                availableRect.Y, 
                availableRect.Width * view.ZoomWidth, 
                availableRect.Height * view.ZoomHeight);

            bool xIsInverse = this.firstAxis != null ? this.firstAxis.isInverse : false;
            bool yIsInverse = this.secondAxis != null ? this.secondAxis.isInverse : false;

            // A side with no plot becomes an infinity that the clamping below turns into the chart
            // edge, and an inverse axis flips which edge that is.
            double fromX = this.horizontalFromPlot != null ? view.PlotOriginX + this.horizontalFromPlot.CenterX(rect) : xIsInverse ? double.PositiveInfinity : double.NegativeInfinity;
            double toX = this.horizontalToPlot != null ? view.PlotOriginX + this.horizontalToPlot.CenterX(rect) : xIsInverse ? double.NegativeInfinity : double.PositiveInfinity;
            double fromY = this.verticalFromPlot != null ? view.PlotOriginY + this.verticalFromPlot.CenterY(rect) : yIsInverse ? double.NegativeInfinity : double.PositiveInfinity;
            double toY = this.verticalToPlot != null ? view.PlotOriginY + this.verticalToPlot.CenterY(rect) : yIsInverse ? double.PositiveInfinity : double.NegativeInfinity;

            // The one-pixel margin puts a clamped edge just outside the area: with X 0 and Width
            // 100, an unset from side and a to side at 40 give x -1 and a width of 41.
            double chartMinX = availableRect.X - 1;
            double chartMaxX = availableRect.Right + 1;
            double chartMinY = availableRect.Y - 1;
            double chartMaxY = availableRect.Bottom + 1;

            // Coerce the points of the markedZone to be inside the chart area limits
            double x = RadMath.Coerce(Math.Min(fromX, toX), chartMinX, chartMaxX);
            double right = RadMath.Coerce(Math.Max(fromX, toX), chartMinX, chartMaxX);
            double y = RadMath.Coerce(Math.Min(fromY, toY), chartMinY, chartMaxY);
            double bottom = RadMath.Coerce(Math.Max(fromY, toY), chartMinY, chartMaxY);

            this.rect = new RadRect(x, y, right - x, bottom - y);
            return this.rect;
        }

        private void RenewIsUpdated()
        {
            // True once each bound that has a value also has a plot; a bound left null needs no
            // plot.
            this.isUpdated = (this.horizontalFromPlot != null || this.horizontalFrom == null)
                && (this.horizontalToPlot != null || this.horizontalTo == null)
                && (this.verticalFromPlot != null || this.verticalFrom == null)
                && (this.verticalToPlot != null || this.verticalTo == null);
        }
    }
}
