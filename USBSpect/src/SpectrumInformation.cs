/*
 * Shows a spectrum's acquisition details in the shared measurement information form and lets the
 * user edit its name and notes. The constructor fills the editable fields and read-only detail
 * rows. ApplyChanges copies the edits back and saves to the database only when the spectrum has a
 * database id.
 */
namespace USBSpect
{
    /// <summary>
    /// Information on a gamma spectrum; the name and notes can be edited.
    /// </summary>
    public class SpectrumInformation : MeasurementInformationForm
    {
        /// <summary>
        /// Kept so ApplyChanges writes the edits to the same spectrum object that was shown.
        /// </summary>
        private readonly Spectrum _spectrum;

        public SpectrumInformation(Spectrum spectrum, Detector detector)
        {
            _spectrum = spectrum;
            Text = "Spectrum Information";
            MeasurementName = spectrum.Name;
            Notes = spectrum.Description;
            AddDetail("Acquired", spectrum.AcquisitionDate.ToLocalTime());
            AddDetail("Real time", TimeText(spectrum.RealTime));
            AddDetail("Live time", TimeText(spectrum.LiveTime));
            AddDetail("Channels", spectrum.ChannelCount);
            AddDetectorDetails(detector, spectrum.DetectorSerialNumber);
            // When no capture device is set, the null-conditional passes null as the detail value.
            AddDetail("Capture device", spectrum.CaptureDevice?.CaptureSerial);
            AddDetail("Energy calibration", spectrum.CalibrationValid ? "Valid" : "None");
            // The import row is added only when a path was recorded, so an empty or null path
            // shows no row.
            if (!string.IsNullOrEmpty(spectrum.ImportPath))
                AddDetail("Imported from", spectrum.ImportPath);
        }

        protected override void ApplyChanges()
        {
            _spectrum.Name = MeasurementName;
            _spectrum.Description = Notes;
            // With DBId -1 the edits change only the in-memory spectrum; any other id saves it
            // with the argument false.
            if (_spectrum.DBId != -1)
                _spectrum.SaveSpectrumToDB(false);
        }
    }
}
