/*
 * Startup and housekeeping for the main spectrometer form. USBSpectrometerLoad sets licence flags
 * from the application type and command-line arguments. It then prepares the local database file
 * and instance, builds the connection string, checks the schema and radiation source versions, and
 * only after that creates the tool windows and initialises controls; any database failure exits
 * the application and returns false. The constructor shown only stores the arguments. Other
 * members expose cursor, axis, channel and script-flag state, and close or remove neutron
 * measurements while choosing which spectrum becomes active next.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Security.Principal;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Threading;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Drawing.Printing;


using Spect.DotNet;            // .NET version of Spectrometer library
using USBSpect.Controls;
using C1.Win.C1Ribbon;
using C1.Win.C1Chart;
using ZenreRel;   // Library of Bellevex custom made controls
using System.Collections.Generic;


using System.Security.Permissions;
using System.ComponentModel.Design;


namespace USBSpect
{
	public partial class USBSpectrometer : C1RibbonForm, ScriptInterfaces.IScriptHost
	{
				

		/// <summary>
		/// Reacts to only two property names and ignores the rest. A DisplayName change renames the
		/// detector's graph, but only if that graph is a NeutronGraph (the as-cast yields null
		/// otherwise). A SerialNumber change refreshes every device display name, because names may
		/// depend on serials across devices.
		/// </summary>
		private void detector_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "DisplayName")
			{
				Detector detector = sender as Detector;
				NeutronGraph graph = GetDeviceGraph(detector) as NeutronGraph;
				if (graph != null)
				{
					graph.Name = detector.DisplayName;
				}
			}
			else if (e.PropertyName == "SerialNumber")
			{
				UpdateDeviceDisplayNames();
			}
		}

		/// <summary>
		/// A graph still tied to a connected device is only cleared and stays open for further
		/// acquisition. A graph with no detector or device goes through the save-prompt close path
		/// instead.
		/// </summary>
		private void NeutronThumbnail_Close(IThumbnail thumbnail)
		{
			NeutronGraph graph = (thumbnail as NeutronThumbnail).MeasurementGraph as NeutronGraph;
			if (graph.Detector != null && graph.Detector.Device != null)
			{
				clearSpectrum(graph, false);
			}
			else
			{
				CloseNeutronSpectrum(graph);
			}
		}

		/// <summary>
		/// Acts only on graphs with no Detector; a device-bound graph is left untouched and the
		/// call does nothing. With force set, the prompt offers only Yes/No, so the user cannot
		/// cancel the close.
		/// </summary>
		public void CloseNeutronSpectrum(NeutronGraph neutronGraph, bool force = false)
		{
			if (neutronGraph.Detector == null)
			{
				if (!neutronGraph.Saved)
				{
					MessageBoxButtons buttons = force ? MessageBoxButtons.YesNo : MessageBoxButtons.YesNoCancel;
					switch (MessageBox.Show(string.Format("The measurement '{0}' has changed. Would you like to save your changes?", neutronGraph.Name), "Save Changes?", buttons, MessageBoxIcon.Exclamation))
					{
						case System.Windows.Forms.DialogResult.No:
							break;
						// Cancel returns before RemoveNeutronMeasurement, so the measurement stays
						// open and unsaved.
						case System.Windows.Forms.DialogResult.Cancel:
							return;
						case System.Windows.Forms.DialogResult.Yes:
							try
							{
								neutronGraph.SaveMeasurementToDB();
							}
							catch (Exception e)
							{
								MessageBox.Show(string.Format("An unexpected error occured while saving to the database - {0}", e.Message));
								// A failed save aborts the close so the unsaved data is not
								// discarded.
								return;
							}
							break;
					}
				}
				// Reached when the user chose No, after a successful save, or when the graph was
				// already saved.
				RemoveNeutronMeasurement(neutronGraph);
			}
		}

		/// <summary>
		/// Whether the graph was active is captured before it leaves _neutronArray. A replacement
		/// is picked in the order neutron, dose, gamma. NumberOfSpectra counts only gamma and
		/// neutron graphs, so with 0 gamma, 0 neutron and 2 dose left the active spectrum becomes
		/// null. With 1 gamma, 0 neutron and 2 dose left, DoseArray[0] is chosen.
		/// </summary>
		public void RemoveNeutronMeasurement(NeutronGraph graph)
		{
			bool isActiveGraph = graph == ActiveMeasurementGraph;

			IThumbnail thumb = GetThumbnail(graph);
			// Events are handled with false before the thumbnail is removed from the view.
			HookEvents(graph, thumb, false);
			RemoveThumbnail(thumb);
			_neutronArray.Remove(graph);
			if (isActiveGraph)
			{
				if (NumberOfSpectra > 0)
				{
					if (NeutronArray.Count > 0)
					{
						changeActiveSpectrum(NeutronArray[0]);
					}
					else if (DoseArray.Count > 0)
					{
						changeActiveSpectrum(DoseArray[0]);
					}
					else
					{
						changeActiveSpectrum(GammaArray[0]);
					}
				}
				else
				{
					changeActiveSpectrum(null);
				}
			}
		}


		/// <summary>
		/// The loaded measurement becomes the active spectrum and the display is refreshed. A null
		/// load result and any thrown exception both show an error and return false, so callers
		/// only need the bool.
		/// </summary>
		public bool LoadNeutronMeasurementFromDB(SpectDB.DBContext dbContext, SpectDB.DBNeutronMeasurement dbMeasurement)
		{
			try
			{
				NeutronMeasurement neutronMeasurement = NeutronMeasurement.LoadFromDB(dbContext, dbMeasurement);

				if (neutronMeasurement != null)
				{


					NeutronGraph neutronGraph = AddNeutronSpectrum(neutronMeasurement.Name, null, neutronMeasurement);
					changeActiveSpectrum(neutronGraph);
                    updateSpectrumObjectsAndDisplay();
					return true;
				}
				else
				{
					MessageBox.Show("An unexpected error occured while loading from the database", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(string.Format("An unexpected error occured while loading from the database - {0}", e.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// Selecting a neutron device here only switches the cursor out of LLD mode if it was on.
		/// </summary>
		private void SetSelectedNeutronDevice()
		{
			if (cursorLLDMode)
				setCursorLLDMode(false);
		}

		/// <summary>
		/// Returns null when no graph is active, or the active graph's own Detector, which may
		/// itself be null for measurements loaded from the database.
		/// </summary>
		private Detector SelectedDeviceInfo
		{
			get
			{
				if (ActiveMeasurementGraph != null)
					return ActiveMeasurementGraph.Detector;
				return null;
			}
		}

		/// <summary>
		/// Reads and writes go through lock(this), so a script thread and the UI thread share one
		/// consistent stop flag under the form's monitor.
		/// </summary>
		private bool scriptStopRequested
		{
			get
			{
				lock (this)
				{
					return m_scriptStopRequested;
				}
			}
			set
			{
				lock (this)
				{
					m_scriptStopRequested = value;
				}
			}
		}

		public event XAxisModeChangedHandler XAxisModeChanged;

		/// <summary>
		/// Work happens only on a real change, so setting the current value leaves the buttons as
		/// they are. The ROI buttons are usable only for a GammaGraph on the spectra tab. Start is
		/// enabled when not defining and End when defining, so at most one is enabled at a time.
		/// </summary>
		public bool IsDefiningROI
		{
			get
			{
				return _isDefiningROI;
			}
			set
			{
				if (_isDefiningROI != value)
				{
					_isDefiningROI = value;
					bool roiButtonsAvailable = ActiveMeasurementGraph is GammaGraph && mainTabView.SelectedTab == spectraTabPage;
					roiStartButton.Enabled = roiButtonsAvailable && !_isDefiningROI;
					roiEndButton.Enabled = roiButtonsAvailable && _isDefiningROI;
				}
			}
		}

		public bool cursorLLDMode
		{
			get;
			private set;
		}

		public event EventHandler OnAcquisitionStop;

		/// <summary>
		/// Writes are dropped once a script stop has been requested, so a stopping script cannot
		/// flag further display updates.
		/// </summary>
		public bool DisplayUpdated
		{
			get
			{
				return displayUpdated;
			}
			set
			{
				if (!scriptStopRequested)
					displayUpdated = value;
			}
		}

		/// <summary>
		/// Ignored while a script stop is pending or when the value is unchanged. Otherwise
		/// RefreshMainCursor runs, and it may replace the stored index with the one the cursor
		/// accepts.
		/// </summary>
		public int MainCursorIndex
		{
			get
			{
				return mainCursorIndex;
			}
			set
			{
				if (!scriptStopRequested && mainCursorIndex != value)
				{
					mainCursorIndex = value;
					RefreshMainCursor();
				}
			}
		}

		public double MainCursorEnergy
		{
			get
			{
				return mainCursorEnergy;
			}
		}

		/// <summary>
		/// Write-only: it only updates the status label and stores nothing.
		/// </summary>
		public int AcquisitionChannels
		{
			set
			{
				labelChannelsValue.Text = string.Format("Acqusition Channels: {0}", value);
			}
		}

		public void RefreshMainCursor()
		{
			RefreshMainCursor(false);
		}

		/// <summary>
		/// The cursor object gets the requested index and its returned index is adopted. The field
		/// is written directly so the MainCursorIndex setter does not re-enter. The energy and its
		/// validity flag are then recomputed from the final index, the cursor panel is refreshed
		/// only on request, and cursorUpdated is cleared.
		/// </summary>
		public void RefreshMainCursor(bool updateData)
		{
			if (mainCursor != null)
			{
				int cursorIndex = mainCursor.Update(MainCursorIndex, true);
				if (mainCursorIndex != cursorIndex)
					mainCursorIndex = cursorIndex;
			}

			mainCursorEnergy = convertChToKeV((double)mainCursorIndex, out mainCursorEnergyValid);

			if (updateData)
				updateCursorDataDisplay();

			cursorUpdated = false;
		}

		/// <summary>
		/// Returns 4 clamped to the last valid index of channelSizeValues. For example, a length of
		/// 3 gives 2, and an empty array gives -1.
		/// </summary>
		public int MaximumChannelIndex
		{
			get
			{
				int index = 4;
				if (index >= channelSizeValues.Length)
					index = channelSizeValues.Length - 1;
				return index;
			}
		}

		public bool AnyAttachedDevices
		{
			get
			{
				return DeviceMgr.Instance.ConnectedDevices.Length != 0;
			}
		}

		public int NumberOfAcquisitionChannels
		{
			get
			{
				return DeviceSpectrum.DefaultNumberOfChannels;
			}
		}

		/// <summary>
		/// The transformed interval count is used only when display transformation is on and the X
		/// axis is in energy mode. Otherwise it falls back to the default acquisition channel
		/// count. _transformForDisplay is set during load only when the MultiSpect feature is
		/// available.
		/// </summary>
		public int NumberOfChannels
		{
			get
			{
				int channels = 0;
				if (_transformForDisplay && XAxisMode == XAxisModeType.Energy)
					channels = _transformConfig.IntervalCount;
				else
					channels = NumberOfAcquisitionChannels;
				return channels;
			}
		}

		/// <summary>
		/// Dose graphs are not counted here, unlike SpectraLimitReached.
		/// </summary>
		public int NumberOfSpectra
		{
			get
			{
				return GammaArray.Count + _neutronArray.Count;
			}
		}

		/// <summary>
		/// The NumericUpDown setter throws if the value lies outside the control's Minimum/Maximum.
		/// </summary>
		public double EnergyFullScale
		{
			get
			{
				return (double)xAxisRangeNumeric.Value;
			}
			set
			{
				xAxisRangeNumeric.Value = (decimal)value;
			}
		}

		public double EnergyInterval
		{
			get
			{
				return _energyInterval;
			}
			set
			{
				_energyInterval = value;
			}
		}

		/// <summary>
		/// The fractional part is divided by the interval before comparing with 0.01, and any
		/// excess rounds the count up. With a full scale of 3000 and an interval of 7: 428.571 →
		/// 428, and (0.571/7)=0.082&gt;0.01 → 429. With 3000/10: 300, remainder 0 → 300.
		/// </summary>
		public int EnergyChannels
		{
			get
			{
				double exactChannels = EnergyFullScale / EnergyInterval;
				int channels = (int)exactChannels;
				if ((exactChannels - channels) / EnergyInterval > 0.01)
					channels++;
				return channels;
			}
		}

		public bool ScriptRunning
		{
			get
			{
				return scriptRunning;
			}
			set
			{
				scriptRunning = value;
			}
		}

		/// <summary>
		/// Public access to the lock-protected stop flag, used by the script host interface.
		/// </summary>
		public bool ScriptStopRequested
		{
			get
			{
				return scriptStopRequested;
			}
			set
			{
				scriptStopRequested = value;
			}
		}

		public bool ScriptCodeChanged
		{
			get
			{
				return scriptCodeChanged;
			}
			set
			{
				scriptCodeChanged = value;
			}
		}

		/// <summary>
		/// The getter reads the dropdown index as the enum value. The setter syncs the dropdown
		/// and, for Linear or Log only, the plot's Y-axis log flag. It then rebuilds the vertical
		/// scale list from vscale for that type, resets it to the first entry and redraws. Any
		/// setting of this property therefore discards the previously chosen vertical scale.
		/// </summary>
		private AxisType DisplayedAxisType
		{
			get
			{
				return (AxisType)axisTypeDropdown.SelectedIndex;
			}
			set
			{
				axisTypeDropdown.SelectedIndex = (int)value;
				switch (value)
				{
					case AxisType.Linear:
						spectrumPlot1.YAxis.Log = false;
						break;
					case AxisType.Log:
						spectrumPlot1.YAxis.Log = true;
						break;
				}

				verticalScaleDropdown.Items.Clear();
				foreach (string s in vscale[(int)value])
				{
					verticalScaleDropdown.Items.Add(s);
				}
				verticalScaleDropdown.SelectedIndex = 0;
				spectrumVerticalScaleIndex = verticalScaleDropdown.SelectedIndex;

				InvalidatePlot();
				defaultFocus();
			}
		}

		/// <summary>
		/// Never reached when the MultiSpect feature is licensed. Otherwise the base of 5 grows by
		/// one for each special graph present. With the gamma and neutron special graphs present
		/// the limit is 7, so 4 gamma + 2 neutron + 1 dose = 7 reports true.
		/// </summary>
		public bool SpectraLimitReached
		{
			get
			{
				if (LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect))
					return false;

				int limit = 5;
				if (m_kspectGammaGraph != null)
					limit++;
				if (m_kspectNeutronGraph != null)
					limit++;
				if (m_kspectDoseGraph != null)
					limit++;

				return GammaArray.Count + NeutronArray.Count + DoseArray.Count >= limit;
			}
		}

		public void DisplaySpectraLimitReachedMessage()
		{
			MessageBox.Show(this, "KSpect's limit of open measurements has been reached. Please close a measurement and try again.", "KSpect Limit Reached", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Placed under the all-users application data folder so every account on the machine uses
		/// the same database file.
		/// </summary>
		private string GetDBFilePath()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bellevex", "BellevexDB.mdf");
		}

		/// <summary>
		/// Creates the named LocalDB instance only if missing and starts it only if stopped, so
		/// repeated calls are harmless. Any failure is shown and reported as false; the API object
		/// is disposed either way.
		/// </summary>
		private bool CreateLocalDBInstance()
		{
			try
			{
				using (MartinCostello.SqlLocalDb.SqlLocalDbApi localDbApi = new MartinCostello.SqlLocalDb.SqlLocalDbApi())
				{
					if (!localDbApi.InstanceExists(AppSettings.Instance.DBInstanceName))
						localDbApi.CreateInstance(AppSettings.Instance.DBInstanceName, "12.0");

					if (!localDbApi.GetInstanceInfo(AppSettings.Instance.DBInstanceName).IsRunning)
						localDbApi.StartInstance(AppSettings.Instance.DBInstanceName);

					return true;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Failed to create Local DB instance - " + e.Message, "SQL Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// Three paths. When the file is missing, it copies DefaultDB.mdf from the executable's
		/// folder, sets up the instance name and setup version 2, grants user access and saves
		/// settings. When an existing file has setup version 1 or lower, it hands off to the
		/// external installer and exits. Otherwise, or after a fresh copy, it ensures the LocalDB
		/// instance is running. Any unexpected exception shows a message, is logged and returns
		/// false.
		/// </summary>
		private bool VerifyLocalDBFile()
		{
			try
			{
				string dbFilePath = GetDBFilePath();
				if (!File.Exists(dbFilePath))
				{
					// These setting changes exist only in memory until Save runs, so an exception
					// during the copy leaves the saved settings as they were.
					AppSettings.Instance.DBInstanceName = "BellevexSQLLocalDB";
					AppSettings.Instance.DBSetupVersion = 2;
					// CreateDirectory does nothing if the folder already exists. File.Copy cannot
					// hit an existing target here because the file was just checked to be absent.
					Directory.CreateDirectory(Path.GetDirectoryName(dbFilePath));
					File.Copy(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "DefaultDB.mdf"), dbFilePath);

					try
					{
						FileSecurity fileSecurity = File.GetAccessControl(dbFilePath);
						// Read and write for the machine's users lets any Windows user on the machine
						// open the shared database file.
						FileSystemAccessRule accessRule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.Read | FileSystemRights.Write, AccessControlType.Allow);
						fileSecurity.AddAccessRule(accessRule);
						File.SetAccessControl(dbFilePath, fileSecurity);
					}
					catch (PlatformNotSupportedException)
					{
						// No file ACLs on this system (Mono): the copy keeps the folder's permissions.
					}

					AppSettings.Instance.Save();
				}
				else if (AppSettings.Instance.DBSetupVersion <= 1)
				{
					// Cancelling returns false without launching anything, and the caller then
					// exits the application.
					if (MessageBox.Show(this, "Your database needs to be upgraded to work with this release of software. Upgrading should not take long and all data will be preserved. Proceed?", "Database upgrade", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
						return false;

					string installerPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "SQLInstaller.exe");
					try
					{
						// The runas verb asks Windows for elevation. A refused prompt or a missing
						// installer throws, which lands in the catch.
						Process.Start(new ProcessStartInfo(installerPath, "detachDB") { Verb = "runas" });
					}
					catch (Exception ex)
					{
						MessageBox.Show(string.Format("SQL Express Install Error:\n{0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						LogFile.Instance.Log(ex);
					}
					finally
					{
						// The application exits whether or not the installer started, and the
						// method reports false so startup stops.
						Application.Exit();
					}
					return false;
				}

				if (!CreateLocalDBInstance())
					return false;

				return true;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Unexpected Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				LogFile.Instance.Log(e);
				return false;
			}
		}

		#region Device Information
		/// <summary>
		/// Open graphs per measurement kind. The replacement logic in RemoveNeutronMeasurement and
		/// the spectrum limit read these lists.
		/// </summary>
		private List<DoseGraph> _doseArray = new List<DoseGraph>();
		private List<GammaGraph> _gammaArray = new List<GammaGraph>();
		public TransformConfig _transformConfig = new TransformConfig(4096, true);

		private List<NeutronGraph> _neutronArray = new List<NeutronGraph>();
		#endregion


		
		/// <summary>
		/// Starts empty so the length checks in USBSpectrometerLoad are safe even before the
		/// constructor assigns it.
		/// </summary>
		string[] _commandLineArgs = new string[0];

		bool _transformForDisplay = true;
		bool scriptCodeChanged = true;
		/// <summary>
		/// Starts at -1, before any cursor position has been set.
		/// </summary>
		int mainCursorIndex = -1;
		DateTime _lastPeakAnalysisUpdate = DateTime.Now;
		Dictionary<Detector, bool> _detectorCompleteCallbackComplete = new Dictionary<Detector, bool>();
		Dictionary<RadiationSource, Color> _radiationSourceColors = new Dictionary<RadiationSource, Color>();

		RateMonitorMgr _rateMonitorMgr = new RateMonitorMgr();

		/// <summary>
		/// The arguments are kept for later; USBSpectrometerLoad checks the first one for
		/// "optimisation" to show the device configuration tab.
		/// </summary>
		public USBSpectrometer(string[] args)
		{
			_commandLineArgs = args;
		}

		/// <summary>
		/// An older schema prompts the user. Cancelling skips ValidateVersion, and a failed
		/// validation shows both versions; either way the method exits the application and returns
		/// false. A newer schema offers a software update and returns false whether or not one is
		/// taken. Afterwards the radiation source list is compared with the embedded XML and
		/// imported when newer. Import errors only warn, and the method still returns true.
		/// </summary>
		private bool VerifyDBVersion()
		{
			try
			{
				bool canContinue = true;
				using (SpectDB.DBContext dbContext = SpectDB.DB.CreateContext())
				{
					int version = dbContext.GetDatabaseVersion();
					if (version < SpectDB.DB.SupportedDBVersion)
					{
						if (MessageBox.Show("Your database needs to be upgraded to work with this release of software. Upgrading should not take long and all data will be preserved. Proceed?", "Database upgrade", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
							canContinue = false;

						using (Stream resStream = ResourceHelper.GetEmbeddedResourceStream("USBSpect.Resources.RadiationSources.xml"))
						{
							if ((canContinue) && (!dbContext.ValidateVersion(resStream)))
							{
								// The version is read again so the message shows what the database
								// reports after the attempted upgrade.
								string message = string.Format("Unable to upgrade the database. \nCurrent version:{0}\nRequired Version:{1}\nPlease contact Bellevex for assistance.", dbContext.GetDatabaseVersion(), SpectDB.DB.SupportedDBVersion);
								MessageBox.Show(message, "Database Version Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
								canContinue = false;
								LogFile.Instance.Log(LogType.Error, message);
							}
						}

						if (!canContinue)
						{
							Application.Exit();
							return false;
						}
					}
					else if (version > SpectDB.DB.SupportedDBVersion)
					{
						if (MessageBox.Show(string.Format("Your database is in a newer format than this version of the software supports. Would you like to check for updates for your software now?"), "Software out of date", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
						{
							SoftwareUpdateForm softwareUpdateForm = new SoftwareUpdateForm(GetAutoUpdateLicenceVersion());
							// Exit happens only if the update dialog is cancelled, but false is
							// returned in both cases so startup does not continue.
							if (softwareUpdateForm.ShowDialog() == DialogResult.Cancel)
								Application.Exit();
						}
						else
							Application.Exit();
						return false;
					}


					using (Stream resStream = ResourceHelper.GetEmbeddedResourceStream("USBSpect.Resources.RadiationSources.xml"))
					{
						try
						{
							XmlSerializer xmlSerializer = new XmlSerializer(typeof(SpectDB.RadiationSourceXmlDocument));
							SpectDB.RadiationSourceXmlDocument radiationSourceDoc = xmlSerializer.Deserialize(resStream) as SpectDB.RadiationSourceXmlDocument;
							if (dbContext.GetRadiationSourceDBVersion() < radiationSourceDoc.Version)
							{
								MessageBox.Show(this, "Your Radiation Source list needs to be updated. Updating should not take long and all data will be preserved", "Radiation Source List", MessageBoxButtons.OK, MessageBoxIcon.Information);
								// Deserialize has already read the stream, so it is rewound before
								// Import reads it again.
								resStream.Seek(0, SeekOrigin.Begin);
								SpectDB.RadiationSourceImport.Import(resStream);
							}
						}
						catch (Exception e)
						{
							MessageBox.Show(this, "Unable to import radiation source DB - " + e.Message, "Error Importing Radiation Sources", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							LogFile.Instance.Log(e);
						}
					}
				}
				return true;
			}
			catch (Exception e)
			{
				MessageBox.Show("Error - " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				LogFile.Instance.Log(e);
				Application.Exit();
				return false;
			}
		}		


		/// <summary>
		/// Fills each interval item's Tag with its double value so selections can be read without
		/// parsing text. The DisplayedAxisType assignment below clears and refills the vertical
		/// scale list and resets its selection to index 0 again.
		/// </summary>
		private void InitialiseRibbonControls()
		{
			
			// Setup energy interval drop down
			xAxisIntervalDropdown.Items.Clear();
			foreach (double d in _energyIntervals)
			{
				RibbonConfigToolComboItem item = xAxisIntervalDropdown.Items.Add(d.ToString());
				item.Tag = d;
			}

			xAxisIntervalDropdown.SelectedIndex = _defaultEnergyIntervalIndex;

			// Setup transform configuration
			SetTransformationParameters();

			AcquisitionChannels = DeviceSpectrum.DefaultNumberOfChannels;

			// Set the vertical scale type to linear and set the default vertical scale
			spectrumVerticalScaleIndex = 0;

			verticalScaleDropdown.Items.Clear();
			foreach (string s in vscale[0])
			{
				verticalScaleDropdown.Items.Add(s);
			}
			verticalScaleDropdown.SelectedIndex = spectrumVerticalScaleIndex;

			DisplayedAxisType = AxisType.Linear;

			realTimeNumeric.Enabled = true;
			liveTimeNumeric.Enabled = true;
			monitorRibbonTab.Visible = false;

			acquireButton.Enabled = false;

			// The active-device panel is shown only when MultiSpect is not licensed.
			activeDeviceTabPanel.Visible = !LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect);

			activeGammaDropdown.Text = "No attached devices";
			activeNeutronDropdown.Text = "No attached devices";
			activeDoseDropdown.Text = "No attached devices";

			EnableFeatureBasedControls();
		}


		private void USBSpectrometer_Load(object sender, EventArgs e)
		{
			defaultFocus();
		}

		/// <summary>
		/// The order matters. Licence flags come first, then the local database file and instance,
		/// then the connection string, then version checks, then windows, and finally controls that
		/// depend on licensing. Each database failure calls Application.Exit and returns false
		/// before any windows are created.
		/// </summary>
		public bool USBSpectrometerLoad(string[] args)
		{
			rateMonitorControl.IntervalListDropDown = rateMonitorIntervalDropdown;

			switch (ProgramInformation.ApplicationType)
			{
				case ProgramInformation.AppType.MultiSpect:
					LicenceManager.Instance.AllowMultispect = true;
					LicenceManager.Instance.AllowMultispectAnalysis = false;
					LicenceManager.Instance.AllowMultispectAnalysisPremium = false;
					break;
				case ProgramInformation.AppType.MultiSpectAnalysis:
					LicenceManager.Instance.AllowMultispect = true;
					LicenceManager.Instance.AllowMultispectAnalysis = true;
					LicenceManager.Instance.AllowMultispectAnalysisPremium = false;
					break;
				case ProgramInformation.AppType.MultiSpectAnalysisPremium:
					LicenceManager.Instance.AllowMultispect = true;
					LicenceManager.Instance.AllowMultispectAnalysis = true;
					LicenceManager.Instance.AllowMultispectAnalysisPremium = true;
					break;
				default:
					LicenceManager.Instance.AllowMultispect = false;
					LicenceManager.Instance.AllowMultispectAnalysis = false;
					LicenceManager.Instance.AllowMultispectAnalysisPremium = false;
					break;
			}

			// Arguments can only clear licence flags, never grant them. "multispectanalysis" drops
			// premium only, "multispect" drops premium and analysis, and "kspect" drops all three.
			if (args.Length > 0)
			{
				if (args[0] == "multispectanalysis")
                {
				  	LicenceManager.Instance.AllowMultispectAnalysisPremium = false;

                }
				if (args[0] == "multispect")
				{
					LicenceManager.Instance.AllowMultispectAnalysisPremium = false;
					LicenceManager.Instance.AllowMultispectAnalysis = false;
				}
				else if (args[0] == "kspect")
				{
					LicenceManager.Instance.AllowMultispectAnalysisPremium = false;
					LicenceManager.Instance.AllowMultispectAnalysis = false;
					LicenceManager.Instance.AllowMultispect = false;
				}

            }
            // Init runs only after every flag has its final value from both the application type
            // and the arguments.
            LicenceManager.Instance.Init();

			SpectDB.DB.SupportedDBVersion = DATABASE_VERSION;
			SpectDB.DB.DatabaseName = "BellevexDB";

			if (!VerifyLocalDBFile())
			{
				Application.Exit();
				return false;
			}

			// Built only after VerifyLocalDBFile, which may have just set DBInstanceName for a
			// freshly copied file. Extra options from settings are appended at the end.
			SpectDB.DB.ConnectionString = string.Format("Data Source=(LocalDb)\\{0}; AttachDBFilename={1}; {2}", AppSettings.Instance.DBInstanceName, GetDBFilePath(), AppSettings.Instance.DBConnectionString);
			try
			{
				SpectDB.DB.Init(false);
				if (!VerifyDBVersion())
					return false;
			}
			catch (Exception e)
			{
				MessageBox.Show(this, "Unable to connect to database. Please check your settings.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				LogFile.Instance.Log(e);
				Application.Exit();
				return false;
			}

			using (SpectDB.DBContext dbContext = SpectDB.DB.CreateContext())
			{
				// A stored id of -1 means the standard default. Any other id whose config no
				// longer exists is reset to -1 so later lookups do not fail.
				if (AppSettings.Instance.DefaultAnalysisConfig != -1 && dbContext.GetAnalysisConfig(AppSettings.Instance.DefaultAnalysisConfig) == null)
				{
					MessageBox.Show("Your selected default peak analysis config appears to have been deleted. The standard default has been re-assigned.", "Peak analysis config missing", MessageBoxButtons.OK, MessageBoxIcon.Information);
					AppSettings.Instance.DefaultAnalysisConfig = -1;
				}

				if (AppSettings.Instance.DefaultActivityAnalysisConfig != -1 && dbContext.GetActivityAnalysisConfig(AppSettings.Instance.DefaultActivityAnalysisConfig) == null)
				{
					MessageBox.Show("Your selected default activity analysis config appears to have been deleted. The standard default has been re-assigned.", "Activity analysis config missing", MessageBoxButtons.OK, MessageBoxIcon.Information);
					AppSettings.Instance.DefaultActivityAnalysisConfig = -1;
				}
			}

			// The VisibleChanged hooks below are attached to window instances obtained after
			// CreateWindows.
			WindowMgr.Instance.CreateWindows();

			WindowMgr.Instance.GetWindow<PeakAnalysisNuclidesForm>(WindowMgr.WindowID.PeakAnalysisNuclides).VisibleChanged += new EventHandler(PeakAnalysisWindow_VisibleChanged);
			WindowMgr.Instance.GetWindow<PeakAnalysisOptionsForm>(WindowMgr.WindowID.PeakAnalysisOptions).VisibleChanged += new EventHandler(PeakAnalysisWindow_VisibleChanged);
			WindowMgr.Instance.GetWindow<PeakAnalysisTableForm>(WindowMgr.WindowID.PeakAnalysisTable).VisibleChanged += new EventHandler(PeakAnalysisWindow_VisibleChanged);

			WindowMgr.Instance.GetWindow<ActivityAnalysisNuclidesForm>(WindowMgr.WindowID.ActivityAnalysisNuclides).VisibleChanged += new EventHandler(ActivityAnalysisWindow_VisibleChanged);
			WindowMgr.Instance.GetWindow<ActivityAnalysisOptionsForm>(WindowMgr.WindowID.ActivityAnalysisOptions).VisibleChanged += new EventHandler(ActivityAnalysisWindow_VisibleChanged);
			WindowMgr.Instance.GetWindow<ActivityAnalysisTableForm>(WindowMgr.WindowID.ActivityAnalysisTable).VisibleChanged += new EventHandler(ActivityAnalysisWindow_VisibleChanged);

			// This handler keeps the detector settings ribbon button's pressed state in step with
			// that window.
			WindowMgr.Instance.GetWindow<DetectorSettingsForm>(WindowMgr.WindowID.DetectorSettings).VisibleChanged += new EventHandler(USBSpectrometer_VisibleChanged);
			WindowMgr.Instance.GetWindow<DetectorSettingsForm>(WindowMgr.WindowID.DetectorSettings).Initialise(this);
			WindowMgr.Instance.GetWindow<ManageNuclidesForm>(WindowMgr.WindowID.ManageNuclides).VisibleChanged += new EventHandler(ManageNuclidesWindow_VisibleChanged);

			// Uses the constructor's stored arguments, not the args parameter.
			deviceConfigurationRibbonTab.Visible = _commandLineArgs.Length > 0 && _commandLineArgs[0] == "optimisation";

			// A single flag drives several features: rate monitoring, the monitor tab and display
			// transformation are all tied to the MultiSpect licence.
			bool disableMMost = !(LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect));

			_spectrumColors = SortableColor.GetBrightColorSet(new SortableColor[] { new SortableColor(COLOR_SPECTRUMROI), new SortableColor(COLOR_SPECTRUMROIANALYSIS) });

			InitialiseRibbonControls();

			Text = ProgramInformation.NameText;
			spectrumPlot1.MouseWheel += new MouseEventHandler(spectrumPlot1_MouseWheelEvent);
			spectrumPlot1.hScrollBarSpectrumPlot.Scroll += new ScrollEventHandler(spectrumPlot1_Scroll);

			// Find out which directory the software is running in to set the SPC import directory
			homeDirPath = Directory.GetCurrentDirectory();



			// Create the default spectrometer configuration
			defaultUSBSpectConfig = new USBSpectConfig();

			// Variables for printing
			printBitmap = new Bitmap(1, 1);
			printPageSettings = new PageSettings();
			printPrinterSettings = new PrinterSettings();

            
            pSpectScriptSource = "";

			scriptScript = null;
			scriptRunning = false;
			scriptStopRequested = false;

			InitializeSpectra();

			// Set default state of spectrum flags
			rOIEnable = false;
			// The setter acts only on a change. If the field is already false, this assignment
			// does not touch the ROI buttons.
			IsDefiningROI = false;

			// Key press flags
			mainCursorKeyDown = new int[2];
			specialKeysDown = new bool[2];

			InitializeThumbnails();

			initializePlot();

			groupBoxScaleMaximums.ForeColor = COLOR_GROUPBOXTEXT;

			// Without the feature the rate monitor stays disabled and its tab is removed; with it,
			// the control is bound to the manager.
			_rateMonitorMgr.Enabled = !disableMMost;

			if (disableMMost)
			{
				mainTabView.TabPages.Remove(monitorTabPage);
			}
			else
			{
				rateMonitorControl.Init(_rateMonitorMgr);
			}

			//Disable editing cursor text box until a spectrum with a valid Cs calibration is acquired
			cursorDataPanel.EnableCursorEnergyEntry(false);
			roiInformationPanel.EnableCentroidEnergyEntry(false);

			countRateBar.Maximum = COUNTRATEBAR_DISPLAY_MAXIMUM;
			countRateBar.Step = 1;

			//Create the array of ToolStripMenuItems that is used for the context menu that appears in the spectrum plot.
			//These items relate to options that can be performed on the ROI.
			contextMenuItemsSpectrumPlot = new ToolStripMenuItem[]{new ToolStripMenuItem("ROI on/off"),
         new ToolStripMenuItem("ROI start"),
         new ToolStripMenuItem("ROI stop"),
         new ToolStripMenuItem("ROI clear"),
         new ToolStripMenuItem("ROI clear all"),
         new ToolStripMenuItem("Zoom in"),
         new ToolStripMenuItem("Zoom out"),
         new ToolStripMenuItem("Full scale")};


			contextMenuSpectrumPlot1.Items.AddRange(contextMenuItemsSpectrumPlot);

			writeToStatusBar("Idle", ACTION_STATUSBARMESSAGE_INFO);

			if (!_showSelectedDeviceInStatusBar)
				toolStripStatusLabelDevice.Text = "Connected devices:";

			// Set before UpdateXAxisModeSelection and the horizontal scale refresh, which follow
			// next and may read NumberOfChannels.
			_transformForDisplay = !disableMMost;

			UpdateXAxisModeSelection();
			updateHorzScaleDataDisplay();

			try
			{
				Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.AboveNormal;
			}
			catch (Win32Exception)
			{
				// Raising the priority needs rights a user may not have (Linux); it runs at normal priority.
			}
			// Only the process priority is raised; the UI thread itself stays at normal priority.
			Thread.CurrentThread.Priority = ThreadPriority.Normal;
			// The update timer ticks every 100 ms.
			timerUpdate1.Interval = 100;

			InitialiseAnalysis();

			InvalidatePlot();

			UpdateControls();
			UpdateButtonAndMenuStates();
			UpdateEnergyModeControls();
			UpdateAnalysisControls();

			// Checked only after all setup. On an older OS the form is fully built,
			// Application.Exit is requested, and the method still returns true.
			Version minVersion = new Version(5, 1);
			if (Environment.OSVersion.Version < minVersion)
			{
				MessageBox.Show(string.Format("{0} requires Windows Xp or newer to run.", ProgramInformation.NameText), "Unsupported Operating System", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
			}

			return true;
		}

		private void ScriptFormInstance_VisibleChanged(object sender, EventArgs e)
		{
			// Keeps the ribbon item's pressed state matching the script window's visibility.
			scriptFileItem.Pressed = ScriptForm.ScriptFormInstance.Visible;
		}

		/// <summary>
		/// Attached to the detector settings window, not to this form, despite the handler's name.
		/// </summary>
		private void USBSpectrometer_VisibleChanged(object sender, EventArgs e)
		{
			deviceSettingsButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.DetectorSettings);
		}
        
    }
}
