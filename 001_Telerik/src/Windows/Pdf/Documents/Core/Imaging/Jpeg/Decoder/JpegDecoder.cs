/*
 * Decodes a JPEG byte array into a JpegImage. Decode requires an SOI marker first and hands every
 * marker before SOF to its InterpretMarker with this decoder, so markers can fill in the headers,
 * tables and restart interval exposed here. DecodeFrame then reads markers up to EOI, decoding
 * each SOS scan and interpreting the rest. Rasterize dequantizes, runs the IDCT and rasterizes
 * each component of the frame's scan as a separate action, giving one pixel array per component.
 */
using System;
using System.Text;
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.ColorSpaces;
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Markers;
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Tables;
using Telerik.Windows.Pdf.Documents.Utilities;
using Action = Telerik.Fixed.Legacy.Linq.Action;
using TaskHelper = Telerik.Windows.Pdf.Documents.Utilities.TasksHelper;

namespace Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Decoder {
    class JpegDecoder {
        /// <summary>
        /// Four slots indexed by the table's TableIndex; a later table with the same index replaces
        /// the earlier one.
        /// </summary>
        readonly QuantizationTable[] quantizationTables;
        /// <summary>
        /// The first dimension is the table class and the second is the table index within that
        /// class, giving 2 by 4 slots.
        /// </summary>
        readonly HuffmanTable[,] huffmanTables;

        readonly JpegReader reader;

        public ushort RestartInterval {
            get;
            set;
        }

        public FrameHeader FrameHeader {
            get;
            set;
        }

        public ScanHeader ScanHeader {
            get;
            set;
        }

        public ColorSpace ColorSpace {
            get;
            set;
        }

        public JpegFrame Frame {
            get;
            set;
        }

        /// <summary>
        /// Every table slot starts empty, to be filled by markers, and ColorSpace stays Undefined
        /// unless a marker sets it.
        /// </summary>
        public JpegDecoder(byte[] data) {
            Guard.ThrowExceptionIfNull(data, "data");
            this.reader = new JpegReader(data);
            this.quantizationTables = new QuantizationTable[4];
            this.huffmanTables = new HuffmanTable[2, 4];
            this.ColorSpace = ColorSpace.Undefined;
        }

        public JpegReader Reader {
            get { return this.reader; }
        }

        public ScanDecoder ComponentDecoder {
            get;
            set;
        }

        public JpegImage Decode() {
            var marker = this.reader.ReadNextJpegMarker();
            // there must be SOI marker at the beginning
            if (marker.MarkerType != JpegMarkerType.SOI) {
                throw new InvalidOperationException("JPEG is not valid.");
            }

            // Markers between SOI and the first SOF, such as table definitions, are applied before
            // the frame is decoded.
            while ((marker = this.reader.ReadNextJpegMarker()).MarkerType != JpegMarkerType.SOF) {
                marker.InterpretMarker(this);
            }

            var frame = this.DecodeFrame((StartOfFrameMarker)marker);
            return this.Rasterize(frame);
        }

        public void AddQuantisationTable(QuantizationTable table) {
            Guard.ThrowExceptionIfNull(table, "table");
            // An index outside 0 to 3 throws IndexOutOfRangeException from the array access.
            this.quantizationTables[(int)table.TableIndex] = table;
        }

        public void AddHuffmanTable(HuffmanTable table) {
            Guard.ThrowExceptionIfNull(table, "table");
            this.huffmanTables[(int)table.TableClass, (int)table.TableIndex] = table;
        }

        public HuffmanTable GetHuffmanTable(TableClass tableClass, int tableIndex) {
            return this.huffmanTables[(int)tableClass, tableIndex];
        }

        JpegFrame DecodeFrame(StartOfFrameMarker startOfFrameMarker) {
            startOfFrameMarker.InterpretMarker(this);
            // The ScanDecoder comes from the SOF marker, so the frame's marker chooses how blocks
            // are decoded for every scan.
            this.ComponentDecoder = startOfFrameMarker.ScanDecoder;

            var frame = new JpegFrame(this.FrameHeader.Width, this.FrameHeader.Height);
            JpegMarker marker;
            // Markers inside the frame are handled in stream order, so a table defined between two
            // scans is in place for the later scan.
            while ((marker = this.reader.ReadNextJpegMarker()).MarkerType != JpegMarkerType.EOI) {
                if (marker.MarkerType == JpegMarkerType.SOS) {
                    frame.AddScan(this.DecodeScan((StartOfScanMarker)marker), this.FrameHeader);
                } else {
                    marker.InterpretMarker(this);
                }
            }

            return frame;
        }

        JpegScan DecodeScan(StartOfScanMarker startOfScan) {
            startOfScan.InterpretMarker(this);

            var scanComponents = new JpegComponent[this.ScanHeader.Components.Length];
            for (int i = 0; i < scanComponents.Length; i++) {
                scanComponents[i] = this.GetJpegComponent(this.ScanHeader.Components[i]);
            }

            var scan = new JpegScan(scanComponents);

            JpegMarker marker;
            do {
                // Peek does not consume bytes, so entropy-coded data is decoded one MCU at a time
                // until the next two bytes form a marker.
                while (!JpegMarker.IsJpegMarker(this.reader.Peek(0), this.reader.Peek(1))) {
                    this.DecodeBlock(scan);
                }

                marker = JpegMarker.GetMarker(this.reader.Peek(1));
                // For a restart marker, both marker bytes are consumed and every component is
                // restarted before decoding continues. Any other marker ends the scan and is left
                // unread for DecodeFrame's loop.
                if (marker.MarkerType == JpegMarkerType.RST) {
                    this.reader.Read();
                    this.reader.Read();
                    marker.InterpretMarker(this);
                    foreach (var jpegComponent in scan.Components) {
                        jpegComponent.Restart();
                    }
                }
            } while (marker.MarkerType == JpegMarkerType.RST);

            return scan;
        }

        /// <summary>
        /// Decodes one MCU by taking VSampleFactor times HSampleFactor blocks per component in scan
        /// order. For example, Y at 2 by 2 with Cb and Cr at 1 by 1 gives 4 + 1 + 1 = 6 blocks. A
        /// block is stored only when the ScanDecoder reports success.
        /// </summary>
        void DecodeBlock(JpegScan scan) {
            foreach (var jpegComponent in scan.Components) {
                for (int i = 0; i < jpegComponent.VSampleFactor; i++) {
                    for (int j = 0; j < jpegComponent.HSampleFactor; j++) {
                        Block block;
                        if (this.ComponentDecoder.DecodeBlock(this, jpegComponent, out block)) {
                            jpegComponent.AddBlock(block);
                        }
                    }
                }
            }
        }

        JpegImage Rasterize(JpegFrame frame) {
            var pixels = new int[frame.Scan.Components.Length][,];
            var actions = new Action[frame.Scan.Components.Length];

            for (int i = 0; i < frame.Scan.Components.Length; i++) {
                // The for loop uses one variable for all iterations, so each lambda needs its own
                // copy of the index.
                var component_index = i;
                var action = new Action(() => {
                    var component = frame.Scan.Components[component_index];
                    var quantTable = this.quantizationTables[component.QuantizationTableId];

                    component.Dequantize(quantTable);
                    component.IDCT();

                    // A scan with one component is rasterized as non-interleaved; a scan with
                    // several components is rasterized as interleaved.
                    if (frame.Scan.Components.Length == 1) {
                        pixels[component_index] = component.RasterizeNonInterleaved(frame.Scan, frame.Width, frame.Height);
                    } else {
                        pixels[component_index] = component.RasterizeInterleaved(frame.Scan, frame.Width, frame.Height);
                    }
                });

                actions[i] = action;
            }

            TaskHelper.DoAsync(actions);

            return new JpegImage(frame.Width, frame.Height, this.ColorSpace, pixels);
        }
        
        /// <summary>
        /// Combines the frame's sampling factors and quantization table id with the scan's Huffman
        /// tables; the AC table is passed before the DC table.
        /// </summary>
        JpegComponent GetJpegComponent(JpegScanComponent scanComponent) {
            var frameComponent = this.FrameHeader.GetComponent(scanComponent.ComponentId);
            JpegComponent component = new JpegComponent(scanComponent.ComponentId, frameComponent.HSampleFactor, frameComponent.VSampleFactor,
                this.GetHuffmanTable(TableClass.ACTable, scanComponent.ACTableId),
                this.GetHuffmanTable(TableClass.DCTable, scanComponent.DCTableId),
                frameComponent.QuantizationTableId);

            return component;
        }

    }
}
