/*
 * Base for Cartesian chart annotations, with an overridable hook for axis changes.
 */
namespace Telerik.WinControls.UI
{
    public abstract class CartesianChartAnnotation : ChartAnnotation
    {
        protected CartesianChartAnnotation()
        {
        }

        internal virtual void OnChartAxisChanged()
        {
        }
    }
}
