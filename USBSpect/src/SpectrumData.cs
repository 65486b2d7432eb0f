using System;

namespace USBSpect
{
	/// <summary>
	/// The container type used to measure
	/// </summary>
	public enum ContainerType
	{
		/// <summary>
		/// Stored or compared values depend on member order, so new kinds belong at the end rather
		/// than between existing ones.
		/// </summary>
		Maypack,
		Filter,
		MayPackFilter,
		Beaker,
		RaymonBeaker,
		RaymonFilter,
		RaymonNone,
		CalibrationSource,
		Quant4Gr1,
		RayMon10Beaker,
		RayMon10Filter,
		Marinelli,
		Wipe,
		Unknown,
		AmpoulGeometry,
		Bellevex_11NDV_Multiple,
		Raymon_Ampoule_2ml,
		Raymon_Whole_Blood,
		MayPack = Maypack, Charcoal = Maypack, Calibration = CalibrationSource, RayMonBeaker = RaymonBeaker, RayMonFilter = RaymonFilter,
		MaypackAndFilter = MayPackFilter, MayPackAndFilter = MayPackFilter, MaypackPlusFilter = MayPackFilter, Combined = MayPackFilter
	}

	#region io

	/// <summary>
	/// The different results when trying to load a file
	/// </summary>
	public enum FileLoadResult
	{
		/// <summary>
		/// It Looks like the the file has loaded properly!
		/// But you still need to check the Spectrum.Spectrum.ErrorLog
		/// </summary>
		Ok,
		
		/// <summary>
		/// The file named couldn't be accessed. Perhaps it's wrong? Path or Filename?
		/// Perhaps it's locked by another process? Firewall? AntiVirus? Permissions?
		/// Do you have a network cable connected (if this is on a network drive)?
		/// </summary>
		FileAccessError,

		/// <summary>
		/// The file was able to be accessed but not parsed correctly.
		/// Look in the Spectrum.Spectrum.ErrorLog for more detail on what was wrong
		/// </summary>
		ParseError,

		/// <summary>
		/// The file was parsed correct, but had no data to simulate
		/// </summary>
		NoDataError,

		/// <summary>
		/// The file is of an unknown spectrum Version. Not version 5 or 6.
		/// </summary>
		InvalidN42Version,
		WrongFormat,
		Success = Ok, OK = Ok, SUCCESS = Ok, BAD_PATH = FileAccessError, BAD_FORMAT = ParseError, BAD_DATA = NoDataError,
		N42_OLD_VERSION = InvalidN42Version, UnknownFormat = WrongFormat
	}

	#endregion io

	#region Faux Generics

	/// <summary>
	///  An item that has a name.
	/// </summary>
	public interface INamedItem
	{
		/// <summary>
		/// Read-only here, so implementers decide how and whether the name changes.
		/// </summary>
		string Name { get; }
	}

	/// <summary>
	/// Some databse entries can be user edited, others can't
	/// </summary>
	public interface IUserEditable
	{
		/// <summary>
		/// Flag if this object can be edited by a datasheet user
		/// </summary>
		bool IsUserEditable { get; set; }
	}
	#endregion Faux Generics

	#region Enums

	/// <summary>
	/// The spectrum types supported
	/// </summary>
	public enum SpectrumType
	{
		/// <summary>
		/// Order fixes the underlying integer values; append new sources at the end if values are
		/// persisted.
		/// </summary>
		Detector,
		File,
		/// <summary>
		/// Aggregate spectra come from summing others rather than one source, so they have no
		/// single detector or file behind them.
		/// </summary>
		Aggregate, // Used when summing two spectrum.
		DB, // These spectrum are from the spectdB dtabase.
		Background, Integral, Calculated, NeutronDia, TaggedSpectrum,
		Aggregation = Aggregate, Aggregated = Aggregate, Database = DB, Live = Detector, Realtime = Detector, Measurement = Detector,
		PHDDT = Detector, MeasuredSpectrum = Detector, RawImageVarianceFile = File, BackgroundVarianceFile = DB, AggregateSpectrumFile = Aggregate
	}

	/// <summary>
	/// The analysis keys
	/// </summary>
	public enum AnalysisState
	{
		// included in, but used as title in a combobox
		Excluded,

		// included in a comboxbox as value selectable
		Included,

		// not included in a combobox but can be assigned in the code
		NotAnalysed,

		/// <summary>
		/// Sits after NotAnalysed so the combobox states keep their ordinal values; adding members
		/// before it shifts those numbers.
		/// </summary>
		MarkedForRemoval,
		Analysed = Included, Valid = Included, Unanalysed = NotAnalysed, Ignored = Excluded, None = Excluded
	}
	#endregion Enums

}
