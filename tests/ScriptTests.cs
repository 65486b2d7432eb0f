using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace USBSpect.Tests
{
    /// <summary>
    /// Runs the program in its own application domain (its device manager and windows are
    /// singletons that other tests use too), the way Program.Main does: the simulated gamma detector
    /// and a script file on its command line, on the machine's database (made for the run when there is none). A timer on the window's
    /// thread confirms the detector's serial number and answers message boxes (No to saving on exit).
    /// </summary>
    public sealed class ProgramRunner : MarshalByRefObject
    {
        private static readonly string DBFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bellevex", "BellevexDB.mdf");
        private readonly bool _madeDB = !File.Exists(DBFile);
        private readonly string _scriptFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cs");
        private Thread _ui;
        private USBSpectrometer _window;

        /// <summary>Starts the program and returns the output of its command-line script.</summary>
        public string Start(string script)
        {
            Environment.SetEnvironmentVariable("USBSPECT_SIM_DETECTORS", "gamma");
            File.WriteAllText(_scriptFile, script);
            // On its first start the program copies DefaultDB.mdf from beside itself; here the
            // program is the test host, so the copy is made for it.
            Directory.CreateDirectory(Path.GetDirectoryName(DBFile));
            if (_madeDB)
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DefaultDB.mdf"), DBFile);
            _ui = new Thread(() =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) => AnswerDialogs();
                timer.Start();
                _window = new USBSpectrometer(new[] { _scriptFile });
                Application.Run(_window);
            });
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.Start();
            WaitFor(() => _window != null && _window.IsHandleCreated, 90, "the main window did not start");
            // The command-line script runs once the detector is confirmed.
            WaitFor(() => Run(() => ScriptForm.ScriptFormInstance != null && Status() == "Script done"), 90, "the command-line script did not run");
            return Output();
        }

        private static void AnswerDialogs()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
            {
                if (form is SerialEntryForm)
                {
                    foreach (ComboBox serial in Descendants(form).OfType<ComboBox>())
                        serial.Text = "SIM-0001";
                    Invoke(form, "buttonOkay_Click", null, EventArgs.Empty);
                }
                else if (form.Modal)
                    form.DialogResult = DialogResult.No;
            }
        }

        private static IEnumerable<Control> Descendants(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));
        }

        private static object Invoke(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private T Run<T>(Func<T> f)
        {
            return (T)_window.Invoke(f);
        }

        public static bool WaitFor(Func<bool> condition, int seconds, string failure = null)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    if (failure != null)
                        throw new InvalidOperationException(failure);
                    return false;
                }
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>Opens the script window from its button, enters the source and presses Run.</summary>
        public void RunFromTheWindow(string source)
        {
            Run(() =>
            {
                Invoke(_window, "scriptFileItem_Click", null, EventArgs.Empty);
                Field<TextBox>(ScriptForm.ScriptFormInstance, "scriptTextBox").Text = source;
                return Invoke(ScriptForm.ScriptFormInstance, "runToolStripButton_Click", null, EventArgs.Empty);
            });
        }

        public void PressStop()
        {
            Run(() => Invoke(ScriptForm.ScriptFormInstance, "stopToolStripButton_Click", null, EventArgs.Empty));
        }

        public string Output()
        {
            return Run(() => Field<RichTextBox>(ScriptForm.ScriptFormInstance, "outputTextBox").Text);
        }

        public string Status()
        {
            return Run(() => Field<ToolStripStatusLabel>(ScriptForm.ScriptFormInstance, "scriptStatusLabel").Text);
        }

        public bool ScriptRunning
        {
            get { return Run(() => _window.ScriptRunning); }
        }

        public bool Acquiring
        {
            get { return Run(() => _window.GammaArray.Any(g => g.Detector != null && g.Detector.Device.IsAcquiring)); }
        }

        public decimal LiveTimePreset
        {
            get { return Run(() => Field<C1.Win.C1Ribbon.RibbonNumericBox>(_window, "liveTimeNumeric").Value); }
        }

        public void StopAcquisition()
        {
            Run(() => _window.stopAcquisition());
        }

        public void Stop()
        {
            if (_window != null && _window.IsHandleCreated)
                _window.Invoke(new Action(() => _window.Close()));
            _ui?.Join(TimeSpan.FromSeconds(30));
            File.Delete(_scriptFile);
            if (_madeDB)
                File.Delete(DBFile);
        }
    }

    public sealed class ScriptHostFixture : IDisposable
    {
        public const string RoiScript = @"using ScriptInterfaces;
public class RoiScript : IScriptScript
{
    IScriptHost host;
    public void InitializeScript(IScriptHost hO) { host = hO; }
    public void PSpectScript()
    {
        host.eraseActiveSpectrum();
        host.setLiveTime(LIVE);
        host.startAcquisition();
        host.waitForAcquisitionStop();
        host.defineROILimits(100, 3000);
        double[] roi = new double[3];
        int result = host.getROIData(500, ref roi);
        host.writeToScriptWindow(""ROI "" + result + "" "" + roi[0] + "" "" + roi[1] + "" "" + roi[2], true);
    }
}";
        private readonly AppDomain _domain = AppDomain.CreateDomain("script host", null, AppDomain.CurrentDomain.SetupInformation);
        public readonly ProgramRunner Program;
        public readonly string CommandLineOutput;

        public ScriptHostFixture()
        {
            Program = (ProgramRunner)_domain.CreateInstanceAndUnwrap(typeof(ProgramRunner).Assembly.FullName, typeof(ProgramRunner).FullName);
            try
            {
                CommandLineOutput = Program.Start(RoiScript.Replace("LIVE", "2"));
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            // The domain stays loaded: unloading one that ran Windows Forms breaks Mono's native
            // drawing for the windows of later tests.
            Program.Stop();
        }
    }

    /// <summary>
    /// The program uses machine-wide files (its database, settings and update folders), so its
    /// tests run alone, after the others.
    /// </summary>
    [CollectionDefinition("Program", DisableParallelization = true)]
    public class ProgramCollection
    {
    }

    [Collection("Program")]
    public class ScriptTests : IClassFixture<ScriptHostFixture>
    {
        private readonly ScriptHostFixture _app;

        public ScriptTests(ScriptHostFixture app)
        {
            _app = app;
        }

        [Fact]
        public void TheCommandLineScriptAcquiresOnTheDetectorAndReadsItsRoi()
        {
            Assert.Matches(@"^ROI 0 100 3000 [1-9]\d*$", _app.CommandLineOutput);
        }

        [Fact]
        public void AScriptThatDoesNotCompileReportsItsErrorAndDoesNotRun()
        {
            _app.Program.RunFromTheWindow(ScriptHostFixture.RoiScript.Replace("LIVE", "7").Replace("host.startAcquisition();", "host.startAcquisition()"));
            Assert.False(_app.Program.ScriptRunning);
            Assert.Contains("error CS", _app.Program.Output());
            Assert.Equal("Script not run: it does not compile", _app.Program.Status());
            Assert.NotEqual(7m, _app.Program.LiveTimePreset);
        }

        [Fact]
        public void StopEndsARunningScript()
        {
            _app.Program.RunFromTheWindow(ScriptHostFixture.RoiScript.Replace("LIVE", "600"));
            Assert.True(ProgramRunner.WaitFor(() => _app.Program.Acquiring, 30), "the script did not start the acquisition");
            Assert.Equal(600m, _app.Program.LiveTimePreset);
            _app.Program.PressStop();
            Assert.True(ProgramRunner.WaitFor(() => !_app.Program.ScriptRunning, 10), "stop did not end the script");
            // After the stop the script's remaining calls are refused, so it writes nothing.
            Assert.Equal("", _app.Program.Output());
            _app.Program.StopAcquisition();
        }
    }
}
