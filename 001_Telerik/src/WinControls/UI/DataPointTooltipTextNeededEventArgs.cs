namespace Telerik.WinControls.UI
{
	using System;
	using System.Windows.Forms;
	using Charting;
	using Styles;

	/// <summary>
	/// Provides data for the DataPointTooltipTextNeeded event.
	/// </summary>
	public class DataPointTooltipTextNeededEventArgs : EventArgs
	{
		private ToolTip tooltip;
		private DataPoint dataPoint;
		private string text;

		/// <summary>
		/// Initializes an instance of the DataPointTooltipTextNeededEventArgs class.
		/// </summary>
		public DataPointTooltipTextNeededEventArgs(ToolTip tooltip, DataPoint dataPoint, string text)
		{
			this.tooltip = tooltip;
			this.dataPoint = dataPoint;
			// text is the proposed tooltip text. Handlers may replace it through Text, and the
			// setter accepts any value.
			this.text = text;
		}
		/// <summary>
		/// Gets the added tooltip.
		/// </summary>
		public ToolTip Tooltip
		{
			get
			{
				return tooltip;
			}
		}
		/// <summary>
		/// Gets or sets the information that will be displayed in the tooltip.
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}
		/// <summary>
		/// Gets the target data point of the tooltip.
		/// </summary>
		public DataPoint DataPoint
		{
			get
			{
				return dataPoint;
			}
		}
	}
}
