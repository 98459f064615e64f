using Telerik.Charting;
using Telerik.WinControls.Design;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a <see cref="ChartSeries">ChartSeries</see> that is rendered a collection of separate point elements with differing sizes. BubbleSeries is either used with <see cref="RadCartesianChartElement">RadCartesianChartElement</see> or individually in order to get zoom / pan support. 
    /// </summary>
    public class BubbleSeries : ScatterSeries
    {
        /// <summary>
        /// This field is null until CreateModel runs, so Scale, AutoScale and AutoScaleMaxWidth
        /// throw NullReferenceException if used earlier.
        /// </summary>
        private BubbleSeriesModel model;
        
        /// <summary>
        /// Gets or sets the factor used to scale the bubble's displayed width.
        /// </summary>
        public double Scale
        {
            get
            {
                return this.model.Scale;
            }
            set
            {
                // The value is passed to the model unchanged, with no range check here.
                this.model.Scale = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating wheter the scale should be automatically determined based on the minimum and maximum bubble value and the AutoScaleMaxWidth property.
        /// </summary>
        public bool AutoScale
        {
            get
            {
                return this.model.AutoScale;
            }
            set
            {
                this.model.AutoScale = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum width of the bubble when the AutoScale option is used.
        /// </summary>
        public int AutoScaleMaxWidth
        {
            get
            {
                return this.model.AutoScaleMaxWidth;
            }
            set
            {
                this.model.AutoScaleMaxWidth = value;
            }
        }

        protected override DataPoint CreateDefaultDataPoint()
        {
            return new BubbleDataPoint();
        }

        internal override DataPoint CreateDataPoint(params double[] value)
        {
            // With only X and Y given, the bubble value keeps its default.
            BubbleDataPoint dataPoint = new BubbleDataPoint();
            dataPoint.XValue = value[0];
            dataPoint.YValue = value[1];

            // A third item becomes the bubble value that sets its size.
            if (value.Length > 2)
            {
                dataPoint.Value = value[2];              
            }
            return dataPoint;
        }

        /// <summary>
        /// Creates the <see cref="DataPointElement">DataPointElement</see> that is used by this series to present its data points
        /// </summary>
        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new BubblePointElement(point);
        }

        public override ChartSeriesModel Model
        {
            get { return this.model; }
        }
        
        protected internal override void BindMembers()
        {
            base.BindMembers();
            // ValueMember fills slot 2, the bubble size, after the base has bound X and Y.
            this.DataPoints.BindingSource.Bind(this.ValueMember, 2);
        }

        /// <summary>
        /// Determines whether the specified point is valid for this series.
        /// </summary>
        /// <param name="item">The point to check.</param>
        /// <exception cref="System.ArgumentException">If the point is not valid for this series.</exception>
        protected internal override void ValidatePoint(DataPoint item)
        {
            // Only BubbleDataPoint or a derived type is accepted, so plain scatter points are
            // rejected.
            if (!(item is BubbleDataPoint))
            {
                throw new System.ArgumentException("The DataPoint is not valid for this ChartSeries.");
            }
        }

        protected override ChartDataPointCollection CreateModel()
        {
            this.model = new BubbleSeriesModel();
            return new ChartDataPointCollection(this);
        }
    }
}
