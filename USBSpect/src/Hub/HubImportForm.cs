/*
 * Lists the measurements held on a connected device, compares each with the local measurement
 * database, and lets the user import or delete a selection. RefreshList opens the device through
 * m_device, checks its info and software version, and fetches measurement summaries. It classifies
 * each one as new, modified or already imported by looking up its import path, then binds the
 * results to the grid as MeasurementDesc rows. Import and delete run on BackgroundWorkers that
 * reuse m_device after their click handlers reopen it. Each completion handler re-enables the
 * controls and calls RefreshList again, so the grid's states follow the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using SpectDB;

namespace USBSpect.Hub
{
	public partial class HubImportForm : Form
	{
		/// <summary>
		/// Passed to every m_device.Open call made by RefreshList, the import click and the delete
		/// click.
		/// </summary>
		private const int DEVICE_TIMEOUT = 1000;
		/// <summary>
		/// Together with the minor value below, this is the lowest device software version
		/// CheckRaymonVersion accepts: 0.33 passes, and 0.32 or anything with a lower major value
		/// fails.
		/// </summary>
		private const int SUPPORTED_RAYMON_VERSION_MAJOR = 0;
		private const int SUPPORTED_RAYMON_VERSION_MINOR = 33;

		/// <summary>
		/// Classification of a device measurement against the database, set by
		/// CheckForExistingEntry and shown through StateString and the row colours.
		/// </summary>
		public enum EntryState
		{
			Missing,
			Imported,
			Modified
		}
		
		/// <summary>
		/// One grid row per device measurement: it wraps the device-side record, carries the user's
		/// tick box and the database match found during refresh, and raises PropertyChanged so the
		/// bound DataGridView columns update.
		/// </summary>
		public class MeasurementDesc : System.ComponentModel.INotifyPropertyChanged
		{
			public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

			private bool _selected = false;
			
			public bool Selected
			{
				get { return _selected; }
				set
				{
					// The equality guard keeps redundant assignments, such as the select-all menu
					// setting already ticked rows, from raising change events.
					if (_selected != value)
					{
						_selected = value;
						NotifyOfPropertyChange("Selected");
						if (PropertyChanged != null)
							PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Selected"));
					}
				}
			}

			
			string _name;
			public string Name
			{
				get { return _name; }
				set
				{
					// Ordinal comparison, so a value differing only in case still counts as a
					// change and is stored.
					if (string.Equals(_name, value, StringComparison.Ordinal)) return;

					_name = value;
					NotifyOfPropertyChange("Name");
				}
			}

			/// <summary>
			/// CreatedDate, ModifiedDate and Notes read straight through to the wrapped device
			/// record and raise no change events of their own.
			/// </summary>
			public DateTime CreatedDate
			{
				get 
				{
					return m_deviceMeasurement.m_creationTime;
				}
			}

			public DateTime ModifiedDate
			{
				get
				{
					return m_deviceMeasurement.m_modifiedTime;
				}
			}

			public string Notes
			{
				get
				{
					return m_deviceMeasurement.m_notes;
				}
			}
			
			string _importPath;
			/// <summary>
			/// Key that links a device measurement to its database row; the setter is private, so
			/// only the constructor fixes it.
			/// </summary>
			public string ImportPath
			{
				get { return _importPath; }
				private set
				{
					if (string.Equals(_importPath, value, StringComparison.Ordinal)) return;

					_importPath = value;
					NotifyOfPropertyChange("ImportPath");
				}
			}

			/// <summary>
			/// -1 means no database row matched; CheckForExistingEntry fills in the matched row's
			/// ID, and ImportMeasurement uses it to replace that row.
			/// </summary>
			long _existingMeasurementID = -1;
			public long ExistingMeasurementID
			{
				get
				{
					return _existingMeasurementID;
				}
				set
				{
					if (_existingMeasurementID == value)
						return;

					_existingMeasurementID = value;
					NotifyOfPropertyChange("ExistingMeasurementID");
				}
			}

			EntryState _state = EntryState.Missing;
			public EntryState State
			{
				get
				{
					return _state;
				}
				set
				{
					if (_state == value)
						return;

					_state = value;
					// StateString is derived from State and is what the Status column binds to, so
					// it is announced as changed as well.
					NotifyOfPropertyChange("StateString");
					NotifyOfPropertyChange("State");
				}
			}

			public string StateString
			{
				get
				{
					switch (State)
					{
						case EntryState.Imported: return "Imported";
						// A Missing entry has no database match yet, so the user sees it as "New".
						case EntryState.Missing: return "New";
						case EntryState.Modified: return "Modified";
						default: return "";
					}
				}
			}

			private renbelix.dotnet.MSADeviceMeasurement m_deviceMeasurement;
			public renbelix.dotnet.MSADeviceMeasurement DeviceMeasurement
			{
				get { return m_deviceMeasurement; }
			}

			/// <summary>
			/// Builds the display name from product family, product serial and creation time. It
			/// builds the import path from the device serial and the measurement folder,
			/// lowercased: serial "AB12" with folder "Meas01" gives "ab12_meas01".
			/// </summary>
			public MeasurementDesc(renbelix.dotnet.MSADeviceInfo deviceInfo, renbelix.dotnet.MSADeviceMeasurement m)
			{
				m_deviceMeasurement = m;
				Name = string.Format("{0} {1} - {2}", deviceInfo.m_productFamily, deviceInfo.m_productSerial, m_deviceMeasurement.m_creationTime);
				ImportPath = string.Format("{0}_{1}", deviceInfo.m_deviceSerial, m_deviceMeasurement.m_folder).ToLower();
			}

			public override string ToString()
			{
				string state = StateString;
				return string.Format("{0} - {1} ({2})", m_deviceMeasurement.m_displayName, m_deviceMeasurement.m_notes, state);
			}

			protected void NotifyOfPropertyChange(string property)
			{
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
				}
			}
		}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton ImportToolButton;
		private System.Windows.Forms.CheckBox DeleteCheck;
		private System.Windows.Forms.ToolStripButton DeleteToolButton;
		private System.Windows.Forms.ToolStripDropDownButton SelectToolDropDown;
		private System.Windows.Forms.ToolStripMenuItem allToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem noneToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem modifiedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newModifiedToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel statusLabel;
		private System.Windows.Forms.ToolStripProgressBar statusProgress;
		private System.ComponentModel.BackgroundWorker importWorker;
		private System.Windows.Forms.ToolStripButton cancelToolButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label selectedCountLabel;
		private System.ComponentModel.BackgroundWorker deleteWorker;
		private System.Windows.Forms.DataGridView MeasurementList;
		private System.Windows.Forms.DataGridViewCheckBoxColumn columnSelected;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnDateTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnNotes;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnState;
		private System.Windows.Forms.ToolStripButton refreshToolButton;

		/// <summary>
		/// A single device handle shared by the list refresh, both workers, AssignDetector and
		/// AssignCaptureDevice; each operation that needs it calls Open first.
		/// </summary>
		renbelix.dotnet.MSARapiDevice m_device = new renbelix.dotnet.MSARapiDevice();
		bool _isEnabled = true;

		/// <summary>
		/// Setting a new value re-applies the enabled state to every interactive control; assigning
		/// the current value does nothing.
		/// </summary>
		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				if (_isEnabled != value)
				{
					_isEnabled = value;
					EnableAllControls(_isEnabled);
				}
			}
		}


		public HubImportForm()
		{
			InitializeComponent();
			MeasurementList.AutoGenerateColumns = false;
			// The grid gets an empty list at once, so SelectedListItems and EnableAllControls have
			// something to enumerate before the first refresh.
			MeasurementList.DataSource = new SortableBindingList<MeasurementDesc>();
		}

		bool CheckRaymonVersion(renbelix.dotnet.MSADeviceInfo deviceInfo)
		{
			if (string.IsNullOrEmpty(deviceInfo.m_productSerial))
			{
				return false;
			}

			// strip off the build number, we just want major and minor for comparison
			try
			{
				string[] parts = deviceInfo.m_softwareVersion.Split('.');
				int major = int.Parse(parts[1]);
				int minor = int.Parse(parts[2]);

				if (major < SUPPORTED_RAYMON_VERSION_MAJOR)
					return false;
				else if ((major == SUPPORTED_RAYMON_VERSION_MAJOR) && (minor < SUPPORTED_RAYMON_VERSION_MINOR))
					return false;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		

		/// <summary>
		/// Rebuilds the grid from the device. It opens the device, checks its info, serial and
		/// software version, and fetches the measurement list with the MSA_NOTES option. Each entry
		/// is classified against the database, and only New entries are pre-ticked. Each failure
		/// path shows a message and closes the form; the device handle is closed only on the
		/// success path.
		/// </summary>
		void RefreshList()
		{
			statusLabel.Text = "Querying device...";
			IsEnabled = false;

			SortableBindingList<MeasurementDesc> list = new SortableBindingList<MeasurementDesc>();
			selectedCountLabel.Text = "(0 selected)";
			this.Cursor = Cursors.WaitCursor;
			this.Invalidate();

			// If the open fails, mdNoDevice is reported as no device, and every other result code
			// is reported as missing driver software.
			var result = m_device.Open(DEVICE_TIMEOUT);
			if (result != renbelix.dotnet.MSADeviceResult.mdOK)
			{
				if (result == renbelix.dotnet.MSADeviceResult.mdNoDevice)
					MessageBox.Show("No device connected", "No Device", MessageBoxButtons.OK, MessageBoxIcon.Information);
				else
					MessageBox.Show("Windows Mobile Device Center not installed. Please install this Windows component available from the Microsoft download website.", "Missing Drivers", MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.Cursor = Cursors.Default;
				IsEnabled = false;
				Close();
				return;
			}

			// check the device
			renbelix.dotnet.MSADeviceInfo deviceInfo = new renbelix.dotnet.MSADeviceInfo();
			if (!m_device.GetDeviceInfo(deviceInfo))
			{
				MessageBox.Show("Device not ready", "No Device", MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.Cursor = Cursors.Default;
				IsEnabled = false;
				Close();
				return;
			}

			// Device info can be read yet carry a blank serial, and the import path depends on
			// that serial, so such a connection is refused.
			if (string.IsNullOrWhiteSpace(deviceInfo.m_deviceSerial))
			{
				MessageBox.Show("Unable to connect to device. Please check connection status in Windows Mobile Device Centre", "Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.Cursor = Cursors.Default;
				IsEnabled = false;
				Close();
				return;
			}

			if (!CheckRaymonVersion(deviceInfo))
			{
				MessageBox.Show("The software on your device needs to be updated to the latest version before it can be synchronised with MultiSpect Analysis. Please download the latest software from the Bellevex website and install it on your device.", "Device Software Update Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				Close();
				return;
			}


			// get the list of measurements
			renbelix.dotnet.MSADeviceMeasurements measurements = new renbelix.dotnet.MSADeviceMeasurements();
			if (!m_device.GetMeasurements(measurements, renbelix.dotnet.MSARapiDevice.MSA_NOTES))
			{
				MessageBox.Show("Unable to get list of measurements from the device!", "Device Query Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
				return;
			}

			// we're good to go...
			this.Text = "Device Import - " + deviceInfo.m_productSerial;
			statusLabel.Text = "Determining changes...";
			statusProgress.Minimum = 0;
			statusProgress.Value = 0;
			// The progress bar counts measurements rather than percent, so its maximum is the
			// number of entries.
			statusProgress.Maximum = measurements.Count;
			statusProgress.Visible = true;
			statusStrip.Update();
		
			// One database context serves every lookup in the loop rather than one context per
			// measurement.
			using (DBContext dbContext = DB.CreateContext())
			{
				foreach (var m in measurements)
				{
					MeasurementDesc measurement = new MeasurementDesc(deviceInfo, m);

					CheckForExistingEntry(dbContext, measurement);
					// Only measurements with no database match start ticked; modified and already
					// imported ones must be picked by hand.
					measurement.Selected = (measurement.State == EntryState.Missing);
					list.Add(measurement);

					statusProgress.Increment(1);
					statusProgress.Invalidate();

				}
			}

			m_device.Close();

			// The new list replaces the bound one wholesale, which drops every earlier tick and
			// state.
			MeasurementList.DataSource = list;
			UpdateCheckMeasurementCount();

			statusProgress.Visible = false;
			statusLabel.Text = "Ready";
			IsEnabled = true;
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Reads ticks from the bound objects rather than from grid cells, so a checkbox edit must
		/// be committed (see the cell click handler) before it shows up here.
		/// </summary>
		List<MeasurementDesc> SelectedListItems()
		{
			var itemList = MeasurementList.DataSource as IEnumerable<MeasurementDesc>;
			List<MeasurementDesc> selectedItems = new List<MeasurementDesc>();
			foreach (var item in itemList)
			{
				if (item.Selected)
				{
					selectedItems.Add(item);
				}
			}

			return selectedItems;
		}

		/// <summary>
		/// The import and delete buttons also need at least one ticked row; the other controls
		/// follow the enabled flag alone.
		/// </summary>
		void EnableAllControls(bool enabled)
		{
			int selectedCount = SelectedListItems().Count;

			MeasurementList.Enabled = enabled;
			DeleteCheck.Enabled = enabled;
			ImportToolButton.Enabled = enabled && (selectedCount > 0);
			DeleteToolButton.Enabled = enabled && (selectedCount > 0);
			SelectToolDropDown.Enabled = enabled;
			refreshToolButton.Enabled = enabled;

			this.Update();
		}

		/// <summary>
		/// Matches on import path. With no match the state is Missing. With a match it is Modified
		/// when the stored acquisition date is earlier than the device's modified time, and
		/// Imported otherwise. Because ImportMeasurement stores that modified time as the
		/// acquisition date, a freshly imported measurement reads as Imported on the next refresh.
		/// </summary>
		void CheckForExistingEntry(DBContext dbContext, MeasurementDesc deviceMeasurement)
		{
			DBMeasurement m = dbContext.GetMeasurement(deviceMeasurement.ImportPath);
			if (m == null)
			{
				deviceMeasurement.State = EntryState.Missing;
				return;
			}
			
			deviceMeasurement.ExistingMeasurementID = m.MeasurementID;
			
			if (m.AcquisitionDate < deviceMeasurement.ModifiedDate)
				deviceMeasurement.State = EntryState.Modified;
			else
				deviceMeasurement.State = EntryState.Imported;
		}

		/// <summary>
		/// Builds the import list from the ticked rows, asking before overwriting anything already
		/// in the database, then reopens the device and hands the list to importWorker.
		/// </summary>
		private void ImportToolButton_Click(object sender, EventArgs e)
		{
			List<MeasurementDesc> measurementsToImport = new List<MeasurementDesc>();
			bool? applyToAll = null;
			ConfirmOverwriteForm confirmForm = null;
			
			// check the selected items, do we need to show the overwrite form?
			var selectedMeasurements = SelectedListItems();
			using (DBContext dbContext = DB.CreateContext())
			{
				foreach (var m in selectedMeasurements)
				{
					bool import = true;

					// New entries are always queued; only entries with a database match go through
					// the open-in-main-view check and the overwrite prompt.
					if ((m.State == EntryState.Modified) || (m.State == EntryState.Imported))
					{
						// A measurement open in the main view is skipped with a message rather
						// than replaced.
						if (USBSpectrometer.USBSpectrometerInstance.IsAlreadyOpen(m.ExistingMeasurementID))
						{
							MessageBox.Show("The selected measurement is open in the main view. You must close it before re-importing the measurement", "Existing Measurement is open", MessageBoxButtons.OK, MessageBoxIcon.Information);
							continue;
						}

						// Once the user ticks "apply to all", later matches reuse that answer
						// without a dialog. For example, answering Cancel with the box ticked for
						// the first of three modified entries skips all three. The same dialog
						// instance is reused between prompts.
						if (applyToAll == null)
						{
							if (confirmForm == null)
							{
								confirmForm = new ConfirmOverwriteForm();
							}

							DBMeasurement existingMeasurement = dbContext.GetMeasurement(m.ExistingMeasurementID);
							confirmForm.MultiSpectModifiedDate = existingMeasurement.ModifiedDate;
							confirmForm.ImportModifiedDate = m.ModifiedDate;
							// Cancel skips only this measurement, Abort ends the whole click
							// before anything is queued, and any other result keeps it queued.
							DialogResult decision = confirmForm.ShowDialog();
							
							if (decision == System.Windows.Forms.DialogResult.Cancel)
							{
								// don't import this measurement
								import = false;
							}
							else if (decision == System.Windows.Forms.DialogResult.Abort)
							{
								MessageBox.Show("Import cancelled. No measurements were imported", "Import Cancelled", MessageBoxButtons.OK, MessageBoxIcon.Information);

								// abort the entire import
								return;
							}
							
							if (confirmForm.ApplyToAll)
							{
								// store away result and reuse
								applyToAll = (decision == System.Windows.Forms.DialogResult.OK);
							}
						}
						else
						{
							import = applyToAll == true;
						}
					}

					if (import)
					{
						measurementsToImport.Add(m);
					}
				}
			}
			
			if (measurementsToImport.Count == 0)
			{
				// nothing to do
				return;
			}
			
			// The device was closed at the end of RefreshList, so it is reopened here; the worker
			// then reads from it on its own thread.
			var deviceOpenResult = m_device.Open(DEVICE_TIMEOUT);
			if (deviceOpenResult != renbelix.dotnet.MSADeviceResult.mdOK)
			{
				if (deviceOpenResult == renbelix.dotnet.MSADeviceResult.mdNoDevice)
					MessageBox.Show("No device connected", "No Device", MessageBoxButtons.OK, MessageBoxIcon.Information);
				else
					MessageBox.Show("Windows Mobile Device Center not installed. Please install this Windows component available from the Microsoft download website.", "Missing Drivers", MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.Cursor = Cursors.Default;
				IsEnabled = false;
				Close();
				return;
			}

			this.Cursor = Cursors.WaitCursor;
			IsEnabled = false;
			statusLabel.Text = "Importing...";
			statusProgress.Value = 0;
			statusProgress.Maximum = measurementsToImport.Count;
			statusProgress.Visible = true;
			// The Import button is swapped for Cancel while the worker runs; the completion
			// handler swaps them back.
			ImportToolButton.Visible = false;
			cancelToolButton.Visible = true;

			importWorker.RunWorkerAsync(measurementsToImport);
		}

		private void MeasurementList_Validated(object sender, EventArgs e)
		{
			int selectedCount = SelectedListItems().Count;
			ImportToolButton.Enabled = selectedCount > 0;
			DeleteToolButton.Enabled = selectedCount > 0;
		}

		private void allToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The grid is unbound while each item's Selected is set, then rebound to the same
			// list, and the scroll position taken beforehand is restored. The other selection menu
			// handlers below follow the same pattern with a different rule.
			var itemsList = MeasurementList.DataSource as IEnumerable<MeasurementDesc>;
			int firstDisplayed = MeasurementList.FirstDisplayedScrollingRowIndex;

			MeasurementList.DataSource = null;
			foreach (var l in itemsList)
				l.Selected = true;
			MeasurementList.DataSource = itemsList;

			MeasurementList.FirstDisplayedScrollingRowIndex = firstDisplayed;

			UpdateCheckMeasurementCount();
		}

		private void noneToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var itemsList = MeasurementList.DataSource as IEnumerable<MeasurementDesc>;
			int firstDisplayed = MeasurementList.FirstDisplayedScrollingRowIndex;

			MeasurementList.DataSource = null;
			foreach (var l in itemsList)
				l.Selected = false;
			MeasurementList.DataSource = itemsList;

			MeasurementList.FirstDisplayedScrollingRowIndex = firstDisplayed;

			UpdateCheckMeasurementCount();

		}

		private void newToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var itemsList = MeasurementList.DataSource as IEnumerable<MeasurementDesc>;
			int firstDisplayed = MeasurementList.FirstDisplayedScrollingRowIndex;

			MeasurementList.DataSource = null;
			foreach (var l in itemsList)
				l.Selected = (l.State == EntryState.Missing);
			MeasurementList.DataSource = itemsList;

			MeasurementList.FirstDisplayedScrollingRowIndex = firstDisplayed;

			UpdateCheckMeasurementCount();
		}

		private void modifiedToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var itemsList = MeasurementList.DataSource as IEnumerable<MeasurementDesc>;
			int firstDisplayed = MeasurementList.FirstDisplayedScrollingRowIndex;

			MeasurementList.DataSource = null;
			foreach (var l in itemsList)
				l.Selected = (l.State == EntryState.Modified);
			MeasurementList.DataSource = itemsList;

			MeasurementList.FirstDisplayedScrollingRowIndex = firstDisplayed;

			UpdateCheckMeasurementCount();
		}

		private void newModifiedToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var itemsList = MeasurementList.DataSource as IEnumerable<MeasurementDesc>;
			int firstDisplayed = MeasurementList.FirstDisplayedScrollingRowIndex;

			MeasurementList.DataSource = null;
			// Selects every entry that is not Imported, which is the New and Modified entries
			// together.
			foreach (var l in itemsList)
				l.Selected = (l.State != EntryState.Imported);
			MeasurementList.DataSource = itemsList;

			MeasurementList.FirstDisplayedScrollingRowIndex = firstDisplayed;

			UpdateCheckMeasurementCount();
		}

		/// <summary>
		/// The device query runs once the form is on screen rather than in the constructor.
		/// </summary>
		private void HubImportForm_Shown(object sender, EventArgs e)
		{
			RefreshList();
		}

		/// <summary>
		/// Runs on the worker thread. It refreshes the known-device list first so
		/// ImportMeasurement's detector lookups see current data. For each item it fetches full
		/// content with MSA_ALL, imports it, and deletes it from the device only when the import
		/// succeeded and the delete box is ticked. Cancellation is checked only between
		/// measurements. Progress is reported as a running count that matches the bar's maximum.
		/// </summary>
		private void importWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			IEnumerable<MeasurementDesc> itemList = e.Argument as IEnumerable<MeasurementDesc>;
			
			int importCount = 0;
			int progressCount = 0;
			
			// refresh the list of known devices
			DeviceMgr.Instance.RefreshKnownDeviceList();
			
			// walk the list of measurements and import the selected ones
			foreach (var measurement in itemList)
			{
				if (importWorker.CancellationPending)
					break;

				if (!m_device.GetMeasurement(measurement.DeviceMeasurement, renbelix.dotnet.MSARapiDevice.MSA_ALL))
				{
					MessageBox.Show("Unable to get list of measurements from the device!", "Device Query Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Grid and cursor changes must run on the UI thread, hence Invoke from the
					// worker.
					this.Invoke((MethodInvoker)delegate
					{
						this.Cursor = Cursors.Default;
						MeasurementList.DataSource = new SortableBindingList<MeasurementDesc>();
						IsEnabled = false;
					});
					return;
				}
				
				if (ImportMeasurement(measurement))
				{
					importCount++;
					
					// imported ok so delete it
					if (DeleteCheck.Checked)
						m_device.DeleteMeasurement(measurement.DeviceMeasurement);
				}

				// update progress
				importWorker.ReportProgress(++progressCount);
			}

			// The number of successful imports, which the completion handler shows to the user.
			e.Result = importCount;
		}

		/// <summary>
		/// Loads the spectrum from the device's spectrum content, copies name, notes, import path
		/// and dates onto it, and attaches detector, capture device, GPS, analysis settings, dose
		/// rate, activity results, identify results and images. It saves everything through one
		/// context inside a ScopedTransaction. Every failure returns false before Commit, and
		/// Commit is reached only after SubmitChanges.
		/// </summary>
		bool ImportMeasurement(MeasurementDesc measurement)
		{
			FileLoadResult importResult;
			using (DBContext dbContext = DB.CreateContext())
			using (ScopedTransaction trans = new ScopedTransaction(dbContext))
			{
				// load the spectrum
				Spectrum spectrum = Spectrum.loadSpeSpectrum(measurement.DeviceMeasurement.m_spectrum, out importResult);
				if (spectrum == null || importResult != FileLoadResult.OK)
				{
					MessageBox.Show(String.Format("Failed to import spectrum {0}. The spectrum has not been imported.", measurement.Name), "Import Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				
				// set some key fields
				spectrum.Name = measurement.Name;
				spectrum.Description = measurement.DeviceMeasurement.m_notes;
				spectrum.ImportPath = measurement.ImportPath;
				// The device's modified time is stored as the acquisition date;
				// CheckForExistingEntry compares against exactly this value to tell Imported from
				// Modified.
				spectrum.AcquisitionDate = measurement.DeviceMeasurement.m_modifiedTime;
				spectrum.Date = measurement.DeviceMeasurement.m_creationTime;
				
				Detector device = DeviceMgr.Instance.GetKnownDetector(DeviceMgr.GetInternalSerial(DeviceMgr.InternalSerialNumberType.Raymon));
				if (device != null)
				{
					// Only a spectrum whose DetectorID is the detector found through the Raymon
					// internal serial is re-pointed to a detector matching this device's own
					// serial.
					if (spectrum.DetectorID == device.DBId)
					{
						// we've got a Raymon measurement, so assign correct detector parameters
						AssignDetector(measurement, spectrum);
					}
				}

				// maintain a reference to the capture device for the measurements
				if (spectrum.CaptureDevice.IsUnknown)
					AssignCaptureDevice(spectrum);

				// parse GPS data as lat and long
				if (!string.IsNullOrEmpty(measurement.DeviceMeasurement.m_gps))
					ImportGPS(spectrum, measurement.DeviceMeasurement.m_gps);
				
				// import the peak analysis
				AnalysisConfig analysisConfig = null;
				if (!string.IsNullOrEmpty(measurement.DeviceMeasurement.m_analysisSetup))
				{
					analysisConfig = ImportPeakAnalysis(dbContext, spectrum, measurement.DeviceMeasurement.m_analysisSetup);
					if (analysisConfig == null)
					{
						MessageBox.Show(String.Format("Failed to import peak analysis for spectrum {0}. The spectrum has not been imported.", measurement.Name), "Import Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					// Saved before the spectrum so the spectrum can record the generated DBId.
					analysisConfig.SaveToDB(dbContext, -1);
					spectrum.AnalysisConfigID = analysisConfig.DBId;
				}
				
				// import the total dose rate
				if (!string.IsNullOrEmpty(measurement.DeviceMeasurement.m_analysisReport))
				{
					spectrum.TotalDoseRate = ImportTotalDoseRate(measurement.DeviceMeasurement.m_analysisReport);
				}
				
				// import the activity analysis
				ActivityAnalysisConfig activityAnalysisConfig = null;
				List<DBRaymonActivityResult> raymonActivityResults = new List<DBRaymonActivityResult>();
				if (!string.IsNullOrEmpty(measurement.DeviceMeasurement.m_activitySetup))
				{
					activityAnalysisConfig = ImportActivityAnalysis(measurement.DeviceMeasurement.m_activitySetup);
					if (activityAnalysisConfig == null)
					{
						MessageBox.Show(String.Format("Failed to import activity analysis for spectrum {0}. The spectrum has not been imported.", measurement.Name), "Import Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
				else
				{
					// there is no spe.analysis2 file, but the device may still have performed an analysis and generated a result file
					// either way we need an activity analysis config for the measurement
					activityAnalysisConfig = new ActivityAnalysisConfig();
					activityAnalysisConfig.Container = ContainerType.Unknown;
				}

				if (activityAnalysisConfig != null)
				{ 
					activityAnalysisConfig.SaveToDB(dbContext, -1);
					spectrum.ActivityAnalysisConfigID = activityAnalysisConfig.DBId;
				}

				if (!string.IsNullOrEmpty(measurement.DeviceMeasurement.m_activityReport))
				{
					if (!ImportActivityAnalysisResults(measurement.DeviceMeasurement.m_activityReport, raymonActivityResults))
					{
						MessageBox.Show(String.Format("Failed to import activity analysis results for spectrum {0}. The spectrum has not been imported.", measurement.Name), "Import Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
				
				// import the identify results
				DBRNIDResult rnidResult = null;
				if (!string.IsNullOrEmpty(measurement.DeviceMeasurement.m_identifyReport))
				{
					rnidResult = new DBRNIDResult();
					rnidResult.ResultsCSV = measurement.DeviceMeasurement.m_identifyReport;
				}
				
				// import the measurement images as jpegs
				if ((measurement.DeviceMeasurement.m_radbarBmp != null) && (measurement.DeviceMeasurement.m_radbarBmp.Length > 0))
					spectrum.RadBarImageFileID = SaveImageToDB(dbContext, measurement.DeviceMeasurement.m_radbarBmp);
				if ((measurement.DeviceMeasurement.m_imageBmp != null) && (measurement.DeviceMeasurement.m_imageBmp.Length > 0))
					spectrum.LocationImageID = SaveImageToDB(dbContext, measurement.DeviceMeasurement.m_imageBmp);
				
				// save out to the DB
				spectrum.SaveSpectrumToDB(dbContext, false);

				// hook the measurement into the aggregate and delete it if it is an existing measurement
				if (measurement.ExistingMeasurementID != -1)
				{
					// The aggregate link moves from the old row to the new one before the old row
					// is deleted, so a re-import replaces the old measurement rather than adding a
					// second one.
					dbContext.ReassignAggregateChild(measurement.ExistingMeasurementID, spectrum.DBId);
					dbContext.DeleteMeasurement(measurement.ExistingMeasurementID);
				}

				// once we've imported the spectrum, we can hook up the result data
				if (rnidResult != null)
				{
					rnidResult.MeasurementID = spectrum.DBId;
					dbContext.RNIDResults.InsertOnSubmit(rnidResult);
				}

				foreach (DBRaymonActivityResult result in raymonActivityResults)
				{
					result.MeasurementID = spectrum.DBId;
				}

				// The activity results were parsed earlier into a local list and receive their
				// MeasurementID only now, after the spectrum has an ID.
				dbContext.RaymonActivityResults.InsertAllOnSubmit(raymonActivityResults);

				dbContext.SubmitChanges();

				trans.Commit();
			}
			
			return true;
		}

		/// <summary>
		/// Reads the device info again. If this device's product serial has no known detector, one
		/// is created from the Raymon device description, saved, and the known list is reloaded
		/// before lookup. The spectrum's LLD is overwritten only when it is still -1; name, serial
		/// and ID always come from the detector. Nothing changes when the product serial is empty.
		/// </summary>
		void AssignDetector(MeasurementDesc measurement, Spectrum spectrum)
		{
			renbelix.dotnet.MSADeviceInfo deviceInfo = new renbelix.dotnet.MSADeviceInfo();
			m_device.GetDeviceInfo(deviceInfo);

			if (!string.IsNullOrEmpty(deviceInfo.m_productSerial))
			{
				Detector d = DeviceMgr.Instance.GetKnownDetector(deviceInfo.m_productSerial);
				if (d == null)
				{
					// device may not have been imported yet, so add it now
					new Detector(DeviceMgr.Instance.GetDeviceDesc(DeviceMgr.DeviceId.Raymon)) { SerialNumber = deviceInfo.m_productSerial, LastConnectedAt = spectrum.Date }.SaveToDB();
					DeviceMgr.Instance.RefreshKnownDeviceList();
					d = DeviceMgr.Instance.GetKnownDetector(deviceInfo.m_productSerial);
				}

				spectrum.DetectorSerialNumber = d.SerialNumber;
				if (spectrum.DetectorLLD == -1)
					spectrum.DetectorLLD = d.LLD;
				spectrum.DetectorName = d.Name;
				spectrum.DetectorSerialNumber = d.SerialNumber;
				spectrum.DetectorID = d.DBId;
			}
		}

		/// <summary>
		/// Looks up the capture device by hardware serial in the shared collection and creates,
		/// registers and saves a new one when absent, so later imports from the same device reuse
		/// it.
		/// </summary>
		void AssignCaptureDevice(Spectrum spectrum)
		{
			renbelix.dotnet.MSADeviceInfo deviceInfo = new renbelix.dotnet.MSADeviceInfo();
			m_device.GetDeviceInfo(deviceInfo);

			if (!string.IsNullOrEmpty(deviceInfo.m_productSerial))
			{
				// check to see if capture device exists
				CaptureDevice cd = DBMgr.Instance.CaptureDevices[deviceInfo.m_deviceSerial];
				if (cd == null)
				{
					// capture device did not exist, create a new one
					cd = new CaptureDevice();
					cd.CaptureSerial = deviceInfo.m_productSerial;
					cd.HardwareSerial = deviceInfo.m_deviceSerial;
					cd.Type = deviceInfo.m_productFamily;
					DBMgr.Instance.CaptureDevices.Add(cd);
					cd.SaveToDB();
				}

				spectrum.CaptureDevice = cd;
			}
		}

		/// <summary>
		/// Only the second non-empty line is parsed, and lines of 23 characters or fewer are
		/// ignored. With "4530.0000,N,01215.0000,E,..." the latitude is 45 + (30 + 0/10000)/60 =
		/// 45.5 and the longitude is 12 + 15/60 = 12.25; S and W make them negative. A field that
		/// fails to parse is left unset. The method returns false only when there is no second
		/// line.
		/// </summary>
		bool ImportGPS(Spectrum spectrum, string gpsFileContent)
		{
			string[] lines = gpsFileContent.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			if (lines.Length < 2)
				return false;

			string content = lines[1];
			if ((content.Length <= 23) || (content == "GPS disabled") || (content == "No GPS Signal"))
				return true;

			// for reporting purposes we're just interested in the lat and long values
			int latIndex = content.IndexOf(",");
			if ((latIndex == -1) || (latIndex >= content.Length - 1))
				return true;

			char latDirection = content[latIndex + 1];
			// The longitude field is assumed to start two characters after the latitude's comma,
			// past the direction letter and its comma; the next comma from there ends it.
			int longIndex = latIndex + 3;
			int longEndIndex = content.IndexOf(",", longIndex);
			if ((longEndIndex == -1) || (longEndIndex >= content.Length - 1))
				return true;
			char longDirection = content[longEndIndex + 1];

			if ((latIndex == -1) || (longEndIndex == -1))
				return true;

			if ((latDirection != 'N') && (latDirection != 'S'))
				return true;
			if ((longDirection != 'W') && (longDirection != 'E'))
				return true;

			double j = 0, mins = 0;
			double latMinutes, latFraction;
			if (double.TryParse(content.Substring(0, 2), out j) && double.TryParse(content.Substring(2, 2), out latMinutes) && double.TryParse(content.Substring(5, 4), out latFraction))
			{
				mins = (latMinutes + latFraction / 10000.0) / 60.0;
				j += mins;
				spectrum.GpsLatitude = (latDirection == 'S') ? -j : j;
			}

			double g = 0;
			mins = 0;
			double longMinutes, longFraction;
			if (double.TryParse(content.Substring(12, 3), out g) && double.TryParse(content.Substring(15, 2), out longMinutes) && double.TryParse(content.Substring(18, 4), out longFraction))
			{
				mins = (longMinutes + longFraction / 10000.0) / 60.0;
				g += mins;
				spectrum.GpsLongitude = (longDirection == 'W') ? -g : g;
			}

			return true;
		}

		/// <summary>
		/// Uses the first line of exactly two comma-separated fields whose label starts with
		/// "TotalDoseRate". A "(mrem/h)" label is treated as US units and converted to SI. A
		/// missing line or an unparsable value gives 0.
		/// </summary>
		double ImportTotalDoseRate(string analysisResultsFileContent)
		{
			string[] lines = analysisResultsFileContent.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string line in lines)
			{
				string[] split = line.Split(',');
				if ((split.Length == 2) && (split[0].StartsWith("TotalDoseRate")))
				{
					MeasurementUnit unit = MeasurementUnit.SI;
					if (split[0].Contains("(mrem/h)"))
						unit = MeasurementUnit.USStandard;

					double v;
					if (double.TryParse(split[1], out v))
					{
						return MeasurementUnitsConverter.GetDose(v, unit, MeasurementUnit.SI);
					}

					return 0;
				}
			}

			return 0;
		}

		/// <summary>
		/// Fills the caller's list with one result per row whose nuclide and line energy both match
		/// the radiation source database; unmatched rows are skipped silently. Any exception, such
		/// as a non-numeric energy in field 1, fails the whole file, and ImportMeasurement then
		/// aborts the import.
		/// </summary>
		bool ImportActivityAnalysisResults(string activityResultsFileContent, List<DBRaymonActivityResult> raymonActivityResults)
		{
			try
			{
				// 0 = Cs137
				// 1 = 123.40
				// 2 = 0.01
				// 3 = LLD: 21.00
				// 4 = 0.1000
				// 5 = 0.0248
				// 6 = 0.0000
				// 0 = nuclide, 1 = line energy, 2 crit, 3 lld:error, 4 mda, 5 act, 6 crit
				MeasurementUnit unit = MeasurementUnit.SI;

				string[] lines = activityResultsFileContent.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string line in lines)
				{
					string[] split = line.Split(',');
					if (split.Length >= 7)
					{
						// The unit is fixed by a "Source" header row mentioning µCi and applies
						// only to rows that follow it; rows before it stay SI.
						if (split[0] == "Source")
						{
							if (line.Contains("µCi"))
								unit = MeasurementUnit.USStandard;
						}
						else
						{
							string nuclide = split[0].ToLower();
							USBSpect.Model.MSRadiationSource radSrc = RadiationSourceDB.Instance.RadiationSources.Find(nuclide);
							if (radSrc != null)
							{
								double le = double.Parse(split[1]);
								USBSpect.Model.MSEnergyLine line2 = radSrc.EnergyLines.Find(le);

								if (line2 != null)
								{
									DBRaymonActivityResult result = new DBRaymonActivityResult();
									result.RadiationSourceID = radSrc.DBId;
									result.EnergyLineID = line2.DBId;
									double v;
									// The first three characters of field 3 are dropped before
									// parsing; unlike the other values, Error is stored without
									// unit conversion.
									if ((split[3].Length > 3) && (double.TryParse(split[3].Substring(3), out v)))
										result.Error = v;
									if (double.TryParse(split[4], out v))
										result.MDA = MeasurementUnitsConverter.GetActivity(v, unit, MeasurementUnit.SI);
									if (double.TryParse(split[5], out v))
										result.Activity = MeasurementUnitsConverter.GetActivity(v, unit, MeasurementUnit.SI);
									if (double.TryParse(split[6], out v))
										result.CriticalLimit = MeasurementUnitsConverter.GetActivity(v, unit, MeasurementUnit.SI);

									raymonActivityResults.Add(result);
								}
							}
						}
					}
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Decodes the device's image bytes and re-encodes them as JPEG before storing them as a
		/// file record. Any failure yields -1, which the caller stores as the image ID.
		/// </summary>
		long SaveImageToDB(DBContext dbContext, byte[] data)
		{
			try
			{
				MemoryStream templateStream = new MemoryStream(data);
				Bitmap b = new Bitmap(templateStream);

				MemoryStream jpegStream = new MemoryStream();
				b.Save(jpegStream, ImageFormat.Jpeg);
				templateStream.Dispose();

				return dbContext.SaveFile("jpeg", jpegStream.ToArray());
			}
			catch (Exception)
			{
				return -1;
			}
		}

		/// <summary>
		/// Runs on the UI thread once the import worker ends. It restores the toolbar, reports the
		/// count from DoWork's result, and refreshes the list so states reflect what was imported.
		/// </summary>
		private void importWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			statusProgress.Visible = false;
			statusLabel.Text = "Ready";
			cancelToolButton.Visible = false;
			ImportToolButton.Visible = true;

			MessageBox.Show(String.Format("Import Complete\n{0} measurements successfully imported", e.Result), "Import Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
			this.Cursor = Cursors.Default;
			IsEnabled = true;
			RefreshList();
		}

		private void importWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// ProgressPercentage carries the running item count, which fits because the bar's
			// maximum was set to the item count.
			statusProgress.Value = e.ProgressPercentage;
		}

		private void HubImportForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The form stays open while either worker is running.
			if (importWorker.IsBusy || deleteWorker.IsBusy)
			{
				e.Cancel = true;
			}
		}

		private void cancelToolButton_Click(object sender, EventArgs e)
		{
			if (importWorker.IsBusy)
				importWorker.CancelAsync();
		}

		private void UpdateCheckMeasurementCount()
		{
			int selectedCount = SelectedListItems().Count;
			selectedCountLabel.Text = String.Format("({0} selected)", selectedCount);
			// Unlike EnableAllControls, this also respects the current enabled flag, so ticking a
			// row cannot enable the buttons during a refresh.
			ImportToolButton.Enabled = selectedCount > 0 && IsEnabled;
			DeleteToolButton.Enabled = selectedCount > 0 && IsEnabled;
			
		}

		/// <summary>
		/// Confirms the count, opens the device and hands a fresh copy of the ticked list to
		/// deleteWorker. If the device will not open, it clears the grid and disables the controls
		/// but leaves the form open.
		/// </summary>
		private void DeleteToolButton_Click(object sender, EventArgs e)
		{
			int selectedCount = SelectedListItems().Count;
			if (selectedCount == 0)
				return;

			if (MessageBox.Show(String.Format("Delete {0} measurements from the device?", selectedCount), "Confirm Delete?", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
				return;
			
			var deviceOpenResult = m_device.Open(DEVICE_TIMEOUT);
			if (deviceOpenResult != renbelix.dotnet.MSADeviceResult.mdOK)
			{
				MessageBox.Show("No device connected", "No Device", MessageBoxButtons.OK, MessageBoxIcon.Information);
				MeasurementList.DataSource = new SortableBindingList<MeasurementDesc>();
				IsEnabled = false;
				return;
			}
			
			statusLabel.Text = "Deleting...";
			statusProgress.Value = 0;
			statusProgress.Maximum = selectedCount;
			statusProgress.Visible = true;
			IsEnabled = false;
			this.Cursor = Cursors.WaitCursor;
			deleteWorker.RunWorkerAsync(SelectedListItems());
		}

		/// <summary>
		/// Deletes each item on the worker thread, counting only deletions the device reports as
		/// successful; it has no cancellation check.
		/// </summary>
		private void deleteWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			int deleteCount = 0;
			int progress = 0;

			IEnumerable<MeasurementDesc> itemList = e.Argument as IEnumerable<MeasurementDesc>;
			foreach (var m in itemList)
			{
				if (m_device.DeleteMeasurement(m.DeviceMeasurement))
				{
					deleteCount++;
				}

				progress++;
				deleteWorker.ReportProgress(progress);
			}

			e.Result = deleteCount;
		}

		private void deleteWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			statusProgress.Value = e.ProgressPercentage;
		}

		/// <summary>
		/// Resets the same toolbar state as the import completion, reports how many were deleted
		/// and rebuilds the list from the device.
		/// </summary>
		private void deleteWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			statusProgress.Visible = false;
			statusLabel.Text = "Ready";
			cancelToolButton.Visible = false;
			ImportToolButton.Visible = true;

			MessageBox.Show(String.Format("{0} Measurements successfully deleted.", e.Result), "Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
			this.Cursor = Cursors.Default;
			IsEnabled = true;
			RefreshList();
		}

		private void MeasurementList_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Column 0 is the tick box and row -1 is the header. EndEdit pushes the checkbox value
			// into the bound item at once so the selected count is current.
			if ((e.ColumnIndex == 0) && (e.RowIndex > -1))
			{
				MeasurementList.EndEdit();
				UpdateCheckMeasurementCount();
			}
		}

		/// <summary>
		/// New rows are green, Modified rows blue and everything else white. Matching the selection
		/// colour to the row colour keeps the designer's red selection colour from showing.
		/// </summary>
		void UpdateCellStyle(DataGridViewCellStyle style, MeasurementDesc desc)
		{
			switch (desc.State)
			{
				case EntryState.Missing: style.BackColor = Color.LightGreen; break;
				case EntryState.Modified: style.BackColor = Color.LightSkyBlue; break;
				default: style.BackColor = Color.White; break;
			}
			style.SelectionBackColor = style.BackColor;
		}

		private void MeasurementList_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Colours each cell from its bound row's state as the grid draws it.
			var item = MeasurementList.Rows[e.RowIndex].DataBoundItem as MeasurementDesc;
			if (item != null)
			{
				DataGridViewCellStyle style = e.CellStyle;
				UpdateCellStyle(style, item);
				e.CellStyle = style;
			}
		}

		private void MeasurementList_SelectionChanged(object sender, EventArgs e)
		{
			if (MeasurementList.SelectedRows.Count > 0)
			{
				var item = MeasurementList.SelectedRows[0].DataBoundItem as MeasurementDesc;
				if (item != null)
				{
					// Writes the selected row's state colour into the grid's default style, which
					// changes the fallback style for all cells, not only the selected row.
					UpdateCellStyle(MeasurementList.DefaultCellStyle, item);
				}
			}
		}

		private void refreshToolButton_Click(object sender, EventArgs e)
		{
			RefreshList();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and wires their events. The grid columns bind by property name to
		/// Selected, CreatedDate, Notes and StateString on MeasurementDesc, and the Shown event
		/// starts the first RefreshList.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.DeleteCheck = new System.Windows.Forms.CheckBox();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusProgress = new System.Windows.Forms.ToolStripProgressBar();
			this.importWorker = new System.ComponentModel.BackgroundWorker();
			this.label1 = new System.Windows.Forms.Label();
			this.selectedCountLabel = new System.Windows.Forms.Label();
			this.deleteWorker = new System.ComponentModel.BackgroundWorker();
			this.MeasurementList = new System.Windows.Forms.DataGridView();
			this.columnSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.columnDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnNotes = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnState = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SelectToolDropDown = new System.Windows.Forms.ToolStripDropDownButton();
			this.allToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.noneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.modifiedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newModifiedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ImportToolButton = new System.Windows.Forms.ToolStripButton();
			this.cancelToolButton = new System.Windows.Forms.ToolStripButton();
			this.DeleteToolButton = new System.Windows.Forms.ToolStripButton();
			this.refreshToolButton = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1.SuspendLayout();
			this.statusStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MeasurementList)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.refreshToolButton,
				this.SelectToolDropDown,
				this.ImportToolButton,
				this.cancelToolButton,
				this.DeleteToolButton});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Padding = new System.Windows.Forms.Padding(12, 0, 1, 0);
			this.toolStrip1.Size = new System.Drawing.Size(402, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// DeleteCheck
			// 
			this.DeleteCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.DeleteCheck.AutoSize = true;
			this.DeleteCheck.Location = new System.Drawing.Point(12, 312);
			this.DeleteCheck.Name = "DeleteCheck";
			this.DeleteCheck.Size = new System.Drawing.Size(170, 17);
			this.DeleteCheck.TabIndex = 2;
			this.DeleteCheck.Text = "Delete from device after import";
			this.DeleteCheck.UseVisualStyleBackColor = true;
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.statusLabel,
				this.statusProgress});
			this.statusStrip.Location = new System.Drawing.Point(0, 332);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(402, 22);
			this.statusStrip.TabIndex = 4;
			this.statusStrip.Text = "statusStrip1";
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(39, 17);
			this.statusLabel.Text = "Ready";
			// 
			// statusProgress
			// 
			this.statusProgress.Name = "statusProgress";
			this.statusProgress.Size = new System.Drawing.Size(100, 16);
			this.statusProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// importWorker
			// 
			this.importWorker.WorkerReportsProgress = true;
			this.importWorker.WorkerSupportsCancellation = true;
			this.importWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.importWorker_DoWork);
			this.importWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.importWorker_ProgressChanged);
			this.importWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.importWorker_RunWorkerCompleted);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 27);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(129, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Measurements on device:";
			// 
			// selectedCountLabel
			// 
			this.selectedCountLabel.AutoSize = true;
			this.selectedCountLabel.Location = new System.Drawing.Point(147, 27);
			this.selectedCountLabel.Name = "selectedCountLabel";
			this.selectedCountLabel.Size = new System.Drawing.Size(62, 13);
			this.selectedCountLabel.TabIndex = 6;
			this.selectedCountLabel.Text = "(0 selected)";
			// 
			// deleteWorker
			// 
			this.deleteWorker.WorkerReportsProgress = true;
			this.deleteWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.deleteWorker_DoWork);
			this.deleteWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.deleteWorker_ProgressChanged);
			this.deleteWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.deleteWorker_RunWorkerCompleted);
			// 
			// MeasurementList
			// 
			this.MeasurementList.AllowUserToAddRows = false;
			this.MeasurementList.AllowUserToDeleteRows = false;
			this.MeasurementList.AllowUserToResizeRows = false;
			this.MeasurementList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.MeasurementList.BackgroundColor = System.Drawing.SystemColors.Window;
			this.MeasurementList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.MeasurementList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.columnSelected,
				this.columnDateTime,
				this.columnNotes,
				this.columnState});
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Red;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.MeasurementList.DefaultCellStyle = dataGridViewCellStyle1;
			this.MeasurementList.Location = new System.Drawing.Point(13, 44);
			this.MeasurementList.MultiSelect = false;
			this.MeasurementList.Name = "MeasurementList";
			this.MeasurementList.RowHeadersVisible = false;
			this.MeasurementList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.MeasurementList.Size = new System.Drawing.Size(377, 262);
			this.MeasurementList.TabIndex = 7;
			this.MeasurementList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.MeasurementList_CellContentClick);
			this.MeasurementList.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.MeasurementList_CellFormatting);
			this.MeasurementList.SelectionChanged += new System.EventHandler(this.MeasurementList_SelectionChanged);
			// 
			// columnSelected
			// 
			this.columnSelected.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.columnSelected.DataPropertyName = "Selected";
			this.columnSelected.HeaderText = "";
			this.columnSelected.Name = "columnSelected";
			this.columnSelected.Width = 5;
			// 
			// columnDateTime
			// 
			this.columnDateTime.DataPropertyName = "CreatedDate";
			this.columnDateTime.HeaderText = "Date";
			this.columnDateTime.Name = "columnDateTime";
			this.columnDateTime.ReadOnly = true;
			// 
			// columnNotes
			// 
			this.columnNotes.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.columnNotes.DataPropertyName = "Notes";
			this.columnNotes.HeaderText = "Notes";
			this.columnNotes.Name = "columnNotes";
			this.columnNotes.ReadOnly = true;
			// 
			// columnState
			// 
			this.columnState.DataPropertyName = "StateString";
			this.columnState.HeaderText = "Status";
			this.columnState.Name = "columnState";
			this.columnState.ReadOnly = true;
			// 
			// SelectToolDropDown
			// 
			this.SelectToolDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.allToolStripMenuItem,
				this.noneToolStripMenuItem,
				this.newToolStripMenuItem,
				this.modifiedToolStripMenuItem,
				this.newModifiedToolStripMenuItem});
			this.SelectToolDropDown.Image = global::USBSpect.Properties.Resources.Tick;
			this.SelectToolDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.SelectToolDropDown.Name = "SelectToolDropDown";
			this.SelectToolDropDown.Size = new System.Drawing.Size(76, 22);
			this.SelectToolDropDown.Text = "Select...";
			// 
			// allToolStripMenuItem
			// 
			this.allToolStripMenuItem.Name = "allToolStripMenuItem";
			this.allToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.allToolStripMenuItem.Text = "All";
			this.allToolStripMenuItem.Click += new System.EventHandler(this.allToolStripMenuItem_Click);
			// 
			// noneToolStripMenuItem
			// 
			this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
			this.noneToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.noneToolStripMenuItem.Text = "None";
			this.noneToolStripMenuItem.Click += new System.EventHandler(this.noneToolStripMenuItem_Click);
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.newToolStripMenuItem.Text = "New";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
			// 
			// modifiedToolStripMenuItem
			// 
			this.modifiedToolStripMenuItem.Name = "modifiedToolStripMenuItem";
			this.modifiedToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.modifiedToolStripMenuItem.Text = "Modified";
			this.modifiedToolStripMenuItem.Click += new System.EventHandler(this.modifiedToolStripMenuItem_Click);
			// 
			// newModifiedToolStripMenuItem
			// 
			this.newModifiedToolStripMenuItem.Name = "newModifiedToolStripMenuItem";
			this.newModifiedToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.newModifiedToolStripMenuItem.Text = "New + Modified";
			this.newModifiedToolStripMenuItem.Click += new System.EventHandler(this.newModifiedToolStripMenuItem_Click);
			// 
			// ImportToolButton
			// 
			this.ImportToolButton.Image = global::USBSpect.Properties.Resources.Import;
			this.ImportToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ImportToolButton.Name = "ImportToolButton";
			this.ImportToolButton.Size = new System.Drawing.Size(110, 22);
			this.ImportToolButton.Text = "Import Selected";
			this.ImportToolButton.Click += new System.EventHandler(this.ImportToolButton_Click);
			// 
			// cancelToolButton
			// 
			this.cancelToolButton.Image = global::USBSpect.Properties.Resources.Cancel;
			this.cancelToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cancelToolButton.Name = "cancelToolButton";
			this.cancelToolButton.Size = new System.Drawing.Size(63, 22);
			this.cancelToolButton.Text = "Cancel";
			this.cancelToolButton.Visible = false;
			this.cancelToolButton.Click += new System.EventHandler(this.cancelToolButton_Click);
			// 
			// DeleteToolButton
			// 
			this.DeleteToolButton.Image = global::USBSpect.Properties.Resources.Delete;
			this.DeleteToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.DeleteToolButton.Name = "DeleteToolButton";
			this.DeleteToolButton.Size = new System.Drawing.Size(107, 22);
			this.DeleteToolButton.Text = "Delete Selected";
			this.DeleteToolButton.Click += new System.EventHandler(this.DeleteToolButton_Click);
			// 
			// refreshToolButton
			// 
			this.refreshToolButton.Image = global::USBSpect.Properties.Resources.refresh;
			this.refreshToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.refreshToolButton.Name = "refreshToolButton";
			this.refreshToolButton.Size = new System.Drawing.Size(66, 22);
			this.refreshToolButton.Text = "Refresh";
			this.refreshToolButton.ToolTipText = "Refresh list of measurements from device";
			this.refreshToolButton.Click += new System.EventHandler(this.refreshToolButton_Click);
			// 
			// HubImportForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(402, 354);
			this.Controls.Add(this.MeasurementList);
			this.Controls.Add(this.selectedCountLabel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.DeleteCheck);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.toolStrip1);
			this.DoubleBuffered = true;
			this.Name = "HubImportForm";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Device Import";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HubImportForm_FormClosing);
			this.Shown += new System.EventHandler(this.HubImportForm_Shown);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MeasurementList)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
