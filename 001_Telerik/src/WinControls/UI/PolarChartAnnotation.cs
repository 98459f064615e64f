/*
 * Base for polar annotations; on attach it passes the area's current axes to ChartAxisChanged.
 */
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public abstract class PolarChartAnnotation : ChartAnnotation
    {
        protected override void OnAttached(UIChartElement parent)
        {
            base.OnAttached(parent);

            // Assumes the view's area is a PolarArea. Each existing axis is reported as newly
            // added with no old axis, so subclasses pick the one they need.
            PolarArea polarArea = this.View.Area as PolarArea;
            if (polarArea.firstAxis != null)
            {
                this.ChartAxisChanged(null, polarArea.firstAxis);
            }

            if (polarArea.secondAxis != null)
            {
                this.ChartAxisChanged(null, polarArea.secondAxis);
            }
        }

        internal virtual void ChartAxisChanged(Axis oldAxis, Axis newAxis)
        {
        }
    }
}
