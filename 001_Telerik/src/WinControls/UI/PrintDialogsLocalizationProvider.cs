/*
 * Turns a string id into the fixed English text shown in the print preview, watermark and print
 * settings dialogs, and in the scheduler, grid and Gantt print settings panels. A single override
 * holds every id and text pair in one switch, so a lookup is a plain string comparison with no
 * stored state and no order of calls to keep. Any id not listed, null included, gets an empty
 * string back rather than an exception.
 */
using System;
using Telerik.WinControls.Localization;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Inherits from the generic LocalizationProvider with itself as the type argument; the one
    /// lookup override is the only member declared here, so every text these dialogs can receive
    /// from this class must appear in the switch below.
    /// </summary>
    public class PrintDialogsLocalizationProvider : LocalizationProvider<PrintDialogsLocalizationProvider>
    {
        /// <summary>
        /// Ids are matched exactly and case-sensitively, since a C# string switch uses ordinal
        /// equality: "PreviewDialogTitle" gives "Print Preview", while "previewdialogtitle" or the
        /// id with a trailing space matches nothing and ends at the empty-string return.
        /// </summary>
        public override string GetLocalizedString(string id)
        {
            // A null id matches no case label, so it passes through the switch without throwing
            // and reaches the final return.
            switch (id)
            {
                // Texts for the print preview window: its title, toolbar commands, menu captions
                // and strip names.
                case "PreviewDialogTitle": return "Print Preview";
                case "PreviewDialogPrint": return "Print";
                case "PreviewDialogPrintSettings": return "Print Settings";
                case "PreviewDialogWatermark": return "Watermark";
                case "PreviewDialogPreviousPage": return "Previous Page";
                case "PreviewDialogNextPage": return "Next Page";
                case "PreviewDialogZoomIn": return "Zoom In";
                case "PreviewDialogZoomOut": return "Zoom Out";
                case "PreviewDialogZoom": return "Zoom";
                case "PreviewDialogAuto": return "Auto";
                case "PreviewDialogLayout": return "Layout";
                case "PreviewDialogFile": return "File";
                case "PreviewDialogView": return "View";
                case "PreviewDialogTools": return "Tools";
                case "PreviewDialogExit": return "Exit";
                // Shares the caption "Tools" with the PreviewDialogTools id; the two ids are
                // separate keys, so changing one text leaves the other as it is.
                case "PreviewDialogToolsStrip": return "Tools";
                case "PreviewDialogNavigationStrip": return "Navigation";

                // Watermark settings dialog: buttons, position and page range choices, then the
                // labels of the text and picture tabs.
                case "WatermarkDialogTitle": return "Watermark Settings";
                case "WatermarkDialogButtonOK": return "OK";
                case "WatermarkDialogButtonCancel": return "Cancel";
                case "WatermarkDialogLabelPreview": return "Preview";
                case "WatermarkDialogButtonRemove": return "Remove watermark";
                case "WatermarkDialogLabelPosition": return "Position";
                case "WatermarkDialogRadioInFront": return "In Front";
                case "WatermarkDialogRadioBehind": return "Behind";
                case "WatermarkDialogLabelPageRange": return "Page range";
                case "WatermarkDialogRadioAll": return "All";
                case "WatermarkDialogRadioPages": return "Pages";
                // Only the hint shown beside the page list; nothing in this lookup reads or checks
                // a page range, so the example is display text alone.
                case "WatermarkDialogLabelPagesDescription": return "(e.g. 1,3,5-12)";
                case "WatermarkDialogTabText": return "Text";
                case "WatermarkDialogTabPicture": return "Picture";
                case "WatermarkDialogLabelText": return "Text";
                case "WatermarkDialogWatermarkText": return "Watermark text";
                case "WatermarkDialogLabelHOffset": return "Horizontal offset";
                case "WatermarkDialogLabelVOffset": return "Vertical offset";
                case "WatermarkDialogLabelRotation": return "Rotation";
                // The labels from Font onward end with a colon while the offset and rotation
                // labels above do not; callers get each text exactly as written, punctuation
                // included.
                case "WatermarkDialogLabelFont": return "Font:";
                case "WatermarkDialogLabelSize": return "Size:";
                case "WatermarkDialogLabelColor": return "Color:";
                case "WatermarkDialogLabelOpacity": return "Opacity:";
                case "WatermarkDialogLabelLoadImage": return "Load image:";
                case "WatermarkDialogCheckboxTiling": return "Tiling";

                // Print settings dialog: its buttons first, then the Format, Paper and
                // Header/Footer pages.
                case "SettingDialogTitle": return "Print Settings";
                case "SettingDialogButtonPrint": return "Print";
                case "SettingDialogButtonPreview": return "Preview";
                case "SettingDialogButtonCancel": return "Cancel";
                case "SettingDialogButtonOK": return "OK";
                case "SettingDialogPageFormat": return "Format";
                case "SettingDialogPagePaper": return "Paper";
                case "SettingDialogPageHeaderFooter": return "Header/Footer";
                // Captions for the Header/Footer page buttons, from page number through logo.
                case "SettingDialogButtonPageNumber": return "Page Number";
                case "SettingDialogButtonTotalPages": return "Total Pages";
                case "SettingDialogButtonCurrentDate": return "Current Date";
                case "SettingDialogButtonCurrentTime": return "Current Time";
                case "SettingDialogButtonUserName": return "User Name";
                case "SettingDialogButtonLogo": return "Logo";
                case "SettingDialogLabelHeader": return "Header";
                case "SettingDialogLabelFooter": return "Footer";
                case "SettingDialogCheckboxReverse": return "Reverse on even pages";
                case "SettingDialogLabelPage": return "Page";
                case "SettingDialogLabelType": return "Type";
                case "SettingDialogLabelPageSource": return "Page source";
                // These two margin captions differ only in the unit, inches or centimetres; the
                // switch does not choose between them, so the caller must request the id matching
                // the units it displays.
                case "SettingDialogLabelMargins": return "Margins (inches)";
                case "SettingDialogLabelMarginsMetric": return "Margins (cm)";
                case "SettingDialogLabelOrientation": return "Orientation";
                case "SettingDialogLabelTop": return "Top:";
                case "SettingDialogLabelBottom": return "Bottom:";
                case "SettingDialogLabelLeft": return "Left:";
                case "SettingDialogLabelRight": return "Right:";
                case "SettingDialogRadioPortrait": return "Portrait";
                case "SettingDialogRadioLandscape": return "Landscape";

                // Scheduler print settings: print style names, date and time range, fonts and
                // layout options.
                case "SchedulerSettingsLabelPrintStyle": return "Print style";
                case "SchedulerSettingsDailyStyle": return "Daily Style";
                case "SchedulerSettingsWeeklyStyle": return "Weekly Style";
                case "SchedulerSettingsWeeklyCalendarStyle": return "Weekly Calendar Style";
                case "SchedulerSettingsMonthlyStyle": return "Monthly Style";
                case "SchedulerSettingsDetailStyle": return "Details Style";
                case "SchedulerSettingsButtonWatermark": return "Watermark...";
                case "SchedulerSettingsLabelPrintRange": return "Print range";
                case "SchedulerSettingsLabelStyleSettings": return "Style settings";
                case "SchedulerSettingsLabelPrintSettings": return "Print settings";
                case "SchedulerSettingsLabelStartDate": return "Start date";
                case "SchedulerSettingsLabelEndDate": return "End date";
                case "SchedulerSettingsLabelStartTime": return "Start time";
                case "SchedulerSettingsLabelEndTime": return "End time";
                case "SchedulerSettingsLabelDateFont": return "Date heading font";
                case "SchedulerSettingsLabelAppointmentFont": return "Appointment font";
                case "SchedulerSettingsLabelLayout": return "Layout";
                case "SchedulerSettingsPrintPageTitle": return "Print page title";
                case "SchedulerSettingsPrintCalendar": return "Include calendar in the title";
                case "SchedulerSettingsPrintTimezone": return "Print the selected timezone";
                case "SchedulerSettingsPrintNotesBlank": return "Notes area (blank)";
                case "SchedulerSettingsPrintNotesLined": return "Notes area (lined)";
                case "SchedulerSettingsNonworkingDays": return "Exclude non-working days";
                case "SchedulerSettingsExactlyOneMonth": return "Print exactly one month";
                case "SchedulerSettingsLabelWeeksPerPage": return "Weeks per page";
                case "SchedulerSettingsNewPageEach": return "Start new page each";
                // Bare unit words in lower case, with singular and plural page forms as separate
                // ids; this lookup does no pluralising, so for a count of 1 versus 2 the caller
                // itself has to ask for "SchedulerSettingsStringPage" or
                // "SchedulerSettingsStringPages".
                case "SchedulerSettingsStringDay": return "day";
                case "SchedulerSettingsStringMonth": return "month";
                case "SchedulerSettingsStringWeek": return "week";
                case "SchedulerSettingsStringPage": return "page";
                case "SchedulerSettingsStringPages": return "pages";
                // The group by label and its three choices: none, resource or date.
                case "SchedulerSettingsLabelGroupBy": return "Group by:";
                case "SchedulerSettingsGroupByNone": return "None";
                case "SchedulerSettingsGroupByResource": return "Resource";
                case "SchedulerSettingsGroupByDate": return "Date";

                // Grid print settings: a font per cell kind, colors, padding and which parts to
                // include in the printout.
                case "GridSettingsLabelPreview": return "Preview";
                case "GridSettingsLabelStyleSettings": return "Style Settings";
                case "GridSettingsLabelPrint": return "Print";
                case "GridSettingsLabelFitMode": return "Page fit mode:";
                case "GridSettingsLabelHeaderCells": return "Header cells font";
                case "GridSettingsLabelGroupCells": return "Group cells font";
                case "GridSettingsLabelDateCells": return "Data cells font";
                case "GridSettingsLabelSummaryCells": return "Summary cells font";
                case "GridSettingsLabelBackground": return "Background";
                case "GridSettingsLabelBorderColor": return "Border color";
                case "GridSettingsLabelAlternatingRowColor": return "Alternating row color";
                case "GridSettingsLabelPadding": return "Padding";
                case "GridSettingsPrintGrouping": return "Print grouping";
                case "GridSettingsPrintSummaries": return "Print summaries";
                case "GridSettingsPrintHiddenRows": return "Print hidden rows";
                case "GridSettingsPrintHiddenColumns": return "Print hidden columns";
                case "GridSettingsPrintHeader": return "Print header on each page";
                case "GridSettingsButtonWatermark": return "Watermark...";
                // The three fit mode texts are single words without spaces and are returned
                // exactly in that form.
                case "GridSettingsFitPageWidth": return "FitPageWidth";
                case "GridSettingsNoFit": return "NoFit";
                case "GridSettingsNoFitCentered": return "NoFitCentered";

                // Gantt print settings, grouped into print order, text view, graphical view and
                // timeline; the blank lines in the switch only separate these groups for reading
                // and change no matching.
                case "GanttSettingsPrintOrder": return "Print settings";
                case "GanttSettingsOverThanDown": return "Over, then down";
                case "GanttSettingsDownThanOver": return "Down, then over";

                case "GanttSettingsTextView": return "Text view";
                case "GanttSettingsPrintTextViewPart": return "Print Text View part";

                // Cell fonts, backgrounds and border color for the text view part of the printout.
                case "GanttSettingsDataCellsBackground": return "Data cells background";
                case "GanttSettingsDataCellsFont": return "Data cells font";
                case "GanttSettingsHeaderCellsBackground": return "Header cells background";
                case "GanttSettingsHeaderCellsFont": return "Header cells font";
                case "GanttSettingsBordersColor": return "Borders color";

                // Colors and font for task bars, summaries, milestones and connectors in the
                // graphical view.
                case "GanttSettingsGraphicalView": return "Graphical view";
                case "GanttSettingsConnectorsColor": return "Connectors color";
                case "GanttSettingsSummaryBackground": return "Summary background";
                case "GanttSettingsMilestoneBackground": return "Milestone background";
                case "GanttSettingsTasksBackground": return "Tasks background";
                case "GanttSettingsTasksBorderColor": return "Tasks border color";
                case "GanttSettingsTasksFont": return "Tasks font";

                // Styling for the timeline's top and bottom rows, plus whether the timeline
                // repeats on every page.
                case "GanttSettingsTimeline": return "Timeline";
                case "GanttSettingsTopRowBackground": return "Top row background";
                case "GanttSettingsTopRowFont": return "Top row font";
                case "GanttSettingsBottomRowBackground": return "Bottom row background";
                case "GanttSettingsBottomRowFont": return "Bottom row font";
                case "GanttSettingsTimelineVisibleOnEveryPage": return "Timeline visible on every page";
            }

            // Reached by every id absent from the switch, null included; because the result is an
            // empty string rather than null, a caller gets no text but can still use the value as
            // a string without a null check.
            return string.Empty;
        }
    }
}
