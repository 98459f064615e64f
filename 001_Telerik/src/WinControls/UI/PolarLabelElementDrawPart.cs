
namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the polar label element draw part.
    /// </summary>
    public class PolarLabelElementDrawPart : LabelElementDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PolarLabelElementDrawPart"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="renderer">The renderer.</param>
        public PolarLabelElementDrawPart(ChartSeries element, IChartRenderer renderer)
            : base(element, renderer)
        {
        }
    }
}
