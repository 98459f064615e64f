/*
 * Hosts polar series in an area that owns a PolarGrid and a legend item collection and draws
 * through a PolarRenderer. The start angle lives on the PolarChartAreaModel. The grid is attached
 * to the parent when the area is attached and detached before the area itself. The first default
 * axis is a PolarAxis created on first request.
 */
using Telerik.Charting;
using System.ComponentModel;

namespace Telerik.WinControls.UI
{
    public class PolarArea : ChartArea
    {
        #region Fields

        internal PolarAxis firstAxis;
        internal RadialAxis secondAxis;
        private PolarGrid grid;
        private LegendItemCollection legendInfos;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PolarArea class.
        /// </summary>
        public PolarArea(ChartView chartView)
            : base(chartView)
        {
            // The grid is only added as a child here; attaching waits for OnAttached.
            this.grid = new PolarGrid(this);
            this.Children.Add(this.grid);

            this.legendInfos = new LegendItemCollection();
        }
        #endregion

        #region Create methods
        internal override ChartAreaModel CreateModel()
        {
            return new PolarChartAreaModel();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Unlike the Cartesian area, the grid is shown by default.
        /// </summary>
        private bool showGrid = true;
        [DefaultValue(true)]
        public bool ShowGrid
        {
            get
            {
                return this.showGrid;
            }
            set
            {
                if (this.showGrid != value)
                {
                    this.showGrid = value;
                    this.OnNotifyPropertyChanged("ShowGrid");
                }
            }
        }

        [DefaultValue((string)null)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ChartGrid Grid
        {
            get
            {
                return this.grid;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PolarGrid GridDesign
        {
            get
            {
                return this.grid;
            }
        }

        [DefaultValue(0.0d)]
        public double StartAngle
        {
            get
            {
                // Forwards to the area model; this element stores no copy of the angle.
                return ((PolarChartAreaModel)this.AreaModel).StartAngle;
            }
            set 
            {
                ((PolarChartAreaModel)this.AreaModel).StartAngle = value;
            }
        }

        internal override LegendItemCollection LegendInfosInternal
        {
            get
            {
                return this.legendInfos;
            }
        }
        #endregion

        #region Methods
        protected override void OnAttached(UIChartElement parent)
        {
            base.OnAttached(parent);
            this.grid.Attach(parent);
        }

        protected override void OnDettached()
        {
            this.grid.Dettach();
            base.OnDettached();
        }

        protected internal override Axis GetDefaultFirstAxis()
        {
            // Created once and reused on later calls.
            if (this.firstAxis == null)
            {
                this.firstAxis = new PolarAxis();
            }

            return this.firstAxis;
        }

        protected internal override Axis GetDefaultSecondAxis()
        {
            // Returns the field as it stands, with no lazy creation; nothing in this class assigns
            // it.
            return this.secondAxis;
        }

        protected override IChartRenderer CreateDefaultRenderer()
        {
            return new PolarRenderer(this);
        }
        #endregion
    }
}
