using System;
using System.Linq;
using System.Windows.Forms;
using Spect.DotNet;

namespace USBSpect
{
    /// <summary>
    /// Asks for the serial number and type of a detector. The serial can be edited only when the
    /// detector is not tied to a device; a blank serial or one another known detector has is refused.
    /// </summary>
    public partial class CreateDetectorForm : Form
    {
        private string _originalSerial;

        public CreateDetectorForm(bool canEditSerial)
        {
            InitializeComponent();
            serialText.Enabled = canEditSerial;
            typeCombo.DisplayMember = "Name";
            typeCombo.DataSource = ProgramInformation.SupportedDevices.Keys
                .Select(x => DeviceMgr.Instance.GetDeviceDesc((int)x)).ToList();
        }

        public string SerialNumber
        {
            get { return serialText.Text.Trim(); }
            set { serialText.Text = _originalSerial = value; }
        }

        public DeviceTypeDesc DetectorType
        {
            get { return typeCombo.SelectedItem as DeviceTypeDesc; }
            set { typeCombo.SelectedItem = value; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (SerialNumber.Length == 0)
            {
                MessageBox.Show(this, "Please enter a serial number.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (string.Compare(SerialNumber, _originalSerial, true) != 0 && DeviceMgr.Instance.GetKnownDetector(SerialNumber) != null)
            {
                MessageBox.Show(this, "A detector with this serial number already exists.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (DetectorType == null)
            {
                MessageBox.Show(this, "Please choose the detector type.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
