/*
 * Builds and lays out a chart legend: a title element plus a vertically stacked list of item
 * elements hosted inside a scroll view. Whenever the chart's current view changes, a legend-info
 * provider is picked from the view (the first series for pie and funnel areas, the area itself for
 * cartesian and polar), and assigning it rebuilds the item list. After that, changes to the
 * provider's LegendInfos collection add or remove item elements one at a time. Every item element
 * goes through OnVisualItemCreating, so VisualItemCreating subscribers can replace it. Measure and
 * arrange place the title on one side of the content according to TitlePosition.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Drawing;
using Telerik.WinControls;
using Telerik.WinControls.Gestures;
using Telerik.WinControls.Primitives;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Layout;
using System.Collections.Specialized;
using Telerik.WinControls.Data;
using Telerik.WinControls.RenderML;
using Telerik.WinControls.Styles;

namespace Telerik.WinControls.UI
{
    public class ChartLegendElement:StackLayoutElement
    {
        #region Fields & Properties

        /// <summary>
        /// Source of LegendItem objects; its LegendInfos collection is watched for changes only
        /// while it is assigned here.
        /// </summary>
        private ILegendInfoProvider provider;
        private TitlePosition titlePosition;

        private LegendTitleElement titleElement;
        private StackLayoutElement stackElement;
        private ScrollViewElement scrollViewElement;

        /// <summary>
        /// Owning chart; its CurrentViewIndexChanged event drives provider selection and is
        /// unsubscribed on dispose.
        /// </summary>
        private RadChartElement chartElement;

        protected override void InitializeFields()
        {
            base.InitializeFields();
            // Stacks the title and the scroll view in the base layout pass; ArrangeOverride then
            // repositions both explicitly.
            this.Orientation = Orientation.Vertical;
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            titleElement = 
                this.CreateLegendTitleElement();
            this.Children.Add(titleElement);

            stackElement =
                this.CreateStackElement();
            // Lets the item stack keep its full desired size instead of shrinking to the space it
            // is given, so the scroll view can wrap around all items.
            stackElement.FitInAvailableSize = false;

            this.scrollViewElement =
                CreateScrollViewElement();

            scrollViewElement.AutoSize = true;
            scrollViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            scrollViewElement.ShouldHandleMouseInput = true;
            scrollViewElement.NotifyParentOnMouseInput = false;//otherwise scroll working erroneus (through visualizer)
            // Both scroll bars start collapsed; MeasureOverride adds room for one only if it is
            // later made visible.
            scrollViewElement.VScrollBar.Visibility = ElementVisibility.Collapsed;
            scrollViewElement.HScrollBar.Visibility = ElementVisibility.Collapsed;
            // Items live in the scroll view's viewport, not directly under the legend.
            scrollViewElement.ViewElement.Children.Add(stackElement);
            this.Children.Add(scrollViewElement);

            // Items are listed top to bottom unless a caller changes this orientation.
            this.stackElement.Orientation = Orientation.Vertical;
        }

        protected virtual LegendTitleElement CreateLegendTitleElement()
        {
            return new LegendTitleElement();
        }

        protected virtual StackLayoutElement CreateStackElement()
        {
            return new StackLayoutElement();
        }

        protected virtual ScrollViewElement CreateScrollViewElement()
        {
            return new ScrollViewElement();
        }

        /// <summary>
        /// The chart must not be null. No provider is assigned here; the first one arrives when the
        /// chart raises CurrentViewIndexChanged.
        /// </summary>
        public ChartLegendElement(RadChartElement chartElement)
        {
            this.chartElement = chartElement;
            this.chartElement.CurrentViewIndexChanged += new EventHandler(chartElement_CurrentViewIndexChanged);
        }

        protected override void DisposeManagedResources()
        {
            // Detaches from the chart so the chart's event no longer references this legend.
            this.chartElement.CurrentViewIndexChanged -= new EventHandler(chartElement_CurrentViewIndexChanged);
            base.DisposeManagedResources();
        }

        public StackLayoutElement StackElement
        {
            get
            {
                return this.stackElement;
            }
        }

        public LegendTitleElement TitleElement
        {
            get
            {
                return titleElement;
            }
        }

        public string LegendTitle
        {
            get
            {
                return titleElement.Text;
            }
            set
            {
                titleElement.Text = value;
            }
        }

        public TitlePosition TitlePosition
        {
            get
            {
                return titlePosition;
            }
            set
            {
                titlePosition = value;
                // Only layout depends on the title position, so a re-arrange is enough.
                InvalidateArrange(true);
            }
        }

        public ILegendInfoProvider Provider
        {
            get { return provider; }
            // Unsubscribes from the old provider first, rebuilds all item elements from the new
            // provider's current items, then subscribes, so items present at assignment are added
            // once by the loop and not again by an event. Assigning null leaves the legend with no
            // items.
            set
            {
                if (provider != null)
                {
                    provider.LegendInfos.CollectionChanged -= new NotifyCollectionChangedEventHandler(LegendInfos_CollectionChanged);
                }

                provider = value;

                StackElement.Children.Clear();
                if (provider != null)
                {
                    foreach (LegendItem i in provider.LegendInfos)
                    {
                        LegendItemElement item = OnVisualItemCreating(i);
                        stackElement.Children.Add(item);
                    }
                }

                if (provider != null)
                {
                    provider.LegendInfos.CollectionChanged += new NotifyCollectionChangedEventHandler(LegendInfos_CollectionChanged);
                }
            }
        }

        /// <summary>
        /// Reads through Provider, so a provider must be assigned before this is used.
        /// </summary>
        public LegendItemCollection Items
        {
            get
            {
                return this.Provider.LegendInfos;
            }
        }

        #endregion

        /// <summary>
        /// Pie and funnel views take their legend from the first series, which becomes the provider
        /// only if it implements ILegendInfoProvider (otherwise the cast yields null); with no
        /// series they fall through to the final null. Cartesian and polar views use the area. Any
        /// other area type clears the provider.
        /// </summary>
        void chartElement_CurrentViewIndexChanged(object sender, EventArgs e)
        {
            if (this.chartElement.View.AreaType == ChartAreaType.Pie || this.chartElement.View.AreaType == ChartAreaType.Funnel)
            {
                if (this.chartElement.View.Series.Count > 0)
                {
                    this.Provider = this.chartElement.View.Series[0] as ILegendInfoProvider;
                    return;
                }
            }

            if(this.chartElement.View.AreaType == ChartAreaType.Cartesian || this.chartElement.View.AreaType == ChartAreaType.Polar)
            {
                this.Provider = this.chartElement.View.Area;
                return;
            }

            this.Provider = null;
        }

        void LegendInfos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Forwards every collection change with providerChange set to true.
            OnLegendInfosCollectionChanged(e, true);
        }

        /// <summary>
        /// Add appends one element per new item at the end of the stack. Remove matches existing
        /// elements by LegendItem title, removing and disposing only the first match per item, so
        /// with duplicate titles the earliest element goes. Reset removes all item elements; other
        /// actions change nothing.
        /// </summary>
        protected virtual void OnLegendInfosCollectionChanged(NotifyCollectionChangedEventArgs e, bool providerChange)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (LegendItem item in e.NewItems)
                    {
                        LegendItemElement element = OnVisualItemCreating(item);
                        this.stackElement.Children.Add(element);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (LegendItem item in e.NewItems)
                    {
                        for (int i = 0; i < stackElement.Children.Count; i++)
                        {
                            LegendItemElement element = stackElement.Children[i] as LegendItemElement;
                            if (element != null && element.LegendItem.Title == item.Title)
                            {
                                stackElement.Children.Remove(element);
                                element.Dispose();
                                break;
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    this.stackElement.Children.Clear();
                    break;
            }
        }

        /// <summary>
        /// Raises VisualItemCreating with one shared args object; if any handler set ItemElement,
        /// the last value assigned is returned, otherwise a default LegendItemElement is built for
        /// the item.
        /// </summary>
        protected virtual LegendItemElement OnVisualItemCreating(LegendItem item)
        {
            LegendItemElementCreatingEventArgs args = new LegendItemElementCreatingEventArgs(item);

            if (this.VisualItemCreating != null)
            {
                this.VisualItemCreating(this, args);
            }

            if (args.ItemElement != null)
            {
                return args.ItemElement;
            }

            return new LegendItemElement(item);          
        }

        public event LegendItemElementCreatingEventHandler VisualItemCreating;

        /// <summary>
        /// Widens the result by the vertical scroll bar width when that bar is visible and items
        /// stack vertically, or heightens it by the horizontal bar height for horizontal stacking,
        /// so the bar does not cover items.
        /// </summary>
        protected override SizeF MeasureOverride(SizeF availableSize)
        {
            var s = base.MeasureOverride(availableSize);

            //fix layout problem for legend with scollview
            if (this.scrollViewElement.VScrollBar.Visibility == ElementVisibility.Visible &&
                this.StackElement.Orientation == Orientation.Vertical)
            {
                s.Width = s.Width + this.scrollViewElement.VScrollBar.DesiredSize.Width;
            }

            if (this.scrollViewElement.HScrollBar.Visibility == ElementVisibility.Visible &&
                this.StackElement.Orientation == Orientation.Horizontal)
            {
                s.Height = s.Height + this.scrollViewElement.HScrollBar.DesiredSize.Height;
            }

            return s;
        }

        /// <summary>
        /// Splits the arranged size s into a title strip and a content rectangle for the scroll
        /// view. Example: s = 200x100, title desired 50x20. Top gives title (0,0,200,20) and
        /// content (0,20,200,80); Left gives title (0,0,50,100) and content (50,0,150,100).
        /// </summary>
        protected override SizeF ArrangeOverride(SizeF finalSize)
        {
            var s = base.ArrangeOverride(finalSize);

            RectangleF titleRect = new RectangleF(Point.Empty, titleElement.DesiredSize);
            RectangleF contentRect = new RectangleF();

            switch (this.TitlePosition)
            {
                case TitlePosition.Left:
                    titleRect = new RectangleF(0, 0, titleRect.Width, s.Height);
                    contentRect = new RectangleF(titleRect.Width, 0, s.Width - titleRect.Width, s.Height);
                    break;
                case TitlePosition.Top:
                    titleRect = new RectangleF(0, 0, s.Width, titleRect.Height);
                    contentRect = new RectangleF(0, titleRect.Height, s.Width, s.Height - titleRect.Height);
                    break;
                case TitlePosition.Right:
                titleRect = new RectangleF(s.Width - titleRect.Width, 0, titleRect.Width, s.Height);
                contentRect = new RectangleF(0, 0, s.Width - titleRect.Width, s.Height);
                break;
                // Bottom and any other value: title strip along the bottom edge, content above it.
                default:
                    titleRect = new RectangleF(0, s.Height - titleRect.Height, s.Width, titleRect.Height);
                    contentRect = new RectangleF(0, 0, s.Width, s.Height - titleRect.Height);
                    break;
            }

            titleElement.Arrange(titleRect);
            scrollViewElement.Arrange(contentRect);

            return s;
        }
    }
}
