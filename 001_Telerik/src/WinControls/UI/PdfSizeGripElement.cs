/*
 * A grip element that is themed and state-managed as a PropertyGridSizeGripElement, stretched only
 * vertically, rotated 270 degrees and passing mouse input to its parent.
 */
using System;
using Telerik.WinControls.Primitives;
using System.Drawing;

namespace Telerik.WinControls.UI
{
    public class PdfSizeGripElement : LightVisualElement
    {
        static PdfSizeGripElement()
        {
            // Registers a state manager factory for the type named by ThemeEffectiveType, once per
            // type because this is a static constructor.
            ItemStateManagerFactoryRegistry.AddStateManagerFactory(new Telerik.WinControls.Styles.ItemStateManagerFactory(), typeof(PropertyGridSizeGripElement));
        }

        #region ovverided properties

        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(PropertyGridSizeGripElement);
            }
        }
#endregion
        #region Overridden 

        protected override void InitializeFields()
        {
            base.InitializeFields();

            // The element stretches vertically only.
            this.StretchHorizontally = false;
            this.StretchVertically = true;

            // Mouse input is also sent to the parent element.
            this.NotifyParentOnMouseInput = true;
            this.MinSize = new Size(10, 4);
            this.MaxSize = new Size(0, 3);
            this.AngleTransform = 270;
            this.DrawFill = true;
            this.DrawBorder = true;
        }
        #endregion
    }
}
