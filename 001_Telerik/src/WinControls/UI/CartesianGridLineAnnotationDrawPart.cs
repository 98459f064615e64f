/*
 * Draws a grid-line annotation on a GDI+ surface. The annotation's layout slot, shifted by the
 * viewport offset, becomes a line from its top-left to its bottom-right corner, stroked with the
 * element's border settings. The element's label is then painted in a box of its measured size at
 * that same corner, moved by the label offset.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public class CartesianGridLineAnnotationDrawPart : DrawPart<CartesianGridLineAnnotation>
    {
        public CartesianGridLineAnnotationDrawPart(CartesianGridLineAnnotation element, CartesianRenderer renderer)
            : base(element, renderer)
        {
        }

     
        public override void Draw()
        {
            RectangleF line = ChartRenderer .ToRectangleF(Element.Model.LayoutSlot);
            line.Offset(ViewportOffsetX, ViewportOffsetY);

            Graphics g = Renderer.Surface as Graphics;
            RadGdiGraphics rg = new RadGdiGraphics(g);

            GraphicsPath path = new GraphicsPath();
            // When the slot has zero height or width, as a horizontal or vertical line does, this
            // diagonal runs along the line itself.
            path.AddLine(line.Location, new PointF(line.Right, line.Bottom));

            BorderPrimitiveImpl border = new BorderPrimitiveImpl(Element, null);
            border.PaintBorder(rg, null, path, line);

            // Only the size changes here, so the label box keeps the line's top-left corner as its
            // origin.
            line.Size = g.MeasureString(Element.Label, Element.Font);

            // The extra pixel on each axis moves the text off the stroke, e.g. an offset of (4,
            // -10) moves the box by (5, -9).
            line.Offset(Element.PositonOffset.Width + 1, Element.PositonOffset.Height + 1);

            TextParams parms = new TextParams();
            parms.font = Element.Font;
            parms.foreColor = Element.ForeColor;
            parms.paintingRectangle = line;
            parms.text = Element.Label;
                
            TextPrimitiveHtmlImpl impl = new TextPrimitiveHtmlImpl();
            impl.PaintPrimitive(rg, 0, new SizeF(1, 1), parms);
        }
    }
}
