/*
 * Line point element whose distinct type name goes into its default visual state.
 */
namespace Telerik.WinControls.UI
{
    public class CartesianAreaPointElement : CartesianLinePointElement
    {
        public CartesianAreaPointElement(Telerik.Charting.DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }
}
