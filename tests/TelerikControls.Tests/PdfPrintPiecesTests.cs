/*
 * Checks small drawing and UI pieces used around printing: GdiGraphics rounded rectangles and
 * gradient brushes drawn into bitmaps and sampled by pixel, the print dialog texts, the size grip
 * element's theme role and layout, and the spin editor's accessible object inside a grid cell.
 * Gradient pixels are compared loosely with AssertNear because blended colours never hit the end
 * colours exactly.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Localization;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Code.Accessiblity;
using Xunit;

namespace TelerikControls.Tests
{
    public class PdfPrintPiecesTests
    {
        /// <summary>
        /// Paints a 100x40 bitmap with a red-to-blue brush of the given style; the brush and
        /// graphics are disposed here, the bitmap by the caller.
        /// </summary>
        static Bitmap Fill(ChartGradientStyle style)
        {
            var bitmap = new Bitmap(100, 40);
            using (var graphics = Graphics.FromImage(bitmap))
            using (Brush brush = GdiGraphics.GetGradientBrush(new RectangleF(0, 0, 100, 40), Color.Red, Color.Blue, style))
            {
                graphics.FillRectangle(brush, 0, 0, 100, 40);
            }

            return bitmap;
        }

        static void AssertNear(Color expected, Color actual)
        {
            // Only red and blue are compared, by the sum of their differences: against pure red, a
            // pixel with R 230 and B 20 differs by 25 + 20 = 45 and passes, as anything under 60
            // does.
            Assert.True(System.Math.Abs(expected.R - actual.R) + System.Math.Abs(expected.B - actual.B) < 60, expected + " != " + actual);
        }

        [Fact]
        public void GdiGraphicsRoundsCornersAndRunsGradients()
        {
            using (var bitmap = new Bitmap(100, 40))
            using (var graphics = Graphics.FromImage(bitmap))
            using (GraphicsPath path = GdiGraphics.GetRoundedRect(new RectangleF(0, 0, 100, 40), 10))
            {
                graphics.Clear(Color.White);
                graphics.FillPath(Brushes.Black, path);
                GdiGraphics.DrawRoundRect(graphics, Pens.Red, new RectangleF(20, 10, 60, 20), 5);
                // The corners (1, 1) and (98, 38) stay white because the radius 10 cuts them off,
                // while the middle of the top edge at (50, 1) is filled black.
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(98, 38).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(50, 1).ToArgb());
                // The inner rounded rectangle starts at y = 10, so its top edge crosses (50, 10)
                // in red.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 10).ToArgb());
            }

            using (Bitmap leftRight = Fill(ChartGradientStyle.LeftRight))
            {
                // LeftRight runs from red at the left edge to blue at the right.
                AssertNear(Color.Red, leftRight.GetPixel(1, 20));
                AssertNear(Color.Blue, leftRight.GetPixel(98, 20));
            }

            using (Bitmap centre = Fill(ChartGradientStyle.HorizontalCenter))
            {
                // HorizontalCenter mirrors the blend: red at the top and bottom edges and blue at
                // the middle row near y = 19 of 40.
                AssertNear(Color.Red, centre.GetPixel(50, 1));
                AssertNear(Color.Blue, centre.GetPixel(50, 19));
                AssertNear(Color.Red, centre.GetPixel(50, 38));
            }

            using (Bitmap radial = Fill(ChartGradientStyle.Radial))
            {
                // Radial puts red at the centre and blue out at the corners.
                AssertNear(Color.Red, radial.GetPixel(50, 20));
                AssertNear(Color.Blue, radial.GetPixel(0, 0));
            }

            // A rectangle of zero width gets a SolidBrush instead of a gradient.
            Assert.IsType<SolidBrush>(GdiGraphics.GetGradientBrush(new RectangleF(0, 0, 0, 10), Color.Red, Color.Blue, ChartGradientStyle.LeftRight));
        }

        [Fact]
        public void PrintDialogTextsAndSizeGrip()
        {
            var texts = LocalizationProvider<PrintDialogsLocalizationProvider>.CurrentProvider;
            Assert.Equal("Print Preview", texts.GetLocalizedString("PreviewDialogTitle"));
            Assert.Equal("Timeline visible on every page", texts.GetLocalizedString("GanttSettingsTimelineVisibleOnEveryPage"));
            // Lookups match ids case-sensitively; an unknown id or null returns an empty string
            // rather than throwing.
            Assert.Equal("", texts.GetLocalizedString("previewDialogTitle"));
            Assert.Equal("", texts.GetLocalizedString(null));

            var grip = new PdfSizeGripElement();
            // The grip borrows the property grid grip's theme role, and the test also requires a
            // state manager factory registered for that element type.
            Assert.Equal("PropertyGridSizeGripElement", grip.ThemeRole);
            Assert.NotNull(ItemStateManagerFactoryRegistry.GetStateManagerFactory(typeof(PropertyGridSizeGripElement), false));
            grip.Measure(new SizeF(100, 100));
            grip.Arrange(new RectangleF(0, 0, 100, 100));
            // After measuring and arranging in 100x100, the grip keeps its own size of 10x4 and is
            // turned by 270 degrees.
            Assert.Equal(new Size(10, 4), grip.Size);
            Assert.Equal(270, grip.AngleTransform);
        }

        [Fact]
        public void SpinEditorAccessibleObjectSitsInItsCell()
        {
            using (var form = new Form())
            {
                var grid = new RadGridView { Location = new Point(20, 30), Size = new Size(200, 100) };
                form.Controls.Add(grid);
                // The form is shown so the grid has a handle and PointToScreen yields real screen
                // coordinates.
                form.Show();
                var cell = new CellAccessibleObject(grid, "Quantity cell", new Rectangle(0, 0, 60, 20));
                var editor = new RadGridSpinEditorElementAccessibleObject(grid, new GridSpinEditorElement(), cell, new Size(40, 18), new Point(5, 6), "Quantity");
                Assert.Equal("Quantity", editor.Name);
                Assert.Equal(AccessibleRole.Text, editor.Role);
                // Bounds are the editor's offset (5, 6) in grid coordinates converted to the
                // screen, with the given size 40x18.
                Assert.Equal(new Rectangle(grid.PointToScreen(new Point(5, 6)), new Size(40, 18)), editor.Bounds);
                Assert.Same(cell, editor.Parent);
                Assert.Equal(AccessibleStates.Selectable, editor.State);
            }
        }
    }
}
