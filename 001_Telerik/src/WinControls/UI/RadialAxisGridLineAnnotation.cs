/*
 * Places a grid line on a polar chart at one value of the area's second axis. The change callback
 * copies Value into a private model. ChartAxisChanged binds that model to the second axis on
 * attach, and again whenever a second-type axis is replaced.
 */
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class RadialAxisGridLineAnnotation : PolarChartAnnotation
    {
        public static readonly RadProperty ValueProperty = RadProperty.Register("Value",
            typeof(object), typeof(RadialAxisGridLineAnnotation), new RadPropertyMetadata(null, OnValuePropertyChanged));

        private RadialGridLineAnnotationModel model;

        public RadialAxisGridLineAnnotation()
        {
            this.model = new RadialGridLineAnnotationModel();
        }

        public RadialAxisGridLineAnnotation(object value)
            : this()
        {
            this.Value = value;
        }

        public object Value
        {
            get
            {
                return this.GetValue(RadialAxisGridLineAnnotation.ValueProperty);
            }
            set
            {
                this.SetValue(RadialAxisGridLineAnnotation.ValueProperty, value);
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

            // Changes to first-type axes leave the model untouched; a second axis removed with no
            // replacement clears the model's axis.
            if (newAxis != null && newAxis.AxisType == AxisType.Second)
            {
                this.model.Axis = newAxis.Model;
            }
            else if (oldAxis != null && oldAxis.AxisType == AxisType.Second)
            {
                this.model.Axis = null;
            }
        }

        private static void OnValuePropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            RadialAxisGridLineAnnotation annotation = sender as RadialAxisGridLineAnnotation;
            annotation.model.Value = annotation.Value;
        }
    }
}
