using System;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.Utils {
    /// <summary>
    /// Names the /Type and /Subtype of the dictionaries that a PDF class is read from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal class PdfClassAttribute : Attribute {
        public string TypeName { get; set; }
        public string SubtypeProperty { get; set; }
        public string SubtypeValue { get; set; }
    }
}
