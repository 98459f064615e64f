using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Design;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a <see cref="ChartSeries">ChartSeries</see> that is rendered as a filled line.
    /// </summary>
    public class AreaSeries : LineSeries,  IImageElement
    {
        #region Image Dependency Properties
        /// <summary>
        /// These registrations are tied to AreaSeries as owner, so the image values live in this
        /// series' property store rather than in a field.
        /// </summary>
        public static RadProperty ImageProperty = RadProperty.Register("Image", typeof(Image), typeof(AreaSeries), new RadPropertyMetadata(null));
        public static RadProperty ImageKeyProperty = RadProperty.Register("ImageKey", typeof(string), typeof(AreaSeries), new RadPropertyMetadata(string.Empty));
        /// <summary>
        /// An index of -1 is the stored default and means no image from the ImageList is selected.
        /// </summary>
        public static RadProperty ImageIndexProperty = RadProperty.Register("ImageIndex", typeof(int), typeof(AreaSeries), new RadPropertyMetadata(-1));
        /// <summary>
        /// The registered default is ImageLayout.None, matching the DefaultValue declared on the
        /// ImageLayout property.
        /// </summary>
        public static RadProperty ImageLayoutProperty = RadProperty.Register("ImageLayout", typeof(ImageLayout), typeof(AreaSeries), new RadPropertyMetadata(ImageLayout.None));
        public static RadProperty ImageOpacityProperty = RadProperty.Register("ImageOpacity", typeof(float), typeof(AreaSeries), new RadPropertyMetadata(1.0F));
        public static RadProperty ImageAlignmentProperty = RadProperty.Register("ImageAlignment", typeof(ContentAlignment), typeof(AreaSeries), new RadPropertyMetadata(ContentAlignment.MiddleCenter));
        #endregion

        #region Stroke
        /// <summary>
        /// By default the stroke follows the data points only.
        /// </summary>
        private AreaSeriesStrokeMode strokeMode = AreaSeriesStrokeMode.Points;

        /// <summary>
        /// Gets or sets the decoration of the area series' stroke. Use this property when you need to distinguish the areas between the series
        /// </summary>
        [DefaultValue(AreaSeriesStrokeMode.Points)]
        public AreaSeriesStrokeMode StrokeMode
        {
            get
            {
                return this.strokeMode;
            }
            set
            {
                // The notification is raised only on a real change, so assigning the same mode
                // again does nothing.
                if (this.strokeMode != value)
                {
                    this.strokeMode = value;
                    this.OnNotifyPropertyChanged("StrokeMode");
                }
            }
        }
        #endregion

        public AreaSeries()
            : base()
        {
        }

        public AreaSeries(string valueMember)
            : base(valueMember)
        {
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Image">Image</see> of the element.
        /// </summary>
        [Category("Appearance")]
        [TypeConverter(typeof(ImageTypeConverter))]
        [RadPropertyDefaultValue("Image",typeof(AreaSeries))]
        public Image Image
        {
            get 
            { 
                // The value is read through the property system, so it reflects style or local
                // values set through SetValue and not only direct assignments.
                return (Image)this.GetValue(ImageProperty); 
            }
            set 
            { 
                this.SetValue(ImageProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the index of the image in the ImageList.
        /// </summary>
        /// <remarks>
        /// This member is not thread-safe.
        /// </remarks>
        [Category("Appearance")]
        [Editor("Telerik.WinControls.UI.Design.ImageIndexEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(UITypeEditor))]
        [TypeConverter("Telerik.WinControls.UI.Design.NoneExcludedImageIndexConverter, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e")]
        [RelatedImageList("ElementTree.Control.ImageList"), RadPropertyDefaultValue("ImageIndex", typeof(AreaSeries))]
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
        /// Gets or sets the key of the image in the ImageList.
        /// </summary>
        [Category("Appearance")]
        [RadPropertyDefaultValue("ImageKey", typeof(AreaSeries))]
        [TypeConverter("Telerik.WinControls.UI.Design.RadImageKeyConverter, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e")]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [RelatedImageList("ElementTree.Control.ImageList")]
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

        /// <summary>
        /// Gets or sets the way the image of the element is rendered.
        /// </summary>
        /// <remarks>
        /// This member is not thread-safe.
        /// </remarks>
        [Category("Appearance")]
        [DefaultValue(ImageLayout.None)]
        public ImageLayout ImageLayout
        {
            get
            {
                // Without a local value this returns ImageLayout.None from the registration
                // metadata.
                return (ImageLayout)this.GetValue(ImageLayoutProperty);
            }
            set
            {
                this.SetValue(ImageLayoutProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the element's image.
        /// </summary>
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
        /// Gets or sets the opacity value of the element's image.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(1F)]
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
        /// Creates the <see cref="DataPointElement">DataPointElement</see> that is used by this series to present its data points
        /// </summary>
        protected override DataPointElement CreatePointElement(DataPoint point)
        {
            // Area series use their own point element so each point can be drawn as part of a
            // filled region.
            return new CartesianAreaPointElement(point);
        }

        #region IImageElement Properties

        /// <summary>
        /// The explicit interface members forward to the public properties, so both access paths
        /// share one stored value.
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

        #endregion
    }
}
