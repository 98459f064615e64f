/*
 * Identifies a PDF object by its object and generation numbers and gives references value
 * semantics. Equals, the equality operators and the hash code depend only on these numbers, so
 * references can key dictionaries and sets and be compared with == no matter which instance was
 * parsed. ToString gives the form used in PDF syntax, for example 12 0 R.
 */
namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data
{
    /// <summary>
    /// Represents a reference to an object from document's object hierarchy. See <see cref="IndirectObject"/>.
    /// </summary>
    internal class IndirectReference
    {
        /// <summary>
        /// Gets or sets an incremental number object's identifier.
        /// </summary>
        public int ObjectNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets an incremental number that tracks object's modifications.
        /// </summary>
        public int GenerationNumber
        {
            get;
            set;
        }

        #region Operators

        /// <summary>
        /// Equality Operator.
        /// </summary>
        /// <param name="left">Left Operator.</param>
        /// <param name="right">Right Operator.</param>
        /// <returns>Equality value of left and right.</returns>
        public static bool operator ==(IndirectReference left, IndirectReference right)
        {
            // The static object.Equals is used instead of == so that this check does not call this
            // operator again. Two nulls are equal, and a single null is unequal.
            if (object.Equals(left, null))
            {
                return object.Equals(right, null);
            }

            if (object.Equals(right, null))
            {
                return false;
            }

            // Equals is virtual, so a subclass override on left decides the result.
            return left.Equals(right);
        }

        /// <summary>
        /// Inequality Operator.
        /// </summary>
        /// <param name="left">Left Operator.</param>
        /// <param name="right">Right Operator.</param>
        /// <returns>Inequality value of left and right.</returns>
        public static bool operator !=(IndirectReference left, IndirectReference right)
        {
            return !(left == right);
        }

        #endregion

        /// <summary>
        /// Returns a string that is composed of object number, generation number and 'R' as in format:
        /// '{objectNumber} {generationNumber} R'.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} R", this.ObjectNumber, this.GenerationNumber);
        }

        /// <summary>
        /// Determines whether the specified references to objects are equal, meaning
        /// they point to the same object. The criteria to determine equality is object and generation numbers.
        /// </summary>
        public override bool Equals(object obj)
        {
            IndirectReference reference = obj as IndirectReference;

            // This == calls the overloaded operator, which settles the null case through
            // object.Equals without coming back into this method.
            if (reference == null)
            {
                return false;
            }

            return this.ObjectNumber == reference.ObjectNumber && this.GenerationNumber == reference.GenerationNumber;
        }

        /// <summary>
        /// Returns a hash code for this object that may be used to optimize look-up into lists and dictionaries.
        /// Only object number is taken into account.
        /// </summary>
        public override int GetHashCode()
        {
            // This stays consistent with Equals because equal references share an object number.
            // References that differ only in generation land in the same bucket.
            return this.ObjectNumber;
        }
    }
}
