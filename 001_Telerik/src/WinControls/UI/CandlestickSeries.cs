using Telerik.Charting;
using Telerik.WinControls.Design;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a <see cref="ChartSeries">ChartSeries</see> that visualizes Open-High-Low-Close data points as a candlestick
    /// </summary>
    public class CandlestickSeries : OhlcSeries
    {
        /// <summary>
        /// Only the visual element changes; the data, bindings and validation are the same as
        /// OhlcSeries.
        /// </summary>
        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new CandlestickPointElement(point);
        }
    }
}
