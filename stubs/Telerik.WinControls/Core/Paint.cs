// Stand-in for the outside control framework (Telerik.WinControls): painting. RadGdiGraphics wraps a GDI+ Graphics;
// the primitive painters draw the fill (solid or gradient), the border (one, four or outer and inner borders), an
// image and text of any element that offers the matching interface.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Telerik.WinControls.Paint;

namespace Telerik.WinControls
{
    public enum GradientStyles
    {
        Solid,
        Linear,
        Radial,
        Glass,
        OfficeGlass,
        OfficeGlassRect,
        Vista,
        Gel
    }

    public enum BorderBoxStyle
    {
        SingleBorder,
        FourBorders,
        OuterInnerBorders
    }

    public enum BorderDrawModes
    {
        LeftOverTop,
        TopOverLeft,
        RightOverTop,
        TopOverRight,
        HorizontalOverVertical,
        VerticalOverHorizontal
    }

    /// <summary>The outline of an element.</summary>
    [TypeConverter(typeof(ElementShapeConverter))]
    public abstract class ElementShape
    {
        public abstract GraphicsPath CreatePath(RectangleF bounds);

        public GraphicsPath CreatePath(Rectangle bounds)
        {
            return this.CreatePath((RectangleF)bounds);
        }
    }

    public class ElementShapeConverter : TypeConverter
    {
    }

    /// <summary>A background drawn from an image stretched over the rectangle.</summary>
    public class RadImageShape
    {
        public Image Image { get; set; }

        public void Paint(Graphics g, RectangleF bounds)
        {
            if (this.Image != null && g != null)
            {
                g.DrawImage(this.Image, bounds);
            }
        }
    }
}

namespace Telerik.WinControls.Paint
{
    public interface IGraphics
    {
        object UnderlayGraphics { get; }

        object SaveState();

        void RestoreState(object state);

        void TranslateTransform(float dx, float dy);

        void RotateTransform(float angle);

        void ResetTransform();

        void FillRectangle(RectangleF rectangle, Color color);
    }

    public class RadGdiGraphics : IGraphics, IDisposable
    {
        private readonly Graphics graphics;
        private readonly Stack<SmoothingMode> smoothingModes = new Stack<SmoothingMode>();

        public RadGdiGraphics(Graphics graphics)
        {
            this.graphics = graphics;
        }

        public Graphics Graphics
        {
            get { return this.graphics; }
        }

        public object UnderlayGraphics
        {
            get { return this.graphics; }
        }

        public object SaveState()
        {
            return this.graphics.Save();
        }

        public void RestoreState(object state)
        {
            this.graphics.Restore((GraphicsState)state);
        }

        public void TranslateTransform(float dx, float dy)
        {
            this.graphics.TranslateTransform(dx, dy);
        }

        public void RotateTransform(float angle)
        {
            this.graphics.RotateTransform(angle);
        }

        public void ResetTransform()
        {
            this.graphics.ResetTransform();
        }

        public void ChangeSmoothingMode(SmoothingMode mode)
        {
            this.smoothingModes.Push(this.graphics.SmoothingMode);
            this.graphics.SmoothingMode = mode;
        }

        public void RestoreSmoothingMode()
        {
            if (this.smoothingModes.Count > 0)
            {
                this.graphics.SmoothingMode = this.smoothingModes.Pop();
            }
        }

        public void FillRectangle(RectangleF rectangle, Color color)
        {
            using (Brush brush = new SolidBrush(color))
            {
                this.graphics.FillRectangle(brush, rectangle);
            }
        }

        public void DrawLine(Color color, float x1, float y1, float x2, float y2)
        {
            using (Pen pen = new Pen(color))
            {
                this.graphics.DrawLine(pen, x1, y1, x2, y2);
            }
        }

        public void DrawRectangle(RectangleF rectangle, Color color)
        {
            using (Pen pen = new Pen(color))
            {
                this.graphics.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            }
        }

        public void DrawPath(GraphicsPath path, Color color, PenAlignment penAlignment, float penWidth)
        {
            using (Pen pen = new Pen(color, penWidth))
            {
                pen.Alignment = penAlignment;
                this.graphics.DrawPath(pen, path);
            }
        }

        public void FillPath(Color color, GraphicsPath path)
        {
            using (Brush brush = new SolidBrush(color))
            {
                this.graphics.FillPath(brush, path);
            }
        }

        /// <summary>Draws the text in the rectangle; vertical text runs bottom to top, or top to bottom when flipped.</summary>
        public void DrawString(string text, RectangleF rectangle, Font font, Color color, StringFormat format, Orientation orientation, bool flipText)
        {
            using (Brush brush = new SolidBrush(color))
            {
                if (orientation == Orientation.Horizontal)
                {
                    this.graphics.DrawString(text, font, brush, rectangle, format);
                    return;
                }
                GraphicsState state = this.graphics.Save();
                this.graphics.TranslateTransform(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
                this.graphics.RotateTransform(flipText ? 90 : 270);
                RectangleF turned = new RectangleF(-rectangle.Height / 2, -rectangle.Width / 2, rectangle.Height, rectangle.Width);
                this.graphics.DrawString(text, font, brush, turned, format);
                this.graphics.Restore(state);
            }
        }

        public void Dispose()
        {
        }
    }
}

namespace Telerik.WinControls.Primitives
{
    public interface IPrimitiveElement
    {
    }

    public interface IFillElement
    {
        Color BackColor { get; }

        Color BackColor2 { get; }

        Color BackColor3 { get; }

        Color BackColor4 { get; }

        int NumberOfColors { get; }

        GradientStyles GradientStyle { get; }

        float GradientAngle { get; }

        float GradientPercentage { get; }

        float GradientPercentage2 { get; }

        SmoothingMode SmoothingMode { get; }
    }

    public interface IBorderElement
    {
        Color ForeColor { get; }

        Color ForeColor2 { get; }

        Color ForeColor3 { get; }

        Color ForeColor4 { get; }

        Color InnerColor { get; }

        Color InnerColor2 { get; }

        Color InnerColor3 { get; }

        Color InnerColor4 { get; }

        BorderBoxStyle BoxStyle { get; }

        GradientStyles GradientStyle { get; }

        float GradientAngle { get; }

        SmoothingMode SmoothingMode { get; set; }

        DashStyle BorderDashStyle { get; }
    }

    public interface IBoxStyle
    {
        Color LeftColor { get; set; }

        Color LeftShadowColor { get; set; }

        Color TopColor { get; set; }

        Color TopShadowColor { get; set; }

        Color RightColor { get; set; }

        Color RightShadowColor { get; set; }

        Color BottomColor { get; set; }

        Color BottomShadowColor { get; set; }
    }

    public interface IBoxElement
    {
        float Width { get; set; }

        float LeftWidth { get; set; }

        float TopWidth { get; set; }

        float RightWidth { get; set; }

        float BottomWidth { get; set; }

        float HorizontalWidth { get; }

        float VerticalWidth { get; }

        SizeF Offset { get; }

        SizeF BorderSize { get; }
    }

    public interface IShapedElement
    {
        ElementShape GetCurrentShape();
    }

    public interface IImageElement
    {
        Image Image { get; set; }

        int ImageIndex { get; set; }

        string ImageKey { get; set; }
    }

    /// <summary>Paints the fill of an element: one colour, or a gradient of up to four colours.</summary>
    public class FillPrimitiveImpl
    {
        private readonly IFillElement element;

        public FillPrimitiveImpl(IFillElement element, IPrimitiveElement primitiveElement)
        {
            this.element = element;
        }

        public void PaintFill(IGraphics graphics, float angle, SizeF scale, RectangleF rect)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddRectangle(rect);
                this.PaintFill(graphics, path, rect);
            }
        }

        public void PaintFill(IGraphics graphics, GraphicsPath path, RectangleF rect)
        {
            Graphics g = (Graphics)graphics.UnderlayGraphics;
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            SmoothingMode old = g.SmoothingMode;
            g.SmoothingMode = this.element.SmoothingMode;
            using (Brush brush = CreateBrush(this.element, rect))
            {
                g.FillPath(brush, path);
            }
            g.SmoothingMode = old;
        }

        private static Brush CreateBrush(IFillElement e, RectangleF rect)
        {
            int count = Math.Max(1, Math.Min(4, e.NumberOfColors));
            if (e.GradientStyle == GradientStyles.Solid || count == 1)
            {
                return new SolidBrush(e.BackColor);
            }
            Color[] colors = new[] { e.BackColor, e.BackColor2, e.BackColor3, e.BackColor4 };
            if (e.GradientStyle == GradientStyles.Radial)
            {
                GraphicsPath ellipse = new GraphicsPath();
                ellipse.AddEllipse(rect);
                PathGradientBrush radial = new PathGradientBrush(ellipse);
                radial.CenterColor = colors[0];
                radial.SurroundColors = new[] { colors[count - 1] };
                return radial;
            }
            LinearGradientBrush linear = new LinearGradientBrush(RectangleF.Inflate(rect, 1, 1), colors[0], colors[count - 1], e.GradientAngle);
            if (count > 2)
            {
                ColorBlend blend = new ColorBlend(count);
                blend.Colors = new Color[count];
                Array.Copy(colors, blend.Colors, count);
                float p1 = Clamp(e.GradientPercentage), p2 = Math.Max(p1, Clamp(e.GradientPercentage2));
                blend.Positions = count == 3 ? new[] { 0f, p1, 1f } : new[] { 0f, p1, p2, 1f };
                linear.InterpolationColors = blend;
            }
            return linear;
        }

        private static float Clamp(float value)
        {
            return Math.Max(0f, Math.Min(1f, value));
        }
    }

    /// <summary>Paints the border of an element as its box style says.</summary>
    public class BorderPrimitiveImpl
    {
        private readonly IBorderElement element;

        public BorderPrimitiveImpl(IBorderElement element, IPrimitiveElement primitiveElement)
        {
            this.element = element;
        }

        public void PaintBorder(IGraphics graphics, float angle, SizeF scale, RectangleF rect)
        {
            this.PaintBorder(graphics, null, null, rect);
        }

        public void PaintBorder(IGraphics graphics, ElementShape shape, GraphicsPath path, RectangleF rect)
        {
            Graphics g = (Graphics)graphics.UnderlayGraphics;
            IBoxElement box = this.element as IBoxElement;
            IShapedElement shaped = this.element as IShapedElement;
            if (shape == null && shaped != null)
            {
                shape = shaped.GetCurrentShape();
            }
            SmoothingMode old = g.SmoothingMode;
            g.SmoothingMode = this.element.SmoothingMode;
            if (this.element.BoxStyle == BorderBoxStyle.FourBorders && path == null && shape == null)
            {
                this.PaintFourBorders(g, box, rect);
            }
            else
            {
                float width = box == null ? 1f : box.Width;
                bool ownPath = path == null;
                if (ownPath)
                {
                    RectangleF outline = new RectangleF(rect.X + width / 2, rect.Y + width / 2, rect.Width - width, rect.Height - width);
                    path = shape != null ? shape.CreatePath(outline) : RectanglePath(outline);
                }
                this.DrawOutline(g, path, rect, this.element.ForeColor, this.element.ForeColor2, width);
                if (this.element.BoxStyle == BorderBoxStyle.OuterInnerBorders && ownPath)
                {
                    RectangleF inner = RectangleF.Inflate(rect, -width * 1.5f, -width * 1.5f);
                    using (GraphicsPath innerPath = shape != null ? shape.CreatePath(inner) : RectanglePath(inner))
                    {
                        this.DrawOutline(g, innerPath, inner, this.element.InnerColor, this.element.InnerColor2, width);
                    }
                }
                if (ownPath)
                {
                    path.Dispose();
                }
            }
            g.SmoothingMode = old;
        }

        private static GraphicsPath RectanglePath(RectangleF rect)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(rect);
            return path;
        }

        private void DrawOutline(Graphics g, GraphicsPath path, RectangleF rect, Color color, Color color2, float width)
        {
            if (width <= 0)
            {
                return;
            }
            Brush brush = this.element.GradientStyle == GradientStyles.Solid || rect.Width <= 0 || rect.Height <= 0
                ? (Brush)new SolidBrush(color)
                : new LinearGradientBrush(RectangleF.Inflate(rect, 1, 1), color, color2, this.element.GradientAngle);
            using (brush)
            using (Pen pen = new Pen(brush, width))
            {
                pen.DashStyle = this.element.BorderDashStyle == DashStyle.Custom ? DashStyle.Solid : this.element.BorderDashStyle;
                g.DrawPath(pen, path);
            }
        }

        private void PaintFourBorders(Graphics g, IBoxElement box, RectangleF rect)
        {
            IBoxStyle style = this.element as IBoxStyle;
            float left = box == null ? 1 : box.LeftWidth, top = box == null ? 1 : box.TopWidth;
            float right = box == null ? 1 : box.RightWidth, bottom = box == null ? 1 : box.BottomWidth;
            Color color = this.element.ForeColor;
            FillSide(g, style == null ? color : style.LeftColor, new RectangleF(rect.X, rect.Y, left, rect.Height));
            FillSide(g, style == null ? color : style.TopColor, new RectangleF(rect.X, rect.Y, rect.Width, top));
            FillSide(g, style == null ? color : style.RightColor, new RectangleF(rect.Right - right, rect.Y, right, rect.Height));
            FillSide(g, style == null ? color : style.BottomColor, new RectangleF(rect.X, rect.Bottom - bottom, rect.Width, bottom));
        }

        private static void FillSide(Graphics g, Color color, RectangleF side)
        {
            if (side.Width > 0 && side.Height > 0)
            {
                using (Brush brush = new SolidBrush(color))
                {
                    g.FillRectangle(brush, side);
                }
            }
        }
    }

    /// <summary>Paints an image in a rectangle by its layout, alignment and opacity.</summary>
    public class ImagePrimitiveImpl
    {
        private readonly IImageElement element;

        public ImagePrimitiveImpl(IImageElement element)
        {
            this.element = element;
        }

        public void PaintImage(IGraphics graphics, Image image, RectangleF rect, ImageLayout layout, ContentAlignment alignment, float opacity)
        {
            this.PaintImage(graphics, image, rect, layout, alignment, opacity, false);
        }

        public void PaintImage(IGraphics graphics, Image image, RectangleF rect, ImageLayout layout, ContentAlignment alignment, float opacity, bool flipHorizontally)
        {
            if (image == null || opacity <= 0 || rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            Graphics g = (Graphics)graphics.UnderlayGraphics;
            ImageAttributes attributes = new ImageAttributes();
            if (opacity < 1)
            {
                attributes.SetColorMatrix(new ColorMatrix { Matrix33 = opacity });
            }
            if (layout == ImageLayout.Tile)
            {
                using (TextureBrush brush = new TextureBrush(image, new Rectangle(Point.Empty, image.Size), attributes))
                {
                    brush.TranslateTransform(rect.X, rect.Y);
                    g.FillRectangle(brush, rect);
                }
                return;
            }
            SizeF size = image.Size;
            if (layout == ImageLayout.Stretch)
            {
                size = rect.Size;
            }
            else if (layout == ImageLayout.Zoom)
            {
                float scale = Math.Min(rect.Width / size.Width, rect.Height / size.Height);
                size = new SizeF(size.Width * scale, size.Height * scale);
            }
            RectangleF target = new RectangleF(Align(rect, size, layout == ImageLayout.None ? alignment : ContentAlignment.MiddleCenter), size);
            PointF[] corners = flipHorizontally
                ? new[] { new PointF(target.Right, target.Y), new PointF(target.X, target.Y), new PointF(target.Right, target.Bottom) }
                : new[] { target.Location, new PointF(target.Right, target.Y), new PointF(target.X, target.Bottom) };
            g.DrawImage(image, corners, new RectangleF(PointF.Empty, image.Size), GraphicsUnit.Pixel, attributes);
        }

        internal static PointF Align(RectangleF rect, SizeF size, ContentAlignment alignment)
        {
            float x = rect.X, y = rect.Y;
            int a = (int)alignment;
            if ((a & 0x222) != 0) x += (rect.Width - size.Width) / 2;
            if ((a & 0x444) != 0) x += rect.Width - size.Width;
            if ((a & 0x070) != 0) y += (rect.Height - size.Height) / 2;
            if ((a & 0x700) != 0) y += rect.Height - size.Height;
            return new PointF(x, y);
        }
    }

    /// <summary>What a text is painted with.</summary>
    public class TextParams
    {
        public string text;
        public Font font;
        public Color foreColor;
        public RectangleF paintingRectangle;
        public ContentAlignment alignment = ContentAlignment.TopLeft;
        public bool textWrap;
        public bool rightToLeft;
        public Orientation textOrientation = Orientation.Horizontal;
        public bool flipText;

        public StringFormat CreateStringFormat()
        {
            StringFormat format = new StringFormat();
            int a = (int)this.alignment;
            format.Alignment = (a & 0x222) != 0 ? StringAlignment.Center : (a & 0x444) != 0 ? StringAlignment.Far : StringAlignment.Near;
            format.LineAlignment = (a & 0x070) != 0 ? StringAlignment.Center : (a & 0x700) != 0 ? StringAlignment.Far : StringAlignment.Near;
            if (!this.textWrap)
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }
            if (this.rightToLeft)
            {
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }
            format.Trimming = StringTrimming.EllipsisCharacter;
            return format;
        }
    }

    /// <summary>Paints text; markup in text that starts with &lt;html&gt; is shown as plain text.</summary>
    public class TextPrimitiveHtmlImpl
    {
        public void PaintPrimitive(IGraphics graphics, float angle, SizeF scale, TextParams textParams)
        {
            if (string.IsNullOrEmpty(textParams.text) || textParams.font == null)
            {
                return;
            }
            RadGdiGraphics g = graphics as RadGdiGraphics ?? new RadGdiGraphics((Graphics)graphics.UnderlayGraphics);
            using (StringFormat format = textParams.CreateStringFormat())
            {
                g.DrawString(UI.RadLabel.ToPlainText(textParams.text), textParams.paintingRectangle, textParams.font, textParams.foreColor,
                    format, textParams.textOrientation, textParams.flipText);
            }
        }

        public SizeF MeasureOverride(SizeF availableSize, TextParams textParams)
        {
            if (string.IsNullOrEmpty(textParams.text) || textParams.font == null)
            {
                return SizeF.Empty;
            }
            int width = textParams.textWrap && !float.IsInfinity(availableSize.Width) ? (int)availableSize.Width : int.MaxValue;
            TextFormatFlags flags = textParams.textWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine;
            Size size = TextRenderer.MeasureText(UI.RadLabel.ToPlainText(textParams.text), textParams.font, new Size(width, int.MaxValue), flags);
            return textParams.textOrientation == Orientation.Vertical ? new SizeF(size.Height, size.Width) : (SizeF)size;
        }
    }
}
