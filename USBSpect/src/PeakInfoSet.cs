/*
 * Keeps PeakInfo objects in a list in insertion order, alongside a dictionary keyed by each peak's
 * EnergyLineAnalysis for lookup. Add and Remove update both collections together, subscribe or
 * unsubscribe the peak's events, and raise Changed. Bound and text changes on member peaks are
 * re-raised with the set as sender and the peak in PeakEventArgs. The selected peak is tracked
 * separately and is not required to be a member.
 */
using System;
using System.Collections.Generic;

namespace USBSpect
{
	/// <summary>
	/// Container for PeakInfos with various lookups and events
	/// </summary>
	public class PeakInfoSet : IEnumerable<PeakInfo>
	{
		public event EventHandler Changed;
		public event EventHandler SelectedChanged;
		public event EventHandler<PeakEventArgs> BoundChanged;
		public event EventHandler<PeakEventArgs> TextChanged;

		private List<PeakInfo> _peaks = new List<PeakInfo>();
		private Dictionary<EnergyLineAnalysis, PeakInfo> _peakInfoLookup = new Dictionary<EnergyLineAnalysis, PeakInfo>();
		/// <summary>
		/// Clear and Remove leave this field alone, so it can still refer to a peak that has left
		/// the set.
		/// </summary>
		private PeakInfo _selected;

		public PeakInfoSet()
		{
		}
		/// <summary>
		/// The peak objects are shared with rhs, not cloned. Their events are not subscribed here
		/// and Selected is not copied, so peak edits do not raise BoundChanged or TextChanged on
		/// the copy.
		/// </summary>
		public PeakInfoSet(PeakInfoSet rhs)
		{
			// Make our own list.
			_peaks = new List<PeakInfo>(rhs.Peaks);
			
			// Make an independent clone of the lookup.
			_peakInfoLookup = new Dictionary<EnergyLineAnalysis, PeakInfo>(rhs._peakInfoLookup);
		}

		/// <summary>
		/// Returns the live list, so adding to it directly skips the lookup and the event
		/// subscription.
		/// </summary>
		public List<PeakInfo> Peaks
		{
			get { return _peaks; }
		}
		public PeakInfo Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				if (_selected != value)
				{
					_selected = value;
					OnSelectedChanged();
				}
			}
		}
		public PeakInfo this[EnergyLineAnalysis energyLineAnalysis]
		{
			get
			{
				PeakInfo peakInfo;
				// Unknown analyses give null; a null key makes the dictionary throw.
				if (!_peakInfoLookup.TryGetValue(energyLineAnalysis, out peakInfo))
					peakInfo = null;
				return peakInfo;
			}
		}

		/// <summary>
		/// Unhook and clear.
		/// </summary>
		public void Clear()
		{
			foreach (PeakInfo peakInfo in _peaks)
			{
				// Unsubscribing before clearing stops peaks that leave the set from still calling
				// into it.
				Hook(peakInfo, false);
			}
			_peaks.Clear();
			_peakInfoLookup.Clear();
			OnChanged();
		}

		public void Add(PeakInfo peakInfo)
		{
			// A second peak for an analysis already present is ignored, with no Changed event, so
			// each analysis maps to at most one peak.
			if (!_peakInfoLookup.ContainsKey(peakInfo.EnergyLineAnalysis))
			{
				_peaks.Add(peakInfo);
				_peakInfoLookup.Add(peakInfo.EnergyLineAnalysis, peakInfo);
				Hook(peakInfo, true);
				OnChanged();
			}
		}

		public void Remove(PeakInfo peakInfo)
		{
			// Removing a peak whose analysis is not present does nothing and raises no event.
			if (_peakInfoLookup.ContainsKey(peakInfo.EnergyLineAnalysis))
			{
				Hook(peakInfo, false);
				_peaks.Remove(peakInfo);
				_peakInfoLookup.Remove(peakInfo.EnergyLineAnalysis);
				OnChanged();
			}
		}

		private void Hook(PeakInfo peakInfo, bool hook)
		{
			if (hook)
			{
				peakInfo.BoundChanged += peakInfo_BoundChanged;
				peakInfo.TextChanged += peakInfo_TextChanged;
			}
			else
			{
				peakInfo.BoundChanged -= peakInfo_BoundChanged;
				peakInfo.TextChanged -= peakInfo_TextChanged;
			}
		}

		private void peakInfo_TextChanged(object sender, EventArgs e)
		{
			// The cast relies on only PeakInfo instances being subscribed, which Hook ensures.
			OnTextChanged((PeakInfo)sender);
		}

		private void peakInfo_BoundChanged(object sender, EventArgs e)
		{
			OnBoundChanged((PeakInfo)sender);
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		private void OnSelectedChanged()
		{
			if (SelectedChanged != null)
				SelectedChanged(this, EventArgs.Empty);
		}

		private void OnBoundChanged(PeakInfo peakInfo)
		{
			if (BoundChanged != null)
				BoundChanged(this, new PeakEventArgs(peakInfo));
		}

		private void OnTextChanged(PeakInfo peakInfo)
		{
			if (TextChanged != null)
				TextChanged(this, new PeakEventArgs(peakInfo));
		}

		#region IEnumerable<PeakInfo> Members

		public IEnumerator<PeakInfo> GetEnumerator()
		{
			// Enumerates the live list, so calling Add, Remove or Clear during a foreach makes the
			// List enumerator throw InvalidOperationException.
			return _peaks.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}

	/// <summary>
	/// Event with a single peak argument.
	/// </summary>
	public class PeakEventArgs : EventArgs
	{
		public readonly PeakInfo Peak;
		public PeakEventArgs(PeakInfo peakInfo)
		{
			Peak = peakInfo;
		}
	}
}
