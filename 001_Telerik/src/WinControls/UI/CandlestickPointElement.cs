using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI.StateManagers;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a model of a candlestick visual point
    /// </summary>
    public class CandlestickPointElement : OhlcPointElement
    {
        /// <summary>
        /// The empty static constructor still causes the static constructor of OhlcPointElement to
        /// run, so its property registrations happen first.
        /// </summary>
        static CandlestickPointElement()
        {
        }

        /// <summary>
        /// This element adds no behavior of its own; it gives candlestick points a separate element
        /// type for styling.
        /// </summary>
        public CandlestickPointElement(DataPoint point)
            : base(point)
        {
        }
    }
}
