namespace ZenreRel
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// A custom collection derived from ICollection that fires an event if an item is added, removed or the list is cleared
	/// </summary>
	public class ControlList : ICollection<object>, INotifyCollectionChanged
	{
		List<object> m_items = new List<object>();

		public event ItemAddedDelegate OnItemAdd;
		public event ItemAddedDelegate OnItemRemoved;
		public event ResetDelegate OnReset;

		public object this[int index]
		{
			get
			{
				// Throws ArgumentOutOfRangeException outside 0 to Count - 1.
				return m_items[index];
			}

		}
		public void Add(object item)
		{
			// An item already held is not added again, so each item has one control.
			if(m_items.Contains(item)) return;
			m_items.Add(item);
			// Raised after storing, so handlers already see the item in the list.
			if(OnItemAdd != null) OnItemAdd(item);
		}

		public void Clear()
		{
			m_items.Clear();
			// Only OnReset fires here, with no OnItemRemoved for each item.
			if(OnReset != null) OnReset();
		}

		public bool Contains(object item)
		{
			return m_items.Contains(item);
		}

		public void CopyTo(object[] array, int arrayIndex)
		{
			m_items.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get
			{
				return m_items.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool Remove(object item)
		{
			bool ret = m_items.Remove(item);
			// Raised only when the item was present and ret is true.
			if(ret && OnItemRemoved != null) OnItemRemoved(item);
			return ret;
		}

		public int IndexOf(object item)
		{
			return m_items.IndexOf(item);
		}

		public IEnumerator<object> GetEnumerator()
		{
			return m_items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_items.GetEnumerator();
		}
	}
}
