/*
 * Adds image settings to a radar line series and restricts it to polar areas that have a
 * categorical radial axis. The six image values are stored as registered element properties, read
 * and written through GetValue and SetValue, with the defaults given at registration. The
 * IImageElement members forward to the public properties. On attachment the series either creates
 * a categorical radial axis and installs it as the area's second axis, or, if it already has one,
 * requires the area's default second axis to be categorical as well. Each data point is shown by a
 * RadarAreaPointElement.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Telerik.WinControls.Primitives;
using System.Drawing.Design;
using Telerik.WinControls.Design;
using Telerik.WinControls.UI.Design;
using Telerik.Charting;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadarAreaSeries : RadarLineSeries, IImageElement
    {
        /// <summary>
        /// Registered with metadata that carries only a null change callback and no explicit
        /// default value.
        /// </summary>
        public static RadProperty ImageProperty =
            RadProperty.Register("Image", typeof(Image), typeof(RadarAreaSeries), new RadPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static RadProperty ImageKeyProperty =
            RadProperty.Register("ImageKey", typeof(string), typeof(RadarAreaSeries), new RadPropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to -1.
        /// </summary>
        public static RadProperty ImageIndexProperty =
            RadProperty.Register("ImageIndex", typeof(int), typeof(RadarAreaSeries), new RadPropertyMetadata(-1));

        /// <summary>
        /// The registered default is None and the ImageLayout property declares the same value as
        /// its designer default.
        /// </summary>
        public static RadProperty ImageLayoutProperty =
            RadProperty.Register("ImageLayout", typeof(ImageLayout), typeof(RadarAreaSeries), new RadPropertyMetadata(ImageLayout.None));

        /// <summary>
        /// Defaults to 1, fully opaque.
        /// </summary>
        public static RadProperty ImageOpacityProperty =
            RadProperty.Register("ImageOpacity", typeof(float), typeof(RadarAreaSeries), new RadPropertyMetadata(1f));

        /// <summary>
        /// Defaults to MiddleCenter, the same value that the ImageAlignment property declares as
        /// its designer default.
        /// </summary>
        public static RadProperty ImageAlignmentProperty =
            RadProperty.Register("ImageAlignment", typeof(ContentAlignment), typeof(RadarAreaSeries), new RadPropertyMetadata(ContentAlignment.MiddleCenter));

        public RadarAreaSeries()
        {
        }

        /// <summary>
        /// Passes the value member name on to the base radar line series.
        /// </summary>
        public RadarAreaSeries(string valueMember)
            : base(valueMember)
        {
        }

        /// <summary>
        /// Backed by ImageProperty in the element's property store, not by a field. The getter's
        /// cast expects only Image values or null to be stored.
        /// </summary>
        [RadPropertyDefaultValue("Image", typeof(RadarAreaSeries))]
        [Category("Appearance")]
        [TypeConverter(typeof(ImageTypeConverter))]
        public Image Image
        {
            get
            {
                return (Image)this.GetValue(ImageProperty);
            }
            set
            {
                this.SetValue(ImageProperty, value);
            }
        }

        /// <summary>
        /// Backed by ImageIndexProperty. The getter's unboxing cast requires the stored value to be
        /// an int, which the registered default of -1 is.
        /// </summary>
        [RadPropertyDefaultValue("ImageIndex", typeof(RadarAreaSeries))]
        [TypeConverter("Telerik.WinControls.UI.Design.NoneExcludedImageIndexConverter, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e")]
        [RelatedImageList("ElementTree.Control.ImageList")]
        [Category("Appearance")]
        [Editor("Telerik.WinControls.UI.Design.ImageIndexEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(UITypeEditor))]
        public int ImageIndex
        {
            get
            {
                return (int)this.GetValue(ImageIndexProperty);
            }
            set
            {
                this.SetValue(ImageIndexProperty, value);
            }
        }

        /// <summary>
        /// Backed by ImageKeyProperty, so an unset key reads back as an empty string.
        /// </summary>
        [RadPropertyDefaultValue("ImageKey", typeof(RadarAreaSeries))]
        [Category("Appearance")]
        [RelatedImageList("ElementTree.Control.ImageList")]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [TypeConverter("Telerik.WinControls.UI.Design.RadImageKeyConverter, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e")]
        public string ImageKey
        {
            get
            {
                return (string)this.GetValue(ImageKeyProperty);
            }
            set
            {
                this.SetValue(ImageKeyProperty, value);
            }
        }

        [Category("Appearance")]
        [DefaultValue(ImageLayout.None)]
        public ImageLayout ImageLayout
        {
            get
            {
                return (ImageLayout)this.GetValue(ImageLayoutProperty);
            }
            set
            {
                this.SetValue(ImageLayoutProperty, value);
            }
        }

        [DefaultValue(ContentAlignment.MiddleCenter)]
        [Category("Appearance")]
        public ContentAlignment ImageAlignment
        {
            get
            {
                return (ContentAlignment)this.GetValue(ImageAlignmentProperty);
            }
            set
            {
                this.SetValue(ImageAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Not range-checked here; any float that is set is stored as given.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(1f)]
        public float ImageOpacity
        {
            get
            {
                return (float)this.GetValue(ImageOpacityProperty);
            }
            set
            {
                this.SetValue(ImageOpacityProperty, value);
            }
        }

        /// <summary>
        /// The explicit interface members forward to the public properties, so both routes read and
        /// write the same property store.
        /// </summary>
        Image IImageElement.Image
        {
            get
            {
                return this.Image;
            }
            set
            {
                this.Image = value;
            }
        }

        int IImageElement.ImageIndex
        {
            get
            {
                return this.ImageIndex;
            }
            set
            {
                this.ImageIndex = value;
            }
        }

        string IImageElement.ImageKey
        {
            get
            {
                return this.ImageKey;
            }
            set
            {
                this.ImageKey = value;
            }
        }

        /// <summary>
        /// Any parent other than a PolarArea throws before the base attachment runs. If the series'
        /// radial axis is not categorical, including when it has none, a new categorical axis is
        /// made the second axis and becomes both the area's second axis and the series' radial
        /// axis. If the series already has a categorical radial axis but the area's default second
        /// axis is not categorical, attachment fails with the exception.
        /// </summary>
        protected override void OnAttached(UIChartElement parent)
        {
            if (!(parent is PolarArea))
            {
                throw new InvalidOperationException();
            }
            base.OnAttached(parent);

            PolarArea area = parent as PolarArea;

            if (!(this.RadialAxis is CategoricalRadialAxis))
            {
                CategoricalRadialAxis axis = new CategoricalRadialAxis();
                axis.AxisType = AxisType.Second;
                // Overwrites whatever second axis the area had before.
                area.secondAxis = axis;
                this.RadialAxis = axis;
            }
            else if (!(area.GetDefaultSecondAxis() is CategoricalRadialAxis))
            {
                throw new InvalidOperationException("Radar series can be attached to a polar view with categorical radial axis.");
            }
        }

        /// <summary>
        /// Each data point is drawn by a RadarAreaPointElement.
        /// </summary>
        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new RadarAreaPointElement(point);
        }
    }
}
