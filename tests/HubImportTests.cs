/*
 * Tests the device import window against a folder laid out like a handheld device. Each test
 * writes measurement folders holding a spectrum, notes, a GPS fix, setups and reports, then opens
 * the window and presses Import. The window works off the test thread and posts results back
 * through a synchronization context. The test therefore pumps both the window's messages and its
 * own queue of posts. A timer answers every message box and records its caption, and those
 * captions tell the tests whether an import completed or failed, or no device was found. Each test
 * creates its own database, folder and environment variable, and Dispose removes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SpectDB;
using USBSpect.Hub;
using USBSpect.Model;
using Xunit;

namespace USBSpect.Tests
{
    /// <summary>
    /// The Device Import window over the handheld stand-in (a folder named by
    /// USBSPECT_HANDHELD_DIR), on a fresh copy of the default database with Cs-137 in the
    /// library. Message boxes are answered OK and their captions kept.
    /// </summary>
    [Collection("Database")]
    public class HubImportTests : IDisposable
    {
        /// <summary>
        /// A fresh temporary folder for each test holds both the database and the device folder, so
        /// Dispose removes everything with one delete.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string _device;
        /// <summary>
        /// Eight hex digits from a new GUID, so each test's device and measurement ids differ from
        /// those of any earlier run.
        /// </summary>
        private readonly string _serial = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly MSRadiationSource _cs137;
        private readonly List<string> _captions = new List<string>();
        private readonly TestThreadContext _context = new TestThreadContext();

        /// <summary>
        /// Runs what the window's workers post back on the test thread (Mono's WinForms context
        /// posts to the thread that first made one, which may be another test's).
        /// </summary>
        private sealed class TestThreadContext : SynchronizationContext
        {
            /// <summary>
            /// A concurrent queue, because workers may post from their own threads while the test
            /// thread drains it.
            /// </summary>
            private readonly System.Collections.Concurrent.ConcurrentQueue<Action> _posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                // Nothing runs when the callback is posted; it waits until the test thread calls
                // Run.
                _posted.Enqueue(() => d(state));
            }

            public void Run()
            {
                Action posted;
                // Drains the queue until it is empty, including anything posted by the callbacks
                // it runs.
                while (_posted.TryDequeue(out posted))
                    posted();
            }
        }

        public HubImportTests()
        {
            TestDatabase.Create(_folder);
            _cs137 = new MSRadiationSource { DBId = Guid.NewGuid(), Name = "Cs-137", Element = "Cs", AtomicMass = 137, HalfLife = 9.49e8 };
            _cs137.EnergyLines.Add(new MSEnergyLine { DBId = Guid.NewGuid(), Energy = 661.657, Intensity = 0.851, RelativeIntensity = 100 });
            // Added to the in-memory library, where the import must find it. The first test checks
            // that the setup line "Nuclide,Cs-137" maps to this source's id.
            RadiationSourceDB.Instance.RadiationSources.Add(_cs137);

            _device = Path.Combine(_folder, "device");
            Directory.CreateDirectory(_device);
            // The device description supplies the serial that imported ids are built from. For
            // example, folder m2 is stored under the lowercased serial followed by "_m2".
            File.WriteAllText(Path.Combine(_device, "device.txt"), "deviceSerial=" + _serial + "\nproductSerial=RM" + _serial + "\nsoftwareVersion=1.0.33.0\n");
            // Set last, once the folder exists. The no-device test clears it again before opening
            // the window.
            Environment.SetEnvironmentVariable("USBSPECT_HANDHELD_DIR", _device);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("USBSPECT_HANDHELD_DIR", null);
            Directory.Delete(_folder, true);
        }

        /// <summary>A stored measurement: a 1 keV/channel spectrum with notes and the device's setups and reports.</summary>
        private void AddMeasurement(string folder, string activitySetup)
        {
            string dir = Path.Combine(_device, folder);
            Directory.CreateDirectory(dir);
            // 1024 channels starting at 0 keV with 1 keV per channel, so channel 661 sits at 661
            // keV. Its 500 counts are checked after import.
            Spectrum spectrum = new Spectrum(1024) { LiveTime = 100, RealTime = 100, AcquisitionDate = DateTime.Now };
            spectrum.energyCalib.MakeLinear(0, 1);
            spectrum.eventCounts[661] = 500;
            // saveSpectrum must return 0 here; any other code fails the setup.
            Assert.Equal(0, spectrum.saveSpectrum(Path.Combine(dir, "spectrum.spe"), null));
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "notes of " + folder);
            // Degrees and minutes: 5012.5000,N is 50 degrees 12.5 minutes, or 50.208333.
            // 00230.2500,W is 2 degrees 30.25 minutes west, or -2.504167. These are the values the
            // first test expects.
            File.WriteAllText(Path.Combine(dir, "gps.txt"), "GPS\n5012.5000,N,00230.2500,W,\n");
            AnalysisConfig peak = new AnalysisConfig { CriticalLimitConfidenceLevel = 0.99 };
            // The peak setup includes Cs-137 and selects its first line, and the import must bring
            // both back as saved.
            peak[_cs137].Include = true;
            peak[_cs137.EnergyLines.First()].Selected = true;
            using (FileStream msa = File.Create(Path.Combine(dir, "analysis_setup.txt")))
                peak.Save(msa);
            File.WriteAllText(Path.Combine(dir, "analysis_report.txt"), "TotalDoseRate,0.25\n");
            File.WriteAllText(Path.Combine(dir, "activity_setup.txt"), activitySetup);
            // The 0.0248 Bq in the activity row is the value checked on the imported result.
            File.WriteAllText(Path.Combine(dir, "activity_report.txt"), "Source,Energy,Crit,Error,MDA (Bq),Activity (Bq),Crit\nCs-137,661.66,0.01,+/-21.00,0.1000,0.0248,0.0000\n");
            File.WriteAllText(Path.Combine(dir, "identify_report.txt"), "Nuclide,Confidence\nCs-137,0.9\n");
        }

        private static T Field<T>(HubImportForm form, string name)
        {
            return (T)typeof(HubImportForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Shows the window with a timer that answers message boxes OK.</summary>
        private HubImportForm Open()
        {
            // Remembers the boxes already answered, so a box still visible on the next 50 ms tick
            // is not recorded twice.
            var handled = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Matched by type name. ToList copies the matches before any box closes and
                // changes OpenForms.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible && handled.Add(f)).ToList())
                {
                    _captions.Add(box.Text);
                    // Setting DialogResult on the box's own thread ends its modal loop with OK.
                    box.BeginInvoke((Action)(() => box.DialogResult = DialogResult.OK));
                }
            };
            timer.Start();
            var form = new HubImportForm();
            // The timer lives exactly as long as the window does.
            form.Disposed += (s, e) => timer.Dispose();
            form.Show();
            return form;
        }

        /// <summary>Pumps the window's messages until the condition holds.</summary>
        private void RunUntil(Func<bool> done)
        {
            // Gives up after 60 seconds. The final assertion then fails, showing every caption
            // seen so far.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                // Runs whatever the workers posted to the test's context, which Import installs on
                // this thread.
                _context.Run();
                Thread.Sleep(10);
            }
            Assert.True(done(), string.Join(" | ", _captions));
        }

        private static string[] States(HubImportForm form)
        {
            // Ordered by notes, so "notes of m1" comes before "notes of m2". Each state then lines
            // up with its folder, whatever order the grid uses.
            return ((IEnumerable<HubImportForm.MeasurementDesc>)Field<DataGridView>(form, "MeasurementList").DataSource).OrderBy(m => m.Notes).Select(m => m.StateString).ToArray();
        }

        private void Import(HubImportForm form, bool deleteOnDevice)
        {
            Field<CheckBox>(form, "DeleteCheck").Checked = deleteOnDevice;
            // Only captions added after this count are searched, so an earlier import's "Import
            // Complete" cannot end the wait.
            int shown = _captions.Count;
            // Installed before the click, so the window's workers capture this context and post
            // back to the queue that RunUntil drains.
            SynchronizationContext.SetSynchronizationContext(_context);
            Field<ToolStripButton>(form, "ImportToolButton").PerformClick();
            RunUntil(() => _captions.Skip(shown).Contains("Import Complete"));
        }

        private const string ActivitySetup = "Nuclide,Cs-137\n";

        [Fact]
        public void ImportsTheNewMeasurementWithItsResultsAndDeletesItFromTheDevice()
        {
            AddMeasurement("m1", ActivitySetup);
            using (var form = Open())
            {
                // The window lists the device's measurements by itself; the wait ends once m1
                // appears.
                RunUntil(() => States(form).Length == 1);
                // This first import leaves the folder on the device, so m1 stays listed as
                // Imported.
                Import(form, false);
                Assert.Equal(new[] { "Imported" }, States(form));

                AddMeasurement("m2", ActivitySetup);
                // A refresh picks up m2 as New beside the already imported m1.
                Field<ToolStripButton>(form, "refreshToolButton").PerformClick();
                Assert.Equal(new[] { "Imported", "New" }, States(form));

                // This import deletes from the device. m2 leaves the device and the list, while
                // m1, imported earlier without deletion, stays.
                Import(form, true);
                Assert.Equal(new[] { "Imported" }, States(form));
                form.Close();
            }
            Assert.False(Directory.Exists(Path.Combine(_device, "m2")));
            Assert.True(Directory.Exists(Path.Combine(_device, "m1")));

            using (DBContext db = DB.CreateContext())
            {
                DBMeasurement m = db.GetMeasurement((_serial + "_m2").ToLower());
                Assert.Equal("notes of m2", m.Description);
                Assert.Equal(500, Spectrum.LoadSpectrum(db, m, new Dictionary<long, Spectrum>()).eventCounts[661]);
                Assert.Equal(50.208333, m.GpsLatitude, 5);
                Assert.Equal(-2.504167, m.GpsLongitude, 5);
                Assert.Equal(0.25, m.TotalDoseRate, 6);
                AnalysisConfig peak = AnalysisConfig.Load(db, db.GetAnalysisConfig(m.AnalysisConfigID));
                Assert.Equal(0.99, peak.CriticalLimitConfidenceLevel);
                Assert.True(peak[_cs137].Include && peak[_cs137.EnergyLines.First()].Selected);
                ActivityAnalysisConfig activity = ActivityAnalysisConfig.Load(db, db.GetActivityAnalysisConfig(m.ActivityAnalysisConfigID));
                Assert.Equal(new[] { _cs137.DBId }, activity.RadiationSources.Keys.ToArray());
                DBRaymonActivityResult result = db.GetRaymonActivityResults(m.MeasurementID).Single();
                Assert.Equal(_cs137.EnergyLines.First().DBId, result.EnergyLineID);
                Assert.Equal(0.0248, result.Activity, 6);
                Assert.Equal("Nuclide,Confidence\nCs-137,0.9\n", db.GetRNIDResults(m.MeasurementID).ResultsCSV);
            }
        }

        [Fact]
        public void AnActivitySetupThatDoesNotReadLeavesTheMeasurementOutAndOnTheDevice()
        {
            // The activity setup names a container rather than a nuclide. The import must fail and
            // leave the folder on the device, even with deletion on.
            AddMeasurement("m1", "Container,Bucket\n");
            using (var form = Open())
            {
                RunUntil(() => States(form).Length == 1);
                Import(form, true);
                Assert.Equal(new[] { "New" }, States(form));
                form.Close();
            }
            Assert.Contains("Import Failed", _captions);
            Assert.True(Directory.Exists(Path.Combine(_device, "m1")));
        }

        [Fact]
        public void WithNoDeviceTheWindowSaysSoAndCloses()
        {
            // Cleared before the window opens, so the window finds no device folder.
            Environment.SetEnvironmentVariable("USBSPECT_HANDHELD_DIR", null);
            using (var form = Open())
            {
                // Ends once the window has closed or hidden itself after its message box.
                RunUntil(() => form.IsDisposed || !form.Visible);
            }
            Assert.Equal(new[] { "No Device" }, _captions);
        }
    }
}
