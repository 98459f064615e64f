using System.ComponentModel;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Provides data specific for the <see cref="RangeSelectorScaleLabelElement.Initializing"/> event.
    /// </summary>
    public class LabelInitializingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Cancelling these arguments is the CancelEventArgs way to signal that the label should
        /// not be set up.
        /// </summary>
        private RangeSelectorChartScaleLabelElement labelElement;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelInitializingEventArgs"/> class.
        /// </summary>
        /// <param name="labelElement">Label element.</param>
        public LabelInitializingEventArgs(RangeSelectorChartScaleLabelElement labelElement)
        {
            this.LabelElement = labelElement;
        }

        /// <summary>
        /// Gets or sets the label element.
        /// </summary>
        public RangeSelectorChartScaleLabelElement LabelElement
        {
            get { return this.labelElement; }
            set { this.labelElement = value; }
        }
    }
}
