/*
 * Holds the chart views of one host and keeps each view's Owner and area attachment in step with
 * membership. Views that enter through Add, Insert, the indexer setter or AddNew get the host as
 * Owner and have their area attached to them. Views that leave through removal, replacement or
 * Clear have their area detached and their Owner cleared.
 */
using System.Collections.ObjectModel;

namespace Telerik.WinControls.UI
{
    public class ChartViewCollection : Collection<ChartView>
    {
        private IChartViewHost owner;

        public ChartViewCollection(IChartViewHost owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Creates a view for the host, attaches its area, adds it through InsertItem and returns
        /// the same instance for further setup.
        /// </summary>
        public virtual ChartView AddNew()
        {
            ChartView newView = new ChartView(this.owner);
            newView.Owner = this.owner;
            newView.Area.Attach(newView);
            this.Add(newView);
            return newView;
        }

        public virtual ChartView AddNew(string viewName)
        {
            // The name is assigned after the view is already in the collection.
            ChartView newView = this.AddNew();
            newView.ViewName = viewName;
            return newView;
        } 

        protected override void InsertItem(int index, ChartView item)
        {
            base.InsertItem(index, item);
            // Owner is set before Attach, so the area is attached to a view that already knows its
            // host.
            item.Owner = this.owner;
            item.Area.Attach(item);
        }

        /// <summary>
        /// The replaced view's area is detached and it loses its Owner, and the new view's area
        /// is attached.
        /// </summary>
        protected override void SetItem(int index, ChartView item)
        {
            this[index].Area.Dettach();
            this[index].Owner = null;
            item.Owner = this.owner;
            base.SetItem(index, item);
            item.Area.Attach(item);
        }

        protected override void RemoveItem(int index)
        {
            // Detaches the view and clears its Owner while it can still be reached by index,
            // before the base removal.
            this[index].Area.Dettach();
            this[index].Owner = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Each view is detached and loses its Owner before the list is emptied, while the
            // views can still be read by index.
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Area.Dettach();
                this[i].Owner = null;
            }
            base.ClearItems();
        }

        public void AddRange(params ChartView[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                this.Add(items[i]);
            }
        }
    }
}
