// Stand-in for the outside control framework (Telerik.WinControls): labels that show text with simple markup.
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadLabel : RadControl
    {
        private ContentAlignment textAlignment = ContentAlignment.TopLeft;

        public RadLabel()
        {
            base.AutoSize = true;
        }

        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; this.FitText(); }
        }

        public ContentAlignment TextAlignment
        {
            get { return this.textAlignment; }
            set { this.textAlignment = value; this.Invalidate(); }
        }

        /// <summary>The text as shown: markup tags removed, paragraphs and breaks on lines of their own.</summary>
        public string DisplayText
        {
            get { return ToPlainText(this.Text); }
        }

        /// <summary>
        /// This stub only strips the markup to plain text, so bold, colour, font and size tags lose
        /// their effect; Telerik's RadLabel renders such HTML-like text with that formatting.
        /// </summary>
        public static string ToPlainText(string text)
        {
            if (text == null || !text.TrimStart().StartsWith("<html>", System.StringComparison.OrdinalIgnoreCase))
            {
                return text ?? string.Empty;
            }
            string plain = Regex.Replace(text, @"</p>\s*<p[^>]*>|<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            plain = Regex.Replace(plain, @"<p[^>]*>", "\n", RegexOptions.IgnoreCase);
            plain = Regex.Replace(plain, "<[^>]*>", string.Empty);
            return System.Net.WebUtility.HtmlDecode(plain).Trim('\n');
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            this.FitText();
            this.Invalidate();
        }

        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            this.FitText();
        }

        private void FitText()
        {
            if (this.AutoSize)
            {
                Size size = TextRenderer.MeasureText(this.DisplayText, this.Font);
                this.Size = new Size(size.Width + this.Padding.Horizontal, size.Height + this.Padding.Vertical);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextFormatFlags flags = TextFormatFlags.WordBreak | TextAlignmentFlags(this.textAlignment);
            Color color = this.Enabled ? this.ForeColor : SystemColors.GrayText;
            TextRenderer.DrawText(e.Graphics, this.DisplayText, this.Font, this.ClientRectangle, color, flags);
        }

        internal static TextFormatFlags TextAlignmentFlags(ContentAlignment alignment)
        {
            TextFormatFlags flags = TextFormatFlags.Default;
            switch (alignment)
            {
                case ContentAlignment.TopCenter: case ContentAlignment.MiddleCenter: case ContentAlignment.BottomCenter:
                    flags |= TextFormatFlags.HorizontalCenter; break;
                case ContentAlignment.TopRight: case ContentAlignment.MiddleRight: case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Right; break;
            }
            switch (alignment)
            {
                case ContentAlignment.MiddleLeft: case ContentAlignment.MiddleCenter: case ContentAlignment.MiddleRight:
                    flags |= TextFormatFlags.VerticalCenter; break;
                case ContentAlignment.BottomLeft: case ContentAlignment.BottomCenter: case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Bottom; break;
            }
            return flags;
        }
    }
}
