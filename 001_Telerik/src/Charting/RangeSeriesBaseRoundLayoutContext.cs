/*
 * Works out pixel geometry for laying out range series and moves each point's layoutSlot edges
 * onto grid lines or onto edges that earlier points already used. The constructor reads the plot
 * direction and origin from the series once. It also takes the zoomed plot area in whole pixels
 * and finds the pixel line where the origin lies. SnapPointToGridLine relies on the stored
 * PlotDirection to choose the vertical or horizontal helpers. The two static
 * SnapNormalizedValueToPrevious methods share a dictionary supplied by the caller across points,
 * so equal normalized values land on the same pixel. Every snap changes point.layoutSlot in place
 * and clamps its size at zero.
 */
using System;
using System.Collections.Generic;

namespace Telerik.Charting
{
    internal class RangeSeriesBaseRoundLayoutContext
    {
        /// <summary>
        /// Pixel position of the origin line: a Y value for vertical plots and an X value for
        /// horizontal ones.
        /// </summary>
        public double PlotLine = 0d;
        public double PlotOrigin;
        public AxisPlotDirection PlotDirection;
        public RadRect PlotArea;

        public RangeSeriesBaseRoundLayoutContext(RangeSeriesBaseModel series)
        {
            var area = series.chartArea as CartesianChartAreaModel;
            // Outside a Cartesian area the constructor stops here, so PlotLine stays 0 and the
            // other fields keep their defaults.
            if (area == null)
                return;

            this.PlotDirection = series.GetTypedValue(AxisModel.PlotDirectionPropertyKey, AxisPlotDirection.Vertical);
            this.PlotOrigin = series.GetTypedValue(AxisModel.PlotOriginPropertyKey, 0d);

            this.PlotArea = area.plotArea.layoutSlot;
            // Adding 0.5 before the int cast rounds a non-negative size to whole pixels; width 301
            // at zoom 1.5 gives 451.5 + 0.5 = 452.
            this.PlotArea.Width = (int)(this.PlotArea.Width * series.chartArea.view.ZoomWidth + 0.5d);
            this.PlotArea.Height = (int)(this.PlotArea.Height * series.chartArea.view.ZoomHeight + 0.5d);

            if (this.PlotDirection == AxisPlotDirection.Vertical)
            {
                if (this.PlotOrigin == 0)
                {
                    this.PlotLine = this.PlotArea.Bottom;
                }
                else if (this.PlotOrigin == 1)
                {
                    this.PlotLine = this.PlotArea.Y;
                }
                else
                {
                    // With Height 200, origin 0.5 and 4 major ticks on the second axis, (int)(100
                    // + 0.5) = 100, so PlotLine = Bottom - 100.
                    double tickOffset = (series.SecondAxis.majorTickCount % 2 == 0) ? 0.5d : 0d;
                    this.PlotLine = this.PlotArea.Bottom - (int)((this.PlotOrigin) * this.PlotArea.Height + tickOffset);
                }
            }
            else
            {
                if (this.PlotOrigin == 0)
                {
                    this.PlotLine = this.PlotArea.X;
                }
                else if (this.PlotOrigin == 1)
                {
                    this.PlotLine = this.PlotArea.Right;
                }
                else
                {
                    // Here the 0.5 offset applies when the first axis has an odd major tick count;
                    // Width 300, origin 0.5 and 3 ticks give PlotLine = X + 150.
                    double tickOffset = (series.FirstAxis.majorTickCount % 2 != 0) ? 0.5d : 0d;
                    this.PlotLine = this.PlotArea.X + (int)((this.PlotOrigin) * this.PlotArea.Width + tickOffset);
                }
            }
        }

        /// <summary>
        /// Each edge is snapped only when its snap index points to an existing tick and its
        /// normalized value is close to that tick's value, so an index such as -1 leaves the edge
        /// alone.
        /// </summary>
        public void SnapPointToGridLine(RangeDataPoint point)
        {
            if (point.numericalPlot.SnapTickIndex >= 0 && point.numericalPlot.SnapTickIndex < point.numericalPlot.Axis.ticks.Count)
            {
                AxisTickModel tick = point.numericalPlot.Axis.ticks[point.numericalPlot.SnapTickIndex];
                if (RadMath.AreClose(point.numericalPlot.NormalizedHigh, (double)tick.normalizedValue))
                {
                    if (this.PlotDirection == AxisPlotDirection.Vertical)
                    {
                        SnapHighToVerticalGridLine(point, tick.layoutSlot);
                    }
                    else
                    {
                        SnapHighToHorizontalGridLine(point, tick.layoutSlot);
                    }
                }
            }

            if (point.numericalPlot.SnapBaseTickIndex >= 0 && point.numericalPlot.SnapBaseTickIndex < point.numericalPlot.Axis.ticks.Count)
            {
                AxisTickModel tick = point.numericalPlot.Axis.ticks[point.numericalPlot.SnapBaseTickIndex];
                if (RadMath.AreClose(point.numericalPlot.NormalizedLow, (double)tick.normalizedValue))
                {
                    if (this.PlotDirection == AxisPlotDirection.Vertical)
                    {
                        SnapLowToVerticalGridLine(point, tick.layoutSlot);
                    }
                    else
                    {
                        SnapLowToHorizontalGridLine(point, tick.layoutSlot);
                    }
                }
            }
        }

        /// <summary>
        /// The first point that has a given normalized value records its pixel edge in the
        /// dictionary, and later points with exactly that key are moved onto the recorded edge.
        /// When Low equals High on a new point, both keys resolve to its Bottom, so Y drops onto
        /// Bottom and Height becomes 0.
        /// </summary>
        internal static void SnapNormalizedValueToPreviousY(RangeDataPoint point, Dictionary<double, double> normalizedValueToY)
        {
            if (!normalizedValueToY.ContainsKey(point.numericalPlot.NormalizedLow))
                normalizedValueToY[point.numericalPlot.NormalizedLow] = point.layoutSlot.Bottom;

            if (!normalizedValueToY.ContainsKey(point.numericalPlot.NormalizedHigh))
                normalizedValueToY[point.numericalPlot.NormalizedHigh] = point.layoutSlot.Y;

            // The low step moves Bottom to the recorded value by changing Height alone, so it has
            // to run before the high step, which then moves Y while keeping Bottom fixed.
            double diff = normalizedValueToY[point.numericalPlot.NormalizedLow] - point.layoutSlot.Bottom;
            point.layoutSlot.Height += diff;

            diff = normalizedValueToY[point.numericalPlot.NormalizedHigh] - point.layoutSlot.Y;
            point.layoutSlot.Y += diff;
            point.layoutSlot.Height -= diff;

            // Recorded edges can cross, which makes the height negative, so it is clamped to 0.
            if (point.layoutSlot.Height < 0)
                point.layoutSlot.Height = 0;
        }

        /// <summary>
        /// This is the horizontal form: Low maps to X and High maps to Right. Moving X changes
        /// Width so Right stays put, and then Width moves Right.
        /// </summary>
        internal static void SnapNormalizedValueToPreviousX(RangeDataPoint point, Dictionary<double, double> normalizedValueToX)
        {
            if (!normalizedValueToX.ContainsKey(point.numericalPlot.NormalizedLow))
                normalizedValueToX[point.numericalPlot.NormalizedLow] = point.layoutSlot.X;

            if (!normalizedValueToX.ContainsKey(point.numericalPlot.NormalizedHigh))
                normalizedValueToX[point.numericalPlot.NormalizedHigh] = point.layoutSlot.Right;

            double diff = normalizedValueToX[point.numericalPlot.NormalizedLow] - point.layoutSlot.X;
            point.layoutSlot.X += diff;
            point.layoutSlot.Width -= diff;

            diff = normalizedValueToX[point.numericalPlot.NormalizedHigh] - point.layoutSlot.Right;
            point.layoutSlot.Width += diff;

            if (point.layoutSlot.Width < 0)
                point.layoutSlot.Width = 0;
        }

        /// <summary>
        /// Sets Right to the tick's whole-pixel centre plus 1; Right 110 and centre 105 give diff
        /// 5, so Width shrinks by 4 and Right becomes 106.
        /// </summary>
        private static void SnapHighToHorizontalGridLine(RangeDataPoint point, RadRect tickRect)
        {
            double center = tickRect.X + (int)(tickRect.Width / 2);
            double diff = point.layoutSlot.Right - center;
            point.layoutSlot.Width -= diff - 1;
            if (point.layoutSlot.Width < 0)
                point.layoutSlot.Width = 0;
        }

        /// <summary>
        /// Sets X to the centre plus 1 and keeps Right fixed; X 10 and centre 8 give diff 2, so X
        /// becomes 9 and Width grows by 1.
        /// </summary>
        private static void SnapLowToHorizontalGridLine(RangeDataPoint point, RadRect tickRect)
        {
            double center = tickRect.X + (int)(tickRect.Width / 2);
            double diff = point.layoutSlot.X - center;
            point.layoutSlot.X += 1 - diff;
            point.layoutSlot.Width -= 1 - diff;
            if (point.layoutSlot.Width < 0)
                point.layoutSlot.Width = 0;
        }

        /// <summary>
        /// Empty points are left as they are; the others get Y moved to the centre of the tick, and
        /// Height absorbs the shift so Bottom does not move.
        /// </summary>
        private static void SnapHighToVerticalGridLine(RangeDataPoint point, RadRect tickRect)
        {
            if (point.isEmpty) return;

            double center = tickRect.Y + (int)(tickRect.Height / 2);
            double diff = point.layoutSlot.Y - center;
            point.layoutSlot.Y -= diff;
            point.layoutSlot.Height += diff;
            if (point.layoutSlot.Height < 0)
                point.layoutSlot.Height = 0;
        }

        /// <summary>
        /// Moves Bottom onto the centre of the tick by changing Height only; Y stays fixed.
        /// </summary>
        private static void SnapLowToVerticalGridLine(RangeDataPoint point, RadRect tickRect)
        {
            if (point.isEmpty) return;

            double center = tickRect.Y + (int)(tickRect.Height / 2);
            double diff = point.layoutSlot.Bottom - center;
            point.layoutSlot.Height -= diff;
            if (point.layoutSlot.Height < 0)
                point.layoutSlot.Height = 0;
        }
    }
}
