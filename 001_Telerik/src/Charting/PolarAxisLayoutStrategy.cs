using System;

namespace Telerik.Charting.Primitives.Axes
{
    /// <summary>
    /// Lays the polar (radius) axis out from the centre of the plot to its edge, in the
    /// direction of the area's start angle; each tick's slot location is its point on that line.
    /// </summary>
    public class PolarAxisLayoutStrategy : AxisModelLayoutStrategy
    {
        public override double GetZoom()
        {
            return 1;
        }

        internal override double GetDesiredThickness()
        {
            return 0;
        }

        internal override void Arrange(RadRect rect)
        {
            AxisModel axis = this.owner;
            PolarChartAreaModel area = axis.chartArea as PolarChartAreaModel;
            RadRect plot = axis.chartArea != null ? axis.chartArea.plotArea.layoutSlot : rect;
            double angle = 360 - (area != null ? area.StartAngle : 0);
            double radius = plot.Width / 2;
            foreach (AxisTickModel tick in axis.ticks)
            {
                RadPoint point = RadMath.GetArcPoint(angle, plot.Center, (double)tick.normalizedValue * radius);
                tick.layoutSlot = new RadRect(point.X, point.Y, 0, 0);
            }

            this.MeasureLabels();
            foreach (AxisLabelModel label in axis.labels)
            {
                RadPoint point = RadMath.GetArcPoint(angle, plot.Center, (double)label.normalizedPosition * radius);
                label.layoutSlot = new RadRect(point.X - label.desiredSize.Width / 2, point.Y + axis.MajorTickLength, label.desiredSize.Width, label.desiredSize.Height);
            }
        }
    }

    /// <summary>
    /// Lays a radial (angle) axis out around the plot's circle: ticks on the circle, labels
    /// beyond them.
    /// </summary>
    public class RadialAxisLayoutStrategy : AxisModelLayoutStrategy
    {
        public override double GetZoom()
        {
            return 1;
        }

        /// <summary>
        /// The room a label needs beyond the circle, on each side.
        /// </summary>
        internal override double GetDesiredThickness()
        {
            RadSize size = this.MeasureLabels();
            return this.owner.MajorTickLength + Math.Max(size.Width, size.Height);
        }

        /// <summary>
        /// The screen angle of a normalized value: values grow counter-clockwise from the start
        /// angle, clockwise on an inverse axis.
        /// </summary>
        internal double GetAngle(double normalizedValue)
        {
            PolarChartAreaModel area = this.owner.chartArea as PolarChartAreaModel;
            double angle = 360 * normalizedValue * (this.owner.isInverse ? -1 : 1) + (area != null ? area.StartAngle : 0);
            return ((360 - angle) % 360 + 360) % 360;
        }

        internal override void Arrange(RadRect rect)
        {
            AxisModel axis = this.owner;
            RadRect plot = axis.chartArea != null ? axis.chartArea.plotArea.layoutSlot : rect;
            double radius = plot.Width / 2;
            foreach (AxisTickModel tick in axis.ticks)
            {
                RadPoint point = RadMath.GetArcPoint(this.GetAngle((double)tick.normalizedValue), plot.Center, radius);
                tick.layoutSlot = new RadRect(point.X, point.Y, 0, 0);
            }

            foreach (AxisLabelModel label in axis.labels)
            {
                RadSize size = label.desiredSize;
                double labelRadius = radius + axis.MajorTickLength + Math.Max(size.Width, size.Height) / 2;
                RadPoint point = RadMath.GetArcPoint(this.GetAngle((double)label.normalizedPosition), plot.Center, labelRadius);
                label.layoutSlot = new RadRect(point.X - size.Width / 2, point.Y - size.Height / 2, size.Width, size.Height);
            }
        }
    }
}

namespace Telerik.Charting.Primitives.Shapes
{
}
