/*
 * A line axis backed by a PolarAxisModel. Its Maximum, Minimum and MajorStep are read from and
 * written straight through to that model.
 */
using Telerik.Charting;
using System.Windows.Forms;
using System.ComponentModel;

namespace Telerik.WinControls.UI
{
    public class PolarAxis : LineAxis
    {
        public PolarAxis()
        {
        }

        #region Create methods

        internal override AxisModel CreateModel()
        {
            return new PolarAxisModel();
        }
        #endregion

        /// <summary>
        /// The designer treats positive infinity as the default and does not serialize it; Minimum
        /// does the same with negative infinity.
        /// </summary>
        [DefaultValue(double.PositiveInfinity)]
        public double Maximum
        {
            get
            {
                return ((PolarAxisModel)this.Model).Maximum;
            }
            set
            {
                ((PolarAxisModel)this.Model).Maximum = value;
            }
        }

        [DefaultValue(double.NegativeInfinity)]
        public double Minimum
        {
            get
            {
                return ((PolarAxisModel)this.Model).Minimum;
            }
            set
            {
                ((PolarAxisModel)this.Model).Minimum = value;
            }
        }

        [DefaultValue(0.0d)]
        public double MajorStep
        {
            get
            {
                return ((PolarAxisModel)this.Model).MajorStep;
            }
            set 
            {
                // A negative step is refused with a warning only when a view is attached and its
                // owning control is in design mode. In every other case the value is handed to the
                // model as is.
                if (value < 0 && value < 0)
                    if (this.View != null && ((RadControl)View.Owner.Control).IsDesignMode)
                {

                    MessageBox.Show("MajorStep must be greater or equal to 0", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ((PolarAxisModel)this.Model).MajorStep = value;
            }
        }
    }
}
