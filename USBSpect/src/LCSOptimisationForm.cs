/*
 * Runs a dialog that reads and writes four single-byte detector configuration settings and sweeps
 * the differential gain over a range to find the value giving the narrowest peak in a channel
 * region. Assigning ActiveDevice runs OnDeviceChanged, which loads the sweep parameters from a
 * seven-line text file or from defaults, reads the device settings and draws an empty graph. The
 * sweep is driven by events: the Optimize click copies the inputs into fields and calls
 * OptimiseStep, which writes one gain and starts an acquisition. The OnAcquisitionStop handler
 * then records that pass's FWHM, redraws the graph and calls either OptimiseStep again or
 * FinishOptimisation. FinishOptimisation writes the best gain and, unless the sweep was aborted,
 * runs one longer acquisition whose result FinalAcquisitionFinished reports; stopOptimize carries
 * the Stop and Finish requests into this loop.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Spect.DotNet;
using System.Threading;

namespace USBSpect
{
    /// <summary>
    /// Dialog holding all sweep state in instance fields shared by the click handlers,
    /// OptimiseStep, FinishOptimisation and the two acquisition-stop handlers; only SETTINGS and
    /// SETTINGS_TEXT are static.
    /// </summary>
    public class LCSOptimisationForm : Controls.DialogWindowBase
    {
        /// <summary>
        /// Milliseconds passed to Thread.Sleep after each device command during the sweep; each
        /// sleep blocks the UI thread for that long.
        /// </summary>
        public const int COMMAND_WAITTIME = 10;

        /// <summary>
        /// Default ROI bounds used when the init file is missing or unreadable; OnDeviceChanged
        /// then clamps them into CHANNEL_MIN..CHANNEL_MAX like any file value.
        /// </summary>
        public const int OPT_ROI_MIN_CHANNEL = 650;
        public const int OPT_ROI_MAX_CHANNEL = 1000;

        /// <summary>
        /// Channel range 0 to 4095, used both to clamp ROI values loaded from the file and as the
        /// Maximum of the two ROI spin boxes.
        /// </summary>
        public const int CHANNEL_MIN = 0;
        public const int CHANNEL_MAX = 4095;

        /// <summary>
        /// Default live time for each sweep pass, passed to setLiveTime once before the first pass;
        /// the label beside the spin box gives the unit as seconds.
        /// </summary>
        public const int OPT_LIVE_TIME = 200;

        /// <summary>
        /// Default live time for the single acquisition taken at the best gain after the sweep
        /// ends.
        /// </summary>
        public const int FINAL_LIVE_TIME = 2000;

        /// <summary>
        /// Default sweep range: 50 to 130 in steps of 2 gives (130 - 50) / 2 + 1 = 41 passes.
        /// </summary>
        public const byte OPT_DIFFGAIN_MIN = 50;
        public const byte OPT_DIFFGAIN_MAX = 130;
        public const byte OPT_DIFFGAIN_STEP = 2;

        /// <summary>
        /// Byte limits per setting, copied into columns 0 and 1 of SETTINGS;
        /// buttonWriteSetting_Click clamps to those columns. Each _DEF value is column 2 of
        /// SETTINGS until ReadDeviceSettings replaces it with a value read from the device.
        /// </summary>
        public const byte DIFFGAIN_MIN = 0;
        public const byte DIFFGAIN_MAX = 255;
        public const byte DIFFGAIN_DEF = 128;

        public const byte GAIN_MIN = 0;
        public const byte GAIN_MAX = 255;
        public const byte GAIN_DEF = 255;

        public const byte HIGHVOLTAGE_MIN = 0;
        public const byte HIGHVOLTAGE_MAX = 255;
        public const byte HIGHVOLTAGE_DEF = 0;

        public const byte PULSEWIDTH_MIN = 0;
        public const byte PULSEWIDTH_MAX = 255;
        public const byte PULSEWIDTH_DEF = 128;

        /// <summary>
        /// Row count shared by SETTINGS, SETTINGS_TEXT, settingControls, currentSetting and
        /// settingKnown; in all of them index 0 is differential gain, 1 gain, 2 high voltage and 3
        /// pulse width.
        /// </summary>
        public const int NUMBER_SETTINGS = 4;

        /// <summary>
        /// Relative name, so File.OpenText and File.CreateText resolve it against the process's
        /// current working directory. The file holds seven integer lines: ROI start, ROI stop, live
        /// time, final live time, gain start, gain stop, gain step.
        /// </summary>
        public const string INITFILESPEC = "LCSOptimizationScript.ini";

        #region Device switched members.

        /// <summary>
        /// Backing field for ActiveDevice; null means no device, and ReadDeviceSettings then
        /// disables the whole panel.
        /// </summary>
        private Detector _activeDevice = null;

        // The currently active device.
        public Detector ActiveDevice
        {
            get { return _activeDevice; }
            // Only a different reference runs OnDeviceChanged, so assigning the same detector
            // again does not reload the file or re-read the settings; assigning null does run it.
            set {
                if (_activeDevice != value) {
                    _activeDevice = value;
                    OnDeviceChanged();
                }
            }
        }

        #endregion

        /// <summary>
        /// Each of the four settings has a maroon value label showing the last known value or
        /// "Unknown", a caption, a NumericUpDown for the new value and a Write button;
        /// settingControls gathers these by setting index.
        /// </summary>
        private Label labelDiffGainValue;
        public Label labelControlDeviceDiffGain;
        private NumericUpDown controlDeviceDiffGain;
        private Button buttonWriteDiffGain;
        private Label labelGainValue;
        public Label labelControlDeviceGain;
        private NumericUpDown controlDeviceGain;
        private Button buttonWriteGain;
        private Label labelHighVoltageValue;
        public Label labelControlDeviceHighVoltage;
        private NumericUpDown controlDeviceHighVoltage;
        private Button buttonWriteHighVoltage;
        private Label labelPulseWidthValue;
        public Label labelControlDevicePulseWidth;
        private NumericUpDown controlDevicePulseWidth;
        private Button buttonWritePulseWidth;

        /// <summary>
        /// Sweep parameter inputs; their values are copied into fields only when the Optimize
        /// button is clicked and written back to INITFILESPEC at that time.
        /// </summary>
        private GroupBox groupBoxOptimize;
        public Label labelROI;
        private NumericUpDown numericUpDownROIStart;
        private NumericUpDown numericUpDownROIStop;
        public Label labelLiveTime;
        private NumericUpDown numericUpDownLiveTime;
        private NumericUpDown numericUpDownFinalLiveTime;
        public Label labelDiffGainRange;
        private NumericUpDown numericUpDownDiffGainStart;
        private NumericUpDown numericUpDownDiffGainStop;
        private NumericUpDown numericUpDownDiffGainStep;

        /// <summary>
        /// Optimize starts the sweep, Stop sets stopOptimize to 2 (end with no final spectrum) and
        /// Finish sets it to 1 (end early but still take the final spectrum at the best gain).
        /// </summary>
        private Button buttonOptimizeDifferentialGain;
        private Button buttonStop;
        private Button buttonFinish;

        private Button buttonExitSetGains;

        /// <summary>
        /// Read-only log to which every write, every pass result and the final outcome are
        /// appended.
        /// </summary>
        private TextBox textBoxSetGains;

        private Panel mainPanel;
        /// <summary>
        /// Replaced by an XYPlot through createXYGraph's ref parameter. plot1 and plotOptimum keep
        /// the trace objects for the sweep curve and the best-point marker so that each redraw can
        /// remove them before adding new ones.
        /// </summary>
        private Control plotControl;
        private object plot1;
        private object plotOptimum;

        /// <summary>
        /// One five-byte row per setting: minimum, maximum, current shown value, configuration ID
        /// (cast to ConfigurationID in setSetting) and an invert flag. When the flag is set the
        /// device stores maximum minus the shown value, so a shown differential gain of 100 is
        /// written as 255 - 100 = 155. The array is static, so column 2 written by
        /// ReadDeviceSettings is shared by every instance of this form and persists after the form
        /// closes.
        /// </summary>
        public static byte[][] SETTINGS = new byte[NUMBER_SETTINGS][]
        {
            new byte[5] {DIFFGAIN_MIN, DIFFGAIN_MAX, DIFFGAIN_DEF, 3, 1},
            new byte[5] {GAIN_MIN, GAIN_MAX, GAIN_DEF, 2, 1},
            new byte[5] {HIGHVOLTAGE_MIN, HIGHVOLTAGE_MAX, HIGHVOLTAGE_DEF, 6, 1},
            new byte[5] {PULSEWIDTH_MIN, PULSEWIDTH_MAX, PULSEWIDTH_DEF, 7, 0}
        };

        /// <summary>
        /// Log texts per setting; buttonWriteSetting_Click appends column 0 followed by the written
        /// value on success and column 1 on failure.
        /// </summary>
        public static string[][] SETTINGS_TEXT = new string[NUMBER_SETTINGS][]
        {
            new string[4] {"Differential gain set to ", "Differential gain set failed", "Differential gain at minimum", "Differential gain at maximum"},
            new string[4] {"Gain set to ", "Gain set failed", "Gain at minimum", "Gain at maximum"},
            new string[4] {"High voltage set to ", "High voltage set failed", "High voltage at minimum", "High voltage at maximum"},
            new string[4] {"Pulse width set to ", "Pulse width set failed", "Pulse width at minimum", "Pulse width at maximum"}
        };

        /// <summary>
        /// currentSetting holds each setting's shown (non-inverted) value, and settingKnown records
        /// whether that value came from a successful read or write; updateSettingsDisplay shows
        /// "Unknown" otherwise. Each settingControls row is [value label, NumericUpDown, Write
        /// button].
        /// </summary>
        private byte[] currentSetting;
        private bool[] settingKnown;
        private object[][] settingControls;

        /// <summary>
        /// xdgain and yfwhm form the sweep curve, one point per pass; a yfwhm entry stays 0 until
        /// its pass completes, so a partial sweep plots the remaining points at 0. The two optimum
        /// arrays each hold a single point, which positions the best-gain marker.
        /// </summary>
        private double[] xdgain;
        private double[] yfwhm;
        private double[] xdgainoptimum;
        private double[] yfwhmoptimum;
        /// <summary>
        /// 0 while the sweep runs, 1 after Finish, 2 after Stop or while the form is closing;
        /// OptimiseStep and FinishOptimisation read it.
        /// </summary>
        private int stopOptimize;
        private Pen plotPen;
        private GraphicsPath plotSymbol;
        private Pen plotOptimumPen;
        private GraphicsPath plotOptimumSymbol;

        /// <summary>
        /// cursorloc is the ROI midpoint passed to getROIData, and errorcode becomes -1 after a
        /// failed gain write. roiminch through dgainstep are copies of the inputs taken at click
        /// time, so editing the spin boxes during a sweep does not change it.
        /// </summary>
        private int cursorloc;
        private int errorcode;
        private int roiminch;
        private int roimaxch;
        private int numpnts;
        private int livetime;
        private int finallivetime;
        /// <summary>
        /// Index of the pass in progress, from which dgain = dgainstart + index * dgainstep. The
        /// handler increments it after recording a pass, so a value above 0 in FinishOptimisation
        /// means at least one pass was measured.
        /// </summary>
        private int _optimisePassIndex;
        private int dgain;
        private int dgainstart;
        private int dgainstop;
        private int dgainstep;
        /// <summary>
        /// Running best and worst results over the passes done so far; pass 0 replaces these
        /// initial values. deltascale is the Y-axis margin. data1 is the eight-element buffer
        /// filled by getROIData, and the log texts use element 5 as the FWHM in channels and
        /// element 7 as the peak channel.
        /// </summary>
        private double deltascale;
        private int mindgain = 100;
        private int minpeakchloc = 1;
        private double minfwhm = 100.0;
        private double maxfwhm = 100.0;
        private double[] data1 = new double[8];

        /// <summary>
        /// Builds and positions all controls, but leaves the sweep arrays, settingControls and the
        /// plot traces unset; OnDeviceChanged builds those when ActiveDevice is first assigned.
        /// </summary>
        public LCSOptimisationForm()
        {
            labelGainValue = new Label();
            labelControlDeviceGain = new Label();
            controlDeviceGain = new NumericUpDown();
            buttonWriteGain = new Button();
            
            labelDiffGainValue = new Label();
            labelControlDeviceDiffGain = new Label();
            controlDeviceDiffGain = new NumericUpDown();
            buttonWriteDiffGain = new Button();
            
            labelHighVoltageValue = new Label();
            labelControlDeviceHighVoltage = new Label();
            controlDeviceHighVoltage = new NumericUpDown();
            buttonWriteHighVoltage = new Button();
            
            labelPulseWidthValue = new Label();
            labelControlDevicePulseWidth = new Label();
            controlDevicePulseWidth = new NumericUpDown();
            buttonWritePulseWidth = new Button();

            groupBoxOptimize = new GroupBox();
            labelROI = new Label();
            numericUpDownROIStart = new NumericUpDown();
            numericUpDownROIStop = new NumericUpDown();
            labelLiveTime = new Label();
            numericUpDownLiveTime = new NumericUpDown();
            numericUpDownFinalLiveTime = new NumericUpDown();
            labelDiffGainRange = new Label();
            numericUpDownDiffGainStart = new NumericUpDown();
            numericUpDownDiffGainStop = new NumericUpDown();
            numericUpDownDiffGainStep = new NumericUpDown();

            buttonOptimizeDifferentialGain = new Button();
            buttonStop = new Button();
            buttonFinish = new Button();

            buttonExitSetGains = new Button();

            textBoxSetGains = new TextBox();

            mainPanel = new Panel();
            plotControl = new Control();
            plot1 = new object();
            plotOptimum = new object();
            // The panel fills the form, and ReadDeviceSettings enables or disables everything on
            // it as a single unit.
            mainPanel.Dock = DockStyle.Fill;
            mainPanel.Name = "mainGroupBox";

            //                    
            // labelGainValue
            //                    
            labelGainValue.AutoSize = true;
            labelGainValue.Font = new Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelGainValue.ForeColor = Color.Maroon;
            labelGainValue.Location = new Point(105, 27);
            labelGainValue.Name = "labelGainValue";
            labelGainValue.Size = new Size(64, 16);
            labelGainValue.TabIndex = 29;
            labelGainValue.Text = "Unknown";

            //                    
            // labelControlDeviceGain
            //                    
            labelControlDeviceGain.AutoSize = true;
            labelControlDeviceGain.Location = new Point(24, 27);
            labelControlDeviceGain.Name = "labelControlDeviceGain";
            labelControlDeviceGain.Size = new Size(32, 13);
            labelControlDeviceGain.TabIndex = 16;
            labelControlDeviceGain.Text = "Gain:";
            labelControlDeviceGain.TextAlign = ContentAlignment.TopRight;

            //                    
            // controlDeviceGain
            //                    
            controlDeviceGain.Location = new Point(191, 26);
            // The decimal(int[]) constructor takes the low, middle and high 32-bit words and a
            // flags word, so {GAIN_MAX, 0, 0, 0} is 255. Minimum keeps its default of 0, which
            // equals GAIN_MIN.
            controlDeviceGain.Maximum = new decimal(new int[] {
            GAIN_MAX,
            0,
            0,
            0});
            controlDeviceGain.Name = "controlDeviceGain";
            controlDeviceGain.Size = new Size(57, 20);
            controlDeviceGain.TabIndex = 14;
            controlDeviceGain.TabStop = false;

            //                    
            // buttonWriteGain
            //                    
            buttonWriteGain.ImeMode = ImeMode.NoControl;
            buttonWriteGain.Location = new Point(262, 24);
            buttonWriteGain.Name = "buttonWriteGain";
            buttonWriteGain.Size = new Size(51, 22);
            buttonWriteGain.TabIndex = 20;
            buttonWriteGain.TabStop = false;
            buttonWriteGain.Text = "Write";
            buttonWriteGain.UseVisualStyleBackColor = true;
            // All four Write buttons share this handler, which identifies the setting by comparing
            // the sender with column 2 of settingControls.
            buttonWriteGain.Click += new EventHandler(this.buttonWriteSetting_Click);

            //                    
            // labelDiffGainValue
            //                    
            labelDiffGainValue.AutoSize = true;
            labelDiffGainValue.Font = new Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelDiffGainValue.ForeColor = Color.Maroon;
            labelDiffGainValue.Location = new Point(105, 53);
            labelDiffGainValue.Name = "labelDiffGainValue";
            labelDiffGainValue.Size = new Size(64, 16);
            labelDiffGainValue.TabIndex = 29;
            labelDiffGainValue.Text = "Unknown";

            //                    
            // labelControlDeviceDiffGain
            //                    
            labelControlDeviceDiffGain.AutoSize = true;
            labelControlDeviceDiffGain.Location = new Point(24, 53);
            labelControlDeviceDiffGain.Name = "labelControlDeviceDiffGain";
            labelControlDeviceDiffGain.Size = new Size(83, 13);
            labelControlDeviceDiffGain.TabIndex = 17;
            labelControlDeviceDiffGain.Text = "Differential gain:";
            labelControlDeviceDiffGain.TextAlign = ContentAlignment.TopRight;

            //                    
            // controlDeviceDiffGain
            //                    
            controlDeviceDiffGain.Location = new Point(191, 52);
            controlDeviceDiffGain.Maximum = new decimal(new int[] {
            DIFFGAIN_MAX,
            0,
            0,
            0});
            controlDeviceDiffGain.Name = "controlDeviceDiffGain";
            controlDeviceDiffGain.Size = new Size(57, 20);
            controlDeviceDiffGain.TabIndex = 15;
            controlDeviceDiffGain.TabStop = false;

            //                    
            // buttonWriteDiffGain
            //                    
            buttonWriteDiffGain.ImeMode = ImeMode.NoControl;
            buttonWriteDiffGain.Location = new Point(262, 50);
            buttonWriteDiffGain.Name = "buttonWriteDiffGain";
            buttonWriteDiffGain.Size = new Size(51, 22);
            buttonWriteDiffGain.TabIndex = 23;
            buttonWriteDiffGain.TabStop = false;
            buttonWriteDiffGain.Text = "Write";
            buttonWriteDiffGain.UseVisualStyleBackColor = true;
            buttonWriteDiffGain.Click += new EventHandler(this.buttonWriteSetting_Click);

            //                    
            // labelHighVoltageValue
            //                    
            labelHighVoltageValue.AutoSize = true;
            labelHighVoltageValue.Font = new Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelHighVoltageValue.ForeColor = Color.Maroon;
            labelHighVoltageValue.Location = new Point(105, 79);
            labelHighVoltageValue.Name = "labelHighVoltageValue";
            labelHighVoltageValue.Size = new Size(64, 16);
            labelHighVoltageValue.TabIndex = 29;
            labelHighVoltageValue.Text = "Unknown";

            //                    
            // labelControlDeviceHighVoltage
            //                    
            labelControlDeviceHighVoltage.AutoSize = true;
            labelControlDeviceHighVoltage.Location = new Point(24, 79);
            labelControlDeviceHighVoltage.Name = "labelControlDeviceHighVoltage";
            labelControlDeviceHighVoltage.Size = new Size(83, 13);
            labelControlDeviceHighVoltage.TabIndex = 17;
            labelControlDeviceHighVoltage.Text = "High voltage:";
            labelControlDeviceHighVoltage.TextAlign = ContentAlignment.TopRight;

            //                    
            // controlDeviceHighVoltage
            //                    
            controlDeviceHighVoltage.Location = new Point(191, 78);
            controlDeviceHighVoltage.Maximum = new decimal(new int[] {
            HIGHVOLTAGE_MAX,
            0,
            0,
            0});
            controlDeviceHighVoltage.Name = "controlDeviceHighVoltage";
            controlDeviceHighVoltage.Size = new Size(57, 20);
            controlDeviceHighVoltage.TabIndex = 15;
            controlDeviceHighVoltage.TabStop = false;

            //                    
            // buttonWriteHighVoltage
            //                    
            buttonWriteHighVoltage.ImeMode = ImeMode.NoControl;
            buttonWriteHighVoltage.Location = new Point(262, 76);
            buttonWriteHighVoltage.Name = "buttonWriteHighVoltage";
            buttonWriteHighVoltage.Size = new Size(51, 22);
            buttonWriteHighVoltage.TabIndex = 23;
            buttonWriteHighVoltage.TabStop = false;
            buttonWriteHighVoltage.Text = "Write";
            buttonWriteHighVoltage.UseVisualStyleBackColor = true;
            buttonWriteHighVoltage.Click += new EventHandler(this.buttonWriteSetting_Click);

            //                    
            // labelPulseWidthValue
            //                    
            labelPulseWidthValue.AutoSize = true;
            labelPulseWidthValue.Font = new Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelPulseWidthValue.ForeColor = Color.Maroon;
            labelPulseWidthValue.Location = new Point(105, 105);
            labelPulseWidthValue.Name = "labelPulseWidthValue";
            labelPulseWidthValue.Size = new Size(64, 16);
            labelPulseWidthValue.TabIndex = 29;
            labelPulseWidthValue.Text = "Unknown";

            //                    
            // labelControlDevicePulseWidth
            //                    
            labelControlDevicePulseWidth.AutoSize = true;
            labelControlDevicePulseWidth.Location = new Point(24, 105);
            labelControlDevicePulseWidth.Name = "labelControlDevicePulseWidth";
            labelControlDevicePulseWidth.Size = new Size(83, 13);
            labelControlDevicePulseWidth.TabIndex = 17;
            labelControlDevicePulseWidth.Text = "Pulse width:";
            labelControlDevicePulseWidth.TextAlign = ContentAlignment.TopRight;

            //                    
            // controlDevicePulseWidth
            //                    
            controlDevicePulseWidth.Location = new Point(191, 104);
            controlDevicePulseWidth.Maximum = new decimal(new int[] {
            PULSEWIDTH_MAX,
            0,
            0,
            0});
            controlDevicePulseWidth.Name = "controlDevicePulseWidth";
            controlDevicePulseWidth.Size = new Size(57, 20);
            controlDevicePulseWidth.TabIndex = 15;
            controlDevicePulseWidth.TabStop = false;

            //                    
            // buttonWritePulseWidth
            //                    
            buttonWritePulseWidth.ImeMode = ImeMode.NoControl;
            buttonWritePulseWidth.Location = new Point(262, 102);
            buttonWritePulseWidth.Name = "buttonWritePulseWidth";
            buttonWritePulseWidth.Size = new Size(51, 22);
            buttonWritePulseWidth.TabIndex = 23;
            buttonWritePulseWidth.TabStop = false;
            buttonWritePulseWidth.Text = "Write";
            buttonWritePulseWidth.UseVisualStyleBackColor = true;
            buttonWritePulseWidth.Click += new EventHandler(this.buttonWriteSetting_Click);

            //                    
            // groupBoxOptimize
            //                    
            groupBoxOptimize.Controls.Add(labelDiffGainRange);
            groupBoxOptimize.Controls.Add(numericUpDownDiffGainStop);
            groupBoxOptimize.Controls.Add(numericUpDownDiffGainStart);
            groupBoxOptimize.Controls.Add(numericUpDownDiffGainStep);

            groupBoxOptimize.Controls.Add(labelLiveTime);
            groupBoxOptimize.Controls.Add(numericUpDownLiveTime);
            groupBoxOptimize.Controls.Add(numericUpDownFinalLiveTime);

            groupBoxOptimize.Controls.Add(labelROI);
            groupBoxOptimize.Controls.Add(numericUpDownROIStop);
            groupBoxOptimize.Controls.Add(numericUpDownROIStart);

            groupBoxOptimize.Location = new Point(27, 140);
            groupBoxOptimize.Name = "groupBoxOptimize";
            groupBoxOptimize.Size = new Size(405, 103);
            groupBoxOptimize.TabIndex = 26;
            groupBoxOptimize.TabStop = false;
            groupBoxOptimize.Text = "Optimize differential gain parameters";
            
            //                    
            // labelROI
            //                    
            labelROI.AutoSize = true;
            labelROI.ImeMode = ImeMode.NoControl;
            labelROI.Location = new Point(63, 21);
            labelROI.Name = "labelROI";
            labelROI.Size = new Size(117, 13);
            labelROI.TabIndex = 18;
            labelROI.Text = "ROI start and stop (ch):";
            labelROI.TextAlign = ContentAlignment.TopRight;

            //                    
            // numericUpDownROIStart
            //                    
            numericUpDownROIStart.Location = new Point(186, 19);
            // Both ROI spin boxes span 0 to 4095, the range OnDeviceChanged clamps file values
            // into, so loaded values always fit.
            numericUpDownROIStart.Maximum = new decimal(new int[] {
            CHANNEL_MAX,
            0,
            0,
            0});
            numericUpDownROIStart.Name = "numericUpDownROIStart";
            numericUpDownROIStart.Size = new Size(57, 20);
            numericUpDownROIStart.TabIndex = 15;
            numericUpDownROIStart.TabStop = false;

            //                    
            // numericUpDownROIStop
            //                    
            numericUpDownROIStop.Location = new Point(248, 19);
            numericUpDownROIStop.Maximum = new decimal(new int[] {
            CHANNEL_MAX,
            0,
            0,
            0});
            numericUpDownROIStop.Name = "numericUpDownROIStop";
            numericUpDownROIStop.Size = new Size(57, 20);
            numericUpDownROIStop.TabIndex = 16;
            numericUpDownROIStop.TabStop = false;

            //                    
            // labelLiveTime
            //                    
            labelLiveTime.AutoSize = true;
            labelLiveTime.ImeMode = ImeMode.NoControl;
            labelLiveTime.Location = new Point(29, 47);
            labelLiveTime.Name = "labelLiveTime";
            labelLiveTime.Size = new Size(66, 13);
            labelLiveTime.TabIndex = 20;
            labelLiveTime.Text = "Live time optimize and final (s):";
            labelLiveTime.TextAlign = ContentAlignment.TopRight;

            //                    
            // numericUpDownLiveTime
            //
            numericUpDownLiveTime.Location = new Point(186, 45);
            // A Minimum of 1 matches the lower clamp OnDeviceChanged applies to live times loaded
            // from the file.
            numericUpDownLiveTime.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            numericUpDownLiveTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            numericUpDownLiveTime.Name = "numericUpDownLiveTime";
            numericUpDownLiveTime.Size = new Size(57, 20);
            numericUpDownLiveTime.TabIndex = 19;
            numericUpDownLiveTime.TabStop = false;
            numericUpDownLiveTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});

            //                    
            // numericUpDownFinalLiveTime
            //
            numericUpDownFinalLiveTime.Location = new Point(248, 45);
            numericUpDownFinalLiveTime.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            numericUpDownFinalLiveTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            numericUpDownFinalLiveTime.Name = "numericUpDownFinalLiveTime";
            numericUpDownFinalLiveTime.Size = new Size(57, 20);
            numericUpDownFinalLiveTime.TabIndex = 19;
            numericUpDownFinalLiveTime.TabStop = false;
            numericUpDownFinalLiveTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});

            //                    
            // labelDiffGainRange
            //                    
            labelDiffGainRange.AutoSize = true;
            labelDiffGainRange.ImeMode = ImeMode.NoControl;
            labelDiffGainRange.Location = new Point(21, 73);
            labelDiffGainRange.Name = "labelDiffGainRange";
            labelDiffGainRange.Size = new Size(150, 13);
            labelDiffGainRange.TabIndex = 23;
            labelDiffGainRange.Text = "Differential gain start, stop, step:";
            labelDiffGainRange.TextAlign = ContentAlignment.TopRight;

            //                    
            // numericUpDownDiffGainStart
            //       
            numericUpDownDiffGainStart.Location = new Point(186, 71);
            // Gain start and stop span 0 to 255, the range OnDeviceChanged clamps file values
            // into.
            numericUpDownDiffGainStart.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            numericUpDownDiffGainStart.Name = "numericUpDownDiffGainStart";
            numericUpDownDiffGainStart.Size = new Size(57, 20);
            numericUpDownDiffGainStart.TabIndex = 21;
            numericUpDownDiffGainStart.TabStop = false;

            //                    
            // numericUpDownDiffGainStop
            //
            numericUpDownDiffGainStop.Location = new Point(248, 71);
            numericUpDownDiffGainStop.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            numericUpDownDiffGainStop.Name = "numericUpDownDiffGainStop";
            numericUpDownDiffGainStop.Size = new Size(57, 20);
            numericUpDownDiffGainStop.TabIndex = 22;
            numericUpDownDiffGainStop.TabStop = false;

            //                    
            // numericUpDownDiffGainStep
            //
            numericUpDownDiffGainStep.Location = new Point(310, 71);
            numericUpDownDiffGainStep.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            // A Minimum of 1 keeps dgainstep nonzero, so the division that computes numpnts in
            // buttonOptimizeDifferentialGain_Click never divides by zero.
            numericUpDownDiffGainStep.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            numericUpDownDiffGainStep.Name = "numericUpDownDiffGainStep";
            numericUpDownDiffGainStep.Size = new Size(57, 20);
            numericUpDownDiffGainStep.TabIndex = 22;
            numericUpDownDiffGainStep.TabStop = false;
            numericUpDownDiffGainStep.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});

            //                    
            // buttonOptimizeDifferentialGain
            //   
            buttonOptimizeDifferentialGain.ImeMode = ImeMode.NoControl;
            buttonOptimizeDifferentialGain.Location = new Point(27, 260);
            buttonOptimizeDifferentialGain.Name = "buttonOptimizeDifferentialGain";
            buttonOptimizeDifferentialGain.Size = new Size(115, 22);
            buttonOptimizeDifferentialGain.TabIndex = 24;
            buttonOptimizeDifferentialGain.TabStop = false;
            buttonOptimizeDifferentialGain.Text = "Optimize diff gain";
            buttonOptimizeDifferentialGain.UseVisualStyleBackColor = true;
            buttonOptimizeDifferentialGain.Click += new EventHandler(this.buttonOptimizeDifferentialGain_Click);

            //                    
            // buttonStop
            //
            buttonStop.ImeMode = ImeMode.NoControl;
            buttonStop.Location = new Point(157, 260);
            buttonStop.Name = "buttonStop";
            buttonStop.Size = new Size(105, 22);
            buttonStop.TabIndex = 27;
            buttonStop.TabStop = false;
            buttonStop.Text = "Abort optimization";
            buttonStop.UseVisualStyleBackColor = true;
            buttonStop.Click += new EventHandler(this.buttonStop_Click);

            //                    
            // buttonFinish
            //
            buttonFinish.ImeMode = ImeMode.NoControl;
            buttonFinish.Location = new Point(277, 260);
            buttonFinish.Name = "buttonFinish";
            buttonFinish.Size = new Size(105, 22);
            buttonFinish.TabIndex = 27;
            buttonFinish.TabStop = false;
            buttonFinish.Text = "Finish optimization";
            buttonFinish.UseVisualStyleBackColor = true;
            buttonFinish.Click += new EventHandler(this.buttonFinish_Click);

            // Exit button.
            //                    
            // buttonExitSetGains
            //                    
            buttonExitSetGains.Location = new Point(396, 260);
            buttonExitSetGains.Name = "buttonExitSetGains";
            buttonExitSetGains.Size = new Size(35, 22);
            buttonExitSetGains.TabIndex = 18;
            buttonExitSetGains.TabStop = false;
            buttonExitSetGains.Text = "Exit";
            buttonExitSetGains.UseVisualStyleBackColor = true;
            buttonExitSetGains.Click += new EventHandler(this.buttonExitSetGains_Click);

            //
            // textBoxSetGains
            //
            textBoxSetGains.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            // Anchored on all four sides, so the log grows with the form while the controls above
            // it keep their positions.
            textBoxSetGains.Location = new Point(27, 557);
            textBoxSetGains.Multiline = true;
            textBoxSetGains.Name = "textBoxSetGains";
            textBoxSetGains.ReadOnly = true;
            textBoxSetGains.ScrollBars = ScrollBars.Both;
            textBoxSetGains.Size = new Size(405, 80);
            textBoxSetGains.TabIndex = 25;
            textBoxSetGains.TabStop = false;

            // 
            // SetSpectrometerGains
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new Size(459, 663);
            Controls.Add(mainPanel);
            mainPanel.Controls.Add(labelGainValue);
            mainPanel.Controls.Add(labelControlDeviceGain);
            mainPanel.Controls.Add(controlDeviceGain);
            mainPanel.Controls.Add(buttonWriteGain);
            mainPanel.Controls.Add(labelDiffGainValue);
            mainPanel.Controls.Add(labelControlDeviceDiffGain);
            mainPanel.Controls.Add(controlDeviceDiffGain);
            mainPanel.Controls.Add(buttonWriteDiffGain);
            mainPanel.Controls.Add(labelHighVoltageValue);
            mainPanel.Controls.Add(labelControlDeviceHighVoltage);
            mainPanel.Controls.Add(controlDeviceHighVoltage);
            mainPanel.Controls.Add(buttonWriteHighVoltage);
            mainPanel.Controls.Add(labelPulseWidthValue);
            mainPanel.Controls.Add(labelControlDevicePulseWidth);
            mainPanel.Controls.Add(controlDevicePulseWidth);
            mainPanel.Controls.Add(buttonWritePulseWidth);
            mainPanel.Controls.Add(groupBoxOptimize);
            mainPanel.Controls.Add(buttonOptimizeDifferentialGain);
            mainPanel.Controls.Add(buttonStop);
            mainPanel.Controls.Add(buttonFinish);
            mainPanel.Controls.Add(buttonExitSetGains);
            mainPanel.Controls.Add(textBoxSetGains);

            // MinimumSize stops the form from shrinking below the fixed layout of the controls and
            // graph.
            MaximizeBox = false;
            MinimumSize = new Size(467, 697);
            Name = "SetSpectrometerGains";
            ShowIcon = false;
            Text = "LCS Optimization 1.0.1";
            // On closing, the handler detaches both acquisition-stop handlers and stops any
            // acquisition that is still running.
            FormClosing += new FormClosingEventHandler(this.SetSpectrometerGains_FormClosing);

            // Make the XY graph.
            createXYGraph(ref plotControl, new Rectangle(27, 297, 405, 250));

        }
        
        /// <summary>
        /// Only a device with product ID 256 enables the panel. Each setting is read on its own: a
        /// successful read stores the shown value in column 2 of SETTINGS, undoing the inversion
        /// for the first three, and sets settingKnown. The label set here shows the raw value, but
        /// OnDeviceChanged then calls updateSettingsDisplay, which shows currentSetting copied from
        /// column 2. A failed read leaves column 2 at its earlier value and the setting unknown.
        /// </summary>
        private void ReadDeviceSettings()
        {
            // Requires settingKnown to exist, so it may only run after OnDeviceChanged has created
            // the array.
            if (ActiveDevice != null && ActiveDevice.DeviceProductID == 256) {
                mainPanel.Enabled = true;
                
                // Set the new value.
                byte dgainvalue = 0;
                // For inverted settings the device stores maximum minus the shown value, so a raw
                // 155 becomes a shown differential gain of 255 - 155 = 100.
                if (ActiveDevice.Device.GetConfigurationSettingUInt8(ConfigurationID.DALF_Differential_Gain, ref dgainvalue)) {
                    SETTINGS[0][2] = (byte)(DIFFGAIN_MAX - dgainvalue);
                    labelDiffGainValue.Text = dgainvalue.ToString();
                    settingKnown[0] = true;
                }
                byte gainvalue = 0;
                if (ActiveDevice.Device.GetConfigurationSettingUInt8(ConfigurationID.VID_Gain_Control, ref gainvalue)) {
                    SETTINGS[1][2] = (byte)(GAIN_MAX - gainvalue);
                    labelGainValue.Text = gainvalue.ToString();
                    settingKnown[1] = true;
                }
                byte highvoltagevalue = 0;
                if (ActiveDevice.Device.GetConfigurationSettingUInt8(ConfigurationID.HV_Value, ref highvoltagevalue)) {
                    SETTINGS[2][2] = (byte)(HIGHVOLTAGE_MAX - highvoltagevalue);
                    labelHighVoltageValue.Text = highvoltagevalue.ToString();
                    settingKnown[2] = true;
                }
                byte pulsewidthvalue = 0;
                if (ActiveDevice.Device.GetConfigurationSettingUInt8(ConfigurationID.PEAKDETECT_Pulse_Width, ref pulsewidthvalue)) {
                    // Pulse width has an invert flag of 0 in SETTINGS, so the raw value is the
                    // shown value.
                    SETTINGS[3][2] = pulsewidthvalue;
                    labelPulseWidthValue.Text = pulsewidthvalue.ToString();
                    settingKnown[3] = true;
                }
            } else {
                // With no device or another product, every control on the panel is disabled,
                // including the Write buttons and the Optimize button.
                mainPanel.Enabled = false;
            }
        }

        /// <summary>
        /// Runs on every ActiveDevice change. It reloads the sweep parameters, validates them, sets
        /// up the spin boxes, rebuilds the setting arrays, reads the device and draws the initial
        /// graph. The local dgain and numpnts hide the fields of the same name, so the field
        /// numpnts is not changed here.
        /// </summary>
        private void OnDeviceChanged()
        {
            bool bGotFile = false;
            int roiminchinitial;
            int roimaxchinitial;
            int livetimeinitial;
            int finallivetimeinitial;
            int diffgainstartinitial = OPT_DIFFGAIN_MIN;
            int diffgainstopinitial = OPT_DIFFGAIN_MAX;
            int diffgainstepinitial = OPT_DIFFGAIN_STEP;
            
            int dgain;
            int numpnts;

            roiminchinitial = OPT_ROI_MIN_CHANNEL;
            roimaxchinitial = OPT_ROI_MAX_CHANNEL;
            livetimeinitial = OPT_LIVE_TIME;
            finallivetimeinitial = FINAL_LIVE_TIME;
            // ReadLine returns null at end of file and int.Parse then throws, as it also does on
            // non-numeric text; the empty catch absorbs all of these, so a short or malformed file
            // leaves bGotFile false.
            try {
                StreamReader myFile = File.OpenText(INITFILESPEC);
                roiminchinitial = int.Parse(myFile.ReadLine());
                roimaxchinitial = int.Parse(myFile.ReadLine());
                livetimeinitial = int.Parse(myFile.ReadLine());
                finallivetimeinitial = int.Parse(myFile.ReadLine());
                diffgainstartinitial = int.Parse(myFile.ReadLine());
                diffgainstopinitial = int.Parse(myFile.ReadLine());
                diffgainstepinitial = int.Parse(myFile.ReadLine());
                myFile.Close();
                bGotFile = true;
            } catch {
            }

            
            // A failure partway through parsing can leave some values from the file and the rest
            // from defaults; this block restores all seven defaults, so file values are used only
            // as a complete set.
            if (!bGotFile) {
                roiminchinitial = OPT_ROI_MIN_CHANNEL;
                roimaxchinitial = OPT_ROI_MAX_CHANNEL;
                livetimeinitial = OPT_LIVE_TIME;
                finallivetimeinitial = FINAL_LIVE_TIME;
                diffgainstartinitial = OPT_DIFFGAIN_MIN;
                diffgainstopinitial = OPT_DIFFGAIN_MAX;
                diffgainstepinitial = OPT_DIFFGAIN_STEP;
            }
            // ROI bounds are clamped into 0..4095 and then put in order, so a file holding 1200
            // and 900 yields start 900 and stop 1200.
            if (roiminchinitial < CHANNEL_MIN) {
                roiminchinitial = CHANNEL_MIN;
            }
            if (roiminchinitial > CHANNEL_MAX) {
                roiminchinitial = CHANNEL_MAX;
            }
            if (roimaxchinitial < CHANNEL_MIN) {
                roimaxchinitial = CHANNEL_MIN;
            }
            if (roimaxchinitial > CHANNEL_MAX) {
                roimaxchinitial = CHANNEL_MAX;
            }
            if (roiminchinitial > roimaxchinitial) {
                int temp = roiminchinitial;
                roiminchinitial = roimaxchinitial;
                roimaxchinitial = temp;
            }
            // Values below 1 are raised to 1; assigning a NumericUpDown a Value below its Minimum
            // of 1 would throw.
            if (livetimeinitial < 1) {
                livetimeinitial = 1;
            }
            if (finallivetimeinitial < 1) {
                finallivetimeinitial = 1;
            }
            // Gain start and stop are clamped into 0..255, the range of the gain spin boxes.
            if (diffgainstartinitial < DIFFGAIN_MIN) {
                diffgainstartinitial = DIFFGAIN_MIN;
            }
            if (diffgainstartinitial > DIFFGAIN_MAX) {
                diffgainstartinitial = DIFFGAIN_MAX;
            }
            if (diffgainstopinitial < DIFFGAIN_MIN) {
                diffgainstopinitial = DIFFGAIN_MIN;
            }
            if (diffgainstopinitial > DIFFGAIN_MAX) {
                diffgainstopinitial = DIFFGAIN_MAX;
            }
            // Equal start and stop would give a one-point sweep, so both revert to 50 and 130.
            // This runs before the swap, so reversed values such as 130 and 50 are kept and put in
            // order below.
            if (diffgainstartinitial == diffgainstopinitial) {
                diffgainstartinitial = OPT_DIFFGAIN_MIN;
                diffgainstopinitial = OPT_DIFFGAIN_MAX;
            }
            if (diffgainstartinitial > diffgainstopinitial) {
                int temp = diffgainstartinitial;
                diffgainstartinitial = diffgainstopinitial;
                diffgainstopinitial = temp;
            }
            // The step is kept within the step control's range of 1 to 255.
            if (diffgainstepinitial < 1) {
                diffgainstepinitial = 1;
            }
            if (diffgainstepinitial > 255) {
                diffgainstepinitial = 255;
            }
            // Integer division drops any remainder, so the stop value is reached only when the
            // span is a multiple of the step: 50..130 in steps of 3 gives 80 / 3 + 1 = 27 points,
            // the last at 50 + 26 * 3 = 128.
            numpnts = (diffgainstopinitial - diffgainstartinitial) / diffgainstepinitial + 1;
            this.xdgain = new double[numpnts];
            this.yfwhm = new double[numpnts];
            for (int i = 0; i < numpnts; i++) {
                dgain = diffgainstartinitial + i * diffgainstepinitial;
                xdgain[i] = dgain;
                yfwhm[i] = 0;
            }
            // The marker starts at the gain start with an FWHM of 0 until a pass reports a real
            // value.
            this.xdgainoptimum = new double[1];
            this.yfwhmoptimum = new double[1];
            xdgainoptimum[0] = diffgainstartinitial;
            yfwhmoptimum[0] = 0;
            // After the clamps above, every value lies within its spin box's range. Assigning them
            // starts nothing; the sweep reads them again when Optimize is clicked.
            numericUpDownROIStart.Value = roiminchinitial;
            numericUpDownROIStop.Value = roimaxchinitial;
            numericUpDownLiveTime.Value = livetimeinitial;
            numericUpDownFinalLiveTime.Value = finallivetimeinitial;
            numericUpDownDiffGainStart.Value = diffgainstartinitial;
            numericUpDownDiffGainStop.Value = diffgainstopinitial;
            numericUpDownDiffGainStep.Value = diffgainstepinitial;

            // Row order matches SETTINGS, so a single index selects a setting's controls, limits,
            // texts and configuration ID.
            settingControls = new object[NUMBER_SETTINGS][]
            {
                new object[3] {labelDiffGainValue, controlDeviceDiffGain, buttonWriteDiffGain},
                new object[3] {labelGainValue, controlDeviceGain, buttonWriteGain},
                new object[3] {labelHighVoltageValue, controlDeviceHighVoltage, buttonWriteHighVoltage},
                new object[3] {labelPulseWidthValue, controlDevicePulseWidth, buttonWritePulseWidth}
            };
            // Fresh arrays, so every setting starts as unknown with value 0 until the device read
            // below succeeds.
            currentSetting = new byte[NUMBER_SETTINGS];
            settingKnown = new bool[NUMBER_SETTINGS];

            // Must follow the creation of settingKnown, because it writes that array.
            ReadDeviceSettings();
            
            // Column 2 is copied whether or not its read succeeded, so an unread setting takes its
            // default or an earlier device's value but still displays as "Unknown".
            for (int i = 0; i < NUMBER_SETTINGS; i++) {
                currentSetting[i] = SETTINGS[i][2];
            }
            updateSettingsDisplay();

            // Draw the configuration values.
            plotPen = new Pen(Color.Red, 1.0f);
            plotSymbol = new GraphicsPath();
            plotSymbol.AddArc(-2, -2, 4, 4, 0.0F, 360.0F);

            // The optimum marker is a circle of radius 4 plus separate line figures drawn above
            // the point (negative Y offsets); StartFigure before each group keeps the strokes from
            // being joined.
            plotOptimumPen = new Pen(Color.White, 1.0f);
            plotOptimumSymbol = new GraphicsPath();
            plotOptimumSymbol.AddArc(-4, -4, 8, 8, 0.0F, 360.0F);
            plotOptimumSymbol.StartFigure();
            plotOptimumSymbol.AddLines(new Point[] { new Point(-3, -29), new Point(-3, -35), new Point(0, -29), new Point(3, -35), new Point(3, -29) });
            plotOptimumSymbol.StartFigure();
            plotOptimumSymbol.AddLines(new Point[] { new Point(0, -21), new Point(0, -27) });
            plotOptimumSymbol.StartFigure();
            plotOptimumSymbol.AddLines(new Point[] { new Point(-2, -13), new Point(-2, -19), new Point(2, -13), new Point(2, -19) });
            plotOptimumSymbol.StartFigure();
            plotOptimumSymbol.AddLines(new Point[] { new Point(-2, -8), new Point(0, -6), new Point(0, -11) });
            plotOptimumSymbol.StartFigure();
            plotOptimumSymbol.AddLines(new Point[] { new Point(2, -8), new Point(0, -6) });
            // Draws the all-zero initial curve and sets the X axis with a margin of 2 gain units,
            // so 50..130 shows 48..132. The fixed Y range of 10 to 20 stays until the first pass
            // rescales it.
            displayXYPlot(plotControl, out plot1, xdgain, yfwhm, numpnts, plotPen, plotSymbol);
            setXYGraphAttribute(plotControl, (int)XY_ATTRIBUTE.XAXIS_MIN, ((double)(diffgainstartinitial - 2)).ToString());
            setXYGraphAttribute(plotControl, (int)XY_ATTRIBUTE.XAXIS_MAX, ((double)(diffgainstopinitial + 2)).ToString());
            setXYGraphAttribute(plotControl, (int)XY_ATTRIBUTE.YAXIS_MIN, 10.0.ToString());
            setXYGraphAttribute(plotControl, (int)XY_ATTRIBUTE.YAXIS_MAX, 20.0.ToString());
            setXYGraphAttribute(plotControl, (int)XY_ATTRIBUTE.XAXIS_TITLE, "Differential gain");
            setXYGraphAttribute(plotControl, (int)XY_ATTRIBUTE.YAXIS_TITLE, "FWHM peak width [channels]");
            // The marker trace is added after the curve, the same order the acquisition handler
            // uses on each redraw.
            displayXYPlot(plotControl, out plotOptimum, xdgainoptimum, yfwhmoptimum, 1, plotOptimumPen, plotOptimumSymbol);

            // Repaints the form so the new values and graph show at once.
            this.Refresh();
        }
        
        // Try to create the XY graph.
        private int createXYGraph(ref Control ps_GraphControl, Rectangle ps_GraphRect)
        {
            // Replaces the caller's control with a new XYPlot at the given rectangle and adds it
            // to mainPanel; it always returns 0. The constructor passes plotControl by ref, so
            // afterwards that field is the XYPlot that the other graph methods cast to.
            ps_GraphControl = new XYPlot();
            ps_GraphControl.Location = new Point(ps_GraphRect.X, ps_GraphRect.Y);
            ps_GraphControl.Size = new Size(ps_GraphRect.Width, ps_GraphRect.Height);
            // Adding the graph to mainPanel means it is enabled and disabled together with the
            // other controls.
            mainPanel.Controls.Add(ps_GraphControl);
            return 0;
        }

        // Update the XY plot by deleting the old trace.
        public int deleteXYPlot(Control ps_PlotControl, object ps_XYTrace)
        {
            ((XYPlot)ps_PlotControl).XYTraceList.Remove((XYTrace)ps_XYTrace);
            // The result of Remove is not checked, and the method always returns 0; callers pass
            // the object that displayXYPlot returned earlier.
            return 0;
        }

        // Update the XY plot by adding a new trace.
        private int displayXYPlot(Control ps_PlotControl, out object ps_XYTrace, double[] ps_XValues, double[] ps_YValues, int ps_NumPoints, Pen ps_PlotPen, GraphicsPath ps_PlotSymbol)
        {
            // Builds a new trace of exactly ps_NumPoints points, copying from the input arrays and
            // filling with 0.0 any points beyond a shorter array; for example, 5 points with an X
            // array of length 3 gives x0, x1, x2, 0, 0. The new trace is returned through the out
            // parameter so that the caller can remove it before the next redraw.
            int i;
            int N1;
            int N2;

            // GetLength(0) is the length of these one-dimensional arrays; it limits how many
            // values can be copied.
            N1 = ps_XValues.GetLength(0);
            N2 = ps_YValues.GetLength(0);
            // The values are copied into fresh arrays, so later writes to xdgain or yfwhm appear
            // only after the trace is rebuilt.
            ps_XYTrace = new XYTrace("XY0", new double[ps_NumPoints], new double[ps_NumPoints], true);

            // Zero-fill is used only when ps_NumPoints exceeds the input length; otherwise just
            // the first ps_NumPoints values are taken.
            if (ps_NumPoints > N1) {
                for (i = 0; i < N1; i++) {
                    ((XYTrace)ps_XYTrace).X[i] = ps_XValues[i];
                }
                for (i = N1; i < ps_NumPoints; i++) {
                    ((XYTrace)ps_XYTrace).X[i] = 0.0;
                }
            } else {
                for (i = 0; i < ps_NumPoints; i++) {
                    ((XYTrace)ps_XYTrace).X[i] = ps_XValues[i];
                }
            }

            if (ps_NumPoints > N2) {
                for (i = 0; i < N2; i++) {
                    ((XYTrace)ps_XYTrace).Y[i] = ps_YValues[i];
                }
                for (i = N2; i < ps_NumPoints; i++) {
                    ((XYTrace)ps_XYTrace).Y[i] = 0.0;
                }
            } else {
                for (i = 0; i < ps_NumPoints; i++) {
                    ((XYTrace)ps_XYTrace).Y[i] = ps_YValues[i];
                }
            }

            ((XYTrace)ps_XYTrace).LinePen = ps_PlotPen;
            ((XYTrace)ps_XYTrace).SymbolPen = ps_PlotPen;
            ((XYTrace)ps_XYTrace).Symbol = ps_PlotSymbol;
            ((XYPlot)ps_PlotControl).XYTraceList.Add((XYTrace)ps_XYTrace);

            // The same pen draws the connecting line and the symbols, and the trace becomes
            // visible once it is in XYTraceList.
            return 0;
        }
        
        // Set the axis limits.
        public int setXYGraphAttribute(Control ps_GraphControl, int ps_GraphAttribute, string ps_GraphAttributeValue)
        {
            // Axis limits are parsed with double.TryParse, and text that fails to parse leaves the
            // axis unchanged without any message. Callers build these strings with ToString, which
            // uses the current culture, as TryParse does, so the values parse back correctly.
            double temp = 0;
            switch (ps_GraphAttribute) {
                case (int)XY_ATTRIBUTE.XAXIS_MIN:
                    if (double.TryParse(ps_GraphAttributeValue, out temp)) {
                        ((XYPlot)ps_GraphControl).XAxis.Min = temp;
                    }
                    break;
                case (int)XY_ATTRIBUTE.XAXIS_MAX:
                    if (double.TryParse(ps_GraphAttributeValue, out temp)) {
                        ((XYPlot)ps_GraphControl).XAxis.Max = temp;
                    }
                    break;
                case (int)XY_ATTRIBUTE.YAXIS_MIN:
                    if (double.TryParse(ps_GraphAttributeValue, out temp)) {
                        ((XYPlot)ps_GraphControl).YAxis.Min = temp;
                    }
                    break;
                case (int)XY_ATTRIBUTE.YAXIS_MAX:
                    if (double.TryParse(ps_GraphAttributeValue, out temp)) {
                        ((XYPlot)ps_GraphControl).YAxis.Max = temp;
                    }
                    break;
                case (int)XY_ATTRIBUTE.XAXIS_TITLE:
                    ((XYPlot)ps_GraphControl).XAxis.Title = ps_GraphAttributeValue;
                    break;
                case (int)XY_ATTRIBUTE.YAXIS_TITLE:
                    ((XYPlot)ps_GraphControl).YAxis.Title = ps_GraphAttributeValue;
                    break;
                // An unrecognised attribute changes nothing but still triggers the refresh below;
                // every case returns 0.
                default:
                    break;
            }
            ((XYPlot)ps_GraphControl).Refresh();
            return 0;
        }

        private void SetSpectrometerGains_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Marks the sweep as aborted in case FinishOptimisation or OptimiseStep runs again for
            // this form.
            this.stopOptimize = 2;
            // Removing with a new delegate works because delegates compare equal when they share
            // target and method; this stops either handler from running into the closing form.
            USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop -= new EventHandler(USBSpectrometerInstance_FinalAcquisitionFinished);
            USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop -= new EventHandler(USBSpectrometerInstance_OnAcquisitionStop);
            USBSpectrometer.USBSpectrometerInstance.stopAcquisition();
            // Generally, it is necessary to ensure that the thread has terminated before allowing the calling thread access to the generated data.
            // But the main window is quiescent and should not change until attempts are made to interact with the application.
            Thread.Sleep(100);
        }

        /// <summary>
        /// Close raises FormClosing, so the cleanup in SetSpectrometerGains_FormClosing also runs
        /// when leaving through Exit.
        /// </summary>
        private void buttonExitSetGains_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonWriteSetting_Click(object sender, EventArgs e)
        {
            // Get the current device and the setting.
            int setting;
            // The sender is compared by reference with each row's Write button to find the setting
            // index.
            if (sender == this.settingControls[0][2]) {
                setting = 0;
            } else if (sender == this.settingControls[1][2]) {
                setting = 1;
            } else if (sender == this.settingControls[2][2]) {
                setting = 2;
            } else if (sender == this.settingControls[3][2]) {
                setting = 3;
            } else {
                // Any other sender is only logged and nothing is written to the device.
                this.textBoxSetGains.AppendText("No setting changed" + Environment.NewLine);
                return;
            }

            // Take the current value from the control and limit it to the allowed range.
            int settingvalue = (int)((NumericUpDown)this.settingControls[setting][1]).Value;
            // The value is truncated to int and clamped to the setting's SETTINGS limits, and the
            // clamped value is written back to the spin box so the display matches what is sent.
            if (settingvalue < SETTINGS[setting][0]) {
                settingvalue = SETTINGS[setting][0];
                ((NumericUpDown)this.settingControls[setting][1]).Value = SETTINGS[setting][0];
            } else if (settingvalue > SETTINGS[setting][1]) {
                settingvalue = SETTINGS[setting][1];
                ((NumericUpDown)this.settingControls[setting][1]).Value = SETTINGS[setting][1];
            }
            // On success the shown value is stored and marked known, giving a log line such as
            // "Gain set to 200".
            if (setSetting(setting, settingvalue) == true) {
                this.currentSetting[setting] = (byte)settingvalue;
                this.settingKnown[setting] = true;
                this.updateSettingsDisplay();
                this.textBoxSetGains.AppendText(SETTINGS_TEXT[setting][0] + settingvalue.ToString() + Environment.NewLine);
            } else {
                // On failure the device value is uncertain, so the setting is marked unknown and
                // its label shows "Unknown".
                this.settingKnown[setting] = false;
                this.updateSettingsDisplay();
                this.textBoxSetGains.AppendText(SETTINGS_TEXT[setting][1] + Environment.NewLine);
            }
        }

        /// <summary>
        /// Returns false when there is no device; otherwise it writes one byte with the
        /// configuration ID from column 3 and returns the device call's result.
        /// </summary>
        private bool setSetting(int setting, int settingvalue)
        {
            if (ActiveDevice == null) {
                return false;
            }

            // Inverted settings are written as maximum minus the shown value: a shown high voltage
            // of 40 goes to the device as 255 - 40 = 215, while a pulse width of 40 goes as 40.
            if (SETTINGS[setting][4] != 0) {
                settingvalue = SETTINGS[setting][1] - settingvalue;
            }             
            return ActiveDevice.Device.SetConfigurationSettingUInt8((ConfigurationID)SETTINGS[setting][3], (byte)settingvalue);
        }

        /// <summary>
        /// Resets the stop and error state, copies and orders the inputs, prepares the curve arrays
        /// and the spectrometer, locks the setting controls, saves the parameters and runs the
        /// first pass.
        /// </summary>
        private void buttonOptimizeDifferentialGain_Click(object sender, EventArgs e)
        {
            this.stopOptimize = 0;
            this.errorcode = 0;

            this.dgainstart = (int)numericUpDownDiffGainStart.Value;
            this.dgainstop = (int)numericUpDownDiffGainStop.Value;
            this.dgainstep = (int)numericUpDownDiffGainStep.Value;
            this.livetime = (int)numericUpDownLiveTime.Value;
            this.finallivetime = (int)numericUpDownFinalLiveTime.Value;
            this.roiminch = (int)numericUpDownROIStart.Value;
            this.roimaxch = (int)numericUpDownROIStop.Value;
            // Equal start and stop end the click at once, before any field that a running sweep
            // uses has changed, and nothing is logged.
            if (dgainstart == dgainstop) {
                return;
            }
            if (dgainstart > dgainstop) {
                int temp = dgainstart;
                dgainstart = dgainstop;
                dgainstop = temp;
            }
            // Uses the same point formula as OnDeviceChanged; the default 50..130 step 2 gives 41
            // passes.
            this.numpnts = (this.dgainstop - this.dgainstart) / this.dgainstep + 1;
            this.xdgain = new double[this.numpnts];
            this.yfwhm = new double[this.numpnts];
            for (int i = 0; i < numpnts; i++) {
                this.dgain = this.dgainstart + i * this.dgainstep;
                this.xdgain[i] = this.dgain;
                this.yfwhm[i] = 0;
            }
            // Equal ROI bounds return after numpnts and the curve arrays have been rebuilt but
            // before any command is sent to the spectrometer.
            if (this.roiminch == this.roimaxch) {
                return;
            }
            if (this.roiminch > this.roimaxch) {
                int temp = this.roiminch;
                this.roiminch = this.roimaxch;
                this.roimaxch = temp;
            }
            // The ROI is passed to the spectrometer, and the cursor goes to its midpoint, so
            // 650..1000 puts it at 825; cursorloc is later passed to getROIData.
            USBSpectrometer.USBSpectrometerInstance.defineROILimits(this.roiminch, this.roimaxch);
            this.cursorloc = (this.roiminch + this.roimaxch) / 2;
            USBSpectrometer.USBSpectrometerInstance.MainCursorIndex = this.cursorloc;
            // A 10 ms pause follows each command; the same live time applies to every pass of this
            // sweep.
            Thread.Sleep(COMMAND_WAITTIME);
            USBSpectrometer.USBSpectrometerInstance.setLiveTime(this.livetime);
            Thread.Sleep(COMMAND_WAITTIME);

            // Lock the controls.
            controlEnable(false);

            // Write the initial optimization parameters to the file.
            try {
                // The validated and ordered values are saved in the same seven-line order
                // OnDeviceChanged reads, so the next device change restores them; any write
                // failure is absorbed.
                string s1;
                StreamWriter myFile = File.CreateText(INITFILESPEC);
                s1 = roiminch.ToString("0");
                myFile.WriteLine(s1);
                s1 = roimaxch.ToString("0");
                myFile.WriteLine(s1);
                s1 = livetime.ToString("0");
                myFile.WriteLine(s1);
                s1 = finallivetime.ToString("0");
                myFile.WriteLine(s1);
                s1 = dgainstart.ToString("0");
                myFile.WriteLine(s1);
                s1 = dgainstop.ToString("0");
                myFile.WriteLine(s1);
                s1 = dgainstep.ToString("0");
                myFile.WriteLine(s1);
                myFile.Close();
            } catch {
            }

            // Start the optimization by setting the smallest differential gain.
            this.textBoxSetGains.AppendText("Starting optimization with differential gain: " + dgainstart.ToString() + Environment.NewLine);
            // Removing before adding leaves exactly one subscription even after repeated clicks,
            // so each acquisition is processed only once.
            this._optimisePassIndex = 0;
            USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop -= new EventHandler(this.USBSpectrometerInstance_OnAcquisitionStop);
            USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop += new EventHandler(this.USBSpectrometerInstance_OnAcquisitionStop);
            // Runs pass 0; each later pass starts from the acquisition-stop handler.
            OptimiseStep();
        }
        
        /// <summary>
        /// Runs one pass: computes its gain, honours a pending stop request, writes the gain, then
        /// clears the spectrum and starts an acquisition. It returns at once, and the sweep
        /// continues in USBSpectrometerInstance_OnAcquisitionStop.
        /// </summary>
        private void OptimiseStep()
        {
            // The gain is computed before the stop check: with start 50 and step 2, pass 3 uses
            // 56.
            this.dgain = this.dgainstart + this._optimisePassIndex * this.dgainstep;

            // Break out of the optimization when acquisitions are finished because user interrupted the process.
            if (this.stopOptimize == 1) {
                // Both stop values take the same route, and FinishOptimisation tells them apart by
                // stopOptimize.
                FinishOptimisation();
                return;
            } else if (this.stopOptimize == 2) {
                FinishOptimisation();
                return;
            }
            
            // Setting index 0 is the differential gain, so setSetting writes 255 minus the gain.
            bool b1 = setSetting(0, this.dgain);
            // The pause comes before checking the result, as it does after every device command in
            // the sweep.
            Thread.Sleep(COMMAND_WAITTIME);
            if (b1) {
                settingKnown[0] = true;
            } else {
                settingKnown[0] = false;
                updateSettingsDisplay();
                this.textBoxSetGains.AppendText("Set differential gain failed" + Environment.NewLine);
                this.errorcode = -1;
                FinishOptimisation();
                return;
            }
            // currentSetting holds the shown gain, not the inverted byte sent to the device.
            this.currentSetting[0] = (byte)this.dgain;
            updateSettingsDisplay();

            // The spectrum is cleared so the ROI data read in the handler contains counts from
            // this gain alone.
            USBSpectrometer.USBSpectrometerInstance.eraseActiveSpectrum();
            USBSpectrometer.USBSpectrometerInstance.startAcquisition();       // Acquisition finish call-back will process this set of ROI data.
        }

        /// <summary>
        /// Detaches the sweep handler first, so the final acquisition's stop cannot start another
        /// pass, then takes one of three outcomes: a final spectrum at the best gain, an abort that
        /// reports the best gain, or a failure message.
        /// </summary>
        private void FinishOptimisation()
        {
            USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop -= new EventHandler(USBSpectrometerInstance_OnAcquisitionStop);
            // Taken on normal completion, or after Finish once at least one pass was recorded;
            // requiring a recorded pass means mindgain holds a measured value rather than its
            // initial 100.
            if ((this.errorcode == 0 && this.stopOptimize == 0) || (this.errorcode == 0 && this.stopOptimize == 1 && this._optimisePassIndex > 0)) {
                // The best gain is written back before the final acquisition, so the device ends
                // at the narrowest-peak setting.
                bool b1 = setSetting(0, this.mindgain);
                Thread.Sleep(COMMAND_WAITTIME);
                if (b1) {
                    this.currentSetting[0] = (byte)this.mindgain;
                    updateSettingsDisplay();
                    if (this.stopOptimize == 0) {
                        this.textBoxSetGains.AppendText("Optimization successful, acquiring final spectrum ... ");
                    } else {
                        this.textBoxSetGains.AppendText("Optimization stopped early by user, acquiring final spectrum ... ");
                    }
                    // The final live time replaces the sweep live time and stays set afterwards;
                    // the next Optimize click sets the sweep live time again.
                    USBSpectrometer.USBSpectrometerInstance.setLiveTime(this.finallivetime);
                    // The setting controls stay locked until
                    // USBSpectrometerInstance_FinalAcquisitionFinished unlocks them after this
                    // acquisition.
                    USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop += new EventHandler(USBSpectrometerInstance_FinalAcquisitionFinished);
                    USBSpectrometer.USBSpectrometerInstance.eraseActiveSpectrum();
                    USBSpectrometer.USBSpectrometerInstance.startAcquisition();   // Acquisition call back will process the data.
                } else {
                    // If the best gain cannot be written, no final acquisition starts; the error
                    // is recorded and the controls are unlocked.
                    this.errorcode = -1;
                    controlEnable(true);
                }
            } else if (this.errorcode == 0 && this.stopOptimize == 2 && this._optimisePassIndex > 0) {
                bool b1 = setSetting(0, this.mindgain);
                Thread.Sleep(COMMAND_WAITTIME);
                if (b1) {
                    this.currentSetting[0] = (byte)this.mindgain;
                    updateSettingsDisplay();
                    this.textBoxSetGains.AppendText("Optimization stopped early by user" + Environment.NewLine);
                    string s3;
                    // The percentage is computed only when the peak channel exceeds 0.5, which
                    // keeps the divisor from being zero; 12.4 channels at channel 826 gives 100 *
                    // 12.4 / 826 = 1.50 %.
                    if (this.minpeakchloc > 0.5) {
                        double d2 = 100.0 * this.minfwhm / this.minpeakchloc;
                        s3 = "Best differential gain, FWHM channels, FWHM %: " + string.Format("{0}, ", this.mindgain) + string.Format("{0,8:F2} chs, ", this.minfwhm) + string.Format("{0,6:F2} %", d2);
                    } else {
                        s3 = "Best differential gain, FWHM channels, FWHM %: " + string.Format("{0}, ", this.mindgain) + string.Format("{0,8:F2} chs, ", this.minfwhm) + "--";
                    }
                    this.textBoxSetGains.AppendText(s3 + Environment.NewLine);
                } else {
                    this.errorcode = -1;
                }
                controlEnable(true);
            } else {
                // Reached after a failed gain write or a stop with no recorded pass.
                this.textBoxSetGains.AppendText("Optimize differential gain failed" + Environment.NewLine);
                controlEnable(true);
            }
        }
        
        /// <summary>
        /// Runs after each sweep acquisition. It reads the ROI data at cursorloc, records the pass,
        /// updates the best and worst FWHM, logs the result, rescales and redraws the graph, then
        /// runs the next pass or finishes.
        /// </summary>
        private void USBSpectrometerInstance_OnAcquisitionStop(object sender, EventArgs e)
        {
            double d1;
            string s1;
            // getROIData fills data1 through the ref parameter; element 5 is then taken as this
            // pass's FWHM.
            USBSpectrometer.USBSpectrometerInstance.getROIData(this.cursorloc, ref this.data1);
            // The gain written by OptimiseStep is stored against the current pass index, so the
            // curve fills in from left to right.
            this.xdgain[this._optimisePassIndex] = this.dgain;
            this.yfwhm[this._optimisePassIndex] = this.data1[5];
            // Pass 0 seeds the minimum, maximum and marker, replacing the field initial values.
            if (this._optimisePassIndex == 0) {
                this.mindgain = this.dgain;
                this.minfwhm = this.data1[5];
                this.maxfwhm = this.data1[5];
                this.minpeakchloc = (int)this.data1[7];
                this.xdgainoptimum[0] = this.dgain;
                this.yfwhmoptimum[0] = this.minfwhm;
            } else {
                // The strict comparison keeps the earlier gain on a tie: 13.1 at gain 52 followed
                // by 13.1 at gain 60 leaves 52 as best.
                if (this.minfwhm > this.data1[5]) {
                    this.minfwhm = this.data1[5];
                    this.mindgain = this.dgain;
                    this.minpeakchloc = (int)this.data1[7];
                    this.xdgainoptimum[0] = this.dgain;
                    this.yfwhmoptimum[0] = this.minfwhm;
                }
                if (this.maxfwhm < this.data1[5]) {
                    this.maxfwhm = this.data1[5];
                }
            }
            // The same percentage rule as in FinishOptimisation: 12.0 channels at peak channel 800
            // gives 1.50 %, while a peak at or below 0.5 logs "--".
            if (this.data1[7] > 0.5) {
                d1 = 100.0 * this.data1[5] / this.data1[7];
                s1 = "Differential gain, FWHM channels, FWHM %: " + string.Format("{0}, ", this.dgain) + string.Format("{0,8:F2} chs, ", this.data1[5]) + string.Format("{0,6:F2} %", d1);
            } else {
                s1 = "Differential gain, FWHM channels, FWHM %: " + string.Format("{0}, ", this.dgain) + string.Format("{0,8:F2} chs, ", this.data1[5]) + "--";
            }
            this.textBoxSetGains.AppendText(s1 + Environment.NewLine);
            // The Y margin is a tenth of the FWHM spread, at least 1: min 12 and max 20 give 0.8,
            // raised to 1.0, so the axis shows 11 to 21; min 12 and max 40 give 2.8, so it shows
            // 9.2 to 42.8.
            this.deltascale = (this.maxfwhm - this.minfwhm) / 10.0;
            if (this.deltascale < 1.0) {
                this.deltascale = 1.0;
            }
            // The old traces are removed first, so the graph holds exactly one curve and one
            // marker after each redraw.
            deleteXYPlot(plotControl, plot1);
            deleteXYPlot(plotControl, plotOptimum); 
            // Draws all numpnts points; passes not yet run still have y 0.
            displayXYPlot(plotControl, out this.plot1, this.xdgain, this.yfwhm, this.numpnts, plotPen, plotSymbol);
            setXYGraphAttribute(plotControl, (int)XY_ATTRIBUTE.XAXIS_MIN, ((double)(this.dgainstart - 2)).ToString());
            setXYGraphAttribute(plotControl, (int)XY_ATTRIBUTE.XAXIS_MAX, ((double)(this.dgainstop + 2)).ToString());
            setXYGraphAttribute(plotControl, (int)XY_ATTRIBUTE.YAXIS_MIN, (this.minfwhm - this.deltascale).ToString());
            setXYGraphAttribute(plotControl, (int)XY_ATTRIBUTE.YAXIS_MAX, (this.maxfwhm + this.deltascale).ToString());
            // The marker follows the current best gain and FWHM held in the single-point optimum
            // arrays.
            displayXYPlot(plotControl, out plotOptimum, xdgainoptimum, yfwhmoptimum, 1, plotOptimumPen, plotOptimumSymbol);
            this.Refresh();
            
            // After the last index numpnts - 1 has been recorded the sweep ends; with 41 passes,
            // recording index 40 raises the index to 41 and FinishOptimisation runs.
            _optimisePassIndex++;
            if (this._optimisePassIndex < this.numpnts) {
                OptimiseStep();
            } else {
                FinishOptimisation();
            }
        }

        /// <summary>
        /// Runs once, after the final acquisition at the best gain: it reports that spectrum's FWHM
        /// for mindgain and unlocks the setting controls.
        /// </summary>
        private void USBSpectrometerInstance_FinalAcquisitionFinished(object sender, EventArgs e)
        {
            double d1;
            string s1;
            // Detaches itself first, so later acquisitions do not run it again.
            USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop -= new EventHandler(USBSpectrometerInstance_FinalAcquisitionFinished);
            this.textBoxSetGains.AppendText("done" + Environment.NewLine);
            // Reads at the same cursorloc as the sweep, so the final FWHM is comparable with the
            // pass results.
            USBSpectrometer.USBSpectrometerInstance.getROIData(this.cursorloc, ref this.data1);
            if (this.data1[7] > 0.5) {
                d1 = 100.0 * this.data1[5] / this.data1[7];
                s1 = "Final differential gain, FWHM channels, FWHM %: " + string.Format("{0}, ", this.mindgain) + string.Format("{0,8:F2} chs, ", this.data1[5]) + string.Format("{0,6:F2} %", d1);
            } else {
                s1 = "Final differential gain, FWHM channels, FWHM %: " + string.Format("{0}, ", this.mindgain) + string.Format("{0,8:F2} chs, ", this.data1[5]) + "--";
            }
            this.textBoxSetGains.AppendText(s1 + Environment.NewLine);
            // This is the end of the normal completion and Finish paths.
            controlEnable(true);
        }
        
        /// <summary>
        /// Marks an abort and stops the acquisition in progress; the flag takes effect the next
        /// time OptimiseStep or FinishOptimisation runs from the acquisition-stop handler.
        /// </summary>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            this.stopOptimize = 2;
            USBSpectrometer.USBSpectrometerInstance.stopAcquisition();
        }

        /// <summary>
        /// Like Stop, but with value 1, so FinishOptimisation still writes the best gain and takes
        /// a final spectrum when at least one pass was recorded.
        /// </summary>
        private void buttonFinish_Click(object sender, EventArgs e)
        {
            this.stopOptimize = 1;
            USBSpectrometer.USBSpectrometerInstance.stopAcquisition();
        }

        /// <summary>
        /// Refreshes the four value labels from currentSetting, showing "Unknown" for each setting
        /// not marked known.
        /// </summary>
        private void updateSettingsDisplay()
        {
            Label l1;
            int i;
            for (i = 0; i < NUMBER_SETTINGS; i++) {
                l1 = (Label)this.settingControls[i][0];
                // A known value is shown as its non-inverted number, matching what the spin box
                // accepts.
                if (this.settingKnown[i] == true) {
                    l1.Text = this.currentSetting[i].ToString();
                } else {
                    l1.Text = "Unknown";
                }
            }
        }

        /// <summary>
        /// Enables or disables only the four setting spin boxes and Write buttons. The sweep inputs
        /// and the Optimize, Stop, Finish and Exit buttons are not changed.
        /// </summary>
        private void controlEnable(bool enable)
        {
            int i;
            // Indexes settingControls, so it requires OnDeviceChanged to have built that array.
            for (i = 0; i < NUMBER_SETTINGS; i++) {
                ((NumericUpDown)this.settingControls[i][1]).Enabled = enable;
                ((Button)this.settingControls[i][2]).Enabled = enable;
            }
        }
    }
}
