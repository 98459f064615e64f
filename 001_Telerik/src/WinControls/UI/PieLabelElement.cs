/*
 * Places pie and donut labels along the bisector of each slice. GetLayoutSlot turns the series
 * layout area, radius factor, label offset and the slice's own offset into a distance from the pie
 * center. It then finds the point at the slice's middle angle and shifts the label by an anchor
 * offset from GetLabelPositionOffset, so the label lies beside that point rather than over it.
 */
namespace Telerik.WinControls.UI
{
	using System;
	using System.Drawing;
	using Telerik.Charting;
	using Telerik.WinControls;

	public class PieLabelElement : LabelElement
	{
		public PieLabelElement(DataPointElement dataPointElement) :
			base(dataPointElement)
		{
		}

		public static readonly RadProperty RadialOffsetProperty = RadProperty.Register(
			"RadialOffset", typeof(float), typeof(PieLabelElement),
			new RadPropertyMetadata(0f));

		public float RadialOffset
		{
			get { return (float)this.GetValue(RadialOffsetProperty); }
			set
			{
				base.SetValue(PieLabelElement.RadialOffsetProperty, value);
			}
		}

		public override RadRect GetLayoutSlot()
		{
            RadRect result = new RadRect();
			PieSeries series = this.DataPointElement.Parent as PieSeries;
			if (series == null)
			{
				return result;
			}
			RadRect area = series.Model.LayoutSlot;
			PieDataPoint dataPoint = this.DataPoint as PieDataPoint;
			// Diameter available to the slices; half of it is the outer radius.
			float labelSectorDim = Math.Min((float)area.Width, (float)area.Height) * series.RadiusFactor;
			PointF center = new PointF((float)(area.X + area.Width / 2), (float)(area.Y + area.Height / 2));
		
			float offsetFromCenter = series.LabelsOffsetFromCenter;
			SizeF size = this.MeasureLabel(this.Text, this.Font);
			
			double dataPointRadius = labelSectorDim / 2;
			if (series.LabelMode == PieLabelModes.Radial)
			{
				if (series is DonutSeries)
				{
					// In radial mode a donut label sits at the middle of the ring, since inner/2 +
					// dim/4 equals (inner + outer)/2. Example: dim 200 and inner factor 0.5 give
					// inner 50, outer 100 and radius 75.
					float innerRadius = labelSectorDim / 2 * ((DonutSeries)series).InnerRadiusFactor;
					dataPointRadius = innerRadius + (labelSectorDim / 4 - (innerRadius / 2));
				}
				else
				{
					// A pie label in radial mode starts halfway out from the center.
					dataPointRadius = labelSectorDim / 4;
				}
				// With the doubled factor, a pie label in radial mode ends at the same distance as
				// in the other mode: dim/4 × 2 × factor = dim/2 × factor. Only the anchor differs.
				offsetFromCenter *= 2;
			}
			
			// Example: dim 200 in the default mode, RadialOffset 0, slice offset 0 and
			// LabelsOffsetFromCenter 1.2 give 100 × 1 × 1.2 = 120.
			dataPointRadius = (dataPointRadius + this.RadialOffset) * (dataPoint.OffsetFromCenter + 1) * offsetFromCenter;
			PointF dataPointPosition = this.GetOffset(dataPoint.startAngle + dataPoint.sweepAngle / 2, dataPointRadius);
			SizeF labelPositionOffset = this.GetLabelPositionOffset(size, dataPoint.startAngle + dataPoint.sweepAngle / 2);
			
			center.X += dataPointPosition.X - labelPositionOffset.Width;
			center.Y += dataPointPosition.Y - labelPositionOffset.Height;

			result = new RadRect(center.X, center.Y, size.Width, size.Height);

			return result;
		}
		
		private PointF GetOffset(double angle, double radius)
		{
			// Angles are in degrees. Screen Y points down, so angles grow clockwise from the
			// positive X axis.
			double normalAngle = angle * RadMath.DegToRad;
			double x = Math.Cos(normalAngle) * radius;
			double y = Math.Sin(normalAngle) * radius;
			
			return new PointF((float)x, (float)y);
		}
		
		private SizeF GetLabelPositionOffset(SizeF labelSize, double angle)
		{
			// As a side effect of layout, sets the leader-line side as a default override: Top for
			// angles strictly between 0 and 180, Bottom otherwise.
			if (angle > 0 && angle < 180)
			{
				this.SetDefaultValueOverride(LabelElement.LineSideProperty, LineSide.Top);
			}
			else
			{
				this.SetDefaultValueOverride(LabelElement.LineSideProperty, LineSide.Bottom);
			}
			
			PieSeries series = this.DataPointElement.Parent as PieSeries;
			
			if (series.LabelMode == PieLabelModes.Radial)
			{
				// Radial labels are centered on the computed point.
				return new SizeF(labelSize.Width / 2, labelSize.Height / 2);
			}
			
			// The anchor decides which point of the label touches the computed point; for example,
			// 180 uses the right edge's middle and 270 the bottom center. Between those angles the
			// choice depends on whether LabelsOffsetFromCenter is below 0.75. Angles strictly
			// between 0 and 90 reach the end and get no offset, which puts the label's top-left
			// corner on the point.
			angle %= 360;
			
			if (angle == 0)
			{
				return new SizeF(0, labelSize.Height / 2);
			}
			if (angle == 90)
			{
				return new SizeF(labelSize.Width / 2, 0);
			}

			if (angle > 90 && angle < 180)
			{
				if (series.LabelsOffsetFromCenter < (float)0.75)
				{
					return new SizeF(labelSize.Width / 2, 0);
				}
				return new SizeF(labelSize.Width, 0);
			}
			if (angle == 180)
			{
				return new SizeF(labelSize.Width, labelSize.Height / 2);
			}
			if (angle > 180 && angle < 270)
			{
				if (series.LabelsOffsetFromCenter < (float)0.75)
				{
					return new SizeF(labelSize.Width / 2, labelSize.Height);
				}
				return new SizeF(labelSize.Width, labelSize.Height);
			}
			if (angle == 270)
			{
				return new SizeF(labelSize.Width / 2, labelSize.Height);
			}
			if (angle > 270)
			{
				if (series.LabelsOffsetFromCenter < (float)0.75)
				{
					return new SizeF(labelSize.Width / 2, labelSize.Height);
				}
				return new SizeF(0, labelSize.Height);
			}
			
			return new SizeF();
		}
	}
}
