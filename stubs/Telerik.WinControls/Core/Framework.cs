// Stand-in for the outside control framework (Telerik.WinControls): localization base, licence provider, usage
// tracking, design-time attributes and collection-change notifications.
using System;
using System.Collections;
using System.ComponentModel;

namespace Telerik.WinControls
{
    /// <summary>The property grid categories the framework's properties are listed under.</summary>
    public static class RadDesignCategory
    {
        public const string AppearanceCategory = "Appearance";
        public const string BehaviorCategory = "Behavior";
        public const string LayoutCategory = "Layout";
        public const string DataCategory = "Data";
    }

    /// <summary>Names the RadProperty whose default value a CLR property shows in the designer.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RadPropertyDefaultValueAttribute : Attribute
    {
        public RadPropertyDefaultValueAttribute(string propertyName, Type ownerType)
        {
            this.PropertyName = propertyName;
            this.OwnerType = ownerType;
        }

        public string PropertyName { get; private set; }

        public Type OwnerType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class VsbBrowsableAttribute : Attribute
    {
        public VsbBrowsableAttribute(bool browsable)
        {
            this.Browsable = browsable;
        }

        public bool Browsable { get; private set; }
    }

    /// <summary>The gradient directions of the chart's painting helpers.</summary>
    public enum ChartGradientStyle
    {
        Solid,
        LeftRight,
        TopBottom,
        DiagonalLeft,
        DiagonalRight,
        HorizontalCenter,
        VerticalCenter,
        Radial
    }

    public enum NotifyCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Reset,
        Batch,
        ItemChanged
    }

    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

    /// <summary>A change of a collection; the items the change concerns are in NewItems, whatever the action.</summary>
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
            : this(action, new object[0], -1)
        {
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object changedItem, int index)
            : this(action, new[] { changedItem }, index)
        {
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList changedItems, int index)
        {
            this.Action = action;
            this.NewItems = changedItems;
            this.NewStartingIndex = index;
        }

        public NotifyCollectionChangedAction Action { get; private set; }

        public IList NewItems { get; private set; }

        public int NewStartingIndex { get; private set; }
    }
}

namespace Telerik.WinControls.Localization
{
    /// <summary>The base of the string providers: one current provider per provider type, which may be replaced.</summary>
    public class LocalizationProvider<T> where T : LocalizationProvider<T>, new()
    {
        private static T currentProvider;

        public static event EventHandler CurrentProviderChanged;

        public static T CurrentProvider
        {
            get { return currentProvider ?? (currentProvider = new T()); }
            set
            {
                currentProvider = value;
                if (CurrentProviderChanged != null)
                {
                    CurrentProviderChanged(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>The text of the string id; the base knows none.</summary>
        public virtual string GetLocalizedString(string id)
        {
            return string.Empty;
        }
    }
}

namespace Telerik.WinControls.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TelerikToolboxCategoryAttribute : Attribute
    {
        public TelerikToolboxCategoryAttribute(string category)
        {
            this.Category = category;
        }

        public string Category { get; private set; }
    }
}

namespace Telerik.WinControls.Analytics
{
    /// <summary>Stand-in for usage tracking: features are reported to nobody and nothing is sent.</summary>
    public static class ControlTraceMonitor
    {
        public static void TrackAtomicFeature(RadControl control, string feature, object value)
        {
        }
    }
}

namespace Telerik.Licensing
{
    /// <summary>Stand-in for the licence server: it grants no licence.</summary>
    public class TelerikLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (allowExceptions)
            {
                throw new LicenseException(type, instance, "No licence is available for " + type.Name + ".");
            }
            return null;
        }
    }
}
