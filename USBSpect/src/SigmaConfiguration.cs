/*
 * Dialog for reading and writing a detector's gain, bias and LLD threshold. Assigning a different
 * detector to ActiveDevice checks its product ID; for a listed one it enables the control group
 * and reads the three settings into the Current* properties and the numeric boxes, otherwise it
 * zeroes gain and bias and disables the group. Write, Inc and Dec buttons each go through a
 * Write*Value method, which sends one setting via SendControlCommand and, only on success, logs it
 * to the status box and updates the matching Current* property, whose setter refreshes its label.
 */
using System;
using System.Windows.Forms;

using Spect.DotNet;

namespace USBSpect
{
    public partial class SigmaConfiguration : Controls.DialogWindowBase
    {
        /// <summary>
        /// Fallback value placed in gainNumeric when a read gain lies outside the box's range; also
        /// the initial _currentGain.
        /// </summary>
        const int DEFAULT_GAIN = 100;
        const int DEFAULT_BIAS = 17700;
        /// <summary>
        /// BIAS_UPPER_LIMIT sets biasNumeric's maximum and caps incBiasButton;
        /// writeBiasButton_Click separately rejects anything above UInt16.MaxValue.
        /// </summary>
        const int BIAS_UPPER_LIMIT = 999999;
        const int BIAS_LOWER_LIMIT = 0;

        const int DEFAULT_THRESHOLD = 600;

        /// <summary>
        /// Cap for incLLDButton, matching lldNumeric's designer maximum of 4095.
        /// </summary>
        const int LLD_UPPER_LIMIT = 4095;
        const int LLD_LOWER_LIMIT = 0;

        int _currentGain = DEFAULT_GAIN;
        /// <summary>
        /// Each Current* setter also refreshes its label, e.g. CurrentGain = 100 shows "(100)", so
        /// the labels track whatever was last assigned.
        /// </summary>
        int CurrentGain
        {
            get { return _currentGain; }
            set
            {
                _currentGain = value;
                this.currentGainLabel.Text = String.Format("({0})", _currentGain);
            }
        }

        int _currentBias = DEFAULT_BIAS;
        int CurrentBias
        {
            get { return _currentBias; }
            set
            {
                _currentBias = value;
                this.currentBiasLabel.Text = String.Format("({0})", _currentBias);
            }
        }

        int _currentLLD;
        int CurrentLLD
        {
            get { return _currentLLD; }
            set
            {
                _currentLLD = value;
                this.currentLLDLabel.Text = String.Format("({0})", _currentLLD);
            }
        }

        Detector _activeDevice = null;
        /// <summary>
        /// Reassigning the same detector is ignored; only a change triggers OnDeviceChanged and a
        /// fresh read from the device.
        /// </summary>
        public Detector ActiveDevice
        {
            get 
            { 
                return _activeDevice; 
            }
            set 
            {
                if (_activeDevice != value)
                {
                    _activeDevice = value;
                    OnDeviceChanged();
                }
            }
        }

        public SigmaConfiguration()
        {
            InitializeComponent();

            // Runs after InitializeComponent, which creates biasNumeric with a maximum of 255, so
            // that bias values up to BIAS_UPPER_LIMIT fit the box.
            biasNumeric.Minimum = 0;
            biasNumeric.Maximum = BIAS_UPPER_LIMIT;
        }

        void OnDeviceChanged()
        {
            // Only detectors whose product ID is in this list get the controls; any other ID, or
            // no detector at all, takes the else branch.
            if ((ActiveDevice != null) &&
                ((ActiveDevice.DeviceProductID == 34) ||
                 (ActiveDevice.DeviceProductID == 35) ||
                 (ActiveDevice.DeviceProductID == 48) ||
                 (ActiveDevice.DeviceProductID == 36) ||
                 (ActiveDevice.DeviceProductID == 49) ||
                 (ActiveDevice.DeviceProductID == 37) || 
                 (ActiveDevice.DeviceProductID == 50) ||
                 (ActiveDevice.DeviceProductID == 52) ||
                 (ActiveDevice.DeviceProductID == 39)))
            { 
                groupBox1.Enabled = true;
                ReadKnownValues();
            }
            else
            { 
                // Gain and bias labels show (0) and the serial label is cleared; the LLD label
                // keeps its last value.
                CurrentGain = 0;
                CurrentBias = 0;
                groupBox1.Enabled = false;

                currentSerialLabel.Text = "";
            }
        }

        void ReadKnownValues()
        { 
            if (ActiveDevice != null)
            {
                byte val8 = 0;
                UInt16 val16 = 0;

                ActiveDevice.Device.GetConfigurationSettingUInt8(ConfigurationID.kEiger1PARAID_7_GAIN_READ, ref val8);
                CurrentGain = val8;
                ActiveDevice.Device.GetConfigurationSettingUInt16(ConfigurationID.kEiger1PARAID_12_BIASVOLTAGE_READ, ref val16);
                CurrentBias = val16;

                // val16 is reused here; if the threshold read reports failure the LLD falls back
                // to 80.
                if (ActiveDevice.Device.GetConfigurationSettingUInt16(ConfigurationID.kEigeriPARAID_14_THRESHOLDVALUE_READ, ref val16) == true)
                {
                    CurrentLLD = val16;
                }
                else
                {
                    CurrentLLD = 80;
                }

                if ((CurrentGain == -1) || (CurrentBias == -1) || (CurrentLLD == -1))
                {
                    MessageBox.Show("Unable to read configuration settings. Please ensure you have the latest firmware installed", "Error");
                    groupBox1.Enabled = false;                    
                }
                else
                {
                    // NumericUpDown.Value throws ArgumentOutOfRangeException outside
                    // Minimum..Maximum, so an out-of-range reading puts a default in the box while
                    // the label still shows the reading, e.g. an LLD of 5000 exceeds 4095, the box
                    // shows 0 and the label shows (5000).
                    try
                    {
                        gainNumeric.Value = CurrentGain;
                    }
                    catch (Exception ex)
                    {
                        gainNumeric.Value = DEFAULT_GAIN;
                    }

                    try
                    {
                        biasNumeric.Value = CurrentBias;
                    }
                    catch (Exception ex)
                    {
                        biasNumeric.Value = DEFAULT_BIAS;
                    }

                    try
                    {
                        lldNumeric.Value = CurrentLLD;
                    }
                    catch (Exception ex)
                    {
                        lldNumeric.Value = 0;
                    }

                    // The serial shown comes from the application's active measurement graph
                    // detector, not from ActiveDevice.
                    currentSerialLabel.Text = USBSpectrometer.USBSpectrometerInstance.ActiveMeasurementGraph.Detector.SerialNumber;
                }
            }
        }

        /// <summary>
        /// Both overloads log and return false when no detector is selected; otherwise they return
        /// the device's own success flag for the write.
        /// </summary>
        bool SendControlCommand(ConfigurationID id, Byte val)
        {
            Detector device = this.ActiveDevice;

            if (device == null)
            {
                statusText.AppendText("No active detector selected\n");
                return false;
            }

            return device.Device.SetConfigurationSettingUInt8(id, val);
        }

        bool SendControlCommand(ConfigurationID id, UInt16 val)
        {
            Detector device = this.ActiveDevice;

            if (device == null)
            {
                statusText.AppendText("No active detector selected\n");
                return false;
            }

            return device.Device.SetConfigurationSettingUInt16(id, val);
        }

        /// <summary>
        /// Gain is recorded in CurrentGain only after the device accepts it, so a failed write
        /// leaves the label at the old value.
        /// </summary>
        void WriteGainValue(Byte gain)
        {
            if (SendControlCommand(ConfigurationID.kEiger1PARAID_7_GAIN, gain) == true)
            {
                statusText.AppendText(String.Format("Gain set to {0}\n", gain));
                CurrentGain = gain;
            }
            else
            {
                statusText.AppendText("Error! Code = {0}\n");
            }
        }

        void WriteBiasValue(UInt16 bias)
        {
            bool retVal = SendControlCommand(ConfigurationID.kEiger1PARAID_12_BIASVOLTAGE, bias);

            if (retVal == true)
            {
                statusText.AppendText(String.Format("Bias set to {0}\n", bias));
                CurrentBias = bias;
            }
            else
            {
                statusText.AppendText("Error!");
            }
        }

        void WriteLLDValue(UInt16 lld)
        {
            bool retVal = SendControlCommand(ConfigurationID.kEigeriPARAID_14_THRESHOLDVALUE, lld);

            if (retVal == true)
            {
                // ActiveDevice is non-null here because SendControlCommand returns false without a
                // device; the detector object's LLD is kept in step with the value just written.
                ActiveDevice.LLD = lld;

                statusText.AppendText(String.Format("LLD set to {0}\n", lld));
                CurrentLLD = lld;
            }
            else
            {
                statusText.AppendText("Error!");
            }
        }

        private void writeGainButton_Click(object sender, EventArgs e)
        {
            WriteGainValue((byte)gainNumeric.Value);            
        }

        private void writeBiasButton_Click(object sender, EventArgs e)
        {
            // Rejects bias values that cannot fit the UInt16 sent to the device, e.g. 70000,
            // before the cast below.
            if (biasNumeric.Value > UInt16.MaxValue)
            {
                statusText.AppendText(String.Format("Bias must not exceed {0}\n", UInt16.MaxValue));
                return;
            }

            WriteBiasValue((UInt16)biasNumeric.Value);             
        }

        private void incGainButton_Click(object sender, EventArgs e)
        {
            // Inc and Dec step from the last read or written value, not from the numeric box; the
            // guards keep the byte cast within 0..255, so at 255 Inc does nothing.
            if (CurrentGain < 255)
            {
                WriteGainValue((Byte)(CurrentGain + 1));
            }
        }

        private void decGainButton_Click(object sender, EventArgs e)
        {
            if (CurrentGain > 0)
            {
                WriteGainValue((Byte)(CurrentGain - 1));
            }
        }

        private void incBiasButton_Click(object sender, EventArgs e)
        {
            // Example: with CurrentBias at 17700 Inc writes 17701; at 0 Dec does nothing.
            if (CurrentBias < BIAS_UPPER_LIMIT)
            {
                WriteBiasValue((UInt16)(CurrentBias + 1));
            }
        }

        private void decBiasButton_Click(object sender, EventArgs e)
        {
            if (CurrentBias > 0)
            {
                WriteBiasValue((UInt16)(CurrentBias - 1));
            }
        }

        private void writeLLDButton_Click(object sender, EventArgs e)
        {
            WriteLLDValue((UInt16)lldNumeric.Value);
        }

        private void incLLDButton_Click(object sender, EventArgs e)
        {
            // LLD steps are bounded by 0 and LLD_UPPER_LIMIT, so an LLD of 4095 cannot be raised
            // further with Inc.
            if (CurrentLLD < LLD_UPPER_LIMIT)
            {
                WriteLLDValue((UInt16)(CurrentLLD + 1));
            }
        }

        private void decLLDButton_Click(object sender, EventArgs e)
        {
            if (CurrentLLD > 0)
            {
                WriteLLDValue((UInt16)(CurrentLLD - 1));
            }
        }
    }
}
