/*
 * Draws a line series as one polyline or spline per unbroken run of visible, non-empty points,
 * then paints a marker on each such point. GetPointsPositionsArrays splits the data at hidden or
 * empty points, sorts each run with DataPointLayoutSlotComparer along the category direction and
 * adds the renderer offsets. GetLinePaths turns a run into a path, which DrawLine strokes with the
 * series border settings. GetPointsPositionsArray and GetLinePath build a single array and path
 * instead. The area draw part reuses the runs and the path builder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a draw part for <see cref = "LineSeries"/>
    /// </summary>
    public class LineSeriesDrawPart : CartesianSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the LineSeriesDrawPart class.
        /// </summary>
        public LineSeriesDrawPart(LineSeriesBase series, IChartRenderer renderer)
            : base(series, renderer)
        { 
        }

        /// <summary>
        /// Draws the series parts.
        /// </summary>
        public override void DrawSeriesParts()
        {
            // Line first and markers second, so markers are painted over the line.
            this.DrawLine();
            this.DrawPoints();
        }

        /// <summary>
        /// Draws points in the plot
        /// </summary>
        protected override void DrawPoints()
        {
            // Each marker position is taken from its own data point's layout slot below, so it does
            // not depend on the order or length of this array.
            PointF[] points = this.GetPointsPositionsArray();
            if (points == null)
            {
                return;
            }
            RadGdiGraphics g = new RadGdiGraphics(this.Renderer.Surface as Graphics);

            for (int i = 0; i < this.Element.Children.Count; i++)
            {
                DataPointElement pointElement = this.Element.Children[i] as DataPointElement;
                // Empty data points get no marker.
                if (pointElement != null && pointElement.IsVisible && !this.Element.DataPoints[i].isEmpty)
                {
                    SizeF sz = (SizeF)pointElement.PointSize;
                    // Markers smaller than one pixel in either direction are skipped.
                    if (sz.Width < 1 || sz.Height < 1)
                    {
                        continue;
                    }

                    SizeF size = (SizeF)pointElement.PointSize;
                    DataPoint dataPoint = this.Element.DataPoints[i];
                    PointF position = new PointF(OffsetX + (float)dataPoint.layoutSlot.X, OffsetY + (float)dataPoint.layoutSlot.Y);
                    RectangleF bounds = new RectangleF(position, size);
                    // Centres the marker on the point: an 8x8 size at (50,30) gives bounds
                    // (46,26,8,8).
                    bounds.Offset(size.Width / -2, size.Height / -2);

                    if (pointElement.BackgroundShape != null)
                    {
                        pointElement.BackgroundShape.Paint(g.UnderlayGraphics as Graphics, bounds);
                    }

                    GraphicsPath path = null;
                    // A custom Shape builds the marker path inside the bounds; otherwise an
                    // ellipse of the marker size is used.
                    if (pointElement.Shape != null)
                    {
                        path = pointElement.Shape.CreatePath(bounds);
                    }
                    else
                    {
                        path = new GraphicsPath();
                        path.AddEllipse(bounds);
                    }

                    if (path != null)
                    {
                        FillPrimitiveImpl fill = new FillPrimitiveImpl(pointElement, null);
                        fill.PaintFill(g, path, bounds);

                        BorderPrimitiveImpl border = new BorderPrimitiveImpl(pointElement, null);
                        border.PaintBorder(g, null, path, bounds);

                        if (pointElement.Image != null)
                        {
                            ImagePrimitiveImpl image = new ImagePrimitiveImpl(pointElement);
                            image.PaintImage(g, pointElement.Image, bounds,
                                             pointElement.ImageLayout,
                                             pointElement.ImageAlignment, pointElement.ImageOpacity);
                        }

                        path.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Draws the line of the series.
        /// </summary>
        protected override void DrawLine()
        {
            List<PointF[]> pointsArrays = this.GetPointsPositionsArrays();

            foreach (PointF[] points in pointsArrays)
            {
                // Runs of fewer than two points give a null path and are not stroked.
                GraphicsPath line = this.GetLinePaths(points);

                if (line != null)
                {
                    // The series layout bounds are handed to the border painter as its rectangle
                    // for every run.
                    RectangleF bounds = ChartRenderer.ToRectangleF(this.Element.Model.LayoutSlot);
                    CartesianRenderer renderer = (CartesianRenderer)this.Renderer;
                    RadGdiGraphics g = new RadGdiGraphics(renderer.Graphics);
                    BorderPrimitiveImpl path = new BorderPrimitiveImpl(this.Element, null);
                    path.PaintBorder(g, null, line, bounds);
                }
            }
        }

        #region Common function

        /// <summary>
        /// Retrieves the points which should be connected when rendering the plot
        /// </summary>
        /// <returns>Array of points</returns>
        protected override PointF[] GetPointsPositionsArray()
        {
            // Collects points in child order and stops at the first hidden child, so points after
            // it are left out even if visible. Empty points are not filtered here.
            List<DataPoint> visibleChildren = new List<DataPoint>();
            int i;
            for (i = 0; i < this.Element.Children.Count; i++)
            {
                if (!this.Element.Children[i].IsVisible)
                {
                    break;
                }
                visibleChildren.Add(this.Element.DataPoints[i]);
            }

            DataPointLayoutSlotComparer comparer = new DataPointLayoutSlotComparer();
            // Vertical orientation sorts by X and horizontal by Y; see Compare.
            comparer.Vertical = ((CartesianRenderer)Renderer).Area.Orientation == Orientation.Vertical;
            comparer.Collection = this.Element.DataPoints;
            // Sorting puts the points in drawing order along the category axis, whatever their
            // data order.
            visibleChildren.Sort(comparer);

            PointF[] result = new PointF[visibleChildren.Count];

            for (int j = 0; j < visibleChildren.Count; j++)
            {
                result[j] = new PointF(OffsetX + (float)visibleChildren[j].layoutSlot.X, OffsetY + (float)visibleChildren[j].layoutSlot.Y);
            }

            return result;
        }

        /// <summary>
        /// Retrieves the points which should be connected when rendering the plot
        /// </summary>
        /// <returns>List Array of Array of points</returns>
        protected virtual List<PointF[]> GetPointsPositionsArrays()
        {
            // Example: children A, B, C (empty), D, E give runs [A, B] and [D, E]. Each run is
            // sorted on its own, so no line is drawn across a gap.
            List<PointF[]> lineSegments = new List<PointF[]>();
            List<DataPoint> visibleChildren = new List<DataPoint>();

            DataPointLayoutSlotComparer comparer = new DataPointLayoutSlotComparer();
            comparer.Vertical = ((CartesianRenderer)Renderer).Area.Orientation == Orientation.Vertical;
            comparer.Collection = this.Element.DataPoints;

            for (int i = 0; i < this.Element.Children.Count; i++)
            {
                // we need to split the line segment if a DataPoint is empty or not visible. 
                if (!this.Element.Children[i].IsVisible || this.Element.DataPoints[i].isEmpty)
                {
                    // Consecutive hidden or empty points add nothing, because a run is flushed
                    // only when it holds points.
                    if (visibleChildren.Count > 0)
                    {
                        visibleChildren.Sort(comparer);

                        PointF[] points = new PointF[visibleChildren.Count];

                        for (int j = 0; j < visibleChildren.Count; j++)
                        {
                            points[j] = new PointF(OffsetX + (float)visibleChildren[j].layoutSlot.X, OffsetY + (float)visibleChildren[j].layoutSlot.Y);
                        }

                        lineSegments.Add(points);

                        visibleChildren = new List<DataPoint>();
                    }
                }
                else
                {
                    visibleChildren.Add(this.Element.DataPoints[i]);
                }
            }

            // Flushes the run still open after the last child.
            if (visibleChildren.Count > 0)
            {
                visibleChildren.Sort(comparer);

                PointF[] points = new PointF[visibleChildren.Count];

                for (int j = 0; j < visibleChildren.Count; j++)
                {
                    points[j] = new PointF(OffsetX + (float)visibleChildren[j].layoutSlot.X, OffsetY + (float)visibleChildren[j].layoutSlot.Y);
                }

                lineSegments.Add(points);
            }

            return lineSegments;
        }

        /// <summary>
        /// Retrieves the drawing path for the line plot
        /// </summary>
        /// <returns>GraphicsPath with the appropriate shape of the line</returns>
        protected override GraphicsPath GetLinePath()
        {
            // Built from the single array, so the path ends at the first hidden child.
            PointF[] points = this.GetPointsPositionsArray();

            GraphicsPath result = new GraphicsPath();

            // Two points give a straight segment. More give a cardinal spline with SplineTension
            // when the element is a LineSeries with Spline set, else a polyline. Fewer than two
            // give null.
            if (points.Length == 2)
            {
                result.AddLine(points[0], points[1]);
            }
            else if (points.Length > 1)
            {
                if (this.Element is LineSeries && ((LineSeries)this.Element).Spline)
                {
                    result.AddCurve(points, ((LineSeries)this.Element).SplineTension);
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

        /// <summary>
        /// Same rules as GetLinePath, but for a run supplied by the caller, such as one from
        /// GetPointsPositionsArrays.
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
                if (this.Element is LineSeries && ((LineSeries)this.Element).Spline)
                {
                    result.AddCurve(points, ((LineSeries)this.Element).SplineTension);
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

        /// <summary>
        /// Encapsulates the logic for comparing two DataPoints. 
        /// </summary>
        private class DataPointLayoutSlotComparer : IComparer<DataPoint>
        {
            /// <summary>
            /// Defaults to true; the draw part sets it from the area orientation before sorting.
            /// </summary>
            private bool vertical = true;

            public bool Vertical
            {
                get
                {
                    return vertical;
                }
                set
                {
                    vertical = value;
                }
            }

            /// <summary>
            /// Must be set before sorting, because ties look up each point's index in it.
            /// </summary>
            private ChartDataPointCollection collection;
            public ChartDataPointCollection Collection
            {
                get
                {
                    return collection;
                }
                set
                {
                    collection = value;
                }
            }

            /// <summary>
            /// Vertical orientation sorts by ascending LayoutSlot.X, with ties in ascending index
            /// order. Horizontal orientation sorts by descending LayoutSlot.Y, with ties in
            /// descending index order. Example, horizontal with Y values 10 and 40: the point at 40
            /// sorts first.
            /// </summary>
            public int Compare(DataPoint x, DataPoint y)
            {
                if (this.Vertical)
                {
                    int result = x.LayoutSlot.X.CompareTo(y.LayoutSlot.X);
                    if (result == 0)
                    {
                        // IndexOf searches the collection, and it is consulted only when two
                        // positions are equal.
                        result = this.collection.IndexOf(x).CompareTo(this.collection.IndexOf(y));
                    }
                    return result;
                }
                else
                {
                    int result = y.LayoutSlot.Y.CompareTo(x.LayoutSlot.Y);
                    if (result == 0)
                    {
                        result = this.collection.IndexOf(y).CompareTo(this.collection.IndexOf(x));
                    }
                    return result;
                }
            }
        }

        #endregion
    }
}
