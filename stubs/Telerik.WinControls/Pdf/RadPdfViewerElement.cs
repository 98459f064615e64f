// Stand-in for the outside PDF viewer element: it shows the pages of a RadFixedDocument built in code, stacked and
// centred, renders them with the library's FixedPageRenderer into a small page cache, scrolls, selects and finds text,
// and prints through RadPrintDocument. Compiled into TelerikControls, whose internal renderers it uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Paint;
using Telerik.WinControls.PdfViewer;
using Telerik.WinControls.UI;
using Telerik.Windows.Pdf.Documents.Fixed.Model;
using Telerik.Windows.Pdf.Documents.Fixed.Search;
using Telerik.Windows.Pdf.Documents.Fixed.Text;

namespace Telerik.WinControls.UI
{
    public enum FixedDocumentViewerMode
    {
        None,
        Pan,
        TextSelection
    }
}

namespace Telerik.WinControls
{
    public class RadPdfViewerElement : LightVisualElement, IPrintable
    {
        private const int CacheCapacity = 5;
        private readonly PdfViewerStackContainer viewElement = new PdfViewerStackContainer();
        private readonly RadScrollBarElement vScrollBar = new RadScrollBarElement(Orientation.Vertical);
        private readonly RadScrollBarElement hScrollBar = new RadScrollBarElement(Orientation.Horizontal);
        private readonly Dictionary<RadFixedPage, Image> cache = new Dictionary<RadFixedPage, Image>();
        private RadFixedDocument document;
        private float scaleFactor = 1;

        public RadPdfViewerElement()
        {
            this.ElementsRenderer = new PdfElementsRenderer();
            this.FixedPagePreRenderer = new FixedPagePreRenderer(this);
            this.viewElement.ElementProvider = new FixedPageElementProvider(this);
            this.Children.Add(this.viewElement);
            this.Children.Add(this.vScrollBar);
            this.Children.Add(this.hScrollBar);
            this.Mode = FixedDocumentViewerMode.TextSelection;
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.DrawText = false;
            this.DrawFill = true;
            this.BackColor = Color.FromArgb(200, 200, 200);
        }

        public PdfViewerStackContainer ViewElement
        {
            get { return this.viewElement; }
        }

        internal PdfElementsRenderer ElementsRenderer { get; private set; }

        internal FixedPagePreRenderer FixedPagePreRenderer { get; private set; }

        public FixedDocumentViewerMode Mode { get; set; }

        public RadFixedDocument Document
        {
            get { return this.document; }
            set
            {
                this.FixedPagePreRenderer.CancellAll();
                this.ClearCache();
                this.document = value;
                this.viewElement.DataProvider = value == null ? null : value.Pages;
                this.vScrollBar.Value = this.hScrollBar.Value = 0;
                this.viewElement.ScrollOffset = SizeF.Empty;
                this.InvalidateMeasure(true);
                this.Invalidate();
                if (value == null)
                {
                    this.FixedPagePreRenderer.Stop();
                }
                else
                {
                    this.FixedPagePreRenderer.Start();
                }
            }
        }

        /// <summary>The zoom: 1 shows a page unit as one pixel. A change drops the rendered pages.</summary>
        public float ScaleFactor
        {
            get { return this.scaleFactor; }
            set
            {
                if (this.scaleFactor != value)
                {
                    this.FixedPagePreRenderer.CancellAll();
                    this.ClearCache();
                    this.scaleFactor = value;
                    this.InvalidateMeasure(true);
                    this.Invalidate();
                }
            }
        }

        /// <summary>The first page whose bottom is below the top of the view (1-based).</summary>
        public int CurrentPageNumber
        {
            get
            {
                if (this.document == null)
                {
                    return 0;
                }
                float top = 0;
                foreach (RadFixedPage page in this.document.Pages)
                {
                    top += (float)page.ActualHeight * this.scaleFactor;
                    if (top > this.vScrollBar.Value)
                    {
                        return page.PageNo;
                    }
                }
                return this.document.Pages.Count;
            }
        }

        public RadScrollBarElement VScrollBar
        {
            get { return this.vScrollBar; }
        }

        public RadScrollBarElement HScrollBar
        {
            get { return this.hScrollBar; }
        }

        public IVirtualizedElement<RadFixedPage> CreatePageElement(RadFixedPage page, object context)
        {
            return new RadFixedPageElement(this);
        }

        #region Page cache

        public int GetCacheCapacity()
        {
            return CacheCapacity;
        }

        public bool IsPageCached(RadFixedPage page)
        {
            return this.cache.ContainsKey(page);
        }

        /// <summary>Keeps the page's bitmap, and drops those of pages more than the capacity away from the pages in view.</summary>
        public void CachePage(RadFixedPage page, Image image)
        {
            Image old;
            if (this.cache.TryGetValue(page, out old) && old != image)
            {
                old.Dispose();
            }
            this.cache[page] = image;
            int[] shown = this.viewElement.Children.OfType<RadFixedPageElement>().Where(e => e.Page != null).Select(e => e.Page.PageNo).DefaultIfEmpty(page.PageNo).ToArray();
            foreach (RadFixedPage far in this.cache.Keys.Where(p => p.PageNo < shown.Min() - CacheCapacity || p.PageNo > shown.Max() + CacheCapacity).ToList())
            {
                this.cache[far].Dispose();
                this.cache.Remove(far);
            }
        }

        /// <summary>The page's bitmap at the present zoom, rendered now when it is not cached.</summary>
        public Image GetPageImage(RadFixedPage page)
        {
            Image image;
            if (!this.cache.TryGetValue(page, out image))
            {
                page.InternalRadFixedPage.LoadContent();
                image = new Bitmap(Math.Max(1, (int)(page.ActualWidth * this.scaleFactor)), Math.Max(1, (int)(page.ActualHeight * this.scaleFactor)));
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.ScaleTransform(this.scaleFactor, this.scaleFactor);
                    new FixedPageRenderer(this).DrawPage(page.InternalRadFixedPage.Content, graphics, page.InternalRadFixedPage.TransformMatrix);
                }
                this.CachePage(page, image);
            }
            return image;
        }

        private void ClearCache()
        {
            foreach (Image image in this.cache.Values)
            {
                image.Dispose();
            }
            this.cache.Clear();
        }

        public RadFixedPageElement GetElement(RadFixedPage page)
        {
            return this.viewElement.Children.OfType<RadFixedPageElement>().FirstOrDefault(e => e.Page == page);
        }

        #endregion

        #region Commands

        public void Copy()
        {
            string text = this.GetSelectedText();
            if (text.Length > 0)
            {
                Clipboard.SetText(text);
            }
        }

        public void SelectAll()
        {
            if (this.document != null && this.document.Pages.Count > 0)
            {
                RadFixedPage last = this.document.Pages[this.document.Pages.Count - 1];
                this.document.Selection.SetSelection(new TextRange(new TextPosition(this.document.Pages[0], 0), new TextPosition(last, last.GetGlyphs().Count)));
                this.Invalidate();
            }
        }

        public void DeselectAll()
        {
            this.document.Selection.Clear();
            this.Invalidate();
        }

        public void PageUp()
        {
            this.GoToPage(this.CurrentPageNumber - 1);
        }

        public void PageDown()
        {
            this.GoToPage(this.CurrentPageNumber + 1);
        }

        /// <summary>Scrolls the page's top to the top of the view.</summary>
        public void GoToPage(int pageNo)
        {
            if (this.document == null || this.document.Pages.Count == 0)
            {
                return;
            }
            pageNo = Math.Max(1, Math.Min(this.document.Pages.Count, pageNo));
            this.vScrollBar.Value = (int)this.document.Pages.Take(pageNo - 1).Sum(p => (float)p.ActualHeight * this.scaleFactor);
            this.Scroll();
        }

        public void Print()
        {
            this.Print(false);
        }

        /// <summary>Prints the document; with showPreview, through the print preview dialog.</summary>
        public void Print(bool showPreview)
        {
            RadPrintDocument printDocument = new RadPrintDocument();
            printDocument.AssociatedObject = this;
            if (showPreview)
            {
                using (PdfPrintPreviewDialog dialog = new PdfPrintPreviewDialog(printDocument))
                {
                    dialog.ShowDialog();
                }
            }
            else
            {
                printDocument.Print();
            }
        }

        public string GetSelectedText()
        {
            return this.document == null ? string.Empty : this.document.Selection.GetSelectedText();
        }

        /// <summary>Finds the text after the start of the selection, going on from the document's start; case is ignored.</summary>
        public SearchResult Find(string text)
        {
            List<TextPosition> positions = new List<TextPosition>();
            System.Text.StringBuilder all = new System.Text.StringBuilder();
            foreach (RadFixedPage page in this.document.Pages)
            {
                var glyphs = page.GetGlyphs();
                for (int i = 0; i < glyphs.Count; i++)
                {
                    positions.Add(new TextPosition(page, i));
                    all.Append(glyphs[i].Character);
                }
            }
            TextRange selection = this.document.Selection.Range;
            int from = selection == null ? 0 : positions.FindIndex(p => p.Page == selection.StartPosition.Page && p.Index == selection.StartPosition.Index) + 1;
            string haystack = all.ToString();
            int found = string.IsNullOrEmpty(text) ? -1 : haystack.IndexOf(text, Math.Max(0, from), StringComparison.OrdinalIgnoreCase);
            if (found < 0 && !string.IsNullOrEmpty(text))
            {
                found = haystack.IndexOf(text, StringComparison.OrdinalIgnoreCase);
            }
            if (found < 0)
            {
                return new SearchResult(null);
            }
            TextPosition end = positions[found + text.Length - 1];
            return new SearchResult(new TextRange(positions[found], new TextPosition(end.Page, end.Index + 1)));
        }

        public void Select(SearchResult result)
        {
            this.document.Selection.SetSelection(result.Result);
            this.GoToPage(result.Result.StartPosition.Page.PageNo);
            this.Invalidate();
        }

        #endregion

        #region Layout and scrolling

        protected override SizeF MeasureOverride(SizeF availableSize)
        {
            this.vScrollBar.Measure(availableSize);
            this.hScrollBar.Measure(availableSize);
            RectangleF view = this.GetViewRectangle(availableSize);
            this.viewElement.Measure(view.Size);
            return availableSize;
        }

        protected override SizeF ArrangeOverride(SizeF finalSize)
        {
            RectangleF view = this.GetViewRectangle(finalSize);
            float widest = this.document == null || this.document.Pages.Count == 0 ? 0 : (float)this.document.Pages.Max(p => p.ActualWidth) * this.scaleFactor;
            this.vScrollBar.Maximum = (int)Math.Max(0, this.viewElement.ExtentHeight - view.Height);
            this.hScrollBar.Maximum = (int)Math.Max(0, widest - view.Width);
            this.vScrollBar.LargeChange = Math.Max(1, (int)view.Height);
            this.hScrollBar.LargeChange = Math.Max(1, (int)view.Width);
            this.viewElement.Arrange(view);
            this.vScrollBar.Arrange(new RectangleF(view.Right, view.Y, this.vScrollBar.DesiredSize.Width, view.Height));
            this.hScrollBar.Arrange(new RectangleF(view.X, view.Bottom, view.Width, this.hScrollBar.DesiredSize.Height));
            return finalSize;
        }

        private RectangleF GetViewRectangle(SizeF size)
        {
            RectangleF client = this.GetClientRectangle(size);
            return new RectangleF(client.X, client.Y, Math.Max(0, client.Width - this.vScrollBar.DesiredSize.Width), Math.Max(0, client.Height - this.hScrollBar.DesiredSize.Height));
        }

        /// <summary>Moves the pages by the scroll bars' values.</summary>
        public void Scroll()
        {
            this.vScrollBar.Value = Math.Max(0, Math.Min(this.vScrollBar.Value, this.vScrollBar.Maximum));
            this.hScrollBar.Value = Math.Max(0, Math.Min(this.hScrollBar.Value, this.hScrollBar.Maximum));
            this.viewElement.ScrollOffset = new SizeF(-this.hScrollBar.Value, -this.vScrollBar.Value);
            this.UpdateLayout();
            this.Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            this.vScrollBar.Value -= e.Delta;
            this.Scroll();
        }

        #endregion

        #region IPrintable

        public int BeginPrint(RadPrintDocument sender, PrintEventArgs args)
        {
            return this.document == null ? 0 : this.document.Pages.Count;
        }

        public bool EndPrint(RadPrintDocument sender, PrintEventArgs args)
        {
            return true;
        }

        /// <summary>Draws the page fitted into the paper less the margins, and less the header and footer when they have text.</summary>
        public bool PrintPage(int pageNumber, RadPrintDocument sender, PrintPageEventArgs args)
        {
            RadFixedPage page = this.document.Pages[pageNumber - 1];
            page.InternalRadFixedPage.LoadContent();
            Margins margins = args.PageSettings.Margins;
            bool header = !string.IsNullOrEmpty(sender.LeftHeader + sender.MiddleHeader + sender.RightHeader);
            bool footer = !string.IsNullOrEmpty(sender.LeftFooter + sender.MiddleFooter + sender.RightFooter);
            float top = margins.Top + (header ? sender.HeaderHeight : 0);
            float width = args.PageSettings.Bounds.Width - margins.Left - margins.Right;
            float height = args.PageSettings.Bounds.Height - top - margins.Bottom - (footer ? sender.FooterHeight : 0);
            float scale = (float)Math.Min(width / page.ActualWidth, height / page.ActualHeight);
            args.Graphics.TranslateTransform(margins.Left, top);
            args.Graphics.ScaleTransform(scale, scale);
            new FixedPageRenderer(this).DrawPage(page.InternalRadFixedPage.Content, args.Graphics, page.InternalRadFixedPage.TransformMatrix);
            return false;
        }

        public Form GetSettingsDialog(RadPrintDocument document)
        {
            return new PdfPrintSettingsDialog(document);
        }

        #endregion

        protected override void DisposeManagedResources()
        {
            this.FixedPagePreRenderer.Stop();
            this.FixedPagePreRenderer.CancellAll();
            this.ClearCache();
            base.DisposeManagedResources();
        }
    }
}
