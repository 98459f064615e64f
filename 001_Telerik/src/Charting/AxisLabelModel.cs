namespace Telerik.Charting
{	
	/// <summary>
	/// Represents the model of an axis label.
	/// </summary>
	public class AxisLabelModel : ContentNode
	{
		#region Fields

        /// <summary>
        /// Element ties this model to the visual label element that draws it.
        /// </summary>
        internal int virtualIndex;
		internal decimal normalizedPosition;
		internal Telerik.WinControls.UI.AxisLabelElement Element;
		
		#endregion
	}
}
