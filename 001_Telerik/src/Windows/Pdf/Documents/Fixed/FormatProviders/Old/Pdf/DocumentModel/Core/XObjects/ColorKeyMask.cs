/*
 * Implements a colour-key mask. The constructor copies a PDF array of integers into a flat list
 * that is read as min and max pairs, one pair per colour component. IsMasked reports whether a
 * pixel's components all fall inside their ranges. Prepare has no setup to do here, so the mask is
 * ready as soon as it is built.
 */
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.PdfReader;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.Utils;
using Telerik.Windows.Pdf.Documents.Utilities;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Core.XObjects
{
    internal class ColorKeyMask : Mask
    {
        readonly int[] components;

        public ColorKeyMask(PdfContentManager contentManager, PdfArray components)
            : base(contentManager)
        {
            Guard.ThrowExceptionIfNull(components, "components");

            this.components = new int[components.Count];
            for (var i = 0; i < components.Count; i++)
            {
                components.TryGetInt(i, out this.components[i]);
            }
        }

        public override bool IsMasked(int row, int column, int[] components)
        {
            Guard.ThrowExceptionIfNull(components, "components");

            // Steps two at a time, so pair i/2 is compared with component i/2. For ranges
            // [10,20,0,5], the pixel [15,3] is masked, while [25,3] fails the first pair and
            // returns false.
            for (var i = 0; i < this.components.Length; i += 2)
            {
                if (this.components[i] > components[i / 2] || components[i / 2] > this.components[i + 1])
                {
                    return false;
                }
            }

            return true;
        }

        public override void Prepare(Image image, XImage xImage)
        {
        }
    }
}
