using System;
using System.Runtime.InteropServices;

// The native side of the Spect.DotNet wrappers: heap, callback contexts, resolution calibration,
// rate monitor interval bookkeeping and the per-model defaults of the device manager.

/// <summary>Zero-filled blocks from the process heap, freed with the size they were made with.</summary>
internal static unsafe class NativeHeap
{
	public static void* New(int size)
	{
		byte* p = (byte*)Marshal.AllocHGlobal(size);
		for (int i = 0; i < size; i++)
			p[i] = 0;
		return p;
	}

	public static void Delete(void* p, int size)
	{
		if (p != null)
			Marshal.FreeHGlobal((IntPtr)p);
	}

	public static T* Grow<T>(T* p, int count, int newCount) where T : unmanaged
	{
		T* q = (T*)New(newCount * sizeof(T));
		for (int i = 0; i < Math.Min(count, newCount); i++)
			q[i] = p[i];
		Delete(p, count * sizeof(T));
		return q;
	}
}

/// <summary>Callback context (8 bytes): a handle on the managed wrapper the callbacks reach.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct ArgWrapper
{
	public IntPtr m_handle;
}

internal struct SpectMgrArgWrapper { public ArgWrapper m_wrapper; }
internal struct DeviceSpectrumArgWrapper { public ArgWrapper m_wrapper; }
internal struct RateMonitorArgWrapper { public ArgWrapper m_wrapper; }

internal static unsafe class ArgWrapperHelpers
{
	public static T* Create<T>(object target) where T : unmanaged
	{
		ArgWrapper* p = (ArgWrapper*)NativeHeap.New(8);
		p->m_handle = GCHandle.ToIntPtr(GCHandle.Alloc(target));
		return (T*)p;
	}

	public static object Target(void* p)
	{
		return p == null ? null : GCHandle.FromIntPtr(((ArgWrapper*)p)->m_handle).Target;
	}

	public static void Dispose(void* p)
	{
		ArgWrapper* w = (ArgWrapper*)p;
		if (w->m_handle != IntPtr.Zero)
			GCHandle.FromIntPtr(w->m_handle).Free();
		w->m_handle = IntPtr.Zero;
	}
}

internal static unsafe class SpectMgrArgWrapperHelpers
{
	public static void dispose(SpectMgrArgWrapper* p) { ArgWrapperHelpers.Dispose(p); }
}

internal static unsafe class DeviceSpectrumArgWrapperHelpers
{
	public static void dispose(DeviceSpectrumArgWrapper* p) { ArgWrapperHelpers.Dispose(p); }
}

internal static unsafe class RateMonitorArgWrapperHelpers
{
	public static void dispose(RateMonitorArgWrapper* p) { ArgWrapperHelpers.Dispose(p); }

	public static void OnDataChanged(RateMonitorArgWrapper* p)
	{
		(ArgWrapperHelpers.Target(p) as Spect.DotNet.RateMonitor)?.OnDataChanged();
	}
}

namespace Spect
{
	/// <summary>
	/// FWHM as a fraction of energy at a set of energies (32 bytes). Between points the fraction
	/// is interpolated linearly in energy; outside them the nearest point's fraction holds.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct ResolutionCalibration
	{
		public double* m_energy;
		public double* m_fraction;
		public int m_count;
		public int m_capacity;
		public long m_dbId;

		public static ResolutionCalibration* Construct(ResolutionCalibration* mem)
		{
			mem->m_energy = mem->m_fraction = null;
			mem->m_count = mem->m_capacity = 0;
			mem->m_dbId = -1;
			return mem;
		}

		public static ResolutionCalibration* Construct(ResolutionCalibration* mem, ResolutionCalibration* copyFrom)
		{
			Construct(mem);
			mem->CopyFrom(copyFrom);
			return mem;
		}

		public void CopyFrom(ResolutionCalibration* from)
		{
			Reset();
			for (int i = 0; i < from->m_count; i++)
				AddPoint(from->m_energy[i], from->m_fraction[i]);
			m_dbId = from->m_dbId;
		}

		public void Destruct()
		{
			NativeHeap.Delete(m_energy, m_capacity * sizeof(double));
			NativeHeap.Delete(m_fraction, m_capacity * sizeof(double));
			m_energy = m_fraction = null;
			m_count = m_capacity = 0;
		}

		public void Reset()
		{
			m_count = 0;
		}

		public void AddPoint(double energy, double fraction)
		{
			if (m_count == m_capacity)
			{
				int capacity = Math.Max(8, m_capacity * 2);
				m_energy = NativeHeap.Grow(m_energy, m_capacity, capacity);
				m_fraction = NativeHeap.Grow(m_fraction, m_capacity, capacity);
				m_capacity = capacity;
			}
			m_energy[m_count] = energy;
			m_fraction[m_count] = fraction;
			m_count++;
		}

		public void SortPoints()
		{
			for (int i = 1; i < m_count; i++)
			{
				double e = m_energy[i], f = m_fraction[i];
				int j = i - 1;
				for (; j >= 0 && m_energy[j] > e; j--)
				{
					m_energy[j + 1] = m_energy[j];
					m_fraction[j + 1] = m_fraction[j];
				}
				m_energy[j + 1] = e;
				m_fraction[j + 1] = f;
			}
		}

		/// <summary>FWHM as a fraction of energy at the energy; 0 without points.</summary>
		public double GetFraction(double energy)
		{
			if (m_count == 0)
				return 0.0;
			if (energy <= m_energy[0])
				return m_fraction[0];
			for (int i = 1; i < m_count; i++)
			{
				if (energy <= m_energy[i])
				{
					double t = (energy - m_energy[i - 1]) / (m_energy[i] - m_energy[i - 1]);
					return m_fraction[i - 1] + t * (m_fraction[i] - m_fraction[i - 1]);
				}
			}
			return m_fraction[m_count - 1];
		}

		/// <summary>Full ROI width in keV: factor × FWHM(energy).</summary>
		public double GetPeakRoiWidth(double energy, double factor)
		{
			return factor * energy * GetFraction(energy);
		}
	}

	/// <summary>
	/// Count-rate history (56 bytes): per interval collection a start time (100-ns ticks since
	/// 1601), an interval length in seconds and, per interval, counts and accumulated real time.
	/// The last interval of each collection is the one being filled; when time passes beyond it
	/// the collection moves on, dropping its oldest intervals.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct RateMonitor
	{
		public int m_numCollections;
		public int m_totalIntervals;
		public int m_startChannel;
		public int m_endChannel;
		public long* m_startTicks;
		public int* m_intervalSeconds;
		public long* m_counts;
		public double* m_realTimes;
		public RateMonitorArgWrapper* m_argWrapper;

		const long TicksPerSecond = 10000000L;

		public static RateMonitor* Construct(RateMonitor* mem, long startTicks, int totalIntervals, int[] intervalSeconds)
		{
			mem->m_totalIntervals = totalIntervals;
			mem->Allocate(intervalSeconds.Length);
			for (int c = 0; c < intervalSeconds.Length; c++)
			{
				mem->m_startTicks[c] = startTicks;
				mem->m_intervalSeconds[c] = intervalSeconds[c];
			}
			return mem;
		}

		void Allocate(int collections)
		{
			m_numCollections = collections;
			m_startTicks = (long*)NativeHeap.New(collections * sizeof(long));
			m_intervalSeconds = (int*)NativeHeap.New(collections * sizeof(int));
			m_counts = (long*)NativeHeap.New(collections * m_totalIntervals * sizeof(long));
			m_realTimes = (double*)NativeHeap.New(collections * m_totalIntervals * sizeof(double));
		}

		public void Destruct()
		{
			NativeHeap.Delete(m_startTicks, m_numCollections * sizeof(long));
			NativeHeap.Delete(m_intervalSeconds, m_numCollections * sizeof(int));
			NativeHeap.Delete(m_counts, m_numCollections * m_totalIntervals * sizeof(long));
			NativeHeap.Delete(m_realTimes, m_numCollections * m_totalIntervals * sizeof(double));
			m_startTicks = null;
			m_intervalSeconds = null;
			m_counts = null;
			m_realTimes = null;
			m_numCollections = 0;
		}

		/// <summary>Stores one collection's data; intervals past the arrays' length stay empty.</summary>
		public void SetCollection(int c, long startTicks, int intervalSeconds, long[] counts, double[] realTimes)
		{
			m_startTicks[c] = startTicks;
			m_intervalSeconds[c] = intervalSeconds;
			for (int i = 0; i < m_totalIntervals; i++)
			{
				m_counts[c * m_totalIntervals + i] = counts != null && i < counts.Length ? counts[i] : 0;
				m_realTimes[c * m_totalIntervals + i] = realTimes != null && i < realTimes.Length ? realTimes[i] : 0.0;
			}
		}

		public int IndexOf(int intervalSeconds)
		{
			for (int c = 0; c < m_numCollections; c++)
				if (m_intervalSeconds[c] == intervalSeconds)
					return c;
			return -1;
		}

		public double CountRate(int c, int interval)
		{
			double realTime = m_realTimes[c * m_totalIntervals + interval];
			return realTime > 0 ? m_counts[c * m_totalIntervals + interval] / realTime : 0.0;
		}

		/// <summary>
		/// Moves a collection's start by whole intervals (rounded); each interval keeps its data
		/// as long as it stays inside the collection.
		/// </summary>
		public void MoveStart(int c, long newStartTicks)
		{
			long length = m_intervalSeconds[c] * TicksPerSecond;
			long shift = (long)Math.Round((double)(newStartTicks - m_startTicks[c]) / length);
			long* counts = m_counts + c * m_totalIntervals;
			double* times = m_realTimes + c * m_totalIntervals;
			if (shift > 0)
			{
				for (int i = 0; i < m_totalIntervals; i++)
				{
					bool keep = i + shift < m_totalIntervals;
					counts[i] = keep ? counts[i + shift] : 0;
					times[i] = keep ? times[i + shift] : 0.0;
				}
			}
			else if (shift < 0)
			{
				for (int i = m_totalIntervals - 1; i >= 0; i--)
				{
					bool keep = i + shift >= 0;
					counts[i] = keep ? counts[i + shift] : 0;
					times[i] = keep ? times[i + shift] : 0.0;
				}
			}
			m_startTicks[c] = newStartTicks;
		}

		/// <summary>
		/// Puts the time into the last interval of every collection, intervals starting on whole
		/// multiples of their length.
		/// </summary>
		public void SetCurrentTime(long nowTicks)
		{
			for (int c = 0; c < m_numCollections; c++)
			{
				long length = m_intervalSeconds[c] * TicksPerSecond;
				MoveStart(c, nowTicks / length * length - (m_totalIntervals - 1) * length);
			}
		}

		/// <summary>Takes the other monitor's interval start times; false unless both hold the same intervals.</summary>
		public bool AlignTo(RateMonitor* other)
		{
			if (other->m_totalIntervals != m_totalIntervals || other->m_numCollections != m_numCollections)
				return false;
			for (int c = 0; c < m_numCollections; c++)
				if (other->IndexOf(m_intervalSeconds[c]) < 0)
					return false;
			for (int c = 0; c < m_numCollections; c++)
				MoveStart(c, other->m_startTicks[other->IndexOf(m_intervalSeconds[c])]);
			return true;
		}

		/// <summary>One collection per interval length; collections of lengths kept keep their data.</summary>
		public void Resize(int[] intervalSeconds)
		{
			RateMonitor old = this;
			long start = m_numCollections > 0 ? m_startTicks[0] : 0;
			Allocate(intervalSeconds.Length);
			for (int c = 0; c < intervalSeconds.Length; c++)
			{
				int from = old.IndexOf(intervalSeconds[c]);
				m_startTicks[c] = from >= 0 ? old.m_startTicks[from] : start;
				m_intervalSeconds[c] = intervalSeconds[c];
				for (int i = 0; from >= 0 && i < m_totalIntervals; i++)
				{
					m_counts[c * m_totalIntervals + i] = old.m_counts[from * m_totalIntervals + i];
					m_realTimes[c * m_totalIntervals + i] = old.m_realTimes[from * m_totalIntervals + i];
				}
			}
			old.Destruct();
		}

		/// <summary>
		/// Adds counts and real time (seconds) measured up to nowTicks to the interval holding
		/// that time in every collection, moving collections on as needed, then tells the wrapper.
		/// </summary>
		public void AddCounts(long nowTicks, long counts, double realTime)
		{
			for (int c = 0; c < m_numCollections; c++)
			{
				long length = m_intervalSeconds[c] * TicksPerSecond;
				if (nowTicks < m_startTicks[c])
					continue;
				long index = (nowTicks - m_startTicks[c]) / length;
				if (index >= m_totalIntervals)
				{
					MoveStart(c, m_startTicks[c] + (index - m_totalIntervals + 1) * length);
					index = m_totalIntervals - 1;
				}
				m_counts[c * m_totalIntervals + index] += counts;
				m_realTimes[c * m_totalIntervals + index] += realTime;
			}
			if (m_argWrapper != null)
				RateMonitorArgWrapperHelpers.OnDataChanged(m_argWrapper);
		}
	}

	/// <summary>The per-model defaults of the native device manager (the devices are in stubs/Device).</summary>
	internal unsafe partial struct SpectMgr
	{
		// Typical FWHM fractions of a NaI(Tl) scintillator (7 % at 662 keV, falling as 1/√E) and
		// of LaBr3(Ce) (3 % at 662 keV).
		static readonly double[] DefaultEnergies = { 60, 122, 356, 662, 1173, 1332, 2614 };
		static readonly double[] SodiumIodideFractions = { 0.2325, 0.1631, 0.0955, 0.0700, 0.0526, 0.0493, 0.0352 };
		static readonly double[] LaBr3Fractions = { 0.0996, 0.0699, 0.0409, 0.0300, 0.0225, 0.0211, 0.0151 };
		const int OldVendorID = 1240;

		/// <summary>Fills the default calibration of the model: LaBr3 products 48-53, otherwise NaI.</summary>
		public bool GetDefaultResolutionCalibration(int vendorID, int productID, ResolutionCalibration* calibration)
		{
			if (calibration == null)
				return false;
			double[] fractions = vendorID == OldVendorID && productID >= 48 && productID <= 53 ? LaBr3Fractions : SodiumIodideFractions;
			calibration->Reset();
			for (int i = 0; i < DefaultEnergies.Length; i++)
				calibration->AddPoint(DefaultEnergies[i], fractions[i]);
			return true;
		}
	}
}
