using System;

namespace Spect.DotNet
{
	#region Delegates

	public delegate void DeviceChangedCallbackHandler(DeviceSpectrum device, bool added);
	public delegate void FinishedAcquisitionHandler(DeviceSpectrum sender, bool forced);
	public delegate void DataChangedHandler(DeviceSpectrum sender);
	public delegate void ErrorHandler(DeviceSpectrum sender, int code, string message);
	public delegate void RateMonitorDataChangedHandler(RateMonitor sender);

	#endregion Delegates

	#region Enums

	/// <summary>
	/// Device configuration settings. The LCS values 2, 3, 6 and 7 are those stored by the LCS
	/// optimisation settings table; each *_READ / readback ID reads the value of its setting.
	/// </summary>
	public enum ConfigurationID
	{
		VID_Gain_Control = 2,
		DALF_Differential_Gain = 3,
		HV_Value = 6,
		PEAKDETECT_Pulse_Width = 7,

		GainControl = 16,
		DifferentialGainControl,
		HighVoltage,
		LLD,
		LLDReadback,
		CFGID_LLD,
		CFGID_LASTMEASUREDLLD,
		AnalogGain,
		DifferentialGain,
		StoredAnalogGain,
		StoredDifferentialGain,
		kEiger1PARAID_7_GAIN,
		kEiger1PARAID_7_GAIN_READ,
		kEiger1PARAID_12_BIASVOLTAGE,
		kEiger1PARAID_12_BIASVOLTAGE_READ,
		kEigeriPARAID_14_THRESHOLDVALUE,
		kEigeriPARAID_14_THRESHOLDVALUE_READ,
	}

	/// <summary>
	/// Kind of detector. The scintillator kinds are gamma detectors and share its value; the
	/// program names the dose detector Dose, GammaDose and Monitor, which share one value too.
	/// </summary>
	public enum DetectorType
	{
		Gamma = 0,
		Neutron = 1,
		Dose = 2,
		GammaDose = Dose,
		Monitor = Dose,
		USBGamSpec = 5,
		SodiumIodide = Gamma,
		LaBr3 = Gamma,
	}

	/// <summary>Stored measurement kinds; a plain acquisition is 0.</summary>
	public enum MeasurementTypes
	{
		AGGREGATE = 1,
	}

	/// <summary>Input polarity; 0 (the database default) is negative.</summary>
	public enum DetectorPolarity
	{
		NegativeInput = 0,
		PositiveInput = 1,
	}

	#endregion Enums

	/// <summary>One supported device model: USB product and vendor IDs, name and kind.</summary>
	public class DeviceTypeDesc
	{
		public int ProductID { get; private set; }
		public int VendorID { get; private set; }
		public string Name { get; private set; }
		public DetectorType DetectorType { get; private set; }

		public DeviceTypeDesc(int productId, int vendorId, string name, DetectorType detectorType)
		{
			ProductID = productId;
			VendorID = vendorId;
			Name = name;
			DetectorType = detectorType;
		}

		public override bool Equals(object obj)
		{
			DeviceTypeDesc other = obj as DeviceTypeDesc;
			return other != null && other.ProductID == ProductID && other.VendorID == VendorID;
		}

		public override int GetHashCode()
		{
			return (VendorID << 16) ^ ProductID;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// The counts and accumulated real times (seconds) of one interval collection, interval i
	/// starting at startTime + i × intervalTimeInSeconds.
	/// </summary>
	public struct RateMonitorIntervalCollectionDesc
	{
		public DateTime startTime;
		public int intervalTimeInSeconds;
		public long[] intervalCounts;
		public double[] intervalRealTimes;
	}
}
