/*
 * Keeps the axes of one chart area in step with that area's child elements: each insert adds the
 * axis to the owner's Children, and each removal or clear takes it out. Purge removes each axis
 * that no series of the owner lists in its Axes and notifies the owner once per removed axis.
 * ResetDefaultAxis then clears a cartesian owner's default axes that are no longer in the
 * collection. IsAttached and GetRenderEnumerator use the same series scan to yield only the axes
 * some series uses, each one once. Get<T> filters the axes by runtime type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;

namespace Telerik.WinControls.UI
{
    public class ChartAxisCollection : Collection<Axis>
    {
        /// <summary>
        /// The area whose Children mirror this collection and whose Series decide which axes Purge
        /// keeps and IsAttached reports.
        /// </summary>
        private ChartArea owner;

        public ChartAxisCollection(ChartArea owner)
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

        /// <summary>
        /// Adds each item in order through Add, so each one also passes through InsertItem and
        /// joins the owner's Children. An empty array adds nothing.
        /// </summary>
        public void AddRange(params Axis[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                this.Add(items[i]);
            }
        }

        /// <summary>
        /// Starts from a copy of every axis and strikes out each one found in any series' Axes,
        /// which leaves only the axes no series uses. Example: with axes A, B and C and one series
        /// using A and C, only B is removed. With no series at all, every axis is removed. Removal
        /// goes through Remove, so RemoveItem also takes each axis out of the owner's Children, and
        /// the owner is told about each removed axis.
        /// </summary>
        public void Purge()
        {
            List<Axis> toRemove = new List<Axis>(this);
            if (this.owner.Series.Count > 0)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    for (int j = 0; j < owner.Series.Count; j++)
                    {
                        foreach (Axis axis in owner.Series[j].Axes)
                        {
                            if (axis == this[i])
                            {
                                toRemove.Remove(this[i]);
                                // Stops scanning this series once the axis is found. The outer
                                // loops still check the remaining series, and a second Remove of
                                // the same axis from the list finds nothing.
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                toRemove = new List<Axis>(this);
            }

            // Removes while walking the separate list rather than this collection, so the index
            // loop is not disturbed by items shifting as they are removed.
            for (int i = 0; i < toRemove.Count; i++)
            {
                this.Remove(toRemove[i]);
                this.owner.OnNotifyAxesCollectionChanged(toRemove[i]);
            }

            // Runs after all removals so the default axes are checked against the final contents.
            this.ResetDefaultAxis();
        }

        protected override void InsertItem(int index, Axis item)
        {
            base.InsertItem(index, item);
            this.owner.Children.Add(item);
        }

        protected override void RemoveItem(int index)
        {
            // Read before the base removal, because afterwards the index refers to a different
            // axis or lies past the end.
            UIChartElement cacheItem = this[index];

            this.owner.Children.Remove(cacheItem);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Children are detached while the items can still be read by index. The default axes
            // are reset only after the collection is empty, which clears them on a cartesian
            // owner.
            for (int i = 0; i < this.Count; i++)
            {
                this.owner.Children.Remove(this[i]);
            }
            base.ClearItems();
            this.ResetDefaultAxis();
        }

        /// <summary>
        /// Returns the axis at index cast to T, or null when it is of another type. An index out of
        /// range throws from the indexer.
        /// </summary>
        public T Get<T>(int index) where T : Axis
        {
            T cacheItem = this[index] as T;
            if (cacheItem != null)
            {
                return cacheItem;
            }
            return null;
        }

        /// <summary>
        /// Collects, in collection order, every axis that is a T. Returns an empty array when there
        /// are none.
        /// </summary>
        public T[] Get<T>() where T : Axis
        {
            List<T> axes = new List<T>();
            for (int i = 0; i < this.Count; i++)
            {
                T axis = this[i] as T;
                if (axis != null)
                {
                    axes.Add(axis);
                }
            }
            return axes.ToArray();
        }

        /// <summary>
        /// The whole list is built before the first item is yielded, so the scan runs when
        /// enumeration starts. An axis added twice is yielded once, at its first position, and only
        /// if some series uses it.
        /// </summary>
        public IEnumerator<Axis> GetRenderEnumerator()
        {
            List<Axis> axes = new List<Axis>(Count);
            
            for (int i = 0; i < this.Count; i++)
            {
                if (this.IsAttached(i) && !axes.Contains(this[i]))
                {
                    axes.Add(this[i]);
                }
            }
            
            for (int i = 0; i < axes.Count; ++i)
            {
                yield return axes[i];
            }
        }

        /// <summary>
        /// True when any series of the owner lists the axis at index among its Axes, compared with
        /// ==. False when the owner has no series.
        /// </summary>
        public bool IsAttached(int index)
        {
            for (int i = 0; i < this.owner.Series.Count; i++)
            {
                foreach (Axis axis in this.owner.Series[i].Axes)
                {
                    if (axis == this[index])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only a CartesianArea tracks default axes; for any other owner nothing happens. Each
        /// default that is no longer in the collection is set to null, so the area does not keep a
        /// removed axis as its first or second axis.
        /// </summary>
        private void ResetDefaultAxis()
        {
            if (this.Owner is CartesianArea)
            {
                CartesianArea area = this.Owner as CartesianArea;
                if (!this.Contains(area.firstAxis))
                {
                    area.firstAxis = null;
                }
                if (!this.Contains(area.secondAxis))
                {
                    area.secondAxis = null;
                }
            }
        }
    }
}
