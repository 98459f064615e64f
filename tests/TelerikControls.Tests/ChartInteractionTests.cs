/*
 * Puts a RadChartView with controllers on a shown form and drives it by calling the control's
 * non-public OnMouse handlers through reflection. It then checks the raised events, the view's
 * zoom and pan, the selection, the drill views, the tooltip text and drawn pixels. Host shows the
 * form, and Fill adds the same line and bar series to any view. At turns a data point's slot into
 * control coordinates, and Drag sends a press, two moves and a release. Each test disposes its
 * form through using, so no state is shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.UI;
using Xunit;

namespace TelerikControls.Tests
{
    /// <summary>
    /// The chart's controllers on a shown form, driven by the control's own mouse events.
    /// </summary>
    public class ChartInteractionTests
    {
        // A line (30 10 45 15 30) drawn over bars (20 35 50 40 25) on the categories A..E.
        static Form Host(out RadChartView chart, params ChartViewController[] controllers)
        {
            // Filling the dock makes the chart take the form's 640×440 client area.
            chart = new RadChartView { Dock = DockStyle.Fill };
            // The empty prefix gives categories A..E; drill-down passes a prefix to build the
            // inner view's categories.
            Fill(chart.View, "");
            foreach (ChartViewController controller in controllers)
            {
                chart.Controllers.Add(controller);
            }
            Form form = new Form { ClientSize = new Size(640, 440) };
            form.Controls.Add(chart);
            // Showing the form and pumping messages creates and lays out the control before any
            // coordinates are read from it.
            form.Show();
            Application.DoEvents();
            return form;
        }

        static void Fill(ChartView view, string prefix)
        {
            LineSeries line = new LineSeries();
            BarSeries bars = new BarSeries();
            // a holds the bar values and b the line values.
            double[] a = { 20, 35, 50, 40, 25 }, b = { 30, 10, 45, 15, 30 };
            for (int i = 0; i < a.Length; i++)
            {
                line.DataPoints.Add(new CategoricalDataPoint(b[i], prefix + (char)('A' + i)));
                bars.DataPoints.Add(new CategoricalDataPoint(a[i], prefix + (char)('A' + i)));
            }
            // The line is added first, so Series[1] is always the bar series, which Bar relies on.
            view.Series.Add(line);
            view.Series.Add(bars);
        }

        /// <summary>The centre of a point's slot in the control.</summary>
        static Point At(RadChartView chart, DataPoint point)
        {
            IChartView view = chart.View;
            // A slot is in plot coordinates; adding the viewport offset and the plot origin, which
            // goes negative when panned, gives client pixels.
            return new Point((int)(point.LayoutSlot.Center.X + view.Viewport.X + view.PlotOriginX), (int)(point.LayoutSlot.Center.Y + view.Viewport.Y + view.PlotOriginY));
        }

        /// <summary>Raises the control's mouse event ("Enter", "Down", "Move", "Up", "Wheel") at a point.</summary>
        static void Mouse(Control control, string name, Point at, MouseButtons button = MouseButtons.Left, int delta = 0)
        {
            // The handler name is picked from the event name; MouseEventArgs derives from
            // EventArgs, so it also serves OnMouseEnter. The click count is always 1.
            typeof(Control).GetMethod("OnMouse" + name, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, at.X, at.Y, delta) });
        }

        static void Drag(Control control, Point from, Point to)
        {
            Mouse(control, "Down", from);
            // The midpoint move gives controllers an intermediate position; the still indicator
            // sees it as "moving 251".
            Mouse(control, "Move", new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2));
            Mouse(control, "Move", to);
            Mouse(control, "Up", to);
        }

        static DataPoint Bar(RadChartView chart, int index)
        {
            return chart.Series[1].DataPoints[index];
        }

        [Fact]
        public void HoveringABarShowsItsTooltipWithTheHandlersText()
        {
            ChartTooltipController tooltip = new ChartTooltipController();
            DataPoint asked = null;
            // The handler records which point asked and puts "Tip " in front of the default text.
            tooltip.DataPointTooltipTextNeeded += (s, e) => { asked = e.DataPoint; e.Text = "Tip " + e.Text; };
            RadChartView chart;
            tooltip.ToolTip.ShowAlways = true;
            using (Host(out chart, tooltip))
            {
                Mouse(chart, "Enter", Point.Empty);
                Mouse(chart, "Move", At(chart, Bar(chart, 2)), MouseButtons.None);
                PdfViewerTests.Pump(100);
                Assert.Same(Bar(chart, 2), asked);
                // Bar 2 has the value 50 and the category C, which the default text lists on two
                // lines.
                Assert.Equal("Tip Value: 50" + Environment.NewLine + "Category: C", tooltip.ToolTip.GetToolTip(chart));
                Mouse(chart, "Move", new Point(5, 5), MouseButtons.None);
                // Moving to a corner away from any point clears the tooltip.
                Assert.Equal("", tooltip.ToolTip.GetToolTip(chart));
            }
        }

        [Fact]
        public void TrackballFollowsThePointerWithThePointsOfItsCategory()
        {
            ChartTrackballController trackball = new ChartTrackballController();
            List<DataPoint> points = null;
            trackball.TextNeeded += (s, e) => { points = e.Points.Select(p => p.DataPoint).ToList(); e.Text = "values"; };
            RadChartView chart;
            using (Host(out chart, trackball))
            {
                Point c = At(chart, Bar(chart, 2));
                // Ten pixels to the right of bar C's centre at an arbitrary height, the trackball
                // still picks category C: the line's 45 and the bar's 50, sorted.
                Mouse(chart, "Move", new Point(c.X + 10, 60), MouseButtons.None);
                Assert.Equal(new[] { 45.0, 50.0 }, points.Select(p => ((CategoricalDataPoint)p).Value.Value).OrderBy(v => v));
                Assert.Equal("values", trackball.Element.Text);
                Assert.True(trackball.Element.Visibility == Telerik.WinControls.ElementVisibility.Visible);

                // The info box moves by its offset, once.
                float top = trackball.Element.PositionOffset.Height;
                // The offset is applied on the next move and added only once, as the assertion
                // below checks.
                trackball.InfoElementOffset = new Size(0, 20);
                Mouse(chart, "Move", new Point(c.X + 12, 60), MouseButtons.None);
                Assert.Equal(top + 20, trackball.Element.PositionOffset.Height);
            }
        }

        [Fact]
        public void ZoomAndPanInCodeAndDragPanInTheControllersDirections()
        {
            ChartPanZoomController panZoom = new ChartPanZoomController();
            RadChartView chart;
            using (Host(out chart, panZoom))
            {
                List<string> events = new List<string>();
                chart.View.ZoomChanging += (s, e) => events.Add("zooming " + e.NewHorizontalScaleFactor);
                chart.View.ZoomChanged += (s, e) => events.Add("zoomed");
                chart.View.PanChanged += (s, e) => events.Add("panned");
                IChartView view = chart.View;
                // ZoomChanging carries the new factor 2; Pan then moves the origin to -100, -50.
                chart.Zoom(2, 2);
                chart.Pan(-100, -50);
                Assert.Equal(new[] { "zooming 2", "zoomed", "panned" }, events);
                Assert.Equal(new[] { 2.0, 2.0, -100, -50 }, new[] { view.ZoomWidth, view.ZoomHeight, view.PlotOriginX, view.PlotOriginY });

                // Horizontal, the default mode, pans horizontally only; dragging right shows what lies left.
                panZoom.PanZoomMode = ChartPanZoomMode.Horizontal;
                // The drag moves 40 right and 30 up; in horizontal mode X goes from -100 to -60
                // and Y is unchanged.
                Drag(chart, new Point(300, 200), new Point(340, 170));
                Assert.Equal(new[] { -60.0, -50 }, new[] { view.PlotOriginX, view.PlotOriginY });
                panZoom.PanZoomMode = ChartPanZoomMode.Vertical;
                // The drag moves 50 left and 30 up; in vertical mode Y goes from -50 to -80 and X
                // is unchanged.
                Drag(chart, new Point(300, 200), new Point(250, 170));
                Assert.Equal(new[] { -60.0, -80 }, new[] { view.PlotOriginX, view.PlotOriginY });
                // The plot never slides past its edges.
                panZoom.PanZoomMode = ChartPanZoomMode.Both;
                // A drag of +200, +200 would take the origin to 140, 120; it is held at 0, 0.
                Drag(chart, new Point(300, 200), new Point(500, 400));
                Assert.Equal(new[] { 0.0, 0 }, new[] { view.PlotOriginX, view.PlotOriginY });
            }
        }

        [Fact]
        public void ClickingBarsSelectsThemInSingleAndMultipleMode()
        {
            ChartSelectionController selection = new ChartSelectionController { SelectionMode = ChartSelectionMode.SingleDataPoint };
            RadChartView chart;
            using (Host(out chart, selection))
            {
                List<string> events = new List<string>();
                bool cancel = false;
                // The cancel flag is read each time the event fires, so setting it later takes
                // effect.
                chart.SelectedPointChanging += (s, e) => e.Cancel = cancel;
                chart.SelectedPointChanged += (s, e) => events.Add(Name(e.OldSelectedPoint) + ">" + Name(e.NewSelectedPoint) + " " + e.NewSelectedSeries.GetType().Name);
                Func<string> selected = () => string.Join(",", chart.Area.SelectedDataPoints.Select(Name));
                Action<int> click = i => { Mouse(chart, "Down", At(chart, Bar(chart, i))); Mouse(chart, "Up", At(chart, Bar(chart, i))); };

                // Clicking C and then D leaves only D; clicking D again deselects it and raises
                // "D>".
                click(2);
                click(3);
                Assert.Equal("D", selected());
                click(3);
                Assert.Equal("", selected());
                selection.SelectionMode = ChartSelectionMode.MultipleDataPoints;
                // In multiple mode both B and E stay selected, and the B>E event shows the
                // previous point as the old one.
                click(1);
                click(4);
                Assert.Equal("B,E", selected());
                Assert.Equal(new[] { ">C BarSeries", "C>D BarSeries", "D> BarSeries", ">B BarSeries", "B>E BarSeries" }, events);
                cancel = true;
                // The change to A is cancelled, so no event is added, the selection stays B,E and
                // E is still the selected point.
                click(0);
                Assert.Equal("B,E", selected());
                Assert.Same(Bar(chart, 4), selection.SelectedPoint);
                Assert.Same(chart.Series[1], selection.SelectedSeries);
            }
        }

        static string Name(DataPoint point)
        {
            // Categories are strings here, so the cast holds for every point Fill makes.
            return point == null ? "" : (string)((CategoricalDataPoint)point).Category;
        }

        [Fact]
        public void DraggingALassoZoomsToIt()
        {
            RadChartView chart;
            using (Host(out chart, new LassoZoomController()))
            {
                IChartView view = chart.View;
                RectangleF clip = chart.GetArea<CartesianArea>().GetCartesianClipRect();
                // The lasso covers a quarter of the clip width and half of its height, which
                // should give zooms of about 4 and 2.
                Point from = new Point((int)clip.X + 100, (int)clip.Y + 50), to = new Point(from.X + (int)clip.Width / 4, from.Y + (int)clip.Height / 2);
                Drag(chart, from, to);
                Assert.InRange(view.ZoomWidth, 3.98, 4.02);
                Assert.InRange(view.ZoomHeight, 1.99, 2.01);
                // The lasso's corner becomes the plot's corner.
                Assert.InRange(view.PlotOriginX, -100 * view.ZoomWidth - 1, -100 * view.ZoomWidth + 1);
                Assert.InRange(view.PlotOriginY, -50 * view.ZoomHeight - 1, -50 * view.ZoomHeight + 1);
            }
        }

        [Fact]
        public void ClickingABarDrillsDownAndTheBreadcrumbGoesBack()
        {
            RadChartView chart;
            using (Host(out chart, new DrillDownController()))
            {
                // The second view makes drill level 1 available.
                chart.Views.AddNew("Months");
                chart.ShowDrillNavigation = true;
                List<string> drills = new List<string>();
                chart.Drill += (s, e) =>
                {
                    drills.Add(e.Direction + " " + e.Level + " " + Name(e.SelectedPoint));
                    if (e.Direction == DrillDirection.Down)
                    {
                        // On the way down, the new view is filled with categories prefixed by the
                        // clicked name, so its first bar reads "C.A".
                        Fill(e.View, Name(e.SelectedPoint) + ".");
                    }
                };
                Mouse(chart, "Down", At(chart, Bar(chart, 2)));
                Mouse(chart, "Up", At(chart, Bar(chart, 2)));
                Application.DoEvents();
                Assert.Equal(1, chart.ChartElement.Wrapper.CurrentViewIndex);
                Assert.Equal("C.A", Name(Bar(chart, 0)));

                // The breadcrumb's home button goes back to the top; so does the back button.
                BreadcrumbDrillButtonsContainer buttons = chart.ChartElement.Children[0].Children.OfType<BreadcrumbDrillButtonsContainer>().Single();
                Action<int> click = i =>
                {
                    Rectangle button = buttons.Children[i].ControlBoundingRectangle;
                    // The press lands just inside the button's top-right corner.
                    Mouse(chart, "Down", new Point(button.Right - 2, button.Y + 2));
                    Mouse(chart, "Up", new Point(button.Right - 2, button.Y + 2));
                };
                // Button 0 is home and returns to view 0.
                click(0);
                Assert.Equal(0, chart.ChartElement.Wrapper.CurrentViewIndex);
                // In HomeBackButtons mode, drilling down in code and then pressing button 1 (back)
                // also returns to view 0.
                chart.ChartElement.DrillNavigationMode = DrillNavigationMode.HomeBackButtons;
                chart.DrillDown(Bar(chart, 1));
                Application.DoEvents();
                click(1);
                Assert.Equal(0, chart.ChartElement.Wrapper.CurrentViewIndex);
                // Going up carries no selected point, so its name is empty.
                Assert.Equal(new[] { "Down 1 C", "Up 0 ", "Down 1 B", "Up 0 " }, drills);
            }
        }

        [Fact]
        public void ControllersDrawingOverTheChartAskForNoFurtherRepaint()
        {
            RadChartView chart = new RadChartView();
            foreach (ChartViewController controller in new ChartViewController[] { new ChartTrackballController(), new LassoZoomController(), new ChartStillIndicatorsController() })
            {
                chart.Controllers.Add(controller);
                // OnDraw is called directly, with no form or layout.
                Assert.False(controller.OnDraw(EventArgs.Empty).ShouldInvalidate);
            }
        }

        [Fact]
        public void StillIndicatorIsDrawnAtItsPlaceAndDraggedByTheMouse()
        {
            ChartStillIndicatorsController still = new ChartStillIndicatorsController();
            // The indicator is a 2-pixel red line at x = 200.
            ChartStillIndicator red = new ChartStillIndicator("Red", Color.Red, 2f) { Point = new PointF(200, 100) };
            still.Indicators.Add(red);
            List<string> events = new List<string>();
            still.StillIndicatorMoving += (s, e) => events.Add("moving " + e.Indicator.Point.X);
            still.StillIndicatorMoved += (s, e) => events.Add("moved " + e.Indicator.Point.X);
            RadChartView chart;
            using (Host(out chart, still))
            {
                // The press at x = 201 grabs the line; the midpoint move reports 251 and the
                // release 301.
                Drag(chart, new Point(201, 250), new Point(301, 250));
                Assert.Equal(new[] { "moving 251", "moving 301", "moved 301" }, events);

                // The line is drawn where the indicator now is, and not where it was.
                using (Bitmap image = new Bitmap(chart.Width, chart.Height))
                {
                    chart.DrawToBitmap(image, new Rectangle(Point.Empty, chart.Size));
                    // After the drag, the red pixel is at x = 301 and no longer at x = 200.
                    Assert.Equal(Color.Red.ToArgb(), image.GetPixel(301, 250).ToArgb());
                    Assert.NotEqual(Color.Red.ToArgb(), image.GetPixel(200, 250).ToArgb());
                }

                // Between B (10) and C (45) the line's value at the indicator is interpolated.
                double? value = still.GetIndicatorValue(red, (LineSeries)chart.Series[0]);
                Point b = At(chart, chart.Series[0].DataPoints[1]), c = At(chart, chart.Series[0].DataPoints[2]);
                // Linear interpolation between B and C: 10 + 35 × (301 − B.X) / (C.X − B.X),
                // within ±1.
                Assert.InRange(value.Value, 10 + 35.0 * (301 - b.X) / (c.X - b.X) - 1, 10 + 35.0 * (301 - b.X) / (c.X - b.X) + 1);
            }
        }
    }
}
