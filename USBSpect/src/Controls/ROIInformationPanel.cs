/*
 * A Windows Forms panel that shows the statistics of the active region of interest of a GammaGraph
 * and lets the user type an energy for the ROI centroid, which is added as an energy calibration
 * point. Setting ActiveSpectrumGraph moves the subscription to ActiveROIAnalysisResultsChanged
 * from the old graph to the new one, and each change redraws the labels through UpdateDisplay.
 * Clicking the centroid energy label swaps it for a borderless text box at the same spot. Enter,
 * Escape or leaving the box swaps it back through EnableCentroidEnergyEntry, and
 * AllowCursorKevEntry gates both the entry and the tooltip text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace USBSpect.Controls
{
	public class ROIInformationPanel : UserControl 
	{
		private const string CLICK_TO_ENTER_KEV_TOOLTIP = "Click to enter energy for energy calibration";
		private const string CANNOT_ENTER_KEV_TOOLTIP = "Please change to channel mode to enter energy calibration";

		/// <summary>
		/// When false, clicking the centroid energy label opens no text box and the tooltip asks
		/// for channel mode.
		/// </summary>
		private bool _allowCursorKevEntry = true;

		private IContainer components;
		private GroupBox groupBoxROI;
		private Label labelNetCnts;
		private Label label6;
		private Label labelIntegralCnts;
		private Label label2;
		private Label labelFWHMKeV;
		private Label labelFWHMCh;
		private Label labelCentroidKeV;
		private ToolTip toolTip1;
		private TextBox textBoxCentroidKeV;
		private Label labelCentroidCh;
		private Label label12;
		private Label seperatorLabel;
		private Label label10;
		private Label label5;

		private GammaGraph _spectrumGraph;
		public GammaGraph ActiveSpectrumGraph
		{
			get { return _spectrumGraph; }
			set
			{
				// Assigning the same graph again does nothing, so the handler is never attached
				// twice.
				if (_spectrumGraph != value)
				{
					if (_spectrumGraph != null)
					{
						_spectrumGraph.ActiveROIAnalysisResultsChanged -= _spectrumGraph_ActiveROIAnalysisResultsChanged;
					}
					_spectrumGraph = value;
					if (_spectrumGraph != null)
					{
						_spectrumGraph.ActiveROIAnalysisResultsChanged += _spectrumGraph_ActiveROIAnalysisResultsChanged;
					}
					textBoxCentroidKeV.Enabled = _spectrumGraph != null && _allowCursorKevEntry;

					UpdateDisplay();
				}
			}
		}

		public bool AllowCursorKevEntry
		{
			get { return _allowCursorKevEntry; }
			set
			{
				if (_allowCursorKevEntry != value)
				{
					_allowCursorKevEntry = value;
					if (!_allowCursorKevEntry)
					{
						// Turning entry off closes any open text box and discards its text.
						EnableCentroidEnergyEntry(false);
					}

					// update tooltips
					if (ActiveSpectrumGraph != null && ActiveSpectrumGraph.ActiveROIAnalysisResults != null)
					{
						toolTip1.SetToolTip(
							labelCentroidKeV, _allowCursorKevEntry ? CLICK_TO_ENTER_KEV_TOOLTIP : CANNOT_ENTER_KEV_TOOLTIP);
					}
					textBoxCentroidKeV.Enabled = _spectrumGraph != null && _allowCursorKevEntry;
				}
			}
		}

		private void _spectrumGraph_ActiveROIAnalysisResultsChanged(object sender, EventArgs e)
		{
			UpdateDisplay();
		}

		public ROIInformationPanel()
		{
			InitializeComponent();
			UpdateDisplay();
		}

		public void UpdateDisplay()
		{
			ROIAnalysisResults roiar = null;
			if (ActiveSpectrumGraph != null)
				roiar = ActiveSpectrumGraph.ActiveROIAnalysisResults;
			if (roiar != null)
			{
				toolTip1.SetToolTip(labelCentroidKeV, _allowCursorKevEntry ? CLICK_TO_ENTER_KEV_TOOLTIP : CANNOT_ENTER_KEV_TOOLTIP);
				labelCentroidKeV.BackColor = SystemColors.Window;

				// update roi stats
				labelIntegralCnts.Text = string.Format("{0,10:F0}", roiar.Counts);
				labelNetCnts.Text = string.Format("{0,10:F0}", roiar.NetCounts);

				// A negative net count shows dashes for all four centroid and FWHM values.
				if (roiar.NetCounts < 0)
				{
					labelCentroidCh.Text = "----- chs";
					labelCentroidKeV.Text = "----- keV";
					labelFWHMCh.Text = "----- chs";
					labelFWHMKeV.Text = "----- keV";
				}
				else
				{
					labelCentroidCh.Text = string.Format("{0,8:F2} chs", roiar.Centroid);
					// Energy values appear only with a valid calibration, otherwise only the
					// channel values are shown.
					if (ActiveSpectrumGraph.Spectrum.CalibrationValid)
					{
						labelCentroidKeV.Text = string.Format("{0,9:F2} keV", roiar.CentroidkeV);
					}
					else
						labelCentroidKeV.Text = "----- keV";
					// A NaN FWHM blanks both FWHM labels while the centroid can still be shown.
					if (double.IsNaN(roiar.Fwhm))
					{
						labelFWHMCh.Text = "----- chs";
						labelFWHMKeV.Text = "----- keV";
					}
					else
					{
						labelFWHMCh.Text = string.Format("{0,8:F2} chs", roiar.Fwhm);
						if (ActiveSpectrumGraph.Spectrum.CalibrationValid)
						{
							labelFWHMKeV.Text = string.Format("{0,9:F2} keV", roiar.FwhmkeV);
						}
						else
							labelFWHMKeV.Text = "----- keV";
					}
				}
			}
			else
			{
				toolTip1.SetToolTip(labelCentroidKeV, "");
				// Without an ROI the label loses the window background it gets while an ROI
				// exists.
				labelCentroidKeV.BackColor = SystemColors.Control;

				labelIntegralCnts.Text = "-----";
				labelNetCnts.Text = "-----";

				labelCentroidCh.Text = "----- chs";
				labelCentroidKeV.Text = "----- keV";
				labelFWHMCh.Text = "----- chs";
				labelFWHMKeV.Text = "----- keV";
			}

			// Refresh repaints the labels at once instead of waiting for the message loop.
			labelIntegralCnts.Refresh();
			labelNetCnts.Refresh();
			labelCentroidCh.Refresh();
			labelCentroidKeV.Refresh();
			labelFWHMCh.Refresh();
			labelFWHMKeV.Refresh();
		}

		// ugly code to take care of the horrible Win Forms issues
		// since the text box is on top of (and hidden by) the label, it wasn't updating / showing up / getting focus etc
		private void textBoxCentroidKeV_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (ActiveSpectrumGraph != null)
			{
				if (e.KeyChar == 27) // escape
				{
					EnableCentroidEnergyEntry(false);
				}
				if (e.KeyChar == '\r') // enter
				{
					if (ActiveSpectrumGraph.ActiveROIAnalysisResults != null)
					{
						double kev;
						double chan = ActiveSpectrumGraph.ActiveROIAnalysisResults.Centroid;
						// A centroid under 0.01 channels counts as none, so the ROI midpoint is
						// used, e.g. RoiStart 100 and RoiEnd 121 give channel 110.5.
						if (chan < 0.01)
						{
							// no centroid, just average the roi start and end
							chan =
								(ActiveSpectrumGraph.ActiveROIAnalysisResults.RoiStart +
								 ActiveSpectrumGraph.ActiveROIAnalysisResults.RoiEnd) / 2d;
						}
						// Text that does not parse as a double adds no point, but the box still
						// closes below.
						if (double.TryParse(textBoxCentroidKeV.Text, out kev))
						{
							ActiveSpectrumGraph.Spectrum.energyCalib.Points.Add(new EnergyCalibration.CalibrationPoint() { Channel = chan, Energy = kev });
							// SetDirty follows the added point so the spectrum is marked as
							// changed.
							ActiveSpectrumGraph.Spectrum.SetDirty();
						}
					}
					EnableCentroidEnergyEntry(false);
					// Marking the Enter key handled keeps the text box from processing it any
					// further.
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// The text box and labelCentroidKeV share location and size, so exactly one of them is
		/// visible, and the text box is cleared on both opening and closing.
		/// </summary>
		public void EnableCentroidEnergyEntry(bool enableentry)
		{
			if (enableentry)
			{
				textBoxCentroidKeV.Text = "";
				labelCentroidKeV.Visible = false;
				textBoxCentroidKeV.Enabled = true;
				textBoxCentroidKeV.Visible = true;

				textBoxCentroidKeV.Focus();
			}
			else
			{
				textBoxCentroidKeV.Text = "";
				textBoxCentroidKeV.Enabled = false;
				textBoxCentroidKeV.Visible = false;
				labelCentroidKeV.Visible = true;
			}
		}

		private void labelCentroidKeV_Click(object sender, EventArgs e)
		{
			// Entry opens only with a graph, an active ROI result and permission, otherwise this
			// call closes it.
			EnableCentroidEnergyEntry(ActiveSpectrumGraph != null
									  && ActiveSpectrumGraph.ActiveROIAnalysisResults != null
									  && _allowCursorKevEntry);
		}

		private void textBoxCentroidKeV_Leave(object sender, EventArgs e)
		{
			EnableCentroidEnergyEntry(false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places textBoxCentroidKeV at the same point as labelCentroidKeV and wires the KeyPress,
		/// Leave and Click handlers that drive the entry swap.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			groupBoxROI = new GroupBox();
			seperatorLabel = new Label();
			textBoxCentroidKeV = new TextBox();
			label12 = new Label();
			labelNetCnts = new Label();
			label6 = new Label();
			labelIntegralCnts = new Label();
			label2 = new Label();
			labelFWHMKeV = new Label();
			labelFWHMCh = new Label();
			label10 = new Label();
			labelCentroidKeV = new Label();
			labelCentroidCh = new Label();
			label5 = new Label();
			toolTip1 = new ToolTip(components);
			groupBoxROI.SuspendLayout();
			SuspendLayout();

			// groupBoxROI
			groupBoxROI.Controls.Add(seperatorLabel);
			groupBoxROI.Controls.Add(textBoxCentroidKeV);
			groupBoxROI.Controls.Add(label12);
			groupBoxROI.Controls.Add(labelNetCnts);
			groupBoxROI.Controls.Add(label6);
			groupBoxROI.Controls.Add(labelIntegralCnts);
			groupBoxROI.Controls.Add(label2);
			groupBoxROI.Controls.Add(labelFWHMKeV);
			groupBoxROI.Controls.Add(labelFWHMCh);
			groupBoxROI.Controls.Add(label10);
			groupBoxROI.Controls.Add(labelCentroidKeV);
			groupBoxROI.Controls.Add(labelCentroidCh);
			groupBoxROI.Controls.Add(label5);
			groupBoxROI.Location = new Point(3, 3);
			groupBoxROI.Name = "groupBoxROI";
			groupBoxROI.Size = new Size(325, 60);
			groupBoxROI.TabIndex = 5;
			groupBoxROI.TabStop = false;
			groupBoxROI.Text = "ROI data";

			// seperatorLabel
			seperatorLabel.BorderStyle = BorderStyle.Fixed3D;
			seperatorLabel.Location = new Point(128, 14);
			seperatorLabel.Name = "seperatorLabel";
			seperatorLabel.Size = new Size(2, 40);
			seperatorLabel.TabIndex = 21;

			// textBoxCentroidKeV
			textBoxCentroidKeV.BorderStyle = BorderStyle.None;
			textBoxCentroidKeV.ForeColor = Color.DarkGreen;
			textBoxCentroidKeV.Location = new Point(136, 41);
			textBoxCentroidKeV.Margin = new Padding(3, 0, 3, 0);
			textBoxCentroidKeV.MaximumSize = new Size(90, 13);
			textBoxCentroidKeV.MinimumSize = new Size(90, 13);
			textBoxCentroidKeV.Name = "textBoxCentroidKeV";
			textBoxCentroidKeV.Size = new Size(90, 13);
			textBoxCentroidKeV.TabIndex = 20;
			textBoxCentroidKeV.TabStop = false;
			textBoxCentroidKeV.TextAlign = HorizontalAlignment.Right;
			textBoxCentroidKeV.KeyPress += textBoxCentroidKeV_KeyPress;
			textBoxCentroidKeV.Leave += textBoxCentroidKeV_Leave;

			// label12
			label12.AutoSize = true;
			label12.Location = new Point(73, 14);
			label12.Name = "label12";
			label12.Size = new Size(40, 13);
			label12.TabIndex = 19;
			label12.Text = "Counts";

			// labelNetCnts
			labelNetCnts.ForeColor = Color.DarkGreen;
			labelNetCnts.Location = new Point(55, 40);
			labelNetCnts.Name = "labelNetCnts";
			labelNetCnts.Size = new Size(61, 13);
			labelNetCnts.TabIndex = 18;
			labelNetCnts.Text = "000000000";
			labelNetCnts.TextAlign = ContentAlignment.TopRight;

			// label6
			label6.AutoSize = true;
			label6.Location = new Point(4, 41);
			label6.Name = "label6";
			label6.Size = new Size(27, 13);
			label6.TabIndex = 17;
			label6.Text = "Net:";

			// labelIntegralCnts
			labelIntegralCnts.ForeColor = Color.DarkGreen;
			labelIntegralCnts.Location = new Point(55, 27);
			labelIntegralCnts.Name = "labelIntegralCnts";
			labelIntegralCnts.Size = new Size(61, 13);
			labelIntegralCnts.TabIndex = 16;
			labelIntegralCnts.Text = "000000000";
			labelIntegralCnts.TextAlign = ContentAlignment.TopRight;

			// label2
			label2.AutoSize = true;
			label2.Location = new Point(4, 28);
			label2.Name = "label2";
			label2.Size = new Size(45, 13);
			label2.TabIndex = 15;
			label2.Text = "Integral:";

			// labelFWHMKeV
			labelFWHMKeV.AutoSize = true;
			labelFWHMKeV.ForeColor = Color.DarkGreen;
			labelFWHMKeV.Location = new Point(227, 41);
			labelFWHMKeV.MaximumSize = new Size(90, 13);
			labelFWHMKeV.MinimumSize = new Size(90, 13);
			labelFWHMKeV.Name = "labelFWHMKeV";
			labelFWHMKeV.Size = new Size(90, 13);
			labelFWHMKeV.TabIndex = 14;
			labelFWHMKeV.Text = "000000.00 keV";
			labelFWHMKeV.TextAlign = ContentAlignment.TopRight;

			// labelFWHMCh
			labelFWHMCh.AutoSize = true;
			labelFWHMCh.ForeColor = Color.DarkGreen;
			labelFWHMCh.Location = new Point(245, 28);
			labelFWHMCh.MaximumSize = new Size(72, 13);
			labelFWHMCh.MinimumSize = new Size(72, 13);
			labelFWHMCh.Name = "labelFWHMCh";
			labelFWHMCh.Size = new Size(72, 13);
			labelFWHMCh.TabIndex = 13;
			labelFWHMCh.Text = "00000.00 chs";
			labelFWHMCh.TextAlign = ContentAlignment.TopRight;

			// label10
			label10.AutoSize = true;
			label10.Location = new Point(273, 14);
			label10.Name = "label10";
			label10.Size = new Size(41, 13);
			label10.TabIndex = 12;
			label10.Text = "FWHM";

			// labelCentroidKeV
			labelCentroidKeV.AutoSize = true;
			labelCentroidKeV.BackColor = SystemColors.Window;
			labelCentroidKeV.ForeColor = Color.DarkGreen;
			labelCentroidKeV.Location = new Point(136, 41);
			labelCentroidKeV.MaximumSize = new Size(90, 13);
			labelCentroidKeV.MinimumSize = new Size(90, 13);
			labelCentroidKeV.Name = "labelCentroidKeV";
			labelCentroidKeV.Size = new Size(90, 13);
			labelCentroidKeV.TabIndex = 11;
			labelCentroidKeV.Text = "000000.00 keV";
			labelCentroidKeV.TextAlign = ContentAlignment.TopRight;
			labelCentroidKeV.Click += labelCentroidKeV_Click;

			// labelCentroidCh
			labelCentroidCh.AutoSize = true;
			labelCentroidCh.ForeColor = Color.DarkGreen;
			labelCentroidCh.Location = new Point(154, 28);
			labelCentroidCh.Margin = new Padding(0);
			labelCentroidCh.MaximumSize = new Size(72, 13);
			labelCentroidCh.MinimumSize = new Size(72, 13);
			labelCentroidCh.Name = "labelCentroidCh";
			labelCentroidCh.Size = new Size(72, 13);
			labelCentroidCh.TabIndex = 10;
			labelCentroidCh.Text = "00000.00 chs";
			labelCentroidCh.TextAlign = ContentAlignment.TopRight;

			// label5
			label5.AutoSize = true;
			label5.Location = new Point(177, 14);
			label5.Name = "label5";
			label5.Size = new Size(46, 13);
			label5.TabIndex = 9;
			label5.Text = "Centroid";

			// ROIInformationPanel
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(groupBoxROI);
			Name = "ROIInformationPanel";
			Size = new Size(333, 67);
			groupBoxROI.ResumeLayout(false);
			groupBoxROI.PerformLayout();
			ResumeLayout(false);
		}
	}
}
