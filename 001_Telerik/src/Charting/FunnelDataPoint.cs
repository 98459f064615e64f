namespace Telerik.Charting
{
	using System.Drawing.Drawing2D;
	using System.Runtime.CompilerServices;
	using Telerik.WinControls.UI;
	using Telerik.Windows.Controls.Converters;

	/// <summary>
	/// Represents a data point used by <see cref="FunnelSeries"/>.
	/// </summary>
	public class FunnelDataPoint : SingleValueDataPoint
	{
		/// <summary>
		/// Value index used for reading value bounded to <see cref="FunnelSeries.LegendTitleMember"/>.
		/// </summary>
		internal const int LegendTitleIndex = 1;

		/// <summary>
		/// Registered so that a LegendTitle change invalidates the whole chart area.
		/// </summary>
		internal static readonly int LegendTitlePropertyKey = PropertyKeys.Register(typeof(FunnelDataPoint), 
			"LegendTitle", ChartAreaInvalidateFlags.All);

		private string legendTitle;

		private GraphicsPath path;

		/// <summary>
		/// Initializes a new instance of the <see cref="FunnelDataPoint"/> class.
		/// </summary>
		public FunnelDataPoint()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FunnelDataPoint"/> class.
		/// </summary>
		public FunnelDataPoint(double value)
		{
			this.Value = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FunnelDataPoint"/>
		/// </summary>
		/// <param name="value">The Value of the point</param>
		/// <param name="legendTitle">The legendItem of the point</param>
		public FunnelDataPoint(double value, string legendTitle)
		{
			this.Value = value;
			this.LegendTitle = legendTitle;
		}

		/// <summary>
		/// Gets or sets the title text shown in legend item corresponding to this instance.
		/// </summary>
		public string LegendTitle
		{
			get
			{
				// The bound value wins only when the presenter is a FunnelSeries with
				// LegendTitleMember set and the point has a data item. Otherwise the local title
				// is used, and a null or empty title falls back to the label text.
				FunnelSeries funnelSeries = this.Presenter as FunnelSeries;
				if (funnelSeries != null && funnelSeries.LegendTitleMember != null && this.DataItem != null)
				{
					return this.GetBoundValue<string>(FunnelDataPoint.LegendTitleIndex);
				}
				
				if (!string.IsNullOrEmpty(this.legendTitle))
				{
					return this.legendTitle;
				}

				return System.Convert.ToString(this.Label);
			}
			set
			{
				// Writes go to both the bound item and the local field, so the title survives if
				// the data item is later removed.
				if (this.DataItem != null)
				{
					this.SetBoundValue(FunnelDataPoint.LegendTitleIndex, value);
				}

				this.legendTitle = value;
			}
		}

		/// <summary>
		/// Gets the path of this <see cref="FunnelDataPoint"/>.
		/// </summary>
		public GraphicsPath Path
		{
			get
			{
				return this.path;
			}
			internal set
			{
				this.path = value;
			}
		}

		/// <summary>
		/// With no explicit label, the label is the numeric value.
		/// </summary>
		internal override object GetDefaultLabel()
		{
			return this.Value;
		}
	}
}
