/*
 * Wraps a single value of any type in a reference object whose equality, hashing and text follow
 * the wrapped value, so boxes with equal contents act as equal keys.
 */
using System; 
using Telerik.Fixed.Legacy;

namespace Telerik.Windows.Pdf.Documents.Core.Data {
    /// <summary>
    /// A class that boxes value <see cref="T">types</see> into reference type.
    /// </summary>
    /// <typeparam name="T">The type of the value that is boxed.</typeparam>
    internal class ValueBox<T> {

        /// <summary>
        /// The value.
        /// </summary>
        private readonly T value;

        /// <summary>Initializes a new instance of the <see cref="ValueBox&lt;T&gt;"/> class.</summary>
        /// <param name="value">The value.</param>
        public ValueBox(T value) {
            this.value = value;
        }

        /// <summary>Gets the value.</summary>
        public T Value {
            get {
                return this.value;
            }
        }

        /// <inheritdoc />
        public override int GetHashCode() {
            // A null value hashes to 0; when T is a non-nullable value type this comparison is
            // always false and the value's own hash is used.
            if (this.value == null) {
                return 0;
            }

            return this.value.GetHashCode();
        }

        /// <inheritdoc />
        public override bool Equals(object obj) {
            ValueBox<T> other = obj as ValueBox<T>;
            // Only another ValueBox<T> with the same T can be equal; Object.Equals treats two null
            // values as equal and otherwise defers to the value's own Equals.
            return other != null && Object.Equals(this.value, other.value);
        }

        /// <inheritdoc />
        public override string ToString() {
            if (this.value == null) {
                return "null";
            }

            return this.value.ToString();
        }
    }
}
