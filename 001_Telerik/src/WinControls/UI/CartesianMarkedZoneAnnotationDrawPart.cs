/*
 * Paints a marked-zone annotation as a filled and bordered rectangle taken from its layout slot
 * and shifted by the viewport offset. When ClipToPlotArea is set, drawing is confined to the
 * Cartesian plot area, with the same offset, and the clip is cleared afterwards.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public class CartesianMarkedZoneAnnotationDrawPart : DrawPart<CartesianMarkedZoneAnnotation>
    {
        public CartesianMarkedZoneAnnotationDrawPart(CartesianMarkedZoneAnnotation element, CartesianRenderer renderer)
            : base(element, renderer)
        {
        }

        public override void Draw()
        {
            Graphics g = Renderer .Surface as Graphics;
            RadGdiGraphics rg = new RadGdiGraphics(g);

            if (Element.ClipToPlotArea)
            {
                Rectangle clip = ChartRenderer .ToRectangle(Element.View.GetArea<CartesianArea>().AreaModel.PlotArea.LayoutSlot);
                // The casts drop fractions, so a viewport offset of 10.7 moves the clip by 10
                // while the zone itself moves by 10.7.
                clip.Offset((int)ViewportOffsetX, (int)ViewportOffsetY);
                g.SetClip(clip);
            }

            RectangleF area = ChartRenderer .ToRectangleF(Element.Model.LayoutSlot);
            area.Offset(ViewportOffsetX, ViewportOffsetY);

            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(area);

            // The fill comes first so that the border is drawn over its edges.
            FillPrimitiveImpl fill = new FillPrimitiveImpl(Element, null);
            fill.PaintFill(rg, path, area);

            BorderPrimitiveImpl border = new BorderPrimitiveImpl(Element, null);
            border.PaintBorder(rg, null, path, area);

            if (Element.ClipToPlotArea)
            {
                // This runs only when a clip was set above, so later drawing on the same Graphics
                // is no longer held to the plot area.
                g.ResetClip();
            }
        }
    }
}
