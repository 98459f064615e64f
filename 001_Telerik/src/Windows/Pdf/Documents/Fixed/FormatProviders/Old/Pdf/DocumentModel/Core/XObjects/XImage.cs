/*
 * Exposes an image XObject's Width, Height, BitsPerComponent and ImageMask as entries loaded on
 * demand. It also unpacks mask data from a PixelContext into one int per pixel, 1 where the pixel
 * is masked. Both public readers share ReadSamples and differ only in bit depth and in how a
 * sample maps to 0 or 1.
 */
using System;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.PdfReader;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Core.XObjects {
    internal class XImage : XObject {
        readonly LoadOnDemandProperty<int?> width;
        readonly LoadOnDemandProperty<int?> height;
        readonly LoadOnDemandProperty<int?> bitsPerComponent;
        readonly LoadOnDemandProperty<bool?> imageMask;

        public XImage(PdfContentManager contentManager)
            : base(contentManager) {
            this.width = this.CreateLoadOnDemandProperty<int?>(new PdfPropertyDescriptor { Name = "Width", IsRequired = true });
            this.height = this.CreateLoadOnDemandProperty<int?>(new PdfPropertyDescriptor { Name = "Height", IsRequired = true });
            this.bitsPerComponent = this.CreateLoadOnDemandProperty<int?>(new PdfPropertyDescriptor { Name = "BitsPerComponent" }, 8);
            this.imageMask = this.CreateLoadOnDemandProperty<bool?>(new PdfPropertyDescriptor { Name = "ImageMask" }, false);
        }

        public int? Width {
            get { return this.width.GetValue(); }
        }

        public int? Height {
            get { return this.height.GetValue(); }
        }

        public int? BitsPerComponent {
            get { return this.bitsPerComponent.GetValue(); }
        }

        public bool? ImageMask {
            get { return this.imageMask.GetValue(); }
        }

        /// <summary>
        /// A stencil mask has one bit a pixel; a set bit is masked (1), a clear one is painted (0).
        /// </summary>
        public static int[] GetStencilMaskedPixels(PixelContext context) {
            // A stencil sample is already 1 for masked and 0 for painted, so it is passed through
            // unchanged.
            return ReadSamples(context, 1, sample => sample);
        }

        /// <summary>
        /// A mask image of one grey component: a zero sample (fully transparent) is masked (1).
        /// </summary>
        public static int[] GetRegularPixels(PixelContext context) {
            // BitsPerComponent.Value throws if the value is null. At a depth of 8, each data byte
            // becomes one pixel.
            return ReadSamples(context, context.XImage.BitsPerComponent.Value, sample => sample == 0 ? 1 : 0);
        }

        /// <summary>
        /// Reads the samples row by row, each row starting on a whole byte.
        /// </summary>
        static int[] ReadSamples(PixelContext context, int bits, Func<int, int> toPixel) {
            // .Value on a null width or height throws instead of falling back to a default.
            int width = context.XImage.Width.Value, height = context.XImage.Height.Value;
            // Rows are padded to whole bytes: a width of 10 at 1 bit needs (10 + 7) / 8 = 2 bytes
            // per row, and the last 6 bits go unused.
            int rowLength = (width * bits + 7) / 8;
            var pixels = new int[width * height];
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    int bit = x * bits;
                    // Samples are packed from the most significant bit. At 4 bits, x = 3 starts at
                    // bit 12, so byte 1 is shifted by 8 - 4 - 4 = 0 and masked with 15, which
                    // gives its low half.
                    int sample = (context.Data[y * rowLength + bit / 8] >> (8 - bits - bit % 8)) & ((1 << bits) - 1);
                    pixels[y * width + x] = toPixel(sample);
                }
            }

            return pixels;
        }
    }

    /// <summary>
    /// Bundles the image dictionary, its raw sample bytes and an Image for the pixel readers.
    /// </summary>
    internal class PixelContext {
        public PixelContext(XImage xImage, byte[] data, Image image) {
            this.XImage = xImage;
            this.Data = data;
            this.Image = image;
        }

        public XImage XImage { get; private set; }
        public byte[] Data { get; private set; }
        public Image Image { get; private set; }
    }
}
