/*
 * Pairs a parsed value with the object and generation numbers inherited from IndirectReference.
 * Equality and hashing come from the base class, so two objects with the same numbers compare
 * equal whatever their values.
 */
using System;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data
{
    /// <summary>
    /// Represents an indirect object in the PDF document hierarchy. An indirect object consists of
    /// a wrapper value (actual PDF type) and object and generation numbers of the current object.
    /// </summary>
    internal class IndirectObject : IndirectReference
    {
        /// <summary>
        /// Pdf type wrapped by the object. Can be a string, number, name, dictionary, array, stream, reference.
        /// </summary>
        public Object Value
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the PdfName object named as value of the 'Type' key, which lies at dictionary
        /// that is wrapped by this object. <c>null</c> is returned if the object is not dictionary or
        /// does not contain element under key 'Type'.
        /// </summary>
        public PdfName GetObjectType()
        {
            // The is check also covers a null Value, which falls through to return null.
            if (Value is PdfDictionary)
            {
                return (Value as PdfDictionary).GetElement<PdfName>("Type");
            }

            return null;
        }
    }
}
