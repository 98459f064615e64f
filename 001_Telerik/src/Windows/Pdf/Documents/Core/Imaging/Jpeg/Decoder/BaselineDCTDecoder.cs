/*
 * Decodes one 8x8 block of a baseline Huffman-coded JPEG scan: first a DC difference, then
 * run-length-coded AC coefficients, both turned into signed values by Extend. The decoder keeps no
 * state of its own; the DC predictor lives on the JpegComponent.
 */
using System.Text;
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Tables;

namespace Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Decoder {
    class BaselineDCTDecoder : ScanDecoder {

        public BaselineDCTDecoder() {
        }

        /// <summary>
        /// Turns t raw bits into a signed value: below 2^(t-1) the value is negative and is lowered
        /// by 2^t - 1. With t = 3, v = 2 gives 2 - 7 = -5, while v = 5 stays 5. For t = 0 the shift
        /// count wraps to 31, the threshold becomes int.MinValue and v comes back unchanged.
        /// </summary>
        static int Extend(int v, int t) {
            int vt = 1 << (t - 1);
            if (v < vt) {
                vt = (-1 << t) + 1;
                v += vt;
            }
            return v;
        }

        static bool DecodeDCCoefficients(JpegReader reader, HuffmanTable dcTable, out int diff) {
            diff = 0;
            int t;

            // The Huffman symbol is the bit count of the difference, and that many following bits
            // hold its value.
            if (dcTable.Decode(reader, out t) && reader.ReadBits(t, out diff)) {
                diff = Extend(diff, t);
                return true;
            }
            return false;
        }

        static bool DecodeACCoefficients(JpegReader reader, HuffmanTable acTable, Block block) {
            for (int k = 1; k < 64; k++) {
                int rs;
                if (!acTable.Decode(reader, out rs)) {
                    return false;
                }

                // The symbol packs a zero-run length in its high nibble and a bit size in its low
                // nibble; 0x23 skips two positions and then reads a 3-bit coefficient. A run that
                // passes index 63 fails the whole block.
                int ss = rs >> 4;
                rs = rs % 16;

                if (rs != 0) {
                    k = k + ss;
                    if (k >= 64) {
                        return false;
                    }

                    if (!reader.ReadBits(rs, out ss)) {
                        return false;
                    }

                    rs = Extend(ss, rs);
                    block[k] = rs;
                }
                else {
                    // Size 0 with run 15 skips 16 positions (15 here plus the loop's increment);
                    // size 0 with any other run ends the block, leaving the remaining coefficients
                    // untouched.
                    if (ss == 15) {
                        k = k + 15;
                    }
                    else {
                        break;
                    }
                }
            }
            return true;
        }

        public override void ResetDecoder(JpegDecoder decoder) {
        }

        public override bool DecodeBlock(JpegDecoder decoder, JpegComponent component, out Block block) {
            block = new Block();
            int DC;
            if (DecodeDCCoefficients(decoder.Reader, component.DcTable, out DC) && DecodeACCoefficients(decoder.Reader, component.AcTable, block)) {
                // The decoded DC value is a difference added to the component's LastDCCoefitient;
                // this method does not store the sum back.
                DC = component.LastDCCoefitient + DC;
                block[0] = DC;
                return true;
            }
            return false;
        }
    }
}
