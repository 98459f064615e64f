using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the dialog which is used for changing the printer settings.
    /// </summary>
	public class PdfPrintSettingsDialog : PrintSettingsDialog
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPrintSettingsDialog"/> class.
        /// </summary>
		/// <param name="document">The print document instance.</param>
        public PdfPrintSettingsDialog(RadPrintDocument document) : base(document)
		{
		}
		
		/// <summary>
        /// Initializes a new instance of the <see cref="PdfPrintSettingsDialog"/> class.
        /// </summary>
        public PdfPrintSettingsDialog()
		{
		}
		
		/// <summary>
        /// Overrides the OnLoad event.
        /// </summary>
        /// <param name="e"></param>
		protected override void OnLoad(System.EventArgs e)
		{
			// The base load runs first so the page view is built. Only the first page's tab is
			// collapsed, so the second page is selected explicitly, which needs at least two
			// pages.
			base.OnLoad(e);
			this.radPageView1.Pages[0].Item.Visibility = ElementVisibility.Collapsed;
			this.radPageView1.SelectedPage = this.radPageView1.Pages[1];
		}
	}
}
