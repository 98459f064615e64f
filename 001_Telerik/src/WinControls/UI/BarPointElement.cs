/*
 * Point element for bar charts. It reports the "Bar" theme role and names its visual state from
 * the one-based series index, so the second series gives "Bar.Series2".
 */
namespace Telerik.WinControls.UI
{
    public class BarPointElement : CategoricalPointElement
    {
        public BarPointElement(Telerik.Charting.DataPoint dataPoint)
            : base(dataPoint)
        {
        }

        public override string ThemeRole
        {
            get
            {
                return "Bar";
            }
        }

        protected override string GetDefaultVisualState(ChartSeries series, int index)
        {
            return string.Format("Bar.Series{0}", index);
        }   
    }
}
