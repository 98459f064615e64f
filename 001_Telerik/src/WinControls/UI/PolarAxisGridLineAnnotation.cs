/*
 * Places a grid line on a polar chart at one value of the area's first axis. The change callback
 * copies Value into a private model. The model's axis comes from the polar area's first axis when
 * the annotation is attached, and whenever a first-type axis is replaced.
 */
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class PolarAxisGridLineAnnotation : PolarChartAnnotation
    {
        public static readonly RadProperty ValueProperty = RadProperty.Register("Value",
           typeof(object), typeof(PolarAxisGridLineAnnotation), new RadPropertyMetadata(null, OnValuePropertyChanged));

        private PolarGridLineAnnotationModel model;

        public PolarAxisGridLineAnnotation()
        {
            this.model = new PolarGridLineAnnotationModel();
        }

        public PolarAxisGridLineAnnotation(object value)
            : this()
        {
            this.Value = value;
        }

        public object Value
        {
            get
            {
                return this.GetValue(PolarAxisGridLineAnnotation.ValueProperty);
            }
            set
            {
                this.SetValue(PolarAxisGridLineAnnotation.ValueProperty, value);
            }
        }
        internal override ChartAnnotationModel Model
        {
            get
            {
                return this.model;
            }
        }

        internal override void ChartAxisChanged(Axis oldAxis, Axis newAxis)
        {
            base.ChartAxisChanged(oldAxis, newAxis);

            // Only first-type axes matter: a new first axis is taken, and otherwise, if a first
            // axis was removed, the model's axis is cleared. Changes to second-type axes are
            // ignored.
            if (newAxis != null && newAxis.AxisType == AxisType.First)
            {
                this.model.Axis = newAxis.Model;
            }
            else if (oldAxis != null && oldAxis.AxisType == AxisType.First)
            {
                this.model.Axis = null;
            }
        }

        private static void OnValuePropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            PolarAxisGridLineAnnotation annotation = sender as PolarAxisGridLineAnnotation;
            annotation.model.Value = annotation.Value;
        }
    }
}
