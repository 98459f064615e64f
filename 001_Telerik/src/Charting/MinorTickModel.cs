using System;
using Telerik.Charting.Primitives.Shapes;

namespace Telerik.Charting
{	
	/// <summary>
	/// Encapsulates the model that describes a minor tick in a tick collection.
	/// </summary>
	internal class MinorTickModel : AxisTickModel
	{
		#region Public properties
		/// <summary>
		/// This type is the same as MajorTickModel except for the TickType it reports.
		/// </summary>
		internal override TickType Type
		{
			get
			{
				return TickType.Minor;
			}
		}
		#endregion
	}
}
