/*
 * Drives the running main window with a mix of simulated detectors. It checks that neutron and
 * dose detectors get their own graphs, thumbnails and dropdown entries, and that renamed
 * measurements are saved under the typed name but shown under their detector's. It also checks
 * that switching the active gamma detector carries the settings window along, and that repeats
 * save one row each. Each class shares one started window through its fixture, so whatever a test
 * changes stays for the next test unless it is put back. All window state is read and changed
 * through the fixture's Run, on the window's thread.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using SpectDB;
using Xunit;

namespace USBSpect.Tests
{
    /// <summary>
    /// The program with two gamma detectors (products 0 and 34), a neutron and a dose detector.
    /// </summary>
    public sealed class DetectorsFixture : MainWindowFixture
    {
        /// <summary>
        /// The string names each simulated detector in turn. The last argument leaves the licence
        /// tier as the program itself sets it.
        /// </summary>
        public DetectorsFixture() : base("gamma,gamma:34,neutron,dose", SampleSpe, false)
        {
        }
    }

    /// <summary>
    /// The program at the multi-device tier, raised in this process only, with a gamma and a
    /// dose detector.
    /// </summary>
    public sealed class MultiDeviceFixture : MainWindowFixture
    {
        public MultiDeviceFixture() : base("gamma,dose", SampleSpe, true)
        {
        }
    }

    /// <summary>
    /// Shares the "Database" collection with the other window and import tests, so xUnit runs them
    /// one at a time against the single database file.
    /// </summary>
    [Collection("Database")]
    public class DetectorTests : IClassFixture<DetectorsFixture>
    {
        private readonly DetectorsFixture _app;

        public DetectorTests(DetectorsFixture app)
        {
            _app = app;
        }

        private void Select(IMeasurementGraph graph)
        {
            // Sets the thumbnail panel's selection on the window's thread. The test then reads
            // back which graph the window made active.
            _app.Run(() => _app.Field<Controls.ThumbnailsFlowLayoutPanel>("flowLayoutPanelThumbnails").Selected = _app.Window.GetThumbnail(graph));
        }

        [Fact]
        public void NeutronAndDoseDetectorsBecomeActiveByTheirThumbnails()
        {
            Assert.True(_app.SerialConfirmed);
            NeutronGraph neutron = _app.Run(() => _app.Window.NeutronArray.Single(g => g.Detector != null));
            DoseGraph dose = _app.Run(() => _app.Window.DoseArray.Single(g => g.Detector != null));
            GammaGraph gamma = _app.Run(() => _app.Window.GammaArray.First(g => g.Detector != null));
            // Gamma is visited twice, before and after the neutron graph. This checks switching
            // back from another detector type as well as switching away.
            foreach (IMeasurementGraph graph in new IMeasurementGraph[] { gamma, neutron, gamma, dose })
            {
                Select(graph);
                Assert.Same(graph, _app.Run(() => _app.Window.ActiveMeasurementGraph));
            }
            // Any exception raised on the window's thread during the switches is recorded in
            // Messages by the fixture's handler.
            Assert.DoesNotContain(_app.Messages, m => m.Contains("Exception"));
        }

        [Fact]
        public void RenamedDetectorMeasurementsAreSavedUnderTheTypedNameAndShownUnderTheirDetectors()
        {
            GammaGraph gamma = _app.Run(() => _app.Window.GammaArray.First(g => g.Detector != null));
            NeutronGraph neutron = _app.Run(() => _app.Window.NeutronArray.Single(g => g.Detector != null));
            DoseGraph dose = _app.Run(() => _app.Window.DoseArray.Single(g => g.Detector != null));
            foreach (IMeasurementGraph graph in new IMeasurementGraph[] { gamma, neutron, dose })
            {
                // Made active first because the information and save handlers act on the active
                // measurement.
                _app.Run(() => _app.Window.changeActiveSpectrum(graph));
                // The information dialog is modal: the fixture types the name into it and presses OK.
                _app.RenameTo = "renamed " + graph.GetType().Name;
                _app.Handler("measurementInformationButton_Click");
                _app.Handler("saveMeasurementAsFileItem_Click");
                // On screen, each detector graph keeps its detector's name, whatever name its
                // measurement was saved under.
                Assert.Equal(_app.Run(() => graph.Detector.DisplayName), _app.Run(() => graph.Name));
            }
            // A fresh context reads what the saves wrote, using the ids the graphs were given when
            // they were saved.
            using (DBContext context = DB.CreateContext())
            {
                Assert.Equal("renamed GammaGraph", context.GetMeasurement(gamma.Spectrum.DBId).Name);
                Assert.Equal("renamed NeutronGraph", context.GetNeutronMeasurement(neutron.Measurement.DBId).Name);
                Assert.Equal("renamed DoseGraph", context.GetMeasurement(dose.Measurement.DBId).Name);
            }

            // The command-line file dropped once more: two files named alike, told apart on screen only.
            string name = _app.Run(() => _app.Window.GammaArray.Single(g => g.Detector == null).Spectrum.Name);
            _app.Run(() => MainWindowFixture.Invoke(_app.Window, "USBSpectrometer_DragDrop", null,
                new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { _app.SpeFile }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));
            GammaGraph[] files = _app.Run(() => _app.Window.GammaArray.Where(g => g.Detector == null).ToArray());
            try
            {
                // The window numbers the two like-named graphs " (1)" and " (2)", while both of
                // their spectra keep the file's own name.
                Assert.Equal(new[] { name + " (1)", name + " (2)" }, _app.Run(() => files.Select(g => g.Name).ToArray()));
                Assert.Equal(new[] { name, name }, _app.Run(() => files.Select(g => g.Spectrum.Name).ToArray()));
            }
            finally
            {
                _app.Run(() => _app.Window.RemoveGammaSpectrum(files.Last()));
            }
        }

        [Fact]
        public void ANeutronDetectorComesOutAsNeutron()
        {
            // Found by product id among the detectors that have a device. Single fails unless
            // exactly one detector matches.
            Detector neutron = _app.Run(() => DeviceMgr.Instance.DetectorsWithDevice.Single(d => d.DeviceProductID == 96));
            Assert.Equal(Spect.DotNet.DetectorType.Neutron, neutron.DeviceType.DetectorType);
            Assert.Contains(_app.Run(() => _app.Window.NeutronArray), g => g.Detector == neutron);
            Assert.IsType<Controls.NeutronThumbnail>(_app.Run(() => _app.Window.GetThumbnail(_app.Window.NeutronArray.Single(g => g.Detector == neutron))));
            // Each item in the neutron dropdown carries its detector in Tag.
            Assert.Contains(_app.Run(() => _app.Field<RibbonComboBox>("activeNeutronDropdown").Items.Cast<RibbonItem>().Select(i => i.Tag)), t => t == neutron);
        }

        [Fact]
        public void SwitchingTheActiveGammaDetectorMovesThePanelAndTheSettingsWindowAndApplyWritesToIt()
        {
            // The dropdown lists the fixture's two gamma detectors, so the item whose Tag is not
            // the shown detector is the other one.
            RibbonComboBox dropdown = _app.Field<RibbonComboBox>("activeGammaDropdown");
            GammaGraph graph = _app.Run(() => _app.Window.GammaArray.Single(g => g.Detector != null));
            Detector shown = _app.Run(() => graph.Detector);
            RibbonItem other = _app.Run(() => dropdown.Items.Cast<RibbonItem>().Single(i => i.Tag != shown));
            Detector next = (Detector)other.Tag;
            // Fetched through the window manager so the test reads the same instance the window
            // uses.
            DetectorSettingsForm window = _app.Run(() => WindowMgr.Instance.GetWindow<DetectorSettingsForm>(WindowMgr.WindowID.DetectorSettings));
            // The distinct gains, 17 and 42, show which detector the settings window is
            // displaying.
            _app.Run(() => { _app.Window.changeActiveSpectrum(graph); shown.Gain = 17; next.Gain = 42; });

            // Selecting the other item is the change under test; everything below reads what
            // followed from it.
            _app.Run(() => dropdown.SelectedItem = other);

            Assert.Same(next, _app.Run(() => graph.Detector));
            Assert.Equal(next.DisplayName, _app.Run(() => graph.Spectrum.Name));
            Label serial = WindowTests.Field<Label>(_app.Field<Controls.DetectorInformationPanel>("detectorInformationPanel"), "serialNumberLabel");
            Assert.Equal(next.SerialNumber, _app.Run(() => serial.Text));
            NumericUpDown gain = WindowTests.Field<NumericUpDown>(window, "gainNumeric");
            // 42 here means the settings window followed the switch to the next detector.
            Assert.Equal(42, _app.Run(() => gain.Value));
            _app.Run(() =>
            {
                gain.Value = 50;
                WindowTests.Click(window, "applyButton_Click");
            });
            using (DBContext context = DB.CreateContext())
            {
                // Apply writes 50 to the next detector's row only; the previous detector's row
                // keeps its own gain.
                Assert.Equal(50, context.GetDetector(next.DBId).Gain);
                Assert.NotEqual(50, context.GetDetector(shown.DBId).Gain);
            }
        }

        [Fact]
        public void NeutronAndDoseRepeatsAreEachSavedInTheirOwnRowWithTheirFinalData()
        {
            NeutronGraph neutron = _app.Run(() => _app.Window.NeutronArray.Single(g => g.Detector != null));
            DoseGraph dose = _app.Run(() => _app.Window.DoseArray.Single(g => g.Detector != null));
            _app.Run(() =>
            {
                // Each repeat lasts one second, there are three repeats, names start with "nd",
                // and each repeat is cleared before it starts.
                _app.Field<RibbonNumericBox>("liveTimeNumeric").Value = 1;
                _app.Field<RibbonNumericBox>("repeatsNumeric").Value = 3;
                _app.Field<RibbonTextBox>("repeatsPrefixText").Text = "nd";
                _app.Field<RibbonCheckBox>("clearRepeatsCheck").Checked = true;
            });
            _app.Handler("buttonAcquire_Click");
            DBNeutronMeasurement[] neutrons = null;
            DBMeasurement[] doses = null;
            // Polls the database every 100 ms for up to 30 s. It stops once there are three rows
            // of each kind and both devices have stopped acquiring.
            Assert.True(_app.WaitFor(() =>
            {
                using (DBContext db = DB.CreateContext())
                {
                    neutrons = db.NeutronMeasurements.ToList().Where(m => m.Name.StartsWith("nd_")).OrderBy(m => m.Name).ToArray();
                    // Dose rows are also picked by the dose detector's id, because dose and gamma
                    // measurements share the Measurements table.
                    doses = db.Measurements.ToList().Where(m => m.Name != null && m.Name.StartsWith("nd_") && m.DetectorID == dose.Detector.DBId).OrderBy(m => m.Name).ToArray();
                }
                return neutrons.Length == 3 && doses.Length == 3 && !_app.Run(() => neutron.Detector.Device.IsAcquiring || dose.Detector.Device.IsAcquiring);
            }), "saved: " + string.Join(", ", neutrons.Select(m => m.Name)) + " / " + string.Join(", ", doses.Select(m => m.Name)));
            // Put back to one so later tests on this shared window run a single acquisition.
            _app.Run(() => _app.Field<RibbonNumericBox>("repeatsNumeric").Value = 1);
            Assert.Equal(new[] { "nd_1", "nd_2", "nd_3" }, neutrons.Select(m => m.Name));
            Assert.Equal(new[] { "nd_1", "nd_2", "nd_3" }, doses.Select(m => m.Name));
            // The last repeat stays on screen: its rows hold what the detectors gave at the end.
            Assert.Equal(_app.Run(() => neutron.Measurement.MeasuredCounts), neutrons[2].MeasuredCounts);
            // The dose rate is compared to three decimal places.
            Assert.Equal(_app.Run(() => (double)dose.Measurement.DoseRate), doses[2].TotalDoseRate, 3);
        }
    }

    [Collection("Database")]
    public class MultiDeviceTests : IClassFixture<MultiDeviceFixture>
    {
        private readonly MultiDeviceFixture _app;

        public MultiDeviceTests(MultiDeviceFixture app)
        {
            _app = app;
        }

        [Fact]
        public void ADoseDetectorGetsItsGraphAndThumbnail()
        {
            // Found by device type. Single fails unless exactly one dose detector is attached, as
            // the fixture's "gamma,dose" gives.
            Detector dose = _app.Run(() => DeviceMgr.Instance.DetectorsWithDevice.Single(d => d.DeviceType.DetectorType == Spect.DotNet.DetectorType.Dose));
            DoseGraph graph = _app.Run(() => _app.Window.DoseArray.Single(g => g.Detector == dose));
            Assert.IsType<Controls.DoseThumbnail>(_app.Run(() => _app.Window.GetThumbnail(graph)));
        }
    }
}
