/*
 * Holds one cross-reference entry and writes it as a fixed-width line. For example, Field2 1234,
 * Field3 0 and a non-Free type give "0000001234 00000 n", while a Free type ends in "f".
 */
using System;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data
{
    internal class CrossReferenceEntry
    {
        public int Field3
        {
            get;
            set;
        }

        public long Field2
        {
            get;
            set;
        }

        public CrossReferenceEntryType Type
        {
            get;
            set;
        }

        public String ToCrossReferenceTableString()
        {
            String field3 = this.Type == CrossReferenceEntryType.Free ? "f" : "n";
            return string.Format("{0:0000000000} {1:00000} {2}", this.Field2, this.Field3, field3);
        }
    }
}
