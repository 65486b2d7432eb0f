/*
 * Sets a spectrometer's analog gain, differential gain and high voltage by hand, and sweeps the
 * differential gain to find the setting with the narrowest peak (smallest FWHM) in a channel
 * region of interest. Assigning ActiveDevice loads sweep settings from a seven-line text file or
 * from defaults, reads stored gains from the device and draws an empty plot. The sweep is event
 * driven: the Optimize button prepares the shared USBSpectrometer instance and calls
 * CalculateStep, which writes one gain and starts an acquisition. Each OnAcquisitionStop records
 * the FWHM, replots, and then either steps again or calls EndOptimize, which may start one final,
 * longer acquisition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Threading;

using ZenreRel;


namespace USBSpect
{
	/// <summary>
	/// Sweep state lives in fields rather than parameters because each step resumes in an event
	/// handler; the fields below carry the sweep settings, the running minimum and the plot traces
	/// from one handler call to the next.
	/// </summary>
	public class CPGOptimizationForm : USBSpect.Controls.DialogWindowBase
	{
		/// <summary>
		/// Default ROI bounds in channels, used when the settings file cannot be read; loaded
		/// values are clamped to CHANNEL_MIN..CHANNEL_MAX (0..4095), which is also the range of the
		/// ROI controls.
		/// </summary>
		public const int OPT_ROI_MIN_CHANNEL = 650;
		public const int OPT_ROI_MAX_CHANNEL = 1000;
		public const int CHANNEL_MIN = 0;
		public const int CHANNEL_MAX = 4095;
		/// <summary>
		/// Default sweep and final live times; they are passed to setLiveTime as decimals and shown
		/// in controls labelled in seconds.
		/// </summary>
		public const int OPT_LIVE_TIME = 200;
		public const int FINAL_LIVE_TIME = 2000;
		/// <summary>
		/// Default sweep of 50 to 130 in steps of 2, which gives (130 - 50) / 2 + 1 = 41 points.
		/// </summary>
		public const byte OPT_DIFFGAIN_MIN = 50;
		public const byte OPT_DIFFGAIN_MAX = 130;
		public const byte OPT_DIFFGAIN_STEP = 2;
		/// <summary>
		/// Differential gain covers the full byte range; the _DEF value is written to the device
		/// when no stored value can be read.
		/// </summary>
		public const byte DIFFGAIN_MIN = 0;
		public const byte DIFFGAIN_MAX = 255;
		public const byte DIFFGAIN_DEF = 127;
		public const byte GAIN_MIN = 0;
		public const byte GAIN_MAX = 255;
		public const byte GAIN_DEF = 255;
		public const byte HIGHVOLTAGE_MIN = 0;
		public const byte HIGHVOLTAGE_MAX = 255;
		public const byte HIGHVOLTAGE_DEF = 0;
		/// <summary>
		/// Pause in milliseconds after each configuration write, passed to Thread.Sleep on the UI
		/// thread.
		/// </summary>
		public const int COMMAND_WAITTIME = 10;
		/// <summary>
		/// A relative path, so the settings file is read and written in the process's current
		/// directory; it holds seven integer lines in the order
		/// buttonOptimizeDifferentialGain_Click writes them.
		/// </summary>
		public const string INITFILESPEC = "CPGOptimizationScript.ini";

		private Detector _activeDevice;

		/// <summary>
		/// Each current value is paired with a Known flag; the update*Display methods show the
		/// value only while the flag is set and show Unknown otherwise.
		/// </summary>
		private byte currentGain;
		private bool gainKnown;
		private byte currentDiffGain;
		private bool diffGainKnown;
		private byte currentHighVoltage;
		private bool highVoltageKnown;

		/// <summary>
		/// Channel midway through the ROI; it becomes MainCursorIndex and is passed to getROIData
		/// each time results are read.
		/// </summary>
		private int cursorloc;
		/// <summary>
		/// 0 while the run is going well; set to -1 when a differential gain write fails, which
		/// sends EndOptimize to its failure branch.
		/// </summary>
		private int errorcode;

		/// <summary>
		/// Sweep x values (differential gains) and the measured FWHM for each step; rebuilt for
		/// every run, and unmeasured points stay at 0.0.
		/// </summary>
		private double[] xdgain;
		private double[] yfwhm;
		/// <summary>
		/// One-element arrays that hold the best point so far, drawn as a separate trace with the
		/// larger marker.
		/// </summary>
		private double[] xdgainoptimum;
		private double[] yfwhmoptimum;
		private int roiminch;
		private int roimaxch;
		/// <summary>
		/// 0 means run to the end, 1 means Finish was pressed (stop early but still take the final
		/// spectrum), and 2 means Abort was pressed (stop with no final spectrum); CalculateStep
		/// and EndOptimize read it.
		/// </summary>
		private int stopOptimize;
		/// <summary>
		/// Number of sweep points, (stop - start) / step + 1 using integer division.
		/// </summary>
		private int numpnts;
		private int livetime;
		private int finallivetime;
		// Differential gain optimize sweep
		private int dgain;
		private int dgainstart;
		private int dgainstop;
		private int dgainstep;
		/// <summary>
		/// Differential gain with the lowest FWHM so far; it starts at 100, and EndOptimize uses it
		/// only after at least one point of the current run has been measured.
		/// </summary>
		private int mindgain = 100;
		/// <summary>
		/// Filled by getROIData; the code uses element 5 as the FWHM in channels and element 7 as
		/// the divisor for the percent resolution.
		/// </summary>
		private double[] data1 = new double[8];
		/// <summary>
		/// Running minimum and maximum FWHM of the current run; both are reset from the first
		/// point, and together they set the plot's y range.
		/// </summary>
		private double minfwhm = 100.0;
		private double maxfwhm = 100.0;
		/// <summary>
		/// Element 7 of the best point, truncated to int; a value of 0 suppresses the percent
		/// figure in the abort report.
		/// </summary>
		private int minpeakchloc = 1;
		private string outtext = "";
		private Pen plotPen;
		private GraphicsPath plotSymbol;
		private Pen plotOptimumPen;
		private GraphicsPath plotOptimumSymbol;
		/// <summary>
		/// Index of the sweep point being measured; CalculateStep derives the gain from it, and the
		/// stop handler stores results at it before advancing.
		/// </summary>
		private int _diffGainIndex;

		System.Windows.Forms.Label labelGainValue;
		public System.Windows.Forms.Label labelControlDeviceGain;
		System.Windows.Forms.NumericUpDown controlDeviceGain;
		System.Windows.Forms.Button buttonWriteGain;
		System.Windows.Forms.Button buttonIncGain;
		System.Windows.Forms.Button buttonDecGain;
		System.Windows.Forms.Label labelDiffGainValue;
		public System.Windows.Forms.Label labelControlDeviceDiffGain;
		System.Windows.Forms.NumericUpDown controlDeviceDiffGain;
		System.Windows.Forms.Button buttonWriteDiffGain;
		System.Windows.Forms.Button buttonIncDiffGain;
		System.Windows.Forms.Button buttonDecDiffGain;
		System.Windows.Forms.Label labelHighVoltageValue;
		public System.Windows.Forms.Label labelControlDeviceHighVoltage;
		System.Windows.Forms.NumericUpDown controlDeviceHighVoltage;
		System.Windows.Forms.Button buttonWriteHighVoltage;
		System.Windows.Forms.Button buttonIncHighVoltage;
		System.Windows.Forms.Button buttonDecHighVoltage;
		System.Windows.Forms.GroupBox groupBoxOptimize;
		public System.Windows.Forms.Label labelROI;
		System.Windows.Forms.NumericUpDown numericUpDownROIStart;
		System.Windows.Forms.NumericUpDown numericUpDownROIStop;
		public System.Windows.Forms.Label labelLiveTime;
		System.Windows.Forms.NumericUpDown numericUpDownLiveTime;
		System.Windows.Forms.NumericUpDown numericUpDownFinalLiveTime;
		public System.Windows.Forms.Label labelDiffGainRange;
		System.Windows.Forms.NumericUpDown numericUpDownDiffGainStart;
		System.Windows.Forms.NumericUpDown numericUpDownDiffGainStop;
		System.Windows.Forms.NumericUpDown numericUpDownDiffGainStep;
		System.Windows.Forms.Button buttonOptimizeDifferentialGain;
		System.Windows.Forms.Button buttonStop;
		System.Windows.Forms.Button buttonFinish;
		System.Windows.Forms.Button buttonExitSetGains;
		TextBox textBoxSetGains;
		Panel mainPanel;
		Control plotControl;
		object plot1;
		object plotOptimum;

		/// <summary>
		/// Assigning a different device reloads the settings and redraws the plot through
		/// OnDeviceChanged; assigning the same reference again does nothing.
		/// </summary>
		public Detector ActiveDevice
		{
			get
			{
				return _activeDevice;
			}
			set
			{
				if( !object.ReferenceEquals(_activeDevice, value) )
				{
					_activeDevice = value;
					OnDeviceChanged();
				}
			}
		}

		/// <summary>
		/// Builds the controls in code; the numeric controls sit at their minimum until
		/// OnDeviceChanged fills them from the settings file or from defaults.
		/// </summary>
		public CPGOptimizationForm()
		{
			this.labelGainValue = new System.Windows.Forms.Label();
			this.labelControlDeviceGain = new System.Windows.Forms.Label();
			this.controlDeviceGain = new System.Windows.Forms.NumericUpDown();
			this.buttonWriteGain = new System.Windows.Forms.Button();
			this.buttonIncGain = new System.Windows.Forms.Button();
			this.buttonDecGain = new System.Windows.Forms.Button();
			this.labelDiffGainValue = new System.Windows.Forms.Label();
			this.labelControlDeviceDiffGain = new System.Windows.Forms.Label();
			this.controlDeviceDiffGain = new System.Windows.Forms.NumericUpDown();
			this.buttonWriteDiffGain = new System.Windows.Forms.Button();
			this.buttonIncDiffGain = new System.Windows.Forms.Button();
			this.buttonDecDiffGain = new System.Windows.Forms.Button();
			this.labelHighVoltageValue = new System.Windows.Forms.Label();
			this.labelControlDeviceHighVoltage = new System.Windows.Forms.Label();
			this.controlDeviceHighVoltage = new System.Windows.Forms.NumericUpDown();
			this.buttonWriteHighVoltage = new System.Windows.Forms.Button();
			this.buttonIncHighVoltage = new System.Windows.Forms.Button();
			this.buttonDecHighVoltage = new System.Windows.Forms.Button();
			this.groupBoxOptimize = new System.Windows.Forms.GroupBox();
			this.labelROI = new System.Windows.Forms.Label();
			this.numericUpDownROIStart = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownROIStop = new System.Windows.Forms.NumericUpDown();
			this.labelLiveTime = new System.Windows.Forms.Label();
			this.numericUpDownLiveTime = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownFinalLiveTime = new System.Windows.Forms.NumericUpDown();
			this.labelDiffGainRange = new System.Windows.Forms.Label();
			this.numericUpDownDiffGainStart = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownDiffGainStop = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownDiffGainStep = new System.Windows.Forms.NumericUpDown();
			this.buttonOptimizeDifferentialGain = new System.Windows.Forms.Button();
			this.buttonStop = new System.Windows.Forms.Button();
			this.buttonFinish = new System.Windows.Forms.Button();
			this.buttonExitSetGains = new System.Windows.Forms.Button();
			this.textBoxSetGains = new System.Windows.Forms.TextBox();
			this.mainPanel = new System.Windows.Forms.Panel();
			// Placeholder only: createXYGraph at the end of the constructor replaces this field
			// with an XYPlot and adds that plot to mainPanel.
			this.plotControl = new System.Windows.Forms.Control();
			// plot1 and plotOptimum hold trace objects; displayXYPlot replaces them with XYTrace
			// instances through its out parameter.
			this.plot1 = new object();
			this.plotOptimum = new object();

			this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainPanel.Name = "mainPanel";
			//
			// labelGainValue
			//
			this.labelGainValue.AutoSize = true;
			this.labelGainValue.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelGainValue.ForeColor = System.Drawing.Color.Maroon;
			this.labelGainValue.Location = new System.Drawing.Point(105, 27);
			this.labelGainValue.Name = "labelGainValue";
			this.labelGainValue.Size = new System.Drawing.Size(64, 16);
			this.labelGainValue.TabIndex = 29;
			this.labelGainValue.Text = "Unknown";
			//
			// labelControlDeviceGain
			//
			this.labelControlDeviceGain.AutoSize = true;
			this.labelControlDeviceGain.Location = new System.Drawing.Point(24, 27);
			this.labelControlDeviceGain.Name = "labelControlDeviceGain";
			this.labelControlDeviceGain.Size = new System.Drawing.Size(32, 13);
			this.labelControlDeviceGain.TabIndex = 16;
			this.labelControlDeviceGain.Text = "Gain:";
			this.labelControlDeviceGain.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// controlDeviceGain
			//
			this.controlDeviceGain.Location = new System.Drawing.Point(191, 26);
			this.controlDeviceGain.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.controlDeviceGain.Name = "controlDeviceGain";
			this.controlDeviceGain.Size = new System.Drawing.Size(57, 20);
			this.controlDeviceGain.TabIndex = 14;
			this.controlDeviceGain.TabStop = false;
			//
			// buttonWriteGain
			//
			this.buttonWriteGain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonWriteGain.Location = new System.Drawing.Point(262, 24);
			this.buttonWriteGain.Name = "buttonWriteGain";
			this.buttonWriteGain.Size = new System.Drawing.Size(51, 22);
			this.buttonWriteGain.TabIndex = 20;
			this.buttonWriteGain.TabStop = false;
			this.buttonWriteGain.Text = "Write";
			this.buttonWriteGain.UseVisualStyleBackColor = true;
			this.buttonWriteGain.Click += new System.EventHandler(this.buttonWriteGain_Click);
			//
			// buttonIncGain
			//
			this.buttonIncGain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonIncGain.Location = new System.Drawing.Point(327, 24);
			this.buttonIncGain.Name = "buttonIncGain";
			this.buttonIncGain.Size = new System.Drawing.Size(30, 22);
			this.buttonIncGain.TabIndex = 19;
			this.buttonIncGain.TabStop = false;
			this.buttonIncGain.Text = "Inc";
			this.buttonIncGain.UseVisualStyleBackColor = true;
			this.buttonIncGain.Click += new System.EventHandler(this.buttonIncGain_Click);
			//
			// buttonDecGain
			//
			this.buttonDecGain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonDecGain.Location = new System.Drawing.Point(371, 24);
			this.buttonDecGain.Name = "buttonDecGain";
			this.buttonDecGain.Size = new System.Drawing.Size(35, 22);
			this.buttonDecGain.TabIndex = 19;
			this.buttonDecGain.TabStop = false;
			this.buttonDecGain.Text = "Dec";
			this.buttonDecGain.UseVisualStyleBackColor = true;
			this.buttonDecGain.Click += new System.EventHandler(this.buttonDecGain_Click);

			//
			// labelDiffGainValue
			//
			this.labelDiffGainValue.AutoSize = true;
			this.labelDiffGainValue.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDiffGainValue.ForeColor = System.Drawing.Color.Maroon;
			this.labelDiffGainValue.Location = new System.Drawing.Point(105, 53);
			this.labelDiffGainValue.Name = "labelDiffGainValue";
			this.labelDiffGainValue.Size = new System.Drawing.Size(64, 16);
			this.labelDiffGainValue.TabIndex = 29;
			this.labelDiffGainValue.Text = "Unknown";
			//
			// labelControlDeviceDiffGain
			//
			this.labelControlDeviceDiffGain.AutoSize = true;
			this.labelControlDeviceDiffGain.Location = new System.Drawing.Point(24, 53);
			this.labelControlDeviceDiffGain.Name = "labelControlDeviceDiffGain";
			this.labelControlDeviceDiffGain.Size = new System.Drawing.Size(83, 13);
			this.labelControlDeviceDiffGain.TabIndex = 17;
			this.labelControlDeviceDiffGain.Text = "Differential gain:";
			this.labelControlDeviceDiffGain.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// controlDeviceDiffGain
			//
			this.controlDeviceDiffGain.Location = new System.Drawing.Point(191, 52);
			this.controlDeviceDiffGain.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.controlDeviceDiffGain.Name = "controlDeviceDiffGain";
			this.controlDeviceDiffGain.Size = new System.Drawing.Size(57, 20);
			this.controlDeviceDiffGain.TabIndex = 15;
			this.controlDeviceDiffGain.TabStop = false;
			//
			// buttonWriteDiffGain
			//
			this.buttonWriteDiffGain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonWriteDiffGain.Location = new System.Drawing.Point(262, 50);
			this.buttonWriteDiffGain.Name = "buttonWriteDiffGain";
			this.buttonWriteDiffGain.Size = new System.Drawing.Size(51, 22);
			this.buttonWriteDiffGain.TabIndex = 23;
			this.buttonWriteDiffGain.TabStop = false;
			this.buttonWriteDiffGain.Text = "Write";
			this.buttonWriteDiffGain.UseVisualStyleBackColor = true;
			this.buttonWriteDiffGain.Click += new System.EventHandler(this.buttonWriteDiffGain_Click);
			//
			// buttonIncDiffGain
			//
			this.buttonIncDiffGain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonIncDiffGain.Location = new System.Drawing.Point(327, 50);
			this.buttonIncDiffGain.Name = "buttonIncDiffGain";
			this.buttonIncDiffGain.Size = new System.Drawing.Size(30, 22);
			this.buttonIncDiffGain.TabIndex = 22;
			this.buttonIncDiffGain.TabStop = false;
			this.buttonIncDiffGain.Text = "Inc";
			this.buttonIncDiffGain.UseVisualStyleBackColor = true;
			this.buttonIncDiffGain.Click += new System.EventHandler(this.buttonIncDiffGain_Click);
			//
			// buttonDecDiffGain
			//
			this.buttonDecDiffGain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonDecDiffGain.Location = new System.Drawing.Point(371, 50);
			this.buttonDecDiffGain.Name = "buttonDecDiffGain";
			this.buttonDecDiffGain.Size = new System.Drawing.Size(35, 22);
			this.buttonDecDiffGain.TabIndex = 22;
			this.buttonDecDiffGain.TabStop = false;
			this.buttonDecDiffGain.Text = "Dec";
			this.buttonDecDiffGain.UseVisualStyleBackColor = true;
			this.buttonDecDiffGain.Click += new System.EventHandler(this.buttonDecDiffGain_Click);

			//
			// labelHighVoltageValue
			//
			this.labelHighVoltageValue.AutoSize = true;
			this.labelHighVoltageValue.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelHighVoltageValue.ForeColor = System.Drawing.Color.Maroon;
			this.labelHighVoltageValue.Location = new System.Drawing.Point(105, 79);
			this.labelHighVoltageValue.Name = "labelHighVoltageValue";
			this.labelHighVoltageValue.Size = new System.Drawing.Size(64, 16);
			this.labelHighVoltageValue.TabIndex = 29;
			this.labelHighVoltageValue.Text = "Unknown";
			//
			// labelControlDeviceHighVoltage
			//
			this.labelControlDeviceHighVoltage.AutoSize = true;
			this.labelControlDeviceHighVoltage.Location = new System.Drawing.Point(24, 79);
			this.labelControlDeviceHighVoltage.Name = "labelControlDeviceHighVoltage";
			this.labelControlDeviceHighVoltage.Size = new System.Drawing.Size(83, 13);
			this.labelControlDeviceHighVoltage.TabIndex = 17;
			this.labelControlDeviceHighVoltage.Text = "High voltage:";
			this.labelControlDeviceHighVoltage.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// controlDeviceHighVoltage
			//
			this.controlDeviceHighVoltage.Location = new System.Drawing.Point(191, 78);
			this.controlDeviceHighVoltage.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.controlDeviceHighVoltage.Name = "controlDeviceHighVoltage";
			this.controlDeviceHighVoltage.Size = new System.Drawing.Size(57, 20);
			this.controlDeviceHighVoltage.TabIndex = 15;
			this.controlDeviceHighVoltage.TabStop = false;
			//
			// buttonWriteHighVoltage
			//
			this.buttonWriteHighVoltage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonWriteHighVoltage.Location = new System.Drawing.Point(262, 76);
			this.buttonWriteHighVoltage.Name = "buttonWriteHighVoltage";
			this.buttonWriteHighVoltage.Size = new System.Drawing.Size(51, 22);
			this.buttonWriteHighVoltage.TabIndex = 23;
			this.buttonWriteHighVoltage.TabStop = false;
			this.buttonWriteHighVoltage.Text = "Write";
			this.buttonWriteHighVoltage.UseVisualStyleBackColor = true;
			this.buttonWriteHighVoltage.Click += new System.EventHandler(this.buttonWriteHighVoltage_Click);
			//
			// buttonIncHighVoltage
			//
			this.buttonIncHighVoltage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonIncHighVoltage.Location = new System.Drawing.Point(327, 76);
			this.buttonIncHighVoltage.Name = "buttonIncHighVoltage";
			this.buttonIncHighVoltage.Size = new System.Drawing.Size(30, 22);
			this.buttonIncHighVoltage.TabIndex = 22;
			this.buttonIncHighVoltage.TabStop = false;
			this.buttonIncHighVoltage.Text = "Inc";
			this.buttonIncHighVoltage.UseVisualStyleBackColor = true;
			this.buttonIncHighVoltage.Click += new System.EventHandler(this.buttonIncHighVoltage_Click);
			//
			// buttonDecHighVoltage
			//
			this.buttonDecHighVoltage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonDecHighVoltage.Location = new System.Drawing.Point(371, 76);
			this.buttonDecHighVoltage.Name = "buttonDecHighVoltage";
			this.buttonDecHighVoltage.Size = new System.Drawing.Size(35, 22);
			this.buttonDecHighVoltage.TabIndex = 22;
			this.buttonDecHighVoltage.TabStop = false;
			this.buttonDecHighVoltage.Text = "Dec";
			this.buttonDecHighVoltage.UseVisualStyleBackColor = true;
			this.buttonDecHighVoltage.Click += new System.EventHandler(this.buttonDecHighVoltage_Click);

			//
			// groupBoxOptimize
			//
			this.groupBoxOptimize.Controls.Add(this.labelDiffGainRange);
			this.groupBoxOptimize.Controls.Add(this.numericUpDownDiffGainStop);
			this.groupBoxOptimize.Controls.Add(this.numericUpDownDiffGainStart);
			this.groupBoxOptimize.Controls.Add(this.numericUpDownDiffGainStep);
			this.groupBoxOptimize.Controls.Add(this.labelLiveTime);
			this.groupBoxOptimize.Controls.Add(this.numericUpDownLiveTime);
			this.groupBoxOptimize.Controls.Add(this.numericUpDownFinalLiveTime);
			this.groupBoxOptimize.Controls.Add(this.labelROI);
			this.groupBoxOptimize.Controls.Add(this.numericUpDownROIStop);
			this.groupBoxOptimize.Controls.Add(this.numericUpDownROIStart);
			this.groupBoxOptimize.Location = new System.Drawing.Point(27, 114);
			this.groupBoxOptimize.Name = "groupBoxOptimize";
			this.groupBoxOptimize.Size = new System.Drawing.Size(405, 103);
			this.groupBoxOptimize.TabIndex = 26;
			this.groupBoxOptimize.TabStop = false;
			this.groupBoxOptimize.Text = "Optimize differential gain parameters";
			//
			// labelROI
			//
			this.labelROI.AutoSize = true;
			this.labelROI.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelROI.Location = new System.Drawing.Point(63, 21);
			this.labelROI.Name = "labelROI";
			this.labelROI.Size = new System.Drawing.Size(117, 13);
			this.labelROI.TabIndex = 18;
			this.labelROI.Text = "ROI start and stop (ch):";
			this.labelROI.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// numericUpDownROIStart
			//
			this.numericUpDownROIStart.Location = new System.Drawing.Point(186, 19);
			// The ROI controls accept any channel from 0 to 4095, the same range OnDeviceChanged
			// clamps to before it assigns values.
			this.numericUpDownROIStart.Maximum = new decimal(new int[] { CHANNEL_MAX, 0, 0, 0 });
			this.numericUpDownROIStart.Name = "numericUpDownROIStart";
			this.numericUpDownROIStart.Size = new System.Drawing.Size(57, 20);
			this.numericUpDownROIStart.TabIndex = 15;
			this.numericUpDownROIStart.TabStop = false;
			//
			// numericUpDownROIStop
			//
			this.numericUpDownROIStop.Location = new System.Drawing.Point(248, 19);
			this.numericUpDownROIStop.Maximum = new decimal(new int[] { CHANNEL_MAX, 0, 0, 0 });
			this.numericUpDownROIStop.Name = "numericUpDownROIStop";
			this.numericUpDownROIStop.Size = new System.Drawing.Size(57, 20);
			this.numericUpDownROIStop.TabIndex = 16;
			this.numericUpDownROIStop.TabStop = false;
			//
			// labelLiveTime
			//
			this.labelLiveTime.AutoSize = true;
			this.labelLiveTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelLiveTime.Location = new System.Drawing.Point(29, 47);
			this.labelLiveTime.Name = "labelLiveTime";
			this.labelLiveTime.Size = new System.Drawing.Size(66, 13);
			this.labelLiveTime.TabIndex = 20;
			this.labelLiveTime.Text = "Live time optimize and final (s):";
			this.labelLiveTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// numericUpDownLiveTime
			//
			this.numericUpDownLiveTime.Location = new System.Drawing.Point(186, 45);
			// Live times must be at least 1, so OnDeviceChanged raises smaller loaded values to 1
			// before assigning them.
			this.numericUpDownLiveTime.Maximum = new decimal(new int[] { 9999999, 0, 0, 0 });
			this.numericUpDownLiveTime.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownLiveTime.Name = "numericUpDownLiveTime";
			this.numericUpDownLiveTime.Size = new System.Drawing.Size(57, 20);
			this.numericUpDownLiveTime.TabIndex = 19;
			this.numericUpDownLiveTime.TabStop = false;
			this.numericUpDownLiveTime.Value = new decimal(new int[] { 1, 0, 0, 0 });
			//
			// numericUpDownFinalLiveTime
			//
			this.numericUpDownFinalLiveTime.Location = new System.Drawing.Point(248, 45);
			this.numericUpDownFinalLiveTime.Maximum = new decimal(new int[] { 9999999, 0, 0, 0 });
			this.numericUpDownFinalLiveTime.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownFinalLiveTime.Name = "numericUpDownFinalLiveTime";
			this.numericUpDownFinalLiveTime.Size = new System.Drawing.Size(57, 20);
			this.numericUpDownFinalLiveTime.TabIndex = 19;
			this.numericUpDownFinalLiveTime.TabStop = false;
			this.numericUpDownFinalLiveTime.Value = new decimal(new int[] { 1, 0, 0, 0 });
			//
			// labelDiffGainRange
			//
			this.labelDiffGainRange.AutoSize = true;
			this.labelDiffGainRange.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelDiffGainRange.Location = new System.Drawing.Point(21, 73);
			this.labelDiffGainRange.Name = "labelDiffGainRange";
			this.labelDiffGainRange.Size = new System.Drawing.Size(150, 13);
			this.labelDiffGainRange.TabIndex = 23;
			this.labelDiffGainRange.Text = "Differential gain start, stop, step:";
			this.labelDiffGainRange.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// numericUpDownDiffGainStart
			//
			this.numericUpDownDiffGainStart.Location = new System.Drawing.Point(186, 71);
			this.numericUpDownDiffGainStart.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numericUpDownDiffGainStart.Name = "numericUpDownDiffGainStart";
			this.numericUpDownDiffGainStart.Size = new System.Drawing.Size(57, 20);
			this.numericUpDownDiffGainStart.TabIndex = 21;
			this.numericUpDownDiffGainStart.TabStop = false;
			//
			// numericUpDownDiffGainStop
			//
			this.numericUpDownDiffGainStop.Location = new System.Drawing.Point(248, 71);
			this.numericUpDownDiffGainStop.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numericUpDownDiffGainStop.Name = "numericUpDownDiffGainStop";
			this.numericUpDownDiffGainStop.Size = new System.Drawing.Size(57, 20);
			this.numericUpDownDiffGainStop.TabIndex = 22;
			this.numericUpDownDiffGainStop.TabStop = false;
			//
			// numericUpDownDiffGainStep
			//
			this.numericUpDownDiffGainStep.Location = new System.Drawing.Point(310, 71);
			// A step minimum of 1 keeps the point-count division in
			// buttonOptimizeDifferentialGain_Click from dividing by zero.
			this.numericUpDownDiffGainStep.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numericUpDownDiffGainStep.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownDiffGainStep.Name = "numericUpDownDiffGainStep";
			this.numericUpDownDiffGainStep.Size = new System.Drawing.Size(57, 20);
			this.numericUpDownDiffGainStep.TabIndex = 22;
			this.numericUpDownDiffGainStep.TabStop = false;
			this.numericUpDownDiffGainStep.Value = new decimal(new int[] { 1, 0, 0, 0 });

			//
			// buttonOptimizeDifferentialGain
			//
			this.buttonOptimizeDifferentialGain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonOptimizeDifferentialGain.Location = new System.Drawing.Point(27, 234);
			this.buttonOptimizeDifferentialGain.Name = "buttonOptimizeDifferentialGain";
			this.buttonOptimizeDifferentialGain.Size = new System.Drawing.Size(115, 22);
			this.buttonOptimizeDifferentialGain.TabIndex = 24;
			this.buttonOptimizeDifferentialGain.TabStop = false;
			this.buttonOptimizeDifferentialGain.Text = "Optimize diff gain";
			this.buttonOptimizeDifferentialGain.UseVisualStyleBackColor = true;
			this.buttonOptimizeDifferentialGain.Click += new System.EventHandler(this.buttonOptimizeDifferentialGain_Click);
			//
			// buttonStop
			//
			this.buttonStop.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			// controlEnable does not disable Stop or Finish, so both stay usable while a sweep is
			// running.
			this.buttonStop.Location = new System.Drawing.Point(157, 234);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new System.Drawing.Size(105, 22);
			this.buttonStop.TabIndex = 27;
			this.buttonStop.TabStop = false;
			this.buttonStop.Text = "Abort optimization";
			this.buttonStop.UseVisualStyleBackColor = true;
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			//
			// buttonFinish
			//
			this.buttonFinish.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonFinish.Location = new System.Drawing.Point(277, 234);
			this.buttonFinish.Name = "buttonFinish";
			this.buttonFinish.Size = new System.Drawing.Size(105, 22);
			this.buttonFinish.TabIndex = 27;
			this.buttonFinish.TabStop = false;
			this.buttonFinish.Text = "Finish optimization";
			this.buttonFinish.UseVisualStyleBackColor = true;
			this.buttonFinish.Click += new System.EventHandler(this.buttonFinish_Click);
			//
			// buttonExitSetGains
			//
			this.buttonExitSetGains.Location = new System.Drawing.Point(396, 234);
			this.buttonExitSetGains.Name = "buttonExitSetGains";
			this.buttonExitSetGains.Size = new System.Drawing.Size(35, 22);
			this.buttonExitSetGains.TabIndex = 18;
			this.buttonExitSetGains.TabStop = false;
			this.buttonExitSetGains.Text = "Exit";
			this.buttonExitSetGains.UseVisualStyleBackColor = true;
			this.buttonExitSetGains.Click += new System.EventHandler(this.buttonExitSetGains_Click);
			//
			// textBoxSetGains
			//
			this.textBoxSetGains.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right)));
			this.textBoxSetGains.Location = new System.Drawing.Point(27, 531);
			this.textBoxSetGains.Multiline = true;
			this.textBoxSetGains.Name = "textBoxSetGains";
			// Read-only log; every handler appends its status and result lines here.
			this.textBoxSetGains.ReadOnly = true;
			this.textBoxSetGains.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxSetGains.Size = new System.Drawing.Size(405, 80);
			this.textBoxSetGains.TabIndex = 25;
			this.textBoxSetGains.TabStop = false;
			//
			// SetSpectrometerGains
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(459, 643);
			this.Controls.Add(this.mainPanel);
			this.mainPanel.Controls.Add(this.labelGainValue);
			this.mainPanel.Controls.Add(this.labelControlDeviceGain);
			this.mainPanel.Controls.Add(this.controlDeviceGain);
			this.mainPanel.Controls.Add(this.buttonWriteGain);
			this.mainPanel.Controls.Add(this.buttonIncGain);
			this.mainPanel.Controls.Add(this.buttonDecGain);
			this.mainPanel.Controls.Add(this.labelDiffGainValue);
			this.mainPanel.Controls.Add(this.labelControlDeviceDiffGain);
			this.mainPanel.Controls.Add(this.controlDeviceDiffGain);
			this.mainPanel.Controls.Add(this.buttonWriteDiffGain);
			this.mainPanel.Controls.Add(this.buttonIncDiffGain);
			this.mainPanel.Controls.Add(this.buttonDecDiffGain);
			this.mainPanel.Controls.Add(this.labelHighVoltageValue);
			this.mainPanel.Controls.Add(this.labelControlDeviceHighVoltage);
			this.mainPanel.Controls.Add(this.controlDeviceHighVoltage);
			this.mainPanel.Controls.Add(this.buttonWriteHighVoltage);
			this.mainPanel.Controls.Add(this.buttonIncHighVoltage);
			this.mainPanel.Controls.Add(this.buttonDecHighVoltage);
			this.mainPanel.Controls.Add(this.groupBoxOptimize);
			this.mainPanel.Controls.Add(this.buttonOptimizeDifferentialGain);
			this.mainPanel.Controls.Add(this.buttonStop);
			this.mainPanel.Controls.Add(this.buttonFinish);
			this.mainPanel.Controls.Add(this.buttonExitSetGains);
			this.mainPanel.Controls.Add(this.textBoxSetGains);
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(467, 677);
			this.Name = "SetSpectrometerGains";
			this.ShowIcon = false;
			this.Text = "CPG Optimization 1.1.0";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetSpectrometerGains_FormClosing);
			// Runs last, so the plot is added to mainPanel after the other controls and fills the
			// gap between the button row at y 234 and the log at y 531.
			this.createXYGraph(ref this.plotControl, new System.Drawing.Rectangle(27, 271, 405, 250));
		}

		/// <summary>
		/// Enables the panel only when the device's DeviceProductID is one of the three listed
		/// values; with any other device, or none, the whole panel is disabled, including the plot
		/// and buttons. For each gain the stored value is read first. If that read fails, the
		/// default is written, and the Known flag reflects whether the write succeeded.
		/// </summary>
		private void ReadDeviceSettings()
		{
			byte setting = 0;

			if( _activeDevice != null && ( _activeDevice.DeviceProductID == 0 ||
				_activeDevice.DeviceProductID == 257 ||
				_activeDevice.DeviceProductID == 80 ) )
			{
				mainPanel.Enabled = true;

				if( !_activeDevice.Device.GetConfigurationSettingUInt8(Spect.DotNet.ConfigurationID.StoredDifferentialGain, ref setting) )
				{
					currentDiffGain = DIFFGAIN_DEF;
					diffGainKnown = setDiffGain(currentDiffGain);
				}
				else
				{
					currentDiffGain = setting;
					diffGainKnown = true;
				}
				updateDiffGainDisplay();

				if( !_activeDevice.Device.GetConfigurationSettingUInt8(Spect.DotNet.ConfigurationID.StoredAnalogGain, ref setting) )
				{
					currentGain = GAIN_DEF;
					gainKnown = setGain(currentGain);
				}
				else
				{
					currentGain = setting;
					gainKnown = true;
				}
				updateGainDisplay();

				// High voltage
				//
				currentHighVoltage = HIGHVOLTAGE_DEF;
				highVoltageKnown = false;
				updateHighVoltageDisplay();
			}
			else
			{
				mainPanel.Enabled = false;
			}
		}

		/// <summary>
		/// Loads the sweep settings, normalises them, sizes the plot arrays, fills the controls,
		/// reads the device and builds both plot traces. With the defaults this gives ROI
		/// 650..1000, live times 200 and 2000, and gains 50..130 in steps of 2, which is 41 points.
		/// </summary>
		protected void OnDeviceChanged()
		{
			int i, n;
			int bg = OPT_ROI_MIN_CHANNEL;
			int eg = OPT_ROI_MAX_CHANNEL;
			int rtt = OPT_LIVE_TIME;
			int frtt = FINAL_LIVE_TIME;
			int dgg = OPT_DIFFGAIN_MIN;
			int dgh = OPT_DIFFGAIN_MAX;
			int dgs = OPT_DIFFGAIN_STEP;
			bool readfile = false;

			// A missing file, a missing line or non-integer text all land in the catch; readfile
			// then stays false, and every value falls back to its default below, including values
			// parsed before the failure.
			try
			{
				StreamReader sr = File.OpenText(INITFILESPEC);
				bg = int.Parse(sr.ReadLine());
				eg = int.Parse(sr.ReadLine());
				rtt = int.Parse(sr.ReadLine());
				frtt = int.Parse(sr.ReadLine());
				dgg = int.Parse(sr.ReadLine());
				dgh = int.Parse(sr.ReadLine());
				dgs = int.Parse(sr.ReadLine());
				sr.Close();

				readfile = true;
			}
			catch {}

			if( readfile == false )
			{
				bg = OPT_ROI_MIN_CHANNEL;
				eg = OPT_ROI_MAX_CHANNEL;
				rtt = OPT_LIVE_TIME;
				frtt = FINAL_LIVE_TIME;
				dgg = OPT_DIFFGAIN_MIN;
				dgh = OPT_DIFFGAIN_MAX;
				dgs = OPT_DIFFGAIN_STEP;
			}

			// Check for valid entries
			//
			if( bg < CHANNEL_MIN )
			{
				bg = CHANNEL_MIN;
			}
			if( bg > CHANNEL_MAX )
			{
				bg = CHANNEL_MAX;
			}

			if( eg < CHANNEL_MIN )
			{
				eg = CHANNEL_MIN;
			}
			if( eg > CHANNEL_MAX )
			{
				eg = CHANNEL_MAX;
			}

			if( bg > eg )
			{
				// exchange values
				int temp = bg;
				bg = eg;
				eg = temp;
			}

			// Times below 1 are corrected to 1, the NumericUpDown minimum, so assigning the value
			// to the control does not throw.
			if( rtt < 1 )
			{
				rtt = 1;
			}
			if( frtt < 1 )
			{
				frtt = 1;
			}

			// Start up optimize differential gain parameters
			//
			if( dgg < DIFFGAIN_MIN )
			{
				dgg = DIFFGAIN_MIN;
			}
			if( dgg > DIFFGAIN_MAX )
			{
				dgg = DIFFGAIN_MAX;
			}

			if( dgh < DIFFGAIN_MIN )
			{
				dgh = DIFFGAIN_MIN;
			}
			if( dgh > DIFFGAIN_MAX )
			{
				dgh = DIFFGAIN_MAX;
			}

			// Equal bounds are replaced by the default 50..130 range; for example, a file holding
			// 300 and 400 clamps both to 255 and ends up here.
			if( dgg == dgh )
			{
				dgg = OPT_DIFFGAIN_MIN;
				dgh = OPT_DIFFGAIN_MAX;
			}

			if( dgg > dgh )
			{
				// exchange
				int temp = dgg;
				dgg = dgh;
				dgh = temp;
			}

			// dgs from the file is kept within the step control's range of 1 to 255.
			if( dgs < 1 )
			{
				dgs = 1;
			}
			if( dgs > 255 )
			{
				dgs = 255;
			}
			// Integer division drops a partial last step: 50..130 in steps of 3 gives 80 / 3 = 26,
			// so 27 points ending at 128 rather than 130.
			n = ((dgh - dgg) / dgs) + 1;
			this.xdgain = new double[n];
			this.yfwhm = new double[n];
			for( i = 0; i < n; i++ )
			{
				this.xdgain[i] = dgg + i * dgs;
				this.yfwhm[i] = 0.0;
			}
			
			// The optimum trace starts at the sweep start with an FWHM of 0 until a measurement
			// replaces it.
			this.xdgainoptimum = new double[1];
			this.yfwhmoptimum = new double[1];
			this.xdgainoptimum[0] = (int)dgg;
			this.yfwhmoptimum[0] = 0.0;
			
			// NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside
			// Minimum..Maximum, which is why the values above are clamped first.
			numericUpDownROIStart.Value = bg; 
			numericUpDownROIStop.Value = eg; 
			numericUpDownLiveTime.Value = rtt; 
			numericUpDownFinalLiveTime.Value = frtt; 
			numericUpDownDiffGainStart.Value = dgg; 
			numericUpDownDiffGainStop.Value = dgh; 
			numericUpDownDiffGainStep.Value = dgs; 
			//
			// Device update
			//
			ReadDeviceSettings();

			// Pens and paths are created anew on each device change; each sweep point is drawn as
			// a circle of diameter 4.
			this.plotPen = new Pen(Color.Red, 1);
			this.plotSymbol = new GraphicsPath();
			this.plotSymbol.AddArc(-2, -2, 4, 4, 0, 360);

			// The optimum marker is a circle of diameter 8 plus several open strokes at negative y
			// offsets; each StartFigure keeps a stroke from joining the one before it.
			this.plotOptimumPen = new Pen(Color.White, 1);
			this.plotOptimumSymbol = new GraphicsPath();

			this.plotOptimumSymbol.AddArc(-4, -4, 8, 8, 0, 360);
			this.plotOptimumSymbol.StartFigure();
			this.plotOptimumSymbol.AddLines(new Point[]
			{
				new Point(-3,-29),new Point(-3,-35),new Point(0,-29),new Point(3,-35),new Point(3,-29)
			});
			this.plotOptimumSymbol.StartFigure();
			this.plotOptimumSymbol.AddLines(new Point[]
			{
				new Point(0,-21),new Point(0,-27)	
			});
			this.plotOptimumSymbol.StartFigure();
			this.plotOptimumSymbol.AddLines(new Point[]
			{
				new Point(-2,-13),new Point(-2,-19),new Point(2,-13),new Point(2,-19)
			});
			this.plotOptimumSymbol.StartFigure();
			this.plotOptimumSymbol.AddLines(new Point[]
			{
				new Point(-2,-8),new Point(0,-6),new Point(0,-11)	
			});
			this.plotOptimumSymbol.StartFigure();
			this.plotOptimumSymbol.AddLines(new Point[]
			{
				new Point(2,-8),new Point(0,-6)	
			});

			// The y range of 10..20 is fixed only until the first measurement, when the stop
			// handler rescales it from the FWHM values. The x range pads the sweep by 2 on each
			// side, for example 48..132 for 50..130.
			this.displayXYPlot(this.plotControl, out this.plot1, this.xdgain, this.yfwhm, n, this.plotPen, this.plotSymbol);
			this.setXYGraphAttribute(this.plotControl, (int)XY_ATTRIBUTE.XAXIS_MIN, (dgg - 2).ToString());
			this.setXYGraphAttribute(this.plotControl, (int)XY_ATTRIBUTE.XAXIS_MAX, (dgh + 2).ToString());
			this.setXYGraphAttribute(this.plotControl, (int)XY_ATTRIBUTE.YAXIS_MIN, 10.ToString());
			this.setXYGraphAttribute(this.plotControl, (int)XY_ATTRIBUTE.YAXIS_MAX, 20.ToString());
			this.setXYGraphAttribute(this.plotControl, (int)XY_ATTRIBUTE.XAXIS_TITLE, "Differential gain");
			this.setXYGraphAttribute(this.plotControl, (int)XY_ATTRIBUTE.YAXIS_TITLE, "FWHM peak width [channels]");

			// Added after the sweep trace, so the optimum marker comes later in the trace list.
			this.displayXYPlot(this.plotControl, out this.plotOptimum, this.xdgainoptimum, this.yfwhmoptimum, 1, this.plotOptimumPen, this.plotOptimumSymbol);

			this.Refresh();
		}

		/// <summary>
		/// Replaces the caller's control reference with a new XYPlot placed at the given rectangle
		/// and adds it to mainPanel; always returns 0.
		/// </summary>
		private int createXYGraph(ref Control ps_GraphControl, Rectangle ps_GraphRect)
		{
			// Create the control...

			ps_GraphControl = new XYPlot();
			ps_GraphControl.Location = new Point(ps_GraphRect.X, ps_GraphRect.Y);
			ps_GraphControl.Size = new Size(ps_GraphRect.Width, ps_GraphRect.Height);
			this.mainPanel.Controls.Add(ps_GraphControl);

			// Return successfully...
			return 0;
		}

		/// <summary>
		/// Removes a trace that displayXYPlot added; it does not refresh, so callers redraw
		/// afterwards. Always returns 0.
		/// </summary>
		public int deleteXYPlot(Control ps_PlotControl, object ps_XYTrace)
		{
			((XYPlot)ps_PlotControl).XYTraceList.Remove((XYTrace)ps_XYTrace);
			return 0;
		}

		/// <summary>
		/// Copies the first ps_NumPoints values of each array into new arrays given to a new trace.
		/// When a source array is shorter, the rest is padded with 0.0; when it is longer, the
		/// extra values are ignored. For example, with ps_NumPoints 41 and a 27-element x array,
		/// x[27..40] become 0.0. The trace uses the same pen for its line and symbol, is added to
		/// the plot's list and is returned through ps_XYTrace. Always returns 0.
		/// </summary>
		private int displayXYPlot(Control ps_PlotControl, out object ps_XYTrace, double[] ps_XValues, double[] ps_YValues, int ps_NumPoints, Pen ps_PlotPen, GraphicsPath ps_PlotSymbol)
		{
			int ll_Count;
			int ll_XNumPoints, ll_YNumPoints;

			ll_XNumPoints = ps_XValues.GetLength(0);
			ll_YNumPoints = ps_YValues.GetLength(0);

			// Set the meta data...

			ps_XYTrace = new XYTrace("XY0", new double[ps_NumPoints], new double[ps_NumPoints], true);

			if (ps_NumPoints > ll_XNumPoints)
			{
				for (ll_Count = 0; ll_Count < ll_XNumPoints; ll_Count++)
				{
					((XYTrace)ps_XYTrace).X[ll_Count] = ps_XValues[ll_Count];
				}
				for (ll_Count = ll_XNumPoints; ll_Count < ps_NumPoints; ll_Count++)
				{
					((XYTrace)ps_XYTrace).X[ll_Count] = 0.0;
				}
			}
			else
			{
				for (ll_Count = 0; ll_Count < ps_NumPoints; ll_Count++)
				{
					((XYTrace)ps_XYTrace).X[ll_Count] = ps_XValues[ll_Count];
				}
			}
			
			if (ps_NumPoints > ll_YNumPoints)
			{
				for (ll_Count = 0; ll_Count < ll_YNumPoints; ll_Count++)
				{
					((XYTrace)ps_XYTrace).Y[ll_Count] = ps_YValues[ll_Count];
				}
				for (ll_Count = ll_YNumPoints; ll_Count < ps_NumPoints; ll_Count++)
				{
					((XYTrace)ps_XYTrace).Y[ll_Count] = 0.0;
				}
			}
			else
			{
				for (ll_Count = 0; ll_Count < ps_NumPoints; ll_Count++)
				{
					((XYTrace)ps_XYTrace).Y[ll_Count] = ps_YValues[ll_Count];
				}
			}

			((XYTrace)ps_XYTrace).LinePen = ps_PlotPen;
			((XYTrace)ps_XYTrace).SymbolPen = ps_PlotPen;
			((XYTrace)ps_XYTrace).Symbol = ps_PlotSymbol;

			((XYPlot)ps_PlotControl).XYTraceList.Add((XYTrace)ps_XYTrace);

			return 0;
		}

		/// <summary>
		/// Numeric attributes go through double.TryParse, so text that does not parse leaves the
		/// axis unchanged. Because both this and the callers' ToString use the current culture,
		/// decimal separators round-trip. Titles are taken as given, and an unrecognised attribute
		/// changes nothing. The plot is refreshed in every case, and 0 is always returned.
		/// </summary>
		public int setXYGraphAttribute(Control ps_GraphControl, int ps_GraphAttribute, string ps_GraphAttributeValue)
		{
			double ld_XValue;
			double ld_YValue;

			switch (ps_GraphAttribute)
			{
				case (int)XY_ATTRIBUTE.XAXIS_MIN: // Set X min
					if (double.TryParse(ps_GraphAttributeValue, out ld_XValue))
					{
						((XYPlot)ps_GraphControl).XAxis.Min = ld_XValue;
					}
					break;

				case (int)XY_ATTRIBUTE.XAXIS_MAX: // Set X max
					if (double.TryParse(ps_GraphAttributeValue, out ld_XValue))
					{
						((XYPlot)ps_GraphControl).XAxis.Max = ld_XValue;
					}
					break;

				case (int)XY_ATTRIBUTE.YAXIS_MIN: // Set Y min
					if (double.TryParse(ps_GraphAttributeValue, out ld_YValue))
					{
						((XYPlot)ps_GraphControl).YAxis.Min = ld_YValue;
					}
					break;

				case (int)XY_ATTRIBUTE.YAXIS_MAX: // Set Y max
					if (double.TryParse(ps_GraphAttributeValue, out ld_YValue))
					{
						((XYPlot)ps_GraphControl).YAxis.Max = ld_YValue;
					}
					break;

				case (int)XY_ATTRIBUTE.XAXIS_TITLE: // Set X title
					((XYPlot)ps_GraphControl).XAxis.Title = ps_GraphAttributeValue;
					break;

				case (int)XY_ATTRIBUTE.YAXIS_TITLE: // Set Y title
					((XYPlot)ps_GraphControl).YAxis.Title = ps_GraphAttributeValue;
					break;
			}

			((XYPlot)ps_GraphControl).Refresh();
			return 0;
		}

		private void SetSpectrometerGains_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		/// <summary>
		/// Closing leads to OnFormClosed, which detaches the sweep handlers from the shared
		/// spectrometer.
		/// </summary>
		private void buttonExitSetGains_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Writes the control's value as the gain; the control's 0..255 range keeps the byte cast
		/// lossless. On success the value becomes currentGain. On failure the gain is marked
		/// unknown, but currentGain keeps its old value, and the Inc and Dec buttons still step
		/// from it.
		/// </summary>
		private void buttonWriteGain_Click(object sender, EventArgs e)
		{
			byte setting;

			// Write new setting to spectrometer
			//
			if( controlDeviceGain.Value < GAIN_MIN )
			{
				setting = GAIN_MIN;
				controlDeviceGain.Value = GAIN_MIN;
			}
			else if( controlDeviceGain.Value > GAIN_MAX )
			{
				setting = GAIN_MAX;
				controlDeviceGain.Value = GAIN_MAX;
			}
			else
			{
				setting = (byte)controlDeviceGain.Value;
			}

			if( setGain(setting) )
			{
				currentGain = setting;
				gainKnown = true;

				// Update display with
				//
				updateGainDisplay();
				textBoxSetGains.AppendText("Gain set to " + setting.ToString() + Environment.NewLine);
			}
			else
			{
				gainKnown = false;

				// Update display
				//
				updateGainDisplay();
				textBoxSetGains.AppendText("Gain set failed" + Environment.NewLine);
			}
		}
		/// <summary>
		/// Writes the complement of the setting to the device: a setting of 200 is sent as 255 -
		/// 200 = 55, and 0 is sent as 255. Returns false when there is no device. Every caller
		/// keeps setgain within 0..255, so the difference fits in a byte.
		/// </summary>
		private bool setGain(int setgain)
		{
			// Write new setting to spectrometer
			//
			if( (null != _activeDevice) )
			{
				return _activeDevice.Device.SetConfigurationSettingUInt8(Spect.DotNet.ConfigurationID.AnalogGain, (byte)(GAIN_MAX - setgain));
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Same clamp, write, record and log sequence as buttonWriteGain_Click, applied to the
		/// differential gain.
		/// </summary>
		private void buttonWriteDiffGain_Click(object sender, EventArgs e)
		{
			byte setting;

			// Write new setting to spectrometer
			//
			if( controlDeviceDiffGain.Value < DIFFGAIN_MIN )
			{
				setting = DIFFGAIN_MIN;
				controlDeviceDiffGain.Value = DIFFGAIN_MIN;
			}
			else if( controlDeviceDiffGain.Value > DIFFGAIN_MAX )
			{
				setting = DIFFGAIN_MAX;
				controlDeviceDiffGain.Value = DIFFGAIN_MAX;
			}
			else
			{
				setting = (byte)controlDeviceDiffGain.Value;
			}

			if( setDiffGain(setting) )
			{
				currentDiffGain = setting;
				diffGainKnown = true;

				// Update display with
				//
				updateDiffGainDisplay();
				textBoxSetGains.AppendText("Differential gain set to " + setting.ToString() + Environment.NewLine);
			}
			else
			{
				diffGainKnown = false;

				// Update display
				//
				updateDiffGainDisplay();
				textBoxSetGains.AppendText("Differential gain set failed" + Environment.NewLine);
			}
		}
		/// <summary>
		/// Uses the same inversion as setGain, measured against DIFFGAIN_MAX: the default 127 is
		/// sent as 128, and a sweep value of 50 is sent as 205.
		/// </summary>
		private bool setDiffGain(int setdiffgain)
		{
			// Write new setting to spectrometer
			//
			if( (null != _activeDevice) )
			{
				return _activeDevice.Device.SetConfigurationSettingUInt8(Spect.DotNet.ConfigurationID.DifferentialGain, (byte)(DIFFGAIN_MAX - setdiffgain));
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Follows the same write, record and log pattern as the gain buttons, applied to the high
		/// voltage setting.
		/// </summary>
		private void buttonWriteHighVoltage_Click(object sender, EventArgs e)
		{
			byte setting;

			// Write new setting to spectrometer
			//
			if( controlDeviceHighVoltage.Value < HIGHVOLTAGE_MIN )
			{
				setting = HIGHVOLTAGE_MIN;
				controlDeviceGain.Value = 0;
			}
			else if( controlDeviceHighVoltage.Value > HIGHVOLTAGE_MAX )
			{
				setting = HIGHVOLTAGE_MAX;
				controlDeviceHighVoltage.Value = HIGHVOLTAGE_MAX;
			}
			else
			{
				setting = (byte)controlDeviceHighVoltage.Value;
			}

			if( setHighVoltage(setting) )
			{
				currentHighVoltage = setting;
				highVoltageKnown = true;

				// Update display with
				//
				updateHighVoltageDisplay();
				textBoxSetGains.AppendText("High voltage set to " + setting.ToString() + Environment.NewLine);
			}
			else
			{
				highVoltageKnown = false;

				// Update display
				//
				updateHighVoltageDisplay();
				textBoxSetGains.AppendText("High voltage set failed" + Environment.NewLine);
			}
		}
		/// <summary>
		/// Inverted like the gains: a setting of 10 is sent as 245.
		/// </summary>
		private bool setHighVoltage(int sethighvoltage)
		{
			// Write new setting to spectrometer
			//
			if( (null != _activeDevice) )
			{
				return _activeDevice.Device.SetConfigurationSettingUInt8(Spect.DotNet.ConfigurationID.HighVoltage, (byte)(HIGHVOLTAGE_MAX - sethighvoltage));
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// The sum is computed as an int, so at 255 the result 256 is caught and reported before
		/// any byte cast, and nothing is written.
		/// </summary>
		private void buttonIncGain_Click(object sender, EventArgs e)
		{
			int setting;

			// Write new setting to spectrometer
			//
			setting = currentGain + 1;
			if( setting > GAIN_MAX )
			{
				textBoxSetGains.AppendText("Gain at maximum" + Environment.NewLine);
				return;
			}

			if( setGain(setting) )
			{
				currentGain = (byte)setting;
				gainKnown = true;

				// Update display with
				updateGainDisplay();
			}
			else
			{
				gainKnown = false;
				updateGainDisplay();
				textBoxSetGains.AppendText("Gain set failed" + Environment.NewLine);
			}
		}

		/// <summary>
		/// At 0 the int result -1 is reported as the minimum instead of wrapping around to 255.
		/// </summary>
		private void buttonDecGain_Click(object sender, EventArgs e)
		{
			int setting;

			// Write new setting to spectrometer
			//
			setting = currentGain - 1;
			if( setting < GAIN_MIN )
			{
				textBoxSetGains.AppendText("Gain at minimum" + Environment.NewLine);
				return;
			}

			if( setGain(setting) )
			{
				currentGain = (byte)setting;
				gainKnown = true;

				// Update display with
				updateGainDisplay();
			}
			else
			{
				gainKnown = false;
				updateGainDisplay();
				textBoxSetGains.AppendText("Gain set failed" + Environment.NewLine);
			}
		}

		/// <summary>
		/// Same stepping as the gain buttons; at 255 the result 256 stops here without a write.
		/// </summary>
		private void buttonIncDiffGain_Click(object sender, EventArgs e)
		{
			int setting;

			// Write new setting to spectrometer
			//
			setting = currentDiffGain + 1;
			if( setting > DIFFGAIN_MAX )
			{
				textBoxSetGains.AppendText("Differential gain at maximum" + Environment.NewLine);
				return;
			}

			if( setDiffGain(setting) )
			{
				currentDiffGain = (byte)setting;
				diffGainKnown = true;

				// Update display with
				updateDiffGainDisplay();
			}
			else
			{
				diffGainKnown = false;
				updateDiffGainDisplay();
				textBoxSetGains.AppendText("Differential gain set failed" + Environment.NewLine);
			}
		}

		/// <summary>
		/// At 0 the result -1 stops here, so the byte cast below never wraps.
		/// </summary>
		private void buttonDecDiffGain_Click(object sender, EventArgs e)
		{
			int setting;

			// Write new setting to spectrometer
			//
			setting = currentDiffGain - 1;
			if( setting < DIFFGAIN_MIN )
			{
				textBoxSetGains.AppendText("Differential gain at minimum" + Environment.NewLine);
				return;
			}

			if( setDiffGain(setting) )
			{
				currentDiffGain = (byte)setting;
				diffGainKnown = true;

				// Update display with
				updateDiffGainDisplay();
			}
			else
			{
				diffGainKnown = false;
				updateDiffGainDisplay();
				textBoxSetGains.AppendText("Differential gain set failed" + Environment.NewLine);
			}
		}

		/// <summary>
		/// Steps from currentHighVoltage, which is 0 after a device change because the device value
		/// is never read.
		/// </summary>
		private void buttonIncHighVoltage_Click(object sender, EventArgs e)
		{
			int setting;

			// Write new setting to spectrometer
			//
			setting = currentHighVoltage + 1;
			if( setting > HIGHVOLTAGE_MAX )
			{
				textBoxSetGains.AppendText("High voltage at maximum" + Environment.NewLine);
				return;
			}

			if( setHighVoltage(setting) )
			{
				currentHighVoltage = (byte)setting;
				highVoltageKnown = true;

				// Update display with
				updateHighVoltageDisplay();
			}
			else
			{
				highVoltageKnown = false;
				updateHighVoltageDisplay();
				textBoxSetGains.AppendText("High voltage set failed" + Environment.NewLine);
			}
		}

		/// <summary>
		/// At 0, which is also the value after a device change, this reports the minimum and writes
		/// nothing.
		/// </summary>
		private void buttonDecHighVoltage_Click(object sender, EventArgs e)
		{
			int setting;

			// Write new setting to spectrometer
			//
			setting = currentHighVoltage - 1;
			if( setting < HIGHVOLTAGE_MIN )
			{
				textBoxSetGains.AppendText("High voltage at minimum" + Environment.NewLine);
				return;
			}

			if( setHighVoltage(setting) )
			{
				currentHighVoltage = (byte)setting;
				highVoltageKnown = true;

				// Update display with
				updateHighVoltageDisplay();
			}
			else
			{
				highVoltageKnown = false;
				updateHighVoltageDisplay();
				textBoxSetGains.AppendText("High voltage set failed" + Environment.NewLine);
			}
		}

		/// <summary>
		/// Starts a sweep: reads the controls, normalises the ranges, resets the arrays, configures
		/// the shared spectrometer, saves the settings, and subscribes the stop handler before
		/// running the first step. Equal gain bounds return before anything changes. Equal ROI
		/// bounds return after the arrays are rebuilt but before the spectrometer is touched or the
		/// controls are disabled.
		/// </summary>
		private void buttonOptimizeDifferentialGain_Click(object sender, EventArgs e)
		{
			// Both flags are reset because EndOptimize reads them; a leftover -1 or stop request
			// from an earlier run would otherwise end this run at once.
			stopOptimize = 0;
			errorcode = 0;
			dgainstart = (int)numericUpDownDiffGainStart.Value;
			dgainstop = (int)numericUpDownDiffGainStop.Value;
			dgainstep = (int)numericUpDownDiffGainStep.Value;
			livetime = (int)numericUpDownLiveTime.Value;
			finallivetime = (int)numericUpDownFinalLiveTime.Value;
			roiminch = (int)numericUpDownROIStart.Value;
			roimaxch = (int)numericUpDownROIStop.Value;

			if( dgainstart == dgainstop )
			{
				return;
			}
			if( dgainstart > dgainstop )
			{
				// exchange
				int temp = dgainstart;
				dgainstart = dgainstop;
				dgainstop = temp;
			}
			// For example, 50..130 in steps of 2 gives 41 points; the step control's minimum of 1
			// rules out a zero divisor.
			numpnts = (dgainstop - dgainstart) / dgainstep + 1;
			this.xdgain = new double[numpnts];
			this.yfwhm = new double[numpnts];
			for( int i = 0; i < numpnts; i++ )
			{
				dgain = dgainstart + i * dgainstep;
				this.xdgain[i] = dgain;
				this.yfwhm[i] = 0.0;
			}

			if( roiminch == roimaxch )
			{
				return;
			}
			if( roiminch > roimaxch )
			{
				// exchange
				int temp = roiminch;
				roiminch = roimaxch;
				roimaxch = temp;
			}
			// The cursor is placed at the middle of the ROI, for example (650 + 1000) / 2 = 825,
			// and getROIData is later asked for results there.
			USBSpectrometer.USBSpectrometerInstance.defineROILimits(roiminch, roimaxch);
			cursorloc = (roiminch + roimaxch) / 2;
			USBSpectrometer.USBSpectrometerInstance.MainCursorIndex = cursorloc;
			USBSpectrometer.USBSpectrometerInstance.setLiveTime((decimal)livetime);

			// Disabled before the first write, so the manual gain buttons cannot change the gain
			// between sweep steps; EndOptimize or EndFinalAcquisition turns them back on.
			controlEnable(false);

			// Write initialization file
			//
			try
			{
				StreamWriter sw = File.CreateText(INITFILESPEC);

				sw.WriteLine(roiminch.ToString("0"));
				sw.WriteLine(roimaxch.ToString("0"));
				sw.WriteLine(livetime.ToString("0"));
				sw.WriteLine(finallivetime.ToString("0"));
				sw.WriteLine(dgainstart.ToString("0"));
				sw.WriteLine(dgainstop.ToString("0"));
				sw.WriteLine(dgainstep.ToString("0"));
				sw.Close();
			}
			catch {}

			textBoxSetGains.AppendText("Starting optimization with differential gain: " + dgainstart.ToString() + Environment.NewLine);
			// Subscribed before the first acquisition starts, so that acquisition's stop is not
			// missed; EndOptimize removes the subscription.
			USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop += new EventHandler(USBSpectrometerInstance_OnAcquisitionStop);

			_diffGainIndex = 0;

			CalculateStep();

			return;
		}

		/// <summary>
		/// Runs one sweep step: checks for a user stop, writes the gain for _diffGainIndex, waits
		/// COMMAND_WAITTIME, and starts a fresh acquisition whose stop event re-enters
		/// USBSpectrometerInstance_OnAcquisitionStop. With a start of 50 and a step of 2, index 3
		/// gives a gain of 56.
		/// </summary>
		private void CalculateStep()
		{
			dgain = dgainstart + _diffGainIndex * dgainstep;

			// Finish (1) and Abort (2) both end the run here, before the next gain is written;
			// EndOptimize tells the two apart.
			if( stopOptimize == 1 )
			{
				EndOptimize();
				return;
			}

			if( stopOptimize == 2 )
			{
				EndOptimize();
				return;
			}

			bool ok = setDiffGain(dgain);

			Thread.Sleep(COMMAND_WAITTIME);

			// errorcode is set before EndOptimize runs, so it takes the failed branch. Each new run
			// resets errorcode when it starts.
			if( !ok )
			{
				diffGainKnown = false;
				updateDiffGainDisplay();
				textBoxSetGains.AppendText("Set differential gain failed" + Environment.NewLine);

				errorcode = -1;
				EndOptimize();
				return;
			}

			diffGainKnown = true;
			currentDiffGain = (byte)dgain;
			updateDiffGainDisplay();

			// Erasing first makes each point's ROI data come only from this gain's acquisition.
			USBSpectrometer.USBSpectrometerInstance.eraseActiveSpectrum();
			USBSpectrometer.USBSpectrometerInstance.startAcquisition();
		}

		/// <summary>
		/// Handles the stop of the final acquisition that EndOptimize started. It detaches itself
		/// first so that a later stop does not re-enter, then waits for the stop to finish. It
		/// reads the ROI at the cursor and logs the result against mindgain before re-enabling the
		/// controls.
		/// </summary>
		private void EndFinalAcquisition(object sender, EventArgs e)
		{
			USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop -= new EventHandler(EndFinalAcquisition);
			USBSpectrometer.USBSpectrometerInstance.waitForAcquisitionStop();

			textBoxSetGains.AppendText("done" + Environment.NewLine);

			// Read ROI data
			//
			USBSpectrometer.USBSpectrometerInstance.getROIData(cursorloc, ref data1);

			// Percent resolution is 100 times the FWHM divided by element 7; for example, 12.5
			// channels at 662 gives 1.89 %. When element 7 is 0.5 or less, "--" is printed
			// instead, which avoids dividing by zero.
			if( data1[7] > 0.5 )
			{
				double percentResolution = (100.0 * data1[5]) / data1[7];
				outtext = "Final differential gain, FWHM channels, FWHM %: " + mindgain.ToString("F0") + ", " +
					data1[5].ToString("F2").PadLeft(8) + " chs, " + percentResolution.ToString("F2").PadLeft(6) + " %";
			}
			else
			{
				outtext = "Final differential gain, FWHM channels, FWHM %: " + mindgain.ToString("F0") + ", " +
					data1[5].ToString("F2").PadLeft(8) + " chs, --";
			}
			textBoxSetGains.AppendText(outtext + Environment.NewLine);

			controlEnable(true);
		}

		/// <summary>
		/// Detaches the sweep handler, then chooses an outcome from errorcode, stopOptimize and
		/// _diffGainIndex. A completed sweep, or a Finish with at least one point, writes mindgain
		/// and starts a final acquisition at finallivetime; the controls stay disabled until
		/// EndFinalAcquisition runs. An Abort with at least one point writes mindgain and logs the
		/// best values, with no final spectrum. Any other combination logs a failure.
		/// </summary>
		private void EndOptimize()
		{
			USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop -= new EventHandler(USBSpectrometerInstance_OnAcquisitionStop);

			// Check for successful completion
			//
			if( ((errorcode == 0) && (stopOptimize == 0)) ||	// finish
				((errorcode == 0) && (stopOptimize == 1) && (_diffGainIndex > 0)) )	// stop early
			{
				bool ok = setDiffGain(mindgain);

				Thread.Sleep(COMMAND_WAITTIME);

				if( ok )
				{
					currentDiffGain = (byte)mindgain;
					updateDiffGainDisplay();

					if( stopOptimize == 0 ) // finish
					{
						textBoxSetGains.AppendText("Optimization successful, acquiring final spectrum ... ");
					}
					else // stop early
					{
						textBoxSetGains.AppendText("Optimization stopped early by user, acquiring final spectrum ... ");
					}
						
					USBSpectrometer.USBSpectrometerInstance.setLiveTime((decimal)finallivetime);
					// The final acquisition's stop is routed to EndFinalAcquisition instead, and
					// the return below skips controlEnable, so the controls stay off until that
					// handler runs.
					USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop += new EventHandler(EndFinalAcquisition);
					USBSpectrometer.USBSpectrometerInstance.eraseActiveSpectrum();
					USBSpectrometer.USBSpectrometerInstance.startAcquisition();
					return;
				}
				else
				{
					// If this write fails, errorcode is set and the code falls through to
					// re-enable the controls.
					errorcode = -1;
				}
			}
			else if( ((errorcode == 0) && (stopOptimize == 2) && (_diffGainIndex > 0)) ) // abort
			{
				bool ok = setDiffGain(mindgain);

				Thread.Sleep(COMMAND_WAITTIME);

				if( ok )
				{
					currentDiffGain = (byte)mindgain;
					updateDiffGainDisplay();

					// Show stopped message
					//
					textBoxSetGains.AppendText("Optimization stopped early by user" + Environment.NewLine);
					// Reports the stored best values rather than a new measurement, because no
					// final spectrum is taken on abort.
					if( minpeakchloc > 0.5 )
					{
						double percentResolution = (100.0 * minfwhm) / minpeakchloc;
						outtext = "Best differential gain, FWHM channels, FWHM %: " + mindgain.ToString("F0") + ", " +
							minfwhm.ToString("F2").PadLeft(8) + " chs, " + percentResolution.ToString("F2").PadLeft(6) + " %";
					}
					else
					{
						outtext = "Best differential gain, FWHM channels, FWHM %: " + mindgain.ToString("F0") + ", " +
							minfwhm.ToString("F2").PadLeft(8) + " chs, --";
					}
					textBoxSetGains.AppendText(outtext + Environment.NewLine);
				}
				else
				{
					errorcode = -1;
				}
			}
			else
			{
				// Show stopped message
				//
				textBoxSetGains.AppendText("Optimize differential gain failed" + Environment.NewLine);
			}

			controlEnable(true);
		}

		/// <summary>
		/// Every stop of a sweep acquisition lands here. The ROI result is stored at
		/// _diffGainIndex, the running minimum and maximum are updated, the line is logged, both
		/// traces are rebuilt and the sweep advances. The strict greater-than test keeps the
		/// earliest gain when two points tie on FWHM.
		/// </summary>
		private void USBSpectrometerInstance_OnAcquisitionStop(object sender, EventArgs e)
		{
			// Read ROI data
			//
			USBSpectrometer.USBSpectrometerInstance.getROIData(cursorloc, ref data1);

			xdgain[_diffGainIndex] = dgain;
			yfwhm[_diffGainIndex] = data1[5];

			// The first point of a run resets the minimum, the maximum and the best gain,
			// discarding values left from any earlier run.
			if( _diffGainIndex == 0 )
			{
				mindgain = dgain;
				minfwhm = data1[5];
				maxfwhm = data1[5];
				minpeakchloc = (int)data1[7];

				xdgainoptimum[0] = (int)dgain;
				yfwhmoptimum[0] = minfwhm;
			}
			else
			{
				if( minfwhm > data1[5] )
				{
					minfwhm = data1[5];
					mindgain = dgain;
					minpeakchloc = (int)data1[7];

					xdgainoptimum[0] = (int)dgain;
					yfwhmoptimum[0] = minfwhm;
				}
				if( maxfwhm < data1[5] )
				{
					maxfwhm = data1[5];
				}
			}

			// Same percent formula as the final report, for example 12.5 channels at 662 gives
			// 1.89 %; "--" is printed when element 7 is 0.5 or less.
			if( data1[7] > 0.5 )
			{
				double percentResolution = (100.0 * data1[5]) / data1[7];
				outtext = "Differential gain, FWHM channels, FWHM %: " + dgain.ToString("F0") + ", " +
					data1[5].ToString("F2").PadLeft(8) + " chs, " + percentResolution.ToString("F2").PadLeft(6) + " %";
			}
			else
			{
				outtext = "Differential gain, FWHM channels, FWHM %: " + dgain.ToString("F0") + ", " +
					data1[5].ToString("F2").PadLeft(8) + " chs, --";
			}
			textBoxSetGains.AppendText(outtext + Environment.NewLine);

			double d;

			// The y padding is a tenth of the FWHM spread, but at least 1: FWHM values of
			// 11.2..19.6 give 0.84, which is raised to 1, so the axis runs from 10.2 to 20.6.
			d = (maxfwhm - minfwhm) / 10.0;
			if( d < 1.0 ) {d = 1.0;}
			// Both traces are removed and re-added so the plot shows the updated arrays, with the
			// optimum added last.
			this.deleteXYPlot(this.plotControl, this.plot1);
			this.deleteXYPlot(this.plotControl, this.plotOptimum);

			this.displayXYPlot(this.plotControl, out this.plot1, this.xdgain, this.yfwhm, this.numpnts, this.plotPen, this.plotSymbol);
			this.setXYGraphAttribute(this.plotControl, (int)XY_ATTRIBUTE.XAXIS_MIN, (dgainstart - 2).ToString());
			this.setXYGraphAttribute(this.plotControl, (int)XY_ATTRIBUTE.XAXIS_MAX, (dgainstop + 2).ToString());
			this.setXYGraphAttribute(this.plotControl, (int)XY_ATTRIBUTE.YAXIS_MIN, (this.minfwhm - d).ToString());
			this.setXYGraphAttribute(this.plotControl, (int)XY_ATTRIBUTE.YAXIS_MAX, (this.maxfwhm + d).ToString());
			this.displayXYPlot(this.plotControl, out this.plotOptimum, this.xdgainoptimum, this.yfwhmoptimum, 1, this.plotOptimumPen, this.plotOptimumSymbol);
			this.Refresh();

			// Because the index advances after this point is recorded, a Finish or Abort press
			// takes effect in CalculateStep with the point already counted; after the last point,
			// EndOptimize is called directly.
			_diffGainIndex++;
			if( _diffGainIndex < numpnts)
			{
				CalculateStep();
			}
			else
			{
				EndOptimize();
			}
		}

		/// <summary>
		/// Detaches both handlers from the shared spectrometer instance, because a form closed
		/// during a sweep or a final acquisition may still have one attached. Each removal uses a
		/// new delegate for the same method and target, which matches the delegate that was added.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed (e);

			// Make sure we are removed from all events no longer used
			//
			USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop -= new EventHandler(EndFinalAcquisition);
			USBSpectrometer.USBSpectrometerInstance.OnAcquisitionStop -= new EventHandler(USBSpectrometerInstance_OnAcquisitionStop);
		}

		/// <summary>
		/// Sets the abort flag and stops the running acquisition; the flag is acted on the next
		/// time CalculateStep runs.
		/// </summary>
		private void buttonStop_Click(object sender, EventArgs e)
		{
			stopOptimize = 2;
			USBSpectrometer.USBSpectrometerInstance.stopAcquisition();
		}

		/// <summary>
		/// Sets the finish flag and stops the running acquisition; EndOptimize then still takes a
		/// final spectrum at the best gain found so far.
		/// </summary>
		private void buttonFinish_Click(object sender, EventArgs e)
		{
			stopOptimize = 1;
			USBSpectrometer.USBSpectrometerInstance.stopAcquisition();
		}

		/// <summary>
		/// These three display methods show the stored value only while its Known flag is set, so a
		/// failed write always shows as Unknown.
		/// </summary>
		private void updateDiffGainDisplay()
		{
			if( diffGainKnown )
				labelDiffGainValue.Text = currentDiffGain.ToString();
			else
				labelDiffGainValue.Text = "Unknown";
		}

		private void updateGainDisplay()
		{
			if( gainKnown )
				labelGainValue.Text = currentGain.ToString();
			else
				labelGainValue.Text = "Unknown";
		}

		private void updateHighVoltageDisplay()
		{
			if( highVoltageKnown )
				labelHighVoltageValue.Text = currentHighVoltage.ToString();
			else
				labelHighVoltageValue.Text = "Unknown";
		}

		/// <summary>
		/// Toggles the manual gain buttons and the Optimize button together; Stop and Finish are
		/// left enabled so a running sweep can still be ended.
		/// </summary>
		private void controlEnable(bool enable)
		{
			buttonIncGain.Enabled = enable;
			buttonDecGain.Enabled = enable;
			buttonWriteGain.Enabled = enable;
			buttonWriteDiffGain.Enabled = enable;
			buttonIncDiffGain.Enabled = enable;
			buttonDecDiffGain.Enabled = enable;
			buttonOptimizeDifferentialGain.Enabled = enable;
		}

	}
}
