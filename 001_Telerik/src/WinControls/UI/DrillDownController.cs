/*
 * Turns a mouse press on a chart point into a drill-down request. When drilling is allowed and the
 * area, its view and its owner all exist, each series is hit-tested at the cursor in turn, and the
 * first data point found goes to the owning ChartWrapper's DrillDown. The base handler runs on
 * every path, so the press still gets default handling.
 */
using System.Windows.Forms;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class DrillDownController:ChartViewController
    {
        private bool allowDrill = true;

        public bool AllowDrill
        {
            get
            {
                return this.allowDrill;
            }
            set
            {
                if (this.allowDrill != value)
                {
                    this.allowDrill = value;
                    this.OnPropertyChanged("AllowDrill");
                }
            }
        }

        protected internal override ActionResult OnMouseDown(MouseEventArgs e)
        {
            if (!this.allowDrill)
            {
                return base.OnMouseDown(e);
            }

            if (this.Area == null || this.Area.View == null || this.Area.Owner == null) {
                return base.OnMouseDown(e);
            }

            Telerik.Charting.DataPoint hit = null;
            
            // Casting assumes the view's owner is a ChartWrapper; any other owner type throws
            // InvalidCastException.
            ChartWrapper wrapper = (ChartWrapper)this.Area.View.Owner;

            foreach (ChartSeries s in this.Area.Series)
            {
                hit = s.HitTest(e.X, e.Y);
                if (hit != null)
                {
                    wrapper.DrillDown(hit);
                    break;
                }
            }

            return base.OnMouseDown(e);
        }
    }
}
