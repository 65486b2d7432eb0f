/*
 * Wraps a list in a BindingList and reports each list change as a PropertyChanged event for Self,
 * so bindings to Self refresh whenever the list is edited.
 */
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Printing;
using System.Windows.Media.Animation;
using System.Xml.Serialization;

namespace dorvalix
{
	public class SynchronizedList <T> : BindingList <T>, INotifyPropertyChanged
	{
		private SynchronizedList <T> self = null;
		public SynchronizedList <T> Self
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
				OnPropertyChanged ("Self");
			}
		}
		
		public SynchronizedList (IList <T> source) : base (source)
		{
			// This first Self change is raised before the ListChanged handler is attached.
			Self = this;
			ListChanged += SynchronizedList_ListChanged;
		}
		
		~SynchronizedList ()
		{
		}
		
		private void SynchronizedList_ListChanged (object sender, ListChangedEventArgs e)
		{
			OnPropertyChanged ("Self");
		}
		
		// INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		
		private void OnPropertyChanged (string propName)
		{
			// The event is null while nothing is subscribed, so raising it unchecked would throw.
			if (this.PropertyChanged != null)
				this.PropertyChanged (this, new PropertyChangedEventArgs (propName));
		}
	}
}
