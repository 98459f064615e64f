// Stand-in for the outside property grid's size grip element: the theme type that PdfSizeGripElement is styled as.
namespace Telerik.WinControls.UI
{
    public class PropertyGridSizeGripElement : LightVisualElement
    {
    }
}
