/*
 * Paints each non-empty bar of a bar series from its data point's layout slot, and hit-tests bars
 * by those slots. DrawSeriesParts scales the slot by the element's HeightAspectRatio, trims it for
 * the border style through AdjustBarDataPointBounds and keeps at least one pixel of thickness. It
 * then paints background shape, fill, border and a clipped image. HitTest uses the raw slot, so
 * the scaling and border trim applied when painting do not affect it. Children and DataPoints are
 * read with the same index i.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a draw part for <see cref = "BarSeries"/>
    /// </summary>
    public class BarSeriesDrawPart : ChartSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the BarSeriesDrawPart class.
        /// </summary>
        public BarSeriesDrawPart(BarSeries series, IChartRenderer renderer)
            : base(series, renderer)
        { 
        }

        /// <summary>
        /// Draws the series parts.
        /// </summary>
        public override void DrawSeriesParts()
        {
            Graphics g = ((ChartRenderer)this.Renderer).Graphics;
            RadGdiGraphics radGraphics = new RadGdiGraphics(g);

            for (int i = 0; i < this.Element.DataPoints.Count; i++)
            {
                // Empty points get no bar but still use up an index, so child i keeps pairing with
                // point i.
                if (!this.Element.DataPoints[i].isEmpty)
                {

                    RadRect pointBounds = this.Element.DataPoints[i].LayoutSlot;

                    RectangleF rect = new RectangleF((float)(this.OffsetX + pointBounds.X),
                        (float)(this.OffsetY + pointBounds.Y), (float)pointBounds.Width, (float)pointBounds.Height);
                    bool vertical = ((CartesianSeries)this.Element).area.Orientation == Orientation.Vertical;
                    DataPointElement element = (DataPointElement)this.Element.Children[i];

                    // Vertical bars shrink from the top, so the bottom edge stays put. Example: Y
                    // 20, Height 100 and ratio 0.5 give factor 50, Y 70, Height 50. Horizontal
                    // bars keep X and shrink in width.
                    if (vertical)
                    {
                        float factor = rect.Height * element.HeightAspectRatio;
                        rect.Y += (rect.Height - factor);
                        rect.Height = factor;
                    }
                    else
                    {
                        float factor = rect.Width * element.HeightAspectRatio;
                        rect.Width = factor;
                    }

                    rect = this.AdjustBarDataPointBounds(element, rect);

                    // Thickness across the bar is kept at one pixel or more after the border trim.
                    if (vertical)
                    {
                        rect.Width = Math.Max(rect.Width, 1);
                    }
                    else
                    {
                        rect.Height = Math.Max(rect.Height, 1);
                    }

                    RadImageShape background = element.BackgroundShape;
                    if (background != null)
                    {
                        background.Paint(g, rect);
                    }

                    FillPrimitiveImpl fill = new FillPrimitiveImpl(element, null);
                    fill.PaintFill(radGraphics, 0, new SizeF(1, 1), rect);

                    BorderPrimitiveImpl border = new BorderPrimitiveImpl(element, null);
                    border.PaintBorder(radGraphics, 0, new SizeF(1, 1), rect);

                    if (element.Image != null)
                    {
                        // The clip keeps the image inside the bar; ResetClip removes the clip
                        // afterwards.
                        g.SetClip(rect);

                        ImagePrimitiveImpl image = new ImagePrimitiveImpl(element);
                        
                        image.PaintImage(radGraphics, element.Image, rect,
                                         element.ImageLayout,
                                         element.ImageAlignment, element.ImageOpacity);

                        g.ResetClip();
                    }
                }
            }
        }

        /// <summary>
        /// Performs hit testing on the data points by the given location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>The data point or null if the point is not located on the data pointS region.</returns>
        public override DataPoint HitTest(Point location)
        {
            // Returns the first point in data order whose offset slot contains the location, empty
            // points included; with no match the base class decides.
            for (int i = 0; i < this.Element.DataPoints.Count; i++)
            {
                RadRect pointBounds = this.Element.DataPoints[i].LayoutSlot;

                RectangleF rect = new RectangleF((float)(this.OffsetX + pointBounds.X),
                    (float)(this.OffsetY + pointBounds.Y), (float)pointBounds.Width, (float)pointBounds.Height);
                if (rect.Contains(location.X, location.Y))
                {
                    return this.Element.DataPoints[i];
                }
            }

            return base.HitTest(location);
        }

        /// <summary>Adjust bar's bounds based on it's border settings.</summary>
        /// <param name="point">Gets the data point.</param>
        /// <param name="bounds">Gets the point location.</param>
        /// <returns>Rectangle</returns>
        private RectangleF AdjustBarDataPointBounds(DataPointElement point, RectangleF bounds)
        {
            RectangleF result = bounds;
            
            if (point.BorderBoxStyle == BorderBoxStyle.SingleBorder || 
                point.BorderBoxStyle == BorderBoxStyle.OuterInnerBorders)
            {
                // With a single or outer-inner border, the origin moves by BorderWidth minus the
                // truncated half of BorderWidth - 1, and the size shrinks by BorderWidth. Example:
                // BorderWidth 3 moves X and Y by 3 - 1 = 2 and takes 3 off width and height.
                // BorderWidth 1 moves them by 1 and takes off 1.
                result.X += point.BorderWidth - (int)((point.BorderWidth - 1) / 2);
                result.Width -= point.BorderWidth;

                result.Y += point.BorderWidth - (int)((point.BorderWidth - 1) / 2);
                result.Height -= point.BorderWidth;
            }
            else if (point.BorderBoxStyle == BorderBoxStyle.FourBorders)
            {
                // FourBorders trims a fixed single pixel from the top-left, whatever the border
                // width.
                result.Y += 1;
                result.Height -= 1;
                result.X += 1;
                result.Width -= 1;
            }

            // In horizontal orientation the bar moves one more pixel left after the border trim.
            if (((CartesianRenderer)this.Renderer).Area.Orientation == Orientation.Horizontal)
            {
                result.X -= 1;
            }

            return result;
        }
    }
}
