using System.Drawing;
using Telerik.WinControls;
using Telerik.Charting;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Paint;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the radar point series draw part.
    /// </summary>
    public class RadarPointSeriesDrawPart : PolarChartSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadarPointSeriesDrawPart"/> class.
        /// </summary>
        /// <param name="series">The radar point series.</param>
        /// <param name="renderer">The renderer.</param>
        public RadarPointSeriesDrawPart(RadarPointSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        /// <summary>
        /// Draws the series parts.
        /// </summary>
        public override void DrawSeriesParts()
        {
            this.DrawPoints();
        }

        /// <summary>
        /// Gets the points positions array.
        /// </summary>
        /// <returns>PointF array.</returns>
        protected override PointF[] GetPointsPositionsArray()
        {
            // Positions come from the top-left of each data point's layout slot, one entry per
            // data point in order.
            PointF[] p = new PointF[this.Element.DataPoints.Count];
            for (int i = 0; i < this.Element.DataPoints.Count; i++)
            {
                RadRect rect = this.Element.DataPoints[i].LayoutSlot;
                RadPoint point = rect.Location;
                p[i].X = (float)point.X;
                p[i].Y = (float)point.Y;
            }

            return p;
        }
    }
}
