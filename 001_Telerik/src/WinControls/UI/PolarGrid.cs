/*
 * Two polar-chart elements backed by chart models. PolarGrid exposes six switches as
 * RadProperties, each with a wrapper property whose DefaultValue attribute matches the registered
 * default, and hands out its area's grid model, creating and installing it on first request.
 * PolarAxisPlotBandAnnotation keeps its own band model and copies every change of From and To into
 * it through property-changed callbacks, while the model's axis follows whichever first (polar)
 * axis the annotation is bound to.
 */
using System.ComponentModel;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The grid of a polar area: circles at the polar axis' ticks and rays at the radial axis'
    /// ticks, with fills between them.
    /// </summary>
    public class PolarGrid : ChartGrid
    {
        /// <summary>
        /// The registered defaults give polar fills, both alternating colours and both kinds of
        /// stripes on, and radial fills off.
        /// </summary>
        public static RadProperty DrawPolarFillsProperty = RadProperty.Register("DrawPolarFills", typeof(bool), typeof(PolarGrid), new RadPropertyMetadata(true));
        public static RadProperty DrawRadialFillsProperty = RadProperty.Register("DrawRadialFills", typeof(bool), typeof(PolarGrid), new RadPropertyMetadata(false));
        public static RadProperty AlternatingPolarColorProperty = RadProperty.Register("AlternatingPolarColor", typeof(bool), typeof(PolarGrid), new RadPropertyMetadata(true));
        public static RadProperty AlternatingRadialColorProperty = RadProperty.Register("AlternatingRadialColor", typeof(bool), typeof(PolarGrid), new RadPropertyMetadata(true));
        public static RadProperty DrawPolarStripesProperty = RadProperty.Register("DrawPolarStripes", typeof(bool), typeof(PolarGrid), new RadPropertyMetadata(true));
        public static RadProperty DrawRadialStripesProperty = RadProperty.Register("DrawRadialStripes", typeof(bool), typeof(PolarGrid), new RadPropertyMetadata(true));

        public PolarGrid(PolarArea area)
            : base(area)
        {
        }

        [DefaultValue(true)]
        public bool DrawPolarFills
        {
            get { return (bool)this.GetValue(DrawPolarFillsProperty); }
            set { this.SetValue(DrawPolarFillsProperty, value); }
        }

        [DefaultValue(false)]
        public bool DrawRadialFills
        {
            get { return (bool)this.GetValue(DrawRadialFillsProperty); }
            set { this.SetValue(DrawRadialFillsProperty, value); }
        }

        [DefaultValue(true)]
        public bool AlternatingPolarColor
        {
            get { return (bool)this.GetValue(AlternatingPolarColorProperty); }
            set { this.SetValue(AlternatingPolarColorProperty, value); }
        }

        [DefaultValue(true)]
        public bool AlternatingRadialColor
        {
            get { return (bool)this.GetValue(AlternatingRadialColorProperty); }
            set { this.SetValue(AlternatingRadialColorProperty, value); }
        }

        [DefaultValue(true)]
        public bool DrawPolarStripes
        {
            get { return (bool)this.GetValue(DrawPolarStripesProperty); }
            set { this.SetValue(DrawPolarStripesProperty, value); }
        }

        [DefaultValue(true)]
        public bool DrawRadialStripes
        {
            get { return (bool)this.GetValue(DrawRadialStripesProperty); }
            set { this.SetValue(DrawRadialStripesProperty, value); }
        }

        internal override ChartGridModel Model
        {
            get
            {
                // The cast throws InvalidCastException if the area's model is of another type.
                PolarChartAreaModel model = (PolarChartAreaModel)this.Area.AreaModel;
                // Created lazily: the first read installs a new grid model on the area model, and
                // every later read returns that same instance, so settings made on it persist.
                if (model.grid == null)
                {
                    model.SetGrid(new PolarChartGridModel());
                }
                return model.grid;
            }
        }

        internal override ChartElement Element
        {
            // Element and model are one object, so both views of the grid stay in step.
            get { return this.Model; }
        }
    }

    /// <summary>
    /// A ring of a polar area between two values of its polar axis.
    /// </summary>
    public class PolarAxisPlotBandAnnotation : PolarChartAnnotation
    {
        /// <summary>
        /// Both take any object and default to null; their callbacks forward each new value
        /// unchanged to the model.
        /// </summary>
        public static readonly RadProperty FromProperty = RadProperty.Register("From", typeof(object), typeof(PolarAxisPlotBandAnnotation), new RadPropertyMetadata(null, OnFromPropertyChanged));
        public static readonly RadProperty ToProperty = RadProperty.Register("To", typeof(object), typeof(PolarAxisPlotBandAnnotation), new RadPropertyMetadata(null, OnToPropertyChanged));

        /// <summary>
        /// Created with the annotation and never replaced, so Model always returns this instance.
        /// </summary>
        private readonly PolarPlotBandAnnotationModel model = new PolarPlotBandAnnotationModel();

        public PolarAxisPlotBandAnnotation()
        {
            // Overrides the default border width to 0, so a band has no border width unless one is
            // set.
            this.SetDefaultValueOverride(UIChartElement.BorderWidthProperty, 0f);
        }

        public object From
        {
            get { return this.GetValue(FromProperty); }
            set { this.SetValue(FromProperty, value); }
        }

        public object To
        {
            get { return this.GetValue(ToProperty); }
            set { this.SetValue(ToProperty, value); }
        }

        internal override ChartAnnotationModel Model
        {
            get { return this.model; }
        }

        internal override void ChartAxisChanged(Axis oldAxis, Axis newAxis)
        {
            base.ChartAxisChanged(oldAxis, newAxis);
            // The model tracks only the first (polar) axis: binding to a first axis sets it, and
            // moving from a first axis to a non-first one or to none clears it; a change between
            // two non-first axes leaves it alone. For example, old first and new second clears the
            // axis, while old null and new second changes nothing.
            if (newAxis != null && newAxis.AxisType == AxisType.First)
            {
                this.model.Axis = newAxis.Model;
            }
            else if (oldAxis != null && oldAxis.AxisType == AxisType.First)
            {
                this.model.Axis = null;
            }
        }

        private static void OnFromPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            // Copies the property's current value into the model, so the model holds the last From
            // that was set.
            PolarAxisPlotBandAnnotation annotation = (PolarAxisPlotBandAnnotation)sender;
            annotation.model.From = annotation.From;
        }

        private static void OnToPropertyChanged(RadObject sender, RadPropertyChangedEventArgs e)
        {
            PolarAxisPlotBandAnnotation annotation = (PolarAxisPlotBandAnnotation)sender;
            annotation.model.To = annotation.To;
        }
    }
}
