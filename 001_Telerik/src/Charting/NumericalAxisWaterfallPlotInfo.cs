/*
 * Holds a waterfall point's normalized from and to positions on a numerical axis and its inverse
 * flag; Create copies these in and leaves NormalizedOrigin at its default.
 */
namespace Telerik.Charting
{
	class NumericalAxisWaterfallPlotInfo : NumericalAxisPlotInfoBase
	{
		public int SnapToTickIndex = -1;

		public double NormalizedFrom;
		public double NormalizedTo;

		public bool IsInverse;

		internal static NumericalAxisWaterfallPlotInfo Create(AxisModel axis, 
            double plotOffset, double normalizedFrom, double normalizedTo, bool isInverse)
		{
            NumericalAxisWaterfallPlotInfo info = new NumericalAxisWaterfallPlotInfo();
			info.Axis = axis;
			info.PlotOriginOffset = plotOffset;
			info.NormalizedFrom = normalizedFrom;
			info.NormalizedTo = normalizedTo;
			info.IsInverse = isInverse;
			return info;
		}
	}
}
