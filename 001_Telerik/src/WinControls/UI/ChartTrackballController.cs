/*
 * Tracks the mouse over a Cartesian or polar chart area, finds the group of visible data points
 * nearest to the pointer, and shows a guide line, point markers and a text box for that group. On
 * each mouse move, MoveTrackball builds the sorted dictionary pointsInfos if it is missing, picks
 * the nearest key's list into trackballPoints, builds the text, raises TextNeeded and
 * LocationChanged, and positions the info element. The nested TrackballView later draws the line
 * and markers from trackballPoints when the chart repaints. A layout update on the chart wrapper
 * clears pointsInfos, so the next move rebuilds it from current layout slots. ControllerAdded must
 * run before mouse input, because it attaches the info element and the layout handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
	/// <summary>
	/// An instance of this class manages the trackball interaction with the chart.
	/// </summary>
	public class ChartTrackballController : ChartViewController
	{
		#region Fields

		/// <summary>
		/// When true, MoveTrackball pins the info element's MinSize and MaxSize to fixedSize, and
		/// the Cartesian placement centers on fixedSize instead of the element's measured bounds.
		/// </summary>
		private bool isFixedSize;
		private Size fixedSize;
		private float lineWidth;
		private Color lineColor;
		private Color pointsFill;
		/// <summary>
		/// Both marker sizes are in pixels; the outer ellipse is filled with pointsFill and
		/// outlined, then the inner one is filled with the series color on top of it.
		/// </summary>
		private SizeF outerPointsSize;
		private SizeF innerPointSize;
		/// <summary>
		/// When true, pointer moves that fall inside the info element's bounding rectangle leave
		/// the trackball where it is.
		/// </summary>
		private bool interactiveTrackball;
		private string pointFormatString;
		private bool drawPoints;

		/// <summary>
		/// Returned from OnMouseMove and OnDraw; its view is the nested TrackballView, which
		/// renders the line and markers.
		/// </summary>
		private ViewResult result;
		/// <summary>
		/// Created once in the constructor and added to the chart wrapper's children by
		/// ControllerAdded.
		/// </summary>
		private TrackballInfoElement element;
		/// <summary>
		/// Cache of points grouped by position: the key is the rounded X (vertical orientation) or
		/// Y (horizontal) of point centers for Cartesian areas, or an angle in degrees for polar
		/// areas. Null means stale; MoveTrackball rebuilds it.
		/// </summary>
		private SortedDictionary<double, List<DataPointInfo>> pointsInfos;
		/// <summary>
		/// The group chosen by the latest move; its first entry drives placement of the element and
		/// of the guide line, and TrackballView reads the whole list when drawing.
		/// </summary>
		private List<DataPointInfo> trackballPoints;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public ChartTrackballController()
		{
			// The view holds this controller so it can read trackballPoints and the style
			// properties at render time.
			this.result = new ViewResult(new TrackballView(this));
			this.result.IsDirtyHost = true;
			this.element = this.CreateInfoElement();
			this.element.DrawText = true;
			this.element.StretchHorizontally = false;
			this.element.StretchVertically = false;
			// Kept hidden until a mouse move finds a group of points inside the clip area.
			this.element.Visibility = ElementVisibility.Collapsed;
			this.InitializeFields();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Initializes the fields of the instance of the controller to there default values.
		/// </summary>
		protected virtual void InitializeFields()
		{
			this.isFixedSize =false;
			// The 100 by 40 default only takes effect when IsFixedSize is switched on.
			this.fixedSize = new Size(100,40);
			this.lineWidth = 1.0f;
			this.lineColor = Color.Black;
			this.pointsFill = Color.White;
            // A 10 by 10 outer and 5 by 5 inner default leave a ring of the points fill around the
            // series-colored center.
            this.outerPointsSize = new SizeF(10f, 10f);
            this.innerPointSize = new SizeF(5f, 5f);
			this.interactiveTrackball = true;
			this.pointFormatString = "{0}:{1}";
			this.drawPoints = true;
		}

		/// <summary>
		/// Creates an instance of the <see cref="TrackballInfoElement"/> which is used to render the trackball information.
		/// This method is called only once per controller instance.
		/// </summary>
		/// <returns></returns>
		protected virtual TrackballInfoElement CreateInfoElement()
		{
			// Called from the constructor before InitializeFields, so the element's border and
			// white fill are set before any property default.
			return new TrackballInfoElement()
			{
				DrawBorder = true,
				BorderColor = Color.Black,
				DrawFill = true,
				BackColor = Color.White,
			};
		}

		/// <summary>
		/// Gets the info element of the controller. Use this property to access and modify the appearance of the info element.
		/// </summary>
		[Description("Gets the info element of the controller.")]
		public TrackballInfoElement Element
		{
			get { return this.element; }
		}

		/// <summary>
		/// Gets or sets the color of the line which the trackball controller draws.
		/// </summary>
		[Description("Gets or sets the color of the line.")]
		public virtual Color LineColor
		{
			get { return this.lineColor; }
			set
			{
				this.lineColor = value;
			}
		}

		/// <summary>
        /// Gets or sets the width of the trackball line.
		/// </summary>
		[Description("Gets or sets the width of the trackball line.")]
		[DefaultValue(1.0f)]
		public virtual float LineWidth
		{
			get { return this.lineWidth; }
			set
			{
				this.lineWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the  trackball points fill.
		/// </summary>
		[Description("Gets or sets the trackball points fill.")]
		public virtual Color PointsFill
		{
			get { return this.pointsFill; }
			set
			{
                this.pointsFill = value;
			}
		}

		/// <summary>
		/// Gets or sets the  size of the outer circle of the trackball points.
		/// </summary>
		[Description("Gets or sets the size of the outer circle of the trackball points.")]
		public virtual SizeF OuterPointsSize
		{
			get { return this.outerPointsSize; }
			set
			{
                this.outerPointsSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the inner circle of the trackball points.
		/// </summary>
		[Description("Gets or sets the size of the inner circle of the trackball points.")]
		public virtual SizeF InnerPointSize
		{
			get { return this.innerPointSize; }
			set
			{
				this.innerPointSize = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this trackball info element is with fixed size.
		/// You have to set the <see cref="FixedSize"/> property to specify the size.
		/// </summary>
		[DefaultValue(false)]
		[Description("Gets or sets a value indicating whether this trackball info element is with fixed size. " +
			"You have to set the FixedSize property to specify the size.")]
		public virtual bool IsFixedSize
		{
			get { return this.isFixedSize; }
			set
			{
				this.isFixedSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the size to be used when <see cref="IsFixedSize"/> is set to true.
		/// </summary>
		[Description("Gets or sets the size to be used when IsFixedSize is set to true.")]
		public virtual Size FixedSize
		{
			get { return this.fixedSize; }
			set
			{
				this.fixedSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the offset of the info element.
		/// </summary>
		public virtual Size InfoElementOffset
		{
			get
			{
				// The offset is stored on the element itself, so changing it here or through
				// Element has the same effect.
				return this.Element.Offset;
			}
			set { this.Element.Offset = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether trackball will move while the mouse hovers the info element.
		/// </summary>
		[DefaultValue(true)]
		[Description("Gets or sets a value indicating whether trackball will move while the mouse hovers the info element.")]
		public virtual bool InteractiveTrackball
		{
			get { return this.interactiveTrackball; }
			set { this.interactiveTrackball = value; }
		}

		/// <summary>
		/// Gets or sets a format string which will be used to format the text for each data point in the info element.
		/// The defaul value is "{0}:{1}".
		/// </summary>
		[DefaultValue("{0}:{1}")]
		[Description("Gets or sets a format string which will be used to format the text for each data point in the info element. The defaul value is \"{0}:{1}\".")]
		public string PointFormatString
		{
			get { return this.pointFormatString; }
			set { this.pointFormatString = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether points shoudl be drawn on the trackball line.
		/// </summary>
		[DefaultValue(true)]
		[Description("Gets or sets a value indicating whether points shoudl be drawn on the trackball line.")]
		public bool DrawPoints
		{
			get { return this.drawPoints; }
			set { this.drawPoints = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gets the actual position of the trackball information element, given the location of the mouse pointer.
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
		protected virtual PointF GetCartesianTrackballElementLocation(PointF location)
		{
			// For Cartesian areas the element follows the first point of the chosen group, not the
			// pointer. Example, vertical orientation with a 100-pixel-wide element, point center X
			// 300, viewport X 0, plot origin 0 and zero offset: 300 − 50 = 250 is past clipRect.X
			// and 300 + 50 = 350 is short of clipRect.Right, so the element's left edge becomes
			// 250.
			RectangleF clipRect = ((CartesianArea)this.Area).GetCartesianClipRect();
			RectangleF trackBallPosition;
			if (this.IsFixedSize)
			{
				trackBallPosition = new RectangleF(PointF.Empty, this.FixedSize);
			}
			else
			{
				// Before the first layout pass the bounds are empty, so the element is measured
				// here to get a real width and height for centering.
				if (this.Element.BoundingRectangle == Rectangle.Empty)
				{
					this.Element.UpdateLayout();
				}

				trackBallPosition = this.Element.BoundingRectangle;
			}

			PointF elementLocation = new PointF(location.X, location.Y);

			// The location is used only when no group has been chosen yet; otherwise the group
			// from MoveTrackball decides the position.
			if (this.trackballPoints == null)
			{
				this.trackballPoints = this.GetClosestCartesianPoints(location);
			}

			DataPointInfo pointInfo = this.trackballPoints[0];

			// Vertical orientation groups points by X, so the element slides horizontally along
			// the top margin; horizontal orientation groups by Y, so it slides vertically along
			// the right edge of the clip rectangle.
			if (((CartesianArea)this.Area).Orientation == Orientation.Vertical)
			{

				elementLocation.X = (float)pointInfo.DataPoint.layoutSlot.Center.X + (float)this.Area.View.Viewport.X;
				elementLocation.X = elementLocation.X + this.InfoElementOffset.Width;
                elementLocation.X += (float)((IChartView)this.Area.View).PlotOriginX;
				//if the element is going outside the chart, clip it
				if (elementLocation.X - Math.Round(trackBallPosition.Width / 2) <= clipRect.X)
				{
					trackBallPosition.X = clipRect.X;
				}
				else if (elementLocation.X + Math.Round(trackBallPosition.Width / 2) >= clipRect.Right)
				{
					trackBallPosition.X = clipRect.Right - trackBallPosition.Width - 1;
				}
				else
				{
					trackBallPosition.X = elementLocation.X - trackBallPosition.Width / 2;
				}

				// Vertical position is fixed: the top margin of the view plus the offset's height.
				trackBallPosition.Y = this.Area.View.Margin.Top + this.InfoElementOffset.Height;

				return trackBallPosition.Location;
			}
			
			elementLocation.Y = (float)pointInfo.DataPoint.layoutSlot.Center.Y + (float)this.Area.View.Viewport.Y;
			elementLocation.Y = elementLocation.Y + this.InfoElementOffset.Height;
			elementLocation.Y += (float)((IChartView)this.Area.View).PlotOriginY;
				//if the element is going outside the chart, clip it
			if (elementLocation.Y - Math.Round(trackBallPosition.Height / 2) <= clipRect.Y)
			{
				trackBallPosition.Y = clipRect.Y;
			}
			else if (elementLocation.Y + Math.Round(trackBallPosition.Height / 2) >= clipRect.Bottom)
			{
				trackBallPosition.Y = clipRect.Bottom - trackBallPosition.Height - 2;
			}
			else
			{
				trackBallPosition.Y = elementLocation.Y - trackBallPosition.Height / 2;
			}

			// In horizontal orientation the element's right side sits on the clip rectangle's
			// right edge, shifted by the offset's width.
			trackBallPosition.X = clipRect.Right - trackBallPosition.Width + this.InfoElementOffset.Width;

			return trackBallPosition.Location;
		}

		/// <summary>
		/// Builds a sorted dictionary which contains pairs with center of a data point and a list with the data points, which have the same Y-coordinate.
		/// </summary>
		/// <returns></returns>
		private SortedDictionary<double, List<DataPointInfo>> BuildCartesianPointsDictionary()
		{
			// Groups every visible point of every visible series by its rounded center coordinate
			// along the orientation's axis. Vertical uses away-from-zero rounding; horizontal uses
			// Math.Round's default, which sends .5 to the even neighbor. Returns an empty
			// dictionary when there are no visible points.
			SortedDictionary<double, List<DataPointInfo>> dictionary = new SortedDictionary<double, List<DataPointInfo>>();
			
			foreach (ChartSeries series in this.Area.Series)
			{
				if (!series.IsVisible)
					continue;

				foreach (DataPoint point in series.DataPoints)
				{
					if (!point.isVisible)
						continue;

					double yCoordinate;
					if (((CartesianArea)this.Area).Orientation == Orientation.Vertical)
					{
						yCoordinate = Math.Round(point.layoutSlot.Center.X, MidpointRounding.AwayFromZero);
					}
					else
					{
						yCoordinate = Math.Round(point.layoutSlot.Center.Y);
					}
					

					// rounding can produce different results in similar cases
					// ex: 314.222222 -> 314.0
					//     313.666666 -> 314.0
					if (dictionary.ContainsKey(yCoordinate))
					{
						dictionary[yCoordinate].Add(new DataPointInfo(point, series));
						continue;
					}

					if (dictionary.ContainsKey(yCoordinate - 1))
					{
						dictionary[yCoordinate - 1].Add(new DataPointInfo(point, series));
						continue;
					}

					if (dictionary.ContainsKey(yCoordinate + 1))
					{
						dictionary[yCoordinate + 1].Add(new DataPointInfo(point, series));
						continue;
					}

					List<DataPointInfo> dataPointInfoList = new List<DataPointInfo>();
					dataPointInfoList.Add(new DataPointInfo(point, series));

					dictionary.Add(yCoordinate, dataPointInfoList);
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Given the mouse pointer location, calculates the closest collection of points in the chart.
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
		private List<DataPointInfo> GetClosestCartesianPoints(PointF location)
		{
			// Scans the ascending keys and stops as soon as the distance to the pointer grows,
			// since past that point keys only move further away. Example: keys 100, 150, 200 and
			// pointer X 160 give distances 60, then 10 (taken), then 40 (larger, stop), so the
			// list at 150 is returned. On equal distances the later key wins. Assumes pointsInfos
			// holds at least one key.
			PointF pointLocation = new PointF(location.X, location.Y);
			CartesianArea area = this.Area as CartesianArea;

			var enumerator = this.pointsInfos.GetEnumerator();
			enumerator.MoveNext();
			var current = enumerator.Current;

			double minY = current.Key;
			double difference;
			if (area.Orientation == Orientation.Vertical)
			{
				difference = pointLocation.X - minY;
			}
			else
			{
				difference = pointLocation.Y - minY;
			}
			
			double minDifference = Math.Abs(difference);

			while (enumerator.MoveNext())
			{
				if (area.Orientation == Orientation.Vertical)
				{
					difference = Math.Abs(pointLocation.X - enumerator.Current.Key);
				}
				else
				{
					difference = Math.Abs(pointLocation.Y - enumerator.Current.Key);
				}

				if (difference > minDifference)
				{
					break;
				}
				else
				{
					minDifference = difference;
					minY = enumerator.Current.Key;
				}
			}

			if (this.pointsInfos.ContainsKey(minY))
			{
				return this.pointsInfos[minY];
			}

			return null;
		}

		/// <summary>
		/// Gets the actual position of the trackball information element.
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
		protected virtual PointF GetRadialTrackballElementLocation(PointF location)
		{
			// The location argument plays no part here: the element is placed on the outer circle
			// at the angle of the first point in the chosen group. Radar charts, whose second axis
			// is categorical, derive that angle from the point's layout slot; numeric radial
			// charts read PolarDataPoint.Angle directly.
			bool radar = ((PolarArea)this.Area).GetDefaultSecondAxis() is CategoricalRadialAxis;

			PolarArea area = this.Area as PolarArea;

			// The circle's radius is half the smaller viewport side; a 400 by 300 viewport gives
			// 150.
			double radius = Math.Min(this.Area.View.Viewport.Width / 2.0, this.Area.View.Viewport.Height / 2.0);

			RadPoint center;
			float x, y;
			double angle;
			if (radar)
			{
				var rect = this.Area.View.Viewport;
				center = rect.Center;
				x = (float)this.trackballPoints[0].DataPoint.LayoutSlot.X;
				y = (float)this.trackballPoints[0].DataPoint.LayoutSlot.Y;
				// Screen Y grows downward, so the atan2 result is negated to count angles
				// counter-clockwise, then the start angle is removed and the result wrapped into 0
				// to 360. Example: a slot 50 right of and 50 above center gives atan2 −45°,
				// negated to 45, and with start angle 0 stays 45.
				var sinAngle = Math.Atan2(y - center.Y, x - center.X);
				angle = -sinAngle * RadMath.RadToDeg;
				angle = (angle - area.StartAngle + 360) % 360;
			}
			else
			{
				var point = this.trackballPoints[0].DataPoint as PolarDataPoint;
				angle = point.Angle;
			}

			var outerAngle = 360 - (area.StartAngle + angle);
			var viewport = this.Area.View.Viewport;
			RadPoint point1 = RadMath.GetArcPoint(outerAngle, viewport.Center, radius);

			RectangleF trackBallPosition = this.Element.BoundingRectangle;

            // Centers the element's bounds on the arc point.
            PointF result = PointF.Add(new PointF((float)point1.X, (float)point1.Y), new SizeF(-trackBallPosition.Width / 2, -trackBallPosition.Height / 2));
			
			// Left and top are clamped first and right and bottom last, so an element larger than
			// the viewport ends up aligned to the right and bottom edges.
			if (result.X < this.Area.View.Viewport.X)
			{
				result.X = (float)this.Area.View.Viewport.X;
			}
			if (result.Y < this.Area.View.Viewport.Y)
			{
				result.Y = (float)this.Area.View.Viewport.Y;
			}
			if (result.X + this.Element.BoundingRectangle.Width >= this.Area.View.Viewport.Right)
			{
				result.X = (float)this.Area.View.Viewport.Right - this.Element.BoundingRectangle.Width;
			}
			if (result.Y + this.Element.BoundingRectangle.Height >= this.Area.View.Viewport.Bottom)
			{
				result.Y = (float)this.Area.View.Viewport.Bottom - this.Element.BoundingRectangle.Height;
			}

			return result;
		}

		/// <summary>
		/// Builds a sorted dictionary which contains pairs with the angle of a data point and a list with the data points, which have the same angle.
		/// </summary>
		/// <returns></returns>
		private SortedDictionary<double, List<DataPointInfo>> BuildRadialPointsDictionary()
		{
			// Groups visible points by their exact PolarDataPoint.Angle with no rounding. The
			// foreach casts every point of a visible series to PolarDataPoint, so all of them must
			// be of that type.
			SortedDictionary<double, List<DataPointInfo>> dictionary = new SortedDictionary<double, List<DataPointInfo>>();

			foreach (ChartSeries series in this.Area.Series)
			{
				if (!series.IsVisible)
					continue;

				foreach (PolarDataPoint point in series.DataPoints)
				{
					if (!point.isVisible)
						continue;

					if (dictionary.ContainsKey(point.Angle))
					{
						dictionary[point.Angle].Add(new DataPointInfo(point, series));
					}
					else
					{
						List<DataPointInfo> list = new List<DataPointInfo>();
						list.Add(new DataPointInfo(point, series));
						dictionary.Add(point.Angle, list);
					}
				}
			}

			// The smallest angle is added again at angle + 360 with the same list, so a pointer
			// just short of a full turn can match the first point. Example: angles 10, 120, 250
			// gain a key 370; a pointer at 355 is 15 from 370 but 105 from 250. This relies on at
			// least one entry existing.
			var enumerator = dictionary.GetEnumerator();
			enumerator.MoveNext();
			dictionary.Add(enumerator.Current.Key+360, enumerator.Current.Value);

			return dictionary;
		}

		/// <summary>
		/// Builds radar groups in two passes. The first gives each category the angle of the first
		/// visible point seen with it, computed from that point's layout slot X and Y around the
		/// viewport center and wrapped into 0 to 360. The second puts every visible point under its
		/// category's angle, so points of different series that share a category form one list.
		/// Points with a null category are skipped, and the foreach casts each point to
		/// CategoricalDataPoint.
		/// </summary>
		private SortedDictionary<double, List<DataPointInfo>> BuildRadarPointsDictionary()
		{
			SortedDictionary<double, List<DataPointInfo>> dictionary = new SortedDictionary<double, List<DataPointInfo>>();
			
			var rect = this.Area.View.Viewport;
			var centerX = rect.Center.X;
			rect = this.Area.View.Viewport;
			var centerY = rect.Center.Y;
			Dictionary<object, double> categoriesAngles = new Dictionary<object, double>();
			foreach (ChartSeries series in this.Area.Series)
			{
				if (!series.IsVisible)
					continue;

				foreach (CategoricalDataPoint point in series.DataPoints)
				{
					if (!point.isVisible || point.Category == null)
						continue;

					if (categoriesAngles.ContainsKey(point.Category))
					{
						continue;
					}
					var y = point.layoutSlot.Y;
					var x = point.layoutSlot.X;

					var angle = Math.Atan2(y - centerY, x - centerX);
					var degrees = angle * RadMath.RadToDeg;
					degrees = (degrees + 360) % 360;
					categoriesAngles.Add(point.Category, degrees);
				}
			}

			foreach (ChartSeries series in this.Area.Series)
			{
				if (!series.IsVisible)
					continue;

				foreach (CategoricalDataPoint point in series.DataPoints)
				{
					if (!point.isVisible || point.Category == null)
						continue;


					if (dictionary.ContainsKey(categoriesAngles[point.Category]))
					{
						dictionary[categoriesAngles[point.Category]].Add(new DataPointInfo(point, series));
					}
					else
					{
						List<DataPointInfo> list = new List<DataPointInfo>();
						list.Add(new DataPointInfo(point, series));
						dictionary.Add(categoriesAngles[point.Category], list);
					}
				}
			}

			// As in the radial builder, the lowest angle is repeated at angle + 360 so matching
			// wraps around the full circle.
			var enumerator = dictionary.GetEnumerator();
			enumerator.MoveNext();
			dictionary.Add(enumerator.Current.Key + 360, enumerator.Current.Value);

			return dictionary;
		}

		/// <summary>
		/// Given the mouse pointer location, calculates the closest collection of points in the chart.
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
		private List<DataPointInfo> GetClosestPolarPoints(PointF location)
		{
			// Converts the pointer into an angle on the same scale as the dictionary keys, then
			// scans keys as in the Cartesian search. Example, numeric radial axis with start angle
			// 0: a pointer 50 right of and 50 above center gives atan2 −45°, and 360 − (315 % 360)
			// = 45. For radar, the negation makes the result equal the atan2 angle wrapped into 0
			// to 360, matching BuildRadarPointsDictionary: −45° becomes 315.
			float x = location.X;
			float y = location.Y;
			PointF pointLocation = new PointF(x,y);
			var viewportRect = this.Area.View.Viewport;
			double centerX = viewportRect.Center.X;
			double centerY = viewportRect.Center.Y;
			double sinAngle = Math.Atan2(y - centerY,x - centerX);
			double angle = sinAngle * RadMath.RadToDeg;
			if (((PolarArea)this.Area).GetDefaultSecondAxis() is CategoricalRadialAxis)
			{
				angle = -angle;
			}
			angle = 360 - (angle + 360 + ((PolarArea)Area).StartAngle) % 360;

			var enumerator = this.pointsInfos.GetEnumerator();
			enumerator.MoveNext();
			var current = enumerator.Current;

			double minY = current.Key;
			double difference = angle - minY;
			double minDifference = difference;

			while (enumerator.MoveNext())
			{
				difference = Math.Abs(angle - enumerator.Current.Key);
				if (difference > minDifference)
				{
					break;
				}
				else
				{
					minDifference = difference;
					minY = enumerator.Current.Key;
				}
			}

			return this.pointsInfos[minY];
		}


		/// <summary>
		/// Gets the current trackball info element position.
		/// </summary>
		/// <param name="location">The location of the mouse.</param>
		/// <returns></returns>
		protected virtual PointF GetTrackballElementLocation(PointF location)
		{
			// Area types other than Cartesian and polar start from PointF.Empty.
			PointF result = PointF.Empty;
			if (this.Area is CartesianArea)
			{
				result = this.GetCartesianTrackballElementLocation(location);
			}
			else if (this.Area is PolarArea)
			{
				result = this.GetRadialTrackballElementLocation(location);
			}

			// Handlers of LocationChanged may replace the location. For non-Cartesian areas the
			// info element's Offset is added only after the event; the Cartesian location already
			// includes it.
			LocationChangedEventArgs e = new LocationChangedEventArgs(result, this.Element, this.trackballPoints);
			this.OnLocationChanged(e);
            return this.Area is CartesianArea ? e.Location : PointF.Add(e.Location, this.Element.Offset);
		}

		/// <summary>
		/// Builds the collection of closest points.
		/// </summary>
		/// <returns></returns>
		protected virtual SortedDictionary<double, List<DataPointInfo>> BuildPointsDictionary()
		{
			// Chooses the grouping for the area. Polar areas with a NumericRadialAxis are grouped
			// by exact angle; any other second axis uses radar grouping by category. Other area
			// types get an empty dictionary.
			if (this.Area is CartesianArea)
			{
				return this.BuildCartesianPointsDictionary();
			}

			if (this.Area is PolarArea)
			{
				if (((PolarArea)this.Area).GetDefaultSecondAxis() is NumericRadialAxis)
				{
					return this.BuildRadialPointsDictionary();
				}
				else
				{
					return this.BuildRadarPointsDictionary();
				}
			}

			return new SortedDictionary<double, List<DataPointInfo>>();

		}

		/// <summary>
		/// Gets the closest points of the series to the mouse location.
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
		protected virtual List<DataPointInfo> GetClosestPoints(PointF location)
		{
			// Returns null for area types other than Cartesian and polar, and MoveTrackball then
			// hides the element.
			if (this.Area is CartesianArea)
			{
				return this.GetClosestCartesianPoints(location);
			}

			if (this.Area is PolarArea)
			{
				return this.GetClosestPolarPoints(location);
			}

			return null;
		}

		/// <summary>
		/// Builds the trackball text for a group of data points.
		/// </summary>
		/// <param name="points"></param>
		/// <returns></returns>
		protected virtual string GetTrackballText(List<DataPointInfo> points)
		{
			// Produces markup for the info element: each series gets one line, with its points
			// separated by spaces and each point prefixed by a <color=A,R,G,B> tag. Example: two
			// line series with one point each plus one indicator give three lines, with the
			// indicator line last.
			var builder = new StringBuilder("<html>");
			// Keying by the series comparer puts indicator series after all others; the remaining
			// order comes from the comparer, not from the order of the points list.
			var reference = new SortedDictionary<ChartSeries, List<DataPoint>>(new ChartSeriesComparer());
			foreach (DataPointInfo point in points)
			{
				if (!reference.ContainsKey(point.Series))
				{
					reference.Add(point.Series, new List<DataPoint>() { point.DataPoint });
				}
				else
				{
					reference[point.Series].Add(point.DataPoint);
				}
			}

			int i = 0;
			foreach (var series in reference.Keys)
			{
				for (int index = 0; index < reference[series].Count; index++)
				{
					var color = this.GetColorForDataPoint(series,reference[series][index]);
					var stringColor = string.Format("{0},{1},{2},{3}", color.A, color.R, color.G, color.B);
					builder.AppendFormat("<color={0}>{1}",stringColor, this.GetPointText(reference[series][index]));
					if (index < reference[series].Count - 1)
					{
						builder.Append(" ");
					}
				}
				i++;
				if (i < reference.Keys.Count)
				{
					builder.Append("\n");
				}
			}

			builder.Append("</html>");
			return builder.ToString();
		}

		/// <summary>
		/// Orders every non-indicator series before every IndicatorBase; within each of those two
		/// groups the order follows the series' hash codes.
		/// </summary>
		private class ChartSeriesComparer : IComparer<ChartSeries>
		{

			#region IComparer<ChartSeries> Members

			public int Compare(ChartSeries x, ChartSeries y)
			{
				if (!(x is IndicatorBase) && y is IndicatorBase)
				{
					return -1;
				}
				if (x is IndicatorBase && !(y is IndicatorBase))
				{
					return 1;
				}
				return x.GetHashCode().CompareTo(y.GetHashCode());
			}

			#endregion
		}

		/// <summary>
		/// Gets the color for a specific data point.
		/// </summary>
		/// <param name="series"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		protected virtual Color GetColorForDataPoint(ChartSeries series, DataPoint point)
		{
			// Indicators use their series border color. Other series look for the DataPointElement
			// child bound to the same point and use its back color when its alpha is above zero,
			// otherwise its border color. Black is returned when no element is found.
			if (series is IndicatorBase)
			{
				return series.BorderColor;
			}

			foreach(UIChartElement element in series.Children)
			{
				DataPointElement dpElement = element as DataPointElement;
				if (dpElement == null)
					continue;

				if (dpElement.DataPoint == point)
				{
					if (dpElement.BackColor.A > 0)
					{
						return dpElement.BackColor;
					}
					return dpElement.BorderColor;
				}
			}
			return Color.Black;
		}

		/// <summary>
		/// Gets the text for a specific data point of a chart series.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		protected virtual string GetPointText(DataPoint point)
		{
			// Starts from the series' default text and lets handlers of the series'
			// TrackballPointTextNeeded event replace it. The point's presenter must be a
			// ChartSeries, because the result of the as cast is used without a null check.
			ChartSeries series = point.Presenter as ChartSeries;
			string text = series.GetDefaultTrackballTextForPoint(point);
			TrackballPointTextNeededEventArgs e = new TrackballPointTextNeededEventArgs(text, point);
			series.OnTrackballPointTextNeeded(e);
			return e.Text;
		}

		/// <summary>
		/// Runs on every mouse move, in a fixed order: build the point cache if needed, pick the
		/// closest group, decide visibility, set the text, then place the element. Later steps read
		/// trackballPoints, so the group must be chosen first.
		/// </summary>
		protected virtual void MoveTrackball(PointF location)
		{
			if (this.InteractiveTrackball)
			{
				Rectangle rect = this.Element.BoundingRectangle;
				if (rect.Contains((int)location.X, (int)location.Y))
					return;
			}			

			if (this.pointsInfos == null)
			{
				this.pointsInfos = this.BuildPointsDictionary();
			}

			this.trackballPoints = this.GetClosestPoints(location);

			// Only the first point of the group decides visibility; if its center lies outside the
			// clip area, the whole trackball is hidden.
			if (this.trackballPoints == null || !this.ShouldShowTrackball(this.trackballPoints[0].DataPoint))
			{
				this.Element.Visibility = ElementVisibility.Collapsed;
				return;
			}
			else
			{
				this.Element.Visibility = ElementVisibility.Visible;
			}
			string text = this.GetTrackballText(this.trackballPoints);
			// Handlers of TextNeeded may replace the generated markup before it reaches the
			// element.
			TextNeededEventArgs e = new TextNeededEventArgs(this.Element, this.trackballPoints, text);
			this.OnTextNeeded(e);
			this.Element.Text = e.Text;

			if (this.IsFixedSize)
			{
				// Setting both MinSize and MaxSize to the same size locks the element to that size
				// regardless of its text.
				this.Element.MinSize = this.FixedSize;
				this.Element.MaxSize = this.FixedSize;
			}

			PointF elementLocation = this.GetTrackballElementLocation(location);
			// The location becomes the element's position offset. A computed location of exactly
			// (0,0) leaves the previous offset in place, and an unchanged offset is not
			// reassigned.
			SizeF positionOffset = new SizeF(elementLocation);

			if (positionOffset != SizeF.Empty && this.Element.PositionOffset != positionOffset)
			{
				this.Element.PositionOffset = positionOffset;
			}
		}

		/// <summary>
		/// Moves the point's layout-slot center from plot space into control space by adding the
		/// plot origin and the viewport position, then tests it against the Cartesian clip
		/// rectangle or, for polar areas, the whole viewport. RectangleF.Contains counts the left
		/// and top edges as inside and the right and bottom edges as outside. Other area types
		/// always return false.
		/// </summary>
		private bool ShouldShowTrackball(DataPoint point)
		{
			RectangleF clipRect;
			if (this.Area is CartesianArea)
			{
				clipRect = (this.Area as CartesianArea).GetCartesianClipRect();
			}
			else if (this.Area is PolarArea)
			{
				var viewport = (this.Area as PolarArea).View.Viewport;
				clipRect = new RectangleF((float)viewport.X, (float)viewport.Y, (float)viewport.Width, (float)viewport.Height);
			}
			else
			{
				return false;
			}

			PointF point1 = new PointF();
			point1.X = (float)(point.LayoutSlot.Center.X + ((IChartView)this.Area.View).PlotOriginX + this.Area.View.Viewport.X);
			point1.Y = (float)(point.LayoutSlot.Center.Y + ((IChartView)this.Area.View).PlotOriginY + this.Area.View.Viewport.Y);

			if (clipRect.Contains(point1))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		#region IController Members


		/// <summary>
		/// Expects the area's parent to be a ChartView whose owner is a ChartWrapper; both are used
		/// right after an as cast without a null check.
		/// </summary>
		protected internal override void ControllerAdded(ChartArea area)
		{
			base.ControllerAdded(area);

			ChartView view = area.Parent as ChartView;

			ChartWrapper wrapper = view.Owner as ChartWrapper;
			// The layout handler clears the point cache, so groups are rebuilt from the new layout
			// slots on the next move.
			wrapper.LayoutUpdated += new EventHandler(this.chartElement_LayoutUpdated);
			//remove similar elements
			int i = 0;
			while (i < wrapper.Children.Count)
			{
				if (wrapper.Children[i] is TrackballInfoElement)
				{
					wrapper.Children.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}

			if (!wrapper.Children.Contains(this.Element))
			{
				wrapper.Children.Add(this.Element);
			}
		}

		protected internal override void ControllerRemoved()
		{
			base.ControllerRemoved();

			ChartView view = this.Area.Parent as ChartView;

			ChartWrapper wrapper = view.Owner as ChartWrapper;
			// A new delegate for the same instance and method compares equal to the one added in
			// ControllerAdded, so this removes that subscription.
			wrapper.LayoutUpdated -= new EventHandler(this.chartElement_LayoutUpdated);

			if (wrapper.Children.Contains(this.Element))
			{
				wrapper.Children.Remove(this.Element);
			}
		}

		/// <summary>
		/// Returns Controller.Empty when the area has no view yet.
		/// </summary>
		protected internal override ActionResult OnMouseMove(MouseEventArgs e)
		{
			if (this.Area.View == null)
			{
				return Controller.Empty;
			}
			var originX = ((IChartView)this.Area.View).PlotOriginX;
			var originY = ((IChartView)this.Area.View).PlotOriginY;
			// Moves the pointer from control space into plot space, the reverse of the offsets
			// added in ShouldShowTrackball. Example: mouse (250,120) with viewport at (50,20) and
			// a zero plot origin gives (200,100).
			PointF mouseLocation = new PointF((float)(e.Location.X - this.Area.View.Viewport.X - originX), (float)(e.Location.Y - this.Area.View.Viewport.Y - originY));
			this.MoveTrackball(mouseLocation);
			// Asking for invalidation makes the host repaint, which runs TrackballView.Render with
			// the new group; OnDraw clears the flag again.
			this.result.ShouldInvalidate = true;
			return this.result;
		}

		protected internal override ActionResult OnMouseLeave(EventArgs e)
		{
			this.Element.Visibility = ElementVisibility.Collapsed;
			return base.OnMouseLeave(e);
		}

		protected internal override ActionResult OnMouseEnter(EventArgs e)
		{
			// Shown on enter, but the next MoveTrackball hides it again if no group is found or
			// its first point lies outside the clip area.
			this.Element.Visibility = ElementVisibility.Visible;
			return base.OnMouseEnter(e);
		}

		protected internal override ActionResult OnDraw(EventArgs e)
		{
			// Resetting the flag after a draw stops further repaints until the next mouse move.
			this.result.ShouldInvalidate = false;
			return this.result;
		}
		#endregion

		#endregion

		#region TextNeeded

		/// <summary>
		/// Raised once per mouse move, after the default markup is built; handlers set e.Text to
		/// change what the element shows.
		/// </summary>
		public event TextNeededEventHandler TextNeeded;

		protected virtual void OnTextNeeded(TextNeededEventArgs e)
		{
			if (this.TextNeeded != null)
			{
				this.TextNeeded(this, e);
			}
		}
		#endregion

		#region LocationChanged

		/// <summary>
		/// Raised from GetTrackballElementLocation before the location is applied; handlers may
		/// replace e.Location.
		/// </summary>
		public event LocationChangedEventHandler LocationChanged;

		protected virtual void OnLocationChanged(LocationChangedEventArgs e)
		{
			if (this.LocationChanged != null)
			{
				this.LocationChanged(this, e);
			}
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Only the cache is cleared; trackballPoints stays as it is until the next mouse move.
		/// </summary>
		private void chartElement_LayoutUpdated(object sender, EventArgs e)
		{
			this.pointsInfos = null;
		}

		#endregion

		/// <summary>
		/// Draws the guide line and point markers for the owner's current group, reading the
		/// owner's private state and style properties at render time.
		/// </summary>
		internal class TrackballView : IView
		{
			#region Fields

			private ChartTrackballController owner;

			#endregion

			#region Constructor

			public TrackballView(ChartTrackballController owner)
			{
				this.owner = owner;
			}

			#endregion

			#region IView Members

			public void Render(object context)
			{
				// Nothing is drawn when there is no group, when the view's ShowTrackBall is off,
				// or while the info element is not visible.
				if (this.owner.trackballPoints == null || !owner.Area.View.ShowTrackBall || owner.Element.Visibility != ElementVisibility.Visible)
					return;
				
				// The render context must be a Graphics for anything to be drawn.
				Graphics graphics = context as Graphics;

				if (this.owner.Area is CartesianArea)
				{
					// Cartesian drawing repeats the clip check on the first point; polar drawing
					// goes ahead without one.
					if (this.owner.trackballPoints == null || !this.owner.ShouldShowTrackball(this.owner.trackballPoints[0].DataPoint))
					{
						return;
					}
					this.DrawCartesianTrackball(graphics);
					return;
				}

				if (this.owner.Area is PolarArea)
				{
					this.DrawRadialTrackball(graphics);
				}
			}

			/// <summary>
			/// Draws a single guide line through the group, positioned by the first point, across
			/// the clip rectangle with one pixel left free at each end, then a marker for each
			/// point. The pen and brushes are disposed after each call.
			/// </summary>
			protected virtual void DrawCartesianTrackball(Graphics graphics)
			{
				using (Pen pen = new Pen(this.owner.LineColor, this.owner.LineWidth))
				{
                    bool drawn = false;
					IChartView view = this.owner.Area.View;
					var plotOriginX = (float)view.PlotOriginX;
					var plotOriginY = (float)view.PlotOriginY;

                    using (SolidBrush pointsFillBrush = new SolidBrush(this.owner.PointsFill))
                    {
						foreach (DataPointInfo pointInfo in this.owner.trackballPoints)
						{
							DataPoint trackballPoint = pointInfo.DataPoint;

							float x = (float)this.owner.Area.View.Viewport.X;
							float y = (float)this.owner.Area.View.Viewport.Y;
							CartesianArea area = this.owner.Area as CartesianArea;
							// Only the axis that the group shares is moved to the point's center;
							// the other coordinate stays at the viewport edge and is filled in per
							// marker below.
							if (area.Orientation == Orientation.Vertical)
							{
								x += (float)trackballPoint.layoutSlot.Center.X;
							}
							else
							{
								y += (float)trackballPoint.layoutSlot.Center.Y;
							}

							if (!drawn)
							{
								RectangleF clipRect = area.GetCartesianClipRect();
								PointF start;
								PointF end;
								if (area.Orientation == Orientation.Vertical)
								{
									start = new PointF(x, clipRect.Y + 1);
									end = new PointF(x, clipRect.Bottom - 1);
								}
								else
								{
									start = new PointF(clipRect.X + 1, y);
									end = new PointF(clipRect.Right - 1, y);
								}


								if (area.Orientation == Orientation.Vertical)
								{
									start.X += plotOriginX;
									end.X += plotOriginX;
								}
								else
								{
									start.Y += plotOriginY;
									end.Y += plotOriginY;
								}

								graphics.DrawLine(pen, start, end);
								drawn = true;
							}

							// OHLC and indicator series get no markers, but they still count
							// toward the guide line.
							if (this.owner.DrawPoints && !(pointInfo.Series is OhlcSeries) && !(pointInfo.Series is IndicatorBase))
							{
								Color pointColor = this.owner.GetColorForDataPoint(pointInfo.Series, pointInfo.DataPoint);
								RectangleF outerEllipseRect;
								RectangleF innerEllipseRect;
								if (area.Orientation == Orientation.Vertical)
								{
									// In vertical orientation a marker sits on the guide line at
									// the top of the point's layout slot; in horizontal
									// orientation it sits at the slot's right edge. Example: a 10
									// by 10 outer size centered at (200,80) gives the rectangle
									// (195,75,10,10).
									outerEllipseRect = new RectangleF(x - this.owner.OuterPointsSize.Width / 2.0f, y + (float)pointInfo.DataPoint.layoutSlot.Y - this.owner.OuterPointsSize.Height / 2.0f, this.owner.OuterPointsSize.Width, this.owner.OuterPointsSize.Height);
									innerEllipseRect = new RectangleF(x - this.owner.InnerPointSize.Width / 2.0f, y + (float)pointInfo.DataPoint.layoutSlot.Y - this.owner.InnerPointSize.Height / 2.0f, this.owner.InnerPointSize.Width, this.owner.InnerPointSize.Height);
								}
								else
								{
									outerEllipseRect = new RectangleF(x + (float)pointInfo.DataPoint.layoutSlot.Right - this.owner.OuterPointsSize.Width / 2.0f,y  - this.owner.OuterPointsSize.Height / 2.0f,this.owner.OuterPointsSize.Width,this.owner.OuterPointsSize.Height);
									innerEllipseRect = new RectangleF(x + (float)pointInfo.DataPoint.layoutSlot.Right - this.owner.InnerPointSize.Width / 2.0f, y - this.owner.InnerPointSize.Height / 2.0f, this.owner.InnerPointSize.Width, this.owner.InnerPointSize.Height);
								}

								outerEllipseRect.Offset(plotOriginX, plotOriginY);
								innerEllipseRect.Offset(plotOriginX, plotOriginY);

								using (SolidBrush pointFillBrush = new SolidBrush(pointColor))
								{

									graphics.FillEllipse(pointsFillBrush, outerEllipseRect);
									graphics.FillEllipse(pointFillBrush, innerEllipseRect);
									graphics.DrawEllipse(pen, outerEllipseRect);

									// Range series get a second marker at the other end of the
									// slot, moved by the slot's height (vertical) or width
									// (horizontal).
									if (pointInfo.Series is RangeSeriesBase)
									{
										if (area.Orientation == Orientation.Vertical)
										{
											outerEllipseRect.Offset(0F, (float)pointInfo.DataPoint.layoutSlot.Height);
											innerEllipseRect.Offset(0F, (float)pointInfo.DataPoint.layoutSlot.Height);
										}
										else
										{
											outerEllipseRect.Offset((float)pointInfo.DataPoint.layoutSlot.Width, 0F);
											innerEllipseRect.Offset((float)pointInfo.DataPoint.layoutSlot.Width, 0F);
										}
										graphics.FillEllipse(pointsFillBrush, outerEllipseRect);
										graphics.FillEllipse(pointFillBrush, innerEllipseRect);
										graphics.DrawEllipse(pen, outerEllipseRect);
									}
								}
							}
						}
						drawn = false;
					}
				}
			}

			/// <summary>
			/// Draws a radius from the viewport center to the outer circle at the group's angle,
			/// worked out as in GetRadialTrackballElementLocation, and then a marker at each
			/// point's layout-slot position.
			/// </summary>
			protected virtual void DrawRadialTrackball(Graphics graphics)
			{
				bool radar = ((PolarArea)this.owner.Area).GetDefaultSecondAxis() is CategoricalRadialAxis;
				using (Pen pen = new Pen(this.owner.LineColor, this.owner.LineWidth))
				{
					using (SolidBrush pointsFillBrush = new SolidBrush(this.owner.PointsFill))
					{
						bool drawn = false;
						foreach (DataPointInfo pointInfo in this.owner.trackballPoints)
						{
							DataPoint trackballPoint = pointInfo.DataPoint;

							float x = (float)trackballPoint.LayoutSlot.X;
							float y = (float)trackballPoint.LayoutSlot.Y;
							PolarArea area = this.owner.Area as PolarArea;
							var rect = this.owner.Area.View.Viewport;
							RadPoint center = rect.Center;

							
							if (!drawn)
							{
								double trackBallAngle = 0;
								if (radar)
								{
									var sinAngle = Math.Atan2(y - center.Y, x - center.X);
									trackBallAngle = -sinAngle * RadMath.RadToDeg;
									trackBallAngle = (trackBallAngle - area.StartAngle + 360) % 360;
								}
								else
								{
									trackBallAngle = ((PolarDataPoint)trackballPoint).Angle;
								}
								double radius = Math.Min(this.owner.Area.View.Viewport.Width / 2.0, this.owner.Area.View.Viewport.Height / 2.0);
								RadPoint arcPoint = RadMath.GetArcPoint(360 - (area.StartAngle + trackBallAngle), center, radius);
								
								graphics.DrawLine(pen, (float)center.X, (float)center.Y,(float)arcPoint.X, (float)arcPoint.Y);
								drawn = true;
							}

							if (this.owner.DrawPoints)
							{
								var pointColor = this.owner.GetColorForDataPoint(pointInfo.Series, pointInfo.DataPoint);

								if(radar)
								{
									// Radar markers are rotated about the center by the start
									// angle using the standard rotation formula. Example: with a
									// start angle of 90, a slot 100 right of center moves to 100
									// below center in screen coordinates.
									var sin = Math.Sin(area.StartAngle * RadMath.DegToRad);
									var cos = Math.Cos(area.StartAngle * RadMath.DegToRad);
									x = (float)(cos * (trackballPoint.layoutSlot.X - center.X) - sin * (trackballPoint.layoutSlot.Y - center.Y) + center.X);
									y = (float)(sin * (trackballPoint.layoutSlot.X - center.X) + cos * (trackballPoint.layoutSlot.Y - center.Y) + center.Y);
								}
								using (SolidBrush pointFillBrush = new SolidBrush(pointColor))
								{

									graphics.FillEllipse(pointsFillBrush, x - this.owner.OuterPointsSize.Width / 2.0f, y - this.owner.OuterPointsSize.Height / 2.0f, this.owner.OuterPointsSize.Width, this.owner.OuterPointsSize.Height);
									
									graphics.FillEllipse(pointFillBrush, x - this.owner.InnerPointSize.Width / 2.0f, y - this.owner.InnerPointSize.Height / 2.0f, this.owner.InnerPointSize.Width, this.owner.InnerPointSize.Height);

									graphics.DrawEllipse(pen, x - this.owner.OuterPointsSize.Width / 2.0f, y - this.owner.OuterPointsSize.Height / 2.0f, this.owner.OuterPointsSize.Width, this.owner.OuterPointsSize.Height);
								}
							}	
						}
						drawn = false;
					}
				}
			}
			#endregion
		}
	}
}
