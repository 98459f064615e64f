// Stand-in for the outside control framework (Telerik.WinControls): context menus. Before it opens, a RadContextMenu
// raises OnDropDownOpening (which may cancel); it then shows its visible items, and a chosen item raises Click.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadMenuItemBase : LightVisualElement
    {
    }

    public class RadMenuItem : RadMenuItemBase
    {
        public RadMenuItem()
        {
        }

        public RadMenuItem(string text)
        {
            this.Text = text;
        }

        public bool IsChecked { get; set; }
    }

    public class RadMenuSeparatorItem : RadMenuItemBase
    {
    }

    public class RadItemOwnerCollection : Collection<RadMenuItemBase>
    {
    }

    public class RadContextMenu : Component
    {
        private readonly RadItemOwnerCollection items = new RadItemOwnerCollection();
        private ContextMenuStrip strip;

        public event CancelEventHandler DropDownOpening;

        public RadItemOwnerCollection Items
        {
            get { return this.items; }
        }

        /// <summary>True while the menu is shown.</summary>
        public bool IsOpen
        {
            get { return this.strip != null && this.strip.Visible; }
        }

        public void Show(Control control, Point location)
        {
            this.Show(control, location, false);
        }

        public void Show(Point screenLocation)
        {
            this.Show(null, screenLocation, true);
        }

        private void Show(Control control, Point location, bool screen)
        {
            CancelEventArgs args = new CancelEventArgs();
            this.OnDropDownOpening(args);
            if (args.Cancel)
            {
                return;
            }
            if (this.strip != null)
            {
                this.strip.Dispose();
            }
            this.strip = new ContextMenuStrip();
            foreach (RadMenuItemBase item in this.items)
            {
                if (item.Visibility != ElementVisibility.Visible)
                {
                    continue;
                }
                if (item is RadMenuSeparatorItem)
                {
                    this.strip.Items.Add(new ToolStripSeparator());
                    continue;
                }
                RadMenuItem menuItem = item as RadMenuItem;
                ToolStripMenuItem entry = new ToolStripMenuItem(item.Text) { Enabled = item.Enabled, Checked = menuItem != null && menuItem.IsChecked };
                entry.Click += delegate { item.PerformClick(); };
                this.strip.Items.Add(entry);
            }
            if (screen)
            {
                this.strip.Show(location);
            }
            else
            {
                this.strip.Show(control, location);
            }
        }

        protected virtual void OnDropDownOpening(CancelEventArgs args)
        {
            if (this.DropDownOpening != null)
            {
                this.DropDownOpening(this, args);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.strip != null)
            {
                this.strip.Dispose();
                this.strip = null;
            }
            base.Dispose(disposing);
        }
    }
}
