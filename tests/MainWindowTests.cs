/*
 * Starts the real main window once per test class, on its own STA thread, with simulated detectors
 * and a command-line .spe file. Tests drive it from the test thread through Invoke, through
 * reflection on private fields, and by calling its event handlers directly. A timer on the
 * window's thread answers the dialogs the program raises, and keeps the text of any unexpected
 * modal box in Messages. The fixture sets aside any existing database, copies in a fresh default
 * one, and restores everything when disposed. Each test class shares one window, so state left by
 * one test is seen by the next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using USBSpect.Model;
using Xunit;

namespace USBSpect.Tests
{
    /// <summary>
    /// Starts the main window once, the way Program.Main does (new USBSpectrometer(args), then
    /// Application.Run on its own thread), with two simulated gamma detectors (at this tier the
    /// second is not the active one; or the detectors a derived fixture names) and a .spe file on
    /// the command line. A timer on the window's thread confirms the serial entry form, a serial
    /// number for each detector, and answers message boxes, recording their text.
    /// </summary>
    public class MainWindowFixture : IDisposable
    {
        /// <summary>
        /// The database file the program opens at start. The fixture replaces it for the run and
        /// restores any earlier file on dispose.
        /// </summary>
        private static readonly string DBFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bellevex", "BellevexDB.mdf");
        private readonly Thread _ui;
        /// <summary>
        /// A unique name, so a file left behind by an earlier run cannot clash with it.
        /// </summary>
        public readonly string SpeFile = Path.Combine(Path.GetTempPath(), "cmdline" + Guid.NewGuid().ToString("N") + ".spe");
        /// <summary>
        /// Written on the window's thread, by its exception handler and dialog timer. Read on the
        /// test thread to build assertion messages.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Assigned on the window's thread before Application.Run. The constructor's wait for Shown
        /// ensures it is set before any test reads it.
        /// </summary>
        public USBSpectrometer Window;
        /// <summary>
        /// Set once the dialog timer has filled in and confirmed the serial entry form.
        /// </summary>
        public bool SerialConfirmed;
        /// <summary>
        /// When set, the next "Load Measurement" dialog receives this file name and is opened. The
        /// timer clears the field after that one use.
        /// </summary>
        public string OpenFileName;
        /// <summary>
        /// When set, the next measurement information dialog gets this name and is confirmed. The
        /// timer clears the field after that one use.
        /// </summary>
        public string RenameTo;

        private readonly bool _premium;

        /// <summary>1024 channels of one count, 313 at channel 300.</summary>
        protected static readonly string SampleSpe = "$SPEC_ID:\nsample\n$DATE_MEA:\n05/17/2024 09:30:15\n$MEAS_TIM:\n95 100\n$DATA:\n0 1023\n"
            + string.Join("\n", Enumerable.Range(0, 1024).Select(i => i == 300 ? 313 : 1)) + "\n$ENDRECORD:\n";

        /// <summary>
        /// The default fixture: two gamma detectors and the sample file, at the program's own
        /// licence tier.
        /// </summary>
        public MainWindowFixture() : this("gamma,gamma", SampleSpe, false)
        {
        }

        /// <param name="detectors">The simulated detectors that attach.</param>
        /// <param name="spe">The .spe file given on the command line.</param>
        /// <param name="premium">The premium jobs are tried behind the licence check: the tier is
        /// raised in this test process only, right after the program's own check (LicenceManager.Init).</param>
        protected MainWindowFixture(string detectors, string spe, bool premium)
        {
            _premium = premium;
            // Set before the window is created, so the program attaches exactly these simulated
            // detectors as it starts.
            Environment.SetEnvironmentVariable("USBSPECT_SIM_DETECTORS", detectors);
            File.WriteAllText(SpeFile, spe);
            // Started before the window exists, so the watcher is already running when the
            // program's licence check happens.
            if (premium)
                RaiseTierAfterLicenceCheck();
            // The program keeps its database in the machine's common data folder; one left by an
            // earlier start is set aside and put back afterwards.
            if (File.Exists(DBFile))
                File.Move(DBFile, DBFile + ".keep");
            // Mono's file dialog hangs when the folder it remembers (~/.mono/mwf_config) is gone, as
            // the temporary folders of an earlier run are.
            string dialogMemory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mono", "mwf_config");
            if (File.Exists(dialogMemory))
                File.Delete(dialogMemory);
            // The first start copies DefaultDB.mdf from beside the program; here the program is
            // the test host, so the copy is made for it.
            Directory.CreateDirectory(Path.GetDirectoryName(DBFile));
            // File.Copy does not overwrite, so this relies on the move above having freed the
            // path.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DefaultDB.mdf"), DBFile);

            // Signalled by the window's Shown event, so the test thread waits until the window has
            // actually appeared.
            var shown = new ManualResetEventSlim();
            _ui = new Thread(() =>
            {
                // Exceptions on the window's thread are recorded instead of ending the run, and
                // they appear in failing assertions' messages.
                Application.ThreadException += (s, e) => Messages.Add(e.Exception.ToString());
                // Created on the window's thread before Application.Run, so its ticks, every 200
                // ms, run on the thread that owns the dialogs it answers.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) => AnswerDialogs();
                timer.Start();
                // Created on this thread, so the window and every form it opens belong to it.
                Window = new USBSpectrometer(new[] { SpeFile });
                Window.Shown += (s, e) => shown.Set();

                Application.Run(Window);
            });
            // Windows Forms needs a single-threaded apartment for its dialogs, clipboard and
            // drag-and-drop.
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.Start();
            // Allows up to 90 s for the first show. On timeout, the messages recorded so far are
            // included in the failure.
            Assert.True(shown.Wait(TimeSpan.FromSeconds(90)), "the main window was not shown: " + string.Join(" | ", Messages));
            // Invoke needs a created handle, and every Run below depends on it.
            Assert.True(WaitFor(() => Window.IsHandleCreated), "no handle: " + Window.IsDisposed + " " + Window.Text + " " + string.Join(" | ", Messages) + " " + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)));
            // Tests expect at least one gamma graph bound to a detector, so the wait ends only
            // once one has attached.
            Assert.True(WaitFor(() => Run(() => Window.GammaArray.Any(g => g.Detector != null))), "no detector graph: " + string.Join(" | ", Messages));
        }

        /// <summary>
        /// A reflection handle on the licence manager's private product variant field, used both to
        /// raise the tier and to restore it.
        /// </summary>
        private static FieldInfo Variant
        {
            get { return typeof(LicenceManager).GetField("_productVariant", BindingFlags.Instance | BindingFlags.NonPublic); }
        }

        private static void RaiseTierAfterLicenceCheck()
        {
            LicenceManager licence = LicenceManager.Instance;
            // Set to a value other than KSpect first. This makes the watcher below wait for the
            // program's own check to write KSpect, instead of acting at once.
            Variant.SetValue(licence, ProductVariants.MultispectEDF);
            new Thread(() =>
            {
                // Checks every millisecond. As a background thread, it does not keep the process
                // alive if the check never happens.
                while ((ProductVariants)Variant.GetValue(licence) != ProductVariants.KSpect)
                    Thread.Sleep(1);
                // Once the check has written KSpect, the premium flags are switched on and the
                // variant is moved off KSpect again for the rest of the run.
                licence.AllowMultispect = licence.AllowMultispectAnalysis = licence.AllowMultispectAnalysisPremium = true;
                Variant.SetValue(licence, ProductVariants.MultispectEDF);
            }) { IsBackground = true }.Start();
        }

        private void AnswerDialogs()
        {
            // Only the forms of this thread: other tests' windows live on theirs.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList())
            {
                // The serial form may exist before it is shown, so only a visible one is filled
                // in.
                if (form is SerialEntryForm && form.Visible)
                {
                    int n = 0;
                    foreach (ComboBox serial in Descendants(form).OfType<ComboBox>())
                        serial.Text = "SIM-" + (++n).ToString("0000");
                    SerialConfirmed = true;
                    // Calls the form's OK handler directly, with a null sender.
                    Invoke(form, "buttonOkay_Click", null, EventArgs.Empty);
                }
                else if (OpenFileName != null && form.Text == "Load Measurement")
                {
                    // The file dialog's file name box, then its Open button.
                    Descendants(form).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = OpenFileName;
                    // Cleared once typed, so later "Load Measurement" dialogs are not answered by
                    // this branch.
                    OpenFileName = null;
                    ((Button)form.AcceptButton).PerformClick();
                }
                else if (RenameTo != null && form is MeasurementInformationForm && form.Visible)
                {
                    // The name typed into the information dialog, then its OK button.
                    form.Controls.Find("nameText", true).Single().Text = RenameTo;
                    // Cleared after use, so the next information dialog falls to the last branch,
                    // which records it and closes it.
                    RenameTo = null;
                    ((Button)form.Controls.Find("okButton", true).Single()).PerformClick();
                }
                else if (form.GetType().Name != "USBSpectrometer" && form.Modal)
                {
                    // Records the text of the form's top-level controls and its title, so a
                    // failing test can show what the program asked.
                    Messages.Add(string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)) + " " + form.Text);
                    // Closing the form cancels the dialog; this is how every unexpected prompt is
                    // answered.
                    form.Close();
                }
            }
        }

        public static IEnumerable<Control> Descendants(Control c)
        {
            // Depth-first through the whole control tree, listing each control before its
            // children.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));
        }

        public T Run<T>(Func<T> f)
        {
            // Runs on the window's thread and blocks until done. An exception raised there is
            // rethrown here, on the test thread.
            return (T)Window.Invoke(f);
        }

        public void Run(Action a)
        {
            Window.Invoke(a);
        }

        public bool WaitFor(Func<bool> condition, int seconds = 30)
        {
            // Polls every 100 ms. The condition is tried at least once, so a condition that is
            // already true returns at once.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        public static object Invoke(object target, string method, params object[] args)
        {
            // Finds a public or private instance method by name. Handler uses it to call event
            // handlers with a null sender and empty event arguments.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        public T Field<T>(string name)
        {
            // Looks only at fields declared on the window's own class.
            return (T)typeof(USBSpectrometer).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Window);
        }

        public void Handler(string name)
        {
            Run(() => Invoke(Window, name, null, EventArgs.Empty));
        }

        public void Dispose()
        {
            // Closing goes through Invoke, which needs the handle; a window without a handle is
            // not closed here.
            if (Window.IsHandleCreated)
                Run(() => Window.Close());
            // A close the answered prompts cancelled still ends the window's thread, and its
            // dialog-answering timer with it, before other tests open their dialogs.
            if (!Window.IsDisposed)
                Run(() => Application.ExitThread());
            // Waits up to 30 s for the window's thread to end.
            _ui.Join(TimeSpan.FromSeconds(30));
            // The device manager goes with the program's process; here the next test starts anew.
            typeof(DeviceMgr).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // Lowers the tier that the constructor raised, so classes that expect the lowest tier
            // see it.
            if (_premium)
            {
                LicenceManager licence = LicenceManager.Instance;
                licence.AllowMultispect = licence.AllowMultispectAnalysis = licence.AllowMultispectAnalysisPremium = false;
                Variant.SetValue(licence, ProductVariants.KSpect);
            }
            File.Delete(SpeFile);
            // The test's database is deleted, and the one set aside at start, if any, is moved
            // back.
            File.Delete(DBFile);
            if (File.Exists(DBFile + ".keep"))
                File.Move(DBFile + ".keep", DBFile);
        }
    }

    /// <summary>
    /// These tests run one at a time on one shared window. Several first set the active graph, live
    /// time or repeat count, because an earlier test may have changed them.
    /// </summary>
    [Collection("Database")]
    public class MainWindowTests : IClassFixture<MainWindowFixture>
    {
        private readonly MainWindowFixture _app;

        public MainWindowTests(MainWindowFixture app)
        {
            _app = app;
        }

        private GammaGraph DetectorGraph
        {
            // The first gamma graph bound to a detector, as opposed to the file graph, whose
            // Detector is null.
            get { return _app.Run(() => _app.Window.GammaArray.First(g => g.Detector != null)); }
        }

        [Fact]
        public void AcquisitionFromTheAcquireButtonRunsToItsPreset()
        {
            // The serial form is answered while the window starts, so this flag is already set
            // when the test begins.
            Assert.True(_app.SerialConfirmed);
            GammaGraph graph = DetectorGraph;
            _app.Run(() =>
            {
                _app.Window.ActiveMeasurementGraph = graph;
                // Made active and cleared, so the live-time and count checks see only this
                // acquisition's data.
                _app.Window.clearSpectrum(graph, true);
                _app.Field<C1.Win.C1Ribbon.RibbonNumericBox>("liveTimeNumeric").Value = 2;
            });
            _app.Handler("buttonAcquire_Click");
            // Two waits: the device must first report that it is acquiring, then stop by itself at
            // the 2 s preset.
            Assert.True(_app.WaitFor(() => _app.Run(() => graph.Detector.Device.IsAcquiring)), "acquisition did not start");
            Assert.True(_app.WaitFor(() => !_app.Run(() => graph.Detector.Device.IsAcquiring)), "acquisition did not stop at its preset");
            // The window takes the detector's last data on its next update.
            Assert.True(_app.WaitFor(() => _app.Run(() => graph.Spectrum.LiveTime) >= 2, 10), "live time " + _app.Run(() => graph.Spectrum.LiveTime));
            _app.Run(() =>
            {
                Assert.True(graph.Spectrum.Counts.Sum() > 0);
                // The 2 s preset, with up to one more second allowed.
                Assert.InRange(graph.Spectrum.LiveTime, 2.0, 3.0);
                // The device's thousandths are kept: the real time is the live time and the dead time.
                Assert.True(graph.Spectrum.RealTime > graph.Spectrum.LiveTime, graph.Spectrum.RealTime + " " + graph.Spectrum.LiveTime);
                // A single acquisition ends with its data unsaved.
                Assert.False(graph.Saved);
            });
        }

        [Fact]
        public void ALiveTimeTypedInTheRibbonAndLeftWithTabStopsTheAcquisition()
        {
            GammaGraph graph = DetectorGraph;
            C1.Win.C1Ribbon.RibbonNumericBox liveTime = _app.Run(() => _app.Field<C1.Win.C1Ribbon.RibbonNumericBox>("liveTimeNumeric"));
            _app.Run(() =>
            {
                _app.Window.ActiveMeasurementGraph = graph;
                _app.Window.clearSpectrum(graph, true);
                // Starts from 0, so a live time of 1 can only come from the edit below.
                liveTime.Value = 0;
                // The ribbon box is drawn by a NumericUpDown in a tool strip host whose Tag points
                // back at the ribbon box. Typing goes into its inner TextBox.
                NumericUpDown box = (NumericUpDown)MainWindowFixture.Descendants(_app.Window).OfType<ToolStrip>()
                    .SelectMany(s => s.Items.OfType<ToolStripControlHost>()).Single(h => h.Tag == liveTime).Control;
                TextBox edit = box.Controls.OfType<TextBox>().Single();
                box.Focus();
                edit.Text = "1";
                // A Tab key preview on the edit acts as leaving the box with Tab, which must
                // commit the typed text to the ribbon's value.
                MainWindowFixture.Invoke(edit, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Tab));
            });
            Assert.Equal(1, _app.Run(() => liveTime.Value));
            _app.Handler("buttonAcquire_Click");
            Assert.True(_app.WaitFor(() => _app.Run(() => graph.Detector.Device.IsAcquiring)), "acquisition did not start");
            Assert.True(_app.WaitFor(() => !_app.Run(() => graph.Detector.Device.IsAcquiring), 10), "acquisition did not stop at the typed time");
            // Rounded to two places, the live time must equal the typed 1 s.
            Assert.True(_app.WaitFor(() => Math.Round(_app.Run(() => graph.Spectrum.LiveTime), 2) == 1.0, 5), "live time " + _app.Run(() => graph.Spectrum.LiveTime));
        }

        [Fact]
        public void OnlyTheActiveGammaDetectorAcquires()
        {
            GammaGraph graph = DetectorGraph;
            // Single picks the other of the fixture's two gamma detectors.
            Detector other = _app.Run(() => DeviceMgr.Instance.DetectorsWithDevice.Single(d => d != graph.Detector));
            _app.Run(() => _app.Field<C1.Win.C1Ribbon.RibbonNumericBox>("liveTimeNumeric").Value = 1);
            _app.Handler("buttonAcquire_Click");
            Assert.True(_app.WaitFor(() => _app.Run(() => graph.Detector.Device.IsAcquiring)), "acquisition did not start");
            // Read while the active detector is acquiring, so starting both would show up here.
            Assert.False(_app.Run(() => other.Device.IsAcquiring));
            Assert.True(_app.WaitFor(() => !_app.Run(() => graph.Detector.Device.IsAcquiring), 10), "acquisition did not stop");
        }

        [Fact]
        public void RepeatsClearedFirstAreSavedUnderTheirPrefixWithTheirFinalData()
        {
            GammaGraph graph = DetectorGraph;
            _app.Run(() =>
            {
                _app.Window.ActiveMeasurementGraph = graph;
                _app.Window.clearSpectrum(graph, true);
                _app.Field<C1.Win.C1Ribbon.RibbonNumericBox>("liveTimeNumeric").Value = 1;
                // Three repeats of 1 s each, named with the "repeat" prefix and cleared before
                // each starts.
                _app.Field<C1.Win.C1Ribbon.RibbonNumericBox>("repeatsNumeric").Value = 3;
                _app.Field<C1.Win.C1Ribbon.RibbonTextBox>("repeatsPrefixText").Text = "repeat";
                _app.Field<C1.Win.C1Ribbon.RibbonCheckBox>("clearRepeatsCheck").Checked = true;
            });
            _app.Handler("buttonAcquire_Click");
            List<SpectDB.DBMeasurement> saved = null;
            Assert.True(_app.WaitFor(() =>
            {
                using (SpectDB.DBContext db = SpectDB.DB.CreateContext())
                    saved = db.Measurements.ToList().Where(m => m.Name != null && m.Name.StartsWith("repeat_")).OrderBy(m => m.Name).ToList();
                return saved.Count == 3 && !_app.Run(() => graph.Detector.Device.IsAcquiring);
            }), "saved: " + string.Join(", ", saved.Select(m => m.Name)) + " " + string.Join(" | ", _app.Messages));
            // Put back to one so later tests run a single acquisition.
            _app.Run(() => _app.Field<C1.Win.C1Ribbon.RibbonNumericBox>("repeatsNumeric").Value = 1);
            Assert.Equal(new[] { "repeat_1", "repeat_2", "repeat_3" }, saved.Select(m => m.Name));
            // Each repeat ran to its 1 s preset, compared to two decimal places.
            Assert.All(saved, m => Assert.Equal(1.0, m.LiveTime, 2));
            // The last repeat stays on screen: what was saved is all the detector counted.
            Assert.Equal(_app.Run(() => graph.Spectrum.Counts.Sum()), saved[2].Counts.Sum());
            // The display's next pass leaves it saved: Exit does not ask to save it again.
            _app.Handler("timerUpdate1_Tick");
            Assert.True(_app.Run(() => graph.Saved));
        }

        [Fact]
        public void TheDetectorSpectrumTakesTheDetectorsLLDForItsReportAndSave()
        {
            // The simulated detector's LLD (30 channels) is read into the detector as it attaches.
            GammaGraph graph = DetectorGraph;
            // The spectrum must carry the same LLD, 30, that the detector read as it attached.
            Assert.Equal(30, _app.Run(() => graph.Detector.LLD));
            Assert.Equal(30, _app.Run(() => graph.Spectrum.DetectorLLD));
        }

        [Fact]
        public void TheCommandLineSpectrumOpensAsAThumbnail()
        {
            string name = Path.GetFileName(_app.SpeFile);
            // 1023 channels of one count plus 313 at channel 300 make 1336, which picks out the
            // command-line file's graph.
            Assert.True(_app.Run(() => _app.Window.GammaArray.Any(g => g.Detector == null && g.Spectrum.Counts.Sum() == 313 + 1023)));
            // At least two thumbnails: one for the detector graph and one for the file graph.
            Assert.True(_app.Run(() => _app.Field<Controls.ThumbnailsFlowLayoutPanel>("flowLayoutPanelThumbnails").Controls.Count) >= 2);
        }

        [Fact]
        public void EnergyAxisAndZoomChangeThePlotRange()
        {
            SpectrumPlot plot = _app.Run(() => _app.Field<SpectrumPlot>("spectrumPlot1"));
            _app.Run(() => _app.Window.ActiveMeasurementGraph = DetectorGraph);
            _app.Handler("zoomResetButton_Click");
            // The full width after a reset is the reference. A zoom-in must narrow it, and a
            // second reset must restore it exactly.
            int full = _app.Run(() => plot.XAxis.Max - plot.XAxis.Min);
            _app.Handler("zoomInButton_Click");
            Assert.True(_app.Run(() => plot.XAxis.Max - plot.XAxis.Min) < full);
            _app.Handler("zoomResetButton_Click");
            Assert.Equal(full, _app.Run(() => plot.XAxis.Max - plot.XAxis.Min));
        }

        [Fact]
        public void AFunctionKeyActsOnceOnThePlotAndOnARibbonControl()
        {
            SpectrumPlot plot = _app.Run(() => _app.Field<SpectrumPlot>("spectrumPlot1"));
            // The first NumericUpDown inside the ribbon bar, a control that handles keys itself.
            Control ribbonBox = _app.Run(() => MainWindowFixture.Descendants(_app.Field<Control>("ribbonBar")).OfType<NumericUpDown>().First());
            _app.Run(() => _app.Window.ActiveMeasurementGraph = DetectorGraph);
            _app.Handler("zoomResetButton_Click");
            _app.Handler("zoomInButton_Click");
            _app.Handler("zoomInButton_Click");
            // The width after two zoom-in steps. The two F4 presses below must produce exactly
            // this, one step each.
            int twoSteps = _app.Run(() => plot.XAxis.Max - plot.XAxis.Min);
            _app.Handler("zoomResetButton_Click");
            // F4 on the focused plot, then on a focused ribbon box (0x100: the key-down message
            // Windows Forms hands the focused control): two zoom steps in all.
            foreach (Control focused in new[] { plot, ribbonBox })
                _app.Run(() =>
                {
                    focused.Focus();
                    var keyDown = Message.Create(focused.Handle, 0x100, (IntPtr)Keys.F4, IntPtr.Zero);
                    // WndProc is protected, so it is called by reflection; this is the path a
                    // key-down takes into the focused control.
                    typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(focused, new object[] { keyDown });
                });
            Assert.Equal(twoSteps, _app.Run(() => plot.XAxis.Max - plot.XAxis.Min));
        }

        [Fact]
        public void AnRoiDefinedFromTheRibbonReportsItsCountsInTheRoiPanel()
        {
            GammaGraph file = _app.Run(() => _app.Window.GammaArray.First(g => g.Detector == null));
            // The file graph has known counts: 1 per channel, with 313 at channel 300.
            _app.Run(() => { _app.Window.changeActiveSpectrum(file); _app.Window.MainCursorIndex = 290; });
            // The same button sets the ROI start on its first press and the end on its second.
            _app.Handler("roiStartOrEndButton_Click");
            _app.Run(() => _app.Window.MainCursorIndex = 310);
            _app.Handler("roiStartOrEndButton_Click");
            _app.Run(() => _app.Window.MainCursorIndex = 300);
            // Channels 290 to 310 inclusive are 21 channels: 20 at 1 count plus 313, making the
            // 333 expected.
            Label counts = _app.Run(() => (Label)typeof(Controls.ROIInformationPanel).GetField("labelIntegralCnts", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(_app.Field<Controls.ROIInformationPanel>("roiInformationPanel")));
            // Channels 290 to 310: the 313-count peak over 1 count a channel.
            Assert.True(_app.WaitFor(() => _app.Run(() => counts.Text.Trim()) == "333", 10), "ROI counts " + _app.Run(() => counts.Text));
        }

        [Fact]
        public void AMeasurementSavedToTheDatabaseReopensFromTheMeasurementDatabase()
        {
            GammaGraph file = _app.Run(() => _app.Window.GammaArray.First(g => g.Detector == null));
            _app.Run(() => _app.Window.changeActiveSpectrum(file));
            // Saving must give the spectrum a database id above zero and mark the graph saved.
            _app.Handler("saveMeasurementFileItem_Click");
            long id = _app.Run(() => file.Spectrum.DBId);
            Assert.True(_app.Run(() => file.Saved) && id > 0);
            // After closing all files the graph is gone, so the reload below must come from the
            // database. It leaves a file graph open again for later tests.
            _app.Handler("closeAllFilesToolButton_Click");
            Assert.DoesNotContain(file, _app.Run(() => _app.Window.GammaArray));
            // What the measurement database window's Open does for the selected row.
            _app.Run(() =>
            {
                using (SpectDB.DBContext db = SpectDB.DB.CreateContext())
                    _app.Window.LoadGammaSpectrumFromDB(db, db.GetMeasurement(id));
            });
            // The same 1336 total, now on the graph whose spectrum has the saved id.
            Assert.True(_app.Run(() => _app.Window.GammaArray.Any(g => g.Spectrum.DBId == id && g.Spectrum.Counts.Sum() == 313 + 1023)));
        }

        [Fact]
        public void AFileOpenedByTheDialogOrDroppedOnTheWindowKeepsItsOwnName()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string opened = Path.Combine(dir, "opened.spe"), dropped = Path.Combine(dir, "dropped.spe");
            File.Copy(_app.SpeFile, opened);
            File.Copy(_app.SpeFile, dropped);
            // The dialog timer types this name into the Load Measurement dialog and presses Open.
            _app.OpenFileName = opened;
            _app.Handler("openFileFileItem_Click");
            _app.Run(() => MainWindowFixture.Invoke(_app.Window, "USBSpectrometer_DragDrop", null,
                new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { dropped }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));
            // Read before the folder is deleted. Each graph is named after its file, without the
            // extension.
            List<string> names = _app.Run(() => _app.Window.GammaArray.Select(g => g.Name).ToList());
            Directory.Delete(dir, true);
            Assert.Contains("opened", names);
            Assert.Contains("dropped", names);
        }

        [Fact]
        public void ThePrintedPageShowsTheWindowWithItsSpectrumPlot()
        {
            GammaGraph file = _app.Run(() => _app.Window.GammaArray.First(g => g.Detector == null));
            _app.Run(() => _app.Window.changeActiveSpectrum(file));
            SpectrumPlot plot = _app.Run(() => _app.Field<SpectrumPlot>("spectrumPlot1"));
            Rectangle plotArea = _app.Run(() => new Rectangle(_app.Window.PointToClient(plot.PointToScreen(Point.Empty)), plot.Size));
            Size client = _app.Run(() => _app.Window.ClientSize);
            int trace = _app.Run(() => file.Trace.LinePen.Color.ToArgb());
            // Margins twice the window's size: the page shows the window twice as large.
            Rectangle margins = new Rectangle(40, 30, client.Width * 2, client.Height * 2);
            // 40 and 30 more on the right and bottom leave white space around the drawing area.
            // For example, an 800 by 600 client gives a 1600 by 1200 area on a 1680 by 1260 page.
            using (Bitmap page = new Bitmap(margins.Right + 40, margins.Bottom + 30))
            {
                _app.Run(() =>
                {
                    using (Graphics g = Graphics.FromImage(page))
                    {
                        g.Clear(Color.White);
                        // Nearest-neighbour scaling copies pixels without blending, so the trace
                        // keeps its exact colour on the page.
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                        // What Print Preview and Print draw for a page.
                        MainWindowFixture.Invoke(_app.Window, "spectrumPlotDocument_PrintPage", null,
                            new System.Drawing.Printing.PrintPageEventArgs(g, margins, new Rectangle(Point.Empty, page.Size), null));
                    }
                });
                int white = Color.White.ToArgb();
                // Just outside the top-left corner must be white and just inside must be drawn.
                // The same check at the bottom-right shows the drawing fills the area and stops at
                // its edge.
                Assert.Equal(white, page.GetPixel(margins.Left - 1, margins.Top - 1).ToArgb());
                Assert.NotEqual(white, page.GetPixel(margins.Left + 1, margins.Top + 1).ToArgb());
                Assert.NotEqual(white, page.GetPixel(margins.Right - 2, margins.Bottom - 2).ToArgb());
                Assert.Equal(white, page.GetPixel(margins.Right + 1, margins.Bottom + 1).ToArgb());
                bool traceShown = false;
                // Maps each pixel of the plot's area, in window coordinates, to the page at twice
                // the size from the margin corner. One pixel in the trace's colour is enough to
                // pass.
                for (int x = plotArea.Left; x < plotArea.Right && !traceShown; x++)
                    for (int y = plotArea.Top; y < plotArea.Bottom && !traceShown; y++)
                        traceShown = page.GetPixel(margins.X + 2 * x, margins.Y + 2 * y).ToArgb() == trace;
                Assert.True(traceShown, "no trace in the plot on the page");
            }
        }

        [Fact]
        public void TheEnergyCalibrationPageOpensOnAnUncalibratedSpectrum()
        {
            GammaGraph file = _app.Run(() => _app.Window.GammaArray.First(g => g.Detector == null));
            _app.Run(() => _app.Window.changeActiveSpectrum(file));
            _app.Handler("energyCalibrationButton_Click");
            DetectorSettingsForm window = _app.Run(() => WindowMgr.Instance.GetWindow<DetectorSettingsForm>(WindowMgr.WindowID.DetectorSettings));
            try
            {
                // The chart draws the fitted curve of the spectrum's (no) calibration points.
                Control chart = WindowTests.Field<Control>(WindowTests.Field<Controls.CalibrationControl>(window, "calibrationControl"), "xyPlotCalibration");
                // Drawing to a bitmap runs the chart's painting on an uncalibrated spectrum; an
                // exception there fails the test through Run.
                _app.Run(() => chart.DrawToBitmap(new System.Drawing.Bitmap(chart.Width, chart.Height), chart.ClientRectangle));
                Assert.True(_app.Run(() => window.Visible));
            }
            finally
            {
                // Hidden rather than closed, because the window manager keeps the window for later
                // use.
                _app.Run(() => window.Hide());
            }
        }

        [Fact]
        public void ActivityAnalysisOfTheFileSpectrumRunsWithoutADetector()
        {
            GammaGraph file = _app.Run(() => _app.Window.GammaArray.First(g => g.Detector == null));
            // Behind the licence check: the graph gets the config the premium tier gives a file.
            _app.Run(() => file.ActivityAnalysisConfig = new ActivityAnalysisConfig());
            try
            {
                // PerformAnalysis must return true for a file graph that has no detector.
                Assert.True(_app.Run(() => ActivityAnalysisManager.Instance.PerformAnalysis(file)));
            }
            finally
            {
                // Cleared again so the shared file graph goes back to the lowest tier's state.
                _app.Run(() => file.ActivityAnalysisConfig = null);
            }
        }

        [Fact]
        public void TheLibraryImportedAtTheFirstStartKeepsItsCategoriesAndEfficiencyRows()
        {
            Model.MSRadiationSource cs137 = RadiationSourceDB.Instance.RadiationSources.Single(rs => rs.Name == "Cs-137");
            Assert.False(cs137.Uncategorised);
            // Sorted by name, so the order in the database does not matter.
            Assert.Equal(new[] { "Calibration", "Fission Product" }, RadiationSourceDB.Instance.GetCategoriesInRadiatonSource(cs137).Select(c => c.Name).OrderBy(n => n));
            // The efficiency values window lists a line in a geometry only where it has a row.
            using (SpectDB.DBContext context = SpectDB.DB.CreateContext())
            {
                // One efficiency row for each container type, 0 to 3.
                Assert.Equal(new[] { 0, 1, 2, 3 }, context.GetRadiationSourceEfficiencys(cs137.DBId).Select(e => e.ContainerType).OrderBy(c => c));
                Assert.Equal(0.9545, context.GetCalibrationEfficiencys(cs137.DBId).Single().PeakROIWidthFactor);
            }
        }

        [Fact]
        public void TheLowestTierDisablesThePremiumGroups()
        {
            // The fixture runs at the program's own tier, so these premium groups must be disabled
            // while zoom stays enabled.
            foreach (string group in new[] { "displayModeTabPanel", "aggregateTabPanel", "peakAnalysisTabPanel", "activityAnalysisTabPanel" })
                Assert.False(_app.Run(() => _app.Field<C1.Win.C1Ribbon.RibbonGroup>(group).Enabled), group);
            Assert.True(_app.Run(() => _app.Field<C1.Win.C1Ribbon.RibbonGroup>("zoomTabPanel").Enabled));
        }
    }

    /// <summary>
    /// The main window behind the licence check, with a calibrated spectrum (1.5 keV a channel) of
    /// a Cs-137 peak (661.7 keV, FWHM 18 keV) over 50 counts a channel on the command line.
    /// </summary>
    public sealed class CalibratedCs137WindowFixture : MainWindowFixture
    {
        /// <summary>
        /// Channel i's centre is (i + 0.5) × 1.5 keV. A sigma of 7.644 keV gives a FWHM of 2.3548 ×
        /// 7.644 ≈ 18.0 keV. Channel 441, centred at 662.25 keV, is the highest, with 3000 × 0.9974
        /// rounded to 2992, plus 50, giving 3042. The last argument raises the tier so the analysis
        /// groups can be used.
        /// </summary>
        public CalibratedCs137WindowFixture()
            : base("gamma", "$SPEC_ID:\ncs137\n$MEAS_TIM:\n300 310\n$DATA:\n0 1023\n"
                + string.Join("\n", Enumerable.Range(0, 1024).Select(i => 50 + Math.Round(3000 * Math.Exp(-Math.Pow((i + 0.5) * 1.5 - 661.7, 2) / (2 * 7.644 * 7.644)))))
                + "\n$ENER_FIT:\n0 1.5\n$ENDRECORD:\n", true)
        {
        }
    }

    [Collection("Database")]
    public class EnergyAnalysisTests : IClassFixture<CalibratedCs137WindowFixture>
    {
        private readonly CalibratedCs137WindowFixture _app;

        public EnergyAnalysisTests(CalibratedCs137WindowFixture app)
        {
            _app = app;
        }

        /// <summary>The file's graph, active, with the x axis in energy as the ribbon's Energy button sets it.</summary>
        private GammaGraph FileGraphInEnergyMode()
        {
            GammaGraph file = _app.Run(() => _app.Window.GammaArray.First(g => g.Detector == null));
            _app.Run(() =>
            {
                _app.Window.changeActiveSpectrum(file);
                // Pressing the Energy toggle switches the axis, and the mode is checked before any
                // caller relies on it.
                _app.Field<C1.Win.C1Ribbon.RibbonToggleButton>("energyOptionButton").Pressed = true;
            });
            Assert.Equal(XAxisModeType.Energy, _app.Run(() => _app.Window.XAxisMode));
            return file;
        }

        [Fact]
        public void TheEnergyAxisDrawsAndReadsThePeakAtItsEnergy()
        {
            GammaGraph file = FileGraphInEnergyMode();
            // The index of the largest trace value. With the fixture's data this is the bin whose
            // centre, 662.25 keV, lies closest to the peak.
            int highest = _app.Run(() => Enumerable.Range(0, file.Trace.Y.Count).OrderByDescending(i => file.Trace.Y[i]).First());
            _app.Run(() => _app.Window.MainCursorIndex = highest);
            Label energy = _app.Run(() => (Label)typeof(Controls.CursorDataPanel).GetField("labelCursorKeV", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(_app.Field<Controls.CursorDataPanel>("cursorDataPanel")));
            Func<string> text = () => _app.Run(() => energy.Text);
            double keV = 0;
            // Removes the unit, parses in the current culture, and requires a reading between 660
            // and 663 keV.
            Assert.True(_app.WaitFor(() => double.TryParse(text().Replace("keV", ""), out keV) && keV > 660.0 && keV < 663.0, 10),
                "the highest bin, " + highest + ", reads " + text());
        }

        [Fact]
        public void PeakAnalysisFromTheAnalysisTabFindsCs137()
        {
            GammaGraph file = FileGraphInEnergyMode();
            // FWHM 2.72 % at 661.7 keV, as the resolution calibration page takes it.
            _app.Run(() => file.Spectrum.ResolutionCalibration.AddPoint(661.7, 0.0272));
            _app.Handler("peakAnalysisNuclidesButton_Click");
            PeakAnalysisNuclidesForm nuclides = _app.Run(() => WindowMgr.Instance.GetWindow<PeakAnalysisNuclidesForm>(WindowMgr.WindowID.PeakAnalysisNuclides));
            MSRadiationSource cs137 = _app.Run(() => RadiationSourceDB.Instance.RadiationSources.First(s => s.Name == "Cs-137"));
            // Cs-137 checked in the nuclide tree: the energy-line tree lists its line.
            _app.Run(() => MainWindowFixture.Invoke(nuclides, "treeViewSources_RadiationSourceCheckedChanged", null, cs137, true));
            TreeView lines = _app.Run(() => (TreeView)typeof(PeakAnalysisNuclidesForm).GetField("treeViewSelectedSources", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(nuclides));
            // The first child of the first node is Cs-137's line, shown to two decimal places.
            Assert.Equal("661.66 keV", _app.Run(() => lines.Nodes[0].Nodes[0].Text));

            MSEnergyLine line = cs137.EnergyLines.First();
            // The analysis runs after the check, so the test waits up to 10 s for the line's
            // result to show the peak as detected.
            Assert.True(_app.WaitFor(() => _app.Run(() => file.PeakAnalysisResults[cs137][line].PeakDetected), 10), "Cs-137 was not found: " + string.Join(" | ", _app.Messages));
            _app.Run(() =>
            {
                EnergyLineAnalysis analysis = file.PeakAnalysisResults[cs137][line];
                Assert.InRange(analysis.PeakEnergy, 660.0, 664.0);
                // Between 15 and 21 keV, around the 18 keV the peak was built with.
                Assert.InRange(analysis.Fwhm, 15.0, 21.0);
                // Its label and ROI on the plot, at the bins of the peak.
                PeakInfo peak = file.Trace.Peaks.Peaks.Single();
                Assert.InRange(peak.PeakX, 797, 802);
                // A valid ROI has the top of the peak strictly between its low and high bounds.
                Assert.True(peak.LowX < peak.PeakX && peak.PeakX < peak.HighX && peak.IsValid);
            });
        }

        [Fact]
        public void TheEfficiencyPointFormShowsTheEfficiencyOfACertifiedCs137Source()
        {
            GammaGraph file = FileGraphInEnergyMode();
            MSRadiationSource cs137 = _app.Run(() => RadiationSourceDB.Instance.RadiationSources.First(s => s.Name == "Cs-137"));
            string shown = _app.Run(() =>
            {
                // Created and shown on the window's thread with the default peak analysis config,
                // then disposed once the value has been read.
                using (var form = new EfficiencyCalibrationPointForm(661.7, file.Spectrum, AppResources.Resources.GetDefaultPeakAnalysisConfig()))
                {
                    form.Show();
                    WindowTests.Field<ComboBox>(form, "nuclideCombo").SelectedItem = cs137;
                    // 100 kBq certified on the spectrum's date, typed into the source's box.
                    WindowTests.Field<TextBox>(form, "sourceActivityText").Text = "100000";
                    // Read straight after the two inputs change, before the form is disposed.
                    return WindowTests.Field<Label>(form, "efficiencyOutLabel").Text;
                }
            });
            // Parsed in the invariant culture; any efficiency above zero passes.
            Assert.True(double.Parse(shown, System.Globalization.CultureInfo.InvariantCulture) > 0, shown);
        }
    }
}
