/*
 * Draws a polar point series as markers only and supplies the point positions that the line and
 * area parts derived from it build their paths from.
 */
using System.Drawing;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class PolarPointSeriesDrawPart : PolarChartSeriesDrawPart
    {
        public PolarPointSeriesDrawPart(PolarPointSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        #region IDrawPart Members

        public override void DrawSeriesParts()
        {
            this.DrawPoints();
        }

        #endregion

        protected override PointF[] GetPointsPositionsArray()
        {
            // Positions match DataPoints in count and order, each taken from the Location of that
            // point's layout slot.
            PointF[] points = new PointF[this.Element.DataPoints.Count];
            for (int i = 0; i < this.Element.DataPoints.Count; i++)
            {
                RadRect pointSlot = this.Element.DataPoints[i].LayoutSlot;
                RadPoint pointPosition = pointSlot.Location;
                points[i].X = (float)pointPosition.X;
                points[i].Y = (float)pointPosition.Y;
            }

            return points;
        }
    }
}
