/*
 * Exposes a typed collection of chart points of type T as an IList of DataPoint as well, so
 * callers can work with the base point type. Each explicit member forwards to the
 * ElementCollection base and converts incoming items with the as operator.
 */
namespace Telerik.Charting
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Represents a collection of <see cref="DataPoint"/> objects associated with a <see cref="ChartSeriesModel"/>.
	/// </summary>
	public class DataPointCollection<T> : ElementCollection<T>, IList<DataPoint>
		where T : DataPoint
	{
		internal DataPointCollection(ChartSeriesModel owner)
			: base(owner)
		{
		}

		int ICollection<DataPoint>.Count
		{
			get
			{
				return base.Count;
			}
		}

		bool ICollection<DataPoint>.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		DataPoint IList<DataPoint>.this[int index]
		{
			get
			{
				return base[index];
			}
			set
			{
				// A DataPoint that is not a T reaches the base as null, both here and in IndexOf,
				// Insert, Add, Contains and Remove.
				base[index] = value as T;
			}
		}

		int IList<DataPoint>.IndexOf(DataPoint item)
		{
			return base.IndexOf(item as T);
		}

		void IList<DataPoint>.Insert(int index, DataPoint item)
		{
			base.Insert(index, item as T);
		}

		void IList<DataPoint>.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}

		void ICollection<DataPoint>.Add(DataPoint item)
		{
			base.Add(item as T);
		}

		void ICollection<DataPoint>.Clear()
		{
			this.Clear();
		}

		bool ICollection<DataPoint>.Contains(DataPoint item)
		{
			return base.Contains(item as T);
		}

		/// <summary>
		/// Copies in index order starting at arrayIndex, so with 3 items and arrayIndex 2 it fills
		/// slots 2, 3 and 4; the array needs room for Count items from that position.
		/// </summary>
		void ICollection<DataPoint>.CopyTo(DataPoint[] array, int arrayIndex)
		{
			for (int i = 0; i < this.Count; i++)
			{
				array[arrayIndex] = this[i];
				arrayIndex++;
			}
		}

		bool ICollection<DataPoint>.Remove(DataPoint item)
		{
			return base.Remove(item as T);
		}

		IEnumerator<DataPoint> IEnumerable<DataPoint>.GetEnumerator()
		{
			foreach (DataPoint dataPoint in this)
			{
				yield return dataPoint;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			foreach (DataPoint dataPoint in this)
			{
				yield return dataPoint;
			}
		}
	}
}
