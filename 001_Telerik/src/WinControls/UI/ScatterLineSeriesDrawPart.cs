using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a draw part for <see cref = "ScatterLineSeries"/>
    /// </summary>
    public class ScatterLineSeriesDrawPart : ScatterSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the ScatterLineSeriesDrawPart class.
        /// </summary>
        public ScatterLineSeriesDrawPart(ScatterLineSeries series, IChartRenderer renderer)
            : base(series, renderer)
        { 
        }

        /// <summary>
        /// Draws the series parts.
        /// </summary>
        public override void DrawSeriesParts()
        {
            // The line is drawn first so that the markers appear on top of it.
            this.DrawLine();
            this.DrawPoints();
        }

        /// <summary>
        /// The positions of the visible points, in data order without sorting, so a scatter line
        /// may double back. The markers take the full array, which keeps an entry for each child.
        /// </summary>
        protected PointF[] GetVisiblePointsPositionsArray()
        {
            return this.GetPointsPositionsArray().Where((point, i) => this.Element.Children[i].IsVisible).ToArray();
        }

        protected override GraphicsPath GetLinePath()
        {
            return this.GetLinePaths(this.GetVisiblePointsPositionsArray());
        }

        /// <summary>
        /// Zero or one point gives null. Two points always give a straight segment, even when
        /// Spline is on.
        /// </summary>
        protected virtual GraphicsPath GetLinePaths(PointF[] points)
        {
            GraphicsPath result = new GraphicsPath();

            if (points.Length == 2)
            {
                result.AddLine(points[0], points[1]);
            }
            else if (points.Length > 1)
            {
                if (this.Element is ScatterLineSeries && ((ScatterLineSeries)this.Element).Spline)
                {
                    result.AddCurve(points, ((ScatterLineSeries)this.Element).SplineTension);
                }
                else
                {
                    result.AddLines(points);
                }
            }
            else
            {
                return null;
            }

            return result;
        }
    }
}
