using System.Collections.Generic;
using System.Collections.Specialized;

namespace SpectDB
{
    /// <summary>
    /// Keeps every object of one table in memory, keyed by database id. Adding saves the object
    /// and removing deletes its row; both raise CollectionChanged.
    /// </summary>
    public abstract class DBObjectDictionary<TKey, TItem, TDb> : IEnumerable<TItem>, INotifyCollectionChanged where TItem : IDBCollectionObject<TDb, TKey>
    {
        protected Dictionary<TKey, TItem> _items = new Dictionary<TKey, TItem>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected abstract void LoadAllDBObjects(DBContext context);

        protected abstract void DeleteDBObject(TItem item, DBContext context);

        /// <summary>
        /// Replaces the cached objects with the rows now in the database.
        /// </summary>
        public void Reload()
        {
            lock (_items)
            {
                _items.Clear();
            }
            using (DBContext context = DB.CreateContext())
            {
                LoadAllDBObjects(context);
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public TItem this[TKey key]
        {
            get { return _items[key]; }
        }

        public bool Contains(TKey key)
        {
            return _items.ContainsKey(key);
        }

        public bool Contains(TItem item)
        {
            return item != null && _items.ContainsKey(item.DBId);
        }

        /// <summary>
        /// Saves the item first, so an item new to the database is keyed by the id it was given.
        /// </summary>
        public void Add(TItem item)
        {
            using (DBContext context = DB.CreateContext())
            {
                item.SaveToDB(context);
            }
            lock (_items)
            {
                _items[item.DBId] = item;
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        /// <summary>
        /// An unknown id does nothing and gives false.
        /// </summary>
        public bool Remove(TKey key)
        {
            TItem item;
            if (!_items.TryGetValue(key, out item))
            {
                return false;
            }
            using (DBContext context = DB.CreateContext())
            {
                DeleteDBObject(item, context);
            }
            lock (_items)
            {
                _items.Remove(key);
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
            return true;
        }

        public bool Remove(TItem item)
        {
            return Remove(item.DBId);
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged.Invoke(this, e);
            }
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }
    }
}
