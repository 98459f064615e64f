using System;

namespace Telerik.Windows.Pdf.Documents.Fixed.Exceptions {
    /// <summary>
    /// An XObject whose /Subtype is neither Image nor Form.
    /// </summary>
    public class NotSupportedXObjectTypeException : NotSupportedException {
        public NotSupportedXObjectTypeException()
            : base("The XObject type is not supported.") {
        }
    }
}
