/*
 * Declares an assembly-level marker attribute that carries no data.
 */
namespace System.Drawing
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
	internal class AssemblyMarkerAttribute : Attribute
	{
		public AssemblyMarkerAttribute()
		{
		}
	}
}
