/*
 * Paints the data labels of a chart series and, when the series asks for it, lines from each data
 * point to its label. Draw walks every data point element and skips categorical points without a
 * plot and children that are not labels with text. For each remaining label it raises the
 * formatting event, picks the smart rectangle or the adjusted layout slot, and rotates around that
 * rectangle's center. It then paints the connecting line, background shape, fill, border and text,
 * in that order. Subclasses change placement through the virtual AdjustLayoutSlot, GetLineStart,
 * GetLineEnd and DrawConnectingLine.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Paint;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the label element draw part.
    /// </summary>
    public class LabelElementDrawPart : DrawPart<ChartSeries>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LabelElementDrawPart"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="renderer">The renderer.</param>
        public LabelElementDrawPart(ChartSeries owner, IChartRenderer renderer)
            : base(owner, renderer)
        {
        }

        /// <summary>
        /// Draws this instance.
        /// </summary>
        public override void Draw()
        {
            // Nothing at all is painted, lines included, while the series hides its labels.
            if (!this.Element.ShowLabels)
            {
                return;
            }

            // Fill, border and transforms go through the RadGdiGraphics wrapper, while the text is
            // drawn on the Graphics it wraps.
            Graphics graphics = this.Renderer.Surface as Graphics;
            RadGdiGraphics radGraphics = new RadGdiGraphics(graphics);
            bool drawSmartLabels = this.Element.View.ShowSmartLabels;
            bool drawLinesToLabels = this.Element.DrawLinesToLabels;

            foreach (DataPointElement child in this.Element.Children)
            {
                CategoricalDataPoint categoricalData = child.DataPoint as CategoricalDataPoint;

                // Only a categorical point whose categoricalPlot is null is skipped; other point
                // types pass.
                if (categoricalData != null && categoricalData.categoricalPlot == null)
                {
                    continue;
                }

                for (int i = 0; i < child.Children.Count; i++)
                {
                    LabelElement label = child.Children[i] as LabelElement;
                    if (label == null || string.IsNullOrEmpty(label.Text))
                    {
                        continue;
                    }

                    // The event is raised before the slot, text, colors or font are read, so a
                    // handler's changes show in this same pass.
                    label.OnLabelFormatting(new ChartViewLabelFormattingEventArgs(label));

                    RadRect elementRect = label.GetLayoutSlot();
                    Rectangle rect;
                    // The smart rectangle wins only when smart labels are on and it is non-empty.
                    // It bypasses AdjustLayoutSlot, so subclass offsets do not apply to it.
                    if (drawSmartLabels && label.SmartRectangle != Rectangle.Empty)
                    {
                        rect = label.SmartRectangle;
                    }
                    else
                    {
                        elementRect = this.AdjustLayoutSlot(elementRect, label.DataPointElement);
                        rect = ChartRenderer.ToRectangle(elementRect);
                    }
                    object savedState = radGraphics.SaveState();
                    // These are the rotation pivot, using integer division: X=100 and Width=31
                    // give midX=115.
                    int midX = rect.X + rect.Width / 2;
                    int midY = rect.Y + rect.Height / 2;
                    // The modulo keeps the sign, so 450 becomes 90, -30 stays -30, and 360 becomes
                    // 0, which skips rotation.
                    float normalizedAngle = ((float)this.Element.LabelRotationAngle) % 360.0F;

                    // Translating to the center, rotating and translating back turns the label
                    // about its own center instead of the surface origin.
                    if (normalizedAngle != 0)
                    {
                        radGraphics.TranslateTransform(midX, midY);
                        radGraphics.RotateTransform(normalizedAngle);
                        radGraphics.TranslateTransform(-midX, -midY);
                    }

                    if (drawLinesToLabels)
                    {
                        // The same smart-rectangle test is passed on, so the line ends on the
                        // rectangle the label is actually drawn in.
                        this.DrawConnectingLine(radGraphics, label, child, drawSmartLabels && label.SmartRectangle != Rectangle.Empty);
                    }

                    if (label.BackgroundShape != null)
                    {
                        label.BackgroundShape.Paint(radGraphics.UnderlayGraphics as Graphics, rect);
                    }

                    FillPrimitiveImpl fill = new FillPrimitiveImpl(label, null);
                    fill.PaintFill(radGraphics, 0, Size.Empty, rect);

                    BorderPrimitiveImpl border = new BorderPrimitiveImpl(label, null);
                    border.PaintBorder(radGraphics, 0, Size.Empty, rect);

                    using (Brush foreBrush = new SolidBrush(label.ForeColor))
                    {
                        // Text starts inside the left and top padding. Drawing at a point does not
                        // wrap or clip the text to rect.
                        PointF stringPoint = new PointF((float)(rect.X + label.Padding.Left), (float)(rect.Y + label.Padding.Top));
                        graphics.DrawString(label.Text, label.Font, foreBrush, stringPoint);
                    }

                    // Only a rotated label changed the transform, so only then is it reset and the
                    // saved state restored.
                    if (normalizedAngle != 0)
                    {
                        radGraphics.ResetTransform();
                        radGraphics.RestoreState(savedState);
                    }
                }
            }
        }

        /// <summary>
        /// Draws one line from GetLineStart to GetLineEnd in the color chosen by the owning series.
        /// </summary>
        protected virtual void DrawConnectingLine(RadGdiGraphics graphics, LabelElement label, DataPointElement point, bool isSmartLabel)
        {
            PointF start = this.GetLineStart(label, point, isSmartLabel);
            PointF end = this.GetLineEnd(label, point, isSmartLabel);

            // Draw has already rotated the graphics about the label center. Mapping the start
            // through the inverse transform keeps it on the data point once rotated, while the end
            // stays attached to the rotated label.
            if (this.Element.LabelRotationAngle != 0)
            {
                Matrix m = ((Graphics)graphics.UnderlayGraphics).Transform;
                m.Invert();
                PointF[] pts = new PointF[] { start };
                m.TransformPoints(pts);
                start = pts[0];
            }

            // SyncLinesToLabelsColor uses the data point's BackColor; otherwise the series'
            // LinesToLabelsColor is used.
            if (((ChartSeries)point.Parent).SyncLinesToLabelsColor)
            {
                graphics.DrawLine(point.BackColor, start.X, start.Y, end.X, end.Y);
            }
            else
            {
                graphics.DrawLine(((ChartSeries)point.Parent).LinesToLabelsColor, start.X, start.Y, end.X, end.Y);
            }
        }

        /// <summary>
        /// Returns the middle of the label edge named by LineSide. For a rectangle at (10,20), 40
        /// wide and 16 high, Top gives (30,20) and Right gives (50,28). A value the switch does not
        /// match leaves (0,0).
        /// </summary>
        protected virtual PointF GetLineEnd(LabelElement label, DataPointElement point, bool isSmartLabel)
        {
            PointF result = PointF.Empty;
            RectangleF labelRectangle;

            if (isSmartLabel)
            {
                labelRectangle = label.SmartRectangle;
            }
            else
            {
                labelRectangle = ChartRenderer.ToRectangleF(label.GetLayoutSlot());
            }

            switch (label.LineSide)
            {
                case LineSide.Top:
                    result = new PointF(labelRectangle.X + labelRectangle.Width / 2.0f, labelRectangle.Y);
                    break;
                case LineSide.Right:
                    result = new PointF(labelRectangle.Right, labelRectangle.Y + labelRectangle.Height / 2.0f);
                    break;
                case LineSide.Bottom:
                    result = new PointF(labelRectangle.X + labelRectangle.Width / 2.0f, labelRectangle.Bottom);
                    break;
                case LineSide.Left:
                    result = new PointF(labelRectangle.X, labelRectangle.Y + labelRectangle.Height / 2.0f);
                    break;
            }

            return result;
        }

        /// <summary>
        /// The line starts at the top center of the data point's layout slot.
        /// </summary>
        protected virtual PointF GetLineStart(LabelElement label, DataPointElement point, bool isSmartLabel)
        {
            PointF result = new PointF((float)point.DataPoint.LayoutSlot.Center.X, (float)point.DataPoint.LayoutSlot.Y);

            return result;
        }

        /// <summary>
        /// Hook for subclasses to move a label slot. The base leaves it unchanged.
        /// </summary>
        protected virtual RadRect AdjustLayoutSlot(RadRect rect, DataPointElement point)
        {
            return rect;
        }
    }
}
