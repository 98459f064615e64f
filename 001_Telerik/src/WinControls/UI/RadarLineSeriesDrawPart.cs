/*
 * Draws a radar line series: a closed outline through the data points, then the points.
 * GetLinePath builds that outline from the positions given by GetPointsPositionsArray, and the
 * area draw part reuses it as its fill and clip shape.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.WinControls;
using Telerik.Charting;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Registry;
using Telerik.WinControls.Styles;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the radar Line series draw part.
    /// </summary>
    public class RadarLineSeriesDrawPart : RadarPointSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadarLineSeriesDrawPart"/> class.
        /// </summary>
        /// <param name="series">The radar line series.</param>
        /// <param name="renderer">The renderer.</param>
        public RadarLineSeriesDrawPart(RadarLineSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        /// <summary>
        /// Draws the series parts.
        /// </summary>
        public override void DrawSeriesParts()
        {
            PointF[] points = this.GetPointsPositionsArray();
            // A single point gets no line, only its marker.
            if (points.Length > 1)
            {
                this.DrawLine();
            }
            this.DrawPoints();
        }

        /// <summary>
        /// Builds the outline from each data point's slot location. Two points give one segment and
        /// one point gives an empty path.
        /// </summary>
        protected override GraphicsPath GetLinePath()
        {
            PointF[] points = this.GetPointsPositionsArray();

            GraphicsPath linePath = new GraphicsPath();

            if (points.Length == 2)
            {
                linePath.AddLine(points[0], points[1]);
            }
            else if (points.Length != 1)
            {
                // Any other count is closed: a closed curve with SplineTension when the series is
                // a RadarLineSeries with Spline set, otherwise a polygon that joins the last point
                // back to the first.
                if (this.Element is RadarLineSeries && ((RadarLineSeries)this.Element).Spline)
                {
                    linePath.AddClosedCurve(points, ((RadarLineSeries)this.Element).SplineTension);
                }
                else
                {
                    linePath.AddPolygon(points);
                }
            }

            return linePath;
        }
    }
}
