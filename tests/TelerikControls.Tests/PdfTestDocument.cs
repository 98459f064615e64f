/*
 * Builds the two-page document shared by the viewer and print tests and offers a helper to answer
 * forms shown modally. Each 612x792 page carries a framed coloured box, a dashed rule, a clipped
 * red disc, a 40x30 gradient image and one glyph per character of its text; the other tests look
 * for those colours, positions and strings. WhenShown polls open forms with a Windows Forms timer,
 * so it only fires while a message loop runs, such as inside ShowDialog or PdfViewerTests.Pump.
 */
using Telerik.Fixed.Legacy;
using Telerik.Windows.Pdf.Documents.Core.Data;
using Telerik.Windows.Pdf.Documents.Fixed.Model;
using Telerik.Windows.Pdf.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Classes;

// The viewer, menu and dialog tests drive Windows Forms, which runs them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TelerikControls.Tests
{
    /// <summary>Two Letter pages built in code: a framed blue box, a clipped red disc, a gradient image and text.</summary>
    public static class PdfTestDocument
    {
        /// <summary>
        /// Returns a new document on each call: page 1 reads "Hello PDF" with a blue box, page 2
        /// "Page two" with a green one.
        /// </summary>
        public static RadFixedDocument Create()
        {
            var document = new RadFixedDocument();
            document.Pages.Add(CreatePage("Hello PDF", new RgbColor(40, 90, 200)));
            document.Pages.Add(CreatePage("Page two", new RgbColor(30, 160, 60)));
            return document;
        }

        static RadFixedPage CreatePage(string text, RgbColor boxColour)
        {
            var page = new RadFixedPage(612, 792);
            // A closed rectangle from (72, 200) to (372, 350), filled with the page colour and
            // stroked black 4 wide.
            page.Content.Add(new Path { Data = Box(72, 200, 300, 150), Fill = boxColour, Stroke = new RgbColor(0, 0, 0), StrokeThickness = 4 });
            // Height 0 makes Box return an open line from (72, 400) to (540, 400), stroked with
            // dashes of 4 and gaps of 2.
            var dashed = new Path { Data = Box(72, 400, 468, 0), Stroke = new RgbColor(0, 0, 0), StrokeThickness = 2 };
            dashed.StrokeDashArray.AddRange(new double[] { 4, 2 });
            page.Content.Add(dashed);

            // A disc whose right half is clipped away by the container's clip.
            var container = new Container { Clip = new Clip { Geometry = Box(400, 450, 60, 120) } };
            var disc = new PathGeometry();
            var figure = new PathFigure { StartPoint = new Point(520, 510), IsClosed = true };
            // 0.5523 is the usual handle ratio for drawing a quarter circle with one cubic Bezier,
            // so k = 60 * 0.5523 = 33.138.
            const double k = 60 * 0.5523;
            // The four quarters run from (520, 510) through (460, 570), (400, 510) and (460, 450)
            // back to the start.
            figure.Segments.Add(new BezierSegment { Point1 = new Point(520, 510 + k), Point2 = new Point(460 + k, 570), Point3 = new Point(460, 570) });
            figure.Segments.Add(new BezierSegment { Point1 = new Point(460 - k, 570), Point2 = new Point(400, 510 + k), Point3 = new Point(400, 510) });
            figure.Segments.Add(new BezierSegment { Point1 = new Point(400, 510 - k), Point2 = new Point(460 - k, 450), Point3 = new Point(460, 450) });
            figure.Segments.Add(new BezierSegment { Point1 = new Point(460 + k, 450), Point2 = new Point(520, 510 - k), Point3 = new Point(520, 510) });
            disc.Figures.Add(figure);
            container.Children.Add(new Path { Data = disc, Fill = new RgbColor(220, 30, 30) });
            page.Content.Add(container);

            var pixels = new int[40 * 30];
            for (int i = 0; i < pixels.Length; i++)
            {
                // Packs each pixel as ARGB: alpha 255, red rising 6 per column up to 234, green 8
                // per row up to 232, blue fixed at 128. Pixel 41 is column 1, row 1, so red 6 and
                // green 8.
                pixels[i] = unchecked((int)0xFF000000) | ((i % 40) * 6 << 16) | ((i / 40) * 8 << 8) | 128;
            }
            // The matrix stretches the image to 160x120 points and places it at (72, 450).
            page.Content.Add(new Image { ImageSource = new ImageSource(40, 30, pixels), TransformMatrix = new Matrix(160, 0, 0, 120, 72, 450) });

            var line = new GlyphsLayoutBox();
            for (int i = 0; i < text.Length; i++)
            {
                // Each glyph is scaled to size 36 and set 24 further right than the last, from x =
                // 72 at y = 140.
                line.Children.Add(new Glyph { Character = text[i], Fill = new RgbColor(0, 0, 0), TransformMatrix = new Matrix(36, 0, 0, 36, 72 + i * 24, 140) });
            }
            page.Content.Add(line);
            return page;
        }

        /// <summary>Runs the action on the first shown form that matches, while a modal loop pumps messages.</summary>
        public static void WhenShown(System.Func<System.Windows.Forms.Form, bool> match, System.Action<System.Windows.Forms.Form> action)
        {
            // Polls every 100 ms; if no form ever matches, the timer keeps ticking.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Only visible forms count, and the first match in OpenForms order wins.
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
                {
                    if (form.Visible && match(form))
                    {
                        // The timer is disposed before the action runs, so the action runs once
                        // even if it starts another modal loop.
                        timer.Dispose();
                        action(form);
                        // Stops enumerating at once, since the action may close the form and
                        // change OpenForms.
                        return;
                    }
                }
            };
            timer.Start();
        }

        static PathGeometry Box(double x, double y, double width, double height)
        {
            // A positive height gives a closed rectangle; zero or a negative height gives just the
            // open top edge.
            var figure = new PathFigure { StartPoint = new Point(x, y), IsClosed = height > 0 };
            figure.Segments.Add(new LineSegment { Point = new Point(x + width, y) });
            if (height > 0)
            {
                figure.Segments.Add(new LineSegment { Point = new Point(x + width, y + height) });
                figure.Segments.Add(new LineSegment { Point = new Point(x, y + height) });
            }
            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }
    }
}
