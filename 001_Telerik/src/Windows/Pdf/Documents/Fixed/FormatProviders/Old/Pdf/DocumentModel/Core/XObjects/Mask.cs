/*
 * Abstract base for image masks, each of which is also a PDF stream object. A caller first calls
 * Prepare with the image to be drawn, then asks IsMasked for each pixel by row, column and colour
 * components.
 */
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.PdfReader;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.Utils;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Core.XObjects
{
    internal abstract class Mask : XObject
    {
        public abstract bool IsMasked(int row, int column, int[] components);

        public abstract void Prepare(Image image, XImage xImage);

        public Mask(PdfContentManager contentManager)
            : base(contentManager)
        {
        }
    }
}
