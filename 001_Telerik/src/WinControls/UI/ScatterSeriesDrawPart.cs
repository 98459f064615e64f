using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a draw part for <see cref = "ScatterSeries"/>
    /// </summary>
    public class ScatterSeriesDrawPart : CartesianSeriesDrawPart
    {
 
        /// <summary>
        /// Initializes a new instance of the ScatterSeriesDrawPart class.
        /// </summary>
        public ScatterSeriesDrawPart(ScatterSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        /// <summary>
        /// Draws the series parts.
        /// </summary>
        public override void DrawSeriesParts()
        {
            this.DrawPoints();
        }

        /// <summary>
        /// Performs hit testing on the data points by the given location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>The data point or null if the point is not located on the data pointS region.</returns>
        public override DataPoint HitTest(Point location)
        {
            for (int i = 0; i < this.Element.DataPoints.Count; i++)
            {
                RadRect pointBounds = this.Element.DataPoints[i].LayoutSlot;

                // Each marker is hit-tested as a box of PointSize centred on the point, which
                // matches how markers are drawn.
                float adjustX = (float)this.Element.PointSize.Width / 2;
                float adjustY = (float)this.Element.PointSize.Height / 2;

                RectangleF rect =
                    new RectangleF((float)(this.OffsetX + pointBounds.X - adjustX),
                        (float)(this.OffsetY + pointBounds.Y - adjustY),
                        this.Element.PointSize.Width, this.Element.PointSize.Height);

                if (rect.Contains(location.X, location.Y))
                {
                    return this.Element.DataPoints[i];
                }
            }

            return base.HitTest(location);
        }

        /// <summary>
        /// Hidden children keep their entry, so the array lines up with Children as DrawPoints
        /// needs. Points are kept in data order and are not sorted.
        /// </summary>
        protected override PointF[] GetPointsPositionsArray()
        {
            List<PointF> positions = new List<PointF>();
            for (int i = 0; i < this.Element.Children.Count; i++)
            {
                positions.Add(new PointF(OffsetX + (float)this.Element.DataPoints[i].layoutSlot.X, OffsetY + (float)this.Element.DataPoints[i].layoutSlot.Y));
            }
            
            return positions.ToArray();
        }
    }
}
