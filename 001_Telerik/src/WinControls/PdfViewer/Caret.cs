/*
 * Draws a blinking, one-pixel-wide text caret on a PDF page element. UpdateUI moves the caret to a
 * text position and sizes it to that position's character, or hides it when there is none. Show
 * and Hide turn blinking on and off. Each timer tick flips visibility and invalidates the page,
 * and the page's repaint calls Paint, which draws the caret only during its visible phase, scaled
 * by the viewer's zoom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Telerik.Fixed.Legacy;
using Telerik.Windows.Pdf.Documents.Fixed.Text;
using Telerik.WinControls;
using Telerik.WinControls.Paint;
using Telerik.WinControls.UI;

using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace Telerik.WinControls.PdfViewer
{
    internal class Caret
    {
        /// <summary>
        /// Position and height are kept in page units at 100% zoom; Paint applies the viewer's
        /// ScaleFactor only when drawing.
        /// </summary>
        private Rect caretVisual;

        private readonly Timer blinkTimer;
        private bool isCaretVisible;
        private RadFixedPageElement page;

        private readonly int DEFAULT_BLINK_INTERVAL = 500;

        public Caret(RadFixedPageElement page)
        {
            this.page = page;

            this.blinkTimer = new Timer();
            this.blinkTimer.Interval = DEFAULT_BLINK_INTERVAL;
            this.blinkTimer.Tick += BlinkTimer_Tick;

            this.caretVisual = new Rect()
            {
                Width = 1,
                Height = 10,
            };
        }

        private void SetHeight(double height)
        {
            this.caretVisual.Height = (float)height;
        }

        private void SetPosition(Point position)
        {
            this.caretVisual.X = position.X;
            this.caretVisual.Y = position.Y;
        }

        public void Show()
        {
            this.isCaretVisible = true;
            // Stopping before starting restarts the blink period, so the caret stays on for a full
            // interval after each Show instead of possibly vanishing at once.
            this.blinkTimer.Stop();
            this.blinkTimer.Start();
        }

        public void Hide()
        {
            this.isCaretVisible = false;

            if (this.blinkTimer.Enabled)
            {
                this.blinkTimer.Stop();
            }
        }

        public void UpdateUI(TextPosition position)
        {
            SetPosition((Point)position.Location);

            Character associatedCharacter = position.GetAssociatedCharacter();
            if (associatedCharacter != null)
            {
                SetHeight(associatedCharacter.Height);
            }
            else
            {
                // Without an associated character there is no height to use, so the caret is
                // hidden rather than drawn with the previous character's height.
                Hide();
            }
        }

        private void BlinkTimer_Tick(object sender, EventArgs e)
        {
            // While the timer runs, visibility flips every 500 ms, which gives a full on-and-off
            // cycle of one second.
            this.isCaretVisible = !this.isCaretVisible;
            Invalidate();
        }

        private void Invalidate()
        {
            this.page.Invalidate();
        }

        public void Paint(IGraphics graphics)
        {
            if (this.isCaretVisible)
            {
                Rect translateCaret = this.caretVisual;
                translateCaret.Scale(this.page.PdfViewerElement.ScaleFactor, this.page.PdfViewerElement.ScaleFactor);
                translateCaret.X -= 1; // move the caret one pixel backwards so it !shadows the previous glyph

                graphics.FillRectangle((RectangleF)translateCaret, Color.Black);
            }
        }
    }
}
