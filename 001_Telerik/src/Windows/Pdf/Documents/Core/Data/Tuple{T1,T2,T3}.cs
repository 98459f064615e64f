/*
 * Holds three values that are fixed once constructed: every field is readonly and the properties
 * only read them back. Unlike the two-item tuple there are no setters and no emptiness flag.
 * Equals and GetHashCode are not overridden, so two instances holding the same items still compare
 * as different objects.
 */
using Telerik.Windows.Pdf.Documents.Utilities;

namespace Telerik.Windows.Pdf.Documents.Core.Data {
    /// <summary>
    /// A tuple type for storing 3 objects.
    /// </summary>
    /// <typeparam name="T1">The type of the first element.</typeparam>
    /// <typeparam name="T2">The type of the second element.</typeparam>
    /// <typeparam name="T3">The type of the third element.</typeparam>
    internal class Tuple<T1, T2, T3> {
        /// <summary>
        /// The first item.
        /// </summary>
        private readonly T1 item1;

        /// <summary>
        /// The second item.
        /// </summary>
        private readonly T2 item2;
        /// <summary>
        /// The third item.
        /// </summary>
        private readonly T3 item3;

        /// <summary>
        /// Gets the first item.
        /// </summary>
        /// <value>The first item.</value>
        public T1 Item1 {
            // An instance made with the parameterless constructor keeps default(T1), default(T2)
            // and default(T3) for its whole life, since nothing can assign the readonly fields
            // later.
            get {
                return this.item1;
            }
        }

        /// <summary>
        /// Gets the second item.
        /// </summary>
        /// <value>The second item.</value>
        public T2 Item2 {
            get {
                return this.item2;
            }
        }

        /// <summary>
        /// Gets the third item.
        /// </summary>
        /// <value>The third item.</value>
        public T3 Item3 {
            get {
                return this.item3;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Telerik.Windows.Pdf.Documents.Core.Data.Tuple&lt;T1, T2, T3&gt;"/> class.
        /// </summary>
        public Tuple() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tuple&lt;T1, T2, T3&gt;"/> class.
        /// </summary>
        /// <param name="item1">The item1.</param>
        /// <param name="item2">The item2.</param>
        /// <param name="item3">The item3.</param>
        public Tuple(T1 item1, T2 item2, T3 item3) {
            // These three assignments are the only writes the items ever receive.
            this.item1 = item1;
            this.item2 = item2;
            this.item3 = item3;
        }
    }
}
