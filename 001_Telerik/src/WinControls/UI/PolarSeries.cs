/*
 * Series for polar and radar areas. A series may attach only to a PolarArea; on attach it binds
 * its model to the area's default first axis and to the area's shared second axis, creating that
 * one through the overridable CreateRadialAxis when the area has none yet, adds any axis missing
 * from the area's collection, and enters its legend item, which detaching removes. Radar series
 * swap in categorical points and a categorical radial axis. Visual setters go through SetField,
 * which notifies and invalidates only on a real change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A series of a polar area: its points lie at a distance on the polar axis (the area's
    /// first axis) and at an angle on the radial axis (its second). A series that finds no
    /// radial axis gives the area one of its kind.
    /// </summary>
    public abstract class PolarSeries : ChartSeries
    {
        /// <summary>
        /// Assigned in CreateModel; it is null until then, and Model returns it as is.
        /// </summary>
        private PolarSeriesModel model;
        /// <summary>
        /// One legend item for the series' whole life; LegendTitle writes its value through to it.
        /// </summary>
        private readonly LegendItem legendItem;
        private string legendTitle;
        /// <summary>
        /// Defaults put a label 15 away from its point at 90 degrees, which by the LabelAngle rule
        /// is straight up.
        /// </summary>
        private double labelAngle = 90d;
        private double labelDistanceToPoint = 15d;
        /// <summary>
        /// Set on attach and read by Axes, AttachAxis and the radar axis property; null before the
        /// first attach.
        /// </summary>
        internal PolarArea area;

        protected PolarSeries()
        {
            this.legendItem = new LegendItem(this);
        }

        public override ChartSeriesModel Model
        {
            get { return this.model; }
        }

        public string LegendTitle
        {
            get { return this.legendTitle; }
            set
            {
                if (this.legendTitle != value)
                {
                    this.legendTitle = value;
                    this.legendItem.Title = value;
                }
            }
        }

        /// <summary>
        /// The direction of a label from its point, in degrees counter-clockwise from the right.
        /// </summary>
        public double LabelAngle
        {
            get { return this.labelAngle; }
            set { this.SetField(ref this.labelAngle, value, "LabelAngle"); }
        }

        public double LabelDistanceToPoint
        {
            get { return this.labelDistanceToPoint; }
            set { this.SetField(ref this.labelDistanceToPoint, value, "LabelDistanceToPoint"); }
        }

        public override Axis[] Axes
        {
            // Empty before the first attach; afterwards a fresh array on each read, holding the
            // polar axis first and the radial axis second.
            get { return this.area == null ? new Axis[0] : new Axis[] { this.area.GetDefaultFirstAxis(), this.area.secondAxis }; }
        }

        internal void SetField<T>(ref T field, T value, string propertyName)
        {
            // Compares with object.Equals, so setting the same value, null over null included,
            // raises nothing and does not invalidate; a change first notifies listeners, then
            // invalidates the series.
            if (!object.Equals(field, value))
            {
                field = value;
                this.OnNotifyPropertyChanged(propertyName);
                this.Invalidate();
            }
        }

        protected override ChartDataPointCollection CreateModel()
        {
            this.model = new PolarSeriesModel();
            return new ChartDataPointCollection(this);
        }

        protected override DataPoint CreateDefaultDataPoint()
        {
            return new PolarDataPoint();
        }

        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            // Polar series use the plain point element; no polar-specific element type is created
            // here.
            return new DataPointElement(point);
        }

        /// <summary>
        /// The radial axis for a series that finds none in its area.
        /// </summary>
        internal virtual RadialAxis CreateRadialAxis()
        {
            return new NumericRadialAxis();
        }

        protected override void OnAttached(UIChartElement parent)
        {
            // Checked before base.OnAttached, so a wrong parent throws InvalidOperationException
            // before any base attach work runs.
            if (!(parent is PolarArea))
            {
                throw new InvalidOperationException("PolarSeries can be attached to a polar area only");
            }
            base.OnAttached(parent);
            this.area = (PolarArea)parent;

            Axis polarAxis = this.area.GetDefaultFirstAxis();
            this.AttachAxis(polarAxis);
            // Only a series attached to an area without a radial axis creates one, of its own
            // kind; later series, even of another kind, share it. For example, a radar series
            // attached after a polar point series gets the NumericRadialAxis.
            if (this.area.secondAxis == null)
            {
                this.area.secondAxis = this.CreateRadialAxis();
                this.area.secondAxis.AxisType = AxisType.Second;
            }
            this.AttachAxis(this.area.secondAxis);
            this.area.LegendInfosInternal.Add(this.legendItem);
        }

        /// <summary>
        /// Needs area to be set, as OnAttached and the RadialAxis setter ensure before calling; the
        /// Contains check keeps an axis shared by several series in the area's collection only
        /// once.
        /// </summary>
        internal void AttachAxis(Axis axis)
        {
            this.model.AttachAxis(axis.Model, axis.AxisType);
            if (!this.area.Axes.Contains(axis))
            {
                this.area.Axes.Add(axis);
            }
        }

        protected override void OnDettached()
        {
            if (this.area != null)
            {
                // area is null only if the series was never attached, and then there is no legend
                // entry to remove.
                this.area.LegendInfosInternal.Remove(this.legendItem);
            }
            base.OnDettached();
        }
    }

    public class PolarPointSeries : PolarSeries
    {
    }

    public class PolarLineSeries : PolarPointSeries
    {
        private bool spline;
        /// <summary>
        /// Spline starts off, and its tension defaults to 0.5.
        /// </summary>
        private float splineTension = 0.5f;

        public bool Spline
        {
            get { return this.spline; }
            set { this.SetField(ref this.spline, value, "Spline"); }
        }

        public float SplineTension
        {
            get { return this.splineTension; }
            set { this.SetField(ref this.splineTension, value, "SplineTension"); }
        }
    }

    /// <summary>
    /// A closed polar line whose inside is filled, optionally with an image.
    /// </summary>
    public class PolarAreaSeries : PolarLineSeries, Telerik.WinControls.Primitives.IImageElement
    {
        private Image image;
        /// <summary>
        /// Image defaults: centred layout and alignment, fully opaque, and no image until one is
        /// set.
        /// </summary>
        private ImageLayout imageLayout = ImageLayout.Center;
        private ContentAlignment imageAlignment = ContentAlignment.MiddleCenter;
        private float imageOpacity = 1f;

        public Image Image
        {
            get { return this.image; }
            set { this.SetField(ref this.image, value, "Image"); }
        }

        public ImageLayout ImageLayout
        {
            get { return this.imageLayout; }
            set { this.SetField(ref this.imageLayout, value, "ImageLayout"); }
        }

        public ContentAlignment ImageAlignment
        {
            get { return this.imageAlignment; }
            set { this.SetField(ref this.imageAlignment, value, "ImageAlignment"); }
        }

        public float ImageOpacity
        {
            get { return this.imageOpacity; }
            set { this.SetField(ref this.imageOpacity, value, "ImageOpacity"); }
        }

        int Telerik.WinControls.Primitives.IImageElement.ImageIndex { get; set; }

        string Telerik.WinControls.Primitives.IImageElement.ImageKey { get; set; }
    }

    /// <summary>
    /// A series of categories around a radar: its points are categorical, placed on a
    /// categorical radial axis.
    /// </summary>
    public class RadarPointSeries : PolarSeries
    {
        protected override DataPoint CreateDefaultDataPoint()
        {
            return new CategoricalDataPoint();
        }

        internal override RadialAxis CreateRadialAxis()
        {
            return new CategoricalRadialAxis();
        }
    }

    public class RadarLineSeries : RadarPointSeries
    {
        private bool spline;
        private float splineTension = 0.5f;

        public RadarLineSeries()
        {
        }

        public RadarLineSeries(string valueMember)
        {
            // Binds the value member through the data point collection's binding source, so the
            // series takes its values from that member.
            this.DataPoints.BindingSource.Bind(valueMember, 0);
        }

        /// <summary>
        /// The radial axis of the area this series is in.
        /// </summary>
        public CategoricalRadialAxis RadialAxis
        {
            // Null when unattached or when the area's radial axis is not categorical, for example
            // when a polar series created a numeric one first.
            get { return this.area == null ? null : this.area.secondAxis as CategoricalRadialAxis; }
            set
            {
                // Ignored while unattached or for null. The new axis becomes the area's radial
                // axis, is attached to this series' model and is added to the area's axes if
                // absent; models of other series are not re-attached here.
                if (this.area != null && value != null)
                {
                    this.area.secondAxis = value;
                    this.AttachAxis(value);
                }
            }
        }

        public bool Spline
        {
            get { return this.spline; }
            set { this.SetField(ref this.spline, value, "Spline"); }
        }

        public float SplineTension
        {
            get { return this.splineTension; }
            set { this.SetField(ref this.splineTension, value, "SplineTension"); }
        }
    }
}
