/*
 * A range series that adds spline settings and the same set of image properties as the area-style
 * series. Spline and SplineTension are plain fields that raise a property change notification only
 * when the stored value actually changes. The tension is clamped to the range 0 to 1 before that
 * comparison. The image values live in registered element properties with the defaults given at
 * registration. The public properties themselves satisfy IImageElement, with no explicit
 * forwarding members.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Telerik.WinControls.Design;
using Telerik.WinControls.Primitives;
using System.Windows.Forms;
using Telerik.WinControls.UI.Design;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public class RangeSeries : RangeSeriesBase, IImageElement
    {
        /// <summary>
        /// Registered with metadata that carries only a null change callback and no explicit
        /// default value.
        /// </summary>
        public static RadProperty ImageProperty =
            RadProperty.Register("Image", typeof(Image), typeof(RangeSeries), new RadPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static RadProperty ImageKeyProperty =
            RadProperty.Register("ImageKey", typeof(string), typeof(RangeSeries), new RadPropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to -1.
        /// </summary>
        public static RadProperty ImageIndexProperty =
            RadProperty.Register("ImageIndex", typeof(int), typeof(RangeSeries), new RadPropertyMetadata(-1));

        /// <summary>
        /// The registered default is None, which the ImageLayout property also declares as its
        /// designer default.
        /// </summary>
        public static RadProperty ImageLayoutProperty =
            RadProperty.Register("ImageLayout", typeof(ImageLayout), typeof(RangeSeries), new RadPropertyMetadata(ImageLayout.None));

        /// <summary>
        /// Defaults to 1, fully opaque.
        /// </summary>
        public static RadProperty ImageOpacityProperty =
            RadProperty.Register("ImageOpacity", typeof(float), typeof(RangeSeries), new RadPropertyMetadata(1f));

        /// <summary>
        /// Defaults to MiddleCenter, the same value that the ImageAlignment property declares.
        /// </summary>
        public static RadProperty ImageAlignmentProperty =
            RadProperty.Register("ImageAlignment", typeof(ContentAlignment), typeof(RangeSeries), new RadPropertyMetadata(ContentAlignment.MiddleCenter));

        /// <summary>
        /// Starts at 0.5, the midpoint of the allowed range from 0 to 1.
        /// </summary>
        private float splineTension = 0.5f;

        /// <summary>
        /// Off by default, matching the DefaultValue declared on the Spline property.
        /// </summary>
        private bool spline = false;

        public RangeSeries()
        {
        }

        public RangeSeries(string highMember, string lowMember)
            : base(highMember, lowMember)
        {
        }

        public RangeSeries(string highMember, string lowMember, string categoryMember)
            : base(highMember, lowMember, categoryMember)
        {
        }

        [DefaultValue(false)]
        public bool Spline
        {
            get
            {
                return this.spline;
            }
            set
            {
                // Notifies only on an actual change, so setting the same value twice raises a
                // single "Spline" notification.
                if (this.spline != value)
                {
                    this.spline = value;
                    this.OnNotifyPropertyChanged("Spline");
                }
            }
        }

        [DefaultValue(0.5f)]
        public float SplineTension
        {
            get
            {
                return this.splineTension;
            }
            set
            {
                // Clamps before comparing: setting 1.7 stores 1 and setting -0.2 stores 0. If the
                // clamped value equals the current tension, no notification is raised.
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > 1)
                {
                    value = 1;
                }

                if (this.splineTension != value)
                {
                    this.splineTension = value;
                    this.OnNotifyPropertyChanged("SplineTension");
                }
            }
        }

        /// <summary>
        /// Backed by ImageProperty in the element's property store. The getter's cast expects only
        /// Image values or null to be stored.
        /// </summary>
        [TypeConverter(typeof(ImageTypeConverter))]
        [RadPropertyDefaultValue("Image", typeof(RangeSeries))]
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
        [TypeConverter("Telerik.WinControls.UI.Design.NoneExcludedImageIndexConverter, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e")]
        [Editor("Telerik.WinControls.UI.Design.ImageIndexEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(UITypeEditor))]
        [Category("Appearance")]
        [RelatedImageList("ElementTree.Control.ImageList")]
        [RadPropertyDefaultValue("ImageIndex", typeof(RangeSeries))]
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
        [RadPropertyDefaultValue("ImageKey", typeof(RangeSeries))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [RelatedImageList("ElementTree.Control.ImageList")]
        [Category("Appearance")]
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
    }
}
