/*
 * Wraps a native rate monitor pointer and exposes one managed data-changed event. OnDataChanged
 * forwards to raise_DataChanged, which notifies subscribers; Dispose(true) runs the native
 * teardown. Two helpers convert between DateTime and 100-ns ticks counted from 1 Jan 1601.
 */
using System;
using System.Runtime.CompilerServices;

namespace Spect.DotNet
{
	#region Accessors

	public partial class RateMonitor : IDisposable
	{
		// Opaque pointers.
		private unsafe Spect.RateMonitor *_ptrInstance;
		private unsafe RateMonitorArgWrapper *_pArgWrapper;
		private RateMonitorDataChangedHandler _dataChanged;

		/// <summary>
		/// Counts 100-ns ticks from 1 Jan 1601, ignoring DateTimeKind. For example, 2 Jan 1601
		/// gives 864,000,000,000.
		/// </summary>
		private long GetTicks(System.DateTime time) {
			System.DateTime orig = new System.DateTime(year: 1601, month: 1, day: 1);
			return (time - orig).Ticks;
		}

		/// <summary>
		/// Inverse of GetTicks. The result has unspecified Kind, and ticks outside the DateTime
		/// range throw.
		/// </summary>
		private System.DateTime CreateDateTime(long ticks) {
			System.DateTime orig = new System.DateTime(year: 1601, month: 1, day: 1);
			// Adds the epoch back, so ticks of 0 give 1 Jan 1601 at midnight.
			return new System.DateTime(ticks + orig.Ticks);
		}

		public event RateMonitorDataChangedHandler DataChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _dataChanged = (RateMonitorDataChangedHandler)System.Delegate.Combine(_dataChanged, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _dataChanged = (RateMonitorDataChangedHandler)System.Delegate.Remove(_dataChanged, value); }
		}

		protected void raise_DataChanged(RateMonitor sender) {
			// Reading the field once into a local means a concurrent unsubscribe cannot turn it
			// null before the call.
			RateMonitorDataChangedHandler handler = _dataChanged;
			if (handler != null) {
				handler(sender);
			}
		}

		internal void OnDataChanged() {
			raise_DataChanged(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// When disposing is false, nothing native is released.
			if (disposing) {
				this.__dtor__RateMonitor__();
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
