/*
 * Lets the user select chart data points by clicking. Each mouse down hit-tests the series in
 * order and asks the owning ChartWrapper through a cancellable changing event. It then updates the
 * points' IsSelected flags and the selectedPoint/selectedSeries fields and reports the result
 * through a changed event. SelectionMode decides whether choosing a new point clears the old one.
 */
using System.Windows.Forms;
using Telerik.Charting;
using System.ComponentModel;
using Telerik.WinControls.Analytics;

namespace Telerik.WinControls.UI
{
    public class ChartSelectionController : ChartViewController
    {
        #region constructor

        public ChartSelectionController()
        {
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Assigning raises PropertyChanged only when the value differs. OnMouseDown sets the field
        /// directly, so clicks raise no PropertyChanged.
        /// </summary>
        public DataPoint SelectedPoint
        {
            get
            {
                return selectedPoint;
            }
            set
            {
                if (this.selectedPoint != value)
                {
                    this.selectedPoint = value;
                    this.OnPropertyChanged("SelectedPoint");
                }
            }
        }

        public ChartSeries SelectedSeries
        {
            get
            {
                return selectedSeries;
            }
            set
            {
                if (this.selectedSeries != value)
                {
                    this.selectedSeries = value;
                    this.OnPropertyChanged("SelectedSeries");
                }
            }
        }

        [Browsable(true), DefaultValue(true)]
        public bool AllowSelect
        {
            get
            {
                return this.allowSelect;
            }
            set
            {
                if (this.allowSelect != value)
                {
                    this.allowSelect = value;
                    this.OnPropertyChanged("AllowSelect");
                }
            }
        }

        public ChartSelectionMode SelectionMode
        {
            get
            {
                return this.selectionMode;
            }
            set
            {
                if (this.selectionMode != value)
                {
                    this.selectionMode = value;
                    this.OnPropertyChanged("SelectionMode");
                }
            }
        }
        #endregion
       
        #region  IChartViewController methods
      
        private bool allowSelect = true;
        private ChartSelectionMode selectionMode;
        private DataPoint selectedPoint;
        private ChartSeries selectedSeries;
        protected internal override ActionResult OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // With selection turned off, clicks pass through and the current selection stays.
            if (!allowSelect || selectionMode == ChartSelectionMode.None)
            {
                return base.OnMouseDown(e);
            }

            DataPoint oldDataPoint = this.selectedPoint;
            DataPoint currentDataPoint = null;
            ChartSeries oldSeries = this.selectedSeries;
            ChartSeries currentSeries = null;

            // This local hides the field and holds the last hit-test result, so after the loop it
            // is null only when no series was hit. The first series in Area.Series order that
            // reports a hit wins.
            DataPoint selectedPoint = null;
            foreach (ChartSeries series in base.Area.Series)
            {
                selectedPoint = series.HitTest(e.X, e.Y);
                if (selectedPoint != null)
                {
                    currentDataPoint = selectedPoint;
                    currentSeries = series;
                    break;
                }
            }

            // Clicking empty space keeps the existing selection and raises no events.
            if (selectedPoint == null)
            {
                return base.OnMouseDown(e);
            }
            else
            {
                ChartViewSelectedPointChangingEventArgs args1 = new ChartViewSelectedPointChangingEventArgs(oldDataPoint, currentDataPoint, oldSeries, currentSeries, this.selectionMode);
                this.OnSelectedPointChanging(args1);
                // If a handler cancels, no IsSelected flag or field changes.
                if (args1.Cancel)
                    return base.OnMouseDown(e);
                else
                {
                    // Clicking the selected point again toggles its flag and clears the selection.
                    // SelectedSeries then becomes null, and the changed event reports a null new
                    // point.
                    if (oldDataPoint == currentDataPoint)
                    {
                        oldDataPoint.IsSelected = !oldDataPoint.IsSelected;
                        currentDataPoint = null;
                        this.selectedPoint = null;
                    }
                    else
                    {
                        // Only SingleDataPoint mode deselects the previous point. Other modes
                        // leave it selected, so several points can carry IsSelected while
                        // SelectedPoint tracks only the last one.
                        if (this.selectionMode == ChartSelectionMode.SingleDataPoint && oldDataPoint != null)
                        {
                            oldDataPoint.IsSelected = false;
                        }
                        this.selectedPoint = currentDataPoint;
                        // The flag is toggled rather than set to true, so a point already marked
                        // selected becomes unselected.
                        this.selectedPoint.IsSelected = !this.selectedPoint.IsSelected;
                    }
                    this.selectedSeries = currentDataPoint == null ? null : currentSeries;
                    ChartViewSelectedPointChangedEventArgs args2 = new ChartViewSelectedPointChangedEventArgs(oldDataPoint, currentDataPoint, oldSeries, currentSeries, this.selectionMode);
                    this.OnSelectedPointChanged(args2);
                    return base.OnMouseDown(e);
                }
            }

        }

        protected internal override ActionResult OnMouseMove(MouseEventArgs e)
        {
            return base.OnMouseMove(e);
        }

        /// <summary>
        /// Forwards to the view's Owner cast to ChartWrapper, and does nothing when the area or
        /// view is null.
        /// </summary>
        protected virtual void OnSelectedPointChanging(ChartViewSelectedPointChangingEventArgs e)
        {
            if (base.Area != null && base.Area.View != null)
            {
                ((ChartWrapper)base.Area.View.Owner).OnSelectedPointChanging(e);
            }
        }

        /// <summary>
        /// After forwarding, it reports the "SelectionChanged" feature to ControlTraceMonitor for
        /// the RadControl that hosts the chart.
        /// </summary>
        protected virtual void OnSelectedPointChanged(ChartViewSelectedPointChangedEventArgs e)
        {
            if (base.Area != null && base.Area.View != null)
            {
                ((ChartWrapper)base.Area.View.Owner).OnSelectedPointChanged(e);
            }

            RadControl control = ((ChartWrapper)base.Area.View.Owner).ElementTree.Control as RadControl;
            ControlTraceMonitor.TrackAtomicFeature(control, "SelectionChanged", "");
        }
        #endregion
    }
}
