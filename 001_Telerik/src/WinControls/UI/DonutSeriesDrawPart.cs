using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the drawing mechanism for <see cref="DonutSeries"/>
    /// </summary>
    public class DonutSeriesDrawPart : PieSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DonutSeriesDrawPart"/> class.
        /// </summary>
        /// <param name="series">The series.</param>
        /// <param name="renderer">The renderer.</param>
        public DonutSeriesDrawPart(PieSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        /// <summary>
        /// Generates a graphics path that must match the donut slice shape for a specific pie segment.
        /// </summary>
        /// <param name="point">The point that levels the data slice</param>
        /// <param name="modelLayoutSlot">The series model layout slot</param>
        /// <param name="diameter">The generated pie chart diameter</param>
        /// <returns>A path representing the shape of the data slice for a specific passed data point.</returns>
        protected GraphicsPath ConstructDonutGraphicsPath(PieDataPoint point, RadRect modelLayoutSlot, float diameter)
        {
            float innerRadiusFactor = ((DonutSeries)this.Element).InnerRadiusFactor;
            // A factor of 1 gives a plain pie slice, not a ring.
            if (innerRadiusFactor == 1)
            {
                //InnerRadiusFactor set to 1 != donut
                return base.ConstructGraphicsPath(point, modelLayoutSlot, diameter);
            }

            // draw ring
            GraphicsPath gp = new GraphicsPath();
            // A slice with no sweep (a zero or empty point) has no ring to trace.
            if (point.SweepAngle == 0)
            {
                return gp;
            }

            RectangleF pieSectionRect = this.GetPieSectionRect(point, modelLayoutSlot, diameter);

            // The inner rectangle is shrunk on every side by radius times the factor. With
            // diameter 160 and factor 0.5 it is 40 in from each side, so the hole has a diameter
            // of 80.
            float innerRectOffset = (diameter / 2) * innerRadiusFactor;
            RectangleF innerRingSectionRect = new RectangleF(
                pieSectionRect.X + innerRectOffset,
                pieSectionRect.Y + innerRectOffset,
                pieSectionRect.Width - (innerRectOffset * 2),
                pieSectionRect.Height - (innerRectOffset * 2));

            GraphicsPath gpFirst = new GraphicsPath();
            gpFirst.AddArc(pieSectionRect, (float)point.StartAngle, (float)point.SweepAngle);
            // The outer arc is added clockwise first, and then reversed; only its reversed last
            // point, the arc's start, is used later to close the ring.
            gp.AddPath(gpFirst, false);
            gpFirst.Reverse();

            GraphicsPath gpSecond = new GraphicsPath();
            gpSecond.AddArc(innerRingSectionRect, (float)point.StartAngle, (float)point.SweepAngle);
            gpSecond.Reverse();
            // The inner arc goes back counter-clockwise and is joined to the outer arc's end, so
            // the outline traces the ring slice in a single loop.
            gp.AddPath(gpSecond, true);

            // join both parts
            gp.AddLine(gpSecond.GetLastPoint(), gpFirst.GetLastPoint());

            return gp;
        }

        protected override GraphicsPath ConstructGraphicsPath(PieDataPoint point, RadRect modelLayoutSlot, float diameter)
        {
            GraphicsPath gp = this.ConstructDonutGraphicsPath(point, modelLayoutSlot, diameter);
            return gp;
        }
    }
}
