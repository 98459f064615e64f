/*
 * Holds up to four colors (fill, stroke and their additional pairs) for one palette slot and lets
 * XmlSerializer store each one as a string. The Color properties are hidden from XML, and each is
 * written and read through a paired string surrogate that uses one shared ColorConverter. A
 * surrogate yields null for Color.Transparent, so that element is left out and the field keeps its
 * Transparent default on load. The == operator first checks identity through object.Equals, and
 * IsPredefined can be set only inside the assembly.
 */
using System;
using System.Drawing;
using System.ComponentModel;


namespace Telerik.WinControls.UI
{
    public class PaletteEntry
    {
        /// <summary>
        /// Every color starts as Transparent, which is also the value that serialization skips.
        /// </summary>
        Color fill = Color.Transparent;
        Color stroke = Color.Transparent;
        Color additionalFill = Color.Transparent;
        Color additionalStroke = Color.Transparent;
        

        /// <summary>
        /// One converter shared by the four surrogates; the strings it writes are the ones it reads
        /// back.
        /// </summary>
        internal static ColorConverter Converter = new ColorConverter();

        /// <summary>
        /// Each constructor sets the colors it is given and leaves the rest Transparent.
        /// </summary>
        public PaletteEntry(Color fill)
        {
            this.fill = fill;
            this.stroke = Color.Transparent;
            this.additionalFill = Color.Transparent;
            this.additionalStroke = Color.Transparent;
        }

        public PaletteEntry(Color fill, Color stroke)
        {
            this.fill = fill;
            this.stroke = stroke;
            this.additionalFill = Color.Transparent;
            this.additionalStroke = Color.Transparent;
        }

        public PaletteEntry(Color fill, Color stroke, Color additionalFill)
        {
            this.fill = fill;
            this.stroke = stroke;
            this.additionalFill = additionalFill;
            this.additionalStroke = Color.Transparent;
        }

        public PaletteEntry(Color fill, Color stroke, Color additionalFill, Color additionalStroke)
        {
            this.fill = fill;
            this.stroke = stroke;
            this.additionalFill = additionalFill;
            this.additionalStroke = additionalStroke;
        }

        [System.Xml.Serialization.XmlIgnore]
        public Color Fill
        {
            get { return this.fill; }
            set { this.fill = value; }
        }

        /// <summary>
        /// XML form of Fill, hidden from the designer and IntelliSense, serialized under the
        /// element name Fill.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlElement(ElementName = "Fill")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string fill_XmlSurrogate
        {
            get {
                // Color equality also compares name and known-color state, so only the named
                // Transparent is skipped here; Color.FromArgb(0, 255, 255, 255) is still written
                // out.
                if (this.fill == Color.Transparent)
                {
                    // XmlSerializer leaves out a null string element, so a Transparent fill
                    // produces no Fill element at all.
                    return null;
                }
                return PaletteEntry.Converter.ConvertToString(this.fill); }
            // Called only when a Fill element is present; otherwise the field keeps its
            // Transparent default.
            set { this.fill = (Color)PaletteEntry.Converter.ConvertFromString(value); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Color Stroke
        {
            get { return this.stroke; }
            set { this.stroke = value; }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Xml.Serialization.XmlElement(ElementName = "Stroke")]
        public string stroke_XmlSurrogate
        {
            get
            {
                // The same rule as Fill: a Transparent stroke is returned as null and is not
                // written.
                if (this.stroke == Color.Transparent)
                {
                    return null;
                }
                return PaletteEntry.Converter.ConvertToString(this.stroke);
            }
            set { this.stroke = (Color)PaletteEntry.Converter.ConvertFromString(value); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Color AdditionalFill
        {
            get { return this.additionalFill; }
            set { this.additionalFill = value; }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "AdditionalFill")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string additionalFill_XmlSurrogate
        {
            get
            {
                // A Transparent additional fill is returned as null and is not written.
                if (this.additionalFill == Color.Transparent)
                {
                    return null;
                }
                return PaletteEntry.Converter.ConvertToString(this.additionalFill);
            }
            set { this.additionalFill = (Color)PaletteEntry.Converter.ConvertFromString(value); }
        }


        [System.Xml.Serialization.XmlIgnore]
        public Color AdditionalStroke
        {
            get { return this.additionalStroke; }
            set { this.additionalStroke = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlElement(ElementName = "AdditionalStroke")]
        public string additionalStroke_XmlSurrogate
        {
            get
            {
                // A Transparent additional stroke is returned as null and is not written.
                if (this.additionalStroke == Color.Transparent)
                {
                    return null;
                }
                return PaletteEntry.Converter.ConvertToString(this.additionalStroke);
            }
            set { this.additionalStroke = (Color)PaletteEntry.Converter.ConvertFromString(value); }
        }                

        public static bool operator ==(PaletteEntry entry1, PaletteEntry entry2)
        {
            // Equals falls back to the base, so object.Equals returns true only for the same
            // reference or two nulls; any other pair returns false here.
            bool comparison = object.Equals(entry1, entry2);
            if (!comparison)
            {
                return false;
            }

            //cast to object to avoid stackoverflow
            object ent = entry1;
            // After the check above, a null entry1 means entry2 is null too.
            if (comparison && ent == null) 
            {
                return true;
            }

            return entry1.fill == entry2.fill &&
                entry1.stroke == entry2.stroke &&
                entry1.additionalFill == entry2.additionalFill &&
                entry1.additionalStroke == entry2.additionalStroke;
        }

        public static bool operator !=(PaletteEntry entry1, PaletteEntry entry2)
        {
            // Defined through == so the two operators can never disagree.
            return !(entry1 == entry2);
        }
        
        public override int GetHashCode()
        {
            //Empty wrapper to suppress the FxCop rule saying that Equals must always be paired with GetHashCode, too
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            //Empty wrapper to suppress the FxCop rule saying that Equals must always be paired with GetHashCode, too
            return base.Equals(obj);
        }

        // This property is used to determine if the object 
        // was created internally or is pblic
        private bool isPredefined = false;
        /// <summary>
        /// The setter is internal, so code outside this assembly can read the flag but cannot
        /// change it.
        /// </summary>
        public bool IsPredefined
        {
            get { return this.isPredefined; }
            internal set { this.isPredefined = value; }
        }
    }
}
