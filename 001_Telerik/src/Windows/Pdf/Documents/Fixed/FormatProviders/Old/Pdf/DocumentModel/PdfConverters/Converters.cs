using System;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Core.XObjects;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.PdfConverters.Core;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.PdfConverters.Core.XObjects;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.PdfReader;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.PdfConverters {
    internal static class Converters {
        public static readonly PdfDictionaryToPdfObjectConverter PdfDictionaryToPdfObjectConverter = new PdfDictionaryToPdfObjectConverter();
        public static readonly XObjectConverter XObjectConverter = new XObjectConverter();
    }
}

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.PdfConverters.Core {
    /// <summary>
    /// Makes a model object of the property's type (built on the content manager) and loads it from the dictionary.
    /// </summary>
    internal class PdfDictionaryToPdfObjectConverter : IConverter {
        public object Convert(Type type, PdfContentManager contentManager, object value) {
            var pdfObject = (PdfObject)Activator.CreateInstance(type, contentManager);
            pdfObject.Load((PdfDictionary)value);
            return pdfObject;
        }
    }
}

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.PdfConverters.Core.XObjects {
    /// <summary>
    /// Makes an image or form XObject from a stream by its /Subtype.
    /// </summary>
    internal class XObjectConverter : IConverter {
        public object Convert(Type type, PdfContentManager contentManager, object value) {
            return XObject.CreateXObject(contentManager, (PdfDataStream)value);
        }
    }
}
