/*
 * Draws each point of an OHLC series as a bar: a vertical line with a tick to the left at the open
 * and a tick to the right at the close. DrawSeriesParts maps every layout slot, shifted by OffsetX
 * and OffsetY, to a rectangle, builds the path through the virtual ConstructPath, and paints
 * background and border. Derived classes replace both the path and the drawing. HitTest uses the
 * same slot mapping to find the point at a location.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.Charting;
using Telerik.WinControls.RenderingHelpers;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Paint;


namespace Telerik.WinControls.UI
{
	/// <summary>
	/// Provides common functionality for drawing Ohlc series.
	/// </summary>
	public class OhlcSeriesDrawPart : ChartSeriesDrawPart
	{
		public OhlcSeriesDrawPart(OhlcSeries series, IChartRenderer renderer)
			: base(series, renderer)
		{
		}

		/// <summary>
		/// Paints the series in the chart area.
		/// </summary>
		public override void DrawSeriesParts()
		{
			RadGdiGraphics graphics = new RadGdiGraphics((System.Drawing.Graphics)this.Renderer.Surface);

			for (int i = 0; i < this.Element.Children.Count; i++)
			{
				DataPointElement element = (DataPointElement)this.Element.Children[i];

				RadRect pointSlot = this.Element.DataPoints[i].LayoutSlot;
				RectangleF newRect = new RectangleF((float)(OffsetX + pointSlot.X), (float)(OffsetY + pointSlot.Y), (float)pointSlot.Width, (float)pointSlot.Height);
				newRect.Y += 1;

				OhlcDataPoint point = this.Element.DataPoints[i] as OhlcDataPoint;
                GraphicsPath elementPath = this.ConstructPath(point, newRect);

				if (element.BackgroundShape != null)
				{
					element.BackgroundShape.Paint(graphics.UnderlayGraphics, newRect);
				}

				BorderPrimitiveImpl borderPrimitive = new BorderPrimitiveImpl(element, null);
				borderPrimitive.PaintBorder(graphics, null, elementPath, newRect);
			}
		}

		/// <summary>
		/// Constructs the path to drawing the ohlc series
		/// </summary>
		protected virtual GraphicsPath ConstructPath(OhlcDataPoint point, RectangleF slot)
		{
			GraphicsPath graphicsPath = new GraphicsPath();

			if (point.NumericalPlot != null)
			{
				// An open equal to the low or the high is snapped to the slot's bottom or top edge
				// instead of using its physical offset.
				if (point.Low == point.Open)
				{
					graphicsPath.AddLine(slot.X, slot.Bottom, slot.X + slot.Width / 2, slot.Bottom);
				}
				else if (point.High == point.Open)
				{
					graphicsPath.AddLine(slot.X, slot.Y, slot.X + slot.Width / 2, slot.Y);
				}
				else
				{
					graphicsPath.AddLine(slot.X, slot.Y + (float)point.NumericalPlot.PhysicalOpen, slot.X + slot.Width / 2, slot.Y + (float)point.NumericalPlot.PhysicalOpen);
				}
				graphicsPath.CloseFigure();

				// The vertical line spans the whole slot height at its horizontal center.
				graphicsPath.AddLine(slot.X + slot.Width / 2, slot.Y, slot.X + slot.Width / 2, slot.Bottom);
				graphicsPath.CloseFigure();

				// For an odd width the close tick ends one pixel short of the right edge: X 10 and
				// width 7 give center 13.5 and an end at 16 instead of 17. A width of 7.5 leaves a
				// remainder of 1.5 and keeps the full edge.
				float width = (slot.Width % 2) == 1 ? slot.Right - 1 : slot.Right;
				// The close tick follows the same snapping as the open tick, to the bottom edge at
				// the low and the top edge at the high.
				if (point.Low == point.Close)
				{
					graphicsPath.AddLine(slot.X + slot.Width / 2, slot.Bottom, width, slot.Bottom);
				}
				else if (point.High == point.Close)
				{
					graphicsPath.AddLine(slot.X + slot.Width / 2, slot.Y, width, slot.Y);
				}
				else
				{
					graphicsPath.AddLine(slot.X + slot.Width / 2, slot.Y + (float)point.NumericalPlot.PhysicalClose, width, slot.Y + (float)point.NumericalPlot.PhysicalClose);
				}
			}

			return graphicsPath;
		}

		/// <summary>
		/// Determines the data point from x and y coordinates.
		/// </summary>
		/// <param name="location">A Point that contains the X, Y coordinates of the point</param>
		/// <returns>The element which contains the location</returns>
		public override Telerik.Charting.DataPoint HitTest(Point location)
		{
			// Points are checked in order and the first slot containing the location wins. Unlike
			// drawing, the rectangle is not shifted down one pixel. If none matches, the base
			// class decides.
			for (int i = 0; i < this.Element.DataPoints.Count; i++)
			{
				RadRect pointSlot = this.Element.DataPoints[i].LayoutSlot;
				RectangleF newRect = new RectangleF((float)(OffsetX + pointSlot.X), (float)(OffsetY + pointSlot.Y), (float)pointSlot.Width, (float)pointSlot.Height);

				if (newRect.Contains(location.X, location.Y))
				{
					return this.Element.DataPoints[i];
				}
			}

			return base.HitTest(location);
		}
	}
}
