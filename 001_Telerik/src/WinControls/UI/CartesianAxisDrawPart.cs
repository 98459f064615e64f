/*
 * Paints a Cartesian chart axis with GDI+: the axis line, its tick marks and, when the axis model
 * reports scale breaks, the break bands drawn across the plot area. Each drawing step starts from
 * layout slots held in the axis model. It shifts them by the viewport offset plus the per-axis
 * offset from the Cartesian renderer, so the line, ticks, breaks and clip rectangle stay aligned.
 * DrawScaleBreaks picks a numerical, categorical or date-time routine by the concrete axis type.
 * That routine computes one band rectangle per break tick and passes it to a vertical or
 * horizontal band painter, which fills and outlines it in the Straight, Waved or Ragged style.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;
namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Supplies Cartesian geometry for the axis, tick, scale-break and clip hooks of AxisDrawPart.
    /// A First axis is treated as horizontal and any other type as vertical.
    /// </summary>
    public class CartesianAxisDrawPart : AxisDrawPart
    {
        #region Construction
        public CartesianAxisDrawPart(CartesianAxis axis, IChartRenderer renderer)
            : base(axis, renderer)
        {
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Builds one straight segment along an edge of the axis layout slot and strokes it through
        /// BorderPrimitiveImpl. A First axis spans the slot's width at a single Y; any other axis
        /// spans its height at a single X.
        /// </summary>
        protected override void DrawAxis()
        {
            AxisModel model = this.Element.Model;
            RadRect outerRect = model.layoutSlot;
            float startX, endX, startY, endY;
            // Example for a bottom First axis with slot X=40, Right=400, Y=300 and zero offsets:
            // the segment runs from (40,300) to (400,300), along the slot's top edge. A top axis
            // uses the slot's Bottom instead.
            if (model.Type == AxisType.First)
            {
                startX = this.ViewportOffsetX + (float)outerRect.X;
                endX = this.ViewportOffsetX + (float)outerRect.Right;

                if (model.VerticalLocation == AxisVerticalLocation.Bottom)
                {
                    startY = this.ViewportOffsetY + (float)outerRect.Y;
                    endY = this.ViewportOffsetY + (float)outerRect.Y;
                }
                else
                {
                    startY = this.ViewportOffsetY + (float)outerRect.Bottom;
                    endY = this.ViewportOffsetY + (float)outerRect.Bottom;
                }
            }
            else
            {
                startY = this.ViewportOffsetY + (float)outerRect.Y;
                endY = this.ViewportOffsetY + (float)outerRect.Bottom;

                // A left vertical axis draws on the slot's right edge and a right axis on its left
                // edge, so the line is always on the slot edge nearest the plot side chosen by the
                // location.
                if (model.HorizontalLocation == AxisHorizontalLocation.Left)
                {
                    startX = this.ViewportOffsetX + (float)outerRect.Right;
                    endX = this.ViewportOffsetX + (float)outerRect.Right;
                }
                else
                {
                    startX = this.ViewportOffsetX + (float)outerRect.X;
                    endX = this.ViewportOffsetX + (float)outerRect.X;
                }
            }

            // The hard cast requires the renderer to be a CartesianRenderer; any other renderer
            // type throws InvalidCastException here.
            CartesianRenderer cartesianRenderer = (CartesianRenderer)this.Renderer;


            RadGdiGraphics g = new RadGdiGraphics(cartesianRenderer.Graphics);

            // The clip handed to the border painter is the raw layout slot converted to floats;
            // only the path itself receives the viewport and axis offsets.
            RectangleF clip = ChartRenderer.ToRectangleF(model.layoutSlot);
            // The per-axis offset is added to both end points, which translates the whole segment
            // without changing its length.
            var offset = ((CartesianRenderer)this.Renderer).GetAxisOffset((CartesianAxis)this.Element);
            GraphicsPath path = new GraphicsPath();
            path.AddLine(
                startX + offset.Width, startY + offset.Height, 
                endX + offset.Width, endY + offset.Height);

            // Painting through the border primitive takes the line's color and style from the axis
            // element's border settings instead of from a fixed pen.
            BorderPrimitiveImpl primitive = new BorderPrimitiveImpl(this.Element, null);
            primitive.PaintBorder(g, null, path, clip);
        }

        /// <summary>
        /// Fills each visible tick's layout slot with the element's BorderColor after moving it
        /// into screen space. The graphics state is saved before the loop and restored after it, so
        /// state changes made while filling ticks do not carry over to later drawing.
        /// </summary>
        protected override void DrawTicks()
        {
            AxisModel model = this.Element.Model;
            CartesianAxis axis = this.Element as CartesianAxis;
            SizeF offset = ((CartesianRenderer)this.Renderer).GetAxisOffset((CartesianAxis)this.Element);
            CartesianRenderer renderer = this.Renderer as CartesianRenderer;
            GraphicsState state = renderer.Graphics.Save();
            RadGdiGraphics g = new RadGdiGraphics(renderer.Graphics);
            for (int i = 0; i < model.ticks.Count; ++i)
            {
                AxisTickModel tick = model.ticks[i];
                // Hidden ticks keep their slot in the model but are skipped entirely.
                if (tick.isVisible)
                {
                    RadRect layoutSlot = tick.layoutSlot;

                    RectangleF tickRect = ChartRenderer.ToRectangleF(layoutSlot);
                    tickRect.X += this.ViewportOffsetX + offset.Width;
                    tickRect.Y += this.ViewportOffsetY + offset.Height;

                    // Horizontal-axis ticks are moved by the view's PlotOriginX, and the last tick
                    // is nudged 1 px further right.
                    if (model.Type == AxisType.First)
                    {
                        float shift = (float)(this.Element.View as IChartView).PlotOriginX;
                        tickRect.X += shift;

                        if (tick.position == TickPosition.Last)
                        {
                            tickRect.X += 1;
                        }
                    }
                    else
                    {
                        // Vertical-axis ticks are moved by PlotOriginY. Every tick except the last
                        // goes 1 px down, and a right-side axis moves its ticks 1 px right.
                        float shift = (float)(this.Element.View as IChartView).PlotOriginY;
                        tickRect.Y += shift;

                        if (tick.position != TickPosition.Last)
                        {
                            tickRect.Y += 1;
                        }

                        if (model.HorizontalLocation == AxisHorizontalLocation.Right)
                        {
                            tickRect.X += 1;
                        }

                        // Two neighbouring ticks with nearly equal normalized values mark a scale
                        // break. The tick before the pair moves down and the one after moves up by
                        // half the break size, rounded away from zero. Example: ScaleBreakSize 9
                        // gives 4.5, which rounds to 5 px.
                        if (tick.next != null && RadMath.AreClose(decimal.ToDouble(tick.normalizedValue), decimal.ToDouble(tick.next.normalizedValue)))
                        {
                            tickRect.Y += (float)Math.Round(axis.ScaleBreakSize / 2.0, MidpointRounding.AwayFromZero);
                        }
                        if (tick.previous != null && RadMath.AreClose(decimal.ToDouble(tick.normalizedValue), decimal.ToDouble(tick.previous.normalizedValue)))
                        {
                            tickRect.Y -= (float)Math.Round(axis.ScaleBreakSize / 2.0, MidpointRounding.AwayFromZero);
                        }
                    }

                    // Ticks are filled rectangles rather than lines, so their thickness comes
                    // straight from the tick slot's size.
                    g.FillRectangle(tickRect, this.Element.BorderColor);
                }
            }
            renderer.Graphics.Restore(state);
        }

        /// <summary>
        /// Returns at once when the model has no breaks. Otherwise it tests the element against
        /// each of the three axis types in turn; an axis of any other type draws no breaks.
        /// </summary>
        protected override void DrawScaleBreaks()
        {
            if (!this.Element.Model.HasScaleBreaks)
            {
                return;
            }

            NumericalAxis numericalAxis = this.Element as NumericalAxis;
            if (numericalAxis != null)
            {
                this.DrawNumericalAxisScaleBreaks(numericalAxis);
            }

            CategoricalAxis categoricalAxis = this.Element as CategoricalAxis;
            if (categoricalAxis != null)
            {
                this.DrawCategoricalAxisScaleBreaks(categoricalAxis);
            }

            DateTimeContinuousAxis dateTimeAxis = this.Element as DateTimeContinuousAxis;
            if (dateTimeAxis != null)
            {
                this.DrawDateTimeContinuousScaleBreaks(dateTimeAxis);
            }
        }

        /// <summary>
        /// Detects breaks the same way DrawTicks does, as a tick whose next tick has a close
        /// normalized value. It then builds one band per break: a vertical band for a First axis
        /// and a horizontal band for any other axis.
        /// </summary>
        protected virtual void DrawNumericalAxisScaleBreaks(NumericalAxis axis)
        {
            // The as-cast yields null for any model that is not a NumericalAxisModel, and then
            // nothing is drawn.
            NumericalAxisModel model = axis.Model as NumericalAxisModel;

            if (model == null || !model.HasScaleBreaks)
            {
                return;
            }

            SizeF offset = ((CartesianRenderer)this.Renderer).GetAxisOffset((CartesianAxis)this.Element);
            CartesianRenderer renderer = this.Renderer as CartesianRenderer;
            RadGdiGraphics g = new RadGdiGraphics(renderer.Graphics);

            for (int i = 0; i < model.ticks.Count; ++i)
            {
                AxisTickModel tick = model.ticks[i];
                if (tick.isVisible)
                {
                    RadRect layoutSlot = tick.layoutSlot;

                    RectangleF tickRect = ChartRenderer.ToRectangleF(layoutSlot);
                    tickRect.X += this.ViewportOffsetX + offset.Width;
                    tickRect.Y += this.ViewportOffsetY + offset.Height;

                    if (model.Type == AxisType.First)
                    {
                        float shift = (float)(this.Element.View as IChartView).PlotOriginX;
                        tickRect.X += shift;

                        if (tick.position == TickPosition.Last)
                        {
                            tickRect.X += 1;
                        }

                        // The band is ScaleBreakSize wide and starts half the rounded size left of
                        // the tick plus TickWidth. It runs down from the area's top, and its
                        // height is the area height less the axis slot height plus the tick
                        // height. Example: area height 300, axis slot height 30 and tick height 5
                        // give a 275 px band.
                        if (tick.next != null && RadMath.AreClose(decimal.ToDouble(tick.normalizedValue), decimal.ToDouble(tick.next.normalizedValue)))
                        {
                            RectangleF scaleBreakRect = new RectangleF(tickRect.X - (float)Math.Round(axis.ScaleBreakSize / 2.0, MidpointRounding.AwayFromZero) + axis.TickWidth, 
                                (float)renderer.Area.AreaModel.LayoutSlot.Y,
                                (float)axis.ScaleBreakSize, 
                                (float)(renderer.Area.AreaModel.LayoutSlot.Height - model.LayoutSlot.Height + tick.LayoutSlot.Height));

                            DrawVerticalScaleBreakLines(scaleBreakRect);
                        }

                    }
                    else
                    {
                        float shift = (float)(this.Element.View as IChartView).PlotOriginY;
                        tickRect.Y += shift;

                        if (model.HorizontalLocation == AxisHorizontalLocation.Right)
                        {
                            tickRect.X += 1;
                        }

                        // The horizontal band starts at the tick's right edge and extends by the
                        // area width less the axis slot's Right. Its height is ScaleBreakSize plus
                        // TickWidth.
                        if (tick.next != null && RadMath.AreClose(decimal.ToDouble(tick.normalizedValue), decimal.ToDouble(tick.next.normalizedValue)))
                        {
                            RectangleF scaleBreakRect = new RectangleF(tickRect.Right,
                                tickRect.Y - (float)Math.Round(axis.ScaleBreakSize / 2.0, MidpointRounding.AwayFromZero) + axis.TickWidth,
                                (float)(renderer.Area.AreaModel.LayoutSlot.Width - model.LayoutSlot.Right),
                                (float)axis.ScaleBreakSize + axis.TickWidth);

                            DrawHorizontalScaleBreakLines(scaleBreakRect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For categorical axes, breaks are read from each tick's scaleBreakTick flag instead of
        /// from repeated values. The half size is plain float division with no rounding; for
        /// example, a size of 9 places the band 4.5 px before the tick centre.
        /// </summary>
        protected virtual void DrawCategoricalAxisScaleBreaks(CategoricalAxis axis)
        {
            CategoricalAxisModel model = axis.Model as CategoricalAxisModel;

            if (model == null || !model.HasScaleBreaks)
            {
                return;
            }

            SizeF offset = ((CartesianRenderer)this.Renderer).GetAxisOffset((CartesianAxis)this.Element);
            CartesianRenderer renderer = this.Renderer as CartesianRenderer;
            RadGdiGraphics g = new RadGdiGraphics(renderer.Graphics);

            for (int i = 0; i < model.ticks.Count; ++i)
            {
                AxisTickModel tick = model.ticks[i];
                if (tick.isVisible)
                {
                    RadRect layoutSlot = tick.layoutSlot;

                    RectangleF tickRect = ChartRenderer.ToRectangleF(layoutSlot);
                    tickRect.X += this.ViewportOffsetX + offset.Width;
                    tickRect.Y += this.ViewportOffsetY + offset.Height;

                    if (tick.scaleBreakTick)
                    {
                        if (model.Type == AxisType.First)
                        {
                            float shift = (float)(this.Element.View as IChartView).PlotOriginX;
                            tickRect.X += shift;

                            if (tick.position == TickPosition.Last)
                            {
                                tickRect.X += 1;
                            }

                            // In BetweenTicks mode the band is centred halfway to the next tick.
                            // This reads tick.next with no null check, so it relies on every
                            // flagged tick having a successor.
                            if (model.ActualPlotMode == AxisPlotMode.BetweenTicks)
                            {
                                tickRect.X += (float)((tick.next.LayoutSlot.X - tick.LayoutSlot.X) / 2);
                            }

                            // The band's height adds the tick height to the area height and
                            // subtracts the axis slot height, the same sum as in the numerical
                            // case written in a different order.
                            RectangleF scaleBreakRect = new RectangleF(tickRect.X - ((float)axis.ScaleBreakSize / 2), 
                                (float)renderer.Area.AreaModel.LayoutSlot.Y,
                                (float)axis.ScaleBreakSize, 
                                (float)(renderer.Area.AreaModel.LayoutSlot.Height + tick.LayoutSlot.Height - model.LayoutSlot.Height));

                            DrawVerticalScaleBreakLines(scaleBreakRect);
                        }
                        else
                        {
                            float shift = (float)(this.Element.View as IChartView).PlotOriginY;
                            tickRect.Y += shift;

                            if (model.HorizontalLocation == AxisHorizontalLocation.Right)
                            {
                                tickRect.X += 1;
                            }

                            // Same BetweenTicks midpoint rule as the horizontal branch, applied
                            // along Y.
                            if (model.ActualPlotMode == AxisPlotMode.BetweenTicks)
                            {
                                tickRect.Y += (float)((tick.next.LayoutSlot.Y - tick.LayoutSlot.Y) / 2);
                            }
                            
                            // The horizontal band starts at the tick's left edge. It is widened by
                            // the tick width beyond the area width less the axis slot's Right, and
                            // its height is exactly ScaleBreakSize.
                            RectangleF scaleBreakRect = new RectangleF(tickRect.Left, 
                                tickRect.Y - ((float)axis.ScaleBreakSize / 2) + axis.TickWidth,
                                (float)(renderer.Area.AreaModel.LayoutSlot.Width - model.LayoutSlot.Right + tick.LayoutSlot.Width), 
                                (float)axis.ScaleBreakSize);

                            DrawHorizontalScaleBreakLines(scaleBreakRect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same geometry as the categorical routine, but a tick is used only when it is flagged and
        /// also has a next tick. That lets the BetweenTicks midpoint read tick.next safely.
        /// </summary>
        protected virtual void DrawDateTimeContinuousScaleBreaks(DateTimeContinuousAxis axis)
        {
            DateTimeContinuousAxisModel model = axis.Model as DateTimeContinuousAxisModel;

            if (model == null || !model.HasScaleBreaks)
            {
                return;
            }

            SizeF offset = ((CartesianRenderer)this.Renderer).GetAxisOffset((CartesianAxis)this.Element);
            CartesianRenderer renderer = this.Renderer as CartesianRenderer;
            RadGdiGraphics g = new RadGdiGraphics(renderer.Graphics);

            for (int i = 0; i < model.ticks.Count; ++i)
            {
                AxisTickModel tick = model.ticks[i];
                if (tick.isVisible)
                {
                    RadRect layoutSlot = tick.layoutSlot;

                    RectangleF tickRect = ChartRenderer.ToRectangleF(layoutSlot);
                    tickRect.X += this.ViewportOffsetX + offset.Width;
                    tickRect.Y += this.ViewportOffsetY + offset.Height;

                    if (tick.scaleBreakTick && tick.next != null)
                    {
                        if (model.Type == AxisType.First)
                        {
                            float shift = (float)(this.Element.View as IChartView).PlotOriginX;
                            tickRect.X += shift;

                            if (tick.position == TickPosition.Last)
                            {
                                tickRect.X += 1;
                            }

                            if (model.ActualPlotMode == AxisPlotMode.BetweenTicks)
                            {
                                tickRect.X += (float)((tick.next.LayoutSlot.X - tick.LayoutSlot.X) / 2);
                            }

                            RectangleF scaleBreakRect = new RectangleF(tickRect.X - ((float)axis.ScaleBreakSize / 2),
                                (float)renderer.Area.AreaModel.LayoutSlot.Y,
                                (float)axis.ScaleBreakSize, 
                                (float)(renderer.Area.AreaModel.LayoutSlot.Height + tick.LayoutSlot.Height - model.LayoutSlot.Height));

                            DrawVerticalScaleBreakLines(scaleBreakRect);
                        }
                        else
                        {
                            float shift = (float)(this.Element.View as IChartView).PlotOriginY;
                            tickRect.Y += shift;

                            if (model.HorizontalLocation == AxisHorizontalLocation.Right)
                            {
                                tickRect.X += 1;
                            }

                            if (model.ActualPlotMode == AxisPlotMode.BetweenTicks)
                            {
                                tickRect.Y += (float)((tick.next.LayoutSlot.Y - tick.LayoutSlot.Y) / 2);
                            }
                            RectangleF scaleBreakRect = new RectangleF(tickRect.Left, 
                                tickRect.Y - ((float)axis.ScaleBreakSize / 2) + axis.TickWidth,
                                (float)(renderer.Area.AreaModel.LayoutSlot.Width - model.LayoutSlot.Right + tick.LayoutSlot.Width),
                                (float)axis.ScaleBreakSize);

                            DrawHorizontalScaleBreakLines(scaleBreakRect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints one vertical break band. Straight fills the rectangle and draws its left and
        /// right edges. Waved and Ragged build two point chains running down the left and right
        /// edges, join them into one closed path to fill, and then stroke the two chains
        /// antialiased.
        /// </summary>
        protected virtual void DrawVerticalScaleBreakLines(RectangleF rect)
        {
            // The renderer surface must be a GDI+ Graphics; any other surface type makes this
            // null.
            Graphics g = this.Renderer.Surface as Graphics;
            RadGdiGraphics radGraphics = new RadGdiGraphics(g);
            CartesianAxis axis = (CartesianAxis)this.Element;

            if (axis.ScaleBreakStyle == ScaleBreakStyle.Straight)
            {
                radGraphics.FillRectangle(rect, axis.ScaleBreakBackColor);

                radGraphics.DrawLine(axis.ScaleBreakBorderColor, rect.X, rect.Y, rect.X, rect.Y + rect.Height);
                radGraphics.DrawLine(axis.ScaleBreakBorderColor, rect.Right, rect.Y, rect.Right, rect.Bottom);
            }
            else if (axis.ScaleBreakStyle == ScaleBreakStyle.Waved)
            {
                List <PointF> points1 = new List<PointF>(), 
                    points2 = new List<PointF>();

                points1.Add(new PointF(rect.X, rect.Y));
                points2.Add(new PointF(rect.Right, rect.Y));

                // Each inner point is offset horizontally by 4 px, and the sign flips at every
                // step of 50 px. Example: Y=0, Bottom=300 gives inner points at 50, 100, 150, 200
                // and 250, since 300 is not below 275. That makes seven points in total with
                // offsets -4, +4, -4, +4, -4.
                float next = -4.0f,
                    step = 50.0f;

                // Stopping half a step before Bottom keeps a wavy point from landing right next to
                // the fixed end point.
                for (float i = rect.Y + step; i < (rect.Bottom - (step/2)); i += step)
                {
                    points1.Add(new PointF(rect.X + next, i));
                    points2.Add(new PointF(rect.Right + next, i));

                    next *= -1;
                }

                points1.Add(new PointF(rect.X, rect.Bottom));
                points2.Add(new PointF(rect.Right, rect.Bottom));

                // Reversing the right-hand chain makes it run bottom-to-top, so the two curves
                // join into one continuous outline that CloseFigure can seal.
                points2.Reverse();

                GraphicsPath path = new GraphicsPath();
                path.AddCurve(points1.ToArray());
                path.AddCurve(points2.ToArray());
                path.CloseFigure();

                using (SolidBrush brush = new SolidBrush(axis.ScaleBreakBackColor))
                {
                    g.FillPath(brush, path);
                }

                using (Pen pen = new Pen(axis.ScaleBreakBorderColor, 1.0f))
                {
                    // Antialiasing is switched on only for the border strokes, and
                    // RestoreSmoothingMode brings back the previous mode afterwards; the fill is
                    // drawn before the change.
                    radGraphics.ChangeSmoothingMode(SmoothingMode.AntiAlias);
                    g.DrawCurve(pen, points1.ToArray());
                    g.DrawCurve(pen, points2.ToArray());
                    radGraphics.RestoreSmoothingMode();
                }
            }
            else if (axis.ScaleBreakStyle == ScaleBreakStyle.Ragged)
            {
                List<PointF> points1 = new List<PointF>(),
                    points2 = new List<PointF>();

                points1.Add(new PointF(rect.X, rect.Y));
                points2.Add(new PointF(rect.Right, rect.Y));

                // Ragged uses smaller zigzags, ±2 px every 8 px, joined by straight segments
                // (AddLines and DrawLines) instead of cardinal curves.
                float next = -2.0f,
                    step = 8.0f;

                for (float i = rect.Y + step; i < (rect.Bottom - (step / 2)); i += step)
                {
                    points1.Add(new PointF(rect.X + next, i));
                    points2.Add(new PointF(rect.Right + next, i));

                    next *= -1;
                }

                points1.Add(new PointF(rect.X, rect.Bottom));
                points2.Add(new PointF(rect.Right, rect.Bottom));

                points2.Reverse();

                GraphicsPath path = new GraphicsPath();
                path.AddLines(points1.ToArray());
                path.AddLines(points2.ToArray());
                path.CloseFigure();

                using (SolidBrush brush = new SolidBrush(axis.ScaleBreakBackColor))
                {
                    g.FillPath(brush, path);
                }

                using (Pen pen = new Pen(axis.ScaleBreakBorderColor, 1.0f))
                {
                    radGraphics.ChangeSmoothingMode(SmoothingMode.AntiAlias);
                    g.DrawLines(pen, points1.ToArray());
                    g.DrawLines(pen, points2.ToArray());
                    radGraphics.RestoreSmoothingMode();
                }
            }
        }

        /// <summary>
        /// Horizontal counterpart of the vertical band painter with the X and Y roles swapped. The
        /// top and bottom edges carry the waves or zigzags, and the offsets are applied along Y.
        /// </summary>
        protected virtual void DrawHorizontalScaleBreakLines(RectangleF rect)
        {
            Graphics g = this.Renderer.Surface as Graphics;
            RadGdiGraphics radGraphics = new RadGdiGraphics(g);
            CartesianAxis axis = (CartesianAxis)this.Element;

            if (axis.ScaleBreakStyle == ScaleBreakStyle.Straight)
            {
                radGraphics.FillRectangle(rect, axis.ScaleBreakBackColor);

                radGraphics.DrawLine(axis.ScaleBreakBorderColor, rect.X, rect.Y, rect.X + rect.Width, rect.Y);
                radGraphics.DrawLine(axis.ScaleBreakBorderColor, rect.X, rect.Bottom, rect.X + rect.Width, rect.Bottom);
            }
            else if (axis.ScaleBreakStyle == ScaleBreakStyle.Waved)
            {
                List<PointF> points1 = new List<PointF>(),
                    points2 = new List<PointF>();

                points1.Add(new PointF(rect.X, rect.Y));
                points2.Add(new PointF(rect.X, rect.Bottom));

                // Example for Waved with X=10 and Right=160: the inner points fall at X=60 and
                // 110, since 160 is not below 135. Their Y offsets are -4 and +4.
                float next = -4.0f,
                    step = 50.0f;

                for (float i = rect.X + step; i < (rect.Right - (step / 2)); i += step)
                {
                    points1.Add(new PointF(i, rect.Y + next));
                    points2.Add(new PointF(i, rect.Bottom + next));

                    next *= -1;
                }

                points1.Add(new PointF(rect.Right, rect.Y));
                points2.Add(new PointF(rect.Right, rect.Bottom));

                points2.Reverse();

                GraphicsPath path = new GraphicsPath();
                path.AddCurve(points1.ToArray());
                path.AddCurve(points2.ToArray());
                path.CloseFigure();

                using (SolidBrush brush = new SolidBrush(axis.ScaleBreakBackColor))
                {
                    g.FillPath(brush, path);
                }

                using (Pen pen = new Pen(axis.ScaleBreakBorderColor, 1.0f))
                {
                    radGraphics.ChangeSmoothingMode(SmoothingMode.AntiAlias);
                    g.DrawCurve(pen, points1.ToArray());
                    g.DrawCurve(pen, points2.ToArray());
                    radGraphics.RestoreSmoothingMode();
                }
            }
            else if (axis.ScaleBreakStyle == ScaleBreakStyle.Ragged)
            {
                List<PointF> points1 = new List<PointF>(),
                    points2 = new List<PointF>();

                points1.Add(new PointF(rect.X, rect.Y));
                points2.Add(new PointF(rect.X, rect.Bottom));

                float next = -2.0f,
                    step = 8.0f;

                // Example for Ragged with X=10 and Right=60: the inner points fall at X=18, 26,
                // 34, 42 and 50, since 58 is not below 56.
                for (float i = rect.X + step; i < (rect.Right - (step / 2)); i += step)
                {
                    points1.Add(new PointF(i, rect.Y + next));
                    points2.Add(new PointF(i, rect.Bottom + next));

                    next *= -1;
                }

                points1.Add(new PointF(rect.Right, rect.Y));
                points2.Add(new PointF(rect.Right, rect.Bottom));

                // Reversing the bottom chain makes it run right-to-left, so the filled path is a
                // single closed loop.
                points2.Reverse();

                GraphicsPath path = new GraphicsPath();
                path.AddLines(points1.ToArray());
                path.AddLines(points2.ToArray());
                path.CloseFigure();

                using (SolidBrush brush = new SolidBrush(axis.ScaleBreakBackColor))
                {
                    g.FillPath(brush, path);
                }

                using (Pen pen = new Pen(axis.ScaleBreakBorderColor, 1.0f))
                {
                    radGraphics.ChangeSmoothingMode(SmoothingMode.AntiAlias);
                    g.DrawLines(pen, points1.ToArray());
                    g.DrawLines(pen, points2.ToArray());
                    radGraphics.RestoreSmoothingMode();
                }
            }
        }

        /// <summary>
        /// Applies the same viewport and per-axis offsets that the drawing methods use, so clipping
        /// matches where the axis is actually painted.
        /// </summary>
        protected override RectangleF GetClipRect()
        {
            RectangleF rect = base.GetClipRect();
            var offset = ((CartesianRenderer)this.Renderer).GetAxisOffset((CartesianAxis)this.Element);
            rect.Offset(this.ViewportOffsetX + offset.Width, this.ViewportOffsetY + offset.Height);

            return rect;
        }
        #endregion
    }
}
