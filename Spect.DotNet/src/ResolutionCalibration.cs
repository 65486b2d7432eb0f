/*
 * Owns a native resolution-calibration object. It is allocated on NativeHeap and built by the
 * native Construct, either empty or copied from another instance's native object. GetPtr hands out
 * the raw pointer so other wrappers, such as SpectMgr, can pass it to native calls.
 */
using System;

namespace Spect.DotNet
{
	#region Accessors

	public partial class ResolutionCalibration : IDisposable
	{
		// Opaque pointer.
		private unsafe Spect.ResolutionCalibration *_pResolutionCalibration;

		// Get the opaque pointer.

internal unsafe Spect.ResolutionCalibration* GetPtr() {
		   return _pResolutionCalibration;
		}
		
public unsafe ResolutionCalibration(ResolutionCalibration copyFrom) {
			// If Construct yields null or throws, the finally block frees the block with the same
			// 32 it was allocated with, and the pointer stays null.
			Spect.ResolutionCalibration* _pNew = (Spect.ResolutionCalibration*)NativeHeap.New(32);
			try {
				// Invoke the native constructor.
				_pResolutionCalibration = _pNew != null ? Spect.ResolutionCalibration.Construct(_pNew, copyFrom._pResolutionCalibration) : null;
			} finally {
				if (_pResolutionCalibration == null) {
					NativeHeap.Delete(_pNew, 32);
				}
			}
		}

		
public unsafe ResolutionCalibration() {
			Spect.ResolutionCalibration* _pNew = (Spect.ResolutionCalibration*)NativeHeap.New(32);
			try {
				// Invoke the native constructor.
				_pResolutionCalibration = _pNew != null ? Spect.ResolutionCalibration.Construct(_pNew) : null;
			} finally {
				if (_pResolutionCalibration == null) {
					NativeHeap.Delete(_pNew, 32);
				}
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing) {
				this.__dtor__ResolutionCalibration__();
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
