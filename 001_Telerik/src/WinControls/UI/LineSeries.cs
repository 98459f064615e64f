using Telerik.Charting;
using Telerik.WinControls.Design;
using System.Drawing;
using System.ComponentModel;
namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a <see cref="ChartSeries">ChartSeries</see> that is rendered as a connected line. LineSeries is either used with <see cref="RadCartesianChartElement">RadCartesianChartElement</see> or individually in order to get zoom / pan support. 
    /// </summary>
    public class LineSeries:LineSeriesBase
    {
        /// <summary>
        /// Smoothing is off by default, so points are joined by straight segments until Spline is
        /// set.
        /// </summary>
        bool spline = false;
        float splineTension = 0.5f;
          
        public LineSeries()
            : base()
        {
        }
         
        /// <summary>
        /// This constructor does not chain to the valueMember overload, so no value member is
        /// bound; only the point size is set.
        /// </summary>
        public LineSeries(SizeF pointSize)
	    {
            this.PointSize = pointSize;
        }
    
        public LineSeries(string valueMember)
            : base(valueMember)
        {
        }

        /// <summary>
        /// Gets or sets whether the line series will use smoothing to present its data points
        /// </summary>
        [DefaultValue(false)]
        public bool Spline
        {
            get 
            { 
                return this.spline; 
            }
            set 
            {
                // The change notification is raised only on a real change, so assigning the
                // current value again does not trigger a refresh.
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
        public float SplineTension
        {
            get
            {
                return this.splineTension;
            }
            set
            {
                // Out-of-range values are clamped rather than rejected, for example -0.3 is stored
                // as 0 and 1.7 is stored as 1.
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > 1)
                {
                    value = 1;
                }
                // The comparison runs after clamping, so setting 5 when the tension is already 1
                // raises no notification.
                if (this.splineTension != value)
                {
                    this.splineTension = value;
                    this.OnNotifyPropertyChanged("SplineTension");
                }
            }
        }

        protected internal override string GetDefaultTrackballTextForPoint(DataPoint point)
        {
            // The cast assumes every point of this series is a CategoricalDataPoint; any other
            // point type throws InvalidCastException.
            return string.Format("{0} {1}", Name, ((CategoricalDataPoint)point).Value);
        }
    }
}
