/*
 * Pie segment element that reports the "DonutSegment" theme role and names its visual state from
 * the one-based series index, e.g. "DonutSegment.1".
 */
using Telerik.Charting;
namespace Telerik.WinControls.UI
{
    public class DonutPointElement : PiePointElement
    {
        public DonutPointElement(PieDataPoint point)
            : base(point)
        {            
        }

        public override string ThemeRole
        {
            get
            {
                return "DonutSegment";
            }
        }

        protected override string GetDefaultVisualState(ChartSeries series, int index)
        {
            return "DonutSegment." + index.ToString();
        }
    }
}
