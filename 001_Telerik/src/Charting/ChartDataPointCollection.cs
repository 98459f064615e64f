using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace Telerik.Charting
{
    /// <summary>
    /// The children of a chart element's presenter; an element added is attached to the owner,
    /// one removed is detached.
    /// </summary>
    public class ChartElementCollection : Collection<UIChartElement>
    {
        private UIChartElement owner;

        public ChartElementCollection(UIChartElement owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The children of an axis: the label elements of the labels its model made.
        /// </summary>
        public ChartElementCollection(Axis owner, AxisLabelElementCollection labels)
            : base(labels)
        {
            this.owner = owner;
        }

        public UIChartElement Owner
        {
            get
            {
                return this.owner;
            }
        }

        protected override void InsertItem(int index, UIChartElement item)
        {
            base.InsertItem(index, item);
            item.Attach(this.owner);
            if (item.Parent == null)
            {
                item.Parent = this.owner;
            }
        }

        protected override void RemoveItem(int index)
        {
            UIChartElement item = this[index];
            base.RemoveItem(index);
            item.Dettach();
        }

        protected override void ClearItems()
        {
            while (this.Count > 0)
            {
                this.RemoveItem(this.Count - 1);
            }
        }
    }

    /// <summary>
    /// The point elements of a series, one a data point, in the order of the points.
    /// </summary>
    public class ChartDataPointElementCollection : ChartElementCollection
    {
        public ChartDataPointElementCollection(ChartSeries owner)
            : base(owner)
        {
        }
    }

    /// <summary>
    /// A read-only view of the labels of an axis model as label elements; an element is made
    /// (or taken from the axis' cache) when it is asked for.
    /// </summary>
    public class AxisLabelElementCollection : IList<UIChartElement>
    {
        private Axis axis;

        public AxisLabelElementCollection(Axis axis)
        {
            this.axis = axis;
        }

        private IList<AxisLabelModel> Labels
        {
            get
            {
                return this.axis.Model != null ? this.axis.Model.Labels : new AxisLabelModel[0];
            }
        }

        public UIChartElement this[int index]
        {
            get
            {
                AxisLabelModel label = this.Labels[index];
                AxisLabelElement element = this.axis.CreateLabelElement(label);
                element.LabelModel = label;
                label.Element = element;
                if (element.Parent == null)
                {
                    element.Parent = this.axis;
                }

                return element;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int Count
        {
            get
            {
                return this.Labels.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public int IndexOf(UIChartElement item)
        {
            AxisLabelElement element = item as AxisLabelElement;
            return element != null ? this.Labels.IndexOf(element.LabelModel) : -1;
        }

        public bool Contains(UIChartElement item)
        {
            return this.IndexOf(item) >= 0;
        }

        public void CopyTo(UIChartElement[] array, int arrayIndex)
        {
            for (int i = 0; i < this.Count; i++)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        public IEnumerator<UIChartElement> GetEnumerator()
        {
            for (int i = 0; i < this.Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Insert(int index, UIChartElement item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public void Add(UIChartElement item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Remove(UIChartElement item)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The data points of a series as the series shows them: a point added goes into the
    /// series model and gets its element; with a data source, the points are made from its
    /// items.
    /// </summary>
    public class ChartDataPointCollection : IList<DataPoint>
    {
        private ChartSeries series;
        private ChartDataPointBindingSource bindingSource;

        public ChartDataPointCollection(ChartSeries series)
        {
            this.series = series;
            this.bindingSource = new ChartDataPointBindingSource(this);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public ChartSeries Series
        {
            get
            {
                return this.series;
            }
        }

        public ChartDataPointBindingSource BindingSource
        {
            get
            {
                return this.bindingSource;
            }
        }

        public object DataSource
        {
            get
            {
                return this.bindingSource.DataSource;
            }
            set
            {
                this.bindingSource.DataSource = value;
            }
        }

        public string DataMember
        {
            get
            {
                return this.bindingSource.DataMember;
            }
            set
            {
                this.bindingSource.DataMember = value;
            }
        }

        public string DisplayMember
        {
            get
            {
                return this.bindingSource.DisplayMember;
            }
            set
            {
                this.bindingSource.DisplayMember = value;
            }
        }

        private IList<DataPoint> Points
        {
            get
            {
                return this.series.Model.DataPointsInternal;
            }
        }

        public DataPoint this[int index]
        {
            get
            {
                return this.Points[index];
            }
            set
            {
                this.RemoveAt(index);
                this.Insert(index, value);
            }
        }

        public int Count
        {
            get
            {
                return this.series.Model != null ? this.Points.Count : 0;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public void Add(DataPoint item)
        {
            this.Insert(this.Count, item);
        }

        public void AddRange(IEnumerable<DataPoint> items)
        {
            foreach (DataPoint item in items)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// The series checks the point, the model takes it, and the point's element goes into
        /// the series' children at the same place.
        /// </summary>
        public void Insert(int index, DataPoint item)
        {
            this.series.ValidatePoint(item);
            this.Points.Insert(index, item);
            DataPointElement element = this.series.CreateDataPointElement(item);
            this.series.Children.Insert(index, element);
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        public void RemoveAt(int index)
        {
            DataPoint item = this.Points[index];
            this.Points.RemoveAt(index);
            if (index < this.series.Children.Count)
            {
                this.series.Children.RemoveAt(index);
            }

            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        public bool Remove(DataPoint item)
        {
            int index = this.IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            this.RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            this.Points.Clear();
            this.series.Children.Clear();
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public int IndexOf(DataPoint item)
        {
            return this.Points.IndexOf(item);
        }

        public bool Contains(DataPoint item)
        {
            return this.IndexOf(item) >= 0;
        }

        public void CopyTo(DataPoint[] array, int arrayIndex)
        {
            this.Points.CopyTo(array, arrayIndex);
        }

        public IEnumerator<DataPoint> GetEnumerator()
        {
            return this.Points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handler = this.CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// Makes the points of a series from the items of a data source, and reads and writes the
    /// members bound to the points' value slots (0 the value, 1 the category, and so on).
    /// </summary>
    public class ChartDataPointBindingSource
    {
        internal const int DisplayIndex = -1;

        private ChartDataPointCollection owner;
        private object dataSource;
        private string dataMember = string.Empty;
        private string displayMember;
        private IList list;
        private Dictionary<int, string> members = new Dictionary<int, string>();
        private PropertyDescriptorCollection properties;

        public ChartDataPointBindingSource(ChartDataPointCollection owner)
        {
            this.owner = owner;
        }

        public object DataSource
        {
            get
            {
                return this.dataSource;
            }
            set
            {
                if (this.dataSource != value)
                {
                    this.dataSource = value;
                    this.ResetPoints();
                }
            }
        }

        public string DataMember
        {
            get
            {
                return this.dataMember;
            }
            set
            {
                if (this.dataMember != value)
                {
                    this.dataMember = value ?? string.Empty;
                    this.ResetPoints();
                }
            }
        }

        public string DisplayMember
        {
            get
            {
                return this.displayMember;
            }
            set
            {
                this.displayMember = value;
                this.UpdateDisplayIndex();
            }
        }

        /// <summary>
        /// Binds the member to a value slot of the points; an empty name unbinds the slot.
        /// </summary>
        public void Bind(string member, int index)
        {
            if (string.IsNullOrEmpty(member))
            {
                this.members.Remove(index);
            }
            else
            {
                this.members[index] = member;
            }

            this.owner.Series.Model.OnDataPointsModified();
        }

        public void Bind(string member, RangeAxisProperty property)
        {
            this.Bind(member, (int)property);
        }

        public void UpdateDisplayIndex()
        {
            this.Bind(this.displayMember, ChartDataPointBindingSource.DisplayIndex);
        }

        public bool IsBound(int index)
        {
            return this.members.ContainsKey(index);
        }

        public object GetValue(object item, int index)
        {
            PropertyDescriptor property = this.GetProperty(item, index);
            return property != null ? property.GetValue(item) : null;
        }

        public void SetValue(object item, int index, object value)
        {
            PropertyDescriptor property = this.GetProperty(item, index);
            if (property != null && !property.IsReadOnly)
            {
                property.SetValue(item, value);
            }
        }

        private PropertyDescriptor GetProperty(object item, int index)
        {
            string member;
            if (item == null || !this.members.TryGetValue(index, out member))
            {
                return null;
            }

            PropertyDescriptorCollection itemProperties = this.properties ?? TypeDescriptor.GetProperties(item);
            return itemProperties.Find(member, true);
        }

        /// <summary>
        /// Drops the points and makes one from each item of the list the source and member name.
        /// </summary>
        public void ResetPoints()
        {
            IBindingList bindingList = this.list as IBindingList;
            if (bindingList != null)
            {
                bindingList.ListChanged -= this.OnListChanged;
            }

            this.list = null;
            this.properties = null;
            this.owner.Clear();
            if (this.dataSource == null)
            {
                return;
            }

            this.list = ListBindingHelper.GetList(this.dataSource, this.dataMember) as IList;
            if (this.list == null)
            {
                return;
            }

            this.properties = ListBindingHelper.GetListItemProperties(this.list);
            bindingList = this.list as IBindingList;
            if (bindingList != null)
            {
                bindingList.ListChanged += this.OnListChanged;
            }

            foreach (object item in this.list)
            {
                DataPoint point = this.owner.Series.CreateDataPoint();
                point.dataItem = item;
                point.bindingSource = this;
                point.isEmpty = point.CheckIsEmpty();
                this.owner.Add(point);
            }
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                this.owner.Series.Model.OnDataPointsModified();
                return;
            }

            this.ResetPoints();
        }
    }
}
