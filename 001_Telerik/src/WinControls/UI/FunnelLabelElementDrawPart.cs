using Telerik.WinControls.Paint;
using System.Drawing.Drawing2D;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the funnel label element draw part.
    /// </summary>
    public class FunnelLabelElementDrawPart : LabelElementDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FunnelLabelElementDrawPart"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="renderer">The renderer.</param>
        public FunnelLabelElementDrawPart(FunnelSeries element, IChartRenderer renderer)
            : base(element, renderer)
        {
        }

        /// <summary>
        /// Draws this instance.
        /// </summary>
        public override void Draw()
        {
            // The same check as the base class; keeps a subclass Draw from running for hidden
            // labels.
            if (!this.Element.ShowLabels)
            {
                return;
            }

            base.Draw();
        }

        protected override void DrawConnectingLine(RadGdiGraphics graphics, LabelElement label, DataPointElement point, bool isSmartLabel)
        {
            // Lines are antialiased only while the connector is drawn, then the previous mode
            // comes back.
            graphics.ChangeSmoothingMode(SmoothingMode.AntiAlias);
            base.DrawConnectingLine(graphics, label, point, isSmartLabel);
            graphics.RestoreSmoothingMode();
        }
    }
}
