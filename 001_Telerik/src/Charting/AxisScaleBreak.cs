using System;
using System.Linq;

namespace Telerik.Charting
{
	/// <summary>
	/// Represents information about a ScaleBreak, placed within an axis. 
	/// </summary>
	public class AxisScaleBreak
	{
        private string name;
        /// <summary>
        /// From and To are held as object, so one type covers the double, DateTime and string
        /// constructors. Nothing here checks that both bounds share a type or that From precedes
        /// To.
        /// </summary>
        private object from;
        private object to;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisScaleBreak"/> class.
        /// </summary>
        public AxisScaleBreak()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisScaleBreak"/> class.
        /// </summary>
        public AxisScaleBreak(string name, double from, double to)
		{
			this.name = name;
			this.from = from;
			this.to = to;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisScaleBreak"/> class.
        /// </summary>
		public AxisScaleBreak(string name, DateTime from, DateTime to)
		{
			this.name = name;
			this.from = from;
			this.to = to;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisScaleBreak"/> class.
        /// </summary>
		public AxisScaleBreak(string name, string from, string to)
		{
			this.name = name;
			this.from = from;
			this.to = to;
		}

        /// <summary>
        /// Gets or sets the name of the scale break.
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

        /// <summary>
        /// Gets or sets the break Start of the AxisBreakInfo.
        /// Can be of type double, and DateTime.
        /// </summary>
		public Object From
		{
			get
			{
				return this.from;
			}
			set
			{
				this.from = value;
			}
		}

        /// <summary>
        /// Gets or sets the break End of the AxisBreakInfo. 
        /// Can be of type double, and DateTime.
        /// </summary>
		public Object To
		{
			get
			{
				return this.to;
			}
			set
			{
				this.to = value;
			}
		}
	}
}
