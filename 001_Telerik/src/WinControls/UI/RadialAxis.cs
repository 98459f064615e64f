/*
 * Abstract base for axes laid out around a circle. It keeps a SweepDirection Rad property,
 * Counterclockwise by default, and mirrors each change of it onto the axis model's IsInverse flag.
 * IsLargeArc reports false unless a subclass overrides it.
 */
using Telerik.Charting;


namespace Telerik.WinControls.UI
{
    public abstract class RadialAxis : Axis, IRadialAxis
    {
        public static readonly RadProperty SweepDirectionProperty = RadProperty.Register(
            "SweepDirection",
            typeof(SweepDirection),
            typeof(RadialAxis),
            new RadPropertyMetadata(
                SweepDirection.Counterclockwise));


        public virtual bool IsLargeArc
        {
            get { return false; }
        }

        public SweepDirection SweepDirection
        {
            get
            {
                return (SweepDirection)this.GetValue(RadialAxis.SweepDirectionProperty);
            }
            set
            {
                this.SetValue(RadialAxis.SweepDirectionProperty, value);
            }
        }

        /// <summary>
        /// A change to SweepDirection sets Model.IsInverse to true for Clockwise and to false
        /// otherwise. Every property change, this one included, is then passed on to the base
        /// handler.
        /// </summary>
        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            if (e.Property == RadialAxis.SweepDirectionProperty)
            {
                this.Model.IsInverse = (SweepDirection)e.NewValue == Telerik.WinControls.UI.SweepDirection.Clockwise;
            }

            base.OnPropertyChanged(e);
        }
        protected RadialAxis()
            : base()
        {
        }
    }
}
