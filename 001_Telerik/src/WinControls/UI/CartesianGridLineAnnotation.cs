/*
 * Places a grid-line annotation on a Cartesian chart at one value along a chosen axis. Axis and
 * Value are styleable properties whose change callbacks copy them into a private grid-line model,
 * and that model is what the base class adds to the plot area. Label is only stored as a property
 * here; this class does not push it into the model.
 */
using System.Drawing.Drawing2D;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class CartesianGridLineAnnotation : CartesianChartAnnotation
    {
        /// <summary>
        /// The change callback keeps model.Axis in step with this property.
        /// </summary>
        public static readonly RadProperty AxisProperty = RadProperty.Register("Axis", typeof(CartesianAxis), typeof(CartesianGridLineAnnotation), new RadPropertyMetadata(null, OnAxisPropertyChanged));

        public static readonly RadProperty ValueProperty = RadProperty.Register("Value", typeof(object), typeof(CartesianGridLineAnnotation), new RadPropertyMetadata(null, OnValuePropertyChanged));

        /// <summary>
        /// No change callback, so label changes stay on this element.
        /// </summary>
        public static readonly RadProperty LabelProperty = RadProperty.Register("Label", typeof(string), typeof(CartesianGridLineAnnotation), new RadPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Created once in the constructor and returned through Model; every property callback
        /// writes into this instance.
        /// </summary>
        private CartesianGridLineAnnotationModel model;

        public CartesianGridLineAnnotation()
        {
            this.model = new CartesianGridLineAnnotationModel();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the model exists before the setters
        /// fire their callbacks.
        /// </summary>
        public CartesianGridLineAnnotation(CartesianAxis axis, object value) : this()
        {
            this.Axis = axis;
            this.Value = value;
        }

        public CartesianAxis Axis
        {
            get
            {
                return (CartesianAxis)this.GetValue(CartesianGridLineAnnotation.AxisProperty);
            }
            set
            {
                this.SetValue(CartesianGridLineAnnotation.AxisProperty, value);
            }
        }

        public object Value
        {
            get
            {
                return (object)this.GetValue(CartesianGridLineAnnotation.ValueProperty);
            }
            set
            {
                this.SetValue(CartesianGridLineAnnotation.ValueProperty, value);
            }
        }

        public string Label
        {
            get
            {
                return (string)this.GetValue(CartesianGridLineAnnotation.LabelProperty);
            }
            set
            {
                this.SetValue(CartesianGridLineAnnotation.LabelProperty, value);
            }
        }

        internal override ChartAnnotationModel Model
        {
            get
            {
                return this.model;
            }
        }

        private static void OnAxisPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            CartesianGridLineAnnotation annotation = sender as CartesianGridLineAnnotation;
            // The model holds the axis's model, not the axis element; clearing Axis clears the
            // model's axis too.
            if (annotation.Axis != null)
            {
                annotation.model.Axis = annotation.Axis.Model;
            }
            else
            {
                annotation.model.Axis = null;
            }
        }

        private static void OnValuePropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            CartesianGridLineAnnotation annotation = sender as CartesianGridLineAnnotation;
            // Copies the raw value; the model interprets it against the axis.
            annotation.model.Value = annotation.Value;
        }
    }
}
