/*
 * Hosts one chart element in a Windows Forms control and exposes it through forwarding members:
 * most properties, methods and events pass straight to the chart element, its current View, that
 * view's Area or the element's Wrapper. The element is built in CreateChildItems and stored in
 * chartElement, so every forwarding member depends on that step having run. Printing goes through
 * ExportToImage: PrintPage renders the chart to an in-memory PNG sized to the printable page and
 * draws it on the page. ExportToImage lays out the title, legend and chart view into a bitmap by
 * hand, draws them, saves the bitmap, then calls the parameterless View.Layout.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.Design;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Paint;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Telerik.WinControls.UI 
{
    /// <summary>
    /// RadChartView is the main component of the charting library. It is the preferred tool to use to render Cartesian, Polar or Pie charts. See the RadChartView help topic for a list 
    /// of all available properties, methods and events. For more details for each charting element see the RadChartElement section. 
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    [Telerik.WinControls.Design.TelerikToolboxCategory("Data Controls")]
    [System.ComponentModel.Designer("Telerik.WinControls.UI.Design.RadChartViewDesigner, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e")]
    [ComplexBindingProperties("DataSource", "DataMember")]
    [LicenseProvider(typeof(Telerik.Licensing.TelerikLicenseProvider))]
    public class RadChartView : RadControl, IRangeSelectorControl, IPrintable
    {
        /// <summary>
        /// The single root chart element. It is assigned only in CreateChildItems and is null
        /// before then, so any member reached through ChartElement, View, Area or the events would
        /// throw NullReferenceException at that point.
        /// </summary>
        private RadChartElement chartElement;

        public RadChartView()
        {
            // The control grows or shrinks to fit its content when AutoSize is on; the AutoSize
            // override below forwards to the base property unchanged.
            this.SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
            // UserPaint with AllPaintingInWmPaint makes the control do all drawing, including the
            // background, in its own paint handler. OptimizedDoubleBuffer draws to an off-screen
            // buffer first. SupportsTransparentBackColor lets BackColor have an alpha below 255.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer,
                true);
            this.ElementTree.FallbackToControlDefault = true;
        }

        #region RadControl overrides

        protected override void OnLoad(Size desiredSize)
        {
            // Base loading runs first so the element tree is ready before capture and focus are
            // handed to the chart element.
            base.OnLoad(desiredSize);
            // Sets the chart element as the Behavior's ItemCapture.
            this.Behavior.ItemCapture = this.ChartElement;
            this.ChartElement.Focus();
            // Zoom, rotate and pan gestures are enabled only once the control has loaded, after
            // the chart element has received focus.
            this.EnableGesture(GestureType.Zoom);
            this.EnableGesture(GestureType.Rotate);
            this.EnableGesture(GestureType.Pan);
        }

        protected override void CreateChildItems(RadElement parent)
        {
            // The base items are created first; the chart element is then added to the same parent
            // after them.
            base.CreateChildItems(parent);
            // The only place chartElement is assigned. The factory is virtual, so a derived
            // control can supply its own element type here.
            this.chartElement = this.CreateChartElement();
            parent.Children.Add(this.chartElement);
        }

        /// <summary>
        /// Factory hook called from CreateChildItems. An override must return a non-null element,
        /// because the result is added to the tree and every forwarding member reads through it.
        /// </summary>
        protected virtual RadChartElement CreateChartElement()
        {
            return new RadChartElement();
        }

        /// <summary>
        /// Occurs when the theme has changed for the current control.
        /// </summary>
        protected override void OnThemeChanged()
        {
            base.OnThemeChanged();
            // Runs after the base theme handling. Area resolves through View, so only the current
            // view's area model is invalidated, with the ResetAxes flag.
            this.Area.AreaModel.InvalidateCore(ChartAreaInvalidateFlags.ResetAxes);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Hidden from the property grid and IntelliSense and never written by the designer; it
        /// just forwards to the base value.
        /// </summary>
        [Browsable(false)]
        [Category("Layout")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }

            set
            {
                base.AutoSize = value;
            }
        }

        protected override System.Drawing.Size DefaultSize
        {
            get
            {
                // The logical 480 by 320 default is passed through GetDpiScaledSize rather than
                // returned as is.
                return GetDpiScaledSize(new Size(480, 320));
            }
        }

        public RadChartElement ChartElement
        {
            get { return this.chartElement; }
        }

        public ChartView View
        {
            // Resolves to whichever view the chart element currently holds. Area, Series, Axes,
            // Annotations, Controllers, DataSource and the behaviour flags below all follow that
            // view.
            get { return this.chartElement.View; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartViewCollection Views
        {
            get { return this.chartElement.Views; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartArea Area
        {
            // Read through View each time, so it changes when the current view or its AreaType
            // changes.
            get { return this.View.Area; }
        }

        /// <summary>
        /// Designer-facing twin of Area. It is serialized (Visible) but hidden from IntelliSense,
        /// while Area itself is neither shown nor serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ChartArea AreaDesign
        {
            get
            {
                return this.View.AreaDesign;
            }
            set
            {
                // The view is updated first, then the legend is given the same area as its
                // provider, which keeps the legend tied to the area assigned here.
                this.View.AreaDesign = value;
                this.ChartElement.LegendElement.Provider = value;
            }
        }

        /// <summary>
        /// Gets or sets indicator that if set to true the view will allow the user to zoom and pan the chart.
        /// </summary>
        [Category("Behavior")]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool ShowPanZoom
        {
            get
            {
                return this.View.ShowPanZoom;
            }
            set
            {
                this.View.ShowPanZoom = value;
            }
        }

        [Category("Behavior")]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool ShowSmartLabels
        {
            get
            {
                return this.View.ShowSmartLabels;
            }
            set
            {
                this.View.ShowSmartLabels = value;
            }
        }

        [Category("Behavior")]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool ShowStillIndicators
        {
            get
            {
                return this.View.ShowStillIndicators;
            }
            set
            {
                this.View.ShowStillIndicators = value;
            }
        }

        /// <summary>
        /// Gets or sets which DrillNavigation mode to use.
        /// </summary>
        [Category("Behavior")]
        [Browsable(false)]
        [DefaultValue(DrillNavigationMode.Breadcrumb)]
        public DrillNavigationMode DrillNavigationMode
        {
            // Unlike the neighbouring behaviour flags, this one is stored on the chart element
            // rather than on the current view.
            get
            {
                return this.ChartElement.DrillNavigationMode;
            }
            set
            {
                this.ChartElement.DrillNavigationMode = value;
            }
        }

        /// <summary>
        /// Gets or sets an indicator that by hovering the mouse over a series, its data point mark is automatically displayed.
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool ShowTrackBall
        {
            get { return this.View.ShowTrackBall; }
            set { this.View.ShowTrackBall = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data point tool tips are enabled.
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool ShowToolTip
        {
            get { return this.View.ShowToolTip; }
            set { this.View.ShowToolTip = value; }
        }


        /// <summary>
        /// Gets or sets the selection mode of the chart. This setting determinates how the user can select chart points and series.
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        [DefaultValue(ChartSelectionMode.None)]
        public ChartSelectionMode SelectionMode
        {
            get { return this.View.SelectionMode; }
            set { this.View.SelectionMode = value; }
        }

        [Category("Chart")]
        [Browsable(true)]
        [DefaultValue(ChartAreaType.Cartesian)]
        public ChartAreaType AreaType
        {
            // Changing the area type changes which typed area GetArea returns, and therefore which
            // branch ShowGrid takes.
            get { return this.View.AreaType; }
            set { this.View.AreaType = value; }
        }

        /// <summary>
        /// Returns the current view's area cast to T. ShowGrid treats a null result as meaning the
        /// area is not of that type.
        /// </summary>
        public T GetArea<T>() where T : ChartArea { return this.View.GetArea<T>(); }
        
        /// <summary>
        /// The "as" cast yields null when the series at that index exists but is not a T. The index
        /// is passed straight to the Series indexer.
        /// </summary>
        public T GetSeries<T>(int index) where T : ChartSeries { return this.View.Series[index] as T; }

        /// <summary>
        /// Content serialization makes the designer write out the series in the collection rather
        /// than assign a new collection object.
        /// </summary>
        [Category("Chart")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("Telerik.WinControls.UI.Design.ChartSeriesCollectionEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        public ChartSeriesCollection Series
        {
            get { return this.View.Series; }
        }

        [Category("Chart")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartAnnotationCollection Annotations
        {
            get { return this.View.Annotations; }
        }

        /// <summary>
        /// Gets the axes collection of all series in combine with their spacing, offset and mode
        /// </summary>        
        [Category("Chart")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("Telerik.WinControls.UI.Design.ChartAxesCollectionEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        public ChartAxisCollection Axes
        {
            get { return this.View.Axes; }
        }

        /// <summary>
        /// Not shown in the property grid; the collection belongs to the current view.
        /// </summary>
        [Browsable(false)]
        public ChartViewControllerCollection Controllers
        {
            get { return this.View.Controllers; }
        }

        /// <summary>
        /// Gets or sets the data source that the ChartSeries is displaying data for.
        /// </summary>
        [Category("Data")]
        [Browsable(true)]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Gets or sets the data source that the ChartSeries is displaying data for.")]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            // Stored on the current view. UseDataSource below decides whether series adopt this
            // source.
            get { return this.View.DataSource; }
            set { this.View.DataSource = value; }
        }

        /// <summary>
        /// Gets or sets the name of the list or table in the data source for which the ChartSeries is displaying data. 
        /// </summary>
        [Category("Data")]
        [Browsable(false)]
        [DefaultValue("")]
        [Description("Gets or sets the name of the list or table in the data source for which the ChartSeries is displaying data. ")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", 
            typeof(System.Drawing.Design.UITypeEditor))]
        public string DataMember
        {
            get { return this.View.DataMember; }
            set { this.View.DataMember = value; }
        }

        [Category("Behavior")]
        [Browsable(false)]
        [DefaultValue(true)]
        [Description("Gets or sets a value indicating whether ToolTips are shown for the RadItem objects contained in the RadControl.")]
        public override bool ShowItemToolTips
        {
            get
            {
                // Backed by the Behavior object instead of the base property. The DefaultValue of
                // true states the designer's default.
                return this.Behavior.ShowItemToolTips;
            }
            set
            {
                this.Behavior.ShowItemToolTips = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether legend is shown.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Gets or sets a value indicating whether legend is shown.")]
        public bool ShowLegend
        {
            // Stored on the chart element. ExportToImage reads this flag to decide whether to
            // reserve space for the legend and paint it.
            get { return this.chartElement.ShowLegend; }
            set
            {
                this.chartElement.ShowLegend = value;
            }
        }

        /// <summary>
        /// Gets or sets the legend title.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("")]
        [Description("Gets or sets the legend title.")]
        public string LegendTitle
        {
            get { return this.chartElement.LegendElement.LegendTitle; }
            set
            {
                this.chartElement.LegendElement.LegendTitle = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether chart title is shown.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Gets or sets a value indicating whether chart title is shown.")]
        public bool ShowTitle
        {
            // ExportToImage reads this flag to decide whether to reserve a band for the title and
            // draw it.
            get { return this.chartElement.ShowTitle; }
            set
            {
                this.chartElement.ShowTitle = value;
            }
        }

        /// <summary>
        /// Gets or sets the chart title.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("")]
        [Description("Gets or sets the chart title.")]
        public string Title
        {
            // The title text lives on the TitleElement. ExportToImage measures this same string
            // with that element's font.
            get { return this.chartElement.TitleElement.Text; }
            set
            {
                this.chartElement.TitleElement.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether chart grid should be shown.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Gets or sets a value indicating whether chart grid should be shown.")]
        public bool ShowGrid
        {
            get
            {
                // A Cartesian area is checked first, then a Polar one. For any other area type the
                // getter returns false.
                CartesianArea area = this.GetArea<CartesianArea>();
                if (area != null)
                {
                    return area.ShowGrid;
                }
                PolarArea polarArea = this.GetArea<PolarArea>();
                if (polarArea != null)
                {
                    return polarArea.ShowGrid;
                }
                return false;
            }
            set
            {
                // Writes to whichever of the two typed areas the view has. For other area types
                // the value is dropped, so the getter keeps returning false.
                CartesianArea area = this.GetArea<CartesianArea>();
                if (area != null)
                {
                    area.ShowGrid = value;
                }
                PolarArea polarArea = this.GetArea<PolarArea>();
                if (polarArea != null)
                {
                    polarArea.ShowGrid = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether DrillNavigation is displayed.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Gets or sets a value indicating whether DrillNavigation is displayed.")]
        public bool ShowDrillNavigation
        {
            get
            {
                return this.chartElement.ShowDrillNavigation;
            }
            set
            {
                this.chartElement.ShowDrillNavigation = value;
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        [Description("Automatically setup DataSource of ChartSeries on attaching using this DataSource only when DataSource property of ChartSeries is null.")]
        public bool UseDataSource
        {
            // Forwards to the current view; see the Description attribute for when series pick up
            // this DataSource.
            get { return this.View.UseDataSource; }
            set { this.View.UseDataSource = value; }
        }

        #endregion

        #region Events

        public event DrillEventHandler Drill
        {
            // The add and remove accessors reach the same element: ChartElement and chartElement
            // are the same field. Both require the element to exist.
            add { this.ChartElement.Drill += value; }
            remove { this.chartElement.Drill -= value; }
        }

        public event ChartViewContextMenuOpeningEventHandler ContextMenuOpening
        {
            add { this.ChartElement.ContextMenuOpening += value; }
            remove { this.ChartElement.ContextMenuOpening -= value; }
        }

        public event ChartViewCreateRendererEventHandler CreateRenderer
        {
            add { this.ChartElement.CreateRenderer += value; }
            remove { this.chartElement.CreateRenderer -= value; }
        }

        public event ChartViewSelectedChangingEventHandler SelectedPointChanging
        {
            // The selection events hang off the element's Wrapper, not the element itself, so
            // handlers are attached there.
            add { this.ChartElement.Wrapper.SelectedPointChanging += value; }
            remove { this.ChartElement.Wrapper.SelectedPointChanging -= value; }
        }

        public event ChartViewSelectedChangedEventHandler SelectedPointChanged
        {
            add { this.ChartElement.Wrapper.SelectedPointChanged += value; }
            remove { this.ChartElement.Wrapper.SelectedPointChanged -= value; }
        }

        public event ChartViewLabelFormattingEventHandler LabelFormatting
        {
            add { this.ChartElement.LabelFormatting += value; }
            remove { this.ChartElement.LabelFormatting -= value; }
        }

        public event ChartViewCreatePointEventHandler CreatePoint
        {
            add { this.ChartElement.CreatePoint += value; }
            remove { this.ChartElement.CreatePoint -= value; }
        }

        public event ChartViewCreatePointElementEventHandler CreatePointElement
        {
            add { this.ChartElement.CreatePointElement += value; }
            remove { this.ChartElement.CreatePointElement -= value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Method to invoke zooming programmatically using zoom factor.
        /// </summary>
        /// <param name="horizontalScaleFactor">X scale factor</param>
        /// <param name="verticalScaleFactor">Y scale factor</param>
        public void Zoom(double horizontalScaleFactor, double verticalScaleFactor)
        {
            // Both factors are passed to the current view as given; no range check is done here.
            this.View.Zoom(horizontalScaleFactor, verticalScaleFactor);
        }

        /// <summary>
        /// Method to invoke panning programmatically using pan factor.
        /// </summary>
        /// <param name="x">Pan factor on X axis.</param>
        /// <param name="y">Pan factor on Y axis.</param>
        public void Pan(double x, double y)
        {
            this.View.Pan(x, y);
        }

        /// <summary>
        /// Refreshes all data binding and recreates all visual content.
        /// </summary>
        public override void Refresh()
        {
            // The base refresh runs first, then the current view is laid out again, so the visual
            // content is rebuilt from the view's present state.
            base.Refresh();
            this.chartElement.View.Layout();
        }

        /// <summary>
        /// Defers refresh of visual state.
        /// </summary>
        /// <returns></returns>
        public IDisposable DeferRefresh()
        {
            // Forwards to the current view; the returned object comes from it and should be
            // disposed to end the deferral.
            return this.chartElement.View.DeferRefresh();
        }

        /// <summary>
        /// Suspends visual refresh, this method can be nested so to resume the refresh
        /// an equal number of calls to ResumeRefresh must be performed.
        /// </summary>
        public void SuspendRefresh()
        {
            // Each call here must be matched by a ResumeRefresh call on the same view. Switching
            // views in between leaves the counts on different views.
            this.chartElement.View.SuspendRefresh();
        }

        /// <summary>
        /// Resumes visual refresh suspended by calls to <see cref="SuspendRefresh"/>.
        /// </summary>
        public void ResumeRefresh()
        {
            this.chartElement.View.ResumeRefresh();
        }

        public virtual bool DrillDown(DataPoint point)
        {
            // Virtual so a derived control can intercept drilling. The bool result comes from the
            // chart element unchanged.
            return this.chartElement.DrillDown(point);
        }

        public virtual bool DrillUp()
        {
            return this.chartElement.DrillUp();
        }

        public virtual bool DrillToTop()
        {
            return this.chartElement.DrillToTop();
        }

        public RadElement GetViewElement()
        {
            // Builds a new range-selector view element around the chart element on every call; it
            // does not cache one.
            return new RangeSelectorViewElement(this.chartElement);
        }
        #endregion

        #region IPrintable

        public int BeginPrint(RadPrintDocument sender, PrintEventArgs args)
        {
            // Returns the constant 1 whatever the document or arguments; PrintPage likewise
            // ignores pageNumber.
            return 1;
        }

        public bool EndPrint(RadPrintDocument sender, PrintEventArgs args)
        {
            return true;
        }

        /// <summary>
        /// Prints the whole chart as one image on the page. The printable area is the page bounds
        /// minus the margins, with the header and footer bands also removed vertically. Example:
        /// bounds 1100x850, margins 100 each, header 50, footer 50 give origin (100, 150), width
        /// 1100-200=900 and height 850-(50+50+100+100)=550. The chart is exported as a PNG of that
        /// size and drawn at that origin. It always returns false.
        /// </summary>
        public bool PrintPage(int pageNumber, RadPrintDocument sender, PrintPageEventArgs args)
        {
            Margins defaultMargins = sender.DefaultPageSettings.Margins;
            double xCoord = defaultMargins.Left;
            double yCoord = sender.HeaderHeight + defaultMargins.Top;

            double pageHeight = sender.DefaultPageSettings.Bounds.Height;
            // Height loses the header and footer as well as both margins; width loses only the
            // left and right margins.
            pageHeight = pageHeight - (sender.HeaderHeight + sender.FooterHeight + defaultMargins.Top + defaultMargins.Bottom);

            double pageWidth = sender.DefaultPageSettings.Bounds.Width;
            pageWidth = pageWidth - (defaultMargins.Left + defaultMargins.Right);

            MemoryStream stream = new MemoryStream();
            // The double values are truncated to int here. Export temporarily lays the view out at
            // this size and then calls the parameterless Layout.
            this.ExportToImage(stream, new Size((int)pageWidth, (int)pageHeight), ImageFormat.Png);

            // The image is decoded from the PNG bytes written just above and drawn with its
            // top-left corner at the margin and header offset.
            Image image = Image.FromStream(stream);
            args.Graphics.DrawImage(image, new Point((int)xCoord, (int)yCoord));
            stream.Dispose();

            return false;
        }

        public Form GetSettingsDialog(RadPrintDocument document)
        {
            // The dialog is themed like the control. The first page of its page view is removed
            // before the dialog is returned.
            PrintSettingsDialog dialog = new PrintSettingsDialog(document);
            dialog.ThemeName = this.ThemeName;
            dialog.PageView.Pages.RemoveAt(0);
            return dialog;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Positions a box the size of the measured text inside drawArea according to the
        /// alignment. Example: drawArea (0,0,600,40), text 100x20. TopCenter gives
        /// x=(600-100)/2=250, y=0. MiddleCenter gives (250,10). BottomRight gives (500,20). Values
        /// outside the nine named alignments fall back to the top-left placement.
        /// </summary>
        private RectangleF GetTitleDrawRectangle(RectangleF drawArea, SizeF textRect, ContentAlignment textAlignment)
        {
            switch (textAlignment)
            {
                case ContentAlignment.BottomCenter:       
                    return new RectangleF(new PointF(drawArea.X + ((drawArea.Width - textRect.Width) / 2), drawArea.Bottom - textRect.Height), textRect);                                   
                case ContentAlignment.BottomLeft:
                    return new RectangleF(new PointF(drawArea.X, drawArea.Bottom - textRect.Height), textRect);                                    
                case ContentAlignment.BottomRight:
                    return new RectangleF(new PointF(drawArea.Right - textRect.Width, drawArea.Bottom - textRect.Height), textRect);                                       
                case ContentAlignment.MiddleCenter:
                    return new RectangleF(new PointF(drawArea.X + ((drawArea.Width - textRect.Width) / 2), drawArea.Y + ((drawArea.Height - textRect.Height) / 2)), textRect);                            
                case ContentAlignment.MiddleLeft:
                    return new RectangleF(new PointF(drawArea.X, drawArea.Y + ((drawArea.Height - textRect.Height) / 2)), textRect);                            
                case ContentAlignment.MiddleRight:
                    return new RectangleF(new PointF(drawArea.Right - textRect.Width, drawArea.Y + ((drawArea.Height - textRect.Height) / 2)), textRect);
                case ContentAlignment.TopCenter:
                    return new RectangleF(new PointF(drawArea.X + ((drawArea.Width - textRect.Width) / 2), drawArea.Y), textRect);                                       
                case ContentAlignment.TopLeft:       
                    return new RectangleF(drawArea.Location, textRect);                                    
                case ContentAlignment.TopRight:
                    return new RectangleF(new PointF(drawArea.Right - textRect.Width, drawArea.Y), textRect);
                default:
                    return new RectangleF(drawArea.Location, textRect);
            }
        }
        #endregion

        #region Printing

        /// <summary>
        /// Sends the output to the printer.
        /// </summary>
        public virtual void Print()
        {
            // Prints without showing any dialog.
            this.Print(false);
        }

        /// <summary>
        /// Prints the document, with an optional print dialog.
        /// </summary>
        /// <param name="showPrinterSettings">true to show the print dialog before printing.</param>
        public virtual void Print(bool showPrinterSettings)
        {
            // Each call builds a new landscape document; the overload below attaches it to this
            // control.
            RadPrintDocument document = new RadPrintDocument();
            document.Landscape = true;
            this.Print(showPrinterSettings, document);
        }

        /// <summary>
        /// Prints the RadPrintDocument instance.
        /// </summary>
        public virtual void Print(bool showPrinterSettings, RadPrintDocument document)
        {
            // A null document is ignored silently: nothing is printed and no dialog opens.
            if (document == null)
            {
                return;
            }

            // Links the document to this chart before any dialog or printing, both here and in
            // PrintPreview.
            document.AssociatedObject = this;

            if (showPrinterSettings)
            {
                PrintDialog printDialog = new PrintDialog();
                printDialog.Document = document;
                printDialog.AllowPrintToFile = true;
                printDialog.AllowCurrentPage = true;
                printDialog.AllowSelection = true;
                printDialog.AllowSomePages = true;
                // UseEXDialog selects the newer style of print dialog; the standard one can fail
                // to appear on some 64-bit systems.
                printDialog.UseEXDialog = true;
                DialogResult dialogResult = printDialog.ShowDialog();

                // Any result other than OK, such as Cancel, ends the call without printing.
                if (dialogResult == DialogResult.OK)
                {
                    document.Print();
                }
            }
            else
            {
                document.Print();
            }
        }
        #endregion

        #region Print Preview
        /// <summary>
        /// Displays a print preview.
        /// </summary>
        public virtual void PrintPreview()
        {
            // Like Print, the preview defaults to a new landscape document.
            RadPrintDocument document = new RadPrintDocument();
            document.Landscape = true;
            this.PrintPreview(document);
        }

        /// <summary>
        /// Displays a print preview for the specified document.
        /// </summary>
        /// <param name="document"></param>
        public virtual void PrintPreview(RadPrintDocument document)
        {
            // A null document is ignored, so no preview window opens.
            if (document != null)
            {
                document.AssociatedObject = this;

                RadPrintPreviewDialog printPreview = new RadPrintPreviewDialog(document);
                printPreview.ThemeName = this.ThemeName;
                // Shown modally, so the call returns only after the preview window closes.
                printPreview.ShowDialog();
            }
        }
        #endregion

        #region Export

        /// <summary>
        /// Exports RadChartView to a file in PNG format.
        /// </summary>
        /// <param name="filePath">A string that represents the path to the file where the image should be saved.</param>
        /// <param name="size">The size of the generated image</param>
        public void ExportToImage(string filePath, Size size)
        {
            // FileMode.Create overwrites an existing file or creates a new one. The using block
            // closes the file even if export throws.
            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                this.ExportToImage(stream, size, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Exports RadChartView to a file. 
        /// </summary>
        /// <param name="filePath">A string that represents the path to the file where the image should be saved.</param>
        /// <param name="size">The size of the generated image</param>
        /// <param name="imageFormat">Image format</param>
        public void ExportToImage(string filePath, Size size, ImageFormat imageFormat)
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                this.ExportToImage(stream, size, imageFormat);
            }
        }

        /// <summary>
        /// Exports RadChartView to a stream. 
        /// </summary>
        /// <param name="stream">The output stream</param>
        /// <param name="size">The size of the generated image</param>
        public void ExportToImage(Stream stream, Size size)
        {
            // PNG is the default whenever no format is given.
            this.ExportToImage(stream, size, ImageFormat.Png);
        }

        /// <summary>
        /// Exports RadChartView to a stream. 
        /// </summary>
        /// <param name="stream">The output stream</param>
        /// <param name="imageFormat">Image format</param>
        public void ExportToImage(Stream stream, Size size, ImageFormat imageFormat)
        {
            // A control that has never been loaded, for example one that was never shown, gets its
            // element tree loaded first. The title, legend and view elements read below then
            // exist.
            if (!this.IsLoaded)
            {
                this.LoadElementTree();
            }
            // The bitmap is exactly the requested pixel size; a zero or negative width or height
            // makes the Bitmap constructor throw ArgumentException. The white fill is the
            // background wherever nothing else is drawn.
            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            {
                Graphics g = Graphics.FromImage(bitmap);
                g.Clear(Color.White);

                // The title is measured with its own font. For vertical text the width and height
                // are swapped so they describe the space the rotated text takes on the image.
                SizeF textRect = g.MeasureString(this.Title, this.ChartElement.TitleElement.Font);
                if (this.ChartElement.TitleElement.TextOrientation == Orientation.Vertical)
                {
                    float temp = textRect.Height;
                    textRect.Height = textRect.Width;
                    textRect.Width = temp;
                }

                // titleRect is the title band, rangeRect starts as the whole image and later
                // becomes the legend box, and viewRect is where the chart view itself is laid out.
                RadRect titleRect = new RadRect(0, 0, textRect.Width, textRect.Height);
                RadRect rangeRect = new RadRect(0, 0, size.Width, size.Height);
                RadRect viewRect = rangeRect;

                // The title band spans the full edge it sits on: full height for Left and Right,
                // full width for Top and Bottom.
                switch (this.chartElement.TitlePosition)
                {
                    case TitlePosition.Left:
                    case TitlePosition.Right:
                        titleRect.Height = size.Height;
                        break;
                    case TitlePosition.Top:
                    case TitlePosition.Bottom:
                        titleRect.Width = size.Width;
                        break;
                }

                // The view's margin is removed from the view area only. Example: an 800x600 image
                // with margins of 10 gives viewRect (10,10,780,580).
                viewRect.X += this.View.Margin.Left;
                viewRect.Y += this.View.Margin.Top;
                viewRect.Width -= this.View.Margin.Horizontal;
                viewRect.Height -= this.View.Margin.Vertical;

                // The title's band is taken off both rangeRect and viewRect. Example: Top, title
                // 30 high, image 800x600, margin 10 gives rangeRect (0,30,800,570) and viewRect
                // (10,40,780,550).
                if (this.ShowTitle)
                {
                    switch (this.ChartElement.TitlePosition)
                    {
                        case TitlePosition.Left:
                            rangeRect.Height = size.Height;
                            rangeRect.X += titleRect.Width;
                            viewRect.X += titleRect.Width;
                            rangeRect.Width -= titleRect.Width;
                            viewRect.Width -= titleRect.Width;
                            break;
                        case TitlePosition.Top:
                            rangeRect.Y += titleRect.Height;
                            viewRect.Y += titleRect.Height;
                            rangeRect.Height -= titleRect.Height;
                            viewRect.Height -= titleRect.Height;
                            break;
                        case TitlePosition.Right:
                            // For Right and Bottom the band's offset uses the TitleElement's
                            // on-screen size, while the width or height removed uses the measured
                            // text size.
                            titleRect.X = size.Width - this.ChartElement.TitleElement.Size.Width;
                            titleRect.Height = size.Height;
                            rangeRect.Width -= titleRect.Width;
                            viewRect.Width -= titleRect.Width;
                            break;
                        case TitlePosition.Bottom:
                            titleRect.Y = size.Height - this.ChartElement.TitleElement.Size.Height;
                            titleRect.Width = size.Width;
                            rangeRect.Height -= titleRect.Height;
                            viewRect.Height -= titleRect.Height;
                            break;
                    }
                }

                // rangeRect is narrowed to the legend box on the chosen side and viewRect gives up
                // that space. Example, continuing the Top title case with a legend 40 high at Top:
                // rangeRect becomes (0,30,800,40) and viewRect becomes (10,80,780,510).
                if (this.ShowLegend)
                {
                    switch (this.ChartElement.LegendPosition)
                    {
                        case LegendPosition.Top:
                            rangeRect.Height = this.ChartElement.LegendElement.Size.Height;
                            viewRect.Y += rangeRect.Height;
                            viewRect.Height -= rangeRect.Height;
                            break;
                        case LegendPosition.Bottom:
                            // A bottom legend sits directly above a bottom title; otherwise it
                            // sits against the image's bottom edge.
                            if (this.ChartElement.TitlePosition == TitlePosition.Bottom)
                            {
                                rangeRect.Y = titleRect.Y - this.ChartElement.LegendElement.Size.Height;
                            }
                            else
                            {
                                rangeRect.Y = size.Height - this.ChartElement.LegendElement.Size.Height;
                            }
                            rangeRect.Height = this.ChartElement.LegendElement.Size.Height;
                            viewRect.Height -= rangeRect.Height;
                            break;
                        case LegendPosition.Left:
                            rangeRect.Width = this.ChartElement.LegendElement.Size.Width;
                            // Left and Right remove the legend width plus one more side margin
                            // from the view area, on top of the margins taken off earlier.
                            viewRect.X += rangeRect.Width + this.View.Margin.Left;
                            viewRect.Width -= (rangeRect.Width + this.View.Margin.Left);
                            break;
                        case LegendPosition.Right:
                            if (this.ChartElement.TitlePosition == TitlePosition.Right)
                            {
                                rangeRect.X = titleRect.X - this.ChartElement.LegendElement.Size.Width;
                            }
                            else
                            {
                                rangeRect.X = size.Width - this.ChartElement.LegendElement.Size.Width;
                            }
                            rangeRect.Width = this.ChartElement.LegendElement.Size.Width;
                            viewRect.Width -= (rangeRect.Width + this.View.Margin.Right);
                            break;
                        // A floating legend leaves viewRect unchanged and is placed by the
                        // on-screen offset scaled to the export size. Example: control 400x300,
                        // export 800x600, offset (20,10) gives (40,20), moved further right or
                        // down by the title band when the title is at Left or Top.
                        case LegendPosition.Float:
                            rangeRect.Width = this.ChartElement.LegendElement.Size.Width;
                            rangeRect.Height = this.ChartElement.LegendElement.Size.Height;
                            float factorWidth = ((float)(size.Width) / this.Size.Width);
                            float factorHeight = ((float)(size.Height) / this.Size.Height);
                            rangeRect.X = (this.ChartElement.LegendOffset.X * factorWidth) + (this.ChartElement.TitlePosition == TitlePosition.Left ? titleRect.Right : 0);
                            rangeRect.Y = (this.ChartElement.LegendOffset.Y * factorHeight) + (this.ChartElement.TitlePosition == TitlePosition.Top ? titleRect.Bottom : 0);
                            break;
                    }
                }

                if (this.ShowLegend)
                {
                    // The legend paints at its on-screen bounding rectangle, so the transform
                    // shifts that rectangle into rangeRect and centres it. Example: rangeRect
                    // (0,30,800,40), bounds (150,5,300,30) give x=0-150+(800-300)/2=100 and
                    // y=30-5+(40-30)/2=30, so the legend lands at (250,35).
                    float x = (float)rangeRect.X - this.ChartElement.LegendElement.ControlBoundingRectangle.X + (float)(rangeRect.Width - this.ChartElement.LegendElement.ControlBoundingRectangle.Width) / (float)2;
                    float y = (float)rangeRect.Y - this.ChartElement.LegendElement.ControlBoundingRectangle.Y + (float)(rangeRect.Height - this.ChartElement.LegendElement.ControlBoundingRectangle.Height) / (float)2;
                    g.TranslateTransform(x,y);
                    this.ChartElement.LegendElement.Paint(new RadGdiGraphics(g), this.ChartElement.LegendElement.ControlBoundingRectangle, 0, new SizeF(1, 1), true);
                    // The transform is cleared so the title and chart below draw in untranslated
                    // image coordinates.
                    g.ResetTransform();
                }

                RadGdiGraphics radGraphics = new RadGdiGraphics(g);
                if (this.ShowTitle)
                {
                    // The title is drawn inside its band, positioned by the TitleElement's
                    // alignment, with its font, colour, string format, orientation and flip
                    // setting.
                    radGraphics.DrawString(this.Title, this.GetTitleDrawRectangle(ChartRenderer.ToRectangleF(titleRect), textRect, this.ChartElement.TitleElement.TextAlignment), this.ChartElement.TitleElement.Font, this.ChartElement.TitleElement.ForeColor, this.ChartElement.TitleElement.TextParams.CreateStringFormat(), this.ChartElement.TitleElement.TextOrientation, this.ChartElement.TitleElement.FlipText);
                }

                // The view is laid out into the remaining rectangle before the area renderer
                // draws, so the chart fills the space left after the title and legend.
                this.View.Layout(viewRect);
                this.Area.Renderer.Draw(g);

                // The bitmap is written in the requested format to the caller's stream, which is
                // left open.
                bitmap.Save(stream, imageFormat);

                // Laying the view out again without a rectangle follows the export-sized layout;
                // without it the view would keep the layout computed for the image.
                this.View.Layout();
            }
        }
        #endregion
    }
}
