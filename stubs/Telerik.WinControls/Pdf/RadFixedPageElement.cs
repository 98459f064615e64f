// Stand-in for the outside PDF viewer's page element: it paints its page's paper and bitmap from the viewer's cache at
// the near side of its slot (the left, or the right in right-to-left layout), the selected characters, and a caret placed by a
// click in text selection mode.
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Paint;
using Telerik.WinControls.PdfViewer;
using Telerik.Windows.Pdf.Documents.Fixed.Model;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal;
using Telerik.Windows.Pdf.Documents.Fixed.Text;

namespace Telerik.WinControls.UI
{
    public class RadFixedPageElement : LightVisualElement, IVirtualizedElement<RadFixedPage>
    {
        private Caret caret;

        public RadFixedPageElement(RadPdfViewerElement pdfViewerElement)
        {
            this.PdfViewerElement = pdfViewerElement;
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.DrawText = false;
        }

        public RadPdfViewerElement PdfViewerElement { get; private set; }

        public RadFixedPage Page { get; private set; }

        RadFixedPage IVirtualizedElement<RadFixedPage>.Data
        {
            get { return this.Page; }
        }

        internal Caret Caret
        {
            get { return this.caret ?? (this.caret = new Caret(this)); }
        }

        /// <summary>Where the page is drawn inside the element, in pixels.</summary>
        public RectangleF PageRectangle
        {
            get
            {
                SizeF size = new SizeF((float)this.Page.ActualWidth * this.PdfViewerElement.ScaleFactor, (float)this.Page.ActualHeight * this.PdfViewerElement.ScaleFactor);
                return new RectangleF(this.RightToLeft ? this.Size.Width - size.Width : 0, 0, size.Width, size.Height);
            }
        }

        public void Attach(RadFixedPage data, object context)
        {
            this.Page = data;
            this.Synchronize();
        }

        public void Detach()
        {
            if (this.caret != null)
            {
                this.caret.Hide();
            }
            this.Page = null;
        }

        public void Synchronize()
        {
            this.Invalidate();
        }

        protected override void PaintElement(IGraphics graphics, float angle, SizeF scale)
        {
            if (this.Page == null)
            {
                return;
            }
            Graphics g = (Graphics)graphics.UnderlayGraphics;
            RectangleF page = this.PageRectangle;
            g.FillRectangle(Brushes.White, page);
            g.DrawImage(this.PdfViewerElement.GetPageImage(this.Page), page);
            g.DrawRectangle(Pens.DimGray, page.X, page.Y, page.Width - 1, page.Height - 1);
            var selection = this.PdfViewerElement.Document.Selection;
            if (!selection.IsEmpty && this.Page.PageNo >= selection.Range.StartPosition.Page.PageNo && this.Page.PageNo <= selection.Range.EndPosition.Page.PageNo)
            {
                var glyphs = this.Page.GetGlyphs();
                int start = this.Page == selection.Range.StartPosition.Page ? selection.Range.StartPosition.Index : 0;
                int end = this.Page == selection.Range.EndPosition.Page ? selection.Range.EndPosition.Index : glyphs.Count;
                using (Brush highlight = new SolidBrush(Color.FromArgb(80, Color.DodgerBlue)))
                {
                    for (int i = start; i < end; i++)
                    {
                        var m = glyphs[i].TransformMatrix;
                        float s = this.PdfViewerElement.ScaleFactor;
                        g.FillRectangle(highlight, page.X + (float)m.OffsetX * s, (float)(m.OffsetY - m.M22) * s, (float)m.M11 * 0.6f * s, (float)m.M22 * 1.2f * s);
                    }
                }
            }
            if (this.caret != null)
            {
                object state = graphics.SaveState();
                graphics.TranslateTransform(page.X, page.Y);
                this.caret.Paint(graphics);
                graphics.RestoreState(state);
            }
        }

        /// <summary>In text selection mode a click puts the caret before the nearest character of the page.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (this.Page == null || this.PdfViewerElement.Mode != FixedDocumentViewerMode.TextSelection || e.Button != MouseButtons.Left)
            {
                return;
            }
            RectangleF page = this.PageRectangle;
            PointF point = this.PointToControl(PointF.Empty);
            double x = (e.X - point.X - page.X) / this.PdfViewerElement.ScaleFactor, y = (e.Y - point.Y) / this.PdfViewerElement.ScaleFactor;
            var glyphs = this.Page.GetGlyphs();
            int nearest = -1;
            double best = double.MaxValue;
            for (int i = 0; i < glyphs.Count; i++)
            {
                var m = glyphs[i].TransformMatrix;
                double d = Math.Pow(m.OffsetX - x, 2) + Math.Pow(m.OffsetY - m.M22 / 2 - y, 2);
                if (d < best)
                {
                    best = d;
                    nearest = i;
                }
            }
            if (nearest >= 0)
            {
                this.Caret.UpdateUI(new TextPosition(this.Page, nearest));
                this.Caret.Show();
                this.Invalidate();
            }
        }
    }
}
