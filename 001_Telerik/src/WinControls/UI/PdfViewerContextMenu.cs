/*
 * Supplies the PDF viewer's context menu, where each item forwards its click to the owning viewer
 * element for copy, selection, tool mode, paging, printing and find. The constructor wires every
 * click handler and builds a fixed item order with three separators. Each time the drop-down
 * opens, PrepareMenuItems refreshes the localized texts, the check marks for the current viewer
 * mode and which selection-related items show. The menu disposes itself when its viewer element is
 * disposed.
 */
using System;
using System.ComponentModel;
using Telerik.Windows.Pdf.Documents.Fixed.Search;
using Telerik.WinControls.Localization;
using Telerik.WinControls.UI.Localization;

namespace Telerik.WinControls.UI
{
    [ToolboxItem(false)]
    public class PdfViewerContextMenu : RadContextMenu
    {
        private RadPdfViewerElement pdfViewerElement;
        /// <summary>
        /// These are default texts with &amp; mnemonics. PrepareMenuItems overwrites them with
        /// localized strings before every opening.
        /// </summary>
        private RadMenuItem copyItem = new RadMenuItem("&Copy");
        private RadMenuItem selectAllItem = new RadMenuItem("Select &All");
        private RadMenuItem deselectAllItem = new RadMenuItem("&Deselect All");
        private RadMenuItem handToolItem = new RadMenuItem("&Hand");
        private RadMenuItem selectionToolItem = new RadMenuItem("&Selection");
        private RadMenuItem previousPageItem = new RadMenuItem("&Previous Page");
        private RadMenuItem nextPageItem = new RadMenuItem("&Next Page");
        private RadMenuItem printItem = new RadMenuItem("P&rint...");
        private RadMenuItem findItem = new RadMenuItem("&Find Next");

        public RadPdfViewerElement PdfViewerElement
        {
            get
            {
                return this.pdfViewerElement;
            }
        }

        public RadMenuItem CopyItem
        {
            get
            {
                return this.copyItem;
            }
        }

        public RadMenuItem SelectAllItem
        {
            get
            {
                return this.selectAllItem;
            }
        }

        public RadMenuItem DeselectAllItem
        {
            get
            {
                return this.deselectAllItem;
            }
        }

        public RadMenuItem HandToolItem
        {
            get
            {
                return this.handToolItem;
            }
        }

        public RadMenuItem SelectionToolItem
        {
            get
            {
                return this.selectionToolItem;
            }
        }

        public RadMenuItem NextPageItem
        {
            get
            {
                return this.nextPageItem;
            }
        }

        public RadMenuItem PreviousPageItem
        {
            get
            {
                return this.previousPageItem;
            }
        }

        public RadMenuItem PrintItem
        {
            get
            {
                return this.printItem;
            }
        }

        public RadMenuItem FindItem
        {
            get
            {
                return this.findItem;
            }
        }

        public PdfViewerContextMenu(RadPdfViewerElement pdfViewerElement)
        {
            // The element is dereferenced right away, so a null argument throws here.
            this.pdfViewerElement = pdfViewerElement;
            // Ties the menu's lifetime to the viewer element, as handled in
            // pdfViewerElement_Disposed.
            this.pdfViewerElement.Disposed += this.pdfViewerElement_Disposed;

            this.copyItem.Click += this.OnCopyItemClicked;
            this.selectAllItem.Click += this.OnSelectAllItemClicked;
            this.deselectAllItem.Click += this.OnDeselectAllItemClicked;
            this.handToolItem.Click += this.OnHandToolItemClicked;
            this.selectionToolItem.Click += this.OnSelectionToolItemClicked;
            this.previousPageItem.Click += this.OnPreviousPageItemClicked;
            this.nextPageItem.Click += this.OnNextPageItemClicked;
            this.printItem.Click += this.OnPrintItemClicked;
            this.findItem.Click += this.OnFindItemClicked;

            // The order matters because PrepareMenuItems reaches the first separator as Items[3].
            // Inserting an item before it shifts that index onto a different item.
            this.Items.Add(this.copyItem);
            this.Items.Add(this.selectAllItem);
            this.Items.Add(this.deselectAllItem);
            this.Items.Add(new RadMenuSeparatorItem());
            this.Items.Add(this.handToolItem);
            this.Items.Add(this.selectionToolItem);
            this.Items.Add(new RadMenuSeparatorItem());
            this.Items.Add(this.previousPageItem);
            this.Items.Add(this.nextPageItem);
            this.Items.Add(new RadMenuSeparatorItem());
            this.Items.Add(this.printItem);
            this.Items.Add(this.findItem);
        }

        /// <summary>
        /// Runs from OnDropDownOpening, so texts, check marks and visibility reflect the viewer
        /// state at the moment the menu opens. Overrides can adjust them further.
        /// </summary>
        protected virtual void PrepareMenuItems()
        {
            this.copyItem.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("ContextMenuCopy");
            this.selectAllItem.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("ContextMenuSelectAll");
            this.deselectAllItem.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("ContextMenuDeselectAll");
            this.handToolItem.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("ContextMenuHand");
            this.selectionToolItem.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("ContextMenuSelection");
            this.previousPageItem.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("ContextMenuPreviousPage");
            this.nextPageItem.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("ContextMenuNextPage");
            this.printItem.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("ContextMenuPrint");
            this.findItem.Text = LocalizationProvider<PdfViewerLocalizationProvider>.CurrentProvider.GetLocalizedString("ContextMenuFind");
            // At most one tool item is checked. Neither is checked when the mode is something
            // other than Pan or TextSelection.
            this.handToolItem.IsChecked = this.PdfViewerElement.Mode == FixedDocumentViewerMode.Pan;
            this.selectionToolItem.IsChecked = this.PdfViewerElement.Mode == FixedDocumentViewerMode.TextSelection;
            // Copy and Find Next need both text selection mode and a non-empty selection. Select
            // All and Deselect All need only text selection mode.
            this.copyItem.Visibility = this.selectionToolItem.IsChecked && !this.PdfViewerElement.Document.Selection.IsEmpty ? ElementVisibility.Visible : ElementVisibility.Collapsed;
            this.findItem.Visibility = this.selectionToolItem.IsChecked && !this.PdfViewerElement.Document.Selection.IsEmpty ? ElementVisibility.Visible : ElementVisibility.Collapsed;
            this.selectAllItem.Visibility = this.selectionToolItem.IsChecked ? ElementVisibility.Visible : ElementVisibility.Collapsed;
            this.deselectAllItem.Visibility = this.selectionToolItem.IsChecked ? ElementVisibility.Visible : ElementVisibility.Collapsed;
            // Items[3] is the separator after Deselect All. It is hidden along with the selection
            // items so that the menu does not start with a separator above the tool items.
            this.Items[3].Visibility = this.selectionToolItem.IsChecked ? ElementVisibility.Visible : ElementVisibility.Collapsed;
        }

        protected virtual void OnCopyItemClicked(object sender, EventArgs e)
        {
            this.pdfViewerElement.Copy();
        }

        protected virtual void OnSelectAllItemClicked(object sender, EventArgs e)
        {
            this.pdfViewerElement.SelectAll();
        }

        protected virtual void OnDeselectAllItemClicked(object sender, EventArgs e)
        {
            this.pdfViewerElement.DeselectAll();
        }

        protected virtual void OnHandToolItemClicked(object sender, EventArgs e)
        {
            this.pdfViewerElement.Mode = FixedDocumentViewerMode.Pan;
        }

        protected virtual void OnSelectionToolItemClicked(object sender, EventArgs e)
        {
            this.pdfViewerElement.Mode = FixedDocumentViewerMode.TextSelection;
        }

        protected virtual void OnPreviousPageItemClicked(object sender, EventArgs e)
        {
            this.pdfViewerElement.PageUp();
        }

        protected virtual void OnNextPageItemClicked(object sender, EventArgs e)
        {
            this.pdfViewerElement.PageDown();
        }

        protected virtual void OnPrintItemClicked(object sender, EventArgs e)
        {
            this.pdfViewerElement.Print(true);
        }

        protected virtual void OnFindItemClicked(object sender, EventArgs e)
        {
            // Searches for the currently selected text. This item is visible only when a selection
            // exists, as set in PrepareMenuItems.
            SearchResult result = this.pdfViewerElement.Find(this.pdfViewerElement.GetSelectedText());

            // A null Result means no match was found, and the current selection is left as it is.
            if(result.Result != null)
            {
                this.pdfViewerElement.Select(result);
            }
        }

        private void pdfViewerElement_Disposed(object sender, EventArgs e)
        {
            // Disposes this menu when the viewer element it serves is disposed.
            base.Dispose();
        }

        protected override void OnDropDownOpening(CancelEventArgs args)
        {
            // Refreshes the items before the base class handles the opening, so the menu shows
            // current texts and states.
            this.PrepareMenuItems();
            base.OnDropDownOpening(args);
        }
    }
}
