/*
 * Point element for categorical series. It uses a bar label when the point's chart element is a
 * BarSeriesModel. When it attaches to a series with a palette, it takes the palette's fill and
 * stroke, unless its own colors come from a value source that ranks at or above the series'
 * source.
 */
using Telerik.Charting;
namespace Telerik.WinControls.UI
{
    public class CategoricalPointElement : DataPointElement
    {
        public CategoricalPointElement(DataPoint dataPoint)
            : base(dataPoint)
        {
        }

        protected override LabelElement CreateLabelElement(DataPointElement point)
        {
            // Element is the model's parent rather than the point, so this tests the series model
            // that owns the point.
            if (point.Element is BarSeriesModel)
            {
                return new BarLabelElement(point);
            }
            return base.CreateLabelElement(point);
        }  

        protected override void OnAttached(UIChartElement parent)
        {
            base.OnAttached(parent);

            ChartSeries series = parent as ChartSeries;
            if (series != null && series.Palette != null)
            {
                var source = this.GetValueSource(CategoricalPointElement.BackColorProperty);
                // ValueSource values are compared by rank, so the palette applies only when the
                // point's color ranks below the series' color.
                if (source < series.GetValueSource(CategoricalPointElement.BackColorProperty))
                {
                    this.BackColor = series.Palette.Fill;
                }

                source = this.GetValueSource(CategoricalPointElement.BorderColorProperty);
                if (source < series.GetValueSource(CategoricalPointElement.BorderColorProperty))
                {
                    this.BorderColor = series.Palette.Stroke;
                }
            }
        }
    }
}
