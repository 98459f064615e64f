/*
 * Draws a polar line series as one closed shape through all point positions, followed by the point
 * markers.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Telerik.WinControls.UI
{
    public class PolarLineSeriesDrawPart : PolarPointSeriesDrawPart
    {
        public PolarLineSeriesDrawPart(PolarLineSeries series, IChartRenderer renderer)
            : base(series, renderer)
        { 
        }

        public override void DrawSeriesParts()
        {
            PointF[] points = this.GetPointsPositionsArray();
            if (points.Length > 1)
            {
                this.DrawLine();
            }

            this.DrawPoints();
        }

        protected override GraphicsPath GetLinePath()
        {
            PointF[] points = this.GetPointsPositionsArray();

            GraphicsPath path = new GraphicsPath();

            // Two points make a single segment, and one point makes an empty path. With three or
            // more points, a closed spline using SplineTension is built when Spline is set,
            // otherwise a polygon; both join the last point back to the first.
            if (points.Length == 2)
            {
                path.AddLine(points[0], points[1]);
            }
            else if (points.Length != 1)
            {
                if (this.Element is PolarLineSeries && ((PolarLineSeries)this.Element).Spline)
                {
                    path.AddClosedCurve(points, ((PolarLineSeries)this.Element).SplineTension);
                }
                else
                {
                    path.AddPolygon(points);
                }
            }

            return path;
        }
    }
}
