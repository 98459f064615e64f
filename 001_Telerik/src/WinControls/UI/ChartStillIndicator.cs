namespace Telerik.WinControls.UI
{
    using System.Drawing;

	/// <summary>
	/// Represents a single still line on the cartesian chart area.
	/// </summary>
	public class ChartStillIndicator
	{
		/// <summary>
		/// Point is relative to the plot origin. The controller adds PlotOriginX/Y when drawing and
		/// hit testing, and subtracts them when dragging.
		/// </summary>
		PointF point;
        /// <summary>
        /// Width is both the pen width and the core of the hit-test band.
        /// </summary>
        float width;
        Color color;
        string name;

        /// <summary>
        /// Initializes an instance of the ChartStillIndicator class.
        /// </summary>
        /// <param name="name"></param>
        public ChartStillIndicator(string name)
            :this(name, Color.Black)
		{
        }
        /// <summary>
		/// Initializes an instance of the ChartStillIndicator class.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="color"></param>
		public ChartStillIndicator(string name, Color color)
            : this(name, color, 2f)
		{
			
		}
		/// <summary>
		/// Initializes an instance of the ChartStillIndicator class.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="color"></param>
		/// <param name="width"></param>
		public ChartStillIndicator(string name, Color color, float width)
		{
			// Name is the key ChartStillIndicatorCollection uses for lookup and duplicate checks.
			// Changing it after insertion is not re-checked.
			this.name = name;
            this.color = color;
            this.width = width;
            // Every new indicator starts at (100, 100), whatever the chart size.
            this.point = new PointF(100, 100);

		}
        /// <summary>
        /// Gets or sets the current still indiciator screen location.
        /// </summary>
        public PointF Point
        {
            get
            {
                return this.point;
            }
            set
            {
                this.point = value;
            }
        }
        /// <summary>
        /// Gets or sets the width of the indiciator.
        /// </summary>
        public float Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the indiciator.
        /// </summary>
        public Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                this.color = value;
            }
        }
        /// <summary>
        /// Gets or sets the name of the indiciator.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
    }
}
