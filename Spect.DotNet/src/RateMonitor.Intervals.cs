/*
 * Manages a native rate monitor allocated on NativeHeap. Both constructors build the native object
 * in place and then hook an argument wrapper to it, the accessors read its fields directly, and
 * the destructor unhooks and frees both blocks. Counts and real times sit in flat arrays with
 * TotalIntervals entries per collection, so collection index starts at index × TotalIntervals.
 */
using System;

namespace Spect.DotNet
{
	#region Accessors

	/// <summary>
	/// Count rate in a channel window, kept per interval length: each interval collection holds
	/// TotalIntervals intervals of its length, the last one being filled.
	/// </summary>
	public partial class RateMonitor
	{
		public unsafe RateMonitor(DateTime startTime, int totalIntervals, int[] intervalTimes)
		{
			// The block is allocated with the native type's size and constructed in place; the
			// same size is passed back when it is freed.
			_ptrInstance = Spect.RateMonitor.Construct((Spect.RateMonitor*)NativeHeap.New(sizeof(Spect.RateMonitor)), GetTicks(startTime), totalIntervals, intervalTimes);
			Hook();
		}

		/// <summary>From stored collections; the longest one sets the number of intervals.</summary>
		public unsafe RateMonitor(RateMonitorIntervalCollectionDesc[] intervalDescs)
		{
			// For example, collections with 60, 24 and null counts give total 60, and all three
			// still get their interval lengths; the native object starts at tick 0, and
			// SetCollection then restores each stored start time and its data.
			int total = 0;
			int[] intervals = new int[intervalDescs.Length];
			for (int i = 0; i < intervalDescs.Length; i++)
			{
				intervals[i] = intervalDescs[i].intervalTimeInSeconds;
				if (intervalDescs[i].intervalCounts != null)
					total = Math.Max(total, intervalDescs[i].intervalCounts.Length);
			}
			_ptrInstance = Spect.RateMonitor.Construct((Spect.RateMonitor*)NativeHeap.New(sizeof(Spect.RateMonitor)), 0, total, intervals);
			for (int i = 0; i < intervalDescs.Length; i++)
				_ptrInstance->SetCollection(i, GetTicks(intervalDescs[i].startTime), intervalDescs[i].intervalTimeInSeconds, intervalDescs[i].intervalCounts, intervalDescs[i].intervalRealTimes);
			Hook();
		}

		private unsafe void Hook()
		{
			_pArgWrapper = ArgWrapperHelpers.Create<RateMonitorArgWrapper>(this);
			// The native object keeps the wrapper so it can reach back to this instance; Hook must
			// follow construction because it writes into _ptrInstance.
			_ptrInstance->m_argWrapper = _pArgWrapper;
		}

		internal unsafe Spect.RateMonitor* GetPtr()
		{
			return _ptrInstance;
		}

		public unsafe int StartChannel
		{
			get { return _ptrInstance->m_startChannel; }
			set { _ptrInstance->m_startChannel = value; }
		}

		public unsafe int EndChannel
		{
			get { return _ptrInstance->m_endChannel; }
			set { _ptrInstance->m_endChannel = value; }
		}

		public unsafe int NumIntervalCollections
		{
			get { return _ptrInstance->m_numCollections; }
		}

		public unsafe int TotalIntervals
		{
			get { return _ptrInstance->m_totalIntervals; }
		}

		public unsafe void GetIntervalCollectionData(int index, ref RateMonitorIntervalCollectionDesc desc)
		{
			// index must name a collection, since only the start time goes through IsCollection;
			// with total 60 and index 2, entry i = 5 is read from element 125 of each flat array.
			int total = _ptrInstance->m_totalIntervals;
			desc.startTime = GetIntervalStartTime(index);
			desc.intervalTimeInSeconds = _ptrInstance->m_intervalSeconds[index];
			desc.intervalCounts = new long[total];
			desc.intervalRealTimes = new double[total];
			for (int i = 0; i < total; i++)
			{
				desc.intervalCounts[i] = _ptrInstance->m_counts[index * total + i];
				desc.intervalRealTimes[i] = _ptrInstance->m_realTimes[index * total + i];
			}
		}

		/// <summary>Index of the collection of that interval length, -1 when there is none.</summary>
		public unsafe int GetIntervalCollectionIndex(int intervalSeconds)
		{
			return _ptrInstance->IndexOf(intervalSeconds);
		}

		private unsafe bool IsCollection(int index)
		{
			return index >= 0 && index < _ptrInstance->m_numCollections;
		}

		/// <summary>Interval length in seconds; 0 for an index that names no collection.</summary>
		public unsafe int GetIntervalTime(int index)
		{
			return IsCollection(index) ? _ptrInstance->m_intervalSeconds[index] : 0;
		}

		/// <summary>Start of the collection's first interval, UTC.</summary>
		public unsafe DateTime GetIntervalStartTime(int index)
		{
			return IsCollection(index) ? CreateDateTime(_ptrInstance->m_startTicks[index]) : DateTime.MinValue;
		}

		/// <summary>Counts per second of real time in one interval; 0 before any time was counted.</summary>
		public unsafe double GetCountRate(int index, int interval)
		{
			// Out-of-range collection or interval indexes give 0.0 and never reach native code.
			bool valid = IsCollection(index) && interval >= 0 && interval < _ptrInstance->m_totalIntervals;
			return valid ? _ptrInstance->CountRate(index, interval) : 0.0;
		}

		public unsafe void Resize(int[] intervalTimes)
		{
			_ptrInstance->Resize(intervalTimes);
		}

		public unsafe bool AlignIntervalTimes(RateMonitor other)
		{
			return _ptrInstance->AlignTo(other._ptrInstance);
		}

		public unsafe void SetCurrentTime(DateTime utcNow)
		{
			_ptrInstance->SetCurrentTime(GetTicks(utcNow));
		}

		private unsafe void __dtor__RateMonitor__()
		{
			if (_ptrInstance != null)
			{
				// The wrapper link is cleared before the native object is destructed, and each
				// pointer is set to null after its block is freed, so a second call does nothing.
				_ptrInstance->m_argWrapper = null;
				_ptrInstance->Destruct();
				NativeHeap.Delete(_ptrInstance, sizeof(Spect.RateMonitor));
				_ptrInstance = null;
			}
			if (_pArgWrapper != null)
			{
				RateMonitorArgWrapperHelpers.dispose(_pArgWrapper);
				NativeHeap.Delete(_pArgWrapper, 8);
				_pArgWrapper = null;
			}
		}
	}

	#endregion Accessors
}
