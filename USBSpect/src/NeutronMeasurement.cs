/*
 * Holds one neutron count measurement and moves it between a database row (LoadFromDB and
 * SaveToDB), a text file of Key=Value lines (LoadFromFile and SaveToFile), and bound controls
 * through PropertyChanged. A DBId of -1 means the object has no row, so the next save inserts a
 * row and records the new id. Saved is true after a load from the database or a save, Clone sets
 * it to false, and a change to it raises SavedChanged. The properties with backing fields raise
 * PropertyChanged only when the value really changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using SpectDB;

namespace USBSpect
{
	/// <summary>
	/// A neutron measurement: the counts of a neutron detector over its real and live time. It is
	/// kept in the NeutronMeasurements table and in .neutron files.
	/// </summary>
	public class NeutronMeasurement : INotifyPropertyChanged
	{
		/// <summary>
		/// First line of a .neutron file.
		/// </summary>
		private const string FileHeader = "[NeutronMeasurement]";
		/// <summary>
		/// Used for both writing and ParseExact with the invariant culture, so files round-trip
		/// with millisecond precision whatever the machine's locale.
		/// </summary>
		private const string DateFormat = "yyyy-MM-ddTHH:mm:ss.fff";

		public event PropertyChangedEventHandler PropertyChanged;
		public event EventHandler SavedChanged;

		private bool _saved = true;
		private string _name;
		private long _measuredCounts;
		private double _realTime;
		private double _liveTime;
		private string _detectorSerialNumber;

		/// <summary>
		/// Set only by the constructor, Clear, Clone, LoadFromDB and SaveToDB; -1 makes SaveToDB
		/// insert a new row.
		/// </summary>
		public long DBId { get; private set; }

		public string Name
		{
			get { return _name; }
			set { if (_name != value) { _name = value; OnPropertyChanged("Name"); } }
		}

		/// <summary>
		/// False while the measurement holds data not yet written to the database.
		/// </summary>
		public bool Saved
		{
			get { return _saved; }
			set
			{
				// Returning early here means that setting Saved to its current value raises
				// neither event.
				if (_saved == value)
					return;
				_saved = value;
				OnPropertyChanged("Saved");
				if (SavedChanged != null)
					SavedChanged(this, EventArgs.Empty);
			}
		}

		public long MeasuredCounts
		{
			get { return _measuredCounts; }
			set { if (_measuredCounts != value) { _measuredCounts = value; OnPropertyChanged("MeasuredCounts"); } }
		}

		/// <summary>
		/// Seconds.
		/// </summary>
		public double RealTime
		{
			get { return _realTime; }
			set { if (_realTime != value) { _realTime = value; OnPropertyChanged("RealTime"); } }
		}

		/// <summary>
		/// Seconds.
		/// </summary>
		public double LiveTime
		{
			get { return _liveTime; }
			set { if (_liveTime != value) { _liveTime = value; OnPropertyChanged("LiveTime"); } }
		}

		public double EventDeadTime { get; set; }
		public DateTime AcquisitionDate { get; set; }
		/// <summary>
		/// When the measurement was created.
		/// </summary>
		public DateTime Date { get; set; }
		public DateTime ModifiedDate { get; set; }
		public string Description { get; set; }
		public string LocationDescription { get; set; }
		public string ImportPath { get; set; }
		public double GpsLatitude { get; set; }
		public double GpsLongitude { get; set; }
		public long LocationImageID { get; set; }
		public int LLD { get; set; }
		public CaptureDevice CaptureDevice { get; set; }
		public long DetectorID { get; set; }
		public string DetectorSerialNumber
		{
			get { return _detectorSerialNumber; }
			set { if (_detectorSerialNumber != value) { _detectorSerialNumber = value; OnPropertyChanged("DetectorSerialNumber"); } }
		}

		public double CountsPerSecond
		{
			// A live time of zero or less gives 0 rather than infinity or NaN; for example, 1200
			// counts over 60 s of live time gives 20.
			get { return LiveTime > 0 ? MeasuredCounts / LiveTime : 0; }
		}

		public NeutronMeasurement()
		{
			// -1 marks an id as unknown; SaveToDB looks up the detector by its serial number while
			// DetectorID is -1.
			DBId = -1;
			DetectorID = -1;
			LocationImageID = -1;
			Date = DateTime.Now;
			// All three dates share the single DateTime.Now reading above.
			AcquisitionDate = Date;
			ModifiedDate = Date;
		}

		/// <summary>
		/// Empties the measurement for a new acquisition, which no longer names a database row.
		/// </summary>
		public void Clear()
		{
			// Resetting DBId makes the next save insert a new row instead of overwriting the old
			// one.
			DBId = -1;
			MeasuredCounts = 0;
			RealTime = 0;
			LiveTime = 0;
			DataHasChanged();
		}

		/// <summary>
		/// A copy that is not in the database.
		/// </summary>
		public NeutronMeasurement Clone()
		{
			// MemberwiseClone is shallow, so the clone shares the same CaptureDevice object. It
			// also copies the event fields, which are then cleared so that the original's
			// listeners hear nothing from the clone.
			NeutronMeasurement clone = (NeutronMeasurement)MemberwiseClone();
			clone.PropertyChanged = null;
			clone.SavedChanged = null;
			clone.DBId = -1;
			// The backing field is written directly so that no event fires on the new object.
			clone._saved = false;
			return clone;
		}

		/// <summary>
		/// Tells listeners the counts or times have changed.
		/// </summary>
		public void DataHasChanged()
		{
			OnPropertyChanged("Data");
		}

		public static NeutronMeasurement LoadFromDB(DBContext context, DBNeutronMeasurement row)
		{
			if (row == null)
				return null;

			NeutronMeasurement measurement = new NeutronMeasurement();
			measurement.DBId = row.MeasurementID;
			// Backing fields are written directly, so no PropertyChanged is raised while the
			// object is filled.
			measurement._name = row.Name;
			measurement.Date = row.Created;
			measurement.ModifiedDate = row.ModifiedDate;
			measurement.AcquisitionDate = row.AcquisitionDate;
			measurement._realTime = row.RealTime;
			measurement._liveTime = row.LiveTime;
			measurement.EventDeadTime = row.EventDeadTime;
			measurement.Description = row.Description;
			measurement.GpsLongitude = row.GpsLongitude;
			measurement.GpsLatitude = row.GpsLatitude;
			measurement.LocationDescription = row.LocationDescription;
			measurement.ImportPath = row.ImportPath;
			measurement.LocationImageID = row.LocationImageID;
			measurement._measuredCounts = row.MeasuredCounts;
			measurement.LLD = row.LLD;
			measurement.DetectorID = row.DetectorID;
			// The row stores only the detector id; the serial number comes from the detector row
			// and is null when no detector is found.
			DBDetector detector = context.GetDetector(row.DetectorID);
			measurement.DetectorSerialNumber = detector != null ? detector.Serial : null;
			// When no capture device matches the id, CaptureDevice stays null.
			DBCaptureDevice captureDevice = context.CaptureDevices.FirstOrDefault(x => x.DBId == row.CaptureDeviceID);
			if (captureDevice != null)
			{
				measurement.CaptureDevice = new CaptureDevice();
				measurement.CaptureDevice.LoadFromDB(context, captureDevice);
			}
			measurement._saved = true;
			return measurement;
		}

		public bool SaveToDB(bool saveAsNew)
		{
			// This overload opens its own context and disposes of it after the save.
			using (DBContext context = DB.CreateContext())
			{
				return SaveToDB(context, saveAsNew);
			}
		}

		/// <summary>
		/// Writes the measurement to its row, or to a new row when it has none or saveAsNew is
		/// set. The detector is found by its serial number when its id is not known.
		/// </summary>
		public bool SaveToDB(DBContext context, bool saveAsNew)
		{
			// A row is updated only when saveAsNew is false and DBId names a row that still
			// exists; otherwise control falls through to an insert.
			DBNeutronMeasurement row = !saveAsNew && DBId != -1 ? context.GetNeutronMeasurement(DBId) : null;
			if (row == null)
			{
				row = new DBNeutronMeasurement();
				context.NeutronMeasurements.InsertOnSubmit(row);
			}
			// The id found here is kept on the object, so later saves skip the lookup.
			if (DetectorID == -1)
				DetectorID = context.GetDetectorID(DetectorSerialNumber);
			// An unsaved capture device is written first so that its DBId is known when
			// CaptureDeviceID is set below.
			if (CaptureDevice != null && CaptureDevice.DBId == -1)
				CaptureDevice.SaveToDB(context);

			row.DetectorID = DetectorID;
			row.Name = Name ?? string.Empty;
			row.Created = Date;
			// The object and the row get the same modification time.
			row.ModifiedDate = ModifiedDate = DateTime.Now;
			row.AcquisitionDate = AcquisitionDate;
			row.RealTime = RealTime;
			row.LiveTime = LiveTime;
			row.EventDeadTime = EventDeadTime;
			row.Description = Description;
			row.GpsLongitude = GpsLongitude;
			row.GpsLatitude = GpsLatitude;
			row.LocationDescription = LocationDescription;
			row.ImportPath = ImportPath;
			row.LocationImageID = LocationImageID;
			row.MeasuredCounts = MeasuredCounts;
			row.LLD = LLD;
			row.CaptureDeviceID = CaptureDevice != null ? CaptureDevice.DBId : -1;
			context.SubmitChanges();
			// MeasurementID is read after SubmitChanges so that a newly inserted row's id is
			// available.
			DBId = row.MeasurementID;
			Saved = true;
			// True is returned on every path that completes; failures from the context surface as
			// exceptions.
			return true;
		}

		/// <summary>
		/// Loads a .neutron file: a header line, then one "Key=Value" line per field.
		/// </summary>
		public static NeutronMeasurement LoadFromFile(string path, out FileLoadResult result)
		{
			string[] lines;
			try
			{
				lines = File.ReadAllLines(path);
			}
			catch (Exception)
			{
				result = FileLoadResult.FileAccessError;
				return null;
			}

			// After trimming, the header comparison is case-sensitive, and an empty file counts as
			// a parse error.
			if (lines.Length == 0 || lines[0].Trim() != FileHeader)
			{
				result = FileLoadResult.ParseError;
				return null;
			}

			// Keys are case-insensitive and trimmed, while values keep their spaces. A later
			// duplicate key overwrites an earlier one, and lines with no '=' or with nothing
			// before it are skipped. For example, "name = A" gives the key "name" and the value "
			// A".
			Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string line in lines.Skip(1))
			{
				int split = line.IndexOf('=');
				if (split > 0)
					values[line.Substring(0, split).Trim()] = line.Substring(split + 1);
			}

			NeutronMeasurement measurement = new NeutronMeasurement();
			try
			{
				// Name, DetectorSerial and Description are optional. AcquisitionDate,
				// MeasuredCounts, RealTime and LiveTime are required: the indexer throws when one
				// is missing, and the parse throws on bad text. LLD is optional.
				measurement.Name = Get(values, "Name");
				measurement.DetectorSerialNumber = Get(values, "DetectorSerial");
				measurement.Description = Get(values, "Description");
				measurement.AcquisitionDate = DateTime.ParseExact(values["AcquisitionDate"], DateFormat, CultureInfo.InvariantCulture);
				measurement.MeasuredCounts = long.Parse(values["MeasuredCounts"], CultureInfo.InvariantCulture);
				measurement.RealTime = double.Parse(values["RealTime"], CultureInfo.InvariantCulture);
				measurement.LiveTime = double.Parse(values["LiveTime"], CultureInfo.InvariantCulture);
				if (values.ContainsKey("LLD"))
					measurement.LLD = int.Parse(values["LLD"], CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				// A file with no MeasuredCounts line gives NoDataError. Any other failure, such as
				// "MeasuredCounts=abc" or a missing AcquisitionDate, gives ParseError.
				result = values.ContainsKey("MeasuredCounts") ? FileLoadResult.ParseError : FileLoadResult.NoDataError;
				return null;
			}
			// ImportPath is set only when loading; SaveToFile does not write it.
			measurement.ImportPath = path;
			result = FileLoadResult.Ok;
			return measurement;
		}

		/// <summary>
		/// Writes the measurement as a .neutron file; false when the file cannot be written.
		/// </summary>
		public bool SaveToFile(string path, string version)
		{
			List<string> lines = new List<string>();
			lines.Add(FileHeader);
			// LoadFromFile reads the Version line into its dictionary but uses no value from it.
			lines.Add("Version=" + version);
			// Null text is written as an empty value, which Get reads back as null; line breaks
			// become spaces and are not restored.
			lines.Add("Name=" + OneLine(Name));
			lines.Add("DetectorSerial=" + OneLine(DetectorSerialNumber));
			lines.Add("Description=" + OneLine(Description));
			lines.Add("AcquisitionDate=" + AcquisitionDate.ToString(DateFormat, CultureInfo.InvariantCulture));
			lines.Add("MeasuredCounts=" + MeasuredCounts.ToString(CultureInfo.InvariantCulture));
			// The "R" format writes a double that parses back to the same value.
			lines.Add("RealTime=" + RealTime.ToString("R", CultureInfo.InvariantCulture));
			lines.Add("LiveTime=" + LiveTime.ToString("R", CultureInfo.InvariantCulture));
			lines.Add("LLD=" + LLD.ToString(CultureInfo.InvariantCulture));
			try
			{
				File.WriteAllLines(path, lines.ToArray());
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static string Get(Dictionary<string, string> values, string key)
		{
			string value;
			// An empty value is treated the same as a missing key.
			return values.TryGetValue(key, out value) && value.Length > 0 ? value : null;
		}

		private static string OneLine(string text)
		{
			// A "\r\n" pair becomes two spaces.
			return (text ?? string.Empty).Replace("\r", " ").Replace("\n", " ");
		}

		private void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
