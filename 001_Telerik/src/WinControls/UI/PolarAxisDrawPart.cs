/*
 * Draws a polar axis from the layout slots of its tick models. The axis line is a straight segment
 * from the first tick's position to the last, painted as a border using the element's border
 * settings at HighSpeed smoothing. Each visible tick is then drawn as a short segment
 * perpendicular to the axis direction, TickLength long, in the element's border colour and tick
 * width. Both methods read Ticks[0] and the last tick, so they require a non-empty tick list.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public class PolarAxisDrawPart : AxisDrawPart
    {
        public PolarAxisDrawPart(PolarAxis axis, IChartRenderer renderer)
            : base(axis, renderer)
        {
        }

        protected override void DrawAxis()
        {
            PolarRenderer renderer = (PolarRenderer)this.Renderer;
            RadGdiGraphics gdiGraphics = new RadGdiGraphics(renderer.Graphics);
            // The plot area's layout slot serves only as the bounding rectangle passed to the
            // border painter.
            RectangleF rect = RectangleF.FromLTRB((float)this.Element.Model.chartArea.plotArea.layoutSlot.Left,
                                                  (float)this.Element.Model.chartArea.plotArea.layoutSlot.Top,
                                                  (float)(this.Element.Model.chartArea.plotArea.layoutSlot.Right),
                                                  (float)this.Element.Model.chartArea.plotArea.layoutSlot.Bottom);

            PolarAxis axis = this.Element as PolarAxis;
            RadRect firstTickRect = axis.Model.Ticks[0].LayoutSlot;
            RadPoint firstTickStart = firstTickRect.Location;
            RadRect lastTickRect = axis.Model.Ticks[axis.Model.Ticks.Count - 1].LayoutSlot;
            RadPoint lastTickStart = lastTickRect.Location;

            GraphicsPath path = new GraphicsPath();
            path.AddLine((float)firstTickStart.X, (float)firstTickStart.Y,
                (float)lastTickStart.X, (float)lastTickStart.Y);

            // Smoothing is switched for this line only and restored after painting, so later
            // drawing keeps the previous mode.
            gdiGraphics.ChangeSmoothingMode(SmoothingMode.HighSpeed);
            BorderPrimitiveImpl border = new BorderPrimitiveImpl(this.Element, null);
            border.PaintBorder(gdiGraphics, null, path, rect);

            gdiGraphics.RestoreSmoothingMode();
        }

        protected override void DrawTicks()
        {
            PolarRenderer renderer = (PolarRenderer)this.Renderer;
            RadGdiGraphics gdiGraphics = new RadGdiGraphics(renderer.Graphics);
            PolarAxis axis = this.Element as PolarAxis;
            RadRect firstTickRect = axis.Model.Ticks[0].LayoutSlot;
            RadPoint firstTickStart = firstTickRect.Location;
            RadRect lastTickRect = axis.Model.Ticks[axis.Model.Ticks.Count - 1].LayoutSlot;
            RadPoint lastTickStart = lastTickRect.Location;

            foreach (AxisTickModel tick in this.Element.Model.Ticks)
            {
                if (tick.isVisible)
                {
                    RadRect tickRect = tick.layoutSlot;
                    float directionCoef = 1;
                    float startX = (float)firstTickStart.X;
                    float startY = (float)firstTickStart.Y;
                    float endX = (float)tickRect.X;
                    float endY = (float)tickRect.Y;

                    // The direction is normally measured from the tick toward the first tick. When
                    // the tick lies within 1 pixel of the first tick on both axes, the last tick
                    // is used instead and the sign is flipped, so that tick still points to the
                    // same side.
                    if (Math.Abs(startX - endX) <= 1 && Math.Abs(startY - endY) <= 1)
                    {
                        startX = (float)lastTickStart.X;
                        startY = (float)lastTickStart.Y;
                        directionCoef = -1;
                    }

                    float deltaX = startX - endX;
                    float deltaY = startY - endY;
                    float length = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                    // Dividing by the length turns (deltaX, deltaY) into a unit vector along the
                    // axis.
                    deltaX /= length;
                    deltaY /= length;

                    // Rotating the unit vector a quarter turn, (dx, dy) to (dy, -dx), gives the
                    // tick direction. For example, with the first tick at (0,0) and this tick at
                    // (100,0), delta is (-1,0) and the tick runs from (100,0) to (100,TickLength).
                    float stopX = endX + (float)this.Element.TickLength * deltaY * directionCoef;
                    float stopY = endY - (float)this.Element.TickLength * deltaX * directionCoef;
                    GraphicsPath path = new GraphicsPath();
                    path.AddLine(endX, endY, stopX, stopY);
                    gdiGraphics.DrawPath(
                        path, this.Element.BorderColor, System.Drawing.Drawing2D.PenAlignment.Center, this.Element.TickWidth);
                }
            }
        }
    }
}
