using System;

namespace Telerik.Charting
{	
	/// <summary>
	/// Encapsulates the model that describes a major tick in a tick collection.
	/// </summary>
	internal class MajorTickModel : AxisTickModel
	{
		#region Public properties
		/// <summary>
		/// The tick generators in LinearAxisModel yield only this type.
		/// </summary>
		internal override TickType Type
		{
			get
			{
				return TickType.Major;
			}
		}
		#endregion
	}
}
