using System;
using System.Collections.Generic;
using Telerik.WinControls.UI;

namespace Telerik.Charting
{
    /// <summary>
    /// What a change of a property invalidates in the chart area that holds the node.
    /// </summary>
    [Flags]
    public enum ChartAreaInvalidateFlags
    {
        None = 0,
        InvalidateSeries = 1,
        InvalidateAxes = 2,
        ResetAxes = 4 | InvalidateAxes,
        InvalidateGrid = 8,
        InvalidateAnnotations = 16,
        All = InvalidateSeries | ResetAxes | InvalidateGrid | InvalidateAnnotations
    }

    /// <summary>
    /// The answer of an element asked to take a child.
    /// </summary>
    public enum ModifyChildrenResult
    {
        Refuse,
        Accept
    }

    /// <summary>
    /// The registry of the model's property keys: each key is an int that remembers what its
    /// change invalidates.
    /// </summary>
    public static class PropertyKeys
    {
        private static readonly List<ChartAreaInvalidateFlags> flags = new List<ChartAreaInvalidateFlags>();

        public static int Register(Type ownerType, string name, ChartAreaInvalidateFlags invalidateFlags)
        {
            lock (flags)
            {
                flags.Add(invalidateFlags);
                return flags.Count - 1;
            }
        }

        internal static ChartAreaInvalidateFlags GetInvalidateFlags(int key)
        {
            return key >= 0 && key < flags.Count ? flags[key] : ChartAreaInvalidateFlags.None;
        }
    }

    /// <summary>
    /// Describes the change of a keyed property of a chart node.
    /// </summary>
    public class RadPropertyEventArgs : EventArgs
    {
        private int key;
        private object oldValue;
        private object newValue;

        public RadPropertyEventArgs(int key, object oldValue, object newValue)
        {
            this.key = key;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public int Key
        {
            get
            {
                return this.key;
            }
        }

        public object OldValue
        {
            get
            {
                return this.oldValue;
            }
        }

        public object NewValue
        {
            get
            {
                return this.newValue;
            }
        }
    }

    /// <summary>
    /// A message that travels up the model tree from the node that sends it.
    /// </summary>
    public class ChartMessage
    {
        private static int lastId;

        public ChartMessage(ChartNode sender, int id, object data)
        {
            this.Sender = sender;
            this.Id = id;
            this.Data = data;
        }

        public ChartNode Sender { get; private set; }

        public int Id { get; private set; }

        public object Data { get; private set; }

        /// <summary>
        /// Set by a receiver to stop the message going further up.
        /// </summary>
        public bool StopDispatch { get; set; }

        internal static int Register()
        {
            return System.Threading.Interlocked.Increment(ref lastId);
        }
    }

    /// <summary>
    /// The visual that presents a model node: it measures the node's content and redraws it.
    /// </summary>
    public interface IChartElementPresenter
    {
        bool IsVisible { get; }

        void RefreshNode(ChartNode node);

        RadSize MeasureContent(ChartNode owner, object content);

        void InvalidatePalette();
    }

    /// <summary>
    /// The base of every node of the chart's model tree: it holds the keyed property values, the
    /// layout slot, and the links to its parent, its presenter and the chart area.
    /// </summary>
    public abstract class ChartNode
    {
        public static readonly int PropertyChangedMessage = ChartMessage.Register();

        internal ChartElement parent;
        internal ChartAreaModel chartArea;
        internal IChartElementPresenter presenter;
        internal RadRect layoutSlot;
        internal bool isArrangeValid;
        private Dictionary<int, object> values;

        public ChartElement Parent
        {
            get
            {
                return this.parent;
            }
        }

        /// <summary>
        /// The node's own presenter, else that of the nearest ancestor that has one.
        /// </summary>
        public IChartElementPresenter Presenter
        {
            get
            {
                if (this.presenter != null)
                {
                    return this.presenter;
                }

                return this.parent != null ? this.parent.Presenter : null;
            }
        }

        public RadRect LayoutSlot
        {
            get
            {
                return this.layoutSlot;
            }
        }

        public bool IsArrangeValid
        {
            get
            {
                return this.isArrangeValid;
            }
        }

        public bool IsTreeLoaded
        {
            get
            {
                return this.chartArea != null && this.chartArea.view != null;
            }
        }

        #region Keyed properties

        public object GetValue(int key)
        {
            object value;
            if (this.values != null && this.values.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        public T GetTypedValue<T>(int key, T defaultValue)
        {
            object value;
            if (this.values != null && this.values.TryGetValue(key, out value) && value is T)
            {
                return (T)value;
            }

            return defaultValue;
        }

        public bool IsLocalValue(int key)
        {
            return this.values != null && this.values.ContainsKey(key);
        }

        /// <summary>
        /// Stores the value and, when it differs from the stored one, reports the change.
        /// </summary>
        public void SetValue(int key, object value)
        {
            if (this.values == null)
            {
                this.values = new Dictionary<int, object>();
            }

            object oldValue;
            if (this.values.TryGetValue(key, out oldValue) && object.Equals(oldValue, value))
            {
                return;
            }

            this.values[key] = value;
            this.OnPropertyChanged(new RadPropertyEventArgs(key, oldValue, value));
        }

        public void ClearValue(int key)
        {
            object oldValue;
            if (this.values != null && this.values.TryGetValue(key, out oldValue))
            {
                this.values.Remove(key);
                this.OnPropertyChanged(new RadPropertyEventArgs(key, oldValue, null));
            }
        }

        /// <summary>
        /// The change is sent up the tree and invalidates what the key was registered with.
        /// </summary>
        internal virtual void OnPropertyChanged(RadPropertyEventArgs e)
        {
            if (this.parent != null)
            {
                this.parent.ProcessMessage(new ChartMessage(this, ChartNode.PropertyChangedMessage, e));
            }

            if (this.chartArea != null)
            {
                this.chartArea.Invalidate(PropertyKeys.GetInvalidateFlags(e.Key));
            }
        }

        #endregion

        /// <summary>
        /// Messages bubble to the parent unless a receiver stops them.
        /// </summary>
        internal virtual void ProcessMessage(ChartMessage message)
        {
            if (!message.StopDispatch && this.parent != null)
            {
                this.parent.ProcessMessage(message);
            }
        }

        #region Layout

        public bool Arrange(RadRect rect)
        {
            return this.Arrange(rect, true);
        }

        /// <summary>
        /// Places the node into the rectangle; with rounding the slot's edges fall on whole
        /// pixels.
        /// </summary>
        public bool Arrange(RadRect rect, bool shouldRoundLayout)
        {
            if (!rect.IsSizeValid())
            {
                return false;
            }

            if (shouldRoundLayout)
            {
                rect = RadRect.Round(rect);
            }

            this.layoutSlot = this.ArrangeOverride(rect);
            this.isArrangeValid = true;
            return true;
        }

        internal virtual RadRect ArrangeOverride(RadRect rect)
        {
            return rect;
        }

        /// <summary>
        /// Marks the node for a new arrange and asks its presenter to redraw it.
        /// </summary>
        public virtual void Invalidate()
        {
            this.isArrangeValid = false;
            IChartElementPresenter nodePresenter = this.Presenter;
            if (nodePresenter != null && this.IsTreeLoaded)
            {
                nodePresenter.RefreshNode(this);
            }
        }

        internal virtual void OnAttached(ChartAreaModel area)
        {
            this.chartArea = area;
        }

        internal virtual void OnDetached()
        {
            this.chartArea = null;
        }

        #endregion
    }

    /// <summary>
    /// A node that carries content which its presenter measures, such as a label or a title.
    /// </summary>
    public class ContentNode : ChartNode
    {
        private object content;
        internal RadSize desiredSize;

        public object Content
        {
            get
            {
                return this.content;
            }
            set
            {
                this.content = value;
            }
        }

        public RadSize DesiredSize
        {
            get
            {
                return this.desiredSize;
            }
        }

        /// <summary>
        /// The presenter measures the content; with no presenter or content the size is empty.
        /// </summary>
        public RadSize Measure()
        {
            IChartElementPresenter nodePresenter = this.Presenter;
            this.desiredSize = nodePresenter != null && this.content != null ? nodePresenter.MeasureContent(this, this.content) : RadSize.Empty;
            return this.desiredSize;
        }
    }

    /// <summary>
    /// A node with children.
    /// </summary>
    public class ChartElement : ChartNode
    {
        internal ElementCollection<ChartNode> children;

        public ChartElement()
        {
            this.children = new ElementCollection<ChartNode>(this);
        }

        public ElementCollection<ChartNode> Children
        {
            get
            {
                return this.children;
            }
        }

        internal virtual ModifyChildrenResult CanAddChild(ChartNode child)
        {
            return ModifyChildrenResult.Refuse;
        }

        internal virtual void OnChildInserted(int index, ChartNode child)
        {
            child.parent = this;
            if (this.chartArea != null)
            {
                child.OnAttached(this.chartArea);
            }
        }

        internal virtual void OnChildRemoved(int index, ChartNode child)
        {
            child.OnDetached();
            child.parent = null;
        }

        internal override void OnAttached(ChartAreaModel area)
        {
            base.OnAttached(area);
            foreach (ChartNode child in this.children)
            {
                child.OnAttached(area);
            }
        }

        internal override void OnDetached()
        {
            foreach (ChartNode child in this.children)
            {
                child.OnDetached();
            }

            base.OnDetached();
        }
    }

    /// <summary>
    /// The children of a chart element; the owner is asked before a child is taken and told
    /// after it came or left.
    /// </summary>
    public class ElementCollection<T> : System.Collections.ObjectModel.Collection<T> where T : ChartNode
    {
        private ChartElement owner;

        public ElementCollection()
        {
        }

        public ElementCollection(ChartElement owner)
        {
            this.owner = owner;
        }

        public ChartElement Owner
        {
            get
            {
                return this.owner;
            }
        }

        protected override void InsertItem(int index, T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (this.owner != null && this.owner.CanAddChild(item) != ModifyChildrenResult.Accept)
            {
                throw new ArgumentException("The element does not accept a child of type " + item.GetType().Name);
            }

            base.InsertItem(index, item);
            if (this.owner != null)
            {
                this.owner.OnChildInserted(index, item);
            }
        }

        protected override void SetItem(int index, T item)
        {
            this.RemoveItem(index);
            this.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            if (this.owner != null)
            {
                this.owner.OnChildRemoved(index, item);
            }
        }

        protected override void ClearItems()
        {
            while (this.Count > 0)
            {
                this.RemoveItem(this.Count - 1);
            }
        }
    }
}
