/*
 * Draws a polar area series as its outline, a fill of the same path, and the point markers. It
 * also supplies the image step that the inherited area fill calls: the series image is painted
 * into the renderer's paint rectangle for the path's points and clipped to the path.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public class PolarAreaSeriesDrawPart : PolarLineSeriesDrawPart
    {
        public PolarAreaSeriesDrawPart(PolarAreaSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        public override void DrawSeriesParts()
        {
            PointF[] points = this.GetPointsPositionsArray();
            // The line and the area need at least two positions; the points are drawn in every
            // case.
            if (points.Length > 1)
            {
                this.DrawLine();

                // The area is filled after the line, so the fill is painted over the outline.
                this.DrawArea();
            }

            this.DrawPoints();
        }

        protected override void DrawAreaImage()
        {
            PolarAreaSeries areaSeries = this.Element as PolarAreaSeries;
            if (areaSeries != null && areaSeries.Image != null)
            {
                PolarRenderer renderer = (PolarRenderer)this.Renderer;
                Graphics graphics = renderer.Graphics;
                RadGdiGraphics gdiGraphics = new RadGdiGraphics(graphics);
                GraphicsPath path = this.GetLinePath();
                RectangleF rect = renderer.GetPaintRectangle(path.PathPoints);

                // The clip confines the image to the area shape and is reset afterwards so later
                // drawing is not cut.
                graphics.SetClip(path);
                ImagePrimitiveImpl image = new ImagePrimitiveImpl(areaSeries);
                image.PaintImage(gdiGraphics, areaSeries.Image, rect, areaSeries.ImageLayout, areaSeries.ImageAlignment, areaSeries.ImageOpacity, false);
                graphics.ResetClip();
            }
        }
    }
}
