// Stand-in for the outside control framework (Telerik.WinControls): styles, themes and state managers. No theme files
// exist here: the registries keep what they are given and hand it back; a style sheet applies its settings as style
// values; a state manager keeps an element's visual state in step with the conditions of its states.
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Styles;
using Telerik.WinControls.UI;

namespace Telerik.WinControls
{
    public interface IPropertySetting
    {
        RadProperty Property { get; set; }

        object Value { get; set; }
    }

    /// <summary>A node of the styling tree: elements and chart elements both.</summary>
    public interface IStylableNode
    {
        IStylableNode Parent { get; }

        IEnumerable<RadObject> Children { get; }

        void ApplySettings(PropertySettingGroup group);

        Type GetThemeEffectiveType();
    }

    public interface IStylableElement
    {
        string ThemeRole { get; }

        string Class { get; }

        string VisualState { get; set; }

        StyleSheet Style { get; set; }

        bool FallbackToDefaultTheme { get; }
    }

    public class PropertySetting : IPropertySetting
    {
        public PropertySetting()
        {
        }

        public PropertySetting(RadProperty property, object value)
        {
            this.Property = property;
            this.Value = value;
        }

        public RadProperty Property { get; set; }

        public object Value { get; set; }

        /// <summary>The end value of an animated setting; such settings are not applied as style values.</summary>
        public object EndValue { get; set; }

        public void ApplyValue(RadObject element)
        {
            element.AddStylePropertySetting(this);
        }
    }

    public class StyleRepository
    {
        private readonly List<PropertySetting> settings = new List<PropertySetting>();

        public string ItemType { get; set; }

        public string Key { get; set; }

        public List<PropertySetting> Settings
        {
            get { return this.settings; }
        }
    }

    public class PropertySettingGroup
    {
        private readonly List<PropertySetting> propertySettings = new List<PropertySetting>();
        private readonly List<StyleRepository> repositories = new List<StyleRepository>();

        public List<PropertySetting> PropertySettings
        {
            get { return this.propertySettings; }
        }

        public List<StyleRepository> Repositories
        {
            get { return this.repositories; }
        }

        /// <summary>Applies the repositories' settings, then the group's own.</summary>
        public void Apply(RadObject element)
        {
            foreach (StyleRepository repository in this.repositories)
            {
                foreach (PropertySetting setting in repository.Settings)
                {
                    setting.ApplyValue(element);
                }
            }
            foreach (PropertySetting setting in this.propertySettings)
            {
                setting.ApplyValue(element);
            }
        }
    }

    public class StyleSheet
    {
        private readonly List<PropertySettingGroup> groups = new List<PropertySettingGroup>();

        public List<PropertySettingGroup> PropertySettingGroups
        {
            get { return this.groups; }
        }

        /// <summary>Hands each group to the element, which applies it in its own way.</summary>
        public void Apply(RadObject element, bool initializing)
        {
            IStylableNode node = element as IStylableNode;
            foreach (PropertySettingGroup group in this.groups)
            {
                if (node != null)
                {
                    node.ApplySettings(group);
                }
                else
                {
                    group.Apply(element);
                }
            }
        }
    }

    /// <summary>Keeps the style sheets registered per theme and element type, and the theme names of controls.</summary>
    public static class ThemeResolutionService
    {
        private static readonly Dictionary<string, StyleSheet> styleSheets = new Dictionary<string, StyleSheet>();

        public static void RegisterStyleSheet(string themeName, string elementType, StyleSheet styleSheet)
        {
            styleSheets[themeName + "/" + elementType] = styleSheet;
        }

        public static StyleSheet GetStyleSheet(string themeName, string elementType)
        {
            StyleSheet sheet;
            styleSheets.TryGetValue(themeName + "/" + elementType, out sheet);
            return sheet;
        }

        public static void ApplyThemeToControlTree(Control control, string themeName)
        {
            RadControl radControl = control as RadControl;
            RadForm form = control as RadForm;
            if (radControl != null)
            {
                radControl.ThemeName = themeName;
            }
            else if (form != null && form.ThemeName != themeName)
            {
                form.ThemeName = themeName;
            }
            foreach (Control child in control.Controls)
            {
                ApplyThemeToControlTree(child, themeName);
            }
        }
    }

    public static class ItemStateManagerFactoryRegistry
    {
        private static readonly Dictionary<Type, ItemStateManagerFactoryBase> factories = new Dictionary<Type, ItemStateManagerFactoryBase>();

        public static void AddStateManagerFactory(ItemStateManagerFactoryBase factory, Type itemType)
        {
            factories[itemType] = factory;
        }

        /// <summary>The factory of the type, or when searchBaseTypes is set, of its nearest base type that has one.</summary>
        public static ItemStateManagerFactoryBase GetStateManagerFactory(Type itemType, bool searchBaseTypes)
        {
            for (Type type = itemType; type != null; type = searchBaseTypes ? type.BaseType : null)
            {
                ItemStateManagerFactoryBase factory;
                if (factories.TryGetValue(type, out factory))
                {
                    return factory;
                }
            }
            return null;
        }
    }
}

namespace Telerik.WinControls.Styles
{
    public abstract class Condition
    {
        public abstract bool Evaluate(RadObject target);

        public abstract IEnumerable<RadProperty> AffectedProperties { get; }
    }

    public class SimpleCondition : Condition
    {
        public SimpleCondition(RadProperty property, object value)
        {
            this.Property = property;
            this.Value = value;
        }

        public RadProperty Property { get; private set; }

        public object Value { get; private set; }

        public override bool Evaluate(RadObject target)
        {
            return object.Equals(target.GetValue(this.Property), this.Value);
        }

        public override IEnumerable<RadProperty> AffectedProperties
        {
            get { return new[] { this.Property }; }
        }
    }

    public abstract class StateNodeBase
    {
        protected StateNodeBase(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The names of the states that hold for the item.</summary>
        public abstract IEnumerable<string> Evaluate(RadObject item);

        public abstract IEnumerable<RadProperty> AffectedProperties { get; }
    }

    public class StateNodeWithCondition : StateNodeBase
    {
        public StateNodeWithCondition(string name, Condition condition)
            : base(name)
        {
            this.Condition = condition;
        }

        public Condition Condition { get; private set; }

        public override IEnumerable<string> Evaluate(RadObject item)
        {
            return this.Condition.Evaluate(item) ? new[] { this.Name } : new string[0];
        }

        public override IEnumerable<RadProperty> AffectedProperties
        {
            get { return this.Condition.AffectedProperties; }
        }
    }

    public class CompositeStateNode : StateNodeBase
    {
        private readonly List<StateNodeBase> states = new List<StateNodeBase>();

        public CompositeStateNode(string name)
            : base(name)
        {
        }

        public IList<StateNodeBase> States
        {
            get { return this.states; }
        }

        public void AddState(StateNodeBase state)
        {
            this.states.Add(state);
        }

        public override IEnumerable<string> Evaluate(RadObject item)
        {
            return this.states.SelectMany(s => s.Evaluate(item));
        }

        public override IEnumerable<RadProperty> AffectedProperties
        {
            get { return this.states.SelectMany(s => s.AffectedProperties); }
        }
    }

    public class StateManagerAttachmentData
    {
        internal StateManagerAttachmentData(RadObject item, RadPropertyChangedEventHandler handler)
        {
            this.Item = item;
            this.Handler = handler;
        }

        public RadObject Item { get; private set; }

        internal RadPropertyChangedEventHandler Handler { get; private set; }
    }

    /// <summary>Keeps the visual state of the items it is attached to: the theme role followed by the states that hold.</summary>
    public abstract class ItemStateManagerBase
    {
        private readonly List<string> defaultVisibleStates = new List<string>();

        public IList<string> DefaultVisibleStates
        {
            get { return this.defaultVisibleStates; }
        }

        public void AddDefaultVisibleState(string state)
        {
            this.defaultVisibleStates.Add(state);
        }

        protected abstract IEnumerable<string> EvaluateStates(RadObject item);

        protected abstract IEnumerable<RadProperty> AffectedProperties { get; }

        public string GetInitialState(RadObject item)
        {
            IStylableElement stylable = item as IStylableElement;
            string state = stylable != null ? stylable.ThemeRole : item.GetType().Name;
            foreach (string name in this.EvaluateStates(item))
            {
                state += "." + name;
            }
            return state;
        }

        public StateManagerAttachmentData AttachToItem(RadObject item)
        {
            List<RadProperty> affected = this.AffectedProperties.ToList();
            RadPropertyChangedEventHandler handler = delegate(object sender, RadPropertyChangedEventArgs e)
            {
                IStylableElement stylable = item as IStylableElement;
                if (stylable != null && affected.Contains(e.Property))
                {
                    stylable.VisualState = this.GetInitialState(item);
                }
            };
            item.RadPropertyChanged += handler;
            return new StateManagerAttachmentData(item, handler);
        }

        public void Detach(StateManagerAttachmentData data)
        {
            if (data != null)
            {
                data.Item.RadPropertyChanged -= data.Handler;
            }
        }
    }

    public class ItemStateManager : ItemStateManagerBase
    {
        public ItemStateManager(StateNodeBase rootState)
        {
            this.RootState = rootState;
        }

        public StateNodeBase RootState { get; private set; }

        protected override IEnumerable<string> EvaluateStates(RadObject item)
        {
            return this.RootState == null ? new string[0] : this.RootState.Evaluate(item);
        }

        protected override IEnumerable<RadProperty> AffectedProperties
        {
            get { return this.RootState == null ? new RadProperty[0] : this.RootState.AffectedProperties; }
        }
    }

    public abstract class ItemStateManagerFactoryBase
    {
        private ItemStateManagerBase instance;

        /// <summary>The one state manager the factory makes, shared by all items of its type.</summary>
        public ItemStateManagerBase StateManagerInstance
        {
            get { return this.instance ?? (this.instance = this.CreateStateManager()); }
        }

        protected abstract ItemStateManagerBase CreateStateManager();
    }

    public class ItemStateManagerFactory : ItemStateManagerFactoryBase
    {
        protected virtual StateNodeBase CreateSpecificStates()
        {
            return null;
        }

        protected override ItemStateManagerBase CreateStateManager()
        {
            CompositeStateNode root = new CompositeStateNode("states");
            StateNodeBase specific = this.CreateSpecificStates();
            if (specific != null)
            {
                root.AddState(specific);
            }
            ItemStateManager manager = new ItemStateManager(root);
            this.AddDefaultVisibleStates(manager);
            return manager;
        }

        protected virtual void AddDefaultVisibleStates(ItemStateManager sm)
        {
        }
    }

    /// <summary>The states of a button: the pointer over it and pressed.</summary>
    public class ButtonItemStateManagerFactory : ItemStateManagerFactory
    {
        protected override StateNodeBase CreateSpecificStates()
        {
            CompositeStateNode states = new CompositeStateNode("button states");
            states.AddState(new StateNodeWithCondition("MouseOver", new SimpleCondition(RadElement.IsMouseOverProperty, true)));
            states.AddState(new StateNodeWithCondition("Pressed", new SimpleCondition(RadElement.IsMouseDownProperty, true)));
            return states;
        }

        protected override void AddDefaultVisibleStates(ItemStateManager sm)
        {
            sm.AddDefaultVisibleState("MouseOver");
            sm.AddDefaultVisibleState("Pressed");
        }
    }
}

namespace Telerik.WinControls.UI
{
    /// <summary>Design-time editor and converters named by the files' attributes.</summary>
    public class RadColorEditor : UITypeEditor
    {
    }

    public class RadColorEditorConverter : System.Drawing.ColorConverter
    {
    }

    public class ImageTypeConverter : System.Drawing.ImageConverter
    {
    }
}
