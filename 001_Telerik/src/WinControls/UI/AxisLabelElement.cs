/*
 * Shows one axis label on screen as a chart element that can carry an image, bound to an axis
 * label model. The constructor links the model back to this element. When the model's parent
 * already has a presenter, the constructor also adopts that presenter as the parent axis. Text
 * returns a string that was set on it, or else asks the parent axis to format the model's content,
 * so a label with no set text must sit under an Axis before Text is read. Layout comes straight
 * from the model's slot, and formatting events are passed to the owning view when there is one.
 */
using System;
using System.Drawing;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class AxisLabelElement : ChartImageElement
    {
        public static readonly RadProperty PositionOffsetProperty = RadProperty.Register("PositionOffset",
    typeof(PointF), typeof(AxisLabelElement), new RadPropertyMetadata(PointF.Empty));

        /// <summary>
        /// Text set from outside; while this is null, Text falls back to the content the axis
        /// formats.
        /// </summary>
        private string text;
        private AxisLabelModel labelModel;

        public AxisLabelElement(AxisLabelModel label)
        {
            this.SetDefaultValueOverride(BorderColorProperty, Color.Transparent);
            this.labelModel = label;
            // Back-reference so that code holding only the model can reach this element.
            label.Element = this;

            // Parent is set only when the model already belongs to a parent with a presenter; the
            // as-cast leaves Parent null when that presenter is not an Axis.
            if (this.labelModel.Parent != null && this.labelModel.Parent.Presenter != null)
            {
                this.Parent = this.labelModel.Parent.Presenter as Axis;
            }
        }

        internal AxisLabelModel LabelModel
        {
            get
            {
                return this.labelModel;
            }
            set
            {
                this.labelModel = value;
            }
        }

        public PointF PositionOffset
        {
            get
            {
                return (PointF)this.GetValue(PositionOffsetProperty);
            }
            set
            {
                this.SetValue(PositionOffsetProperty, value);
                // Notifies listeners after the stored value changes, keyed by the registered
                // property name.
                this.OnNotifyPropertyChanged(AxisLabelElement.PositionOffsetProperty.Name);
            }
        }

        /// <summary>
        /// Returns null, so this label exposes no chart-model element of its own through this
        /// property.
        /// </summary>
        internal override ChartElement Element
        {
            get
            {
                return null;
            }
        }

        public string Text
        {
            get
            {
                if (this.text != null)
                {
                    return this.text;
                }

                // Computed on every read and not cached, so it follows changes to the model or to
                // the axis formatting.
                return this.GetFormattedLabelContent();
            }
            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// The empty override means the base attach behaviour is not run for labels.
        /// </summary>
        protected override void OnAttached(UIChartElement parent)
        {
         
        }

        protected string GetFormattedLabelContent()
        {
            // Depends on Parent being an Axis; the axis formats the content for this label's
            // model.
            Axis axis = this.Parent as Axis;
            return axis.GetFormattedLabelContent(this.LabelModel);
        }

        /// <summary>
        /// Virtual so derived labels can change placement; by default the model's layout slot is
        /// returned unchanged.
        /// </summary>
        public virtual RadRect GetLayoutSlot()
        {
            return this.LabelModel.LayoutSlot;
        }

        public void OnAxisLabelFormatting(ChartAxisLabelFormattingEventArgs e)
        {
            // Does nothing when the label is not yet in a view.
            if (this.View != null)
            {
                this.View.OnAxisLabelFormatting(this, e);
            }
        }

        protected SizeF MeasureLabel(string text, Font font)
        {
            SizeF size = Size.Empty;
            // A Graphics for window handle zero measures against the desktop, so no control is
            // needed; the using block disposes it right after the measurement.
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                size = graphics.MeasureString(text, font);
            }
            return size;
        }
    }
}
