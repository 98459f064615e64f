using System.ComponentModel;
using System.Drawing;
using Telerik.Charting;
using Telerik.WinControls.Design;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a <see cref="ChartSeries">ChartSeries</see> that is rendered as a collection of separate point elements. ScatterSeries is either used with <see cref="RadCartesianChartElement">RadCartesianChartElement</see> or individually in order to get zoom / pan support. 
    /// </summary>
    public class ScatterSeries : CartesianPointSeries
    {
        /// <summary>
        /// This field is assigned in CreateModel, so Model returns null until the base class has
        /// called CreateModel.
        /// </summary>
        private ChartSeriesModel model;
        private string xValueMember;
        private string yValueMember;

        public ScatterSeries()
            : base()
        {
        }
        
        /// <summary>
        /// This constructor does not chain to the member overload, so the X and Y members stay
        /// null.
        /// </summary>
        public ScatterSeries(SizeF pointSize)
	    {
            this.PointSize = pointSize;
        }
        
        /// <summary>
        /// The members are only stored here; they are bound later by BindMembers, because
        /// DataPoints may not be ready yet.
        /// </summary>
        public ScatterSeries(string xValueMember, string yValueMember)
            : base()
        {
            this.xValueMember = xValueMember;
            this.yValueMember = yValueMember;
        }

        /// <summary>
        /// The collection is created for the base class, and the scatter model is kept in a field
        /// so Model can return it.
        /// </summary>
        protected override ChartDataPointCollection CreateModel()
        {
            this.model = new ScatterSeriesModel();
            return new ChartDataPointCollection(this);
        }

        public override ChartSeriesModel Model
        {
            get 
            {
                return this.model;
            }
        }

        protected override DataPoint CreateDefaultDataPoint()
        {
            return new ScatterDataPoint();
        }
        
        internal override DataPoint CreateDataPoint(params double[] value)
        {
            // The array must hold at least two items, X first and then Y; a shorter array throws
            // IndexOutOfRangeException.
            return new ScatterDataPoint{ XValue = value[0], YValue = value[1] };
        }

        /// <summary>
        /// Creates the <see cref="DataPointElement">DataPointElement</see> that is used by this series to present its data points
        /// </summary>
        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new ScatterPointElement(point);
        }

        /// <summary>
        /// Gets or sets the field name of the data item that provides the x-axis information.
        /// </summary>
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        [Browsable(true)]
        public string XValueMember
        {
            get
            {
                return this.xValueMember;
            }
            set
            {
                if (this.xValueMember != value)
                {
                    this.xValueMember = value;
                    // Slot 0 of the binding source holds X and slot 1 holds Y; derived series use
                    // slots 2 and up, so these indexes must not move.
                    this.DataPoints.BindingSource.Bind(this.xValueMember, 0);
                }
            }
        }

        /// <summary>
        /// Gets or sets the field name of the data item that provides the y-axis information.
        /// </summary>
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        [Browsable(true)]
        public string YValueMember
        {
            get
            {
                return this.yValueMember;
            }
            set
            {
                if (this.yValueMember != value)
                {
                    this.yValueMember = value;
                    this.DataPoints.BindingSource.Bind(this.yValueMember, 1);
                }
            }
        }

        protected internal override void BindMembers()
        {
            // The display index is refreshed only when a display member is set; an empty or null
            // name skips that step.
            if (!string.IsNullOrEmpty(this.DisplayMember))
            {
                this.DataPoints.BindingSource.UpdateDisplayIndex();
            }

            // Both members are always rebound, including when they are null, so the binding source
            // sees the current state.
            this.DataPoints.BindingSource.Bind(this.xValueMember, 0);
            this.DataPoints.BindingSource.Bind(this.yValueMember, 1);
        }

        /// <summary>
        /// Determines whether the specified point is valid for this series.
        /// </summary>
        /// <param name="item">
        /// The point to check.
        /// </param>
        /// <exception cref="ArgumentException">
        /// If the point is not valid for this series.
        /// </exception>
        protected internal override void ValidatePoint(DataPoint item)
        {
            // Any type derived from ScatterDataPoint also passes this check.
            if (!(item is ScatterDataPoint))
            {
                throw new System.ArgumentException("The DataPoint is not valid for this ChartSeries.");
            }
        }

        internal override void RegisterHorizontalAxis(ChartView chartView)
        {
            if (this.HorizontalAxis != null)
            {
                if (!chartView.Axes.Contains(this.HorizontalAxis))
                {
                    chartView.Axes.Add(this.HorizontalAxis);
                }

                // The first axis registered in the area is kept as firstAxis, and an axis that is
                // already set is never replaced.
                if (this.area.firstAxis == null)
                {
                    this.area.firstAxis = this.HorizontalAxis;
                }
                return;
            }

            // For the first series in the area, a LinearAxis is created, since scatter X values
            // are numeric.
            if (this.area.firstAxis == null)
            {
                // if this is the first series use the default presentation
                this.HorizontalAxis = new LinearAxis();
                this.area.firstAxis = this.HorizontalAxis;
            }
            else
            {
                base.RegisterHorizontalAxis(chartView);
            }
        }

        protected internal override string GetDefaultTrackballTextForPoint(DataPoint point)
        {
            // Both values are shown with two decimals, for example 3.14159 and 2 become
            // "3.14:2.00".
            return string.Format("{0:F2}:{1:F2}", ((ScatterDataPoint)point).XValue, ((ScatterDataPoint)point).YValue);
        }
    }
}
