/*
 * A radial axis backed by a NumericRadialAxisModel created in CreateModel. Every property here
 * casts Model to that type and reads or writes through it, so each depends on CreateModel having
 * produced that model.
 */
using Telerik.Charting;
using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class NumericRadialAxis: RadialAxis
    {
        internal override AxisModel CreateModel()
        {
            return new NumericRadialAxisModel();
        }

        public override bool IsLargeArc
        {
            get
            {
                return (this.Model as NumericRadialAxisModel).IsLargeArc;
            }
        }

        [DefaultValue(8)]
        public int DesiredTickCount
        {
            get
            {
                return (this.Model as NumericRadialAxisModel).DesiredTickCount;
            }
            set
            {
                (this.Model as NumericRadialAxisModel).DesiredTickCount = value;
            }
        }

        [DefaultValue(0d)]
        public double MajorStep
        {
            get
            {
                return (this.Model as NumericRadialAxisModel).MajorStep;
            }
            // A negative value is rejected with a message box only in design mode with a View
            // attached; otherwise, including at run time, the value goes to the model unchanged,
            // and zero is always accepted.
            set
            {
                if (value < 0 || value < 0)
                {
                    if (this.View != null && (this.View.Owner.Control as RadControl).IsDesignMode)
                    {
                        MessageBox.Show("MajorStep must be greater or equal to 0", null, MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                (this.Model as NumericRadialAxisModel).MajorStep = value;
            }
        }

        [DefaultValue(NumericalAxisRangeExtendDirection.Both)]
        public NumericalAxisRangeExtendDirection RangeExtendDirection
        {
            get
            {
                return (this.Model as NumericRadialAxisModel).RangeExtendDirection;
            }
            set
            {
                (this.Model as NumericRadialAxisModel).RangeExtendDirection = value;
            }
        }
    }
}
