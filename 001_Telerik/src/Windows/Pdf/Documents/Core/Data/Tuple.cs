/*
 * Builds a two-item Tuple from its arguments, so callers can let the compiler infer T1 and T2
 * instead of spelling them out.
 */
using System;

namespace Telerik.Windows.Pdf.Documents.Core.Data {
    /// <summary>
    /// Provides factory method for creating <see cref="Tuple&lt;T1,T2&gt;"/> objects.
    /// </summary>
    internal static class Tuple {
        /// <summary>
        /// Creates the specified tuple.
        /// </summary>
        /// <typeparam name="T1">The first type.</typeparam>
        /// <typeparam name="T2">The second type.</typeparam>
        /// <param name="item1">The item1.</param>
        /// <param name="item2">The item2.</param>
        public static Tuple<T1, T2> Create<T1, T2>(T1 item1, T2 item2) {
            // The two-argument constructor is used, so the result reports IsEmpty as false even
            // when both items are null or default.
            return new Tuple<T1, T2>(item1, item2);
        }
    }
}
