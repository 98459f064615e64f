/*
 * A light visual element for chart titles whose text defaults to middle-left alignment.
 */
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class ChartTitleElement : LightVisualElement
    {
        protected override void InitializeFields()
        {
            base.InitializeFields();
            TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
        }
    }
}
