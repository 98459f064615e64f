/*
 * Hands a label element to label-formatting handlers; Series is the label's data point presenter
 * cast to ChartSeries, so it is null for any other presenter.
 */
namespace Telerik.WinControls.UI
{
	public class ChartViewLabelFormattingEventArgs
	{
		private LabelElement labelElement;

		public ChartViewLabelFormattingEventArgs(LabelElement labelElement)
		{
			this.labelElement = labelElement;
		}

		public LabelElement LabelElement
		{
			get { return this.labelElement; }
		}

		public ChartSeries Series
		{
			get { return this.labelElement.DataPoint.Presenter as ChartSeries; }
		}
	}
}
