/*
 * Base class for PDF external objects, plus the factory that builds them from a parsed stream.
 * CreateXObject reads the Subtype name from the stream dictionary and creates an XImage for Image
 * or an XForm for Form. Any other subtype throws NotSupportedXObjectTypeException. Only after the
 * object is created is Load called, so the chosen subclass fills itself from the stream.
 */
using System.Collections.Generic;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.PdfConverters;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.PdfConverters.Core.XObjects;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.PdfReader;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.Utils;
using Telerik.Windows.Pdf.Documents.Fixed.Exceptions;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Core.XObjects
{
    internal class XObject : PdfStream
    {
        const string Image = "Image";
        const string Form = "Form";

        public XObject(PdfContentManager contentManager)
            : base(contentManager)
        {
        }

        public static XObject CreateXObject(PdfContentManager contentManager, PdfDataStream stream)
        {
            var subtype = stream.Dictionary.GetElement<PdfName>("Subtype");
            XObject xObject;

            switch (subtype.Value)
            {
                case Image:
                    xObject = new XImage(contentManager);
                    break;
                case Form:
                    xObject = new XForm(contentManager);
                    break;
                default:
                    throw new NotSupportedXObjectTypeException();
            }

            // Load runs on the concrete subclass, after its constructor has registered its
            // properties.
            xObject.Load(stream);

            return xObject;
        }
    }
}
