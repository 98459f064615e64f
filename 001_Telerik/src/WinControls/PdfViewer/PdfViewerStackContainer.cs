/*
 * Arranges each virtualized PDF page in the stack. Pages narrower than the available width are
 * centered horizontally, wider pages follow the horizontal scroll offset, and right-to-left
 * layouts are mirrored within the client rectangle.
 */
using System.Drawing;
using Telerik.Windows.Pdf.Documents.Fixed.Model;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.UI;

namespace Telerik.WinControls.PdfViewer
{
    public class PdfViewerStackContainer : VirtualizedStackContainer<RadFixedPage>
    {
        protected override RectangleF ArrangeElementCore(RadElement element, SizeF finalSize, RectangleF arrangeRect)
        {
            RectangleF clientRect = GetClientRectangle(finalSize);
            arrangeRect.X = this.ScrollOffset.Width;
            // For example, with 800 available and a 600-wide page, X becomes (800 - 600) / 2 =
            // 100. A page no wider than the available width drops the scroll offset and keeps only
            // its Y.
            var location = arrangeRect.Width > finalSize.Width ? arrangeRect.Location : new PointF((finalSize.Width - arrangeRect.Width) / 2f, arrangeRect.Y);
            arrangeRect = new RectangleF(location, new SizeF(arrangeRect.Width, arrangeRect.Height));

            if(this.RightToLeft)
            {
                arrangeRect = LayoutUtils.RTLTranslateNonRelative(arrangeRect, clientRect);
            }

            element.Arrange(arrangeRect);

            return arrangeRect;
        }
    }
}
