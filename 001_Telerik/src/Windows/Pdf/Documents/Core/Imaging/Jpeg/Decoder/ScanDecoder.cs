/*
 * Defines the per-block decoding step that JpegDecoder calls for each block, and picks the
 * implementation for a frame's encoding type. DecodeBlock returns false when a block cannot be
 * decoded.
 */
using System.Text;
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Tables;

namespace Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Decoder {
    abstract class ScanDecoder {
        public abstract void ResetDecoder(JpegDecoder decoder);
        public abstract bool DecodeBlock(JpegDecoder decoder, JpegComponent component, out Block block);

        public static ScanDecoder GetDecoder(JpegEncodingType encodingType) {
            ScanDecoder decoder = null;
            switch (encodingType) {
                case JpegEncodingType.BaselineDct:
                    decoder = new BaselineDCTDecoder();
                    break;
                case JpegEncodingType.NotSupported:
                // Any encoding other than BaselineDct, including unknown values, gets a
                // NotSupportedScanDecoder, so GetDecoder never returns null.
                default:
                    decoder = new NotSupportedScanDecoder();
                    break;
            }

            return decoder;
        }
    }
}
