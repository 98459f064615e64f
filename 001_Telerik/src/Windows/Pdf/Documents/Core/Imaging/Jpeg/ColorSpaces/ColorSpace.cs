/*
 * Names the colour models a JPEG decode may end up in.
 */
namespace Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.ColorSpaces {
    enum ColorSpace {
        Undefined,
        Grayscale,
        Rgb,
        YCbCr,
        Cmyk,
        YCbCrK
    }
}
