using System.Drawing;
using System.ComponentModel;
using Telerik.WinControls.Design;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a <see cref="ChartSeries">ChartSeries</see> that is rendered as a collection of separate point elements interconnected by a line. ScatterLineSeries is either used with <see cref="RadCartesianChartElement">RadCartesianChartElement</see> or individually in order to get zoom / pan support.
    /// </summary>
    public class ScatterLineSeries : ScatterSeries
    {
        /// <summary>
        /// This keeps its own spline state because ScatterSeries does not derive from LineSeries.
        /// </summary>
        bool spline = false;
        float splineTension = 0.5f;
       
        public ScatterLineSeries()
            : base()
        {
        }
        
        /// <summary>
        /// This chains to the ScatterSeries size constructor, which only sets PointSize.
        /// </summary>
        public ScatterLineSeries(SizeF pointSize) : base(pointSize)
        { 
        }
    
        public ScatterLineSeries(string xValueMember, string yValueMember)
            : base(xValueMember, yValueMember)
        {
        }

        /// <summary>
        /// Gets or sets whether the line series will use smoothing to present its data points
        /// </summary>
        [DefaultValue(false)]
        public virtual bool Spline
        {
            get 
            { 
                return this.spline; 
            }
            set 
            {
                if (this.spline != value)
                {
                    this.spline = value;
                    this.OnNotifyPropertyChanged("Spline");
                }
            }
        }

        /// <summary>
        /// Gets or sets value between 0 and 1 affecting the roundness if the spline series. This property is in effect only when Spline is set to true
        /// </summary>
        [DefaultValue(0.5f)]
        public virtual float SplineTension
        {
            get
            {
                return this.splineTension;
            }
            set
            {
                // Out-of-range values are clamped, for example 1.5 is stored as 1 and -2 as 0.
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > 1)
                {
                    value = 1;
                }
                if (this.splineTension != value)
                {
                    this.splineTension = value;
                    this.OnNotifyPropertyChanged("SplineTension");
                }
            }
        }

        /// <summary>
        /// Creates the <see cref="DataPointElement">DataPointElement</see> that is used by this series to present its data points
        /// </summary>
        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            // This point element joins consecutive points with a line instead of drawing them
            // separately.
            return new ScatterLinePointElement(point);
        }
    }
}
