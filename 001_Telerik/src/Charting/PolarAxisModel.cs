using Telerik.Charting.Primitives.Axes;

namespace Telerik.Charting
{
	/// <summary>
	/// Encapsulates the model that drives the layout of axis elements created for a linear axis that runs along a polar axis of a PolarCartesianGridLineModel.
	/// </summary>
	public class PolarAxisModel : LinearAxisModel
	{
        /// <summary>
        /// A polar axis shows five ticks by default.
        /// </summary>
        internal override int DefaultTickCount
		{
			get
			{
				return 5;
			}
		}

        internal override AxisModelLayoutStrategy CreateLayoutStrategy()
		{
            return new PolarAxisLayoutStrategy();
		}

        /// <summary>
        /// The minimum defaults to 0 whatever range the data has.
        /// </summary>
        internal override double GetDefaultMinimumOverride(ValueRange<double> valueRange)
        {
            return 0;
        }

        /// <summary>
        /// Negative values are mirrored, so -3 plots at the same position as 3.
        /// </summary>
        internal override double TransformValue(double value)
        {
            if (value < 0)
            {
                value *= -1;
            }

            return value;
        }
	}
}
