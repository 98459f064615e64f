/*
 * Converts one pixel's three colour components in place between YCbCr and RGB, with both chroma
 * components offset by 128.
 */
namespace Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.ColorSpaces {
    /// <summary>
    /// Converts color components between the YCbCr and RGB color spaces.
    /// </summary>
    internal class YCbCr {
        public static void ToRgb(ref byte c1, ref byte c2, ref byte c3) {
            byte y = c1;
            byte cb = c2;
            byte cr = c3;

            double r = y + 1.402 * (cr - 128);
            double g = y - 0.3441363 * (cb - 128) - 0.71413636 * (cr - 128);
            double b = y + 1.772 * (cb - 128);

            // Results are clamped to 0..255 and then truncated by the cast: Y 255 with Cr 255
            // gives r = 255 + 1.402*127 = 433.05, which becomes 255.
            c1 = r > 255 ? (byte)255 : (r < 0 ? (byte)0 : (byte)r);
            c2 = g > 255 ? (byte)255 : (g < 0 ? (byte)0 : (byte)g);
            c3 = b > 255 ? (byte)255 : (b < 0 ? (byte)0 : (byte)b);
        }

        public static void FromRgb(ref byte c1, ref byte c2, ref byte c3) {
            byte r = c1;
            byte g = c2;
            byte b = c3;

            // No clamping here; black (0, 0, 0) maps to Y 0, Cb 128, Cr 128.
            c1 = (byte)(0.299 * r + 0.587 * g + 0.114 * b);
            c2 = (byte)(-0.168736 * r - 0.331264 * g + 0.5 * b + 128);
            c3 = (byte)(0.5 * r - 0.4186876 * g - 0.08131241 * b + 128);
        }
    }
}
