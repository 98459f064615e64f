/*
 * Keeps the area's annotation list and the area's child elements in step. Every insert also adds
 * the annotation to the owning area's Children, and every removal or clear takes it out of them
 * again.
 */
using System.Collections.ObjectModel;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The annotations of an area; each one joins the area's children and so its model.
    /// </summary>
    public class ChartAnnotationCollection : Collection<ChartAnnotation>
    {
        private readonly ChartArea owner;

        public ChartAnnotationCollection(ChartArea owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, ChartAnnotation item)
        {
            base.InsertItem(index, item);
            this.owner.Children.Add(item);
        }

        protected override void RemoveItem(int index)
        {
            ChartAnnotation item = this[index];
            base.RemoveItem(index);
            this.owner.Children.Remove(item);
        }

        protected override void ClearItems()
        {
            // Children are detached before the base clear, while the items can still be
            // enumerated; clearing first would leave nothing to remove.
            foreach (ChartAnnotation item in this)
            {
                this.owner.Children.Remove(item);
            }
            base.ClearItems();
        }
    }
}
