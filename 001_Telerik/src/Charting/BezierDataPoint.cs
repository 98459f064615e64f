namespace Telerik.Charting
{
    using System;
    using System.ComponentModel;
    using Telerik.Windows.Controls.Converters;

    /// <summary>
    /// Represents a data point with two control points used for for displaying <see cref="BezierSeriesModel"/>.
    /// </summary>
    public class BezierDataPoint : ScatterDataPoint
    {
        internal static readonly int ControlPoint1XValuePropertyKey = PropertyKeys.Register(typeof(BezierDataPoint), 
            "ControlPoint1XValue", ChartAreaInvalidateFlags.All);
        internal static readonly int ControlPoint1YValuePropertyKey = PropertyKeys.Register(typeof(BezierDataPoint), 
            "ControlPoint1YValue", ChartAreaInvalidateFlags.All);
        internal static readonly int ControlPoint2XValuePropertyKey = PropertyKeys.Register(typeof(BezierDataPoint), 
            "ControlPoint2XValue", ChartAreaInvalidateFlags.All);
        internal static readonly int ControlPoint2YValuePropertyKey = PropertyKeys.Register(typeof(BezierDataPoint), 
            "ControlPoint2YValue", ChartAreaInvalidateFlags.All);

        /// <summary>
        /// Bound-value slots for the four control-point coordinates; they must match the order used
        /// when the series reads its member bindings.
        /// </summary>
        internal const int ControlPoint1XValueIndex = 2;
        internal const int ControlPoint1YValueIndex = 3;
        internal const int ControlPoint2XValueIndex = 4;
        internal const int ControlPoint2YValueIndex = 5;
        
        private double controlPoint1XValue;
        private double controlPoint1YValue;
        private double controlPoint2XValue;
        private double controlPoint2YValue;

        private RadRect controlPoint1LayoutSlot;
        private RadRect controlPoint2LayoutSlot;

        internal NumericalAxisPlotInfo controlPoint1XPlot;
        internal NumericalAxisPlotInfo controlPoint1YPlot;
        internal NumericalAxisPlotInfo controlPoint2XPlot;
        internal NumericalAxisPlotInfo controlPoint2YPlot;

        /// <summary>
        /// Initializes a new instance of the <see cref="BezierDataPoint"/> class.
        /// </summary>
        public BezierDataPoint()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BezierDataPoint"/> class.
        /// </summary>
        /// <param name="x">The X value.</param>
        /// <param name="y">The Y value.</param>
        /// <param name="controlPoint1X">The first control point X value.</param>
        /// <param name="controlPoint1Y">The first control point Y value.</param>
        /// <param name="controlPoint2X">The second control point X value.</param>
        /// <param name="controlPoint2Y">The second control point Y value.</param>
        public BezierDataPoint(double x, double y, double controlPoint1X, double controlPoint1Y, double controlPoint2X, double controlPoint2Y)
            : base(x, y)
        {
            // These fields are set directly, so construction raises no property-change
            // notification.
            this.controlPoint1XValue = controlPoint1X;
            this.controlPoint1YValue = controlPoint1Y;
            this.controlPoint2XValue = controlPoint2X;
            this.controlPoint2YValue = controlPoint2Y;
        }

        /// <summary>
        /// Gets or sets the X value of the first control point in the coordinate system of the XAxis.
        /// </summary>
        [TypeConverter(typeof(StringToDoubleConverter))]
        public double ControlPoint1XValue
        {
            get
            {
                // When bound, the data item is the only source; the local field is read only for
                // unbound points.
                if (this.DataItem != null)
                {
                    return this.GetBoundValue<double>(BezierDataPoint.ControlPoint1XValueIndex);
                }

                return this.controlPoint1XValue;
            }
            set
            {
                // The bound item is updated first. SetValue then raises the change that
                // OnPropertyChanged mirrors into the local field.
                if (this.DataItem != null)
                {
                    this.SetBoundValue(BezierDataPoint.ControlPoint1XValueIndex, value);
                }

                this.SetValue(BezierDataPoint.ControlPoint1XValuePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets or sets the Y value of the first control point in the coordinate system of the YAxis.
        /// </summary>
        [TypeConverter(typeof(StringToDoubleConverter))]
        public double ControlPoint1YValue
        {
            get
            {
                if (this.DataItem != null)
                {
                    return this.GetBoundValue<double>(BezierDataPoint.ControlPoint1YValueIndex);
                }

                return this.controlPoint1YValue;
            }
            set
            {
                if (this.DataItem != null)
                {
                    this.SetBoundValue(BezierDataPoint.ControlPoint1YValueIndex, value);
                }

                this.SetValue(BezierDataPoint.ControlPoint1YValuePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets or sets the X value of the second control point in the coordinate system of the XAxis.
        /// </summary>
        [TypeConverter(typeof(StringToDoubleConverter))]
        public double ControlPoint2XValue
        {
            get
            {
                if (this.DataItem != null)
                {
                    return this.GetBoundValue<double>(BezierDataPoint.ControlPoint2XValueIndex);
                }

                return this.controlPoint2XValue;
            }
            set
            {
                if (this.DataItem != null)
                {
                    this.SetBoundValue(BezierDataPoint.ControlPoint2XValueIndex, value);
                }

                this.SetValue(BezierDataPoint.ControlPoint2XValuePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets or sets the Y value of the second control point in the coordinate system of the YAxis.
        /// </summary>
        [TypeConverter(typeof(StringToDoubleConverter))]
        public double ControlPoint2YValue
        {
            get
            {
                if (this.DataItem != null)
                {
                    return this.GetBoundValue<double>(BezierDataPoint.ControlPoint2YValueIndex);
                }

                return this.controlPoint2YValue;
            }
            set
            {
                if (this.DataItem != null)
                {
                    this.SetBoundValue(BezierDataPoint.ControlPoint2YValueIndex, value);
                }

                this.SetValue(BezierDataPoint.ControlPoint2YValuePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the layout slot of the first control point of this <see cref="BezierDataPoint"/>.
        /// </summary>
        public RadRect ControlPoint1LayoutSlot
        {
            get
            {
                return this.controlPoint1LayoutSlot;
            }
            internal set
            {
                this.controlPoint1LayoutSlot = value;
            }
        }

        /// <summary>
        /// Gets the layout slot of the second control point of this <see cref="BezierDataPoint"/>.
        /// </summary>
        public RadRect ControlPoint2LayoutSlot
        {
            get
            {
                return this.controlPoint2LayoutSlot;
            }
            internal set
            {
                this.controlPoint2LayoutSlot = value;
            }
        }

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            // Keeps the backing fields in step with SetValue, so the unbound getters return the
            // latest value. The base call must still run for invalidation.
            if (e.Key == BezierDataPoint.ControlPoint1XValuePropertyKey)
            {
                this.controlPoint1XValue = (double)e.NewValue;
            }
            else if (e.Key == BezierDataPoint.ControlPoint1YValuePropertyKey)
            {
                this.controlPoint1YValue = (double)e.NewValue;
            }
            else if (e.Key == BezierDataPoint.ControlPoint2XValuePropertyKey)
            {
                this.controlPoint2XValue = (double)e.NewValue;
            }
            else if (e.Key == BezierDataPoint.ControlPoint2YValuePropertyKey)
            {
                this.controlPoint2YValue = (double)e.NewValue;
            }

            base.OnPropertyChanged(e);
        }

        internal object GetControlPoint1ValueForAxis(AxisModel axis)
        {
            // AxisType.First selects the X coordinate; any other axis gets the Y coordinate.
            if (axis.type == AxisType.First)
            {
                return this.ControlPoint1XValue;
            }
            else
            {
                return this.ControlPoint1YValue;
            }
        }

        internal void SetControlPoint1ValueFromAxis(AxisModel axis, object value)
        {
            // A value that is not a NumericalAxisPlotInfo clears the stored plot to null.
            NumericalAxisPlotInfo plot = value as NumericalAxisPlotInfo;
            if (axis.type == AxisType.First)
            {
                this.controlPoint1XPlot = plot;
            }
            else
            {
                this.controlPoint1YPlot = plot;
            }
        }

        internal object GetControlPoint2ValueForAxis(AxisModel axis)
        {
            if (axis.type == AxisType.First)
            {
                return this.ControlPoint2XValue;
            }
            else
            {
                return this.ControlPoint2YValue;
            }
        }

        internal void SetControlPoint2ValueFromAxis(AxisModel axis, object value)
        {
            NumericalAxisPlotInfo plot = value as NumericalAxisPlotInfo;
            if (axis.type == AxisType.First)
            {
                this.controlPoint2XPlot = plot;
            }
            else
            {
                this.controlPoint2YPlot = plot;
            }
        }

        /// <summary>
        /// The axis range covers the control points as well as the point itself, so the curve's
        /// control points stay inside the plot. For example, X = 5 with control-point X values 2
        /// and 9 gives a minimum of 2 and a maximum of 9.
        /// </summary>
        internal object GetMinValueForAxis(AxisModel axis)
        {
            if (axis.type == AxisType.First)
            {
                return Math.Min(Math.Min(this.XValue, this.ControlPoint1XValue), this.ControlPoint2XValue);
            }
            else
            {
                // YValue must have a value here; reading Value on an empty nullable throws
                // InvalidOperationException.
                return Math.Min(Math.Min(this.YValue.Value, this.ControlPoint1YValue), this.ControlPoint2YValue);
            }
        }

        internal object GetMaxValueForAxis(AxisModel axis)
        {
            if (axis.type == AxisType.First)
            {
                return Math.Max(Math.Max(this.XValue, this.ControlPoint1XValue), this.ControlPoint2XValue);
            }
            else
            {
                return Math.Max(Math.Max(this.YValue.Value, this.ControlPoint1YValue), this.ControlPoint2YValue);
            }
        }
    }
}
