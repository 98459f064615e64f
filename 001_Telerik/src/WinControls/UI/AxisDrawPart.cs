using System.Drawing;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Defines the layout logic for an <see cref = "Axis"/>.
    /// </summary>
    public class AxisDrawPart : DrawPart<Axis>
    {
        /// <summary>
        /// Initializes a new instance of the AxisDrawPart class.
        /// </summary>
        public AxisDrawPart(Axis axis, IChartRenderer renderer)
            : base(axis, renderer)
        {
        }

        /// <summary>
        /// Performs rendering and drawing operations while traversing the drawing graph.
        /// </summary>
        public override void Draw()
        {
            bool valid = this.IsElementValid();

            if (!valid)
            {
                return;
            }

            Charting.AxisModel model = this.Element.Model;

            // The model has to be told about the zoom before anything is drawn, so that the axis
            // reflects the current zoom.
            model.OnZoomChanged();

            Graphics g = this.Renderer.Surface as Graphics;

            RectangleF clipRect = this.GetClipRect();

            // The clip applies only to the axis line and the ticks. Scale breaks are drawn after
            // the clip is reset, so they may extend beyond it.
            g.SetClip(clipRect);

            this.DrawAxis();
            this.DrawTicks();

            g.ResetClip();

            this.DrawScaleBreaks();
        }

        /// <summary>
        /// Determines whether the element state is valid state for drawing.
        /// </summary>
        /// <returns>if is valid for drawing</returns>
        protected override bool IsElementValid()
        {
            // An axis with no model, or whose layout slot has an invalid size, is never drawn.
            if (this.Element.Model == null || this.Element.Model.layoutSlot.IsSizeValid() == false)
            {
                return false;
            }

            return base.IsElementValid();
        }

        /// <summary>
        /// Gets the clip rect of the axis when it's being drawn.
        /// </summary>
        /// <returns>RectangleF.</returns>
        protected virtual RectangleF GetClipRect()
        {
            RectangleF bounds = ChartRenderer.ToRectangleF(this.Element.Model.layoutSlot);
            // The clip is grown by one pixel on each side so that strokes lying on the slot edge
            // are not cut off.
            bounds.Inflate(1, 1);
            return bounds;
        }

        /// <summary>
        /// Draws the axis.
        /// </summary>
        protected virtual void DrawAxis()
        {
        }

        /// <summary>
        /// Draws the ticks.
        /// </summary>
        protected virtual void DrawTicks()
        {
        }

        /// <summary>
        /// Draws the scale breaks.
        /// </summary>
        protected virtual void DrawScaleBreaks()
        {
        }
    }
}
