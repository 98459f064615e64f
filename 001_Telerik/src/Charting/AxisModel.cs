using System;
using System.Collections.Generic;
using Telerik.WinControls.UI;

namespace Telerik.Charting
{
    /// <summary>
    /// Which of an area's two axes an axis is: First is the horizontal (or radial) one.
    /// </summary>
    public enum AxisType
    {
        First,
        Second
    }

    /// <summary>
    /// Where categories sit relative to the ticks of an axis.
    /// </summary>
    public enum AxisPlotMode
    {
        BetweenTicks,
        OnTicks,
        OnTicksPadded
    }

    /// <summary>
    /// The direction a series grows in: vertical bars have a categorical first axis.
    /// </summary>
    public enum AxisPlotDirection
    {
        Vertical,
        Horizontal
    }

    public enum AxisVerticalLocation
    {
        Bottom,
        Top
    }

    public enum AxisLabelFitMode
    {
        None,
        MultiLine,
        Rotate
    }

    public enum AxisLastLabelVisibility
    {
        Visible,
        Hidden,
        Clip
    }

    public enum TickType
    {
        Major,
        Minor
    }

    public enum TickPosition
    {
        First,
        Inner,
        Last
    }

    /// <summary>
    /// The base of the models of all axes: the range of values, the ticks and labels made from
    /// it, and the layout of the axis line, ticks, labels and title in the axis slot.
    /// </summary>
    public abstract class AxisModel : ChartElement
    {
        public static readonly int PlotDirectionPropertyKey = PropertyKeys.Register(typeof(AxisModel), "PlotDirection", ChartAreaInvalidateFlags.All);
        public static readonly int PlotOriginPropertyKey = PropertyKeys.Register(typeof(AxisModel), "PlotOrigin", ChartAreaInvalidateFlags.All);
        internal static readonly int PlotModePropertyKey = PropertyKeys.Register(typeof(AxisModel), "PlotMode", ChartAreaInvalidateFlags.All);

        internal AxisType type;
        internal bool isPrimary;
        internal bool isInverse;
        internal AxisTitleModel title;
        internal List<AxisTickModel> ticks = new List<AxisTickModel>();
        internal List<AxisLabelModel> labels = new List<AxisLabelModel>();
        internal int majorTickCount;
        internal bool isUpdated;
        internal AxisModelLayoutStrategy layoutStrategy;
        private List<AxisScaleBreak> scaleBreaks = new List<AxisScaleBreak>();

        protected AxisModel()
        {
            this.title = new AxisTitleModel();
            this.title.parent = this;
            this.layoutStrategy = this.CreateLayoutStrategy();
            this.layoutStrategy.owner = this;
            this.HorizontalLocation = AxisHorizontalLocation.Left;
            this.VerticalLocation = AxisVerticalLocation.Bottom;
            this.LabelInterval = 1;
            this.LineThickness = 1;
            this.TickThickness = 1;
            this.MajorTickLength = 5;
            this.ShowLabels = true;
        }

        public AxisType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        public bool IsInverse
        {
            get
            {
                return this.isInverse;
            }
            set
            {
                if (this.isInverse != value)
                {
                    this.isInverse = value;
                    this.InvalidateArea(ChartAreaInvalidateFlags.All);
                }
            }
        }

        public AxisTitleModel Title
        {
            get
            {
                return this.title;
            }
        }

        public IList<AxisTickModel> Ticks
        {
            get
            {
                return this.ticks;
            }
        }

        public IList<AxisLabelModel> Labels
        {
            get
            {
                return this.labels;
            }
        }

        public AxisHorizontalLocation HorizontalLocation { get; set; }

        public AxisVerticalLocation VerticalLocation { get; set; }

        public AxisLabelFitMode LabelFitMode { get; set; }

        public AxisLastLabelVisibility LastLabelVisibility { get; set; }

        /// <summary>
        /// Every n-th label is shown, counted from LabelOffset.
        /// </summary>
        public int LabelInterval { get; set; }

        public int LabelOffset { get; set; }

        public int MajorTickOffset { get; set; }

        public bool ShowLabels { get; set; }

        public float LineThickness { get; set; }

        public float TickThickness { get; set; }

        public double MajorTickLength { get; set; }

        /// <summary>
        /// The breaks cut out of the axis range; a numerical axis lays its segments out between
        /// them.
        /// </summary>
        public IList<AxisScaleBreak> ScaleBreaks
        {
            get
            {
                return this.scaleBreaks;
            }
        }

        public bool HasScaleBreaks
        {
            get
            {
                return this.scaleBreaks.Count > 0;
            }
        }

        /// <summary>
        /// The plot mode set on the axis, else the one the series on it ask for.
        /// </summary>
        public AxisPlotMode ActualPlotMode
        {
            get
            {
                object mode = this.GetValue(AxisModel.PlotModePropertyKey);
                return mode != null ? (AxisPlotMode)mode : this.DefaultPlotMode;
            }
        }

        public AxisPlotMode PlotMode
        {
            get
            {
                return this.ActualPlotMode;
            }
            set
            {
                this.SetValue(AxisModel.PlotModePropertyKey, value);
            }
        }

        internal AxisPlotMode DefaultPlotMode { get; set; }

        internal virtual AxisModelLayoutStrategy CreateLayoutStrategy()
        {
            return new AxisModelLayoutStrategy();
        }

        #region Data

        /// <summary>
        /// Forgets the values of the last update; the area then hands the new ones in.
        /// </summary>
        internal virtual void ResetData()
        {
            this.isUpdated = false;
        }

        internal abstract void AddValue(object value);

        /// <summary>
        /// Builds the range, ticks and labels from the values handed in since ResetData.
        /// </summary>
        internal virtual void EndData()
        {
            this.UpdateTicksAndLabels();
            this.isUpdated = true;
        }

        /// <summary>
        /// The plot information of a value: where it lies on the axis; null when it lies outside.
        /// </summary>
        internal abstract object CreatePlotInfo(object value);

        internal abstract IEnumerable<AxisTickModel> GenerateTicks(ValueRange<decimal> visibleRange);

        /// <summary>
        /// The content of the label at a tick.
        /// </summary>
        internal abstract object GetLabelContent(AxisTickModel tick);

        internal void UpdateTicksAndLabels()
        {
            this.ticks = new List<AxisTickModel>(this.GenerateTicks(this.GetVisibleRange()));
            this.majorTickCount = this.ticks.Count;
            for (int i = 0; i < this.ticks.Count; i++)
            {
                AxisTickModel tick = this.ticks[i];
                tick.previous = i > 0 ? this.ticks[i - 1] : null;
                tick.next = i < this.ticks.Count - 1 ? this.ticks[i + 1] : null;
                tick.position = i == 0 ? TickPosition.First : (i == this.ticks.Count - 1 ? TickPosition.Last : TickPosition.Inner);
                tick.isVisible = (tick.virtualIndex - this.MajorTickOffset) >= 0;
            }

            this.labels.Clear();
            if (!this.ShowLabels)
            {
                return;
            }

            foreach (AxisLabelModel label in this.GenerateLabels())
            {
                label.parent = this;
                label.chartArea = this.chartArea;
                this.labels.Add(label);
            }
        }

        /// <summary>
        /// One label a tick, every LabelInterval-th from LabelOffset.
        /// </summary>
        internal virtual IEnumerable<AxisLabelModel> GenerateLabels()
        {
            int interval = Math.Max(1, this.LabelInterval);
            foreach (AxisTickModel tick in this.ticks)
            {
                int index = tick.virtualIndex - this.LabelOffset;
                if (index < 0 || index % interval != 0)
                {
                    continue;
                }

                object content = this.GetLabelContent(tick);
                if (content == null)
                {
                    continue;
                }

                AxisLabelModel label = new AxisLabelModel();
                label.Content = content;
                label.normalizedPosition = this.GetLabelPosition(tick);
                label.virtualIndex = tick.virtualIndex;
                yield return label;
            }
        }

        internal virtual decimal GetLabelPosition(AxisTickModel tick)
        {
            return tick.normalizedValue;
        }

        /// <summary>
        /// The part of the axis that the zoom and pan of the view leave visible, from 0 to 1.
        /// </summary>
        internal ValueRange<decimal> GetVisibleRange()
        {
            double zoom = this.layoutStrategy.GetZoom();
            if (zoom <= 1 || this.chartArea == null || this.chartArea.view == null)
            {
                return new ValueRange<decimal>(0, 1);
            }

            IChartView view = this.chartArea.view;
            RadRect plot = this.chartArea.plotArea.layoutSlot;
            double start;
            if (this.type == AxisType.First)
            {
                start = plot.Width > 0 ? -view.PlotOriginX / (plot.Width * zoom) : 0;
            }
            else
            {
                start = plot.Height > 0 ? 1 - (plot.Height - view.PlotOriginY) / (plot.Height * zoom) : 0;
            }

            start = RadMath.Coerce(start, 0, 1);
            return new ValueRange<decimal>((decimal)start, (decimal)Math.Min(1, start + 1 / zoom));
        }

        #endregion

        #region Layout

        /// <summary>
        /// The thickness of the axis across its direction: ticks, the widest label and the title.
        /// </summary>
        internal virtual double Measure()
        {
            return this.layoutStrategy.GetDesiredThickness();
        }

        /// <summary>
        /// The axis' presenter measures the title with the axis model as its owner.
        /// </summary>
        internal RadSize MeasureTitle()
        {
            IChartElementPresenter axisPresenter = this.Presenter;
            object content = this.title.Content;
            bool hasContent = content != null && !string.Empty.Equals(content);
            this.title.desiredSize = axisPresenter != null && hasContent ? axisPresenter.MeasureContent(this, content) : RadSize.Empty;
            return this.title.desiredSize;
        }

        internal override RadRect ArrangeOverride(RadRect rect)
        {
            this.layoutStrategy.Arrange(rect);
            return rect;
        }

        /// <summary>
        /// Called at each draw; rebuilds the ticks and labels when the zoom moved the visible part.
        /// </summary>
        public void OnZoomChanged()
        {
            if (this.isUpdated && this.layoutStrategy.GetZoom() != this.layoutStrategy.arrangedZoom)
            {
                this.UpdateTicksAndLabels();
                this.layoutStrategy.Arrange(this.layoutSlot);
            }
        }

        /// <summary>
        /// Drops the computed range, so the next layout starts over.
        /// </summary>
        public void ResetState()
        {
            this.ResetData();
            this.ticks.Clear();
            this.labels.Clear();
            this.isArrangeValid = false;
        }

        internal void InvalidateArea(ChartAreaInvalidateFlags flags)
        {
            if (this.chartArea != null)
            {
                this.chartArea.Invalidate(flags);
            }
        }

        #endregion
    }

    /// <summary>
    /// Places the line, ticks, labels and title of a cartesian axis in the axis slot.
    /// </summary>
    public class AxisModelLayoutStrategy
    {
        internal AxisModel owner;
        internal double arrangedZoom = 1;

        /// <summary>
        /// The zoom of the view along the axis.
        /// </summary>
        public virtual double GetZoom()
        {
            if (this.owner == null || this.owner.chartArea == null || this.owner.chartArea.view == null)
            {
                return 1;
            }

            IChartView view = this.owner.chartArea.view;
            return this.owner.type == AxisType.First ? view.ZoomWidth : view.ZoomHeight;
        }

        internal virtual double GetDesiredThickness()
        {
            RadSize labelSize = this.MeasureLabels();
            RadSize titleSize = this.owner.MeasureTitle();
            if (this.owner.type == AxisType.First)
            {
                return this.owner.MajorTickLength + labelSize.Height + titleSize.Height;
            }

            return this.owner.MajorTickLength + labelSize.Width + titleSize.Height;
        }

        internal RadSize MeasureLabels()
        {
            RadSize result = RadSize.Empty;
            foreach (AxisLabelModel label in this.owner.labels)
            {
                RadSize size = label.Measure();
                result.Width = Math.Max(result.Width, size.Width);
                result.Height = Math.Max(result.Height, size.Height);
            }

            return result;
        }

        /// <summary>
        /// Ticks run along the axis slot, stretched by the zoom; labels sit beyond the ticks and
        /// the title beyond the labels.
        /// </summary>
        internal virtual void Arrange(RadRect rect)
        {
            AxisModel axis = this.owner;
            double zoom = this.GetZoom();
            this.arrangedZoom = zoom;
            double tickLength = axis.MajorTickLength;
            double thickness = axis.TickThickness;
            bool horizontal = axis.type == AxisType.First;
            bool nearEdge = horizontal ? axis.VerticalLocation == AxisVerticalLocation.Bottom : axis.HorizontalLocation == AxisHorizontalLocation.Right;

            foreach (AxisTickModel tick in axis.ticks)
            {
                double position = this.GetPosition(rect, tick.normalizedValue, zoom);
                if (horizontal)
                {
                    tick.layoutSlot = new RadRect(position - thickness / 2, nearEdge ? rect.Y : rect.Bottom - tickLength, thickness, tickLength);
                }
                else
                {
                    tick.layoutSlot = new RadRect(nearEdge ? rect.X : rect.Right - tickLength, position - thickness / 2, tickLength, thickness);
                }
            }

            double labelsExtent = 0;
            foreach (AxisLabelModel label in axis.labels)
            {
                RadSize size = label.desiredSize;
                double position = this.GetPosition(rect, label.normalizedPosition, zoom);
                if (horizontal)
                {
                    labelsExtent = Math.Max(labelsExtent, size.Height);
                    label.layoutSlot = new RadRect(position - size.Width / 2, nearEdge ? rect.Y + tickLength : rect.Bottom - tickLength - size.Height, size.Width, size.Height);
                }
                else
                {
                    labelsExtent = Math.Max(labelsExtent, size.Width);
                    label.layoutSlot = new RadRect(nearEdge ? rect.X + tickLength : rect.Right - tickLength - size.Width, position - size.Height / 2, size.Width, size.Height);
                }
            }

            RadSize titleSize = axis.title.desiredSize;
            double offset = tickLength + labelsExtent;
            if (horizontal)
            {
                axis.title.layoutSlot = new RadRect(rect.X + (rect.Width - titleSize.Width) / 2, nearEdge ? rect.Y + offset : rect.Y, titleSize.Width, titleSize.Height);
            }
            else
            {
                axis.title.layoutSlot = new RadRect(nearEdge ? rect.X + offset : rect.X, rect.Y + (rect.Height - titleSize.Width) / 2, titleSize.Height, titleSize.Width);
            }
        }

        /// <summary>
        /// The screen coordinate of a normalized value: left to right on a horizontal axis,
        /// bottom to top on a vertical one.
        /// </summary>
        internal double GetPosition(RadRect rect, decimal normalizedValue, double zoom)
        {
            double value = (double)normalizedValue;
            if (this.owner.type == AxisType.First)
            {
                return rect.X + value * rect.Width * zoom;
            }

            return rect.Y + (1 - value) * rect.Height * zoom;
        }
    }

    /// <summary>
    /// One tick of an axis: its value, its place from 0 to 1 along the axis, and its slot.
    /// </summary>
    public abstract class AxisTickModel
    {
        internal decimal value;
        internal decimal normalizedValue;
        internal int virtualIndex;
        internal RadRect layoutSlot;
        internal bool isVisible = true;
        internal bool scaleBreakTick;
        internal TickPosition position;
        internal AxisTickModel next;
        internal AxisTickModel previous;

        internal abstract TickType Type { get; }

        public decimal Value
        {
            get
            {
                return this.value;
            }
        }

        public decimal NormalizedValue
        {
            get
            {
                return this.normalizedValue;
            }
        }

        public RadRect LayoutSlot
        {
            get
            {
                return this.layoutSlot;
            }
        }

        public TickPosition Position
        {
            get
            {
                return this.position;
            }
        }
    }

    /// <summary>
    /// The title of an axis; the axis' presenter measures it.
    /// </summary>
    public class AxisTitleModel : ContentNode
    {
    }

    /// <summary>
    /// Where a value lies on an axis.
    /// </summary>
    public abstract class AxisPlotInfo
    {
        public AxisModel Axis;

        public virtual double CenterX(RadRect relativeRect)
        {
            return relativeRect.X;
        }

        public virtual double CenterY(RadRect relativeRect)
        {
            return relativeRect.Y;
        }
    }

    /// <summary>
    /// The slot of a point along a categorical axis: its start and length, from 0 to 1.
    /// </summary>
    public class CategoricalAxisPlotInfo : AxisPlotInfo
    {
        public double Position;
        public double Length;
        public object CategoryKey;
        public int CategoryIndex;

        internal static CategoricalAxisPlotInfo Create(AxisModel axis, double position, double length)
        {
            CategoricalAxisPlotInfo info = new CategoricalAxisPlotInfo();
            info.Axis = axis;
            info.Position = position;
            info.Length = length;
            return info;
        }

        public override double CenterX(RadRect relativeRect)
        {
            return relativeRect.X + (this.Position + this.Length / 2) * relativeRect.Width;
        }

        public override double CenterY(RadRect relativeRect)
        {
            return relativeRect.Bottom - (this.Position + this.Length / 2) * relativeRect.Height;
        }

        /// <summary>
        /// The angle of the slot's centre on a radial axis, from the area's start angle.
        /// </summary>
        public double ConvertToAngle(PolarChartAreaModel chartArea)
        {
            double angle = 360 * (this.Position + this.Length / 2);
            if (this.Axis != null && this.Axis.isInverse)
            {
                angle = 360 - angle;
            }

            return (angle + (chartArea != null ? chartArea.StartAngle : 0)) % 360;
        }
    }

    /// <summary>
    /// The places of a range point's low and high values.
    /// </summary>
    internal class NumericalAxisRangePlotInfo : NumericalAxisPlotInfoBase
    {
        public double NormalizedHigh;
        public double NormalizedLow;
        public int SnapTickIndex = -1;
        public int SnapBaseTickIndex = -1;
    }

    /// <summary>
    /// The places of a financial point's four values; the series fills the physical pixel
    /// offsets of open and close within the point's slot.
    /// </summary>
    internal class NumericalAxisOhlcPlotInfo : NumericalAxisHlcPlotInfo
    {
        public double NormalizedOpen;
        public double RelativeOpen;
        public double PhysicalOpen = -1;
        public int SnapOpenTickIndex = -1;
    }
}
