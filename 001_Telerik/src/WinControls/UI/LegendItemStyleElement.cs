/*
 * A chart element whose Element is always null, holding style values for default legend items.
 */
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class LegendItemStyleElement : UIChartElement
    {
        internal override ChartElement Element
        {
            get
            {
                return null;
            }
        }
    }
}
