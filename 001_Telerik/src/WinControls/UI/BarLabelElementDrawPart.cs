/*
 * Adjusts label slots and connecting-line ends for bar series labels, so that a line leaves the
 * end of the bar that points away from the axis origin. AdjustLayoutSlot shifts a label slot by
 * OffsetX and OffsetY under a Cartesian renderer. GetLineStart and GetLineEnd take the base point
 * first and replace it only for an inverse axis or a horizontal area. The start point always gets
 * the viewport offset added. The end point gets it only for labels placed by their layout slot,
 * because Draw uses a smart rectangle as it stands.
 */
using System.Windows.Forms;
using System.Drawing;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the bar label element draw part.
    /// </summary>
    public class BarLabelElementDrawPart : LabelElementDrawPart
    {
        public BarLabelElementDrawPart(ChartSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        /// <summary>
        /// Draw calls this only for labels without a smart rectangle. Under any renderer other than
        /// CartesianRenderer the slot comes back unchanged.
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

        protected override PointF GetLineStart(LabelElement label, DataPointElement point, bool isSmartLabel)
        {
            BarSeries barSeries = this.Element as BarSeries;
            // Both line methods read the area orientation through this cast, so they expect a
            // CartesianRenderer.
            CartesianArea cartesianArea = ((CartesianRenderer)this.Renderer).Area;
            PointF result = base.GetLineStart(label, point, isSmartLabel);
            if (cartesianArea.Orientation == Orientation.Vertical)
            {
                // The base start is the top center of the bar's slot. With an inverse vertical
                // axis the free end of the bar is at the bottom, so the line starts there instead.
                if (barSeries.VerticalAxis.IsInverse)
                {
                    result = new PointF((float)point.DataPoint.LayoutSlot.Center.X, (float)point.DataPoint.LayoutSlot.Bottom);
                }
            }
            else
            {
                if (barSeries.HorizontalAxis.IsInverse)
                {
                    // Horizontal bars start at the middle of the left edge when the axis is
                    // inverse, and of the right edge otherwise. A slot at X=10, Y=5, 40 wide and
                    // 20 high gives (10,15) or (50,15).
                    result = new PointF((float)point.DataPoint.LayoutSlot.X, (float)point.DataPoint.LayoutSlot.Center.Y);
                }
                else
                {
                    result = new PointF((float)point.DataPoint.LayoutSlot.Right, (float)point.DataPoint.LayoutSlot.Center.Y);
                }
            }

            result.X += this.ViewportOffsetX;
            result.Y += this.ViewportOffsetY;

            return result;
        }

        protected override PointF GetLineEnd(LabelElement label, DataPointElement point, bool isSmartLabel)
        {
            BarSeries barSeries = this.Element as BarSeries;
            CartesianArea cartesianArea = ((CartesianRenderer)this.Renderer).Area;
            PointF result = base.GetLineEnd(label, point, isSmartLabel);
            RectangleF labelRectangle;

            if (isSmartLabel)
            {
                labelRectangle = label.SmartRectangle;
            }
            else
            {
                labelRectangle = ChartRenderer.ToRectangleF(label.GetLayoutSlot());
            }

            if (cartesianArea.Orientation == Orientation.Vertical)
            {
                if (barSeries.VerticalAxis.IsInverse)
                {
                    // With an inverse vertical axis the Bottom and Top cases swap the label edge
                    // the base uses: Bottom ends at the label's top edge and Top at its bottom
                    // edge. Other sides keep the base point.
                    switch (label.LineSide)
                    {
                        case LineSide.Bottom:
                            result = new PointF((float)labelRectangle.X + labelRectangle.Width / 2.0f, (float)labelRectangle.Y);
                            break;
                        case LineSide.Top:
                            result = new PointF((float)labelRectangle.X + labelRectangle.Width / 2.0f, (float)labelRectangle.Bottom);
                            break;
                    }
                }
            }
            else
            {
                if (barSeries.HorizontalAxis.IsInverse)
                {
                    // The same swap applies for an inverse horizontal axis: Right ends at the
                    // label's left edge and Left at its right edge.
                    switch (label.LineSide)
                    {
                        case LineSide.Right:
                            result = new PointF((float)labelRectangle.X, (float)labelRectangle.Y + labelRectangle.Height / 2.0f);
                            break;
                        case LineSide.Left:
                            result = new PointF((float)labelRectangle.Right, (float)labelRectangle.Y + labelRectangle.Height / 2.0f);
                            break;
                    }
                }
            }

            if (!isSmartLabel)
            {
                result.X += this.ViewportOffsetX;
                result.Y += this.ViewportOffsetY;
            }

            return result;
        }
    }
}
