/*
 * Fills the band between the high and low values of a range series as one or more closed shapes.
 * GetPointsPositionsArrays turns runs of consecutive visible, non-empty points into pairs of
 * arrays, highs first and then lows. A hidden or empty point starts a new pair. DrawArea walks the
 * list two entries at a time, and GetLinePaths joins each pair into a path that runs forward along
 * the highs and back along the lows. Each path gets the series fill, border and an optional image
 * clipped to it.
 */
namespace Telerik.WinControls.UI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Telerik.WinControls.Paint;
    using Telerik.WinControls.Primitives;
    using Telerik.Charting;


	public class RangeSeriesDrawPart : ChartSeriesDrawPart
    {
        public RangeSeriesDrawPart(RangeSeries series, CartesianRenderer renderer)
            :base(series, renderer)
        { }

        public override void DrawSeriesParts()
		{
            this.DrawArea();
		}

        protected virtual void DrawArea()
        {
            List<PointF[]> pointsPositionsArrays = this.GetPointsPositionsArrays();
            CartesianRenderer renderer = (CartesianRenderer)Renderer;

            Graphics graphics = renderer.Graphics;
            RadGdiGraphics radGraphics = new RadGdiGraphics(graphics);

            // Steps by two because the list always holds a high array followed by its matching low
            // array.
            for (int i = 0; i < pointsPositionsArrays.Count; i+=2)
            {
                PointF[] highPoints = pointsPositionsArrays[i];
                PointF[] lowPoints = pointsPositionsArrays[i + 1];
                // Guards against empty arrays; GetPointsPositionsArrays here never adds them, but
                // an override could.
                if (highPoints.Length == 0 || lowPoints.Length == 0)
                {
                    continue;
                }

                // Fill and border are sized against the whole series layout slot. The image is
                // laid out over the cartesian clip rectangle and only shows inside the path.
                RectangleF bounds = ChartRenderer.ToRectangleF(this.Element.Model.layoutSlot);
                RectangleF clip = renderer.Area.GetCartesianClipRect();
                
                GraphicsPath linePaths = this.GetLinePaths(highPoints, lowPoints);
                // A null path means the pair held no points, so nothing is painted for it.
                if (linePaths != null)
                {
                    FillPrimitiveImpl fillImpl = new FillPrimitiveImpl(this.Element, null);
                    fillImpl.PaintFill(radGraphics, linePaths, bounds);

                    BorderPrimitiveImpl borderImpl = new BorderPrimitiveImpl(this.Element, null);
                    borderImpl.PaintBorder(radGraphics, null, linePaths, bounds);

                    RangeSeries series = (RangeSeries)this.Element;
                    if (series.Image != null)
                    {
                        graphics.SetClip(linePaths);
                        ImagePrimitiveImpl impl = new ImagePrimitiveImpl(series);
                        impl.PaintImage(radGraphics, series.Image, clip, series.ImageLayout, series.ImageAlignment, series.ImageOpacity, false);
                        graphics.ResetClip();
                    }
                }
            }
        }

        protected virtual void DrawPoints()
        { }

        protected virtual List<PointF[]> GetPointsPositionsArrays()
        {
            List<PointF[]> result = new List<PointF[]>();

            List<PointF> high = new List<PointF>();
            List<PointF> low = new List<PointF>();

            // Orientation decides which screen axis runs along the categories, and so how points
            // are placed and sorted.
            bool isVertical = ((CartesianRenderer)this.Renderer).Area.Orientation == Orientation.Vertical;

            for (int i = 0; i < this.Element.Children.Count; i++)
            {
                // A hidden or empty point closes the current run, so a gap splits the band into
                // separate shapes instead of bridging it.
                if (!this.Element.Children[i].IsVisible || this.Element.DataPoints[i].isEmpty)
                {
                    if (high.Count > 0)
                    {
                        // Highs are sorted ascending and lows descending along the category axis,
                        // so appending lows after highs traces the outline once around the band.
                        high.Sort(new PointFComparer(false, isVertical));
                        low.Sort(new PointFComparer(true, isVertical));

                        result.Add(high.ToArray());
                        result.Add(low.ToArray());

                        high = new List<PointF>();
                        low = new List<PointF>();
                    }

                    continue;
                }

                RadRect bounds = this.Element.DataPoints[i].LayoutSlot;
                // Vertical: the high is at the slot's top-center and the low at its bottom-center.
                // Horizontal: the high is at the right-center and the low at the left-center.
                if (isVertical)
                {
                    high.Add(new PointF(this.OffsetX + (float)bounds.Center.X, this.OffsetY + (float)bounds.Y));
                    low.Add(new PointF(this.OffsetX + (float)bounds.Center.X, this.OffsetY + (float)bounds.Bottom));
                }
                else
                {
                    high.Add(new PointF(this.OffsetX + (float)bounds.Right, this.OffsetY + (float)bounds.Center.Y));
                    low.Add(new PointF(this.OffsetX + (float)bounds.X, this.OffsetY + (float)bounds.Center.Y));
                }
            }

            // Flushes the last run, which no gap closed.
            if (high.Count > 0)
            {
                high.Sort(new PointFComparer(false, isVertical));
                low.Sort(new PointFComparer(true, isVertical));

                result.Add(high.ToArray());
                result.Add(low.ToArray());
            }

            return result;
        }

        protected virtual GraphicsPath GetLinePaths(PointF[] highPoints, PointF[] lowPoints)
        {
            GraphicsPath graphicsPath = new GraphicsPath();

            if (highPoints.Length == 1)
            {
                // A single point yields only a line from its high to its low, with no enclosed
                // area.
                graphicsPath.AddLine(highPoints[0], lowPoints[0]);
            }
            else if (highPoints.Length > 1)
            {
                var series = this.Element as RangeSeries;

                // Spline mode replaces the straight runs with cardinal curves at the series
                // tension; the joining lines at both ends stay straight.
                if (series != null && series.Spline)
                {
                    graphicsPath.AddCurve(highPoints, series.SplineTension);
                    graphicsPath.AddLine(highPoints[highPoints.Length - 1], lowPoints[0]);
                    graphicsPath.AddCurve(lowPoints, series.SplineTension);
                    graphicsPath.AddLine(lowPoints[lowPoints.Length - 1], highPoints[0]);
                }
                else
                {
                    // Vertical example with highs at x 10, 20, 30: lines go along the highs from
                    // 10 to 30, across to the low at 30, along the lows back to 10, then up to the
                    // high at 10, closing the band.
                    graphicsPath.AddLines(highPoints);
                    graphicsPath.AddLine(highPoints[highPoints.Length - 1], lowPoints[0]);
                    graphicsPath.AddLines(lowPoints);
                    graphicsPath.AddLine(lowPoints[lowPoints.Length - 1], highPoints[0]);
                }
            }
            else
            {
                return null;
            }

            return graphicsPath;
        }

        /// <summary>
        /// Orders points by X for vertical charts and by Y otherwise; reverse makes the order
        /// descending.
        /// </summary>
        private class PointFComparer : IComparer<PointF>
        {
            private bool reverse;
            private bool vertical;
            public PointFComparer(bool reverse, bool vertical)
            {
                this.reverse = reverse;
                this.vertical = vertical;
            }

            public int Compare(PointF x, PointF y)
            {
                if (this.vertical)
                {
                    if (this.reverse)
                    {
                        return y.X.CompareTo(x.X);
                    }
                    return x.X.CompareTo(y.X);
                }
                if (this.reverse)
                {
                    return y.Y.CompareTo(x.Y);
                }
                return x.Y.CompareTo(y.Y);
            }
        }
	}
}
