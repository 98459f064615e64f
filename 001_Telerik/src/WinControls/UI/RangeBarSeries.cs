/*
 * A range series whose points are drawn as RangeBarPointElement instances, backed by its own
 * RangeBarSeriesModel.
 */
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class RangeBarSeries : RangeSeriesBase
    {
        private RangeBarSeriesModel model;
        public RangeBarSeries()
        {
        }

        public RangeBarSeries(string highMember, string lowMember)
            : base(highMember, lowMember)
        {
        }

        public RangeBarSeries(string highMember, string lowMember, string categoryMember)
            : base(highMember, lowMember, categoryMember)
        {
        }

        /// <summary>
        /// Replaces the base CreateModel, so Model returns this RangeBarSeriesModel rather than a
        /// model of the base class. The point collection is built the same way as in the base.
        /// </summary>
        protected override ChartDataPointCollection CreateModel()
        {
            this.model = new RangeBarSeriesModel();
            return new ChartDataPointCollection(this);
        }

        /// <summary>
        /// Returns null until CreateModel has run.
        /// </summary>
        public override ChartSeriesModel Model
        {
            get
            {
                return this.model;
            }
        }

        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new RangeBarPointElement(point);
        }
    }
}
