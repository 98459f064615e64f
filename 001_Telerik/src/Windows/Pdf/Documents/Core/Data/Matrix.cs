namespace Telerik.Windows.Pdf.Documents.Core.Data {
    /// <summary>
    /// An affine transform of row vectors: (x, y) becomes (x * M11 + y * M21 + OffsetX, x * M12 + y * M22 + OffsetY).
    /// A product a * b applies a first; Scale and Translate append to the transform.
    /// </summary>
    public struct Matrix {
        public Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
            : this() {
            this.M11 = m11;
            this.M12 = m12;
            this.M21 = m21;
            this.M22 = m22;
            this.OffsetX = offsetX;
            this.OffsetY = offsetY;
        }

        public static Matrix Identity {
            get { return new Matrix(1, 0, 0, 1, 0, 0); }
        }

        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }

        public void Scale(double scaleX, double scaleY, double centerX, double centerY) {
            this = this * new Matrix(scaleX, 0, 0, scaleY, centerX - scaleX * centerX, centerY - scaleY * centerY);
        }

        public void Translate(double offsetX, double offsetY) {
            this.OffsetX += offsetX;
            this.OffsetY += offsetY;
        }

        public static Matrix operator *(Matrix a, Matrix b) {
            return new Matrix(a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
                a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
                a.OffsetX * b.M11 + a.OffsetY * b.M21 + b.OffsetX, a.OffsetX * b.M12 + a.OffsetY * b.M22 + b.OffsetY);
        }
    }
}
