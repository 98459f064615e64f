using System;
using System.Collections.Generic;
using Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Tables;

namespace Telerik.Windows.Pdf.Documents.Core.Imaging.Jpeg.Decoder {
    /// <summary>
    /// The 64 coefficients of an 8x8 block, first in zig-zag order, then as samples in row order.
    /// </summary>
    class Block {
        readonly int[] values = new int[64];

        public int this[int index] {
            get { return this.values[index]; }
            set { this.values[index] = value; }
        }
    }

    /// <summary>
    /// One colour component of a scan: its blocks in MCU order, decoded to samples and laid out as a plane.
    /// </summary>
    class JpegComponent {
        static readonly int[] ZigZag = {
            0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
            35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };
        static readonly double[,] Cosines = CreateCosines();

        readonly List<Block> blocks = new List<Block>();

        public JpegComponent(int componentId, int hSampleFactor, int vSampleFactor, HuffmanTable acTable, HuffmanTable dcTable, int quantizationTableId) {
            this.ComponentId = componentId;
            this.HSampleFactor = hSampleFactor;
            this.VSampleFactor = vSampleFactor;
            this.AcTable = acTable;
            this.DcTable = dcTable;
            this.QuantizationTableId = quantizationTableId;
        }

        public int ComponentId { get; private set; }
        public int HSampleFactor { get; private set; }
        public int VSampleFactor { get; private set; }
        public HuffmanTable AcTable { get; private set; }
        public HuffmanTable DcTable { get; private set; }
        public int QuantizationTableId { get; private set; }

        /// <summary>
        /// The DC coefficient of the last block, which the next block's difference is added to.
        /// </summary>
        public int LastDCCoefitient { get; private set; }

        /// <summary>
        /// Whether the component was decoded in a scan of its own, which holds its blocks row by row.
        /// </summary>
        public bool NonInterleaved { get; set; }

        public void AddBlock(Block block) {
            this.blocks.Add(block);
            this.LastDCCoefitient = block[0];
        }

        public void Restart() {
            this.LastDCCoefitient = 0;
        }

        /// <summary>
        /// Multiplies each coefficient by its quantizer and puts it back in row order.
        /// </summary>
        public void Dequantize(QuantizationTable table) {
            var natural = new int[64];
            foreach (var block in this.blocks) {
                for (int k = 0; k < 64; k++) {
                    natural[ZigZag[k]] = block[k] * table[k];
                }

                for (int k = 0; k < 64; k++) {
                    block[k] = natural[k];
                }
            }
        }

        /// <summary>
        /// The separable 8x8 inverse DCT; samples are level-shifted by 128 and clamped to a byte.
        /// </summary>
        public void IDCT() {
            var rows = new double[64];
            foreach (var block in this.blocks) {
                for (int y = 0; y < 8; y++) {
                    for (int x = 0; x < 8; x++) {
                        double sum = 0;
                        for (int u = 0; u < 8; u++) {
                            sum += Cosines[x, u] * block[y * 8 + u];
                        }
                        rows[y * 8 + x] = sum;
                    }
                }

                for (int x = 0; x < 8; x++) {
                    for (int y = 0; y < 8; y++) {
                        double sum = 0;
                        for (int v = 0; v < 8; v++) {
                            sum += Cosines[y, v] * rows[v * 8 + x];
                        }
                        block[y * 8 + x] = Math.Min(255, Math.Max(0, (int)Math.Round(sum / 4 + 128)));
                    }
                }
            }
        }

        public int[,] RasterizeInterleaved(JpegScan scan, int width, int height) {
            int hMax = 1, vMax = 1;
            foreach (var component in scan.Components) {
                hMax = Math.Max(hMax, component.HSampleFactor);
                vMax = Math.Max(vMax, component.VSampleFactor);
            }

            if (this.NonInterleaved) {
                return this.Rasterize(width, height, hMax, vMax, this.HSampleFactor, this.VSampleFactor, 1, 1, (width * this.HSampleFactor + 8 * hMax - 1) / (8 * hMax));
            }

            return this.Rasterize(width, height, hMax, vMax, this.HSampleFactor, this.VSampleFactor, this.HSampleFactor, this.VSampleFactor, (width + 8 * hMax - 1) / (8 * hMax));
        }

        public int[,] RasterizeNonInterleaved(JpegScan scan, int width, int height) {
            return this.Rasterize(width, height, 1, 1, 1, 1, 1, 1, (width + 7) / 8);
        }

        /// <summary>
        /// Fills a full-size plane [row, column], repeating each sample over the pixels it covers. The blocks
        /// come in units of mcuH by mcuV blocks, mcusPerLine units to a line.
        /// </summary>
        int[,] Rasterize(int width, int height, int hMax, int vMax, int h, int v, int mcuH, int mcuV, int mcusPerLine) {
            var plane = new int[height, width];
            for (int py = 0; py < height; py++) {
                int cy = py * v / vMax;
                for (int px = 0; px < width; px++) {
                    int cx = px * h / hMax;
                    int blockColumn = cx / 8, blockRow = cy / 8;
                    int index = ((blockRow / mcuV) * mcusPerLine + blockColumn / mcuH) * mcuH * mcuV + (blockRow % mcuV) * mcuH + blockColumn % mcuH;
                    plane[py, px] = this.blocks[index][(cy % 8) * 8 + cx % 8];
                }
            }

            return plane;
        }

        static double[,] CreateCosines() {
            var cosines = new double[8, 8];
            for (int x = 0; x < 8; x++) {
                for (int u = 0; u < 8; u++) {
                    cosines[x, u] = (u == 0 ? Math.Sqrt(0.5) : 1) * Math.Cos((2 * x + 1) * u * Math.PI / 16);
                }
            }

            return cosines;
        }
    }
}
