/*
 * Paints a PolarArea by building an ordered list of draw parts and drawing them in list order, so
 * later parts paint over earlier ones. The list is grid, annotations below series, series with
 * their labels, annotations above series, then axes. Draw rebuilds the list on every call to
 * reflect the area's current contents. Outside the designer, Draw may skip painting to relayout
 * series whose arrangement is invalid, for at most two passes in a row. GetPaintRectangle gives
 * the bounding box of a point set for callers that fill or clip shapes.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents renderer for <see cref="PolarArea"/> area.
    /// </summary>
    public class PolarRenderer : ChartRenderer
    {
        /// <summary>
        /// The area given to the constructor; every draw part is built from its grid, series,
        /// annotations and axes.
        /// </summary>
        PolarArea area;
        /// <summary>
        /// Counts consecutive Draw calls that only triggered a layout; painting resets it to zero.
        /// </summary>
        int renderPass = 0;
        /// <summary>
        /// Parts in paint order; Draw runs them first to last.
        /// </summary>
        List<IDrawPart> drawParts = new List<IDrawPart>();

        /// <summary>
        /// Creates new instance of <see cref="PolarRenderer"/> class.
        /// </summary>
        /// <param name="area">The area to be rendered by current renderer.</param>
        public PolarRenderer(PolarArea area)
            : base(area)
        {
            // The area is stored before Initialize, which reads it through Area.
            this.area = area;
            this.Initialize();
        }

        /// <summary>
        /// Gets the view of the renderer.
        /// </summary>
        public PolarArea View
        {
            get
            {
                return this.Area;
            }
        }

        /// <summary>
        /// Gets the area of the renderer.
        /// </summary>
        public PolarArea Area
        {
            get
            {
                return this.area;
            }
        }

        /// <summary>
        /// Gets the collection of the elements to be drawn.
        /// </summary>
        protected List<IDrawPart> DrawParts
        {
            get
            {
                return this.drawParts;
            }
        }

        /// <summary>
        /// Initializeds the renderer.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Clearing first keeps repeated Initialize calls from duplicating parts.
            this.drawParts.Clear();

            // The order of these calls is the paint order: grid lowest, axes highest.
            this.InitializeGrid();
            this.InitializeAnnotations(AnnotationDrawMode.BelowSeries);
            this.InitializeSeries();
            this.InitializeAnnotations(AnnotationDrawMode.AboveSeries);
            this.InitializeAxes();
        }

        private void InitializeGrid()
        {
            if (this.Area.Grid is PolarGrid)
            {
                this.drawParts.Add(new PolarGridDrawPart((PolarGrid)this.Area.Grid, this));
            }
        }

        private void InitializeSeries()
        {
            // Series are walked from last to first, so the first series is painted last and lands
            // on top. Three series add parts for 2, 1 and then 0.
            for (int i = this.Area.Series.Count - 1; i >= 0; i--)
            {
                if (this.Area.Series[i] is PolarAreaSeries)
                {
                    this.drawParts.Add(new PolarAreaSeriesDrawPart((PolarAreaSeries)this.Area.Series[i], this));
                }
                else if (this.Area.Series[i] is PolarLineSeries)
                {
                    this.drawParts.Add(new PolarLineSeriesDrawPart((PolarLineSeries)this.Area.Series[i], this));
                }
                else if (this.Area.Series[i] is PolarPointSeries)
                {
                    this.drawParts.Add(new PolarPointSeriesDrawPart((PolarPointSeries)this.Area.Series[i], this));
                }
                else if (this.Area.Series[i] is RadarAreaSeries)
                {
                    this.drawParts.Add(new RadarAreaSeriesDrawPart((RadarAreaSeries)this.Area.Series[i], this));
                }
                else if (this.Area.Series[i] is RadarLineSeries)
                {
                    this.drawParts.Add(new RadarLineSeriesDrawPart((RadarLineSeries)this.Area.Series[i], this));
                }
                else if (this.Area.Series[i] is RadarPointSeries)
                {
                    this.drawParts.Add(new RadarPointSeriesDrawPart((RadarPointSeries)this.Area.Series[i], this));
                }

                // A label part follows every series, including one that matched none of the types
                // above, so labels paint over that series.
                this.drawParts.Add(new PolarLabelElementDrawPart((PolarSeries)this.Area.Series[i], this));
            }
        }

        private void InitializeAxes()
        {
            // Index of the last polar axis part added, or -1 while none has been added yet.
            int polarAxisIndex = -1;

            // Axes come in the order of the axes collection's render enumerator.
            for (IEnumerator<Axis> axesEnumerator = this.Area.Axes.GetRenderEnumerator(); axesEnumerator.MoveNext(); )
            {
                if (axesEnumerator.Current is PolarAxis)
                {
                    this.drawParts.Add(new PolarAxisDrawPart((PolarAxis)axesEnumerator.Current, this));
                    polarAxisIndex = this.drawParts.Count - 1;
                    // Each polar axis adds its line, labels and title parts, in that order.
                    this.drawParts.Add(new AxisLabelDrawPart(axesEnumerator.Current, this));
                    this.drawParts.Add(new AxisTitleDrawPart(axesEnumerator.Current, this));
                }

                if (axesEnumerator.Current is RadialAxis)
                {
                    if (polarAxisIndex > -1)
                    {
                        // A radial axis found after a polar axis is inserted ahead of it, so it
                        // paints beneath the polar axis. With the polar axis at index 10, the
                        // radial axis takes 10, its labels take 11, and the polar axis moves to
                        // 12.
                        this.drawParts.Insert(polarAxisIndex, new RadialAxisDrawPart((RadialAxis)axesEnumerator.Current, this));
                        this.drawParts.Insert(polarAxisIndex + 1, new AxisLabelDrawPart(axesEnumerator.Current, this));
                    }
                    else
                    {
                        // A radial axis found first is simply appended, so a later polar axis
                        // again paints over it.
                        this.drawParts.Add(new RadialAxisDrawPart((RadialAxis)axesEnumerator.Current, this));
                        this.drawParts.Add(new AxisLabelDrawPart(axesEnumerator.Current, this));
                    }
                }
            }
        }

        private void InitializeAnnotations(AnnotationDrawMode drawMode)
        {
            for (int i = 0; i < this.Area.Annotations.Count; i++)
            {
                // Only these four annotation types with the requested DrawMode get a part; other
                // annotations are not drawn by this renderer.
                if (this.Area.Annotations[i] is PolarAxisGridLineAnnotation && this.Area.Annotations[i].DrawMode == drawMode)
                {
                    this.drawParts.Add(new PolarAxisGridLineAnnotationDrawPart(this.Area.Annotations[i] as PolarAxisGridLineAnnotation, this));
                }
                else if (this.Area.Annotations[i] is PolarAxisPlotBandAnnotation && this.Area.Annotations[i].DrawMode == drawMode)
                {
                    this.drawParts.Add(new PolarAxisPlotBandAnnotationDrawPart(this.Area.Annotations[i] as PolarAxisPlotBandAnnotation, this));
                }
                else if (this.Area.Annotations[i] is RadialAxisGridLineAnnotation && this.Area.Annotations[i].DrawMode == drawMode)
                {
                    this.drawParts.Add(new RadialAxisGridLineAnnotationDrawPart(this.Area.Annotations[i] as RadialAxisGridLineAnnotation, this));
                }
                else if (this.Area.Annotations[i] is RadialAxisPlotBandAnnotation && this.Area.Annotations[i].DrawMode == drawMode)
                {
                    this.drawParts.Add(new RadialAxisPlotBandAnnotationDrawPart(this.Area.Annotations[i] as RadialAxisPlotBandAnnotation, this));
                }
            }
        }

        /// <summary>
        /// Draws the parts of the area.
        /// </summary>
        /// <param name="context">The context to be drawn to.</param>
        public override void Draw(object context)
        {
            // Outside the designer, while under two deferred passes, the first series with an
            // invalid arrangement triggers a layout and this pass paints nothing.
            if (this.renderPass < 2 && this.Area.View.Owner.Control.Site == null)
            {
                for (int i = 0; i < this.Area.Series.Count; i++)
                {
                    if (!this.Area.Series[i].Model.IsArrangeValid)
                    {
                        this.Area.View.Layout();
                        this.renderPass++;
                        return;
                    }
                }
            }

            // Rebuilding here picks up any series, annotations or axes changed since the last
            // paint.
            this.Initialize();

            // The base draw runs before any draw part paints.
            base.Draw(context);

            for (int i = 0; i < drawParts.Count; i++)
            {
                drawParts[i].Draw();
            }

            // A completed paint re-enables deferral for the next Draw.
            this.renderPass = 0;
        }

        /// <summary>
        /// Gets the paint rectangle based on the supplied points.
        /// </summary>
        /// <param name="points">The points that will be internal to the paint rectangle.</param>
        /// <returns>Rectangle structure.</returns>
        public virtual RectangleF GetPaintRectangle(PointF[] points)
        {
            // The extremes start at the opposite limits so the first point sets all four.
            float left = float.MaxValue;
            float top = float.MaxValue;
            float right = float.MinValue;
            float bottom = float.MinValue;
            for (int i = 0; i < points.Length; i++)
            {
                if (left > points[i].X)
                {
                    left = points[i].X;
                }
                if (top > points[i].Y)
                {
                    top = points[i].Y;
                }
                if (right < points[i].X)
                {
                    right = points[i].X;
                }
                if (bottom < points[i].Y)
                {
                    bottom = points[i].Y;
                }
            }

            // Points (1,5) and (4,2) give a rectangle at (1,2), 3 wide and 3 high.
            return new RectangleF(left, top, right - left, bottom - top);
        }
    }
}
