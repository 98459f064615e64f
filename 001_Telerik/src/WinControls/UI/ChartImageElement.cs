/*
 * Base for chart elements that can show an image, such as the axis labels and titles here; it
 * implements the image interface over styleable properties. Image, ImageKey, ImageIndex,
 * ImageLayout, ImageOpacity and ImageAlignment are each backed by a registered property with a
 * default. The explicit interface members pass through to the public ones, so both routes read and
 * write the same stored values. Design-time attributes tie ImageIndex and ImageKey to the image
 * list of the hosting control. This class does no drawing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Telerik.WinControls.Design;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{ 
    public abstract class ChartImageElement : UIChartElement, IImageElement
    {
        #region Dependency Properties

        /// <summary>
        /// Registered with no change callback of its own.
        /// </summary>
        public static RadProperty ImageProperty = RadProperty.Register(
            "Image", typeof(Image), typeof(ChartImageElement),
            new RadPropertyMetadata((PropertyChangedCallback)null));

        public static RadProperty ImageKeyProperty = RadProperty.Register(
            "ImageKey", typeof(string), typeof(ChartImageElement),
            new RadPropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to -1, the usual Windows Forms value for no index selected.
        /// </summary>
        public static RadProperty ImageIndexProperty = RadProperty.Register(
            "ImageIndex", typeof(int), typeof(ChartImageElement),
            new RadPropertyMetadata(-1));

        public static RadProperty ImageLayoutProperty = RadProperty.Register(
            "ImageLayout", typeof(ImageLayout), typeof(ChartImageElement),
            new RadPropertyMetadata(ImageLayout.None));

        /// <summary>
        /// Defaults to 1.0, fully opaque; the registration sets no range limit.
        /// </summary>
        public static RadProperty ImageOpacityProperty = RadProperty.Register(
    "ImageOpacity", typeof(float), typeof(ChartImageElement),
    new RadPropertyMetadata(1.0f));

        public static RadProperty ImageAlignmentProperty = RadProperty.Register(
            "ImageAlignment", typeof(ContentAlignment), typeof(ChartImageElement),
            new RadPropertyMetadata(ContentAlignment.MiddleCenter));

        #endregion

        /// <summary>
        /// RadPropertyDefaultValue here and on the key and index properties names UIChartElement as
        /// the type holding the default, while the property itself is registered on
        /// ChartImageElement.
        /// </summary>
        [Category("Appearance")]
        [TypeConverter(typeof(ImageTypeConverter))]
        [RadPropertyDefaultValue("Image", typeof(UIChartElement))]
        public Image Image
        {
            get
            {
                return (Image)this.GetValue(ChartImageElement.ImageProperty);
            }
            set
            {
                this.SetValue(ChartImageElement.ImageProperty, value);
            }
        }

        /// <summary>
        /// The designer resolves the converter and editor by type name, and RelatedImageList points
        /// them at the hosting control's ImageList.
        /// </summary>
        [Category("Appearance")]
        [TypeConverter("Telerik.WinControls.UI.Design.NoneExcludedImageIndexConverter, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e")]
        [Editor("Telerik.WinControls.UI.Design.ImageIndexEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(UITypeEditor))]
        [RelatedImageList("ElementTree.Control.ImageList")]
        [RadPropertyDefaultValue("ImageIndex", typeof(UIChartElement))]
        public int ImageIndex
        {
            get
            {
                return (int)this.GetValue(ChartImageElement.ImageIndexProperty);
            }
            set
            {
                this.SetValue(ChartImageElement.ImageIndexProperty, value);
            }
        }

        /// <summary>
        /// Pairs a key converter with the standard Windows Forms image index editor for picking an
        /// image from the related list.
        /// </summary>
        [RelatedImageList("ElementTree.Control.ImageList")]
        [Category("Appearance")]
        [TypeConverter("Telerik.WinControls.UI.Design.RadImageKeyConverter, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e")]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [RadPropertyDefaultValue("ImageKey", typeof(UIChartElement))]
        public string ImageKey
        {
            get
            {
                return (string)this.GetValue(ChartImageElement.ImageKeyProperty);
            }
            set
            {
                this.SetValue(ChartImageElement.ImageKeyProperty, value);
            }
        }

        /// <summary>
        /// DefaultValue tells the designer when to skip serialising; it matches the registered
        /// default of None.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(ImageLayout.None)]
        public ImageLayout ImageLayout
        {
            get
            {
                return (ImageLayout)this.GetValue(ChartImageElement.ImageLayoutProperty);
            }
            set
            {
                this.SetValue(ChartImageElement.ImageLayoutProperty, value);
            }
        }

        [DefaultValue(ContentAlignment.MiddleCenter)]
        [Category("Appearance")]
        public ContentAlignment ImageAlignment
        {
            get
            {
                return (ContentAlignment)this.GetValue(ChartImageElement.ImageAlignmentProperty);
            }
            set
            {
                this.SetValue(ChartImageElement.ImageAlignmentProperty, value);
            }
        }

        [Category("Appearance")]
        [DefaultValue(1.0f)]
        public float ImageOpacity
        {
            get
            {
                return (float)this.GetValue(ChartImageElement.ImageOpacityProperty);
            }
            set
            {
                this.SetValue(ChartImageElement.ImageOpacityProperty, value);
            }
        }

        /// <summary>
        /// Explicit interface members pass through to the public properties, so a set through the
        /// interface also goes through SetValue.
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
