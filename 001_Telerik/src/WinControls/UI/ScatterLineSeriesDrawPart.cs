using System.Collections.Generic;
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
        /// Points are kept in data order without sorting, so a scatter line may double back.
        /// Hidden children keep their entry, so the markers line up with Children; the line
        /// skips them.
        /// </summary>
        protected override PointF[] GetPointsPositionsArray()
        {
            List<PointF> positions = new List<PointF>();
            for (int i = 0; i < this.Element.Children.Count; i++)
            {
                positions.Add(new PointF(OffsetX + (float)this.Element.DataPoints[i].layoutSlot.X, OffsetY + (float)this.Element.DataPoints[i].layoutSlot.Y));
            }

            return positions.ToArray();
        }

        protected override GraphicsPath GetLinePath()
        {
            PointF[] points = this.GetPointsPositionsArray();
            return this.GetLinePaths(points.Where((point, i) => this.Element.Children[i].IsVisible).ToArray());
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
