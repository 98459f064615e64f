/*
 * Base class for the objects that draw one chart element. It holds the element and the renderer
 * passed to the constructor, and it gives subclasses two kinds of offset from the element's view.
 * OffsetX and OffsetY add the plot origin to the viewport position. ViewportOffsetX and
 * ViewportOffsetY give the viewport position alone. Hit testing and label placement have empty
 * defaults that subclasses may override.
 */
using System.Drawing;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public abstract class DrawPart<T> : IDrawPart where T : UIChartElement
    {
        private T element;
        private IChartRenderer renderer;

        /// <summary>
        /// Each subclass paints its element here, using Element and Renderer.
        /// </summary>
        public abstract void Draw();

        public DrawPart(T element, IChartRenderer renderer)
        {
            this.element = element;
            this.renderer = renderer;
        }

        /// <summary>
        /// Viewport X plus the view's plot origin, e.g. a viewport X of 10 and a plot origin of -40
        /// give -30. It is 0 when the element has no view.
        /// </summary>
        public virtual float OffsetX
        {
            get
            {
                if (element.View == null)
                {
                    return 0;
                }

                return (float)(element.View.Viewport.X + ((IChartView)element.View).PlotOriginX);
            }
        }

        public virtual float OffsetY
        {
            get
            {
                if (element.View == null)
                {
                    return 0;
                }

                return (float)(element.View.Viewport.Y + ((IChartView)element.View).PlotOriginY);
            }
        }

        /// <summary>
        /// The viewport position alone, without the plot origin, and 0 when there is no view.
        /// </summary>
        public virtual float ViewportOffsetX
        {
            get
            {
                if (element.View == null)
                {
                    return 0;
                }

                return (float)element.View.Viewport.X;
            }
        }

        public virtual float ViewportOffsetY
        {
            get
            {
                if (element.View == null)
                {
                    return 0;
                }

                return (float)element.View.Viewport.Y;
            }
        }

        public T Element
        {
            get
            {
                return element;
            }
        }

        public IChartRenderer Renderer
        {
            get
            {
                return renderer;
            }
        }

        public virtual DataPoint HitTest(Point location)
        {
            // By default nothing is hit, so callers get null unless a subclass overrides this.
            return null;
        }

        public virtual PointF GetLabelPosition(RadSize textSize, RadRect labelSlot)
        {
            // Point.Empty converts to the PointF (0, 0).
            return Point.Empty;
        }

        protected virtual bool IsElementValid()
        {
            // An element counts as drawable only when it exists and is visible.
            return Element != null && Element.IsVisible;
        }
    }
}
