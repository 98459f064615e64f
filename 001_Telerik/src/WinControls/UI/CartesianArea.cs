/*
 * Hosts Cartesian series in a chart area that owns a grid element, a legend item collection and
 * lazily created default axes. Changing Orientation swaps every axis between the first and second
 * roles and swaps each series' horizontal and vertical axes within one model update, then lays out
 * the view again. The grid follows the area through attach and detach. GetCartesianClipRect gives
 * the plotting space left between the axes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Telerik.Charting;
using System.ComponentModel;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a specialized plot area that can display <see cref="CartesianSeries"/> 
    /// </summary>
    public class CartesianArea : ChartArea
    {
        #region DPs

        /// <summary>
        /// Defaults to Vertical; OnPropertyChanged reacts to any change by swapping axis roles.
        /// </summary>
        public static RadProperty OrientationProperty = RadProperty.Register("Orientation", typeof(Orientation), typeof(UIChartElement), new RadPropertyMetadata(Orientation.Vertical));
        #endregion

        #region Fields

        private bool showGrid = false;
        internal CartesianAxis firstAxis;
        internal CartesianAxis secondAxis;
        private CartesianGrid grid;
        private LegendItemCollection legendInfos;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CartesianArea class.
        /// </summary>
        public CartesianArea()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CartesianArea class.
        /// </summary>
        public CartesianArea(ChartView chartView)
            : base(chartView)
        {
            // The grid is added as a child and attached to this area at once, then attached again
            // to the parent in OnAttached.
            this.grid = new CartesianGrid(this);
            this.Children.Add(this.grid);

            this.grid.Attach(this);

            this.legendInfos = new LegendItemCollection();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to show grid lines in this CartesianArea.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(true)]
        public bool ShowGrid
        {
            get
            {
                return this.showGrid;
            }
            set
            {
                // Assigning the current value does nothing, so no change notification is raised.
                if (this.showGrid != value)
                {
                    this.showGrid = value;
                    this.OnNotifyPropertyChanged("ShowGrid");
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="ChartGrid"/> of this CartesianArea.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ChartGrid Grid
        {
            get
            {
                return this.grid;
            }
        }

        /// <summary>
        /// Gets or sets a value specifying the orientation used to draw this CartesianArea.
        /// </summary>
        [DefaultValue(Orientation.Vertical)]
        [Browsable(true)]
        public Orientation Orientation
        {
            get { return (Orientation)this.GetValue(CartesianArea.OrientationProperty); }
            set { this.SetValue(CartesianArea.OrientationProperty, value); }
        }

        /// <summary>
        /// Returns the same grid instance as Grid, but marked for content serialization so the
        /// designer writes out the grid's own settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public CartesianGrid GridDesign
        {
            get
            {
                return this.grid;
            }
        }

        internal override LegendItemCollection LegendInfosInternal
        {
            get
            {
                return this.legendInfos;
            }
        }

        #endregion

        #region Create methods

        internal override ChartAreaModel CreateModel()
        {
            return new CartesianChartAreaModel();
        }

        #endregion

        #region Methods

        protected override IChartRenderer CreateDefaultRenderer()
        {
            return new CartesianRenderer(this);
        }

        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == CartesianArea.OrientationProperty)
            {
                CartesianChartAreaModel model = this.AreaModel as CartesianChartAreaModel;
                // Batches the axis and series swaps so the model handles them as a single change
                // at EndUpdate.
                model.BeginUpdate();

                foreach (CartesianAxis axis in this.Axes)
                {
                    // Each axis is removed and re-added under the opposite type. The roles are
                    // swapped whatever orientation was chosen, so setting a new value flips First
                    // and Second every time.
                    model.RemoveAxis(axis.Model);

                    if (axis.AxisType == AxisType.First)
                    {
                        axis.AxisType = AxisType.Second;
                        model.SetAxis(axis.Model, AxisType.Second);
                    }
                    else
                    {
                        axis.AxisType = AxisType.First;
                        model.SetAxis(axis.Model, AxisType.First);
                    }
                }

                foreach (CartesianSeries series in this.Series)
                {
                    // The series' axes are swapped to match, and both are attached to this area
                    // again after the swap.
                    CartesianAxis var = series.VerticalAxis;
                    series.VerticalAxis = series.HorizontalAxis;
                    series.HorizontalAxis = var;

                    series.VerticalAxis.Attach(this);
                    series.HorizontalAxis.Attach(this);
                }

                model.EndUpdate();

                // Layout is skipped when the area is not in a view.
                if (this.View != null)
                {
                    this.View.Layout();
                }
            }
        }

        protected override void OnAttached(UIChartElement parent)
        {
            base.OnAttached(parent);
            this.grid.Attach(parent);
        }

        protected override void OnDettached()
        {
            // The grid is detached before the base detaches the area, the reverse of the order in
            // OnAttached.
            this.grid.Dettach();
            base.OnDettached();
        }

        protected internal override Axis GetDefaultFirstAxis()
        {
            // Created once on first request and reused after that.
            if (this.firstAxis == null)
            {
                this.firstAxis = new CategoricalAxis();
            }

            return this.firstAxis;
        }

        protected internal override Axis GetDefaultSecondAxis()
        {
            if (this.secondAxis == null)
            {
                this.secondAxis = new LinearAxis();
                // The linear default is marked Second explicitly so it takes the second role in
                // the model.
                this.secondAxis.AxisType = AxisType.Second;
            }
            return this.secondAxis;
        }

        internal RectangleF GetCartesianClipRect()
        {
            // Starts from the whole viewport and shrinks it by each axis slot. Example: in a
            // 500x400 viewport at the origin, a bottom first axis with slot (40,370,460,30) and a
            // left second axis with slot (0,0,40,370) give the rectangle (40,0,461,371).
            float left = 0.0f;
            float top = 0.0f;
            float right = (float)this.View.Viewport.Right;
            float bottom = (float)this.View.Viewport.Bottom;
            foreach (Axis axis in this.View.Axes)
            {
                if (axis.AxisType == AxisType.First)
                {
                    // A first axis at the bottom caps the bottom at its top edge; a first axis
                    // anywhere else pushes the top down to its bottom edge.
                    if (axis.Model.VerticalLocation == AxisVerticalLocation.Bottom)
                    {
                        bottom = Math.Min(bottom, (float)axis.Model.layoutSlot.Y);
                    }
                    else
                    {
                        top = Math.Max(top, (float)axis.Model.layoutSlot.Bottom);
                    }
                    left = Math.Min(left, (float)axis.Model.layoutSlot.X);
                    right = Math.Min(right, (float)axis.Model.layoutSlot.Right);
                }
                else
                {
                    // A second axis on the left pushes the left edge to its right side; one on the
                    // right pulls the right edge in to its left side.
                    if (axis.Model.HorizontalLocation == AxisHorizontalLocation.Left)
                    {
                        left = Math.Max(left, (float)axis.Model.layoutSlot.Right);
                    }
                    else
                    {
                        right = Math.Min(right, (float)axis.Model.layoutSlot.X);
                    }
                    top = Math.Max(top, (float)axis.Model.layoutSlot.Y);
                    bottom = Math.Min(bottom, (float)axis.Model.layoutSlot.Bottom);
                }
            }

            // The edges are relative to the viewport, so the viewport origin is added back. The +1
            // makes the size count both edge pixels.
            return new RectangleF(
                (float)this.View.Viewport.X + left,
                (float)this.View.Viewport.Y + top,
                right - left + 1,
                bottom - top + 1);
        }

        #endregion
    }
}
