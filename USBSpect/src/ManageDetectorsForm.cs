/*
 * Shows every known detector in a grid and lets the user create, edit or delete one. RefreshList
 * rebuilds a fresh binding list of DetectorDesc wrappers from DeviceMgr, and it runs on load and
 * after each successful save or delete. Grid selection drives UpdateButtonStates, which disables
 * Edit and Delete for serials that DeviceMgr reports as internal. Create and edit both go through
 * a modal CreateDetectorForm and then Detector.SaveToDB. Delete asks for confirmation, then checks
 * measurement use and attached devices before deleting inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Spect.DotNet;

namespace USBSpect
{
    public partial class ManageDetectorsForm : Form
    {
        /// <summary>
        /// List binding wrapper for Detector class
        /// </summary>
        public class DetectorDesc
        {
            /// <summary>
            /// The grid's three columns bind to SerialNumber, DetectorTypeString and LastConnected
            /// by name through DataPropertyName, so renaming these properties breaks the binding.
            /// </summary>
            public string SerialNumber
            {
                get
                {
                    return Detector.SerialNumber;
                }
            }

            public string DetectorTypeString
            {
                get
                {
                    if (Detector != null)
                    {
                        return ProgramInformation.DeviceName(Detector.SerialNumber, Detector.DeviceProductID);
                    }
                    return "[Unknown]";
                }
            }

            public string LastConnected
            {
                get
                {
                    // A LastConnectedAt equal to this fixed sentinel date is shown as "[Unknown]";
                    // any other value is formatted as year/month/day separated by slashes.
                    if (Detector.LastConnectedAt == new DateTime(1753, 1, 1))
                    {
                        return "[Unknown]";
                    }
                    else
                    {
                        return Detector.LastConnectedAt.ToString("yyyy/MM/dd");
                    }
                }
            }

            /// <summary>
            /// Set only by the constructor, so a wrapper always refers to the same Detector.
            /// </summary>
            public Detector Detector { get; private set; }

            public DetectorDesc(Detector detector)
            {
                Detector = detector;
            }
        }

        public ManageDetectorsForm()
        {
            InitializeComponent();
        }

        private void ManageDetectorsForm_Load(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void RefreshList()
        {
            SortableBindingList<DetectorDesc> detectorDetails = new SortableBindingList<DetectorDesc>();
            // The known list is rebuilt before KnownDetectors is read, so detectors created or
            // deleted by this form show up in the new list.
            DeviceMgr.Instance.RefreshKnownDeviceList();
            foreach (Detector detector in DeviceMgr.Instance.KnownDetectors)
            {
                detectorDetails.Add(new DetectorDesc(detector));
            }
            // Turning off auto-generation limits the grid to the three designer columns rather
            // than one column per public property of DetectorDesc.
            nuclidesGrid.AutoGenerateColumns = false;
            nuclidesGrid.DataSource = detectorDetails;
            // Rebinding can change the selection, so the button states are recomputed afterwards.
            UpdateButtonStates();
        }

        private void UpdateButtonStates()
        {
            bool canEdit = false;
            bool canDelete = false;

            // MultiSelect is off, so at most one row is selected, and both flags come from the
            // same internal-serial test.
            if (nuclidesGrid.SelectedRows.Count > 0)
            {
                DetectorDesc desc = nuclidesGrid.SelectedRows[0].DataBoundItem as DetectorDesc;
                canEdit = !DeviceMgr.IsInternalSerialNumber(desc.SerialNumber);
                canDelete = !DeviceMgr.IsInternalSerialNumber(desc.SerialNumber);
            }

            editDetectorToolButton.Enabled = canEdit;
            deleteDetectorToolButton.Enabled = canDelete;
        }

        private void detectorsGrid_SelectionChanged(object sender, EventArgs e)
        {
            UpdateButtonStates();
        }

        /// <summary>
        /// Use <see cref="CreateDetectorForm"/> to edit a detector, and save back to database if changes
        /// are confirmed.
        /// </summary>
        /// <param name="selected"></param>
        private void EditDetector(Detector selected)
        {
            // The serial can be changed only when DeviceHash is zero; otherwise the dialog opens
            // with the serial locked.
            bool canEditSerial = selected.DeviceHash == 0;
            DeviceTypeDesc desc = DeviceMgr.Instance.GetDeviceDesc(selected.DeviceProductID);
            CreateDetectorForm form = new CreateDetectorForm(canEditSerial);
            form.SerialNumber = selected.SerialNumber;
            form.DetectorType = desc;

            if (form.ShowDialog() == DialogResult.OK)
            {
                if (form.SerialNumber != selected.SerialNumber)
                {
                    selected.SerialNumber = form.SerialNumber;
                }

                // Device defaults are reapplied only when the type actually changed, so an edit
                // that keeps the same type leaves the existing settings alone.
                if (!form.DetectorType.Equals(selected.DeviceType))
                {
                    selected.ApplyDeviceDefaults(form.DetectorType);
                }

                // Saves whenever the dialog returns OK, even if neither the serial nor the type
                // changed.
                selected.SaveToDB();
                RefreshList();
            }
        }

        private void editDetectorToolButton_Click(object sender, EventArgs e)
        {
            // Assumes a selected row, which holds because UpdateButtonStates enables this button
            // only when a row is selected.
            DetectorDesc selected = nuclidesGrid.SelectedRows[0].DataBoundItem as DetectorDesc;
            EditDetector(selected.Detector);
        }

        private void createDetectorToolButton_Click(object sender, EventArgs e)
        {
            CreateDetectorForm form = new CreateDetectorForm(true);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The new detector takes its settings from the chosen type first, and the serial
                // typed in the dialog is assigned afterwards.
                Detector newDetector = new Detector(form.DetectorType);
                newDetector.SerialNumber = form.SerialNumber;
                newDetector.SaveToDB();
                RefreshList();
            }
        }

        private void detectorsGrid_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A header cell reports RowIndex -1, which has no bound item.
            if (e.RowIndex < 0)
            {
                // We ignore double-clicks on the header row
                return;
            }

            DetectorDesc selected = nuclidesGrid.Rows[e.RowIndex].DataBoundItem as DetectorDesc;
            // Internal serials are skipped, matching the disabled Edit button for those rows.
            if (!DeviceMgr.IsInternalSerialNumber(selected.SerialNumber))
            {
                EditDetector(selected.Detector);
            }
        }

        private void DeleteDetector(DetectorDesc detector)
        {
            // Cancelling returns before any database context is opened.
            if (MessageBox.Show(
                string.Format("Delete the detector '{0}'?", detector.Detector.Name),
                "Delete Detector?",
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                return;
            }

            // The using block disposes the context on every return path below.
            using (SpectDB.DBContext context = SpectDB.DB.CreateContext())
            {
                if (context.IsDetectorUsed(detector.Detector.DBId))
                {
                    MessageBox.Show(
                        "This detector is used in measurements and cannot be deleted.",
                        "Detector In Use",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                // A detector whose Device is among the connected devices is refused, so it has to
                // be unplugged first.
                foreach (Spect.DotNet.DeviceSpectrum connected in DeviceMgr.Instance.ConnectedDevices)
                {
                    if (connected == detector.Detector.Device)
                    {
                        MessageBox.Show(
                            "This detector is currently attached. Please unplug it before deleting",
                            "Detector In Use",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return;
                    }
                }

                // DeleteDetector runs inside a scoped transaction, and the deletion is committed
                // only once that call returns.
                using (SpectDB.ScopedTransaction transaction = new SpectDB.ScopedTransaction(context))
                {
                    context.DeleteDetector(detector.Detector.DBId);
                    transaction.Commit();
                }
            }

            // Reached only after a committed delete; each early return above leaves the list
            // untouched.
            RefreshList();
        }

        private void deleteDetectorToolButton_Click(object sender, EventArgs e)
        {
            DetectorDesc selected = nuclidesGrid.SelectedRows[0].DataBoundItem as DetectorDesc;
            DeleteDetector(selected);
        }

        private void detectorsGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // A Delete key press with no selected row is ignored.
            if (nuclidesGrid.SelectedRows.Count == 0)
            {
                return;
            }

            if (e.KeyCode == Keys.Delete)
            {
                DetectorDesc selected = nuclidesGrid.SelectedRows[0].DataBoundItem as DetectorDesc;
                DeleteDetector(selected);
                // Marking the key handled stops the grid from processing the Delete key any
                // further.
                e.Handled = true;
            }
        }
    }
}
