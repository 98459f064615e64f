namespace Telerik.Charting
{
    /// <summary>
    /// The base class for annotations which require only on axis to be present, when the show on axis property is enabled
    /// </summary>
    public abstract class SingleAxisAnnotationModel : ChartAnnotationModel
    {
        /// <summary>
        /// Changing the axis invalidates only the annotations, not the whole chart area.
        /// </summary>
        internal static readonly int AxisPropertyKey = PropertyKeys.Register(typeof(SingleAxisAnnotationModel), "Axis", ChartAreaInvalidateFlags.InvalidateAnnotations);

        private AxisModel axis;

        /// <summary>
        /// Gets or sets the axis, to which the annotation is bound. This property is valid only 
        /// if ShowOnAxis has been enabled.
        /// </summary>
        public AxisModel Axis
        {
            get
            {
                return this.GetTypedValue<AxisModel>(AxisPropertyKey, null);
            }
            set
            {
                this.SetValue(AxisPropertyKey, value);
            }
        }


        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == AxisPropertyKey)
            {
                // The axis is cached before UpdateCore runs, so the recalculation sees the new
                // axis.
                this.axis = (AxisModel)e.NewValue;
                this.UpdateCore();
            }

            base.OnPropertyChanged(e);
        }
    }
}
