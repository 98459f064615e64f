using System.Collections.Generic;
using System.Drawing;

namespace Telerik.Windows.Pdf.Documents.Core.Fonts {
    /// <summary>
    /// Answers questions about the fonts installed on the system.
    /// </summary>
    public static class SystemFontsManager {
        static readonly Dictionary<string, bool> monospaced = new Dictionary<string, bool>();

        /// <summary>
        /// A family is monospaced when a narrow and a wide letter take the same width.
        /// </summary>
        public static bool IsMonospaced(string fontFamilyName) {
            lock (monospaced) {
                bool result;
                if (!monospaced.TryGetValue(fontFamilyName, out result)) {
                    using (var bitmap = new Bitmap(1, 1))
                    using (var graphics = Graphics.FromImage(bitmap))
                    using (var font = new Font(fontFamilyName, 20)) {
                        SizeF narrow = graphics.MeasureString("iiii", font, PointF.Empty, StringFormat.GenericTypographic);
                        SizeF wide = graphics.MeasureString("WWWW", font, PointF.Empty, StringFormat.GenericTypographic);
                        result = System.Math.Abs(narrow.Width - wide.Width) < 0.5f;
                    }

                    monospaced[fontFamilyName] = result;
                }

                return result;
            }
        }
    }
}
