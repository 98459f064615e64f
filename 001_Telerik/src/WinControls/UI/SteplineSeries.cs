using System.Drawing;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
	/// <summary>
	/// Represents a line series whose points are connected by steps.
	/// </summary>
	public class SteplineSeries : LineSeriesBase
	{
        public SteplineSeries()
        {
            // Overrides the inherited PointSize default to SizeF.Empty.
            this.SetDefaultValueOverride(ChartSeries.PointSizeProperty, SizeF.Empty);
        }

        public SteplineSeries(SizeF pointSize)
        {
            // Sets PointSize as a local value instead and leaves the default override untouched,
            // unlike the other constructors.
            this.PointSize = pointSize;
        }

		/// <summary>
		/// Creates a new instance of the SteplineSeries class with the specified value member.
		/// </summary>
        public SteplineSeries(string valueMember)
            : base(valueMember)
		{
            this.SetDefaultValueOverride(ChartSeries.PointSizeProperty, SizeF.Empty);
		}

        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new SteplinePointElement(point);
        }
	}
}
