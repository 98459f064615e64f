// Stand-in for the outside PDF viewer's string provider: the English texts of its context menu and print preview.
using Telerik.WinControls.Localization;

namespace Telerik.WinControls.UI.Localization
{
    public class PdfViewerLocalizationProvider : LocalizationProvider<PdfViewerLocalizationProvider>
    {
        public override string GetLocalizedString(string id)
        {
            switch (id)
            {
                case "ContextMenuCopy": return "&Copy";
                case "ContextMenuSelectAll": return "Select &All";
                case "ContextMenuDeselectAll": return "&Deselect All";
                case "ContextMenuHand": return "&Hand";
                case "ContextMenuSelection": return "&Selection";
                case "ContextMenuPreviousPage": return "&Previous Page";
                case "ContextMenuNextPage": return "&Next Page";
                case "ContextMenuPrint": return "P&rint...";
                case "ContextMenuFind": return "&Find Next";
                case "PrintPreviewFormTitle": return "Print Preview";
                case "PrintPreviewGroupBoxPreview": return "Preview";
                case "PrintPreviewGroupBoxSettings": return "Settings";
                case "PrintPreviewGroupBoxOrientation": return "Orientation";
                case "PrintPreviewButtonCancel": return "Cancel";
                case "PrintPreviewButtonPrint": return "Print";
                case "PrintPreviewButtonSettings": return "Print Settings ...";
                case "PrintPreviewButtonWatermark": return "Watermark ...";
                case "PrintPreviewRadioPortrait": return "Portrait";
                case "PrintPreviewRadioLandscape": return "Landscape";
                case "PrintPreviewPrintError": return "Print error";
                case "PrintPreviewLabelCurrentPage": return "Page {0} of {1}";
                case "PrintPreviewLabelPageSizeCm": return "{0:0.#} x {1:0.#} cm";
                case "PrintPreviewLabelPageSizeInches": return "{0:0.#} x {1:0.#} Inches";
                case "PrintPreviewLabelScale": return "Scale: {0}%";
            }
            return string.Empty;
        }
    }
}
