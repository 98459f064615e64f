/*
 * Shows a WinForms tooltip for the data point under the mouse. Each move hit-tests the series in
 * order. Only when the hovered point changes does it build text from the point's tooltip value and
 * let DataPointTooltipTextNeeded handlers replace it. The text is then attached to the chart's
 * owner control.
 */
using System.Windows.Forms;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class ChartTooltipController : ChartViewController
    {
        System.Windows.Forms.ToolTip  toolTip;
        private DataPoint hoveredPoint;

       
        public ChartTooltipController()
        {
            this.toolTip = this.CreateToolTip();
            // In WinForms the AutomaticDelay setter also resets AutoPopDelay, so the explicit
            // auto-pop value must be set after it.
            this.toolTip.AutomaticDelay = 0;
            // Mono sets the auto-pop delay to ten times the automatic delay and refuses a zero
            // timer interval, so the tip stays up for the usual five seconds.
            this.toolTip.AutoPopDelay = 5000;
        }

        /// <summary>
        /// An overridable factory, called from the constructor, which then applies its delay
        /// settings to the returned tooltip.
        /// </summary>
        protected virtual System.Windows.Forms.ToolTip CreateToolTip()
        {
            return new System.Windows.Forms.ToolTip();
        }

        public System.Windows.Forms.ToolTip ToolTip
        {
            get
            {
                return this.toolTip; 
            }
        }

        protected internal override ActionResult OnMouseMove(MouseEventArgs e)
        {
            DataPoint hitPoint = null;
            for (int i = 0; i < this.Area.Series.Count; i++)
            {
                hitPoint = this.Area.Series[i].HitTest(e.X, e.Y);
                if (hitPoint != null)
                {
                    break;
                }
            }

            // Moving off every point removes the tip, so returning to the same point shows it
            // again.
            if (hitPoint == null)
            {
                this.hoveredPoint = null;
                toolTip.RemoveAll();
            }
            else if (this.hoveredPoint != hitPoint)
            {
                // Staying on the same point does nothing, which keeps the current tip instead of
                // restarting it.
                this.toolTip.RemoveAll();
                hoveredPoint = hitPoint;
                
                string tooltipText = this.hoveredPoint.GetTooltipValue().ToString();
               
                DataPointTooltipTextNeededEventArgs args = new DataPointTooltipTextNeededEventArgs(this.toolTip, hitPoint, tooltipText);
                // Handlers may replace args.Text, and the tip shows whatever text is left after
                // the event.
                OnDataPointTooltipTextNeeded(args);

                this.toolTip.SetToolTip(this.Area.View.Owner.Control, args.Text);
            }

            return base.OnMouseMove(e);
        }

        public event DataPointTooltipTextNeededEventHandler DataPointTooltipTextNeeded;

        protected virtual void OnDataPointTooltipTextNeeded(DataPointTooltipTextNeededEventArgs e)
        {
            if (DataPointTooltipTextNeeded != null)
            {
                DataPointTooltipTextNeeded(this, e);
            }
        }
    }
}
