/*
 * Fills the shared information dialog with a neutron measurement's name, notes and details, and
 * writes the edited name and notes back when ApplyChanges runs. The detector and its serial number
 * are passed on together for the detector rows. A measurement that already has a database row is
 * saved again at once; one without a row keeps the edits only in memory.
 */
namespace USBSpect
{
    /// <summary>
    /// Information on a neutron measurement; the name and notes can be edited.
    /// </summary>
    public class NeutronMeasurementInformation : MeasurementInformationForm
    {
        private readonly NeutronMeasurement _measurement;

        public NeutronMeasurementInformation(NeutronMeasurement measurement, Detector detector)
        {
            _measurement = measurement;
            Text = "Neutron Measurement Information";
            MeasurementName = measurement.Name;
            Notes = measurement.Description;
            AddDetail("Acquired", measurement.AcquisitionDate.ToLocalTime());
            AddDetail("Real time", TimeText(measurement.RealTime));
            AddDetail("Live time", TimeText(measurement.LiveTime));
            AddDetail("Counts", measurement.MeasuredCounts);
            AddDetail("Counts per second", measurement.CountsPerSecond.ToString("0.###"));
            AddDetectorDetails(detector, measurement.DetectorSerialNumber);
            // With no capture device, the null-conditional operator passes null.
            AddDetail("Capture device", measurement.CaptureDevice?.CaptureSerial);
            AddDetail("Location", measurement.LocationDescription);
        }

        protected override void ApplyChanges()
        {
            _measurement.Name = MeasurementName;
            _measurement.Description = Notes;
            // SaveToDB(false) updates the existing row through a context of its own.
            if (_measurement.DBId != -1)
                _measurement.SaveToDB(false);
        }
    }
}
