/*
 * Draws line series as steps instead of diagonal segments: each pair of consecutive points is
 * joined by one horizontal and one vertical line. Fewer than two points gives a null path.
 */
namespace Telerik.WinControls.UI
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Telerik.Charting;

	public class SteplineDrawPart : LineSeriesDrawPart
	{
		public SteplineDrawPart(LineSeriesBase series, IChartRenderer renderer)
            : base(series, renderer) { }

        protected override GraphicsPath GetLinePath()
		{
            PointF[] points = GetPointsPositionsArray();
            GraphicsPath graphicsPath = new GraphicsPath();

            if (points.Length > 1) //Implement a GraphicsPath (GDI+) through the available PointFs.
            {
                for (int i = 1; i < points.Length; i++)
                {
                    PointF previousPoint = points[i - 1];
                    PointF point = points[i];
                  
                    // Horizontal run at the previous height, then a vertical leg to the new point;
                    // (0,10) to (5,20) gives (0,10)-(5,10), then (5,10)-(5,20).
                    graphicsPath.AddLine(previousPoint.X, previousPoint.Y, point.X, previousPoint.Y);
                    graphicsPath.AddLine(point.X, previousPoint.Y, point.X, point.Y);
                }
            }
            else return null;

			return graphicsPath;
		}

        protected override GraphicsPath GetLinePaths(PointF[] points)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            if (points.Length > 1)
            {
                // A spline LineSeries gets a smooth curve at its tension instead of steps.
                if (this.Element is LineSeries && ((LineSeries)this.Element).Spline)
                {
                    graphicsPath.AddCurve(points, ((LineSeries)this.Element).SplineTension);
                }
                else
                {
                    // Orientation picks which leg comes first. Vertical charts go across and then
                    // up or down; horizontal charts go up or down and then across. For example,
                    // (0,10) to (5,20) in a horizontal chart gives (0,10)-(0,20), then
                    // (0,20)-(5,20).
                    bool isVertical = this.Element.View.GetArea<CartesianArea>().Orientation == Orientation.Vertical;

                    for (int i = 1; i < points.Length; i++)
                    {
                        PointF previousPoint = points[i - 1];
                        PointF point = points[i];
                        if (isVertical)
                        {
                            graphicsPath.AddLine(previousPoint.X, previousPoint.Y, point.X, previousPoint.Y);
                            graphicsPath.AddLine(point.X, previousPoint.Y, point.X, point.Y);
                        }
                        else
                        {
                            graphicsPath.AddLine(previousPoint.X, previousPoint.Y, previousPoint.X, point.Y);
                            graphicsPath.AddLine(previousPoint.X, point.Y, point.X, point.Y);
                        }
                    }
                }
            }
            else
            {
                return null;
            }

            return graphicsPath;
        }
	}
}
