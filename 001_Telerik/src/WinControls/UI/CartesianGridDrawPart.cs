/*
 * Paints the Cartesian grid. It first fills the alternating background stripes along each axis,
 * then draws the grid lines in the element's ForeColor and dash style. Stripe and line geometry
 * comes from the grid model's xStripes, yStripes, xLines and yLines, each shifted by the viewport
 * offset. When both stripe lists are non-empty, the first stripe of each defines a clip rectangle
 * that bounds the fills and filters the lines. Draw stops early through IsElementValid when there
 * is no model, the layout slot has no valid size, or the area hides its grid.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
namespace Telerik.WinControls.UI
{
    public class CartesianGridDrawPart : DrawPart<CartesianGrid>
    {
        #region Construction

        public CartesianGridDrawPart(CartesianGrid grid, IChartRenderer renderer)
            : base(grid, renderer)
        {
        }

        #endregion 

        #region DrawPart Overrides

        public override void Draw()
        {
            // IsElementValid also checks the area's ShowGrid flag, so a hidden grid draws nothing.
            bool isValid = this.IsElementValid();
            if (!isValid)
            {
                return;
            }


            CartesianChartGridModel model = this.Element.Model as CartesianChartGridModel;

            CartesianRenderer renderer = (CartesianRenderer)this.Renderer;
            Graphics g = renderer.Graphics;

            RectangleF clip = RectangleF.Empty;

            // The clip takes its horizontal extent from the first y-stripe and its vertical extent
            // from the first x-stripe. Example: y-stripe X=50, Width=400; x-stripe Y=20,
            // Height=300; viewport offset (10,5) gives a clip of (60,25,400,300).
            if (model.xStripes.Count > 0 && model.yStripes.Count > 0)
            {
                clip.X = (float)(model.yStripes[0].FillRect.X + this.ViewportOffsetX);
                clip.Y = (float)(model.xStripes[0].FillRect.Y + this.ViewportOffsetY);

                clip.Width = (float)model.yStripes[0].FillRect.Width;
                clip.Height = (float)model.xStripes[0].FillRect.Height;
            }

            // All four brushes are created once per draw and disposed by the nested using blocks
            // when drawing finishes.
            using (Brush backBrush = new SolidBrush(this.Element.BackColor))
            {
                using (Brush alternatingBrush = new SolidBrush(this.Element.AlternatingBackColor))
                {
                    
                    using (Brush back2Brush = new SolidBrush(this.Element.BackColor2))
                    {
                        using (Brush alternating2Brush = new SolidBrush(this.Element.AlternatingBackColor2))
                        {
                            if (this.Element.DrawVerticalFills)
                            {
                                for (int i = 0; i < model.xStripes.Count; i++)
                                {
                                    RectangleF rect = ChartRenderer.ToRectangleF(model.xStripes[i].FillRect);
                                    rect.Offset(this.ViewportOffsetX, this.ViewportOffsetY);
                                    // Comparing with RectangleF.Empty means the clip intersection
                                    // is applied only when both stripe lists produced a clip.
                                    if (clip != RectangleF.Empty)
                                    {
                                        rect = RectangleF.Intersect(clip, rect);
                                    }

                                    // The last vertical stripe is widened by 1 px.
                                    if (i == model.xStripes.Count-1)
                                    {
                                        rect.Width += 1;
                                    }

                                    // The alternating brush is chosen by the parity of the
                                    // stripe's virtual index, not its position in the list; odd
                                    // indices get the alternating color.
                                    if (this.Element.AlternatingVerticalColor && model.xStripes[i].StripeVirtualIndex % 2 == 1)
                                    {
                                        g.FillRectangle(alternatingBrush, rect);
                                    }
                                    else
                                    {
                                        g.FillRectangle(backBrush, rect);
                                    }
                                }
                            }

                            if (this.Element.DrawHorizontalFills)
                            {
                                for (int i = 0; i < model.yStripes.Count; i++)
                                {
                                    RectangleF rect = ChartRenderer.ToRectangleF(model.yStripes[i].FillRect);
                                    // Horizontal fills are shifted 1 px down in addition to the
                                    // viewport offset.
                                    rect.Offset(this.ViewportOffsetX, this.ViewportOffsetY + 1);

                                    if (clip != RectangleF.Empty)
                                    {
                                        rect = RectangleF.Intersect(clip, rect);
                                    }

                                    if (this.Element.AlternatingHorizontalColor && model.yStripes[i].StripeVirtualIndex % 2 == 1)
                                    {
                                        g.FillRectangle(alternating2Brush, rect);
                                    }
                                    else
                                    {
                                        g.FillRectangle(back2Brush, rect);
                                    }
                                }
                            }

                            using (Pen bordersPen = new Pen(this.Element.ForeColor, 1.0f))
                            {
                                bordersPen.DashStyle = this.Element.BorderDashStyle;
                                if (this.Element.DrawVerticalStripes)
                                {
                                    // Lines are walked from last to first. offset1 shifts only the
                                    // first line processed 1 px right, and offset2 does the same
                                    // for the first right-hand end that gets drawn. Both are then
                                    // reset to 0.
                                    int offset1 = 1;
                                    int offset2 = 1;
                                    for (int i = model.xLines.Count - 1; i >= 0; i--)
                                    {
                                        PointF p1 = new PointF((float)model.xLines[i].Point1.X + this.ViewportOffsetX, (float)model.xLines[i].Point1.Y + this.ViewportOffsetY);
                                        PointF p2 = new PointF((float)model.xLines[i].Point2.X + this.ViewportOffsetX, (float)model.xLines[i].Point2.Y + this.ViewportOffsetY);
                                        // The X test includes both clip edges, so a line lying
                                        // exactly on the clip's left or right border is still
                                        // drawn.
                                        if (p1.X >= clip.X && p1.X <= clip.Right)
                                        {
                                            g.DrawLine(bordersPen, p1.X + offset1, p1.Y, p1.X + offset1, p2.Y);
                                        }

                                        // The index is compared with the x-stripe count; the right
                                        // end (p2) of the line at that index is not drawn.
                                        if (i != model.xStripes.Count - 1)
                                        {
                                            if (p2.X >= clip.X && p2.X <= clip.Right)
                                            {
                                                g.DrawLine(bordersPen, p2.X + offset2, p1.Y, p2.X + offset2, p2.Y);
                                            }
                                            offset2 = 0;
                                        }

                                        offset1 = 0;
                                    }
                                }

                                if (this.Element.DrawHorizontalStripes)
                                {
                                    // The first line processed, the last in the list, stays at its
                                    // model Y. Every later line is drawn 1 px lower.
                                    int offset = 0;
                                    for (int i = model.yLines.Count - 1; i >= 0; i--)
                                    {
                                        PointF p1 = new PointF((float)model.yLines[i].Point1.X + this.ViewportOffsetX, (float)model.yLines[i].Point1.Y + this.ViewportOffsetY);
                                        PointF p2 = new PointF((float)model.yLines[i].Point2.X + this.ViewportOffsetX, (float)model.yLines[i].Point2.Y + this.ViewportOffsetY);

                                        // The Y test includes the clip's top and excludes its
                                        // bottom, unlike the vertical test, which includes both
                                        // edges.
                                        if (p1.Y >= clip.Y && p1.Y < clip.Bottom)
                                        {
                                            g.DrawLine(bordersPen, p1.X, p1.Y + offset, p2.X, p1.Y + offset);
                                        }
                                        if (p2.Y >= clip.Y && p2.Y < clip.Bottom)
                                        {
                                            g.DrawLine(bordersPen, p1.X, p2.Y + offset, p2.X, p2.Y + offset);
                                        }

                                        offset = 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Extends the base check with three conditions: the model exists, its layout slot has a
        /// valid size, and the owning CartesianArea has ShowGrid on. The area cast throws if the
        /// view's area is not a CartesianArea.
        /// </summary>
        protected override bool IsElementValid()
        {
            if (null == this.Element.Model ||
                !this.Element.Model.layoutSlot.IsSizeValid() ||
                        !((CartesianArea)this.Element.View.Area).ShowGrid)
            {
                return false;
            }

            return base.IsElementValid();
        }

        #endregion 
    }
}
