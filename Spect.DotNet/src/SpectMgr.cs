/*
 * Wraps a native spectrum manager. It keeps a managed map of device wrappers keyed by uint and a
 * DeviceChanged event raised with a device and whether it was added. Destruct tears down in order:
 * it unhooks the native device-changed callback and frees its argument wrapper, then destroys and
 * frees the manager. This way no callback reaches a half-destroyed object.
 */
using System;
using System.Runtime.CompilerServices;

namespace Spect.DotNet
{
	#region Accessors

	public partial class SpectMgr : IDisposable
	{
		// Opaque pointer.
		private unsafe Spect.SpectMgr *_pMgr;
		private unsafe SpectMgrArgWrapper *_pThisArg;
		private System.Collections.Generic.Dictionary<uint, DeviceSpectrum> _managedDevices;
		private DeviceChangedCallbackHandler _deviceChanged;

		public event DeviceChangedCallbackHandler DeviceChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _deviceChanged = (DeviceChangedCallbackHandler)System.Delegate.Combine(_deviceChanged, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _deviceChanged = (DeviceChangedCallbackHandler)System.Delegate.Remove(_deviceChanged, value); }
		}

		protected void raise_DeviceChanged(DeviceSpectrum device, bool added) {
			DeviceChangedCallbackHandler handler = _deviceChanged;
			if (handler != null) {
				handler(device, added);
			}
		}

		private void __dtor__SpectMgr__() {
			Destruct();
		}

		public unsafe void Destruct() {
			if (_pThisArg != null) {
				MarshalSpectMgr.DeviceChanged(_pMgr, null, null);
				if (_pThisArg != null) {
					SpectMgrArgWrapperHelpers.dispose(_pThisArg);
					NativeHeap.Delete(_pThisArg, 8);
				}
				_pThisArg = null;
			}
			MarshalSpectMgr.OnDeviceChanged(_pMgr);
			if (_pMgr != null) {
				Spect.SpectMgr.Destroy(_pMgr);
				NativeHeap.Delete(_pMgr, 440);
			}
			// Nulling the pointer makes a repeated Destruct skip the destroy and delete.
			_pMgr = null;
		}

		/// <summary>
		/// resolutionCalib must already wrap a native object; its pointer goes to the native call,
		/// and the bool result is returned as is.
		/// </summary>
		public unsafe bool GetDefaultResolutionCalibration(int vendorID, int productID, ResolutionCalibration resolutionCalib)
		{
			return _pMgr -> GetDefaultResolutionCalibration(vendorID, productID, resolutionCalib.GetPtr());
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing) {
				this.__dtor__SpectMgr__();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	#endregion Accessors
}
