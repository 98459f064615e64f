/*
 * Paints each funnel point as the shape held in its data point's Path and hit-tests against those
 * same shapes. DrawSeriesParts walks the series element's children in order and, for each one,
 * paints an optional background shape clipped to the path, then the fill, then the border, then an
 * optional image clipped to the path, all bounded by the point's layout slot. HitTest returns the
 * first child whose path contains the location and otherwise defers to the base class. The
 * pointPaths dictionary starts empty and is exposed through PointPaths; no code in this class adds
 * entries to it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents an element responsible for the visual appearance of a <see cref="Series"/>  
    /// inside an <see cref="FunnelRenderer"/>.
    /// </summary>
    public class FunnelSeriesDrawPart : ChartSeriesDrawPart
    {
        private Dictionary<FunnelDataPoint, GraphicsPath> pointPaths;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunnelSeriesDrawPart"/> class.
        /// </summary>
        /// <param name="series">The series.</param>
        /// <param name="renderer">The renderer.</param>
        public FunnelSeriesDrawPart(FunnelSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
            pointPaths = new Dictionary<FunnelDataPoint, GraphicsPath>();
        }

        #region IDrawPart Members

        /// <summary>
        /// Draws the series parts.
        /// </summary>
        public override void DrawSeriesParts()
        {
            FunnelSeriesModel model = this.Element.Model as FunnelSeriesModel;

            Graphics graphics = this.Renderer.Surface as Graphics;
            RadGdiGraphics gdiGraphics = new RadGdiGraphics(graphics);
            foreach (FunnelPointElement item in this.Element.Children)
            {
                FunnelDataPoint dataPoint = item.DataPoint as FunnelDataPoint;

                // The layout slot is only the bounding rectangle handed to each painter; the
                // visible outline comes from the point's path.
                RectangleF rect = ChartRenderer.ToRectangleF(dataPoint.LayoutSlot);

                GraphicsPath path = dataPoint.Path;

                if (item.BackgroundShape != null)
                {
                    // Clipping keeps the rectangular background shape inside the slice outline,
                    // and the clip is reset afterwards so the fill and border that follow are not
                    // cut.
                    graphics.SetClip(dataPoint.Path);
                    item.BackgroundShape.Paint(graphics, rect);
                    graphics.ResetClip();
                }

                // The fill is painted before the border so the border stays on top of it.
                FillPrimitiveImpl fill = new FillPrimitiveImpl(item, null);
                fill.PaintFill(gdiGraphics, path, rect);

                BorderPrimitiveImpl border = new BorderPrimitiveImpl(item, null);
                border.PaintBorder(gdiGraphics, null, path, rect);

                if (item.Image != null)
                {
                    // The image is clipped the same way as the background so it cannot spill
                    // outside the slice.
                    graphics.SetClip(dataPoint.Path);
                    ImagePrimitiveImpl image = new ImagePrimitiveImpl(item);
                    image.PaintImage(gdiGraphics, item.Image, rect, item.ImageLayout, item.ImageAlignment, item.ImageOpacity, false);
                    graphics.ResetClip();
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the point paths.
        /// </summary>
        /// <value>The point paths.</value>
        public Dictionary<FunnelDataPoint, GraphicsPath> PointPaths
        {
            get
            {
                return pointPaths;
            }
        }

        public override DataPoint HitTest(Point location)
        {
            // Children are checked in enumeration order, so where two paths overlap the earlier
            // child wins.
            foreach (FunnelPointElement child in this.Element.Children)
            {
                GraphicsPath gp = ((FunnelDataPoint)child.DataPoint).Path;
                if (gp.IsVisible(location))
                {
                    return child.DataPoint;
                }
            }

            return base.HitTest(location);
        }
    }
}
