/*
 * Converts four components in place between YCbCrK and CMYK by going through RGB and inverting
 * each channel against 255; the fourth component is copied unchanged both ways.
 */
namespace Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.ColorSpaces {
    internal class YCbCrK {
        public static void ToCmyk(ref byte c1, ref byte c2, ref byte c3, ref byte c4) {
            byte y = c1;
            byte cb = c2;
            byte cr = c3;
            byte k = c4;

            // After this call y, cb and cr hold R, G and B, so pure red (255, 0, 0) ends up as C
            // 0, M 255, Y 255.
            YCbCr.ToRgb(ref y, ref cb, ref cr);

            c1 = (byte)(255 - y);
            c2 = (byte)(255 - cb);
            c3 = (byte)(255 - cr);
            c4 = k;
        }

        public static void FromCmyk(ref byte c1, ref byte c2, ref byte c3, ref byte c4) {
            byte c = (byte)(255 - c1);
            byte m = (byte)(255 - c2);
            byte y = (byte)(255 - c3);
            byte k = c4;

            YCbCr.FromRgb(ref c, ref m, ref y);

            c1 = c;
            c2 = m;
            c3 = y;
            c4 = k;
        }
    }
}
