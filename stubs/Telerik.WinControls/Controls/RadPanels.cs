// Stand-in for the outside control framework (Telerik.WinControls): panel, track bar, page view and message box.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>The main element of a panel: a fill (child 0) and a border (child 1).</summary>
    public class RadPanelElement : LightVisualElement
    {
        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            this.Children.Add(new FillPrimitive());
            this.Children.Add(new BorderPrimitive());
        }
    }

    /// <summary>A container with a border; its background colour and image show through the fill.</summary>
    public class RadPanel : RadControl
    {
        private RadPanelElement panelElement;

        protected override void CreateChildItems(RadElement parent)
        {
            base.CreateChildItems(parent);
            this.panelElement = new RadPanelElement();
            parent.Children.Add(this.panelElement);
        }

        public RadPanelElement PanelElement
        {
            get { return this.panelElement; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.panelElement.Text = this.Text;
        }
    }

    public enum TickStyles
    {
        None,
        TopLeft,
        BottomRight,
        Both
    }

    /// <summary>A track with a thumb the user drags or clicks to pick a value between Minimum and Maximum.</summary>
    public class RadTrackBar : RadControl
    {
        private float minimum;
        private float maximum = 10;
        private float value;
        private bool dragging;

        public RadTrackBar()
        {
            this.TickStyle = TickStyles.Both;
            this.SmallTickFrequency = 1;
        }

        public event EventHandler ValueChanged;

        public float Minimum
        {
            get { return this.minimum; }
            set { this.minimum = value; this.Value = this.value; this.Invalidate(); }
        }

        public float Maximum
        {
            get { return this.maximum; }
            set { this.maximum = value; this.Value = this.value; this.Invalidate(); }
        }

        public float Value
        {
            get { return this.value; }
            set
            {
                float clamped = Math.Max(this.minimum, Math.Min(this.maximum, value));
                if (clamped != this.value)
                {
                    this.value = clamped;
                    this.Invalidate();
                    if (this.ValueChanged != null)
                    {
                        this.ValueChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public TickStyles TickStyle { get; set; }

        public int SmallTickFrequency { get; set; }

        private RectangleF Track
        {
            get { return new RectangleF(8, this.Height / 2f - 2, Math.Max(1, this.Width - 16), 4); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.dragging = e.Button == MouseButtons.Left;
            this.MoveTo(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.MoveTo(e.X);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.MoveTo(e.X);
            this.dragging = false;
            base.OnMouseUp(e);
        }

        private void MoveTo(int x)
        {
            if (this.dragging)
            {
                RectangleF track = this.Track;
                this.Value = this.minimum + (this.maximum - this.minimum) * Math.Max(0, Math.Min(1, (x - track.X) / track.Width));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            RectangleF track = this.Track;
            e.Graphics.FillRectangle(SystemBrushes.ControlDark, track);
            float range = this.maximum - this.minimum;
            if (this.TickStyle != TickStyles.None && range > 0 && this.SmallTickFrequency > 0 && range / this.SmallTickFrequency <= track.Width / 2)
            {
                for (float tick = this.minimum; tick <= this.maximum; tick += this.SmallTickFrequency)
                {
                    float x = track.X + track.Width * (tick - this.minimum) / range;
                    e.Graphics.DrawLine(SystemPens.ControlDark, x, track.Bottom + 4, x, track.Bottom + 7);
                }
            }
            float thumb = range > 0 ? track.X + track.Width * (this.value - this.minimum) / range : track.X;
            RectangleF thumbRect = new RectangleF(thumb - 4, track.Y - 6, 8, 16);
            e.Graphics.FillRectangle(this.Enabled ? SystemBrushes.Highlight : SystemBrushes.GrayText, thumbRect);
        }
    }

    /// <summary>The tab of a page in the page view's strip.</summary>
    public class RadPageViewItem : LightVisualElement
    {
        public RadPageViewItem(RadPageViewPage page)
        {
            this.Page = page;
            this.Text = page.Text;
            this.Padding = new Padding(8, 4, 8, 4);
            this.DrawBorder = true;
            this.DrawFill = true;
        }

        public RadPageViewPage Page { get; private set; }
    }

    public class RadPageViewPage : Panel
    {
        private RadPageViewItem item;

        public RadPageViewItem Item
        {
            get { return this.item ?? (this.item = new RadPageViewItem(this)); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Item.Text = this.Text;
        }
    }

    public class RadPageViewPageCollection : Collection<RadPageViewPage>
    {
        private readonly RadPageView owner;

        internal RadPageViewPageCollection(RadPageView owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, RadPageViewPage item)
        {
            base.InsertItem(index, item);
            this.owner.OnPageAdded(index, item);
        }

        protected override void RemoveItem(int index)
        {
            RadPageViewPage page = this[index];
            base.RemoveItem(index);
            this.owner.OnPageRemoved(page);
        }
    }

    /// <summary>Pages with a strip of tabs: clicking a tab shows its page. A collapsed tab hides its page from the strip.</summary>
    public class RadPageView : RadControl
    {
        private const int StripHeight = 26;
        private readonly RadPageViewPageCollection pages;
        private StackLayoutElement strip;
        private RadPageViewPage selectedPage;

        public RadPageView()
        {
            this.pages = new RadPageViewPageCollection(this);
        }

        public event EventHandler SelectedPageChanged;

        protected override void CreateChildItems(RadElement parent)
        {
            base.CreateChildItems(parent);
            this.strip = new StackLayoutElement { StretchVertically = false, MaxSize = new Size(0, StripHeight) };
            parent.Children.Add(this.strip);
        }

        public RadPageViewPageCollection Pages
        {
            get { return this.pages; }
        }

        public RadPageViewPage SelectedPage
        {
            get { return this.selectedPage; }
            set
            {
                if (this.selectedPage == value)
                {
                    return;
                }
                this.selectedPage = value;
                foreach (RadPageViewPage page in this.pages)
                {
                    page.Visible = page == value;
                    page.Item.BackColor = page == value ? SystemColors.Window : SystemColors.Control;
                }
                if (this.SelectedPageChanged != null)
                {
                    this.SelectedPageChanged(this, EventArgs.Empty);
                }
            }
        }

        internal void OnPageAdded(int index, RadPageViewPage page)
        {
            page.Bounds = new Rectangle(0, StripHeight, this.Width, Math.Max(0, this.Height - StripHeight));
            page.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            page.Visible = false;
            this.Controls.Add(page);
            this.strip.Children.Insert(index, page.Item);
            page.Item.Click += this.OnItemClick;
            if (this.selectedPage == null)
            {
                this.SelectedPage = page;
            }
        }

        internal void OnPageRemoved(RadPageViewPage page)
        {
            this.Controls.Remove(page);
            this.strip.Children.Remove(page.Item);
            page.Item.Click -= this.OnItemClick;
            if (this.selectedPage == page)
            {
                this.selectedPage = null;
                this.SelectedPage = this.pages.Count > 0 ? this.pages[0] : null;
            }
        }

        private void OnItemClick(object sender, EventArgs e)
        {
            this.SelectedPage = ((RadPageViewItem)sender).Page;
        }
    }

    public enum RadMessageIcon
    {
        None,
        Info,
        Question,
        Exclamation,
        Error
    }

    /// <summary>Message boxes in the framework's theme (shown as the system's message box here).</summary>
    public static class RadMessageBox
    {
        private static string themeName;

        public static string ThemeName
        {
            get { return themeName; }
        }

        public static void SetThemeName(string name)
        {
            themeName = name;
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            MessageBoxIcon[] icons = { MessageBoxIcon.None, MessageBoxIcon.Information, MessageBoxIcon.Question, MessageBoxIcon.Exclamation, MessageBoxIcon.Error };
            return MessageBox.Show(text, caption, buttons, icons[(int)icon]);
        }
    }
}
