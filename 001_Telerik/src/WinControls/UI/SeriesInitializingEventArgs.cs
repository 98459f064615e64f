using System;
using System.ComponentModel;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a class that defines the data object used in the SeriesInitializing event.
    /// </summary>
    public class SeriesInitializingEventArgs : CancelEventArgs
    {
        // Fields
        private Type seriesType;
        /// <summary>
        /// The source series from the main chart; a handler can read it to choose SeriesType.
        /// </summary>
        private CartesianSeries series;

        /// <summary>
        /// Initializes new instance of the SeriesInitializingEventArgs class. 
        /// </summary>
        /// <param name="type">The object type of the series</param>
        /// <param name="series">The instance of the series</param>
        public SeriesInitializingEventArgs(Type type, CartesianSeries series)
        {
            // SeriesType starts as the runtime type of the source series. A handler may replace it
            // with any CartesianSeries type that has a parameterless constructor.
            this.SeriesType = type;
            this.Series = series;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the object type of the series.
        /// </summary>
        public Type SeriesType
        {
            get
            {
                return this.seriesType;
            }
            set
            {
                this.seriesType = value;
            }
        }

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
