// Stand-in for the outside PDF viewer control: it hosts a RadPdfViewerElement, prints through it, and opens its
// PdfViewerContextMenu on a right click.
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Telerik.Windows.Pdf.Documents.Fixed.Model;

namespace Telerik.WinControls.UI
{
    public class RadPdfViewer : RadControl, IPrintable
    {
        private RadPdfViewerElement pdfViewerElement;
        private PdfViewerContextMenu contextMenu;

        protected override void CreateChildItems(RadElement parent)
        {
            base.CreateChildItems(parent);
            this.pdfViewerElement = new RadPdfViewerElement();
            parent.Children.Add(this.pdfViewerElement);
        }

        public RadPdfViewerElement PdfViewerElement
        {
            get { return this.pdfViewerElement; }
        }

        public RadFixedDocument Document
        {
            get { return this.pdfViewerElement.Document; }
            set { this.pdfViewerElement.Document = value; }
        }

        public PdfViewerContextMenu RadContextMenu
        {
            get { return this.contextMenu ?? (this.contextMenu = new PdfViewerContextMenu(this.pdfViewerElement)); }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right && this.Document != null)
            {
                this.RadContextMenu.Show(this, e.Location);
            }
        }

        public int BeginPrint(RadPrintDocument sender, PrintEventArgs args)
        {
            return this.pdfViewerElement.BeginPrint(sender, args);
        }

        public bool EndPrint(RadPrintDocument sender, PrintEventArgs args)
        {
            return this.pdfViewerElement.EndPrint(sender, args);
        }

        public bool PrintPage(int pageNumber, RadPrintDocument sender, PrintPageEventArgs args)
        {
            return this.pdfViewerElement.PrintPage(pageNumber, sender, args);
        }

        public Form GetSettingsDialog(RadPrintDocument document)
        {
            return this.pdfViewerElement.GetSettingsDialog(document);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.pdfViewerElement.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
