// Stand-in for the outside PDF document model's text: characters, positions, ranges, selection and search results,
// read from the glyphs of pages built in code.
using System.Text;
using Telerik.Fixed.Legacy;
using Telerik.Windows.Pdf.Documents.Fixed.Model;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal;
using Telerik.Windows.Pdf.Documents.Fixed.Text;

namespace Telerik.Windows.Pdf.Documents.Fixed.Text
{
    public class Character
    {
        public Character(Glyph glyph)
        {
            this.Glyph = glyph;
        }

        public Glyph Glyph { get; private set; }

        /// <summary>
        /// The font size: the glyph's vertical scale.
        /// </summary>
        public double Height
        {
            get { return this.Glyph.TransformMatrix.M22; }
        }
    }

    /// <summary>
    /// The place before the character at Index on a page; Index equal to the glyph count is the page's end.
    /// </summary>
    public class TextPosition
    {
        public TextPosition(RadFixedPage page, int index)
        {
            this.Page = page;
            this.Index = index;
        }

        public RadFixedPage Page { get; private set; }

        public int Index { get; private set; }

        /// <summary>
        /// The top left of the character, in page units; at the page's end, the start of the page.
        /// </summary>
        public Point Location
        {
            get
            {
                Character character = this.GetAssociatedCharacter();
                return character == null ? new Point() :
                    new Point(character.Glyph.TransformMatrix.OffsetX, character.Glyph.TransformMatrix.OffsetY - character.Height);
            }
        }

        public Character GetAssociatedCharacter()
        {
            var glyphs = this.Page.GetGlyphs();
            return this.Index < glyphs.Count ? new Character(glyphs[this.Index]) : null;
        }
    }

    public class TextRange
    {
        public TextRange(TextPosition startPosition, TextPosition endPosition)
        {
            this.StartPosition = startPosition;
            this.EndPosition = endPosition;
        }

        public TextPosition StartPosition { get; private set; }
        public TextPosition EndPosition { get; private set; }

        public bool IsEmpty
        {
            get { return this.StartPosition.Page == this.EndPosition.Page && this.StartPosition.Index == this.EndPosition.Index; }
        }

        /// <summary>
        /// The characters from the start to the end, with a line break between pages.
        /// </summary>
        public string GetText()
        {
            var text = new StringBuilder();
            int first = this.StartPosition.Page.PageNo, last = this.EndPosition.Page.PageNo;
            for (int pageNo = first; pageNo <= last; pageNo++)
            {
                var glyphs = this.StartPosition.Page.Document.Pages[pageNo - 1].GetGlyphs();
                int end = pageNo == last ? this.EndPosition.Index : glyphs.Count;
                for (int i = pageNo == first ? this.StartPosition.Index : 0; i < end; i++)
                {
                    text.Append(glyphs[i].Character);
                }

                if (pageNo < last)
                {
                    text.Append('\n');
                }
            }

            return text.ToString();
        }
    }
}

namespace Telerik.Windows.Pdf.Documents.Fixed.Search
{
    /// <summary>
    /// The range found, or null when the text was not found.
    /// </summary>
    public class SearchResult
    {
        public SearchResult(TextRange result)
        {
            this.Result = result;
        }

        public TextRange Result { get; private set; }
    }
}

namespace Telerik.Windows.Pdf.Documents.Fixed.Model.Text
{
    public class TextSelection
    {
        public TextRange Range { get; private set; }

        public bool IsEmpty
        {
            get { return this.Range == null || this.Range.IsEmpty; }
        }

        public void SetSelection(TextRange range)
        {
            this.Range = range;
        }

        public void Clear()
        {
            this.Range = null;
        }

        public string GetSelectedText()
        {
            return this.IsEmpty ? string.Empty : this.Range.GetText();
        }
    }
}
