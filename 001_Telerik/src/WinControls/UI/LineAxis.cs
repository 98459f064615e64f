/*
 * Abstract axis with an IsInverse property. Its changes are copied into the axis model before the
 * base handler runs, so the model already holds the new direction when the remaining change
 * handling executes.
 */
using Telerik.Charting;
namespace Telerik.WinControls.UI
{
    public abstract class LineAxis : Axis
    {
        public static readonly RadProperty IsInverseProperty = RadProperty.Register("IsInverse", typeof(bool),
            typeof(LineAxis), new RadPropertyMetadata(false));

        public bool IsInverse
        {
            get
            {
                return (bool)this.GetValue(LineAxis.IsInverseProperty);
            }
            set
            {
                this.SetValue(LineAxis.IsInverseProperty, value);
            }
        }

        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            if(e.Property == LineAxis.IsInverseProperty)
            {
                this.Model.IsInverse = (bool)e.NewValue;
            }
            base.OnPropertyChanged(e);
        }
    }
}
