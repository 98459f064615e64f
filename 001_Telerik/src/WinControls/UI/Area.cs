/*
 * Paints chart annotations on a GDI+ surface. A cartesian plot band becomes a filled rectangle
 * with a border on two opposite edges and an HTML-capable text label. A polar grid line becomes an
 * ellipse outline, a polar band becomes two ellipses filled as one path, a radial grid line
 * becomes a segment from the centre, and a radial band becomes a pie slice. Each Draw casts the
 * renderer's Surface to Graphics, wraps it in a RadGdiGraphics, and builds a GraphicsPath from the
 * element's model geometry. It then passes that path to FillPrimitiveImpl and BorderPrimitiveImpl
 * instances built for the element, so the element's own fill and border settings apply. Only the
 * cartesian band shifts its geometry by the viewport offset and optionally clips; the polar and
 * radial parts use the model bounds unchanged.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the drawing engine for a <see cref="CartesianPlotBandAnnotation"/>.
    /// </summary>
    public class CartesianPlotBandAnnotationDrawPart : DrawPart<CartesianPlotBandAnnotation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CartesianPlotBandAnnotationDrawPart"/> class.
        /// </summary>
        public CartesianPlotBandAnnotationDrawPart(CartesianPlotBandAnnotation element, CartesianRenderer renderer)
            : base(element, renderer)
        {
        }

        /// <summary>
        /// Draws the current <see cref="CartesianPlotBandAnnotation"/>.
        /// </summary>
        public override void Draw()
        {
            // The surface is cast with "as", so the method only works when the renderer draws to a
            // GDI+ Graphics; the RadGdiGraphics wrapper is what the fill, border and text
            // primitives paint through.
            Graphics graphics = this.Renderer.Surface as Graphics;
            RadGdiGraphics rgGraphics = new RadGdiGraphics(graphics);

            // When ClipToPlotArea is set, the plot area's layout slot is turned into the clip
            // region, so any part of the band or label outside the plot area is not painted; the
            // matching ResetClip at the end runs only in this same case.
            if (this.Element.ClipToPlotArea)
            {
                Rectangle area = ChartRenderer.ToRectangle(this.Element.View.GetArea<CartesianArea>().AreaModel.PlotArea.LayoutSlot);
                // Rectangle.Offset takes integers, so the viewport offsets are truncated; an
                // offset of 10.7 shifts the clip by 10 while the band slot below shifts by the
                // full 10.7.
                area.Offset((int)this.ViewportOffsetX, (int)this.ViewportOffsetY);
                graphics.SetClip(area);
            }

            // The band rectangle comes from the model's layout slot and is moved into viewport
            // coordinates by the same offsets as the clip, so both line up.
            RectangleF slot = ChartRenderer.ToRectangleF(this.Element.Model.LayoutSlot);
            slot.Offset(this.ViewportOffsetX, this.ViewportOffsetY);

            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(slot);

            // The fill uses the annotation element's own fill properties and covers the whole slot
            // rectangle.
            FillPrimitiveImpl fillPrimitive = new FillPrimitiveImpl(this.Element, null);
            fillPrimitive.PaintFill(rgGraphics, path, slot);

            // The border is drawn on only two opposite edges of the band. With a vertical area and
            // the first axis, or a horizontal area and the second axis, the vertical edges at X
            // and Right are stroked; in every other combination the horizontal edges at Y and
            // Bottom are stroked. The other two sides get no border.
            CartesianArea area2 = this.Element.View.GetArea<CartesianArea>();
            path = new GraphicsPath();
            if ((area2.Orientation == Orientation.Vertical && this.Element.Axis.AxisType == AxisType.First) ||
                (area2.Orientation == Orientation.Horizontal && this.Element.Axis.AxisType == AxisType.Second))
            {
                path.AddLine(slot.X, slot.Y, slot.X, slot.Bottom);
                // CloseFigure after each line keeps the two edges as separate figures, so the
                // border pen strokes two independent lines instead of one joined shape.
                path.CloseFigure();

                path.AddLine(slot.Right, slot.Y, slot.Right, slot.Bottom);
                path.CloseFigure();
            }
            else
            {
                path.AddLine(slot.X, slot.Y, slot.Right, slot.Y);
                path.CloseFigure();

                path.AddLine(slot.X, slot.Bottom, slot.Right, slot.Bottom);
                path.CloseFigure();
            }

            BorderPrimitiveImpl borderPrimitive = new BorderPrimitiveImpl(this.Element, null);
            borderPrimitive.PaintBorder(rgGraphics, null, path, slot);

            // The slot is shifted by PositonOffset only after the fill and border have been
            // painted, so the offset moves the label text alone; an offset of (5, -3) draws the
            // text 5 units right and 3 units up of the band.
            slot.Offset(this.Element.PositonOffset.Width, this.Element.PositonOffset.Height);

            //draw text
            TextParams textParams = new TextParams();
            textParams.font = this.Element.Font;
            textParams.foreColor = this.Element.ForeColor;
            textParams.paintingRectangle = slot;
            textParams.text = this.Element.Label;

            TextPrimitiveHtmlImpl textPrimitive = new TextPrimitiveHtmlImpl();
            // The text is painted inside the shifted slot with the element's font, colour and
            // Label string, using an angle of 0 and a 1-by-1 scale.
            textPrimitive.PaintPrimitive(rgGraphics, 0, new SizeF(1, 1), textParams);

            if (this.Element.ClipToPlotArea)
            {
                // Resets the clip set at the start, so later draw parts are not confined to the
                // plot area.
                graphics.ResetClip();
            }
        }
    }

    /// <summary>
    /// Represents the drawing engine for the <see cref="PolarAxisGridLineAnnotation"/>.
    /// </summary>
    public class PolarAxisGridLineAnnotationDrawPart : DrawPart<PolarAxisGridLineAnnotation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PolarAxisGridLineAnnotationDrawPart"/> class.
        /// </summary>
        public PolarAxisGridLineAnnotationDrawPart(PolarAxisGridLineAnnotation element, PolarRenderer renderer)
            : base(element, renderer)
        {
        }

        /// <summary>
        /// Draws the current <see cref="PolarAxisGridLineAnnotationDrawPart"/>.
        /// </summary>
        public override void Draw()
        {
            Graphics graphics = this.Renderer.Surface as Graphics;
            RadGdiGraphics rgGraphics = new RadGdiGraphics(graphics);

            PolarGridLineAnnotationModel model = this.Element.Model as PolarGridLineAnnotationModel;
            // The polar grid line is the outline of the circle whose bounds come from the model's
            // polarLine; it has a border only and no fill.
            RectangleF ellipseRectangle = ChartRenderer.ToRectangleF(model.polarLine.Bounds);

            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(ellipseRectangle);

            BorderPrimitiveImpl borderPrimitive = new BorderPrimitiveImpl(this.Element, null);
            borderPrimitive.PaintBorder(rgGraphics, null, path, ellipseRectangle);
        }
    }

    /// <summary>
    /// Represents the drawing engine for the <see cref="PolarAxisPlotBandAnnotation"/>.
    /// </summary>
    public class PolarAxisPlotBandAnnotationDrawPart : DrawPart<PolarAxisPlotBandAnnotation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PolarAxisPlotBandAnnotationDrawPart"/> class.
        /// </summary>
        public PolarAxisPlotBandAnnotationDrawPart(PolarAxisPlotBandAnnotation element, PolarRenderer renderer)
            : base(element, renderer)
        {
        }

        /// <summary>
        /// Draws the current <see cref="PolarAxisPlotBandAnnotationDrawPart"/>.
        /// </summary>
        public override void Draw()
        {
            Graphics graphics = this.Renderer.Surface as Graphics;
            RadGdiGraphics rgGraphics = new RadGdiGraphics(graphics);

            PolarPlotBandAnnotationModel model = this.Element.Model as PolarPlotBandAnnotationModel;
            GraphicsPath path = new GraphicsPath();
            // Both circles go into one path. With GraphicsPath's default alternate fill mode, the
            // region inside both circles is left unfilled, so two concentric circles produce a
            // ring; the border strokes both circles.
            path.AddEllipse(ChartRenderer.ToRectangleF(model.circle1.Bounds));
            path.AddEllipse(ChartRenderer.ToRectangleF(model.circle2.Bounds));

            // The rectangle passed to the fill and border as their bounds is the model's layout
            // slot, not the bounds of either circle.
            RectangleF area = ChartRenderer.ToRectangleF(model.LayoutSlot);

            FillPrimitiveImpl fillPrimitive = new FillPrimitiveImpl(this.Element, null);
            fillPrimitive.PaintFill(rgGraphics, path, area);

            BorderPrimitiveImpl borderPrimitive = new BorderPrimitiveImpl(this.Element, null);
            borderPrimitive.PaintBorder(rgGraphics, null, path, area);
        }
    }

    /// <summary>
    /// Represents the drawing engine for a <see cref="RadialAxisGridLineAnnotation"/>.
    /// </summary>
    public class RadialAxisGridLineAnnotationDrawPart : DrawPart<RadialAxisGridLineAnnotation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadialAxisGridLineAnnotationDrawPart"/> class.
        /// </summary>
        public RadialAxisGridLineAnnotationDrawPart(RadialAxisGridLineAnnotation element, PolarRenderer renderer)
            : base(element, renderer)
        {
        }

        /// <summary>
        /// Draws the current <see cref="RadialAxisGridLineAnnotationDrawPart"/>.
        /// </summary>
        public override void Draw()
        {
            Graphics graphics = this.Renderer.Surface as Graphics;
            RadGdiGraphics rgGraphics = new RadGdiGraphics(graphics);

            RadialGridLineAnnotationModel model = this.Element.Model as RadialGridLineAnnotationModel;

            GraphicsPath path = new GraphicsPath();
            // The line runs from the radial line's centre point to its outer point, converted to
            // drawing points; only a border is painted.
            path.AddLine(ChartRenderer.ToPoint(model.radialLine.Center),
                ChartRenderer.ToPoint(model.radialLine.Point));

            BorderPrimitiveImpl borderPrimitive = new BorderPrimitiveImpl(this.Element, null);
            borderPrimitive.PaintBorder(rgGraphics, null, path, ChartRenderer.ToRectangleF(this.Element.Model.LayoutSlot));
        }
    }

    /// <summary>
    /// Represents the drawing engine for a <see cref="RadialAxisPlotBandAnnotation"/>.
    /// </summary>
    public class RadialAxisPlotBandAnnotationDrawPart : DrawPart<RadialAxisPlotBandAnnotation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadialAxisPlotBandAnnotationDrawPart"/> class.
        /// </summary>
        public RadialAxisPlotBandAnnotationDrawPart(RadialAxisPlotBandAnnotation element, PolarRenderer renderer)
            : base(element, renderer)
        {
        }

        /// <summary>
        /// Draws the current <see cref="RadialAxisPlotBandAnnotationDrawPart"/>.
        /// </summary>
        public override void Draw()
        {
            Graphics graphics = this.Renderer.Surface as Graphics;
            RadGdiGraphics rgGraphics = new RadGdiGraphics(graphics);

            RadialPlotBandAnnotationModel model = this.Element.Model as RadialPlotBandAnnotationModel;

            GraphicsPath path = new GraphicsPath();
            // The slice starts at polarVector2's angle and ends at polarVector1's. When the end is
            // smaller, 360 is added so the sweep stays positive across 0 degrees: a start of 300
            // and an end of 30 becomes an end of 390 and a sweep of 90.
            float startAngle = (float)model.polarVector2.Angle;
            float endAngle = (float)model.polarVector1.Angle;
            if (endAngle < startAngle)
            {
                endAngle += 360f;
            }

            float sweepAngle = endAngle - startAngle;
            // The pie uses the layout slot converted to an integer rectangle, while the fill and
            // border below receive the float version of the same slot as their bounds.
            path.AddPie(ChartRenderer.ToRectangle(this.Element.Model.LayoutSlot), startAngle, sweepAngle);

            RectangleF area = ChartRenderer.ToRectangleF(model.LayoutSlot);

            FillPrimitiveImpl fillPrimitive = new FillPrimitiveImpl(this.Element, null);
            fillPrimitive.PaintFill(rgGraphics, path, area);

            BorderPrimitiveImpl borderPrimitive = new BorderPrimitiveImpl(this.Element, null);
            borderPrimitive.PaintBorder(rgGraphics, null, path, area);
        }
    }
}
