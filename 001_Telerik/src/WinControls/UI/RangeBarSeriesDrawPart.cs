/*
 * Paints each point of a range bar series as a rectangle. The rectangle is taken from the point's
 * layout slot, shifted by the part's offsets, nudged one pixel and scaled along its length by the
 * point element's HeightAspectRatio. Points and elements are paired by index, so DataPoints[i] is
 * drawn with the style of Children[i]. HitTest checks the plain offset slots, without the nudge or
 * scaling, and defers to the base part when no slot contains the location.
 */
namespace Telerik.WinControls.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms.VisualStyles;
    using Telerik.WinControls.Paint;
    using System.Windows.Forms;
    using Telerik.WinControls.Primitives;
    using Telerik.Charting;

    public class RangeBarSeriesDrawPart : ChartSeriesDrawPart
    {
        public RangeBarSeriesDrawPart(RangeBarSeries series, CartesianRenderer renderer)
            :base(series, renderer)
        { }

        public override void DrawSeriesParts()
        {
            Graphics graphics = ((ChartRenderer)Renderer).Graphics;
            RadGdiGraphics radGraphics = new RadGdiGraphics(graphics);

            for (int i = 0; i < this.Element.DataPoints.Count; i++)
            {
                RadRect layoutSlot = this.Element.DataPoints[i].LayoutSlot;
                RectangleF barBounds = new RectangleF((float)(OffsetX + layoutSlot.X), (float)(OffsetY + layoutSlot.Y), (float)layoutSlot.Width, (float)layoutSlot.Height);
                // One-pixel nudge down, and left for vertical orientation, applied before the
                // scaling below.
                barBounds.Y += 1;
                
                bool isVertical = ((CartesianSeries)this.Element).area.Orientation == Orientation.Vertical;
                if (isVertical)
                {
                    barBounds.X -= 1;
                }
                    
                DataPointElement element = (DataPointElement)this.Element.Children[i];

                if (isVertical)
                {
                    // Vertical bars keep their bottom edge. A 100-high slot with ratio 0.5 gives
                    // realHeight 50, so Y moves down 50 and the height becomes 50; the int cast
                    // drops any fraction.
                    float realHeight = barBounds.Height * element.HeightAspectRatio;
                    barBounds.Y += (barBounds.Height - realHeight);
                    barBounds.Height = (int)realHeight;
                    // Thickness is held to at least one pixel so very narrow slots still show.
                    barBounds.Width = Math.Max(barBounds.Width, 1);
                }
                else
                {
                    // Horizontal bars keep their left edge and are scaled toward the right.
                    float realWidth = barBounds.Width * element.HeightAspectRatio;
                    barBounds.Width = realWidth;
                    barBounds.Height = Math.Max(barBounds.Height, 1);
                }

                // Empty points are not painted but still advance i, keeping points and elements
                // aligned.
                if (!this.Element.DataPoints[i].isEmpty)
                {
                    // Layers go background shape, fill, border, then image, each covering the one
                    // before.
                    if (element.BackgroundShape != null)
                    {
                        element.BackgroundShape.Paint(graphics, barBounds);
                    }

                    FillPrimitiveImpl fillPrimitiveImpl = new FillPrimitiveImpl(element, null);
                    fillPrimitiveImpl.PaintFill(radGraphics, 0 , new SizeF(1, 1), barBounds);

                    BorderPrimitiveImpl borderPrimitiveImpl = new BorderPrimitiveImpl(element, null);
                    borderPrimitiveImpl.PaintBorder(radGraphics, 0, new SizeF(1, 1), barBounds);

                    if (element.Image != null)
                    {
                        // The image is clipped to this bar, and the clip is reset afterwards so
                        // later bars are drawn unclipped.
                        graphics.SetClip(barBounds);
                        ImagePrimitiveImpl imagePrimitiveImpl = new ImagePrimitiveImpl(element);
                        imagePrimitiveImpl.PaintImage(radGraphics, element.Image, barBounds, element.ImageLayout, element.ImageAlignment, element.ImageOpacity, false);
                        graphics.ResetClip();
                    }
                }
            }
        }

        public override DataPoint HitTest(Point location)
        {
            for (int i = 0; i < this.Element.DataPoints.Count; i++)
            {
                RadRect layoutSlot = this.Element.DataPoints[i].LayoutSlot;
                RectangleF barBounds = new RectangleF((float)(OffsetX + layoutSlot.X), (float)(OffsetY + layoutSlot.Y), (float)layoutSlot.Width, (float)layoutSlot.Height);
                if (barBounds.Contains(location.X, location.Y))
                {
                    return this.Element.DataPoints[i];
                }
            }

            return base.HitTest(location);
        }
    }
}
