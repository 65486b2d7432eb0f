using System;

namespace Spect.DotNet
{
	#region Accessors

	public partial class SpectMgr
	{
		private static readonly unsafe DeviceChangedCallback s_deviceChanged = OnNativeDeviceChanged;

		/// <summary>
		/// Creates the 440-byte native manager and hooks its device-changed callback; devices are
		/// reported once Start is called.
		/// </summary>
		public unsafe SpectMgr()
		{
			_managedDevices = new System.Collections.Generic.Dictionary<uint, DeviceSpectrum>();
			_pMgr = Spect.SpectMgr.Construct((Spect.SpectMgr*)NativeHeap.New(440));
			_pThisArg = ArgWrapperHelpers.Create<SpectMgrArgWrapper>(this);
			MarshalSpectMgr.DeviceChanged(_pMgr, s_deviceChanged, _pThisArg);
		}

		/// <summary>Scans for devices; each connected one is reported through DeviceChanged.</summary>
		public unsafe void Start()
		{
			MarshalSpectMgr.OnDeviceChanged(_pMgr);
		}

		/// <summary>The kind of detector the model of the vendor is.</summary>
		public unsafe DetectorType GetDetectorType(int vendorID, int productID)
		{
			return _pMgr->GetDetectorType(vendorID, productID);
		}

		/// <summary>The connected devices.</summary>
		public DeviceSpectrum[] Devices
		{
			get
			{
				lock (_managedDevices)
				{
					DeviceSpectrum[] devices = new DeviceSpectrum[_managedDevices.Count];
					_managedDevices.Values.CopyTo(devices, 0);
					return devices;
				}
			}
		}

		private static unsafe void OnNativeDeviceChanged(void* context, Spect.DeviceSpectrum* device, bool added)
		{
			SpectMgr mgr = ArgWrapperHelpers.Target(context) as SpectMgr;
			if (mgr == null)
				return;
			uint hash = device->m_Hash();
			DeviceSpectrum managed;
			lock (mgr._managedDevices)
			{
				if (added)
				{
					managed = new DeviceSpectrum(device);
					mgr._managedDevices[hash] = managed;
				}
				else if (mgr._managedDevices.TryGetValue(hash, out managed))
				{
					mgr._managedDevices.Remove(hash);
				}
			}
			if (managed != null)
			{
				mgr.raise_DeviceChanged(managed, added);
				if (!added)
					managed.Dispose();
			}
		}
	}

	#endregion Accessors
}
