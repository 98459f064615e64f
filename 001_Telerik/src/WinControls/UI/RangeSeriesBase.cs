/*
 * Base class for range series whose points carry a high value and a low value, each bound from its
 * own data member. The member names are kept in fields and passed to the data point binding source
 * whenever either property changes, and again each time BindMembers runs after the base members
 * are bound. Only RangeDataPoint instances are accepted as points, and new points default to that
 * type. Palette changes are copied to, or reset on, the back and border colors of each child point
 * element.
 */
using System;
using System.ComponentModel;
using Telerik.WinControls.UI.Design;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public abstract class RangeSeriesBase : CartesianSeries
    {
        #region Fields

        /// <summary>
        /// Set by CreateModel and returned by Model.
        /// </summary>
        private RangeSeriesBaseModel model;
        private string highMember;
        private string lowMember;

        #endregion

        #region Constructors

        public RangeSeriesBase()
        {
        }

        public RangeSeriesBase(string highMember, string lowMember)
        {
            // The constructors only store the names; binding happens later in BindMembers.
            this.highMember = highMember;
            this.lowMember = lowMember;
        }

        public RangeSeriesBase(string highMember, string lowMember, string categoryMember)
        {
            this.highMember = highMember;
            this.lowMember = lowMember;
            // CategoryMember goes through the inherited property, unlike the two range members,
            // which are stored directly.
            this.CategoryMember = categoryMember;
        }

        #endregion

        #region Properties

        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        [Browsable(true)]
        public string HighMember
        {
            get
            {
                return this.highMember;
            }
            set
            {
                // Rebinds the High value as soon as the name changes. Assigning the same name does
                // nothing and raises no notification.
                if (this.highMember != value)
                {
                    this.highMember = value;
                    this.DataPoints.BindingSource.Bind(this.highMember, RangeAxisProperty.High);
                    this.OnNotifyPropertyChanged("HighMember");
                }
            }
        }

        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true)]
        [DefaultValue(null)]
        public string LowMember
        {
            get
            {
                return this.lowMember;
            }
            set
            {
                // Same pattern as HighMember, but rebinds the Low value.
                if (this.lowMember != value)
                {
                    this.lowMember = value;
                    this.DataPoints.BindingSource.Bind(this.lowMember, RangeAxisProperty.Low);
                    this.OnNotifyPropertyChanged("LowMember");
                }
            }
        }

        #endregion

        /// <summary>
        /// Creates the model before returning the point collection, so Model is no longer null
        /// afterwards.
        /// </summary>
        protected override ChartDataPointCollection CreateModel()
        {
            this.model = new RangeSeriesBaseModel();
            return new ChartDataPointCollection(this);
        }

        public override ChartSeriesModel Model
        {
            get
            {
                return this.model;
            }
        }

        protected override DataPoint CreateDefaultDataPoint()
        {
            return new RangeDataPoint();
        }

        /// <summary>
        /// Rejects every point that is not a RangeDataPoint, including null, with an
        /// ArgumentException.
        /// </summary>
        protected internal override void ValidatePoint(DataPoint item)
        {
            if (!(item is RangeDataPoint))
            {
                throw new ArgumentException("The DataPoint is not valid for this ChartSeries.");
            }
        }

        /// <summary>
        /// Binds the high and low members after the base members, even if either name is still
        /// null.
        /// </summary>
        protected internal override void BindMembers()
        {
            base.BindMembers();

            this.DataPoints.BindingSource.Bind(this.highMember, RangeAxisProperty.High);
            this.DataPoints.BindingSource.Bind(this.lowMember, RangeAxisProperty.Low);
        }

        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new RangePointElement(point);
        }

        /// <summary>
        /// Formats the category, then the high value, then the low value. Example: category Q1 with
        /// high 12 and low 4 gives "Q1 - [12:4]".
        /// </summary>
        protected internal override string GetDefaultTrackballTextForPoint(DataPoint point)
        {
            RangeDataPoint rangePoint = point as RangeDataPoint;
            return string.Format("{0} - [{1}:{2}]", rangePoint.Category, rangePoint.High, rangePoint.Low);
        }

        /// <summary>
        /// With a palette, each child's back color takes the palette fill and its border color
        /// takes the palette stroke. Without a palette, those local values are reset so the
        /// elements fall back to their other value sources. Both loops cast every child to
        /// CategoricalPointElement.
        /// </summary>
        protected override void OnApplyPalette()
        {
            base.OnApplyPalette();

            if (this.Palette != null)
            {
                foreach (CategoricalPointElement element in this.Children)
                {
                    element.SetValue(RangePointElement.BackColorProperty, this.Palette.Fill);
                    element.SetValue(RangePointElement.BorderColorProperty, this.Palette.Stroke);
                }
            }
            else
            {
                foreach (CategoricalPointElement element in this.Children)
                {
                    element.ResetValue(RangePointElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
                    element.ResetValue(RangePointElement.BorderColorProperty, Telerik.WinControls.ValueResetFlags.Local);
                }
            }
        }
    }
}
