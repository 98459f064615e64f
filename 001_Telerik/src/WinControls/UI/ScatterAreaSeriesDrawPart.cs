/*
 * Draws a scatter area series. The visible points are sorted along the category direction. The
 * line through them is closed down to an edge of the cartesian clip rectangle and filled. A
 * separate outline is then built from the pieces the series StrokeMode selects, and painted as the
 * border. The closing edge is the clip's top row when the vertical axis is inverse, and its bottom
 * row otherwise. DrawSeriesParts paints the area before the points, so the points sit on top of
 * the fill.
 */
namespace Telerik.WinControls.UI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Telerik.WinControls.Paint;
    using Telerik.WinControls.Primitives;
    using Telerik.Charting;


	public class ScatterAreaSeriesDrawPart : ScatterLineSeriesDrawPart 
	{
		public ScatterAreaSeriesDrawPart(ScatterAreaSeries series, IChartRenderer renderer)
            : base(series, renderer)
        { }

		public override void DrawSeriesParts()
		{
			this.DrawArea();
			this.DrawPoints();
		}

        protected override void DrawArea()
		{
            CartesianRenderer renderer = (CartesianRenderer)Renderer;
            Graphics graphics = renderer.Graphics;
            RadGdiGraphics radGraphics = new RadGdiGraphics(graphics);

            RectangleF bounds = ChartRenderer.ToRectangleF(this.Element.Model.layoutSlot);
            RectangleF clip = renderer.Area.GetCartesianClipRect();
            // In screen coordinates bottomLeft lies on the clip rectangle's top edge (clip.Y),
            // while topRight and topLeft lie on its last pixel row (Bottom - 1).
            PointF bottomLeft = new PointF(clip.X, clip.Y);
            PointF topRight = new PointF(clip.Right - 1, clip.Bottom - 1);
            PointF topLeft = new PointF(clip.X, clip.Bottom - 1);

            PointF[] points = this.GetVisiblePointsPositionsArray();
            // Vertical charts sort by ascending X, horizontal charts by descending Y.
            Array.Sort(points, new PointFComparer(renderer.Area.Orientation == Orientation.Vertical));

           
            GraphicsPath fillPath = this.GetLinePaths(points);
            // With no line path there is nothing to close or fill; every step below uses the first
            // and last sorted points.
            if (fillPath == null) return;

            ScatterAreaSeries series = this.Element as ScatterAreaSeries;
            // Closes the shape: from the last point straight to the edge, along the edge, and back
            // to the first point. For example, a last point at (80, 40) on a normal axis with a
            // clip bottom of 200 drops to (80, 199).
            if (series.VerticalAxis.IsInverse)
            {
                fillPath.AddLine(points[points.Length - 1], new PointF(points[points.Length - 1].X, bottomLeft.Y));
                fillPath.AddLine(new PointF(points[0].X, bottomLeft.Y), new PointF(points[points.Length - 1].X, bottomLeft.Y));
                fillPath.AddLine(new PointF(points[0].X, bottomLeft.Y), points[0]);                
            }
            else
            {
                fillPath.AddLine(points[points.Length - 1], new PointF(points[points.Length - 1].X, topRight.Y));
                fillPath.AddLine(topRight, topLeft);
                fillPath.AddLine(new PointF(points[0].X, topLeft.Y), points[0]);
            }             

            FillPrimitiveImpl fillPrimitiveImpl = new FillPrimitiveImpl(this.Element, null);
            fillPrimitiveImpl.PaintFill(radGraphics, fillPath, bounds);

            // The outline is kept separate from fillPath so that, depending on StrokeMode, edges
            // of the filled shape can be left unstroked.
            GraphicsPath strokePath = new GraphicsPath();

            // Left edge, from the edge below the first point up to it, for All, AllButPlotLine,
            // LeftAndPoints and LeftLine.
            if (series.StrokeMode == AreaSeriesStrokeMode.All ||
                series.StrokeMode == AreaSeriesStrokeMode.AllButPlotLine ||
                series.StrokeMode == AreaSeriesStrokeMode.LeftAndPoints ||
                series.StrokeMode == AreaSeriesStrokeMode.LeftLine)
            {
                if (series.VerticalAxis.IsInverse)
                {
                    strokePath.AddLine(new PointF(points[0].X, bottomLeft.Y), points[0]);
                }
                else
                {
                    strokePath.AddLine(new PointF(points[0].X, topLeft.Y), points[0]);
                }
            }


            // The data line is rebuilt here because fillPath already carries the closing edges.
            // Connecting it joins it to the left edge when that edge was added.
            if (series.StrokeMode == AreaSeriesStrokeMode.All ||
                series.StrokeMode == AreaSeriesStrokeMode.AllButPlotLine ||
                series.StrokeMode == AreaSeriesStrokeMode.LeftAndPoints ||
                series.StrokeMode == AreaSeriesStrokeMode.Points ||
                series.StrokeMode == AreaSeriesStrokeMode.RightAndPoints)
            {
                GraphicsPath graphicsPath = this.GetLinePaths(points);
                if (graphicsPath != null) strokePath.AddPath(graphicsPath, true);
            }

            // Right edge, from the last point down to the edge, for All, AllButPlotLine,
            // RightAndPoints and RightLine.
            if (series.StrokeMode == AreaSeriesStrokeMode.All ||
                series.StrokeMode == AreaSeriesStrokeMode.AllButPlotLine ||
                series.StrokeMode == AreaSeriesStrokeMode.RightAndPoints ||
                series.StrokeMode == AreaSeriesStrokeMode.RightLine)
            {
                if (series.VerticalAxis.IsInverse)
                {
                    strokePath.AddLine(points[points.Length - 1], new PointF(points[points.Length - 1].X, bottomLeft.Y));
                }
                else
                {
                    strokePath.AddLine(points[points.Length - 1], new PointF(points[points.Length - 1].X, topRight.Y));
                }
            }

            // The segment along the clip edge, for All and PlotLine only.
            if (series.StrokeMode == AreaSeriesStrokeMode.All ||
                series.StrokeMode == AreaSeriesStrokeMode.PlotLine)
            {
                if (series.VerticalAxis.IsInverse)
                {
                    strokePath.AddLine(new PointF(points[points.Length - 1].X, bottomLeft.Y), new PointF(points[0].X, bottomLeft.Y));
                }
                else
                {
                    strokePath.AddLine(new PointF(points[points.Length - 1].X, topRight.Y), new PointF(points[0].X, topLeft.Y));
                }
            }

            BorderPrimitiveImpl borderPrimitiveImpl = new BorderPrimitiveImpl(this.Element, null);
            borderPrimitiveImpl.PaintBorder(radGraphics, null, strokePath, bounds);

            if (series.Image != null)
            {
                // The image is clipped to the filled shape but laid out over the whole clip
                // rectangle.
                graphics.SetClip(fillPath);
                ImagePrimitiveImpl imagePrimitiveImpl = new ImagePrimitiveImpl(series);
                imagePrimitiveImpl.PaintImage(radGraphics, series.Image, clip, series.ImageLayout, series.ImageAlignment, series.ImageOpacity, false);
                graphics.ResetClip();
            }
		}

        private class PointFComparer : IComparer<PointF>
        {
            private bool vertical = true;

            public PointFComparer(bool vertical)
            {
                this.vertical = vertical;
            }
            
            /// <summary>
            /// Vertical: ascending X. Otherwise descending Y, so points lower on screen come first.
            /// </summary>
            public int Compare(PointF x, PointF y)
            {
                if(this.vertical)
                    return x.X.CompareTo(y.X);

                return y.Y.CompareTo(x.Y);
            }
        }
	}
}
