// Stand-in for the outside control framework (Telerik.WinControls): the element tree that controls keep under their RootElement.
using System.Collections.ObjectModel;
using System.Drawing;

namespace Telerik.WinControls
{
    public class RadObject
    {
    }

    public class RadElement : RadObject
    {
        private readonly RadElementCollection children;

        public RadElement()
        {
            this.children = new RadElementCollection(this);
        }

        public RadElementCollection Children
        {
            get { return this.children; }
        }

        public RadElement Parent { get; internal set; }

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        /// <summary>Asks the control that hosts the tree to repaint.</summary>
        public void Invalidate()
        {
            RadElement e = this;
            while (e.Parent != null)
            {
                e = e.Parent;
            }
            RootRadElement root = e as RootRadElement;
            if (root != null && root.Control != null)
            {
                root.Control.Invalidate();
            }
        }
    }

    public class RadElementCollection : Collection<RadElement>
    {
        private readonly RadElement owner;

        public RadElementCollection(RadElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, RadElement item)
        {
            item.Parent = this.owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }

    public class RootRadElement : RadElement
    {
        /// <summary>When set, the control takes the shape of its root element (a plain rectangle here).</summary>
        public bool ApplyShapeToControl { get; set; }

        public System.Windows.Forms.Control Control { get; internal set; }
    }
}

namespace Telerik.WinControls.Primitives
{
    public class FillPrimitive : RadElement
    {
    }

    /// <summary>A border whose top edge may be drawn in its own colours.</summary>
    public class BorderPrimitive : RadElement
    {
        public BorderPrimitive()
        {
            this.ForeColor = Color.FromArgb(171, 171, 171);
            this.TopColor = this.ForeColor;
            this.TopShadowColor = this.ForeColor;
        }

        private Color topColor;
        private Color topShadowColor;

        public Color TopColor
        {
            get { return this.topColor; }
            set { this.topColor = value; this.Invalidate(); }
        }

        public Color TopShadowColor
        {
            get { return this.topShadowColor; }
            set { this.topShadowColor = value; this.Invalidate(); }
        }
    }
}
