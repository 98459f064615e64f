/*
 * Each annotation model turns its axis values into plot information and then into a layout rect,
 * in two steps. Update calls UpdateCore, which asks each axis for plot information through
 * CreatePlotInfo. IsUpdated then tells the area whether that information is complete. Only then
 * does Arrange run ArrangeCore on the plot rect. Grid lines, plot bands and cartesian from/to
 * rectangles hold their values as chart properties, so a change invalidates the annotations.
 * Cartesian grid lines and polar bands compute their geometry here; the base also scales a rect by
 * the view's zoom.
 */
using System;

namespace Telerik.Charting
{
    /// <summary>
    /// The base of the models of annotations: after the axes are updated an annotation turns
    /// its values into plot information, and it is arranged when all of them could be placed.
    /// </summary>
    public abstract class ChartAnnotationModel : ChartElement
    {
        /// <summary>
        /// Set by Update once UpdateCore has run and cleared by ResetState; subclasses that hold
        /// their own plot information override IsUpdated rather than rely on this flag.
        /// </summary>
        private bool isUpdated;

        /// <summary>
        /// The area arranges an annotation only while this is true, so it must report whether the
        /// last Update produced everything needed to place it.
        /// </summary>
        public virtual bool IsUpdated
        {
            get
            {
                return this.isUpdated;
            }
        }

        /// <summary>
        /// Marks the base flag even when UpdateCore produced no plot information; overrides of
        /// IsUpdated decide from their own fields instead.
        /// </summary>
        internal void Update()
        {
            this.UpdateCore();
            this.isUpdated = true;
        }

        protected virtual void UpdateCore()
        {
        }

        /// <summary>
        /// Called by the plot area when the annotation is inserted, so it is not arranged from
        /// earlier state before its next Update.
        /// </summary>
        internal virtual void ResetState()
        {
            this.isUpdated = false;
        }

        /// <summary>
        /// The rect passed in is the plot rect that the area hands over after its axes are placed.
        /// </summary>
        internal override RadRect ArrangeOverride(RadRect rect)
        {
            return this.ArrangeCore(rect);
        }

        /// <summary>
        /// By default the annotation keeps the whole plot slot.
        /// </summary>
        protected virtual RadRect ArrangeCore(RadRect rect)
        {
            return rect;
        }

        /// <summary>
        /// The plot information of a value on an axis, when both exist.
        /// </summary>
        internal static AxisPlotInfo CreatePlotInfo(AxisModel axis, object value)
        {
            // Returns null when the axis or value is missing or the axis is not yet updated, so an
            // annotation set up before the first layout gets nothing and is skipped. The as cast
            // also yields null for plot information of another type.
            return axis != null && value != null && axis.isUpdated ? axis.CreatePlotInfo(value) as AxisPlotInfo : null;
        }

        /// <summary>
        /// Scales the size by the view's zoom and keeps the corner: a 400 by 300 rect at zoom 2 and
        /// 1 becomes 800 by 300. Without an area or a view the rect comes back unchanged.
        /// </summary>
        internal RadRect GetZoomedRect(RadRect rect)
        {
            IChartView view = this.chartArea != null ? this.chartArea.view : null;
            return view == null ? rect : new RadRect(rect.X, rect.Y, rect.Width * view.ZoomWidth, rect.Height * view.ZoomHeight);
        }
    }

    /// <summary>
    /// A line across the plot area at a value of one axis.
    /// </summary>
    public abstract class GridLineAnnotationModel : SingleAxisAnnotationModel
    {
        /// <summary>
        /// A change of Value invalidates only the annotations of the area, not the axes or series.
        /// </summary>
        internal static readonly int ValuePropertyKey = PropertyKeys.Register(typeof(GridLineAnnotationModel), "Value", ChartAreaInvalidateFlags.InvalidateAnnotations);

        /// <summary>
        /// Stays null until Update finds both an updated axis and a value; its presence is what
        /// IsUpdated reports.
        /// </summary>
        internal AxisPlotInfo plotInfo;

        public object Value
        {
            get
            {
                return this.GetValue(GridLineAnnotationModel.ValuePropertyKey);
            }
            set
            {
                this.SetValue(GridLineAnnotationModel.ValuePropertyKey, value);
            }
        }

        public override bool IsUpdated
        {
            get
            {
                return this.plotInfo != null;
            }
        }

        protected override void UpdateCore()
        {
            this.plotInfo = ChartAnnotationModel.CreatePlotInfo(this.Axis, this.Value);
        }
    }

    /// <summary>
    /// A band across the plot area between two values of one axis.
    /// </summary>
    public abstract class PlotBandAnnotationModel : SingleAxisAnnotationModel
    {
        internal static readonly int FromPropertyKey = PropertyKeys.Register(typeof(PlotBandAnnotationModel), "From", ChartAreaInvalidateFlags.InvalidateAnnotations);
        internal static readonly int ToPropertyKey = PropertyKeys.Register(typeof(PlotBandAnnotationModel), "To", ChartAreaInvalidateFlags.InvalidateAnnotations);

        /// <summary>
        /// Plot information for From and To. The band counts as updated only when both exist, so
        /// one unset bound keeps the whole band from being arranged.
        /// </summary>
        internal AxisPlotInfo firstPlotInfo;
        internal AxisPlotInfo secondPlotInfo;

        public object From
        {
            get
            {
                return this.GetValue(PlotBandAnnotationModel.FromPropertyKey);
            }
            set
            {
                this.SetValue(PlotBandAnnotationModel.FromPropertyKey, value);
            }
        }

        public object To
        {
            get
            {
                return this.GetValue(PlotBandAnnotationModel.ToPropertyKey);
            }
            set
            {
                this.SetValue(PlotBandAnnotationModel.ToPropertyKey, value);
            }
        }

        public override bool IsUpdated
        {
            get
            {
                return this.firstPlotInfo != null && this.secondPlotInfo != null;
            }
        }

        protected override void UpdateCore()
        {
            this.firstPlotInfo = ChartAnnotationModel.CreatePlotInfo(this.Axis, this.From);
            this.secondPlotInfo = ChartAnnotationModel.CreatePlotInfo(this.Axis, this.To);
        }
    }

    /// <summary>
    /// A line across a cartesian plot at a value: vertical on a first axis, horizontal on a
    /// second one; the slot runs from one end of the line to the other.
    /// </summary>
    public class CartesianGridLineAnnotationModel : GridLineAnnotationModel
    {
        /// <summary>
        /// A first-axis line gets zero width and the slot's full height at x; any other axis gives
        /// a zero-height line at y across the slot's width. The position is read on the zoomed rect
        /// and shifted by the view's plot origin, so it follows zoom and pan, while the line's
        /// length stays that of the unzoomed slot.
        /// </summary>
        protected override RadRect ArrangeCore(RadRect rect)
        {
            IChartView view = this.chartArea.view;
            RadRect zoomed = this.GetZoomedRect(rect);
            if (this.Axis.Type == AxisType.First)
            {
                double x = view.PlotOriginX + this.plotInfo.CenterX(zoomed);
                return new RadRect(x, rect.Y, 0, rect.Height);
            }

            double y = view.PlotOriginY + this.plotInfo.CenterY(zoomed);
            return new RadRect(rect.X, y, rect.Width, 0);
        }
    }

    /// <summary>
    /// The sector of a polar plot between two values of the radial axis: two vectors from the
    /// centre to the circle.
    /// </summary>
    public class RadialPlotBandAnnotationModel : PlotBandAnnotationModel
    {
        /// <summary>
        /// Both vectors are recomputed on every arrange from the current plot information of From
        /// and To.
        /// </summary>
        internal RadPolarVector polarVector1;
        internal RadPolarVector polarVector2;

        protected override RadRect ArrangeCore(RadRect rect)
        {
            RadPoint center = rect.Center;
            // The radius is half the width, so the rect is taken as the square plot of a polar
            // area.
            double radius = rect.Width / 2;
            this.polarVector1 = this.CreateVector(this.firstPlotInfo, center, radius);
            this.polarVector2 = this.CreateVector(this.secondPlotInfo, center, radius);
            return rect;
        }

        /// <summary>
        /// Plot information of any other kind gives angle 0. A categorical value needs the polar
        /// area, and the cast yields null when the annotation sits in another kind of area.
        /// </summary>
        private RadPolarVector CreateVector(AxisPlotInfo info, RadPoint center, double radius)
        {
            double angle = 0;
            if (info is NumericalAxisPlotInfo)
            {
                angle = ((NumericalAxisPlotInfo)info).ConvertToAngle();
            }
            else if (info is CategoricalAxisPlotInfo)
            {
                angle = ((CategoricalAxisPlotInfo)info).ConvertToAngle(this.chartArea as PolarChartAreaModel);
            }

            RadPolarVector vector = new RadPolarVector();
            vector.Center = center;
            vector.Angle = angle;
            // The end point lies on the circle of the given centre and radius, at the computed
            // angle.
            vector.Point = RadMath.GetArcPoint(angle, center, radius);
            return vector;
        }
    }

    /// <summary>
    /// A rectangle of a cartesian plot between values of the first axis (horizontally) and of
    /// the second axis (vertically); a bound that is not set reaches the plot's edge.
    /// </summary>
    public abstract class CartesianFromToAnnotationModel : ChartAnnotationModel
    {
        /// <summary>
        /// Each axis and bound is a chart property whose change invalidates the annotations.
        /// OnPropertyChanged also mirrors the values into fields, and the getters read those
        /// fields.
        /// </summary>
        internal static readonly int FirstAxisPropertyKey = PropertyKeys.Register(typeof(CartesianFromToAnnotationModel), "FirstAxis", ChartAreaInvalidateFlags.InvalidateAnnotations);
        internal static readonly int SecondAxisPropertyKey = PropertyKeys.Register(typeof(CartesianFromToAnnotationModel), "SecondAxis", ChartAreaInvalidateFlags.InvalidateAnnotations);
        internal static readonly int HorizontalFromPropertyKey = PropertyKeys.Register(typeof(CartesianFromToAnnotationModel), "HorizontalFrom", ChartAreaInvalidateFlags.InvalidateAnnotations);
        internal static readonly int HorizontalToPropertyKey = PropertyKeys.Register(typeof(CartesianFromToAnnotationModel), "HorizontalTo", ChartAreaInvalidateFlags.InvalidateAnnotations);
        internal static readonly int VerticalFromPropertyKey = PropertyKeys.Register(typeof(CartesianFromToAnnotationModel), "VerticalFrom", ChartAreaInvalidateFlags.InvalidateAnnotations);
        internal static readonly int VerticalToPropertyKey = PropertyKeys.Register(typeof(CartesianFromToAnnotationModel), "VerticalTo", ChartAreaInvalidateFlags.InvalidateAnnotations);

        internal AxisModel firstAxis;
        internal AxisModel secondAxis;
        internal object horizontalFrom;
        internal object horizontalTo;
        internal object verticalFrom;
        internal object verticalTo;
        /// <summary>
        /// Each stays null for a bound that is unset, or whose axis is missing or not updated.
        /// </summary>
        internal AxisPlotInfo horizontalFromPlot;
        internal AxisPlotInfo horizontalToPlot;
        internal AxisPlotInfo verticalFromPlot;
        internal AxisPlotInfo verticalToPlot;

        public AxisModel FirstAxis
        {
            get
            {
                return this.firstAxis;
            }
            set
            {
                this.SetValue(CartesianFromToAnnotationModel.FirstAxisPropertyKey, value);
            }
        }

        public AxisModel SecondAxis
        {
            get
            {
                return this.secondAxis;
            }
            set
            {
                this.SetValue(CartesianFromToAnnotationModel.SecondAxisPropertyKey, value);
            }
        }

        public object HorizontalFrom
        {
            get
            {
                return this.horizontalFrom;
            }
            set
            {
                this.SetValue(CartesianFromToAnnotationModel.HorizontalFromPropertyKey, value);
            }
        }

        public object HorizontalTo
        {
            get
            {
                return this.horizontalTo;
            }
            set
            {
                this.SetValue(CartesianFromToAnnotationModel.HorizontalToPropertyKey, value);
            }
        }

        public object VerticalFrom
        {
            get
            {
                return this.verticalFrom;
            }
            set
            {
                this.SetValue(CartesianFromToAnnotationModel.VerticalFromPropertyKey, value);
            }
        }

        public object VerticalTo
        {
            get
            {
                return this.verticalTo;
            }
            set
            {
                this.SetValue(CartesianFromToAnnotationModel.VerticalToPropertyKey, value);
            }
        }

        internal override void ResetState()
        {
            base.ResetState();
            // Drops the plots so a newly inserted annotation starts without them; UpdateCore
            // rebuilds all four.
            this.horizontalFromPlot = this.horizontalToPlot = this.verticalFromPlot = this.verticalToPlot = null;
        }

        /// <summary>
        /// The new value is copied into its field before UpdateCore, so the plots are rebuilt from
        /// the current bounds at once rather than only at the next layout. Base handling, and with
        /// it the invalidation, comes last.
        /// </summary>
        internal override void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (e.Key == CartesianFromToAnnotationModel.FirstAxisPropertyKey)
            {
                this.firstAxis = (AxisModel)e.NewValue;
            }
            else if (e.Key == CartesianFromToAnnotationModel.SecondAxisPropertyKey)
            {
                this.secondAxis = (AxisModel)e.NewValue;
            }
            else if (e.Key == CartesianFromToAnnotationModel.HorizontalFromPropertyKey)
            {
                this.horizontalFrom = e.NewValue;
            }
            else if (e.Key == CartesianFromToAnnotationModel.HorizontalToPropertyKey)
            {
                this.horizontalTo = e.NewValue;
            }
            else if (e.Key == CartesianFromToAnnotationModel.VerticalFromPropertyKey)
            {
                this.verticalFrom = e.NewValue;
            }
            else if (e.Key == CartesianFromToAnnotationModel.VerticalToPropertyKey)
            {
                this.verticalTo = e.NewValue;
            }

            this.UpdateCore();
            base.OnPropertyChanged(e);
        }

        protected override void UpdateCore()
        {
            // Horizontal bounds are values of the first axis and vertical ones of the second.
            // IsUpdated is not overridden here, so after Update the base flag is true even when
            // every plot is null.
            this.horizontalFromPlot = ChartAnnotationModel.CreatePlotInfo(this.firstAxis, this.horizontalFrom);
            this.horizontalToPlot = ChartAnnotationModel.CreatePlotInfo(this.firstAxis, this.horizontalTo);
            this.verticalFromPlot = ChartAnnotationModel.CreatePlotInfo(this.secondAxis, this.verticalFrom);
            this.verticalToPlot = ChartAnnotationModel.CreatePlotInfo(this.secondAxis, this.verticalTo);
        }
    }
}
