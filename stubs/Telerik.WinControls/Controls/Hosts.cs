// Stand-in for the outside control framework (Telerik.WinControls): the parts of the grid and of the range selector
// that the library's elements plug into.
using System;
using System.Collections.Generic;
using System.Drawing;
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
        public decimal Value { get; set; }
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

    /// <summary>The range selector's main element: its direction, its buttons and its zoom.</summary>
    public class RadRangeSelectorElement : LightVisualElement
    {
        public RadRangeSelectorElement()
        {
            this.ZoomFactor = 1;
            this.TotalZoomFactor = 1;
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
