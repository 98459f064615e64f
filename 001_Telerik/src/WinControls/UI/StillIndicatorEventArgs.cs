using System;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Provides data for the still indiciators events.
    /// </summary>
	public class StillIndicatorEventArgs:EventArgs
	{
		ChartStillIndicator indicator;
        /// <summary>
        /// Initializes an instance of the StillIndicatorEventArgs class.
        /// </summary>
        /// <param name="indicator"></param>
        public StillIndicatorEventArgs(ChartStillIndicator indicator)
		{
			// The controller passes its own instance, so handlers see and can change the live
			// indicator.
			this.indicator = indicator;
		}
        /// <summary>
        /// Gets the initator of the event.
        /// </summary>
        public ChartStillIndicator Indicator
        {
            get
            {
                return this.indicator;
            }
        }

	}
}
