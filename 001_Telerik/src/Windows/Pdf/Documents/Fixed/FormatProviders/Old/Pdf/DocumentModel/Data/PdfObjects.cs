/*
 * Holds the old reader's model of PDF data and loads it lazily. PdfObject.Load or PdfStream.Load
 * keeps a dictionary, and subclasses make LoadOnDemandProperty fields from descriptors. On the
 * first GetValue, each property looks up its key, follows references through the owner's
 * PdfContentManager, runs the optional IConverter and caches the result. PdfArray resolves
 * references the same way when it reads numbers, but only if it was given a content manager.
 */
using System.Collections.Generic;
using Telerik.Fixed.Legacy;
using Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.PdfReader;

namespace Telerik.Windows.Pdf.Documents.Fixed.FormatProviders.Old.Pdf.DocumentModel.Data {
    internal enum CrossReferenceEntryType {
        Free,
        Used,
        Compressed
    }

    internal class PdfName {
        public PdfName(string value) {
            this.Value = value;
        }

        public string Value { get; private set; }
    }

    /// <summary>
    /// A PDF dictionary; its values are numbers, booleans, names, strings, arrays, dictionaries or references.
    /// </summary>
    internal class PdfDictionary : Dictionary<string, object> {
        /// <summary>
        /// A missing key and a value of another type both give null. References are not resolved
        /// here, so an IndirectReference value comes back as null unless T fits it.
        /// </summary>
        public T GetElement<T>(string key) where T : class {
            object value;
            return this.TryGetValue(key, out value) ? value as T : null;
        }
    }

    internal class PdfArray : List<object> {
        readonly PdfContentManager contentManager;

        public PdfArray(PdfContentManager contentManager, params object[] items)
            : base(items) {
            this.contentManager = contentManager;
        }

        /// <summary>
        /// The six numbers of the PDF identity matrix [1 0 0 1 0 0], stored as boxed ints.
        /// </summary>
        public static PdfArray CreateMatrixIdentity(PdfContentManager contentManager) {
            return new PdfArray(contentManager, 1, 0, 0, 1, 0, 0);
        }

        /// <summary>
        /// A double is truncated, so 2.7 gives 2. Any other item, including a reference to a
        /// missing object, gives 0 and false.
        /// </summary>
        public bool TryGetInt(int index, out int value) {
            object item = this.contentManager == null ? this[index] : this.contentManager.Resolve(this[index]);
            value = item is int ? (int)item : (item is double ? (int)(double)item : 0);
            return item is int || item is double;
        }

        /// <summary>
        /// Only int and double are accepted; the cast throws for any other item.
        /// </summary>
        double GetNumber(int index) {
            object item = this.contentManager == null ? this[index] : this.contentManager.Resolve(this[index]);
            return item is int ? (int)item : (double)item;
        }

        /// <summary>
        /// Reads [x1 y1 x2 y2] as a rectangle, whichever corners are given.
        /// </summary>
        public Rect ToRect() {
            double x1 = this.GetNumber(0), y1 = this.GetNumber(1), x2 = this.GetNumber(2), y2 = this.GetNumber(3);
            // The corner is taken from the smaller coordinates and the size from the differences,
            // so [10 20 4 8] gives x 4, y 8, width 6 and height 12.
            return new Rect((float)System.Math.Min(x1, x2), (float)System.Math.Min(y1, y2), (float)System.Math.Abs(x2 - x1), (float)System.Math.Abs(y2 - y1));
        }
    }

    /// <summary>
    /// A stream as read from the file: its dictionary and its decoded bytes.
    /// </summary>
    internal class PdfDataStream {
        public PdfDataStream(PdfDictionary dictionary, byte[] data) {
            this.Dictionary = dictionary;
            this.Data = data;
        }

        public PdfDictionary Dictionary { get; private set; }
        public byte[] Data { get; private set; }
    }

    internal class PdfPropertyDescriptor {
        public string Name { get; set; }
        public bool IsRequired { get; set; }
    }

    /// <summary>
    /// Turns a value read from the file into the type of the property that holds it.
    /// </summary>
    internal interface IConverter {
        object Convert(System.Type type, PdfContentManager contentManager, object value);
    }

    /// <summary>
    /// An object of the old reader's model, loaded from a dictionary; its properties read their keys on first use.
    /// </summary>
    internal class PdfObject {
        public PdfObject(PdfContentManager contentManager) {
            this.ContentManager = contentManager;
        }

        public PdfContentManager ContentManager { get; private set; }
        public PdfDictionary Dictionary { get; private set; }

        public void Load(PdfDictionary dictionary) {
            this.Dictionary = dictionary;
        }

        protected LoadOnDemandProperty<T> CreateLoadOnDemandProperty<T>(PdfPropertyDescriptor descriptor) {
            // The null converter means the raw resolved value must already be of type T.
            return new LoadOnDemandProperty<T>(this, descriptor, default(T), null);
        }

        protected LoadOnDemandProperty<T> CreateLoadOnDemandProperty<T>(PdfPropertyDescriptor descriptor, T defaultValue) {
            return new LoadOnDemandProperty<T>(this, descriptor, defaultValue, null);
        }

        protected LoadOnDemandProperty<T> CreateLoadOnDemandProperty<T>(PdfPropertyDescriptor descriptor, IConverter converter) {
            return new LoadOnDemandProperty<T>(this, descriptor, default(T), converter);
        }
    }

    internal class PdfStream : PdfObject {
        public PdfStream(PdfContentManager contentManager)
            : base(contentManager) {
        }

        public byte[] Data { get; private set; }

        public void Load(PdfDataStream stream) {
            this.Load(stream.Dictionary);
            this.Data = stream.Data;
        }
    }

    internal class PdfResource : PdfObject {
        public PdfResource(PdfContentManager contentManager)
            : base(contentManager) {
        }
    }

    /// <summary>
    /// A property read from its owner's dictionary on first use: references are resolved and the value
    /// converted; a missing key gives the default, or throws when the key is required.
    /// </summary>
    internal class LoadOnDemandProperty<T> {
        readonly PdfObject owner;
        readonly PdfPropertyDescriptor descriptor;
        readonly IConverter converter;
        T value;
        bool isLoaded;

        public LoadOnDemandProperty(PdfObject owner, PdfPropertyDescriptor descriptor, T defaultValue, IConverter converter) {
            this.owner = owner;
            this.descriptor = descriptor;
            this.value = defaultValue;
            this.converter = converter;
        }

        /// <summary>
        /// The value is read only once. A later Load of another dictionary does not refresh a
        /// property that has already been read.
        /// </summary>
        public T GetValue() {
            if (!this.isLoaded) {
                object raw = null;
                // Without a dictionary from Load, raw stays null, so the default is returned or
                // the required check throws.
                if (this.owner.Dictionary != null && this.owner.Dictionary.TryGetValue(this.descriptor.Name, out raw)) {
                    raw = this.owner.ContentManager.Resolve(raw);
                }

                // A key that resolves to null, such as a reference to a missing object, is treated
                // as absent.
                if (raw != null) {
                    // Without a converter, this cast throws if the stored value is not a T.
                    this.value = (T)(this.converter == null ? raw : this.converter.Convert(typeof(T), this.owner.ContentManager, raw));
                } else if (this.descriptor.IsRequired) {
                    throw new KeyNotFoundException(string.Format("The required key /{0} is missing.", this.descriptor.Name));
                }

                // An absent optional key is also marked loaded, so the default is cached and the
                // dictionary is not searched again.
                this.isLoaded = true;
            }

            return this.value;
        }

        /// <summary>
        /// This marks the property as loaded, so a later GetValue returns this value and never
        /// reads the dictionary.
        /// </summary>
        public void SetValue(T value) {
            this.value = value;
            this.isLoaded = true;
        }
    }
}
