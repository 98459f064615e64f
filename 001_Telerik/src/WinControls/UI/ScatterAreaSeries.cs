/*
 * A scatter line series that fills its area, with image settings and a stroke mode. The six image
 * values are stored as registered element properties, read and written through GetValue and
 * SetValue with the defaults given at registration, and the explicit IImageElement members forward
 * to the public properties. StrokeMode is a plain field that raises a property change notification
 * only when its value changes. Each data point is shown by a ScatterAreaPointElement.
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
    public class ScatterAreaSeries : ScatterLineSeries, IImageElement
    {
        /// <summary>
        /// Registered with metadata that carries only a null change callback and no explicit
        /// default value.
        /// </summary>
        public static RadProperty ImageProperty =
            RadProperty.Register("Image", typeof(Image), typeof(ScatterAreaSeries), new RadPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static RadProperty ImageKeyProperty =
            RadProperty.Register("ImageKey", typeof(string), typeof(ScatterAreaSeries), new RadPropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to -1.
        /// </summary>
        public static RadProperty ImageIndexProperty =
            RadProperty.Register("ImageIndex", typeof(int), typeof(ScatterAreaSeries), new RadPropertyMetadata(-1));

        /// <summary>
        /// The registered default is None, matching the designer default declared by the
        /// ImageLayout property.
        /// </summary>
        public static RadProperty ImageLayoutProperty =
            RadProperty.Register("ImageLayout", typeof(ImageLayout), typeof(ScatterAreaSeries), new RadPropertyMetadata(ImageLayout.None));

        /// <summary>
        /// Defaults to 1, fully opaque.
        /// </summary>
        public static RadProperty ImageOpacityProperty =
            RadProperty.Register("ImageOpacity", typeof(float), typeof(ScatterAreaSeries), new RadPropertyMetadata(1f));

        /// <summary>
        /// Defaults to MiddleCenter, the same value that the ImageAlignment property declares.
        /// </summary>
        public static RadProperty ImageAlignmentProperty =
            RadProperty.Register("ImageAlignment", typeof(ContentAlignment), typeof(ScatterAreaSeries), new RadPropertyMetadata(ContentAlignment.MiddleCenter));

        /// <summary>
        /// Starts as Points, the value that the StrokeMode property declares as its default.
        /// </summary>
        private AreaSeriesStrokeMode strokeMode = AreaSeriesStrokeMode.Points;

        public ScatterAreaSeries()
        {
        }

        /// <summary>
        /// Passes the point size on to the base scatter line series.
        /// </summary>
        public ScatterAreaSeries(SizeF pointSize)
            : base(pointSize)
        {
        }

        /// <summary>
        /// Passes the X and Y value member names on to the base scatter line series.
        /// </summary>
        public ScatterAreaSeries(string xValueMember, string yValueMember)
            : base(xValueMember, yValueMember)
        {
        }

        /// <summary>
        /// Backed by ImageProperty in the element's property store. The getter's cast expects only
        /// Image values or null to be stored.
        /// </summary>
        [RadPropertyDefaultValue("Image", typeof(AreaSeries))]
        [TypeConverter(typeof(ImageTypeConverter))]
        [Category("Appearance")]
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
        /// Backed by ImageIndexProperty. The getter's unboxing cast relies on the stored value
        /// being an int, such as the registered -1.
        /// </summary>
        [RadPropertyDefaultValue("ImageIndex", typeof(AreaSeries))]
        [Category("Appearance")]
        [Editor("Telerik.WinControls.UI.Design.ImageIndexEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(UITypeEditor))]
        [TypeConverter("Telerik.WinControls.UI.Design.NoneExcludedImageIndexConverter, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e")]
        [RelatedImageList("ElementTree.Control.ImageList")]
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
        [RelatedImageList("ElementTree.Control.ImageList")]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [Category("Appearance")]
        [TypeConverter("Telerik.WinControls.UI.Design.RadImageKeyConverter, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e")]
        [RadPropertyDefaultValue("ImageKey", typeof(AreaSeries))]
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

        [Category("Appearance")]
        [DefaultValue(ContentAlignment.MiddleCenter)]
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
        [DefaultValue(1f)]
        [Category("Appearance")]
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

        [DefaultValue(AreaSeriesStrokeMode.Points)]
        public AreaSeriesStrokeMode StrokeMode
        {
            get
            {
                return this.strokeMode;
            }
            set
            {
                // Raises a "StrokeMode" notification only when the mode actually changes.
                if (this.strokeMode != value)
                {
                    this.strokeMode = value;
                    this.OnNotifyPropertyChanged("StrokeMode");
                }
            }
        }

        /// <summary>
        /// Each data point is drawn by a ScatterAreaPointElement.
        /// </summary>
        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            return new ScatterAreaPointElement(point);
        }

        /// <summary>
        /// The explicit interface members forward to the public properties, so both routes share
        /// the same property store.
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
    }
}
