/*
 * Holds a mutable pair of values plus a flag that records whether the pair was ever filled. Only
 * the parameterless constructor sets the flag and either setter clears it; it never looks at the
 * item values themselves.
 */
using System;

namespace Telerik.Windows.Pdf.Documents.Core.Data {
    /// <summary>
    /// A tuple type for storing to <see cref="object"/> objects.
    /// </summary>
    /// <typeparam name="T1">The type of the first element.</typeparam>
    /// <typeparam name="T2">The type of the second element.</typeparam>
    internal class Tuple<T1, T2> {
        /// <summary>
        /// Indicates whether one of the items is null.
        /// </summary>
        private bool isEmpty;
        /// <summary>
        /// The first item.
        /// </summary>
        private T1 item1;
        /// <summary>
        /// The second item.
        /// </summary>
        private T2 item2;

        /// <summary>
        /// Gets or sets the first item.
        /// </summary>
        /// <value>The first item.</value>
        public T1 Item1 {
            get {
                return this.item1;
            }

            set {
                this.item1 = value;
                // Any assignment clears the flag, even assigning a default: after new
                // Tuple<string, int>() and then Item2 = 0, IsEmpty() returns false although both
                // items still hold their defaults.
                this.isEmpty = false;
            }
        }

        /// <summary>
        /// Gets or sets the second item.
        /// </summary>
        /// <value>The second item.</value>
        public T2 Item2 {
            get {
                return this.item2;
            }

            set {
                this.item2 = value;
                this.isEmpty = false;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tuple&lt;T1, T2&gt;"/> class.
        /// </summary>
        public Tuple() {
            this.item1 = default(T1);
            this.item2 = default(T2);
            // This is the only place isEmpty becomes true; once a setter has run there is no way
            // back to the empty state.
            this.isEmpty = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tuple&lt;T1, T2&gt;"/> class.
        /// </summary>
        /// <param name="item1">The item1.</param>
        /// <param name="item2">The item2.</param>
        public Tuple(T1 item1, T2 item2) {
            // isEmpty is not assigned here and keeps its bool default of false, so a pair built
            // this way is never empty, even from two nulls.
            this.item1 = item1;
            this.item2 = item2;
        }

        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEmpty() {
            return isEmpty;
        }
    }
}
