using System;

namespace Telerik.Charting
{
	/// <summary>
	/// Specifies a limited range of values determined by minimum and maximum.
	/// </summary>
	/// <typeparam name="T">Specifies the value type of the range.</typeparam>
	public struct ValueRange<T> where T:struct, IComparable<T>
	{
		/// <summary>
		/// This is the default struct, with both bounds equal to default(T), for example 0 to 0 for
		/// numbers.
		/// </summary>
		public static readonly ValueRange<T> Empty = new ValueRange<T>();

		/// <summary>
		/// The fields are internal, so code in the assembly, such as GetTickRange, sets the bounds
		/// directly and skips the clamping done by the properties.
		/// </summary>
		internal T minimum;
		internal T maximum;

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueRange{T}"/> structure using two explicit minimum and maximum values.
		/// </summary>
		/// <param name="min">Miniumum value</param>
		/// <param name="max">Maximum value.</param>
		public ValueRange(T min, T max)
		{
			this.minimum = min;
			this.maximum = max;
		}

		/// <summary>
		/// Gets or sets the maximum value of the range.
		/// </summary>
		public T Maximum
		{
			get
			{
				return this.maximum;
			}
			set
			{
				// A maximum below the minimum is clamped up to the minimum. To move a range
				// upward, set Maximum first. For example, on 0..10, setting Minimum to 20 leaves
				// 10.
				int result = value.CompareTo(this.minimum);
				if (result < 0)
				{
					value = this.minimum;
				}

				this.maximum = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of the range.
		/// </summary>
		public T Minimum
		{
			get
			{
				return this.minimum;
			}
			set
			{
				int result = value.CompareTo(this.maximum);
				if (result > 0)
				{
					value = this.maximum;
				}

				this.minimum = value;
			}
		}

		/// <summary>
		/// Determines where two value ranges are equal.
		/// </summary>
		/// <param name="r1">The first ValueRange to compare.</param>
		/// <param name="r2">The second ValueRange to compare.</param>
		/// <returns>true if the ranges are equal; otherwise, false.</returns>
		public static bool operator ==(ValueRange<T> r1, ValueRange<T> r2)
		{
			return r1.minimum.CompareTo(r2.minimum) == 0 && r1.maximum.CompareTo(r2.maximum) == 0;
		}

		/// <summary>
		/// Determines where two value ranges are not equal.
		/// </summary>
		/// <param name="r1">The first ValueRange to compare.</param>
		/// <param name="r2">The second ValueRange to compare.</param>
		/// <returns>false if ValueRanges are not equal; otherwise, true.</returns>
		public static bool operator !=(ValueRange<T> r1, ValueRange<T> r2)
		{
			return !(r1 == r2);
		}

		/// <summary>
		/// Both bounds are excluded.
		/// </summary>
		public bool IsInRangeExclusive(T value)
		{
			return value.CompareTo(this.minimum) > 0 && value.CompareTo(this.maximum) < 0;
		}

		/// <summary>
		/// The bounds go through double.CompareTo(object), which throws ArgumentException unless
		/// they are doubles, so this only suits ValueRange&lt;double&gt;.
		/// </summary>
		public bool IsInRangeInclusive(double value)
		{
			return value.CompareTo(this.minimum) >= 0 && value.CompareTo(this.maximum) <= 0;
		}

		/// <summary>
		/// Compares whether current ValueRange equals will another ValueRange.
		/// </summary>
		/// <param name="obj">The object to compare against.</param>
		/// <returns>true if the objects are equal; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			// Two ranges are equal when both of their bounds compare equal.
			return obj is ValueRange<T> && (ValueRange<T>)obj == this;
		}

		/// <summary>
		/// Returns the hash code for this ValueRange.
		/// </summary>
		/// <returns>For additional information see the Hash Code area of the General Usage topic.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
