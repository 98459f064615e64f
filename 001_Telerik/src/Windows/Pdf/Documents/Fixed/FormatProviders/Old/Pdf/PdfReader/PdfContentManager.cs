using System.Collections.Generic;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.PdfReader {
    /// <summary>
    /// The reading context: the document's indirect objects, through which references are resolved when a
    /// property is loaded.
    /// </summary>
    internal class PdfContentManager {
        readonly Dictionary<IndirectReference, IndirectObject> objects = new Dictionary<IndirectReference, IndirectObject>();

        public void AddObject(IndirectObject indirectObject) {
            this.objects[indirectObject] = indirectObject;
        }

        /// <summary>
        /// Follows references to the object they point at; a reference to a missing object gives null.
        /// </summary>
        public object Resolve(object value) {
            IndirectObject target;
            while (value is IndirectReference) {
                value = this.objects.TryGetValue((IndirectReference)value, out target) ? target.Value : null;
            }

            return value;
        }
    }
}
