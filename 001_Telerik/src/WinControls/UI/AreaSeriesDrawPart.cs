/*
 * Fills the region between each unbroken run of an area series and the edge of the plot clip
 * rectangle, then strokes the outline pieces the series asks for and paints markers. DrawArea
 * takes the runs from the inherited GetPointsPositionsArrays and turns each into an open path with
 * GetLinePaths. It closes that path against the plot edge picked by orientation and axis
 * inversion, then paints fill, border and an optional image for it. The outline is a separate path
 * whose pieces are chosen by StrokeMode, so the filled shape and the stroke can differ. DrawPoints
 * runs after every run has been filled.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a draw part for <see cref = "AreaSeries"/>
    /// </summary>
    public class AreaSeriesDrawPart : LineSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the AreaSeriesDrawPart class.
        /// </summary>
        public AreaSeriesDrawPart(AreaSeries series, IChartRenderer renderer)
            : base(series, renderer)
        { 
        }

        /// <summary>
        /// Draws the series parts.
        /// </summary>
        public override void DrawSeriesParts()
        {
            // The series line has no separate pass here; it is stroked as part of the border path
            // in DrawArea when StrokeMode includes it, and markers come last so they sit above the
            // fill.
            DrawArea();
            this.DrawPoints();
        }

        /// <summary>
        /// Draws the filled area below the line
        /// </summary>
        protected override void DrawArea()
        {
            CartesianRenderer renderer = (CartesianRenderer)Renderer;
            AreaSeries areaSeries = this.Element as AreaSeries;

            Graphics chartRendererGraphics = renderer.Graphics;
            RadGdiGraphics g = new RadGdiGraphics(chartRendererGraphics);
            // Layout bounds of the whole series, handed to the fill and border painters as their
            // paint rectangle for every run.
            RectangleF bounds = ChartRenderer.ToRectangleF(this.Element.Model.layoutSlot);
            RectangleF plotAreaRectangle = renderer.Area.GetCartesianClipRect();

            // Corners of the plot clip rectangle; the right and bottom corners use Right - 1 and
            // Bottom - 1 so they fall on the last pixel column and row inside it.
            PointF pointTopLeft = new PointF(plotAreaRectangle.X, plotAreaRectangle.Y);
            PointF pointTopRight = new PointF(plotAreaRectangle.Right - 1, plotAreaRectangle.Y);
            PointF pointBottomRight = new PointF(plotAreaRectangle.Right - 1, plotAreaRectangle.Bottom - 1);
            PointF pointBottomLeft = new PointF(plotAreaRectangle.X, plotAreaRectangle.Bottom -1);

            List<PointF[]> pointsArray = this.GetPointsPositionsArrays();
            // Each run is filled and stroked on its own, so the gaps left by hidden or empty
            // points stay open.
            foreach (PointF[] points in pointsArray)
            {
                // A run of one point encloses no area, and GetLinePaths would return null for it
                // anyway.
                if (points.Length >= 2)
                {
                    GraphicsPath path = this.GetLinePaths(points);

                    if (path != null)
                    {
                        // In vertical orientation each end drops straight to the top or bottom
                        // edge, keeping its X. Example: clip rect (0,0,100,80), points
                        // (10,50),(30,20),(60,40), axis not inverse; the path continues
                        // (60,40)->(60,79), (99,79)->(0,79), (10,79)->(10,50). AddLine joins each
                        // gap along the edge, so the filled region spans x 10..60 under the line.
                        if (this.Element.View.GetArea<CartesianArea>().Orientation == Orientation.Vertical)
                        {
                            if (areaSeries.VerticalAxis.IsInverse)
                            {
                                path.AddLine(points[points.Length - 1], new PointF(points[points.Length - 1].X, pointTopRight.Y));
                                path.AddLine(pointTopRight, pointTopLeft);
                                path.AddLine(new PointF(points[0].X, pointTopLeft.Y), points[0]);
                            }
                            else
                            {
                                path.AddLine(points[points.Length - 1], new PointF(points[points.Length - 1].X, pointBottomRight.Y));
                                path.AddLine(pointBottomRight, pointBottomLeft);
                                path.AddLine(new PointF(points[0].X, pointBottomLeft.Y), points[0]);
                            }
                        }
                        else
                        {
                            // In horizontal orientation the last point joins a corner directly,
                            // the path runs along the left edge (the right edge when the
                            // horizontal axis is inverse), and the other corner of that edge joins
                            // back to the first point.
                            if (areaSeries.HorizontalAxis.IsInverse)
                            {
                                path.AddLine(points[points.Length - 1], pointTopRight);
                                path.AddLine(pointTopRight, pointBottomRight);
                                path.AddLine(pointBottomRight, points[0]);

                            }
                            else
                            {
                                path.AddLine(points[points.Length - 1], pointTopLeft);
                                path.AddLine(pointTopLeft, pointBottomLeft);
                                path.AddLine(pointBottomLeft, points[0]);
                            }
                        }

                        // The fill uses the series element's own fill settings over the closed
                        // path.
                        FillPrimitiveImpl background = new FillPrimitiveImpl(this.Element, null);
                        background.PaintFill(g, path, bounds);

                        GraphicsPath borderPath = new GraphicsPath();
                        AreaSeries areaSerie = (AreaSeries)this.Element;

                        // The outline is assembled below in the order left side, plot line, right
                        // side, base edge, and each piece is added only when StrokeMode names it.
                        borderPath = new GraphicsPath();
                        // Left side: a line from a plot corner to the first point. The corner is
                        // top-left for an inverse vertical axis, bottom-right for an inverse
                        // horizontal axis and bottom-left otherwise, so it does not follow the
                        // fill's straight drop.
                        if (areaSerie.StrokeMode == AreaSeriesStrokeMode.All ||
                            areaSerie.StrokeMode == AreaSeriesStrokeMode.AllButPlotLine ||
                            areaSerie.StrokeMode == AreaSeriesStrokeMode.LeftAndPoints ||
                            areaSerie.StrokeMode == AreaSeriesStrokeMode.LeftLine)
                        {
                            if (this.Element.View.GetArea<CartesianArea>().Orientation == Orientation.Vertical)
                            {
                                if (areaSeries.VerticalAxis.IsInverse)
                                {
                                    borderPath.AddLine(pointTopLeft, points[0]);
                                }
                                else
                                {
                                    borderPath.AddLine(pointBottomLeft, points[0]);
                                }
                            }
                            else
                            {
                                if (areaSeries.HorizontalAxis.IsInverse)
                                {
                                    borderPath.AddLine(pointBottomRight, points[0]);
                                }
                                else
                                {
                                    borderPath.AddLine(pointBottomLeft, points[0]);
                                }
                            }
                        }

                        GraphicsPath linePath;

                        // The plot line is rebuilt from the same run and appended with connect set
                        // to true, so it continues the figure begun by the left side when one was
                        // added.
                        if (areaSerie.StrokeMode == AreaSeriesStrokeMode.All ||
                            areaSerie.StrokeMode == AreaSeriesStrokeMode.AllButPlotLine ||
                            areaSerie.StrokeMode == AreaSeriesStrokeMode.LeftAndPoints ||
                            areaSerie.StrokeMode == AreaSeriesStrokeMode.Points ||
                            areaSerie.StrokeMode == AreaSeriesStrokeMode.RightAndPoints)
                        {
                            linePath = this.GetLinePaths(points);

                            if (linePath != null)
                            {
                                borderPath.AddPath(linePath, true);
                            }
                        }

                        // Right side: from the last point to a corner. The corner is top-right
                        // when the axis in use is inverse, bottom-right for vertical orientation
                        // and top-left for horizontal orientation otherwise.
                        if (areaSerie.StrokeMode == AreaSeriesStrokeMode.All ||
                            areaSerie.StrokeMode == AreaSeriesStrokeMode.AllButPlotLine ||
                            areaSerie.StrokeMode == AreaSeriesStrokeMode.RightAndPoints ||
                            areaSerie.StrokeMode == AreaSeriesStrokeMode.RightLine)
                        {
                            if (this.Element.View.GetArea<CartesianArea>().Orientation == Orientation.Vertical)
                            {
                                if (areaSeries.VerticalAxis.IsInverse)
                                {
                                    borderPath.AddLine(points[points.Length - 1], pointTopRight);
                                }
                                else
                                {
                                    borderPath.AddLine(points[points.Length - 1], pointBottomRight);
                                }
                            }
                            else
                            {
                                if (areaSeries.HorizontalAxis.IsInverse)
                                {
                                    borderPath.AddLine(points[points.Length - 1], pointTopRight);
                                }
                                else
                                {
                                    borderPath.AddLine(points[points.Length - 1], pointTopLeft);
                                }
                            }
                        }

                        // Base edge along the plot boundary the fill closes on: the top or bottom
                        // edge in vertical orientation, the right or left edge in horizontal
                        // orientation. It is added only for All and PlotLine.
                        if (areaSerie.StrokeMode == AreaSeriesStrokeMode.All ||
                            areaSerie.StrokeMode == AreaSeriesStrokeMode.PlotLine)
                        {
                            if (this.Element.View.GetArea<CartesianArea>().Orientation == Orientation.Vertical)
                            {
                                if (areaSeries.VerticalAxis.IsInverse)
                                {
                                    borderPath.AddLine(pointTopRight, pointTopLeft);
                                }
                                else
                                {
                                    borderPath.AddLine(pointBottomRight, pointBottomLeft);
                                }
                            }
                            else
                            {
                                if (areaSeries.HorizontalAxis.IsInverse)
                                {
                                    borderPath.AddLine(pointTopRight, pointBottomRight);
                                }
                                else
                                {
                                    borderPath.AddLine(pointBottomLeft, pointTopLeft);
                                }
                            }
                        }

                        BorderPrimitiveImpl border = new BorderPrimitiveImpl(this.Element, null);
                        // The whole outline is stroked in one call with the series' border
                        // settings.
                        border.PaintBorder(g, null, borderPath, bounds);

                        // The image is clipped to the fill path but laid out against the whole
                        // plot rectangle, so it stays put while the area shape changes. ResetClip
                        // clears the renderer clip afterwards.
                        if (areaSerie.Image != null)
                        {
                            chartRendererGraphics.SetClip(path);

                            ImagePrimitiveImpl image = new ImagePrimitiveImpl(areaSerie);
                            image.PaintImage(g, areaSerie.Image, plotAreaRectangle,
                                             areaSerie.ImageLayout,
                                             areaSerie.ImageAlignment, areaSerie.ImageOpacity);


                            chartRendererGraphics.ResetClip();
                        }
                    }
                }
            }
        }
    }
}
