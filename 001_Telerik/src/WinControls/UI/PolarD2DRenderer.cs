using Telerik.WinControls;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents polar D2D renderer for <see cref="PolarArea"/> area.
    /// </summary>
    public class PolarD2DRenderer : PolarRenderer
    {
        /// <summary>
        /// Creates new instance of <see cref="PolarD2DRenderer"/> class.
        /// </summary>
        /// <param name="view">The view to be rendered by current renderer.</param>
        public PolarD2DRenderer(PolarArea view)
            : base(view)
        {
        }
    }
}
