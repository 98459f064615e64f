/*
 * Links a legend entry to the chart element it describes and exposes that element's legend title
 * as Title. The getter and setter test the element against cartesian series, polar series, pie
 * point and funnel point types in that order and use the first match; for any other element the
 * getter returns an empty string and the setter does nothing. Setting Title raises
 * PropertyChanged, which LegendItemElement listens to.
 */
using System.ComponentModel;

namespace Telerik.WinControls.UI
{
    public class LegendItem:INotifyPropertyChanged
    {
        private UIChartElement element;

        /// <summary>
        /// Without an element, a LegendItemStyleElement is created to carry the style values copied
        /// to the legend marker.
        /// </summary>
        public LegendItem()
        {
            this.element = new LegendItemStyleElement();
        }

        /// <summary>
        /// The element may be a series or a data point element; the title and marker styles are
        /// read from it.
        /// </summary>
        public LegendItem(UIChartElement element)
        {
            this.element = element;
        }

        public string Title
        {
            get
            {
                return this.GetLegendTitle();
            }
            set
            {
                this.SetLegendTitle(value);
                // Raised after every set, even when the element type matched none of the cases.
                this.OnPropertyChanged("Title");
            }
        }

        public UIChartElement Element
        {
            get
            {
                return element;
            }
        }

        protected virtual string GetLegendTitle()
        {
            CartesianSeries cs = this.Element as CartesianSeries;

            if (cs != null)
            {
                return cs.LegendTitle;
            }

            PolarSeries ps = this.Element as PolarSeries;

            if(ps != null)
            {
                return ps.LegendTitle;
            }

            PiePointElement pp = this.Element as PiePointElement;

            if (pp != null)
            {
                return pp.LegendTitle;
            }

            FunnelPointElement fp = this.Element as FunnelPointElement;

            if (fp != null)
            {
                return fp.LegendTitle;
            }

            return string.Empty;
        }

        protected virtual void SetLegendTitle(string title)
        {
            CartesianSeries cs = this.Element as CartesianSeries;

            if (cs != null)
            {
                cs.LegendTitle = title;
                return;
            }

            PolarSeries ps = this.Element as PolarSeries;

            if (ps != null)
            {
                ps.LegendTitle = title;
                return;
            }

            PiePointElement pp = this.Element as PiePointElement;

            if (pp != null)
            {
                pp.LegendTitle = title;
                return;
            }

            FunnelPointElement fp = this.Element as FunnelPointElement;

            if (fp != null)
            {
                fp.LegendTitle = title;
            }
        }
        

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
