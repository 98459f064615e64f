/*
 * Hosts a stack of chart views inside one visual element, shows one of them at a time, and routes
 * input to a chain of controllers. The shown view is views[currentViewIndex]. The drill methods
 * move that index, but first raise Drill so a handler can cancel; then they re-theme, point every
 * controller at the new view's plot area and repaint. Each WrapperCall method hands one input
 * event to the controllers in list order and feeds each result to ProcessResult, stopping once a
 * controller clears ProcessNext. Arranging stores the final bounds, which the host interface
 * returns as ClientRectangle, and then lays out the shown view.
 */
using System;
using System.Drawing;
using Telerik.WinControls.UI.Chart;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public class ChartWrapper : LightVisualElement, IChartViewHost
    {
        /// <summary>
        /// Position in views of the view on display. View reads and writes through it, so it has to
        /// stay inside the range of views.
        /// </summary>
        private int currentViewIndex;
        /// <summary>
        /// Ordered views that drilling moves through; index 0 is the top level and higher indexes
        /// are deeper levels.
        /// </summary>
        private ChartViewCollection views;
        /// <summary>
        /// Input handlers, asked in list order by every WrapperCall method.
        /// </summary>
        private ChartViewControllerCollection controllers;
        /// <summary>
        /// Bounds from the last ArrangeCore. They stay Empty until the first arrange, and the host
        /// interface hands them out as ClientRectangle.
        /// </summary>
        private RectangleF clientRect = RectangleF.Empty;

        #region Initialization 

        protected override void InitializeFields()
        {
            // Mouse input is switched off for the element itself. Mouse handling in this class
            // instead runs through the WrapperCall methods below.
            base.InitializeFields();
            this.ShouldHandleMouseInput = false;
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            // The collection gets this element as its owner. It starts with one view, so index 0
            // is valid right away and View can be read.
            this.views = new ChartViewCollection(this);
            this.views.Add(new ChartView(this));
            this.View.Parent = this;

            this.controllers = new ChartViewControllerCollection(this);
            // One data point controller is registered by default. Its Area is only assigned by
            // UpdateControlersArea, which the drill methods call.
            this.controllers.Add(new ChartDataPointElementController());
        }

        protected override void ArrangeCore(RectangleF finalRect)
        {
            base.ArrangeCore(finalRect);
            // The bounds are stored before View.Layout runs. If layout reads ClientRectangle
            // through its host, it then sees the new size and not the old one.
            this.clientRect = finalRect;
            this.View.Layout();
        }
        #endregion

        #region Drill Management

        public virtual bool DrillDown(Charting.DataPoint point)
        {
            // Deepest level already shown: with Views.Count 3 and index 2, 2 >= 2, so nothing
            // changes and false is returned.
            if (this.CurrentViewIndex >= this.Views.Count - 1)
            {
                return false;
            }

            // The view being left is themed before the switch.
            ElementTree.ApplyThemeToElement(this.View);

            ChartView newView = this.Views[this.CurrentViewIndex + 1];
            // The next view is attached to this element before the event fires, so a handler sees
            // it parented. It stays attached even if the drill is cancelled.
            newView.Parent = this;
            // The sender is the current view, while the args carry the target index, the target
            // view and the data point that was drilled.
            DrillEventArgs args = new DrillEventArgs(DrillDirection.Down, this.CurrentViewIndex + 1, newView, point);
            OnDrill(this.View, args);
            if (args.Cancel)
            {
                return false;
            }
            // Goes through the property setter, which repaints and raises the change
            // notifications.
            this.CurrentViewIndex += 1;

            ElementTree.ApplyThemeToElement(this.View);
            ElementTree.ApplyThemeToElementTree();
            // Controllers now work on the plot area of the newly shown view.
            UpdateControlersArea();

            Invalidate();
            // Repaints two levels up the element tree as well as this element.
            this.Parent.Parent.Invalidate();

            return true;
        }

        public virtual bool DrillUp()
        {
            if (this.CurrentViewIndex <= 0)
            {
                return false;
            }

            // Going up, the args carry the view being left (the current one), not the target, and
            // no data point.
            DrillEventArgs args = new DrillEventArgs(DrillDirection.Up, this.CurrentViewIndex - 1, this.View, null);
            this.View.Parent = this;

            OnDrill(this.View, args);
            if (args.Cancel)
            {
                return false;
            }

            // No explicit repaint follows here; the CurrentViewIndex setter already invalidates
            // this element.
            this.CurrentViewIndex -= 1;

            ElementTree.ApplyThemeToElement(this.View);
            ElementTree.ApplyThemeToElementTree();
            UpdateControlersArea();

            return true;
        }

        public virtual bool DrillToIndex(int viewIndex)
        {
            if (viewIndex < 0)
            {
                throw new ArgumentOutOfRangeException("viewIndex");
            }

            // Only moves toward the top: with index 2, a target of 2 or 3 returns false, while a
            // target of 0 drills up. Because the target must be below the current index, it is
            // always a valid index.
            if (this.CurrentViewIndex <= viewIndex)
            {
                return false;
            }

            DrillEventArgs args = new DrillEventArgs(DrillDirection.Up, viewIndex, this.View, null);
            this.View.Parent = this;

            OnDrill(this.View, args);
            if (args.Cancel)
            {
                return false;
            }

            this.CurrentViewIndex = viewIndex;

            ElementTree.ApplyThemeToElement(this.View);
            ElementTree.ApplyThemeToElementTree();
            UpdateControlersArea();

            Invalidate();
            this.Parent.Parent.Invalidate();

            return true;
        }

        public virtual bool DrillToTop()
        {
            // Returns false when the top view is already shown, because 0 <= 0.
            return this.DrillToIndex(0);
        }
        #endregion

        #region Properties
        public virtual void UpdateControlersArea()
        {
            // Copies the current view's Area into every controller. It runs after each view switch
            // so that input acts on the view on screen.
            foreach (ChartViewController controller in this.controllers)
            {
                controller.Area = View.Area;
            }
        }

        public ChartView View
        {
            get
            {
                // Reads and writes go to whatever slot currentViewIndex names. Replacing Views
                // does not reset the index, so the new collection must be long enough.
                return this.views[this.currentViewIndex];
            }
            set
            {
                this.views[this.currentViewIndex] = value;
            }
        }

        public ChartViewCollection Views
        {
            get
            {
                return views;
            }
            set
            {
                this.views = value;
            }
        }

        /// <summary>
        /// Gets or sets index of current view
        /// </summary>
        public int CurrentViewIndex
        {
            get
            {
                return currentViewIndex;
            }
            set
            {
                // Assigning the same value does nothing. A real change repaints first, then raises
                // the property notification, then CurrentViewIndexChanged. No range check is done.
                if (currentViewIndex != value)
                {
                    currentViewIndex = value;
                    this.Invalidate();
                    this.OnNotifyPropertyChanged("CurrentViewIndex");
                    OnCurrentViewIndexChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region IChartViewHost implementation
        RectangleF IChartViewHost.ClientRectangle
        {
            get
            {
                return this.clientRect;
            }
        }

        bool IChartViewHost.Visible
        {
            get
            {
                // Any state other than Visible reads as false.
                return this.Visibility == ElementVisibility.Visible;
            }

            set
            {
                // Hiding maps to Hidden, never to Collapsed.
                this.Visibility = (value == true) ? ElementVisibility.Visible : ElementVisibility.Hidden;
            }
        }

        void IChartViewHost.Invalidate()
        {
            this.Invalidate();
            // Host repaint requests also invalidate two levels up, the same as after drilling
            // down.
            this.Parent.Parent.Invalidate();
        }

        System.Windows.Forms.Control IChartViewHost.Control
        {
            get
            {
                // Null until the element belongs to an element tree.
                if (this.ElementTree != null)
                {
                    return this.ElementTree.Control;
                }
                else
                {
                    return null;
                }
            }
        }

        ChartViewControllerCollection IChartViewHost.Controlers
        {
            get
            {
                return this.controllers;
            }

            set
            {
                this.controllers = value;
            }
        }
        #endregion

        #region Wrappers
        protected internal void WrapperCallOnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // Pattern shared by every WrapperCall method: entries that are not ChartViewController
            // are skipped, each result is processed, and the loop stops after the first controller
            // whose ProcessNext is false. That controller's own result is still applied.
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnMouseDown(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }

            // The pressed state is set even if the controller chain stopped early, and the visual
            // state is rebuilt so styling can react.
            this.View.SetValue(IsMouseDownProperty, true);
            this.View.BuildVisualState();

        }

        protected internal virtual bool ProcessResult(ActionResult actionResult)
        {
            // Returns true when the result kind was handled. The WrapperCall methods ignore the
            // return value.
            if (actionResult is ViewResult)
            {
                // The result is stored on the current view, so the view can draw what the
                // controller produced.
                this.View.ViewResult = (ViewResult)actionResult;
                if (actionResult.ShouldInvalidate)
                {
                    // A trackball result repaints the whole hosting control instead of only this
                    // element, but only while an element tree is present. Otherwise it falls back
                    // to this element.
                    if (this.View.ViewResult.View is ChartTrackballController.TrackballView
                        && this.ElementTree != null)
                    {
                        this.ElementTree.Control.Invalidate();
                    }
                    else
                    {
                        this.Invalidate();
                    }
                }
                return true;
            }
            else if (actionResult is ChartRefreshResult)
            {
                // A refresh result acts directly on the current view's plot area.
                actionResult.Execute(this.View.Area);
                return true;
            }

            return false;
        }

        protected internal virtual void WrapperCallOnMouseCaptureChanged(EventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnMouseCaptureChanged(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal virtual void WrapperCallOnMouseClick(System.Windows.Forms.MouseEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnMouseClick(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnMouseDoubleClick(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnMouseEnter(EventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnMouseEnter(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }

            // Hover state is set after the controllers have run and is cleared again in
            // WrapperCallOnMouseLeave.
            this.View.SetValue(IsMouseOverProperty, true);
            this.View.BuildVisualState();
        }

        protected internal void WrapperCallOnMouseHover(EventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnMouseHover(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }

        }

        protected internal void WrapperCallOnMouseLeave(EventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnMouseLeave(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }

            this.View.SetValue(IsMouseOverProperty, false);
            this.View.BuildVisualState();
        }

        protected internal void WrapperCallOnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnMouseMove(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnMouseUp(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }

            // The pressed state set in WrapperCallOnMouseDown is cleared here, after the
            // controllers have seen the release.
            this.View.SetValue(IsMouseDownProperty, false);
            this.View.BuildVisualState();
            // Only a right button release on an element that sits in a tree opens the menu,
            // because showing it needs the tree's control.
            if (e.Button == System.Windows.Forms.MouseButtons.Right && this.ElementTree != null)
            {
                this.ShowContextMenu(e.Location);
            }
        }

        /// <summary>
        /// The chart's context menu: the known palettes, named by the chart's localization
        /// provider; the one chosen paints the view.
        /// </summary>
        protected virtual void ShowContextMenu(Point location)
        {
            // All menu text comes from the current localization provider.
            RadChartLocalizationProvider provider = RadChartLocalizationProvider.CurrentProvider;
            RadMenuItem palettes = new RadMenuItem(provider.GetLocalizedString(RadChartStringId.Palette));
            // Reflection over the public fields of KnownPalette; each field's value is cast to a
            // string and used as a palette name.
            foreach (System.Reflection.FieldInfo field in typeof(KnownPalette).GetFields())
            {
                string name = (string)field.GetValue(null);
                // The lookup key is the Palette id followed by the palette name.
                RadMenuItem item = new RadMenuItem(provider.GetLocalizedString(RadChartStringId.Palette + name));
                // name is declared inside the loop body, so each item's handler captures its own
                // palette name and not the last one. Clicking it loads that palette into the view
                // shown at click time.
                item.Click += delegate { this.View.Palette = KnownPalette.LoadPalette(name); };
                palettes.Items.Add(item);
            }

            RadContextMenu menu = new RadContextMenu();
            menu.Items.Add(palettes);
            ChartViewContextMenuOpeningEventArgs args = new ChartViewContextMenuOpeningEventArgs(menu);
            // Subscribers can add items or set Cancel; a cancelled menu is built but never shown.
            this.OnContextMenuOpening(args);
            if (!args.Cancel)
            {
                // The location comes from the mouse event and is passed to Show together with the
                // hosting control.
                menu.Show(this.ElementTree.Control, location);
            }
        }

        protected internal void WrapperCallOnMouseWheel(System.Windows.Forms.MouseEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnMouseWheel(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnKeyDown(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnKeyPress(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnKeyUp(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnGesture(GestureEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnGesture(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnZoomGesture(ZoomGestureEventArgs args)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnZoomGesture(args));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnRotateGesture(RotateGestureEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnRotateGesture(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnPanGesture(PanGestureEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnPanGesture(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnTwoFingerTapGesture(GestureEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnTwoFingerTapGesture(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }

        protected internal void WrapperCallOnPressAndTapGesture(PressAndTapGestureEventArgs e)
        {
            for (int i = 0; i < this.controllers.Count; i++)
            {
                ChartViewController controller = this.controllers[i] as ChartViewController;
                if (controller == null)
                {
                    continue;
                }
                ProcessResult(controller.OnPressAndTapGesture(e));
                if (!controller.ProcessNext)
                {
                    break;
                }
            }
        }
        #endregion
    
        #region Events

        /// <summary>
        /// Raised from the CurrentViewIndex setter after each real change of the index.
        /// </summary>
        public event EventHandler CurrentViewIndexChanged;
        protected internal virtual void OnCurrentViewIndexChanged(EventArgs e)
        {
            if (this.CurrentViewIndexChanged != null)
            {
                this.CurrentViewIndexChanged(this, e);
            }
        }

        public event ChartViewSelectedChangingEventHandler SelectedPointChanging;
        /// <summary>
        /// The Selected* and LabelFormatting raisers read the event field twice, while the others
        /// copy the handler to a local first.
        /// </summary>
        protected internal virtual void OnSelectedPointChanging(ChartViewSelectedPointChangingEventArgs e)
        {
            if (this.SelectedPointChanging != null)
            {
                this.SelectedPointChanging(this, e);
            }
        }

        public event ChartViewSelectedChangedEventHandler SelectedPointChanged;
        protected internal virtual void OnSelectedPointChanged(ChartViewSelectedPointChangedEventArgs e)
        {
            if (this.SelectedPointChanged != null)
            {
                this.SelectedPointChanged(this, e);
            }
        }

        public event ChartViewCreateRendererEventHandler CreateRenderer;
        /// <summary>
        /// The sender is passed through, so subscribers see the caller's sender instead of this
        /// element.
        /// </summary>
        protected internal virtual void OnCreateRenderer(object sender, ChartViewCreateRendererEventArgs e)
        {
            ChartViewCreateRendererEventHandler handler = this.CreateRenderer;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public event ChartViewDataErrorEventHandler DataError;
        protected internal virtual void OnDataError(Exception exception)
        {
            // With a subscriber, the exception is wrapped in event args and nothing else happens.
            // Without one, its message is shown in a modal error box.
            ChartViewDataErrorEventHandler handler = this.DataError;
            if (handler != null)
            {
                handler(this, new ChartViewDataErrorEventArgs(exception));
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(
                    exception.Message,
                    "RadChartView Data Exception",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public event ChartViewCreatePointElementEventHandler CreatePointElement;
        protected internal virtual void OnCreatePointElement(ChartViewCreatePointElementEventArgs e)
        {
            ChartViewCreatePointElementEventHandler handler = this.CreatePointElement;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event ChartViewCreatePointEventHandler CreatePoint;
        protected internal virtual void OnCreatePoint(ChartViewCreatePointEventArgs e)
        {
            ChartViewCreatePointEventHandler handler = this.CreatePoint;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        [System.ComponentModel.Category("Action"),
        System.ComponentModel.Description("Fires when the content of a point label needs to be formatted for display."),
        System.ComponentModel.Browsable(true)]
        public event ChartViewLabelFormattingEventHandler LabelFormatting;

        protected internal virtual void OnLabelFormatting(object sender, ChartViewLabelFormattingEventArgs e)
        {
            if (this.LabelFormatting != null)
            {
                this.LabelFormatting(sender, e);
            }
        }

        public event DrillEventHandler Drill;
        /// <summary>
        /// Public, unlike the other raisers. The drill methods call it and then read args.Cancel,
        /// so a handler's veto takes effect at once.
        /// </summary>
        public void OnDrill(object sender, DrillEventArgs e)
        {
            if (this.Drill != null)
            {
                this.Drill(sender, e);
            }
        }

        public event ChartViewContextMenuOpeningEventHandler ContextMenuOpening;
        /// <summary>
        /// ShowContextMenu calls this before showing its menu, and a subscriber that sets Cancel
        /// stops the menu from appearing.
        /// </summary>
        protected internal virtual void OnContextMenuOpening(ChartViewContextMenuOpeningEventArgs e)
        {
            ChartViewContextMenuOpeningEventHandler handler = this.ContextMenuOpening;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
    }
}
