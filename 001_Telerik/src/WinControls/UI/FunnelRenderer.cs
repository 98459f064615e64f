using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the <see cref="FunnelArea"/> rendering procedure.
    /// </summary>
    public class FunnelRenderer : ChartRenderer
    {
        private FunnelArea area;
        private int renderPass;
        private List<IDrawPart> drawParts = new List<IDrawPart>();

        /// <summary>
        /// Initializes a new instance of the <see cref="FunnelRenderer"/> class. 
        /// </summary>
        public FunnelRenderer(FunnelArea area)
            : base(area)
        {
            this.area = area;
            this.Initialize();
        }

        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <value>The area.</value>
        public FunnelArea View
        {
            get
            {
                return this.area;
            }
        }

        /// <summary>
        /// Gets the draw parts.
        /// </summary>
        /// <value>The draw parts.</value>
        protected List<IDrawPart> DrawParts
        {
            get
            {
                return this.drawParts;
            }
        }

        /// <summary>
        /// Hits the test.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public override DataPoint HitTest(int x, int y)
        {
            // Draw parts are asked in the order Initialize added them, so the first part whose
            // shape contains the point wins and later series are not checked.
            for (int i = 0; i < this.drawParts.Count; i++)
            {
                DataPoint item = this.drawParts[i].HitTest(new Point(x, y));

                if (item != null)
                {
                    return item;
                }
            }

            return base.HitTest(x, y);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Draw calls this before every paint, so the list is rebuilt from the current series
            // each time and never keeps parts for removed series.
            drawParts.Clear();
            for (int i = 0; i < this.area.Series.Count; i++)
            {
                if (this.area.Series[i] is FunnelSeries)
                {
                    this.drawParts.Add(new FunnelSeriesDrawPart((FunnelSeries)this.area.Series[i], this));
                }
                // The label part is added for every series, not only funnel series, so the cast
                // assumes the area holds funnel series only.
                this.drawParts.Add(new FunnelLabelElementDrawPart((FunnelSeries)this.area.Series[i], this));
            }
        }

        /// <summary>
        /// Draws this instance.
        /// </summary>
        public override void Draw(object context)
        {
            // At most three paints in a row are skipped to run a layout, so a model that never
            // becomes arranged still gets drawn on the fourth try.
            if (this.renderPass < 3)
            {
                for (int i = 0; i < this.area.Series.Count; i++)
                {
                    // The Site check applies the deferred layout only at run time, not on a
                    // designer surface; the first series needing arrange ends this paint.
                    if (!this.area.Series[i].Model.IsArrangeValid && this.area.View.Owner.Control.Site == null)
                    {
                        // only perform a single layout cycle as we do not actually have the full view at that point
                        this.area.View.Layout();

                        this.renderPass++;
                        return;
                    }
                }
            }

            this.Initialize();

            base.Draw(context);

            for (int i = 0; i < drawParts.Count; i++)
            {
                drawParts[i].Draw();
            }

            // Resetting after a full draw lets the next invalid layout get its own three skipped
            // passes.
            this.renderPass = 0;
        }
    }
}
