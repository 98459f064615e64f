using System.ComponentModel;
using Telerik.Charting;
using Telerik.WinControls.Design;
using System.Drawing;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a <see cref="ChartSeries">ChartSeries</see> that is drawn using Bezier lines. BezierSeries is either used with <see cref="RadCartesianChartElement">RadCartesianChartElement</see> or individually in order to get zoom / pan support. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// <list type="bullet">
    /// <item>
    /// <description>
    ///  <see cref="BezierSeries">BezierSeries</see> supports the following visuasl states: Loaded, Disabled, Normal, Pressed, MouseOver, Selected,
    /// Minimized, Collapsed, Maximized, Expanded and Active. You can modify the drawing settings of <see cref="BezierSeries">BezierSeries</see> data points 
    /// for individual state by processing the <see cref="RadChartView.VisualItemFormatting">VisualItemFormatting</see> event.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// You can control the ControlPoint1XMember,ControlPoint1YMember,YValueMember and XValueMember member properties
    ///through the ChartView's designer collection editors(Items and BindingSource collections).
    /// </description>
    /// </item>
    /// </list>
    /// </para>
    /// </remarks>
    public class BezierSeries : ScatterLineSeries
    {
        /// <summary>
        /// This hides the ScatterSeries model field, so Model must also be overridden here to
        /// return this field.
        /// </summary>
        private ChartSeriesModel model;
        private string controlPoint1XMember;
        private string controlPoint1YMember;
        private string controlPoint2XMember;
        private string controlPoint2YMember;
       
        public BezierSeries()
            : base()
        {
        }
        
        public BezierSeries(SizeF pointSize) : base(pointSize)
    	{
        }
        
        /// <summary>
        /// The control point members are only stored here and are bound later by BindMembers.
        /// </summary>
        public BezierSeries(string xValueMember, string yValueMember, string controlPoint1XMember, string controlPoint1YMember, string controlPoint2XMember, string controlPoint2YMember)
            : base(xValueMember, yValueMember)
        {

            this.controlPoint1XMember = controlPoint1XMember;
            this.controlPoint1YMember = controlPoint1YMember;
            this.controlPoint2XMember = controlPoint2XMember;
            this.controlPoint2YMember = controlPoint2YMember;
        }

        protected override ChartDataPointCollection CreateModel()
        {
            // Overriding CreateModel means the base class never assigns its own ScatterSeriesModel
            // for this series.
            this.model = new BezierSeriesModel();
            return new ChartDataPointCollection(this);
        }
                   
        protected override DataPoint CreateDefaultDataPoint()
        {
            return new BezierDataPoint();
        }
        
        internal override DataPoint CreateDataPoint(params double[] value)
        {
            // With only two items, the control point values keep their defaults.
            BezierDataPoint dataPoint = new BezierDataPoint();
            dataPoint.XValue = value[0];
            dataPoint.YValue = value[1];

            // If there are more than two items, all six are required; an array of 3 to 5 items
            // throws IndexOutOfRangeException.
            if (value.Length > 2)
            {
                dataPoint.ControlPoint1XValue = value[2];
                dataPoint.ControlPoint1YValue = value[3];
                dataPoint.ControlPoint2XValue = value[4];
                dataPoint.ControlPoint2YValue = value[5];
            }

            return dataPoint;
        }

        /// <summary>
        /// Creates the <see cref="DataPointElement">DataPointElement</see> that is used by this series to present its data points
        /// </summary>
        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new BezierPointElement(point);
        }

        /// <summary>
        /// Gets or sets the field name of the data item that provides the x-axis information of the first control point.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        public string ControlPoint1XMember
        {
            get
            {
                return this.controlPoint1XMember;
            }
            set
            {
                if (this.controlPoint1XMember != value)
                {
                    this.controlPoint1XMember = value;
                    // Slots 2 to 5 hold control point 1 X and Y, then control point 2 X and Y,
                    // after the X and Y slots 0 and 1.
                    this.DataPoints.BindingSource.Bind(this.controlPoint1XMember, 2);
                }
            }
        }

        /// <summary>
        /// Gets or sets the field name of the data item that provides the y-axis information of the first control point.
        /// </summary>
        [Browsable(true)]
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        public string ControlPoint1YMember
        {
            get
            {
                return this.controlPoint1YMember;
            }
            set
            {
                if (this.controlPoint1YMember != value)
                {
                    this.controlPoint1YMember = value;
                    this.DataPoints.BindingSource.Bind(this.controlPoint1YMember, 3);
                }
            }
        }

        /// <summary>
        /// Gets or sets the field name of the data item that provides the x-axis information of the second control point.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        public string ControlPoint2XMember
        {
            get
            {
                return this.controlPoint2XMember;
            }
            set
            {
                if (this.controlPoint2XMember != value)
                {
                    this.controlPoint2XMember = value;
                    this.DataPoints.BindingSource.Bind(this.controlPoint2XMember, 4);
                }
            }
        }

        /// <summary>
        /// Gets or sets the field name of the data item that provides the y-axis information of the second control point.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        public string ControlPoint2YMember
        {
            get
            {
                return this.controlPoint2YMember;
            }
            set
            {
                if (this.controlPoint2YMember != value)
                {
                    this.controlPoint2YMember = value;
                    this.DataPoints.BindingSource.Bind(this.controlPoint2YMember, 5);
                }
            }
        }


        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Spline
        {
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override float SplineTension
        {
            get
            {
                return 0;
            }
        }

        public override ChartSeriesModel Model
        {
            get { return this.model; }
        }
             
        protected internal override void BindMembers()
        {
            // The base call binds X and Y to slots 0 and 1 first, and then the control points are
            // added.
            base.BindMembers();
            this.DataPoints.BindingSource.Bind(this.controlPoint1XMember, 2);
            this.DataPoints.BindingSource.Bind(this.controlPoint1YMember, 3);
            this.DataPoints.BindingSource.Bind(this.controlPoint2XMember, 4);
            this.DataPoints.BindingSource.Bind(this.controlPoint2YMember, 5);
        }

        /// <summary>
        /// Determines whether the specified point is valid for this series.
        /// </summary>
        /// <param name="item"> The point to check. </param>
        /// <exception cref="System.ArgumentException">If the point is not valid for this series.</exception>
        protected internal override void ValidatePoint(DataPoint item)
        {
            // This check is stricter than the scatter check; a plain ScatterDataPoint is rejected.
            if (!(item is BezierDataPoint))
            {
                throw new System.ArgumentException("The DataPoint is not valid for this ChartSeries.");
            }
        }
    }
}
