using System;
using System.ComponentModel;
using SpectDB;
using Spect.DotNet;

namespace USBSpect
{
	/// <summary>
	/// A detector known by its serial number and kept in the Detectors table, with its settings
	/// and calibrations. While it is connected, Device is its device and the device's events are
	/// passed on.
	/// </summary>
	public class Detector : INotifyPropertyChanged
	{
		public delegate void FinishedAcquisitionHandler(Detector sender, bool wasForcedToStop);
		public delegate void OnErrorHandler(Detector sender, int errorCode, string message);

		/// <summary>
		/// Limits of the device's settings.
		/// </summary>
		public class DetectorProperties
		{
			public int minLLD;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public event EventHandler NewDataAvailable;
		public event FinishedAcquisitionHandler FinishedAcquisition;
		public event OnErrorHandler OnError;

		private DeviceSpectrum _device;
		private string _serialNumber;
		private string _displayName;
		// Enabled by the main window when it makes the detector one that acquires (the active one
		// of its kind, or every attached one at the multi-device tier).
		private bool _enabled;
		private int _lld;
		private DetectorPolarity _polarity = DetectorPolarity.NegativeInput;
		private EnergyCalibration _energyCalibration = new EnergyCalibration();
		private ResolutionCalibration _resolutionCalibration;
		private readonly DetectorProperties _deviceProperties = new DetectorProperties();

		public long DBId { get; private set; }
		public DeviceTypeDesc DeviceType { get; private set; }
		public uint DeviceHash { get; set; }
		public DateTime LastConnectedAt { get; set; }
		public DateTime LastCalibrated { get; set; }
		public int SofwareCutOff { get; set; }
		public int Gain { get; set; }
		public int DiffGain { get; set; }
		public int HighVoltage { get; set; }
		public double EventDeadTime { get; set; }
		public int Flags { get; set; }
		private long _efficiencyCalibrationID = -1;

		/// <summary>
		/// Set by the device's data events and cleared by whoever reads the new data.
		/// </summary>
		public bool HasNewData { get; set; }

		public Detector(DeviceTypeDesc deviceType)
		{
			DBId = -1;
			DeviceType = deviceType;
			LastConnectedAt = DateTime.Now;
			LastCalibrated = DateTime.Now;
			// The Detectors table's default dead time per event.
			EventDeadTime = 1.0e-5;
			_resolutionCalibration = DeviceMgr.Instance.GetDefaultResolutionCalibration(DeviceVendorID, DeviceProductID);
		}

		/// <summary>
		/// The detector stored in the row; its type is the registered description of its product.
		/// </summary>
		public Detector(DBContext context, DBDetector row)
		{
			DBId = row.DetectorID;
			DeviceType = DeviceMgr.Instance.GetDeviceDesc(row.DetectorType, row.VendorID);
			_serialNumber = row.Serial;
			DeviceHash = row.DeviceHash;
			_lld = row.LLD;
			SofwareCutOff = row.SoftwareCutOff;
			Gain = row.Gain;
			DiffGain = row.DiffGain;
			HighVoltage = row.HighVoltage;
			LastConnectedAt = row.LastConnected;
			_polarity = (DetectorPolarity)row.Polarity;
			LastCalibrated = row.LastCalibrated;
			EventDeadTime = row.EventDeadTime;
			Flags = row.Flags;
			_efficiencyCalibrationID = row.EfficiencyCalibrationID;

			DBCalibration calibration = context.GetCalibration(row.CalibrationID);
			if (calibration != null)
				_energyCalibration = EnergyCalibration.LoadCalibration(context, calibration);
			_resolutionCalibration = context.GetResolutionCalibration(row.ResolutionCalibrationID) != null
				? Spectrum.LoadResolutionCalibration(context, row.ResolutionCalibrationID)
				: DeviceMgr.Instance.GetDefaultResolutionCalibration(DeviceVendorID, DeviceProductID);
		}

		/// <summary>
		/// The connected device, or null. Setting it moves the event hooks to the new device.
		/// </summary>
		public DeviceSpectrum Device
		{
			get { return _device; }
			set
			{
				if (_device == value)
					return;
				if (_device != null)
				{
					_device.DataChanged -= Device_DataChanged;
					_device.FinishedAcquisition -= Device_FinishedAcquisition;
					_device.OnError -= Device_OnError;
				}
				_device = value;
				if (_device != null)
				{
					_device.DataChanged += Device_DataChanged;
					_device.FinishedAcquisition += Device_FinishedAcquisition;
					_device.OnError += Device_OnError;
				}
				OnPropertyChanged("Device");
			}
		}

		public int DeviceProductID { get { return DeviceType != null ? DeviceType.ProductID : 0; } }
		public int DeviceVendorID { get { return DeviceType != null ? DeviceType.VendorID : 0; } }

		public string SerialNumber
		{
			get { return _serialNumber; }
			set
			{
				if (_serialNumber == value)
					return;
				_serialNumber = value;
				OnPropertyChanged("SerialNumber");
				OnPropertyChanged("Name");
			}
		}

		public bool HasSerialNumber { get { return !string.IsNullOrEmpty(_serialNumber); } }

		/// <summary>
		/// The device name and serial number, e.g. "D3S Gamma 12345".
		/// </summary>
		public string Name
		{
			get { return string.Format("{0} {1}", ProgramInformation.DeviceName(_serialNumber, DeviceProductID), _serialNumber).Trim(); }
		}

		/// <summary>
		/// The name shown for the detector; the main window tells identical names apart. Name until
		/// set.
		/// </summary>
		public string DisplayName
		{
			get { return string.IsNullOrEmpty(_displayName) ? Name : _displayName; }
			set
			{
				if (_displayName == value)
					return;
				_displayName = value;
				OnPropertyChanged("DisplayName");
			}
		}

		public bool Enabled
		{
			get { return _enabled; }
			set { if (_enabled != value) { _enabled = value; OnPropertyChanged("Enabled"); } }
		}

		public int LLD
		{
			get { return _lld; }
			set { if (_lld != value) { _lld = value; OnPropertyChanged("LLD"); } }
		}

		public DetectorPolarity Polarity
		{
			get { return _polarity; }
			set { if (_polarity != value) { _polarity = value; OnPropertyChanged("Polarity"); } }
		}

		public DetectorProperties DeviceProperties { get { return _deviceProperties; } }

		public EnergyCalibration EnergyCalibration
		{
			get { return _energyCalibration; }
			set { if (_energyCalibration != value) { _energyCalibration = value ?? new EnergyCalibration(); OnPropertyChanged("EnergyCalibration"); } }
		}

		public bool EnergyCalibrationValid { get { return _energyCalibration != null && _energyCalibration.IsValid; } }

		public ResolutionCalibration ResolutionCalibration
		{
			get { return _resolutionCalibration; }
			set { if (_resolutionCalibration != value) { _resolutionCalibration = value; OnPropertyChanged("ResolutionCalibration"); } }
		}

		/// <summary>
		/// Makes this a detector of another type, with that type's default settings.
		/// </summary>
		public void ApplyDeviceDefaults(DeviceTypeDesc deviceType)
		{
			DeviceType = deviceType;
			LLD = 0;
			SofwareCutOff = 0;
			Gain = 0;
			DiffGain = 0;
			HighVoltage = 0;
			Polarity = DetectorPolarity.NegativeInput;
			EnergyCalibration = new EnergyCalibration();
			ResolutionCalibration = DeviceMgr.Instance.GetDefaultResolutionCalibration(DeviceVendorID, DeviceProductID);
			OnPropertyChanged("DeviceType");
			OnPropertyChanged("Name");
		}

		public void SaveToDB()
		{
			using (DBContext context = DB.CreateContext())
			{
				SaveToDB(context);
			}
		}

		/// <summary>
		/// Writes the detector to its row, or to a new one the first time; the calibrations are
		/// stored first so the row can name them.
		/// </summary>
		public void SaveToDB(DBContext context)
		{
			DBDetector row = DBId != -1 ? context.GetDetector(DBId) : null;
			if (row == null)
			{
				row = new DBDetector();
				context.Detectors.InsertOnSubmit(row);
			}

			_energyCalibration.SaveCalibrationToDB(context, true, DBId);
			row.CalibrationID = _energyCalibration.DBId;
			row.ResolutionCalibrationID = _resolutionCalibration != null ? Spectrum.SaveResolutionCalibration(context, _resolutionCalibration) : -1;
			row.EfficiencyCalibrationID = _efficiencyCalibrationID;
			row.Serial = _serialNumber;
			row.DeviceHash = DeviceHash;
			row.DetectorType = DeviceProductID;
			row.VendorID = DeviceVendorID;
			row.LLD = _lld;
			row.SoftwareCutOff = SofwareCutOff;
			row.Gain = Gain;
			row.DiffGain = DiffGain;
			row.HighVoltage = HighVoltage;
			row.LastConnected = LastConnectedAt;
			row.Polarity = (int)_polarity;
			row.LastCalibrated = LastCalibrated;
			row.EventDeadTime = EventDeadTime;
			row.Flags = Flags;
			context.SubmitChanges();
			DBId = row.DetectorID;
		}

		public override string ToString()
		{
			return DisplayName;
		}

		private void Device_DataChanged(DeviceSpectrum sender)
		{
			HasNewData = true;
			if (NewDataAvailable != null)
				NewDataAvailable(this, EventArgs.Empty);
		}

		private void Device_FinishedAcquisition(DeviceSpectrum sender, bool forced)
		{
			if (FinishedAcquisition != null)
				FinishedAcquisition(this, forced);
		}

		private void Device_OnError(DeviceSpectrum sender, int code, string message)
		{
			if (OnError != null)
				OnError(this, code, message);
		}

		private void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
