using System;
using System.ComponentModel;

namespace USBSpect
{
	/// <summary>
	/// A dose measurement: the dose rate and accumulated dose of a dose detector over its real
	/// and live time.
	/// </summary>
	public class DoseMeasurement : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		public event EventHandler SavedChanged;

		private bool _saved = true;
		private string _name;
		private float _doseRate;
		private float _accumulatedDose;
		private double _realTime;
		private double _liveTime;
		private string _detectorSerialNumber;

		public long DBId { get; private set; }

		public string Name
		{
			get { return _name; }
			set { if (_name != value) { _name = value; OnPropertyChanged("Name"); } }
		}

		public bool Saved
		{
			get { return _saved; }
			set
			{
				if (_saved == value)
					return;
				_saved = value;
				OnPropertyChanged("Saved");
				if (SavedChanged != null)
					SavedChanged(this, EventArgs.Empty);
			}
		}

		public float DoseRate
		{
			get { return _doseRate; }
			set { if (_doseRate != value) { _doseRate = value; OnPropertyChanged("DoseRate"); } }
		}

		public float AccumulatedDose
		{
			get { return _accumulatedDose; }
			set { if (_accumulatedDose != value) { _accumulatedDose = value; OnPropertyChanged("AccumulatedDose"); } }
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

		public string Description { get; set; }
		public DateTime AcquisitionDate { get; set; }
		public DateTime Date { get; set; }
		public CaptureDevice CaptureDevice { get; set; }
		/// <summary>
		/// The Detectors row of the detector that measured it, or -1.
		/// </summary>
		public long DetectorID { get; set; }

		public string DetectorSerialNumber
		{
			get { return _detectorSerialNumber; }
			set { if (_detectorSerialNumber != value) { _detectorSerialNumber = value; OnPropertyChanged("DetectorSerialNumber"); } }
		}

		public DoseMeasurement()
		{
			DBId = -1;
			DetectorID = -1;
			Date = DateTime.Now;
			AcquisitionDate = Date;
		}

		/// <summary>
		/// Empties the measurement for a new acquisition, which no longer names a database row.
		/// </summary>
		public void Clear()
		{
			DBId = -1;
			DoseRate = 0;
			AccumulatedDose = 0;
			RealTime = 0;
			LiveTime = 0;
			DataHasChanged();
		}

		public DoseMeasurement Clone()
		{
			DoseMeasurement clone = (DoseMeasurement)MemberwiseClone();
			clone.PropertyChanged = null;
			clone.SavedChanged = null;
			clone._saved = false;
			clone.DBId = -1;
			return clone;
		}

		/// <summary>
		/// Saves the measurement to its row, or to a new row when it has none or saveAsNew is set.
		/// The database has no dose table, so the row is a measurement with no counts that carries
		/// the dose rate.
		/// </summary>
		public void SaveToDB(bool saveAsNew, Detector detector)
		{
			Spectrum row = new Spectrum(1);
			row.DBId = saveAsNew ? -1 : DBId;
			row.Name = Name;
			row.Description = Description;
			row.RealTime = RealTime;
			row.LiveTime = LiveTime;
			row.AcquisitionDate = AcquisitionDate;
			row.Date = Date == DateTime.MinValue ? DateTime.Now : Date;
			row.TotalDoseRate = DoseRate;
			row.CaptureDevice = CaptureDevice;
			if (detector != null)
			{
				row.DetectorID = detector.DBId;
				row.DetectorSerialNumber = detector.SerialNumber;
			}
			row.SaveSpectrumToDB(false);
			DBId = row.DBId;
			Saved = true;
		}

		public void DataHasChanged()
		{
			OnPropertyChanged("Data");
		}

		private void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
