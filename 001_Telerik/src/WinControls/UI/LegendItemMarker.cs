/*
 * Sets up the small swatch beside each legend title: fill and border drawn, no text, antialiased,
 * at least 10x10 pixels, centred and not stretched, so it stays compact while the row grows.
 */
using Telerik.WinControls.Styles;
using Telerik.WinControls.RenderML;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Layouts;

namespace Telerik.WinControls.UI
{
    public class LegendItemMarker : LightVisualElement
    {
        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.DrawFill = true;
            this.DrawBorder = true;
            this.DrawText = false;
            this.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            this.StretchHorizontally = false;
            this.StretchVertically = false;
            this.Alignment = ContentAlignment.MiddleCenter;
            this.MinSize = new Size(10, 10);
        }
    }
}
