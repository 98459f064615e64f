/*
 * Hosts RadPdfViewer in a shown form and checks behaviour that needs real layout and a running
 * message loop: context menu items following viewer mode and selection and calling the viewer,
 * page layout under centring, right-to-left, scale and scroll with nearby pages rendered ahead,
 * and the caret's painting and blinking. Pump lets rendering, timers and WhenShown callbacks run;
 * its waits are fixed times, not conditions, so slow rendering can outlast them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Paint;
using Telerik.WinControls.PdfViewer;
using Telerik.WinControls.UI;
using Telerik.Windows.Pdf.Documents.Fixed.Model;
using Telerik.Windows.Pdf.Documents.Fixed.Text;
using Xunit;

namespace TelerikControls.Tests
{
    public class PdfViewerTests
    {
        /// <summary>
        /// Runs DoEvents with 10 ms sleeps until the wall-clock deadline passes; zero or a negative
        /// time returns at once.
        /// </summary>
        internal static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Docks the viewer into a 400x500 client area, shows the form and pumps 200 ms so the
        /// handle and first layout exist; the caller disposes the form.
        /// </summary>
        static Form Host(RadPdfViewer viewer)
        {
            var form = new Form { ClientSize = new Size(400, 500) };
            viewer.Dock = DockStyle.Fill;
            form.Controls.Add(viewer);
            form.Show();
            Pump(200);
            return form;
        }

        [Fact]
        public void ContextMenuFollowsModeAndSelectionAndCallsTheViewer()
        {
            var viewer = new RadPdfViewer();
            using (Form form = Host(viewer))
            {
                viewer.Document = PdfTestDocument.Create();
                RadPdfViewerElement element = viewer.PdfViewerElement;
                var menu = new PdfViewerContextMenu(element);
                bool menuDisposed = false;
                menu.Disposed += delegate { menuDisposed = true; };
                // Shows the menu at (10, 10) and pumps so its items are updated before they are
                // checked.
                System.Action open = () => { menu.Show(viewer, new Point(10, 10)); Pump(100); };

                element.Mode = FixedDocumentViewerMode.Pan;
                open();
                Assert.True(menu.HandToolItem.IsChecked);
                Assert.False(menu.SelectionToolItem.IsChecked);
                // In Pan mode the text commands and the item at index 3 are collapsed.
                Assert.All(new RadMenuItemBase[] { menu.CopyItem, menu.FindItem, menu.SelectAllItem, menu.DeselectAllItem, menu.Items[3] },
                    item => Assert.Equal(ElementVisibility.Collapsed, item.Visibility));

                menu.SelectionToolItem.PerformClick();
                Assert.Equal(FixedDocumentViewerMode.TextSelection, element.Mode);
                open();
                Assert.Equal(ElementVisibility.Visible, menu.SelectAllItem.Visibility);
                Assert.Equal(ElementVisibility.Collapsed, menu.CopyItem.Visibility);
                // The & marks A as the mnemonic.
                Assert.Equal("Select &All", menu.SelectAllItem.Text);

                menu.SelectAllItem.PerformClick();
                // Select all spans both pages, joining their text with "\n".
                Assert.Equal("Hello PDF\nPage two", element.GetSelectedText());
                open();
                // Copy and Find show only once text is selected.
                Assert.Equal(ElementVisibility.Visible, menu.CopyItem.Visibility);
                Assert.Equal(ElementVisibility.Visible, menu.FindItem.Visibility);
                menu.CopyItem.PerformClick();
                Assert.Equal("Hello PDF\nPage two", Clipboard.GetText());
                menu.DeselectAllItem.PerformClick();
                Assert.True(element.Document.Selection.IsEmpty);

                // Find Next looks for the selected text after the selection: the "e" of "Hello" leads to "Page".
                element.Select(element.Find("e"));
                // In "Hello PDF" the only "e" is at index 1, so the next one is in "Page two": P
                // 0, a 1, g 2, e 3, which gives page 2, index 3.
                menu.FindItem.PerformClick();
                TextPosition start = element.Document.Selection.Range.StartPosition;
                Assert.Equal(new[] { 2, 3 }, new[] { start.Page.PageNo, start.Index });
                // Finding a match on page 2 also makes it the current page.
                Assert.Equal(2, element.CurrentPageNumber);
                menu.PreviousPageItem.PerformClick();
                Assert.Equal(1, element.CurrentPageNumber);
                menu.NextPageItem.PerformClick();
                Assert.Equal(2, element.CurrentPageNumber);
                menu.HandToolItem.PerformClick();
                Assert.Equal(FixedDocumentViewerMode.Pan, element.Mode);

                bool previewed = false;
                // Armed before the click, since Print blocks in the preview dialog's modal loop
                // until this callback closes it.
                PdfTestDocument.WhenShown(f => f is PdfPrintPreviewDialog, f => { previewed = f.Text == "Print Preview"; f.Close(); });
                menu.PrintItem.PerformClick();
                Assert.True(previewed);

                element.Dispose();
                // Disposing the viewer element also disposes the menu built for it.
                Assert.True(menuDisposed);
            }
        }

        [Fact]
        public void PagesAreCentredScrolledMirroredAndTheirNeighboursPreRenderedOnPaper()
        {
            var document = new RadFixedDocument();
            for (int i = 0; i < 8; i++)
            {
                document.Pages.Add(new RadFixedPage(300, 400));
            }

            var viewer = new RadPdfViewer();
            using (Form form = Host(viewer))
            {
                RadPdfViewerElement element = viewer.PdfViewerElement;
                viewer.Document = document;
                Pump(100);
                element.GoToPage(4);
                // A long pump gives background rendering of the pages near page 4 time to finish.
                Pump(2000);
                // Pages 4 and 5 are in view (1 and 2 were, before); the three pages nearest to them are rendered ahead.
                Assert.Equal(new[] { 4, 5 }, element.ViewElement.Children.Cast<RadFixedPageElement>().Select(e => e.Page.PageNo));
                // Pages 1 and 2, rendered at first, stay cached after scrolling away; 3, 6 and 7
                // are rendered ahead and page 8 is not.
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, document.Pages.Where(element.IsPageCached).Select(p => p.PageNo));
                // Page 6, rendered ahead, shows on white paper when it comes into view.
                element.GoToPage(6);
                Pump(300);
                var shown = (RadFixedPageElement)element.ViewElement.Children[0];
                Assert.Equal(6, shown.Page.PageNo);
                using (var image = new Bitmap(viewer.Width, viewer.Height))
                {
                    viewer.DrawToBitmap(image, new Rectangle(Point.Empty, viewer.Size));
                    // Page point (150, 200) is the middle of a 300x400 page; it is mapped to
                    // control pixels, where the blank page paints white.
                    PointF paper = shown.PointToControl(new PointF(shown.PageRectangle.X + 150, 200));
                    Assert.Equal(Color.White.ToArgb(), image.GetPixel((int)paper.X, (int)paper.Y).ToArgb());
                }

                float view = element.ViewElement.Size.Width;
                RadElement page = element.ViewElement.Children[0];
                // The page is centred: a view 383 wide gives (383 - 300) / 2 = 41.5, truncated to
                // 41.
                Assert.Equal((int)((view - 300) / 2), page.Bounds.X);
                element.RightToLeft = true;
                element.UpdateLayout();
                Assert.Equal((int)((view - 300) / 2), page.Bounds.X);
                // Right-to-left keeps the element bounds, and the page rectangle sits within a
                // pixel of the element's left edge, so the page does not shift.
                Assert.Equal((view - 300) / 2, page.Bounds.X + ((RadFixedPageElement)page).PageRectangle.X, 1);

                element.RightToLeft = false;
                element.ScaleFactor = 2;
                element.UpdateLayout();
                // Scroll applies the new scroll bar value; at scale 2 the page is 600x800, wider
                // than the view, so it is no longer centred and moves 50 left.
                element.HScrollBar.Value = 50;
                element.Scroll();
                page = element.ViewElement.Children[0];
                Assert.Equal(new Size(600, 800), page.Bounds.Size);
                Assert.Equal(-50, page.Bounds.X);
            }
        }

        [Fact]
        public void CaretShowsAtATextPositionAndBlinks()
        {
            RadFixedDocument document = PdfTestDocument.Create();
            var viewer = new RadPdfViewer();
            using (Form form = Host(viewer))
            using (var bitmap = new Bitmap(400, 400))
            {
                viewer.Document = document;
                // Scale 2 is set before pumping so layout happens at double size.
                viewer.PdfViewerElement.ScaleFactor = 2;
                Pump(100);
                // The caret is tied to the element showing the first page.
                var caret = new Caret(viewer.PdfViewerElement.GetElement(document.Pages[0]));
                // Draws only the caret onto a cleared white bitmap, so black at (144, 250) means
                // it is painted and white at (144, 200) means it starts below.
                System.Func<bool> painted = () =>
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                        caret.Paint(new RadGdiGraphics(g));
                    }
                    // "H" of "Hello" is at (72, 140) with a font size of 36: at twice the size, the caret is 2 pixels wide
                    // from (143, 208) down to 280.
                    return bitmap.GetPixel(144, 250).ToArgb() == Color.Black.ToArgb() && bitmap.GetPixel(144, 200).ToArgb() == Color.White.ToArgb();
                };

                caret.UpdateUI(new TextPosition(document.Pages[0], 0));
                // UpdateUI places the caret but leaves it hidden until Show.
                Assert.False(painted());
                caret.Show();
                Assert.True(painted());
                Pump(700);
                // 700 ms later the blink is expected to have turned the caret off.
                Assert.False(painted());
                caret.Hide();
                Pump(700);
                // After Hide the caret stays off, even once another blink interval has passed.
                Assert.False(painted());
            }
        }
    }
}
