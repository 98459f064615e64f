/*
 * Paints a PDF page's content tree onto a GDI+ Graphics. DrawPage walks the top-level elements,
 * and DrawContentElement dispatches each one by type; containers and glyph boxes recurse back into
 * it for their children. A TransformationStack accumulates PDF matrices as the walk descends:
 * every drawing method pushes its element's matrix, combines the current transform with the
 * Graphics transform, draws, and then restores both. When a BackgroundWorker is supplied, its
 * cancellation request stops the walk at the next element. DrawPage also reports start and finish
 * to the viewer's pre-renderer, which uses this to count busy foreground and background renderers.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Telerik.Windows.Pdf.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Classes;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Collections;
using Telerik.Windows.Pdf.Documents.Fixed.Model.Text;
using Telerik.Windows.Pdf.Documents.Core.Data;
using Telerik.Fixed.Legacy.Linq;

using Matrix = System.Drawing.Drawing2D.Matrix;

namespace Telerik.WinControls.PdfViewer
{
    internal class FixedPageRenderer
    {
        /// <summary>
        /// Glyph outlines are scaled by this factor before the glyph's own matrix is applied, e.g.
        /// 100 outline units become 1 unit.
        /// </summary>
        private const double FONT_SCALE_FACTOR = 0.01;
        private readonly BrushRenderer brushRenderer;
        private RadPdfViewerElement pdfViewer;
        private TransformationStack transformations;
        private BackgroundWorker callerWorker;

        public bool IsPreRenderer
        {
            get;
            private set;
        }
        public bool Canceled
        {
            get
            {
                // A renderer built without a worker can never be canceled and always draws the
                // whole page.
                return this.callerWorker != null && this.callerWorker.CancellationPending;
            }
        }
        public FixedPageRenderer(RadPdfViewerElement pdfViewer, BackgroundWorker callerWorker)
            : this(pdfViewer, false, callerWorker)
        {
        }
        public FixedPageRenderer(RadPdfViewerElement pdfViewer)
            : this(pdfViewer, false, null)
        {
        }
        public FixedPageRenderer(RadPdfViewerElement pdfViewer, bool isPreRenderer, BackgroundWorker callerWorker)
        {
            this.pdfViewer = pdfViewer;
            this.callerWorker = callerWorker;
            this.transformations = new TransformationStack();
            this.brushRenderer = new BrushRenderer(pdfViewer);
            this.IsPreRenderer = isPreRenderer;
        }

        public TransformationStack TransformationStack
        {
            get
            {
                return this.transformations;
            }
        }
        private PdfElementsRenderer ElementsRenderer
        {
            get
            {
                return this.pdfViewer.ElementsRenderer;
            }
        }

        public void DrawPage(ContentCollection content, Graphics graphics, Telerik.Windows.Pdf.Documents.Core.Data.Matrix pageTransform)
        {
            // Registration comes first so the pre-renderer sees this renderer as busy for the
            // whole page; a foreground renderer keeps new pre-render jobs from starting in the
            // meantime.
            this.pdfViewer.FixedPagePreRenderer.RegisterRendererStarted(this);

            if (this.transformations != null)
            {
                this.transformations.Clear();
            }
            // Each page starts from a fresh stack seeded with the page transform, so matrices left
            // from an earlier page cannot leak into this one.
            this.transformations = new TransformationStack(pageTransform);
            foreach (IContentElement element in content)
            {
                this.DrawContentElement(element, graphics);
            }

            this.pdfViewer.FixedPagePreRenderer.RegisterRendererFinished(this);
        }

        private void DrawContentElement(IContentElement contentElement, Graphics graphics)
        {
            // Every draw method checks this first, so once cancellation is requested the remaining
            // elements and their children are skipped cheaply.
            if (this.Canceled)
            {
                return;
            }

            // Types with no case here are skipped silently.
            switch (contentElement.Type)
            {
                case ContentElementType.Container:
                    this.DrawContainer((Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Container)contentElement, graphics);
                    break;
                case ContentElementType.Path:
                    this.DrawPath((Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Path)contentElement, graphics);
                    break;
                case ContentElementType.Image:
                    this.DrawImage((Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Image)contentElement, graphics);
                    break;
                case ContentElementType.GlyphLayoutBox:
                    this.DrawGlyphsLayoutBox((Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.GlyphsLayoutBox)contentElement, graphics);
                    break;
                case ContentElementType.Glyph:
                    this.DrawGlyph((Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Glyph)contentElement, graphics);
                    break;
                default:
                    break;
            }
        }

        private void DrawGlyph(Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Glyph glyph, Graphics graphics)
        {
            if (this.Canceled)
            {
                return;
            }

            // The glyph matrix is built from identity with the font scale and a one-unit
            // translation, and is then multiplied by the glyph's own TransformMatrix before being
            // pushed.
            var glyphTransform = Telerik.Windows.Pdf.Documents.Core.Data.Matrix.Identity;
            glyphTransform.Scale(FONT_SCALE_FACTOR, FONT_SCALE_FACTOR, 0, 0);
            glyphTransform.Translate(0, 1);
            transformations.PushTransform(glyphTransform * glyph.TransformMatrix);
            Matrix originalTransform = graphics.Transform;

            // The transform is cloned so that the saved original stays unchanged and can be put
            // back after drawing.
            Matrix clonedTransform = originalTransform.Clone();
            clonedTransform.Multiply(PdfElementsRenderer.GetTransformationMatrix(transformations.CurrentTransform));

            // A glyph whose combined transform cannot be inverted is skipped, and the transform
            // just pushed is popped so the stack stays balanced for the following elements.
            if (!clonedTransform.IsInvertible)
            {
                transformations.PopTransform();
                return;
            }
            graphics.Transform = clonedTransform;
            GraphicsPath geometry = ElementsRenderer.RenderGlyph(glyph);
            SmoothingMode originalSmoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            BrushRendererContext context = new BrushRendererContext();
            // The stroke is drawn before the fill, so for a glyph that is both stroked and filled,
            // the fill covers the inner half of the centered stroke.
            if (glyph.IsStroked)
            {
                GDI_DrawPath(geometry, this.brushRenderer.RenderBrush(glyph.Stroke, context),
                    PenAlignment.Center, (float)glyph.StrokeThickness, graphics);
            }
            if (glyph.IsFilled)
            {
                GDI_FillPath(this.brushRenderer.RenderBrush(glyph.Fill, context), geometry, graphics);
            }
            // Smoothing mode and transform are restored in reverse order of setting, and the pop
            // matches the push above.
            graphics.SmoothingMode = originalSmoothingMode;
            graphics.Transform = originalTransform;
            transformations.PopTransform();
        }

        internal void DrawContainer(Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Container container, Graphics graphics)
        {
            if (this.Canceled)
            {
                return;
            }

            // The container's matrix stays pushed while all its children draw, so each child's own
            // matrix is combined on top of it.
            transformations.PushTransform(container.TransformMatrix);
            Region currentRegion = graphics.Clip;
            if (container.Clip != null)
            {
                // The clip geometry is built with its own matrix times the current transform, and
                // it is intersected with the existing clip, so nested containers can only narrow
                // the drawable area.
                graphics.SetClip(this.ElementsRenderer.GetGeometry(container.Clip, container.Clip.TransformMatrix * transformations.CurrentTransform),
                    CombineMode.Intersect);
            }
            foreach (IContentElement child in container.Children)
            {
                this.DrawContentElement(child, graphics);
            }

            // The clip captured before the children drew is put back only when this container
            // changed it.
            if (container.Clip != null)
            {
                graphics.Clip = currentRegion;
            }

            transformations.PopTransform();
        }

        private void DrawPath(Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Path path, Graphics graphics)
        {
            if (this.Canceled)
            {
                return;
            }

            transformations.PushTransform(path.TransformMatrix);
            Matrix originalTransform = graphics.Transform;

            Matrix clonedTransform = originalTransform.Clone();
            clonedTransform.Multiply(PdfElementsRenderer.GetTransformationMatrix(transformations.CurrentTransform));
            graphics.Transform = clonedTransform;

            BrushRendererContext context = new BrushRendererContext();
            GraphicsPath geometry = ElementsRenderer.GetGeometry(path);
            if (path.Stroke != null)
            {
                // An empty array draws a solid line; a single value gives equal dashes and gaps.
                double[] dashArray = path.StrokeDashArray.ToArray();
                if (dashArray.Length == 1)
                {
                    dashArray = new double[] { dashArray[0], dashArray[0] };
                }
                if (dashArray.Length > 1)
                {
                    //We must go setting the converted dash array explicitly, because if we use the property
                    //DrawingContextElementWrapper.StrokeDashArray for painting, the zero values are converted to a
                    //value that is proportional to the StrokeWidth, which we don't support.
                    float[] strokeDashArray = new float[dashArray.Length];
                    for (int i = 0; i < dashArray.Length; i++)
                    {
                        strokeDashArray[i] = (float)dashArray[i];
                        // A zero entry, e.g. in [0, 2], becomes 0.13, giving [0.13, 2], so that
                        // each dash or gap has a small nonzero length.
                        if (strokeDashArray[i] == 0.0)
                        {
                            strokeDashArray[i] = (float)0.13;
                        }
                    }

                    GDI_DrawPath(geometry, this.brushRenderer.RenderBrush(path.Stroke, context),
                        PenAlignment.Center, (float)path.StrokeThickness, null, strokeDashArray, graphics);
                }
                else
                {
                    GDI_DrawPath(geometry, this.brushRenderer.RenderBrush(path.Stroke, context),
                        PenAlignment.Center, (float)path.StrokeThickness, graphics);
                }
            }
            // The fill is drawn after the stroke, using the same geometry and brush context.
            if (path.Fill != null)
            {
                GDI_FillPath(this.brushRenderer.RenderBrush(path.Fill, context), geometry, graphics);
            }

            // Pop and restore mirror the push and transform change at the start of the method.
            this.transformations.PopTransform();
            graphics.Transform = originalTransform;
        }

        private void DrawGlyphsLayoutBox(GlyphsLayoutBox glyphBox, Graphics graphics)
        {
            if (this.Canceled)
            {
                return;
            }

            // The inline images and the glyphs are saved in the same collection
            // and their Z-order is respected, so every child is drawn in order.
            // We do not need to manage any clips, because they are propagated from the parent container.
            foreach (IContentElement child in glyphBox.Children)
            {
                this.DrawContentElement(child, graphics);
            }
        }

        private void DrawImage(Telerik.Windows.Pdf.Documents.Fixed.Model.Internal.Image image, Graphics graphics)
        {
            if (this.Canceled)
            {
                return;
            }

            // The format provider decodes the image data; images without decodable pixels are
            // skipped without drawing anything.
            ImageSource imageSource = pdfViewer.Document.InternalDocument.FormatProvider.GetImageSource(image);
            if (imageSource == null || imageSource.Pixels == null)
            {
                return;
            }

            // The bitmap is rendered before the image's matrix is pushed; the worker is passed
            // along so decoding can react to cancellation.
            Bitmap bmp = ElementsRenderer.RenderImage(imageSource, callerWorker);

            Matrix originalTransform = graphics.Transform;
            transformations.PushTransform(image.TransformMatrix);
            Matrix clonedTransform = originalTransform.Clone();
            clonedTransform.Multiply(PdfElementsRenderer.GetTransformationMatrix(transformations.CurrentTransform));
            graphics.Transform = clonedTransform;
            // The bitmap is drawn into a 1x1 unit square, and the combined transform maps that
            // square onto the image's place on the page.
            graphics.DrawImage(bmp, new Rectangle(0, 0, 1, 1));
            graphics.Transform = originalTransform;
            // The bitmap is used only for this one draw, so it is disposed immediately afterwards.
            bmp.Dispose();
            transformations.PopTransform();
        }

        /// <summary>
        /// Draws a solid stroke with no separate fill brush.
        /// </summary>
        private static void GDI_DrawPath(GraphicsPath path, Brush stroke, PenAlignment penAlignment, float penWidth, Graphics graphics)
        {
            GDI_DrawPath(path, stroke, penAlignment, penWidth, null, DashStyle.Solid, graphics);
        }
        /// <summary>
        /// Each call creates its own Pen, disposes it after drawing, and puts back the caller's
        /// smoothing mode.
        /// </summary>
        private static void GDI_DrawPath(GraphicsPath path, Brush stroke, PenAlignment penAlignment, float penWidth, Brush fill, DashStyle dashStyle, Graphics graphics)
        {
            SmoothingMode originalSmoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(stroke))
            {
                pen.Width = penWidth;
                pen.Alignment = penAlignment;
                pen.DashStyle = dashStyle;
                // When a fill brush is given, it replaces the stroke brush on the pen.
                if (fill != null)
                {
                    pen.Brush = fill;
                }
                graphics.DrawPath(pen, path);
            }
            graphics.SmoothingMode = originalSmoothingMode;
        }
        private static void GDI_DrawPath(GraphicsPath path, Brush stroke, PenAlignment penAlignment, float penWidth, Brush fill, float[] pattern, Graphics graphics)
        {
            SmoothingMode originalSmoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(stroke))
            {
                pen.Width = penWidth;
                pen.Alignment = penAlignment;
                // A custom dash style is needed for DashPattern to take effect; the pattern
                // entries are multiples of the pen width.
                pen.DashStyle = DashStyle.Custom;
                pen.DashPattern = pattern;
                if (fill != null)
                {
                    pen.Brush = fill;
                }
                graphics.DrawPath(pen, path);
            }
            graphics.SmoothingMode = originalSmoothingMode;
        }
        /// <summary>
        /// Fills with antialiasing turned on, then puts back the caller's smoothing mode.
        /// </summary>
        private static void GDI_FillPath(Brush fill, GraphicsPath path, Graphics graphics)
        {
            SmoothingMode originalSmoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.FillPath(fill, path);
            graphics.SmoothingMode = originalSmoothingMode;
        }
    }
}
