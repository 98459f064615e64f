// Stand-in for the outside control framework (Telerik.WinControls): namespaces that the firmware tool imports and takes nothing from.
namespace Telerik.WinControls.Elements
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.Styles
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.Themes.Decorators
{
    internal static class NamespaceMarker
    {
    }
}
