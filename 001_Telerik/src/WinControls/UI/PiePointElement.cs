/*
 * Pie segment element that adds offset-from-center, radius ratio and legend visibility properties,
 * and keeps one LegendItem per segment in the chart area's legend list. On attach to a pie series
 * with a view, it creates that item once and adds it if visible and not already listed. If the
 * series has a palette, it also takes its fill and stroke from the series' per-segment colors,
 * unless its own colors rank at or above the series'. Detaching removes the item, and its style
 * index is the position of its model among the series data points.
 */
using System.Collections.Generic;
using Telerik.Charting;
namespace Telerik.WinControls.UI
{
    public class PiePointElement : DataPointElement
    {
        public static RadProperty RadiusAspectRatioProperty = RadProperty.Register("RadiusAspectRatio", typeof(float),
            typeof(PiePointElement), new RadPropertyMetadata(1f));

        /// <summary>
        /// Kept in sync with the model's offset through the Binder entry that the static
        /// constructor registers.
        /// </summary>
        public static RadProperty OffsetFromCenterProperty = RadProperty.Register("OffsetFromCenter",
            typeof(double), typeof(PiePointElement), new RadPropertyMetadata(0d));

        /// <summary>
        /// Default true. Toggling it adds or removes the legend item once the point has one and a
        /// view.
        /// </summary>
        public static RadProperty IsVisibleInLegendProperty = RadProperty.Register("IsVisibleInLegend", typeof(bool),
            typeof(PiePointElement), new RadPropertyMetadata(true));

        /// <summary>
        /// Created on the first attach to a pie series with a view and reused after that, so
        /// repeated attaches still list it at most once.
        /// </summary>
        private LegendItem legendItem;

        static PiePointElement()
        {            
            DataPointElement.Bind(PieDataPoint.OffsetFromCenterPropertyKey, PiePointElement.OffsetFromCenterProperty);
        }

        public PiePointElement(PieDataPoint dataPoint)
            : base(dataPoint)
        {
            // Runs after the base constructor, which may already have called OnAttached through
            // the Parent setter.
            this.SetDefaultValueOverride(PiePointElement.OffsetFromCenterProperty, dataPoint.OffsetFromCenter);
        }

        /// <summary>
        /// Reads and writes the pie model's LegendTitle directly, so changing it raises no element
        /// property change.
        /// </summary>
        public string LegendTitle
        {
            get
            {
                return (DataPoint as PieDataPoint).LegendTitle;
            }
            set
            {
                (DataPoint as PieDataPoint).LegendTitle = value;
            }
        }

        public bool IsVisibleInLegend
        {
            get
            {
                return (bool)this.GetValue(PiePointElement.IsVisibleInLegendProperty);
            }
            set
            {
                this.SetValue(PiePointElement.IsVisibleInLegendProperty, value);
            }
        }

        public double OffsetFromCenter
        {
            get
            {
                return (double)this.GetValue(PiePointElement.OffsetFromCenterProperty);
            }
            set
            {
                this.SetValue(PiePointElement.OffsetFromCenterProperty, value);
            }
        }

        public float RadiusAspectRatio
        {
            get
            {
                return (float)this.GetValue(PiePointElement.RadiusAspectRatioProperty);
            }
            set
            {
                this.SetValue(PiePointElement.RadiusAspectRatioProperty, value);
            }
        }

        public override string ThemeRole
        {
            get
            {
                return "PieSegment";
            }
        }

        protected override void OnAttached(UIChartElement parent)
        {
            base.OnAttached(parent);

            PieSeries series = parent as PieSeries;
            if (series != null && series.View != null)
            {
                if (this.legendItem == null)
                {
                    this.legendItem = new LegendItem(this);                    
                }
                // The Contains check keeps the same item from being listed twice when the point is
                // attached again.
                if (this.IsVisibleInLegend && !series.View.Area.LegendInfosInternal.Contains(this.legendItem))
                {
                    series.View.Area.LegendInfosInternal.Add(this.legendItem);
                }                

                if (series.Palette != null)
                {
                    // Both colors use this segment's style index, so each slice gets its own
                    // segment colors; e.g. the third data point asks for segment colors 2.
                    var source = this.GetValueSource(PiePointElement.BackColorProperty);
                    if (source < series.GetValueSource(PiePointElement.BackColorProperty))
                    {
                        this.BackColor = series.GetPieSegmentColors(this.GetStyleIndex()).Fill;
                    }

                    source = this.GetValueSource(PiePointElement.BorderColorProperty);
                    if (source < series.GetValueSource(PiePointElement.BorderColorProperty))
                    {
                        this.BorderColor = series.GetPieSegmentColors(this.GetStyleIndex()).Stroke;
                    }
                }
            }
        }

        protected override void OnDettached()
        {
            // Removal runs before the base detach, while Parent still points at the series.
            PieSeries series = this.Parent as PieSeries;
            if (series != null)
            {
                series.View.Area.LegendInfosInternal.Remove(this.legendItem);
            }
            base.OnDettached();
        }

        /// <summary>
        /// Zero-based position of the model in the series' DataPoints, or -1 if it is absent, and 0
        /// without a pie series parent. For example, the third segment returns 2.
        /// </summary>
        protected override int GetStyleIndex()
        {
            PieSeries series = this.Parent as PieSeries;
            if (series == null)
            {
                return 0;
            }
            return series.DataPoints.IndexOf(this.DataPoint);
        }

        protected override string GetDefaultVisualState(ChartSeries series, int index)
        {
            // Only the series index passed in by BuildVisualState is used, e.g. "PieSegment.1" for
            // the first series; the segment's own position is not part of the name.
            return "PieSegment." + index.ToString();
        }

        protected override LabelElement CreateLabelElement(DataPointElement point)
        {
            // Pie points use a pie label instead of the default point label.
            return new PieLabelElement(point);
        } 

        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            // The base runs first, so Binder sync and refresh are done before the legend list
            // changes.
            base.OnPropertyChanged(e);

            // Requires both a view and an existing legend item, so a change made before the first
            // attach only updates the property.
            if (e.Property == PiePointElement.IsVisibleInLegendProperty && this.View != null && this.legendItem != null)
            {
                // The legend item is added or removed when legend visibility changes. Before the
                // point is attached, OnAttached adds it if it is visible.
                if ((bool)e.NewValue)
                {
                    if(!this.View.Area.LegendInfosInternal.Contains(this.legendItem))
                    {
                        this.View.Area.LegendInfosInternal.Add(this.legendItem);
                    }
                }
                else
                {
                    this.View.Area.LegendInfosInternal.Remove(this.legendItem);
                }
            }
        }
        
    }
}
