/*
 * Wraps a font family name, and families with the same name count as equal.
 */
namespace Telerik.Windows.Pdf.Documents.Media {
    /// <summary>
    /// A font family, known by its name.
    /// </summary>
    public class FontFamily {
        public FontFamily(string name) {
            this.Name = name;
        }

        public string Name { get; private set; }

        public override bool Equals(object obj) {
            var other = obj as FontFamily;
            // Names compare ordinally and case-sensitively, and two null names count as equal. A
            // null name hashes to 0 to match.
            return other != null && other.Name == this.Name;
        }

        public override int GetHashCode() {
            return this.Name == null ? 0 : this.Name.GetHashCode();
        }

        public override string ToString() {
            return this.Name;
        }
    }
}
