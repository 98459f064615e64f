/*
 * Holds the chart's input controllers and the results their handlers return. Every handler returns
 * an ActionResult, by default the shared Controller.Empty, whose Execute acts on a context:
 * ViewResult renders its view into it, and ChartRefreshResult lays out the view of the area it is
 * given. ChartViewControllerCollection gives each controller the area of the host's current view
 * when it is added and notifies it when it is removed. ChartDataPointElementController forwards
 * mouse events to the hit-tested point element, and SmartLabelsController moves overlapping labels
 * apart.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// What a controller hands back from an input event; the host acts on it.
    /// </summary>
    public class ActionResult
    {
        public bool ShouldInvalidate { get; set; }

        /// <summary>
        /// Does nothing by default; Controller.Empty is such a plain result.
        /// </summary>
        public virtual void Execute(object context)
        {
        }
    }

    /// <summary>
    /// Carries a view that the chart draws over its area after the next paint.
    /// </summary>
    public class ViewResult : ActionResult
    {
        public ViewResult(IView view)
        {
            this.View = view;
        }

        public IView View { get; set; }

        public bool IsDirtyHost { get; set; }

        public override void Execute(object context)
        {
            // A result with a null view does nothing on Execute.
            if (this.View != null)
            {
                this.View.Render(context);
            }
        }
    }

    /// <summary>
    /// Asks the host to lay the area out again.
    /// </summary>
    public class ChartRefreshResult : ActionResult
    {
        public override void Execute(object context)
        {
            // The context must be a ChartArea that is in a view; any other context is ignored.
            ChartArea area = context as ChartArea;
            if (area != null && area.View != null)
            {
                area.View.Layout();
            }
        }
    }

    /// <summary>
    /// Empty is a single shared instance returned by every default handler, so its settable
    /// ShouldInvalidate is seen by every caller that gets it.
    /// </summary>
    public abstract class Controller
    {
        /// <summary>
        /// The result of an event that a controller leaves alone.
        /// </summary>
        public static readonly ActionResult Empty = new ActionResult();
    }

    /// <summary>
    /// Base of the chart's input controllers. The host hands each mouse, key, gesture and draw
    /// event to its controllers in order; a controller whose ProcessNext is false stops the rest.
    /// </summary>
    public abstract class ChartViewController : Controller, INotifyPropertyChanged
    {
        /// <summary>
        /// True by default, so later controllers see the event unless this one clears it.
        /// </summary>
        private bool processNext = true;

        public bool ProcessNext
        {
            get { return this.processNext; }
            set { this.processNext = value; }
        }

        /// <summary>
        /// Set by ControllerAdded; it stays null until the controller joins an area.
        /// </summary>
        public ChartArea Area { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Overrides should call the base so Area gets set; the collection checks Area later to
        /// decide whether ControllerRemoved is called.
        /// </summary>
        protected internal virtual void ControllerAdded(ChartArea area)
        {
            this.Area = area;
        }

        /// <summary>
        /// Called only for a controller that had an area; Area itself is not cleared here.
        /// </summary>
        protected internal virtual void ControllerRemoved()
        {
        }

        /// <summary>
        /// Every handler returns Controller.Empty unless overridden, so a subclass overrides only
        /// the events it handles.
        /// </summary>
        protected internal virtual ActionResult OnDraw(EventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnMouseDown(MouseEventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnMouseMove(MouseEventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnMouseUp(MouseEventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnMouseWheel(MouseEventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnMouseClick(MouseEventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnMouseDoubleClick(MouseEventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnMouseEnter(EventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnMouseLeave(EventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnMouseHover(EventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnMouseCaptureChanged(EventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnKeyDown(KeyEventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnKeyUp(KeyEventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnKeyPress(KeyPressEventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnGesture(GestureEventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnZoomGesture(ZoomGestureEventArgs args) { return Controller.Empty; }
        protected internal virtual ActionResult OnRotateGesture(RotateGestureEventArgs args) { return Controller.Empty; }
        protected internal virtual ActionResult OnPanGesture(PanGestureEventArgs args) { return Controller.Empty; }
        protected internal virtual ActionResult OnTwoFingerTapGesture(GestureEventArgs e) { return Controller.Empty; }
        protected internal virtual ActionResult OnPressAndTapGesture(PressAndTapGestureEventArgs e) { return Controller.Empty; }
    }

    /// <summary>
    /// The controllers of a chart host. A controller joins the area of the host's current view
    /// when added and is told when it leaves.
    /// </summary>
    public class ChartViewControllerCollection : Collection<ChartViewController>
    {
        private readonly IChartViewHost owner;

        public ChartViewControllerCollection(IChartViewHost owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Null unless the host is a ChartWrapper with at least one view; in that case it is the
        /// area of the wrapper's View.
        /// </summary>
        private ChartArea CurrentArea
        {
            get
            {
                ChartWrapper wrapper = this.owner as ChartWrapper;
                return wrapper != null && wrapper.Views != null && wrapper.Views.Count > 0 ? wrapper.View.Area : null;
            }
        }

        protected override void InsertItem(int index, ChartViewController item)
        {
            // The controller is in the list before it is told about the area. With no area yet it
            // is never told and keeps a null Area.
            base.InsertItem(index, item);
            ChartArea area = this.CurrentArea;
            if (area != null)
            {
                item.ControllerAdded(area);
            }
        }

        protected override void RemoveItem(int index)
        {
            ChartViewController item = this[index];
            base.RemoveItem(index);
            // A controller that never received an area is removed without notice.
            if (item.Area != null)
            {
                item.ControllerRemoved();
            }
        }

        protected override void SetItem(int index, ChartViewController item)
        {
            // Replacement goes through remove and insert so the old controller gets
            // ControllerRemoved and the new one ControllerAdded. For example, setting index 1
            // removes the item there, and the new one is inserted at 1.
            this.RemoveItem(index);
            this.InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            // Removes items one at a time from the end instead of calling base.ClearItems, so each
            // controller with an area gets ControllerRemoved; working from the end avoids shifting
            // the remaining items.
            while (this.Count > 0)
            {
                this.RemoveItem(this.Count - 1);
            }
        }
    }

    /// <summary>
    /// Hands the mouse to the data point element under it, so point elements get their mouse
    /// over and mouse down states.
    /// </summary>
    public class ChartDataPointElementController : ChartViewController
    {
        /// <summary>
        /// The element last found under the pointer, kept so leave and enter can be sent when the
        /// pointer crosses between points.
        /// </summary>
        private DataPointElement hovered;

        private DataPointElement HitTest(Point location)
        {
            // Null with no area or view. Otherwise the renderer's hit test gives the data point at
            // the location, and that point's Element is returned.
            if (this.Area == null || this.Area.View == null)
            {
                return null;
            }
            DataPoint point = this.Area.Renderer.HitTest(location.X, location.Y);
            return point != null ? point.Element : null;
        }

        protected internal override ActionResult OnMouseMove(MouseEventArgs e)
        {
            DataPointElement element = this.HitTest(e.Location);
            // Enter and leave fire only when the element under the pointer changes. Moving from
            // point A to point B sends leave to A, then enter to B. Moving within A sends neither,
            // and every move still reaches the current element.
            if (element != this.hovered)
            {
                if (this.hovered != null)
                {
                    this.hovered.OnMouseLeave(EventArgs.Empty);
                }
                this.hovered = element;
                if (element != null)
                {
                    element.OnMouseEnter(EventArgs.Empty);
                }
            }
            if (element != null)
            {
                element.OnMouseMove(e);
            }
            // Returns the base result, Controller.Empty, so the host's handling of the event is
            // unchanged.
            return base.OnMouseMove(e);
        }

        protected internal override ActionResult OnMouseDown(MouseEventArgs e)
        {
            // Down and up each hit-test afresh instead of using the hovered element, so each goes
            // to whatever point is under its own location.
            DataPointElement element = this.HitTest(e.Location);
            if (element != null)
            {
                element.OnMouseDown(e);
            }
            return base.OnMouseDown(e);
        }

        protected internal override ActionResult OnMouseUp(MouseEventArgs e)
        {
            DataPointElement element = this.HitTest(e.Location);
            if (element != null)
            {
                element.OnMouseUp(e);
            }
            return base.OnMouseUp(e);
        }

        protected internal override ActionResult OnMouseLeave(EventArgs e)
        {
            // Leaving the chart ends the hover, so the next move onto a point sends enter to it
            // again.
            if (this.hovered != null)
            {
                this.hovered.OnMouseLeave(e);
                this.hovered = null;
            }
            return base.OnMouseLeave(e);
        }
    }

    /// <summary>
    /// Moves series labels that would overlap one another: each label keeps its own slot when
    /// free and otherwise takes the nearest free place above or below it, inside the plot area.
    /// A strategy, when set, places the labels instead.
    /// </summary>
    public class SmartLabelsController : ChartViewController
    {
        public SmartLabelsStrategyBase Strategy { get; set; }

        public void CalculateLabelsPositions(ChartSeriesCollection series, Rectangle plotArea)
        {
            // With a strategy set, the built-in layout below is skipped entirely.
            if (this.Strategy != null)
            {
                this.Strategy.CalculateLocations(series, plotArea);
                return;
            }

            // Rectangles of labels already placed, across all series in order; earlier labels keep
            // their spots and later ones move around them.
            List<Rectangle> placed = new List<Rectangle>();
            foreach (ChartSeries s in series)
            {
                // Series without labels, or not in a view, are neither moved nor counted as
                // obstacles.
                if (!s.ShowLabels || s.View == null)
                {
                    continue;
                }
                // Only a cartesian area lays its labels out from the viewport's corner.
                IChartView view = s.View;
                bool cartesian = s.Parent is CartesianArea;
                // For example, a viewport at (10, 5) with plot origin (40, 20) shifts every label
                // of the series by (50, 25).
                int offsetX = cartesian ? (int)(view.Viewport.X + view.PlotOriginX) : 0;
                int offsetY = cartesian ? (int)(view.Viewport.Y + view.PlotOriginY) : 0;
                foreach (UIChartElement child in s.Children)
                {
                    DataPointElement point = child as DataPointElement;
                    if (point == null)
                    {
                        continue;
                    }
                    foreach (UIChartElement item in point.Children)
                    {
                        LabelElement label = item as LabelElement;
                        // Labels with no text are neither moved nor counted as obstacles.
                        if (label == null || string.IsNullOrEmpty(label.Text))
                        {
                            continue;
                        }
                        Rectangle rect = ChartRenderer.ToRectangle(label.GetLayoutSlot());
                        rect.Offset(offsetX, offsetY);
                        // The chosen rectangle is recorded at once, so the next label avoids it.
                        label.SmartRectangle = FindFreePlace(rect, placed, plotArea);
                        placed.Add(label.SmartRectangle);
                    }
                }
            }
        }

        private static Rectangle FindFreePlace(Rectangle rect, List<Rectangle> placed, Rectangle bounds)
        {
            // Steps by the label's height, at least 1 so that a zero-height label still moves.
            int step = Math.Max(1, rect.Height);
            // Tries the own slot, then up to one step per placed label in each direction; with 2
            // placed labels that is 5 tries.
            for (int i = 0; i < 2 * placed.Count + 1; i++)
            {
                // 0, -1, +1, -2, +2 ... label heights away from the own slot.
                int shift = ((i + 1) / 2) * (i % 2 == 1 ? -step : step);
                Rectangle candidate = rect;
                candidate.Offset(0, shift);
                // A candidate that crosses the top or bottom of the plot area is skipped, not
                // clipped.
                if (candidate.Top < bounds.Top || candidate.Bottom > bounds.Bottom)
                {
                    continue;
                }
                // Rectangles that only share an edge do not intersect, so labels stacked exactly
                // one height apart both fit.
                if (!placed.Exists(r => r.IntersectsWith(candidate)))
                {
                    return candidate;
                }
            }
            // When every try is out of bounds or taken, the label keeps its own slot and may
            // overlap others.
            return rect;
        }
    }
}
