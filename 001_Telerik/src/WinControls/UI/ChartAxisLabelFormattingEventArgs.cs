/*
 * Carries the axis label element being formatted and exposes the axis that owns it.
 */
using Telerik.Charting;
using Telerik.WinControls.Data;

namespace Telerik.WinControls.UI
{
    public class ChartAxisLabelFormattingEventArgs
    {
        private AxisLabelElement labelElement;

        public ChartAxisLabelFormattingEventArgs(AxisLabelElement labelElement)
        {
            this.labelElement = labelElement;
        }

        public AxisLabelElement LabelElement
        {
            get
            {
                return this.labelElement;
            }
        }

        public Axis Axis
        {
            get
            {
                // Read from the label's Parent each time, so it is null whenever that parent is
                // not an Axis.
                return this.labelElement.Parent as Axis;
            }
        }
    }
}
