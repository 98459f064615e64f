/*
 * Data point element whose distinct type name goes into its default visual state.
 */
namespace Telerik.WinControls.UI
{
    public class ScatterPointElement : DataPointElement
    {
        public ScatterPointElement(Telerik.Charting.DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }
}
