/*
 * Pairs a name with a collection of palette entries. Only the constructor that takes a
 * ChartPalette links the collection to that palette, so that its changes reach the palette.
 */
namespace Telerik.WinControls.UI
{
    public class PaletteFamily
    {
        private string name = null;

        private PaletteEntryCollection paletteEntries = null;

        public PaletteFamily()
        {
            // The collection built here has no owner, so edits to it notify no palette.
            this.paletteEntries = new PaletteEntryCollection();
        }

        public PaletteFamily(string name)
            : this()
        {
            this.name = name;
        }

        /// <summary>
        /// Does not chain to this(), because it builds its own collection bound to chartPalette.
        /// </summary>
        public PaletteFamily(string name, ChartPalette chartPalette)
        {
            this.paletteEntries = new PaletteEntryCollection(chartPalette);
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name != value)
                {
                    this.name = value;
                }
            }
        }

        /// <summary>
        /// Read-only; callers edit the returned collection rather than replace it.
        /// </summary>
        public PaletteEntryCollection PaletteEntries
        {
            get { return this.paletteEntries; }
        }
    }   
}
