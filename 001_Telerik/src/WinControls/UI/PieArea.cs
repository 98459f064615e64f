/*
 * A chart area for pie charts. It uses a plain ChartAreaModel, keeps its own legend item
 * collection, and draws through a PieRenderer created by CreateDefaultRenderer.
 */
using Telerik.Charting;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class PieArea : ChartArea
    {
		#region Fields
		
		private LegendItemCollection legendInfos;

		#endregion

		#region Constructors

		public PieArea(ChartView owner)
            : base(owner)
        {
			this.legendInfos = new LegendItemCollection();
        }

		#endregion

        internal override ChartAreaModel CreateModel()
        {
		    return new ChartAreaModel();
        }
        
		internal override LegendItemCollection LegendInfosInternal
        {
            get
            {
                return this.legendInfos;
            }
        }

		protected override IChartRenderer CreateDefaultRenderer()
		{
			return new PieRenderer(this);
		}
	}
}
