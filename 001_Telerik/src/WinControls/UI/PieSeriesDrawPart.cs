using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Provides visual representation for <see cref="PieSeries"/>
    /// </summary>
    public class PieSeriesDrawPart : ChartSeriesDrawPart
    {
        private Dictionary<PieDataPoint, GraphicsPath> pointPaths;

        /// <summary>
        /// Initializes a new instance of the <see cref="PieSeriesDrawPart"/> class.
        /// </summary>
        /// <param name="series">The series.</param>
        /// <param name="renderer">The renderer.</param>
        public PieSeriesDrawPart(PieSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
            pointPaths = new Dictionary<PieDataPoint, GraphicsPath>();
        }

        /// <summary>
        /// Draws the series parts.
        /// </summary>
        public override void DrawSeriesParts()
        {
            PieSeriesModel model = this.Element.Model as PieSeriesModel;

            // The pie is drawn only when the diameter is positive, for example an empty layout
            // slot or a zero RadiusFactor.
            float diameter = this.CalculateDiameter();
            if (diameter > 0)
            {
                DrawPieSegments(model, diameter);
            }
        }

        /// <summary>
        /// Gets the point paths.
        /// </summary>
        public Dictionary<PieDataPoint, GraphicsPath> PointPaths
        {
            get
            {
                return this.pointPaths;
            }
        }

        /// <summary>
        /// Updates the point paths.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="path">The path.</param>
        protected void UpdatePointPaths(PieDataPoint point, GraphicsPath path)
        {
            // The existing entry is replaced so that each point keeps only the path from its
            // latest draw, which hit testing uses.
            if (this.pointPaths.ContainsKey(point))
            {
                this.pointPaths.Remove(point);
            }

            this.pointPaths.Add(point, path);
        }

        /// <summary>
        /// Calculates the diameter.
        /// </summary>
        /// <returns></returns>
        private float CalculateDiameter()
        {
            PieSeriesModel model = this.Element.Model as PieSeriesModel;
            // Using the smaller slot side keeps the circle inside the slot. In a 300x200 slot with
            // RadiusFactor 0.8 the diameter is 160.
            double diameter = Math.Min(model.LayoutSlot.Width, model.LayoutSlot.Height);
            diameter *= ((PieSeries)this.Element).RadiusFactor;
            return (float)diameter;
        }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <param name="angle">The angle.</param>
        /// <param name="radius">The radius.</param>
        /// <returns></returns>
        private PointF GetOffset(double angle, double radius)
        {
            // Angles are in degrees and y grows downward, so 90 degrees points straight down, the
            // same as the GDI+ pie angles.
            double radAngle = angle * Math.PI / 180;
            double x = Math.Cos(radAngle) * radius;
            double y = Math.Sin(radAngle) * radius;

            return new PointF((float)x, (float)y);
        }

        /// <summary>
        /// Draws the pie segments.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="diameter">The diameter.</param>
        private void DrawPieSegments(PieSeriesModel model, float diameter)
        {
            Graphics graphics = ((PieRenderer)Renderer).Graphics;
            RadGdiGraphics gdiGraphics = new RadGdiGraphics(graphics);

            for (int i = 0; i < model.DataPoints.Count; i++)
            {
                PiePointElement item = (PiePointElement)this.Element.Children[i];
                PieDataPoint dataPoint = (PieDataPoint)item.DataPoint;
                // Each slice can have its own radius, scaled from the series diameter.
                float itemDiameter = diameter * item.RadiusAspectRatio;

                GraphicsPath path = this.ConstructGraphicsPath(dataPoint, model.LayoutSlot, itemDiameter);
                this.UpdatePointPaths(dataPoint, path);

                RectangleF rect = this.GetPieSectionRect(dataPoint, model.LayoutSlot, itemDiameter);

                // The gradient runs along the middle of the slice. Start 30 with sweep 60 gives 60
                // degrees.
                item.GradientAngle = (float)(dataPoint.StartAngle + (dataPoint.SweepAngle / 2));

                FillPrimitiveImpl fill = new FillPrimitiveImpl(item, null);
                fill.PaintFill(gdiGraphics, path, rect);

                BorderPrimitiveImpl border = new BorderPrimitiveImpl(item, null);
                border.PaintBorder(gdiGraphics, null, path, rect);
            }
        }

        /// <summary>
        /// Generates a graphics path that must match the pie slice shape for a specific pie segment.
        /// </summary>
        /// <param name="point">The point that levels the data slice</param>
        /// <param name="modelLayoutSlot">The series model layout slot</param>
        /// <param name="diameter">The generated pie chart diameter</param>
        /// <returns>A path representing the shape of the data slice for a specific passed data point.</returns>
        protected virtual GraphicsPath ConstructGraphicsPath(PieDataPoint point, RadRect modelLayoutSlot, float diameter)
        {
            RectangleF pieSectionRect = this.GetPieSectionRect(point, modelLayoutSlot, diameter);
            GraphicsPath gp = new GraphicsPath();
            gp.AddPie(pieSectionRect.X, pieSectionRect.Y, pieSectionRect.Width, pieSectionRect.Height, (float)point.StartAngle,
                (float)point.SweepAngle);

            return gp;
        }

        protected PointF GetLinePointWithOffset(RectangleF rect, float angle, float diameter)
        {
            PointF pos = this.GetOffset(angle, diameter / 2);
            pos.X += rect.X + (rect.Width / 2);
            pos.Y += rect.Y + (rect.Height / 2);
            return pos;
        }

        /// <summary>
        /// The square is centered in the slot and is at least 1 pixel wide. Exploded slices move
        /// along their middle angle by OffsetFromCenter times the radius; with diameter 160 and
        /// offset 0.1 that is 8 pixels.
        /// </summary>
        protected RectangleF GetPieSectionRect(PieDataPoint point, RadRect modelLayoutSlot, float diameter)
        {
            float x = (float)(modelLayoutSlot.X + (modelLayoutSlot.Width - diameter) / 2);
            float y = (float)(modelLayoutSlot.Y + (modelLayoutSlot.Height - diameter) / 2);
            RectangleF pieSectionRect = new RectangleF(x, y, Math.Max(diameter, 1), Math.Max(diameter, 1));

            if (point.OffsetFromCenter > 0)
            {
                PointF offset = this.GetOffset(point.startAngle + point.sweepAngle / 2,
                    ((diameter / 2) * point.OffsetFromCenter));
                pieSectionRect.X += offset.X;
                pieSectionRect.Y += offset.Y;
            }

            return pieSectionRect;
        }
    }
}
