/*
 * Abstract base for label placement: subclasses implement CalculateLocations to position labels
 * for the given series within the plot rectangle; DistanceToLabel is a plain stored setting.
 */
using System.Drawing;

namespace Telerik.WinControls.UI
{
    public abstract class SmartLabelsStrategyBase
    {
        private int distanceToLabel;

        public abstract void CalculateLocations(ChartSeriesCollection series, Rectangle plotArea);

        public int DistanceToLabel
        {
            get
            {
                return this.distanceToLabel;
            }
            set
            {
                this.distanceToLabel = value;
            }
        }
    }
}
