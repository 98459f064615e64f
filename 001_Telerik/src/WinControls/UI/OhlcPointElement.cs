/*
 * Defines the visual element for one open-high-low-close point, exposing its open and close values
 * as element properties and deriving IsRising and IsFalling flags from them. The static
 * constructor registers the properties, pairs the data point's Open and Close keys with them and
 * registers a state manager factory for the type. The flags are set once in the constructor from
 * the data point. They are recomputed whenever the Open or Close element property changes, and
 * BuildVisualState then appends a rising or falling suffix to the visual state.
 */
using System.Drawing.Drawing2D;
using Telerik.Charting;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI.StateManagers;
using System.ComponentModel;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a model of an OHLC visual point
    /// </summary>
    public class OhlcPointElement : DataPointElement
    {
        #region Dependency properties
        /// <summary>
        /// Gets the Open dependency property
        /// </summary>
        public static RadProperty OpenProperty;

        /// <summary>
        /// Gets the Close dependency property
        /// </summary>
        public static RadProperty CloseProperty;
     
        /// <summary>
        /// Gets the IsFalling dependency property
        /// </summary>
        public static RadProperty IsFallingProperty;

        /// <summary>
        /// Gets the IsRising dependency property
        /// </summary>
        public static RadProperty IsRisingProperty;
        #endregion

        static OhlcPointElement()
        {
            OpenProperty = RadProperty.Register("Open", typeof(double), typeof(OhlcPointElement),
                new RadPropertyMetadata(0.0d));

            CloseProperty = RadProperty.Register("Close", typeof(double), typeof(OhlcPointElement),
                new RadPropertyMetadata(0.0d));

            IsFallingProperty = RadProperty.Register("IsFalling", typeof(bool), typeof(OhlcPointElement),
                new RadPropertyMetadata(false));

            IsRisingProperty = RadProperty.Register("IsRising", typeof(bool), typeof(OhlcPointElement),
                new RadPropertyMetadata(false));

            // These pairings connect the data point's Open and Close keys to the element
            // properties whose changes OnPropertyChanged watches.
            DataPointElement.Bind(OhlcDataPoint.OpenPropertyKey, OhlcPointElement.OpenProperty);
            DataPointElement.Bind(HlcDataPoint.ClosePropertyKey, OhlcPointElement.CloseProperty);

            ItemStateManagerFactoryRegistry.AddStateManagerFactory(new StateManagers.OhlcPointElementStateManagerFactory(), typeof(OhlcPointElement));
        }

        public OhlcPointElement(DataPoint point)
            : base(point)
        {
            // The point must be an OhlcDataPoint or the cast throws InvalidCastException; open 10
            // and close 12 make only IsRising true, and equal values leave both flags false.
            double open = ((OhlcDataPoint)point).Open;
            double close = ((OhlcDataPoint)point).Close;
            
            this.SetValue(OhlcPointElement.IsFallingProperty, open > close);
            this.SetValue(OhlcPointElement.IsRisingProperty, open < close);
            this.SetDefaultValueOverride(UIChartElement.SmoothingModeProperty, SmoothingMode.Default);
        }

        protected override LabelElement CreateLabelElement(DataPointElement point)
        {
            return new OhlcLabelElement(point);
        }

        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            // The flags are recomputed from the element properties rather than the data point, and
            // the visual state is rebuilt before the base handler runs.
            if (e.Property == OhlcPointElement.OpenProperty || e.Property == OhlcPointElement.CloseProperty)
            {
                double open = (double)this.GetValue(OhlcPointElement.OpenProperty);
                double close = (double)this.GetValue(OhlcPointElement.CloseProperty);
                this.SetValue(OhlcPointElement.IsFallingProperty, open > close);
                this.SetValue(OhlcPointElement.IsRisingProperty, open < close);
                this.BuildVisualState();
            }

            base.OnPropertyChanged(e);
        }

        protected internal override void BuildVisualState()
        {
            base.BuildVisualState();

            string visualState = this.VisualState;

            // The two flags never both hold, since they come from opposite strict comparisons. If
            // neither holds, as when open equals close or either is NaN, the base state gets no
            // suffix; otherwise a base state "S" becomes "S.IsRising" or "S.IsFalling".
            if (this.IsRising)
            {
                visualState += ".IsRising";
            }
            else if (this.IsFalling)
            {
                visualState += ".IsFalling";
            }

            this.VisualState = visualState;
        }

        /// <summary>
        /// Gets whether this point's OPEN value is higher the its CLOSE value
        /// </summary>
        [Browsable(false)]
        public bool IsFalling
        {
            get
            {
                return (bool)this.GetValue(OhlcPointElement.IsFallingProperty);
            }
        }

        /// <summary>
        /// Gets whether this point's OPEN value is lower than its CLOSE value
        /// </summary>
        [Browsable(false)]
        public bool IsRising
        {
            get
            {
                return (bool)this.GetValue(OhlcPointElement.IsRisingProperty);
            }
        }
    }
}
