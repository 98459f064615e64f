/*
 * Lays out a funnel chart by turning each data point into a closed four-corner GraphicsPath,
 * stacking the paths top to bottom and arranging each point to its path's bounds. Settings go
 * through registered property keys, and each getter falls back to its Default constant when no
 * value is set. ArrangeOverride recomputes the sum of values only when isDataPrepared is false,
 * and OnDataPointsModified and ProcessMessage clear that flag. Space for the widest label and for
 * the gaps is reserved first. Segment widths then follow either each value relative to the largest
 * (DynamicSlope) or a steady narrowing toward the neck.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.WinControls.UI;

namespace Telerik.Charting
{
    public class FunnelSeriesModel : DataPointSeriesModel<FunnelDataPoint>
    {
        #region Properties

        public FunnelSeriesModel()
        {
            TrackPropertyChanged = true;
        }

        internal const string DefaultLabelFormat = "p0";

        internal const float DefaultNeckRatio = 0.3f;

        internal const bool DefaultDynamicSlope = false;

        internal const bool DefaultDynamicHeight = true;

        internal const int DefaultSegmentSpacing = 0;

        internal const ContentAlignment DefaultLabelAlignment = ContentAlignment.MiddleCenter;

        public string LabelFormat
        {
            get
            {
                return this.GetTypedValue<string>(
                    FunnelSeriesModel.LabelFormatPropertyKey, FunnelSeriesModel.DefaultLabelFormat);
            }
            set
            {
                this.SetValue(FunnelSeriesModel.LabelFormatPropertyKey, value);
            }
        }

        /// <summary>
        /// A ratio of at most 1 sets the neck width as that fraction of the width. Above 1, the top
        /// edge is narrowed to the width divided by the ratio, and the segments widen down to the
        /// full width.
        /// </summary>
        public float NeckRatio
        {
            get
            {
                return this.GetTypedValue<float>(
                    FunnelSeriesModel.NeckRatioPropertyKey, FunnelSeriesModel.DefaultNeckRatio);
            }
            set
            {
                this.SetValue(FunnelSeriesModel.NeckRatioPropertyKey, value);
            }
        }

        public bool DynamicSlope
        {
            get
            {
                return this.GetTypedValue<bool>(
                    FunnelSeriesModel.DynamicSlopePropertyKey, FunnelSeriesModel.DefaultDynamicSlope);
            }
            set
            {
                this.SetValue(FunnelSeriesModel.DynamicSlopePropertyKey, value);
            }
        }

        /// <summary>
        /// True makes each segment's height proportional to its share of the total, and in the
        /// fixed-slope layout its inset as well. False splits both evenly among the points.
        /// </summary>
        public bool DynamicHeight
        {
            get
            {
                return this.GetTypedValue<bool>(
                    FunnelSeriesModel.DynamicHeightPropertyKey, FunnelSeriesModel.DefaultDynamicHeight);
            }
            set
            {
                this.SetValue(FunnelSeriesModel.DynamicHeightPropertyKey, value);
            }
        }

        /// <summary>
        /// Gap between consecutive segments; ArrangeOverride takes Count minus 1 gaps out of the
        /// available height.
        /// </summary>
        public int SegmentSpacing
        {
            get
            {
                return this.GetTypedValue<int>(
                    FunnelSeriesModel.SegmentSpacingPropertyKey, FunnelSeriesModel.DefaultSegmentSpacing);
            }
            set
            {
                this.SetValue(FunnelSeriesModel.SegmentSpacingPropertyKey, value);
            }
        }

        public ContentAlignment LabelAlignment
        {
            get
            {
                return this.GetTypedValue<ContentAlignment>(
                    FunnelSeriesModel.LabelAlignmentPropertyKey, FunnelSeriesModel.DefaultLabelAlignment);
            }
            set
            {
                this.SetValue(FunnelSeriesModel.LabelAlignmentPropertyKey, value);
            }
        }
        #endregion

        #region Dependency Property Metadata

        internal static readonly int LabelFormatPropertyKey = PropertyKeys.Register(
            typeof(FunnelSeriesModel),
            "LabelFormat",
            ChartAreaInvalidateFlags.All);

        internal static readonly int NeckRatioPropertyKey = PropertyKeys.Register(
            typeof(FunnelSeriesModel),
            "NeckRation", 
            ChartAreaInvalidateFlags.All);

        internal static readonly int DynamicSlopePropertyKey = PropertyKeys.Register(
            typeof(FunnelSeriesModel),
            "DynamicSlope",
            ChartAreaInvalidateFlags.All);

        internal static readonly int DynamicHeightPropertyKey = PropertyKeys.Register(
            typeof(FunnelSeriesModel),
            "DynamicHeight",
            ChartAreaInvalidateFlags.All);

        internal static readonly int SegmentSpacingPropertyKey = PropertyKeys.Register(
            typeof(FunnelSeriesModel),
            "SegmentSpacing",
            ChartAreaInvalidateFlags.All);

        internal static readonly int LabelAlignmentPropertyKey = PropertyKeys.Register(
            typeof(FunnelSeriesModel),
            "LabelAlignment",
            ChartAreaInvalidateFlags.All);
        #endregion

        #region Methods

        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            base.OnPropertyChanged(e);
        }

        internal bool isDataPrepared = false;
        /// <summary>
        /// Sum of all non-null point values, rebuilt by UpdateTotal; every value ratio in the
        /// layout divides by it.
        /// </summary>
        double total = 0;

        /// <summary>
        /// Builds every segment path inside rect, but returns rect itself rather than the area
        /// reduced for labels and spacing.
        /// </summary>
        internal override RadRect ArrangeOverride(RadRect rect)
        {
            if(!this.isDataPrepared)
            {
                this.UpdateTotal();
                this.isDataPrepared = true;
            }
            
            // Reserves height for the gaps: 4 points with SegmentSpacing 5 leave rect.Height minus
            // 15 for the segments themselves.
            RadRect targetRect = new RadRect(rect.X, rect.Y, rect.Width, rect.Height - (this.DataPoints.Count - 1) * this.SegmentSpacing);

            if (this.DataPoints.Count == 0)
            {
                return rect;
            }
            
            FunnelDataPoint firstPoint = this.DataPoints[0];
            FunnelDataPoint largestPoint = firstPoint;
            SizeF labelSize = SizeF.Empty;
            // One pass finds the largest value, skipping nulls and keeping the earlier point on
            // ties, and also finds the widest label.
            foreach(FunnelDataPoint point in this.DataPoints)
            {
                if(point.Value != null)
                {
                    if(point.Value > largestPoint.Value)
                    {
                        largestPoint = point;
                    }
                }

                // A point without its own UIChartElement presenter is measured with the series
                // presenter's font.
                UIChartElement element = point.Presenter as UIChartElement;
                if (element == null)
                {
                    element = this.Presenter as UIChartElement;
                }
                SizeF size;
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    size = graphics.MeasureString(Convert.ToString(point.Label), element.Font);
                }
                // Only width is compared, so labelSize carries the height of the widest label, not
                // the tallest.
                if( size.Width > labelSize.Width)
                {
                    labelSize = size;
                }
            }

            //determine how much space the labels will occupy
            switch(this.LabelAlignment)
            {
                // Left alignments move the left edge right by the widest label and shrink the
                // width. Right alignments only shrink the width. Any other alignment reserves no
                // horizontal space.
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    targetRect.X = targetRect.X + labelSize.Width;
                    targetRect.Width = targetRect.Width - labelSize.Width;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    targetRect.Width = targetRect.Width - labelSize.Width;
                    break;
            }

            bool neckFitsInRect = NeckRatio <= 1;
            double rectWidth = targetRect.Width;

            double offsetY = 0;
            // x is how far the top edge sits in from each side. With NeckRatio 2 and width 300, x
            // is (300 - 150) / 2 = 75, so the top is 150 wide and neckWidth is the full 300.
            double x = neckFitsInRect ? 0 : (rectWidth - rectWidth / NeckRatio) / 2;
            double neckWidth = neckFitsInRect ? NeckRatio * rectWidth : rectWidth;

            // Each segment's top width is its value over the largest value times the width, and
            // its bottom width is the next point's share, so the edges of neighbouring segments
            // meet; NeckRatio plays no part here. Example: values 40 and 20 with width 200 give a
            // segment narrowing from 200 to 100, then a 100-wide rectangle.
            if (this.DynamicSlope)
            {
                double firstPointValueRatio = ( firstPoint.Value / this.total);
                double firstPointWidth = firstPointValueRatio / (largestPoint.Value / this.total) * rectWidth;
                x = (rectWidth - firstPointWidth) / 2;
                for (int i = 0; i < this.DataPoints.Count; i++)
                {
                    double currentValueRatio = (this.DataPoints[i].Value / this.total);
                    FunnelDataPoint currentPoint = this.DataPoints[i];
                    // The last point has no next point, so it uses itself and its segment becomes
                    // a rectangle.
                    if (i < this.DataPoints.Count - 1)
                    {
                        currentPoint = this.DataPoints[i+1];
                    }
                    double nextPointValueRatio = ( currentPoint.Value / this.total);

                    // With DynamicHeight, values 40 and 20 give heights of two thirds and one
                    // third of targetRect.Height.
                    double segmentHeight = this.DynamicHeight ? targetRect.Height * currentValueRatio : targetRect.Height / this.DataPoints.Count;
                    // The bottom inset comes from scaling the current top width by the next value
                    // over the current one, clamped so it stays within the width.
                    double xMinRight = (rectWidth - firstPointWidth * (nextPointValueRatio / currentValueRatio)) / 2;
                    xMinRight = ClampValue(xMinRight, 0, rectWidth);
                    PointF[] points = new PointF[4];

                    // Corners run top-left, top-right, bottom-right, bottom-left, and CloseFigure
                    // joins the last corner back to the first.
                    points[0] = new PointF((float) (targetRect.X + x), (float) (targetRect.Y + offsetY));
                    points[1] = new PointF((float) (targetRect.X + rectWidth - x), (float) (targetRect.Y + offsetY));
                    points[2] = new PointF((float) (targetRect.X + rectWidth - xMinRight), (float) (targetRect.Y + segmentHeight + offsetY));
                    points[3] = new PointF((float) (targetRect.X + xMinRight), (float) (targetRect.Y + segmentHeight + offsetY));
                    
                    GraphicsPath path = new GraphicsPath();
                    path.AddLines(points);
                    path.CloseFigure();
                    this.DataPoints[i].Path = path;
                    RectangleF pointBounds = path.GetBounds();
                    this.DataPoints[i].Arrange(new RadRect(pointBounds.X, pointBounds.Y, pointBounds.Width, pointBounds.Height), true);
                    
                    // The next segment's top starts where this bottom ended, moved down by the
                    // height plus the spacing.
                    x = xMinRight;
                    offsetY += segmentHeight + this.SegmentSpacing;

                    // Carries the bottom width forward as the next top width, clamped to between 0
                    // and the full width.
                    firstPointWidth *= ( (nextPointValueRatio / currentValueRatio));
                    firstPointWidth = ClampValue(firstPointWidth, 0, rectWidth);
                }
            }
            else
            {
                // widthToCalculate is the top edge width, and halfNeckWidthDifference is the total
                // inset per side from top to neck. It is negative when NeckRatio is above 1, so
                // the shape widens downward. Width 200 and NeckRatio 0.3 give a neck of 60 and an
                // inset of 70 per side.
                double widthToCalculate = neckFitsInRect ? rectWidth : rectWidth - x * 2;
                double halfNeckWidthDifference = (widthToCalculate - neckWidth) / 2;
                for (int i = 0; i < this.DataPoints.Count; i++)
                {
                    double currentValueXOffset;
                    double currentValueHeight;
                    double pointValueRation = this.DataPoints[i].Value / this.total;

                    // With DynamicHeight each segment takes its value's share of that inset, so
                    // the steps add up to the full difference. Values 30 and 10 give 52.5 then
                    // 17.5, ending with a 60-wide bottom. Without DynamicHeight, each step is an
                    // equal fraction.
                    currentValueXOffset = this.DynamicHeight ? halfNeckWidthDifference * pointValueRation : halfNeckWidthDifference / this.DataPoints.Count;
                    currentValueHeight = this.DynamicHeight ? targetRect.Height * pointValueRation : targetRect.Height / this.DataPoints.Count;
    
                    PointF[] points = new PointF[4];
                    points[0] = new PointF((float) (targetRect.X + x), (float) (targetRect.Y + offsetY));
                    points[1] = new PointF((float) (targetRect.X + rectWidth - x), (float) (targetRect.Y + offsetY));
                    points[2] = new PointF((float) (targetRect.X + rectWidth - x - currentValueXOffset), (float) (targetRect.Y + currentValueHeight + offsetY));
                    points[3] = new PointF((float) (targetRect.X + x + currentValueXOffset), (float) (targetRect.Y + currentValueHeight + offsetY));

                    GraphicsPath path = new GraphicsPath();
                    path.AddLines(points);
                    path.CloseFigure();
                    this.DataPoints[i].Path = path;

                    RectangleF pointBounds = path.GetBounds();
                    this.DataPoints[i].Arrange(new RadRect(pointBounds.X, pointBounds.Y, pointBounds.Width, pointBounds.Height), true);

                    // Accumulating x makes each segment's top edge match the previous bottom edge.
                    x += currentValueXOffset;
                    offsetY += currentValueHeight + this.SegmentSpacing;
                }
            }

            return rect;
        }

        private double ClampValue(double value, double min, double max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        internal override ModifyChildrenResult CanAddChild(ChartNode child)
        {
            if (child is FunnelDataPoint)
            {
                return ModifyChildrenResult.Accept;
            }
            return base.CanAddChild(child);
        }

        /// <summary>
        /// Clearing the flag makes the next ArrangeOverride rebuild total from the changed point
        /// list.
        /// </summary>
        internal override void OnDataPointsModified()
        {
            base.OnDataPointsModified();
            this.isDataPrepared = false;
        }

        private void UpdateTotal()
        {
            this.total = 0;
            foreach (FunnelDataPoint point in this.DataPoints)
            {
                if (point.Value != null)
                {
                    this.total += (double) point.Value;
                }
            }
        }

        /// <summary>
        /// Property changes sent by a PieDataPoint also clear the flag, so total is rebuilt on the
        /// next arrange.
        /// </summary>
        internal override void ProcessMessage(ChartMessage message)
        {
            base.ProcessMessage(message);
            if (message.Sender is PieDataPoint && message.Id == ChartNode.PropertyChangedMessage)
            {
                this.isDataPrepared = false;
            }
        }
        #endregion

    }
}
