using System;
using System.Drawing;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The label of a data point: the point's label formatted with its series' LabelFormat,
    /// unless a text is set. Its slot is centred on the point; the subclasses place it otherwise.
    /// </summary>
    public class LabelElement : UIChartElement
    {
        public static RadProperty LineSideProperty = RadProperty.Register("LineSide", typeof(LineSide), typeof(LabelElement), new RadPropertyMetadata(LineSide.Bottom));

        private readonly DataPointElement dataPointElement;
        private string text;
        private Rectangle smartRectangle = Rectangle.Empty;

        public LabelElement(DataPointElement dataPointElement)
        {
            this.dataPointElement = dataPointElement;
        }

        public DataPointElement DataPointElement
        {
            get { return this.dataPointElement; }
        }

        public DataPoint DataPoint
        {
            get { return this.dataPointElement.DataPoint; }
        }

        /// <summary>
        /// The side of the label that a line to its point ends on.
        /// </summary>
        public LineSide LineSide
        {
            get { return (LineSide)this.GetValue(LineSideProperty); }
            set { this.SetValue(LineSideProperty, value); }
        }

        /// <summary>
        /// Where the smart labels controller placed the label, in control coordinates; empty
        /// when it did not.
        /// </summary>
        public Rectangle SmartRectangle
        {
            get { return this.smartRectangle; }
            set { this.smartRectangle = value; }
        }

        public string Text
        {
            get
            {
                if (this.text != null)
                {
                    return this.text;
                }
                object label = this.DataPoint.Label;
                if (label == null)
                {
                    return null;
                }
                ChartSeries series = this.dataPointElement.Parent as ChartSeries;
                string format = series == null || string.IsNullOrEmpty(series.LabelFormat) ? "{0}" : series.LabelFormat;
                return string.Format(series == null ? null : series.LabelFormatProvider, format, label);
            }
            set
            {
                if (this.text != value)
                {
                    this.text = value;
                    this.OnNotifyPropertyChanged("Text");
                }
            }
        }

        internal override ChartElement Element
        {
            get { return null; }
        }

        public virtual RadRect GetLayoutSlot()
        {
            SizeF size = this.MeasureLabel(this.Text, this.Font);
            RadPoint center = this.DataPoint.LayoutSlot.Center;
            return new RadRect(center.X - size.Width / 2, center.Y - size.Height / 2, size.Width, size.Height);
        }

        public SizeF MeasureLabel(string text, Font font)
        {
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.MeasureString(text, font);
            }
        }

        public void OnLabelFormatting(ChartViewLabelFormattingEventArgs e)
        {
            if (this.View != null)
            {
                this.View.OnLabelFormatting(this, e);
            }
        }

        /// <summary>
        /// A label belongs to its point element; it is no presenter of a model node.
        /// </summary>
        protected override void OnAttached(UIChartElement parent)
        {
            this.Parent = parent;
        }

        protected override void OnDettached()
        {
            this.Parent = null;
        }
    }
}
