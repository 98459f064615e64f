// Stand-in for the outside control framework (Telerik.WinControls): push, toggle, check-box and radio buttons.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.Enumerations
{
    public enum ToggleState
    {
        Off,
        On,
        Indeterminate
    }
}

namespace Telerik.WinControls.UI
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(ToggleState toggleState)
        {
            this.ToggleState = toggleState;
        }

        public ToggleState ToggleState { get; private set; }
    }

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    public class RadButtonBase : RadControl
    {
        private bool pressed;

        protected bool Pressed
        {
            get { return this.pressed; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                this.pressed = true;
                this.Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.pressed = false;
            this.Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            // A click may open a modal dialog before the mouse-up arrives: the button is drawn released first.
            this.pressed = false;
            this.Invalidate();
            base.OnClick(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.Invalidate();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Invalidate();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
            {
                this.OnClick(EventArgs.Empty);
            }
        }

        protected Color TextColor
        {
            get { return this.Enabled ? this.ForeColor : SystemColors.GrayText; }
        }
    }

    public class RadButton : RadButtonBase, IButtonControl
    {
        public DialogResult DialogResult { get; set; }

        public void NotifyDefault(bool value)
        {
        }

        public void PerformClick()
        {
            if (this.Enabled)
            {
                this.OnClick(EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Form form = this.FindForm();
            if (form != null && this.DialogResult != DialogResult.None)
            {
                form.DialogResult = this.DialogResult;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            using (Brush fill = new SolidBrush(this.Pressed ? Color.FromArgb(200, 220, 240) : Color.FromArgb(240, 240, 240)))
            using (Pen border = new Pen(this.Enabled ? Color.FromArgb(130, 130, 130) : Color.FromArgb(200, 200, 200)))
            {
                e.Graphics.FillRectangle(fill, r);
                e.Graphics.DrawRectangle(border, r);
            }
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle, this.TextColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    /// <summary>A button that keeps an on/off state; Checked, CheckState and ToggleState are one value.</summary>
    public class RadToggleButton : RadButtonBase
    {
        private ToggleState toggleState = ToggleState.Off;

        public event StateChangedEventHandler ToggleStateChanged;

        public ToggleState ToggleState
        {
            get { return this.toggleState; }
            set
            {
                if (this.toggleState == value)
                {
                    return;
                }
                this.toggleState = value;
                this.OnToggleStateChanged(new StateChangedEventArgs(value));
                this.Invalidate();
            }
        }

        public CheckState CheckState
        {
            get { return (CheckState)(int)this.toggleState; }
            set { this.ToggleState = (ToggleState)(int)value; }
        }

        public bool IsChecked
        {
            get { return this.toggleState == ToggleState.On; }
            set { this.ToggleState = value ? ToggleState.On : ToggleState.Off; }
        }

        protected virtual void OnToggleStateChanged(StateChangedEventArgs args)
        {
            if (this.ToggleStateChanged != null)
            {
                this.ToggleStateChanged(this, args);
            }
        }

        protected virtual bool CanToggle
        {
            get { return true; }
        }

        protected override void OnClick(EventArgs e)
        {
            if (this.CanToggle)
            {
                this.Toggle();
            }
            base.OnClick(e);
        }

        protected virtual void Toggle()
        {
            this.IsChecked = !this.IsChecked;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle box = new Rectangle(1, (this.Height - 13) / 2, 12, 12);
            this.DrawMark(e.Graphics, box);
            Rectangle text = new Rectangle(box.Right + 3, 0, Math.Max(0, this.Width - box.Right - 3), this.Height);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, text, this.TextColor, TextFormatFlags.VerticalCenter);
        }

        protected virtual void DrawMark(Graphics g, Rectangle box)
        {
            g.FillRectangle(Brushes.White, box);
            g.DrawRectangle(Pens.Gray, box);
            if (this.toggleState == ToggleState.On)
            {
                using (Pen pen = new Pen(this.TextColor, 2))
                {
                    g.DrawLines(pen, new[] { new Point(box.X + 2, box.Y + 6), new Point(box.X + 5, box.Y + 9), new Point(box.X + 10, box.Y + 3) });
                }
            }
            else if (this.toggleState == ToggleState.Indeterminate)
            {
                g.FillRectangle(Brushes.Gray, Rectangle.Inflate(box, -3, -3));
            }
        }
    }

    public class RadCheckBox : RadToggleButton
    {
        public bool Checked
        {
            get { return this.IsChecked; }
            set { this.IsChecked = value; }
        }

        /// <summary>A read-only box ignores the user's clicks; code may still set it.</summary>
        public bool ReadOnly { get; set; }

        protected override bool CanToggle
        {
            get { return !this.ReadOnly; }
        }
    }

    /// <summary>Radio buttons in one parent exclude each other, and a click never turns one off.</summary>
    public class RadRadioButton : RadToggleButton
    {
        protected override void Toggle()
        {
            this.IsChecked = true;
        }

        protected override void OnToggleStateChanged(StateChangedEventArgs args)
        {
            if (args.ToggleState == ToggleState.On && this.Parent != null)
            {
                foreach (Control sibling in this.Parent.Controls)
                {
                    RadRadioButton radio = sibling as RadRadioButton;
                    if (radio != null && radio != this)
                    {
                        radio.IsChecked = false;
                    }
                }
            }
            base.OnToggleStateChanged(args);
        }

        protected override void DrawMark(Graphics g, Rectangle box)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.FillEllipse(Brushes.White, box);
            g.DrawEllipse(Pens.Gray, box);
            if (this.IsChecked)
            {
                using (Brush dot = new SolidBrush(this.TextColor))
                {
                    g.FillEllipse(dot, Rectangle.Inflate(box, -3, -3));
                }
            }
        }
    }
}
