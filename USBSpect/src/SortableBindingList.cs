using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace USBSpect
{
    /// <summary>
    /// A binding list a DataGridView can sort by clicking a column. A shown property can be
    /// sorted by another one (e.g. a formatted string column by its numeric value).
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private readonly Dictionary<string, string> _sortOverrides = new Dictionary<string, string>();
        private bool _isSorted;
        private ListSortDirection _sortDirection = ListSortDirection.Ascending;
        private PropertyDescriptor _sortProperty;

        public SortableBindingList() : base(new List<T>())
        {
        }

        /// <summary>
        /// A collection that tells of its changes (the shared nuclide library) is followed, so the
        /// list shows its live contents rather than a copy.
        /// </summary>
        public SortableBindingList(IEnumerable<T> items) : base(new List<T>(items))
        {
            INotifyCollectionChanged source = items as INotifyCollectionChanged;
            if (source != null)
            {
                source.CollectionChanged += (sender, e) =>
                {
                    Items.Clear();
                    foreach (T item in items)
                        Items.Add(item);
                    if (_isSorted)
                        ApplySortCore(_sortProperty, _sortDirection);
                    else
                        ResetBindings();
                };
            }
        }

        /// <summary>
        /// Sorting by shownProperty sorts by sortProperty instead.
        /// </summary>
        public void AddSortOverride(string shownProperty, string sortProperty)
        {
            _sortOverrides[shownProperty] = sortProperty;
        }

        /// <summary>
        /// Tells bound controls that the items' values have changed.
        /// </summary>
        public void UpdateItems()
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return _isSorted; } }
        protected override ListSortDirection SortDirectionCore { get { return _sortDirection; } }
        protected override PropertyDescriptor SortPropertyCore { get { return _sortProperty; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            PropertyDescriptor sortBy = prop;
            string overrideName;
            if (_sortOverrides.TryGetValue(prop.Name, out overrideName))
            {
                sortBy = TypeDescriptor.GetProperties(typeof(T))[overrideName] ?? prop;
            }

            List<T> items = (List<T>)Items;
            items.Sort(new PropertyComparer<T>(sortBy, direction));

            _sortProperty = prop;
            _sortDirection = direction;
            _isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _isSorted = false;
            _sortProperty = null;
        }
    }
}
