/*
 * Draws one legend entry as a marker followed by its title in a horizontal row. The marker copies
 * fill and border styling from the chart element behind the LegendItem, and the title shows the
 * item's Title. The element re-synchronizes whenever that chart element, its parent at
 * construction time, or the LegendItem itself raises PropertyChanged, and it unsubscribes from the
 * same sources on dispose.
 */
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Styles;
using Telerik.WinControls.RenderML;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Layout;
using Telerik.WinControls;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class LegendItemElement : StackLayoutElement
    {
        /// <summary>
        /// The entry this element shows; it is set once in the constructor.
        /// </summary>
        private LegendItem legendItem;

        private LegendItemTitle title;
        private LegendItemMarker marker;

        protected override void InitializeFields()
        {
            base.InitializeFields();
            // Left and right padding 5, top and bottom 2, around the row.
            this.Padding = new Padding(5, 2, 5, 2);
            this.Orientation = Orientation.Horizontal;
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            this.title = CreateItemTitle();
            this.marker = CreateItemMarker();
            // Fill drawing is forced on so the copied back colours show.
            this.marker.DrawFill = true;
            // Marker is added first, so it sits left of the title in the horizontal stack.
            this.Children.Add(this.marker);
            this.Children.Add(this.title);
        }

        protected virtual LegendItemMarker CreateItemMarker()
        {
            return new LegendItemMarker();
        }

        protected virtual LegendItemTitle CreateItemTitle()
        {
            return new LegendItemTitle();
        }

        /// <summary>
        /// Synchronizes once before subscribing, so the entry starts with current values; title and
        /// marker must already exist at this point. The parent subscription is made only for the
        /// parent present at this moment.
        /// </summary>
        public LegendItemElement(LegendItem item)
        {
            this.legendItem = item;
            this.Synchronize();
            item.Element.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            if (item.Element.Parent != null)
            {
                item.Element.Parent.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            }
        }

        protected override void DisposeManagedResources()
        {
            this.legendItem.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
            legendItem.Element.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
            if (legendItem.Element.Parent != null)
            {
                legendItem.Element.Parent.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
            }
            base.DisposeManagedResources();
        }

        public LegendItem LegendItem
        {
            get
            {
                return this.legendItem;
            }
        }

        public LegendItemMarker MarkerElement
        {
            get
            {
                return this.marker;
            }
        }

        public LegendItemTitle TitleElement
        {
            get
            {
                return this.title;
            }
        }

        /// <summary>
        /// All three subscriptions share this handler, and it resyncs everything regardless of
        /// which property changed.
        /// </summary>
        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Synchronize();
        }

        /// <summary>
        /// Copies the title text, then the style values onto the marker. For element types exactly
        /// LineSeries, PolarLineSeries or RadarLineSeries (derived types do not match, since
        /// GetType is compared), the marker fill is replaced by the border colour, so the marker
        /// shows the series' line colour as a solid swatch.
        /// </summary>
        protected virtual void Synchronize()
        {
            this.title.Text = this.legendItem.Title;
            this.SyncVisualStyleProperties(this.legendItem.Element, this.marker);

            if(this.legendItem.Element.GetType() == typeof(LineSeries) ||
               this.legendItem.Element.GetType() == typeof(PolarLineSeries) ||
                this.legendItem.Element.GetType() == typeof(RadarLineSeries))
            {
                this.marker.BackColor = this.marker.BorderColor;
            }
        }

        /// <summary>
        /// Copies gradient, colour, shape and per-side border settings one by one. BackColor and
        /// BorderColor are read with GetValue from the legend item's element rather than from
        /// source; Synchronize passes that same element, so both agree there.
        /// </summary>
        protected virtual void SyncVisualStyleProperties(UIChartElement source, LightVisualElement target)
        {
            target.BackColor = (Color)this.legendItem.Element.GetValue(UIChartElement.BackColorProperty);
            target.BackColor2 = source.BackColor2;
            target.BackColor3 = source.BackColor3;
            target.BackColor4 = source.BackColor4;
            target.GradientAngle = source.GradientAngle;
            target.GradientPercentage = source.GradientPercentage;
            target.GradientPercentage2 = source.GradientPercentage2;
            target.GradientStyle = source.GradientStyle;
            target.NumberOfColors = source.NumberOfColors;
            target.ForeColor = source.ForeColor;

            target.BackgroundShape = source.BackgroundShape;
            target.BorderBottomColor = source.BorderBottomColor;
            target.BorderBottomShadowColor = source.BorderBottomShadowColor;
            target.BorderBottomWidth = source.BorderBottomWidth;
            target.BorderBoxStyle = source.BorderBoxStyle;
            target.BorderColor = (Color)this.legendItem.Element.GetValue(UIChartElement.BorderColorProperty);
            target.BorderColor2 = source.BorderColor2;
            target.BorderColor3 = source.BorderColor3;
            target.BorderColor4 = source.BorderColor4;
            target.BorderDashStyle = source.BorderDashStyle;
            target.BorderDrawMode = source.BorderDrawMode;
            target.BorderGradientAngle = source.BorderGradientAngle;
            target.BorderGradientStyle = source.BorderGradientStyle;
            target.BorderInnerColor = source.BorderInnerColor;
            target.BorderInnerColor2 = source.BorderInnerColor2;
            target.BorderInnerColor3 = source.BorderInnerColor3;
            target.BorderInnerColor4 = source.BorderInnerColor4;
            target.BorderLeftColor = source.BorderLeftColor;
            target.BorderLeftShadowColor = source.BorderLeftShadowColor;
            target.BorderLeftWidth = source.BorderLeftWidth;
            target.BorderRightColor = source.BorderRightColor;
            target.BorderRightShadowColor = source.BorderRightShadowColor;
            target.BorderRightWidth = source.BorderRightWidth;
            target.BorderTopColor = source.BorderTopColor;
            target.BorderTopShadowColor = source.BorderTopShadowColor;
            target.BorderTopWidth = source.BorderTopWidth;
            target.BorderWidth = source.BorderWidth;
        }
    }
}
