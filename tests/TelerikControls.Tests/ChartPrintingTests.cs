/*
 * Prints a small bar chart in the Metro palette to an in-memory preview controller and checks
 * where the bars land on the page. It also exports the chart to a JPEG file and drives the print
 * preview and its settings dialog. BarChart builds the chart that both tests share. Fill samples a
 * rendered page for the palette's first fill colour. Descendants walks a dialog's controls so that
 * buttons and radio buttons can be found by their text inside the handlers passed to
 * PdfTestDocument.WhenShown.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.UI;
using Xunit;

namespace TelerikControls.Tests
{
    /// <summary>
    /// A bar chart printed, previewed with its print settings, and exported to a file.
    /// </summary>
    public class ChartPrintingTests
    {
        static RadChartView BarChart()
        {
            RadChartView chart = new RadChartView { Size = new Size(400, 300) };
            chart.View.Palette = KnownPalette.Metro;
            BarSeries bars = new BarSeries();
            bars.DataPoints.Add(new CategoricalDataPoint(20, "a"));
            bars.DataPoints.Add(new CategoricalDataPoint(35, "b"));
            chart.Series.Add(bars);
            return chart;
        }

        /// <summary>
        /// Samples every third pixel in both directions, so a 400x300 image costs 134 x 100
        /// GetPixel calls, and a bar narrower than three pixels may be missed. Matching is on the
        /// exact ARGB value, so blended edge pixels never count. The list is empty when the colour
        /// does not appear.
        /// </summary>
        static List<Point> Fill(Bitmap image)
        {
            int fill = KnownPalette.Metro.GlobalEntries[0].Fill.ToArgb();
            var points = new List<Point>();
            for (int y = 0; y < image.Height; y += 3)
            {
                for (int x = 0; x < image.Width; x += 3)
                {
                    if (image.GetPixel(x, y).ToArgb() == fill)
                    {
                        points.Add(new Point(x, y));
                    }
                }
            }

            return points;
        }

        [Fact]
        public void PrintedPageAndExportedFileShowTheChart()
        {
            RadChartView chart = BarChart();
            // PreviewPrintController renders each page to an image instead of sending it to a
            // printer, and GetPreviewPageInfo returns those images afterwards.
            var controller = new PreviewPrintController();
            var document = new RadPrintDocument { PrintController = controller };
            chart.Print(false, document);

            // One page, whose bars stand inside the margins and below the header.
            PreviewPageInfo[] pages = controller.GetPreviewPageInfo();
            Assert.Single(pages);
            List<Point> bars = Fill((Bitmap)pages[0].Image);
            Margins margins = document.DefaultPageSettings.Margins;
            Assert.NotEmpty(bars);
            // The leftmost and topmost sampled bar pixels must clear the left margin, and the top
            // margin plus the header height, so the chart lies inside the printable area and below
            // the header.
            Assert.True(bars.Min(p => p.X) > margins.Left && bars.Min(p => p.Y) > margins.Top + document.HeaderHeight);

            string path = Path.Combine(Path.GetTempPath(), "chart-export.jpg");
            chart.ExportToImage(path, new Size(320, 200), ImageFormat.Jpeg);
            // Image.FromFile keeps the file open until the image is disposed, hence the using
            // block.
            using (Image image = Image.FromFile(path))
            {
                Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
                Assert.Equal(new Size(320, 200), image.Size);
            }
        }

        [Fact]
        public void PreviewTurnsThePageWithThePrintSettings()
        {
            RadChartView chart = BarChart();
            var document = new RadPrintDocument { Landscape = true };
            var pages = new List<Rectangle>();
            // Records each printed page's bounds, so the first and last entries give the
            // orientation before and after the settings change.
            document.PrintPage += (sender, e) => pages.Add(e.PageBounds);
            string[] settingsPages = null;
            // First throws when no control carries that text, which fails the test inside the
            // dialog handler.
            System.Func<Control, string, Control> find = (parent, text) => Descendants(parent).First(c => c.Text == text);
            // The preview handler registers the settings handler before clicking Settings..., so
            // that handler is in place when the settings dialog appears. DoEvents then lets the
            // preview process the new settings before it is closed.
            PdfTestDocument.WhenShown(f => f is RadPrintPreviewDialog, preview =>
            {
                PdfTestDocument.WhenShown(f => f is PrintSettingsDialog, settings =>
                {
                    settingsPages = ((PrintSettingsDialog)settings).PageView.Pages.Cast<RadPageViewPage>().Select(p => p.Text).ToArray();
                    ((RadRadioButton)find(settings, "Portrait")).IsChecked = true;
                    settings.AcceptButton.PerformClick();
                });
                ((RadButton)find(preview, "Settings...")).PerformClick();
                Application.DoEvents();
                preview.Close();
            });
            chart.PrintPreview(document);

            // The chart's settings offer the page setup alone; the page turns upright.
            Assert.Equal(new[] { "Page Setup" }, settingsPages);
            // Width greater than height means landscape. After Portrait is accepted, the last
            // recorded page must be taller than it is wide.
            Assert.True(pages.First().Width > pages.First().Height);
            Assert.True(pages.Last().Width < pages.Last().Height);
        }

        static IEnumerable<Control> Descendants(Control parent)
        {
            // Depth-first, with each control listed before its children. The recursion is as deep
            // as the controls are nested.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
