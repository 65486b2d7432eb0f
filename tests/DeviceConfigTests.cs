using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Spect.DotNet;
using SpectDB;
using Xunit;

namespace USBSpect.Tests
{
    /// <summary>
    /// The device configuration windows, opened from the running program in optimisation mode with
    /// three simulated detectors: a CPG one (product 0), a Sigma one (34) and an LCS one (256). The
    /// program runs in its own application domain, so its device manager and main window are its own.
    /// </summary>
    [CollectionDefinition("DeviceConfig", DisableParallelization = true)]
    public class DeviceConfigCollection
    {
    }

    /// <remarks>
    /// Alone: the simulated detectors are chosen by an environment variable, and the program has
    /// the database file and the settings of a real start.
    /// </remarks>
    [Collection("DeviceConfig")]
    public class DeviceConfigTests
    {
        [Fact]
        public void ConfigurationWindowsOpenFromTheProgramAndTheirSweepsComplete()
        {
            // The update check at start goes to this machine.
            string updates = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bellevex", "KSpect", "UpdateSettings.xml");
            if (!File.Exists(updates))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(updates));
                File.WriteAllText(updates, "<Settings><UpdateUrl>http://127.0.0.1:9/</UpdateUrl></Settings>");
            }
            Environment.SetEnvironmentVariable("USBSPECT_SIM_DETECTORS", "gamma,gamma:34,gamma:256");
            AppDomain domain = AppDomain.CreateDomain("DeviceConfig", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(RunProgramInDomain);
            }
            finally
            {
                Environment.SetEnvironmentVariable("USBSPECT_SIM_DETECTORS", null);
                AppDomain.Unload(domain);
            }
        }

        private static object Get(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        private static void Call(object o, string name, object sender = null)
        {
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { sender, EventArgs.Empty });
        }

        private static void PumpUntil(Func<bool> done, int seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>Failures cross back to the test's domain as plain exceptions with their text.</summary>
        private static void RunProgramInDomain()
        {
            try
            {
                RunProgram();
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
        }

        private static void RunProgram()
        {
            // The program copies its default database from beside USBSpect.exe on a first start
            // (the test host is not that folder) and asks to import the nuclide library into it:
            // a database made here has it imported, and goes again afterwards.
            string database = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bellevex", "BellevexDB.mdf");
            bool made = !File.Exists(database);
            if (made)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(database));
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DefaultDB.mdf"), database);
                DB.SupportedDBVersion = 21;
                DB.DatabaseName = "BellevexDB";
                DB.ConnectionString = "Data Source=(LocalDb)\\BellevexSQLLocalDB; AttachDBFilename=" + database + "; Integrated Security=SSPI;";
                DB.Init(false);
                using (Stream sources = typeof(USBSpectrometer).Assembly.GetManifestResourceStream("USBSpect.Resources.RadiationSources.xml"))
                    RadiationSourceImport.Import(sources);
            }
            string folder = Path.Combine(Path.GetTempPath(), "DeviceConfigTests");
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            // ROI around the simulated peak, 1 s steps, differential gain 100, 102, 104
            File.WriteAllLines(CPGOptimizationForm.INITFILESPEC, new[] { "1100", "1500", "1", "1", "100", "104", "2" });
            File.Copy(CPGOptimizationForm.INITFILESPEC, LCSOptimisationForm.INITFILESPEC, true);

            USBSpectrometer main = new USBSpectrometer(new[] { "optimisation" });
            main.Show();
            try
            {
                PumpUntil(() => Application.OpenForms.OfType<SerialEntryForm>().Any(f => f.Visible), 60);
                SerialEntryForm entry = Application.OpenForms.OfType<SerialEntryForm>().First();
                PumpUntil(() => entry.Controls.Find("serialCombo", true).Length == 3, 10);
                int n = 0;
                // New detectors each run, so their LLD is taken from the device without a question.
                foreach (Control combo in entry.Controls.Find("serialCombo", true))
                    combo.Text = "DC-" + (++n) + "-" + DateTime.Now.Ticks;
                entry.Close();

                // Optimisation mode: the tab is shown and multi-detector optimisation offers each detector.
                PumpUntil(() => Application.OpenForms.OfType<MultiOptimisation>().Any(), 10);
                MultiOptimisation multi = Application.OpenForms.OfType<MultiOptimisation>().Single();
                Assert.Equal(4, multi.Controls.OfType<Button>().Count());
                Detector[] detectors = DeviceMgr.Instance.DetectorsWithDevice.OrderBy(d => d.DeviceProductID).ToArray();
                Assert.Equal(new[] { 0, 34, 256 }, detectors.Select(d => d.DeviceProductID));

                // A detector's button opens its optimisation window on a thread of its own, whose
                // sweep acquires on that detector.
                Call(multi, "buttonCPG_Click", multi.Controls.Find("buttonCPG0", false)[0]);
                PumpUntil(() => Application.OpenForms.OfType<OptimisationForm>().Any(), 10);
                OptimisationForm single = Application.OpenForms.OfType<OptimisationForm>().Single();
                Func<string> singleLog = () => (string)single.Invoke(new Func<string>(() => ((TextBox)Get(single, "_log")).Text));
                single.Invoke(new MethodInvoker(() => Call(single, "buttonOptimise_Click")));
                PumpUntil(() => singleLog().Contains("Final differential gain"), 30);
                Assert.Equal(3, singleLog().Split('\n').Count(l => l.StartsWith("Differential gain, FWHM")));
                single.Invoke(new MethodInvoker(single.Close));

                // CPG: the button opens the window for the active detector; the sweep writes each
                // differential gain (inverted), acquires and plots the FWHM of each step.
                Call(main, "cpgConfigurationButton_Click");
                CPGOptimizationForm cpg = Application.OpenForms.OfType<CPGOptimizationForm>().Single();
                Assert.Same(main.ActiveMeasurementGraph.Detector, cpg.ActiveDevice);
                cpg.ActiveDevice = detectors[0];
                Call(cpg, "buttonOptimizeDifferentialGain_Click");
                TextBox log = (TextBox)Get(cpg, "textBoxSetGains");
                PumpUntil(() => log.Text.Contains("Final differential gain"), 60);
                foreach (int gain in new[] { 100, 102, 104 })
                    Assert.Contains("Differential gain, FWHM channels, FWHM %: " + gain + ",", log.Text);
                XYTrace sweep = ((XYPlot)Get(cpg, "plotControl")).XYTraceList[0];
                Assert.Equal(new double[] { 100, 102, 104 }, sweep.X);
                Assert.All(sweep.Y, fwhm => Assert.True(fwhm > 0));
                byte raw = 0;
                detectors[0].Device.GetConfigurationSettingUInt8(ConfigurationID.DifferentialGain, ref raw);
                Assert.Equal(sweep.X[Array.IndexOf(sweep.Y, sweep.Y.Min())], 255 - raw);
                Assert.True(File.ReadAllLines(CPGOptimizationForm.INITFILESPEC).SequenceEqual(new[] { "1100", "1500", "1", "1", "100", "104", "2" }));

                // Sigma reads gain, bias and LLD from the device and writes them back.
                DeviceSpectrum sigmaDevice = detectors[1].Device;
                sigmaDevice.SetConfigurationSettingUInt8(ConfigurationID.kEiger1PARAID_7_GAIN, 120);
                sigmaDevice.SetConfigurationSettingUInt16(ConfigurationID.kEiger1PARAID_12_BIASVOLTAGE, 17000);
                sigmaDevice.SetConfigurationSettingUInt16(ConfigurationID.kEigeriPARAID_14_THRESHOLDVALUE, 300);
                Call(main, "sigmaConfigurationButton_Click");
                SigmaConfiguration sigma = Application.OpenForms.OfType<SigmaConfiguration>().Single();
                sigma.ActiveDevice = detectors[1];
                Assert.Equal(new decimal[] { 120, 17000, 300 }, new[] { "gainNumeric", "biasNumeric", "lldNumeric" }.Select(f => ((NumericUpDown)Get(sigma, f)).Value));
                ((NumericUpDown)Get(sigma, "gainNumeric")).Value = 130;
                Call(sigma, "writeGainButton_Click");
                Call(sigma, "incBiasButton_Click");
                // A bias the box allows but the device's 16 bits cannot hold is refused.
                ((NumericUpDown)Get(sigma, "biasNumeric")).Value = 70000;
                Call(sigma, "writeBiasButton_Click");
                ((NumericUpDown)Get(sigma, "lldNumeric")).Value = 250;
                Call(sigma, "writeLLDButton_Click");
                byte gain8 = 0;
                ushort bias = 0, lld = 0;
                sigmaDevice.GetConfigurationSettingUInt8(ConfigurationID.kEiger1PARAID_7_GAIN_READ, ref gain8);
                sigmaDevice.GetConfigurationSettingUInt16(ConfigurationID.kEiger1PARAID_12_BIASVOLTAGE_READ, ref bias);
                sigmaDevice.GetConfigurationSettingUInt16(ConfigurationID.kEigeriPARAID_14_THRESHOLDVALUE_READ, ref lld);
                Assert.Equal(new[] { 130, 17001, 250, 250 }, new[] { gain8, bias, lld, detectors[1].LLD });

                // LCS reads and writes the pulse width (not inverted), and its sweep completes.
                detectors[2].Device.SetConfigurationSettingUInt8(ConfigurationID.PEAKDETECT_Pulse_Width, 90);
                Call(main, "lcsConfigurationButton_Click");
                LCSOptimisationForm lcs = Application.OpenForms.OfType<LCSOptimisationForm>().Single();
                lcs.ActiveDevice = detectors[2];
                Assert.Equal("90", ((Label)Get(lcs, "labelPulseWidthValue")).Text);
                ((NumericUpDown)Get(lcs, "controlDevicePulseWidth")).Value = 100;
                Call(lcs, "buttonWriteSetting_Click", Get(lcs, "buttonWritePulseWidth"));
                detectors[2].Device.GetConfigurationSettingUInt8(ConfigurationID.PEAKDETECT_Pulse_Width, ref raw);
                Assert.Equal(100, raw);
                Call(lcs, "buttonOptimizeDifferentialGain_Click");
                log = (TextBox)Get(lcs, "textBoxSetGains");
                PumpUntil(() => log.Text.Contains("Final differential gain"), 60);
                Assert.Equal(3, log.Lines.Count(l => l.StartsWith("Differential gain, FWHM")));
            }
            finally
            {
                // Disposed without closing: closing would ask about the unsaved sweep spectrum.
                main.Dispose();
                if (made)
                    File.Delete(database);
            }
        }
    }
}
