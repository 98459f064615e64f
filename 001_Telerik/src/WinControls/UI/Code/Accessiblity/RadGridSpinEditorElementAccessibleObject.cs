/*
 * Presents a spin editor hosted in a grid cell to accessibility clients as selectable text, using
 * the name, size and grid-relative location fixed at construction and the owning cell as its
 * parent.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Export;

namespace Telerik.WinControls.UI.Code.Accessiblity
{
    public sealed class RadGridSpinEditorElementAccessibleObject : Control.ControlAccessibleObject
    {
        private string name;
        private Point location;
        private Size size;
        private GridSpinEditorElement editor;
        private RadGridView owner;
        private CellAccessibleObject parent;

        /// <summary>
        /// Every value is captured once here, so later changes to the editor's position or name are
        /// not reflected until a new object is created.
        /// </summary>
        public RadGridSpinEditorElementAccessibleObject(RadGridView owner,GridSpinEditorElement editor,
            CellAccessibleObject parent, Size size, Point location, string name)
            : base(owner)
        {
            this.location = location;
            this.size = size;
            this.name = name;
            this.owner = owner;
            this.parent = parent;
            this.editor = editor;
        }

        public override string Name
        {
            get
            {
                return this.name;
            }
        }

        public override string Description
        {
            get
            {
                return "Telerik.WinControls.UI.GridSpinEditorElement ;";
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Text;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                // The location is relative to the grid's client area and is converted on each
                // call; for example (10,20) in a grid whose client area starts at screen (100,200)
                // gives (110,220).
                return new Rectangle(this.owner.PointToScreen(this.location), this.size);
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                // Returns the cell object, which places the editor under that cell in the
                // accessibility tree.
                return this.parent;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                return AccessibleStates.Selectable;
            }
        }
    }
}
