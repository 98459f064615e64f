namespace Telerik.WinControls.UI
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Represents a collection of still indicators.
	/// </summary>
	public class ChartStillIndicatorCollection: IList<ChartStillIndicator>
    {
		/// <summary>
		/// Indicators are kept in insertion order, which is also drawing order. Lookups by name
		/// return the first match.
		/// </summary>
		List<ChartStillIndicator> innerList;

		/// <summary>
		/// Initializes an instance of the ChartStillIndicatorCollection class.
		/// </summary>
		public ChartStillIndicatorCollection()
		{
			this.innerList = new List<ChartStillIndicator>();
		}

		#region IList<ChartStillIndicator> Members

        /// <summary>
        /// Searches for the specified object and returns the zero-based index of the first occurrence within the entire System.Collections.Generic.List(Of T).
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
		public int IndexOf(ChartStillIndicator item)
		{
			return this.innerList.IndexOf(item);
		}
        /// <summary>
        /// Returns the zero-based index of the first indicator with the specified name, or -1 if there is none.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int IndexOf(string name)
        {
            // Linear scan. Returns the first match when names repeat.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Inserts an element into the System.Collections.Generic.List(Of T) at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
		public void Insert(int index, ChartStillIndicator item)
		{
			// Insert rejects null items, null or empty names, and names already present. The
			// empty-name case also raises ArgumentNullException.
			if( item == null)
			{
                throw new ArgumentNullException("Cannot add null items to the collection.");
			}
            if (String.IsNullOrEmpty(item.Name))
            {
                throw new ArgumentNullException("Still indicator added to the collection must have a valid, non-empty name");
            }
            if (this[item.Name] != null)
            {
                throw new ArgumentException("The collection alread contains element with the same name" + item.Name);
            }
            // index follows List<T>.Insert rules: 0..Count inclusive, otherwise
            // ArgumentOutOfRangeException.
            this.innerList.Insert(index, item);
		}

        /// <summary>
        /// Removes the System.Collections.Generic.List(Of T) item at the specified index.
        /// </summary>
        /// <param name="index"></param>
		public void RemoveAt(int index)
		{
			this.innerList.RemoveAt(index);
		}

        /// <summary>
        /// Gets or sets the indicator at the specified index.
        /// </summary>
		public ChartStillIndicator this[int index]
		{
			get
			{
				return this.innerList[index];
			}
			set
			{
				// The index setter replaces the item without any name checks.
				this.innerList[index] = value;
			}
		}
        /// <summary>
        /// Gets or sets the indicator with the specified name.
        /// </summary>
		public ChartStillIndicator this[string name]
		{
			get
			{
                // Returns null when no indicator has the name. Insert relies on this for its
                // duplicate check.
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Name == name)
                    {
                        return this[i];
                    }
                }
                return null;
                
			}
            set
            {
                // Replaces only the first match. When no indicator has the name, the set does
                // nothing.
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Name == name)
                    {
                        this[i] = value;
                        break;
                    }
                }
            }
		}

        /// <summary>
        /// Adds an object to the end of the System.Collections.Generic.List(Of T).
        /// </summary>
        /// <param name="item"></param>
		public void Add(ChartStillIndicator item)
		{
            // Unlike Insert, Add appends without null, name or duplicate checks. ControllerAdded
            // uses this path.
            this.innerList.Add(item);
		}

        /// <summary>
        /// Removes all elements from the System.Collections.Generic.List(Of T).
        /// </summary>
		public void Clear()
		{
			this.innerList.Clear();
		}

        /// <summary>
        /// Determines whether an element is in the System.Collections.Generic.List(Of T).
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
		public bool Contains(ChartStillIndicator item)
		{
            // Matching is by Name, not by reference, and item must not be null. Contains can
            // therefore be true for a different instance that Remove(item) would not find.
            for (int i = 0; i < this.innerList.Count; i++)
            {
                if (item.Name == this[i].Name)
                {
                    return true;
                }
            }
            return false;
		}
        /// <summary>
        /// Determines whether an element is in the System.Collections.Generic.List(Of T).
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the entire System.Collections.Generic.List(Of T) to a compatible one-dimensional
        /// array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(ChartStillIndicator[] array, int arrayIndex)
        {
            this.innerList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of elements contained in the System.Collections.Generic.List(Of T).
        /// </summary>
        public int Count
        {
            get
            {
                return this.innerList.Count;
            }
        }

        /// <summary>
        /// Gets a value that is true if the collection is readonly, otherwise false.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the System.Collections.Generic.List(Of T).
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Remove(ChartStillIndicator item)
        {
            // Removal uses List<T>.Remove, which compares with Equals rather than by Name.
            return this.innerList.Remove(item);
        }

        /// <summary>
        /// Removes the indicator with the specified name. Returns true if an item with the specified name is
        /// succesfully removed.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Remove(string name)
        {
            // Removes only the first indicator with the name.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Name == name)
                {
                    this.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region IEnumerable<ChartStillIndicator> Members

        /// <summary>
        /// Gets the indicator enumerator implementation.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<ChartStillIndicator> GetEnumerator()
        {
            return this.innerList.GetEnumerator();
        }

		#endregion

        #region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.innerList.GetEnumerator();
        }

        #endregion
    }
}
