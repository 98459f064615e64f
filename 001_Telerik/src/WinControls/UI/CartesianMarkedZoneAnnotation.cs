/*
 * Marks a rectangular zone on a Cartesian chart, bounded by a from/to pair of values on each of
 * two axes. Each of the six styleable properties has a change callback that copies its value into
 * a private zone model. The horizontal axis goes to the model's FirstAxis and the vertical axis to
 * SecondAxis. When either axis property is null, the model falls back to the chart area's first or
 * second axis. This fallback runs on attach, whenever the chart's axes change, and when an axis
 * property is cleared. An axis that was set on the property is never replaced by the fallback.
 */
using System.Drawing.Drawing2D;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class CartesianMarkedZoneAnnotation : CartesianChartAnnotation
    {
        public static readonly RadProperty HorizontalAxisProperty = RadProperty.Register("HorizontalAxis",
            typeof(CartesianAxis), typeof(CartesianMarkedZoneAnnotation), new RadPropertyMetadata(null, OnHorizontalAxisPropertyChanged));

        public static readonly RadProperty VerticalAxisProperty = RadProperty.Register("VerticalAxis",
                   typeof(CartesianAxis), typeof(CartesianMarkedZoneAnnotation), new RadPropertyMetadata(null, OnVerticalAxisPropertyChanged));

        public static readonly RadProperty HorizontalFromProperty = RadProperty.Register("HorizontalFrom",
            typeof(object), typeof(CartesianMarkedZoneAnnotation), new RadPropertyMetadata(null, OnHorizontalFromPropertyChanged));

        public static readonly RadProperty HorizontalToProperty = RadProperty.Register("HorizontalTo",
            typeof(object), typeof(CartesianMarkedZoneAnnotation), new RadPropertyMetadata(null, OnHorizontalToPropertyChanged));

        public static readonly RadProperty VerticalFromProperty = RadProperty.Register("VerticalFrom",
            typeof(object), typeof(CartesianMarkedZoneAnnotation), new RadPropertyMetadata(null, OnVerticalFromPropertyChanged));

        public static readonly RadProperty VerticalToProperty = RadProperty.Register("VerticalTo",
            typeof(object), typeof(CartesianMarkedZoneAnnotation), new RadPropertyMetadata(null, OnVerticalToPropertyChanged));

        private CartesianMarkedZoneAnnotationModel model;

        public CartesianMarkedZoneAnnotation()
        {
            this.model = new CartesianMarkedZoneAnnotationModel();
            // Zones default to no border and HighSpeed (non-antialiased) smoothing, replacing the
            // dashed border of width 2 set by the base annotation constructor.
            this.SetDefaultValueOverride(UIChartElement.BorderWidthProperty, 0f);
            this.SetDefaultValueOverride(UIChartElement.SmoothingModeProperty, SmoothingMode.HighSpeed);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the model and defaults exist before the
        /// setters fire their callbacks; the axes are left unset here, so they come from the chart.
        /// </summary>
        public CartesianMarkedZoneAnnotation(object horizontalFrom, object horizontalTo, object verticalFrom, object verticalTo)
            : this()
        {
            this.HorizontalFrom = horizontalFrom;
            this.HorizontalTo = horizontalTo;
            this.VerticalFrom = verticalFrom;
            this.VerticalTo = verticalTo;
        }

        public CartesianAxis HorizontalAxis
        {
            get
            {
                return (CartesianAxis)this.GetValue(CartesianMarkedZoneAnnotation.HorizontalAxisProperty);
            }
            set
            {
                this.SetValue(CartesianMarkedZoneAnnotation.HorizontalAxisProperty, value);
            }
        }

        public CartesianAxis VerticalAxis
        {
            get
            {
                return (CartesianAxis)GetValue(VerticalAxisProperty);
            }
            set
            {
                this.SetValue(VerticalAxisProperty, value);
            }
        }

        public object HorizontalFrom
        {
            get
            {
                return this.GetValue(CartesianMarkedZoneAnnotation.HorizontalFromProperty);
            }
            set
            {
                this.SetValue(CartesianMarkedZoneAnnotation.HorizontalFromProperty, value);
            }
        }

        public object HorizontalTo
        {
            get
            {
                return this.GetValue(CartesianMarkedZoneAnnotation.HorizontalToProperty);
            }
            set
            {
                this.SetValue(CartesianMarkedZoneAnnotation.HorizontalToProperty, value);
            }
        }

        public object VerticalFrom
        {
            get
            {
                return this.GetValue(CartesianMarkedZoneAnnotation.VerticalFromProperty);
            }
            set
            {
                this.SetValue(CartesianMarkedZoneAnnotation.VerticalFromProperty, value);
            }
        }

        public object VerticalTo
        {
            get
            {
                return this.GetValue(CartesianMarkedZoneAnnotation.VerticalToProperty);
            }
            set
            {
                this.SetValue(CartesianMarkedZoneAnnotation.VerticalToProperty, value);
            }
        }

        internal override ChartAnnotationModel Model
        {
            get
            {
                return this.model;
            }
        }

        /// <summary>
        /// Runs the fallback again so that an unset axis follows a chart axis that was replaced.
        /// </summary>
        internal override void OnChartAxisChanged()
        {
            base.OnChartAxisChanged();
            this.UpdateAxesFromChart();
        }

        /// <summary>
        /// Runs after the base attach, which may add the model to the plot area, and then fills any
        /// unset axis from the chart.
        /// </summary>
        protected override void OnAttached(UIChartElement parent)
        {
            base.OnAttached(parent);
            this.UpdateAxesFromChart();
        }

        private static void OnHorizontalAxisPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            CartesianMarkedZoneAnnotation annotation = sender as CartesianMarkedZoneAnnotation;
            // An axis set on the property is written straight to the model.
            if (annotation.HorizontalAxis != null)
            {
                annotation.model.FirstAxis = annotation.HorizontalAxis.Model;
            }
            else
            {
                // Clearing the property clears the model's axis and then applies the chart's first
                // axis again, if the area is Cartesian and has one.
                annotation.model.FirstAxis = null;
                annotation.UpdateAxesFromChart();
            }
        }

        private static void OnVerticalAxisPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            CartesianMarkedZoneAnnotation annotation = sender as CartesianMarkedZoneAnnotation;
            if (annotation.VerticalAxis != null)
            {
                annotation.model.SecondAxis = annotation.VerticalAxis.Model;
            }
            else
            {
                // Same as the horizontal case, but with the chart's second axis.
                annotation.model.SecondAxis = null;
                annotation.UpdateAxesFromChart();
            }
        }


        private static void OnHorizontalFromPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            CartesianMarkedZoneAnnotation annotation = sender as CartesianMarkedZoneAnnotation;
            // Each bound is copied without conversion; this class does not check that from comes
            // before to.
            annotation.model.HorizontalFrom = annotation.HorizontalFrom;
        }

        private static void OnHorizontalToPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            CartesianMarkedZoneAnnotation annotation = sender as CartesianMarkedZoneAnnotation;
            annotation.model.HorizontalTo = annotation.HorizontalTo;
        }

        private static void OnVerticalFromPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            CartesianMarkedZoneAnnotation annotation = sender as CartesianMarkedZoneAnnotation;
            annotation.model.VerticalFrom = annotation.VerticalFrom;
        }

        private static void OnVerticalToPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            CartesianMarkedZoneAnnotation annotation = sender as CartesianMarkedZoneAnnotation;
            annotation.model.VerticalTo = annotation.VerticalTo;
        }

        /// <summary>
        /// Only a CartesianArea is handled; for other areas the model's axes are left as they are.
        /// Reads View.Area, so View must be set.
        /// </summary>
        private void UpdateAxesFromChart()
        {
            CartesianArea cart = this.View.Area as CartesianArea;
            if (cart != null)
            {
                // Example: with HorizontalAxis null and the area's first axis set, model.FirstAxis
                // becomes that axis's model; with HorizontalAxis set, this step is skipped.
                if (this.HorizontalAxis == null && cart.firstAxis != null)
                {
                    this.model.FirstAxis = cart.firstAxis.Model;
                }

                if (this.VerticalAxis == null && cart.secondAxis != null)
                {
                    this.model.SecondAxis = cart.secondAxis.Model;
                }
            }
        }
    }
}
