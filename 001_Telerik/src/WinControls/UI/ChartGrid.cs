/*
 * Abstract base for chart grids that holds the ChartArea the grid belongs to and two alternating
 * background colours kept as Rad properties. Subclasses supply the drawing model through the
 * abstract Model property, which may depend on Area being set.
 */
using System.ComponentModel;
using System.Drawing;
using Telerik.Charting;


namespace Telerik.WinControls.UI
{
    public abstract class ChartGrid : UIChartElement
    {
        /// <summary>
        /// Identifies the <see cref="AlternatingBackColor"/> property.
        /// </summary>
        public static RadProperty AlternatingBackColorProperty = RadProperty.Register(
            "AlternatingBackColor",
            typeof(Color),
            typeof(ChartGrid),
            new RadPropertyMetadata(
                Color.FromArgb(128, Color.LightGray)));

        /// <summary>
        /// Its default matches AlternatingBackColorProperty: LightGray at alpha 128, about half
        /// opacity. Both alternating colours therefore look the same until one of them is changed.
        /// </summary>
        public static RadProperty AlternatingBackColor2Property = RadProperty.Register(
            "AlternatingBackColor2",
            typeof(Color),
            typeof(ChartGrid),
            new RadPropertyMetadata(
                Color.FromArgb(128, Color.LightGray)));


        /// <summary>
        /// Set by the area constructor or by the internal Area setter; it stays null after the
        /// parameterless constructor.
        /// </summary>
        private ChartArea area;

        /// <summary>
        /// Leaves area null, so a subclass whose Model reads Area needs the internal setter to run
        /// before Model is used.
        /// </summary>
        public ChartGrid() { }
        public ChartGrid(ChartArea area)
        {
            this.area = area;
        }

        /// <summary>
        /// Gets or sets the color alternating back color of the chart grid.
        /// </summary>
        public Color AlternatingBackColor
        {
            get
            {
                return (Color)this.GetValue(ChartGrid.AlternatingBackColorProperty);
            }
            set
            {
                this.SetValue(ChartGrid.AlternatingBackColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the color alternating back color 2 of the chart grid.
        /// </summary>
        public Color AlternatingBackColor2
        {
            get
            {
                return (Color)this.GetValue(ChartGrid.AlternatingBackColor2Property);
            }
            set
            {
                this.SetValue(ChartGrid.AlternatingBackColor2Property, value);
            }
        }

        /// <summary>
        /// Each grid type returns the model that matches its area.
        /// </summary>
        internal abstract ChartGridModel Model
        {
            get;
        }

        /// <summary>
        /// Hidden from the designer property grid; only code in the same assembly can reassign it.
        /// </summary>
        [Browsable(false)]
        public ChartArea Area
        {
            get
            {
                return area;
            }
            internal set
            {
                area = value;
            }
        }
    }
}
