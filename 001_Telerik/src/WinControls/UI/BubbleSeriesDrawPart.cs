/*
 * Paints a bubble series: each visible child gets a shape that fills its data point's layout slot,
 * and hit tests check the ellipse inside each slot. Positions come from the inherited
 * GetPointsPositionsArray, which has one entry per child, so points[i] pairs with child i. The
 * bubble's size is the slot's own width and height rather than a marker size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a drawing part for <see cref = "BubbleSeries"/>
    /// </summary>
    public class BubbleSeriesDrawPart : ScatterSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the BubbleSeriesDrawPart class.
        /// </summary>
        public BubbleSeriesDrawPart(BubbleSeries series, IChartRenderer renderer)
            : base(series, renderer)
        { 
        }

        /// <summary>
        /// Draws points in the plot
        /// </summary>
        protected override void DrawPoints()
        {
            PointF[] points = this.GetPointsPositionsArray();
            // A null position array means nothing is painted.
            if (points == null)
            {
                return;
            }

            RadGdiGraphics g = new RadGdiGraphics(this.Renderer.Surface as Graphics);

            for (int i = 0; i < this.Element.Children.Count; i++)
            {
                DataPointElement pointElement = this.Element.Children[i] as DataPointElement;
                if (pointElement != null && pointElement.IsVisible)
                {
                    SizeF size = new SizeF((float)pointElement.DataPoint.LayoutSlot.Width, (float)pointElement.DataPoint.LayoutSlot.Height);
                    PointF position = points[i];
                    // The position is the slot's top-left corner, so the bubble fills the slot
                    // instead of being centred on a point.
                    RectangleF bounds = new RectangleF(position, size);

                    RadImageShape background = pointElement.BackgroundShape;
                    if (background != null)
                    {
                        background.Paint(g.UnderlayGraphics as Graphics, bounds);
                    }

                    // A custom Shape builds the path inside the bounds; otherwise an ellipse fills
                    // them.
                    GraphicsPath path = null;
                    if (pointElement.Shape != null)
                    {
                        path = pointElement.Shape.CreatePath(bounds);
                    }
                    else
                    {
                        path = new GraphicsPath();
                        path.AddEllipse(bounds);
                    }

                    if (path != null)
                    {
                        FillPrimitiveImpl fill = new FillPrimitiveImpl(pointElement, null);
                        fill.PaintFill(g, path, bounds);

                        BorderPrimitiveImpl border = new BorderPrimitiveImpl(pointElement, null);
                        border.PaintBorder(g, null, path, bounds);

                        if (pointElement.Image != null)
                        {
                            ImagePrimitiveImpl image = new ImagePrimitiveImpl(pointElement);

                            image.PaintImage(g, pointElement.Image, bounds,
                                             pointElement.ImageLayout,
                                             pointElement.ImageAlignment, pointElement.ImageOpacity);
                        }

                        // Each bubble gets its own path, which is disposed once it has been
                        // painted.
                        path.Dispose();
                    }
                }
            }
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
                
                GraphicsPath path = new GraphicsPath();
                // The test uses an ellipse over the offset slot whatever Shape is set, and returns
                // the first hit in data order; with no hit the base class decides.
                path.AddEllipse(
                        new RectangleF((float)(this.OffsetX + pointBounds.X),
                            (float)(this.OffsetY + pointBounds.Y), 
                            (float)pointBounds.Width, (float)pointBounds.Height));

                if (path.IsVisible(location))
                {
                    return this.Element.DataPoints[i];
                }
            }

            return base.HitTest(location);
        }
    }
}
