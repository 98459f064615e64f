namespace Telerik.WinControls.UI
{
	using System;
	using System.Collections.Generic;
	using Charting;
    using System.Drawing;
    using Telerik.WinControls.Primitives;

    /// <summary>
    /// Defines an element that displays additional information about a certain data point.
    /// </summary>
	public class TrackballInfoElement : LightVisualElement
	{
        /// <summary>
        /// The default (0, 0) places the tracking info exactly at the point location.
        /// </summary>
        private Size offset = new Size(0, 0);   

        /// <summary>
        /// Gets or sets the offset (x, y) the tracking info will appear relative to the actual point location.
        /// </summary>
        public Size Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }   
	}

	/// <summary>
	/// Provides data for the LocationChanged event.
	/// </summary>
	public class LocationChangedEventArgs : EventArgs
	{
		TrackballInfoElement element;
		List<DataPointInfo> points;
		PointF location;

        /// <summary>
        /// Initializes an instance of the LocationChangedEventArgs class.
        /// </summary>
        /// <param name="location"></param>
        /// <param name="element"></param>
        /// <param name="points"></param>
		public LocationChangedEventArgs(PointF location, TrackballInfoElement element, List<DataPointInfo> points)
		{
			this.location = location;
			this.element = element;
			// The list is stored as given, not copied. Changes a handler makes to it are visible
			// to the caller.
			this.points = points;
		}
		/// <summary>
		/// Gets the currrent tracking info location in scree coordinates.
		/// </summary>
		public PointF Location
		{
			get
			{
				return location;
			}
		}
        /// <summary>
        /// Gets the collection of the info sources (DataPointInfo items), representing the data points
        /// under the cursor.
        /// </summary>
		public List<DataPointInfo> Points
		{
			get
			{
				return points;
			}
		}
		/// <summary>
		/// Gets the tracking visual information element.
		/// </summary>
		public TrackballInfoElement Element
		{
			get
			{
				return element;
			}
		}

        /// <summary>
        /// Gets or sets the offset of the tracking info relative to the actual point location.
        /// </summary>
        public Size Offset
        {
            // Forwards to the element, so a value set here stays on the element after the event.
            // element must not be null.
            get
            {
                return element.Offset;
            }
            set
            {
                element.Offset = value;
            }
        }   
	}
    /// <summary>
    /// Provides data for the InfoTextNeeded event.
    /// </summary>
	public class TextNeededEventArgs : EventArgs
	{
		private TrackballInfoElement element;
		private List<DataPointInfo> points;
        string text;
        /// <summary>
        /// Initializes an instance of the TextNeededEventArgs class.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="points"></param>
        /// <param name="text"></param>
		public TextNeededEventArgs(TrackballInfoElement element, List<DataPointInfo> points, string text)
		{
            // text is the proposed default. Handlers overwrite it through Text.
            this.text = text;
			this.element = element;
			this.points = points;
        }
        /// <summary>
        /// Gets the collection of the info sources (DataPointInfo items), representing the data points
        /// under the cursor.
        /// </summary>
		public List<DataPointInfo> Points
		{
			get
			{
				return points;
			}
		}
        /// <summary>
        /// Gets the tracking visual information element.
        /// </summary>
		public TrackballInfoElement Element
		{
			get
			{
				return element;
			}
		}
        /// <summary>
        /// Gets or sets the text that will be displayed inside the TrackballInfoElement element.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }
	}
}
