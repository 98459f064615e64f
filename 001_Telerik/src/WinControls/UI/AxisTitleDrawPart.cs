/*
 * Paints an axis title: its background shape, fill, border and text, at the layout slot the title
 * element reports. For Cartesian axes the slot is shifted by the viewport offsets. The second axis
 * is drawn rotated by -90 degrees with a translation from GetHorizontalOffset and
 * GetVerticalOffset, and its box is moved by half the measured text width. The graphics state is
 * saved before any transform and restored at the end, so later draw parts start from the state
 * they had before.
 */
using System.Drawing;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public class AxisTitleDrawPart : AxisElementDrawPart
    {        
        public AxisTitleDrawPart(Axis axis, IChartRenderer renderer)
            : base(axis, renderer)
        {
        }

        public override void Draw()
        {
            bool valid = this.IsElementValid();

            if (!valid)
            {
                return;
            }

            AxisTitleElement title = this.Element.TitleElement;

            // Nothing is painted for a missing or hidden title, or one with empty text.
            if (title == null || string.IsNullOrEmpty(title.Text) || !title.IsVisible)
                return;

            Graphics g = this.Renderer.Surface as Graphics;
            RadGdiGraphics radGraphics = new RadGdiGraphics(g);

            Charting.RadRect titleLayout = title.GetLayoutSlot();

            CartesianAxis ax = this.Element as CartesianAxis;
            if (ax != null)
            {
                titleLayout.X += this.ViewportOffsetX;
                titleLayout.Y += this.ViewportOffsetY;
            }

            // Saved before the rotation so that RestoreState at the end undoes it.
            object state = radGraphics.SaveState();

            if (ax != null && ax.AxisType == Telerik.Charting.AxisType.Second)
            {
                // Moves the slot down by half its width before rotating; the offsets below are
                // computed from this shifted position.
                titleLayout.Y += titleLayout.Width / 2.0;
                double rotateAngle = -90;

                radGraphics.RotateTransform((float)rotateAngle);
                double horizontalOffset = GetHorizontalOffset(rotateAngle, titleLayout.X, titleLayout.Y);
                double verticalOffset = GetVerticalOffset(rotateAngle, titleLayout.X, titleLayout.Y, horizontalOffset);
                radGraphics.TranslateTransform((float)-verticalOffset, (float)horizontalOffset);
            }

            RectangleF titleBounds = ChartRenderer.ToRectangleF(titleLayout);

            if (ax != null)
            {
                if (ax.AxisType == Telerik.Charting.AxisType.Second)
                {
                    // Shifts the box by half the measured width of the title text.
                    titleBounds.X -= (float)(this.Renderer.MeasureText(title.Text, title.Font).Width / 2.0);
                }

                // Padding.Top is added only for a second axis on the left or a first axis at the
                // top.
                if (ax.AxisType == Telerik.Charting.AxisType.Second && ax.HorizontalLocation == AxisHorizontalLocation.Left ||
                    ax.AxisType == Telerik.Charting.AxisType.First && ax.VerticalLocation == Telerik.Charting.AxisVerticalLocation.Top)
                {
                    titleBounds.Y += title.Padding.Top;
                }
            }

            if (title.BackgroundShape != null)
            {
                title.BackgroundShape.Paint(radGraphics.UnderlayGraphics as Graphics, titleBounds);
            }

            FillPrimitiveImpl fill = new FillPrimitiveImpl(title, null);
            fill.PaintFill(radGraphics, 0, Size.Empty, titleBounds);

            BorderPrimitiveImpl border = new BorderPrimitiveImpl(title, null);
            border.PaintBorder(radGraphics, 0, Size.Empty, titleBounds);

            using (Brush textBrush = new SolidBrush(title.ForeColor))
            {
                // Text is drawn from the box's top-left corner with a brush that is disposed right
                // after.
                g.DrawString(title.Text, title.Font, textBrush, titleBounds.Location);
            }

            if (ax != null && ax.AxisType == Telerik.Charting.AxisType.Second)
            {
                radGraphics.ResetTransform();
            }
            
            radGraphics.RestoreState(state);
        }
    }
}
