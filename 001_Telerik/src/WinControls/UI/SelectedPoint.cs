/*
 * A chart element that holds the selected data point and requests a repaint when that point
 * changes.
 */
using System.Windows.Forms;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Paint;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class SelectedPoint : UIChartElement
    {
        private DataPoint dataPoint;

        public SelectedPoint()
        {
        }

        public DataPoint DataPoint
        {
            get
            {
                return this.dataPoint;
            }
            set
            {
                // On a change, only the new point's own element is repainted when it has one. When
                // the new point is null or has no element, the whole view is invalidated instead,
                // provided a view exists. The "DataPoint" notification follows in both cases.
                if (this.dataPoint != value)
                {
                    this.dataPoint = value;
                    if (this.dataPoint != null && this.dataPoint.Element != null)
                    {
                        this.dataPoint.Element.Invalidate();
                    }
                    else if (this.View != null)
                    {
                        this.View.Invalidate();
                    }
                    this.OnNotifyPropertyChanged("DataPoint");
                }
            }
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        internal override ChartElement Element
        {
            get
            {
                return null;
            }
        }
    }
}
