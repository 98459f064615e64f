using System.Collections.Generic;
using System.Windows.Forms;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the <see cref="PieArea"/> rendering procedure.
    /// </summary>
    public class PieRenderer : ChartRenderer
    {
        private PieArea area;
        private int renderPass;
        private List<IDrawPart> drawParts = new List<IDrawPart>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PieRenderer"/> class. 
        /// </summary>
        public PieRenderer(PieArea area)
            : base(area)
        {
            this.area = area;
            this.Initialize();
        }

        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <value>The area.</value>
        public PieArea View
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
        /// Hit tests the specified coordinates.
        /// </summary>
        public override DataPoint HitTest(int x, int y)
        {
            if (drawParts.Count > 0)
            {
                // Only the first draw part's paths are tested, and it is cast to
                // PieSeriesDrawPart, so this relies on the first series being a pie or donut.
                Dictionary<PieDataPoint, System.Drawing.Drawing2D.GraphicsPath> paths =
                    ((PieSeriesDrawPart)drawParts[0]).PointPaths;
                foreach (PieDataPoint dataPoint in paths.Keys)
                {
                    // The path created here is thrown away, because TryGetValue overwrites it.
                    System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                    paths.TryGetValue(dataPoint, out path);
                    if (path != null && path.IsVisible(x, y))
                    {
                        return dataPoint;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            drawParts.Clear();
            for (int i = 0; i < this.area.Series.Count; i++)
            {
                // DonutSeries is checked before PieSeries because a donut also passes the pie type
                // test.
                if (this.area.Series[i] is DonutSeries)
                {
                    this.drawParts.Add(new DonutSeriesDrawPart((DonutSeries)this.area.Series[i], this));
                }
                else if (this.area.Series[i] is PieSeries)
                {
                    this.drawParts.Add(new PieSeriesDrawPart((PieSeries)this.area.Series[i], this));
                }
                // The label part is added for every series, so every series is cast to PieSeries.
                this.drawParts.Add(new PieLabelElementDrawPart((PieSeries)this.area.Series[i], this));
            }
        }

        /// <summary>
        /// Draws this instance.
        /// </summary>
        public override void Draw(object context)
        {
            // At most three paints in a row are skipped to run a layout; once the limit is reached
            // the chart is drawn even if the layout is still invalid.
            if (this.renderPass < 3)
            {
                for (int i = 0; i < this.area.Series.Count; i++)
                {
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

            // Resetting after a full draw gives the next invalid layout a new budget of three
            // skipped passes.
            this.renderPass = 0;
        }
    }
}
