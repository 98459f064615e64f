// Stand-in for the outside PDF document model (RadFixedDocument and its pages' content): documents are built in code,
// no PDF is parsed. Compiled into TelerikControls, whose renderer reads the internal parts.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telerik.Fixed.Legacy;
using Telerik.Windows.Pdf.Documents.Core.Data;
using Telerik.Windows.Pdf.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Classes;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Collections;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Text;

namespace Telerik.Windows.Pdf.Documents.Fixed.Model
{
    public class RadFixedDocument
    {
        public RadFixedDocument()
        {
            this.Pages = new PageCollection(this);
            this.Selection = new TextSelection();
            this.FormatProvider = new FixedDocumentFormatProvider();
        }

        public PageCollection Pages { get; private set; }

        public TextSelection Selection { get; private set; }

        internal RadFixedDocument InternalDocument
        {
            get { return this; }
        }

        internal FixedDocumentFormatProvider FormatProvider { get; private set; }
    }

    /// <summary>
    /// The pages in order; a page added gets its 1-based number.
    /// </summary>
    public class PageCollection : Collection<RadFixedPage>
    {
        private readonly RadFixedDocument document;

        public PageCollection(RadFixedDocument document)
        {
            this.document = document;
        }

        protected override void InsertItem(int index, RadFixedPage item)
        {
            base.InsertItem(index, item);
            item.Document = this.document;
            for (int i = index; i < this.Count; i++)
            {
                this[i].PageNo = i + 1;
            }
        }
    }

    public class RadFixedPage
    {
        public RadFixedPage(double width, double height)
        {
            this.ActualWidth = width;
            this.ActualHeight = height;
            this.Content = new ContentCollection();
            this.TransformMatrix = Matrix.Identity;
        }

        public double ActualWidth { get; private set; }

        public double ActualHeight { get; private set; }

        public int PageNo { get; internal set; }

        public RadFixedDocument Document { get; internal set; }

        public ContentCollection Content { get; private set; }

        /// <summary>
        /// Maps the content's page units onto the page; content built in code is already top-down.
        /// </summary>
        public Matrix TransformMatrix { get; set; }

        public bool IsContentLoaded { get; private set; }

        internal RadFixedPage InternalRadFixedPage
        {
            get { return this; }
        }

        /// <summary>
        /// This only marks the page as loaded, because its content is already built in code; the
        /// library's version reads the page's content from the PDF at this point.
        /// </summary>
        internal void LoadContent()
        {
            this.IsContentLoaded = true;
        }

        /// <summary>
        /// The page's glyphs in content order.
        /// </summary>
        internal List<Glyph> GetGlyphs()
        {
            var glyphs = new List<Glyph>();
            CollectGlyphs(this.Content, glyphs);
            return glyphs;
        }

        private static void CollectGlyphs(IEnumerable<IContentElement> content, List<Glyph> glyphs)
        {
            foreach (IContentElement element in content)
            {
                if (element is Glyph)
                {
                    glyphs.Add((Glyph)element);
                }
                else if (element is Container)
                {
                    CollectGlyphs(((Container)element).Children, glyphs);
                }
                else if (element is GlyphsLayoutBox)
                {
                    CollectGlyphs(((GlyphsLayoutBox)element).Children, glyphs);
                }
            }
        }
    }

    internal class FixedDocumentFormatProvider
    {
        public ImageSource GetImageSource(Image image)
        {
            return image.ImageSource;
        }
    }
}

namespace Telerik.Windows.Pdf.Documents.Fixed.Model.ColorSpaces
{
    public class RgbColor
    {
        public RgbColor(byte r, byte g, byte b)
            : this(255, r, g, b)
        {
        }

        public RgbColor(byte a, byte r, byte g, byte b)
        {
            this.A = a;
            this.R = r;
            this.G = g;
            this.B = b;
        }

        public byte A { get; private set; }
        public byte R { get; private set; }
        public byte G { get; private set; }
        public byte B { get; private set; }
    }
}

namespace Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Collections
{
    public class ContentCollection : List<IContentElement>
    {
    }
}

namespace Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Classes
{
    /// <summary>
    /// Figures of lines and cubic Béziers, in the units of the element that holds the geometry.
    /// </summary>
    public class PathGeometry
    {
        public PathGeometry()
        {
            this.Figures = new List<PathFigure>();
        }

        public List<PathFigure> Figures { get; private set; }

        public bool IsNonZeroFill { get; set; }
    }

    public class PathFigure
    {
        public PathFigure()
        {
            this.Segments = new List<PathSegment>();
        }

        public Point StartPoint { get; set; }
        public bool IsClosed { get; set; }
        public List<PathSegment> Segments { get; private set; }
    }

    public abstract class PathSegment
    {
    }

    public class LineSegment : PathSegment
    {
        public Point Point { get; set; }
    }

    public class BezierSegment : PathSegment
    {
        public Point Point1 { get; set; }
        public Point Point2 { get; set; }
        public Point Point3 { get; set; }
    }

    public class Clip
    {
        public Clip()
        {
            this.TransformMatrix = Matrix.Identity;
        }

        public PathGeometry Geometry { get; set; }
        public Matrix TransformMatrix { get; set; }
    }
}

namespace Telerik.Windows.Pdf.Documents.Fixed.Model.Internal
{
    public enum ContentElementType
    {
        Container,
        Path,
        Image,
        GlyphLayoutBox,
        Glyph
    }

    public interface IContentElement
    {
        ContentElementType Type { get; }
    }

    public abstract class ContentElement : IContentElement
    {
        protected ContentElement()
        {
            this.TransformMatrix = Matrix.Identity;
        }

        public abstract ContentElementType Type { get; }

        public Matrix TransformMatrix { get; set; }
    }

    public class Container : ContentElement
    {
        public Container()
        {
            this.Children = new ContentCollection();
        }

        public override ContentElementType Type
        {
            get { return ContentElementType.Container; }
        }

        public Clip Clip { get; set; }
        public ContentCollection Children { get; private set; }
    }

    public class Path : ContentElement
    {
        public Path()
        {
            this.StrokeThickness = 1;
            this.StrokeDashArray = new List<double>();
        }

        public override ContentElementType Type
        {
            get { return ContentElementType.Path; }
        }

        public PathGeometry Data { get; set; }
        public RgbColor Fill { get; set; }
        public RgbColor Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public List<double> StrokeDashArray { get; private set; }
    }

    /// <summary>
    /// An image drawn into the unit square that its matrix maps onto the page.
    /// </summary>
    public class Image : ContentElement
    {
        public override ContentElementType Type
        {
            get { return ContentElementType.Image; }
        }

        public ImageSource ImageSource { get; set; }
    }

    /// <summary>
    /// Decoded pixels, row by row, as 32-bit ARGB values.
    /// </summary>
    public class ImageSource
    {
        public ImageSource(int width, int height, int[] pixels)
        {
            this.Width = width;
            this.Height = height;
            this.Pixels = pixels;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public int[] Pixels { get; private set; }
    }

    /// <summary>
    /// One character of text. Its outline comes from the named system font, one unit high; the matrix
    /// scales it by the font size and puts its baseline origin on the page.
    /// </summary>
    public class Glyph : ContentElement
    {
        public Glyph()
        {
            this.FontFamily = "DejaVu Sans";
            this.IsFilled = true;
            this.StrokeThickness = 1;
        }

        public override ContentElementType Type
        {
            get { return ContentElementType.Glyph; }
        }

        public char Character { get; set; }
        public string FontFamily { get; set; }
        public RgbColor Fill { get; set; }
        public RgbColor Stroke { get; set; }
        public bool IsFilled { get; set; }
        public bool IsStroked { get; set; }
        public double StrokeThickness { get; set; }
    }

    public class GlyphsLayoutBox : ContentElement
    {
        public GlyphsLayoutBox()
        {
            this.Children = new ContentCollection();
        }

        public override ContentElementType Type
        {
            get { return ContentElementType.GlyphLayoutBox; }
        }

        public ContentCollection Children { get; private set; }
    }
}

namespace Telerik.Windows.Pdf.Print
{
    /// <summary>The document model's printing namespace, which the print preview imports and takes nothing from.</summary>
    internal static class NamespaceMarker
    {
    }
}
