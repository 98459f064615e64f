/*
 * Drives the PDF print preview dialog on the two-page test document: turning pages redraws the
 * preview image, switching to landscape swaps the paper size label, the settings button opens
 * settings on its second page, and Print runs through a print dialog. Modal forms are answered by
 * PdfTestDocument.WhenShown, which is always armed before the click that opens them, since the
 * click blocks in the modal loop.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

namespace TelerikControls.Tests
{
    public class PdfPrintPreviewTests
    {
        /// <summary>
        /// Samples every second pixel in both directions and reports whether any lies within a
        /// summed RGB distance under 30 of the colour; (42, 92, 198) against (40, 90, 200) gives 6
        /// and matches. The image must be a Bitmap.
        /// </summary>
        static bool Shows(Image image, Color colour)
        {
            var bitmap = (Bitmap)image;
            for (int y = 0; y < bitmap.Height; y += 2)
            {
                for (int x = 0; x < bitmap.Width; x += 2)
                {
                    Color c = bitmap.GetPixel(x, y);
                    if (System.Math.Abs(c.R - colour.R) + System.Math.Abs(c.G - colour.G) + System.Math.Abs(c.B - colour.B) < 30)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        [Fact]
        public void PreviewPagesTurnsAndPrintsThroughTheViewer()
        {
            var viewer = new RadPdfViewer { Document = PdfTestDocument.Create() };
            var printDocument = new RadPrintDocument { AssociatedObject = viewer };
            int printed = 0;
            // Counts PrintPage events so the test can tell how many pages went to the printer.
            printDocument.PrintPage += delegate { printed++; };
            using (var dialog = new PdfPrintPreviewDialog(printDocument))
            {
                // Find searches child controls recursively; indexing [0] throws if no control has
                // that name.
                System.Func<string, Control> find = name => dialog.Controls.Find(name, true)[0];
                Image page = ((RadPanel)find("printPreviewControl")).BackgroundImage;
                Assert.Equal("Page 1 of 2", find("radLabelCurrentPage").Text);
                // (40, 90, 200) is the box colour of the first test page.
                Assert.True(Shows(page, Color.FromArgb(40, 90, 200)));

                ((RadButton)find("radButtonNext")).PerformClick();
                page = ((RadPanel)find("printPreviewControl")).BackgroundImage;
                Assert.Equal("Page 2 of 2", find("radLabelCurrentPage").Text);
                Assert.True(Shows(page, Color.FromArgb(30, 160, 60)));
                // Page 2 shows its green box but not page 1's blue one, so the preview image was
                // replaced, not drawn over.
                Assert.False(Shows(page, Color.FromArgb(40, 90, 200)));

                string portrait = find("radLabelPaperSize").Text;
                ((RadRadioButton)find("radRadioButtonLandscape")).IsChecked = true;
                Assert.True(printDocument.Landscape);
                Assert.False(((RadRadioButton)find("radRadioButtonPortrait")).IsChecked);
                // The label is expected to start as width, "x", height, so landscape must start
                // with those sides swapped: "8.5 x 11" becomes "11 x 8.5".
                string[] sides = portrait.Split(' ');
                Assert.StartsWith(sides[2] + " x " + sides[0], find("radLabelPaperSize").Text);

                PdfPrintSettingsDialog settings = null;
                PdfTestDocument.WhenShown(f => f is PdfPrintSettingsDialog, f =>
                {
                    settings = (PdfPrintSettingsDialog)f;
                    // The settings dialog opens with its second page selected and is then
                    // cancelled.
                    Assert.Same(settings.PageView.Pages[1], settings.PageView.SelectedPage);
                    f.DialogResult = DialogResult.Cancel;
                });
                ((RadButton)find("radButtonSettings")).PerformClick();
                Assert.NotNull(settings);

                printed = 0;
                // The filter skips the preview and the settings dialog, so it answers the next
                // other form, the print dialog, with OK.
                PdfTestDocument.WhenShown(f => f != dialog && !(f is PdfPrintSettingsDialog), f => f.DialogResult = DialogResult.OK);
                ((RadButton)find("radButtonPrint")).PerformClick();
                Assert.Equal(2, printed);
                // Both pages print and the range is left at all pages.
                Assert.Equal(PrintRange.AllPages, printDocument.PrinterSettings.PrintRange);

                string error = null;
                // This handler runs after the counting one and throws, which the test expects to
                // surface as a message box titled "Print error".
                printDocument.PrintPage += delegate { throw new System.InvalidOperationException("Out of paper"); };
                PdfTestDocument.WhenShown(f => f != dialog && !(f is PdfPrintSettingsDialog), f =>
                {
                    // Armed inside the outer callback, just before OK closes the print dialog, so
                    // it is already polling when the error box appears.
                    PdfTestDocument.WhenShown(m => m.Text == "Print error", m => { error = m.Text; m.Close(); });
                    f.DialogResult = DialogResult.OK;
                });
                ((RadButton)find("radButtonPrint")).PerformClick();
                Assert.Equal("Print error", error);
            }
        }
    }
}
