/*
 * Draws each point of a candlestick series as a wick-and-body figure. DrawSeriesParts walks the
 * element's children alongside its data points by index, turns each layout slot into a drawing
 * rectangle, asks ConstructPath for the figure, and paints background, fill and border.
 * ConstructPath picks one of three path builders by whether the point rises, falls or neither.
 * Each builder adds an upper wick, a body or flat line, and a lower wick, using the plot's
 * physical open and close as offsets from the slot top.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.Charting;
using Telerik.WinControls.RenderingHelpers;
using Telerik.WinControls.Primitives;
using System.Drawing.Drawing2D;
using Telerik.WinControls.Paint;

namespace Telerik.WinControls.UI
{
	/// <summary>
	/// Provides functionality for drawing a financial series with Candlestick style.
	/// </summary>
	public class CandlestickSeriesDrawPart : OhlcSeriesDrawPart
	{
		/// <summary>
		/// Initializes a new instance of the CandlestickSeriesDrawPart class.
		/// </summary>
		public CandlestickSeriesDrawPart(CandlestickSeries series, IChartRenderer renderer)
			: base(series, renderer)
		{
		}

		/// <summary>
		/// Paints the series in the chart area.
		/// </summary>
		public override void DrawSeriesParts()
		{
			RadGdiGraphics graphics = new RadGdiGraphics((System.Drawing.Graphics)this.Renderer.Surface);

			// Children and DataPoints are read at the same index, so both lists must hold the same
			// points in the same order.
			for (int i = 0; i < this.Element.Children.Count; i++)
			{
				DataPointElement element = (DataPointElement)this.Element.Children[i];

				RadRect pointSlot = this.Element.DataPoints[i].LayoutSlot;
				RectangleF newRect = new RectangleF((float)(OffsetX + pointSlot.X), (float)(OffsetY + pointSlot.Y), (float)pointSlot.Width, (float)pointSlot.Height);
				// The rectangle is moved down one pixel before drawing, the same shift the base
				// class applies.
				newRect.Y += 1;

				// ConstructPath reads the point's members directly, so every data point of this
				// series must be an OhlcDataPoint for the cast to yield a usable value.
				OhlcDataPoint point = this.Element.DataPoints[i] as OhlcDataPoint;
                GraphicsPath elementPath = this.ConstructPath(point, newRect);

				if (element.BackgroundShape != null)
				{
					element.BackgroundShape.Paint(graphics.UnderlayGraphics, newRect);
				}

				// Only falling points get a filled body; rising and unchanged points are drawn by
				// their border alone, which leaves their body hollow.
				if (point.IsFalling)
				{
					FillPrimitiveImpl fillprimitive = new FillPrimitiveImpl(element, null);
					fillprimitive.PaintFill(graphics, elementPath, newRect);
				}

				BorderPrimitiveImpl borderPrimitive = new BorderPrimitiveImpl(element, null);
				borderPrimitive.PaintBorder(graphics, null, elementPath, newRect);
			}
		}

		/// <summary>
		/// Constructs the path to drawing the ohlc series
		/// </summary>
		protected override GraphicsPath ConstructPath(OhlcDataPoint point, RectangleF slot)
		{
			GraphicsPath graphicsPath = new GraphicsPath();

			// Without a numerical plot there are no physical coordinates, so the empty path is
			// returned.
			if (point.NumericalPlot != null)
			{
				if (point.IsRising)
				{
					graphicsPath = this.GetRaisingPointPath(point, slot);
				}
				else if (point.IsFalling)
				{
					graphicsPath = this.GetFallingPointPath(point, slot);
				}
				else
				{
					graphicsPath = this.GetCrossPointPath(point, slot);
				}
			}

			return graphicsPath;
		}

		/// <summary>
		/// Constructs the path to drawing the candlestick element
		/// </summary>
		protected virtual GraphicsPath GetFallingPointPath(OhlcDataPoint point, RectangleF slot)
		{
			GraphicsPath graphicsPath = new GraphicsPath();

			// The upper wick runs from the slot top down to the open, which is the body's top on a
			// falling point; it is skipped when open equals high.
			if (point.Open < point.High)
			{
				graphicsPath.AddLine(slot.X + slot.Width / 2, slot.Y, slot.X + slot.Width / 2, slot.Y + (float)point.NumericalPlot.PhysicalOpen);
				graphicsPath.CloseFigure();
			}

			// When open and close map to the same offset, a horizontal line across the full slot
			// width takes the place of a body of zero height.
			if (point.NumericalPlot.PhysicalOpen == point.NumericalPlot.PhysicalClose)
			{
				graphicsPath.AddLine(slot.X, slot.Y + (float)point.NumericalPlot.PhysicalClose, slot.Right, slot.Y + (float)point.NumericalPlot.PhysicalClose);
			}
			else
			{
				// Body height is PhysicalClose minus PhysicalOpen; for example, open at offset 20
				// and close at 50 give a body starting at slot.Y+20 that is 30 units tall.
				graphicsPath.AddRectangle(new RectangleF(slot.X, slot.Y + (float)point.NumericalPlot.PhysicalOpen, slot.Width, (float)(point.NumericalPlot.PhysicalClose - point.NumericalPlot.PhysicalOpen)));
			}

			graphicsPath.CloseFigure();

			// The lower wick starts at the close, the body's bottom here, and reaches slot.Bottom;
			// it is left out when close equals low.
			if (point.Close > point.Low)
			{
				graphicsPath.AddLine(slot.X + slot.Width / 2, slot.Y + (float)point.NumericalPlot.PhysicalClose, slot.X + slot.Width / 2, slot.Bottom);
			}

			return graphicsPath;
		}

		/// <summary>
		/// Constructs the path to drawing the candlestick element
		/// </summary>
		protected virtual GraphicsPath GetRaisingPointPath(OhlcDataPoint point, RectangleF slot)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			if (point.Close < point.High)
			{
				graphicsPath.AddLine(slot.X + slot.Width / 2, slot.Y, slot.X + slot.Width / 2, slot.Y + (float)point.NumericalPlot.PhysicalClose);
				graphicsPath.CloseFigure();
			}

			if (point.NumericalPlot.PhysicalOpen == point.NumericalPlot.PhysicalClose)
			{
				graphicsPath.AddLine(slot.X, slot.Y + (float)point.NumericalPlot.PhysicalClose, slot.Right, slot.Y + (float)point.NumericalPlot.PhysicalClose);
			}
			else
			{
				// The rising body starts at the close and is at least one unit tall, so offsets of
				// 50 for open and 49.6 for close still give a height of 1 instead of 0.4.
				graphicsPath.AddRectangle(new RectangleF(slot.X, slot.Y + (float)point.NumericalPlot.PhysicalClose, slot.Width, Math.Max(1f, (float)(point.NumericalPlot.PhysicalOpen - point.NumericalPlot.PhysicalClose))));
			}

			graphicsPath.CloseFigure();

			if (point.Open > point.Low)
			{
				graphicsPath.AddLine(slot.X + slot.Width / 2, slot.Y + (float)point.NumericalPlot.PhysicalOpen, slot.X + slot.Width / 2, slot.Bottom);
			}

			return graphicsPath;
		}

		/// <summary>
		/// Constructs the path to drawing the candlestick element
		/// </summary>
		protected virtual GraphicsPath GetCrossPointPath(OhlcDataPoint point, RectangleF slot)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			if (point.Close < point.High)
			{
				graphicsPath.AddLine(slot.X + slot.Width / 2, slot.Y, slot.X + slot.Width / 2, slot.Y + (float)point.NumericalPlot.PhysicalClose);
				graphicsPath.CloseFigure();
			}

			// With open and close equal, the body shrinks to a horizontal line at the open, which
			// forms a cross with the wicks.
			graphicsPath.AddLine(slot.X, slot.Y + (float)point.NumericalPlot.PhysicalOpen, slot.Right, slot.Y + (float)point.NumericalPlot.PhysicalOpen);

			graphicsPath.CloseFigure();

			if (point.Open > point.Low)
			{
				graphicsPath.AddLine(slot.X + slot.Width / 2, slot.Y + (float)point.NumericalPlot.PhysicalOpen, slot.X + slot.Width / 2, slot.Bottom);
			}

			return graphicsPath;
		}
	}
}
