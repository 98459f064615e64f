/*
 * Scatter point whose distinct type name goes into its default visual state.
 */
namespace Telerik.WinControls.UI
{
    public class BubblePointElement : ScatterPointElement
    {
        public BubblePointElement(Telerik.Charting.DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }
}
