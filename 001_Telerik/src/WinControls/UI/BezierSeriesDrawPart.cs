/*
 * Draws a scatter line as a chain of cubic Bezier segments through the visible points, shaped by
 * each point's two control points. GetLinePath passes the array from
 * GetPointsPositionsWithControlPointsArray to GraphicsPath.AddBeziers, which takes a start point
 * followed by three points per segment. Markers and the rest of the drawing come from the scatter
 * line base.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a draw part for <see cref = "BezierSeries"/>
    /// </summary>
    public class BezierSeriesDrawPart : ScatterLineSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the BezierSeriesDrawPart class.
        /// </summary>
        public BezierSeriesDrawPart(BezierSeries series, IChartRenderer renderer)
            : base(series, renderer)
        { 
        }

        /// <summary>
        /// Retrieves the drawing path for the line plot
        /// </summary>
        /// <returns>GraphicsPath representing the appropriate shape of the line.</returns>
        protected override GraphicsPath GetLinePath()
        {
            PointF[] points = this.GetPointsPositionsWithControlPointsArray();

            GraphicsPath result = new GraphicsPath();
            result.AddBeziers(points);

            return result;
        }

        /// <summary>
        /// For each visible child it emits control point 1, the point and control point 2, all
        /// offset. It then drops the first point's control point 1 and the last point's control
        /// point 2. n visible points give 3n - 2 entries, the 3(n - 1) + 1 that AddBeziers needs;
        /// for 3 points that is 7, which makes two segments. Children and DataPoints share the
        /// index i.
        /// </summary>
        protected virtual PointF[] GetPointsPositionsWithControlPointsArray()
        {
            List<PointF> visibleChildren = new List<PointF>();

            bool first = true;

            for (int i = 0; i < this.Element.Children.Count; i++)
            {
                if (!this.Element.Children[i].IsVisible)
                {
                    continue;
                }

                Charting.BezierDataPoint dataPoint = this.Element.DataPoints[i] as Charting.BezierDataPoint;

                visibleChildren.Add(new PointF(OffsetX + (float)dataPoint.ControlPoint1LayoutSlot.X, OffsetY + (float)dataPoint.ControlPoint1LayoutSlot.Y));
                visibleChildren.Add(new PointF(OffsetX + (float)dataPoint.layoutSlot.X, OffsetY + (float)dataPoint.layoutSlot.Y));
                visibleChildren.Add(new PointF(OffsetX + (float)dataPoint.ControlPoint2LayoutSlot.X, OffsetY + (float)dataPoint.ControlPoint2LayoutSlot.Y));

                if (first)
                {
                    first = false;
                    visibleChildren.RemoveAt(0);
                }
            }

            visibleChildren.RemoveAt(visibleChildren.Count - 1);
            return visibleChildren.ToArray();
        }
    }
}
