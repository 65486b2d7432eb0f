using System;

namespace USBSpect
{
	/// <summary>
	/// A neutron measurement as the main window shows it: counts and times, from a detector or
	/// loaded, saved to the database.
	/// </summary>
	public class NeutronGraph : MeasurementGraph
	{
		public NeutronGraph(string name, NeutronMeasurement measurement, int uniqueID)
			: base(uniqueID, name)
		{
			Measurement = measurement;
			Measurement.Name = name;
			Measurement.PropertyChanged += Measurement_PropertyChanged;
		}

		public NeutronMeasurement Measurement { get; private set; }

		public override bool Saved
		{
			get { return Measurement.Saved; }
		}

		public override double RealTime
		{
			get { return Measurement.RealTime; }
		}

		public override double LiveTime
		{
			get { return Measurement.LiveTime; }
		}

		private void Measurement_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Name")
				OnPropertyChanged("Name");
		}

		protected override void OnDetectorChanged(Detector previousDetector, Detector newDetector)
		{
			if (newDetector != null)
			{
				Measurement.DetectorID = newDetector.DBId;
				Measurement.DetectorSerialNumber = newDetector.SerialNumber;
				Measurement.Name = newDetector.DisplayName;
			}
		}

		/// <summary>
		/// The counts of a detector's measurement for a gamma report or save; null without a detector.
		/// </summary>
		public NeutronSummary CreateSummary()
		{
			if (Detector == null)
				return null;
			return new NeutronSummary()
			{
				NeutronDetectorSerial = Detector.SerialNumber,
				DetectorType = Detector.DeviceType != null ? Detector.DeviceType.Name : "",
				MeasuredCounts = Measurement.MeasuredCounts,
				LiveTime = Measurement.LiveTime,
				RealTime = Measurement.RealTime
			};
		}

		/// <summary>
		/// Saves the measurement, under newName when given; false when the save failed.
		/// </summary>
		public bool SaveMeasurementToDB(bool saveAsNew = false, string newName = null)
		{
			if (!string.IsNullOrWhiteSpace(newName))
				Measurement.Name = newName.Trim();
			if (Measurement.Date == DateTime.MinValue)
				Measurement.Date = DateTime.Now;
			try
			{
				return Measurement.SaveToDB(saveAsNew);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(string.Format("The measurement '{0}' could not be saved: {1}", Name, ex.Message), "Save Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return false;
			}
		}
	}
}
