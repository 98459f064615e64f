/*
 * Visual element for one chart data point, kept in two-way sync with its DataPoint model. The
 * static Binder maps model property keys to RadProperty values. SetRadValue pushes model changes
 * into the element, OnPropertyChanged pushes element changes back, and the suspend flag stops each
 * copy from echoing back. Point size falls back to the owning series' setting, and mouse handlers
 * set flags and rebuild a visual state string that includes the series index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Drawing.DataVisualization;
using Telerik.Charting;
namespace Telerik.WinControls.UI
{
    public class DataPointElement : ChartImageElement
    {
        /// <summary>
        /// Maps model property keys to element properties. The static constructors of this class
        /// and its subclasses fill it, and the last Bind for a key wins.
        /// </summary>
        internal static Dictionary<int, RadProperty> Binder = new Dictionary<int, RadProperty>();        

        /// <summary>
        /// The default is 5x5, but GetValue can return the series' PointSizeProperty instead.
        /// </summary>
        public static RadProperty PointSizeProperty = RadProperty.Register("PointSize", typeof(SizeF),
            typeof(DataPointElement), new RadPropertyMetadata(new SizeF(5, 5)));

        public static RadProperty IsSelectedProperty = RadProperty.Register("IsSelected", typeof(bool),
            typeof(DataPointElement), new RadPropertyMetadata(false));

        public static RadProperty HeightAspectRatioProperty = RadProperty.Register("HeightAspectRatio",
            typeof(float), typeof(DataPointElement), new RadPropertyMetadata(1f));

        /// <summary>
        /// Links the model's selection key to IsSelected, so selection flows both ways through
        /// SetRadValue and OnPropertyChanged.
        /// </summary>
        static DataPointElement()
        {
            DataPointElement.Bind(DataPoint.IsSelectedPropertyKey, DataPointElement.IsSelectedProperty);
        }

        DataPoint dataPoint;
        /// <summary>
        /// True while a value is being copied between the model and the element, so the change
        /// notification this causes is not sent back the other way.
        /// </summary>
        bool suspend;

        public DataPointElement(DataPoint dataPoint)
        {
            // A null dataPoint throws here, because the next line dereferences it.
            this.dataPoint = dataPoint;
            this.dataPoint.Element = this;
            // Assigning Parent runs the Parent setter, which calls the virtual OnAttached.
            // Subclass overrides therefore run here, before the subclass constructor body.
            if (this.dataPoint.Parent != null && this.dataPoint.Parent.Presenter != null)
            {
                this.Parent = this.dataPoint.Parent.Presenter as ChartSeries;
            }            

            // Virtual call from the constructor: subclasses choose a bar, pie or default point
            // label.
            LabelElement labelElement = this.CreateLabelElement(this);

            this.Children.Add(labelElement);

            // The model's current selection becomes the default value of IsSelected; it is not set
            // as a local value.
            this.SetDefaultValueOverride(DataPointElement.IsSelectedProperty, dataPoint.IsSelected);
            this.SetValue(DataPointElement.IsMouseOverProperty, false);            
        }       

        public DataPoint DataPoint
        {
            get
            {
                return this.dataPoint;
            }            
        }

        public bool IsSelected
        {
            get
            {
                return (bool)this.GetValue(DataPointElement.IsSelectedProperty);
            }
            set
            {
                this.SetValue(DataPointElement.IsSelectedProperty, value);
            }
        }

        public SizeF PointSize
        {
            get
            {
                return (SizeF)this.GetValue(DataPointElement.PointSizeProperty);
            }
            set
            {
                this.SetValue(DataPointElement.PointSizeProperty, value);
            }
        }

        internal override ChartElement Element
        {
            get
            {
                // Returns the model's parent, not the point itself. CategoricalPointElement relies
                // on this when it tests for BarSeriesModel.
                return this.dataPoint.Parent;
            }
        }

        public override RadObject Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                // Every assignment, including null, calls OnAttached. A parent that is not a
                // UIChartElement is passed as null.
                base.Parent = value;
                this.OnAttached(value as UIChartElement);
            }
        }

        public float HeightAspectRatio
        {
            get
            {
                return (float)this.GetValue(DataPointElement.HeightAspectRatioProperty);
            }
            set
            {
                this.SetValue(DataPointElement.HeightAspectRatioProperty, value);
            }
        }

        public override bool IsVisible
        {
            get
            {
                return base.IsVisible;
            }
            set
            {
                // The model's visibility field is updated before the element property changes.
                this.dataPoint.isVisible = value;
                base.IsVisible = value;
            }
        }
       
        internal static void Bind(int key, RadProperty property)
        {
            // Overwrites any earlier mapping for the same key.
            DataPointElement.Binder[key] = property;
        }

        /// <summary>
        /// Receives a model property key. Keys not in Binder are ignored, and the call does nothing
        /// while suspend is set, which blocks values coming back from OnPropertyChanged.
        /// </summary>
        internal void SetRadValue(int key, object value)
        {
            if (this.suspend)
            {
                return;
            }

            RadProperty property = null;
            DataPointElement.Binder.TryGetValue(key, out property);
            if (property != null)
            {
                // The flag is held around SetValue, so the OnPropertyChanged it triggers does not
                // write the same value back into the model.
                this.suspend = true;
                this.SetValue(property, value);
                this.suspend = false;
            }
        }        

        public override object GetValue(RadProperty property)
        {
            // If there is no parent, or the element's own source ranks at or above the series'
            // source, the element's own value is used; otherwise the series value is returned. For
            // example, if the element holds only its default 5x5 and the series' point size has a
            // higher-ranked source, the series size is returned.
            if (property == DataPointElement.PointSizeProperty)
            {
                ValueSource source = this.GetValueSource(DataPointElement.PointSizeProperty);
                if (this.Parent == null || source >= this.Parent.GetValueSource(ChartSeries.PointSizeProperty))
                {
                    return (SizeF)this.PropertyValues.GetEntry(property, true).CurrentValue;
                }
                return (SizeF)this.Parent.GetValue(ChartSeries.PointSizeProperty);
            }
            else if (property == DataPointElement.BorderWidthProperty)
            {
                // Border width is read directly from the element's own entry, without the base
                // lookup.
                return (float)this.PropertyValues.GetEntry(property, true).CurrentValue;
            }

            return base.GetValue(property);
        }
               
        protected internal virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseDown(MouseEventArgs e)
        {
            // Each mouse handler sets its flag and then rebuilds the state string, so the state
            // suffixes follow the pointer at once.
            this.SetValue(DataPointElement.IsMouseDownProperty, true);
            this.BuildVisualState();
        }

        protected internal virtual void OnMouseUp(MouseEventArgs e)
        {
            this.SetValue(DataPointElement.IsMouseDownProperty, false);
            this.BuildVisualState();
        }

        protected internal virtual void OnMouseLeave(EventArgs e)
        {
            this.SetValue(DataPointElement.IsMouseOverProperty, false);
            this.BuildVisualState();
        }

        protected internal virtual void OnMouseEnter(EventArgs e)
        {
            this.SetValue(DataPointElement.IsMouseOverProperty, true);
            this.BuildVisualState();
        }

        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // When the point becomes visible, every style-sourced value except IsVisible is reset
            // and the style is applied again. This makes style settings apply again to the
            // now-visible point, and the model's visibility is updated as well.
            if (e.Property == DataPointElement.IsVisibleProperty && (bool)e.NewValue)
            {
                foreach (RadPropertyValue entry in this.PropertyValues.Entries.Values)
                {
                    if (entry.Property != DataPointElement.IsVisibleProperty && entry.ValueSource == ValueSource.Style)
                    {
                        this.ResetValueCore(entry, ValueResetFlags.Style);
                    }
                }

                this.DataPoint.isVisible = (bool)e.NewValue;
                this.ApplyStyle();
            }

            // Refresh runs on every change, including changes copied in from the model, because it
            // comes before the suspend check.
            this.Refresh();
            if (this.suspend)
            {
                return;
            }

            // Reverse lookup through Binder: the first key mapped to the changed property gets the
            // new value in the model. Suspend is set meanwhile, so any call back into SetRadValue
            // is ignored.
            IEnumerator<KeyValuePair<int, RadProperty>> enumerator = DataPointElement.Binder.GetEnumerator();
            this.suspend = true;

            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value == e.Property)
                {
                    this.dataPoint.SetValue(enumerator.Current.Key, e.NewValue);
                    break;
                }
            }

            this.suspend = false;
        }        

        internal void AttachPoint(DataPoint point)
        {
            // Only the model reference is swapped; unlike the constructor, this does not set the
            // model's Element or the element's parent.
            this.dataPoint = point;            
        }

        /// <summary>
        /// Empty base hook, called by the Parent setter on every parent change.
        /// </summary>
        protected override void OnAttached(UIChartElement parent)
        {
            
        }

        /// <summary>
        /// Does nothing without a series parent. The index is the one-based position of the series
        /// in its view's area and is 0 without a view or if the series is not found. For example,
        /// the second series, with the mouse over and pressed, gives a state ending in
        /// ".2.IsMouseOver.IsMouseDown" under the default format.
        /// </summary>
        protected internal override void BuildVisualState()
        {
            ChartSeries series = this.Parent as ChartSeries;
            if (series == null)
            {
                return;
            }

            string state = "";
            int index = 0;
            if (series.View != null)
            {
                index = series.View.Area.Series.IndexOf(series) + 1;
            }

            state = this.GetDefaultVisualState(series, index);

            if (this.IsMouseOver)
            {
                state += ".IsMouseOver";
            }
            if (this.IsMouseDown)
            {
                state += ".IsMouseDown";
            }                  

            this.VisualState = state;
        }

        protected virtual string GetDefaultVisualState(ChartSeries series, int index)
        {
            // Combines the element type name, series type name and index, e.g.
            // "ScatterPointElement.<series type>.1".
            return String.Format("{0}.{1}.{2}", this.GetType().Name, series.GetType().Name, index);
        }  

        /// <summary>
        /// Zero-based position of the series in its chart area, or 0 without a series or area
        /// parent. A series that is a child indicator uses its owner's position so both pick the
        /// same style, and IndexOf gives -1 when nothing is found.
        /// </summary>
        protected virtual int GetStyleIndex()
        {
            ChartSeries series = this.Parent as ChartSeries;
            if (series == null)
            {
                return 0;
            }

            ChartArea area = series.Parent as ChartArea;
            if (area == null)
            {
                return 0;
            }

            IChildIndicator asChild = series as IChildIndicator;
            if (asChild != null)
            {
                return area.Series.IndexOf((ChartSeries)asChild.OwnerIndicator);
            }
            return area.Series.IndexOf(series);            
        }

        protected override void ApplyStyleSettingsCore(PropertySettingGroup group)
        {
            ChartSeries series = this.Parent as ChartSeries;

            // Without a series parent, no style settings are applied.
            if (series == null)
            {
                return;
            }

            int index = this.GetStyleIndex();

            this.ApplyStyleByIndex(group, index);
        }

        /// <summary>
        /// Default point label; categorical and pie elements override it.
        /// </summary>
        protected virtual LabelElement CreateLabelElement(DataPointElement point)
        {
            return new PointLabelElement(point);
        }        
    }
}
