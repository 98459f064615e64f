/*
 * Keeps the Huffman and quantization tables from DHT and DQT segments and decodes Huffman symbols
 * bit by bit from a JpegReader.
 */
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Decoder;

namespace Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Tables {
    enum TableClass {
        DCTable = 0,
        ACTable = 1
    }

    /// <summary>
    /// A Huffman table of a DHT segment, with the canonical codes built from its code counts.
    /// </summary>
    class HuffmanTable {
        readonly byte[] values;
        /// <summary>
        /// These arrays are indexed by code length 1 to 16, and slot 0 is unused.
        /// </summary>
        readonly int[] maxCode = new int[17];
        readonly int[] valuePointer = new int[17];
        readonly int[] minCode = new int[17];

        public HuffmanTable(TableClass tableClass, int tableIndex, byte[] codeCounts, byte[] values) {
            this.TableClass = tableClass;
            this.TableIndex = tableIndex;
            this.values = values;
            // Canonical codes start each length at the previous length's next code, doubled.
            // Counts [0, 2, 1, ...] give codes 00 and 01 at length 2 and 100 at length 3, so
            // minCode[3] = 4, maxCode[3] = 4 and valuePointer[3] = 2.
            for (int length = 1, code = 0, k = 0; length <= 16; length++, code <<= 1) {
                this.valuePointer[length] = k;
                this.minCode[length] = code;
                code += codeCounts[length - 1];
                k += codeCounts[length - 1];
                // -1 marks a length that has no codes, so no code can ever be within it.
                this.maxCode[length] = codeCounts[length - 1] == 0 ? -1 : code - 1;
            }
        }

        public TableClass TableClass { get; private set; }
        public int TableIndex { get; private set; }

        public bool Decode(JpegReader reader, out int value) {
            value = 0;
            // Each bit read is appended to code, and the first length at which code is within
            // maxCode picks the symbol. Bits 1, 0, 0 give code 4 at length 3, hence values[2 + 4 -
            // 4]. The result is false when the reader runs out or 16 bits match nothing.
            for (int length = 1, code = 0; length <= 16; length++) {
                int bit;
                if (!reader.ReadBits(1, out bit)) {
                    return false;
                }

                code = (code << 1) | bit;
                if (code <= this.maxCode[length]) {
                    value = this.values[this.valuePointer[length] + code - this.minCode[length]];
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// The 64 quantizers of a DQT segment, in zig-zag order.
    /// </summary>
    class QuantizationTable {
        readonly int[] values;

        public QuantizationTable(int tableIndex, int[] values) {
            this.TableIndex = tableIndex;
            this.values = values;
        }

        public int TableIndex { get; private set; }

        public int this[int index] {
            get { return this.values[index]; }
        }
    }
}
