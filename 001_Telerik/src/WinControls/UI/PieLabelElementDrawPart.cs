/*
 * Draws pie series labels in one of two ways, chosen by the series' LabelMode. In radial mode each
 * label is turned to its slice's middle angle and painted in that rotated frame. In any other mode
 * the base label drawing runs and calls the overridden DrawConnectingLine and GetLineStart here.
 * The line starts on the pie rim at the slice's middle angle. Where the geometry allows, it runs
 * outward along that radius and then horizontally to the label.
 */
using System;
using System.Linq;
using System.Drawing;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;
using System.Drawing.Drawing2D;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the pie label element draw part.
    /// </summary>
    public class PieLabelElementDrawPart : LabelElementDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PieLabelElementDrawPart"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="renderer">The renderer.</param>
        public PieLabelElementDrawPart(PieSeries element, IChartRenderer renderer)
            : base(element, renderer)
        {
        }

        /// <summary>
        /// Draws this instance.
        /// </summary>
        public override void Draw()
        {
            if (!this.Element.ShowLabels)
            {
                return;
            }

            // Radial mode replaces the base drawing completely, so no connecting lines, smart
            // rectangles or formatting events are involved there.
            if (((PieSeries)this.Element).LabelMode == PieLabelModes.Radial)
            {
                this.DrawRadialLabels();
            }
            else
            {
                base.Draw();
            }
        }

        protected virtual void DrawRadialLabels()
        {
            Graphics graphics = this.Renderer.Surface as Graphics;
            RadGdiGraphics radGraphics = new RadGdiGraphics(graphics);
            foreach (DataPointElement child in this.Element.Children)
            {
                // Only the first child of each point element is taken as its label.
                if (child.Children.Count != 0)
                {
                    LabelElement label = child.Children[0] as LabelElement;
                    string text = label.Text;
                    RadRect layoutSlot = label.GetLayoutSlot();
                    RectangleF rect = ChartRenderer.ToRectangleF(layoutSlot);

                    // The rotation anchor is the center of the label slot.
                    float x = (float)layoutSlot.Center.X;
                    float y = rect.Y + rect.Height / 2;

                    float angle = this.GetNormalizedAngle(label);
                    double offsetX = AxisElementDrawPart.GetHorizontalOffset(angle, x, y);
                    double offsetY = AxisElementDrawPart.GetVerticalOffset(angle, x, y, offsetX);

                    using (Brush textBrush = new SolidBrush(this.Element.ForeColor))
                    {
                        // The offsets come from the axis draw part's helpers for the slice angle
                        // and anchor. The frame is translated first, then rotated, so the slot is
                        // painted in the rotated frame.
                        graphics.TranslateTransform((float)offsetX, (float)offsetY);
                        graphics.RotateTransform(angle);
                        FillPrimitiveImpl fill = new FillPrimitiveImpl(label, null);
                        fill.PaintFill(radGraphics, 0, Size.Empty, rect);

                        BorderPrimitiveImpl border = new BorderPrimitiveImpl(label, null);
                        border.PaintBorder(radGraphics, 0, Size.Empty, rect);

                        // Text uses the series' font and fore color, not the label's, unlike the
                        // base Draw.
                        graphics.DrawString(text, this.Element.Font, textBrush, rect);
                        // Resetting to identity after each label keeps rotations from piling up
                        // between slices.
                        graphics.ResetTransform();
                    }
                }
            }
        }

        /// <summary>
        /// The middle of the slice, wrapped to below 360: start 300 and sweep 120 give 360, then 0.
        /// </summary>
        private float GetNormalizedAngle(LabelElement labelElement)
        {
            PieDataPoint point = labelElement.DataPoint as PieDataPoint;
            float result = (float)(point.StartAngle + point.SweepAngle / 2d);
            result %= 360;
            return result;
        }

        protected override void DrawConnectingLine(RadGdiGraphics graphics, LabelElement label, DataPointElement point, bool isSmartLabel)
        {
            // Anti-aliasing is set for the line and restored on both return paths below.
            graphics.ChangeSmoothingMode(SmoothingMode.AntiAlias);
            PointF center = new PointF((float)this.Element.View.Viewport.Center.X, (float)this.Element.View.Viewport.Center.Y);
            PointF start = this.GetLineStart(label, point, isSmartLabel);
            PointF end = this.GetLineEnd(label, point, isSmartLabel);

            // The coefficients describe the line a·x + b·y = c through the viewport center and the
            // start point, so it runs along the slice's radius.
            float coeff1 = (start.Y - center.Y);
            float coeff2 = (center.X - start.X);
            float coeff3 = coeff1 * center.X + coeff2 * center.Y;
            float lineX2 = 0;
            // The second line is 0·x + 1·y = end.Y, the horizontal line through the label end.
            float lineY2 = 1;
            float transformX2Y = end.Y;
            // Cramer's rule determinant. It is zero when the start is level with the center,
            // because the radius is then horizontal and parallel to the second line.
            float coeffDeterminant = coeff1 * lineY2 - (lineX2) * coeff2;

            Color linesColor = ((ChartSeries)point.Parent).LinesToLabelsColor;

            if (((ChartSeries)point.Parent).SyncLinesToLabelsColor)
            {
                linesColor = point.BackColor;
            }

            if (coeffDeterminant != 0)
            {
                PointF connectionPoint = PointF.Empty;
                // Where the radius meets the horizontal line. With center (100,100), start
                // (130,60) and end (200,40), this gives (145,40).
                connectionPoint.X = (lineY2 * coeff3 - (coeff2) * transformX2Y) / coeffDeterminant;
                connectionPoint.Y = (coeff1 * transformX2Y - lineX2 * coeff3) / coeffDeterminant;

                // The bend must lie horizontally between start and end.
                if ((connectionPoint.X <= start.X && connectionPoint.X >= end.X) ||
                    (connectionPoint.X >= start.X && connectionPoint.X <= end.X))
                {
                    // It must also lie beyond the start, away from the center: above it when above
                    // the center, below it otherwise. In the example, 40 ≤ 60 passes, giving
                    // segments (130,60)-(145,40) and (200,40)-(145,40).
                    if (connectionPoint.Y <= center.Y ? connectionPoint.Y <= start.Y : connectionPoint.Y >= start.Y)
                    {
                        graphics.DrawLine(linesColor, start.X, start.Y, connectionPoint.X, connectionPoint.Y);
                        graphics.DrawLine(linesColor, end.X, end.Y, connectionPoint.X, connectionPoint.Y);
                        graphics.RestoreSmoothingMode();
                        return;
                    }
                }
            }

            // No usable bend, so a single straight line is drawn.
            graphics.DrawLine(linesColor, start.X, start.Y, end.X, end.Y);
            graphics.RestoreSmoothingMode();
        }

        /// <summary>
        /// Places the start on the pie rim at the slice's middle angle, measured from the plot
        /// area's center.
        /// </summary>
        protected override PointF GetLineStart(LabelElement label, DataPointElement point, bool isSmartLabel)
        {
            PointF start = Point.Empty;
            float diameter = this.CalculateDiameter();
            // The point element's RadiusAspectRatio scales the radius per slice.
            diameter *= ((PiePointElement)point).RadiusAspectRatio;

            float angle = this.GetNormalizedAngle(label);

            RadPoint startRadPoint = RadMath.GetArcPoint(angle, this.Element.Model.chartArea.plotArea.layoutSlot.Center, diameter / 2f);
            start.X = (float)startRadPoint.X;
            start.Y = (float)startRadPoint.Y;

            return start;
        }

        private float CalculateDiameter()
        {
            PieSeriesModel model = this.Element.Model as PieSeriesModel;
            // The pie's diameter is the shorter side of the model's slot times RadiusFactor: a 300
            // by 200 slot with a factor of 0.8 gives 160.
            double diameter = Math.Min((float)model.LayoutSlot.Width, (float)model.LayoutSlot.Height) * ((PieSeries)this.Element).RadiusFactor;
            return (float)diameter;
        }
    }
}
