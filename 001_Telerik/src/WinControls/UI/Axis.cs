/*
 * Acts as the base UI element for chart axes, mirroring styling properties into an AxisModel that
 * each subclass supplies through CreateModel. Most settings are RadProperties: OnPropertyChanged
 * copies each changed value into the matching model member and then refreshes. IsPrimary and
 * LastLabelVisibility read and write the model directly, while LabelFormatProvider and AxisType
 * are plain fields. MeasureContentOverride sends label and title measurement to the view's
 * renderer, with label text built by GetFormattedLabelContent. Attaching to a ChartArea registers
 * the model with the area's model under the current AxisType; detaching unregisters it and clears
 * the label element cache that CreateLabelElement fills, keyed by formatted text.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System;
using Telerik.Charting;
using System.Globalization;
namespace Telerik.WinControls.UI
{
    [DesignTimeVisible(false), ToolboxItem(false)]
    public abstract class Axis : UIChartElement
    {     
        /// <summary>
        /// Each registered property's metadata default matches the DefaultValue attribute on its
        /// wrapper; for example, labels default to a 300-degree rotation, an interval of 1 and
        /// ticks 5 long and 1 wide.
        /// </summary>
        public static RadProperty LabelFitModeProperty = RadProperty.Register("LabelFitMode", typeof(AxisLabelFitMode),
            typeof(Axis), new RadPropertyMetadata(AxisLabelFitMode.None));        

        public static RadProperty LabelFormatProperty = RadProperty.Register("LabelFormat", typeof(string),
            typeof(Axis), new RadPropertyMetadata(string.Empty));

        public static RadProperty LabelIntervalProperty = RadProperty.Register("LabelInterval", typeof(int),
            typeof(Axis), new RadPropertyMetadata(1));

        public static RadProperty LabelOffsetProperty = RadProperty.Register("LabelOffset", typeof(int),
            typeof(Axis), new RadPropertyMetadata(0));

        public static RadProperty LabelRotationAngleProperty = RadProperty.Register("LabelRotationAngle", typeof(double),
            typeof(Axis), new RadPropertyMetadata(300d));

        public static RadProperty LastLabelVisibilityProperty = RadProperty.Register("LastLabelVisibility", typeof(AxisLastLabelVisibility),
            typeof(Axis), new RadPropertyMetadata(AxisLastLabelVisibility.Visible));

        public static RadProperty MajorTickOffsetProperty = RadProperty.Register("MajorTickOffset", typeof(int),
            typeof(Axis), new RadPropertyMetadata(0));

        public static RadProperty ShowLabelsProperty = RadProperty.Register("ShowLabels", typeof(bool),
            typeof(Axis), new RadPropertyMetadata(true));

        public static RadProperty TickLengthProperty = RadProperty.Register("TickLength", typeof(double),
            typeof(Axis), new RadPropertyMetadata(5d));

        public static RadProperty TickWidthProperty = RadProperty.Register("TickWidth", typeof(float),
            typeof(Axis), new RadPropertyMetadata(1f));

        public static RadProperty TitleProperty = RadProperty.Register("Title", typeof(string),
            typeof(Axis), new RadPropertyMetadata(String.Empty));       

        private AxisType axisType;
        private IFormatProvider labelFormatProvider;
        private AxisModel model;
        /// <summary>
        /// Maps a label cache key to the AxisLabelElement created for it. HybridDictionary(true)
        /// compares string keys case-insensitively, so labels formatted as "Abc" and "ABC" share
        /// one cached element.
        /// </summary>
        private HybridDictionary hashSet = new HybridDictionary(true);

        internal abstract AxisModel CreateModel();

        public Axis()
        {
            // The model must exist before IsPrimary is set, because that setter writes straight
            // into the model. CreateModel is virtual and runs here before any subclass constructor
            // body.
            this.model = this.CreateModel();
			this.IsPrimary = true;

            // Children use an AxisLabelElementCollection, which the draw parts walk when painting
            // labels.
            this.Children = new ChartElementCollection(this, new AxisLabelElementCollection(this));            
        }

        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public bool IsPrimary
        {
            get
            {
                // IsPrimary has no RadProperty; its only storage is the model's isPrimary field.
                return this.model.isPrimary;
            }
            set
            {
                this.model.isPrimary = value;
            }
        }

        [DefaultValue(AxisLabelFitMode.None)]
        public AxisLabelFitMode LabelFitMode
        {
            get
            {
                return (AxisLabelFitMode)this.GetValue(Axis.LabelFitModeProperty);
            }
            set
            {                
                this.SetValue(Axis.LabelFitModeProperty, value);                
            }
        }

        [DefaultValue("")]        
        public string LabelFormat
        {
            get
            {
                return (string)this.GetValue(Axis.LabelFormatProperty);
            }
            set
            {
                this.SetValue(Axis.LabelFormatProperty, value);
            }
        }        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IFormatProvider LabelFormatProvider
        {
            get
            {
                return this.labelFormatProvider;
            }
            set
            {
                // Compares by reference, so a change notification fires only when a different
                // provider instance is assigned; reassigning the same instance does nothing.
                if (!object.ReferenceEquals(this.labelFormatProvider, value))
                {
                    this.labelFormatProvider = value;
                    this.OnNotifyPropertyChanged("LabelFormatProvider");
                }
            }
        }

        [DefaultValue(1)]
        public int LabelInterval
        {
            get
            {
                return (int)this.GetValue(Axis.LabelIntervalProperty);
            }
            set
            {
                // The bound is checked only in design mode with an attached View. There a value
                // below 1 shows a warning and leaves the property unchanged. At run time, or with
                // no View, any value including 0 or a negative one is stored and passed to the
                // model. LabelOffset, MajorTickOffset, TickLength and TickWidth follow the same
                // pattern with a lower bound of 0.
                if(value < 1 && this.View != null && ((RadControl)this.View.Owner.Control).IsDesignMode)
                {
                    MessageBox.Show("LabelInterval must be greater or equal to 1", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                this.SetValue(Axis.LabelIntervalProperty, value);
            }
        }

        [DefaultValue(0)]
        public int LabelOffset
        {
            get
            {
                return (int)this.GetValue(Axis.LabelOffsetProperty);
            }
            set
            {
                if(value < 0 && this.View != null && ((RadControl)this.View.Owner.Control).IsDesignMode)
                {
                    MessageBox.Show("LabelOffset must be greater or equal to 0", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                this.SetValue(Axis.LabelOffsetProperty, value);
            }
        }

        [DefaultValue(300)]
        public double LabelRotationAngle
        {
            get
            {
                return (double)this.GetValue(Axis.LabelRotationAngleProperty);
            }
            set
            {
                this.SetValue(Axis.LabelRotationAngleProperty, value);
            }
        }

        [Browsable(true)]
        [DefaultValue(AxisLastLabelVisibility.Visible)]
        public AxisLastLabelVisibility LastLabelVisibility
        {
            get
            {
                // LastLabelVisibility goes directly to the model rather than through
                // LastLabelVisibilityProperty, so setting it raises no RadProperty change.
                return this.Model.LastLabelVisibility;
            }
            set
            {
                this.Model.LastLabelVisibility = value;
            }
        }

        [DefaultValue(1f)]
        [Category("Appearance")]
        public float LineWidth
        {
            get
            {
                // LineWidth is another name for BorderWidth; OnPropertyChanged copies
                // BorderWidthProperty changes into the model's LineThickness.
                return this.BorderWidth;
            }
            set
            {
                this.BorderWidth = value;
            }
        }

        [DefaultValue(0)]
        public int MajorTickOffset
        {
            get
            {
                return (int)this.GetValue(Axis.MajorTickOffsetProperty);
            }
            set
            {
                if(value < 0 && this.View != null && ((RadControl)this.View.Owner.Control).IsDesignMode)
                {
                    MessageBox.Show("MajorTickOffset must be greater or equal to 0", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                this.SetValue(Axis.MajorTickOffsetProperty, value);
            }
        }

        [DefaultValue(true)]
        public bool ShowLabels
        {
            get
            {
                return (bool)this.GetValue(Axis.ShowLabelsProperty);
            }
            set
            {
                this.SetValue(Axis.ShowLabelsProperty, value);
            }
        }

        [DefaultValue(5)]
        public double TickLength
        {
            get
            {
                return (double)this.GetValue(Axis.TickLengthProperty);
            }
            set
            {
                if(value < 0 && this.View != null && ((RadControl)this.View.Owner.Control).IsDesignMode)
                {
                    MessageBox.Show("TickLength must be greater or equal to 0", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                this.SetValue(Axis.TickLengthProperty, value);
            }
        }

        [DefaultValue(1)]
        public float TickWidth
        {
            get
            {
                return (float)this.GetValue(Axis.TickWidthProperty);
            }
            set
            {
                if(value < 0 && this.View != null && ((RadControl)this.View.Owner.Control).IsDesignMode)
                {
                    MessageBox.Show("TickWidth must be greater or equal to 0", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                this.SetValue(Axis.TickWidthProperty, value);
            }
        }

        public string Title
        {
            get
            {
                return (string)this.GetValue(Axis.TitleProperty);
            }
            set
            {
                this.SetValue(Axis.TitleProperty, value);
            }
        }

        AxisTitleElement titleElement;
        public AxisTitleElement TitleElement
        {
            get
            {
                // Creates the title element on first access from the model's title node and
                // parents it to this axis. If the setter assigns null, the next get creates a
                // fresh element.
                if (this.titleElement == null)
                {
                    this.titleElement = new AxisTitleElement(this.model.Title);
                    this.titleElement.Parent = this;
                }                
                return this.titleElement;
            }
            set
            {
                this.titleElement = value;
            }
        }        

        [DefaultValue(AxisType.First), Browsable(true)]
        public AxisType AxisType
        {
            get
            {
                return this.axisType;
            }
            set
            {
                // A change only raises a notification. The axis is registered with the area model
                // under the AxisType current at attach time in OnAttached.
                if (this.axisType != value)
                {
                    this.axisType = value;
                    this.OnNotifyPropertyChanged("AxisType");
                }
            }
        }

        internal override ChartElement Element
        {
            get
            {
                // Exposes the model as the chart node for this element.
                return this.Model;
            }
        }

        public AxisModel Model
        {
            get
            {
                return this.model;
            }
        }

        protected override RadSize MeasureContentOverride(ChartNode owner, object content)
        {
            // Measurement is chosen by the node asking for it: label models are measured as
            // labels, and the axis model itself stands for the title. Any other node falls back to
            // the base implementation.
            if (owner is AxisLabelModel)
            {
                return this.MeasureLabel(owner, content);
            }
            else if (owner == this.model)
            {
                return this.MeasureTitle(content);
            }

            return base.MeasureContentOverride(owner, content);
        }

        protected virtual RadSize MeasureLabel(ChartNode owner, object content)
        {
            // Without a View there is no renderer to measure with, so an empty size is returned.
            if (this.View != null)
            {
                var label = owner as AxisLabelModel;
                string formattedContent = this.GetFormattedLabelContent(label);

                // Rotated measurement applies only in Rotate fit mode on an axis of type First;
                // every other combination measures the text unrotated.
                if (this.LabelFitMode == AxisLabelFitMode.Rotate && 
                    this.AxisType == AxisType.First)
                {
                    return this.View.Area.Renderer.MeasureRotatedLabels(formattedContent, this.Font, this.LabelRotationAngle);
                }

                // A label presenter that is a UIChartElement supplies its own font; otherwise the
                // axis font is used.
                UIChartElement presenter = label.Presenter as UIChartElement;
                if (presenter != null)
                {
                    return this.View.Area.Renderer.MeasureText(formattedContent, presenter.Font);
                }
                return this.View.Area.Renderer.MeasureText(formattedContent, this.Font);
            }
            return RadSize.Empty;
        }

        internal string GetFormattedLabelContent(AxisLabelModel label)
        {
            string formattedContent = null;

            // LabelFormat is used as a composite format string, so "{0:N2}" formats the value
            // while a bare "N2" would appear literally. DateTime content is formatted directly.
            // Other content goes through ToString and decimal.TryParse with Float style and the
            // current culture: content 0.1 with "{0:N2}" gives "0.10". Text that does not parse is
            // formatted as it is. An empty format falls back to "{0}".
            if (!String.IsNullOrEmpty(this.LabelFormat))
            {
                if (label.Content is DateTime)
                {
                    formattedContent = String.Format(this.LabelFormatProvider, this.LabelFormat, (DateTime)label.Content);
                }
                else
                {
                    decimal result;
                    if (decimal.TryParse(label.Content.ToString(), System.Globalization.NumberStyles.Float, null, out result))
                    {
                        formattedContent = String.Format(this.LabelFormatProvider, this.LabelFormat, result);                       
                    }
                    else
                    {
                        formattedContent = String.Format(this.LabelFormatProvider, this.LabelFormat, label.Content);                        
                    }                    
                }
            }
            else
            {
                formattedContent = String.Format(this.LabelFormatProvider, "{0}", label.Content);                
            }

            return formattedContent;
        }  

        protected virtual string GetLabelCacheKey(AxisLabelModel label)
        {
            // The cache key decides which labels share one AxisLabelElement in CreateLabelElement.
            // Overriding this method changes that grouping.
            return this.GetFormattedLabelContent(label);
        }

        protected virtual RadSize MeasureTitle(object content)
        {
            // An empty title measures as RadSize.Empty. Otherwise the text is measured with the
            // axis font and the title element's top padding is added to the height; the lazy
            // getter means TitleElement is never null here.
            if (!String.IsNullOrEmpty(this.Title))
            {
                RadSize result = this.View.Area.Renderer.MeasureText(this.Title, this.Font);
                if (this.TitleElement != null)
                {
                    result.Height = result.Height + this.TitleElement.Padding.Top;
                }
                return result;
            }
            return RadSize.Empty;
        }
        
        protected override void OnAttached(UIChartElement parent)
        {
            // Only a ChartArea is accepted as parent; any other parent throws before the base
            // attach runs.
            if (!(parent is ChartArea))
            {
                throw new ArgumentException("Only ChartArea parent is valid");
            }

            base.OnAttached(parent);            

            // The model is registered only if the area's model supports axes, using the AxisType
            // value current at this moment.
            ChartAreaModelWithAxes parentModel = (parent as ChartArea).AreaModel as ChartAreaModelWithAxes;
            if (parentModel != null)
            {
                parentModel.SetAxis(this.model, this.axisType);
            }
        }

        protected override void OnDettached()
        {
            // The model is removed only if the area model lists it among its first or second axes.
            // The view is laid out again only when the owning control has no Site.
            if (this.Parent != null)
            {
                ChartAreaModelWithAxes parentModel = (this.Parent as ChartArea).AreaModel as ChartAreaModelWithAxes;
                if (parentModel != null && (parentModel.FirstAxes.Contains(this.model) || parentModel.SecondAxes.Contains(this.model)))
                {
                    parentModel.RemoveAxis(this.model);
                }

                if (this.View != null && this.View.Owner.Control != null && this.View.Owner.Control.Site == null)
                {
                    this.View.Layout();
                }
            }

            // Clearing the cache stops label elements from this attachment being reused after the
            // axis is detached.
            this.hashSet.Clear();

            base.OnDettached();
        }

        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Property changes that arrive before the constructor has stored the model are
            // ignored.
            if (this.model == null)
            {
                return;
            }

            // Each RadProperty is copied to its model member. TickWidth goes to TickThickness,
            // TickLength to MajorTickLength, BorderWidth to LineThickness and Title to the title
            // node's Content. Refresh runs after every change, including properties with no
            // mapping here.
            if (e.Property == Axis.LabelFitModeProperty)
            {
                this.model.LabelFitMode = (AxisLabelFitMode)e.NewValue;
            }
            else if (e.Property == Axis.LabelIntervalProperty)
            {
                this.model.LabelInterval = (int)e.NewValue;
            }
            else if (e.Property == Axis.LabelOffsetProperty)
            {
                this.model.LabelOffset = (int)e.NewValue;
            }
            else if (e.Property == Axis.LastLabelVisibilityProperty)
            {
                this.model.LastLabelVisibility = (AxisLastLabelVisibility)e.NewValue;
            }
            else if (e.Property == Axis.BorderWidthProperty)
            {
                this.model.LineThickness = (float)e.NewValue;
            }
            else if (e.Property == Axis.MajorTickOffsetProperty)
            {
                this.model.MajorTickOffset = (int)e.NewValue;
            }
            else if (e.Property == Axis.ShowLabelsProperty)
            {
                this.model.ShowLabels = (bool)e.NewValue;
            }
            else if (e.Property == Axis.TickWidthProperty)
            {
                this.model.TickThickness = (float)e.NewValue;
            }
            else if (e.Property == Axis.TickLengthProperty)
            {
                this.model.MajorTickLength = (double)e.NewValue;
            }
            else if (e.Property == Axis.TitleProperty)
            {
                this.model.title.Content = (string)e.NewValue;
            }

            base.Refresh();

        }

        protected internal override void BuildVisualState()
        {
            string state = this.ThemeRole;

            // The state is ThemeRole followed by ".Horizontal" for a First axis or ".Vertical"
            // otherwise. ".IsMouseDown" then takes precedence over ".IsMouseOver", giving for
            // example ThemeRole + ".Vertical.IsMouseOver".
            if (this.axisType == AxisType.First)
            {
                state += ".Horizontal";
            }
            else
            {
                state += ".Vertical";
            }

            if (this.IsMouseDown)
            {
                state += ".IsMouseDown";
            }
            else if (this.IsMouseOver)
            {
                state += ".IsMouseOver";
            }

            this.VisualState = state;
        }

        public override string ToString()
        {
            if (this.Parent != null)
            {
                
                // The name is the runtime type name plus the axis's index in the parent area's
                // Axes, so a subclass at index 2 yields its type name followed by 2. The cast
                // relies on OnAttached admitting only ChartArea parents.
                int index = (this.Parent as ChartArea).Axes.IndexOf(this);
                if (index >= 0)
                {
                    return this.GetType().Name + index;
                }
            }

            return base.ToString();
        }

        protected internal AxisLabelElement CreateLabelElement(AxisLabelModel label)
        {
            // Labels whose keys match (case-insensitively) receive the same element instance. A
            // null key always yields a new element that is not cached.
            var cacheKey = this.GetLabelCacheKey(label);
            if (cacheKey != null && this.hashSet.Contains(cacheKey))
            {
                return (AxisLabelElement)this.hashSet[cacheKey];
            }

            AxisLabelElement element = new AxisLabelElement(label);

            if (cacheKey != null)
            {
                this.hashSet.Add(cacheKey, element);
            }            

            return element;
        }        
    }
}
