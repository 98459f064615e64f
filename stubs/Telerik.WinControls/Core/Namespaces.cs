// Stand-in for the outside control framework (Telerik.WinControls): namespaces that the firmware tool and the library
// import and take nothing from.
namespace Telerik.WinControls.Elements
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

namespace Telerik.WinControls.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.Gestures
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.RenderML
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.RenderingHelpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.Registry
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.Drawing.DataVisualization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.UI.Design
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.UI.Export
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.UI.Chart
{
    internal static class NamespaceMarker
    {
    }
}
