/*
 * Base drawing part for polar series. The line is the path returned by GetLinePath, painted as a
 * border. The area is the same path filled, followed by the DrawAreaImage hook, which does nothing
 * here. Point markers are centred on each slot's location, and the renderer's paint rectangle for
 * the path's points bounds every painter call.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Paint;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public class PolarChartSeriesDrawPart : ChartPointSeriesDrawPart
    {
        public PolarChartSeriesDrawPart(PolarSeries series, IChartRenderer renderer):base(series, renderer)
        {
        }

        protected override void DrawLine()
        {
            GraphicsPath path = this.GetLinePath();

            PolarRenderer renderer = (PolarRenderer)this.Renderer;
            RadGdiGraphics gdiGraphics = new RadGdiGraphics(renderer.Graphics);
            RectangleF rect = renderer.GetPaintRectangle(path.PathPoints);

            BorderPrimitiveImpl border = new BorderPrimitiveImpl(this.Element, null);
            border.PaintBorder(gdiGraphics, null, path, rect);
        }

        protected override PointF GetPointLocation(RadRect pointSlot, SizeF pointSize)
        {
            // The marker is centred by subtracting half its size: a slot at (50,40) with a 10x6
            // marker is drawn from (45,37).
            return new PointF((float)pointSlot.X - pointSize.Width/2,
                (float)pointSlot.Y - pointSize.Height/2);
        }
        
        protected override void DrawArea()
        {
            // The path is rebuilt from the current point positions on every call rather than
            // cached.
            GraphicsPath path = this.GetLinePath();
            
            PolarRenderer renderer = (PolarRenderer)this.Renderer;
            Graphics graphics = renderer.Graphics;
            RadGdiGraphics gdiGraphics = new RadGdiGraphics(graphics);
            RectangleF rect = renderer.GetPaintRectangle(path.PathPoints);
            
            FillPrimitiveImpl fill = new FillPrimitiveImpl(this.Element, null);
            fill.PaintFill(gdiGraphics, path, rect);

            this.DrawAreaImage();
        }

        protected virtual void DrawAreaImage()
        {
        }
    }
}
