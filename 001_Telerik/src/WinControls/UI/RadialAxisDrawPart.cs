/*
 * Paints a radial axis for a polar chart. The axis line is the border of an ellipse inscribed in
 * the plot area's layout slot, and each visible tick is a short line from its layout position
 * toward the chart area's center. Both methods cast the renderer to PolarRenderer and wrap its
 * Graphics in a RadGdiGraphics for drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class RadialAxisDrawPart : AxisDrawPart
    {
        public RadialAxisDrawPart(RadialAxis axis, IChartRenderer renderer)
            : base(axis, renderer)
        {
        }

        protected override void DrawAxis()
        {
            PolarRenderer renderer = (PolarRenderer)this.Renderer;
            RadGdiGraphics g = new RadGdiGraphics(renderer.Graphics);
            // The ellipse fills the plot area's slot, so a square slot gives a circle and a wider
            // slot gives a flattened ellipse.
            RectangleF circleRect = ChartRenderer.ToRectangleF(this.Element.Model.chartArea.plotArea.layoutSlot);

            GraphicsPath circlePath = new GraphicsPath();
            circlePath.AddEllipse(circleRect);
            // Paints the ellipse path through a border implementation built on this element, so
            // the axis line uses the element's border settings.
            BorderPrimitiveImpl impl = new BorderPrimitiveImpl(this.Element, null);
            impl.PaintBorder(g, null, circlePath, circleRect);
        }

        protected override void DrawTicks()
        {
            PolarRenderer renderer = (PolarRenderer)this.Renderer;
            RadGdiGraphics g = new RadGdiGraphics(renderer.Graphics);

            foreach (AxisTickModel tickModel in this.Element.Model.Ticks)
            {
                if (!tickModel.isVisible)
                {
                    continue;
                }

                // The center comes from the chart area's slot, while the circle comes from the
                // plot area's slot.
                PointF center = new PointF((float)this.Element.Model.chartArea.LayoutSlot.Center.X, (float)this.Element.Model.chartArea.LayoutSlot.Center.Y);
                RectangleF tickRect = ChartRenderer.ToRectangleF(tickModel.layoutSlot);

                // Angle of the direction from the center to the tick's top-left corner; its cosine
                // and sine form a unit vector pointing outward. Example: a tick directly right of
                // the center gives angle 0 and vector (1, 0), so with TickLength 5 the end point
                // lies 5 pixels left of the tick, toward the center.
                double a = Math.Atan2(tickRect.Y - center.Y, tickRect.X - center.X);
                double x = Math.Cos(a);
                double y = Math.Sin(a);

                double dx = this.Element.TickLength * x;
                double dy = this.Element.TickLength * y;

                PointF endPoint = new PointF(tickRect.X - (float)dx, tickRect.Y - (float)dy);

                GraphicsPath tickPath = new GraphicsPath();
                tickPath.AddLine(tickRect.Location, endPoint);
                g.DrawPath(tickPath, this.Element.BorderColor, PenAlignment.Center, this.Element.TickWidth);
            }
        }
    }
}
