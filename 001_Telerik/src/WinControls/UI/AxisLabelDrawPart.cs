/*
 * Paints axis labels onto a GDI+ surface. AxisLabelDrawPart.Draw updates the model's zoom state
 * and checks validity. It then draws labels rotated for a cartesian axis in Rotate fit mode, and
 * straight in every other case. Both paths share the same steps: an optional clip around the axis
 * slot, a formatting event per label, and the label slot shifted by viewport offset, plot origin
 * and the renderer's per-axis offset. Each label then gets a fill, a border and its text. The
 * static helpers on AxisElementDrawPart compute the translation that turns a rotation about the
 * surface origin into a rotation about the label's anchor point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the drawing engine for an axis label.
    /// </summary>
    public abstract class AxisElementDrawPart : DrawPart<Axis>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisElementDrawPart"/> class.
        /// </summary>
        public AxisElementDrawPart(Axis axis, IChartRenderer renderer)
            : base(axis, renderer)
        {
        }

        /// <summary>
        /// Gets the self vertical offset for rotated text
        /// </summary>
        public static double GetVerticalOffset(double rotationAngle, double x, double y, double horizontalOffset)
        {
            // Let h be the anchor's distance from the origin. Rotating the anchor by the angle
            // about the origin moves it along a chord of length c = 2·h·sin(angle/2). The
            // horizontal offset is one leg of that chord, so the vertical leg is
            // cos(asin(horizontalOffset / c))·c. For 90 degrees and anchor (0, 10): c = 14.14 and
            // the horizontal offset is 10, so a is 45 degrees and the result is 10.
            double angle = rotationAngle * RadMath.DegToRad;
            double h = Math.Sqrt(Math.Pow(y, 2) + Math.Pow(x, 2));
            double c = Math.Sin(angle / 2) * h * 2;
            double a = Math.Asin(horizontalOffset / c);

            // When |horizontalOffset| exceeds c, or c is 0, Asin returns NaN and the vertical
            // offset is 0.
            bool isNaN = double.IsNaN(a);
            double toReturn = 0;
            if (!isNaN)
            {
                toReturn = Math.Cos(a) * c;

                // Flips the sign when atan(x / y) is greater than half the angle. In the 90-degree
                // example atan(0) = 0, so the result stays +10.
                if (angle - Math.Atan(x / y) < angle / 2)
                {
                    toReturn *= -1;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Gets the self horizontal offset for rotated text
        /// </summary>
        public static double GetHorizontalOffset(double rotationAngle, double x, double y)
        {
            // For y > 0 this equals x − (x·cos θ − y·sin θ): the horizontal distance the anchor
            // moves when rotated by θ about the origin, which the translation cancels. For 90
            // degrees and (0, 10) it returns sin(90°)·10 + 0 = 10.
            double angle = rotationAngle * RadMath.DegToRad;
            double h = Math.Sqrt(Math.Pow(y, 2) + Math.Pow(x, 2));
            double a = Math.Sin(angle - Math.Atan(x / y)) * h;

            return a + x;
        }
    }

    /// <summary>
    /// Represents the drawing engine for the axis labels.
    /// </summary>
    public class AxisLabelDrawPart : AxisElementDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisLabelDrawPart"/> class.
        /// </summary>
        public AxisLabelDrawPart(Axis axis, IChartRenderer renderer)
            : base(axis, renderer)
        {
        }

        /// <summary>
        /// Draws the current axis.
        /// </summary>
        public override void Draw()
        {
            AxisModel axisModel = this.Element.Model;
            // The model's zoom update runs on every draw, before the validity check and even when
            // nothing is then painted.
            axisModel.OnZoomChanged();

            bool isValid = this.IsElementValid();
            if (!isValid)
            {
                return;
            }

            // Only cartesian axes draw rotated labels; a polar or radial axis in Rotate mode still
            // takes the straight path.
            if (this.Element is CartesianAxis && this.Element.LabelFitMode == AxisLabelFitMode.Rotate)
            {
                this.DrawRotatedLabelElements();
            }
            else
            {
                this.DrawNoneAndMultiLineLabelElements();
            }
        }

        /// <summary>
        /// Draws the axis label elements with non- and multi-line label fit mode.
        /// </summary>
        protected virtual void DrawNoneAndMultiLineLabelElements()
        {
            // Returns before any clip is set, so nothing needs resetting when labels are hidden or
            // absent.
            if (!this.Element.ShowLabels || (this.Element.Children.Count == 0))
            {
                return;
            }

            Graphics graphics = this.Renderer.Surface as Graphics;
            RadGdiGraphics rgGraphics = new RadGdiGraphics(graphics);

            // The axis slot in viewport coordinates is used only to build the ClipLabels
            // rectangle.
            RadRect layoutSlot = this.Element.Model.LayoutSlot;
            layoutSlot.X += this.ViewportOffsetX;
            layoutSlot.Y += this.ViewportOffsetY;

            bool isMiddlePass = false;
            CartesianAxis axis = this.Element as CartesianAxis;
            SizeF axisOffset = SizeF.Empty;

            if (axis != null)
            {
                axisOffset = (this.Renderer as CartesianRenderer).GetAxisOffset(axis);

                if (axis.ClipLabels)
                {
                    // The clip is widened by one measured "W": half its height above and below,
                    // and its full width on each side, so labels centred on the axis ends are not
                    // cut. With a W of 10 by 14, the clip grows 20 wider and 14 taller.
                    SizeF emSize = graphics.MeasureString("W", this.Element.Font);
                    RectangleF clipRect = ChartRenderer.ToRectangleF(layoutSlot);
                    clipRect.Y -= emSize.Height / 2;
                    clipRect.Height += emSize.Height;
                    clipRect.X -= emSize.Width;
                    clipRect.Width += emSize.Width * 2;

                    // The clip moves by the same axis offset later applied to every label
                    // rectangle.
                    clipRect.Offset(axisOffset.ToPointF());

                    graphics.SetClip(clipRect);
                }
            }

            using (SolidBrush brush = new SolidBrush(Color.Empty))
            {
                for (int i = 0; i < this.Element.Children.Count; i++)
                {
                    AxisLabelElement label = this.Element.Children[i] as AxisLabelElement;
                    AxisLabelElement nextLabel = null;
                    if (label == null || !label.IsVisible)
                    {
                        continue;
                    }

                    // The following child is looked up so labels at the same position can be
                    // spread apart below.
                    if (i < this.Element.Children.Count - 1)
                    {
                        nextLabel = this.Element.Children[i + 1] as AxisLabelElement;
                    }

                    string content = label.Text;
                    if (string.IsNullOrEmpty(content))
                    {
                        continue;
                    }

                    // Raised only for labels that will actually be painted, after invisible and
                    // empty-text labels are skipped.
                    label.OnAxisLabelFormatting(new ChartAxisLabelFormattingEventArgs(label));

                    // Cartesian label slots are shifted into viewport coordinates. The plot origin
                    // is then added along the axis direction: X for a First axis, Y otherwise.
                    RadRect slot = label.GetLayoutSlot();
                    if (this.Element is CartesianAxis)
                    {
                        slot.X += this.ViewportOffsetX;
                        slot.Y += this.ViewportOffsetY;
                    }

                    if (this.Element.AxisType == AxisType.First)
                    {
                        slot.X += (float)((IChartView)this.Element.View).PlotOriginX;
                    }
                    else
                    {
                        slot.Y += (float)((IChartView)this.Element.View).PlotOriginY;
                    }

                    // This is the second label of a pair found on the previous iteration; it moves
                    // half its slot the opposite way from its partner, and the flag is cleared.
                    if (isMiddlePass)
                    {
                        if (axis.AxisType == AxisType.First)
                        {
                            if (axis.IsInverse)
                            {
                                slot.X -= slot.Width / 2;
                            }
                            else
                            {
                                slot.X += slot.Width / 2;
                            }
                        }
                        else
                        {
                            if (axis.IsInverse)
                            {
                                slot.Y += slot.Height / 2;
                            }
                            else
                            {
                                slot.Y -= slot.Height / 2;
                            }
                        }

                        isMiddlePass = false;
                    }

                    // When this label and the next have nearly equal normalized positions, this
                    // one moves half its slot back and the next moves half forward, so the two sit
                    // side by side. On a non-inverse First axis with 40-wide slots at X = 100,
                    // they end at 80 and 120. Inverse axes swap the directions.
                    if (nextLabel != null && RadMath.AreClose(decimal.ToDouble(label.LabelModel.normalizedPosition), decimal.ToDouble(nextLabel.LabelModel.normalizedPosition)))
                    {
                        if (axis.AxisType == AxisType.First)
                        {
                            if (axis.IsInverse)
                            {
                                slot.X += slot.Width / 2;
                            }
                            else
                            {
                                slot.X -= slot.Width / 2;
                            }
                        }
                        else
                        {
                            if (axis.IsInverse)
                            {
                                slot.Y -= slot.Height / 2;
                            }
                            else
                            {
                                slot.Y += slot.Height / 2;
                            }
                        }

                        isMiddlePass = true;
                    }

                    RectangleF rect = ChartRenderer.ToRectangleF(slot);

                    if (axis != null)
                    {
                        rect.Offset(axisOffset.ToPointF());
                    }

                    // In Clip mode, SetLabelClip resets the surface clip for every label, which
                    // replaces any ClipLabels rectangle. Only the last label is then confined to
                    // the viewport.
                    if (this.Element.LastLabelVisibility == AxisLastLabelVisibility.Clip)
                    {
                        this.SetLabelClip(i == this.Element.Children.Count - 1);
                    }

                    if (label.BackgroundShape != null)
                    {
                        label.BackgroundShape.Paint((Graphics)rgGraphics.UnderlayGraphics, rect);
                    }

                    FillPrimitiveImpl fillPrimitive = new FillPrimitiveImpl(label, null);
                    fillPrimitive.PaintFill(rgGraphics, 0f, Size.Empty, rect);

                    BorderPrimitiveImpl borderPrimitive = new BorderPrimitiveImpl(label, null);
                    borderPrimitive.PaintBorder(rgGraphics, 0f, Size.Empty, rect);

                    if (brush.Color != label.ForeColor)
                    {
                        brush.Color = label.ForeColor;
                    }

                    StringFormat format = StringFormat.GenericTypographic;
                    format.Alignment = StringAlignment.Center;
                    format.FormatFlags |= StringFormatFlags.NoWrap;
                    // Labels on a Second axis hug the axis line: a left-located axis right-aligns
                    // them and shifts them 1 pixel left, and a right-located axis left-aligns
                    // them. Other labels are centred, and NoWrap keeps each label on one line.
                    if (axis != null && axis.AxisType == AxisType.Second)
                    {
                        if (axis.HorizontalLocation == AxisHorizontalLocation.Left)
                        {
                            format.Alignment = StringAlignment.Far;
                            rect.X -= 1;
                        }
                        else
                        {
                            format.Alignment = StringAlignment.Near;
                        }
                    }

                    rgGraphics.DrawString(content, rect, label.Font, label.ForeColor, format, Orientation.Horizontal, false);
                }
            }

            // && binds tighter than ||, so the clip is reset when ClipLabels was used on a
            // cartesian axis or when Clip mode set a per-label clip.
            if (axis != null && axis.ClipLabels || this.Element.LastLabelVisibility == AxisLastLabelVisibility.Clip)
            {
                graphics.ResetClip();
            }
        }

        /// <summary>
        /// Draws the axis label elements with rotate label fit mode.
        /// </summary>
        protected virtual void DrawRotatedLabelElements()
        {
            // The angle is normalized into the range 0 to below 360, so -60 becomes 300 and 450
            // becomes 90.
            double angle = this.NormalizeRotationAngle(this.Element.LabelRotationAngle);

            if (!this.Element.ShowLabels || (this.Element.Children.Count == 0))
            {
                return;
            }

            Graphics graphics = this.Renderer.Surface as Graphics;
            RadGdiGraphics rgGraphics = new RadGdiGraphics(graphics);

            RadRect layoutSlot = this.Element.Model.LayoutSlot;
            layoutSlot.X += this.ViewportOffsetX;
            layoutSlot.Y += this.ViewportOffsetY;

            CartesianAxis axis = this.Element as CartesianAxis;
            SizeF axisOffset = SizeF.Empty;

            if (axis != null)
            {
                axisOffset = (this.Renderer as CartesianRenderer).GetAxisOffset(axis);

                if (axis.ClipLabels)
                {
                    SizeF emSize = graphics.MeasureString("W", this.Element.Font);
                    RectangleF clipRect = ChartRenderer.ToRectangleF(layoutSlot);
                    clipRect.Y -= emSize.Height / 2;
                    clipRect.Height += emSize.Height;
                    clipRect.X -= emSize.Width;
                    clipRect.Width += emSize.Width * 2;

                    clipRect.Offset(axisOffset.ToPointF());

                    graphics.SetClip(clipRect);
                }
            }

            foreach (UIChartElement child in this.Element.Children)
            {
                AxisLabelElement label = child as AxisLabelElement;
                if (label == null || string.IsNullOrEmpty(label.Text) || !label.IsVisible)
                {
                    continue;
                }

                label.OnAxisLabelFormatting(new ChartAxisLabelFormattingEventArgs(label));

                RadRect slot = label.GetLayoutSlot();
                // The label rectangle takes its position from the slot but its size from GDI+ text
                // measurement, so it fits the text rather than the slot.
                SizeF stringSize = graphics.MeasureString(label.Text, label.Font);
                RectangleF rect = new RectangleF(
                    (float)slot.X,
                    (float)slot.Y,
                    stringSize.Width,
                    stringSize.Height);

                float plotOriginX, plotOriginY;
                if (axis != null)
                {
                    // The rectangle receives the viewport and axis offsets, while the slot
                    // receives only the plot origin. The slot feeds the anchor calculation, which
                    // adds the viewport offset in GetHorizontalTranslation and the axis offset on
                    // the next line.
                    rect.X += ViewportOffsetX + axisOffset.Width;
                    rect.Y += ViewportOffsetY + axisOffset.Height;

                    if (this.Element.AxisType == AxisType.First)
                    {
                        plotOriginX = (float)((IChartView)this.Element.View).PlotOriginX;
                        rect.X += plotOriginX;
                        slot.X += plotOriginX;
                    }
                    else
                    {
                        plotOriginY = (float)((IChartView)this.Element.View).PlotOriginY;
                        rect.Y += plotOriginY;
                        slot.Y += plotOriginY;
                    }
                }

                // The rotation anchor is the slot's horizontal centre, or on a Second axis the
                // slot edge chosen by GetHorizontalTranslation, combined with the rectangle's
                // vertical centre.
                float x = this.GetHorizontalTranslation(slot) + axisOffset.Width;
                float y = rect.Y + (rect.Height / 2);
                double horizontalOffset = AxisElementDrawPart.GetHorizontalOffset(angle, x, y);
                double verticalOffset = AxisElementDrawPart.GetVerticalOffset(angle, x, y, horizontalOffset);

                if (this.Element.LastLabelVisibility == AxisLastLabelVisibility.Clip)
                {
                    this.SetLabelClip(child == this.Element.Children[this.Element.Children.Count - 1]);
                }

                // The translation is followed by the rotation, so the net transform rotates about
                // the anchor. State is saved so each label starts from the untransformed surface.
                object transform = rgGraphics.SaveState();
                rgGraphics.TranslateTransform((float)horizontalOffset, (float)verticalOffset);
                rgGraphics.RotateTransform((float)angle);

                // The corrections are applied in the rotated frame. The horizontal shift is half
                // the slot width, or the full width on a Second axis except at 90 and 270 degrees,
                // multiplied by the correction factor. A vertical shift applies only on Second
                // axes at exactly 90 or 270 degrees.
                double verticalCorrection = GetCorrectionFactor(angle);
                double horizontalCorrection = this.GetHorizontalCorrection(slot, verticalCorrection, angle);
                double verticalShift = this.GetVerticalCorrection(slot, angle);

                float newX = rect.X + (float)horizontalCorrection;
                float newY = rect.Y + (float)verticalShift;

                RectangleF transformedLabelRect = new RectangleF(newX, newY, rect.Width, rect.Height);

                FillPrimitiveImpl fillPrimitive = new FillPrimitiveImpl(label, null);
                fillPrimitive.PaintFill(rgGraphics, 0f, Size.Empty, transformedLabelRect);

                BorderPrimitiveImpl borderPrimitive = new BorderPrimitiveImpl(label, null);
                borderPrimitive.PaintBorder(rgGraphics, 0f, Size.Empty, transformedLabelRect);

                using (Brush brush = new SolidBrush(label.ForeColor))
                {
                    // The text is drawn with plain Graphics in the same rotated rectangle as the
                    // fill and border, so all three turn together.
                    graphics.DrawString(label.Text, label.Font, brush, transformedLabelRect);
                }

                rgGraphics.ResetTransform();
                // The transform is reset and the saved state restored, so rotations never
                // accumulate across labels.
                rgGraphics.RestoreState(transform);
            }

            if (axis != null && axis.ClipLabels || this.Element.LastLabelVisibility == AxisLastLabelVisibility.Clip)
            {
                graphics.ResetClip();
            }
        }

        /// <summary>
        /// Sets the label clip.
        /// </summary>
        /// <param name="isLastLabel">If set to True, the current label is the last one.</param>
        protected virtual void SetLabelClip(bool isLastLabel)
        {
            // Clears any earlier clip first. In Clip mode, only the last label is then clipped to
            // the viewport rectangle at OffsetX and OffsetY, moved by the axis offset under a
            // cartesian renderer; every other label is drawn unclipped.
            Graphics graphics = this.Renderer.Surface as Graphics;
            graphics.ResetClip();

            if (this.Element.LastLabelVisibility == AxisLastLabelVisibility.Clip)
            {
                if (isLastLabel)
                {
                    RectangleF clipRect = new RectangleF(this.OffsetX, this.OffsetY, (float)this.Element.View.Viewport.Width, (float)this.Element.View.Viewport.Height);

                    CartesianRenderer cartesianRenderer = this.Renderer as CartesianRenderer;
                    if (cartesianRenderer != null)
                    {
                        clipRect.Offset(cartesianRenderer.GetAxisOffset((CartesianAxis)this.Element).ToPointF());
                    }

                    graphics.SetClip(clipRect);
                }
            }
        }

        private double NormalizeRotationAngle(double angle)
        {
            // C#'s % keeps the sign of the dividend (-60 % 360 is -60), so negative results are
            // moved up by 360.
            double normalizedAngle = angle % 360;

            if (normalizedAngle < 0)
            {
                normalizedAngle += 360;
            }

            return normalizedAngle;
        }

        private float GetHorizontalTranslation(RadRect labelLayoutSlot)
        {
            // The anchor starts at the slot's centre in viewport coordinates. On a Second axis it
            // moves to the slot's right edge for a left-located axis and to its left edge
            // otherwise.
            float xTranslation = (float)labelLayoutSlot.Center.X + this.ViewportOffsetX;

            if (this.Element.AxisType == AxisType.Second)
            {
                bool left = this.Element.Model.HorizontalLocation == AxisHorizontalLocation.Left;
                xTranslation += left ? (float)labelLayoutSlot.Width / 2 : -(float)labelLayoutSlot.Width / 2;
            }

            return xTranslation;
        }

        private double GetVerticalCorrection(RadRect labelLayoutSlot, double rotationAngle)
        {
            double verticalCorrection = 0;

            AxisModel model = this.Element.Model;
            if (this.Element.AxisType == AxisType.Second)
            {
                bool left = model.HorizontalLocation == AxisHorizontalLocation.Left;

                if (rotationAngle == 90)
                {
                    // Only exact angles of 90 and 270 are corrected, by half the slot height, with
                    // opposite signs for left and right locations and for the two angles.
                    verticalCorrection = left ? (float)labelLayoutSlot.Height / 2 : -(float)labelLayoutSlot.Height / 2;
                }

                if (rotationAngle == 270)
                {
                    verticalCorrection = left ? -(float)labelLayoutSlot.Height / 2 : (float)labelLayoutSlot.Height / 2;
                }
            }

            return verticalCorrection;
        }

        private double GetHorizontalCorrection(RadRect labelLayoutSlot, double factor, double rotationAngle)
        {
            // With a slot 40 wide and a factor of 1, a First axis shifts by 20. A Second axis at
            // 45 degrees shifts by 40, and at 90 degrees by 20.
            double correction = labelLayoutSlot.Width / 2;
            if (this.Element.AxisType == AxisType.Second && rotationAngle != 90 && rotationAngle != 270)
            {
                correction = labelLayoutSlot.Width;
            }

            return correction * factor;
        }

        private double GetCorrectionFactor(double rotationAngle)
        {
            double correctionFactor = -1;

            // The cast truncates, so 359.9 becomes 359. On a First axis, 0 and 180 give 0, angles
            // from 1 to 179 give 1, and the rest give -1; the default 300 gives -1. On other axes,
            // below 90 or above 270 gives 0, and 90 to 270 gives 1.
            int degreesAngle = (int)rotationAngle % 360;
            AxisModel model = this.Element.Model;

            if (this.Element.AxisType == AxisType.First)
            {
                if (degreesAngle % 180 == 0)
                {
                    correctionFactor = 0;
                }

                if (degreesAngle < 180 && degreesAngle > 0)
                {
                    correctionFactor = 1;
                }
            }
            else
            {
                if (degreesAngle < 90 || degreesAngle > 270)
                {
                    correctionFactor = 0;
                }

                if (degreesAngle >= 90 && degreesAngle <= 270)
                {
                    correctionFactor = 1;
                }
            }

            // A top-located or right-located axis flips the sign, so 300 on a top First axis gives
            // 1. A factor of 0 stays 0.
            if (model.VerticalLocation == AxisVerticalLocation.Top ||
                model.HorizontalLocation == AxisHorizontalLocation.Right)
            {
                correctionFactor *= -1;
            }

            return correctionFactor;
        }
    }
}
