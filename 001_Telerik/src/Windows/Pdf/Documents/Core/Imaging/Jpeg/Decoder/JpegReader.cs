using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Markers;

namespace Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Decoder {
    /// <summary>
    /// Reads the bytes of a JPEG stream and the entropy-coded bits between its markers.
    /// A byte stays next until its last bit is read, so a scan goes on while bits of it are left.
    /// </summary>
    class JpegReader {
        readonly byte[] data;
        int position;
        int bitBuffer;
        int bitCount;

        public JpegReader(byte[] data) {
            this.data = data;
        }

        public byte Read() {
            this.bitCount = 0;
            return this.data[this.position++];
        }

        public int ReadUInt16() {
            return (this.Read() << 8) | this.Read();
        }

        public void Skip(int count) {
            this.bitCount = 0;
            this.position += count;
        }

        /// <summary>
        /// Looks at a byte ahead without moving; past the end it gives 0xFF, which ends a scan.
        /// </summary>
        public byte Peek(int offset) {
            int index = this.position + offset;
            return index < this.data.Length ? this.data[index] : (byte)0xFF;
        }

        /// <summary>
        /// Reads n bits, the most significant first, skipping the 00 stuffed after each FF.
        /// Gives false at a marker or at the end of the data.
        /// </summary>
        public bool ReadBits(int n, out int value) {
            value = 0;
            for (int i = 0; i < n; i++) {
                if (this.bitCount == 0) {
                    if (this.position >= this.data.Length || (this.data[this.position] == 0xFF && this.Peek(1) != 0)) {
                        return false;
                    }

                    this.bitBuffer = this.data[this.position];
                    this.bitCount = 8;
                }

                this.bitCount--;
                value = (value << 1) | ((this.bitBuffer >> this.bitCount) & 1);
                if (this.bitCount == 0) {
                    this.position += this.bitBuffer == 0xFF ? 2 : 1;
                }
            }

            return true;
        }

        /// <summary>
        /// Skips to the next FF and over fill bytes, and gives the marker; the end of the data reads as EOI.
        /// </summary>
        public JpegMarker ReadNextJpegMarker() {
            while (this.position < this.data.Length && (this.data[this.position] != 0xFF || this.Peek(1) == 0xFF || this.Peek(1) == 0)) {
                this.position++;
            }

            if (this.position + 1 >= this.data.Length) {
                return JpegMarker.GetMarker(0xD9);
            }

            this.Read();
            return JpegMarker.GetMarker(this.Read());
        }
    }
}
