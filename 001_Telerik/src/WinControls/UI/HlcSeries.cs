/*
 * Defines a Cartesian chart series whose points carry high, low and close values. Each value comes
 * from a data-source field whose name is kept in a member property and bound to a fixed slot of
 * the data point collection's binding source: 2 for high, 3 for low, 4 for close. CreateModel,
 * CreateDefaultDataPoint and CreatePointElement supply the series model, the HlcDataPoint type and
 * the HlcPointElement visual, and ValidatePoint rejects any other point type. The member setters
 * rebind one slot at a time, while BindMembers rebinds all three after the base bindings. When no
 * horizontal axis is given and the series is the area's first, it creates a date-time categorical
 * axis.
 */
using System.ComponentModel;
using Telerik.Charting;
using Telerik.WinControls.Design;
using System.Drawing;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a <see cref="ChartSeries">ChartSeries</see> that visualizes High-Low-Close data points
    /// </summary>
    public class HlcSeries : CartesianSeries
    {
        /// <summary>
        /// Created by CreateModel and returned by Model; it stays null until CreateModel has run.
        /// </summary>
        private HlcSeriesModel model;
        private string highValueMember;
        private string lowValueMember;
        private string closeValueMember;
      
        public HlcSeries()
            : base()
        {
        }
        
        /// <summary>
        /// Without an explicit base call, this runs the parameterless base constructor before
        /// PointSize is assigned.
        /// </summary>
        public HlcSeries(SizeF pointSize)
	    {
            this.PointSize = pointSize;
        }
    
        /// <summary>
        /// Only stores the field names; they are bound when BindMembers runs or when a member
        /// property is later set to a different value.
        /// </summary>
        public HlcSeries(string highValueMember, string lowValueMember,
            string closeValueMember)
            : base()
        {
            this.highValueMember = highValueMember;
            this.lowValueMember = lowValueMember;
            this.closeValueMember = closeValueMember;
        }

        /// <summary>
        /// Gets or sets the field name of the data item that provides High-values from the chart's underlying data source.
        /// </summary>
        [Browsable(true)]
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        public string HighValueMember
        {
            get
            {
                return this.highValueMember;
            }
            set
            {
                // Assigning the same name again does nothing, so no rebind happens; any different
                // name, null included, is passed to Bind for slot 2.
                if (this.highValueMember != value)
                {
                    this.highValueMember = value;
                    this.DataPoints.BindingSource.Bind(this.highValueMember, 2);
                }
            }
        }

        /// <summary>
        /// Gets or sets the field name of the data item that provides Low-values from the chart's underlying data source.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        public string LowValueMember
        {
            get
            {
                return this.lowValueMember;
            }
            set
            {
                if (this.lowValueMember != value)
                {
                    this.lowValueMember = value;
                    // Slot 3 carries low values and is the same slot BindMembers uses.
                    this.DataPoints.BindingSource.Bind(this.lowValueMember, 3);
                }
            }
        }

        /// <summary>
        /// Gets or sets the field name of the data item that provides Close-values from the chart's underlying data source.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        public string CloseValueMember
        {
            get
            {
                return this.closeValueMember;
            }
            set
            {
                if (this.closeValueMember != value)
                {
                    this.closeValueMember = value;
                    // Slot 4 carries close values; OpenHighLowCloseSeriesBase uses slot 5 for
                    // open.
                    this.DataPoints.BindingSource.Bind(this.closeValueMember, 4);
                }
            }
        }

        protected internal override void BindMembers()
        {
            // The base bindings run first, then the three slots are bound from the stored names,
            // which covers names given to the constructor, since it never calls Bind itself.
            base.BindMembers();
            this.DataPoints.BindingSource.Bind(this.highValueMember, 2);
            this.DataPoints.BindingSource.Bind(this.lowValueMember, 3);
            this.DataPoints.BindingSource.Bind(this.closeValueMember, 4);
        }

        /// <summary>
        /// The model goes into the field read by Model; the returned collection is a separate
        /// object tied to this series.
        /// </summary>
        protected override ChartDataPointCollection CreateModel()
        {
            this.model = new HlcSeriesModel();
            return new ChartDataPointCollection(this);
        }
        protected override DataPoint CreateDefaultDataPoint()
        {
            return new HlcDataPoint();
        }
        
        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new HlcPointElement(point);
        }

        /// <summary>
        /// Determines whether the specified <see cref="HlcDataPoint"/> is valid for this series.
        /// </summary>
        /// <param name="item">The point to check.</param>
        /// <exception cref="System.ArgumentException">If the point is not valid for this series.</exception>
        protected internal override void ValidatePoint(DataPoint item)
        {
            // Any point that is not an HlcDataPoint, null included, is rejected with
            // ArgumentException.
            if (!(item is HlcDataPoint))
            {
                throw new System.ArgumentException("The DataPoint is not valid for this ChartSeries.");
            }
        }

        protected internal override string GetDefaultTrackballTextForPoint(DataPoint point)
        {
            // Assumes point is an HlcDataPoint with a non-null Category; otherwise the member
            // accesses below throw NullReferenceException.
            HlcDataPoint clusteredPoint = point as HlcDataPoint;
            
            string category = clusteredPoint.Category.ToString();
            // DateTime categories are shortened to the current culture's short date form; other
            // categories keep their ToString text.
            if (clusteredPoint.Category is System.DateTime)
            {
                System.DateTime date = (System.DateTime)clusteredPoint.Category;
                category = date.ToShortDateString();
            }

            // The category comes first, then one line per value, each prefixed by the series name
            // with no separator; for Name "S", High 10, Low 4, Close 7 and category "Q1" this
            // gives "Q1\nSHigh: 10\nSLow: 4\nSClose: 7".
            return string.Format("{4}\n{0}High: {1}\n{0}Low: {2}\n{0}Close: {3}", 
			    this.Name, clusteredPoint.High,clusteredPoint.Low,clusteredPoint.Close,category); 
        }
        
        internal override DataPoint CreateDataPoint(params double[] value)
        {
            // Values are read by position as high, low, close, so the array needs at least three
            // entries or IndexOutOfRangeException is thrown.
            return new HlcDataPoint { High= value[0], Low=value[1], Close= value[2] };
        }

        public override ChartSeriesModel Model
        {
            get { return this.model; }
        }

        internal override void RegisterHorizontalAxis(ChartView chartView)
        {
            // A supplied axis is added to the chart's axes only if it is missing, and it becomes
            // the area's first axis only when none is recorded yet.
            if (this.HorizontalAxis != null)
            {
                if (!chartView.Axes.Contains(this.HorizontalAxis))
                {
                    chartView.Axes.Add(this.HorizontalAxis);
                }

                if (this.area.firstAxis == null)
                {
                    this.area.firstAxis = this.HorizontalAxis;
                }
                return;
            }

            // With no axis given, the first series in the area creates its own
            // DateTimeCategoricalAxis; later series defer to the base registration.
            if (this.area.firstAxis == null)
            {
                // if this is the first series use the default presentation
                this.HorizontalAxis = new DateTimeCategoricalAxis();
                this.area.firstAxis = this.HorizontalAxis;
            }
            else
            {
                base.RegisterHorizontalAxis(chartView);
            }
        }

    }
}
