/*
 * Represents a font weight as an integer compared by value, with Normal at 400.
 */
namespace Telerik.WinControls.UI.Legacy {
    /// <summary>
    /// The weight of a font, on the OpenType scale (400 is normal).
    /// </summary>
    public struct FontWeight {
        /// <summary>
        /// default(FontWeight) holds 0, not the Normal weight.
        /// </summary>
        readonly int weight;

        public FontWeight(int weight) {
            this.weight = weight;
        }

        public static bool operator ==(FontWeight left, FontWeight right) {
            return left.weight == right.weight;
        }

        public static bool operator !=(FontWeight left, FontWeight right) {
            return left.weight != right.weight;
        }

        public override bool Equals(object obj) {
            // Only another FontWeight can be equal, so a boxed int of the same weight is not.
            return obj is FontWeight && (FontWeight)obj == this;
        }

        public override int GetHashCode() {
            // The weight itself is the hash, so equal weights hash alike.
            return this.weight;
        }
    }

    public static class FontWeights {
        public static readonly FontWeight Normal = new FontWeight(400);
    }
}
