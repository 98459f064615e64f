// Stand-in for the outside control framework (Telerik.WinControls): context menus. Before it opens, a RadContextMenu
// raises OnDropDownOpening (which may cancel); it then shows its visible items and their submenus, and a chosen item
// raises Click.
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

        /// <summary>The items of the item's submenu.</summary>
        public RadItemOwnerCollection Items { get; } = new RadItemOwnerCollection();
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

        public void Show(Control control, Point location)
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
            // The menu is drawn as a Windows Forms ContextMenuStrip, built anew on each showing,
            // instead of the framework's own themed drop-down. Only each item's text, enabled and
            // checked state, visibility, submenu and Click carry over to it.
            this.strip = new ContextMenuStrip();
            AddEntries(this.strip.Items, this.items);
            this.strip.Show(control, location);
        }

        private static void AddEntries(ToolStripItemCollection entries, RadItemOwnerCollection items)
        {
            foreach (RadMenuItemBase item in items)
            {
                if (item.Visibility != ElementVisibility.Visible)
                {
                    continue;
                }
                if (item is RadMenuSeparatorItem)
                {
                    entries.Add(new ToolStripSeparator());
                    continue;
                }
                RadMenuItem menuItem = item as RadMenuItem;
                ToolStripMenuItem entry = new ToolStripMenuItem(item.Text) { Enabled = item.Enabled, Checked = menuItem != null && menuItem.IsChecked };
                entry.Click += delegate { item.PerformClick(); };
                entries.Add(entry);
                if (menuItem != null)
                {
                    AddEntries(entry.DropDownItems, menuItem.Items);
                }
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
