/*
 * Paints waterfall bars and, optionally, connector lines between them. Each bar comes from its
 * point's layout slot, offset, nudged one pixel and scaled along its length by the element's
 * HeightAspectRatio. Empty points are still drawn when they are summary or total points. When
 * DrawConnectionsBetweenBars is set, FindConnectionPointForNextPoint gives each drawn bar's exit
 * corner, which is carried in a local to the next drawn bar. DrawConnections then joins it to that
 * bar's entry corner. Corner choice depends on orientation, axis inversion, the summary and total
 * flags, and the order of the normalized plot values.
 */
namespace Telerik.WinControls.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Telerik.WinControls;
    using Telerik.WinControls.Paint;
    using System.Drawing.Drawing2D;
    using Telerik.WinControls.Primitives;
    using Telerik.Charting;



    public class WaterfallSeriesDrawPart : ChartSeriesDrawPart
    {
        public WaterfallSeriesDrawPart(WaterfallSeries series, IChartRenderer renderer)
            :base(series, renderer)
        { }

        public override void DrawSeriesParts()
        {
            Graphics graphics = ((ChartRenderer)Renderer).Graphics;
            RadGdiGraphics radGraphics = new RadGdiGraphics(graphics);
            // Stays empty until the first connected bar is drawn, which makes DrawConnections draw
            // nothing for that first bar.
            PointF previousPointConnection = PointF.Empty;
            WaterfallSeries series = this.Element as WaterfallSeries;
            for (int i = 0; i < this.Element.DataPoints.Count; i++)
            {
                RadRect layoutSlot = this.Element.DataPoints[i].LayoutSlot;
                RectangleF barBounds = new RectangleF((float)(OffsetX + layoutSlot.X), (float)(OffsetY + layoutSlot.Y), (float)layoutSlot.Width, (float)layoutSlot.Height);
                // One-pixel nudge down, and left for vertical orientation, applied before scaling.
                barBounds.Y += 1;

                bool isVertical = ((CartesianSeries)this.Element).area.Orientation == Orientation.Vertical;
                if (isVertical)
                {
                    barBounds.X -= 1;
                }
                   
                // Points and elements are paired by index; each point must be a WaterfallDataPoint
                // for the cast to succeed.
                Telerik.Charting.WaterfallDataPoint point = (Telerik.Charting.WaterfallDataPoint)this.Element.DataPoints[i];
                DataPointElement element = (DataPointElement)this.Element.Children[i];

                if (isVertical)
                {
                    // Vertical bars keep their bottom edge. A 100-high slot with ratio 0.25
                    // becomes 25 high, starting 75 lower, and the height keeps its fraction.
                    float realHeight = barBounds.Height * element.HeightAspectRatio;
                    barBounds.Y += (barBounds.Height - realHeight);
                    barBounds.Height = realHeight;
                   
                }
                else
                {
                    float realWidth = barBounds.Width * element.HeightAspectRatio;
                    barBounds.Width = realWidth;
                }

                // Thickness across the bar is held to at least one pixel.
                if (isVertical)
                {
                    barBounds.Width = Math.Max(barBounds.Width, 1);
                }
                else
                {
                    barBounds.Height = Math.Max(barBounds.Height, 1);
                }

                // Summary and total points are painted even when flagged empty. Other empty points
                // are skipped and do not update the stored exit point, so the connector jumps
                // across them.
                if (!this.Element.DataPoints[i].isEmpty || point.IsSummary || point.IsTotal)
                {
                    RadImageShape imageShape = element.BackgroundShape;

                    if (imageShape != null)
                    {
                        imageShape.Paint(graphics, barBounds);
                    }

                    FillPrimitiveImpl fillPrimitiveImpl = new FillPrimitiveImpl(element, null);
                    // Layers go background shape, fill, border, then image, each covering the one
                    // before.
                    fillPrimitiveImpl.PaintFill(radGraphics, 0.0f, new SizeF(1, 1), barBounds);

                    BorderPrimitiveImpl borderPrimitiveImpl = new BorderPrimitiveImpl(element, null);
                    borderPrimitiveImpl.PaintBorder(radGraphics, 0, new SizeF(1, 1), barBounds);


                    if (element.Image != null)
                    {
                        // The clip is limited to the bar and reset afterwards, so the connector
                        // drawn next is not clipped.
                        graphics.SetClip(barBounds);
                        ImagePrimitiveImpl imagePrimitiveImpl = new ImagePrimitiveImpl(element);
                        imagePrimitiveImpl.PaintImage(radGraphics, element.Image, barBounds, element.ImageLayout, element.ImageAlignment, element.ImageOpacity, false);
                        graphics.ResetClip();
                    }

                    // Connectors are drawn after the bar, so they lie on top of it. This bar's
                    // entry is joined to the stored exit before its own exit replaces it.
                    if (series.DrawConnectionsBetweenBars)
                    {
                        this.DrawConnections(graphics, previousPointConnection, barBounds, point);

                        previousPointConnection = this.FindConnectionPointForNextPoint(barBounds, point);
                    }
                }
            }
        }

        protected virtual void DrawConnections(Graphics graphics, PointF previousPointConnection, RectangleF barBounds, WaterfallDataPoint point)
        {
            WaterfallSeries series = this.Element as WaterfallSeries;
            // No line is drawn until some earlier bar has stored an exit point.
            if (previousPointConnection != PointF.Empty)
            {
                PointF currentPointConnection = barBounds.Location;
                // Vertical orientation: the entry x is the bar's left edge when the horizontal
                // axis is inverse, else its right edge. The entry y is the bottom for a non-total
                // point with NormalizedFrom < NormalizedTo, or for a total point with an inverse
                // vertical axis; otherwise it is the top.
                if (((CartesianRenderer)Renderer).Area.Orientation == Orientation.Vertical)
                {
                    if (series.HorizontalAxis.IsInverse)
                    {
                        if (point.numericalPlot.NormalizedFrom < point.numericalPlot.NormalizedTo && !point.IsTotal)
                        {
                            currentPointConnection = new PointF(barBounds.X, barBounds.Bottom);
                        }
                        else if (point.IsTotal && series.VerticalAxis.IsInverse)
                        {
                            currentPointConnection = new PointF(barBounds.X, barBounds.Bottom);
                        }
                        else
                        {
                            currentPointConnection = new PointF(barBounds.X, barBounds.Y);
                        }
                    }
                    else
                    {
                        if (point.numericalPlot.NormalizedFrom < point.numericalPlot.NormalizedTo && !point.IsTotal)
                        {
                            currentPointConnection = new PointF(barBounds.Right, barBounds.Bottom);
                        }
                        else if (point.IsTotal && series.VerticalAxis.IsInverse)
                        {
                            currentPointConnection = new PointF(barBounds.Right, barBounds.Bottom);
                        }
                        else
                        {
                            currentPointConnection = new PointF(barBounds.Right, barBounds.Y);
                        }
                    }
                }
                else
                {
                    // Horizontal orientation: the entry y is the bottom edge with an inverse
                    // vertical axis, else the top edge. The entry x is the left edge for a
                    // non-total point with from < to, or a total point with an inverse horizontal
                    // axis; otherwise it is the right edge.
                    if (series.VerticalAxis.IsInverse)
                    {
                        if (point.numericalPlot.NormalizedFrom < point.numericalPlot.NormalizedTo && !point.IsTotal)
                        {
                            currentPointConnection = new PointF(barBounds.X, barBounds.Bottom);
                        }
                        else if (point.IsTotal && series.HorizontalAxis.IsInverse)
                        {
                            currentPointConnection = new PointF(barBounds.X, barBounds.Bottom);
                        }
                        else
                        {
                            currentPointConnection = new PointF(barBounds.Right, barBounds.Bottom);
                        }
                    }
                    else
                    {
                        if (point.numericalPlot.NormalizedFrom < point.numericalPlot.NormalizedTo && !point.IsTotal)
                        {
                            currentPointConnection = new PointF(barBounds.X, barBounds.Y);
                        }
                        else if (point.IsTotal && series.HorizontalAxis.IsInverse)
                        {
                            currentPointConnection = new PointF(barBounds.X, barBounds.Y);
                        }
                        else
                        {
                            currentPointConnection = new PointF(barBounds.Right, barBounds.Y);
                        }
                    }
                }

                // A fresh pen is made and disposed for each line; the dash pattern is applied only
                // for DashStyle.Custom.
                using (Pen pen = new Pen(series.ConnectionColor))
                {
                    pen.Width = series.ConnectionWidth;
                    pen.DashStyle = series.ConnectionDashStyle;
                    if (series.ConnectionDashStyle == DashStyle.Custom)
                    {
                        pen.DashPattern = series.ConnectionDashPattern;
                    }

                    graphics.DrawLine(pen, previousPointConnection, currentPointConnection);
                }
            }
        }

        protected virtual PointF FindConnectionPointForNextPoint(RectangleF barBounds, WaterfallDataPoint point)
        {
            WaterfallSeries series = this.Element as WaterfallSeries;
            // Vertical orientation: x is the right edge when the horizontal axis is inverse, else
            // the left edge. Summary points exit at the bottom when NormalizedFrom < NormalizedTo,
            // while other points exit at the bottom when NormalizedFrom > NormalizedTo. A plain
            // point with from 0.2 and to 0.5 on a normal axis exits at (barBounds.X, barBounds.Y).
            if (((CartesianRenderer)Renderer).Area.Orientation == Orientation.Vertical)
            {
                if (series.HorizontalAxis.IsInverse)
                {
                    if (point.IsSummary)
                    {
                        if (point.numericalPlot.NormalizedFrom < point.numericalPlot.NormalizedTo)
                        {
                            return new PointF(barBounds.Right, barBounds.Bottom);
                        }
                        else
                        {
                            return new PointF(barBounds.Right, barBounds.Y);
                        }
                    }
                    else
                    {
                        if (point.numericalPlot.NormalizedFrom > point.numericalPlot.NormalizedTo)
                        {
                            return new PointF(barBounds.Right, barBounds.Bottom);

                        }
                        else
                        {
                            return new PointF(barBounds.Right, barBounds.Y);
                        }
                    }
                }
                else
                { 
                    if (point.IsSummary)
                    {
                        if (point.numericalPlot.NormalizedFrom < point.numericalPlot.NormalizedTo)
                        {
                            return new PointF(barBounds.X, barBounds.Bottom);
                        }
                        else
                        {
                            return new PointF(barBounds.X, barBounds.Y);
                        }
                    }
                    else
                    {
                        if (point.numericalPlot.NormalizedFrom > point.numericalPlot.NormalizedTo)
                        {
                            return new PointF(barBounds.X, barBounds.Bottom);

                        }
                        else
                        {
                            return new PointF(barBounds.X, barBounds.Y);
                        }
                    }
                }
            }
            else
            {            
                // Horizontal orientation with an inverse vertical axis: summary points exit on the
                // bottom edge, other points on the top edge.
                if (series.VerticalAxis.IsInverse)
                {
                    if (point.IsSummary)
                    {
                        if (point.numericalPlot.NormalizedFrom < point.numericalPlot.NormalizedTo)
                        {
                            return new PointF(barBounds.Left, barBounds.Bottom);
                        }
                        else
                        {
                            return new PointF(barBounds.Right, barBounds.Bottom);
                        }
                    }
                    else
                    {
                        if (point.numericalPlot.NormalizedFrom > point.numericalPlot.NormalizedTo)
                        {
                            return new PointF(barBounds.Left, barBounds.Y);

                        }
                        else
                        {
                            return new PointF(barBounds.Right, barBounds.Y);
                        }
                    }
                }
                else
                {
                    // With a normal vertical axis every exit is on the bottom edge. In both cases
                    // x is the left edge for a summary point with from < to or a plain point with
                    // from > to, and the right edge otherwise.
                    if (point.IsSummary)
                    {
                        if (point.numericalPlot.NormalizedFrom < point.numericalPlot.NormalizedTo)
                        {
                            return new PointF(barBounds.Left, barBounds.Bottom);
                        }
                        else
                        {
                            return new PointF(barBounds.Right, barBounds.Bottom);
                        }
                    }
                    else
                    {
                        if (point.numericalPlot.NormalizedFrom > point.numericalPlot.NormalizedTo)
                        {
                            return new PointF(barBounds.Left, barBounds.Bottom);

                        }
                        else
                        {
                            return new PointF(barBounds.Right, barBounds.Bottom);
                        }
                    }
                }
            }
        }

        public override Telerik.Charting.DataPoint HitTest(Point location)
        {
            for (int i = 0; i < this.Element.DataPoints.Count; i++)
            {
                // Hit testing uses the plain offset slots, without the pixel nudge, aspect scaling
                // or minimum thickness; locations outside every slot go to the base part.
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
