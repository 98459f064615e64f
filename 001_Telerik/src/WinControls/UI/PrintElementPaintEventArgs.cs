/*
 * Extends the print element event data with a Graphics surface and a drawing rectangle, both taken
 * from the constructor.
 */
using System.Drawing;
using Telerik.WinControls.Paint;

namespace Telerik.WinControls.UI
{
    public class PrintElementPaintEventArgs : PrintElementEventArgs
    {
        private Graphics graphics;
        private Rectangle bounds;

        public PrintElementPaintEventArgs(RadPrintElement element, Graphics graphics, Rectangle bounds)
            : base(element)
        {
            this.graphics = graphics;
            this.bounds = bounds;
        }

        public Graphics Graphics
        {
            get
            {
                return graphics;
            }
        }
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }
            // The only writable member, so a handler can replace the rectangle while the Graphics
            // stays fixed.
            set
            {
                this.bounds = value;
            }
        }
    }
}
