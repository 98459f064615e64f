/*
 * Categorical point whose distinct type name goes into its default visual state.
 */
namespace Telerik.WinControls.UI
{
    public class CartesianLinePointElement : CategoricalPointElement
    {
        public CartesianLinePointElement(Telerik.Charting.DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }
}
