// Stand-in for the native USB spectrometer hardware behind Spect.DotNet.SpectMgr and
// Spect.DotNet.DeviceSpectrum (the native device manager with hot-plug and the per-detector
// acquisition). No hardware here: the manager reports simulated detectors when it is started,
// chosen by the environment variable USBSPECT_SIM_DETECTORS, a comma list of gamma, neutron and
// dose (unset: one gamma detector; "none": no detector). Gamma is vendor 1240 product 0, dose
// vendor 1240 product 81, neutron vendor 1240 product 96; "kind:N" reports product N instead. A started detector counts in real
// time: random counts of a fixed peak over a flat background (gamma), random neutron counts or a
// dose rate, with real and live time advancing until the preset, then the finished callback once
// the final data has been read.
// Configuration values are kept in memory. Asked the kind of a model the program's device table
// does not name, the manager answers neutron for vendor 1240 product 96 and gamma for any other.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Spect.DotNet;

internal unsafe delegate void DeviceChangedCallback(void* context, Spect.DeviceSpectrum* device, bool added);
internal unsafe delegate void DeviceCallback(void* context);
internal unsafe delegate void DeviceFinishedCallback(void* context, bool forced);
internal unsafe delegate void DeviceErrorCallback(void* context, int code, string message);

namespace Spect
{
	/// <summary>The native device manager (440 bytes): the hooked callback and the devices found.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 440)]
	internal unsafe partial struct SpectMgr
	{
		public const string DetectorsVariable = "USBSPECT_SIM_DETECTORS";
		const int MaxDevices = 32;

		public IntPtr m_callback;
		public void* m_context;
		public int m_count;
		public int m_enumerated;
		public fixed long m_devices[MaxDevices];

		public static SpectMgr* Construct(SpectMgr* mem)
		{
			mem->m_callback = IntPtr.Zero;
			mem->m_context = null;
			mem->m_count = 0;
			mem->m_enumerated = 0;
			return mem;
		}

		public static void Destroy(SpectMgr* p)
		{
			for (int i = 0; i < p->m_count; i++)
				DeviceSpectrum.Destroy((DeviceSpectrum*)p->m_devices[i]);
			p->m_count = 0;
			if (p->m_callback != IntPtr.Zero)
				GCHandle.FromIntPtr(p->m_callback).Free();
			p->m_callback = IntPtr.Zero;
		}

		/// <summary>The first scan with a callback hooked finds the simulated detectors and reports each.</summary>
		public void Scan()
		{
			if (m_enumerated != 0 || m_callback == IntPtr.Zero)
				return;
			m_enumerated = 1;
			string list = Environment.GetEnvironmentVariable(DetectorsVariable);
			foreach (string name in (string.IsNullOrWhiteSpace(list) ? "gamma" : list).Split(','))
			{
				SimulatedDetector.Kind kind;
				string[] parts = name.Split(':');
				int product = -1;
				if (m_count == MaxDevices || !Enum.TryParse(parts[0].Trim(), true, out kind) || (parts.Length > 1 && !int.TryParse(parts[1], out product)))
					continue;
				m_devices[m_count] = (long)DeviceSpectrum.Create(new SimulatedDetector(kind, m_count, product));
				m_count++;
			}
			var callback = (DeviceChangedCallback)GCHandle.FromIntPtr(m_callback).Target;
			for (int i = 0; i < m_count; i++)
				callback(m_context, (DeviceSpectrum*)m_devices[i], true);
		}

		/// <summary>The kind of detector a model is: the simulated neutron model is a neutron detector, any other gamma.</summary>
		public DetectorType GetDetectorType(int vendorID, int productID)
		{
			return vendorID == SimulatedDetector.Vendor && productID == SimulatedDetector.NeutronProduct ? DetectorType.Neutron : DetectorType.Gamma;
		}
	}

	/// <summary>The native detector: a handle on its simulation.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct DeviceSpectrum
	{
		public IntPtr m_simulator;

		public static DeviceSpectrum* Create(SimulatedDetector simulator)
		{
			var p = (DeviceSpectrum*)NativeHeap.New(sizeof(DeviceSpectrum));
			p->m_simulator = GCHandle.ToIntPtr(GCHandle.Alloc(simulator));
			return p;
		}

		public static void Destroy(DeviceSpectrum* p)
		{
			GCHandle handle = GCHandle.FromIntPtr(p->m_simulator);
			((SimulatedDetector)handle.Target).Stop(false, false);
			handle.Free();
			NativeHeap.Delete(p, sizeof(DeviceSpectrum));
		}

		internal SimulatedDetector Sim { get { return (SimulatedDetector)GCHandle.FromIntPtr(m_simulator).Target; } }

		public long m_RealTime() { return Sim.RealTime; }
		public long m_LiveTime() { return Sim.LiveTime; }
		public double m_CountRate() { return Sim.CountRate; }
		public float m_Temperature() { return 25.0f; }
		public float m_DoseRate() { return Sim.DoseRate; }
		public float m_AccumulatedDose() { return Sim.AccumulatedDose; }
		public bool m_GetSuppressOverflowChannel() { return Sim.SuppressOverflowChannel; }
		public void m_SetSuppressOverflowChannel(bool value) { Sim.SuppressOverflowChannel = value; }
		public long m_TotalCounts() { return Sim.TotalCounts; }
		public int m_GetSCOPoint() { return Sim.SCOPoint; }
		public void m_SetSCOPoint(int value) { Sim.SCOPoint = value; }
		public bool m_Start(int realTime, int liveTime) { return Sim.Start(realTime, liveTime); }
		public bool m_Stop(bool force) { return Sim.Stop(true, true); }
		public void m_Clear() { Sim.Clear(); }
		public int m_VendorID() { return Sim.VendorID; }
		public int m_ProductID() { return Sim.ProductID; }
		public uint m_Hash() { return Sim.Hash; }
		public bool m_IsAcquiring() { return Sim.IsAcquiring; }
		public void m_GetCountData(Action<int, long> store, int length) { Sim.GetCountData(store, length); }
		public bool m_GetConfiguration(ConfigurationID id, out ushort value) { return Sim.GetConfiguration(id, out value); }
		public bool m_SetConfiguration(ConfigurationID id, ushort value) { return Sim.SetConfiguration(id, value); }
		public void m_AddRateMonitor(RateMonitor* monitor) { Sim.AddRateMonitor(monitor); }
		public void m_RemoveRateMonitor(RateMonitor* monitor) { Sim.RemoveRateMonitor(monitor); }
	}

	/// <summary>One simulated detector, counting on a timer thread while started.</summary>
	internal unsafe sealed class SimulatedDetector
	{
		public enum Kind { Gamma, Neutron, Dose }
		public const int Vendor = 1240, NeutronProduct = 96;

		const int Channels = 4096;
		const int TickMs = 100;
		// The most ticks the end of an acquisition waits for its final data to be fetched.
		const int FetchTicks = 30;
		const double PeakChannel = 1290, PeakSigma = 38;
		static int s_seed = Environment.TickCount;

		readonly object m_lock = new object();
		readonly Kind m_kind;
		readonly Random m_random = new Random(Interlocked.Increment(ref s_seed));
		readonly long[] m_counts = new long[Channels];
		readonly Dictionary<ConfigurationID, ushort> m_config = new Dictionary<ConfigurationID, ushort>();
		readonly List<IntPtr> m_monitors = new List<IntPtr>();
		readonly Stopwatch m_clock = new Stopwatch();
		Timer m_timer;
		long m_realTime, m_liveTime, m_realPreset, m_livePreset, m_totalCounts;
		double m_realTicks, m_liveTicks, m_countRate;
		int m_ending;
		bool m_fetched;
		float m_doseRate, m_accumulatedDose;

		public DeviceCallback DataChanged;
		public DeviceFinishedCallback Finished;
		public DeviceErrorCallback Error;
		public IntPtr DataChangedContext, FinishedContext, ErrorContext;

		public SimulatedDetector(Kind kind, int index, int product = -1)
		{
			m_kind = kind;
			VendorID = Vendor;
			ProductID = product >= 0 ? product : kind == Kind.Gamma ? 0 : kind == Kind.Dose ? 81 : NeutronProduct;
			Hash = (uint)(0x5A000000 + (VendorID << 12) + ProductID * 16 + index);
			m_config[ConfigurationID.LLD] = 30;
			m_config[ConfigurationID.CFGID_LLD] = 30;
			m_config[ConfigurationID.GainControl] = 128;
			m_config[ConfigurationID.HighVoltage] = 180;
		}

		public int VendorID { get; private set; }
		public int ProductID { get; private set; }
		public uint Hash { get; private set; }
		public bool SuppressOverflowChannel { get; set; }
		public int SCOPoint { get; set; }

		public bool IsAcquiring { get { lock (m_lock) return m_timer != null; } }
		public long RealTime { get { lock (m_lock) return m_realTime; } }
		public long LiveTime { get { lock (m_lock) return m_liveTime; } }
		public double CountRate { get { lock (m_lock) return m_countRate; } }
		public float DoseRate { get { lock (m_lock) return m_doseRate; } }
		public float AccumulatedDose { get { lock (m_lock) { m_fetched = true; return m_accumulatedDose; } } }
		public long TotalCounts { get { lock (m_lock) { m_fetched = true; return m_totalCounts; } } }

		/// <summary>Presets are device times in ms (0: none); counting goes on from the present times.</summary>
		public bool Start(int realPreset, int livePreset)
		{
			lock (m_lock)
			{
				if (m_timer != null)
					return false;
				m_realPreset = realPreset;
				m_livePreset = livePreset;
				m_ending = 0;
				m_clock.Restart();
				m_timer = new Timer(Tick, null, TickMs, TickMs);
			}
			return true;
		}

		/// <summary>Stops counting; with notify the finished callback reports it.</summary>
		public bool Stop(bool forced, bool notify)
		{
			lock (m_lock)
			{
				if (m_timer == null)
					return false;
				m_timer.Dispose();
				m_timer = null;
			}
			if (notify)
				Finished?.Invoke((void*)FinishedContext, forced);
			return true;
		}

		public void Clear()
		{
			lock (m_lock)
			{
				Array.Clear(m_counts, 0, Channels);
				m_realTime = m_liveTime = m_totalCounts = 0;
				m_realTicks = m_liveTicks = m_countRate = 0;
				m_accumulatedDose = 0;
				m_clock.Restart();
			}
			DataChanged?.Invoke((void*)DataChangedContext);
		}

		public void GetCountData(Action<int, long> store, int length)
		{
			lock (m_lock)
			{
				for (int i = 0; i < Math.Min(length, Channels); i++)
					store(i, m_counts[i]);
				m_fetched = true;
			}
		}

		static ConfigurationID Setting(ConfigurationID id)
		{
			switch (id)
			{
				case ConfigurationID.LLDReadback: return ConfigurationID.LLD;
				case ConfigurationID.CFGID_LASTMEASUREDLLD: return ConfigurationID.CFGID_LLD;
				case ConfigurationID.kEiger1PARAID_7_GAIN_READ: return ConfigurationID.kEiger1PARAID_7_GAIN;
				case ConfigurationID.kEiger1PARAID_12_BIASVOLTAGE_READ: return ConfigurationID.kEiger1PARAID_12_BIASVOLTAGE;
				case ConfigurationID.kEigeriPARAID_14_THRESHOLDVALUE_READ: return ConfigurationID.kEigeriPARAID_14_THRESHOLDVALUE;
				default: return id;
			}
		}

		public bool GetConfiguration(ConfigurationID id, out ushort value)
		{
			lock (m_lock)
			{
				m_config.TryGetValue(Setting(id), out value);
				return Enum.IsDefined(typeof(ConfigurationID), id);
			}
		}

		public bool SetConfiguration(ConfigurationID id, ushort value)
		{
			lock (m_lock)
			{
				if (!Enum.IsDefined(typeof(ConfigurationID), id))
					return false;
				m_config[Setting(id)] = value;
				return true;
			}
		}

		public void AddRateMonitor(RateMonitor* monitor)
		{
			lock (m_lock)
				m_monitors.Add((IntPtr)monitor);
		}

		public void RemoveRateMonitor(RateMonitor* monitor)
		{
			lock (m_lock)
				m_monitors.Remove((IntPtr)monitor);
		}

		int Poisson(double mean)
		{
			if (mean > 30)
				return Math.Max(0, (int)Math.Round(mean + Math.Sqrt(mean) * Gauss()));
			double limit = Math.Exp(-mean), p = 1;
			int k = -1;
			do { k++; p *= m_random.NextDouble(); } while (p > limit);
			return k;
		}

		double Gauss()
		{
			return Math.Sqrt(-2 * Math.Log(1 - m_random.NextDouble())) * Math.Cos(2 * Math.PI * m_random.NextDouble());
		}

		void Tick(object state)
		{
			if (Ending())
				return;
			bool ending;
			lock (m_lock)
			{
				if (m_timer == null)
					return;
				// Real time since the last tick, cut at the real preset; live time loses 4 µs per count.
				double elapsed = m_clock.Elapsed.TotalMilliseconds;
				m_clock.Restart();
				if (m_realPreset > 0)
					elapsed = Math.Max(0, Math.Min(elapsed, m_realPreset - m_realTicks));
				double rate = m_kind == Kind.Gamma ? 900 : m_kind == Kind.Neutron ? 6 : 40;
				double live = elapsed * (1 - rate * 4e-6);
				if (m_livePreset > 0)
					live = Math.Max(0, Math.Min(live, m_livePreset - m_liveTicks));
				int n = Poisson(rate * live / 1000);

				ushort lld;
				m_config.TryGetValue(ConfigurationID.LLD, out lld);
				int last = SuppressOverflowChannel ? Channels - 2 : Channels - 1;
				long[] added = new long[Channels];
				for (int i = 0; i < n && m_kind == Kind.Gamma; i++)
				{
					int channel = m_random.NextDouble() < 0.35
						? (int)Math.Round(PeakChannel + PeakSigma * Gauss())
						: m_random.Next(0, Channels);
					if (channel >= lld && channel <= last)
					{
						added[channel]++;
						m_counts[channel]++;
					}
				}
				if (m_kind == Kind.Dose)
				{
					m_doseRate = (float)(0.12 * (1 + 0.1 * Gauss()));
					m_accumulatedDose += (float)(m_doseRate * elapsed / 3600000.0);
				}
				long counted = m_kind == Kind.Gamma ? Sum(added, 0, Channels - 1) : n;
				m_totalCounts += counted;
				m_countRate = elapsed > 0 ? counted * 1000.0 / elapsed : m_countRate;
				m_realTicks += elapsed;
				m_liveTicks += live;
				m_realTime = (long)m_realTicks;
				m_liveTime = (long)m_liveTicks;

				long now = (DateTime.UtcNow - new DateTime(1601, 1, 1)).Ticks;
				foreach (IntPtr p in m_monitors)
				{
					var monitor = (RateMonitor*)p;
					long window = m_kind == Kind.Gamma ? Sum(added, monitor->m_startChannel, monitor->m_endChannel) : counted;
					monitor->AddCounts(now, window, elapsed / 1000.0);
				}

				ending = (m_realPreset > 0 && m_realTicks >= m_realPreset) || (m_livePreset > 0 && m_liveTicks >= m_livePreset);
				if (ending)
				{
					m_ending = 1;
					m_fetched = false;
				}
			}
			DataChanged?.Invoke((void*)DataChangedContext);
			// Only a readout after the final data is announced is the last one: a readout waiting
			// on this tick may take the final data before the display is told of it, and the
			// display then reads it once more.
			if (ending)
				lock (m_lock)
					m_fetched = false;
		}

		/// <summary>
		/// Past the preset, as a device reports its end after the last readout: the finished
		/// callback comes once the final data has been fetched (counts or dose read), or after
		/// FetchTicks ticks without a fetch. True while ending.
		/// </summary>
		bool Ending()
		{
			lock (m_lock)
			{
				if (m_ending == 0)
					return false;
				if (!m_fetched && ++m_ending <= FetchTicks)
					return true;
			}
			Stop(false, true);
			return true;
		}

		static long Sum(long[] counts, int first, int last)
		{
			long sum = 0;
			for (int i = Math.Max(0, first); i <= Math.Min(last, counts.Length - 1); i++)
				sum += counts[i];
			return sum;
		}
	}
}

/// <summary>Hooks the manager's device-changed callback and runs its device scan.</summary>
internal static unsafe class MarshalSpectMgr
{
	public static void DeviceChanged(Spect.SpectMgr* mgr, DeviceChangedCallback callback, void* context)
	{
		if (mgr == null)
			return;
		if (mgr->m_callback != IntPtr.Zero)
			GCHandle.FromIntPtr(mgr->m_callback).Free();
		mgr->m_callback = callback != null ? GCHandle.ToIntPtr(GCHandle.Alloc(callback)) : IntPtr.Zero;
		mgr->m_context = context;
	}

	public static void OnDeviceChanged(Spect.SpectMgr* mgr)
	{
		if (mgr != null)
			mgr->Scan();
	}
}

/// <summary>Hooks a detector's data-changed, finished and error callbacks (null unhooks).</summary>
internal static unsafe class MarshalDeviceSpectrum
{
	public static void OnDataChanged(Spect.DeviceSpectrum* device, DeviceCallback callback, void* context)
	{
		device->Sim.DataChanged = callback;
		device->Sim.DataChangedContext = (IntPtr)context;
	}

	public static void OnFinishedAcquisition(Spect.DeviceSpectrum* device, DeviceFinishedCallback callback, void* context)
	{
		device->Sim.Finished = callback;
		device->Sim.FinishedContext = (IntPtr)context;
	}

	public static void OnError(Spect.DeviceSpectrum* device, DeviceErrorCallback callback, void* context)
	{
		device->Sim.Error = callback;
		device->Sim.ErrorContext = (IntPtr)context;
	}
}
