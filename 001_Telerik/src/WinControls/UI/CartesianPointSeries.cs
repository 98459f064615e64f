/*
 * Adds two label-placement settings to Cartesian series that draw individual points: an angle and
 * a distance from the point. Both are stored as registered RadProperty values and are read and
 * written through GetValue and SetValue. The constructors forward to CartesianSeries or set
 * PointSize.
 */
using Telerik.Charting;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;

namespace Telerik.WinControls.UI
{
    public abstract class CartesianPointSeries : CartesianSeries
    {
        public CartesianPointSeries()
            : base()
        {
        }

        /// <summary>
        /// There is no explicit initializer here, so the parameterless base constructor runs first.
        /// That means ChartSeries has already created the data point collection and model before
        /// PointSize is written.
        /// </summary>
        public CartesianPointSeries(SizeF pointSize)
        {
            this.PointSize = pointSize;
        }

        public CartesianPointSeries(string valueMember)
            : base(valueMember)
        {
        }

        [DefaultValue(90)]
        public double LabelAngle
        {
            get
            {
                return (double)this.GetValue(CartesianPointSeries.LabelAngleProperty);
            }
            set
            {
                this.SetValue(CartesianPointSeries.LabelAngleProperty, value);
            }
        }

        [DefaultValue(15)]
        public double LabelDistanceToPoint
        {
            get
            {
                return (double)this.GetValue(CartesianPointSeries.LabelDistanceToPointProperty);
            }
            set
            {
                this.SetValue(CartesianPointSeries.LabelDistanceToPointProperty, value);
            }
        }

        /// <summary>
        /// The metadata default is the double 15.0, matching the DefaultValue attribute on
        /// LabelDistanceToPoint. It must be a double because the getter unboxes straight to double,
        /// and unboxing a boxed int to double throws InvalidCastException.
        /// </summary>
        public static readonly RadProperty LabelDistanceToPointProperty = RadProperty.Register(
            "LabelDistanceToPoint", typeof(double), typeof(CartesianSeries),
            new RadPropertyMetadata(15.0));

        /// <summary>
        /// The default is 90.0 as a double, for the same unboxing reason, and matches the
        /// DefaultValue attribute on LabelAngle.
        /// </summary>
        public static readonly RadProperty LabelAngleProperty = RadProperty.Register(
            "LabelAngle", typeof(double), typeof(CartesianSeries),
            new RadPropertyMetadata(90.0));
    }
}
