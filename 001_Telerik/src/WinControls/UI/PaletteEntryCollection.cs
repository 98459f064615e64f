/*
 * Stores palette entries and tells an owning ChartPalette through OnChanged after every insert,
 * replace, remove or clear. The Add overloads build a PaletteEntry from colors and go through
 * Collection.Add, which calls InsertItem, so they notify as well.
 */
using System.Collections.ObjectModel;
using System.Drawing;

namespace Telerik.WinControls.UI
{
    public class PaletteEntryCollection : Collection<PaletteEntry>
    {
        /// <summary>
        /// Stays null with the parameterless constructor, and then no notifications are sent.
        /// </summary>
        ChartPalette owner = null;

        public PaletteEntryCollection() : base()
        {
        }

        public PaletteEntryCollection(ChartPalette owner) : base()
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, PaletteEntry item)
        {
            base.InsertItem(index, item);
            // Notifies only after the base call, so the owner sees the collection already changed.
            NotifyOwner();
        }

        protected override void ClearItems() 
        {
            base.ClearItems();
            // Notifies even when the collection was already empty.
            NotifyOwner();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            NotifyOwner();
        }

        protected override void SetItem(int index, PaletteEntry item)
        {
            base.SetItem(index, item);
            NotifyOwner();
        }

        private void NotifyOwner()
        {
            if (this.owner != null)
            {
                this.owner.OnChanged();
            }
        }

        public void Add(Color fill) 
        { 
            base.Add(new PaletteEntry(fill)); 
        }

        public void Add(Color fill, Color stroke ) 
        { 
            base.Add(new PaletteEntry(fill, stroke)); 
        }

        public void Add(Color fill, Color stroke, Color additionalFill) 
        { 
            base.Add(new PaletteEntry(fill, stroke, additionalFill)); 
        }

        public void Add(Color fill, Color stroke, Color additionalFill  ,Color additionalStroke) 
        { 
            base.Add(new PaletteEntry(fill, stroke, additionalFill, additionalStroke)); 
        }
    }
}
