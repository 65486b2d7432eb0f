/*
 * Wraps a native spectrum-device object in a managed class. Each property and method forwards to
 * the native pointer when it is set, and otherwise returns a zero, false or default value, so a
 * disposed instance can still be called. Three events hold managed handlers. The
 * OnAcquisitionCompleted/OnDataChanged methods and the raise_ methods fire them. Disposal unhooks
 * the native callbacks through MarshalDeviceSpectrum. Equality compares the wrapped native
 * pointers rather than managed references.
 */
using System;
using System.Runtime.CompilerServices;

namespace Spect.DotNet
{
	#region Accessors

	public partial class DeviceSpectrum : IDisposable
	{
		// Opaque pointers.
		private unsafe Spect.DeviceSpectrum *_pDeviceSpectrum;
		/// <summary>
		/// Released through DeviceSpectrumArgWrapperHelpers.dispose, then freed with
		/// NativeHeap.Delete and set to null in __dtor__DeviceSpectrum__.
		/// </summary>
		private unsafe DeviceSpectrumArgWrapper *_pThisArgWrapper;

		// Device properties.
		
public static string IFPROP_LOCATION;

		
public static string IFPROP_CONNECTION;

		
public static string IFPROP_DEVICEPATH;

		/// <summary>
		/// Backing delegates for the three events. Each raiser copies the delegate to a local
		/// before the null check, so a concurrent remove cannot null it between the check and the
		/// call.
		/// </summary>
		private FinishedAcquisitionHandler _finishedAcquisition;
		private DataChangedHandler _dataChanged;
		private ErrorHandler _onError;

		public static int DefaultNumberOfChannels
		{
			get
			{
				return 4096;
			}
		}

		/// <summary>
		/// Ignores its argument and leaves both pointers null, so every accessor on such an
		/// instance returns its default.
		/// </summary>
		private DeviceSpectrum(DeviceSpectrum p) {

		}

		/// <summary>
		/// Passes this instance as sender; forced is passed through unchanged.
		/// </summary>
		internal void OnAcquisitionCompleted(bool forced) {
			FinishedAcquisitionHandler handler = _finishedAcquisition;
			if (handler != null) {
				handler(this, forced);
			}
		}

		internal void OnDataChanged() {
			DataChangedHandler handler = _dataChanged;
			if (handler != null) {
				handler(this);
			}
		}

		/// <summary>
		/// Passes null to the three native callback setters before dropping the pointer, so the
		/// native object no longer calls back into this instance. The native object itself is not
		/// freed here. A second call does nothing, since each block checks for null and both
		/// pointers end null.
		/// </summary>
		private unsafe void __dtor__DeviceSpectrum__()
		{
			if (_pDeviceSpectrum != null)
			{
				MarshalDeviceSpectrum.OnDataChanged(_pDeviceSpectrum, null, null);
				MarshalDeviceSpectrum.OnFinishedAcquisition(_pDeviceSpectrum, null, null);
				MarshalDeviceSpectrum.OnError(_pDeviceSpectrum, null, null);
				_pDeviceSpectrum = null;
			}
			if (_pThisArgWrapper != null) {
				DeviceSpectrumArgWrapperHelpers.dispose(_pThisArgWrapper);
				NativeHeap.Delete(_pThisArgWrapper, 8);
			}
			_pThisArgWrapper = null;
		}

		/// <summary>
		/// Like every accessor here, this returns 0 instead of throwing once the native pointer is
		/// null, for example after Dispose.
		/// </summary>
		public unsafe long RealTime
		{
			get
			{
				if (_pDeviceSpectrum != null) {
					return _pDeviceSpectrum -> m_RealTime();
				}
				return 0;
			}
		}

		public unsafe long LiveTime
		{
			get
			{
				if (_pDeviceSpectrum != null) {
					return _pDeviceSpectrum -> m_LiveTime();
				}
				return 0;
			}
		}

		public unsafe double CountRate
		{
			get
			{
				if (_pDeviceSpectrum != null) {
					return _pDeviceSpectrum -> m_CountRate();
				}
				return 0;
			}
		}

		public unsafe float Temperature
		{
			get
			{
				if (_pDeviceSpectrum != null) {
					return _pDeviceSpectrum -> m_Temperature();
				}
				return 0;
			}
		}

		public event FinishedAcquisitionHandler FinishedAcquisition {
			// Synchronized locks on this instance, so concurrent add and remove calls cannot lose
			// a combined delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _finishedAcquisition = (FinishedAcquisitionHandler)System.Delegate.Combine(_finishedAcquisition, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _finishedAcquisition = (FinishedAcquisitionHandler)System.Delegate.Remove(_finishedAcquisition, value); }
		}

		/// <summary>
		/// Unlike OnAcquisitionCompleted, this lets a subclass choose the sender.
		/// </summary>
		protected void raise_FinishedAcquisition(DeviceSpectrum sender, bool forced) {
			FinishedAcquisitionHandler handler = _finishedAcquisition;
			if (handler != null) {
				handler(sender, forced);
			}
		}

		public event DataChangedHandler DataChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _dataChanged = (DataChangedHandler)System.Delegate.Combine(_dataChanged, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _dataChanged = (DataChangedHandler)System.Delegate.Remove(_dataChanged, value); }
		}

		protected void raise_DataChanged(DeviceSpectrum sender) {
			DataChangedHandler handler = _dataChanged;
			if (handler != null) {
				handler(sender);
			}
		}

		public event ErrorHandler OnError {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _onError = (ErrorHandler)System.Delegate.Combine(_onError, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _onError = (ErrorHandler)System.Delegate.Remove(_onError, value); }
		}

		protected void raise_OnError(DeviceSpectrum sender, int code, string message) {
			ErrorHandler handler = _onError;
			if (handler != null) {
				handler(sender, code, message);
			}
		}

		public unsafe float DoseRate
		{
			get
			{
				if (_pDeviceSpectrum != null) {
					return _pDeviceSpectrum -> m_DoseRate();
				}
				return 0;
			}
		}

		public unsafe float AccumulatedDose
		{
			get
			{
				if (_pDeviceSpectrum != null) {
					return _pDeviceSpectrum -> m_AccumulatedDose();
				}
				return 0;
			}
		}

		public unsafe bool SuppressOverflowChannel
		{
			get
			{
				if (_pDeviceSpectrum != null) {
					return _pDeviceSpectrum -> m_GetSuppressOverflowChannel();
				}
				return default;
			}

			// With no native object bound, the assigned value is dropped silently.
			set {
				if (_pDeviceSpectrum != null) {
					_pDeviceSpectrum -> m_SetSuppressOverflowChannel(value);
				}
			}
		}

		public unsafe long TotalCounts {
			get {
				if (_pDeviceSpectrum != null) {
					return _pDeviceSpectrum -> m_TotalCounts();
				}
				return 0;
			}
		}

		public unsafe int SCOPoint
		{
			get
			{
				if (_pDeviceSpectrum != null) {
					return _pDeviceSpectrum -> m_GetSCOPoint();
				}
				return 0;
			}

			set {
				if (_pDeviceSpectrum != null) {
					_pDeviceSpectrum -> m_SetSCOPoint(value);
				}
			}
		}

		public unsafe bool Start(int realTime, int liveTime)
		{
			if (_pDeviceSpectrum != null) {
				return _pDeviceSpectrum -> m_Start(realTime, liveTime);
			}
			return false;
		}

		public unsafe bool Stop(bool force)
		{
			if (_pDeviceSpectrum != null) {
				return _pDeviceSpectrum -> m_Stop(force);
			}
			return false;
		}

		/// <summary>
		/// Returns true whenever a native object exists; any result of the native m_Clear is not
		/// used.
		/// </summary>
		public unsafe bool Clear()
		{
			if (_pDeviceSpectrum != null) {
				_pDeviceSpectrum -> m_Clear();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Two non-null wrappers are equal when they hold the same native pointer. So two separate
		/// wrappers over one native device compare equal, and so do two disposed ones, whose
		/// pointers are both null. Exactly one null operand gives false.
		/// </summary>
		public unsafe static bool operator ==(DeviceSpectrum lhs, DeviceSpectrum rhs)
		{
			if (object.ReferenceEquals((lhs), (null)) && object.ReferenceEquals((rhs), (null)))
				return true;
			
			if (!object.ReferenceEquals((lhs), (null)) && !object.ReferenceEquals((rhs), (null)))
				return lhs._pDeviceSpectrum == rhs._pDeviceSpectrum;
			
			return false;
		}

		public unsafe static bool operator !=(DeviceSpectrum lhs, DeviceSpectrum rhs)
		{
			if (object.ReferenceEquals((lhs), (null)) && object.ReferenceEquals((rhs), (null)))
				return false;
			
			if (!object.ReferenceEquals((lhs), (null)) && !object.ReferenceEquals((rhs), (null)))
				return lhs._pDeviceSpectrum != rhs._pDeviceSpectrum;
			
			return true;
		}

		public override bool Equals(object other)
		{
			// Only an object of exactly type DeviceSpectrum gets pointer equality; a subclass
			// instance or another type falls back to reference equality.
			if (!object.ReferenceEquals(other, null) && other.GetType() == typeof(DeviceSpectrum))
            	return (DeviceSpectrum)other == this;
			return (object)this == other;
		}

		/// <summary>
		/// With disposing false, nothing is released.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing) {
				this.__dtor__DeviceSpectrum__();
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
