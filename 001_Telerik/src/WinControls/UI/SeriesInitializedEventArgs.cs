using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a class that defines the data object used in the SeriesInitialized event.
    /// </summary>
    public class SeriesInitializedEventArgs : System.ComponentModel.CancelEventArgs
    {
        // Fields
        private CartesianSeries series;

        /// <summary>
        /// Initializes new instance of the SeriesInitializedEventArgs class. 
        /// </summary>
        /// <param name="series">The object type of the series</param>
        public SeriesInitializedEventArgs(CartesianSeries series)
        {
            // Assigned through the property so that a derived class overriding nothing still goes
            // through one setter.
            this.Series = series;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the object series.
        /// </summary>
        public CartesianSeries Series
        {
            get
            {
                return this.series;
            }
            set
            {
                this.series = value;
            }
        }

        #endregion
    }
}
