/*
 * Draws a radar area series: a filled closed shape through the data points, its outline, then the
 * points. The shape comes from the line path that RadarLineSeriesDrawPart builds. Any series image
 * is painted clipped to that path.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.WinControls;
using Telerik.Charting;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Paint;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the radar area series draw part.
    /// </summary>
    public class RadarAreaSeriesDrawPart : RadarLineSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadarAreaSeriesDrawPart"/> class.
        /// </summary>
        /// <param name="series">The radar area series.</param>
        /// <param name="renderer">The renderer.</param>
        public RadarAreaSeriesDrawPart(RadarAreaSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        /// <summary>
        /// Draws the series parts.
        /// </summary>
        public override void DrawSeriesParts()
        {
            PointF[] points = this.GetPointsPositionsArray();
            // The area and outline need at least two points; the points are drawn in every case.
            if (points.Length > 1)
            {
                this.DrawArea();
                this.DrawLine();
            }
            this.DrawPoints();
        }

        /// <summary>
        /// Paints the series image inside the area shape when the series is a RadarAreaSeries with
        /// an image set.
        /// </summary>
        protected override void DrawAreaImage()
        {
            RadarAreaSeries series = this.Element as RadarAreaSeries;

            if (series != null && series.Image != null)
            {
                PolarRenderer polarRenderer = (PolarRenderer)this.Renderer;
                Graphics graphics = polarRenderer.Graphics;
                RadGdiGraphics radGraphics = new RadGdiGraphics(graphics);
                GraphicsPath areaPath = this.GetLinePath();
                // The image is laid out in the bounding box of the path's points and then clipped
                // to the path itself.
                RectangleF polarGridRect = polarRenderer.GetPaintRectangle(areaPath.PathPoints);
                graphics.SetClip(areaPath);
                ImagePrimitiveImpl imagePrimitive = new ImagePrimitiveImpl(series);
                imagePrimitive.PaintImage(radGraphics, series.Image, polarGridRect, series.ImageLayout, series.ImageAlignment, series.ImageOpacity, false);
                // The clip is removed so later parts on the same Graphics are not confined to this
                // shape.
                graphics.ResetClip();
            }
        }
    }
}
