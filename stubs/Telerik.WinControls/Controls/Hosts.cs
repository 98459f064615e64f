// Stand-in for the outside control framework (Telerik.WinControls): the parts of the grid and of the range selector
// that the library's elements plug into, and a range-selector control that shows a chart's view element.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>A grid control; only its place on screen is used here.</summary>
    public class RadGridView : RadControl
    {
    }

    /// <summary>The spin editor a grid cell is edited with.</summary>
    public class GridSpinEditorElement : LightVisualElement
    {
    }

    /// <summary>The accessible object of a grid cell: its name, and its bounds on screen.</summary>
    public class CellAccessibleObject : AccessibleObject
    {
        private readonly Control owner;
        private readonly string name;
        private readonly Rectangle bounds;

        public CellAccessibleObject(Control owner, string name, Rectangle bounds)
        {
            this.owner = owner;
            this.name = name;
            this.bounds = bounds;
        }

        public override string Name
        {
            get { return this.name; }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.Cell; }
        }

        public override Rectangle Bounds
        {
            get { return new Rectangle(this.owner.PointToScreen(this.bounds.Location), this.bounds.Size); }
        }

        public override AccessibleObject Parent
        {
            get { return this.owner.AccessibilityObject; }
        }
    }

    public enum ViewPosition
    {
        TopLeft,
        BottomRight
    }

    /// <summary>A control that a range selector can show a view of.</summary>
    public interface IRangeSelectorControl
    {
        RadElement GetViewElement();
    }

    /// <summary>The view element a range selector shows: the selected range, in percent of the whole, both ways.</summary>
    public interface IRangeSelectorElement
    {
        float AssociatedViewStart { get; set; }

        float AssociatedViewEnd { get; set; }

        float RangeSelectorViewZoomStart { get; set; }

        float RangeSelectorViewZoomEnd { get; set; }

        float RangeSelectorViewStart { get; set; }

        float RangeSelectorViewEnd { get; set; }

        void UpdateAssociatedView();

        void UpdateRangeSelectorView();

        void InitializeRangeSelectorView(float width, float height);

        List<RangeSelectorScaleContainerElement> GetTopLeftScales();

        List<RangeSelectorScaleContainerElement> GetBottomRightScales();

        event EventHandler RefreshNeeded;
    }

    /// <summary>
    /// A range selector: it shows the view element of its associated control over the whole range, with the element's
    /// scales, and a selected range (in percent of the whole) that the mouse drags by its ends or its middle. The view
    /// element zooms and pans the associated control to the range, and asks for the range to follow when the control
    /// is zoomed or panned itself.
    /// </summary>
    public class RadRangeSelector : RadControl
    {
        private RadRangeSelectorElement element;
        private IRangeSelectorControl associatedControl;
        private IRangeSelectorElement view;
        private float startRange, endRange = 100, dragFrom;
        private int dragged;

        protected override void CreateChildItems(RadElement parent)
        {
            this.element = new RadRangeSelectorElement();
            parent.Children.Add(this.element);
        }

        public RadRangeSelectorElement RangeSelectorElement
        {
            get { return this.element; }
        }

        public IRangeSelectorControl AssociatedControl
        {
            get { return this.associatedControl; }
            set
            {
                if (this.view != null)
                {
                    this.view.RefreshNeeded -= this.OnRefreshNeeded;
                    this.element.Children.Clear();
                }
                this.associatedControl = value;
                this.view = value == null ? null : (IRangeSelectorElement)value.GetViewElement();
                this.element.View = this.view;
                if (this.view != null)
                {
                    this.view.RefreshNeeded += this.OnRefreshNeeded;
                    this.element.Children.Add((RadElement)this.view);
                    if (this.IsLoaded)
                    {
                        this.InitializeView();
                    }
                }
            }
        }

        /// <summary>The start of the selected range, in percent of the whole.</summary>
        public float StartRange
        {
            get { return this.startRange; }
            set { this.SetRange(value, this.endRange); }
        }

        /// <summary>The end of the selected range, in percent of the whole.</summary>
        public float EndRange
        {
            get { return this.endRange; }
            set { this.SetRange(this.startRange, value); }
        }

        private void SetRange(float start, float end)
        {
            this.startRange = Math.Max(0, Math.Min(start, 99));
            this.endRange = Math.Max(this.startRange + 1, Math.Min(end, 100));
            if (this.view != null)
            {
                this.view.AssociatedViewStart = this.startRange;
                this.view.AssociatedViewEnd = this.endRange;
                this.view.UpdateAssociatedView();
            }
            this.Invalidate();
        }

        protected override void OnLoad(Size desiredSize)
        {
            base.OnLoad(desiredSize);
            if (this.view != null)
            {
                this.InitializeView();
            }
        }

        private void InitializeView()
        {
            foreach (RadElement scale in this.view.GetTopLeftScales().Concat(this.view.GetBottomRightScales()))
            {
                this.element.Children.Remove(scale);
            }
            this.view.InitializeRangeSelectorView(this.Width, this.Height);
            foreach (RangeSelectorScaleContainerElement scale in this.view.GetTopLeftScales().Concat(this.view.GetBottomRightScales()))
            {
                scale.RangeSelectorElement = this.element;
                this.element.Children.Add(scale);
            }
            this.element.InvalidateMeasure(true);
            this.ElementTree.UpdateLayout();
            this.SetRange(this.startRange, this.endRange);
        }

        private void OnRefreshNeeded(object sender, EventArgs e)
        {
            this.startRange = this.view.RangeSelectorViewStart;
            this.endRange = this.view.RangeSelectorViewEnd;
            this.Invalidate();
        }

        /// <summary>The view's left and width, and the places of the range's ends, in the control.</summary>
        private float[] Places()
        {
            Rectangle bounds = this.view == null ? this.ClientRectangle : ((RadElement)this.view).ControlBoundingRectangle;
            return new float[] { bounds.X, bounds.Width, bounds.X + bounds.Width * this.startRange / 100, bounds.X + bounds.Width * this.endRange / 100 };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            float[] p = this.Places();
            using (Brush shade = new SolidBrush(Color.FromArgb(96, Color.Gray)))
            {
                e.Graphics.FillRectangle(shade, p[0], 0, p[2] - p[0], this.Height);
                e.Graphics.FillRectangle(shade, p[3], 0, p[0] + p[1] - p[3], this.Height);
            }
            e.Graphics.DrawRectangle(Pens.DimGray, p[2], 0, p[3] - p[2] - 1, this.Height - 1);
        }

        /// <summary>The mouse takes the start (1), the end (2) or the whole range (3).</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            float[] p = this.Places();
            this.dragFrom = e.X;
            this.dragged = Math.Abs(e.X - p[2]) <= 4 ? 1 : Math.Abs(e.X - p[3]) <= 4 ? 2 : e.X > p[2] && e.X < p[3] ? 3 : 0;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            float[] p = this.Places();
            float delta = (e.X - this.dragFrom) * 100 / Math.Max(1, p[1]);
            delta = this.dragged == 3 ? Math.Max(-this.startRange, Math.Min(delta, 100 - this.endRange)) : delta;
            if (this.dragged != 0 && delta != 0)
            {
                this.dragFrom = e.X;
                this.SetRange(this.startRange + ((this.dragged & 1) != 0 ? delta : 0), this.endRange + ((this.dragged & 2) != 0 ? delta : 0));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.dragged = 0;
        }
    }

    /// <summary>The range selector's main element: its direction, its buttons and its zoom. It shows the view element
    /// of the associated control with the view's scales along its top and bottom.</summary>
    public class RadRangeSelectorElement : LightVisualElement
    {
        public RadRangeSelectorElement()
        {
            this.ZoomFactor = 1;
            this.TotalZoomFactor = 1;
        }

        internal IRangeSelectorElement View { get; set; }

        protected override SizeF ArrangeOverride(SizeF finalSize)
        {
            if (this.View == null)
            {
                return base.ArrangeOverride(finalSize);
            }
            float top = 0, bottom = finalSize.Height;
            foreach (RangeSelectorScaleContainerElement scale in this.View.GetTopLeftScales())
            {
                scale.Arrange(new RectangleF(0, top, finalSize.Width, scale.DesiredSize.Height));
                top += scale.DesiredSize.Height;
            }
            foreach (RangeSelectorScaleContainerElement scale in this.View.GetBottomRightScales())
            {
                bottom -= scale.DesiredSize.Height;
                scale.Arrange(new RectangleF(0, bottom, finalSize.Width, scale.DesiredSize.Height));
            }
            ((RadElement)this.View).Arrange(new RectangleF(0, top, finalSize.Width, bottom - top));
            return finalSize;
        }

        public Orientation Orientation { get; set; }

        public bool ShowButtons { get; set; }

        public float ZoomFactor { get; set; }

        public float TotalZoomFactor { get; set; }

        public float RangeSelectorViewZoomStart { get; set; }
    }

    /// <summary>A scale of the range selector: a row of labels along one side of its view.</summary>
    public class RangeSelectorScaleContainerElement : LightVisualElement
    {
        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.DrawText = false;
        }

        public RadRangeSelectorElement RangeSelectorElement { get; set; }

        /// <summary>How far the scale's ends sit inside the selector (the width of its buttons).</summary>
        public float ArrangePositionOffset { get; set; }

        public ViewPosition ScalePostion { get; set; }
    }

    /// <summary>A label of a range selector scale, at a place on the scale; LabelText shows its text.</summary>
    public class RangeSelectorChartScaleLabelElement : LightVisualElement
    {
        private readonly LightVisualElement labelText = new LightVisualElement();

        public RangeSelectorChartScaleLabelElement()
        {
            this.Children.Add(this.labelText);
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.DrawText = false;
        }

        public LightVisualElement LabelText
        {
            get { return this.labelText; }
        }

        public override string Text
        {
            get { return this.labelText.Text; }
            set { this.labelText.Text = value; }
        }

        public double X { get; set; }

        public int Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
