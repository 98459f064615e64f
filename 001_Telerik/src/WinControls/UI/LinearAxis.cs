/*
 * Exposes a linear numeric axis whose MajorStep and TickOrigin read and write the LinearAxisModel
 * created by CreateModel.
 */
using Telerik.Charting;
using System.Windows.Forms;
using System.ComponentModel;

namespace Telerik.WinControls.UI
{
    public class LinearAxis : NumericalAxis
    {
        public LinearAxis()
        {
        }

        #region Create methods
        internal override AxisModel CreateModel()
        {
            return new LinearAxisModel();
        }
        #endregion

        [DefaultValue(0.0d)]
        public double MajorStep
        {
            get
            {
                return ((LinearAxisModel)this.Model).MajorStep;
            }
            set 
            {
                // A negative step is refused with a warning, leaving the model unchanged, only
                // when a view is attached and its owning control is in design mode. In every other
                // case the value goes straight to the model.
                if (value < 0 && value < 0)
                    if (this.View != null && ((RadControl)View.Owner.Control).IsDesignMode)
                {

                    MessageBox.Show("MajorStep must be greater or equal to 0", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ((LinearAxisModel)this.Model).MajorStep = value;
            }
        }

        public decimal? TickOrigin
        {
            get
            {
                return ((LinearAxisModel)this.Model).TickOrigin;
            }
            set
            {
                ((LinearAxisModel)this.Model).TickOrigin = value;
            }
        }
    }
}
