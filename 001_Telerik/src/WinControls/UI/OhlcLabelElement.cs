/*
 * Places an OHLC label centered horizontally over its data point's layout slot, with the label's
 * bottom edge on the slot's top edge, then shifts it by PositionOffset. BarLabelElement derives
 * from this class and applies the same offset.
 */
namespace Telerik.WinControls.UI
{
	using System.Drawing;
	using Telerik.Charting;
	
	public class OhlcLabelElement : LabelElement
	{
		public static readonly RadProperty PositionOffsetProperty = RadProperty.Register(
			"PositionOffset", typeof(PointF), typeof(OhlcLabelElement),
			new RadPropertyMetadata(PointF.Empty));

		public OhlcLabelElement(DataPointElement dataPointElement) :
			base(dataPointElement)
		{
		}

		public PointF PositionOffset
		{
			get { return (PointF)this.GetValue(PositionOffsetProperty); }
			set
			{
				base.SetValue(OhlcLabelElement.PositionOffsetProperty, value);
				// Besides storing the value, also raises a PositionOffset change notification.
				this.OnNotifyPropertyChanged("PositionOffset");
			}
		}

	    public override RadRect GetLayoutSlot() {
			SizeF labelSize = this.MeasureLabel(this.Text, this.Font);

			RadRect dataPointRect = this.DataPoint.LayoutSlot;
			// Example: slot center X 40, slot top 20, label 30 by 12: the label's corner lands at
			// (25, 8).
			RadPoint p = new RadPoint(dataPointRect.Center.X - labelSize.Width / 2, dataPointRect.Y - labelSize.Height);
			p.X += this.PositionOffset.X;
			p.Y += this.PositionOffset.Y;

			return new RadRect(p.X, p.Y, labelSize.Width, labelSize.Height);
	    }
	}
}
