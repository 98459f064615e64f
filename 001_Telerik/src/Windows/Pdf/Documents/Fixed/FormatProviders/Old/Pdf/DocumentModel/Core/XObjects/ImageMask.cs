/*
 * Masks pixels by looking them up in a decoded mask image. Prepare must run before IsMasked. It
 * sets integer scale factors between the drawn image and the mask image and fills the pixel
 * buffer. The buffer is decoded as a stencil mask when the mask image has its ImageMask flag set,
 * and as regular pixels otherwise.
 */
using System;
using System.Linq;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.PdfReader;
using Telerik.Windows.Pdf.Documents.Utilities;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Core.XObjects
{
    internal class ImageMask : Mask
    {
        private readonly XImage xImage;
        private readonly byte[] data;
        private int[] pixels;

        private int xScaling = 1;
        private int yScaling = 1;

        internal ImageMask(PdfContentManager contentManager, XImage image, byte[] data)
            : base(contentManager)
        {
            Guard.ThrowExceptionIfNull(image, "image");

            this.xImage = image;
            this.data = data;
        }

        public override bool IsMasked(int row, int column, int[] components)
        {
            Guard.ThrowExceptionIfNull(components, "components");

            row *= this.yScaling;
            column *= this.xScaling;
            // With a mask 200 wide over an image 100 wide, the scale is 2, so pixel (3,4) reads
            // index 6*200+8 = 1208. A stored value of 1 counts as masked.
            int alpha = this.pixels[row * this.xImage.Width.Value + column];

            if (alpha == 1)
            {
                return true;
            }

            return false;
        }

        public override void Prepare(Image image, XImage xImage)
        {
            // Integer division truncates, so widths 300 and 200 give a scale of 1.
            this.xScaling = Math.Max(xImage.Width.Value, this.xImage.Width.Value) / Math.Min(xImage.Width.Value, this.xImage.Width.Value);
            this.yScaling = Math.Max(xImage.Height.Value, this.xImage.Height.Value) / Math.Min(xImage.Height.Value, this.xImage.Height.Value);

            if (this.xImage.ImageMask != null && this.xImage.ImageMask.Value)
            {
                this.pixels = XImage.GetStencilMaskedPixels(new PixelContext(this.xImage, this.data, image));
            }
            else
            {
                // Regular pixels are decoded once and reused, while stencil pixels are rebuilt on
                // every Prepare.
                if (this.pixels == null)
                {
                    this.pixels = XImage.GetRegularPixels(new PixelContext(this.xImage, this.data, image));
                }
            }
        }
    }
}
