/*
 * Carries the LegendItem being shown and an optional replacement element that VisualItemCreating
 * handlers can supply.
 */
using System;

namespace Telerik.WinControls.UI
{
    public class LegendItemElementCreatingEventArgs:EventArgs
    {
        private LegendItem legendItem;
        private LegendItemElement itemElement;

        public LegendItemElementCreatingEventArgs(LegendItem legendItem)
        {
            this.legendItem = legendItem;
        }

        /// <summary>
        /// Left null, the legend builds a default LegendItemElement for the item.
        /// </summary>
        public LegendItemElement ItemElement
        {
            get
            {
                return itemElement;
            }
            set
            {
                itemElement = value;
            }
        }

        public LegendItem LegendItem
        {
            get
            {
                return this.legendItem;
            }
        }
    }
}
