/*
 * Shows an axis title as a chart element that can carry an image, over a title model. Text is a
 * string set from outside, or else the model's content converted with ToString. GetLayoutSlot
 * combines the origin of the model's slot with PositionOffset and the measured size of that text.
 * Measurement goes through the renderer of the view's area, so GetLayoutSlot needs the element to
 * be in a view.
 */
using System.Drawing;
using System.Windows.Forms;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class AxisTitleElement : ChartImageElement
    {
        public static readonly RadProperty PositionOffsetProperty = RadProperty.Register("PositionOffset",
            typeof(PointF), typeof(AxisTitleElement), new RadPropertyMetadata(PointF.Empty));

        private AxisTitleModel model;
        /// <summary>
        /// Text set from outside; null means the model's content is used.
        /// </summary>
        private string text;

        internal override ChartElement Element
        {
            get
            {
                return null;
            }
        }

        public PointF PositionOffset
        {
            get
            { 
              return (PointF)this.GetValue(AxisTitleElement.PositionOffsetProperty);
            }
            set
            {
                this.SetValue(AxisTitleElement.PositionOffsetProperty, value);
                this.OnNotifyPropertyChanged(AxisTitleElement.PositionOffsetProperty.Name);
            }
        }

        public string Text
        {
            get
            {
                if (text != null)
                {
                    return text;
                }

                // With no content and no set text, the title text is null.
                if (this.model.Content == null)
                {
                    return null;
                }

                return this.model.Content.ToString();
            }
            set
            {
                text = value;
            }
        }

        public AxisTitleElement(AxisTitleModel model)
        {
            this.model = model;
            // Padding(0, 10, 0, 0) gives 10 units above the title and none on the other sides, as
            // the default value.
            this.SetDefaultValueOverride(AxisTitleElement.PaddingProperty, new Padding(0, 10, 0, 0));
        }

        /// <summary>
        /// Position is the origin of the model's slot shifted by PositionOffset, and size is the
        /// measured text, not the slot's size. Example: a slot at (40, 300) with offset (5, -2) and
        /// text measuring 60 by 14 gives (45, 298, 60, 14).
        /// </summary>
        public RadRect GetLayoutSlot()
        {
            SizeF titleSize = this.MeasureTitle(this.Text, this.Font);
            double titleX = this.model.LayoutSlot.X;
            double titleY = this.model.LayoutSlot.Y;

            titleX += this.PositionOffset.X;
            titleY += this.PositionOffset.Y;

            return new RadRect(titleX, titleY, titleSize.Width, titleSize.Height);
        }

        protected SizeF MeasureTitle(string text, Font font)
        {
            // Uses the area's renderer so the measurement matches how that renderer sizes text;
            // View and its Area must be set.
            return ChartRenderer.ToSizeF(this.View.Area.Renderer.MeasureText(text, font));
        }
    }
}
