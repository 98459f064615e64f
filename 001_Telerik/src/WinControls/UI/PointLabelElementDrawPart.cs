/*
 * Shifts point-series label slots and connecting-line ends by the part's offsets.
 */
using System.Drawing;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the point label element draw part.
    /// </summary>
    internal class PointLabelElementDrawPart : LabelElementDrawPart
    {
        public PointLabelElementDrawPart(ChartSeries element, IChartRenderer renderer)
            : base(element, renderer)
        {
        }

        /// <summary>
        /// Offsets the slot only under a CartesianRenderer, and Draw calls this only for labels
        /// without a smart rectangle.
        /// </summary>
        protected override RadRect AdjustLayoutSlot(RadRect rect, DataPointElement point)
        {
            if (this.Renderer is CartesianRenderer)
            {
                rect.X = rect.X + this.OffsetX;
                rect.Y = rect.Y + this.OffsetY;
            }
            return rect;
        }

        /// <summary>
        /// The start always gets the viewport offset.
        /// </summary>
        protected override PointF GetLineStart(LabelElement label, DataPointElement point, bool isSmartLabel)
        {
            PointF result = base.GetLineStart(label, point, isSmartLabel);
            result.X += this.ViewportOffsetX;
            result.Y += this.ViewportOffsetY;
            return result;
        }

        protected override PointF GetLineEnd(LabelElement label, DataPointElement point, bool isSmartLabel)
        {
            PointF result = base.GetLineEnd(label, point, isSmartLabel);
            // The end is offset only for slot-placed labels, because a smart rectangle is used as
            // it stands.
            if (!isSmartLabel)
            {
                result.X += this.ViewportOffsetX;
                result.Y += this.ViewportOffsetY;
            }

            return result;
        }
    }
}
