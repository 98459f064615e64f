/*
 * Turns a polar grid-line value into a circle around the center of the layout area and returns the
 * circle's bounds.
 */
using System;
using Telerik.WinControls;

namespace Telerik.Charting
{
    internal class PolarGridLineAnnotationModel : GridLineAnnotationModel
    {
        internal RadCircle polarLine;

        protected override RadRect ArrangeCore(RadRect rect)
        {
            double width = rect.Width / 2;
            RadPoint center = rect.Center;

            Telerik.WinControls.UI.PolarAxisGridLineAnnotation axiLine = presenter as Telerik.WinControls.UI.PolarAxisGridLineAnnotation;
            NumericalAxisPlotInfo plotInfo = this.plotInfo as NumericalAxisPlotInfo;
            // With ClipToPlotArea on, the radius stops at half the area width: in a 200-wide area,
            // a normalized value of 1.5 gives a radius of 100 instead of 150.
            double normalizedValue = (axiLine != null && axiLine.ClipToPlotArea) ? Math.Min(1, plotInfo.NormalizedValue) : plotInfo.NormalizedValue;
            this.polarLine = new RadCircle(center, normalizedValue * width);
            return this.polarLine.Bounds;
            
        }

        protected override void UpdateCore()
        {
            base.UpdateCore();
        }
    }
}
