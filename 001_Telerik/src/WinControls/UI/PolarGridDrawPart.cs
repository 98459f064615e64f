/*
 * Paints the background of a polar plot: alternating pie sectors between the polar lines,
 * alternating rings between the radial circles, then the spokes and circles on top. Draw runs only
 * after IsElementValid passes and the plot area's slot is non-empty. It reads the line sets from
 * the grid's PolarChartGridModel and paints with anti-aliasing on the renderer's Graphics. Fills
 * come before strokes, so the grid lines stay visible over the colored areas.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.WinControls.Paint;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the Polar grid draw part.
    /// </summary>
    public class PolarGridDrawPart : DrawPart<PolarGrid>
    {
        /// <summary>
        /// Creates new instance of the <see cref="PolarGridDrawPart"/> class.
        /// </summary>
        /// <param name="grid">The grid to be drawn.</param>
        /// <param name="renderer">The renderer of the part.</param>
        public PolarGridDrawPart(PolarGrid grid, IChartRenderer renderer)
            : base(grid, renderer)
        {
        }

        /// <summary>
        /// Draws the polar grid.
        /// </summary>
        public override void Draw()
        {
            // Stops when there is no model, the model's size is invalid, the area hides its grid,
            // or the base check fails.
            bool enabled = this.IsElementValid();

            if (!enabled)
            {
                return;
            }

            // Angles, spoke end points and circle bounds all come from the model's polarLines and
            // radialLines lists.
            PolarChartGridModel model = this.Element.Model as PolarChartGridModel;
            PolarRenderer renderer = (PolarRenderer)this.Renderer;
            Graphics graphics = renderer.Graphics;
            RadGdiGraphics radgraphics = new RadGdiGraphics(graphics);
            radgraphics.ChangeSmoothingMode(SmoothingMode.AntiAlias);

            // Spokes are drawn from the center of the plot area's slot.
            PointF center = new PointF((float)model.chartArea.plotArea.layoutSlot.Center.X, (float)model.chartArea.plotArea.layoutSlot.Center.Y);

            RectangleF polarGridRect = ChartRenderer.ToRectangleF(model.chartArea.plotArea.layoutSlot);

            if (polarGridRect.IsEmpty)
            {
                return;
            }

            // Four brushes: sectors use BackColor and AlternatingBackColor, and rings use
            // BackColor2 and AlternatingBackColor2.
            using (Brush bgBrush = new SolidBrush(this.Element.BackColor))
            {
                using (Brush alternatingBgBrush = new SolidBrush(this.Element.AlternatingBackColor))
                {
                    using (Brush bgBrush2 = new SolidBrush(this.Element.BackColor2))
                    {
                        using (Brush alternatingBgBrush2 = new SolidBrush(this.Element.AlternatingBackColor2))
                        {
                            // The sectors start at the first polar line, where the area's
                            // start angle puts it.
                            float currentAngle = model.polarLines.Count > 0 ? (float)model.polarLines[0].Angle : 0f;
                            // Each sector is an equal share of the full turn: 8 polar lines give
                            // 45 degrees each.
                            float sweepAngle = 360.0f / (float)model.polarLines.Count;

                            if (this.Element.DrawPolarFills)
                            {
                                for (int j = 0; j < model.polarLines.Count; j++)
                                {
                                    // With alternation on, odd sectors use the alternating brush;
                                    // with it off, every sector uses BackColor.
                                    if (this.Element.AlternatingPolarColor && j % 2 == 1)
                                    {
                                        graphics.FillPie(alternatingBgBrush, polarGridRect.X, polarGridRect.Y, polarGridRect.Width, polarGridRect.Height, currentAngle, sweepAngle);
                                    }
                                    else
                                    {
                                        graphics.FillPie(bgBrush, polarGridRect.X, polarGridRect.Y, polarGridRect.Width, polarGridRect.Height, currentAngle, sweepAngle);
                                    }

                                    currentAngle += sweepAngle;
                                }
                            }

                            if (this.Element.DrawRadialFills)
                            {
                                // A list of n circles yields n-1 rings, each the band between
                                // circle j and circle j+1.
                                for (int j = 0; j < model.radialLines.Count - 1; j++)
                                {
                                    GraphicsPath outterPath = new GraphicsPath();
                                    GraphicsPath innerPath = new GraphicsPath();

                                    outterPath.AddEllipse(ChartRenderer.ToRectangleF(model.radialLines[j + 1].Bounds));
                                    innerPath.AddEllipse(ChartRenderer.ToRectangleF(model.radialLines[j].Bounds));

                                    // The ring is circle j+1's ellipse minus circle j's, so a band
                                    // shows only where the later circle is the larger one.
                                    Region resultingPath = new Region(outterPath);
                                    resultingPath.Exclude(innerPath);

                                    // Odd rings take the alternating second brush when
                                    // AlternatingRadialColor is set.
                                    if (this.Element.AlternatingRadialColor && j % 2 == 1)
                                    {
                                        graphics.FillRegion(alternatingBgBrush2, resultingPath);
                                    }
                                    else
                                    {
                                        graphics.FillRegion(bgBrush2, resultingPath);
                                    }
                                }
                            }

                            // Spokes and circles share one pen in ForeColor with BorderDashStyle.
                            using (Pen borderPen = new Pen(this.Element.ForeColor))
                            {
                                borderPen.DashStyle = this.Element.BorderDashStyle;

                                if (this.Element.DrawPolarStripes)
                                {
                                    foreach (RadPolarVector v in model.polarLines)
                                    {
                                        // Each spoke runs from the center to that polar line's end
                                        // point.
                                        graphics.DrawLine(borderPen, center, new PointF((float)v.Point.X, (float)v.Point.Y));
                                    }
                                }

                                if (this.Element.DrawRadialStripes)
                                {
                                    for (int k = 0; k < model.radialLines.Count; k++)
                                    {
                                        // Each radial line is stroked as the ellipse of its
                                        // bounds.
                                        graphics.DrawEllipse(borderPen, ChartRenderer.ToRectangleF(model.radialLines[k].Bounds));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            radgraphics.RestoreSmoothingMode();
        }

        /// <summary>
        /// Adds the model, layout and ShowGrid checks in front of the base validity test.
        /// </summary>
        protected override bool IsElementValid()
        {
            if (this.Element.Model == null || !this.Element.Model.layoutSlot.IsSizeValid() || !((PolarArea)((PolarGrid)this.Element).View.Area).ShowGrid)
            {
                return false;
            }

            return base.IsElementValid();
        }
    }
}
