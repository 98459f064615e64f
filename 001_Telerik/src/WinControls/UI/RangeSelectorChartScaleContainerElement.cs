/*
 * Lays out the scale labels of a range selector's chart scale as one row. Measuring takes the
 * largest label size along the cross axis. Arranging computes an X for each label from the plot
 * mode, the zoom factors and the zoom start. Unless ShowAllLabels is set, it collapses each label
 * that would stick out of the container or come too close to the last shown one. The field
 * lastLabelEndX links ArrangeOverride to CheckForOverLap, and it is reset at the start of every
 * arrange pass.
 */
using Telerik.Charting;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RangeSelectorChartScaleContainerElement : RangeSelectorScaleContainerElement
    {
        /// <summary>
        /// OnTicks puts labels on tick points; any other value centers each label in an equal slot.
        /// </summary>
        AxisPlotMode ploteMode;
        string title;
        /// <summary>
        /// Right edge of the last visible label plus LabelsOffset, used to test the next label for
        /// overlap.
        /// </summary>
        float lastLabelEndX;

        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.Class = " RangeSelectorChartScaleContainerElement";
            this.ZIndex = 5000;
        }

        public AxisPlotMode PloteMode
        {
            get
            {
                return this.ploteMode;
            }
            set
            {
                this.ploteMode = value;
            }
        }

        public string Title
        {
            get { return this.title; }
            internal set { this.title = value; }
        }

        bool showAllLabels = false;

        public bool ShowAllLabels
        {
            get
            {

                return this.showAllLabels;
            }
            set
            {
                this.showAllLabels = value;
            }
        }

        /// <summary>
        /// Gap in pixels kept between visible labels, 5 by default.
        /// </summary>
        int labelsOffset = 5;

        public int LabelsOffset
        {
            get { return this.labelsOffset; }
            set { this.labelsOffset = value; }
        }

        protected override SizeF MeasureOverride(SizeF availableSize)
        {
            // Horizontally the container takes the full width and the height of the tallest label;
            // vertically, the widest label and the full height. Children that are not labels are
            // not measured.
            if (this.RangeSelectorElement.Orientation == Orientation.Horizontal)
            {
                float maxHeight = 0;
                foreach (RadElement element in this.Children)
                {
                    RangeSelectorChartScaleLabelElement label = element as RangeSelectorChartScaleLabelElement;
                    if (label != null)
                    {
                        label.Measure(availableSize);
                        if (maxHeight < label.DesiredSize.Height)
                        {
                            maxHeight = label.DesiredSize.Height;
                        }
                    }
                }
                return new SizeF(availableSize.Width, maxHeight);
            }
            else
            {
                float maxWidth = 0;
                foreach (RadElement element in this.Children)
                {
                    RangeSelectorChartScaleLabelElement label = element as RangeSelectorChartScaleLabelElement;
                    if (label != null)
                    {
                        label.Measure(availableSize);
                        if (maxWidth < label.DesiredSize.Width)
                        {
                            maxWidth = label.DesiredSize.Width;
                        }
                    }
                }

                return new SizeF(maxWidth, availableSize.Height);
            }
        }

        protected override SizeF ArrangeOverride(SizeF finalSize)
        {
            int labelIndex = 0;
            float arrangeWidth = finalSize.Width;
            lastLabelEndX = 0;

            // Buttons take space at both ends, so one ArrangePositionOffset is removed per side.
            if (this.RangeSelectorElement.ShowButtons)
            {
                arrangeWidth -= ArrangePositionOffset * 2;
            }

            foreach (RadElement element in this.Children)
            {
                RangeSelectorChartScaleLabelElement label = element as RangeSelectorChartScaleLabelElement;
                if (label != null)
                {
                    float labelWidth;
                    float arrangeX;
                    if (this.PloteMode == AxisPlotMode.OnTicks)
                    {
                        // OnTicks places labels on the tick points, N-1 gaps for N children. For
                        // example, a width of 400 with 5 children gives steps of 100. A single
                        // child uses one gap and sits at the first point.
                        labelWidth = arrangeWidth / System.Math.Max(1, this.Children.Count - 1);
                        float labelX = labelIndex * labelWidth + ArrangePositionOffset;
                        // The first term places the label's center on labelX, scaled by the total
                        // zoom. The second keeps the ArrangePositionOffset margin fixed under
                        // zoom. The third shifts the row left by the zoom start. With
                        // TotalZoomFactor 1 and zoom start 0, this is just labelX minus half the
                        // text width.
                        arrangeX =
                        (labelX - label.LabelText.DesiredSize.Width / 2) * (this.RangeSelectorElement.TotalZoomFactor)
                            - ((ArrangePositionOffset - label.LabelText.DesiredSize.Width / 2) * (this.RangeSelectorElement.TotalZoomFactor - 1))
                                - (this.RangeSelectorElement.RangeSelectorViewZoomStart * this.RangeSelectorElement.ZoomFactor / 100.0f) * arrangeWidth;
                    }
                    else
                    {
                        // With N children the width is split into N slots and each label is
                        // centered in its slot: 400 wide with 4 children gives centers at 50, 150,
                        // 250 and 350, plus the offset. The result is truncated to a whole pixel.
                        labelWidth = arrangeWidth / this.Children.Count;
                        arrangeX = (int)(
                        (labelWidth / 2 + labelIndex * labelWidth + ArrangePositionOffset - label.LabelText.DesiredSize.Width / 2) * (this.RangeSelectorElement.TotalZoomFactor)
                            - (ArrangePositionOffset - label.LabelText.DesiredSize.Width / 2) * (this.RangeSelectorElement.TotalZoomFactor - 1)
                                - (this.RangeSelectorElement.RangeSelectorViewZoomStart * this.RangeSelectorElement.ZoomFactor / 100.0f) * arrangeWidth
                            );
                    }

                    // Position and overlap tests use the text's width, but the arrange rectangle
                    // uses the whole label's desired size.
                    if (!this.ShowAllLabels)
                    {
                        if (arrangeX >= 0 && arrangeX + label.LabelText.DesiredSize.Width <= finalSize.Width	// fully visible.
                            && (labelIndex == 0 || CheckForOverLap(arrangeX))	// no overlaping with the previous.
                           )
                        {
                            // The first and last labels are snapped to whole pixels here, because
                            // OnTicks positions can be fractional.
                            if (labelIndex == 0 || labelIndex == this.Children.Count - 1)
                            {
                                arrangeX = (int)arrangeX;
                            }

                            label.Visibility = ElementVisibility.Visible;
                            RectangleF labelRect = new RectangleF(arrangeX, 0, label.DesiredSize.Width, label.DesiredSize.Height);
                            label.Arrange(labelRect);
                            // CheckForOverLap adds LabelsOffset again, so the next label needs
                            // twice the offset: a label ending at 80 with offset 5 stores 85, and
                            // the next must start after 90.
                            lastLabelEndX = arrangeX + label.DesiredSize.Width + this.LabelsOffset;


                        }
                        else
                        {
                            // there is not enough space for this label.
                            label.Visibility = ElementVisibility.Collapsed;
                        }
                    }
                    else
                    {
                        // Every label is arranged at its computed X here, with no check for bounds
                        // or overlap and no change to Visibility.
                        RectangleF labelRect = new RectangleF(arrangeX, 0, label.DesiredSize.Width, label.DesiredSize.Height);
                        label.Arrange(labelRect);
                    }
                    // Counts only label children, while the step sizes above divide by all
                    // children.
                    labelIndex++;
                }
            }
            return finalSize;
        }

        /// <summary>
        /// Returns true when X lies beyond the last visible label's end plus LabelsOffset, and
        /// always returns true when ShowAllLabels is on.
        /// </summary>
        private bool CheckForOverLap(float X)
        {
            if (!this.ShowAllLabels)
            {
                if (lastLabelEndX + LabelsOffset >= X)
                {
                    return false;
                }
                return true;
            }
            return true;
        }
    }
}
