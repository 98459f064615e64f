// Stand-in for the outside control framework (Telerik.WinControls): the element tree that controls keep under their
// RootElement. Elements are measured and arranged (desired size, padding, margin, min/max size, stretch or alignment),
// painted parent first, invalidate the control that hosts them, and take the mouse and keyboard input the control
// routes to them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Styles;

namespace Telerik.WinControls
{
    public enum ElementVisibility
    {
        Visible,
        Hidden,
        Collapsed
    }

    public class RadElement : RadObject, IStylableNode, IStylableElement
    {
        private const ElementPropertyOptions Layout = ElementPropertyOptions.AffectsLayout | ElementPropertyOptions.AffectsParentMeasure | ElementPropertyOptions.AffectsDisplay;
        private const ElementPropertyOptions Display = ElementPropertyOptions.AffectsDisplay;
        private const ElementPropertyOptions Inherited = ElementPropertyOptions.CanInheritValue | Layout;

        public static readonly RadProperty VisibilityProperty = Reg("Visibility", typeof(ElementVisibility), ElementVisibility.Visible, Layout);
        public static readonly RadProperty RightToLeftProperty = Reg("RightToLeft", typeof(bool), false, Inherited);
        public static readonly RadProperty EnabledProperty = Reg("Enabled", typeof(bool), true, ElementPropertyOptions.CanInheritValue | Display);
        public static readonly RadProperty IsMouseOverProperty = Reg("IsMouseOver", typeof(bool), false, Display);
        public static readonly RadProperty IsMouseDownProperty = Reg("IsMouseDown", typeof(bool), false, Display);
        public static readonly RadProperty FontProperty = Reg("Font", typeof(Font), Control.DefaultFont, Inherited);
        public static readonly RadProperty ForeColorProperty = Reg("ForeColor", typeof(Color), SystemColors.ControlText, ElementPropertyOptions.CanInheritValue | Display);
        public static readonly RadProperty BackColorProperty = Reg("BackColor", typeof(Color), SystemColors.Control, Display);
        public static readonly RadProperty PaddingProperty = Reg("Padding", typeof(Padding), Padding.Empty, Layout);
        public static readonly RadProperty MarginProperty = Reg("Margin", typeof(Padding), Padding.Empty, Layout);
        public static readonly RadProperty MinSizeProperty = Reg("MinSize", typeof(Size), Size.Empty, Layout);
        public static readonly RadProperty MaxSizeProperty = Reg("MaxSize", typeof(Size), Size.Empty, Layout);
        public static readonly RadProperty StretchHorizontallyProperty = Reg("StretchHorizontally", typeof(bool), true, Layout);
        public static readonly RadProperty StretchVerticallyProperty = Reg("StretchVertically", typeof(bool), true, Layout);
        public static readonly RadProperty AlignmentProperty = Reg("Alignment", typeof(ContentAlignment), ContentAlignment.TopLeft, Layout);
        public static readonly RadProperty PositionOffsetProperty = Reg("PositionOffset", typeof(SizeF), SizeF.Empty, Display);
        public static readonly RadProperty AngleTransformProperty = Reg("AngleTransform", typeof(float), 0f, Display);
        public static readonly RadProperty ZIndexProperty = Reg("ZIndex", typeof(int), 0, Display);

        private readonly RadElementCollection children;
        private RadElement parent;
        private ComponentThemableElementTree elementTree;
        private RectangleF layoutRect;
        private bool measureValid;
        private StyleSheet style;
        private string visualState;
        private SizeF scrollOffset;
        private StateManagerAttachmentData stateManagerData;

        public RadElement()
        {
            this.children = new RadElementCollection(this);
            this.ShouldHandleMouseInput = true;
            this.AutoSize = true;
            this.InitializeFields();
            this.CreateChildElements();
        }

        private static RadProperty Reg(string name, Type type, object defaultValue, ElementPropertyOptions options)
        {
            return RadProperty.Register(name, type, typeof(RadElement), new RadElementPropertyMetadata(defaultValue, options));
        }

        protected virtual void InitializeFields()
        {
        }

        protected virtual void CreateChildElements()
        {
        }

        #region Tree

        [Browsable(false)]
        public RadElementCollection Children
        {
            get { return this.children; }
        }

        [Browsable(false)]
        public RadElement Parent
        {
            get { return this.parent; }
        }

        /// <summary>The tree of the control that hosts the element; null while the element is not in one.</summary>
        [Browsable(false)]
        public ComponentThemableElementTree ElementTree
        {
            get { return this.parent != null ? this.parent.ElementTree : this.elementTree; }
            internal set { this.elementTree = value; }
        }

        [Browsable(false)]
        public bool IsInValidState(bool checkElementTree)
        {
            return !this.IsDisposed && (!checkElementTree || this.ElementTree != null);
        }

        public RadElement GetChildAt(int index)
        {
            return this.children[index];
        }

        internal void SetParent(RadElement newParent)
        {
            this.parent = newParent;
            this.OnParentChanged();
        }

        /// <summary>Attaches the state manager registered for the element's theme type, once.</summary>
        protected virtual void OnParentChanged()
        {
            if (this.parent == null || this.stateManagerData != null)
            {
                return;
            }
            ItemStateManagerFactoryBase factory = ItemStateManagerFactoryRegistry.GetStateManagerFactory(this.ThemeEffectiveType, true);
            if (factory != null)
            {
                this.stateManagerData = factory.StateManagerInstance.AttachToItem(this);
                this.visualState = factory.StateManagerInstance.GetInitialState(this);
            }
        }

        protected internal virtual void OnChildrenChanged(RadElement child, bool added)
        {
            this.InvalidateMeasure();
        }

        #endregion

        #region Properties

        public ElementVisibility Visibility
        {
            get { return (ElementVisibility)this.GetValue(VisibilityProperty); }
            set { this.SetValue(VisibilityProperty, value); }
        }

        public bool RightToLeft
        {
            get { return (bool)this.GetValue(RightToLeftProperty); }
            set { this.SetValue(RightToLeftProperty, value); }
        }

        public bool Enabled
        {
            get { return (bool)this.GetValue(EnabledProperty); }
            set { this.SetValue(EnabledProperty, value); }
        }

        public bool IsMouseOver
        {
            get { return (bool)this.GetValue(IsMouseOverProperty); }
        }

        public bool IsMouseDown
        {
            get { return (bool)this.GetValue(IsMouseDownProperty); }
        }

        public virtual Font Font
        {
            get { return (Font)this.GetValue(FontProperty); }
            set { this.SetValue(FontProperty, value); }
        }

        public virtual Color ForeColor
        {
            get { return (Color)this.GetValue(ForeColorProperty); }
            set { this.SetValue(ForeColorProperty, value); }
        }

        public virtual Color BackColor
        {
            get { return (Color)this.GetValue(BackColorProperty); }
            set { this.SetValue(BackColorProperty, value); }
        }

        public Padding Padding
        {
            get { return (Padding)this.GetValue(PaddingProperty); }
            set { this.SetValue(PaddingProperty, value); }
        }

        public Padding Margin
        {
            get { return (Padding)this.GetValue(MarginProperty); }
            set { this.SetValue(MarginProperty, value); }
        }

        /// <summary>A zero width or height sets no limit.</summary>
        public Size MinSize
        {
            get { return (Size)this.GetValue(MinSizeProperty); }
            set { this.SetValue(MinSizeProperty, value); }
        }

        /// <summary>A zero width or height sets no limit.</summary>
        public Size MaxSize
        {
            get { return (Size)this.GetValue(MaxSizeProperty); }
            set { this.SetValue(MaxSizeProperty, value); }
        }

        public bool StretchHorizontally
        {
            get { return (bool)this.GetValue(StretchHorizontallyProperty); }
            set { this.SetValue(StretchHorizontallyProperty, value); }
        }

        public bool StretchVertically
        {
            get { return (bool)this.GetValue(StretchVerticallyProperty); }
            set { this.SetValue(StretchVerticallyProperty, value); }
        }

        /// <summary>Where the element sits in the space its parent gives it, along the directions it does not stretch.</summary>
        public ContentAlignment Alignment
        {
            get { return (ContentAlignment)this.GetValue(AlignmentProperty); }
            set { this.SetValue(AlignmentProperty, value); }
        }

        /// <summary>Moves the element when it is painted, without changing its layout.</summary>
        public SizeF PositionOffset
        {
            get { return (SizeF)this.GetValue(PositionOffsetProperty); }
            set { this.SetValue(PositionOffsetProperty, value); }
        }

        /// <summary>Rotation in degrees about the element's centre when it is painted.</summary>
        public float AngleTransform
        {
            get { return (float)this.GetValue(AngleTransformProperty); }
            set { this.SetValue(AngleTransformProperty, value); }
        }

        public int ZIndex
        {
            get { return (int)this.GetValue(ZIndexProperty); }
            set { this.SetValue(ZIndexProperty, value); }
        }

        public bool AutoSize { get; set; }

        public string Name { get; set; }

        public object Tag { get; set; }

        public string Class { get; set; }

        public string ToolTipText { get; set; }

        /// <summary>When false the element is passed over by the mouse: its parent takes the input.</summary>
        public bool ShouldHandleMouseInput { get; set; }

        /// <summary>When true the parent also receives the element's mouse input.</summary>
        public bool NotifyParentOnMouseInput { get; set; }

        /// <summary>How far the layout moves the children; layouts that scroll read it.</summary>
        public SizeF ScrollOffset
        {
            get { return this.scrollOffset; }
            set { this.scrollOffset = value; this.InvalidateMeasure(); }
        }

        #endregion

        #region Property changes

        protected internal override object GetDefaultValue(RadProperty property)
        {
            if (this.parent != null && (property.Options & ElementPropertyOptions.CanInheritValue) != 0)
            {
                return this.parent.GetValue(property);
            }
            return base.GetDefaultValue(property);
        }

        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            ElementPropertyOptions options = e.Property.Options;
            if ((options & ElementPropertyOptions.AffectsMeasure) != 0)
            {
                this.InvalidateMeasure();
            }
            if ((options & ElementPropertyOptions.AffectsParentMeasure) != 0 && this.parent != null)
            {
                this.parent.InvalidateMeasure();
            }
            if ((options & ElementPropertyOptions.CanInheritValue) != 0)
            {
                foreach (RadElement child in this.children)
                {
                    if (child.GetValueSource(e.Property) <= ValueSource.Inherited)
                    {
                        child.OnPropertyChanged(new RadPropertyChangedEventArgs(e.Property, e.Metadata, e.OldValue, e.NewValue));
                    }
                }
            }
            if ((options & (ElementPropertyOptions.AffectsDisplay | ElementPropertyOptions.AffectsArrange)) != 0)
            {
                this.Invalidate();
            }
        }

        #endregion

        #region Layout

        [Browsable(false)]
        public SizeF DesiredSize { get; private set; }

        /// <summary>The arranged rectangle in the parent's coordinates.</summary>
        [Browsable(false)]
        public Rectangle Bounds
        {
            get { return Rectangle.Round(this.layoutRect); }
        }

        [Browsable(false)]
        public Size Size
        {
            get { return this.Bounds.Size; }
        }

        [Browsable(false)]
        public Point Location
        {
            get { return this.Bounds.Location; }
        }

        /// <summary>The bounds as painted: moved by the position offset.</summary>
        [Browsable(false)]
        public Rectangle BoundingRectangle
        {
            get
            {
                RectangleF r = this.layoutRect;
                r.Offset(this.PositionOffset.Width, this.PositionOffset.Height);
                return Rectangle.Round(r);
            }
        }

        /// <summary>The painted bounds in the coordinates of the hosting control.</summary>
        [Browsable(false)]
        public Rectangle ControlBoundingRectangle
        {
            get
            {
                PointF p = this.PointToControl(PointF.Empty);
                return Rectangle.Round(new RectangleF(p, this.layoutRect.Size));
            }
        }

        public event EventHandler LayoutUpdated;

        public PointF PointToControl(PointF point)
        {
            for (RadElement e = this; e != null; e = e.parent)
            {
                point.X += e.layoutRect.X + e.PositionOffset.Width;
                point.Y += e.layoutRect.Y + e.PositionOffset.Height;
            }
            return point;
        }

        public void Measure(SizeF availableSize)
        {
            if (this.Visibility == ElementVisibility.Collapsed)
            {
                this.DesiredSize = SizeF.Empty;
                this.measureValid = true;
                return;
            }
            Padding margin = this.Margin;
            SizeF available = new SizeF(Math.Max(0, availableSize.Width - margin.Horizontal), Math.Max(0, availableSize.Height - margin.Vertical));
            SizeF size = this.ApplyMinMax(this.MeasureOverride(this.ApplyMinMax(available, false)), true);
            this.DesiredSize = new SizeF(size.Width + margin.Horizontal, size.Height + margin.Vertical);
            this.measureValid = true;
        }

        private SizeF ApplyMinMax(SizeF size, bool applyMin)
        {
            Size min = this.MinSize, max = this.MaxSize;
            if (max.Width > 0) size.Width = Math.Min(size.Width, max.Width);
            if (max.Height > 0) size.Height = Math.Min(size.Height, max.Height);
            if (applyMin) size.Width = Math.Max(size.Width, min.Width);
            if (applyMin) size.Height = Math.Max(size.Height, min.Height);
            return size;
        }

        /// <summary>Measures the children in the client area; the desired size is the largest of them with padding.</summary>
        protected virtual SizeF MeasureOverride(SizeF availableSize)
        {
            Padding inner = this.GetInnerPadding();
            SizeF client = new SizeF(Math.Max(0, availableSize.Width - inner.Horizontal), Math.Max(0, availableSize.Height - inner.Vertical));
            SizeF result = SizeF.Empty;
            foreach (RadElement child in this.children)
            {
                child.Measure(client);
                result.Width = Math.Max(result.Width, child.DesiredSize.Width);
                result.Height = Math.Max(result.Height, child.DesiredSize.Height);
            }
            return new SizeF(result.Width + inner.Horizontal, result.Height + inner.Vertical);
        }

        public void Arrange(RectangleF finalRect)
        {
            if (this.Visibility == ElementVisibility.Collapsed)
            {
                return;
            }
            if (!this.measureValid)
            {
                this.Measure(finalRect.Size);
            }
            this.ArrangeCore(finalRect);
        }

        /// <summary>Places the element in the rectangle its parent gives: stretched, or by its alignment at its desired size.</summary>
        protected virtual void ArrangeCore(RectangleF finalRect)
        {
            Padding margin = this.Margin;
            RectangleF slot = new RectangleF(finalRect.X + margin.Left, finalRect.Y + margin.Top,
                Math.Max(0, finalRect.Width - margin.Horizontal), Math.Max(0, finalRect.Height - margin.Vertical));
            SizeF desired = new SizeF(this.DesiredSize.Width - margin.Horizontal, this.DesiredSize.Height - margin.Vertical);
            SizeF size = this.ApplyMinMax(new SizeF(this.StretchHorizontally ? slot.Width : Math.Min(desired.Width, slot.Width),
                this.StretchVertically ? slot.Height : Math.Min(desired.Height, slot.Height)), true);
            ContentAlignment a = this.Alignment;
            float x = slot.X, y = slot.Y;
            if ((a & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0) x += (slot.Width - size.Width) / 2;
            if ((a & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0) x += slot.Width - size.Width;
            if ((a & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0) y += (slot.Height - size.Height) / 2;
            if ((a & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0) y += slot.Height - size.Height;
            this.layoutRect = new RectangleF(x, y, size.Width, size.Height);
            this.ArrangeOverride(size);
            if (this.LayoutUpdated != null)
            {
                this.LayoutUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>Gives each child the whole client area.</summary>
        protected virtual SizeF ArrangeOverride(SizeF finalSize)
        {
            RectangleF client = this.GetClientRectangle(finalSize);
            foreach (RadElement child in this.children)
            {
                child.Arrange(client);
            }
            return finalSize;
        }

        /// <summary>The area inside the padding and the border.</summary>
        protected RectangleF GetClientRectangle(SizeF finalSize)
        {
            Padding inner = this.GetInnerPadding();
            return new RectangleF(inner.Left, inner.Top, Math.Max(0, finalSize.Width - inner.Horizontal), Math.Max(0, finalSize.Height - inner.Vertical));
        }

        /// <summary>Padding and border thickness together.</summary>
        protected virtual Padding GetInnerPadding()
        {
            return this.Padding;
        }

        public virtual void InvalidateMeasure()
        {
            this.InvalidateMeasure(false);
        }

        public void InvalidateMeasure(bool recursive)
        {
            this.measureValid = false;
            if (recursive)
            {
                foreach (RadElement child in this.children)
                {
                    child.InvalidateMeasure(true);
                }
            }
            if (this.parent != null && this.parent.measureValid)
            {
                this.parent.InvalidateMeasure();
            }
            this.RequestLayout();
        }

        public void InvalidateArrange()
        {
            this.InvalidateArrange(false);
        }

        public void InvalidateArrange(bool recursive)
        {
            this.InvalidateMeasure(recursive);
        }

        private void RequestLayout()
        {
            ComponentThemableElementTree tree = this.ElementTree;
            if (tree != null)
            {
                tree.LayoutValid = false;
                this.Invalidate();
            }
        }

        /// <summary>Lays out the tree now; an element outside a tree is measured without limit and keeps its place.</summary>
        public void UpdateLayout()
        {
            ComponentThemableElementTree tree = this.ElementTree;
            if (tree != null)
            {
                tree.UpdateLayout();
                return;
            }
            this.Measure(new SizeF(float.PositiveInfinity, float.PositiveInfinity));
            this.Arrange(new RectangleF(this.layoutRect.Location, this.DesiredSize));
        }

        #endregion

        #region Painting

        /// <summary>Asks the control that hosts the tree to repaint.</summary>
        public virtual void Invalidate()
        {
            ComponentThemableElementTree tree = this.ElementTree;
            if (tree != null && tree.Control != null)
            {
                tree.Control.Invalidate();
            }
        }

        /// <summary>
        /// Paints the element and its children. The graphics is in the parent's coordinates, or in the control's when
        /// useRelativeTransformation is set.
        /// </summary>
        public void Paint(IGraphics graphics, Rectangle clipRectangle, float angle, SizeF scale, bool useRelativeTransformation)
        {
            if (this.Visibility != ElementVisibility.Visible)
            {
                return;
            }
            object state = graphics.SaveState();
            PointF location = useRelativeTransformation ? (PointF)this.ControlBoundingRectangle.Location
                : new PointF(this.layoutRect.X + this.PositionOffset.Width, this.layoutRect.Y + this.PositionOffset.Height);
            graphics.TranslateTransform(location.X, location.Y);
            float rotation = this.AngleTransform;
            if (rotation != 0)
            {
                graphics.TranslateTransform(this.layoutRect.Width / 2, this.layoutRect.Height / 2);
                graphics.RotateTransform(rotation);
                graphics.TranslateTransform(-this.layoutRect.Width / 2, -this.layoutRect.Height / 2);
            }
            this.PaintElement(graphics, angle + rotation, scale);
            foreach (RadElement child in this.children.OrderBy(c => c.ZIndex))
            {
                child.Paint(graphics, clipRectangle, angle + rotation, scale, false);
            }
            graphics.RestoreState(state);
        }

        /// <summary>Paints the element itself, in its own coordinates (0, 0 is its top left corner).</summary>
        protected virtual void PaintElement(IGraphics graphics, float angle, SizeF scale)
        {
        }

        #endregion

        #region Input

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseWheel;
        public event EventHandler MouseEnter;
        public event EventHandler MouseLeave;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;

        [Browsable(false)]
        public bool IsFocused
        {
            get { return this.ElementTree != null && this.ElementTree.FocusedElement == this; }
        }

        /// <summary>While set, the control sends all mouse input to this element.</summary>
        [Browsable(false)]
        public bool Capture
        {
            get { return this.ElementTree != null && this.ElementTree.ItemCapture == this; }
            set
            {
                if (this.ElementTree != null)
                {
                    this.ElementTree.ItemCapture = value ? this : (this.Capture ? null : this.ElementTree.ItemCapture);
                }
            }
        }

        /// <summary>Makes the element the one the control sends keyboard input to.</summary>
        public bool Focus()
        {
            ComponentThemableElementTree tree = this.ElementTree;
            if (tree == null)
            {
                return false;
            }
            tree.FocusedElement = this;
            if (tree.Control != null && tree.Control.CanFocus)
            {
                tree.Control.Focus();
            }
            return true;
        }

        /// <summary>The deepest visible element under the point (control coordinates) that takes mouse input.</summary>
        public RadElement ElementFromPoint(Point point)
        {
            if (this.Visibility != ElementVisibility.Visible || !this.ControlBoundingRectangle.Contains(point))
            {
                return null;
            }
            foreach (RadElement child in this.children.OrderByDescending(c => c.ZIndex))
            {
                RadElement hit = child.ElementFromPoint(point);
                if (hit != null)
                {
                    return hit;
                }
            }
            return this.ShouldHandleMouseInput && this.Enabled ? this : null;
        }

        internal void RaiseMouse(MouseEventArgs e, Action<RadElement, MouseEventArgs> action)
        {
            action(this, e);
            if (this.NotifyParentOnMouseInput && this.parent != null)
            {
                this.parent.RaiseMouse(e, action);
            }
        }

        internal void CallMouseDown(MouseEventArgs e) { this.OnMouseDown(e); }

        internal void CallMouseUp(MouseEventArgs e) { this.OnMouseUp(e); }

        internal void CallMouseMove(MouseEventArgs e) { this.OnMouseMove(e); }

        internal void CallMouseWheel(MouseEventArgs e) { this.OnMouseWheel(e); }

        internal void CallMouseEnter(EventArgs e) { this.OnMouseEnter(e); }

        internal void CallMouseLeave(EventArgs e) { this.OnMouseLeave(e); }

        internal void CallClick(EventArgs e) { this.OnClick(e); }

        internal void CallDoubleClick(EventArgs e) { this.OnDoubleClick(e); }

        internal void CallKeyDown(KeyEventArgs e) { this.OnKeyDown(e); }

        internal void CallKeyUp(KeyEventArgs e) { this.OnKeyUp(e); }

        internal void CallKeyPress(KeyPressEventArgs e) { this.OnKeyPress(e); }

        protected virtual void OnMouseDown(MouseEventArgs e)
        {
            this.SetValue(IsMouseDownProperty, true);
            if (this.MouseDown != null) this.MouseDown(this, e);
        }

        protected virtual void OnMouseUp(MouseEventArgs e)
        {
            this.SetValue(IsMouseDownProperty, false);
            if (this.MouseUp != null) this.MouseUp(this, e);
        }

        protected virtual void OnMouseMove(MouseEventArgs e)
        {
            if (this.MouseMove != null) this.MouseMove(this, e);
        }

        protected virtual void OnMouseWheel(MouseEventArgs e)
        {
            if (this.MouseWheel != null) this.MouseWheel(this, e);
        }

        protected virtual void OnMouseEnter(EventArgs e)
        {
            this.SetValue(IsMouseOverProperty, true);
            if (this.MouseEnter != null) this.MouseEnter(this, e);
        }

        protected virtual void OnMouseLeave(EventArgs e)
        {
            this.SetValue(IsMouseOverProperty, false);
            this.SetValue(IsMouseDownProperty, false);
            if (this.MouseLeave != null) this.MouseLeave(this, e);
        }

        protected virtual void OnClick(EventArgs e)
        {
            if (this.Click != null) this.Click(this, e);
        }

        protected virtual void OnDoubleClick(EventArgs e)
        {
            if (this.DoubleClick != null) this.DoubleClick(this, e);
        }

        protected virtual void OnKeyDown(KeyEventArgs e)
        {
            if (this.KeyDown != null) this.KeyDown(this, e);
        }

        protected virtual void OnKeyUp(KeyEventArgs e)
        {
            if (this.KeyUp != null) this.KeyUp(this, e);
        }

        protected virtual void OnKeyPress(KeyPressEventArgs e)
        {
            if (this.KeyPress != null) this.KeyPress(this, e);
        }

        public void PerformClick()
        {
            this.OnClick(EventArgs.Empty);
        }

        #endregion

        #region Styling

        /// <summary>The type whose theme settings and state manager the element takes.</summary>
        protected virtual Type ThemeEffectiveType
        {
            get { return this.GetType(); }
        }

        public virtual string ThemeRole
        {
            get { return this.ThemeEffectiveType.Name; }
        }

        public string VisualState
        {
            get { return this.visualState ?? this.ThemeRole; }
            set { this.visualState = value; }
        }

        public StyleSheet Style
        {
            get { return this.style; }
            set
            {
                this.style = value;
                if (value != null)
                {
                    value.Apply(this, false);
                }
            }
        }

        public virtual bool FallbackToDefaultTheme
        {
            get { return false; }
        }

        IStylableNode IStylableNode.Parent
        {
            get { return this.parent; }
        }

        IEnumerable<RadObject> IStylableNode.Children
        {
            get { return this.children.Cast<RadObject>(); }
        }

        void IStylableNode.ApplySettings(PropertySettingGroup group)
        {
            group.Apply(this);
        }

        Type IStylableNode.GetThemeEffectiveType()
        {
            return this.ThemeEffectiveType;
        }

        #endregion

        protected override void DisposeManagedResources()
        {
            foreach (RadElement child in this.children.ToList())
            {
                child.Dispose();
            }
            base.DisposeManagedResources();
        }
    }

    public class RadElementCollection : Collection<RadElement>
    {
        private readonly RadElement owner;

        public RadElementCollection(RadElement owner)
        {
            this.owner = owner;
        }

        public RadElement Owner
        {
            get { return this.owner; }
        }

        protected override void InsertItem(int index, RadElement item)
        {
            if (item.Parent != null && item.Parent != this.owner)
            {
                item.Parent.Children.Remove(item);
            }
            base.InsertItem(index, item);
            item.SetParent(this.owner);
            this.owner.OnChildrenChanged(item, true);
        }

        protected override void RemoveItem(int index)
        {
            RadElement item = this[index];
            base.RemoveItem(index);
            item.SetParent(null);
            this.owner.OnChildrenChanged(item, false);
        }

        protected override void SetItem(int index, RadElement item)
        {
            this.RemoveItem(index);
            this.InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (this.Count > 0)
            {
                this.RemoveItem(this.Count - 1);
            }
        }
    }

    /// <summary>The root of a control's element tree; it takes the font, colours and direction of the control.</summary>
    public class RootRadElement : RadElement
    {
        /// <summary>When set, the control takes the shape of its root element (a plain rectangle here).</summary>
        public bool ApplyShapeToControl { get; set; }

        public Control Control
        {
            get { return this.ElementTree == null ? null : this.ElementTree.Control; }
        }

        protected internal override object GetDefaultValue(RadProperty property)
        {
            Control control = this.Control;
            if (control != null)
            {
                if (property == FontProperty) return control.Font;
                if (property == ForeColorProperty) return control.ForeColor;
                if (property == RightToLeftProperty) return control.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
            }
            return base.GetDefaultValue(property);
        }
    }

    /// <summary>The element tree of a control: its root, layout, theme, focus and capture.</summary>
    public class ComponentThemableElementTree
    {
        private readonly Control control;
        private readonly RootRadElement rootElement = new RootRadElement();

        public ComponentThemableElementTree(Control control)
        {
            this.control = control;
            this.rootElement.ElementTree = this;
        }

        public Control Control
        {
            get { return this.control; }
        }

        public RootRadElement RootElement
        {
            get { return this.rootElement; }
        }

        /// <summary>Raised each time the style values of the tree's elements become stale.</summary>
        public int StyleVersion { get; private set; }

        /// <summary>When set, elements with no value of their own take the control's font and colours.</summary>
        public bool FallbackToControlDefault { get; set; }

        public RadElement FocusedElement { get; set; }

        public RadElement ItemCapture { get; set; }

        internal bool LayoutValid { get; set; }

        public string ThemeName
        {
            get
            {
                RadControl radControl = this.control as RadControl;
                return radControl == null ? null : radControl.ThemeName;
            }
        }

        /// <summary>Measures the root to the control's client size and arranges it there.</summary>
        public void UpdateLayout()
        {
            Size size = this.control == null ? Size.Empty : this.control.ClientSize;
            this.rootElement.Measure(size);
            this.rootElement.Arrange(new RectangleF(PointF.Empty, size));
            this.LayoutValid = true;
        }

        public void ApplyThemeToElementTree()
        {
            this.StyleVersion++;
            this.ApplyThemeToElement(this.rootElement, true);
        }

        public void ApplyThemeToElement(RadObject element)
        {
            this.ApplyThemeToElement(element, true);
        }

        /// <summary>Gives the element the style sheet registered for the control's theme and the element's role.</summary>
        public void ApplyThemeToElement(RadObject element, bool recursive)
        {
            IStylableElement stylable = element as IStylableElement;
            if (stylable != null && this.ThemeName != null)
            {
                StyleSheet sheet = ThemeResolutionService.GetStyleSheet(this.ThemeName, stylable.ThemeRole);
                if (sheet != null)
                {
                    stylable.Style = null;
                    stylable.Style = sheet;
                }
            }
            IStylableNode node = element as IStylableNode;
            if (recursive && node != null)
            {
                foreach (RadObject child in node.Children.ToList())
                {
                    this.ApplyThemeToElement(child, true);
                }
            }
        }
    }
}

namespace Telerik.WinControls.Layouts
{
    public static class LayoutUtils
    {
        /// <summary>Mirrors the rectangle from left to right inside the given area.</summary>
        public static RectangleF RTLTranslateNonRelative(RectangleF rect, RectangleF withinRect)
        {
            return new RectangleF(withinRect.Right - (rect.X - withinRect.X) - rect.Width, rect.Y, rect.Width, rect.Height);
        }
    }
}
