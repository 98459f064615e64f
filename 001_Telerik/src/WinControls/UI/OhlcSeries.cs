/*
 * Specializes the OHLC base series with an OhlcSeriesModel, OhlcDataPoint as the point type and
 * OhlcPointElement as the visual, and ValidatePoint accepts no other point type. The field
 * bindings for open, high, low and close come from the base classes. CreateDataPoint builds a
 * point from raw values, and the trackball text adds an open line ahead of the high, low and close
 * lines.
 */
using Telerik.Charting;
using Telerik.WinControls.Design;
using System.Drawing;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a <see cref="ChartSeries">ChartSeries</see> that is rendered as an Open-High-Low-Close bar. OhlcSeries is either used with <see cref="RadCartesianChartElement">RadCartesianChartElement</see> or individually in order to get zoom / pan support.
    /// </summary>
    public class OhlcSeries : OpenHighLowCloseSeriesBase
    {
        private OhlcSeriesModel model;
       
        public OhlcSeries()
            : base()
        {
        }
        
        public OhlcSeries(SizeF pointSize) : base(pointSize)
        {
           
        }
        
        public OhlcSeries(string openValueMember, string highValueMember, string lowValueMember,
             string closeValueMember)
            : base(openValueMember, highValueMember, lowValueMember, closeValueMember)
        {
        }

        protected override ChartDataPointCollection CreateModel()
        {
            // Stored for Model, which returns null until this has run.
            this.model = new OhlcSeriesModel();
            return new ChartDataPointCollection(this);
        }
        protected override DataPoint CreateDefaultDataPoint()
        {
            return new OhlcDataPoint();
        }
        
        /// <summary>
        /// Creates the <see cref="DataPointElement">DataPointElement</see> that is used by this series to present its data points
        /// </summary>
        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new OhlcPointElement(point);
        }

        internal override DataPoint CreateDataPoint(params double[] value)
        {
            // Values are taken by position as open, high, low, close, so at least four entries are
            // required.
            return new OhlcDataPoint { Open = value[0], High = value[1], Low = value[2], Close = value[3] };
        }

        public override ChartSeriesModel Model
        {
            get { return this.model; }
        }

        protected internal override void ValidatePoint(DataPoint item)
        {
            if (!(item is OhlcDataPoint))
            {
                throw new System.ArgumentException("The DataPoint is not valid for this ChartSeries.");
            }
        }

        protected internal override string GetDefaultTrackballTextForPoint(DataPoint point)
        {
            // Assumes an OhlcDataPoint with a non-null Category, as the member accesses below
            // dereference both.
            OhlcDataPoint clusteredPoint = point as OhlcDataPoint;
            
            string category = clusteredPoint.Category.ToString();
            if (clusteredPoint.Category is System.DateTime)
            {
                System.DateTime date = (System.DateTime)clusteredPoint.Category;
                category = date.ToShortDateString();
            }

            // Same layout as the HlcSeries text, with an Open line added and the category moved to
            // argument 5; for Name "S", Open 5, High 9, Low 3, Close 7 and category "Q1" the
            // result is "Q1\nSOpen: 5\nSHigh: 9\nSLow: 3\nSClose: 7".
            return string.Format("{5}\n{0}Open: {1}\n{0}High: {2}\n{0}Low: {3}\n{0}Close: {4}", 
			   this.Name, clusteredPoint.Open, clusteredPoint.High, clusteredPoint.Low,clusteredPoint.Close,category); 
        }
    }
}
