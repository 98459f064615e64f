/*
 * Defines the abstract base for presenters that draw chart nodes inside a ChartView. Each
 * presenter wraps a Telerik.Charting element, makes itself that element's presenter on attach, and
 * passes refresh and measure requests to the owning view. Appearance values such as fill, border,
 * font, padding and shape are stored as RadProperty values so themes can set them; GetValue lets
 * an ancestor's value win when it comes from a source above Style. Changing Parent or ThemeRole
 * rebuilds VisualState, and that change re-applies the StyleSheet and invalidates the element.
 * Style values carry the style version of the nearest element tree and are reset on read once that
 * version moves on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.Styles;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Layouts;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using Telerik.WinControls.UI.StateManagers;
using Telerik.WinControls.Themes;
using Telerik.WinControls.Design;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Base presenter that joins the chart model to the RadObject property system and to theming.
    /// It serves as its own fill, border and box description through explicit interface members
    /// that read the Border* and Back* properties. Derived types supply Element and may override
    /// MeasureContentOverride, ApplyStyleSettingsCore and the visual state logic.
    /// </summary>
    public abstract class UIChartElement : RadObject, IChartElementPresenter, IStylableElement, IStylableNode, IFillElement, IBorderElement, IBoxStyle, IBoxElement, IShapedElement
    {
        #region Properties

        /// <summary>
        /// Registered visibility flag, true by default; it is stored here and read only through
        /// IsVisible.
        /// </summary>
        public static RadProperty IsVisibleProperty = RadProperty.Register("IsVisible",
         typeof(bool), typeof(UIChartElement), new RadPropertyMetadata(
             true));

        /// <summary>
        /// Style class name, empty by default; this type exposes it read-only through Class, so it
        /// can only be changed through the property system.
        /// </summary>
        public static RadProperty ClassProperty = RadProperty.Register("Class",
            typeof(string), typeof(UIChartElement), new RadPropertyMetadata(string.Empty));

        /// <summary>
        /// Current visual state string matched against theme selectors. OnPropertyChanged watches
        /// this property to re-apply Style and invalidate, and the constructor first sets it to the
        /// runtime type name.
        /// </summary>
        public static RadProperty VisualStateProperty = RadProperty.Register("VisualState",
            typeof(string), typeof(UIChartElement), new RadPropertyMetadata(string.Empty));

        /// <summary>
        /// Pointer-pressed flag. BuildVisualState reads it before IsMouseOver, so a pressed element
        /// gets the ".IsMouseDown" suffix even while the pointer is also over it.
        /// </summary>
        public static RadProperty IsMouseDownProperty = RadProperty.Register("IsMouseDown", typeof(bool), typeof(UIChartElement),
            new RadPropertyMetadata(
                false));

        /// <summary>
        /// Pointer-over flag; it adds the ".IsMouseOver" suffix in BuildVisualState only when
        /// IsMouseDown is false.
        /// </summary>
        public static RadProperty IsMouseOverProperty = RadProperty.Register("IsMouseOver", typeof(bool), typeof(UIChartElement),
            new RadPropertyMetadata(
                false));

        /// <summary>
        /// The default is one Font object, built once in this static initializer from the system
        /// default font, and every element reads that same instance until a value is set.
        /// </summary>
        public static RadProperty FontProperty = RadProperty.Register(
            "Font", typeof(Font), typeof(UIChartElement), new RadPropertyMetadata(
                new Font(SystemFonts.DefaultFont, FontStyle.Regular)));

        /// <summary>
        /// Text color, defaulting to the system window text color.
        /// </summary>
        public static RadProperty ForeColorProperty = RadProperty.Register(
            "ForeColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.WindowText));

        /// <summary>
        /// First fill color. The four BackColor properties default to transparent, so an unstyled
        /// element paints no visible fill.
        /// </summary>
        public static RadProperty BackColorProperty = RadProperty.Register(
             "BackColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(Color.Transparent));

        public static RadProperty BackColor2Property = RadProperty.Register(
            "BackColor2", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(Color.Transparent));

        public static RadProperty BackColor3Property = RadProperty.Register(
            "BackColor3", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(Color.Transparent));

        public static RadProperty BackColor4Property = RadProperty.Register(
            "BackColor4", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(Color.Transparent));

        /// <summary>
        /// Number of fill colors a gradient uses, 2 by default, which draws on BackColor and
        /// BackColor2.
        /// </summary>
        public static RadProperty NumberOfColorsProperty = RadProperty.Register(
            "NumberOfColors", typeof(int), typeof(UIChartElement), new RadPropertyMetadata(2));

        /// <summary>
        /// Registered default is Linear, but the constructor overrides the default for this type to
        /// Solid, so an unstyled element reads Solid.
        /// </summary>
        public static RadProperty GradientStyleProperty = RadProperty.Register(
            "GradientStyle", typeof(GradientStyles), typeof(UIChartElement), new RadPropertyMetadata(
                GradientStyles.Linear));

        /// <summary>
        /// Fill gradient angle in degrees, 90 by default.
        /// </summary>
        public static RadProperty GradientAngleProperty = RadProperty.Register(
            "GradientAngle", typeof(float), typeof(UIChartElement), new RadPropertyMetadata(90f));

        /// <summary>
        /// Position of the first gradient stop, 0.5 by default; GradientPercentage2 defaults to
        /// 0.666 for the second stop.
        /// </summary>
        public static RadProperty GradientPercentageProperty = RadProperty.Register(
             "GradientPercentage", typeof(float), typeof(UIChartElement), new RadPropertyMetadata(0.5f));

        public static RadProperty GradientPercentage2Property = RadProperty.Register(
            "GradientPercentage2", typeof(float), typeof(UIChartElement), new RadPropertyMetadata(0.666f));

        /// <summary>
        /// Chooses between one shared border width and per-side widths. The IBoxElement members
        /// below read BorderWidth when this is SingleBorder and the four side widths for any other
        /// value.
        /// </summary>
        public static RadProperty BorderBoxStyleProperty = RadProperty.Register(
            "BorderBoxStyle", typeof(BorderBoxStyle), typeof(UIChartElement), new RadPropertyMetadata(
                BorderBoxStyle.SingleBorder));

        /// <summary>
        /// Order in which border sides overlap at the corners, RightOverTop by default.
        /// </summary>
        public static RadProperty BorderDrawModeProperty = RadProperty.Register(
            "BorderDrawMode", typeof(BorderDrawModes), typeof(UIChartElement), new RadPropertyMetadata(
                BorderDrawModes.RightOverTop));

        /// <summary>
        /// Width used in SingleBorder mode; the BorderWidth setter rejects negative values only in
        /// design mode.
        /// </summary>
        public static RadProperty BorderWidthProperty = RadProperty.Register(
            "BorderWidth", typeof(float), typeof(UIChartElement), new RadPropertyMetadata(1f));

        /// <summary>
        /// Per-side widths, each 1 by default, used by Offset, HorizontalWidth and VerticalWidth
        /// when BorderBoxStyle is not SingleBorder.
        /// </summary>
        public static RadProperty BorderLeftWidthProperty = RadProperty.Register(
            "BorderLeftWidth", typeof(float), typeof(UIChartElement), new RadPropertyMetadata(1f));

        public static RadProperty BorderRightWidthProperty = RadProperty.Register(
            "BorderRightWidth", typeof(float), typeof(UIChartElement), new RadPropertyMetadata(1f));

        public static RadProperty BorderTopWidthProperty = RadProperty.Register(
            "BorderTopWidth", typeof(float), typeof(UIChartElement), new RadPropertyMetadata(1f));

        public static RadProperty BorderBottomWidthProperty = RadProperty.Register(
            "BorderBottomWidth", typeof(float), typeof(UIChartElement), new RadPropertyMetadata(1f));

        /// <summary>
        /// Border gradient angle, 270 by default, returned as IBorderElement.GradientAngle.
        /// </summary>
        public static RadProperty BorderGradientAngleProperty = RadProperty.Register(
            "BorderGradientAngle", typeof(float), typeof(UIChartElement), new RadPropertyMetadata(270f));

        /// <summary>
        /// Border gradient style, registered as Linear and overridden to Solid in the constructor
        /// just like the fill gradient.
        /// </summary>
        public static RadProperty BorderGradientStyleProperty = RadProperty.Register(
            "BorderGradientStyle", typeof(GradientStyles), typeof(UIChartElement), new RadPropertyMetadata(
                GradientStyles.Linear));

        /// <summary>
        /// Border colors 1 to 4 reach border painting as IBorderElement.ForeColor through
        /// ForeColor4.
        /// </summary>
        public static RadProperty BorderColorProperty = RadProperty.Register(
            "BorderColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(Color.Black));

        public static RadProperty BorderColor2Property = RadProperty.Register(
            "BorderColor2", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.ControlDark));

        public static RadProperty BorderColor3Property = RadProperty.Register(
            "BorderColor3", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.ControlDark));

        public static RadProperty BorderColor4Property = RadProperty.Register(
            "BorderColor4", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.ControlDark));

        /// <summary>
        /// Inner border colors 1 to 4, shown to IBorderElement as InnerColor through InnerColor4.
        /// </summary>
        public static RadProperty BorderInnerColorProperty = RadProperty.Register(
            "BorderInnerColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.ControlLightLight));

        public static RadProperty BorderInnerColor2Property = RadProperty.Register(
            "BorderInnerColor2", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.Control));

        public static RadProperty BorderInnerColor3Property = RadProperty.Register(
            "BorderInnerColor3", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.ControlDark));

        public static RadProperty BorderInnerColor4Property = RadProperty.Register(
            "BorderInnerColor4", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.ControlDarkDark));

        /// <summary>
        /// Per-side outer colors read by IBoxStyle.LeftColor, TopColor, RightColor and BottomColor.
        /// </summary>
        public static RadProperty BorderLeftColorProperty = RadProperty.Register(
            "BorderLeftColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.ControlDark));

        public static RadProperty BorderTopColorProperty = RadProperty.Register(
            "BorderTopColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.ControlDark));

        public static RadProperty BorderRightColorProperty = RadProperty.Register(
            "BorderRightColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.ControlDark));

        public static RadProperty BorderBottomColorProperty = RadProperty.Register(
            "BorderBottomColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(
                SystemColors.ControlDark));

        /// <summary>
        /// Per-side shadow colors default to Color.Empty and are read by the IBoxStyle shadow
        /// members.
        /// </summary>
        public static RadProperty BorderLeftShadowColorProperty = RadProperty.Register(
            "BorderLeftShadowColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(Color.Empty));

        public static RadProperty BorderTopShadowColorProperty = RadProperty.Register(
            "BorderTopShadowColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(Color.Empty));

        public static RadProperty BorderRightShadowColorProperty = RadProperty.Register(
            "BorderRightShadowColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(Color.Empty));

        public static RadProperty BorderBottomShadowColorProperty = RadProperty.Register(
            "BorderBottomShadowColor", typeof(Color), typeof(UIChartElement), new RadPropertyMetadata(Color.Empty));

        /// <summary>
        /// Image shape for the background; the metadata is built with no property-changed callback.
        /// </summary>
        public static RadProperty BackgroundShapeProperty = RadProperty.Register(
            "BackgroundShape", typeof(RadImageShape), typeof(UIChartElement), new RadPropertyMetadata(default(PropertyChangedCallback)));

        /// <summary>
        /// Dash style of the border line, Solid by default; BorderDashPattern holds a custom
        /// pattern.
        /// </summary>
        public static RadProperty BorderDashStyleProperty = RadProperty.Register(
            "BorderDashStyle", typeof(DashStyle), typeof(UIChartElement), new RadPropertyMetadata(
                DashStyle.Solid));

        public static RadProperty BorderDashPatternProperty = RadProperty.Register(
            "BorderDashPattern", typeof(float[]), typeof(UIChartElement), new RadPropertyMetadata(default(PropertyChangedCallback)));

        /// <summary>
        /// Border corner radius in pixels, 0 by default, meaning square corners.
        /// </summary>
        public static RadProperty BorderCornerRadiusProperty = RadProperty.Register(
            "BorderCornerRadius", typeof(int), typeof(UIChartElement), new RadPropertyMetadata(
                0));

        /// <summary>
        /// Outline shape of the element, returned by GetCurrentShape for IShapedElement users.
        /// </summary>
        public static RadProperty ShapeProperty = RadProperty.Register(
                    "Shape", typeof(ElementShape), typeof(UIChartElement),
                    new RadPropertyMetadata(default(PropertyChangedCallback)));

        /// <summary>
        /// Inner padding, Padding.Empty by default.
        /// </summary>
        public static RadProperty PaddingProperty = RadProperty.Register(
            "Padding", typeof(Padding), typeof(UIChartElement), new RadPropertyMetadata(
                Padding.Empty));

        /// <summary>
        /// Antialiasing mode, AntiAlias by default; IBorderElement.SmoothingMode reads and writes
        /// this same property.
        /// </summary>
        public static RadProperty SmoothingModeProperty = RadProperty.Register(
            "SmoothingMode", typeof(SmoothingMode), typeof(UIChartElement), new RadPropertyMetadata(
                SmoothingMode.AntiAlias));

        #endregion

        #region fields

        /// <summary>
        /// Cached owning ChartView. The View getter fills it lazily, and OnAttached and OnDettached
        /// clear it so the next read searches the current parent chain.
        /// </summary>
        private ChartView view;
        /// <summary>
        /// Backing store for Parent. OnAttached and OnDettached write it directly, so they skip the
        /// visual state and theme work that the Parent setter does.
        /// </summary>
        private RadObject parent;
        /// <summary>
        /// Child presenters, created in the constructor with this element as the collection's
        /// owner.
        /// </summary>
        private ChartElementCollection children;
        /// <summary>
        /// Last measured size in whole pixels, written by IChartElementPresenter.MeasureContent and
        /// by the Size setter.
        /// </summary>
        private Size size;

        /// <summary>
        /// StyleSheet currently applied; assigning a non-null sheet through Style applies it at
        /// once.
        /// </summary>
        private StyleSheet style;
        /// <summary>
        /// State manager resolved lazily by InitializeStateManager, with the attachment data its
        /// AttachToItem call returned so the same data can be passed to Detach later.
        /// </summary>
        private ItemStateManagerBase stateManager;
        private StateManagerAttachmentData stateManagerAttachmentData;

        #endregion

        /// <summary>
        /// Chart model node this presenter draws; OnAttached sets its presenter field to this
        /// instance so the model can call back through IChartElementPresenter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal abstract Telerik.Charting.ChartElement Element
        {
            get;
        }

        /// <summary>
        /// Registers a UIChartElementStateManagerFactory for UIChartElement once per app domain,
        /// before any instance exists, so InitializeStateManager can look a factory up for these
        /// types.
        /// </summary>
        static UIChartElement()
        {
            ItemStateManagerFactoryRegistry.AddStateManagerFactory(
                new UIChartElementStateManagerFactory(), typeof(UIChartElement));
        }

        /// <summary>
        /// Explicit theme role; while null or empty, ThemeRole falls back to the name of
        /// GetThemeEffectiveType.
        /// </summary>
        private string themeRole = "";

        #region Constructors

        /// <summary>
        /// Creates the owned child collection, seeds VisualState with the runtime type name so
        /// style matching works before any state is built, and overrides the defaults for this
        /// type: both gradient styles become Solid and BorderWidth stays 1.
        /// </summary>
        public UIChartElement()
        {
            this.children = new ChartElementCollection(this);
            this.SetValue(VisualStateProperty, this.GetType().Name);
            this.SetDefaultValueOverride(GradientStyleProperty, GradientStyles.Solid);
            this.SetDefaultValueOverride(BorderGradientStyleProperty, GradientStyles.Solid);
            this.SetDefaultValueOverride(BorderWidthProperty, 1f);
        }
        #endregion

        /// <summary>
        /// Reads the design-mode flag of the control that hosts the view. It needs View to be
        /// non-null and View.Owner.Control to be a RadControl, or the cast or the member access
        /// throws.
        /// </summary>
        private bool isDesignMode
        {
            get
            {
                return ((RadControl)this.View.Owner.Control).IsDesignMode;
            }
        }

        /// <summary>
        /// Resolves a property value with style freshness and ancestor precedence. A Style-sourced
        /// value stamped with an older style version is reset first, so a rebuilt theme is not
        /// shadowed by stale values. When the own source ranks at or below Style, the walk up the
        /// IStylableNode chain looks for an ancestor whose source ranks above both; on a hit, the
        /// immediate Parent's GetValue is returned, and that call repeats the same search one level
        /// higher. Every IStylableNode in the chain must also be a RadObject.
        /// </summary>
        public override object GetValue(RadProperty property)
        {
            RadPropertyValue entry = this.PropertyValues.GetEntry(property, true);
            // Version of the nearest RadElement tree above this element, or 0 when there is none;
            // compared with the version recorded by AddStylePropertySetting.
            int styleVersion = this.GetStyleVersion();
            ValueSource source = this.GetValueSource(property);
            if ((entry.StyleVersion != styleVersion) && (source == ValueSource.Style))
            {
                this.ResetValue(property, ValueResetFlags.Style);
            }
            if (source <= ValueSource.Style)
            {

                IStylableNode parent = this.Parent as IStylableNode;
                while (parent != null)
                {
                    RadObject parentObject = parent as RadObject;
                    // An ancestor counts only when its value comes from a source higher than this
                    // element's own and higher than Style, such as a local setting; a themed
                    // ancestor value never overrides this element's own style value.
                    if (parentObject.GetValueSource(property) > source && parentObject.GetValueSource(property) > ValueSource.Style)
                    {
                        return this.Parent.GetValue(property);
                    }
                    parent = parent.Parent;
                }
            }
            // No ancestor overrode the value, so the entry's own current value is returned, after
            // any stale style reset above.
            return entry.GetCurrentValue(true);
        }

        #region Public properties

        /// <summary>
        /// Logical parent in the chart tree. Assigning a new parent rebuilds VisualState, then
        /// walks up to the first ancestor RadElement that belongs to an element tree and asks that
        /// tree to theme this element once. Assigning the current parent does nothing, and
        /// assigning null only rebuilds VisualState.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual RadObject Parent
        {
            get { return this.parent; }
            set
            {
                if (this.parent == value)
                {
                    return;
                }
                this.parent = value;

                // Visual state is rebuilt before theming so the tree matches selectors against the
                // state that fits the new parent.
                this.BuildVisualState();

                IStylableNode par = parent as IStylableNode;
                while (par != null)
                {
                    RadElement element = par as RadElement;
                    if (element != null && element.ElementTree != null)
                    {
                        element.ElementTree.ApplyThemeToElement(this);
                        // Theming stops at the first ancestor that has an element tree; the
                        // ThemeRole setter instead visits every such ancestor.
                        return;
                    }
                    par = par.Parent;
                }
            }
        }

        /// <summary>
        /// Depth counted through UIChartElement ancestors only; the walk stops at the first parent
        /// that is not a UIChartElement. Example: parent is a UIChartElement whose parent is the
        /// ChartView gives 1.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int Level
        {
            get
            {
                int level = 0;

                UIChartElement element = this.Parent as UIChartElement;
                while (element != null)
                {
                    // Once more than Int16.MaxValue (32767) levels have been counted, the getter
                    // throws OverflowException, so a parent chain that loops back on itself ends
                    // in an exception and not an endless loop.
                    if (level > Int16.MaxValue)
                    {
                        throw new OverflowException(string.Format("UIChartElement can contains {0} level of items.", Int16.MaxValue));
                    }
                    level++;
                    element = element.Parent as UIChartElement;
                }
                return level;
            }
        }

        /// <summary>
        /// Child presenters. The setter is internal so only code in this assembly can swap in a
        /// whole collection; ChildrenHierarchy and IStylableNode.Children cast each item to
        /// UIChartElement.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ChartElementCollection Children
        {
            get
            {
                return this.children;
            }
            internal set
            {
                this.children = value;
            }
        }

        /// <summary>
        /// Read-only here; the value changes only through IsMouseDownProperty, and BuildVisualState
        /// reads it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsMouseDown
        {
            get
            {
                return (bool)this.GetValue(IsMouseDownProperty);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsMouseOver
        {
            get
            {
                return (bool)this.GetValue(IsMouseOverProperty);
            }
        }

        /// <summary>
        /// Returns the first ChartView found while walking up the IStylableNode parents and caches
        /// it. When none is found the field stays null, so each later read walks the chain again,
        /// and IsAttached stays false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ChartView View
        {
            get
            {
                if (this.view == null)
                {

                    IStylableNode par = this.parent as IStylableNode;
                    while (par != null)
                    {
                        if (par is ChartView)
                        {
                            this.view = (ChartView)par;
                            break;
                        }
                        par = par.Parent;
                    }
                }
                return this.view;
            }
        }

        /// <summary>
        /// Visibility stored in IsVisibleProperty; overrides may add behavior around the stored
        /// value.
        /// </summary>
        [Category(RadDesignCategory.BehaviorCategory)]
        [RadPropertyDefaultValue("IsVisible", typeof(UIChartElement))]
        public virtual bool IsVisible
        {
            get
            {
                return (bool)GetValue(UIChartElement.IsVisibleProperty);
            }
            set
            {
                SetValue(UIChartElement.IsVisibleProperty, value);
            }
        }

        /// <summary>
        /// Text color stored in ForeColorProperty; the border color that border painting sees is
        /// BorderColor, returned as IBorderElement.ForeColor.
        /// </summary>
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [Category(RadDesignCategory.AppearanceCategory)]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [RadPropertyDefaultValue("ForeColor", typeof(UIChartElement))]
        public Color ForeColor
        {
            get
            {
                return (Color)GetValue(UIChartElement.ForeColorProperty);
            }
            set
            {
                SetValue(UIChartElement.ForeColorProperty, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("Font", typeof(UIChartElement))]
        public Font Font
        {
            get
            {
                return (Font)GetValue(UIChartElement.FontProperty);
            }
            set
            {
                SetValue(UIChartElement.FontProperty, value);
            }
        }

        /// <summary>
        /// Main fill color; the designer uses the Rad color editor and converter for it.
        /// </summary>
        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BackColor", typeof(UIChartElement))]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        public Color BackColor
        {
            get
            {
                return (Color)this.GetValue(BackColorProperty);
            }
            set
            {
                this.SetValue(BackColorProperty, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [RadPropertyDefaultValue("BackColor2", typeof(UIChartElement))]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        public Color BackColor2
        {
            get
            {
                return (Color)this.GetValue(BackColor2Property);
            }
            set
            {
                this.SetValue(BackColor2Property, value);
            }
        }

        [RadPropertyDefaultValue("BackColor3", typeof(UIChartElement))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Category(RadDesignCategory.AppearanceCategory)]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        public Color BackColor3
        {
            get
            {
                return (Color)this.GetValue(BackColor3Property);
            }
            set
            {
                this.SetValue(BackColor3Property, value);
            }
        }

        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [RadPropertyDefaultValue("BackColor4", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        [TypeConverter(typeof(RadColorEditorConverter))]
        public Color BackColor4
        {
            get
            {
                return (Color)this.GetValue(BackColor4Property);
            }
            set
            {
                this.SetValue(BackColor4Property, value);
            }
        }

        /// <summary>
        /// Reads Solid unless a theme or caller sets it, because of the constructor's default
        /// override.
        /// </summary>
        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("GradientStyle", typeof(UIChartElement))]
        public GradientStyles GradientStyle
        {
            get
            {
                return (GradientStyles)this.GetValue(GradientStyleProperty);
            }
            set
            {
                this.SetValue(GradientStyleProperty, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("GradientAngle", typeof(UIChartElement))]
        public float GradientAngle
        {
            get
            {
                return (float)this.GetValue(GradientAngleProperty);
            }
            set
            {
                this.SetValue(GradientAngleProperty, value);
            }
        }

        [RadPropertyDefaultValue("GradientPercentage", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public float GradientPercentage
        {
            get
            {
                return (float)this.GetValue(GradientPercentageProperty);
            }
            set
            {
                this.SetValue(GradientPercentageProperty, value);
            }
        }

        [RadPropertyDefaultValue("GradientPercentage2", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public float GradientPercentage2
        {
            get
            {
                return (float)this.GetValue(GradientPercentage2Property);
            }
            set
            {
                this.SetValue(GradientPercentage2Property, value);
            }
        }

        /// <summary>
        /// Count of fill colors used; BackColor3 and BackColor4 only matter when this is 3 or 4.
        /// </summary>
        [RadPropertyDefaultValue("NumberOfColors", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public int NumberOfColors
        {
            get
            {
                return (int)this.GetValue(NumberOfColorsProperty);
            }
            set
            {
                this.SetValue(NumberOfColorsProperty, value);
            }
        }

        [RadPropertyDefaultValue("BorderLeftColor", typeof(UIChartElement))]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public Color BorderLeftColor
        {
            get
            {
                return (Color)this.GetValue(BorderLeftColorProperty);
            }
            set
            {
                this.SetValue(BorderLeftColorProperty, value);
            }
        }

        [RadPropertyDefaultValue("BorderTopColor", typeof(UIChartElement))]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public Color BorderTopColor
        {
            get
            {
                return (Color)GetValue(BorderTopColorProperty);
            }
            set
            {
                this.SetValue(BorderTopColorProperty, value);
            }
        }

        [RadPropertyDefaultValue("BorderRightColor", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        public Color BorderRightColor
        {
            get
            {
                return (Color)GetValue(BorderRightColorProperty);
            }
            set
            {
                this.SetValue(BorderRightColorProperty, value);
            }
        }

        [RadPropertyDefaultValue("BorderBottomColor", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        public Color BorderBottomColor
        {
            get
            {
                return (Color)this.GetValue(BorderBottomColorProperty);
            }
            set
            {
                this.SetValue(BorderBottomColorProperty, value);
            }
        }

        [RadPropertyDefaultValue("BorderLeftShadowColor", typeof(UIChartElement))]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public Color BorderLeftShadowColor
        {
            get
            {
                return (Color)this.GetValue(BorderLeftShadowColorProperty);
            }
            set
            {
                this.SetValue(BorderLeftShadowColorProperty, value);
            }
        }
        
        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderTopShadowColor", typeof(UIChartElement))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        public Color BorderTopShadowColor
        {
            get
            {
                return (Color)this.GetValue(BorderTopShadowColorProperty);
            }
            set
            {
                this.SetValue(BorderTopShadowColorProperty, value);
            }
        }

        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderRightShadowColor", typeof(UIChartElement))]
        public Color BorderRightShadowColor
        {
            get
            {
                return (Color)this.GetValue(BorderRightShadowColorProperty);
            }
            set
            {
                this.SetValue(BorderRightShadowColorProperty, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderBottomShadowColor", typeof(UIChartElement))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        public Color BorderBottomShadowColor
        {
            get
            {
                return (Color)this.GetValue(BorderBottomShadowColorProperty);
            }
            set
            {
                this.SetValue(BorderBottomShadowColorProperty, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderBoxStyle", typeof(UIChartElement))]
        public BorderBoxStyle BorderBoxStyle
        {
            get
            {
                return (BorderBoxStyle)this.GetValue(BorderBoxStyleProperty);
            }
            set
            {
                this.SetValue(BorderBoxStyleProperty, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderDrawMode", typeof(UIChartElement))]
        public BorderDrawModes BorderDrawMode
        {
            get
            {
                return (BorderDrawModes)this.GetValue(BorderDrawModeProperty);
            }
            set
            {
                this.SetValue(BorderDrawModeProperty, value);
            }
        }

        /// <summary>
        /// BorderWidth used in SingleBorder mode.
        /// </summary>
        [RadPropertyDefaultValue("BorderWidth", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public float BorderWidth
        {
            get
            {
                return (float)GetValue(BorderWidthProperty);
            }
            // A negative value is rejected, after a warning box, only when the element has a View
            // and the hosting RadControl is in design mode; in every other case the value is
            // stored as given, including negative ones.
            set
            {
                if (value < 0)
                {
                    if (this.View != null)
                    {
                        // The design-mode check runs only after View is known to be non-null,
                        // because isDesignMode reads View.Owner.Control.
                        if (this.isDesignMode)
                        {
                            MessageBox.Show("LineWidth must be greater or equal to 0", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }
             
                    this.SetValue(BorderWidthProperty, value);
            }
        }

        [RadPropertyDefaultValue("BorderLeftWidth", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public float BorderLeftWidth
        {
            get
            {
                return (float)GetValue(BorderLeftWidthProperty);
            }
            set
            {
                this.SetValue(BorderLeftWidthProperty, value);
            }
        }

        [RadPropertyDefaultValue("BorderTopWidth", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public float BorderTopWidth
        {
            get
            {
                return (float)GetValue(BorderTopWidthProperty);
            }
            set
            {
                this.SetValue(BorderTopWidthProperty, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderRightWidth", typeof(UIChartElement))]
        public float BorderRightWidth
        {
            get
            {
                return (float)GetValue(BorderRightWidthProperty);
            }
            set
            {
                this.SetValue(BorderRightWidthProperty, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderBottomWidth", typeof(UIChartElement))]
        public float BorderBottomWidth
        {
            get
            {
                return (float)GetValue(BorderBottomWidthProperty);
            }
            set
            {
                this.SetValue(BorderBottomWidthProperty, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderGradientAngle", typeof(UIChartElement))]
        public float BorderGradientAngle
        {
            get
            {
                return (float)GetValue(BorderGradientAngleProperty);
            }
            set
            {
                this.SetValue(BorderGradientAngleProperty, value);
            }
        }

        [RadPropertyDefaultValue("BorderGradientStyle", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public GradientStyles BorderGradientStyle
        {
            get
            {
                return (GradientStyles)this.GetValue(BorderGradientStyleProperty);
            }
            set
            {
                this.SetValue(BorderGradientStyleProperty, value);
            }
        }

        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderColor", typeof(UIChartElement))]
        public Color BorderColor
        {
            get
            {
                return (Color)GetValue(BorderColorProperty);
            }
            set
            {
                this.SetValue(BorderColorProperty, value);
            }
        }

        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderColor2", typeof(UIChartElement))]
        public Color BorderColor2
        {
            get
            {
                return (Color)this.GetValue(BorderColor2Property);
            }
            set
            {
                this.SetValue(BorderColor2Property, value);
            }
        }

        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderColor3", typeof(UIChartElement))]
        public Color BorderColor3
        {
            get
            {
                return (Color)this.GetValue(BorderColor3Property);
            }
            set
            {
                this.SetValue(BorderColor3Property, value);
            }
        }

        [TypeConverter(typeof(RadColorEditorConverter))]
        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderColor4", typeof(UIChartElement))]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        public Color BorderColor4
        {
            get
            {
                return (Color)this.GetValue(BorderColor4Property);
            }
            set
            {
                this.SetValue(BorderColor4Property, value);
            }
        }

        [TypeConverter(typeof(RadColorEditorConverter))]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [RadPropertyDefaultValue("BorderInnerColor", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public Color BorderInnerColor
        {
            get
            {
                return (Color)this.GetValue(BorderInnerColorProperty);
            }
            set
            {
                this.SetValue(BorderInnerColorProperty, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [RadPropertyDefaultValue("BorderInnerColor2", typeof(UIChartElement))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        public Color BorderInnerColor2
        {
            get
            {
                return (Color)this.GetValue(BorderInnerColor2Property);
            }
            set
            {
                this.SetValue(BorderInnerColor2Property, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [RadPropertyDefaultValue("BorderInnerColor3", typeof(UIChartElement))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        public Color BorderInnerColor3
        {
            get
            {
                return (Color)this.GetValue(BorderInnerColor3Property);
            }
            set
            {
                this.SetValue(BorderInnerColor3Property, value);
            }
        }

        [Editor(typeof(RadColorEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RadColorEditorConverter))]
        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderInnerColor4", typeof(UIChartElement))]
        public Color BorderInnerColor4
        {
            get
            {
                return (Color)this.GetValue(BorderInnerColor4Property);
            }
            set
            {
                this.SetValue(BorderInnerColor4Property, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderDashStyle", typeof(UIChartElement))]
        public DashStyle BorderDashStyle
        {
            get
            {
                return (DashStyle)this.GetValue(BorderDashStyleProperty);
            }
            set
            {
                this.SetValue(BorderDashStyleProperty, value);
            }
        }

        /// <summary>
        /// Custom dash pattern as an array of dash and gap lengths.
        /// </summary>
        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("BorderDashPattern", typeof(UIChartElement))]
        public float[] BorderDashPattern
        {
            get
            {
                return (float[])this.GetValue(BorderDashPatternProperty);
            }
            set
            {
                this.SetValue(BorderDashPatternProperty, value);
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [Browsable(true)]
        [RadPropertyDefaultValue("BorderCornerRadius", typeof(UIChartElement))]
        public int BorderCornerRadius
        {
            get
            {
                return (int) this.GetValue(BorderCornerRadiusProperty);
            }
            set
            {
                this.SetValue(BorderCornerRadiusProperty, value);
            }
        }

        /// <summary>
        /// Plain field, not a RadProperty, so themes and GetValue never touch it. MeasureContent
        /// overwrites it on each measurement, so a value set here lasts only until the next
        /// measure.
        /// </summary>
        [Category(RadDesignCategory.LayoutCategory)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        public virtual Size Size
        {
            get { return this.size; }
            set
            {
                size = value;
            }
        }

        [Category(RadDesignCategory.AppearanceCategory)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [TypeConverter(typeof(ElementShapeConverter))]
        [RadPropertyDefaultValue("Shape", typeof(UIChartElement))]
        public ElementShape Shape
        {
            get
            {
                return (ElementShape)this.GetValue(ShapeProperty);
            }
            set
            {
                this.SetValue(ShapeProperty, value);
            }
        }

        /// <summary>
        /// Shown only in the theme designer (VsbBrowsable) and hidden from the regular property
        /// grid and from serialization.
        /// </summary>
        [VsbBrowsable(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RadImageShape BackgroundShape
        {
            get
            {
                return (RadImageShape) this.GetValue(BackgroundShapeProperty);
            }
            set
            {
                this.SetValue(BackgroundShapeProperty, value);
            }
        }

        [RadPropertyDefaultValue("Padding", typeof(UIChartElement))]
        [Category(RadDesignCategory.AppearanceCategory)]
        public Padding Padding
        {
            get
            {
                return (Padding)GetValue(PaddingProperty);
            }
            set
            {
                SetValue(PaddingProperty, value);
            }
        }

        /// <summary>
        /// Antialiasing mode used for drawing, shared with IBorderElement.SmoothingMode.
        /// </summary>
        [Category(RadDesignCategory.AppearanceCategory)]
        [RadPropertyDefaultValue("SmoothingMode", typeof(UIChartElement))]
        public SmoothingMode SmoothingMode
        {
            get
            {
                return (SmoothingMode)this.GetValue(SmoothingModeProperty);
            }
            set
            {
                this.SetValue(SmoothingModeProperty, value);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Public entry for attaching under a parent presenter; the work is in the virtual
        /// OnAttached so derived types can add steps.
        /// </summary>
        public void Attach(UIChartElement parent)
        {
            this.OnAttached(parent);
        }

        /// <summary>
        /// Public entry for detaching; the work is in the virtual OnDettached.
        /// </summary>
        public void Dettach()
        {
            this.OnDettached();
        }

        /// <summary>
        /// True when a ChartView can be found above this element. Refresh, Invalidate and the
        /// presenter callbacks test this first, and reading it also fills the view cache they then
        /// use.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsAttached
        {
            get
            {
                return this.View != null;
            }
        }

        /// <summary>
        /// Links the model element back to this presenter and sets the parent field directly, so no
        /// visual state rebuild or theme application happens here. The view cache is cleared so the
        /// next View read searches the new chain. Derived overrides should call this base so
        /// Element.presenter stays set.
        /// </summary>
        protected virtual void OnAttached(UIChartElement parent)
        {
            this.Element.presenter = this;
            this.parent = parent;
            this.view = null;
        }

        /// <summary>
        /// Clears the view cache before the parent, so IsAttached reads false afterwards and
        /// refresh requests stop reaching the old view.
        /// </summary>
        protected virtual void OnDettached()
        {
            this.view = null;
            this.parent = null;
        }

        /// <summary>
        /// A VisualState change, which BuildVisualState and InitializeStateManager cause,
        /// re-applies the current StyleSheet and asks the view to redraw this element. The base
        /// handler runs last, after the style has been applied.
        /// </summary>
        protected override void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            if (e.Property == VisualStateProperty)
            {
                if (this.Style != null)
                {
                    this.Style.Apply(this, false);
                }
                this.Invalidate();
            }
           
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Asks the owning view to refresh this element with the flag set to true. Invalidate
        /// passes false for the same call; both do nothing when the element is not attached.
        /// </summary>
        public virtual void Refresh()
        {
            if (this.IsAttached)
            {
                // Uses the field, which the IsAttached check has just filled through View.
                this.view.PerformRefresh(this, true);
            }
        }
        public virtual void Invalidate()
        {
            if (this.IsAttached)
            {
                this.view.PerformRefresh(this, false);
            }
        }

        /// <summary>
        /// Hook for derived presenters to measure their content; the base reports an empty size.
        /// </summary>
        protected virtual RadSize MeasureContentOverride(ChartNode owner, object content)
        {
            return RadSize.Empty;
        }
        #endregion

        #region IChartElementPresenter Members

        /// <summary>
        /// Refreshes the presenter of the given node, not this element. When that presenter is not
        /// a UIChartElement, the cast yields null and null is passed on to PerformRefresh.
        /// </summary>
        void IChartElementPresenter.RefreshNode(ChartNode node)
        {
            if (this.IsAttached)
            {
                this.view.PerformRefresh(node.Presenter as UIChartElement, false);
            }
        }

        /// <summary>
        /// Called by the chart model to measure content. Null content resets Size to empty without
        /// calling the override. Otherwise the override's size is returned unchanged, while Size
        /// stores it rounded to whole pixels away from zero: 12.5 by 7.4 becomes 13 by 7.
        /// </summary>
        RadSize IChartElementPresenter.MeasureContent(ChartNode owner, object content)
        {
            if (content == null)
            {
                this.size = Size.Empty;
                return RadSize.Empty;
            }

            RadSize innerContenSize = this.MeasureContentOverride(owner, content);
            this.size = new Size(
                (int)Math.Round(innerContenSize.Width, MidpointRounding.AwayFromZero),
                (int)Math.Round(innerContenSize.Height, MidpointRounding.AwayFromZero));

            return innerContenSize;
        }

        /// <summary>
        /// A palette change is handled as a plain redraw of this element (flag false), the same as
        /// Invalidate.
        /// </summary>
        void IChartElementPresenter.InvalidatePalette()
        {
            if (this.IsAttached)
            {
                this.view.PerformRefresh(this, false);
            }
        }

        #endregion

        #region IBorderElement Members
        /// <summary>
        /// Border painting sees BorderColor as its foreground color; the next three members map
        /// ForeColor2 to 4 to BorderColor2 to 4.
        /// </summary>
        Color IBorderElement.ForeColor
        {
            get { return BorderColor; }
        }
        Color IBorderElement.ForeColor2
        {
            get { return BorderColor2; }
        }
        Color IBorderElement.ForeColor3
        {
            get { return BorderColor3; }
        }
        Color IBorderElement.ForeColor4
        {
            get { return BorderColor4; }
        }
        /// <summary>
        /// Inner border colors map to BorderInnerColor through BorderInnerColor4.
        /// </summary>
        Color IBorderElement.InnerColor
        {
            get { return BorderInnerColor; }
        }
        Color IBorderElement.InnerColor2
        {
            get { return BorderInnerColor2; }
        }
        Color IBorderElement.InnerColor3
        {
            get { return BorderInnerColor3; }
        }
        Color IBorderElement.InnerColor4
        {
            get { return BorderInnerColor4; }
        }
        Telerik.WinControls.BorderBoxStyle IBorderElement.BoxStyle
        {
            get { return this.BorderBoxStyle; }
        }
        /// <summary>
        /// Border painting uses the border gradient settings, not the fill ones:
        /// BorderGradientStyle here and BorderGradientAngle below.
        /// </summary>
        GradientStyles IBorderElement.GradientStyle
        {
            get { return BorderGradientStyle; }
        }
        float IBorderElement.GradientAngle
        {
            get { return BorderGradientAngle; }
        }

    
        /// <summary>
        /// Reads and writes the same SmoothingModeProperty as the public SmoothingMode.
        /// </summary>
        System.Drawing.Drawing2D.SmoothingMode IBorderElement.SmoothingMode
        {
            get
            {
                return this.SmoothingMode;
            }
            set
            {
                this.SmoothingMode = value;
            }
        }
      
        #endregion

        #region IBoxStyle Members

        /// <summary>
        /// IBoxStyle getters return the per-side Border*Color and Border*ShadowColor properties.
        /// </summary>
        Color IBoxStyle.LeftColor
        {
            get
            {
                return this.BorderLeftColor;
            }
            set
            {
            }
        }

        Color IBoxStyle.LeftShadowColor
        {
            get
            {
                return this.BorderLeftShadowColor;
            }
            set
            {
               
            }
        }

        Color IBoxStyle.TopColor
        {
            get
            {
                return this.BorderTopColor;
            }
            set
            {
              
            }
        }

        Color IBoxStyle.TopShadowColor
        {
            get
            {
                return this.BorderTopShadowColor;
            }
            set
            {
                
            }
        }

        Color IBoxStyle.RightColor
        {
            get
            {
                return this.BorderRightColor;
            }
            set
            {
                
            }
        }

        Color IBoxStyle.RightShadowColor
        {
            get
            {
                return this.BorderRightShadowColor;
            }
            set
            {
               
            }
        }

        Color IBoxStyle.BottomColor
        {
            get
            {
                return this.BorderBottomColor;
            }
            set
            {
                
            }
        }

        Color IBoxStyle.BottomShadowColor
        {
            get
            {
                return this.BorderBottomShadowColor;
            }
            set
            {
              
            }
        }
        #endregion

        #region IBoxElement Members

        /// <summary>
        /// IBoxElement getters return BorderWidth and the per-side widths.
        /// </summary>
        float IBoxElement.Width
        {
            get
            {
                return this.BorderWidth;
            }
            set
            {
                
            }
        }

        float IBoxElement.LeftWidth
        {
            get
            {
                return this.BorderLeftWidth;
            }
            set
            {
               
            }
        }

        float IBoxElement.TopWidth
        {
            get
            {
                return this.BorderTopWidth;
            }
            set
            {
               
            }
        }

        float IBoxElement.RightWidth
        {
            get
            {
                return this.BorderRightWidth;
            }
            set
            {
               
            }
        }

        float IBoxElement.BottomWidth
        {
            get
            {
                return this.BorderBottomWidth;
            }
            set
            {
               
            }
        }

        /// <summary>
        /// Offset of the content from the outer edge. In SingleBorder mode both parts equal
        /// BorderWidth; otherwise they are the left and top widths. Example: left 2 and top 3 give
        /// (2, 3).
        /// </summary>
        SizeF IBoxElement.Offset
        {
            get
            {
                if (this.BorderBoxStyle == BorderBoxStyle.SingleBorder)
                {
                    return new SizeF(this.BorderWidth, this.BorderWidth);
                }
                else
                {
                    return new SizeF(this.BorderLeftWidth, this.BorderTopWidth);
                }
            }
        }

        /// <summary>
        /// Total border thickness, combining the HorizontalWidth and VerticalWidth results through
        /// the interface.
        /// </summary>
        SizeF IBoxElement.BorderSize
        {
            get
            {
                IBoxElement element = (IBoxElement) this;
                return new SizeF(element.HorizontalWidth, element.VerticalWidth);
            }
        }

        /// <summary>
        /// Border space taken across the width. SingleBorder counts BorderWidth on both sides, so
        /// 1.5 gives 3; other box styles add the left and right widths, so 1 and 2 give 3.
        /// </summary>
        float IBoxElement.HorizontalWidth
        {
            get
            {
                if (this.BorderBoxStyle == BorderBoxStyle.SingleBorder)
                {
                    return 2 * this.BorderWidth;
                }
                else
                {
                    return this.BorderLeftWidth + this.BorderRightWidth;
                }
            }
        }

        /// <summary>
        /// Same rule as HorizontalWidth, for the top and bottom: twice BorderWidth in SingleBorder
        /// mode, or BorderTopWidth plus BorderBottomWidth otherwise.
        /// </summary>
        float IBoxElement.VerticalWidth
        {
            get
            {
                if (this.BorderBoxStyle == BorderBoxStyle.SingleBorder)
                {
                    return 2 * this.BorderWidth;
                }
                else
                {
                    return this.BorderTopWidth + this.BorderBottomWidth;
                }
            }
        }

        #endregion

        #region IShapedElement Members

        /// <summary>
        /// Returns the Shape property value, including any value set by a theme.
        /// </summary>
        public ElementShape GetCurrentShape()
        {
            return this.Shape;
        }
        #endregion
        #region IStylableElement Members

        /// <summary>
        /// Style class read through the property system; this type has no setter for it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Class
        {
            get
            {
                return (string)this.GetValue(ClassProperty);
            }
        }

        /// <summary>
        /// State string used to match theme selectors. Setting it fires OnPropertyChanged, which
        /// re-applies Style and invalidates.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual string VisualState
        {
            get 
            { 
                return (string)GetValue(VisualStateProperty); 
            }
            set 
            { 
                SetValue(VisualStateProperty, value); 
            }
        }

        /// <summary>
        /// Theme role used as the base of the visual state. When no role is set, the name of
        /// GetThemeEffectiveType is used, so a derived type can change its default role by
        /// overriding that method.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual string ThemeRole
        {
            get
            {
                if (String.IsNullOrEmpty(this.themeRole))
                {
                    return ((IStylableNode)this).GetThemeEffectiveType().Name;
                }
                else
                {
                    return this.themeRole;
                }
            }
            // Stores the role, then drops the current StyleSheet: Style is set to null, which
            // applies nothing. It rebuilds VisualState with the new role and asks every ancestor
            // that belongs to an element tree to theme the element again. Unlike the Parent
            // setter, the walk does not stop at the first such ancestor.
            set
            {
                this.themeRole = value;
                this.Style = null;
                this.BuildVisualState();
                IStylableNode par = this.Parent as IStylableNode;
                while (par != null)
                {
                    RadElement element = par as RadElement;
                    if (element != null && element.ElementTree != null)
                    {
                        element.ElementTree.ApplyThemeToElement(this, false);
                    }
                    par = par.Parent;
                }
            }
        }

        /// <summary>
        /// All descendants in depth-first pre-order: each child comes before its own descendants.
        /// Children A (which holds B) and C give A, B, C. Each child must be a UIChartElement or
        /// the foreach cast throws.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IEnumerable<RadObject> ChildrenHierarchy
        {
            get
            {
                foreach (UIChartElement element in this.Children)
                {
                    yield return element;
                    foreach (RadObject descendant in element.ChildrenHierarchy)
                    {
                        yield return descendant;
                    }
                }
            }
        }

        /// <summary>
        /// Direct children only, as the styling system sees them; deeper levels come from each
        /// child's own Children.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        IEnumerable<RadObject> IStylableNode.Children
        {
            get
            {
                foreach (UIChartElement element in this.Children)
                {
                    yield return element;
                }
            }
        }

        /// <summary>
        /// Type whose name becomes the default ThemeRole and whose state manager factory
        /// InitializeStateManager looks up; the base returns the runtime type.
        /// </summary>
        public virtual Type GetThemeEffectiveType()
        {
            return this.GetType();
        }

        /// <summary>
        /// Parent as the styling system sees it; null when the parent is not an IStylableNode,
        /// which also ends every upward walk in this class.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        IStylableNode IStylableNode.Parent
        {
            get
            {
                return this.parent as IStylableNode;
            }
        }

        /// <summary>
        /// Styling entry point for a settings group; it goes through the virtual
        /// ApplyStyleSettingsCore so derived types can replace how groups are applied.
        /// </summary>
        void IStylableNode.ApplySettings(PropertySettingGroup group)
        {
            this.ApplyStyleSettingsCore(group);
        }

        /// <summary>
        /// A null group is ignored; otherwise the group applies its settings to this element.
        /// </summary>
        protected virtual void ApplyStyleSettingsCore(PropertySettingGroup group)
        {
            if (group != null)
            {
                group.Apply(this);
            }
        }

        /// <summary>
        /// Assigning a different non-null sheet applies it at once through ApplyStyle; assigning
        /// null or the same sheet applies nothing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual StyleSheet Style
        {
            get
            {
                return this.style;
            }
            set
            {
                if (this.style != value)
                {
                    this.style = value;
                    if (this.style != null)
                    {
                        this.ApplyStyle();

                        ChartView currentView = this.View;
                        if (currentView == null && this.Parent is UIChartElement)
                        {
                            currentView = ((UIChartElement) this.Parent).View;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the current sheet to this element; the sheet's Apply receives false here, as it
        /// does in OnPropertyChanged.
        /// </summary>
        protected virtual void ApplyStyle()
        {
            if (this.style != null)
            {
                style.Apply(this, false);
            }
        }

        /// <summary>
        /// Builds the visual state from ThemeRole plus at most one suffix, mouse-down first. A role
        /// X with both flags set gives "X.IsMouseDown", with only the over flag "X.IsMouseOver",
        /// and with neither flag just "X". Assigning it fires the VisualState change handling.
        /// </summary>
        protected internal virtual void BuildVisualState()
        {
            string visualState = this.ThemeRole;

            if (this.IsMouseDown)
            {
                visualState += ".IsMouseDown";
            }
            else if (this.IsMouseOver)
            {
                visualState += ".IsMouseOver";
            }

            this.VisualState = visualState;
        }

        /// <summary>
        /// Reading creates the state manager on first use. Setting detaches the old manager with
        /// its saved attachment data before the new one is attached, so each manager's attachment
        /// data is kept for the matching Detach call.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual ItemStateManagerBase StateManager
        {
            get
            {
                this.InitializeStateManager();
                return this.stateManager;
            }
            set
            {
                if (this.stateManager != null)
                {
                    this.stateManager.Detach(this.stateManagerAttachmentData);
                }
                this.stateManager = value;
                if (this.stateManager != null)
                {
                    this.AttachStateManager();
                }
            }
        }

        private void AttachStateManager()
        {
            this.stateManagerAttachmentData = this.stateManager.AttachToItem(this);
        }

        /// <summary>
        /// Runs only while no manager exists. When a factory is registered for the theme type, its
        /// shared StateManagerInstance is attached and supplies the initial state; otherwise the
        /// plain ThemeRole is used. In both cases VisualState is then set, which triggers style
        /// application.
        /// </summary>
        private void InitializeStateManager()
        {
            if (this.stateManager == null)
            {
                ItemStateManagerFactoryBase stateManagerFactory = ItemStateManagerFactoryRegistry.GetStateManagerFactory(this.GetThemeEffectiveType(), true);
                string visualState = null;
                if (stateManagerFactory != null)
                {
                    this.stateManager = stateManagerFactory.StateManagerInstance;
                    this.stateManagerAttachmentData = this.stateManager.AttachToItem(this);
                    visualState = this.stateManager.GetInitialState(this);
                }
                else
                {
                    visualState = this.ThemeRole;
                }
                this.VisualState = visualState;
            }
        }

        /// <summary>
        /// Style version of the first ancestor RadElement that belongs to an element tree, or 0
        /// when there is none, for example before the element is attached. GetValue and
        /// AddStylePropertySetting both use it, so stamps and checks agree.
        /// </summary>
        private int GetStyleVersion()
        {
            int result = 0;
            var node = this.Parent as IStylableNode;
            while (node != null)
            {
                RadElement element = node as RadElement;
                if (element != null && element.ElementTree != null)
                {
                    result = element.ElementTree.StyleVersion;
                    break;
                }

                node = node.Parent;
            }

            return result;
        }

        /// <summary>
        /// Records the current style version on the property entry so GetValue can later detect and
        /// reset values from an outdated theme. Only settings with a null EndValue are written,
        /// with source Style; others report NotUpdated. The setting must be a PropertySetting or
        /// the cast throws.
        /// </summary>
        protected internal override ValueUpdateResult AddStylePropertySetting(IPropertySetting setting)
        {
            RadPropertyValue value = this.PropertyValues.GetEntry(setting.Property, true);
            value.SetStyleVersion(GetStyleVersion());
            if (((PropertySetting)setting).EndValue == null)
            {
                return this.SetValueCore(value, setting, null, ValueSource.Style);
            }
            return ValueUpdateResult.NotUpdated;
        }

        /// <summary>
        /// Applies a settings group where several repositories can take turns by index. Gradient
        /// repositories and border repositories are each picked by index modulo their count, while
        /// every other repository is always applied. The group's own property settings are applied
        /// last, from the end of the list to the start.
        /// </summary>
        protected virtual void ApplyStyleByIndex(PropertySettingGroup group, int index)
        {
            StyleRepository item = null;
            if (group.Repositories.Count > 1)
            {
                List<StyleRepository> gradientRepos = new List<StyleRepository>();
                List<StyleRepository> borderRepos = new List<StyleRepository>();
                List<StyleRepository> others = new List<StyleRepository>();

                foreach (StyleRepository repository in group.Repositories)
                {
                    // Repositories are sorted by their exact, case-sensitive ItemType text; any
                    // other type goes to the always-applied list.
                    if (repository.ItemType == "Gradient")
                    {
                        gradientRepos.Add(repository);
                    }
                    else if (repository.ItemType == "Border")
                    {
                        borderRepos.Add(repository);
                    }
                    else
                    {
                        others.Add(repository);
                    }
                }

                if (gradientRepos.Count > 0)
                {
                    // Same as index modulo the count for a non-negative index: index 5 with 3
                    // gradient repositories gives 5 - 3 * 1 = 2, the third one. Because C#
                    // division truncates, a negative index gives a negative position, so index
                    // must be zero or more.
                    int GradientsLength = index - gradientRepos.Count * (index / gradientRepos.Count);
                    this.ApplyRepository(gradientRepos[GradientsLength]);
                }

                if (borderRepos.Count > 0)
                {
                    int borderLength = index - borderRepos.Count * (index / borderRepos.Count);
                    this.ApplyRepository(borderRepos[borderLength]);
                }

                // Non-gradient, non-border repositories are applied after the indexed ones, so
                // they win where they set the same property.
                foreach (StyleRepository other in others)
                {
                    this.ApplyRepository(other);
                }
            }
            else if (group.Repositories.Count == 1)
            {
                // With exactly one repository no index rotation is needed, and it is applied
                // whatever its ItemType; with none, only the group's own settings below are
                // applied.
                item = group.Repositories[0];
            }
            if (item != null)
            {
                this.ApplyRepository(item);
            }
            // Walks from the last setting to the first, so when two settings target the same
            // property and each write replaces the last, the one earlier in the list is written
            // last and wins.
            for (int i = group.PropertySettings.Count - 1; i >= 0; i--)
            {
                PropertySetting setting = group.PropertySettings[i];
                setting.ApplyValue(this);
            }
        }

        /// <summary>
        /// Applies every setting of a repository to this element in the repository's order.
        /// </summary>
        private void ApplyRepository(StyleRepository repository)
        {
            foreach (PropertySetting setting in repository.Settings)
            {
                setting.ApplyValue(this);
            }
        }

        /// <summary>
        /// Always false for chart presenters.
        /// </summary>
        [Browsable(false)]
        public virtual bool FallbackToDefaultTheme
        {
            get
            {
                return false;
            }
        }        
        #endregion     
    }
}
