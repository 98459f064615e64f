/*
 * Radial axis for category data: CreateModel supplies a CategoricalRadialAxisModel, and IsLargeArc
 * and MajorTickInterval read from and write to that model rather than to Rad properties.
 */
using Telerik.Charting;
using System.Windows.Forms;
using System.ComponentModel;

namespace Telerik.WinControls.UI
{
    public class CategoricalRadialAxis : RadialAxis
    {
         internal override AxisModel CreateModel()
         {
             return new CategoricalRadialAxisModel();
         }

         /// <summary>
         /// Overrides RadialAxis, which always reports false, with the value the categorical model
         /// computes.
         /// </summary>
         public override bool IsLargeArc
         {
             get
             {
                 return ((this.Model as CategoricalRadialAxisModel).IsLargeArc);
             }
         }

         [DefaultValue(1)]
         public int MajorTickInterval
         {
             get
             {
                 return ((this.Model as CategoricalRadialAxisModel).MajorTickInterval);
             }
             set
             {
                 // The View null check runs first, so View.Owner is only touched when a view
                 // exists. A value below 1 is refused with a warning only in design mode; in every
                 // other case it goes to the model unchanged.
                 if (value < 1 && this.View != null && ((RadControl)this.View.Owner.Control).IsDesignMode)
                 {
                     MessageBox.Show("MajorTickInterval must be greater or equal to 1", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                     return;
                 }

                 (this.Model as CategoricalRadialAxisModel).MajorTickInterval = value;
             }
         }
    }
}
