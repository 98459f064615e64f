/*
 * Draws a high-low-close series. For each data point it paints the point element's background
 * shape into the point's layout slot, then strokes a path made of a vertical high-low line and a
 * horizontal close tick extending to the right. Element.Children and Element.DataPoints are read
 * with the same index, so drawing assumes each visual child pairs with the data point at that
 * position. Hit testing uses the same offset slots, without the 1 px shift applied when drawing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;
namespace Telerik.WinControls.UI
{
    internal class HlcSeriesDrawPart : ChartSeriesDrawPart
    {
        public HlcSeriesDrawPart(HlcSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        public override void DrawSeriesParts()
        {
            RadGdiGraphics g = new RadGdiGraphics((Graphics)this.Renderer.Surface);

            // Loops over the visual children and indexes DataPoints with the same counter, so
            // there must be at least as many data points as children.
            for (int i = 0; i < this.Element.Children.Count; ++i)
            {
                DataPointElement visualPoint = (DataPointElement)this.Element.Children[i];

                RadRect dataPointLayoutSlot = this.Element.DataPoints[i].LayoutSlot;
                RectangleF clip = new RectangleF(
                    (float)(this.OffsetX + dataPointLayoutSlot.X),
                    (float)(this.OffsetY + dataPointLayoutSlot.Y),
                    (float)dataPointLayoutSlot.Width,
                    (float)dataPointLayoutSlot.Height);

                // The slot is moved 1 px down and keeps its height, so the whole glyph sits one
                // pixel lower than the model slot.
                clip.Y += 1;
                HlcDataPoint dataPoint = this.Element.DataPoints[i] as HlcDataPoint;
                GraphicsPath path = this.ConstructPath(dataPoint, clip);

                RadImageShape shape = visualPoint.BackgroundShape;

                if (shape != null)
                {
                    shape.Paint((Graphics)g.UnderlayGraphics, clip);
                }

                BorderPrimitiveImpl primitive = new BorderPrimitiveImpl(visualPoint, null);
                primitive.PaintBorder(g, null, path, clip);
            }
        }

        /// <summary>
        /// Returns an empty path when the point has no NumericalHlcPlot. Otherwise it adds a
        /// vertical line through the slot's centre. CloseFigure makes the close tick a separate
        /// figure rather than a joined segment.
        /// </summary>
        protected virtual GraphicsPath ConstructPath(HlcDataPoint point, RectangleF slot)
        {
            GraphicsPath path = new GraphicsPath();

            if (point.NumericalHlcPlot != null)
            {
                path.AddLine(slot.X + (slot.Width / 2), slot.Y, slot.X + (slot.Width / 2), slot.Bottom);
                path.CloseFigure();
                // For an odd width the tick ends 1 px short of the slot's right edge. Example:
                // X=10, Width=7 puts the centre at 13.5 and the end at 16 instead of 17.
                float right = (slot.Width % 2) == 1 ? slot.Right - 1 : slot.Right;
                // A close equal to the low or the high pins the tick to the slot's bottom or top
                // edge. Any other close is placed at the plot's PhysicalClose offset below the
                // slot's top.
                if (point.Low == point.Close)
                {
                    path.AddLine(slot.X + (slot.Width / 2), slot.Bottom, right, slot.Bottom);
                }
                else if (point.High == point.Close)
                {
                    path.AddLine(slot.X + (slot.Width / 2), slot.Y, right, slot.Y);
                }
                else
                {
                    path.AddLine(slot.X + (slot.Width / 2), slot.Y + (float)point.NumericalHlcPlot.PhysicalClose, right, slot.Y + (float)point.NumericalHlcPlot.PhysicalClose);
                }
            }

            return path;
        }

        /// <summary>
        /// Returns the first data point whose offset layout slot contains the location. It falls
        /// back to the base hit test when none does.
        /// </summary>
        public override Telerik.Charting.DataPoint HitTest(Point location)
        {
            for (int i = 0; i < this.Element.DataPoints.Count; ++i)
            {
                RadRect radRect = this.Element.DataPoints[i].LayoutSlot;
                RectangleF rect = new RectangleF(
                    (float)(this.OffsetX + radRect.X),
                    (float)(this.OffsetY + radRect.Y),
                    (float)radRect.Width,
                    (float)radRect.Height);
                if (rect.Contains(location.X, location.Y))
                    return this.Element.DataPoints[i];
            }

            return base.HitTest(location);
        }
    }

}
