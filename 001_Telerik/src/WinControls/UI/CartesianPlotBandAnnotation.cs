/*
 * Draws a band across a Cartesian chart between two values on one chosen axis. Axis, From and To
 * are styleable properties whose change callbacks copy them into a private plot-band model, which
 * the base class adds to the plot area. Label has no callback and stays on this element. Unlike
 * the marked zone, this class does not fill an unset axis from the chart.
 */
using System.Drawing.Drawing2D;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class CartesianPlotBandAnnotation : CartesianChartAnnotation
    {
        public static readonly RadProperty AxisProperty = RadProperty.Register("Axis",
            typeof(CartesianAxis), typeof(CartesianPlotBandAnnotation), new RadPropertyMetadata(null, OnAxisPropertyChanged));

        public static readonly RadProperty FromProperty = RadProperty.Register("From", 
            typeof(object), typeof(CartesianPlotBandAnnotation), new RadPropertyMetadata(null, OnFromPropertyChanged));

        public static readonly RadProperty ToProperty = RadProperty.Register("To",
            typeof(object), typeof(CartesianPlotBandAnnotation), new RadPropertyMetadata(null, OnToPropertyChanged));

        /// <summary>
        /// No change callback, so this class does not copy the label into the model.
        /// </summary>
        public static readonly RadProperty LabelProperty = RadProperty.Register("Label",
            typeof(string), typeof(CartesianPlotBandAnnotation), new RadPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Created in the constructor and exposed as Model; every property callback writes into
        /// this instance.
        /// </summary>
        private CartesianPlotBandAnnotationModel model;

        public CartesianPlotBandAnnotation()
        {
            this.model = new CartesianPlotBandAnnotationModel();
            // Bands default to no border and HighSpeed smoothing, replacing the dashed border from
            // the base constructor.
            this.SetDefaultValueOverride(UIChartElement.BorderWidthProperty, 0f);
            this.SetDefaultValueOverride(UIChartElement.SmoothingModeProperty, SmoothingMode.HighSpeed);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the model exists before the setters run their
        /// callbacks; Axis is set first, then From and To.
        /// </summary>
        public CartesianPlotBandAnnotation(CartesianAxis axis, object from, object to)
            : this()
        {
            this.Axis = axis;
            this.From = from;
            this.To = to;
        }

        public CartesianAxis Axis
        {
            get
            {
                return (CartesianAxis)this.GetValue(CartesianPlotBandAnnotation.AxisProperty);
            }
            set
            {
                this.SetValue(CartesianPlotBandAnnotation.AxisProperty, value);
            }
        }

        public object From
        {
            get
            {
                return this.GetValue(CartesianPlotBandAnnotation.FromProperty);
            }
            set
            {
                this.SetValue(CartesianPlotBandAnnotation.FromProperty, value);
            }
        }

        public object To
        {
            get
            {
                return this.GetValue(CartesianPlotBandAnnotation.ToProperty);
            }
            set
            {
                this.SetValue(CartesianPlotBandAnnotation.ToProperty, value);
            }
        }

        public string Label
        {
            get
            {
                return (string)this.GetValue(CartesianPlotBandAnnotation.LabelProperty);
            }
            set
            {
                this.SetValue(CartesianPlotBandAnnotation.LabelProperty, value);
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
            CartesianPlotBandAnnotation annotation = sender as CartesianPlotBandAnnotation;
            // The model stores the axis's model; null clears it.
            if (annotation.Axis != null)
            {
                annotation.model.Axis = annotation.Axis.Model;
            }
            else
            {
                annotation.model.Axis = null;
            }
        }

        private static void OnFromPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            CartesianPlotBandAnnotation annotation = sender as CartesianPlotBandAnnotation;
            // From and To are copied as given; this class does not check their order.
            annotation.model.From = annotation.From;
        }

        private static void OnToPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            CartesianPlotBandAnnotation annotation = sender as CartesianPlotBandAnnotation;
            annotation.model.To = annotation.To;
        }
    }
}
