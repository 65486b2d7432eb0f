using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// The script window: the script is edited, opened and saved here, and run or stopped against
    /// the main window, which is the script host. Output written by the script and the script's
    /// status are shown here. Only one instance exists at a time (ScriptFormInstance).
    /// </summary>
    public partial class ScriptForm : Form
    {
        public static ScriptForm ScriptFormInstance = null;

        private bool _runWhenShown;

        /// <summary>
        /// source fills the editor. With runScript the script runs as soon as the window is shown;
        /// with showWindow the window shows itself over the main window (the command line passes
        /// both, the script button shows the window itself).
        /// </summary>
        public ScriptForm(string source, bool runScript, bool showWindow)
        {
            InitializeComponent();
            ScriptFormInstance = this;
            scriptTextBox.Text = source ?? string.Empty;
            _runWhenShown = runScript;
            if (showWindow)
            {
                USBSpectrometer host = USBSpectrometer.USBSpectrometerInstance;
                if (host != null)
                    Location = new Point(host.Location.X + USBSpectrometer.WINDOW_XOFFSET, host.Location.Y + USBSpectrometer.WINDOW_YOFFSET);
                Show(host);
            }
        }

        public void writeToScriptStatusBar(string text, int action)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string, int>(writeToScriptStatusBar), text, action);
                return;
            }
            scriptStatusLabel.ForeColor = action == USBSpectrometer.ACTION_STATUSBARMESSAGE_ERROR ? USBSpectrometer.COLOR_ERRORTEXT : USBSpectrometer.COLOR_INFOTEXT;
            scriptStatusLabel.Text = text;
        }

        /// <summary>
        /// Writes a line to the output box, after what is there (append) or in its place. Errors
        /// are shown in the error colour.
        /// </summary>
        public void writeToScriptOutputTextbox(string text, bool append, bool error)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string, bool, bool>(writeToScriptOutputTextbox), text, append, error);
                return;
            }
            if (!append)
                outputTextBox.Clear();
            else if (outputTextBox.TextLength > 0)
                outputTextBox.AppendText(Environment.NewLine);
            outputTextBox.SelectionStart = outputTextBox.TextLength;
            outputTextBox.SelectionColor = error ? USBSpectrometer.COLOR_ERRORTEXT : outputTextBox.ForeColor;
            outputTextBox.AppendText(text);
            outputTextBox.ScrollToCaret();
        }

        /// <summary>
        /// Called by the host when a run has ended, whether it succeeded, failed or was stopped.
        /// </summary>
        public void ScriptEnd()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(ScriptEnd));
                return;
            }
            runToolStripButton.Enabled = true;
            stopToolStripButton.Enabled = false;
        }

        /// <summary>
        /// Compiles the script when its text changed since the last compile, and hands it to the
        /// host to run. A script that does not compile is not run; its errors go to the output.
        /// </summary>
        private void RunScript()
        {
            USBSpectrometer host = USBSpectrometer.USBSpectrometerInstance;
            if (host == null || host.ScriptRunning)
                return;
            if (host.ScriptCodeChanged || host.scriptScript == null)
            {
                writeToScriptStatusBar("Compiling script", USBSpectrometer.ACTION_STATUSBARMESSAGE_INFO);
                string errors;
                host.scriptScript = ScriptCompiler.Compile(scriptTextBox.Text, out errors);
                if (host.scriptScript == null)
                {
                    writeToScriptOutputTextbox(errors.TrimEnd(), false, true);
                    writeToScriptStatusBar("Script not run: it does not compile", USBSpectrometer.ACTION_STATUSBARMESSAGE_ERROR);
                    return;
                }
                host.ScriptCodeChanged = false;
            }
            outputTextBox.Clear();
            runToolStripButton.Enabled = false;
            stopToolStripButton.Enabled = true;
            writeToScriptStatusBar("Script running", USBSpectrometer.ACTION_STATUSBARMESSAGE_INFO);
            host.runPSpectScript();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_runWhenShown)
            {
                _runWhenShown = false;
                RunScript();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A running script is asked to stop; the host ends the run.
            USBSpectrometer host = USBSpectrometer.USBSpectrometerInstance;
            if (host != null && host.ScriptRunning)
                host.ScriptStopRequested = true;
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (ScriptFormInstance == this)
                ScriptFormInstance = null;
            base.OnFormClosed(e);
        }

        private void scriptTextBox_TextChanged(object sender, EventArgs e)
        {
            // The host keeps the source, so the window opens with it again.
            USBSpectrometer host = USBSpectrometer.USBSpectrometerInstance;
            if (host != null)
            {
                host.pSpectScriptSource = scriptTextBox.Text;
                host.ScriptCodeChanged = true;
            }
        }

        private void runToolStripButton_Click(object sender, EventArgs e)
        {
            RunScript();
        }

        private void stopToolStripButton_Click(object sender, EventArgs e)
        {
            USBSpectrometer host = USBSpectrometer.USBSpectrometerInstance;
            if (host != null && host.ScriptRunning)
            {
                host.ScriptStopRequested = true;
                writeToScriptStatusBar("Stopping script", USBSpectrometer.ACTION_STATUSBARMESSAGE_INFO);
            }
        }

        private void openToolStripButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                scriptTextBox.Text = File.ReadAllText(openFileDialog1.FileName);
                saveFileDialog1.FileName = openFileDialog1.FileName;
                Text = "Script - " + Path.GetFileName(openFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                writeToScriptStatusBar(ex.Message, USBSpectrometer.ACTION_STATUSBARMESSAGE_ERROR);
            }
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                File.WriteAllText(saveFileDialog1.FileName, scriptTextBox.Text);
                Text = "Script - " + Path.GetFileName(saveFileDialog1.FileName);
                writeToScriptStatusBar("Script saved", USBSpectrometer.ACTION_STATUSBARMESSAGE_INFO);
            }
            catch (Exception ex)
            {
                writeToScriptStatusBar(ex.Message, USBSpectrometer.ACTION_STATUSBARMESSAGE_ERROR);
            }
        }
    }
}
