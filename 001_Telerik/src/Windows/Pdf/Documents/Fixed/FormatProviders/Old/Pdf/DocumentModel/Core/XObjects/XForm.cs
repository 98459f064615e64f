/*
 * Models a PDF form XObject whose dictionary entries are read through load-on-demand properties.
 * The PdfClass attribute ties the class to streams of type XObject with subtype Form. The
 * constructor registers Matrix, Resources and BBox under their keys. The public properties only
 * forward to GetValue and SetValue, and Clip turns the bounding box into a Rect.
 */
using Telerik.Fixed.Legacy;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.PdfConverters;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.PdfConverters.Core;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.PdfReader;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.Utils;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Core.XObjects
{
    [PdfClass(TypeName = "XObject", SubtypeProperty = "Subtype", SubtypeValue = "Form")]
    internal class XForm : XObject
    {
        private readonly LoadOnDemandProperty<PdfResource> resources;
        private readonly LoadOnDemandProperty<PdfArray> matrix;
        private readonly LoadOnDemandProperty<PdfArray> bbox;

        public XForm(PdfContentManager contentManager)
            : base(contentManager)
        {
            // Matrix is registered with an array built by PdfArray.CreateMatrixIdentity, and
            // Resources with the converter that turns a dictionary into a PdfResource. BBox alone
            // is marked required.
            this.matrix = this.CreateLoadOnDemandProperty<PdfArray>(new PdfPropertyDescriptor { Name = "Matrix" }, PdfArray.CreateMatrixIdentity(contentManager));
            this.resources = this.CreateLoadOnDemandProperty<PdfResource>(new PdfPropertyDescriptor { Name = "Resources" }, Converters.PdfDictionaryToPdfObjectConverter);
            this.bbox = this.CreateLoadOnDemandProperty<PdfArray>(new PdfPropertyDescriptor { Name = "BBox", IsRequired = true });
        }

        public Rect Clip
        {
            get
            {
                // Each call converts the current BBox array anew, and nothing is cached here.
                return this.BBox.ToRect();
            }
        }

        public PdfArray Matrix
        {
            get
            {
                return this.matrix.GetValue();
            }
            set
            {
                this.matrix.SetValue(value);
            }
        }

        public PdfResource Resources
        {
            get
            {
                return this.resources.GetValue();
            }
            set
            {
                this.resources.SetValue(value);
            }
        }

        public PdfArray BBox
        {
            get
            {
                return this.bbox.GetValue();
            }
            set
            {
                this.bbox.SetValue(value);
            }
        }
    }
}
