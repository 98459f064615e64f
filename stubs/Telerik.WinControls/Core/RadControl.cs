// Stand-in for the outside control framework (Telerik.WinControls): the base of the framework's controls. A RadControl
// builds its element tree (CreateChildItems), lays it out to its client size, calls OnLoad once when it first loads,
// paints the tree, and routes the mouse to the element under the pointer (or the capturing one) and the keyboard to the
// focused element.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Paint;

namespace Telerik.WinControls
{
    [Flags]
    public enum GestureType
    {
        None = 0,
        Zoom = 1,
        Pan = 2,
        Rotate = 4,
        TwoFingerTap = 8,
        PressAndTap = 16
    }

    public class GestureEventArgs : EventArgs
    {
        public GestureType GestureType { get; set; }

        public Point Location { get; set; }

        public bool IsBegin { get; set; }

        public bool IsEnd { get; set; }

        public bool Handled { get; set; }
    }

    public class ZoomGestureEventArgs : GestureEventArgs
    {
        public double ZoomFactor { get; set; }

        public Point Center { get; set; }
    }

    public class RotateGestureEventArgs : GestureEventArgs
    {
        /// <summary>The angle turned, in radians.</summary>
        public double Angle { get; set; }
    }

    public class PanGestureEventArgs : GestureEventArgs
    {
        public Size Offset { get; set; }

        public Size Velocity { get; set; }
    }

    public class PressAndTapGestureEventArgs : GestureEventArgs
    {
        public Size Delta { get; set; }
    }

    /// <summary>How a control treats input: the element that captures the mouse, and the tool tips of elements.</summary>
    public class ComponentInputBehavior
    {
        private readonly ComponentThemableElementTree tree;
        private readonly ToolTip toolTip = new ToolTip();
        private bool showItemToolTips = true;

        public ComponentInputBehavior(ComponentThemableElementTree tree)
        {
            this.tree = tree;
        }

        public RadElement ItemCapture
        {
            get { return this.tree.ItemCapture; }
            set { this.tree.ItemCapture = value; }
        }

        public bool ShowItemToolTips
        {
            get { return this.showItemToolTips; }
            set { this.showItemToolTips = value; }
        }

        internal void ShowToolTip(RadElement element)
        {
            string text = element == null || !this.showItemToolTips ? null : element.ToolTipText;
            this.toolTip.SetToolTip(this.tree.Control, text);
        }
    }

    public class RadControl : Control, ISupportInitialize
    {
        private static float dpiScale;
        private readonly ComponentThemableElementTree elementTree;
        private readonly ComponentInputBehavior behavior;
        private string themeName;
        private RadElement mouseOverElement;
        private RadElement mouseDownElement;

        public RadControl()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.elementTree = new ComponentThemableElementTree(this);
            this.behavior = new ComponentInputBehavior(this.elementTree);
            this.CreateChildItems(this.elementTree.RootElement);
        }

        [Browsable(false)]
        public ComponentThemableElementTree ElementTree
        {
            get { return this.elementTree; }
        }

        [Browsable(false)]
        public RootRadElement RootElement
        {
            get { return this.elementTree.RootElement; }
        }

        [Browsable(false)]
        public ComponentInputBehavior Behavior
        {
            get { return this.behavior; }
        }

        /// <summary>The name of the theme the control is drawn with; a change re-applies the registered styles.</summary>
        public string ThemeName
        {
            get { return this.themeName; }
            set
            {
                if (this.themeName == value)
                {
                    return;
                }
                this.themeName = value;
                this.OnThemeChanged();
                this.elementTree.ApplyThemeToElementTree();
            }
        }

        public virtual bool ShowItemToolTips
        {
            get { return this.behavior.ShowItemToolTips; }
            set { this.behavior.ShowItemToolTips = value; }
        }

        [Browsable(false)]
        public bool IsLoaded { get; private set; }

        [Browsable(false)]
        public bool IsDesignMode
        {
            get { return this.DesignMode; }
        }

        [Browsable(false)]
        public GestureType EnabledGestures { get; private set; }

        public void EnableGesture(GestureType gestureType)
        {
            this.EnabledGestures |= gestureType;
        }

        public void DisableGesture(GestureType gestureType)
        {
            this.EnabledGestures &= ~gestureType;
        }

        public RadElement GetChildAt(int index)
        {
            return this.RootElement.GetChildAt(index);
        }

        /// <summary>The size scaled from 96 dpi to the screen's resolution.</summary>
        public Size GetDpiScaledSize(Size size)
        {
            if (dpiScale == 0)
            {
                try
                {
                    using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        dpiScale = g.DpiX / 96f;
                    }
                }
                catch (Exception)
                {
                    dpiScale = 1;
                }
            }
            return new Size((int)(size.Width * dpiScale), (int)(size.Height * dpiScale));
        }

        protected virtual void CreateChildItems(RadElement parent)
        {
        }

        protected virtual void OnThemeChanged()
        {
        }

        /// <summary>Called once, when the element tree is first laid out.</summary>
        protected virtual void OnLoad(Size desiredSize)
        {
        }

        /// <summary>Lays out the element tree and loads it, if that has not happened yet.</summary>
        public void LoadElementTree()
        {
            this.LoadElementTree(this.ClientSize);
        }

        public void LoadElementTree(Size desiredSize)
        {
            if (this.IsLoaded)
            {
                return;
            }
            this.IsLoaded = true;
            this.elementTree.UpdateLayout();
            this.OnLoad(desiredSize);
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            this.LoadElementTree();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (this.IsLoaded)
            {
                this.elementTree.UpdateLayout();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.LoadElementTree();
            if (!this.elementTree.LayoutValid)
            {
                this.elementTree.UpdateLayout();
            }
            this.RootElement.Paint(new RadGdiGraphics(e.Graphics), e.ClipRectangle, 0, new SizeF(1, 1), false);
        }

        private RadElement ElementAt(Point point)
        {
            if (!this.elementTree.LayoutValid)
            {
                this.elementTree.UpdateLayout();
            }
            return this.RootElement.ElementFromPoint(point);
        }

        private RadElement MouseTarget(Point point)
        {
            return this.elementTree.ItemCapture ?? this.ElementAt(point);
        }

        private void SetMouseOver(RadElement element)
        {
            if (element == this.mouseOverElement)
            {
                return;
            }
            if (this.mouseOverElement != null)
            {
                this.mouseOverElement.CallMouseLeave(EventArgs.Empty);
            }
            this.mouseOverElement = element;
            if (element != null)
            {
                element.CallMouseEnter(EventArgs.Empty);
            }
            this.behavior.ShowToolTip(element);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.SetMouseOver(this.ElementAt(e.Location));
            RadElement target = this.MouseTarget(e.Location);
            if (target != null)
            {
                target.RaiseMouse(e, (el, a) => el.CallMouseMove(a));
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.SetMouseOver(null);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.mouseDownElement = this.MouseTarget(e.Location);
            if (this.mouseDownElement != null)
            {
                this.mouseDownElement.RaiseMouse(e, (el, a) => el.CallMouseDown(a));
            }
        }

        /// <summary>An element is clicked when the button goes down and up over it.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            RadElement target = this.MouseTarget(e.Location);
            if (target != null)
            {
                target.RaiseMouse(e, (el, a) => el.CallMouseUp(a));
            }
            RadElement pressed = this.mouseDownElement;
            this.mouseDownElement = null;
            if (pressed != null && pressed == this.ElementAt(e.Location) && e.Button == MouseButtons.Left)
            {
                pressed.CallClick(EventArgs.Empty);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            RadElement target = this.MouseTarget(e.Location);
            if (target != null)
            {
                target.CallDoubleClick(e);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            RadElement target = this.elementTree.FocusedElement ?? this.MouseTarget(e.Location);
            if (target != null)
            {
                target.RaiseMouse(e, (el, a) => el.CallMouseWheel(a));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (this.elementTree.FocusedElement != null)
            {
                this.elementTree.FocusedElement.CallKeyDown(e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (this.elementTree.FocusedElement != null)
            {
                this.elementTree.FocusedElement.CallKeyUp(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (this.elementTree.FocusedElement != null)
            {
                this.elementTree.FocusedElement.CallKeyPress(e);
            }
        }
    }
}

namespace Telerik.WinControls.UI
{
    public class RadForm : Form, ISupportInitialize
    {
        private readonly ComponentThemableElementTree elementTree;
        private string themeName;

        public RadForm()
        {
            this.elementTree = new ComponentThemableElementTree(this);
        }

        public string ThemeName
        {
            get { return this.themeName; }
            set
            {
                if (this.themeName != value)
                {
                    this.themeName = value;
                    this.OnThemeChanged();
                }
            }
        }

        public RootRadElement RootElement
        {
            get { return this.elementTree.RootElement; }
        }

        protected virtual void OnThemeChanged()
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace Telerik.WinControls.Themes
{
    /// <summary>A theme component the designer places on a form; it only names the theme.</summary>
    public class Windows8Theme : Component
    {
    }

    public class TelerikMetroBlueTheme : Component
    {
    }
}
