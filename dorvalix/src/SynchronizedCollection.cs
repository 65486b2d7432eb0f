/*
 * Keeps a caller's list in step with an observable collection built from it. Each insert, remove,
 * replace, move and clear is applied to the source list first and then to the collection's own
 * items. Every collection change also raises a property change for Self, so bindings to Self
 * re-read it.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace dorvalix
{
	public class SynchronizedCollection <T> : ObservableCollection <T>
	{
		private SynchronizedCollection <T> self = null;
		public SynchronizedCollection <T> Self
		{
			get
			{
				return self;
			}
			set
			{
				#pragma warning disable
				if (self == value)
					return;
				#pragma warning restore
				self = value;
				OnPropertyChanged (new PropertyChangedEventArgs (nameof (Self)));
			}
		}
		
		/// <summary>
		/// Every edit reaches this list before the base applies it, so both must stay index-aligned
		/// or the index-based calls below hit the wrong element.
		/// </summary>
		protected IList <T> _source = null;
		
		public SynchronizedCollection (IList <T> source) : base (source)
		{
			_source = source;
			Self = this;
			
			CollectionChanged += SynchronizedCollection_CollectionChanged;
		}
		
		~SynchronizedCollection ()
		{
		}
		
		protected override void ClearItems ()
		{
			_source.Clear ();
			base.ClearItems ();
		}
		
		private void SynchronizedCollection_CollectionChanged (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged (new PropertyChangedEventArgs (nameof (Self)));
		}
		
		protected override void InsertItem (int index, T item)
		{
			_source.Insert (index, item);
			base.InsertItem (index, item);
		}
		
		protected override void RemoveItem (int index)
		{
			_source.RemoveAt (index);
			base.RemoveItem (index);
		}
		
		protected override void SetItem (int index, T item)
		{
			_source [index] = item;
			base.SetItem (index, item);
		}
		
		protected override void MoveItem (int oldIndex, int newIndex)
		{
			// Moving index 0 to 2 in [a, b, c] removes a to give [b, c], then inserting at 2 gives
			// [b, c, a], the same as the base move.
			T item = _source [oldIndex];
			_source.RemoveAt (oldIndex);
			_source.Insert (newIndex, item);
			base.MoveItem (oldIndex, newIndex);
		}
	}
}
