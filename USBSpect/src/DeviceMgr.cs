using System;
using System.Collections.Generic;
using System.Linq;
using SpectDB;
using Spect.DotNet;

namespace USBSpect
{
	/// <summary>
	/// The managed layer over the device manager: the supported device types, the detectors known
	/// from the Detectors table, the connected devices and their hot-plug events.
	/// </summary>
	public class DeviceMgr
	{
		public delegate void DeviceChangedHandler(DeviceMgr sender, DeviceSpectrum device, bool added);

		/// <summary>
		/// Kinds of detector that are not USB devices of the table.
		/// </summary>
		public enum DeviceId
		{
			Raymon = -1
		}

		/// <summary>
		/// Serial numbers the program gives to detectors that have none of their own.
		/// </summary>
		public enum InternalSerialNumberType
		{
			PRODUCT_SUM,
			PRODUCT_UNK,
			Raymon
		}

		private static readonly Dictionary<InternalSerialNumberType, string> InternalSerials = new Dictionary<InternalSerialNumberType, string>
		{
			{ InternalSerialNumberType.PRODUCT_SUM, "[SUM]" },
			{ InternalSerialNumberType.PRODUCT_UNK, "[UNKNOWN]" },
			{ InternalSerialNumberType.Raymon, "[RAYMON]" },
		};

		/// <summary>
		/// A device was connected (added true) or removed. Raised on the device manager's thread.
		/// </summary>
		public event DeviceChangedHandler DeviceChanged;

		private static DeviceMgr _instance;

		private readonly SpectMgr _spectMgr;
		private DeviceTypeDesc[] _deviceTypes = new DeviceTypeDesc[0];
		private ResolutionCalibration _defaultResolutionCalibration;
		private List<Detector> _knownDetectors;

		public static DeviceMgr Instance
		{
			get
			{
				if (_instance == null)
					_instance = new DeviceMgr();
				return _instance;
			}
		}

		private DeviceMgr()
		{
			_spectMgr = new SpectMgr();
			_spectMgr.DeviceChanged += SpectMgr_DeviceChanged;
		}

		/// <summary>
		/// Registers the supported device types and the resolution calibration for devices that
		/// have no default of their own, reads the known detectors again with those types, then
		/// starts looking for devices: each one connected is reported through DeviceChanged.
		/// </summary>
		public void Init(DeviceTypeDesc[] deviceTypes, ResolutionCalibration defaultResolutionCalibration)
		{
			_deviceTypes = deviceTypes ?? new DeviceTypeDesc[0];
			_defaultResolutionCalibration = defaultResolutionCalibration;
			_knownDetectors = null;
			RefreshKnownDeviceList();
			_spectMgr.Start();
		}

		public DeviceSpectrum[] ConnectedDevices
		{
			get { return _spectMgr.Devices; }
		}

		/// <summary>
		/// Every detector in the Detectors table.
		/// </summary>
		public List<Detector> KnownDetectors
		{
			get
			{
				if (_knownDetectors == null)
					RefreshKnownDeviceList();
				return _knownDetectors;
			}
		}

		/// <summary>
		/// The known detectors that are connected now: none before the Detectors table was read.
		/// </summary>
		public List<Detector> DetectorsWithDevice
		{
			get { return _knownDetectors == null ? new List<Detector>() : KnownDetectors.Where(x => x.Device != null).ToList(); }
		}

		/// <summary>
		/// Reads the Detectors table again. Detectors already known keep their object, so a
		/// connected detector keeps its device; detectors whose row has gone are dropped unless
		/// connected.
		/// </summary>
		public void RefreshKnownDeviceList()
		{
			List<Detector> previous = _knownDetectors ?? new List<Detector>();
			List<Detector> detectors = new List<Detector>();
			using (DBContext context = DB.CreateContext())
			{
				foreach (DBDetector row in context.GetDetectors().ToArray())
				{
					Detector detector = previous.FirstOrDefault(x => x.DBId == row.DetectorID);
					detectors.Add(detector ?? new Detector(context, row));
				}
			}
			detectors.AddRange(previous.Where(x => x.Device != null && !detectors.Contains(x)));
			_knownDetectors = detectors;
		}

		public Detector GetDetector(DeviceSpectrum device)
		{
			if (device == null)
				return null;
			return KnownDetectors.FirstOrDefault(x => x.Device != null && x.Device == device);
		}

		/// <summary>
		/// The known detector with the id, or null; -1, the id of a spectrum without a detector
		/// (from a file), gives a detector of product 0 under the internal serial [UNKNOWN].
		/// </summary>
		public Detector GetDetector(long dbId)
		{
			if (dbId == -1)
				return new Detector(GetDeviceDesc(0)) { SerialNumber = GetInternalSerial(InternalSerialNumberType.PRODUCT_UNK) };
			return KnownDetectors.FirstOrDefault(x => x.DBId == dbId);
		}

		/// <summary>
		/// The known detector with the serial number (ignoring case), or null.
		/// </summary>
		public Detector GetKnownDetector(string serialNumber)
		{
			if (string.IsNullOrEmpty(serialNumber))
				return null;
			return KnownDetectors.FirstOrDefault(x => string.Compare(x.SerialNumber, serialNumber, true) == 0);
		}

		/// <summary>
		/// The registered type of the product; an unregistered product gets a gamma description
		/// under its product name.
		/// </summary>
		public DeviceTypeDesc GetDeviceDesc(int productID)
		{
			DeviceTypeDesc desc = _deviceTypes.FirstOrDefault(x => x.ProductID == productID);
			return desc ?? new DeviceTypeDesc(productID, 0, ProgramInformation.DeviceName(productID), DetectorType.Gamma);
		}

		/// <summary>
		/// The registered type of the vendor's product; an unregistered model gets a description
		/// under its product name, of the kind the device manager reports for it.
		/// </summary>
		public DeviceTypeDesc GetDeviceDesc(int productID, int vendorID)
		{
			DeviceTypeDesc desc = _deviceTypes.FirstOrDefault(x => x.ProductID == productID && x.VendorID == vendorID);
			if (desc == null && Enum.IsDefined(typeof(DeviceId), productID))
				return GetDeviceDesc((DeviceId)productID);
			return desc ?? new DeviceTypeDesc(productID, vendorID, ProgramInformation.DeviceName(productID), _spectMgr.GetDetectorType(vendorID, productID));
		}

		public DeviceTypeDesc GetDeviceDesc(DeviceId deviceId)
		{
			DeviceTypeDesc desc = _deviceTypes.FirstOrDefault(x => x.ProductID == (int)deviceId);
			return desc ?? new DeviceTypeDesc((int)deviceId, 0, deviceId.ToString(), DetectorType.Gamma);
		}

		/// <summary>
		/// A new calibration holding the device's default points; a device with none gets a copy
		/// of the calibration given to Init (empty before Init).
		/// </summary>
		public ResolutionCalibration GetDefaultResolutionCalibration(int vendorID, int productID)
		{
			ResolutionCalibration calibration = new ResolutionCalibration();
			if (_spectMgr.GetDefaultResolutionCalibration(vendorID, productID, calibration))
				return calibration;
			calibration.Dispose();
			return _defaultResolutionCalibration != null ? new ResolutionCalibration(_defaultResolutionCalibration) : new ResolutionCalibration();
		}

		public static string GetInternalSerial(InternalSerialNumberType type)
		{
			return InternalSerials[type];
		}

		public static bool IsInternalSerialNumber(string serialNumber)
		{
			return InternalSerials.Values.Any(x => string.Compare(x, serialNumber, true) == 0);
		}

		private void SpectMgr_DeviceChanged(DeviceSpectrum device, bool added)
		{
			if (DeviceChanged != null)
				DeviceChanged(this, device, added);
		}
	}
}
