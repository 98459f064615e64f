/*
 * Describes a radial grid line as a vector from the center of the layout area to the point at the
 * plot's angle, half the area width away.
 */
using Telerik.WinControls;

namespace Telerik.Charting
{
    internal class RadialGridLineAnnotationModel : GridLineAnnotationModel
    {
        internal RadPolarVector radialLine;

        protected override RadRect ArrangeCore(RadRect rect)
        {
            double width = rect.Width / 2;
            RadPoint center = rect.Center;

            AxisPlotInfo plotInfo = this.plotInfo;
            // If the plot info is neither numerical nor categorical, the angle stays 0 and the
            // line points along angle 0.
            double angle = 0;
            if (plotInfo is NumericalAxisPlotInfo)
            {
                angle = (plotInfo as NumericalAxisPlotInfo).ConvertToAngle();
            }
            else if (plotInfo is CategoricalAxisPlotInfo)
            {
                angle = (plotInfo as CategoricalAxisPlotInfo).ConvertToAngle(this.chartArea as PolarChartAreaModel);
            }

            RadPoint point = RadMath.GetArcPoint(angle, center, width);

            this.radialLine = new RadPolarVector
            {
                Point = point,
                Angle = angle,
                Center = center
            };

            return new RadRect(center, point);
            
        }
    }
}
