/*
 * Builds the two circles that bound a polar plot band, each centered in the layout area with a
 * radius of its normalized value times half the width, and returns the area unchanged.
 */
using System;

namespace Telerik.Charting
{
    internal class PolarPlotBandAnnotationModel : PlotBandAnnotationModel
    {
        internal RadCircle circle1;
        internal RadCircle circle2;

        protected override RadRect ArrangeCore(RadRect rect)
        {
            double width = rect.Width / 2;
            RadPoint center = rect.Center;

            NumericalAxisPlotInfo numFirstPlotInfo = firstPlotInfo as NumericalAxisPlotInfo;
            Telerik.WinControls.UI.PolarAxisPlotBandAnnotation axisFirstBand = presenter as Telerik.WinControls.UI.PolarAxisPlotBandAnnotation;

            double normalizedFirstValue = (axisFirstBand != null && axisFirstBand.ClipToPlotArea) ? Math.Min(1, numFirstPlotInfo.NormalizedValue) : numFirstPlotInfo.NormalizedValue;
            this.circle1 = new RadCircle(center, normalizedFirstValue * width);

            NumericalAxisPlotInfo numSecondPlotInfo = secondPlotInfo as NumericalAxisPlotInfo;
            // The second radius uses the same presenter's ClipToPlotArea flag, so with clipping
            // on, 0.4 and 1.3 in a 200-wide area give radii of 40 and 100.
            double normalizedSecondValue = (axisFirstBand != null && axisFirstBand.ClipToPlotArea) ? Math.Min(1, numSecondPlotInfo.NormalizedValue) : numSecondPlotInfo.NormalizedValue;
            this.circle2 = new RadCircle(center, normalizedSecondValue * width);
            return rect;
        }
    }
}
