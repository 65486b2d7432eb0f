/*
 * Wraps a native spectrum device for managed callers. The constructor registers three static
 * callbacks with a context pointer that leads back to this instance, and the static handlers
 * resolve that pointer and forward to the instance. Every accessor checks the native pointer and
 * returns 0 or false, or does nothing, when it is null. Configuration values are read as 16-bit
 * settings, and rate monitors are passed to the device by their native pointer.
 */
using System;
using System.Collections.Generic;

namespace Spect.DotNet
{
	#region Accessors

	public partial class DeviceSpectrum
	{
		/// <summary>
		/// Being static fields, these delegates stay reachable for the life of the process, so
		/// native code never holds a collected callback; one set serves every device, and instances
		/// are told apart by the context argument.
		/// </summary>
		private static readonly unsafe DeviceCallback s_dataChanged = OnNativeDataChanged;
		private static readonly unsafe DeviceFinishedCallback s_finished = OnNativeFinished;
		private static readonly unsafe DeviceErrorCallback s_error = OnNativeError;

		/// <summary>
		/// Wraps a device reported by the native manager and hooks its three callbacks through an
		/// 8-byte argument wrapper that leads back to this instance.
		/// </summary>
		internal unsafe DeviceSpectrum(Spect.DeviceSpectrum* device)
		{
			_pDeviceSpectrum = device;
			// The wrapper must exist before the three registrations below, since each one passes
			// it as the context for later callbacks.
			_pThisArgWrapper = ArgWrapperHelpers.Create<DeviceSpectrumArgWrapper>(this);
			MarshalDeviceSpectrum.OnDataChanged(device, s_dataChanged, _pThisArgWrapper);
			MarshalDeviceSpectrum.OnFinishedAcquisition(device, s_finished, _pThisArgWrapper);
			MarshalDeviceSpectrum.OnError(device, s_error, _pThisArgWrapper);
		}

		/// <summary>
		/// When the context resolves to null or to something other than a DeviceSpectrum, the cast
		/// yields null and the notification is dropped.
		/// </summary>
		private static unsafe void OnNativeDataChanged(void* context)
		{
			(ArgWrapperHelpers.Target(context) as DeviceSpectrum)?.OnDataChanged();
		}

		private static unsafe void OnNativeFinished(void* context, bool forced)
		{
			(ArgWrapperHelpers.Target(context) as DeviceSpectrum)?.OnAcquisitionCompleted(forced);
		}

		private static unsafe void OnNativeError(void* context, int code, string message)
		{
			DeviceSpectrum device = ArgWrapperHelpers.Target(context) as DeviceSpectrum;
			device?.raise_OnError(device, code, message);
		}

		public unsafe int VendorID
		{
			get { return _pDeviceSpectrum != null ? _pDeviceSpectrum->m_VendorID() : 0; }
		}

		public unsafe int ProductID
		{
			get { return _pDeviceSpectrum != null ? _pDeviceSpectrum->m_ProductID() : 0; }
		}

		/// <summary>Identifies the connected device while it stays connected.</summary>
		public unsafe uint Hash
		{
			get { return _pDeviceSpectrum != null ? _pDeviceSpectrum->m_Hash() : 0; }
		}

		public unsafe bool IsAcquiring
		{
			get { return _pDeviceSpectrum != null && _pDeviceSpectrum->m_IsAcquiring(); }
		}

		/// <summary>Copies the counts per channel into the list, as many as it holds.</summary>
		public unsafe void GetCountData(IList<long> counts)
		{
			// The list must already have its length: the native call is given counts.Count as its
			// limit and writes through the indexer, so a list of 1024 entries receives the first
			// 1024 channels and an empty list receives none.
			if (_pDeviceSpectrum != null)
				_pDeviceSpectrum->m_GetCountData((i, value) => counts[i] = value, counts.Count);
		}

		public unsafe void GetCountData(IList<int> counts)
		{
			if (_pDeviceSpectrum != null)
				_pDeviceSpectrum->m_GetCountData((i, value) => counts[i] = (int)value, counts.Count);
		}

		public unsafe bool GetConfigurationSettingUInt8(ConfigurationID id, ref byte value)
		{
			ushort setting;
			if (_pDeviceSpectrum == null || !_pDeviceSpectrum->m_GetConfiguration(id, out setting))
				return false;
			// Only the low byte of the 16-bit setting is kept, so 0x0134 gives 0x34; on failure
			// value is left unchanged.
			value = (byte)setting;
			return true;
		}

		public unsafe bool GetConfigurationSettingUInt16(ConfigurationID id, ref ushort value)
		{
			ushort setting;
			if (_pDeviceSpectrum == null || !_pDeviceSpectrum->m_GetConfiguration(id, out setting))
				return false;
			value = setting;
			return true;
		}

		public unsafe bool SetConfigurationSettingUInt8(ConfigurationID id, byte value)
		{
			return _pDeviceSpectrum != null && _pDeviceSpectrum->m_SetConfiguration(id, value);
		}

		public unsafe bool SetConfigurationSettingUInt16(ConfigurationID id, ushort value)
		{
			return _pDeviceSpectrum != null && _pDeviceSpectrum->m_SetConfiguration(id, value);
		}

		/// <summary>The device feeds the monitor's intervals with the counts in its channel window.</summary>
		public unsafe void AddRateMonitor(RateMonitor monitor)
		{
			if (_pDeviceSpectrum != null)
				_pDeviceSpectrum->m_AddRateMonitor(monitor.GetPtr());
		}

		public unsafe void RemoveRateMonitor(RateMonitor monitor)
		{
			if (_pDeviceSpectrum != null)
				_pDeviceSpectrum->m_RemoveRateMonitor(monitor.GetPtr());
		}
	}

	#endregion Accessors
}
