using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.ColorSpaces;

namespace Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Decoder {
    enum JpegEncodingType {
        BaselineDct,
        NotSupported
    }

    class JpegFrame {
        public JpegFrame(int width, int height) {
            this.Width = width;
            this.Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public JpegScan Scan { get; set; }

        /// <summary>
        /// Joins a scan's components to those of the scans before it, in the frame header's order. A component
        /// that has a scan of its own holds its blocks row by row, not in MCUs.
        /// </summary>
        public void AddScan(JpegScan scan, FrameHeader header) {
            if (scan.Components.Length == 1) {
                scan.Components[0].NonInterleaved = true;
            }

            var components = (this.Scan == null ? new JpegComponent[0] : this.Scan.Components).Concat(scan.Components);
            this.Scan = new JpegScan(components.OrderBy(c => header.Components.FindIndex(f => f.ComponentId == c.ComponentId)).ToArray());
        }
    }

    class JpegScan {
        public JpegScan(JpegComponent[] components) {
            this.Components = components;
        }

        public JpegComponent[] Components { get; private set; }
    }

    /// <summary>
    /// A component as the frame header declares it.
    /// </summary>
    class FrameComponent {
        public int ComponentId { get; set; }
        public int HSampleFactor { get; set; }
        public int VSampleFactor { get; set; }
        public int QuantizationTableId { get; set; }
    }

    class FrameHeader {
        public FrameHeader(int width, int height, List<FrameComponent> components) {
            this.Width = width;
            this.Height = height;
            this.Components = components;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public List<FrameComponent> Components { get; private set; }

        public int ImageComponents {
            get { return this.Components.Count; }
        }

        public FrameComponent GetComponent(int componentId) {
            return this.Components.Find(c => c.ComponentId == componentId);
        }
    }

    class JpegScanComponent {
        public int ComponentId { get; set; }
        public int DCTableId { get; set; }
        public int ACTableId { get; set; }
    }

    class ScanHeader {
        public ScanHeader(JpegScanComponent[] components) {
            this.Components = components;
        }

        public JpegScanComponent[] Components { get; private set; }
    }

    /// <summary>
    /// Progressive, lossless and arithmetic-coded scans are refused.
    /// </summary>
    class NotSupportedScanDecoder : ScanDecoder {
        public override void ResetDecoder(JpegDecoder decoder) {
        }

        public override bool DecodeBlock(JpegDecoder decoder, JpegComponent component, out Block block) {
            throw new NotSupportedException("Only baseline JPEG is supported.");
        }
    }

    /// <summary>
    /// The decoded picture: one full-size plane [row, column] per component.
    /// </summary>
    class JpegImage {
        public JpegImage(int width, int height, ColorSpace colorSpace, int[][,] components) {
            this.Width = width;
            this.Height = height;
            this.ColorSpace = colorSpace;
            this.Components = components;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public ColorSpace ColorSpace { get; private set; }
        public int[][,] Components { get; private set; }

        /// <summary>
        /// The pixels row by row, with the components of each pixel side by side: YCbCr becomes RGB
        /// and YCbCrK becomes CMYK; other colour spaces are given as stored.
        /// </summary>
        public byte[] GetPixels() {
            int count = this.Components.Length;
            var pixels = new byte[this.Width * this.Height * count];
            var c = new byte[4];
            for (int y = 0, i = 0; y < this.Height; y++) {
                for (int x = 0; x < this.Width; x++, i += count) {
                    for (int k = 0; k < count; k++) {
                        c[k] = (byte)this.Components[k][y, x];
                    }

                    if (this.ColorSpace == ColorSpace.YCbCr) {
                        YCbCr.ToRgb(ref c[0], ref c[1], ref c[2]);
                    } else if (this.ColorSpace == ColorSpace.YCbCrK) {
                        YCbCrK.ToCmyk(ref c[0], ref c[1], ref c[2], ref c[3]);
                    }

                    Array.Copy(c, 0, pixels, i, count);
                }
            }

            return pixels;
        }
    }
}
