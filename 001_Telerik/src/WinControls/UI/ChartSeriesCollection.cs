/*
 * Keeps the series of one chart area among the owner's Children and has the owner refresh its
 * series visual state after each insert and each removal, purging unused axes of a cartesian area
 * when a series is removed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Telerik.WinControls.UI
{
    public class ChartSeriesCollection : Collection<ChartSeries>
    {
        private ChartArea owner;

        public ChartSeriesCollection(ChartArea owner)
        {
            this.owner = owner;
        }

        public ChartArea Owner
        {
            get
            {
                return this.owner;
            }
        }

        protected override void InsertItem(int index, ChartSeries item)
        {
            base.InsertItem(index, item);
            this.owner.Children.Add(item);
            // Runs after the series is both in the collection and a child, so the owner sees the
            // updated series.
            this.Owner.EnsureSeriesVisualState();
        }

        protected override void RemoveItem(int index)
        {
            ChartSeries cacheItem = this[index];

            this.owner.Children.Remove(cacheItem);
            base.RemoveItem(index);

            // Removing a series from a cartesian area that has more than two axes purges the axes
            // no remaining series uses. With two axes or fewer, every axis is kept.
            if (this.owner is CartesianArea && this.owner.Axes.Count > 2)
            {
                this.owner.Axes.Purge();
            }

            this.Owner.EnsureSeriesVisualState();
        }

        /// <summary>
        /// Only detaches the children. Unlike RemoveItem, it neither purges axes nor refreshes the
        /// owner's visual state.
        /// </summary>
        protected override void ClearItems()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this.owner.Children.Remove(this[i]);
            }
            base.ClearItems();
        }

        public void AddRange(params ChartSeries[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                this.Add(items[i]);
            }
        }
    }
}
