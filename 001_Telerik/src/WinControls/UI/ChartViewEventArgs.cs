/*
 * Declares the chart's option enums, the handler delegates for its events and the argument types
 * they carry. It also declares the small interfaces through which hosts, renderers, views, legends
 * and data providers plug into the chart. Most argument types fix their inputs at construction and
 * leave one settable property for the handler's answer: a renderer, a data point, a point element,
 * a text or a Cancel flag. The raiser reads that answer back afterwards, as ChartArea's Renderer
 * getter does with ChartViewCreateRendererEventArgs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Members without explicit values are numbered from 0 in declaration order, so reordering
    /// members changes the numbers of any stored or cast values.
    /// </summary>
    public enum ChartAreaType { Cartesian, Polar, Pie, Funnel }
    public enum AnnotationDrawMode { BelowSeries, AboveSeries }
    public enum AreaSeriesStrokeMode { None, Points, LeftLine, RightLine, PlotLine, LeftAndPoints, RightAndPoints, AllButPlotLine, All }
    public enum BarLabelModes { Default, Outside, Center, Top }
    public enum PieLabelModes { Horizontal, Radial }
    /// <summary>The directions the pan and zoom controller works in; the default is horizontal.</summary>
    public enum ChartPanZoomMode { Horizontal, Vertical, Both, Default = Horizontal }
    public enum ChartSelectionMode { None, SingleDataPoint, MultipleDataPoints }
    public enum DrillDirection { Down, Up }
    public enum DrillNavigationMode { Breadcrumb, HomeBackButtons }
    public enum LegendPosition { Right, Left, Top, Bottom, Float }
    public enum TitlePosition { Top, Bottom, Left, Right }
    public enum LineSide { Top, Bottom, Left, Right }
    public enum ScaleBreakStyle { Straight, Waved, Ragged }
    public enum SweepDirection { Counterclockwise, Clockwise }

    /// <summary>
    /// One handler signature per chart event, each in the usual sender and arguments shape, with
    /// the matching argument type below.
    /// </summary>
    public delegate void ChartViewCreateRendererEventHandler(object sender, ChartViewCreateRendererEventArgs e);
    public delegate void ChartViewCreatePointEventHandler(object sender, ChartViewCreatePointEventArgs e);
    public delegate void ChartViewCreatePointElementEventHandler(object sender, ChartViewCreatePointElementEventArgs e);
    public delegate void ChartViewDataErrorEventHandler(object sender, ChartViewDataErrorEventArgs e);
    public delegate void ChartViewLabelFormattingEventHandler(object sender, ChartViewLabelFormattingEventArgs e);
    public delegate void ChartViewSelectedChangingEventHandler(object sender, ChartViewSelectedPointChangingEventArgs e);
    public delegate void ChartViewSelectedChangedEventHandler(object sender, ChartViewSelectedPointChangedEventArgs e);
    public delegate void ChartViewContextMenuOpeningEventHandler(object sender, ChartViewContextMenuOpeningEventArgs e);
    public delegate void ChartAxisLabelFormattingEventHandler(object sender, ChartAxisLabelFormattingEventArgs e);
    public delegate void DataPointTooltipTextNeededEventHandler(object sender, DataPointTooltipTextNeededEventArgs e);
    public delegate void DrillEventHandler(object sender, DrillEventArgs e);
    public delegate void LabelInitializingEventHandler(object sender, LabelInitializingEventArgs e);
    public delegate void LegendItemElementCreatingEventHandler(object sender, LegendItemElementCreatingEventArgs e);
    public delegate void LocationChangedEventHandler(object sender, LocationChangedEventArgs e);
    public delegate void PanChangingEventHandler(object sender, PanChangingEventArgs e);
    public delegate void ZoomChangingEventHandler(object sender, ZoomChangingEventArgs e);
    public delegate void SeriesInitializedEventHandler(object sender, SeriesInitializedEventArgs e);
    public delegate void SeriesInitializingEventHandler(object sender, SeriesInitializingEventArgs e);
    public delegate void StillIndicatorEventHandler(object sender, StillIndicatorEventArgs e);
    public delegate void TextNeededEventHandler(object sender, TextNeededEventArgs e);
    public delegate void TrackballPointTextNeededEventHandler(object sender, TrackballPointTextNeededEventArgs e);

    /// <summary>
    /// Lets a handler supply the renderer of an area; the area falls back to its default renderer.
    /// </summary>
    public class ChartViewCreateRendererEventArgs : EventArgs
    {
        public ChartViewCreateRendererEventArgs(ChartArea area)
        {
            this.Area = area;
        }

        public ChartArea Area { get; private set; }

        /// <summary>
        /// Null until a handler sets it, and a later handler can overwrite an earlier one's choice.
        /// The host's handlers run only if the view's handlers left it null.
        /// </summary>
        public ChartRenderer Renderer { get; set; }
    }

    /// <summary>
    /// Lets a handler supply the data point a series creates for a data item.
    /// </summary>
    public class ChartViewCreatePointEventArgs : EventArgs
    {
        public ChartViewCreatePointEventArgs(ChartSeries series, object dataItem)
        {
            this.Series = series;
            this.DataItem = dataItem;
        }

        public ChartSeries Series { get; private set; }

        public object DataItem { get; private set; }

        /// <summary>
        /// Left null unless a handler supplies a point for the data item.
        /// </summary>
        public DataPoint DataPoint { get; set; }
    }

    /// <summary>
    /// Lets a handler supply the visual element a series creates for a data point.
    /// </summary>
    public class ChartViewCreatePointElementEventArgs : EventArgs
    {
        public ChartViewCreatePointElementEventArgs(ChartSeries series, DataPoint dataPoint)
        {
            this.Series = series;
            this.DataPoint = dataPoint;
        }

        public ChartSeries Series { get; private set; }

        public DataPoint DataPoint { get; private set; }

        /// <summary>
        /// Left null unless a handler supplies the element for the data point.
        /// </summary>
        public DataPointElement DataPointElement { get; set; }
    }

    public class ChartViewDataErrorEventArgs : EventArgs
    {
        public ChartViewDataErrorEventArgs(Exception exception)
        {
            this.Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    public class ChartViewSelectedPointChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries both ends of the selection change together with the selection mode in force; all
        /// five values are fixed once built.
        /// </summary>
        public ChartViewSelectedPointChangedEventArgs(DataPoint oldSelectedPoint, DataPoint newSelectedPoint, ChartSeries oldSelectedSeries, ChartSeries newSelectedSeries, ChartSelectionMode selectionMode)
        {
            this.OldSelectedPoint = oldSelectedPoint;
            this.NewSelectedPoint = newSelectedPoint;
            this.OldSelectedSeries = oldSelectedSeries;
            this.NewSelectedSeries = newSelectedSeries;
            this.SelectionMode = selectionMode;
        }

        public DataPoint OldSelectedPoint { get; private set; }

        public DataPoint NewSelectedPoint { get; private set; }

        public ChartSeries OldSelectedSeries { get; private set; }

        public ChartSeries NewSelectedSeries { get; private set; }

        public ChartSelectionMode SelectionMode { get; private set; }
    }

    /// <summary>
    /// Raised before the selection moves; setting Cancel keeps the old selection.
    /// </summary>
    public class ChartViewSelectedPointChangingEventArgs : ChartViewSelectedPointChangedEventArgs
    {
        /// <summary>
        /// Takes the same arguments as the changed event; only Cancel is added, for the handler to
        /// write.
        /// </summary>
        public ChartViewSelectedPointChangingEventArgs(DataPoint oldSelectedPoint, DataPoint newSelectedPoint, ChartSeries oldSelectedSeries, ChartSeries newSelectedSeries, ChartSelectionMode selectionMode)
            : base(oldSelectedPoint, newSelectedPoint, oldSelectedSeries, newSelectedSeries, selectionMode)
        {
        }

        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Raised before the chart's context menu opens; a handler may change the menu, or cancel it.
    /// </summary>
    public class ChartViewContextMenuOpeningEventArgs : CancelEventArgs
    {
        public ChartViewContextMenuOpeningEventArgs(RadContextMenu contextMenu)
        {
            this.ContextMenu = contextMenu;
        }

        public RadContextMenu ContextMenu { get; private set; }
    }

    /// <summary>
    /// Raised before a drill moves to another view; setting Cancel keeps the current one.
    /// </summary>
    public class DrillEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Cancel comes from CancelEventArgs and starts false, so it stays false unless a handler
        /// sets it.
        /// </summary>
        public DrillEventArgs(DrillDirection direction, int level, ChartView view, DataPoint selectedPoint)
        {
            this.Direction = direction;
            this.Level = level;
            this.View = view;
            this.SelectedPoint = selectedPoint;
        }

        public DrillDirection Direction { get; private set; }

        public int Level { get; private set; }

        public ChartView View { get; private set; }

        public DataPoint SelectedPoint { get; private set; }
    }

    public class ZoomChangingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Arguments come new before old and horizontal before vertical. All four are doubles, so a
        /// call with two swapped still compiles; callers must keep this order.
        /// </summary>
        public ZoomChangingEventArgs(double newHorizontalScaleFactor, double newVerticalScaleFactor, double oldHorizontalScaleFactor, double oldVerticalScaleFactor)
        {
            this.NewHorizontalScaleFactor = newHorizontalScaleFactor;
            this.NewVerticalScaleFactor = newVerticalScaleFactor;
            this.OldHorizontalScaleFactor = oldHorizontalScaleFactor;
            this.OldVerticalScaleFactor = oldVerticalScaleFactor;
        }

        public double NewHorizontalScaleFactor { get; private set; }

        public double NewVerticalScaleFactor { get; private set; }

        public double OldHorizontalScaleFactor { get; private set; }

        public double OldVerticalScaleFactor { get; private set; }
    }

    public class PanChangingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Same order as the zoom arguments: new before old and horizontal before vertical, all
        /// doubles, so a swap still compiles.
        /// </summary>
        public PanChangingEventArgs(double newHorizontalOffset, double newVerticalOffset, double oldHorizontalOffset, double oldVerticalOffset)
        {
            this.NewHorizontalOffset = newHorizontalOffset;
            this.NewVerticalOffset = newVerticalOffset;
            this.OldHorizontalOffset = oldHorizontalOffset;
            this.OldVerticalOffset = oldVerticalOffset;
        }

        public double NewHorizontalOffset { get; private set; }

        public double NewVerticalOffset { get; private set; }

        public double OldHorizontalOffset { get; private set; }

        public double OldVerticalOffset { get; private set; }
    }

    /// <summary>
    /// Lets a handler replace the trackball text of a data point.
    /// </summary>
    public class TrackballPointTextNeededEventArgs : EventArgs
    {
        /// <summary>
        /// Text starts as the text passed in, so a handler can edit it or replace it, while Point
        /// stays fixed.
        /// </summary>
        public TrackballPointTextNeededEventArgs(string text, DataPoint point)
        {
            this.Text = text;
            this.Point = point;
        }

        public string Text { get; set; }

        public DataPoint Point { get; private set; }
    }

    /// <summary>
    /// A data point together with the series that shows it.
    /// </summary>
    public class DataPointInfo
    {
        public DataPointInfo(DataPoint dataPoint, ChartSeries series)
        {
            this.DataPoint = dataPoint;
            this.Series = series;
        }

        public DataPoint DataPoint { get; private set; }

        public ChartSeries Series { get; private set; }
    }

    /// <summary>
    /// The element that hosts chart views: the wrapper inside a chart element.
    /// </summary>
    public interface IChartViewHost
    {
        Control Control { get; }

        RectangleF ClientRectangle { get; }

        bool Visible { get; set; }

        /// <summary>
        /// ChartArea.Controllers returns this list through the owner of the area's view.
        /// </summary>
        ChartViewControllerCollection Controlers { get; set; }

        void Invalidate();
    }

    /// <summary>
    /// FunnelArea's CreateDefaultRenderer returns a FunnelRenderer through this interface, and
    /// ChartArea casts that result to ChartRenderer.
    /// </summary>
    public interface IChartRenderer
    {
        object Surface { get; }

        RadSize MeasureText(string text, object context);
    }

    public interface IDrawPart
    {
        void Draw();

        DataPoint HitTest(Point location);
    }

    /// <summary>
    /// What a controller hands back to be drawn over the chart.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// ViewResult.Execute calls this with its own context whenever its view is set.
        /// </summary>
        void Render(object context);
    }

    public interface ILegendInfoProvider
    {
        /// <summary>
        /// ChartArea implements this explicitly, returning LegendInfosInternal, which is null
        /// unless a subclass overrides it.
        /// </summary>
        LegendItemCollection LegendInfos { get; }
    }

    /// <summary>
    /// A data source that fills a chart view itself.
    /// </summary>
    public interface IChartDataProvider
    {
        void SetChartView(ChartView chartView);

        void UpdateChartData();
    }

    public interface IParentIndicator
    {
        IndicatorBase ChildIndicator { get; }
    }

    public interface IChildIndicator
    {
        IndicatorBase OwnerIndicator { get; }
    }

    /// <summary>
    /// These interfaces declare no members and serve only to mark types.
    /// </summary>
    public interface IChartSeries
    {
    }

    public interface IAxisProvider
    {
    }

    public interface IRadialAxis
    {
    }
}
