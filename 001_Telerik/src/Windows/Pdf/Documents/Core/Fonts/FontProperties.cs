/*
 * Bundles a font family, weight and style into an immutable value whose equality and hash make it
 * usable as a lookup key. A fourth fact, whether the family is monospaced, is worked out once in
 * the constructor from the family name and stored, but it plays no part in comparing two
 * instances. The single-argument constructor fills in normal weight and regular style.
 */
using System;
using System.Drawing;
using FontFamily = Telerik.Windows.Pdf.Documents.Media.FontFamily;
using FontWeight = Telerik.WinControls.UI.Legacy.FontWeight;
using FontWeights = Telerik.WinControls.UI.Legacy.FontWeights;


namespace Telerik.Windows.Pdf.Documents.Core.Fonts {
    /// <summary>
    /// Class that encapsulates multiple properties of a Font.
    /// </summary>
    public class FontProperties {
        /// <summary>
        /// The font family
        /// </summary>
        readonly FontFamily fontFamily;

        /// <summary>
        /// The font style
        /// </summary>
        readonly FontStyle fontStyle;

        /// <summary>
        /// The font weight
        /// </summary>
        readonly FontWeight fontWeight;

        /// <summary>
        /// Flag for determining whether the font is monospaced
        /// </summary>
        readonly bool isMonoSpaced;

        /// <summary>
        /// Initializes a new instance of the <see cref="FontProperties" /> class.
        /// </summary>
        /// <param name="fontFamily">The font family.</param>
        /// <param name="fontWeight">The font weight.</param>
        /// <param name="fontStyle">The font style.</param>
        public FontProperties( FontFamily fontFamily, FontWeight fontWeight, FontStyle fontStyle ) {
            this.fontFamily = fontFamily;
            this.fontStyle = fontStyle;
            this.fontWeight = fontWeight;
            // The monospace check runs once per instance, at construction, so later reads of
            // IsMonoSpaced never call SystemFontsManager again.
            this.isMonoSpaced = SystemFontsManager.IsMonospaced( fontFamily.Name );
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FontProperties" /> class.
        /// </summary>
        /// <param name="fontFamily">The font family.</param>
        public FontProperties( FontFamily fontFamily )
            : this( fontFamily, FontWeights.Normal, FontStyle.Regular ) {
        }

        /// <summary>
        /// Gets the name of the font family in string format
        /// </summary>
        /// <value>The name of the font family.</value>
        public string FontFamilyName {
            get {
                // Reads through the FontFamily property, so this is the family's Name, and it is
                // the value that Equals compares.
                return this.FontFamily.Name;
            }
        }

        /// <summary>
        /// Gets the font weight.
        /// </summary>
        /// <value>The font weight.</value>
        public FontWeight FontWeight {
            get {
                return this.fontWeight;
            }
        }

        /// <summary>
        /// Gets the font style.
        /// </summary>
        /// <value>The font style.</value>
        public FontStyle FontStyle {
            get {
                return this.fontStyle;
            }
        }

        /// <summary>
        /// Gets the font family.
        /// </summary>
        /// <value>The font family.</value>
        public FontFamily FontFamily {
            get {
                return this.fontFamily;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is mono spaced.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is mono spaced; otherwise, <c>false</c>.
        /// </value>
        public bool IsMonoSpaced {
            get {
                return this.isMonoSpaced;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to this instance; otherwise, false.
        /// </returns>
        public override bool Equals( object obj ) {
            var fp = obj as FontProperties;
            // Any object that is not a FontProperties, including null, is unequal.
            if ( fp == null ) {
                return false;
            }

            // Families match by name only, so two distinct FontFamily objects with the same Name
            // count as equal; the monospace flag is ignored.
            return this.FontFamilyName == fp.FontFamilyName && this.FontStyle == fp.FontStyle
                   && this.FontWeight == fp.FontWeight;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode() {
            // unchecked lets the multiply-and-add wrap around on overflow instead of throwing in a
            // checked build.
            unchecked {
                // Start at 17, and for each part multiply by 23 and add its hash: with part hashes
                // 1, 2 and 3 this gives 17*23+1 = 392, then 392*23+2 = 9018, then 9018*23+3 =
                // 207417. The order is family, style, weight, so the same hashes in another order
                // give a different result.
                int hash = 17;
                hash = hash * 23 + this.fontFamily.GetHashCode();
                hash = hash * 23 + this.fontStyle.GetHashCode();
                hash = hash * 23 + this.fontWeight.GetHashCode();

                return hash;
            }
        }
    }
}
