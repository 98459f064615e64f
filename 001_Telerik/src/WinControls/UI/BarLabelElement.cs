/*
 * Positions a bar's value label. In top mode the label sits just past the bar's value end, on the
 * side set by the chart orientation and the axis inversion; in any other mode it is centered on
 * the bar. The inherited PositionOffset is added last in every case.
 */
namespace Telerik.WinControls.UI
{
	using System.Drawing;
	using System.Windows.Forms;
	using Telerik.Charting;
	using Telerik.WinControls;

	public class BarLabelElement : OhlcLabelElement
	{
		/// <summary>
		/// Gap between the bar edge and the label in top mode. It starts at 5 and is not clamped.
		/// </summary>
		private int distanceToLabel = 5;

		public BarLabelElement(DataPointElement dataPointElement) :
			base(dataPointElement)
		{
		}

		public int DistanceToLabel
		{
			get { return this.distanceToLabel; }
			set { this.distanceToLabel = value; }
		}

		public override RadRect GetLayoutSlot()
		{
			RadRect rect = new RadRect();
			// A label whose parent is not a BarSeries gets an empty RadRect.
			BarSeries barSeries = this.DataPointElement.Parent as BarSeries;
			if (barSeries != null)
			{
				string text = Text;
				SizeF size = this.MeasureLabel(text, this.Font);
				RadRect dataPointRect = this.DataPoint.LayoutSlot;
				RadPoint dataPointCenter = new RadPoint();
				if (barSeries.LabelMode == Telerik.WinControls.UI.BarLabelModes.Top)
				{
					if (barSeries.area.Orientation == Orientation.Vertical)
					{
						if (barSeries.VerticalAxis.IsInverse)
						{
							// With an inverse vertical axis the bar's value end is its bottom, so
							// the label's top edge starts below it.
							dataPointCenter = new RadPoint(
								dataPointRect.Center.X - size.Width / 2,
								dataPointRect.Bottom);
							dataPointCenter.Y += this.DistanceToLabel;
						}
						else
						{
							// Example: bar slot at Y 50 with center X 20, label 30 by 12, gap 5:
							// the corner lands at (5, 33), so the label's bottom sits 5 above the
							// bar.
							dataPointCenter = new RadPoint(
								dataPointRect.Center.X - size.Width / 2,
								dataPointRect.Y - size.Height);
							dataPointCenter.Y -= this.DistanceToLabel;
						}
					}
					else
					{
						if (barSeries.HorizontalAxis.IsInverse)
						{
							dataPointCenter = new RadPoint(
								dataPointRect.X - size.Width,
								dataPointRect.Center.Y - size.Height / 2 + 1d);
							dataPointCenter.X -= this.DistanceToLabel;
						}
						else
						{
							dataPointCenter = new RadPoint(
								dataPointRect.Right,
								dataPointRect.Center.Y - size.Height / 2 + 1d);
							dataPointCenter.X += this.DistanceToLabel;
						}
					}
				}
				else
				{
					// Non-top modes ignore DistanceToLabel and center the label on the bar slot.
					dataPointCenter = new RadPoint(
						dataPointRect.Center.X - size.Width / 2,
						dataPointRect.Center.Y - size.Height / 2);
				}

				dataPointCenter.X += this.PositionOffset.X;
				dataPointCenter.Y += this.PositionOffset.Y;
				rect = new RadRect(
					dataPointCenter.X,
					dataPointCenter.Y,
					size.Width,
					size.Height);
			}

			return rect;
		}
	}
}
