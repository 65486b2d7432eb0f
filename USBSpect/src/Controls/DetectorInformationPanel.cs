/*
 * A WinForms user control that shows the type, serial number, LLD and SCO of the detector behind
 * the assigned measurement graph. Assigning MeasurementGraph moves event subscriptions from the
 * old graph's detector and spectrum or measurement to the new one, then refreshes the panel. Those
 * events route back to UpdateDisplay or UpdateLLDDisplay. UpdateDisplay resolves a detector from
 * the graph or, failing that, from DeviceMgr by detector ID, and always finishes with
 * UpdateLLDDisplay. UpdateLLDDisplay shows LLD and SCO as channels or as keV, depending on
 * EnergyMode.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using USBSpect;

namespace USBSpect.Controls
{
    public class DetectorInformationPanel : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Defaults to false, so a new panel shows channel values until EnergyMode is set.
        /// </summary>
        private bool _energyMode;

        // The measurement this display shows information about
        private IMeasurementGraph _measurementGraph;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel containerPanel;
        private System.Windows.Forms.GroupBox groupBoxDevice;
        private System.Windows.Forms.Label deviceTypeLabel;
        private System.Windows.Forms.Label scoLabel;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lldLabel;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label serialNumberLabel;
        private System.Windows.Forms.Label labelCaptionSerialNumber;
        private System.Windows.Forms.Label labelCaptionDeviceID;

        /**
         * A boolean determining the display mode
         * true => Show energy levels
         * false => Show channel values
         */
        public bool EnergyMode
        {
            get
            {
                return _energyMode;
            }
            set
            {
                // Only the LLD and SCO labels depend on the mode, so a real change refreshes just
                // those; assigning the same value does nothing.
                if (_energyMode != value)
                {
                    _energyMode = value;
                    UpdateLLDDisplay();
                }
            }
        }

        public IMeasurementGraph MeasurementGraph
        {
            get
            {
                return _measurementGraph;
            }
            set
            {
                // Assigning the same reference neither resubscribes nor refreshes.
                if (_measurementGraph != value)
                {
                    // Handlers are detached from the outgoing graph first, so its detector and
                    // spectrum stop calling into this panel once it is replaced.
                    if (_measurementGraph != null)
                    {
                        // Remove property changed event handler
                        if (_measurementGraph.Detector != null)
                        {
                            _measurementGraph.Detector.PropertyChanged -= new PropertyChangedEventHandler(Detector_PropertyChanged);
                        }
                        

                        // Gamma graphs expose a Spectrum with an energy calibration, while neutron
                        // and dose graphs expose only a Measurement; all three feed
                        // Spectrum_PropertyChanged.
                        if (_measurementGraph is GammaGraph)
                        {
                            GammaGraph gammaGraph = _measurementGraph as GammaGraph;
                            gammaGraph.Spectrum.PropertyChanged -= Spectrum_PropertyChanged;
                            gammaGraph.Spectrum.energyCalib.CalibrationChanged -= EnergyCalibration_Changed;
                        }
                        else if (_measurementGraph is NeutronGraph)
                        {
                            NeutronGraph neutronGraph = _measurementGraph as NeutronGraph;
                            neutronGraph.Measurement.PropertyChanged -= Spectrum_PropertyChanged;
                        }
                        else if (_measurementGraph is DoseGraph)
                        {
                            DoseGraph doseGraph = _measurementGraph as DoseGraph;
                            doseGraph.Measurement.PropertyChanged -= Spectrum_PropertyChanged;
                        }
                    }

                    // The field is replaced between detaching and attaching, so the handlers and
                    // UpdateDisplay below read the new graph.
                    _measurementGraph = value;

                    if (value != null)
                    {
                        // Subscribe to device property changes
                        if (_measurementGraph.Detector != null)
                        {
                            _measurementGraph.Detector.PropertyChanged += new PropertyChangedEventHandler(Detector_PropertyChanged);
                        }

                        if (_measurementGraph is GammaGraph)
                        {
                            GammaGraph gammaGraph = _measurementGraph as GammaGraph;
                            gammaGraph.Spectrum.PropertyChanged += new PropertyChangedEventHandler(Spectrum_PropertyChanged);
                            gammaGraph.Spectrum.energyCalib.CalibrationChanged += new EventHandler(EnergyCalibration_Changed);
                        }
                        else if (_measurementGraph is NeutronGraph)
                        {
                            NeutronGraph neutronGraph = _measurementGraph as NeutronGraph;
                            neutronGraph.Measurement.PropertyChanged += Spectrum_PropertyChanged;
                        }
                        else if (_measurementGraph is DoseGraph)
                        {
                            DoseGraph doseGraph = _measurementGraph as DoseGraph;
                            doseGraph.Measurement.PropertyChanged += Spectrum_PropertyChanged;
                        }
                    }

                    // manual update of the display to ensure correctness
                    UpdateDisplay();
                }
            }
        }

        /// <summary>
        /// The calibration only affects keV text, so in channel mode the labels are already
        /// correct.
        /// </summary>
        private void EnergyCalibration_Changed(object sender, EventArgs e)
        {
            if (EnergyMode)
            {
                UpdateLLDDisplay();
            }
        }

        /// <summary>
        /// Only these property names are acted on and all others are ignored. LLD or cutoff changes
        /// refresh the two threshold labels, and serial changes rerun the full display. Unlike
        /// Detector_PropertyChanged, this handler does not marshal to the UI thread.
        /// </summary>
        private void Spectrum_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "DetectorLLD" || e.PropertyName == "SoftwareCutOff")
            {
                UpdateLLDDisplay();
            }
            else if (e.PropertyName == "DetectorSerialNumber" || e.PropertyName == "DetectorSerial")
            {
                UpdateDisplay();
            }
        }

        /// <summary>
        /// Detector events may be raised off the UI thread; Invoke blocks until UpdateDisplay has
        /// run on the control's thread. Every property name triggers a full refresh.
        /// </summary>
        private void Detector_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateDisplay));
            }
            else
            {
                UpdateDisplay();
            }
        }

        // Default colour of labels
        public Color ValidColor = Color.DarkGreen;
        /// <summary>
        /// ErrorColor colours the device type when no detector can be resolved; with no graph at
        /// all, UpdateDisplay uses Color.Red directly.
        /// </summary>
        public Color ErrorColor = Color.Red;

        // constructor
        public DetectorInformationPanel()
        {
            // The three value labels are coloured only here, and UpdateDisplay recolours only
            // deviceTypeLabel, so later changes to ValidColor do not reach them.
            InitializeComponent();
            serialNumberLabel.ForeColor = this.ValidColor;
            lldLabel.ForeColor = this.ValidColor;
            scoLabel.ForeColor = this.ValidColor;

            // With no graph yet, LLD falls to its last branch and returns 0, and SCO returns
            // int.MinValue. The panel therefore reads "None", "N/A", "0 chs" and "Disabled".
            UpdateDisplay();
        }

        /// <summary>
        /// Returns  LLD value of active detector
        /// or -1 if not available
        /// </summary>
        private int LLD
        {
            // For gamma graphs the live detector's value takes precedence over the one stored in
            // the spectrum. Neutron and dose graphs give -1, and a null or unrecognised graph
            // gives 0.
            get
            {
                if (MeasurementGraph is GammaGraph)
                {
                    if (MeasurementGraph.Detector != null)
                    {
                        return MeasurementGraph.Detector.LLD;
                    }
                    return (MeasurementGraph as GammaGraph).Spectrum.DetectorLLD;
                }
                else if (MeasurementGraph is NeutronGraph || MeasurementGraph is DoseGraph)
                {
                    // No LLD for neutrons or gamma dose
                    return -1;
                }
                else
                {
                    // invalid
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns SCO value of active detector
        /// or int.MinValue if not available
        /// </summary>
        private int SCO
        {
            // Any non-gamma graph, including a null one, yields int.MinValue, which
            // UpdateLLDDisplay treats as "no SCO".
            get
            {
                if (MeasurementGraph is GammaGraph)
                {
                    if (MeasurementGraph.Detector != null)
                    {
                        return MeasurementGraph.Detector.SofwareCutOff;
                    }
                    return (MeasurementGraph as GammaGraph).Spectrum.SoftwareCutOff;
                }
                else
                {
                    // Not applicable
                    return int.MinValue;
                }
            }
        }

        /// <summary>
        /// Converts a channel to kev using detector settings
        /// </summary>
        private double convertDetectorChToKev(int ch, out bool success)
        {
            // success stays false for a null graph, a non-gamma graph, or a spectrum without a
            // valid calibration; the 0 returned in those cases is not an energy.
            success = false;

            if (MeasurementGraph == null)
                return 0;
            
            double kevenergy = 0;

            if (MeasurementGraph is GammaGraph)
            {
                Spectrum spectrum = (MeasurementGraph as GammaGraph).Spectrum;
                if (spectrum.CalibrationValid)
                {
                    kevenergy = spectrum.energyCalib.ToEnergy(ch);
                    success = true;
                }
            }

            return kevenergy;
        }

        protected void UpdateLLDDisplay()
        {
            bool success = false;
            // LLD and SCO are recomputed from the graph on every access in this method.
            bool SCO_VALID = SCO != int.MinValue;

            double lldkev = 0;

            // Only neutron and dose graphs produce -1, so they get dashes regardless of mode.
            if (LLD == -1)
            {
                lldLabel.Text = "-----";
            }
            else if (EnergyMode)
            {
                lldkev = convertDetectorChToKev(LLD, out success);
                if (success)
                {
                    lldLabel.Text = string.Format("{0} keV", Math.Round(lldkev, 2));
                }
                else
                {
                    lldLabel.Text = "-----";
                    lldkev = 0;
                }
            }
            else
            {
                lldLabel.Text = string.Format("{0} chs", LLD);
            }

            if (SCO_VALID)
            {
                if (EnergyMode)
                {
                    // SCO is a width in channels above LLD, so the keV width is the energy of
                    // channel LLD+SCO minus the energy of LLD. For example, with LLD 20, SCO 30
                    // and 2 keV per channel, channel 50 gives 100 keV, minus 40 keV, which shows
                    // "60 keV". This call's success flag is not checked; without a valid
                    // calibration both energies are 0 and the label reads "0 keV".
                    double sco_kev = convertDetectorChToKev(LLD + SCO, out success);
                    scoLabel.Text = string.Format("{0} keV", Math.Round(sco_kev - lldkev, 2));
                }
                else
                    scoLabel.Text = string.Format("{0} chs", SCO);
            }
            else
            {
                // Software cut off is applicable with gamma measurements only
                if (MeasurementGraph is NeutronGraph || MeasurementGraph is DoseGraph)
                {
                    // Here "Disabled" appears only for a null or unrecognised graph.
                    scoLabel.Text = "-----";
                }
                else
                {
                    scoLabel.Text = "Disabled";
                }
            }
        }

        public void UpdateDisplay()
        {
            // With no graph, the LLD/SCO update at the end still runs and shows the defaults
            // described in the constructor.
            if (MeasurementGraph == null)
            {
                this.deviceTypeLabel.Text = "None";
                this.serialNumberLabel.Text = "N/A";
                this.deviceTypeLabel.ForeColor = Color.Red;
            }
            else
            {
                // The graph's own detector is used when present; otherwise the device list is
                // refreshed and the detector is looked up by the ID stored in the spectrum or
                // measurement.
                Detector detector = null;

                if (MeasurementGraph.Detector != null)
                {
                    // The detector associated with the graph
                    detector = MeasurementGraph.Detector;
                }
                else
                {
                    // Probably a prerecorded spectrum.
                    // retrieve detector from its ID

                    USBSpect.DeviceMgr.Instance.RefreshKnownDeviceList();

                    if (MeasurementGraph is GammaGraph)
                    {
                        detector = USBSpect.DeviceMgr.Instance.GetDetector((MeasurementGraph as GammaGraph).Spectrum.DetectorID);
                    }
                    else if (MeasurementGraph is NeutronGraph)
                    {
                        detector = USBSpect.DeviceMgr.Instance.GetDetector((MeasurementGraph as NeutronGraph).Measurement.DetectorID);
                    }
                    else if (MeasurementGraph is DoseGraph)
                    {
                        detector = USBSpect.DeviceMgr.Instance.GetDetector((MeasurementGraph as DoseGraph).Measurement.DetectorID);
                    }
                }

                // A failed lookup is shown the same way as no graph, but in ErrorColor.
                if (detector == null)
                {
                    this.deviceTypeLabel.Text = "None";
                    this.serialNumberLabel.Text = "N/A";
                    this.deviceTypeLabel.ForeColor = ErrorColor;
                }
                else
                {
                    // The displayed type is derived from both the serial number and the product
                    // ID.
                    this.deviceTypeLabel.Text = ProgramInformation.DeviceName(detector.SerialNumber, detector.DeviceProductID);
                    this.serialNumberLabel.Text = detector.SerialNumber;
                    this.deviceTypeLabel.ForeColor = ValidColor;
                }
            }

            // Every full refresh also recomputes LLD and SCO, since a different detector can have
            // different thresholds.
            UpdateLLDDisplay();
        }

        /// <summary>
        /// Only components is released here; event subscriptions made by the MeasurementGraph
        /// setter are not removed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: caption labels sit at x 6–8 and value labels at x 51, in rows at y 16,
        /// 29, 43 and 56. The texts set here are placeholders that the constructor's UpdateDisplay
        /// replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.containerPanel = new System.Windows.Forms.Panel();
            this.groupBoxDevice = new System.Windows.Forms.GroupBox();
            this.deviceTypeLabel = new System.Windows.Forms.Label();
            this.scoLabel = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lldLabel = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.serialNumberLabel = new System.Windows.Forms.Label();
            this.labelCaptionSerialNumber = new System.Windows.Forms.Label();
            this.labelCaptionDeviceID = new System.Windows.Forms.Label();
            this.containerPanel.SuspendLayout();
            this.groupBoxDevice.SuspendLayout();
            this.SuspendLayout();
            // 
            // containerPanel
            // 
            this.containerPanel.Controls.Add(this.groupBoxDevice);
            this.containerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerPanel.Location = new System.Drawing.Point(0, 0);
            this.containerPanel.Name = "containerPanel";
            this.containerPanel.Size = new System.Drawing.Size(241, 86);
            this.containerPanel.TabIndex = 0;
            // 
            // groupBoxDevice
            // 
            this.groupBoxDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDevice.Controls.Add(this.deviceTypeLabel);
            this.groupBoxDevice.Controls.Add(this.scoLabel);
            this.groupBoxDevice.Controls.Add(this.label15);
            this.groupBoxDevice.Controls.Add(this.lldLabel);
            this.groupBoxDevice.Controls.Add(this.label14);
            this.groupBoxDevice.Controls.Add(this.serialNumberLabel);
            this.groupBoxDevice.Controls.Add(this.labelCaptionSerialNumber);
            this.groupBoxDevice.Controls.Add(this.labelCaptionDeviceID);
            this.groupBoxDevice.Location = new System.Drawing.Point(3, 4);
            this.groupBoxDevice.Name = "groupBoxDevice";
            this.groupBoxDevice.Size = new System.Drawing.Size(235, 79);
            this.groupBoxDevice.TabIndex = 50;
            this.groupBoxDevice.TabStop = false;
            this.groupBoxDevice.Text = "Active device";
            // 
            // deviceTypeLabel
            // 
            this.deviceTypeLabel.AutoSize = true;
            this.deviceTypeLabel.Location = new System.Drawing.Point(51, 16);
            this.deviceTypeLabel.Name = "deviceTypeLabel";
            this.deviceTypeLabel.Size = new System.Drawing.Size(42, 13);
            this.deviceTypeLabel.TabIndex = 23;
            this.deviceTypeLabel.Text = "None   ";
            // 
            // scoLabel
            // 
            this.scoLabel.AutoSize = true;
            this.scoLabel.Location = new System.Drawing.Point(51, 56);
            this.scoLabel.Name = "scoLabel";
            this.scoLabel.Size = new System.Drawing.Size(13, 13);
            this.scoLabel.TabIndex = 28;
            this.scoLabel.Text = "0";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(8, 56);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(32, 13);
            this.label15.TabIndex = 27;
            this.label15.Text = "SCO:";
            // 
            // lldLabel
            // 
            this.lldLabel.AutoSize = true;
            this.lldLabel.Location = new System.Drawing.Point(51, 43);
            this.lldLabel.Name = "lldLabel";
            this.lldLabel.Size = new System.Drawing.Size(13, 13);
            this.lldLabel.TabIndex = 26;
            this.lldLabel.Text = "0";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 43);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(30, 13);
            this.label14.TabIndex = 25;
            this.label14.Text = "LLD:";
            // 
            // serialNumberLabel
            // 
            this.serialNumberLabel.Location = new System.Drawing.Point(51, 29);
            this.serialNumberLabel.Name = "serialNumberLabel";
            this.serialNumberLabel.Size = new System.Drawing.Size(132, 16);
            this.serialNumberLabel.TabIndex = 24;
            this.serialNumberLabel.Text = "None";
            // 
            // labelCaptionSerialNumber
            // 
            this.labelCaptionSerialNumber.AutoSize = true;
            this.labelCaptionSerialNumber.Location = new System.Drawing.Point(8, 29);
            this.labelCaptionSerialNumber.Name = "labelCaptionSerialNumber";
            this.labelCaptionSerialNumber.Size = new System.Drawing.Size(30, 13);
            this.labelCaptionSerialNumber.TabIndex = 22;
            this.labelCaptionSerialNumber.Text = "S/N:";
            // 
            // labelCaptionDeviceID
            // 
            this.labelCaptionDeviceID.AutoSize = true;
            this.labelCaptionDeviceID.Location = new System.Drawing.Point(6, 16);
            this.labelCaptionDeviceID.Name = "labelCaptionDeviceID";
            this.labelCaptionDeviceID.Size = new System.Drawing.Size(34, 13);
            this.labelCaptionDeviceID.TabIndex = 21;
            this.labelCaptionDeviceID.Text = "Type:";
            // 
            // DetectorInformationPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.containerPanel);
            this.Name = "DetectorInformationPanel";
            this.Size = new System.Drawing.Size(241, 86);
            this.containerPanel.ResumeLayout(false);
            this.groupBoxDevice.ResumeLayout(false);
            this.groupBoxDevice.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
