using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a WaterfallSeries. By default the series is represented by rectangles very similar tho the RangeBarSeries
    /// </summary>
    public class WaterfallSeries : CartesianSeries
    {
        #region Dependency property registration

        /// <summary>
        /// Identifies the DrawConnectionsBetweenBars DependencyProperty.
        /// </summary>
        public static RadProperty DrawConnectionsBetweenBarsProperty = RadProperty.Register("DrawConnectionsBetweenBars", typeof(bool), typeof(WaterfallSeries),
            new RadPropertyMetadata(true));

        /// <summary>
        /// Identifies the ConnectionWidth DependencyProperty.
        /// </summary>
        public static RadProperty ConnectionWidthProperty = RadProperty.Register("ConnectionWidth", typeof(float), typeof(WaterfallSeries),
            new RadPropertyMetadata((float)2));

        /// <summary>
        /// Identifies the ConnectionColor DependencyProperty.
        /// </summary>
        public static RadProperty ConnectionColorProperty = RadProperty.Register("ConnectionColor", typeof(Color), typeof(WaterfallSeries),
            new RadPropertyMetadata(Color.Black));

        /// <summary>
        /// Identifies the ConnectionDashStyle DependencyProperty.
        /// </summary>
        public static RadProperty ConnectionDashStyleProperty = RadProperty.Register("ConnectionDashStyle", typeof(DashStyle), typeof(WaterfallSeries),
            new RadPropertyMetadata(DashStyle.Dash));

        /// <summary>
        /// Identifies the ConnectionDashPattern DependencyProperty.
        /// </summary>
        public static RadProperty ConnectionDashPatternProperty = RadProperty.Register("ConnectionDashPattern", typeof(float[]), typeof(WaterfallSeries),
            new RadPropertyMetadata((PropertyChangedCallback)null));

        #endregion

        #region Fields

        private string summaryMember;
        private string totalMember;

        /// <summary>
        /// Assigned in CreateModel and returned by Model. It stays null until CreateModel has run.
        /// </summary>
        Telerik.Charting.WaterfallSeriesModel model;
        
        #endregion

        #region Initialization

        /// <summary>
        /// Occurs in the constructor when an instance of the ChartDataPointCollection is created.
        /// Custom ChartSeries should override this method and return custom ChartDataPointCollection descendant that
        /// should asociate the Series with the appropriate charting Model
        /// </summary>
        protected override ChartDataPointCollection CreateModel()
        {
            // This method sets the model as a side effect and returns only the point collection,
            // so Model depends on this assignment.
            this.model = new Telerik.Charting.WaterfallSeriesModel();
            return new ChartDataPointCollection(this);
        }

        public WaterfallSeries()
            : base()
        {
        }

        /// <summary>
        /// Stores the member names in the fields directly, not through the property setters, so
        /// nothing is bound here. Binding to slots 2 and 3 happens later in BindMembers.
        /// </summary>
        public WaterfallSeries(string valueMember, string summaryMember, string totalMember)
            : base(valueMember)
        {
            this.summaryMember = summaryMember;
            this.totalMember = totalMember;
        }

        public WaterfallSeries(string valueMember, string summaryMember, string totalMember, string categoryMember)
            : base(valueMember, categoryMember)
        {
            this.summaryMember = summaryMember;
            this.totalMember = totalMember;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the SummaryMember which maps a particular data item property for the summary information
        /// </summary>
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(UITypeEditor))]
        [DefaultValue(null)]
        [Browsable(true)]
        public string SummaryMember
        {
            get
            {
                return this.summaryMember;
            }
            set
            {
                if (this.summaryMember != value)
                {
                    this.summaryMember = value;
                    // Slot 2 holds the summary member. The same index is used in BindMembers, so
                    // both must change together. Setting the same name again does not rebind.
                    this.DataPoints.BindingSource.Bind(this.summaryMember, 2);
                }
            }
        }

        /// <summary>
        /// Gets or sets the TotalMember which maps a particular data item property for the region constraint information
        /// </summary>
        [Browsable(true)]
        [DefaultValue(null)]
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(UITypeEditor))]
        public string TotalMember
        {
            get
            {
                return this.totalMember;
            }
            set
            {
                if (this.totalMember != value)
                {
                    this.totalMember = value;
                    // Slot 3 holds the total member. It must match the index used in BindMembers.
                    this.DataPoints.BindingSource.Bind(this.totalMember, 3);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to draw connections between the bars
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        public bool DrawConnectionsBetweenBars
        {
            get
            {
                return (bool)this.GetValue(WaterfallSeries.DrawConnectionsBetweenBarsProperty);
            }
            set
            {
                this.SetValue(WaterfallSeries.DrawConnectionsBetweenBarsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the ConnectionWidth property which configures the
        /// width of the segment which connect the bars in the series. The property value is of type float, default value is 2.
        /// </summary>
        [DefaultValue(2f)]
        [Browsable(true)]
        public float ConnectionWidth
        {
            get
            {
                // The value is unboxed as float, so the registered default must be a boxed float
                // (2f). A boxed int default would make this cast throw.
                return (float)this.GetValue(WaterfallSeries.ConnectionWidthProperty);
            }
            set
            {
                this.SetValue(WaterfallSeries.ConnectionWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the ConnectionColor property which configures the
        /// color segment which connect the bars in the series. The property value is of type Color, default value is Color.Black.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(typeof(Color), "Black")]
        public Color ConnectionColor
        {
            get
            {
                return (Color)this.GetValue(WaterfallSeries.ConnectionColorProperty);
            }
            set
            {
                this.SetValue(WaterfallSeries.ConnectionColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the ConnectionDashStyle property which configures the
        /// dash style of the segment which connect the bars in the series. The default value is DashStyle.Dash.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(DashStyle.Dash)]
        public DashStyle ConnectionDashStyle
        {
            get
            {
                return (DashStyle)this.GetValue(WaterfallSeries.ConnectionDashStyleProperty);
            }
            set
            {
                this.SetValue(WaterfallSeries.ConnectionDashStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the ConnectionDashPattern property which configures the custom
        /// dash pattern of the segment which connect the bars in the series.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        public float[] ConnectionDashPattern
        {
            get
            {
                // Returns null until a pattern is set, because the property is registered without
                // a default.
                return (float[])this.GetValue(WaterfallSeries.ConnectionDashPatternProperty);
            }
            set
            {
                this.SetValue(WaterfallSeries.ConnectionDashPatternProperty, value);
            }
        }

        public override Telerik.Charting.ChartSeriesModel Model
        {
            get
            {
                return this.model;
            }
        }

        #endregion

        #region Methods

        protected internal override void BindMembers()
        {
            base.BindMembers();
            // Rebinds the summary and total members to the same slots 2 and 3 that their setters
            // use. A null member name is passed through as it is.
            this.DataPoints.BindingSource.Bind(this.SummaryMember, 2);
            this.DataPoints.BindingSource.Bind(this.TotalMember, 3);
        }

        protected internal override void ValidatePoint(Telerik.Charting.DataPoint item)
        {
            // Only WaterfallDataPoint instances are accepted. GetDefaultTrackballTextForPoint
            // relies on this when it casts with "as" and does no null check.
            if (!(item is Telerik.Charting.WaterfallDataPoint))
            {
                throw new ArgumentException("The DataPoint is not valid for this ChartSeries.");
            }
        }

        protected override Telerik.Charting.DataPoint CreateDefaultDataPoint()
        {
            return new Telerik.Charting.WaterfallDataPoint();
        }

        protected override DataPointElement CreatePointElement(Telerik.Charting.DataPoint point)
        {
            // Every point in this series is drawn by a WaterfallPointElement.
            return new WaterfallPointElement(point);
        }

        protected override void OnApplyPalette()
        {
            base.OnApplyPalette();
            if (this.Palette != null)
            {
                foreach (DataPointElement element in this.Children)
                {
                    // The palette colors are set as local values on each point element.
                    element.SetValue(UIChartElement.BackColorProperty, this.Palette.Fill);
                    element.SetValue(UIChartElement.BorderColorProperty, this.Palette.Stroke);
                }
            }
            else
            {
                foreach (DataPointElement element in this.Children)
                {
                    // Clearing only the local values removes colors applied by an earlier palette,
                    // so the non-local values apply again.
                    element.ResetValue(UIChartElement.BackColorProperty, ValueResetFlags.Local);
                    element.ResetValue(UIChartElement.BorderColorProperty, ValueResetFlags.Local);
                }
            }
        }

        protected internal override string GetDefaultTrackballTextForPoint(Telerik.Charting.DataPoint point)
        {
            Telerik.Charting.WaterfallDataPoint wp = point as Telerik.Charting.WaterfallDataPoint;
            // DateTime categories are shown as a short date in the current culture. Any other
            // category uses its ToString().
            string category = wp.Category.ToString();
            if (wp.Category is DateTime)
            {
                DateTime dt = (DateTime)wp.Category;
                category = dt.ToShortDateString();
            }

            string body = "{0}";
            // Summary and total bars show only the category. Other points show "category: value".
            // For example, category "Q1" with value 5 gives "Q1: 5", and as a summary it gives
            // "Q1". A point with no value gives "Q1: ".
            if (!wp.IsTotal && !wp.IsSummary)
            {
                body += ": {1}";
            }
            // When body is "{0}", string.Format ignores the value argument.
            return string.Format(body, category, wp.Value.HasValue ? Convert.ToString(wp.Value.Value) : string.Empty);
        }

        #endregion
        
    }
}
