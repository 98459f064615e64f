/*
 * Maps JPEG marker codes to objects that read their segments from decoder.Reader and store the
 * results on the decoder. Each segment starts with a two-byte length that counts itself. Tables go
 * to the decoder's add methods, SOF sets the frame header, scan decoder and colour space, SOS sets
 * the scan header, and a restart resets the current scan decoder. SOF partly keeps a colour space
 * that an earlier Adobe segment chose, so segment order matters.
 */
using System.Collections.Generic;
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.ColorSpaces;
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Decoder;
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Tables;

namespace Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Markers {
    enum JpegMarkerType {
        SOI,
        SOF,
        DHT,
        DQT,
        DRI,
        SOS,
        RST,
        APP,
        COM,
        EOI,
        Unknown
    }

    /// <summary>
    /// A JPEG marker; interpreting it reads its segment, if it has one, into the decoder.
    /// </summary>
    abstract class JpegMarker {
        public abstract JpegMarkerType MarkerType { get; }

        public abstract void InterpretMarker(JpegDecoder decoder);

        /// <summary>
        /// 0xFF followed by zero is a stuffed data byte rather than a marker, so a zero second byte
        /// is rejected.
        /// </summary>
        public static bool IsJpegMarker(byte first, byte second) {
            return first == 0xFF && second != 0;
        }

        /// <summary>
        /// The switch is tried first, so 0xC4 becomes DHT even though it lies inside the SOF range
        /// tested below.
        /// </summary>
        public static JpegMarker GetMarker(byte code) {
            switch (code) {
                case 0xD8: return new StandaloneMarker(JpegMarkerType.SOI);
                case 0xD9: return new StandaloneMarker(JpegMarkerType.EOI);
                case 0xC4: return new DefineHuffmanTableMarker();
                case 0xDB: return new DefineQuantizationTableMarker();
                case 0xDD: return new DefineRestartIntervalMarker();
                case 0xDA: return new StartOfScanMarker();
                case 0xEE: return new AdobeMarker();
                case 0xFE: return new SkippedMarker(JpegMarkerType.COM);
            }

            if (code >= 0xD0 && code <= 0xD7) {
                return new RestartMarker();
            }

            // 0xC8 and 0xCC are kept out of SOFn and fall through to a skipped Unknown marker. For
            // example, 0xC2 becomes a StartOfFrameMarker that later asks for the NotSupported
            // encoding.
            if (code >= 0xC0 && code <= 0xCF && code != 0xC8 && code != 0xCC) {
                return new StartOfFrameMarker(code);
            }

            // APP0 to APP15 are skipped as APP, except 0xEE, which the switch already sent to
            // AdobeMarker. Every other code is skipped as Unknown.
            return new SkippedMarker(code >= 0xE0 && code <= 0xEF ? JpegMarkerType.APP : JpegMarkerType.Unknown);
        }
    }

    /// <summary>
    /// SOI and EOI: markers without a segment.
    /// </summary>
    class StandaloneMarker : JpegMarker {
        readonly JpegMarkerType type;

        public StandaloneMarker(JpegMarkerType type) {
            this.type = type;
        }

        public override JpegMarkerType MarkerType {
            get { return this.type; }
        }

        public override void InterpretMarker(JpegDecoder decoder) {
        }
    }

    class RestartMarker : JpegMarker {
        public override JpegMarkerType MarkerType {
            get { return JpegMarkerType.RST; }
        }

        public override void InterpretMarker(JpegDecoder decoder) {
            decoder.ComponentDecoder.ResetDecoder(decoder);
        }
    }

    /// <summary>
    /// A segment the decoder does not use (APPn, COM, unknown); it is skipped.
    /// </summary>
    class SkippedMarker : StandaloneMarker {
        public SkippedMarker(JpegMarkerType type)
            : base(type) {
        }

        public override void InterpretMarker(JpegDecoder decoder) {
            // ReadUInt16 has already consumed the length's own two bytes, so length - 2 bytes of
            // payload remain to skip.
            decoder.Reader.Skip(decoder.Reader.ReadUInt16() - 2);
        }
    }

    class DefineQuantizationTableMarker : JpegMarker {
        public override JpegMarkerType MarkerType {
            get { return JpegMarkerType.DQT; }
        }

        public override void InterpretMarker(JpegDecoder decoder) {
            var reader = decoder.Reader;
            for (int left = reader.ReadUInt16() - 2; left > 0; ) {
                int info = reader.Read();
                // The high nibble of the info byte is the precision: zero means 8-bit values and
                // anything else means 16-bit. The low nibble, kept by info & 15, is the table
                // slot.
                bool wide = (info >> 4) != 0;
                var values = new int[64];
                for (int k = 0; k < 64; k++) {
                    values[k] = wide ? reader.ReadUInt16() : reader.Read();
                }

                decoder.AddQuantisationTable(new QuantizationTable(info & 15, values));
                // One DQT segment may hold several tables. Each costs 1 + 64 = 65 bytes, or 1 +
                // 128 = 129 when wide, and the loop stops once nothing is left.
                left -= wide ? 129 : 65;
            }
        }
    }

    class DefineHuffmanTableMarker : JpegMarker {
        public override JpegMarkerType MarkerType {
            get { return JpegMarkerType.DHT; }
        }

        public override void InterpretMarker(JpegDecoder decoder) {
            var reader = decoder.Reader;
            for (int left = reader.ReadUInt16() - 2; left > 0; ) {
                int info = reader.Read();
                var counts = new byte[16];
                int total = 0;
                for (int i = 0; i < 16; i++) {
                    // counts[i] is the number of codes of length i + 1, and their sum is the
                    // number of symbol bytes that follow.
                    total += counts[i] = reader.Read();
                }

                var values = new byte[total];
                for (int i = 0; i < total; i++) {
                    values[i] = reader.Read();
                }

                // The high nibble selects the class (0 for DC, 1 for AC) and the low nibble
                // selects the table slot.
                decoder.AddHuffmanTable(new HuffmanTable((TableClass)(info >> 4), info & 15, counts, values));
                // For example, counts summing to 12 consume 1 + 16 + 12 = 29 bytes of the segment.
                left -= 17 + total;
            }
        }
    }

    class DefineRestartIntervalMarker : JpegMarker {
        public override JpegMarkerType MarkerType {
            get { return JpegMarkerType.DRI; }
        }

        public override void InterpretMarker(JpegDecoder decoder) {
            decoder.Reader.ReadUInt16();
            decoder.RestartInterval = (ushort)decoder.Reader.ReadUInt16();
        }
    }

    /// <summary>
    /// The Adobe APP14 segment: its transform flag tells RGB or CMYK (0), YCbCr (1) and YCCK (2) apart.
    /// </summary>
    class AdobeMarker : JpegMarker {
        public override JpegMarkerType MarkerType {
            get { return JpegMarkerType.APP; }
        }

        public override void InterpretMarker(JpegDecoder decoder) {
            int length = decoder.Reader.ReadUInt16() - 2;
            // Only the first two identifier bytes are checked, and only when the payload has at
            // least 12 bytes, which is enough to hold the transform flag at offset 11.
            if (length >= 12 && decoder.Reader.Peek(0) == 'A' && decoder.Reader.Peek(1) == 'd') {
                int transform = decoder.Reader.Peek(11);
                decoder.ColorSpace = transform == 1 ? ColorSpace.YCbCr : (transform == 2 ? ColorSpace.YCbCrK : ColorSpace.Rgb);
            }

            decoder.Reader.Skip(length);
        }
    }

    /// <summary>
    /// SOFn: the frame header. Only SOF0 and SOF1 (baseline and extended Huffman DCT) get a decoder that works.
    /// </summary>
    class StartOfFrameMarker : JpegMarker {
        readonly byte code;

        public StartOfFrameMarker(byte code) {
            this.code = code;
        }

        public override JpegMarkerType MarkerType {
            get { return JpegMarkerType.SOF; }
        }

        public ScanDecoder ScanDecoder { get; private set; }

        public override void InterpretMarker(JpegDecoder decoder) {
            var reader = decoder.Reader;
            // The length and the sample precision byte are read and ignored. Height comes before
            // width in the SOF layout.
            reader.ReadUInt16();
            reader.Read();
            int height = reader.ReadUInt16();
            int width = reader.ReadUInt16();
            int count = reader.Read();
            var components = new List<FrameComponent>();
            for (int i = 0; i < count; i++) {
                var component = new FrameComponent { ComponentId = reader.Read() };
                int sampling = reader.Read();
                // The horizontal factor is in the high nibble and the vertical one in the low
                // nibble: 0x21 gives H = 2 and V = 1.
                component.HSampleFactor = sampling >> 4;
                component.VSampleFactor = sampling & 15;
                component.QuantizationTableId = reader.Read();
                components.Add(component);
            }

            decoder.FrameHeader = new FrameHeader(width, height, components);
            // Codes up to 0xC1 (SOF0 and SOF1) ask for BaselineDct, and every higher SOFn asks for
            // NotSupported.
            this.ScanDecoder = ScanDecoder.GetDecoder(this.code <= 0xC1 ? JpegEncodingType.BaselineDct : JpegEncodingType.NotSupported);
            // One component is always Grayscale. Three become YCbCr only if nothing has set a
            // colour space yet. Four become Cmyk unless YCbCrK was already chosen. Any other count
            // leaves the colour space as it was.
            if (count == 1) {
                decoder.ColorSpace = ColorSpace.Grayscale;
            } else if (count == 3 && decoder.ColorSpace == ColorSpace.Undefined) {
                decoder.ColorSpace = ColorSpace.YCbCr;
            } else if (count == 4 && decoder.ColorSpace != ColorSpace.YCbCrK) {
                decoder.ColorSpace = ColorSpace.Cmyk;
            }
        }
    }

    class StartOfScanMarker : JpegMarker {
        public override JpegMarkerType MarkerType {
            get { return JpegMarkerType.SOS; }
        }

        public override void InterpretMarker(JpegDecoder decoder) {
            var reader = decoder.Reader;
            reader.ReadUInt16();
            var components = new JpegScanComponent[reader.Read()];
            for (int i = 0; i < components.Length; i++) {
                components[i] = new JpegScanComponent { ComponentId = reader.Read() };
                int tables = reader.Read();
                // The high nibble of each table byte picks the DC table and the low nibble picks
                // the AC table.
                components[i].DCTableId = tables >> 4;
                components[i].ACTableId = tables & 15;
            }

            // The three bytes after the component list are not needed for baseline decoding, so
            // they are passed over.
            reader.Skip(3);
            decoder.ScanHeader = new ScanHeader(components);
        }
    }
}
