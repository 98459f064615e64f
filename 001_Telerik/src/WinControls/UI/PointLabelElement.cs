/*
 * Places a point or polar series label at the series' LabelAngle and LabelDistanceToPoint from the
 * data point's center, then shifts it by PositionOffset. Other series types leave angle and
 * distance at 0, so their labels are centered on the point.
 */
namespace Telerik.WinControls.UI
{
	using System;
	using System.Drawing;
	using Telerik.Charting;
	using Telerik.WinControls;

	public class PointLabelElement : LabelElement
	{
		public PointLabelElement(DataPointElement dataPointElement) :
			base(dataPointElement)
		{
		}

		public static readonly RadProperty PositionOffsetProperty = RadProperty.Register(
			"PositionOffset", typeof(PointF), typeof(PointLabelElement),
			new RadPropertyMetadata(PointF.Empty));

		public PointF PositionOffset
		{
			get { return (PointF)this.GetValue(PositionOffsetProperty); }
			set
			{
				base.SetValue(PointLabelElement.PositionOffsetProperty, value);
			}
		}

		public override RadRect GetLayoutSlot()
		{
			SizeF size = this.MeasureLabel(this.Text, this.Font);
			ChartSeries series = this.DataPointElement.Parent as ChartSeries;
			double angle = 0;
			double distanceToPoint = 0;
			if (series is CartesianPointSeries)
			{
				angle = ((CartesianPointSeries)series).LabelAngle;
				distanceToPoint = ((CartesianPointSeries)series).LabelDistanceToPoint;
			}
			if (series is PolarSeries)
			{
				angle = ((PolarSeries)series).LabelAngle;
				distanceToPoint = ((PolarSeries)series).LabelDistanceToPoint;
			}
			double radianAngle = angle * (Math.PI / 180d);
			double x = this.DataPoint.LayoutSlot.Center.X + Math.Cos(radianAngle) * distanceToPoint - size.Width / 2;
			// Sine is subtracted because screen Y grows downward, so positive angles turn
			// counterclockwise. Example: angle 90 and distance 10 put the label's center 10 above
			// the point's center.
			double y = this.DataPoint.LayoutSlot.Center.Y - Math.Sin(radianAngle) * distanceToPoint - size.Height / 2;
			x += this.PositionOffset.X;
			y += this.PositionOffset.Y;
			
			return new RadRect(x, y, size.Width, size.Height);
		}
	}
}
