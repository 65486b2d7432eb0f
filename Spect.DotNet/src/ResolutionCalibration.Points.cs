/*
 * Exposes the points of a native resolution calibration and its database id. Each accessor
 * tolerates a missing native object by returning -1 or 0, or by doing nothing. Points are added,
 * sorted and read back by index, and ROI widths come from the native object.
 */
using System;

namespace Spect.DotNet
{
	#region Accessors

	/// <summary>
	/// Resolution calibration: points of energy (keV) and FWHM as a fraction of that energy.
	/// </summary>
	public partial class ResolutionCalibration
	{
		public event EventHandler CalibrationChanged;

		public unsafe long DBId
		{
			// With no native object the id reads -1 and writes are dropped.
			get { return _pResolutionCalibration != null ? _pResolutionCalibration->m_dbId : -1; }
			set { if (_pResolutionCalibration != null) _pResolutionCalibration->m_dbId = value; }
		}

		public unsafe void Reset()
		{
			if (_pResolutionCalibration != null)
				_pResolutionCalibration->Reset();
		}

		public unsafe void AddPoint(double energy, double fwhmFraction)
		{
			if (_pResolutionCalibration != null)
				_pResolutionCalibration->AddPoint(energy, fwhmFraction);
		}

		public unsafe void SortPoints()
		{
			if (_pResolutionCalibration != null)
				_pResolutionCalibration->SortPoints();
		}

		public unsafe int GetNumPoints()
		{
			return _pResolutionCalibration != null ? _pResolutionCalibration->m_count : 0;
		}

		public unsafe void GetPoint(int index, ref double energy, ref double fwhmFraction)
		{
			// An index outside 0 to count-1 leaves energy and fwhmFraction unchanged.
			if (_pResolutionCalibration != null && index >= 0 && index < _pResolutionCalibration->m_count)
			{
				energy = _pResolutionCalibration->m_energy[index];
				fwhmFraction = _pResolutionCalibration->m_fraction[index];
			}
		}

		/// <summary>Full ROI width in keV around the energy: factor × FWHM(energy).</summary>
		public unsafe double GetPeakRoiWidth(double energy, double factor)
		{
			return _pResolutionCalibration != null ? _pResolutionCalibration->GetPeakRoiWidth(energy, factor) : 0.0;
		}

		public void OnCalibrationChanged()
		{
			CalibrationChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>A copy of the points with another database id.</summary>
		public ResolutionCalibration Clone(long dbId)
		{
			// The copy constructor runs first and the initializer then sets the id, so only the
			// copy gets dbId.
			return new ResolutionCalibration(this) { DBId = dbId };
		}

		private unsafe void __dtor__ResolutionCalibration__()
		{
			// The 32 passed to Delete is the size of the freed block; clearing the pointer makes a
			// second call do nothing.
			if (_pResolutionCalibration != null)
			{
				_pResolutionCalibration->Destruct();
				NativeHeap.Delete(_pResolutionCalibration, 32);
				_pResolutionCalibration = null;
			}
		}
	}

	#endregion Accessors
}
