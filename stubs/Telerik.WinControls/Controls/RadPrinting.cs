// Stand-in for the outside control framework (Telerik.WinControls): printing. RadPrintDocument runs its page loop
// through the object it prints (IPrintable) over the pages its print range names, and draws the header, footer and
// watermark texts; the preview, settings and watermark dialogs work on such a document.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.UI
{
    /// <summary>An object that prints itself page by page through a RadPrintDocument.</summary>
    public interface IPrintable
    {
        /// <summary>Called when printing starts; returns the number of pages.</summary>
        int BeginPrint(RadPrintDocument sender, PrintEventArgs args);

        bool EndPrint(RadPrintDocument sender, PrintEventArgs args);

        /// <summary>Prints the page (1-based).</summary>
        bool PrintPage(int pageNumber, RadPrintDocument sender, PrintPageEventArgs args);

        Form GetSettingsDialog(RadPrintDocument document);
    }

    /// <summary>An element printed by a print document.</summary>
    public class RadPrintElement : LightVisualElement
    {
    }

    public class RadPrintDocument : PrintDocument
    {
        private readonly Queue<int> pages = new Queue<int>();

        public RadPrintDocument()
        {
            this.CurrentPage = 1;
            this.SelectionLength = 1;
            this.HeaderHeight = 30;
            this.FooterHeight = 30;
            this.HeaderFont = new Font("Segoe UI", 9f);
            this.FooterFont = this.HeaderFont;
            this.WatermarkFont = new Font("Segoe UI", 48f);
            this.WatermarkColor = Color.FromArgb(64, Color.Gray);
        }

        public IPrintable AssociatedObject { get; set; }

        /// <summary>The page printed for the CurrentPage range, and the first page of the Selection range (1-based).</summary>
        public int CurrentPage { get; set; }

        /// <summary>The number of pages of the Selection range.</summary>
        public int SelectionLength { get; set; }

        /// <summary>The number of pages the printed object reported when printing last began.</summary>
        public int PageCount { get; private set; }

        public bool Landscape
        {
            get { return this.DefaultPageSettings.Landscape; }
            set { this.DefaultPageSettings.Landscape = value; }
        }

        public PaperSize PaperSize
        {
            get { return this.DefaultPageSettings.PaperSize; }
            set { this.DefaultPageSettings.PaperSize = value; }
        }

        public int HeaderHeight { get; set; }

        public int FooterHeight { get; set; }

        public Font HeaderFont { get; set; }

        public Font FooterFont { get; set; }

        public string LeftHeader { get; set; }

        public string MiddleHeader { get; set; }

        public string RightHeader { get; set; }

        public string LeftFooter { get; set; }

        public string MiddleFooter { get; set; }

        public string RightFooter { get; set; }

        public string WatermarkText { get; set; }

        public Font WatermarkFont { get; set; }

        public Color WatermarkColor { get; set; }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            this.pages.Clear();
            this.PageCount = this.AssociatedObject == null ? 0 : this.AssociatedObject.BeginPrint(this, e);
            int first = 1, last = this.PageCount;
            switch (this.PrinterSettings.PrintRange)
            {
                case PrintRange.CurrentPage:
                    first = last = this.CurrentPage;
                    break;
                case PrintRange.Selection:
                    first = this.CurrentPage;
                    last = this.CurrentPage + Math.Max(1, this.SelectionLength) - 1;
                    break;
                case PrintRange.SomePages:
                    first = this.PrinterSettings.FromPage;
                    last = this.PrinterSettings.ToPage;
                    break;
            }
            for (int page = Math.Max(1, first); page <= Math.Min(last, this.PageCount); page++)
            {
                this.pages.Enqueue(page);
            }
            e.Cancel = this.pages.Count == 0;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            int page = this.pages.Dequeue();
            Rectangle bounds = e.PageSettings.Bounds;
            Margins margins = e.PageSettings.Margins;
            RectangleF header = new RectangleF(margins.Left, margins.Top, bounds.Width - margins.Left - margins.Right, this.HeaderHeight);
            RectangleF footer = new RectangleF(margins.Left, bounds.Height - margins.Bottom - this.FooterHeight, header.Width, this.FooterHeight);
            this.DrawTexts(e.Graphics, header, this.HeaderFont, this.LeftHeader, this.MiddleHeader, this.RightHeader);
            this.DrawTexts(e.Graphics, footer, this.FooterFont, this.LeftFooter, this.MiddleFooter, this.RightFooter);
            GraphicsState state = e.Graphics.Save();
            this.AssociatedObject.PrintPage(page, this, e);
            e.Graphics.Restore(state);
            this.DrawWatermark(e.Graphics, bounds);
            e.HasMorePages = this.pages.Count > 0;
        }

        protected override void OnEndPrint(PrintEventArgs e)
        {
            if (this.AssociatedObject != null)
            {
                this.AssociatedObject.EndPrint(this, e);
            }
            base.OnEndPrint(e);
        }

        private void DrawTexts(Graphics g, RectangleF rect, Font font, string left, string middle, string right)
        {
            string[] texts = { left, middle, right };
            StringAlignment[] alignments = { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
            for (int i = 0; i < 3; i++)
            {
                if (!string.IsNullOrEmpty(texts[i]))
                {
                    using (StringFormat format = new StringFormat { Alignment = alignments[i], LineAlignment = StringAlignment.Center })
                    {
                        g.DrawString(texts[i], font, Brushes.Black, rect, format);
                    }
                }
            }
        }

        private void DrawWatermark(Graphics g, Rectangle bounds)
        {
            if (string.IsNullOrEmpty(this.WatermarkText))
            {
                return;
            }
            GraphicsState state = g.Save();
            g.TranslateTransform(bounds.Width / 2f, bounds.Height / 2f);
            g.RotateTransform(-45);
            using (Brush brush = new SolidBrush(this.WatermarkColor))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.DrawString(this.WatermarkText, this.WatermarkFont, brush, PointF.Empty, format);
            }
            g.Restore(state);
        }
    }

    /// <summary>Shows the pages of a print document, and offers printing and the printed object's settings.</summary>
    public class RadPrintPreviewDialog : RadForm
    {
        private readonly PrintPreviewControl preview = new PrintPreviewControl();
        private readonly RadPrintDocument document;

        public RadPrintPreviewDialog()
            : this(null)
        {
        }

        public RadPrintPreviewDialog(RadPrintDocument document)
        {
            this.document = document;
            this.Text = "Print Preview";
            this.ClientSize = new Size(640, 560);
            this.StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            bar.Controls.Add(Button("Print...", delegate { this.PrintDocument(); }));
            bar.Controls.Add(Button("Settings...", delegate { this.ShowSettings(); }));
            bar.Controls.Add(Button("<", delegate { this.preview.StartPage = Math.Max(0, this.preview.StartPage - 1); }));
            bar.Controls.Add(Button(">", delegate { this.preview.StartPage++; }));
            bar.Controls.Add(Button("Close", delegate { this.Close(); }));
            this.preview.Dock = DockStyle.Fill;
            this.preview.Document = document;
            this.Controls.Add(this.preview);
            this.Controls.Add(bar);
        }

        public RadPrintDocument Document
        {
            get { return this.document; }
        }

        internal static RadButton Button(string text, EventHandler click)
        {
            RadButton button = new RadButton { Text = text, Size = new Size(80, 26) };
            button.Click += click;
            return button;
        }

        private void PrintDocument()
        {
            using (PrintDialog dialog = new PrintDialog { Document = this.document, UseEXDialog = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.document.Print();
                }
            }
        }

        private void ShowSettings()
        {
            Form settings = this.document == null || this.document.AssociatedObject == null ? null : this.document.AssociatedObject.GetSettingsDialog(this.document);
            if (settings != null && settings.ShowDialog(this) == DialogResult.OK)
            {
                this.preview.InvalidatePreview();
            }
        }
    }

    /// <summary>The settings of a print document on two pages: the header and footer texts, and the page setup.</summary>
    public class PrintSettingsDialog : RadForm
    {
        protected RadPageView radPageView1;
        private readonly RadPrintDocument document;
        private readonly Dictionary<string, TextBox> texts = new Dictionary<string, TextBox>();
        private RadRadioButton portrait;
        private RadRadioButton landscape;
        private RadDropDownList paperSizes;

        public PrintSettingsDialog()
            : this(null)
        {
        }

        public PrintSettingsDialog(RadPrintDocument document)
        {
            this.document = document ?? new RadPrintDocument();
            this.Text = "Print Settings";
            this.ClientSize = new Size(420, 330);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.radPageView1 = new RadPageView { Location = new Point(8, 8), Size = new Size(404, 276) };
            this.radPageView1.Pages.Add(this.CreateFormatPage());
            this.radPageView1.Pages.Add(this.CreatePageSetupPage());
            RadButton ok = RadPrintPreviewDialog.Button("OK", delegate { this.ApplySettings(); });
            ok.Location = new Point(244, 294);
            ok.DialogResult = DialogResult.OK;
            RadButton cancel = RadPrintPreviewDialog.Button("Cancel", null);
            cancel.Location = new Point(332, 294);
            cancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.Controls.AddRange(new Control[] { this.radPageView1, ok, cancel });
        }

        public RadPageView PageView
        {
            get { return this.radPageView1; }
        }

        public RadPrintDocument PrintDocument
        {
            get { return this.document; }
        }

        private RadPageViewPage CreateFormatPage()
        {
            RadPageViewPage page = new RadPageViewPage { Text = "Format" };
            string[] names = { "LeftHeader", "MiddleHeader", "RightHeader", "LeftFooter", "MiddleFooter", "RightFooter" };
            string[] values = { this.document.LeftHeader, this.document.MiddleHeader, this.document.RightHeader,
                this.document.LeftFooter, this.document.MiddleFooter, this.document.RightFooter };
            for (int i = 0; i < names.Length; i++)
            {
                page.Controls.Add(new RadLabel { Text = names[i], Location = new Point(10, 14 + i * 32) });
                TextBox box = new TextBox { Text = values[i], Location = new Point(120, 10 + i * 32), Width = 260 };
                this.texts[names[i]] = box;
                page.Controls.Add(box);
            }
            return page;
        }

        private RadPageViewPage CreatePageSetupPage()
        {
            RadPageViewPage page = new RadPageViewPage { Text = "Page Setup" };
            this.portrait = new RadRadioButton { Text = "Portrait", Location = new Point(10, 12), Size = new Size(110, 20) };
            this.landscape = new RadRadioButton { Text = "Landscape", Location = new Point(130, 12), Size = new Size(110, 20) };
            (this.document.Landscape ? this.landscape : this.portrait).IsChecked = true;
            this.paperSizes = new RadDropDownList { Location = new Point(10, 48), Size = new Size(250, 24) };
            foreach (PaperSize size in this.document.PrinterSettings.PaperSizes)
            {
                this.paperSizes.Items.Add(new RadListDataItem(size.PaperName, size));
                if (size.PaperName == this.document.PaperSize.PaperName)
                {
                    this.paperSizes.SelectedIndex = this.paperSizes.Items.Count - 1;
                }
            }
            page.Controls.AddRange(new Control[] { this.portrait, this.landscape, this.paperSizes });
            return page;
        }

        private void ApplySettings()
        {
            this.document.LeftHeader = this.texts["LeftHeader"].Text;
            this.document.MiddleHeader = this.texts["MiddleHeader"].Text;
            this.document.RightHeader = this.texts["RightHeader"].Text;
            this.document.LeftFooter = this.texts["LeftFooter"].Text;
            this.document.MiddleFooter = this.texts["MiddleFooter"].Text;
            this.document.RightFooter = this.texts["RightFooter"].Text;
            this.document.Landscape = this.landscape.IsChecked;
            if (this.paperSizes.SelectedItem != null)
            {
                this.document.PaperSize = (PaperSize)this.paperSizes.SelectedItem.Value;
            }
        }
    }

    /// <summary>Sets the text watermark of a print document.</summary>
    public class WatermarkPreviewDialog : RadForm
    {
        public WatermarkPreviewDialog(RadPrintDocument document)
        {
            this.Text = "Watermark";
            this.ClientSize = new Size(300, 90);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            TextBox text = new TextBox { Text = document.WatermarkText, Location = new Point(10, 12), Width = 280 };
            RadButton ok = RadPrintPreviewDialog.Button("OK", delegate { document.WatermarkText = text.Text; });
            ok.Location = new Point(122, 52);
            ok.DialogResult = DialogResult.OK;
            RadButton cancel = RadPrintPreviewDialog.Button("Cancel", null);
            cancel.Location = new Point(210, 52);
            cancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.Controls.AddRange(new Control[] { text, ok, cancel });
        }
    }
}
