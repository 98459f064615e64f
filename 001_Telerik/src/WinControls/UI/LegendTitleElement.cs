/*
 * Heading element of the legend; adds nothing to LightVisualElement.
 */
namespace Telerik.WinControls.UI
{
    public class LegendTitleElement:LightVisualElement
    {
    }
}
