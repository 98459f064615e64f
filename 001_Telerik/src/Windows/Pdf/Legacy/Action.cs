/*
 * Declares a parameterless void delegate in the legacy Linq namespace.
 */
namespace Telerik.Fixed.Legacy.Linq {
    public delegate void Action();
}
