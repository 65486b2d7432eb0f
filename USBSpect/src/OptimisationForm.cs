using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Spect.DotNet;

namespace USBSpect
{
    /// <summary>
    /// The differential gain optimisation of one detector, as MultiOptimisation runs it: one form
    /// per detector, each on its own thread. The sweep acquires on the detector itself, not through
    /// the main window's active spectrum, so several detectors are optimised at once. It takes the
    /// sweep settings of the CPG window's script file (the CPG defaults when there is none): each
    /// step writes the differential gain, acquires for the live time and plots the FWHM of the
    /// ROI; the best gain is written back at the end.
    /// </summary>
    public class OptimisationForm : Form
    {
        private readonly Detector _detector;
        private readonly ConfigurationID _diffGainID;
        private readonly XYPlot _plot = new XYPlot();
        private readonly TextBox _log = new TextBox();
        private readonly Button _buttonOptimise = new Button();
        private readonly Button _buttonStop = new Button();
        private XYTrace _trace;
        // ROI start, ROI stop, live time, final live time, gain start, gain stop, gain step
        private int[] _settings;
        private int _index;
        private int _bestGain;
        private bool _stopped;

        public OptimisationForm(Detector detector, Point location)
        {
            _detector = detector;
            // The LCS device keeps its differential gain under its own id; both are written inverted.
            _diffGainID = detector.DeviceProductID == 256 ? ConfigurationID.DALF_Differential_Gain : ConfigurationID.DifferentialGain;

            StartPosition = FormStartPosition.Manual;
            Location = location;
            ClientSize = new Size(459, 420);
            Text = detector.DisplayName + " Optimisation";

            _buttonOptimise.SetBounds(12, 12, 115, 23);
            _buttonOptimise.Text = "Optimize diff gain";
            _buttonOptimise.Click += new EventHandler(buttonOptimise_Click);
            _buttonStop.SetBounds(140, 12, 105, 23);
            _buttonStop.Text = "Abort optimization";
            _buttonStop.Click += new EventHandler(buttonStop_Click);
            _plot.SetBounds(12, 45, 435, 250);
            _plot.XAxis.Title = "Differential gain";
            _plot.YAxis.Title = "FWHM peak width [channels]";
            _log.SetBounds(12, 305, 435, 103);
            _log.Multiline = true;
            _log.ReadOnly = true;
            _log.ScrollBars = ScrollBars.Vertical;
            Controls.AddRange(new Control[] { _buttonOptimise, _buttonStop, _plot, _log });

            _detector.FinishedAcquisition += new Detector.FinishedAcquisitionHandler(detector_FinishedAcquisition);
        }

        /// <summary>The sweep settings of the CPG window's script file, or its defaults.</summary>
        private static int[] ReadSettings()
        {
            try
            {
                string[] lines = File.ReadAllLines(CPGOptimizationForm.INITFILESPEC);
                int[] values = Array.ConvertAll(lines, int.Parse);
                if (values.Length >= 7 && values[6] > 0 && values[5] > values[4] && values[1] > values[0] && values[2] > 0 && values[3] > 0)
                    return values;
            }
            catch { }
            return new int[] { CPGOptimizationForm.OPT_ROI_MIN_CHANNEL, CPGOptimizationForm.OPT_ROI_MAX_CHANNEL,
                CPGOptimizationForm.OPT_LIVE_TIME, CPGOptimizationForm.FINAL_LIVE_TIME,
                CPGOptimizationForm.OPT_DIFFGAIN_MIN, CPGOptimizationForm.OPT_DIFFGAIN_MAX, CPGOptimizationForm.OPT_DIFFGAIN_STEP };
        }

        private void buttonOptimise_Click(object sender, EventArgs e)
        {
            _settings = ReadSettings();
            int points = (_settings[5] - _settings[4]) / _settings[6] + 1;
            _trace = new XYTrace("XY0", new double[points], new double[points], true);
            for (int i = 0; i < points; i++)
                _trace.X[i] = _settings[4] + i * _settings[6];
            _trace.LinePen = _trace.SymbolPen = Pens.Red;
            _trace.Symbol = new GraphicsPath();
            _trace.Symbol.AddEllipse(-2, -2, 4, 4);
            _plot.XYTraceList.Clear();
            _plot.XYTraceList.Add(_trace);
            _plot.XAxis.Min = _settings[4] - 2;
            _plot.XAxis.Max = _settings[5] + 2;

            _index = 0;
            _bestGain = -1;
            _stopped = false;
            _buttonOptimise.Enabled = false;
            Step();
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            _stopped = true;
            _detector.Device.Stop(true);
        }

        /// <summary>Writes the gain of the current step and acquires; the finished event goes on.</summary>
        private void Step()
        {
            int gain = (int)_trace.X[_index];
            if (!_detector.Device.SetConfigurationSettingUInt8(_diffGainID, (byte)(CPGOptimizationForm.DIFFGAIN_MAX - gain)))
            {
                End("Set differential gain failed");
                return;
            }
            Acquire(_settings[2]);
        }

        private void Acquire(int liveTime)
        {
            _detector.Device.Clear();
            _detector.Device.Start(0, liveTime * USBSpectrometer.COUNTRATE_INTERVAL);
        }

        private void detector_FinishedAcquisition(Detector sender, bool wasForcedToStop)
        {
            if (!IsDisposed)
                BeginInvoke(new MethodInvoker(AcquisitionFinished));
        }

        /// <summary>
        /// Records the FWHM of the step just acquired and starts the next step, or writes the best
        /// gain and takes the final spectrum. After the final spectrum it reports its FWHM.
        /// </summary>
        private void AcquisitionFinished()
        {
            if (_trace == null || _buttonOptimise.Enabled)
                return;
            Spectrum spectrum = new Spectrum(DeviceSpectrum.DefaultNumberOfChannels);
            _detector.Device.GetCountData(spectrum.eventCounts);
            double fwhm = spectrum.spectrumFWHM(_settings[0], _settings[1]);
            int peak = spectrum.spectrumMaxLocation(_settings[0], _settings[1]);
            string resolution = peak > 0 ? (100.0 * fwhm / peak).ToString("F2") + " %" : "--";

            if (_index == _trace.X.Length)
            {
                End(String.Format("Final differential gain, FWHM channels, FWHM %: {0}, {1:F2} chs, {2}", _bestGain, fwhm, resolution));
                return;
            }

            _trace.Y[_index] = fwhm;
            if (_bestGain < 0 || fwhm < _trace.Y[Array.IndexOf(_trace.X, (double)_bestGain)])
                _bestGain = (int)_trace.X[_index];
            _log.AppendText(String.Format("Differential gain, FWHM channels, FWHM %: {0}, {1:F2} chs, {2}", _trace.X[_index], fwhm, resolution) + Environment.NewLine);
            double min = _trace.Y[0], max = _trace.Y[0];
            for (int i = 1; i <= _index; i++)
            {
                min = Math.Min(min, _trace.Y[i]);
                max = Math.Max(max, _trace.Y[i]);
            }
            double pad = Math.Max(1.0, (max - min) / 10.0);
            _plot.YAxis.Min = min - pad;
            _plot.YAxis.Max = max + pad;
            _plot.Refresh();

            _index++;
            if (_index < _trace.X.Length && !_stopped)
            {
                Step();
                return;
            }
            _index = _trace.X.Length;
            if (!_detector.Device.SetConfigurationSettingUInt8(_diffGainID, (byte)(CPGOptimizationForm.DIFFGAIN_MAX - _bestGain)))
                End("Set differential gain failed");
            else if (_stopped)
                End("Optimization stopped early by user, best differential gain: " + _bestGain);
            else
            {
                _log.AppendText("Optimization successful, acquiring final spectrum ... ");
                Acquire(_settings[3]);
            }
        }

        private void End(string message)
        {
            _log.AppendText(message + Environment.NewLine);
            _buttonOptimise.Enabled = true;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _detector.FinishedAcquisition -= new Detector.FinishedAcquisitionHandler(detector_FinishedAcquisition);
            _detector.Device.Stop(true);
            base.OnFormClosed(e);
        }
    }
}
