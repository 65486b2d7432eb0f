/*
 * Collects a serial number for each newly connected device before the device is used. The owner
 * calls AddNewDevice for each device. Each call adds a SerialEntryItem row, set up through
 * detectorList's control-created callback, which offers the known detectors whose serials aren't
 * held by a connected detector. Every serial edit reruns ValidateSerialNumbers, which marks each
 * row and enables OK only when all serials are non-blank, differ from one another and from in-use
 * serials ignoring case, and aren't tied to a detector with other vendor or product IDs. Closing
 * is blocked while any row is invalid. On close, each device is bound to the detector picked for
 * it or to a newly saved one, and NewDetectorsConfirmed receives the results.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenreRel;
using USBSpect.Controls;
using USBSpect;

namespace USBSpect
{
    public partial class SerialEntryForm : Form
    {
        #region Enums/inner classes

        enum SerialNumberErrorReason
        {
            None,
            Blank,
            Duplicate,
            WrongType
        }

        /// <summary>
        /// IsNew is true when the detector was created and saved during close, and false when an
        /// existing detector was reused.
        /// </summary>
        public class SerialEntryResult : Tuple<Detector, bool>
        {
            public SerialEntryResult(Detector d, bool isNew)
                : base(d, isNew)
            { }

            public Detector Detector  { get { return Item1; } }
            public bool IsNew { get { return Item2; } }
        }

        #endregion

        #region Fields/constructors/events

        public delegate void SerialNumberEntryConfirmedHandler(SerialEntryForm form, List<SerialEntryResult> detectorsConfirmed);
        /// <summary>
        /// The same list instance goes to every row's Initialise, and it is cleared and refilled in
        /// place rather than replaced.
        /// </summary>
        List<Detector> _availableDetectors = new List<Detector>();
        List<Spect.DotNet.DeviceSpectrum> _newDevices = new List<Spect.DotNet.DeviceSpectrum>();
        /// <summary>
        /// Stays null until the first AddNewDevice, so AddNewDevice must run before
        /// ValidateSerialNumbers, which copies this list.
        /// </summary>
        List<string> _serialNumbersInUse;

        public SerialEntryForm()
        {
            InitializeComponent();
            // Makes detectorList build a SerialEntryItem for each item. The callback below then
            // wires the row up.
            detectorList.TemplateType = typeof(SerialEntryItem);
            detectorList.OnControlCreated += new CustomList.ControlCreatedDelegate(detectorList_OnControlCreated);
        }
        public event SerialNumberEntryConfirmedHandler NewDetectorsConfirmed;

        #endregion

        #region Device Adding/Removing

        /// <summary>
        /// Rebuilds the in-use serials and the available detectors on every call, before the device
        /// joins detectorList, so each new row sees the current state. Validation runs after the
        /// add so that the new row, which may be blank, is marked and the OK button updated.
        /// </summary>
        public void AddNewDevice(Spect.DotNet.DeviceSpectrum device)
        {
            _serialNumbersInUse = new List<string>();
            foreach (Detector d in DeviceMgr.Instance.DetectorsWithDevice)
            {
                _serialNumbersInUse.Add(d.SerialNumber);
            }

            UpdateAvailableSerialNumbers();

            _newDevices.Add(device);
            detectorList.Items.Add(device);

            ValidateSerialNumbers();
        }

        /// <summary>
        /// When no pending device remains, Close goes through OnFormClosing and OnFormClosed like
        /// any other close.
        /// </summary>
        public void RemoveDevice(Spect.DotNet.DeviceSpectrum device)
        {
            if (_newDevices.Contains(device))
            {
                _newDevices.Remove(device);
            }

            if (detectorList.Items.Contains(device))
            {
                detectorList.Items.Remove(device);
            }

            if (_newDevices.Count == 0)
            {
                Close();
            }
        }

        #endregion

        #region Control/detector list event handlers

        /// <summary>
        /// Every row gets the shared available list and its own device, and each serial change
        /// triggers revalidation.
        /// </summary>
        void detectorList_OnControlCreated(Control c, object item)
        {
            (c as SerialEntryItem).Initialise(_availableDetectors, item as Spect.DotNet.DeviceSpectrum);
            (c as SerialEntryItem).SerialChanged += new SerialEntryItem.SerialChangedDelegate(ctrl_SerialChanged);
        }

        void ctrl_SerialChanged(SerialEntryItem sender, string newSerial)
        {
            ValidateSerialNumbers();
        }

        #endregion

        #region Serial number processing/validation

        /// <summary>
        /// Rows are checked in list order, and each row's serial is added to serialsProcessed even
        /// when invalid. Only the later copy of a duplicate is flagged. Example: with "A1" in use
        /// and rows "b2", "B2", "", the first row passes the duplicate check, the second fails it
        /// because case is ignored, and the third fails as blank.
        /// </summary>
        bool ValidateSerialNumbers()
        {
            List<string> serialsProcessed = new List<string>(_serialNumbersInUse);
            bool thisIsValid = true;
            
            foreach (SerialEntryItem ctrl in detectorList.ItemControls)
            {
                if (String.IsNullOrEmpty(ctrl.SerialNumber))
                {
                    ctrl.IsValid = false;
                    thisIsValid = false;
                }
                else if (Contains(serialsProcessed, ctrl.SerialNumber, true))
                {
                    ctrl.IsValid = false;
                    thisIsValid = false;
                }
                else
                {
                    // A serial with no known detector is accepted as new. A known one must match
                    // the device's vendor and product IDs.
                    Detector d = DeviceMgr.Instance.GetKnownDetector(ctrl.SerialNumber);

                    if (d != null && 
                        (d.DeviceVendorID != ctrl.DeviceSpectrum.VendorID ||
                            d.DeviceProductID != ctrl.DeviceSpectrum.ProductID))
                    {
                        ctrl.IsValid = false;
                        thisIsValid = false;
                    }
                    else
                    {
                        ctrl.IsValid = true;
                    }
                }

                serialsProcessed.Add(ctrl.SerialNumber);
            }

            buttonOkay.Enabled = thisIsValid;

            return thisIsValid;
        }

        #endregion

        #region Serial numbers in use

        void UpdateAvailableSerialNumbers()
        {
            // Refreshed first, so detectors saved since the last call are included.
            DeviceMgr.Instance.RefreshKnownDeviceList();
            _availableDetectors.Clear();

            foreach (Detector d in DeviceMgr.Instance.KnownDetectors)
            {
                if (!Contains(_serialNumbersInUse, d.SerialNumber, true))
                {
                    _availableDetectors.Add(d);
                }
            }
        }

        #endregion

        #region Utils

        /// <summary>
        /// Linear scan that stops at the first match; String.Compare ignores case when ignoreCase
        /// is true.
        /// </summary>
        bool Contains(IEnumerable<string> list, string candidate, bool ignoreCase)
        {
            bool found = false;
            foreach (string s in list)
            {
                if (String.Compare(s, candidate, ignoreCase) == 0)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        #endregion

        #region UI event handlers

        private void buttonOkay_Click(object sender, EventArgs e)
        {
            // Close triggers validation in OnFormClosing, so the form stays open while any serial
            // is invalid.
            Close();
        }

        /// <summary>
        /// Validation runs for every close reason, including the window's close box, and cancels
        /// the close after showing the message.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!ValidateSerialNumbers())
            {
                MessageBox.Show(this, "One or more of the serial numbers are blank, or is the same as the serial number on another detector, or has been used "
                    + "with a detector of a different type.", "Invalid serial number", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true;
            }

            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // An application exit skips binding devices and raising the event.
            if (e.CloseReason == CloseReason.ApplicationExitCall)
            {
                base.OnFormClosed(e);
                return;
            }

            List<SerialEntryResult> results = new List<SerialEntryResult>();

            foreach (Spect.DotNet.DeviceSpectrum s in detectorList.Items)
            {
                Detector retDetector;
                SerialEntryItem ctrl = detectorList.GetControlForItem(s) as SerialEntryItem;

                // An existing detector is bound to the device, stamped with the current time and
                // the device hash, then saved.
                if (ctrl.SelectedDetector != null)
                {
                    ctrl.SelectedDetector.Device = s;
                    ctrl.SelectedDetector.LastConnectedAt = DateTime.Now;
                    ctrl.SelectedDetector.DeviceHash = s.Hash;
                    ctrl.SelectedDetector.SaveToDB();
                    retDetector = ctrl.SelectedDetector;
                    results.Add(new SerialEntryResult(retDetector, false));
                }
                else
                {
                    Detector newDetector = new Detector(DeviceMgr.Instance.GetDeviceDesc(s.ProductID, s.VendorID));
                    newDetector.SerialNumber = ctrl.SerialNumber;
                    newDetector.LastConnectedAt = DateTime.Now;
                    newDetector.DeviceHash = s.Hash;
                    newDetector.SaveToDB();

                    DeviceMgr.Instance.RefreshKnownDeviceList();

                    // Read back after the refresh, so the result holds the detector instance the
                    // manager now has.
                    retDetector = DeviceMgr.Instance.GetDetector(newDetector.DBId); // get DB version
                    retDetector.Device = s;
                    results.Add(new SerialEntryResult(retDetector, true));
                }
            }

            // Pending state is cleared before the event is raised, so a reused form starts empty.
            _newDevices.Clear();
            detectorList.Items.Clear();

            if (NewDetectorsConfirmed != null)
                NewDetectorsConfirmed(this, results);

            base.OnFormClosed(e);
        }

        private void buttonHelp_MouseClick(object sender, MouseEventArgs e)
        {
            MessageBox.Show(this, "The serial number of the detector is used to save and retrieve the calibration and other detector "
                + "information. Each detector must have its own unique serial number. Use the port number to check which detector "
                + "is attached to each USB port, and make sure that the serial number is correct for each detector. "
                + "A previously-used serial number can't be assigned to a detector of a different type." + Environment.NewLine
                + Environment.NewLine
                + "If you realise you have chosen the wrong serial number after closing this dialog, disconnect and reconnect the "
                + "detector, and the dialog will be displayed again." + Environment.NewLine
                + Environment.NewLine
                + "The OK button is disabled until you have entered valid serial numbers for all the detectors.",
                "Detector serial numbers",
                MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);
        }

        private void SerialEntryForm_Shown(object sender, EventArgs e)
        {
            // Puts keyboard focus in the list as soon as the dialog appears.
            detectorList.Focus();
        }

        #endregion

    }
}
