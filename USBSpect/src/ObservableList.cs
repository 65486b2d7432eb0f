using System;
using System.Collections.Generic;

namespace USBSpect
{
	/// <summary>
	/// Make a list recalculate on demand when accessed.
	/// </summary>
	public class ObservableList<T> : List<T>, IList<T>, ICollection<T>, IEnumerable<T>, System.Collections.IEnumerable
	{
		private bool _dirty;

		#region IList<T> Members

		/// <summary>
		/// Recalculate the set of data on access if dirty.
		/// </summary>
		T IList<T>.this[int index]
		{
			get
			{
				// Reads through IList<T> raise RecalculationRequired first so handlers can refresh
				// the data. Handlers are expected to call SetData, which clears the flag.
				if (_dirty)
					OnRecalculationRequired();

				return base[index];
			}
			set
			{
				// A changed value marks the list dirty, and an equal value leaves the dirty flag
				// alone. A null element at the index throws here for reference types.
				if (!base[index].Equals(value))
				{
					base[index] = value;
					SetDirty();
				}
			}
		}

		#endregion

		#region IEnumerable<T> Members

		/// <summary>
		/// Recalculate the set of data on enumerate if dirty.
		/// </summary>
		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			if (_dirty)
				OnRecalculationRequired();

			// This calls List<T>.GetEnumerator, which iterates the current contents.
			return GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Recalculate the set of data on enumerate if dirty.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<T>)this).GetEnumerator();
		}

		#endregion

		#region ICollection<T> Members

		/// <summary>
		/// Recalculate the set of data on count if dirty.
		/// </summary>
		int ICollection<T>.Count
		{
			get
			{
				if (_dirty)
					OnRecalculationRequired();

				return base.Count;
			}
		}

		#endregion

		public event EventHandler Changed;
		public event EventHandler RecalculationRequired;

		public ObservableList()
			: base()
		{
		}
		public ObservableList(IEnumerable<T> data)
			: base(data)
		{
		}
		public ObservableList(int capacity)
			: base(capacity)
		{
		}

		/// <summary>
		/// Hides the List&lt;T&gt; indexer so that direct indexing also checks the dirty flag.
		/// Casting to List&lt;T&gt; bypasses this.
		/// </summary>
		public new T this[int index]
		{
			get { return ((IList<T>)this)[index]; }
			set { ((IList<T>)this)[index] = value; }
		}

		public int Length
		{
			get 
			{
				if (_dirty)
					OnRecalculationRequired();
				return base.Count; 
			}
		}

		/// <summary>
		/// Replaces all contents and clears the dirty flag before raising Changed, so handlers see
		/// a clean list.
		/// </summary>
		public void SetData(IEnumerable<T> data)
		{
			Clear();
			base.AddRange(data);
			_dirty = false;

			OnChanged();
		}

		public void SetDirty()
		{
			_dirty = true;
		}
		public bool IsDirty
		{
			get { return _dirty; }
		}

		/// <summary>
		/// If no handler is attached the flag stays set, and every later access raises the event
		/// again.
		/// </summary>
		private void OnRecalculationRequired()
		{
			if (RecalculationRequired != null)
				RecalculationRequired(this, EventArgs.Empty);
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}
}
