/*
 * Checks that the chart's right-click menu takes its palette caption and palette names from
 * whichever localization provider is current. The test lays out a chart without showing it.
 * RightClick then raises a right mouse-up and captures the menu item from the ContextMenuOpening
 * event, cancelling the menu so nothing is displayed. The test swaps the static CurrentProvider
 * for one that renames two strings, and the finally block puts a default provider back so other
 * tests see English names again.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.UI;
using Xunit;

namespace TelerikControls.Tests
{
    /// <summary>
    /// The palette names of the chart's context menu, from the chart's localization provider.
    /// </summary>
    public class ChartLocalizationTests
    {
        /// <summary>
        /// Overrides only the palette caption and the Sun palette name. Every other id falls
        /// through to the base provider, so names such as Arctic still come out unchanged.
        /// </summary>
        class GermanProvider : RadChartLocalizationProvider
        {
            public override string GetLocalizedString(string id)
            {
                return id == RadChartStringId.Palette ? "Farbpalette" : id == RadChartStringId.PaletteSun ? "Sonne" : base.GetLocalizedString(id);
            }
        }

        static RadMenuItem RightClick(RadChartView chart)
        {
            RadMenuItem palettes = null;
            ChartViewContextMenuOpeningEventHandler opening = (sender, e) =>
            {
                // Single throws unless the menu holds exactly one top-level item, so this also
                // requires the palette submenu to be the menu's only entry.
                palettes = (RadMenuItem)e.ContextMenu.Items.Single();
                e.Cancel = true;
            };
            chart.ContextMenuOpening += opening;
            // OnMouseUp is protected on Control, so it is reached by reflection. The point (200,
            // 150) is the centre of the 400x300 chart.
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 200, 150, 0) });
            // Removing the handler keeps a second call from running two handlers that both write
            // to their own captured variable.
            chart.ContextMenuOpening -= opening;
            return palettes;
        }

        [Fact]
        public void ContextMenuNamesPalettesByTheProvider()
        {
            RadChartView chart = new RadChartView { Size = new Size(400, 300) };
            chart.Series.Add(new BarSeries());
            chart.Series[0].DataPoints.Add(new CategoricalDataPoint(5, "a"));
            // Builds the chart's elements without placing the control on a form.
            chart.LoadElementTree();

            RadMenuItem palettes = RightClick(chart);
            Assert.Equal("Palette", palettes.Text);
            Assert.Equal(17, palettes.Items.Count);
            // Index 16 is the last of the 17 items, so the filter keeps the first two names and
            // the last.
            Assert.Equal(new[] { "Arctic", "Autumn", "Sun" }, palettes.Items.Where((item, i) => i < 2 || i == 16).Select(item => item.Text));

            RadChartLocalizationProvider.CurrentProvider = new GermanProvider();
            try
            {
                palettes = RightClick(chart);
                Assert.Equal("Farbpalette", palettes.Text);
                Assert.Equal(new[] { "Arctic", "Sonne" }, palettes.Items.Where((item, i) => i == 0 || i == 16).Select(item => item.Text));

                // Choosing the palette paints the view with it.
                palettes.Items[16].PerformClick();
                // Only the first global entry's fill is compared, which is enough to tell the Sun
                // palette from the default.
                Assert.Equal(KnownPalette.Sun.GlobalEntries[0].Fill, chart.View.Palette.GlobalEntries[0].Fill);
            }
            finally
            {
                RadChartLocalizationProvider.CurrentProvider = new RadChartLocalizationProvider();
            }
        }
    }
}
