/*
 * Stores the normalized high, low, close and origin of a high-low-close point on a numerical axis;
 * Create also derives RelativeClose, the close's fraction of the way from low to high.
 */
namespace Telerik.Charting
{
    class NumericalAxisHlcPlotInfo : NumericalAxisPlotInfoBase
    {
        public double NormalizedHigh;
        public double NormalizedLow;
        public double NormalizedClose;
        public double RelativeClose;

        public double PhysicalClose = -1;

        public int SnapBaseTickIndex = -1;
        public int SnapCloseTickIndex = -1;

        internal static NumericalAxisHlcPlotInfo Create(AxisModel axis, double plotOffset,
            double high, double low, double close, double origin)
        {
            NumericalAxisHlcPlotInfo info = new NumericalAxisHlcPlotInfo();
            info.Axis = axis;
            info.PlotOriginOffset = plotOffset;
            info.NormalizedHigh = high;
            info.NormalizedLow = low;
            info.NormalizedClose = close;
            info.NormalizedOrigin = origin;
            // Equal high and low would divide by zero, so RelativeClose is 0; otherwise low 0.2,
            // high 0.6 and close 0.5 give 0.75.
            if (high == low)
            {
                info.RelativeClose = 0;
            }
            else
            {
                info.RelativeClose = (close - low) / (high - low);
            }

            return info;
        }
    }
}
