/*
 * Base for line-style series. It builds a PointSeriesModel, accepts only categorical points,
 * renders each point as a CartesianLinePointElement and formats trackball text with two decimals.
 * Point size defaults to empty unless a size is passed to the constructor.
 */
using System;
using System.Windows.Forms;
using Telerik.Charting;
using System.Drawing;

namespace Telerik.WinControls.UI
{
    public abstract class LineSeriesBase : CartesianPointSeries
    {
        /// <summary>
        /// Assigned inside CreateModel, which the ChartSeries constructor calls. It is therefore
        /// set before any LineSeriesBase constructor body runs.
        /// </summary>
        private PointSeriesModel model;

        public LineSeriesBase()
            : base()
        {
            // Overrides this instance's PointSize default to SizeF.Empty. The SizeF constructor
            // sets an explicit local value instead.
            this.SetDefaultValueOverride(ChartSeries.PointSizeProperty, System.Drawing.SizeF.Empty);
        }

        public LineSeriesBase(SizeF pointSize)
            :base()
        {
            this.PointSize = pointSize;
        }

        public LineSeriesBase(string valueMember)
            : base(valueMember)
        {
            this.SetDefaultValueOverride(ChartSeries.PointSizeProperty, System.Drawing.SizeF.Empty);
        }

        protected override ChartDataPointCollection CreateModel()
        {
            this.model = new PointSeriesModel();
            return new ChartDataPointCollection(this);
        }

        public override ChartSeriesModel Model
        {
            get
            {
                return this.model;
            }
        }

        protected internal override void ValidatePoint(Telerik.Charting.DataPoint item)
        {
            if (!(item is CategoricalDataPoint))
            {
                throw new ArgumentException("The DataPoint is not valid for this ChartSeries.");
            }
        }

        protected override void ApplyStyleSettingsCore(PropertySettingGroup group)
        {
            if (View == null)
                return;

            // The style index is the series' position in the view's series list, not in the parent
            // area as in ChartSeries.GetStyleIndex. Without a view, no style is applied.
            int index = this.View.Series.IndexOf(this);
            this.ApplyStyleByIndex(group, index);
        }
       
        protected override DataPointElement CreatePointElement(Telerik.Charting.DataPoint point)
        {
            return new CartesianLinePointElement(point);
        }

        protected internal override string GetDefaultTrackballTextForPoint(Telerik.Charting.DataPoint point)
        {
            IParentIndicator controller = this as IParentIndicator;
            if (controller != null)
            {
                int index = this.DataPoints.IndexOf(point);
                // When the series is an IParentIndicator, the child indicator's point at the same
                // index is added on a second line. For example, values 3.14159 and 2.5 give "Name:
                // 3.14\nName: 2.50".
                return string.Format("{0}: {1:F2}\n{0}: {2:F2}", this.Name, ((CategoricalDataPoint)point).Value, ((CategoricalDataPoint)controller.ChildIndicator.DataPoints[index]).Value);
            }

            return string.Format("{0}: {1:F2}", this.Name, ((CategoricalDataPoint)point).Value);
        }
    }
}
