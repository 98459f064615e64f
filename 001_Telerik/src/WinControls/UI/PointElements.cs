/*
 * Point element types for the chart series kinds; all but one only pass their data point to the
 * base constructor and differ by type alone, so each series can create the element type that
 * matches it. The funnel segment is the exception: attaching it to a series inside a funnel area
 * adds its legend entry and takes palette colours from the point's position in the series, and
 * detaching removes the entry again.
 */
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class SteplinePointElement : CartesianLinePointElement
    {
        public SteplinePointElement(DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }

    public class WaterfallPointElement : CategoricalPointElement
    {
        public WaterfallPointElement(DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }

    public class ScatterLinePointElement : ScatterPointElement
    {
        public ScatterLinePointElement(DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }

    public class ScatterAreaPointElement : ScatterLinePointElement
    {
        public ScatterAreaPointElement(DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }

    public class RangePointElement : CategoricalPointElement
    {
        public RangePointElement(DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }

    public class RangeBarPointElement : RangePointElement
    {
        public RangeBarPointElement(DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }

    public class HlcPointElement : DataPointElement
    {
        public HlcPointElement(DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }

    public class RadarAreaPointElement : DataPointElement
    {
        public RadarAreaPointElement(DataPoint dataPoint)
            : base(dataPoint)
        {
        }
    }

    /// <summary>
    /// A segment of a funnel; while attached it has an entry in its area's legend and the
    /// palette colours of its index.
    /// </summary>
    public class FunnelPointElement : DataPointElement
    {
        /// <summary>
        /// Created on the first attach that finds a legend collection and kept afterwards, so
        /// attaching again reuses the same entry instead of making a new one.
        /// </summary>
        private LegendItem legendItem;

        public FunnelPointElement(DataPoint dataPoint)
            : base(dataPoint)
        {
        }

        public string LegendTitle
        {
            // Reads and writes the title on the data point itself; a data point that is not a
            // FunnelDataPoint makes the cast throw InvalidCastException.
            get { return ((FunnelDataPoint)this.DataPoint).LegendTitle; }
            set { ((FunnelDataPoint)this.DataPoint).LegendTitle = value; }
        }

        private LegendItemCollection LegendInfos
        {
            get
            {
                // Walks from element to series to area and yields null as soon as a link is
                // missing or of another type; callers then skip all legend work.
                ChartSeries series = this.Parent as ChartSeries;
                FunnelArea area = series == null ? null : series.Parent as FunnelArea;
                return area == null ? null : area.LegendInfosInternal;
            }
        }

        protected override void OnAttached(UIChartElement parent)
        {
            base.OnAttached(parent);
            LegendItemCollection legendInfos = this.LegendInfos;
            if (legendInfos != null)
            {
                if (this.legendItem == null)
                {
                    this.legendItem = new LegendItem(this);
                }
                // The Contains check keeps one entry per element when it is attached again while
                // its entry is still listed.
                if (!legendInfos.Contains(this.legendItem))
                {
                    legendInfos.Add(this.legendItem);
                }

                FunnelSeries series = (FunnelSeries)parent;
                // The palette entry is chosen by the point's index among the series' data points,
                // so the first segment gets entry 0, the second entry 1, and so on.
                PaletteEntry entry = series.GetFunnelSegmentColors(series.DataPoints.IndexOf(this.DataPoint));
                // Palette colours are applied only when the element's own BackColor value source
                // ranks below the series' one, so a colour set on the element at an equal or
                // higher source is kept; a null entry changes nothing.
                if (entry != null && this.GetValueSource(BackColorProperty) < series.GetValueSource(BackColorProperty))
                {
                    this.BackColor = entry.Fill;
                    this.BorderColor = entry.Stroke;
                }
            }
        }

        protected override void OnDettached()
        {
            // Resolved before base.OnDettached runs, so the series and area that LegendInfos walks
            // through are looked up ahead of the base detach logic.
            LegendItemCollection legendInfos = this.LegendInfos;
            if (legendInfos != null && this.legendItem != null)
            {
                legendInfos.Remove(this.legendItem);
            }
            base.OnDettached();
        }
    }
}
