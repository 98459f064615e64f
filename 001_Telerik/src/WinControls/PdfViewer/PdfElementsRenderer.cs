/*
 * Converts fixed-document page content into GDI+ objects. Path and clip geometries become
 * GraphicsPath objects, built figure by figure from line and Bézier segments. Glyphs become text
 * outlines at a fixed em size, and image sources become 32-bit ARGB bitmaps filled from their
 * pixel arrays. The renderer keeps no state between calls, and each returned path or bitmap is a
 * new object left to the caller.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Classes;

namespace Telerik.WinControls.PdfViewer
{
    /// <summary>
    /// Turns the geometries, glyphs and images of page content into GDI+ paths and bitmaps.
    /// </summary>
    internal class PdfElementsRenderer
    {
        /// <summary>
        /// Em size at which glyph outlines are generated; RenderGlyph's baseline offset and the
        /// renderer's 0.01 scale both rely on this value.
        /// </summary>
        private const float GlyphEmSize = 100;

        public static System.Drawing.Drawing2D.Matrix GetTransformationMatrix(Telerik.Windows.Pdf.Documents.Core.Data.Matrix matrix)
        {
            // The arguments go in GDI+'s affine order (M11, M12, M21, M22, dx, dy), with each
            // double narrowed to float.
            return new System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY);
        }

        public GraphicsPath GetGeometry(Path path)
        {
            return CreatePath(path.Data);
        }

        /// <summary>
        /// The clip's geometry with the given transform already applied.
        /// </summary>
        public GraphicsPath GetGeometry(Clip clip, Telerik.Windows.Pdf.Documents.Core.Data.Matrix transform)
        {
            GraphicsPath path = CreatePath(clip.Geometry);
            path.Transform(GetTransformationMatrix(transform));
            return path;
        }

        /// <summary>
        /// The glyph's outline in hundredths of an em, with its baseline at -100, so that the renderer's
        /// scale by 0.01 and move down by one unit put the baseline on the glyph's origin.
        /// </summary>
        public GraphicsPath RenderGlyph(Glyph glyph)
        {
            GraphicsPath path = new GraphicsPath();
            using (System.Drawing.FontFamily family = new System.Drawing.FontFamily(glyph.FontFamily))
            {
                // Scales the family's design-unit ascent to the em size; for example, a cell
                // ascent of 1800 with an em height of 2000 gives 90.
                float ascent = GlyphEmSize * family.GetCellAscent(FontStyle.Regular) / family.GetEmHeight(FontStyle.Regular);
                // AddString puts the top of the text cell at the origin and the baseline one
                // ascent below it, so an origin y of -100 - ascent (for example -190) lands the
                // baseline at -100.
                path.AddString(glyph.Character.ToString(), family, (int)FontStyle.Regular, GlyphEmSize, new PointF(0, -GlyphEmSize - ascent), StringFormat.GenericTypographic);
            }

            return path;
        }

        public Bitmap RenderImage(ImageSource imageSource, BackgroundWorker worker)
        {
            Bitmap bitmap = new Bitmap(imageSource.Width, imageSource.Height, PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            // Copies Width*Height pixel values in one block, since a 32bpp bitmap's rows are
            // exactly Width*4 bytes with no padding.
            Marshal.Copy(imageSource.Pixels, 0, data.Scan0, imageSource.Width * imageSource.Height);
            bitmap.UnlockBits(data);
            return bitmap;
        }

        private static GraphicsPath CreatePath(PathGeometry geometry)
        {
            // Nonzero fill maps to Winding; otherwise the even-odd rule maps to Alternate.
            GraphicsPath path = new GraphicsPath(geometry.IsNonZeroFill ? FillMode.Winding : FillMode.Alternate);
            foreach (PathFigure figure in geometry.Figures)
            {
                // Starting a new figure keeps this figure from being joined to the end of the
                // previous one.
                path.StartFigure();
                // Segments store only their end points, so current tracks where the next segment
                // begins.
                PointF current = ToPointF(figure.StartPoint);
                foreach (PathSegment segment in figure.Segments)
                {
                    if (segment is BezierSegment)
                    {
                        BezierSegment bezier = (BezierSegment)segment;
                        PointF end = ToPointF(bezier.Point3);
                        path.AddBezier(current, ToPointF(bezier.Point1), ToPointF(bezier.Point2), end);
                        current = end;
                    }
                    else
                    {
                        PointF end = ToPointF(((LineSegment)segment).Point);
                        path.AddLine(current, end);
                        current = end;
                    }
                }

                // Open figures stay open, so stroking does not draw a line back to the start
                // point.
                if (figure.IsClosed)
                {
                    path.CloseFigure();
                }
            }

            return path;
        }

        private static PointF ToPointF(Telerik.Fixed.Legacy.Point point)
        {
            return new PointF((float)point.X, (float)point.Y);
        }
    }
}
