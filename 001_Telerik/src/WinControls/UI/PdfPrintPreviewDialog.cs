/*
 * Shows a one-page preview of a PDF document before it is printed through a RadPrintDocument, and
 * lets the user change the page, the orientation, the watermark and the print settings, then
 * print. The constructor takes the RadFixedDocument from the print document's associated viewer or
 * viewer element. UpdatePreview then refreshes the scale label, the paper size label, the page
 * image and the page counter from the shared currentPage and printDocument state. Page navigation
 * changes currentPage and calls UpdatePreview again. The settings and watermark dialogs reset
 * PrintRange and refresh the preview on OK, and printing reuses the previewed page number.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Localization;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI.Localization;
using Telerik.Windows.Pdf.Documents.Fixed.Model;
using Telerik.Windows.Pdf.Print;

namespace Telerik.WinControls.UI
{
    [ToolboxItem(false)]
    public class PdfPrintPreviewDialog : RadForm
    {
        /// <summary>
        /// Factor applied to the inch values in UpdatePaperSizeText when the current region uses
        /// metric units.
        /// </summary>
        private const float InchToCentimeters = 2.54f;

        /// <summary>
        /// One-based number of the previewed page; UpdateScaleLabelText indexes Pages with
        /// currentPage - 1, and the navigation handlers clamp it to 1..Pages.Count.
        /// </summary>
        private int currentPage = 1;

        /// <summary>
        /// Replaced by a new dialog on each Print click, and null before the first one.
        /// </summary>
        private PrintDialog printDialog;
        /// <summary>
        /// Replaced by a new dialog each time the watermark button is clicked, and null before
        /// that.
        /// </summary>
        private WatermarkPreviewDialog watermarkDialog;

        /// <summary>
        /// Null when the associated object is neither a RadPdfViewer nor a RadPdfViewerElement; the
        /// constructor then stops early.
        /// </summary>
        private RadFixedDocument fixedDocument;
        private RadPrintDocument printDocument;

        private IContainer components;
        private RadGroupBox radGroupBoxPreview;
        private RadTrackBar radTrackBarPages;
        private RadPanel printPreviewControl;
        private RadLabel radLabelPaperSize;
        private RadLabel radLabelScale;
        private RadGroupBox radGroupBoxOrientation;
        private RadRadioButton radRadioButtonLandscape;
        private RadRadioButton radRadioButtonPortrait;
        private RadButton radButtonSettings;
        private RadButton radButtonWatermark;
        private RadButton radButtonPrint;
        private RadButton radButtonCancel;
        private RadGroupBox radGroupBoxSettings;
        private RadLabel radLabelCurrentPage;
        private RadButton radButtonPrevious;
        private RadButton radButtonNext;

        /// <summary>
        /// Returns the dialog from the most recent Print click, or null if Print has not been
        /// clicked yet.
        /// </summary>
        [Browsable(false)]
        public PrintDialog PrintDialog
        {
            get
            {
                return this.printDialog;
            }
        }

        /// <summary>
        /// Returns the dialog from the most recent watermark click, or null if that button has not
        /// been clicked yet.
        /// </summary>
        [Browsable(false)]
        public WatermarkPreviewDialog WatermarkDialog
        {
            get
            {
                return this.watermarkDialog;
            }
        }

        /// <summary>
        /// Only builds the controls; without a print document there is no preview, so the labels
        /// keep their designer text.
        /// </summary>
        public PdfPrintPreviewDialog()
        {
            this.InitializeComponent();
        }

        public PdfPrintPreviewDialog(RadPrintDocument printDocument)
            : this()
        {
            // Both casts are tried, and the viewer's Document wins when the associated object is a
            // RadPdfViewer; otherwise the viewer element's Document is used.
            RadPdfViewerElement viewerElement = printDocument.AssociatedObject as RadPdfViewerElement;
            RadPdfViewer viewer = printDocument.AssociatedObject as RadPdfViewer;
            this.fixedDocument = viewer == null ? (viewerElement == null ? null : viewerElement.Document) : viewer.Document;
            this.printDocument = printDocument;

            // The settings button is enabled only when the associated object returns a settings
            // dialog for this print document.
            if (this.printDocument == null || this.printDocument.AssociatedObject == null ||
                printDocument.AssociatedObject.GetSettingsDialog(this.printDocument) == null)
            {
                this.radButtonSettings.Enabled = false;
            }
            else
            {
                this.radButtonSettings.Enabled = true;
            }

            // Page navigation is enabled only for documents of two or more pages; the handlers
            // also return early at one page or fewer.
            if (this.fixedDocument == null || this.fixedDocument.Pages.Count <= 1)
            {
                this.radTrackBarPages.Enabled = this.radButtonPrevious.Enabled = this.radButtonNext.Enabled = false;
            }
            else
            {
                this.radTrackBarPages.Enabled = this.radButtonPrevious.Enabled = this.radButtonNext.Enabled = true;
            }

            // With no document, the result is set to Abort and the orientation, localization and
            // preview setup are skipped.
            if (this.fixedDocument == null)
            {
                this.DialogResult = DialogResult.Abort;
                return;
            }

            // Syncs the landscape radio button with the document; the shared check handler writes
            // IsChecked back to Landscape, so the value is unchanged.
            this.radRadioButtonLandscape.ToggleState = this.printDocument.Landscape ? ToggleState.On : ToggleState.Off;
            this.LocalizeDialog();
            this.UpdatePreview();
        }

        protected override void OnThemeChanged()
        {
            // The theme is also pushed to every child control, so the group boxes and buttons
            // follow the form.
            base.OnThemeChanged();
            ThemeResolutionService.ApplyThemeToControlTree(this, this.ThemeName);
        }

        /// <summary>
        /// Each caption is read from the current PdfViewerLocalizationProvider; a subclass can
        /// override this to supply other texts.
        /// </summary>
        protected virtual void LocalizeDialog()
        {
            this.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewFormTitle");
            this.radGroupBoxPreview.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewGroupBoxPreview");
            this.radGroupBoxSettings.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewGroupBoxSettings");
            this.radGroupBoxOrientation.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewGroupBoxOrientation");

            this.radButtonCancel.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewButtonCancel");
            this.radButtonPrint.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewButtonPrint");
            this.radButtonSettings.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewButtonSettings");
            this.radButtonWatermark.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewButtonWatermark");

            this.radRadioButtonPortrait.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewRadioPortrait");
            this.radRadioButtonLandscape.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewRadioLandscape");
        }

        private void UpdatePreview()
        {
            // Empty documents are skipped because UpdateScaleLabelText indexes Pages.
            // UpdatePagePreview must run before UpdateCurrentPageText, since it copies currentPage
            // into printDocument.CurrentPage.
            if (this.fixedDocument == null || this.fixedDocument.Pages.Count == 0)
            {
                return;
            }

            this.UpdateScaleLabelText();
            this.UpdatePaperSizeText();
            this.UpdatePagePreview();
            this.UpdateCurrentPageText();
        }

        protected virtual void UpdateCurrentPageText()
        {
            // Fills the localized format with the previewed page and the page count, for example 3
            // and 10.
            this.radLabelCurrentPage.Text = string.Format(
                LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewLabelCurrentPage"), 
                this.printDocument.CurrentPage, 
                this.fixedDocument.Pages.Count);
        }

        /// <summary>
        /// The current page is rendered by running a real print job through a
        /// PreviewPrintController. PrintRange is set to Selection from CurrentPage with a selection
        /// length of 1 (Mono's PrinterSettings refuses the CurrentPage range), so only one preview
        /// page is produced and index 0 is that page.
        /// </summary>
        protected virtual void UpdatePagePreview()
        {
            this.printDocument.CurrentPage = this.currentPage;
            this.printDocument.SelectionLength = 1;
            this.printDocument.PrinterSettings.PrintRange = PrintRange.Selection;
            PreviewPrintController previewController = new PreviewPrintController();
            this.printDocument.PrintController = previewController;
            this.printDocument.Print();
            Image pageImage = previewController.GetPreviewPageInfo()[0].Image;

            // The smaller of the two ratios keeps the page's aspect and fits it inside the panel.
            // For example, a 275x338 panel and an 850x1100 image give ratios of 0.3235 and 0.3073,
            // so 0.3073 is used and the bitmap is 261x338.
            float scale = Math.Min((float)this.printPreviewControl.Width / pageImage.Size.Width, (float)this.printPreviewControl.Height / pageImage.Size.Height);
            Bitmap pageWithBorder = new Bitmap((int)(pageImage.Size.Width * scale), (int)(pageImage.Size.Height * scale));
            using (Graphics gr = Graphics.FromImage(pageWithBorder))
            {
                gr.FillRectangle(Brushes.White, new Rectangle(Point.Empty, pageWithBorder.Size));
                // Width and height are reduced by one so the right and bottom border lines fall
                // inside the bitmap.
                gr.DrawRectangle(Pens.DarkGray, new Rectangle(Point.Empty, new Size(pageWithBorder.Size.Width - 1, pageWithBorder.Size.Height - 1)));
                // The image is drawn into a rectangle of its own pixel size, so the two images' DPI
                // (which Mono reports as 0) play no part and the scaled image fills the bitmap.
                gr.ScaleTransform(scale, scale);
                gr.DrawImage(pageImage, new Rectangle(Point.Empty, pageImage.Size));
            }

            // Each call creates a new bitmap, so the previous one is disposed before it is
            // replaced.
            if (this.printPreviewControl.BackgroundImage != null)
            {
                this.printPreviewControl.BackgroundImage.Dispose();
            }

            this.printPreviewControl.BackgroundImage = pageWithBorder;
            this.printPreviewControl.Invalidate();
        }

        protected virtual void UpdatePaperSizeText()
        {
            PaperSize ps = this.printDocument.PaperSize;

            if (ps != null)
            {
                // PaperSize is measured in hundredths of an inch, so dividing by 100 gives inches;
                // for example, 850 becomes 8.5.
                float w = (this.printDocument.Landscape ? ps.Width : ps.Height) / 100f;
                float h = (this.printDocument.Landscape ? ps.Height : ps.Width) / 100f;

                string format = string.Empty;

                // In a metric region the inch values are converted to centimetres, so 8.5 in
                // becomes 21.59 cm, and the centimetre format string is used.
                bool isMetric = RegionInfo.CurrentRegion.IsMetric;
                if (isMetric)
                {
                    w *= InchToCentimeters;
                    h *= InchToCentimeters;
                    format = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewLabelPageSizeCm");
                }
                else
                {
                    format = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewLabelPageSizeInches");
                }

                radLabelPaperSize.Text = string.Format(format, w, h);
            }
        }

        /// <summary>
        /// The printable area is the page bounds minus the margins, and minus the header and footer
        /// heights when they have text. The scale is the smaller of the two ratios between that
        /// area and the page's actual size, shown as a percent with the fraction cut off. For
        /// example, bounds of 850x1100 with 100 margins and no header or footer leave 650x900; a
        /// 325x300 page gives 2 and 3, so the label shows 200%.
        /// </summary>
        protected virtual void UpdateScaleLabelText()
        {
            Margins margins = this.printDocument.DefaultPageSettings.Margins;

            // The header height is counted only when at least one of the three header texts is
            // non-empty; the footer below follows the same rule.
            int headerH = (string.IsNullOrEmpty(this.printDocument.RightHeader) &&
                           string.IsNullOrEmpty(this.printDocument.LeftHeader) &&
                           string.IsNullOrEmpty(this.printDocument.MiddleHeader))
                              ? 0
                              : this.printDocument.HeaderHeight;

            int footerH = (string.IsNullOrEmpty(this.printDocument.RightFooter) &&
                           string.IsNullOrEmpty(this.printDocument.LeftFooter) &&
                           string.IsNullOrEmpty(this.printDocument.MiddleFooter))
                              ? 0
                              : this.printDocument.FooterHeight;

            // Left and top place the rectangle, but only its width and height affect the scale.
            int left = margins.Left;
            int top = headerH + margins.Top;

            Rectangle paperBounds = this.printDocument.DefaultPageSettings.Bounds;

            int height = paperBounds.Height;
            height -= headerH + footerH + margins.Top + margins.Bottom;

            int width = paperBounds.Width;
            width -= margins.Left + margins.Right;

            Rectangle pageBounds = new Rectangle(left, top, width, height);

            // The one-based currentPage is converted to a zero-based page index.
            double scaleW = pageBounds.Width / this.fixedDocument.Pages[this.currentPage - 1].ActualWidth;
            double scaleH = pageBounds.Height / this.fixedDocument.Pages[this.currentPage - 1].ActualHeight;
            double scale = Math.Min(scaleW, scaleH);

            this.radLabelScale.Text = string.Format(LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewLabelScale"), (int)(scale * 100));
        }

        /// <summary>
        /// Enables printing to file, the current page, selection and page-range options, and the
        /// extended dialog; a subclass can override this to change them.
        /// </summary>
        protected virtual PrintDialog CreatePrintDialog()
        {
            PrintDialog printDialog = new PrintDialog();

            printDialog.AllowPrintToFile = true;
            printDialog.AllowCurrentPage = true;
            printDialog.AllowSelection = true;
            printDialog.AllowSomePages = true;
            printDialog.UseEXDialog = true;

            return printDialog;
        }

        protected virtual WatermarkPreviewDialog CreateWatermarkDialog()
        {
            // The watermark dialog is bound to the same print document, so its changes apply to
            // the preview and to printing.
            WatermarkPreviewDialog watermarkDialog = new WatermarkPreviewDialog(this.printDocument);

            return watermarkDialog;
        }

        private void radButtonPrint_Click(object sender, EventArgs e)
        {
            this.OnShowPrintDialog();
        }

        private void radButtonCancel_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so the caller sees Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void radButtonWatermark_Click(object sender, EventArgs e)
        {
            this.OnShowWatermarkDialog();
        }

        private void radButtonSettings_Click(object sender, EventArgs e)
        {
            this.OnShowPrintSettingsDialog();
        }

        /// <summary>
        /// PrintRange is reset to AllPages, clearing the Selection range the preview set, and the
        /// preview controller is replaced by a status-dialog controller so Print goes to a real
        /// printer. Each caller sets PrintController itself before printing.
        /// </summary>
        protected virtual void OnShowPrintDialog()
        {
            if (this.printDocument == null)
            {
                return;
            }

            this.printDialog = this.CreatePrintDialog();
            this.printDialog.Document = this.printDocument;
            this.printDocument.PrinterSettings.PrintRange = PrintRange.AllPages;
            this.printDocument.PrintController = new PrintControllerWithStatusDialog(new StandardPrintController());
            if (this.printDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // CurrentPage and SelectionLength are set to the previewed page and a length
                    // of one before printing.
                    this.printDocument.CurrentPage = this.currentPage;
                    this.printDocument.SelectionLength = 1;
                    this.printDocument.Print();
                }
                catch (Exception ex)
                {
                    // The message box is given this form's theme, and its previous theme is
                    // restored afterwards.
                    string oldThemeName = RadMessageBox.ThemeName;
                    RadMessageBox.SetThemeName(this.ThemeName);

                    RadMessageBox.Show(
                        ex.Message,
                        LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("PrintPreviewPrintError"),
                         MessageBoxButtons.OK,
                         RadMessageIcon.Error);

                    RadMessageBox.SetThemeName(oldThemeName);
                }
            }

            if (this.printDocument != null)
            {
                // The range is reset whether the user printed, cancelled or the print failed.
                this.printDocument.PrinterSettings.PrintRange = PrintRange.AllPages;
            }
        }

        protected virtual void OnShowPrintSettingsDialog()
        {
            if (this.printDocument == null)
            {
                return;
            }
            // The settings dialog is themed like this form only when it is a RadForm.
            Form settingsDialog = this.printDocument.AssociatedObject.GetSettingsDialog(this.printDocument);
            RadForm rsd = settingsDialog as RadForm;

            if (rsd != null)
            {
                rsd.ThemeName = this.ThemeName;
            }
            // On OK the preview is rebuilt, because the settings may have changed the paper, the
            // margins or the orientation.
            if (settingsDialog.ShowDialog() == DialogResult.OK)
            {
                this.printDocument.PrinterSettings.PrintRange = PrintRange.AllPages;
                this.UpdatePreview();
            }

            // The radio button is re-synced even after Cancel, so it always matches the document's
            // Landscape value.
            this.radRadioButtonLandscape.ToggleState = this.printDocument.Landscape ? ToggleState.On : ToggleState.Off;
        }

        protected virtual void OnShowWatermarkDialog()
        {
            if (this.printDocument == null)
            {
                return;
            }

            // A new watermark dialog is created on each click; on OK the range is reset and the
            // preview redrawn.
            this.watermarkDialog = this.CreateWatermarkDialog();
            this.watermarkDialog.ThemeName = this.ThemeName;
            if (this.watermarkDialog.ShowDialog() == DialogResult.OK)
            {
                this.printDocument.PrinterSettings.PrintRange = PrintRange.AllPages;
                this.UpdatePreview();
            }
        }

        /// <summary>
        /// Both radio buttons use this handler, and it reads only the landscape button, so either
        /// event gives the same value. One switch can raise it on both buttons, which rebuilds the
        /// preview twice.
        /// </summary>
        private void radRadioButtonPortrait_CheckStateChanged(object sender, EventArgs e)
        {
            this.printDocument.Landscape = this.radRadioButtonLandscape.IsChecked;
            this.UpdatePreview();
        }

        private void radTrackBarPages_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.fixedDocument.Pages.Count <= 1)
            {
                return;
            }

            // Maps the track bar's 0..100 value to a page, then snaps the bar to that page's
            // position. For example, with 10 pages a value of 50 gives page 1 + (int)4.5 = 5, and
            // the bar moves to 100*4/9 ≈ 44.4.
            this.currentPage = 1 + (int)(this.radTrackBarPages.Value * (this.fixedDocument.Pages.Count - 1) / 100f);
            this.radTrackBarPages.Value = 100f * (this.currentPage - 1) / (this.fixedDocument.Pages.Count - 1);
            this.UpdatePreview();
        }

        private void radButtonPrevious_Click(object sender, EventArgs e)
        {
            if (this.fixedDocument.Pages.Count <= 1)
            {
                return;
            }

            // The page number stops at 1, and the track bar is moved to match the page.
            this.currentPage = Math.Max(1, this.currentPage - 1);
            this.radTrackBarPages.Value = 100f * (this.currentPage - 1) / (this.fixedDocument.Pages.Count - 1);
            this.UpdatePreview();
        }

        private void radButtonNext_Click(object sender, EventArgs e)
        {
            if (this.fixedDocument.Pages.Count <= 1)
            {
                return;
            }

            // The page number stops at the page count, and the track bar is moved to match the
            // page.
            this.currentPage = Math.Min(this.fixedDocument.Pages.Count, this.currentPage + 1);
            this.radTrackBarPages.Value = 100f * (this.currentPage - 1) / (this.fixedDocument.Pages.Count - 1);
            this.UpdatePreview();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container along with the form.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; at construction, LocalizeDialog and UpdatePreview replace the
        /// placeholder texts. Portrait starts checked, and both orientation buttons share one
        /// CheckStateChanged handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.radGroupBoxPreview = new RadGroupBox();
            this.radButtonPrevious = new RadButton();
            this.radButtonNext = new RadButton();
            this.radLabelCurrentPage = new RadLabel();
            this.radTrackBarPages = new RadTrackBar();
            this.printPreviewControl = new RadPanel();
            this.radLabelPaperSize = new RadLabel();
            this.radLabelScale = new RadLabel();
            this.radGroupBoxOrientation = new RadGroupBox();
            this.radRadioButtonLandscape = new RadRadioButton();
            this.radRadioButtonPortrait = new RadRadioButton();
            this.radButtonWatermark = new RadButton();
            this.radButtonSettings = new RadButton();
            this.radButtonPrint = new RadButton();
            this.radButtonCancel = new RadButton();
            this.radGroupBoxSettings = new RadGroupBox();
            ((ISupportInitialize)(this.radGroupBoxPreview)).BeginInit();
            this.radGroupBoxPreview.SuspendLayout();
            ((ISupportInitialize)(this.radButtonPrevious)).BeginInit();
            ((ISupportInitialize)(this.radButtonNext)).BeginInit();
            ((ISupportInitialize)(this.radLabelCurrentPage)).BeginInit();
            ((ISupportInitialize)(this.radTrackBarPages)).BeginInit();
            ((ISupportInitialize)(this.printPreviewControl)).BeginInit();
            ((ISupportInitialize)(this.radLabelPaperSize)).BeginInit();
            ((ISupportInitialize)(this.radLabelScale)).BeginInit();
            ((ISupportInitialize)(this.radGroupBoxOrientation)).BeginInit();
            this.radGroupBoxOrientation.SuspendLayout();
            ((ISupportInitialize)(this.radRadioButtonLandscape)).BeginInit();
            ((ISupportInitialize)(this.radRadioButtonPortrait)).BeginInit();
            ((ISupportInitialize)(this.radButtonWatermark)).BeginInit();
            ((ISupportInitialize)(this.radButtonSettings)).BeginInit();
            ((ISupportInitialize)(this.radButtonPrint)).BeginInit();
            ((ISupportInitialize)(this.radButtonCancel)).BeginInit();
            ((ISupportInitialize)(this.radGroupBoxSettings)).BeginInit();
            this.radGroupBoxSettings.SuspendLayout();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radGroupBoxPreview
            // 
            this.radGroupBoxPreview.AccessibleRole = AccessibleRole.Grouping;
            this.radGroupBoxPreview.Controls.Add(this.radButtonPrevious);
            this.radGroupBoxPreview.Controls.Add(this.radButtonNext);
            this.radGroupBoxPreview.Controls.Add(this.radLabelCurrentPage);
            this.radGroupBoxPreview.Controls.Add(this.radTrackBarPages);
            this.radGroupBoxPreview.Controls.Add(this.printPreviewControl);
            this.radGroupBoxPreview.Controls.Add(this.radLabelPaperSize);
            this.radGroupBoxPreview.Controls.Add(this.radLabelScale);
            this.radGroupBoxPreview.HeaderText = "Preview";
            this.radGroupBoxPreview.Location = new Point(0, 3);
            this.radGroupBoxPreview.Name = "radGroupBoxPreview";
            this.radGroupBoxPreview.Size = new Size(289, 432);
            this.radGroupBoxPreview.TabIndex = 0;
            this.radGroupBoxPreview.Text = "Preview";
            // 
            // radButtonPrevious
            // 
            this.radButtonPrevious.Location = new Point(8, 389);
            this.radButtonPrevious.Name = "radButtonPrevious";
            this.radButtonPrevious.Size = new Size(24, 24);
            this.radButtonPrevious.TabIndex = 2;
            this.radButtonPrevious.Text = "<";
            this.radButtonPrevious.Click += new EventHandler(this.radButtonPrevious_Click);
            // 
            // radButtonNext
            // 
            this.radButtonNext.Location = new Point(259, 389);
            this.radButtonNext.Name = "radButtonNext";
            this.radButtonNext.Size = new Size(24, 24);
            this.radButtonNext.TabIndex = 2;
            this.radButtonNext.Text = ">";
            this.radButtonNext.Click += new EventHandler(this.radButtonNext_Click);
            // 
            // radLabelCurrentPage
            // 
            this.radLabelCurrentPage.AutoSize = false;
            this.radLabelCurrentPage.Location = new Point(46, 411);
            this.radLabelCurrentPage.Name = "radLabelCurrentPage";
            this.radLabelCurrentPage.Size = new Size(193, 18);
            this.radLabelCurrentPage.TabIndex = 4;
            this.radLabelCurrentPage.Text = "radLabel3";
            this.radLabelCurrentPage.TextAlignment = ContentAlignment.TopCenter;
            // 
            // radTrackBarPages
            // 
            this.radTrackBarPages.Location = new Point(37, 393);
            this.radTrackBarPages.Maximum = 100F;
            this.radTrackBarPages.Name = "radTrackBarPages";
            this.radTrackBarPages.Size = new Size(216, 17);
            this.radTrackBarPages.TabIndex = 3;
            this.radTrackBarPages.Text = "radTrackBar1";
            this.radTrackBarPages.TickStyle = TickStyles.None;
            this.radTrackBarPages.MouseUp += new MouseEventHandler(this.radTrackBarPages_MouseUp);
            // 
            // printPreviewControl
            // 
            this.printPreviewControl.BackgroundImageLayout = ImageLayout.Center;
            this.printPreviewControl.Location = new Point(8, 45);
            this.printPreviewControl.Name = "printPreviewControl";
            this.printPreviewControl.Size = new Size(275, 338);
            this.printPreviewControl.TabIndex = 2;
            ((BorderPrimitive)(this.printPreviewControl.GetChildAt(0).GetChildAt(1))).Visibility = ElementVisibility.Collapsed;
            // 
            // radLabelPaperSize
            // 
            this.radLabelPaperSize.Location = new Point(8, 21);
            this.radLabelPaperSize.Name = "radLabelPaperSize";
            this.radLabelPaperSize.Size = new Size(88, 18);
            this.radLabelPaperSize.TabIndex = 1;
            this.radLabelPaperSize.Text = "9.3 x 11.7 Inches";
            // 
            // radLabelScale
            // 
            this.radLabelScale.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.radLabelScale.Location = new Point(213, 21);
            this.radLabelScale.Name = "radLabelScale";
            this.radLabelScale.Size = new Size(65, 18);
            this.radLabelScale.TabIndex = 0;
            this.radLabelScale.Text = "Scale: 100%";
            // 
            // radGroupBoxOrientation
            // 
            this.radGroupBoxOrientation.AccessibleRole = AccessibleRole.Grouping;
            this.radGroupBoxOrientation.Controls.Add(this.radRadioButtonLandscape);
            this.radGroupBoxOrientation.Controls.Add(this.radRadioButtonPortrait);
            this.radGroupBoxOrientation.HeaderText = "Orientation";
            this.radGroupBoxOrientation.Location = new Point(0, 438);
            this.radGroupBoxOrientation.Name = "radGroupBoxOrientation";
            this.radGroupBoxOrientation.Size = new Size(145, 89);
            this.radGroupBoxOrientation.TabIndex = 0;
            this.radGroupBoxOrientation.Text = "Orientation";
            // 
            // radRadioButtonLandscape
            // 
            this.radRadioButtonLandscape.Location = new Point(8, 54);
            this.radRadioButtonLandscape.Name = "radRadioButtonLandscape";
            this.radRadioButtonLandscape.Size = new Size(73, 18);
            this.radRadioButtonLandscape.TabIndex = 0;
            this.radRadioButtonLandscape.TabStop = false;
            this.radRadioButtonLandscape.Text = "Landscape";
            this.radRadioButtonLandscape.CheckStateChanged += new EventHandler(this.radRadioButtonPortrait_CheckStateChanged);
            // 
            // radRadioButtonPortrait
            // 
            this.radRadioButtonPortrait.CheckState = CheckState.Checked;
            this.radRadioButtonPortrait.Location = new Point(8, 30);
            this.radRadioButtonPortrait.Name = "radRadioButtonPortrait";
            this.radRadioButtonPortrait.Size = new Size(57, 18);
            this.radRadioButtonPortrait.TabIndex = 0;
            this.radRadioButtonPortrait.Text = "Portrait";
            this.radRadioButtonPortrait.ToggleState = ToggleState.On;
            this.radRadioButtonPortrait.CheckStateChanged += new EventHandler(this.radRadioButtonPortrait_CheckStateChanged);
            // 
            // radButtonWatermark
            // 
            this.radButtonWatermark.Location = new Point(6, 25);
            this.radButtonWatermark.Name = "radButtonWatermark";
            this.radButtonWatermark.Size = new Size(133, 24);
            this.radButtonWatermark.TabIndex = 0;
            this.radButtonWatermark.Text = "Watermark ...";
            this.radButtonWatermark.Click += new EventHandler(this.radButtonWatermark_Click);
            // 
            // radButtonSettings
            // 
            this.radButtonSettings.Location = new Point(6, 55);
            this.radButtonSettings.Name = "radButtonSettings";
            this.radButtonSettings.Size = new Size(133, 24);
            this.radButtonSettings.TabIndex = 0;
            this.radButtonSettings.Text = "Print Settings ...";
            this.radButtonSettings.Click += new EventHandler(this.radButtonSettings_Click);
            // 
            // radButtonPrint
            // 
            this.radButtonPrint.Location = new Point(123, 533);
            this.radButtonPrint.Name = "radButtonPrint";
            this.radButtonPrint.Size = new Size(80, 24);
            this.radButtonPrint.TabIndex = 0;
            this.radButtonPrint.Text = "Print";
            this.radButtonPrint.Click += new EventHandler(this.radButtonPrint_Click);
            // 
            // radButtonCancel
            // 
            this.radButtonCancel.Location = new Point(209, 533);
            this.radButtonCancel.Name = "radButtonCancel";
            this.radButtonCancel.Size = new Size(80, 24);
            this.radButtonCancel.TabIndex = 0;
            this.radButtonCancel.Text = "Cancel";
            this.radButtonCancel.Click += new EventHandler(this.radButtonCancel_Click);
            // 
            // radGroupBoxSettings
            // 
            this.radGroupBoxSettings.AccessibleRole = AccessibleRole.Grouping;
            this.radGroupBoxSettings.Controls.Add(this.radButtonSettings);
            this.radGroupBoxSettings.Controls.Add(this.radButtonWatermark);
            this.radGroupBoxSettings.HeaderText = "Settings";
            this.radGroupBoxSettings.Location = new Point(145, 438);
            this.radGroupBoxSettings.Name = "radGroupBoxSettings";
            this.radGroupBoxSettings.Size = new Size(144, 89);
            this.radGroupBoxSettings.TabIndex = 1;
            this.radGroupBoxSettings.Text = "Settings";
            // 
            // PdfPrintPreviewDialog
            // 
            this.AcceptButton = this.radButtonPrint;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(290, 559);
            this.Controls.Add(this.radGroupBoxSettings);
            this.Controls.Add(this.radButtonCancel);
            this.Controls.Add(this.radButtonPrint);
            this.Controls.Add(this.radGroupBoxOrientation);
            this.Controls.Add(this.radGroupBoxPreview);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PdfPrintPreviewDialog";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowIcon = false;
            this.Text = "Print Preview";
            ((ISupportInitialize)(this.radGroupBoxPreview)).EndInit();
            this.radGroupBoxPreview.ResumeLayout(false);
            this.radGroupBoxPreview.PerformLayout();
            ((ISupportInitialize)(this.radButtonPrevious)).EndInit();
            ((ISupportInitialize)(this.radButtonNext)).EndInit();
            ((ISupportInitialize)(this.radLabelCurrentPage)).EndInit();
            ((ISupportInitialize)(this.radTrackBarPages)).EndInit();
            ((ISupportInitialize)(this.printPreviewControl)).EndInit();
            ((ISupportInitialize)(this.radLabelPaperSize)).EndInit();
            ((ISupportInitialize)(this.radLabelScale)).EndInit();
            ((ISupportInitialize)(this.radGroupBoxOrientation)).EndInit();
            this.radGroupBoxOrientation.ResumeLayout(false);
            this.radGroupBoxOrientation.PerformLayout();
            ((ISupportInitialize)(this.radRadioButtonLandscape)).EndInit();
            ((ISupportInitialize)(this.radRadioButtonPortrait)).EndInit();
            ((ISupportInitialize)(this.radButtonWatermark)).EndInit();
            ((ISupportInitialize)(this.radButtonSettings)).EndInit();
            ((ISupportInitialize)(this.radButtonPrint)).EndInit();
            ((ISupportInitialize)(this.radButtonCancel)).EndInit();
            ((ISupportInitialize)(this.radGroupBoxSettings)).EndInit();
            this.radGroupBoxSettings.ResumeLayout(false);
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
