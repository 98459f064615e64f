/*
 * Builds a chart control's element tree: a layout panel holding the chart wrapper, title, drill
 * buttons and legend, with everything but the wrapper collapsed at first. Chart work goes through
 * the wrapper: its events and drill calls are forwarded, mouse and key handlers run the base
 * handling and then pass the same arguments on, and its current-view change is re-raised with this
 * element as sender. The inner panel docks the visible side parts, gives the wrapper the leftover
 * rectangle, reports size changes and paints the current view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.Paint;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The element tree of a chart control: a title, drill navigation buttons and a legend
    /// placed around the wrapper that hosts the chart views. The views are drawn in control
    /// coordinates, the space their layout uses, and the mouse and keys are handed to the
    /// wrapper's controllers.
    /// </summary>
    public class RadChartElement : RadElement
    {
        /// <summary>
        /// Set in CreateChildElements like the other child fields; the properties that use them
        /// assume it has run.
        /// </summary>
        private ChartWrapper wrapper;
        private ChartTitleElement titleElement;
        private ChartLegendElement legendElement;
        private BreadcrumbDrillButtonsContainer drillElement;
        private LegendPosition legendPosition = LegendPosition.Right;
        private TitlePosition titlePosition = TitlePosition.Top;
        private PointF legendOffset = PointF.Empty;
        /// <summary>
        /// Last arranged size, compared on each arrange so RenderSizeChanged fires only on a real
        /// change; it starts empty, so the first non-empty arrange raises it.
        /// </summary>
        private SizeF renderSize = SizeF.Empty;

        public event EventHandler RenderSizeChanged;

        public event EventHandler CurrentViewIndexChanged;

        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            this.wrapper = new ChartWrapper();
            // Subscribed here so CurrentViewIndexChanged can be re-raised with this element as
            // sender.
            this.wrapper.CurrentViewIndexChanged += this.Wrapper_CurrentViewIndexChanged;
            this.titleElement = new ChartTitleElement();
            this.titleElement.Visibility = ElementVisibility.Collapsed;
            this.legendElement = new ChartLegendElement(this);
            this.legendElement.Visibility = ElementVisibility.Collapsed;
            this.drillElement = new BreadcrumbDrillButtonsContainer(this);
            this.drillElement.Visibility = ElementVisibility.Collapsed;

            // The panel places every child itself in ArrangeOverride, so this order does not
            // decide where the children go.
            LayoutElement panel = new LayoutElement(this);
            panel.Children.Add(this.wrapper);
            panel.Children.Add(this.titleElement);
            panel.Children.Add(this.drillElement);
            panel.Children.Add(this.legendElement);
            this.Children.Add(panel);
            // The legend is tied to the area of the view that is current at creation; it is not
            // reassigned here when the current view changes.
            this.legendElement.Provider = this.View.Area;
        }

        #region Properties

        public ChartWrapper Wrapper
        {
            get { return this.wrapper; }
        }

        public ChartView View
        {
            get { return this.wrapper.View; }
        }

        public ChartViewCollection Views
        {
            get { return this.wrapper.Views; }
        }

        public ChartLegendElement LegendElement
        {
            get { return this.legendElement; }
        }

        public ChartTitleElement TitleElement
        {
            get { return this.titleElement; }
        }

        public bool ShowLegend
        {
            // Visibility is the only store for these flags: Collapsed reads as false, and so would
            // any state other than Visible.
            get { return this.legendElement.Visibility == ElementVisibility.Visible; }
            set { this.SetVisible(this.legendElement, value); }
        }

        public bool ShowTitle
        {
            get { return this.titleElement.Visibility == ElementVisibility.Visible; }
            set { this.SetVisible(this.titleElement, value); }
        }

        public bool ShowDrillNavigation
        {
            get { return this.drillElement.Visibility == ElementVisibility.Visible; }
            set { this.SetVisible(this.drillElement, value); }
        }

        public DrillNavigationMode DrillNavigationMode
        {
            get { return this.drillElement.DrillNavigationMode; }
            set { this.drillElement.DrillNavigationMode = value; }
        }

        public LegendPosition LegendPosition
        {
            get { return this.legendPosition; }
            set
            {
                this.legendPosition = value;
                // Top and Bottom legends stack horizontally; Left, Right and Float stack
                // vertically. The new measure lets the layout dock the legend at its new side.
                this.legendElement.StackElement.Orientation = value == LegendPosition.Top || value == LegendPosition.Bottom ? Orientation.Horizontal : Orientation.Vertical;
                this.InvalidateMeasure(true);
            }
        }

        /// <summary>
        /// The place of a floating legend, from the top left corner of the chart.
        /// </summary>
        public PointF LegendOffset
        {
            get { return this.legendOffset; }
            set
            {
                // Used only when LegendPosition is Float; the legend is then placed here at its
                // desired size and takes no space from the wrapper.
                this.legendOffset = value;
                this.InvalidateMeasure(true);
            }
        }

        public TitlePosition TitlePosition
        {
            get { return this.titlePosition; }
            set
            {
                this.titlePosition = value;
                // Left and Right titles get vertical text, Top and Bottom horizontal.
                this.titleElement.TextOrientation = value == TitlePosition.Left || value == TitlePosition.Right ? Orientation.Vertical : Orientation.Horizontal;
                this.InvalidateMeasure(true);
            }
        }

        private void SetVisible(RadElement element, bool visible)
        {
            // Collapsed rather than Hidden, plus a new measure, so a part turned off gives its
            // band back to the wrapper.
            element.Visibility = visible ? ElementVisibility.Visible : ElementVisibility.Collapsed;
            this.InvalidateMeasure(true);
        }

        #endregion

        #region Events of the wrapper

        public event DrillEventHandler Drill
        {
            // Handlers subscribe to the wrapper directly, so the sender they receive is whatever
            // the wrapper passes.
            add { this.wrapper.Drill += value; }
            remove { this.wrapper.Drill -= value; }
        }

        public event ChartViewContextMenuOpeningEventHandler ContextMenuOpening
        {
            add { this.wrapper.ContextMenuOpening += value; }
            remove { this.wrapper.ContextMenuOpening -= value; }
        }

        public event ChartViewCreateRendererEventHandler CreateRenderer
        {
            add { this.wrapper.CreateRenderer += value; }
            remove { this.wrapper.CreateRenderer -= value; }
        }

        public event ChartViewLabelFormattingEventHandler LabelFormatting
        {
            add { this.wrapper.LabelFormatting += value; }
            remove { this.wrapper.LabelFormatting -= value; }
        }

        public event ChartViewCreatePointEventHandler CreatePoint
        {
            add { this.wrapper.CreatePoint += value; }
            remove { this.wrapper.CreatePoint -= value; }
        }

        public event ChartViewCreatePointElementEventHandler CreatePointElement
        {
            add { this.wrapper.CreatePointElement += value; }
            remove { this.wrapper.CreatePointElement -= value; }
        }

        private void Wrapper_CurrentViewIndexChanged(object sender, EventArgs e)
        {
            // Copied to a local so the handler cannot become null between the check and the call
            // if it is removed meanwhile.
            EventHandler handler = this.CurrentViewIndexChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Drill

        public bool DrillDown(DataPoint point)
        {
            // Drill calls are delegated unchanged, and the result is the wrapper's.
            return this.wrapper.DrillDown(point);
        }

        public bool DrillUp()
        {
            return this.wrapper.DrillUp();
        }

        public bool DrillToTop()
        {
            return this.wrapper.DrillToTop();
        }

        public void DrillToIndex(int viewIndex)
        {
            this.wrapper.DrillToIndex(viewIndex);
        }

        #endregion

        #region Input

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Base handling runs first, then the wrapper's controllers get the same event args.
            base.OnMouseDown(e);
            this.wrapper.WrapperCallOnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.wrapper.WrapperCallOnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.wrapper.WrapperCallOnMouseMove(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            this.wrapper.WrapperCallOnMouseWheel(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.wrapper.WrapperCallOnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.wrapper.WrapperCallOnMouseLeave(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            this.wrapper.WrapperCallOnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            this.wrapper.WrapperCallOnKeyUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            this.wrapper.WrapperCallOnKeyPress(e);
        }

        #endregion

        /// <summary>
        /// Lays out the title, drill buttons and legend along the edges and gives the wrapper the
        /// rest; it fills the chart element from its top left corner, so its coordinates are the
        /// control's. It draws the current view under its children.
        /// </summary>
        private class LayoutElement : RadElement
        {
            private readonly RadChartElement owner;

            public LayoutElement(RadChartElement owner)
            {
                this.owner = owner;
                // The panel covers the whole chart, yet it does not handle mouse input itself.
                this.ShouldHandleMouseInput = false;
            }

            protected override SizeF MeasureOverride(SizeF availableSize)
            {
                // Children are measured with the full size, and the panel claims all the space it
                // is offered.
                base.MeasureOverride(availableSize);
                return availableSize;
            }

            protected override SizeF ArrangeOverride(SizeF finalSize)
            {
                // Title, then drill buttons, then legend each take a band from the current rest,
                // so earlier ones sit outermost: with a top title and a top legend, the title is
                // above the drill buttons and the legend is below both.
                RectangleF rest = new RectangleF(PointF.Empty, finalSize);
                RadChartElement chart = this.owner;
                if (chart.ShowTitle)
                {
                    rest = Dock(chart.titleElement, rest, (int)chart.titlePosition, true);
                }
                if (chart.ShowDrillNavigation)
                {
                    // The drill buttons always dock at the top, below a top title.
                    rest = Dock(chart.drillElement, rest, (int)TitlePosition.Top);
                }
                if (chart.ShowLegend)
                {
                    if (chart.legendPosition == LegendPosition.Float)
                    {
                        // A floating legend sits at LegendOffset with its desired size and is not
                        // subtracted from the rest, so it may overlap the wrapper.
                        chart.legendElement.Arrange(new RectangleF(chart.legendOffset, chart.legendElement.DesiredSize));
                    }
                    else
                    {
                        // Maps the legend side to Dock's numbering: Right 3, Left 2, Top 0, and
                        // anything else, here Bottom, 1.
                        int side = chart.legendPosition == LegendPosition.Right ? 3 : chart.legendPosition == LegendPosition.Left ? 2 : chart.legendPosition == LegendPosition.Top ? 0 : 1;
                        rest = Dock(chart.legendElement, rest, side);
                    }
                }
                // The wrapper gets whatever the docked parts leave.
                chart.wrapper.Arrange(rest);
                // Raised after the wrapper is arranged, so handlers see the new layout; renderSize
                // is updated before the call, so a new arrange at the same size from a handler
                // does not raise it again.
                if (chart.renderSize != finalSize)
                {
                    chart.renderSize = finalSize;
                    EventHandler handler = chart.RenderSizeChanged;
                    if (handler != null)
                    {
                        handler(chart, EventArgs.Empty);
                    }
                }
                return finalSize;
            }

            /// <summary>
            /// Places an element at its desired size along a side of the rectangle (0 top,
            /// 1 bottom, 2 left, 3 right), centred along that side or stretched along it (the
            /// title, which aligns its text in the band as the export does), and returns what is
            /// left.
            /// </summary>
            private static RectangleF Dock(RadElement element, RectangleF rect, int side, bool stretch = false)
            {
                SizeF size = element.DesiredSize;
                // Stretch widens top and bottom bands to the full width and left and right bands
                // to the full height; otherwise the desired size is clamped to the rectangle, so
                // the rest never goes negative. For example, a 400 by 300 rectangle with a
                // stretched top title desired at 100 by 20 gives the slot (0, 0, 400, 20) and
                // leaves (0, 20, 400, 280).
                float width = stretch && side < 2 ? rect.Width : Math.Min(size.Width, rect.Width);
                float height = stretch && side >= 2 ? rect.Height : Math.Min(size.Height, rect.Height);
                RectangleF slot;
                if (side < 2)
                {
                    slot = new RectangleF(rect.X + (rect.Width - width) / 2, side == 0 ? rect.Y : rect.Bottom - height, width, height);
                    rect.Height -= height;
                    rect.Y += side == 0 ? height : 0;
                }
                else
                {
                    // Side bands are centred vertically: a right legend desired at 80 by 100 in
                    // the rest (0, 20, 400, 280) gets the slot (320, 110, 80, 100) and leaves (0,
                    // 20, 320, 280).
                    slot = new RectangleF(side == 2 ? rect.X : rect.Right - width, rect.Y + (rect.Height - height) / 2, width, height);
                    rect.Width -= width;
                    rect.X += side == 2 ? width : 0;
                }
                element.Arrange(slot);
                return rect;
            }

            protected override void PaintElement(IGraphics graphics, float angle, SizeF scale)
            {
                base.PaintElement(graphics, angle, scale);
                // The view is drawn only when the underlay is a System.Drawing Graphics and the
                // wrapper is visible; with other IGraphics implementations no chart is drawn here.
                Graphics g = graphics.UnderlayGraphics as Graphics;
                if (g != null && this.owner.wrapper.Visibility == ElementVisibility.Visible)
                {
                    this.owner.View.Draw(g);
                }
            }
        }
    }
}
