// Stand-in for the outside control framework (Telerik.WinControls): text box, drop-down list and group box.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI.Data;

namespace Telerik.WinControls.UI.Data
{
    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int position)
        {
            this.Position = position;
        }

        public int Position { get; private set; }
    }

    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);
}

namespace Telerik.WinControls.UI
{
    /// <summary>A text box; the editing is done by a plain TextBox that fills the control.</summary>
    public class RadTextBoxControl : RadControl
    {
        /// <summary>
        /// This stub does its editing in a hosted WinForms TextBox; Telerik's RadTextBoxControl
        /// draws and edits its text itself, without one.
        /// </summary>
        private readonly TextBox textBox = new TextBox();

        public RadTextBoxControl()
        {
            this.textBox.BorderStyle = BorderStyle.FixedSingle;
            this.textBox.Dock = DockStyle.Fill;
            this.textBox.TextChanged += delegate { base.Text = this.textBox.Text; };
            this.Controls.Add(this.textBox);
        }

        public override string Text
        {
            get { return this.textBox.Text; }
            set { this.textBox.Text = value; }
        }

        public bool IsReadOnly
        {
            get { return this.textBox.ReadOnly; }
            set { this.textBox.ReadOnly = value; }
        }

        public bool Multiline
        {
            get { return this.textBox.Multiline; }
            set { this.textBox.Multiline = value; }
        }

        public int MaxLength
        {
            get { return this.textBox.MaxLength; }
            set { this.textBox.MaxLength = value; }
        }
    }

    public class RadListDataItem
    {
        public RadListDataItem(string text, object value)
        {
            this.Text = text;
            this.Value = value;
        }

        public string Text { get; set; }

        public object Value { get; set; }

        public override string ToString()
        {
            return this.Text;
        }
    }

    public class RadListDataItemCollection : Collection<RadListDataItem>
    {
        private readonly ComboBox box;

        internal RadListDataItemCollection(ComboBox box)
        {
            this.box = box;
        }

        protected override void InsertItem(int index, RadListDataItem item)
        {
            base.InsertItem(index, item);
            this.box.Items.Insert(index, item);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            this.box.Items.RemoveAt(index);
        }

        protected override void SetItem(int index, RadListDataItem item)
        {
            base.SetItem(index, item);
            this.box.Items[index] = item;
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            this.box.Items.Clear();
        }
    }

    /// <summary>A list to pick one item from; SelectedIndexChanged is raised for the user's picks and for code's.</summary>
    public class RadDropDownList : RadControl
    {
        private readonly ComboBox box = new ComboBox();
        private readonly RadListDataItemCollection items;

        public RadDropDownList()
        {
            this.box.DropDownStyle = ComboBoxStyle.DropDownList;
            this.box.Dock = DockStyle.Fill;
            this.items = new RadListDataItemCollection(this.box);
            this.box.SelectedIndexChanged += delegate
            {
                if (this.SelectedIndexChanged != null)
                {
                    this.SelectedIndexChanged(this, new PositionChangedEventArgs(this.box.SelectedIndex));
                }
            };
            this.Controls.Add(this.box);
        }

        public event PositionChangedEventHandler SelectedIndexChanged;

        public RadListDataItemCollection Items
        {
            get { return this.items; }
        }

        public int SelectedIndex
        {
            get { return this.box.SelectedIndex; }
            set { this.box.SelectedIndex = value; }
        }

        public RadListDataItem SelectedItem
        {
            get { return this.box.SelectedIndex < 0 ? null : this.items[this.box.SelectedIndex]; }
        }
    }

    /// <summary>The group box's element tree: a header, and a content part whose fill and border paint the frame.</summary>
    public class GroupBoxElement : RadElement
    {
        public GroupBoxElement()
        {
            RadElement content = new RadElement();
            content.Children.Add(new FillPrimitive());
            content.Children.Add(new BorderPrimitive());
            this.Children.Add(new RadElement());
            this.Children.Add(content);
            // The group box paints its frame itself, from the border's colours.
            content.Visibility = ElementVisibility.Hidden;
        }

        public BorderPrimitive Border
        {
            get { return (BorderPrimitive)this.Children[1].Children[1]; }
        }
    }

    public class RadGroupBox : RadControl
    {
        private readonly GroupBoxElement groupBoxElement = new GroupBoxElement();

        public RadGroupBox()
        {
            this.RootElement.Children.Add(this.groupBoxElement);
            this.Padding = new Padding(2, 18, 2, 2);
        }

        public GroupBoxElement GroupBoxElement
        {
            get { return this.groupBoxElement; }
        }

        /// <summary>The header is the control's text.</summary>
        public string HeaderText
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            BorderPrimitive border = this.groupBoxElement.Border;
            Size header = TextRenderer.MeasureText(this.Text, this.Font);
            int top = header.Height / 2;
            Rectangle frame = new Rectangle(0, top, this.Width - 1, this.Height - top - 1);
            using (Pen pen = new Pen(border.ForeColor))
            {
                e.Graphics.DrawRectangle(pen, frame);
            }
            using (Pen topPen = new Pen(border.TopColor, 2))
            {
                e.Graphics.DrawLine(topPen, frame.Left, frame.Top, frame.Right, frame.Top);
            }
            Rectangle headerBox = new Rectangle(8, 0, header.Width + 4, header.Height);
            using (Brush back = new SolidBrush(this.BackColor))
            {
                e.Graphics.FillRectangle(back, headerBox);
            }
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, headerBox, this.ForeColor, TextFormatFlags.HorizontalCenter);
        }
    }
}
