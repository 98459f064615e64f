using System.Drawing;
using Telerik.Windows.Pdf.Documents.Fixed.Model.ColorSpaces;

namespace Telerik.WinControls.PdfViewer
{
    /// <summary>
    /// What a brush is made for; page content has only solid colours, which need nothing from it.
    /// </summary>
    internal class BrushRendererContext
    {
    }

    /// <summary>
    /// Makes the GDI+ brush that paints a content colour.
    /// </summary>
    internal class BrushRenderer
    {
        private readonly RadPdfViewerElement pdfViewer;

        public BrushRenderer(RadPdfViewerElement pdfViewer)
        {
            this.pdfViewer = pdfViewer;
        }

        public Brush RenderBrush(RgbColor color, BrushRendererContext context)
        {
            return new SolidBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
        }
    }
}
