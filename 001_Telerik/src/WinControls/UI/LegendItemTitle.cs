/*
 * Text element beside each legend marker; adds nothing to LightVisualElement.
 */
using Telerik.Charting;
using Telerik.WinControls.Styles;
using Telerik.WinControls.RenderML;
using Telerik.WinControls.Layouts;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class LegendItemTitle:LightVisualElement
    {
    }
}
