using System.Drawing;
using Telerik.Windows.Pdf.Documents.Fixed.Model;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a provider responsible for creating <see cref="RadFixedPageElement">page</see> 
    /// elements at runtime.
    /// </summary>
    public class FixedPageElementProvider : BaseVirtualizedElementProvider<RadFixedPage>
    {
        private RadPdfViewerElement pdfViewer;

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedPageElementProvider"/> class.
        /// </summary>
        /// <param name="pdfViewer">The PDF viewer.</param>
        public FixedPageElementProvider(RadPdfViewerElement pdfViewer)
            : base()
        {
            this.pdfViewer = pdfViewer;
        }

        /// <summary>
        /// Creates virtualized element for the specified data.
        /// </summary>
        /// <param name="data">The data object.</param>
        /// <param name="context">The context.</param>
        /// <returns>
        /// Returns fully initialized <see cref="RadFixedPageElement">page</see> element.
        /// </returns>
        public override IVirtualizedElement<RadFixedPage> CreateElement(RadFixedPage data, object context)
        {
            // Element creation is delegated to the viewer, which owns page element setup.
            return this.pdfViewer.CreatePageElement(data, context);
        }

        /// <summary>
        /// Returns the size of the <see cref="RadFixedPageElement">page</see> element. 
        /// </summary>
        /// <param name="item">The data for which the element is created.</param>
        /// <returns>
        /// The <see cref="SizeF">size</see> of the current page at the current zoom level.
        /// </returns>
        /// <remarks>
        /// The method returns sizes proportional to the actual page size. The actual page size
        /// is the size of the page at 100% zoom level.
        /// </remarks>
        public override SizeF GetElementSize(RadFixedPage item)
        {
            // Scales the 100% page size by the zoom, so a 612 by 792 page at ScaleFactor 1.5 gets
            // a 918 by 1188 element.
            return new SizeF((float)item.ActualWidth * this.pdfViewer.ScaleFactor, (float)item.ActualHeight * this.pdfViewer.ScaleFactor);
        }
    }
}
