namespace Telerik.Charting
{
	internal class NumericalAxisPlotInfo : NumericalAxisPlotInfoBase
	{
		public double NormalizedValue;
		public bool IsInverse;

		public static NumericalAxisPlotInfo Create(AxisModel axis, double plotOffset,
            double value, double origin, bool isInverse)
		{
            NumericalAxisPlotInfo info = new NumericalAxisPlotInfo();
			info.Axis = axis;
			info.IsInverse = isInverse;
			info.PlotOriginOffset = plotOffset;
			info.NormalizedValue = value;
			info.NormalizedOrigin = origin;
			return info;
		}

		public override double CenterX(RadRect relativeRect)
		{
			return relativeRect.X + this.NormalizedValue * relativeRect.Width;
		}		

		public override double CenterY(RadRect relativeRect)
		{
			// Screen Y grows downward, so the value is measured up from the bottom edge: height
			// 200 and value 0.25 give Y + 150.
			return relativeRect.Y + (relativeRect.Height - this.NormalizedValue * relativeRect.Height);
		}

        public double ConvertToAngle()
        {
            // The full normalized axis maps to one full turn from the area's start angle, as the
            // radial axis lays it out on the screen.
            return ((Primitives.Axes.RadialAxisLayoutStrategy)this.Axis.layoutStrategy).GetAngle(this.NormalizedValue);
        }
	}
}
