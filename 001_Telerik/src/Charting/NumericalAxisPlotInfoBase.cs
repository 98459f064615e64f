/*
 * Holds the plot origin offset and normalized origin shared by the numerical axis plot info
 * classes.
 */
namespace Telerik.Charting
{
    abstract class NumericalAxisPlotInfoBase : AxisPlotInfo
    {
        public double PlotOriginOffset;
        public double NormalizedOrigin;

    }
}
