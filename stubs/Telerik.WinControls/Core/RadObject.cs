// Stand-in for the outside control framework (Telerik.WinControls): the property system. A RadObject keeps, for each
// registered RadProperty, a local value, a style value and a default override, and raises OnPropertyChanged with the
// old and new value whenever the value it reads changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Telerik.WinControls
{
    public delegate void PropertyChangedCallback(RadObject d, RadPropertyChangedEventArgs e);

    public delegate void RadPropertyChangedEventHandler(object sender, RadPropertyChangedEventArgs e);

    /// <summary>Where a value comes from; a stronger source has a higher number.</summary>
    public enum ValueSource
    {
        Unknown,
        DefaultValue,
        Inherited,
        DefaultValueOverride,
        Style,
        Local,
        PropertyBinding
    }

    [Flags]
    public enum ValueResetFlags
    {
        None = 0,
        Local = 1,
        Style = 2,
        DefaultValueOverride = 4,
        All = Local | Style | DefaultValueOverride
    }

    public enum ValueUpdateResult
    {
        NotUpdated,
        Updated,
        UpdatedNotChanged,
        Canceled
    }

    [Flags]
    public enum ElementPropertyOptions
    {
        None = 0,
        AffectsMeasure = 1,
        AffectsArrange = 2,
        AffectsDisplay = 4,
        AffectsParentMeasure = 8,
        AffectsParentArrange = 16,
        CanInheritValue = 32,
        AffectsLayout = AffectsMeasure | AffectsArrange
    }

    public class RadPropertyMetadata
    {
        public RadPropertyMetadata()
        {
        }

        public RadPropertyMetadata(object defaultValue)
        {
            this.DefaultValue = defaultValue;
        }

        public RadPropertyMetadata(PropertyChangedCallback propertyChangedCallback)
        {
            this.PropertyChangedCallback = propertyChangedCallback;
        }

        public RadPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            this.DefaultValue = defaultValue;
            this.PropertyChangedCallback = propertyChangedCallback;
        }

        public object DefaultValue { get; set; }

        public PropertyChangedCallback PropertyChangedCallback { get; set; }
    }

    public class RadElementPropertyMetadata : RadPropertyMetadata
    {
        public RadElementPropertyMetadata(object defaultValue, ElementPropertyOptions options)
            : base(defaultValue)
        {
            this.Options = options;
        }

        public RadElementPropertyMetadata(object defaultValue, ElementPropertyOptions options, PropertyChangedCallback callback)
            : base(defaultValue, callback)
        {
            this.Options = options;
        }

        public ElementPropertyOptions Options { get; private set; }
    }

    public sealed class RadProperty
    {
        private RadProperty(string name, Type propertyType, Type ownerType, RadPropertyMetadata metadata)
        {
            this.Name = name;
            this.PropertyType = propertyType;
            this.OwnerType = ownerType;
            this.Metadata = metadata ?? new RadPropertyMetadata();
            this.Metadata.DefaultValue = Coerce(propertyType, this.Metadata.DefaultValue);
        }

        public string Name { get; private set; }

        public Type PropertyType { get; private set; }

        public Type OwnerType { get; private set; }

        public RadPropertyMetadata Metadata { get; private set; }

        public object DefaultValue
        {
            get { return this.Metadata.DefaultValue; }
        }

        internal ElementPropertyOptions Options
        {
            get
            {
                RadElementPropertyMetadata m = this.Metadata as RadElementPropertyMetadata;
                return m == null ? ElementPropertyOptions.None : m.Options;
            }
        }

        public static RadProperty Register(string name, Type propertyType, Type ownerType, RadPropertyMetadata metadata)
        {
            return new RadProperty(name, propertyType, ownerType, metadata);
        }

        /// <summary>A null default of a value type becomes the type's zero; a number of another numeric type is converted.</summary>
        internal static object Coerce(Type type, object value)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value == null && type.IsValueType ? Activator.CreateInstance(type) : value;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            {
                return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return value;
        }

        public override string ToString()
        {
            return this.OwnerType.Name + "." + this.Name;
        }
    }

    public class RadPropertyChangedEventArgs : EventArgs
    {
        public RadPropertyChangedEventArgs(RadProperty property, RadPropertyMetadata metadata, object oldValue, object newValue)
        {
            this.Property = property;
            this.Metadata = metadata;
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        public RadProperty Property { get; private set; }

        public RadPropertyMetadata Metadata { get; private set; }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }

        public ValueSource OldValueSource { get; internal set; }

        public ValueSource NewValueSource { get; internal set; }
    }

    /// <summary>The value entry of one property on one object.</summary>
    public class RadPropertyValue
    {
        private static readonly object Unset = new object();
        private readonly RadObject owner;
        private object localValue = Unset;
        private object styleValue = Unset;
        private object defaultOverride = Unset;

        internal RadPropertyValue(RadObject owner, RadProperty property)
        {
            this.owner = owner;
            this.Property = property;
        }

        public RadProperty Property { get; private set; }

        public int StyleVersion { get; private set; }

        public IPropertySetting StyleSetting { get; internal set; }

        public ValueSource ValueSource
        {
            get
            {
                if (this.localValue != Unset)
                {
                    return ValueSource.Local;
                }
                if (this.styleValue != Unset)
                {
                    return ValueSource.Style;
                }
                return this.defaultOverride != Unset ? ValueSource.DefaultValueOverride : ValueSource.DefaultValue;
            }
        }

        public object CurrentValue
        {
            get { return this.GetCurrentValue(true); }
        }

        public object LocalValue
        {
            get { return this.localValue == Unset ? null : this.localValue; }
        }

        public object GetCurrentValue(bool composeIfNeeded)
        {
            if (this.localValue != Unset)
            {
                return this.localValue;
            }
            if (this.styleValue != Unset)
            {
                return this.styleValue;
            }
            return this.defaultOverride != Unset ? this.defaultOverride : this.owner.GetDefaultValue(this.Property);
        }

        public void SetStyleVersion(int version)
        {
            this.StyleVersion = version;
        }

        internal void Set(ValueSource source, object value)
        {
            value = RadProperty.Coerce(this.Property.PropertyType, value);
            switch (source)
            {
                case ValueSource.Style: this.styleValue = value; break;
                case ValueSource.DefaultValueOverride: this.defaultOverride = value; break;
                default: this.localValue = value; break;
            }
        }

        internal void Reset(ValueResetFlags flags)
        {
            if ((flags & ValueResetFlags.Local) != 0)
            {
                this.localValue = Unset;
            }
            if ((flags & ValueResetFlags.Style) != 0)
            {
                this.styleValue = Unset;
                this.StyleSetting = null;
            }
            if ((flags & ValueResetFlags.DefaultValueOverride) != 0)
            {
                this.defaultOverride = Unset;
            }
        }
    }

    public class RadPropertyValueCollection
    {
        private readonly RadObject owner;
        private readonly Dictionary<RadProperty, RadPropertyValue> entries = new Dictionary<RadProperty, RadPropertyValue>();

        internal RadPropertyValueCollection(RadObject owner)
        {
            this.owner = owner;
        }

        /// <summary>A copy of the entries, so that callers may change values while they walk it.</summary>
        public Dictionary<RadProperty, RadPropertyValue> Entries
        {
            get { return new Dictionary<RadProperty, RadPropertyValue>(this.entries); }
        }

        public RadPropertyValue GetEntry(RadProperty property, bool createNew)
        {
            RadPropertyValue entry;
            if (!this.entries.TryGetValue(property, out entry) && createNew)
            {
                entry = new RadPropertyValue(this.owner, property);
                this.entries.Add(property, entry);
            }
            return entry;
        }
    }

    public class RadObject : INotifyPropertyChanged, IDisposable
    {
        private readonly RadPropertyValueCollection propertyValues;

        public RadObject()
        {
            this.propertyValues = new RadPropertyValueCollection(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event RadPropertyChangedEventHandler RadPropertyChanged;

        public event EventHandler Disposed;

        [Browsable(false)]
        public RadPropertyValueCollection PropertyValues
        {
            get { return this.propertyValues; }
        }

        [Browsable(false)]
        public bool IsDisposed { get; private set; }

        public virtual object GetValue(RadProperty property)
        {
            RadPropertyValue entry = this.propertyValues.GetEntry(property, false);
            return entry == null ? this.GetDefaultValue(property) : entry.GetCurrentValue(true);
        }

        /// <summary>The value used when no source has set one.</summary>
        protected internal virtual object GetDefaultValue(RadProperty property)
        {
            return property.DefaultValue;
        }

        public ValueUpdateResult SetValue(RadProperty property, object value)
        {
            return this.SetValueCore(this.propertyValues.GetEntry(property, true), null, value, ValueSource.Local);
        }

        public ValueUpdateResult ResetValue(RadProperty property)
        {
            return this.ResetValue(property, ValueResetFlags.Local);
        }

        public ValueUpdateResult ResetValue(RadProperty property, ValueResetFlags flags)
        {
            RadPropertyValue entry = this.propertyValues.GetEntry(property, false);
            return entry == null ? ValueUpdateResult.NotUpdated : this.ResetValueCore(entry, flags);
        }

        public ValueSource GetValueSource(RadProperty property)
        {
            RadPropertyValue entry = this.propertyValues.GetEntry(property, false);
            return entry == null ? ValueSource.DefaultValue : entry.ValueSource;
        }

        public ValueUpdateResult SetDefaultValueOverride(RadProperty property, object value)
        {
            return this.SetValueCore(this.propertyValues.GetEntry(property, true), null, value, ValueSource.DefaultValueOverride);
        }

        /// <summary>Stores the value under its source and raises the change when the value read changes.</summary>
        protected internal virtual ValueUpdateResult SetValueCore(RadPropertyValue propVal, IPropertySetting propertySetting, object newValue, ValueSource source)
        {
            if (propertySetting != null)
            {
                newValue = propertySetting.Value;
                propVal.StyleSetting = propertySetting;
            }
            return this.UpdateValue(propVal, delegate { propVal.Set(source, newValue); });
        }

        protected internal virtual ValueUpdateResult ResetValueCore(RadPropertyValue propVal, ValueResetFlags flags)
        {
            return this.UpdateValue(propVal, delegate { propVal.Reset(flags); });
        }

        protected internal virtual ValueUpdateResult AddStylePropertySetting(IPropertySetting setting)
        {
            return this.SetValueCore(this.propertyValues.GetEntry(setting.Property, true), setting, null, ValueSource.Style);
        }

        private ValueUpdateResult UpdateValue(RadPropertyValue propVal, Action change)
        {
            object oldValue = this.GetValue(propVal.Property);
            ValueSource oldSource = propVal.ValueSource;
            change();
            object newValue = this.GetValue(propVal.Property);
            if (object.Equals(oldValue, newValue))
            {
                return ValueUpdateResult.UpdatedNotChanged;
            }
            RadPropertyChangedEventArgs args = new RadPropertyChangedEventArgs(propVal.Property, propVal.Property.Metadata, oldValue, newValue);
            args.OldValueSource = oldSource;
            args.NewValueSource = propVal.ValueSource;
            this.OnPropertyChanged(args);
            return ValueUpdateResult.Updated;
        }

        protected virtual void OnPropertyChanged(RadPropertyChangedEventArgs e)
        {
            if (e.Property.Metadata.PropertyChangedCallback != null)
            {
                e.Property.Metadata.PropertyChangedCallback(this, e);
            }
            if (this.RadPropertyChanged != null)
            {
                this.RadPropertyChanged(this, e);
            }
            this.OnNotifyPropertyChanged(e.Property.Name);
        }

        protected virtual void OnNotifyPropertyChanged(string propertyName)
        {
            this.OnNotifyPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnNotifyPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        public void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            this.DisposeManagedResources();
            this.IsDisposed = true;
            if (this.Disposed != null)
            {
                this.Disposed(this, EventArgs.Empty);
            }
        }

        protected virtual void DisposeManagedResources()
        {
        }
    }
}
