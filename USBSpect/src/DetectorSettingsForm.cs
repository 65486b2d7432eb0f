using System;
using System.ComponentModel;
using System.Windows.Forms;
using Spect.DotNet;
using USBSpect.Controls;

namespace USBSpect
{
    /// <summary>
    /// The settings of the active measurement's detector: gain, high voltage, LLD (typed, or set
    /// by dragging the cursor in LLD cursor mode) and input polarity, with its energy and
    /// resolution calibrations and the detector information panel.
    /// </summary>
    public partial class DetectorSettingsForm : DialogWindowBase
    {
        private USBSpectrometer _mainWindow;
        private IMeasurementGraph _measurementGraph;
        private Spectrum _spectrum;
        private Detector _detector;
        private bool _updatingDisplay;
        private bool _lldCursorMode;

        /// <summary>
        /// What the calibration pages edit, disabled, while the measurement is no gamma one: they
        /// always need a spectrum.
        /// </summary>
        private readonly Spectrum _noSpectrum = new Spectrum(0);

        public DetectorSettingsForm()
        {
            InitializeComponent();
            polarityCombo.Items.AddRange(new object[] { "Negative input", "Positive input" });
        }

        /// <summary>
        /// Ties the window to the main window, whose display mode and LLD cursor mode it follows.
        /// </summary>
        public void Initialise(USBSpectrometer mainWindow)
        {
            _mainWindow = mainWindow;
            detectorInformationPanel.EnergyMode = mainWindow.XAxisMode == XAxisModeType.Energy;
            mainWindow.XAxisModeChanged += MainWindow_XAxisModeChanged;
        }

        private void MainWindow_XAxisModeChanged(USBSpectrometer sender, XAxisModeType newMode)
        {
            detectorInformationPanel.EnergyMode = newMode == XAxisModeType.Energy;
        }

        /// <summary>
        /// The measurement whose detector and calibrations are shown, following the detector and
        /// the name the measurement is given; the calibration pages edit a gamma measurement's
        /// spectrum only (the resolution page's Reset takes the defaults of the spectrum's
        /// detector, the [UNKNOWN] one for a file spectrum).
        /// </summary>
        public IMeasurementGraph MeasurementGraph
        {
            get { return _measurementGraph; }
            set
            {
                if (_measurementGraph is INotifyPropertyChanged)
                    (_measurementGraph as INotifyPropertyChanged).PropertyChanged -= MeasurementGraph_PropertyChanged;
                if (_spectrum != null)
                    _spectrum.PropertyChanged -= Spectrum_PropertyChanged;
                _measurementGraph = value;
                _spectrum = value is GammaGraph ? (value as GammaGraph).Spectrum : null;
                if (_measurementGraph is INotifyPropertyChanged)
                    (_measurementGraph as INotifyPropertyChanged).PropertyChanged += MeasurementGraph_PropertyChanged;
                if (_spectrum != null)
                    _spectrum.PropertyChanged += Spectrum_PropertyChanged;
                FollowDetector();

                detectorInformationPanel.MeasurementGraph = value;
                calibrationControl.EditSpectrum = _spectrum ?? _noSpectrum;
                resolutionCalibrationControl.EditSpectrum = _spectrum ?? _noSpectrum;
                calibrationControl.Enabled = _spectrum != null;
                resolutionCalibrationControl.Enabled = _spectrum != null;
                efficiencyCalibrationControl.EditSpectrum = _spectrum;
                ShowTitle();
                DisplayDeviceSettings();
            }
        }

        private void MeasurementGraph_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Detector")
            {
                FollowDetector();
                DisplayDeviceSettings();
            }
            else if (e.PropertyName == "Name")
            {
                ShowTitle();
            }
        }

        /// <summary>
        /// The energy page reads the calibration of the spectrum it is handed: handed the
        /// placeholder first, it takes the calibration the spectrum was given (a detector's).
        /// </summary>
        private void Spectrum_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "energyCalib")
            {
                calibrationControl.EditSpectrum = _noSpectrum;
                calibrationControl.EditSpectrum = _spectrum;
            }
        }

        private void ShowTitle()
        {
            Text = _measurementGraph != null ? string.Format("Detector Settings - {0}", _measurementGraph.Name) : "Detector Settings";
        }

        /// <summary>
        /// Moves the property handler to the measurement's detector.
        /// </summary>
        private void FollowDetector()
        {
            if (_detector != null)
                _detector.PropertyChanged -= Detector_PropertyChanged;
            _detector = Detector;
            if (_detector != null)
                _detector.PropertyChanged += Detector_PropertyChanged;
        }

        private Detector Detector
        {
            get { return _measurementGraph != null ? _measurementGraph.Detector : null; }
        }

        private void Detector_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(DisplayDeviceSettings));
            else
                DisplayDeviceSettings();
        }

        public void DisplayEnergyCalibration()
        {
            tabControl.SelectedTab = energyCalibrationPage;
        }

        public void DisplaySettings()
        {
            tabControl.SelectedTab = settingsPage;
        }

        /// <summary>
        /// LLD cursor mode is on (true) or off: while on, the cursor sets the LLD and the box only
        /// shows it.
        /// </summary>
        public void SetLLDEnabled(bool enable)
        {
            _lldCursorMode = enable;
            lldCursorButton.Text = enable ? "Cursor active" : "Set with cursor";
            DisplayDeviceSettings();
        }

        private static decimal Clamp(NumericUpDown control, int value)
        {
            return Math.Max(control.Minimum, Math.Min(control.Maximum, value));
        }

        private void DisplayDeviceSettings()
        {
            _updatingDisplay = true;
            Detector detector = Detector;
            settingsGroup.Enabled = detector != null;
            if (detector != null)
            {
                gainNumeric.Value = Clamp(gainNumeric, detector.Gain);
                highVoltageNumeric.Value = Clamp(highVoltageNumeric, detector.HighVoltage);
                lldNumeric.Value = Clamp(lldNumeric, detector.LLD);
                polarityCombo.SelectedIndex = (int)detector.Polarity;
            }
            lldNumeric.Enabled = detector != null && !_lldCursorMode;
            lldCursorButton.Enabled = detector != null && detector.Device != null && !_lldCursorMode;
            applyButton.Enabled = false;
            _updatingDisplay = false;
        }

        private void setting_Changed(object sender, EventArgs e)
        {
            if (!_updatingDisplay)
                applyButton.Enabled = true;
        }

        /// <summary>
        /// Writes the settings to the detector, to its device when connected, and to the database.
        /// </summary>
        private void applyButton_Click(object sender, EventArgs e)
        {
            Detector detector = Detector;
            if (detector == null || !ValidateChildren())
                return;
            // All values are read first: each change the detector reports redraws the boxes.
            int gain = (int)gainNumeric.Value, highVoltage = (int)highVoltageNumeric.Value, lld = (int)lldNumeric.Value;
            DetectorPolarity polarity = (DetectorPolarity)Math.Max(0, polarityCombo.SelectedIndex);
            detector.Gain = gain;
            detector.HighVoltage = highVoltage;
            detector.LLD = lld;
            if (_measurementGraph is GammaGraph)
                (_measurementGraph as GammaGraph).Spectrum.DetectorLLD = lld;
            detector.Polarity = polarity;
            if (detector.Device != null)
            {
                bool written = detector.Device.SetConfigurationSettingUInt16(ConfigurationID.GainControl, (ushort)detector.Gain)
                    & detector.Device.SetConfigurationSettingUInt16(ConfigurationID.HighVoltage, (ushort)detector.HighVoltage)
                    & detector.Device.SetConfigurationSettingUInt16(ConfigurationID.LLD, (ushort)detector.LLD);
                if (!written)
                    MessageBox.Show(this, "The detector did not accept all of the settings.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            detector.SaveToDB();
            applyButton.Enabled = false;
        }

        private void lldCursorButton_Click(object sender, EventArgs e)
        {
            if (_mainWindow != null)
                _mainWindow.setCursorLLDMode(true);
        }
    }
}
