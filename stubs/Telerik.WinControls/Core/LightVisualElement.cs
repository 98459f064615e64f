// Stand-in for the outside control framework (Telerik.WinControls): the visual elements. LightVisualElement paints its
// fill, image, text and border as its properties say; StackLayoutElement stacks its children; ScrollViewElement shows a
// view element that may be larger than itself; VirtualizedStackContainer makes elements only for the data items in view;
// FillPrimitive and BorderPrimitive are the parts of a control's main element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls
{
    public enum RadAutoSizeMode
    {
        Auto,
        FitToAvailableSize,
        WrapAroundChildren
    }
}

namespace Telerik.WinControls.UI
{
    public class LightVisualElement : RadElement, IFillElement, IBorderElement, IBoxStyle, IBoxElement, IImageElement, IShapedElement
    {
        private static RadProperty P(string name, Type type, object defaultValue, ElementPropertyOptions options = ElementPropertyOptions.AffectsDisplay)
        {
            return RadProperty.Register(name, type, typeof(LightVisualElement), new RadElementPropertyMetadata(defaultValue, options));
        }

        private const ElementPropertyOptions Sizing = ElementPropertyOptions.AffectsLayout | ElementPropertyOptions.AffectsParentMeasure | ElementPropertyOptions.AffectsDisplay;

        public static readonly RadProperty DrawFillProperty = P("DrawFill", typeof(bool), false);
        public static readonly RadProperty DrawBorderProperty = P("DrawBorder", typeof(bool), false, Sizing);
        public static readonly RadProperty DrawTextProperty = P("DrawText", typeof(bool), true, Sizing);
        public static readonly RadProperty TextProperty = P("Text", typeof(string), string.Empty, Sizing);
        public static readonly RadProperty TextAlignmentProperty = P("TextAlignment", typeof(ContentAlignment), ContentAlignment.MiddleCenter);
        public static readonly RadProperty TextWrapProperty = P("TextWrap", typeof(bool), false, Sizing);
        public static readonly RadProperty TextOrientationProperty = P("TextOrientation", typeof(Orientation), Orientation.Horizontal, Sizing);
        public static readonly RadProperty FlipTextProperty = P("FlipText", typeof(bool), false);
        public static readonly RadProperty ImageProperty = P("Image", typeof(Image), null, Sizing);
        public static readonly RadProperty ImageIndexProperty = P("ImageIndex", typeof(int), -1);
        public static readonly RadProperty ImageKeyProperty = P("ImageKey", typeof(string), string.Empty);
        public static readonly RadProperty ImageAlignmentProperty = P("ImageAlignment", typeof(ContentAlignment), ContentAlignment.MiddleCenter);
        public static readonly RadProperty ImageLayoutProperty = P("ImageLayout", typeof(ImageLayout), ImageLayout.None);
        public static readonly RadProperty BackColor2Property = P("BackColor2", typeof(Color), SystemColors.Control);
        public static readonly RadProperty BackColor3Property = P("BackColor3", typeof(Color), SystemColors.Control);
        public static readonly RadProperty BackColor4Property = P("BackColor4", typeof(Color), SystemColors.Control);
        public static readonly RadProperty NumberOfColorsProperty = P("NumberOfColors", typeof(int), 1);
        public static readonly RadProperty GradientStyleProperty = P("GradientStyle", typeof(GradientStyles), GradientStyles.Linear);
        public static readonly RadProperty GradientAngleProperty = P("GradientAngle", typeof(float), 90f);
        public static readonly RadProperty GradientPercentageProperty = P("GradientPercentage", typeof(float), 0.5f);
        public static readonly RadProperty GradientPercentage2Property = P("GradientPercentage2", typeof(float), 0.666f);
        public static readonly RadProperty SmoothingModeProperty = P("SmoothingMode", typeof(SmoothingMode), SmoothingMode.Default);
        public static readonly RadProperty BackgroundShapeProperty = P("BackgroundShape", typeof(RadImageShape), null);
        public static readonly RadProperty ShapeProperty = P("Shape", typeof(ElementShape), null);
        public static readonly RadProperty BorderBoxStyleProperty = P("BorderBoxStyle", typeof(BorderBoxStyle), BorderBoxStyle.SingleBorder);
        public static readonly RadProperty BorderDrawModeProperty = P("BorderDrawMode", typeof(BorderDrawModes), BorderDrawModes.RightOverTop);
        public static readonly RadProperty BorderDashStyleProperty = P("BorderDashStyle", typeof(DashStyle), DashStyle.Solid);
        public static readonly RadProperty BorderGradientStyleProperty = P("BorderGradientStyle", typeof(GradientStyles), GradientStyles.Solid);
        public static readonly RadProperty BorderGradientAngleProperty = P("BorderGradientAngle", typeof(float), 270f);
        public static readonly RadProperty BorderWidthProperty = P("BorderWidth", typeof(float), 1f, Sizing);
        public static readonly RadProperty BorderLeftWidthProperty = P("BorderLeftWidth", typeof(float), 1f, Sizing);
        public static readonly RadProperty BorderTopWidthProperty = P("BorderTopWidth", typeof(float), 1f, Sizing);
        public static readonly RadProperty BorderRightWidthProperty = P("BorderRightWidth", typeof(float), 1f, Sizing);
        public static readonly RadProperty BorderBottomWidthProperty = P("BorderBottomWidth", typeof(float), 1f, Sizing);
        public static readonly RadProperty BorderColorProperty = P("BorderColor", typeof(Color), SystemColors.ControlDark);
        public static readonly RadProperty BorderColor2Property = P("BorderColor2", typeof(Color), SystemColors.ControlDark);
        public static readonly RadProperty BorderColor3Property = P("BorderColor3", typeof(Color), SystemColors.ControlDark);
        public static readonly RadProperty BorderColor4Property = P("BorderColor4", typeof(Color), SystemColors.ControlDark);
        public static readonly RadProperty BorderInnerColorProperty = P("BorderInnerColor", typeof(Color), SystemColors.ControlLightLight);
        public static readonly RadProperty BorderInnerColor2Property = P("BorderInnerColor2", typeof(Color), SystemColors.Control);
        public static readonly RadProperty BorderInnerColor3Property = P("BorderInnerColor3", typeof(Color), SystemColors.ControlDark);
        public static readonly RadProperty BorderInnerColor4Property = P("BorderInnerColor4", typeof(Color), SystemColors.ControlDarkDark);
        public static readonly RadProperty BorderLeftColorProperty = P("BorderLeftColor", typeof(Color), SystemColors.ControlDark);
        public static readonly RadProperty BorderTopColorProperty = P("BorderTopColor", typeof(Color), SystemColors.ControlDark);
        public static readonly RadProperty BorderRightColorProperty = P("BorderRightColor", typeof(Color), SystemColors.ControlDark);
        public static readonly RadProperty BorderBottomColorProperty = P("BorderBottomColor", typeof(Color), SystemColors.ControlDark);
        public static readonly RadProperty BorderLeftShadowColorProperty = P("BorderLeftShadowColor", typeof(Color), Color.Empty);
        public static readonly RadProperty BorderTopShadowColorProperty = P("BorderTopShadowColor", typeof(Color), Color.Empty);
        public static readonly RadProperty BorderRightShadowColorProperty = P("BorderRightShadowColor", typeof(Color), Color.Empty);
        public static readonly RadProperty BorderBottomShadowColorProperty = P("BorderBottomShadowColor", typeof(Color), Color.Empty);

        private T Get<T>(RadProperty property) { return (T)this.GetValue(property); }

        public bool DrawFill { get { return Get<bool>(DrawFillProperty); } set { SetValue(DrawFillProperty, value); } }
        public bool DrawBorder { get { return Get<bool>(DrawBorderProperty); } set { SetValue(DrawBorderProperty, value); } }
        public bool DrawText { get { return Get<bool>(DrawTextProperty); } set { SetValue(DrawTextProperty, value); } }
        public virtual string Text { get { return Get<string>(TextProperty); } set { SetValue(TextProperty, value); } }
        public ContentAlignment TextAlignment { get { return Get<ContentAlignment>(TextAlignmentProperty); } set { SetValue(TextAlignmentProperty, value); } }
        public bool TextWrap { get { return Get<bool>(TextWrapProperty); } set { SetValue(TextWrapProperty, value); } }
        public Orientation TextOrientation { get { return Get<Orientation>(TextOrientationProperty); } set { SetValue(TextOrientationProperty, value); } }
        public bool FlipText { get { return Get<bool>(FlipTextProperty); } set { SetValue(FlipTextProperty, value); } }
        public Image Image { get { return Get<Image>(ImageProperty); } set { SetValue(ImageProperty, value); } }
        public int ImageIndex { get { return Get<int>(ImageIndexProperty); } set { SetValue(ImageIndexProperty, value); } }
        public string ImageKey { get { return Get<string>(ImageKeyProperty); } set { SetValue(ImageKeyProperty, value); } }
        public ContentAlignment ImageAlignment { get { return Get<ContentAlignment>(ImageAlignmentProperty); } set { SetValue(ImageAlignmentProperty, value); } }
        public ImageLayout ImageLayout { get { return Get<ImageLayout>(ImageLayoutProperty); } set { SetValue(ImageLayoutProperty, value); } }
        public Color BackColor2 { get { return Get<Color>(BackColor2Property); } set { SetValue(BackColor2Property, value); } }
        public Color BackColor3 { get { return Get<Color>(BackColor3Property); } set { SetValue(BackColor3Property, value); } }
        public Color BackColor4 { get { return Get<Color>(BackColor4Property); } set { SetValue(BackColor4Property, value); } }
        public int NumberOfColors { get { return Get<int>(NumberOfColorsProperty); } set { SetValue(NumberOfColorsProperty, value); } }
        public GradientStyles GradientStyle { get { return Get<GradientStyles>(GradientStyleProperty); } set { SetValue(GradientStyleProperty, value); } }
        public float GradientAngle { get { return Get<float>(GradientAngleProperty); } set { SetValue(GradientAngleProperty, value); } }
        public float GradientPercentage { get { return Get<float>(GradientPercentageProperty); } set { SetValue(GradientPercentageProperty, value); } }
        public float GradientPercentage2 { get { return Get<float>(GradientPercentage2Property); } set { SetValue(GradientPercentage2Property, value); } }
        public SmoothingMode SmoothingMode { get { return Get<SmoothingMode>(SmoothingModeProperty); } set { SetValue(SmoothingModeProperty, value); } }
        public RadImageShape BackgroundShape { get { return Get<RadImageShape>(BackgroundShapeProperty); } set { SetValue(BackgroundShapeProperty, value); } }
        public ElementShape Shape { get { return Get<ElementShape>(ShapeProperty); } set { SetValue(ShapeProperty, value); } }
        public BorderBoxStyle BorderBoxStyle { get { return Get<BorderBoxStyle>(BorderBoxStyleProperty); } set { SetValue(BorderBoxStyleProperty, value); } }
        public BorderDrawModes BorderDrawMode { get { return Get<BorderDrawModes>(BorderDrawModeProperty); } set { SetValue(BorderDrawModeProperty, value); } }
        public DashStyle BorderDashStyle { get { return Get<DashStyle>(BorderDashStyleProperty); } set { SetValue(BorderDashStyleProperty, value); } }
        public GradientStyles BorderGradientStyle { get { return Get<GradientStyles>(BorderGradientStyleProperty); } set { SetValue(BorderGradientStyleProperty, value); } }
        public float BorderGradientAngle { get { return Get<float>(BorderGradientAngleProperty); } set { SetValue(BorderGradientAngleProperty, value); } }
        public float BorderWidth { get { return Get<float>(BorderWidthProperty); } set { SetValue(BorderWidthProperty, value); } }
        public float BorderLeftWidth { get { return Get<float>(BorderLeftWidthProperty); } set { SetValue(BorderLeftWidthProperty, value); } }
        public float BorderTopWidth { get { return Get<float>(BorderTopWidthProperty); } set { SetValue(BorderTopWidthProperty, value); } }
        public float BorderRightWidth { get { return Get<float>(BorderRightWidthProperty); } set { SetValue(BorderRightWidthProperty, value); } }
        public float BorderBottomWidth { get { return Get<float>(BorderBottomWidthProperty); } set { SetValue(BorderBottomWidthProperty, value); } }
        public Color BorderColor { get { return Get<Color>(BorderColorProperty); } set { SetValue(BorderColorProperty, value); } }
        public Color BorderColor2 { get { return Get<Color>(BorderColor2Property); } set { SetValue(BorderColor2Property, value); } }
        public Color BorderColor3 { get { return Get<Color>(BorderColor3Property); } set { SetValue(BorderColor3Property, value); } }
        public Color BorderColor4 { get { return Get<Color>(BorderColor4Property); } set { SetValue(BorderColor4Property, value); } }
        public Color BorderInnerColor { get { return Get<Color>(BorderInnerColorProperty); } set { SetValue(BorderInnerColorProperty, value); } }
        public Color BorderInnerColor2 { get { return Get<Color>(BorderInnerColor2Property); } set { SetValue(BorderInnerColor2Property, value); } }
        public Color BorderInnerColor3 { get { return Get<Color>(BorderInnerColor3Property); } set { SetValue(BorderInnerColor3Property, value); } }
        public Color BorderInnerColor4 { get { return Get<Color>(BorderInnerColor4Property); } set { SetValue(BorderInnerColor4Property, value); } }
        public Color BorderLeftColor { get { return Get<Color>(BorderLeftColorProperty); } set { SetValue(BorderLeftColorProperty, value); } }
        public Color BorderTopColor { get { return Get<Color>(BorderTopColorProperty); } set { SetValue(BorderTopColorProperty, value); } }
        public Color BorderRightColor { get { return Get<Color>(BorderRightColorProperty); } set { SetValue(BorderRightColorProperty, value); } }
        public Color BorderBottomColor { get { return Get<Color>(BorderBottomColorProperty); } set { SetValue(BorderBottomColorProperty, value); } }
        public Color BorderLeftShadowColor { get { return Get<Color>(BorderLeftShadowColorProperty); } set { SetValue(BorderLeftShadowColorProperty, value); } }
        public Color BorderTopShadowColor { get { return Get<Color>(BorderTopShadowColorProperty); } set { SetValue(BorderTopShadowColorProperty, value); } }
        public Color BorderRightShadowColor { get { return Get<Color>(BorderRightShadowColorProperty); } set { SetValue(BorderRightShadowColorProperty, value); } }
        public Color BorderBottomShadowColor { get { return Get<Color>(BorderBottomShadowColorProperty); } set { SetValue(BorderBottomShadowColorProperty, value); } }

        /// <summary>The text, font, colour and placement the element paints its text with.</summary>
        public TextParams TextParams
        {
            get
            {
                TextParams p = new TextParams();
                p.text = this.Text;
                p.font = this.Font;
                p.foreColor = this.Enabled ? this.ForeColor : SystemColors.GrayText;
                p.paintingRectangle = this.GetClientRectangle(this.Size);
                p.alignment = this.TextAlignment;
                p.textWrap = this.TextWrap;
                p.rightToLeft = this.RightToLeft;
                p.textOrientation = this.TextOrientation;
                p.flipText = this.FlipText;
                return p;
            }
        }

        public ElementShape GetCurrentShape()
        {
            return this.Shape;
        }

        protected override Padding GetInnerPadding()
        {
            Padding padding = this.Padding;
            if (!this.DrawBorder)
            {
                return padding;
            }
            IBoxElement box = this;
            return new Padding(padding.Left + (int)Math.Ceiling(box.LeftWidth), padding.Top + (int)Math.Ceiling(box.TopWidth),
                padding.Right + (int)Math.Ceiling(box.RightWidth), padding.Bottom + (int)Math.Ceiling(box.BottomWidth));
        }

        /// <summary>The larger of the text and image (with padding and border) and of the children.</summary>
        protected override SizeF MeasureOverride(SizeF availableSize)
        {
            SizeF children = base.MeasureOverride(availableSize);
            Padding inner = this.GetInnerPadding();
            SizeF content = SizeF.Empty;
            if (this.DrawText)
            {
                TextParams p = this.TextParams;
                content = new TextPrimitiveHtmlImpl().MeasureOverride(new SizeF(availableSize.Width - inner.Horizontal, availableSize.Height - inner.Vertical), p);
            }
            if (this.Image != null)
            {
                content = new SizeF(Math.Max(content.Width, this.Image.Width), Math.Max(content.Height, this.Image.Height));
            }
            return new SizeF(Math.Max(children.Width, content.Width + inner.Horizontal), Math.Max(children.Height, content.Height + inner.Vertical));
        }

        protected override void PaintElement(IGraphics graphics, float angle, SizeF scale)
        {
            RectangleF bounds = new RectangleF(PointF.Empty, this.Size);
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            if (this.DrawFill)
            {
                ElementShape shape = this.Shape;
                if (shape == null)
                {
                    new FillPrimitiveImpl(this, null).PaintFill(graphics, angle, scale, bounds);
                }
                else
                {
                    using (GraphicsPath path = shape.CreatePath(bounds))
                    {
                        new FillPrimitiveImpl(this, null).PaintFill(graphics, path, bounds);
                    }
                }
            }
            if (this.BackgroundShape != null)
            {
                this.BackgroundShape.Paint((Graphics)graphics.UnderlayGraphics, bounds);
            }
            RectangleF client = this.GetClientRectangle(bounds.Size);
            if (this.Image != null)
            {
                new ImagePrimitiveImpl(this).PaintImage(graphics, this.Image, client, this.ImageLayout, this.ImageAlignment, this.Enabled ? 1f : 0.5f, this.RightToLeft);
            }
            if (this.DrawText)
            {
                new TextPrimitiveHtmlImpl().PaintPrimitive(graphics, angle, scale, this.TextParams);
            }
            if (this.DrawBorder)
            {
                new BorderPrimitiveImpl(this, null).PaintBorder(graphics, angle, scale, bounds);
            }
        }

        Color IBorderElement.ForeColor { get { return this.BorderColor; } }
        Color IBorderElement.ForeColor2 { get { return this.BorderColor2; } }
        Color IBorderElement.ForeColor3 { get { return this.BorderColor3; } }
        Color IBorderElement.ForeColor4 { get { return this.BorderColor4; } }
        Color IBorderElement.InnerColor { get { return this.BorderInnerColor; } }
        Color IBorderElement.InnerColor2 { get { return this.BorderInnerColor2; } }
        Color IBorderElement.InnerColor3 { get { return this.BorderInnerColor3; } }
        Color IBorderElement.InnerColor4 { get { return this.BorderInnerColor4; } }
        BorderBoxStyle IBorderElement.BoxStyle { get { return this.BorderBoxStyle; } }
        GradientStyles IBorderElement.GradientStyle { get { return this.BorderGradientStyle; } }
        float IBorderElement.GradientAngle { get { return this.BorderGradientAngle; } }
        Color IBoxStyle.LeftColor { get { return this.BorderLeftColor; } set { this.BorderLeftColor = value; } }
        Color IBoxStyle.LeftShadowColor { get { return this.BorderLeftShadowColor; } set { this.BorderLeftShadowColor = value; } }
        Color IBoxStyle.TopColor { get { return this.BorderTopColor; } set { this.BorderTopColor = value; } }
        Color IBoxStyle.TopShadowColor { get { return this.BorderTopShadowColor; } set { this.BorderTopShadowColor = value; } }
        Color IBoxStyle.RightColor { get { return this.BorderRightColor; } set { this.BorderRightColor = value; } }
        Color IBoxStyle.RightShadowColor { get { return this.BorderRightShadowColor; } set { this.BorderRightShadowColor = value; } }
        Color IBoxStyle.BottomColor { get { return this.BorderBottomColor; } set { this.BorderBottomColor = value; } }
        Color IBoxStyle.BottomShadowColor { get { return this.BorderBottomShadowColor; } set { this.BorderBottomShadowColor = value; } }
        float IBoxElement.Width { get { return this.BorderWidth; } set { this.BorderWidth = value; } }
        float IBoxElement.LeftWidth { get { return this.BorderBoxStyle == BorderBoxStyle.FourBorders ? this.BorderLeftWidth : this.BorderWidth; } set { this.BorderLeftWidth = value; } }
        float IBoxElement.TopWidth { get { return this.BorderBoxStyle == BorderBoxStyle.FourBorders ? this.BorderTopWidth : this.BorderWidth; } set { this.BorderTopWidth = value; } }
        float IBoxElement.RightWidth { get { return this.BorderBoxStyle == BorderBoxStyle.FourBorders ? this.BorderRightWidth : this.BorderWidth; } set { this.BorderRightWidth = value; } }
        float IBoxElement.BottomWidth { get { return this.BorderBoxStyle == BorderBoxStyle.FourBorders ? this.BorderBottomWidth : this.BorderWidth; } set { this.BorderBottomWidth = value; } }
        float IBoxElement.HorizontalWidth { get { IBoxElement b = this; return b.LeftWidth + b.RightWidth; } }
        float IBoxElement.VerticalWidth { get { IBoxElement b = this; return b.TopWidth + b.BottomWidth; } }
        SizeF IBoxElement.Offset { get { IBoxElement b = this; return new SizeF(b.LeftWidth, b.TopWidth); } }
        SizeF IBoxElement.BorderSize { get { IBoxElement b = this; return new SizeF(b.HorizontalWidth, b.VerticalWidth); } }
    }

    /// <summary>Places its children one after another, horizontally or vertically, with a spacing between them.</summary>
    public class StackLayoutElement : LightVisualElement
    {
        private Orientation orientation = Orientation.Horizontal;
        private int elementSpacing;

        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.DrawText = false;
            this.FitInAvailableSize = true;
        }

        public Orientation Orientation
        {
            get { return this.orientation; }
            set { this.orientation = value; this.InvalidateMeasure(); }
        }

        public int ElementSpacing
        {
            get { return this.elementSpacing; }
            set { this.elementSpacing = value; this.InvalidateMeasure(); }
        }

        /// <summary>When set, children are measured with the space that is left, so the stack fits in what it is given.</summary>
        public bool FitInAvailableSize { get; set; }

        protected override SizeF MeasureOverride(SizeF availableSize)
        {
            Padding inner = this.GetInnerPadding();
            bool horizontal = this.orientation == Orientation.Horizontal;
            SizeF client = new SizeF(Math.Max(0, availableSize.Width - inner.Horizontal), Math.Max(0, availableSize.Height - inner.Vertical));
            float along = 0, across = 0;
            int count = 0;
            foreach (RadElement child in this.Children)
            {
                float left = horizontal ? client.Width - along : client.Height - along;
                float room = this.FitInAvailableSize ? Math.Max(0, left) : float.PositiveInfinity;
                child.Measure(horizontal ? new SizeF(room, client.Height) : new SizeF(client.Width, room));
                if (child.Visibility == ElementVisibility.Collapsed)
                {
                    continue;
                }
                along += (count++ > 0 ? this.elementSpacing : 0) + (horizontal ? child.DesiredSize.Width : child.DesiredSize.Height);
                across = Math.Max(across, horizontal ? child.DesiredSize.Height : child.DesiredSize.Width);
            }
            SizeF size = horizontal ? new SizeF(along, across) : new SizeF(across, along);
            return new SizeF(size.Width + inner.Horizontal, size.Height + inner.Vertical);
        }

        protected override SizeF ArrangeOverride(SizeF finalSize)
        {
            RectangleF client = this.GetClientRectangle(finalSize);
            bool horizontal = this.orientation == Orientation.Horizontal;
            float position = 0;
            foreach (RadElement child in this.Children)
            {
                if (child.Visibility == ElementVisibility.Collapsed)
                {
                    continue;
                }
                RectangleF rect = horizontal
                    ? new RectangleF(client.X + position, client.Y, child.DesiredSize.Width, client.Height)
                    : new RectangleF(client.X, client.Y + position, client.Width, child.DesiredSize.Height);
                if (horizontal && this.RightToLeft)
                {
                    rect = Layouts.LayoutUtils.RTLTranslateNonRelative(rect, client);
                }
                child.Arrange(rect);
                position += (horizontal ? rect.Width : rect.Height) + this.elementSpacing;
            }
            return finalSize;
        }
    }

    /// <summary>A scroll bar: a track with a thumb whose place and length show Value within Minimum..Maximum.</summary>
    public class RadScrollBarElement : LightVisualElement
    {
        public RadScrollBarElement(Orientation orientation)
        {
            this.ScrollType = orientation;
            this.Maximum = 100;
            this.LargeChange = 10;
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.DrawText = false;
            this.DrawFill = true;
            this.MinSize = new Size(16, 16);
        }

        public Orientation ScrollType { get; private set; }

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public int LargeChange { get; set; }

        public int Value { get; set; }

        protected override void PaintElement(IGraphics graphics, float angle, SizeF scale)
        {
            base.PaintElement(graphics, angle, scale);
            float range = Math.Max(1, this.Maximum - this.Minimum + this.LargeChange);
            float length = this.ScrollType == Orientation.Vertical ? this.Size.Height : this.Size.Width;
            float start = length * (this.Value - this.Minimum) / range, thumb = Math.Max(8, length * this.LargeChange / range);
            graphics.FillRectangle(this.ScrollType == Orientation.Vertical ? new RectangleF(2, start, this.Size.Width - 4, thumb)
                : new RectangleF(start, 2, thumb, this.Size.Height - 4), SystemColors.ControlDark);
        }
    }

    /// <summary>Shows its view element, which may be larger than the scroll view, moved by the values of its scroll bars.</summary>
    public class ScrollViewElement : LightVisualElement
    {
        private readonly RadScrollBarElement vScrollBar = new RadScrollBarElement(Orientation.Vertical);
        private readonly RadScrollBarElement hScrollBar = new RadScrollBarElement(Orientation.Horizontal);
        private readonly RadElement viewElement = new RadElement();

        public ScrollViewElement()
        {
            this.Children.Add(this.viewElement);
            this.Children.Add(this.vScrollBar);
            this.Children.Add(this.hScrollBar);
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.DrawText = false;
        }

        public RadScrollBarElement VScrollBar
        {
            get { return this.vScrollBar; }
        }

        public RadScrollBarElement HScrollBar
        {
            get { return this.hScrollBar; }
        }

        public RadElement ViewElement
        {
            get { return this.viewElement; }
        }

        public RadAutoSizeMode AutoSizeMode { get; set; }

        protected override SizeF MeasureOverride(SizeF availableSize)
        {
            Padding inner = this.GetInnerPadding();
            this.viewElement.Measure(new SizeF(float.PositiveInfinity, float.PositiveInfinity));
            this.vScrollBar.Measure(availableSize);
            this.hScrollBar.Measure(availableSize);
            SizeF content = this.viewElement.DesiredSize;
            if (this.AutoSizeMode != RadAutoSizeMode.WrapAroundChildren)
            {
                content = new SizeF(Math.Min(content.Width, availableSize.Width - inner.Horizontal), Math.Min(content.Height, availableSize.Height - inner.Vertical));
            }
            return new SizeF(content.Width + inner.Horizontal, content.Height + inner.Vertical);
        }

        protected override SizeF ArrangeOverride(SizeF finalSize)
        {
            RectangleF client = this.GetClientRectangle(finalSize);
            bool v = this.vScrollBar.Visibility != ElementVisibility.Collapsed, h = this.hScrollBar.Visibility != ElementVisibility.Collapsed;
            float barWidth = v ? this.vScrollBar.DesiredSize.Width : 0, barHeight = h ? this.hScrollBar.DesiredSize.Height : 0;
            RectangleF view = new RectangleF(client.X, client.Y, Math.Max(0, client.Width - barWidth), Math.Max(0, client.Height - barHeight));
            SizeF content = this.viewElement.DesiredSize;
            this.vScrollBar.Maximum = (int)Math.Max(0, content.Height - view.Height);
            this.hScrollBar.Maximum = (int)Math.Max(0, content.Width - view.Width);
            this.vScrollBar.Value = Math.Min(this.vScrollBar.Value, this.vScrollBar.Maximum);
            this.hScrollBar.Value = Math.Min(this.hScrollBar.Value, this.hScrollBar.Maximum);
            this.viewElement.Arrange(new RectangleF(view.X - this.hScrollBar.Value, view.Y - this.vScrollBar.Value,
                Math.Max(view.Width, content.Width), Math.Max(view.Height, content.Height)));
            this.vScrollBar.Arrange(new RectangleF(view.Right, client.Y, barWidth, view.Height));
            this.hScrollBar.Arrange(new RectangleF(client.X, view.Bottom, view.Width, barHeight));
            return finalSize;
        }
    }

    /// <summary>An element that shows one data item; it is handed another item when it is reused.</summary>
    public interface IVirtualizedElement<T>
    {
        T Data { get; }

        void Attach(T data, object context);

        void Detach();

        void Synchronize();
    }

    public interface IVirtualizedElementProvider<T>
    {
        IVirtualizedElement<T> GetElement(T data, object context);

        bool CacheElement(IVirtualizedElement<T> element);

        SizeF GetElementSize(T data);
    }

    /// <summary>Makes the elements of data items, and keeps detached ones for reuse.</summary>
    public class BaseVirtualizedElementProvider<T> : IVirtualizedElementProvider<T>
    {
        private readonly List<IVirtualizedElement<T>> cache = new List<IVirtualizedElement<T>>();

        public SizeF DefaultElementSize { get; set; }

        public virtual IVirtualizedElement<T> CreateElement(T data, object context)
        {
            return null;
        }

        public virtual SizeF GetElementSize(T item)
        {
            return this.DefaultElementSize;
        }

        public virtual IVirtualizedElement<T> GetElement(T data, object context)
        {
            IVirtualizedElement<T> element;
            if (this.cache.Count > 0)
            {
                element = this.cache[this.cache.Count - 1];
                this.cache.RemoveAt(this.cache.Count - 1);
            }
            else
            {
                element = this.CreateElement(data, context);
            }
            if (element != null)
            {
                element.Attach(data, context);
            }
            return element;
        }

        public virtual bool CacheElement(IVirtualizedElement<T> element)
        {
            element.Detach();
            this.cache.Add(element);
            return true;
        }
    }

    /// <summary>
    /// Stacks the data items vertically, each as big as the provider says, and holds elements only for the items that
    /// fall in view; the scroll offset moves the stack (a negative height scrolls down).
    /// </summary>
    public class VirtualizedStackContainer<T> : RadElement
    {
        private readonly Dictionary<RadElement, RectangleF> slots = new Dictionary<RadElement, RectangleF>();

        public IVirtualizedElementProvider<T> ElementProvider { get; set; }

        public IEnumerable<T> DataProvider { get; set; }

        public int ItemSpacing { get; set; }

        /// <summary>The height of all the items together.</summary>
        public float ExtentHeight { get; private set; }

        protected override SizeF MeasureOverride(SizeF availableSize)
        {
            Dictionary<T, RadElement> current = this.Children.OfType<IVirtualizedElement<T>>().ToDictionary(e => e.Data, e => (RadElement)e);
            this.slots.Clear();
            float y = this.ScrollOffset.Height, top = 0, width = 0;
            if (this.ElementProvider != null && this.DataProvider != null)
            {
                foreach (T item in this.DataProvider)
                {
                    SizeF size = this.ElementProvider.GetElementSize(item);
                    width = Math.Max(width, size.Width);
                    bool inView = y + size.Height > 0 && (float.IsInfinity(availableSize.Height) || y < availableSize.Height);
                    RadElement element;
                    if (inView)
                    {
                        if (!current.TryGetValue(item, out element))
                        {
                            element = this.ElementProvider.GetElement(item, this) as RadElement;
                            if (element != null)
                            {
                                this.Children.Add(element);
                            }
                        }
                        if (element != null)
                        {
                            current.Remove(item);
                            element.Measure(size);
                            this.slots[element] = new RectangleF(0, y, size.Width, size.Height);
                        }
                    }
                    y += size.Height + this.ItemSpacing;
                    top += size.Height + this.ItemSpacing;
                }
            }
            foreach (RadElement unused in current.Values)
            {
                this.Children.Remove(unused);
                this.ElementProvider.CacheElement((IVirtualizedElement<T>)unused);
            }
            this.ExtentHeight = Math.Max(0, top - this.ItemSpacing);
            return new SizeF(float.IsInfinity(availableSize.Width) ? width : availableSize.Width,
                float.IsInfinity(availableSize.Height) ? this.ExtentHeight : availableSize.Height);
        }

        protected override SizeF ArrangeOverride(SizeF finalSize)
        {
            foreach (KeyValuePair<RadElement, RectangleF> slot in this.slots.ToList())
            {
                this.ArrangeElementCore(slot.Key, finalSize, slot.Value);
            }
            return finalSize;
        }

        protected virtual RectangleF ArrangeElementCore(RadElement element, SizeF finalSize, RectangleF arrangeRect)
        {
            element.Arrange(arrangeRect);
            return arrangeRect;
        }
    }
}

namespace Telerik.WinControls.Primitives
{
    /// <summary>Fills its element's area with its back colour (transparent by default, so the control's background shows).</summary>
    public class FillPrimitive : RadElement
    {
        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.BackColor = Color.Transparent;
        }

        protected override void PaintElement(IGraphics graphics, float angle, SizeF scale)
        {
            if (this.BackColor.A > 0)
            {
                graphics.FillRectangle(new RectangleF(PointF.Empty, this.Size), this.BackColor);
            }
        }
    }

    /// <summary>A one pixel border in its fore colour, whose top edge may be drawn in its own colours.</summary>
    public class BorderPrimitive : RadElement, IBorderElement, IBoxStyle, IBoxElement
    {
        private Color topColor;
        private Color topShadowColor;

        public BorderPrimitive()
        {
            this.ForeColor = Color.FromArgb(171, 171, 171);
            this.TopColor = this.ForeColor;
            this.TopShadowColor = this.ForeColor;
        }

        public Color TopColor
        {
            get { return this.topColor; }
            set { this.topColor = value; this.Invalidate(); }
        }

        public Color TopShadowColor
        {
            get { return this.topShadowColor; }
            set { this.topShadowColor = value; this.Invalidate(); }
        }

        public SmoothingMode SmoothingMode { get; set; }

        public DashStyle BorderDashStyle
        {
            get { return DashStyle.Solid; }
        }

        protected override void PaintElement(IGraphics graphics, float angle, SizeF scale)
        {
            new BorderPrimitiveImpl(this, null).PaintBorder(graphics, angle, scale, new RectangleF(PointF.Empty, this.Size));
        }

        Color IBorderElement.ForeColor2 { get { return this.ForeColor; } }
        Color IBorderElement.ForeColor3 { get { return this.ForeColor; } }
        Color IBorderElement.ForeColor4 { get { return this.ForeColor; } }
        Color IBorderElement.InnerColor { get { return this.ForeColor; } }
        Color IBorderElement.InnerColor2 { get { return this.ForeColor; } }
        Color IBorderElement.InnerColor3 { get { return this.ForeColor; } }
        Color IBorderElement.InnerColor4 { get { return this.ForeColor; } }
        BorderBoxStyle IBorderElement.BoxStyle { get { return BorderBoxStyle.FourBorders; } }
        GradientStyles IBorderElement.GradientStyle { get { return GradientStyles.Solid; } }
        float IBorderElement.GradientAngle { get { return 0; } }
        Color IBoxStyle.LeftColor { get { return this.ForeColor; } set { } }
        Color IBoxStyle.LeftShadowColor { get { return this.ForeColor; } set { } }
        Color IBoxStyle.RightColor { get { return this.ForeColor; } set { } }
        Color IBoxStyle.RightShadowColor { get { return this.ForeColor; } set { } }
        Color IBoxStyle.BottomColor { get { return this.ForeColor; } set { } }
        Color IBoxStyle.BottomShadowColor { get { return this.ForeColor; } set { } }
        float IBoxElement.Width { get { return 1; } set { } }
        float IBoxElement.LeftWidth { get { return 1; } set { } }
        float IBoxElement.TopWidth { get { return 1; } set { } }
        float IBoxElement.RightWidth { get { return 1; } set { } }
        float IBoxElement.BottomWidth { get { return 1; } set { } }
        float IBoxElement.HorizontalWidth { get { return 2; } }
        float IBoxElement.VerticalWidth { get { return 2; } }
        SizeF IBoxElement.Offset { get { return new SizeF(1, 1); } }
        SizeF IBoxElement.BorderSize { get { return new SizeF(2, 2); } }
    }
}
