/*
 * Exposes the grid of a cartesian chart area as an element whose six boolean settings, all true by
 * default, switch stripes, fills and alternating colours on or off for each direction. Each
 * setting is kept in the Rad property system through GetValue and SetValue, not in fields. The
 * grid's drawing model is not held here. It is created on first read of Model and stored on the
 * area's CartesianChartAreaModel, so the area given to the constructor must be present before
 * Model or Element is read.
 */
using Telerik.Charting;
using System.ComponentModel;
using Telerik.WinControls;

namespace Telerik.WinControls.UI
{
    public class CartesianGrid : ChartGrid
    {
        /// <summary>
        /// Registered as "AlternatingHorizonatColor"; the AlternatingHorizontalColor wrapper below
        /// reads and writes this field, so that registered name is the one the property system
        /// sees.
        /// </summary>
        public static RadProperty AlternatingHorizonatColorProperty = RadProperty.Register(
            "AlternatingHorizonatColor",
            typeof(bool),
            typeof(CartesianGrid),
            new RadPropertyMetadata(
                true));

        public static RadProperty AlternatingVerticalColorProperty = RadProperty.Register(
            "AlternatingVerticalColor",
            typeof(bool),
            typeof(CartesianGrid),
            new RadPropertyMetadata(
                true));


        public static RadProperty DrawVerticalStripesProperty = RadProperty.Register(
            "DrawVerticalStripes",
            typeof(bool),
            typeof(CartesianGrid),
            new RadPropertyMetadata(
                true));

        public static RadProperty DrawHorizontalStripesProperty = RadProperty.Register(
            "DrawHorizontalStripes",
            typeof(bool),
            typeof(CartesianGrid),
            new RadPropertyMetadata(
                true));

        public static RadProperty DrawVerticalFillsProperty = RadProperty.Register(
            "DrawVerticalFills",
            typeof(bool),
            typeof(CartesianGrid),
            new RadPropertyMetadata(
                true));

        public static RadProperty DrawHorizontalFillsProperty = RadProperty.Register(
            "DrawHorizontalFills",
            typeof(bool),
            typeof(CartesianGrid),
            new RadPropertyMetadata(
                true));

        /// <summary>
        /// The area is handed to ChartGrid and is later read by Model to reach the area model that
        /// holds the grid.
        /// </summary>
        public CartesianGrid(CartesianArea area)
            : base(area)
        {
        }
        /// <summary>
        /// DefaultValue only tells the designer which value to treat as default and leave
        /// unserialized; the real starting value comes from the RadPropertyMetadata(true)
        /// registered above, so the two must be kept equal.
        /// </summary>
        [DefaultValue(true)]
        public bool DrawVerticalStripes
        {
            get
            {
                return (bool)this.GetValue(CartesianGrid.DrawVerticalStripesProperty);
            }
            set
            {
                this.SetValue(CartesianGrid.DrawVerticalStripesProperty, value);
            }
        }
        [DefaultValue(true)]
        public bool DrawHorizontalStripes
        {
            get
            {
                return (bool)this.GetValue(CartesianGrid.DrawHorizontalStripesProperty);
            }
            set
            {
                this.SetValue(CartesianGrid.DrawHorizontalStripesProperty, value);
            }
        }
        [DefaultValue(true)]
        public bool DrawVerticalFills
        {
            get
            {
                return (bool)this.GetValue(CartesianGrid.DrawVerticalFillsProperty);
            }
            set
            {
                this.SetValue(CartesianGrid.DrawVerticalFillsProperty, value);
            }
        }
        [DefaultValue(true)]
        public bool DrawHorizontalFills
        {
            get
            {
                return (bool)this.GetValue(CartesianGrid.DrawHorizontalFillsProperty);
            }
            set
            {
                this.SetValue(CartesianGrid.DrawHorizontalFillsProperty, value);
            }
        }
        [DefaultValue(true)]
        public bool AlternatingHorizontalColor
        {
            get
            {
                return (bool)this.GetValue(CartesianGrid.AlternatingHorizonatColorProperty);
            }
            set
            {
                this.SetValue(CartesianGrid.AlternatingHorizonatColorProperty, value);
            }
        }
        [DefaultValue(true)]
        public bool AlternatingVerticalColor
        {
            get
            {
                return (bool)this.GetValue(CartesianGrid.AlternatingVerticalColorProperty);
            }
            set
            {
                this.SetValue(CartesianGrid.AlternatingVerticalColorProperty, value);
            }
        }

        /// <summary>
        /// Casts the area's model to CartesianChartAreaModel. If that model has no grid yet, a new
        /// CartesianChartGridModel is attached through SetGrid, and the attached instance is
        /// returned. Later reads therefore get the same instance and do not replace it.
        /// </summary>
        internal override ChartGridModel Model
        {
            get
            {
                CartesianChartAreaModel model = this.Area.AreaModel as CartesianChartAreaModel;
                if (model.grid == null)
                {
                    model.SetGrid(new CartesianChartGridModel());
                }

                return model.grid;
            }
        }

        /// <summary>
        /// Reading Element goes through Model, so it can also create and attach the grid model on
        /// first use.
        /// </summary>
        internal override ChartElement Element
        {
            get
            {
                return this.Model;
            }
        }
    }
}
