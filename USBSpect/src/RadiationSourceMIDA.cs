/*
 * Wraps one DBRadiationSourceMIDA row as a bindable object. The constructor copies the row's ids
 * and coefficients, each setter raises PropertyChanged only when its value actually changes, and
 * SaveToDB writes the current values back to the row found by EnergyLineID in a given DBContext.
 * RadiationSourceName is looked up in the shared RadiationSourceDB instance on every read.
 */
using System;
using System.ComponentModel;
using SpectDB;

namespace USBSpect
{
	/// <summary>
	/// The dose coefficients of one nuclide energy line for the MIDA report: committed effective
	/// and thyroid equivalent doses per age group and the correction factor.
	/// </summary>
	public class RadiationSourceMIDA : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public long DBId { get; private set; }
		public Guid RadiationSourceID { get; private set; }
		public Guid EnergyLineID { get; private set; }

		public string RadiationSourceName
		{
			get
			{
				// An id missing from the collection yields an empty name instead of an indexer
				// lookup on an absent key.
				return RadiationSourceDB.Instance.RadiationSources.Contains(RadiationSourceID)
					? RadiationSourceDB.Instance.RadiationSources[RadiationSourceID].Name : string.Empty;
			}
		}

		private double _effectiveAdult, _effectiveChild, _effectiveInfant;
		private double _thyroidAdult, _thyroidChild, _thyroidInfant;
		private double _correctionFactor;

		public double EffectiveAdult { get { return _effectiveAdult; } set { Set(ref _effectiveAdult, value, "EffectiveAdult"); } }
		public double EffectiveChild { get { return _effectiveChild; } set { Set(ref _effectiveChild, value, "EffectiveChild"); } }
		public double EffectiveInfant { get { return _effectiveInfant; } set { Set(ref _effectiveInfant, value, "EffectiveInfant"); } }
		public double ThyroidAdult { get { return _thyroidAdult; } set { Set(ref _thyroidAdult, value, "ThyroidAdult"); } }
		public double ThyroidChild { get { return _thyroidChild; } set { Set(ref _thyroidChild, value, "ThyroidChild"); } }
		public double ThyroidInfant { get { return _thyroidInfant; } set { Set(ref _thyroidInfant, value, "ThyroidInfant"); } }

		public double CorrectionFactor
		{
			get { return _correctionFactor; }
			// The formatted string is derived from the factor, so its change is raised only when
			// Set reports that the factor really changed. Bound views then refresh both.
			set { if (Set(ref _correctionFactor, value, "CorrectionFactor")) OnPropertyChanged("CorrectionFactorString"); }
		}

		public string CorrectionFactorString
		{
			// Shows up to four decimals with trailing zeros dropped, e.g. 1.5 gives "1.5" and
			// 0.123456 gives "0.1235".
			get { return CorrectionFactor.ToString("0.####"); }
		}

		public RadiationSourceMIDA(DBRadiationSourceMIDA dbObj)
		{
			DBId = dbObj.DBId;
			RadiationSourceID = dbObj.RadiationSourceID;
			EnergyLineID = dbObj.EnergyLineID;
			_effectiveAdult = dbObj.EffectiveAdult;
			_effectiveChild = dbObj.EffectiveChild;
			_effectiveInfant = dbObj.EffectiveInfant;
			_thyroidAdult = dbObj.ThyroidAdult;
			_thyroidChild = dbObj.ThyroidChild;
			_thyroidInfant = dbObj.ThyroidInfant;
			_correctionFactor = dbObj.CorrectionFactor;
		}

		/// <summary>
		/// Writes the values back to the row they came from; a row deleted meanwhile is skipped.
		/// </summary>
		public void SaveToDB(DBContext context)
		{
			// The row is found by EnergyLineID, not DBId. Only fields on the context's object are
			// set here; nothing here commits them.
			DBRadiationSourceMIDA dbObj = context.GetRadiationSourceMIDA(EnergyLineID);
			if (dbObj == null)
				return;
			dbObj.EffectiveAdult = EffectiveAdult;
			dbObj.EffectiveChild = EffectiveChild;
			dbObj.EffectiveInfant = EffectiveInfant;
			dbObj.ThyroidAdult = ThyroidAdult;
			dbObj.ThyroidChild = ThyroidChild;
			dbObj.ThyroidInfant = ThyroidInfant;
			dbObj.CorrectionFactor = CorrectionFactor;
		}

		private bool Set(ref double field, double value, string name)
		{
			// Exact equality, so NaN never matches itself and setting NaN always raises a change.
			if (field == value)
				return false;
			field = value;
			OnPropertyChanged(name);
			return true;
		}

		private void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
