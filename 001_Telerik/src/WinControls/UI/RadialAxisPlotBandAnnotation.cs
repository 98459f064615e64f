/*
 * Shades a band between two values of a polar chart's second axis. The change callbacks copy From
 * and To into a private model. ChartAxisChanged binds the model to a second-type axis, both on
 * attach and whenever that axis changes. The constructor lowers the base border width to 0.
 */
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class RadialAxisPlotBandAnnotation : PolarChartAnnotation
    {
        public static readonly RadProperty FromProperty = RadProperty.Register("From",
            typeof(object), typeof(RadialAxisPlotBandAnnotation), new RadPropertyMetadata(null, OnFromPropertyChanged));

        public static readonly RadProperty ToProperty = RadProperty.Register("To",
            typeof(object), typeof(RadialAxisPlotBandAnnotation), new RadPropertyMetadata(null, OnToPropertyChanged));

        private RadialPlotBandAnnotationModel model;

        public RadialAxisPlotBandAnnotation()
        {
            this.model = new RadialPlotBandAnnotationModel();
            // A zero border replaces the dashed border of width 2 from the base annotation
            // constructor.
            this.SetDefaultValueOverride(UIChartElement.BorderWidthProperty, 0f);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the model exists before the From and To
        /// callbacks write into it.
        /// </summary>
        public RadialAxisPlotBandAnnotation(object from, object to)
            : this()
        {
            this.From = from;
            this.To = to;
        }

        public object From
        {
            get
            {
                return this.GetValue(RadialAxisPlotBandAnnotation.FromProperty);
            }
            set
            {
                this.SetValue(RadialAxisPlotBandAnnotation.FromProperty, value);
            }
        }

        public object To
        {
            get
            {
                return this.GetValue(RadialAxisPlotBandAnnotation.ToProperty);
            }
            set
            {
                this.SetValue(RadialAxisPlotBandAnnotation.ToProperty, value);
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

            // Example: replacing second axis A with B arrives as (A, B) and binds B; a call of (A,
            // null) clears the model's axis.
            if (newAxis != null && newAxis.AxisType == AxisType.Second)
            {
                this.model.Axis = newAxis.Model;
            }
            else if (oldAxis != null && oldAxis.AxisType == AxisType.Second)
            {
                this.model.Axis = null;
            }
        }

        private static void OnFromPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            RadialAxisPlotBandAnnotation annotation = sender as RadialAxisPlotBandAnnotation;
            annotation.model.From = annotation.From;
        }

        private static void OnToPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            RadialAxisPlotBandAnnotation annotation = sender as RadialAxisPlotBandAnnotation;
            annotation.model.To = annotation.To;
        }
    }
}
