using System;
using System.Collections.ObjectModel;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The fill and stroke colours that a chart view gives its series in turn: the entries of the
    /// series' family when the palette has them, else the global entries.
    /// </summary>
    public class ChartPalette
    {
        public static readonly ChartPalette Empty = new ChartPalette();

        private readonly PaletteEntryCollection globalEntries;
        private readonly Collection<PaletteFamily> seriesEntries = new Collection<PaletteFamily>();

        public ChartPalette()
        {
            this.globalEntries = new PaletteEntryCollection(this);
        }

        public event EventHandler Changed;

        /// <summary>
        /// True for the palettes of KnownPalette; a view drops their entries from its series
        /// when its palette is cleared.
        /// </summary>
        public bool IsPredefined { get; set; }

        public PaletteEntryCollection GlobalEntries
        {
            get { return this.globalEntries; }
        }

        public Collection<PaletteFamily> SeriesEntries
        {
            get { return this.seriesEntries; }
        }

        /// <summary>
        /// The entry for the index-th series of a family, repeating the entries when there are
        /// fewer than series; null when the palette has none.
        /// </summary>
        public PaletteEntry GetEntry(string family, int index)
        {
            PaletteEntryCollection entries = this.globalEntries;
            foreach (PaletteFamily paletteFamily in this.seriesEntries)
            {
                if (paletteFamily.Name == family && paletteFamily.PaletteEntries.Count > 0)
                {
                    entries = paletteFamily.PaletteEntries;
                    break;
                }
            }
            return entries.Count == 0 || index < 0 ? null : entries[index % entries.Count];
        }

        public void OnChanged()
        {
            EventHandler handler = this.Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The look a series gives its selected points.
    /// </summary>
    public class ChartStyle
    {
        public ChartStyle(ChartSeries series)
        {
            this.Series = series;
        }

        public ChartSeries Series { get; private set; }
    }
}
