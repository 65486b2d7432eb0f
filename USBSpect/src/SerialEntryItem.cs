using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Spect.DotNet;

namespace USBSpect
{
    /// <summary>
    /// One row of the serial number entry: the new device and the serial for it, typed or picked
    /// from the known detectors of the same type.
    /// </summary>
    public partial class SerialEntryItem : UserControl
    {
        public delegate void SerialChangedDelegate(SerialEntryItem sender, string newSerial);

        public event SerialChangedDelegate SerialChanged;

        private bool _isValid = true;

        public SerialEntryItem()
        {
            InitializeComponent();
        }

        public DeviceSpectrum DeviceSpectrum { get; private set; }

        /// <summary>
        /// Known detectors of the device's type are offered; other known serials can still be typed.
        /// </summary>
        public void Initialise(List<Detector> availableDetectors, DeviceSpectrum device)
        {
            DeviceSpectrum = device;
            deviceLabel.Text = ProgramInformation.DeviceName(device.ProductID);
            serialCombo.Items.Clear();
            foreach (Detector d in availableDetectors.Where(x => x.DeviceVendorID == device.VendorID && x.DeviceProductID == device.ProductID))
            {
                serialCombo.Items.Add(d);
            }
            serialCombo.DisplayMember = "SerialNumber";
            // A device that was seen before brings its detector back.
            Detector previous = serialCombo.Items.Cast<Detector>().FirstOrDefault(x => x.DeviceHash != 0 && x.DeviceHash == device.Hash);
            if (previous != null)
                serialCombo.SelectedItem = previous;
        }

        public string SerialNumber
        {
            get { return serialCombo.Text.Trim(); }
        }

        /// <summary>
        /// The known detector whose serial is entered, or null for a new detector.
        /// </summary>
        public Detector SelectedDetector
        {
            get { return serialCombo.Items.Cast<Detector>().FirstOrDefault(x => string.Compare(x.SerialNumber, SerialNumber, true) == 0); }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                serialCombo.BackColor = value ? SystemColors.Window : Color.FromArgb(0xFF, 0xFC, 0x97, 0x97);
            }
        }

        private void serialCombo_TextChanged(object sender, EventArgs e)
        {
            SerialChanged?.Invoke(this, SerialNumber);
        }
    }
}
