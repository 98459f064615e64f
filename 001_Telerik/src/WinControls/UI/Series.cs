using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents the basic drawing engine for the series.
    /// </summary>
    public class ChartSeriesDrawPart : DrawPart<ChartSeries>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartSeriesDrawPart"/> class.
        /// </summary>
        public ChartSeriesDrawPart(ChartSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        /// <summary>
        /// Draws the current series.
        /// </summary>
        public override void Draw()
        {
            bool isValid = this.IsElementValid();
            if (isValid)
            {
                Graphics graphics = this.Renderer.Surface as Graphics;
                // The graphics state is saved before the clip is replaced and restored after
                // drawing, so the series clip never leaks to later draw parts.
                GraphicsState state = graphics.Save();

                CartesianSeries series = this.Element as CartesianSeries;
                if (series != null)
                {
                    RectangleF clipView = series.area.GetCartesianClipRect();
                    graphics.Clip = new Region(clipView);
                }

                this.DrawSeriesParts();

                graphics.Restore(state);
            }
        }

        /// <summary>
        /// Implements custom drawing logic. Called by Draw().
        /// </summary>
        public virtual void DrawSeriesParts()
        {
        }

        /// <summary>
        /// Determines whether the element is valid.
        /// </summary>
        /// <returns></returns>
        protected override bool IsElementValid()
        {
            // Nothing is drawn without a model, a sized layout slot, or at least one data point.
            if (this.Element.Model == null ||
                !this.Element.Model.layoutSlot.IsSizeValid() ||
                this.Element.DataPoints.Count == 0)
            {
                return false;
            }

            return base.IsElementValid();
        }
    }

    /// <summary>
    /// Represents the basic drawing engine for point series.
    /// </summary>
    public class ChartPointSeriesDrawPart : ChartSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartPointSeriesDrawPart"/> class.
        /// </summary>
        /// <param name="series">The series.</param>
        /// <param name="renderer">The renderer.</param>
        public ChartPointSeriesDrawPart(ChartSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        /// <summary>
        /// Draws the point series.
        /// </summary>
        protected virtual void DrawPoints()
        {
            // A null array means the subclass supplies no positions; the base implementation
            // always returns null, so points are drawn only by overriding classes.
            PointF[] pointLocations = this.GetPointsPositionsArray();
            if (pointLocations == null)
            {
                return;
            }

            Graphics graphics = this.Renderer.Surface as Graphics;
            RadGdiGraphics rgGraphics = new RadGdiGraphics(graphics);

            for (int i = 0; i < this.Element.Children.Count; i++)
            {
                DataPointElement point = this.Element.Children[i] as DataPointElement;
                // Points smaller than 1 pixel in either dimension are skipped. The array is
                // indexed by child position, so it must line up one to one with Children.
                if (point == null || !point.IsVisible ||
                    point.PointSize.Width < 1 || point.PointSize.Height < 1)
                {
                    continue;
                }

                SizeF size = point.PointSize;
                PointF location = pointLocations[i];

                RectangleF rect = new RectangleF(location, size);
                // Locations are point centres; the rect is moved back by half the size so the
                // marker is centred there. For example, an 8×8 point at (100, 50) covers 96–104 by
                // 46–54.
                rect.Offset(-size.Width / 2, -size.Height / 2);

                if (point.BackgroundShape != null)
                {
                    point.BackgroundShape.Paint((Graphics)rgGraphics.UnderlayGraphics, rect);
                }

                GraphicsPath path = null;
                // Points without a shape are drawn as ellipses.
                if (point.Shape != null)
                {
                    path = point.Shape.CreatePath(rect);
                }
                else
                {
                    path = new GraphicsPath();
                    path.AddEllipse(rect);
                }

                if (path != null)
                {
                    FillPrimitiveImpl fillPrimitive = new FillPrimitiveImpl(point, null);
                    fillPrimitive.PaintFill(rgGraphics, path, rect);

                    BorderPrimitiveImpl borderPrimitive = new BorderPrimitiveImpl(point, null);
                    borderPrimitive.PaintBorder(rgGraphics, null, path, rect);

                    if (point.Image != null)
                    {
                        ImagePrimitiveImpl imagePrimitive = new ImagePrimitiveImpl(point);
                        imagePrimitive.PaintImage(rgGraphics, point.Image, rect, point.ImageLayout, point.ImageAlignment, point.ImageOpacity, false);
                    }

                    // The path is created for each point and disposed here. The image is painted
                    // last so it sits above the fill and border.
                    path.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Determines the location of the specified point.
        /// </summary>
        /// <param name="pointSlot">Point position and size.</param>
        /// <param name="pointSize">The size of the point as defined by the series.</param>
        /// <returns>Calculated location of the specified point.</returns>
        protected virtual PointF GetPointLocation(RadRect pointSlot, SizeF pointSize)
        {
            return Point.Empty;
        }

        /// <summary>
        /// Returns the locations (X and Y) of all points
        /// </summary>
        /// <returns></returns>
        protected virtual PointF[] GetPointsPositionsArray()
        {
            return null;
        }

        /// <summary>
        /// Returns the path needed for drawing the Line for the current Series 
        /// </summary>
        /// <returns></returns>
        protected virtual GraphicsPath GetLinePath()
        {
            return null;
        }

        /// <summary>
        /// Draws the Line for the current Series
        /// </summary>
        protected virtual void DrawLine()
        {
        }

        /// <summary>
        /// Draws the Area for the current Series
        /// </summary>
        protected virtual void DrawArea()
        {
        }

        /// <summary>
        /// Hit tests the specified location and returns the closest DataPoint or null
        /// </summary>
        /// <param name="location">Mouse location</param>
        /// <returns>DataPoint at the location of the mouse or null</returns>
        public override DataPoint HitTest(Point location)
        {
            // With a zero point size no hit box exists, so no point is reported.
            if (Element.PointSize.Width == 0 || Element.PointSize.Height == 0)
            {
                return null;
            }

            // The first point whose box contains the location wins, so overlapping points resolve
            // to the lower index. The box uses the series PointSize, not each point's own size.
            for (int i = 0; i < this.Element.DataPoints.Count; i++)
            {
                RadRect slot = this.Element.DataPoints[i].LayoutSlot;
                RectangleF rect = new RectangleF(
                    (float)(OffsetX + slot.X - Element.PointSize.Width / 2),
                    (float)(OffsetY + slot.Y - Element.PointSize.Height / 2),
                    Element.PointSize.Width, Element.PointSize.Height);

                if (rect.Contains(location.X, location.Y))
                {
                    return this.Element.DataPoints[i];
                }
            }

            return base.HitTest(location);
        }
    }

    /// <summary>
    /// Represents a basic renderer for cartesian series.
    /// </summary>
    public class CartesianSeriesDrawPart : ChartPointSeriesDrawPart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CartesianSeriesDrawPart"/> class.
        /// </summary>
        public CartesianSeriesDrawPart(CartesianSeries series, IChartRenderer renderer)
            : base(series, renderer)
        {
        }

        #region Point Series

        /// <summary>
        /// Draws the Line for the current Series
        /// </summary>
        protected override void DrawLine()
        {
            PointF[] pointLocations = this.GetPointsPositionsArray();
            // A line needs at least two points. This dereferences the array directly, so an
            // override of GetPointsPositionsArray must not return null here.
            if (pointLocations.Length < 2)
            {
                return;
            }

            GraphicsPath path = this.GetLinePath();
            RectangleF slot = ChartRenderer.ToRectangleF(this.Element.Model.LayoutSlot);

            RadGdiGraphics rgGraphics = new RadGdiGraphics(((CartesianRenderer)this.Renderer).Graphics);
            BorderPrimitiveImpl borderPrimitive = new BorderPrimitiveImpl(this.Element, null);
            borderPrimitive.PaintBorder(rgGraphics, null, path, slot);
        }

        /// <summary>
        /// Determines the location of the specified point.
        /// </summary>
        /// <param name="pointSlot">Point position and size.</param>
        /// <param name="pointSize">The size of the point as defined by the series.</param>
        /// <returns>Calculated location of the specified point.</returns>
        protected override PointF GetPointLocation(RadRect pointSlot, SizeF pointSize)
        {
            // Unlike DrawPoints, which takes centres, this returns the top-left corner of a box of
            // pointSize centred on the slot position plus the view offset.
            return new PointF((float)pointSlot.X + OffsetX - pointSize.Width / 2,
                (float)pointSlot.Y + OffsetY - pointSize.Height / 2);
        }
        #endregion
    }
}
