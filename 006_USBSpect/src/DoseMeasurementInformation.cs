namespace USBSpect
{
    /// <summary>
    /// Information on a dose measurement; the name can be edited (a dose measurement has no notes).
    /// </summary>
    public class DoseMeasurementInformation : MeasurementInformationForm
    {
        private readonly DoseMeasurement _measurement;

        public DoseMeasurementInformation(DoseMeasurement measurement, Detector detector)
        {
            _measurement = measurement;
            Text = "Dose Measurement Information";
            MeasurementName = measurement.Name;
            NotesEnabled = false;
            AddDetail("Acquired", measurement.AcquisitionDate.ToLocalTime());
            AddDetail("Real time", TimeText(measurement.RealTime));
            AddDetail("Live time", TimeText(measurement.LiveTime));
            AddDetail("Dose rate", measurement.DoseRate.ToString("G3"));
            AddDetail("Accumulated dose", measurement.AccumulatedDose.ToString("G3"));
            AddDetectorDetails(detector, null);
            AddDetail("Capture device", measurement.CaptureDevice);
        }

        protected override void ApplyChanges()
        {
            _measurement.Name = MeasurementName;
        }
    }
}
