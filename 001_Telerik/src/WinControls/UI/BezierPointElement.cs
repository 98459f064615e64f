/*
 * Scatter point whose distinct type name goes into its default visual state.
 */
namespace Telerik.WinControls.UI
{
    public class BezierPointElement : ScatterPointElement
    {
        public BezierPointElement(Telerik.Charting.DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }
}
