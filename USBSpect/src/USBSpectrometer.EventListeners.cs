/*
 * Handles the main form's events: device hot-plug, detector selection, auto-update callbacks,
 * startup, incoming file requests, the periodic redraw and the x-axis mode. Device changes arrive
 * from DeviceMgr on another thread and are posted to the UI thread with BeginInvoke. There, an
 * added device goes to one shared serial entry form, and a removed device is taken out of both
 * that form and the main state. Each ribbon combo box holds Detector objects in its item Tags, and
 * its selection handler copies the chosen detector into the matching active-detector property.
 * OnLoad wires the update manager, runs the main load and processes command-line files before the
 * form is shown. A timer then drives updateDisplay, which redraws only as the displayUpdated,
 * _newDataReady and cursorUpdated flags require and resets them at the end of each pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Chart;
using C1.Win.C1Chart.Extended;
using C1.Win.C1Ribbon;
using Microsoft.Win32;
using Spect.DotNet;
using System.Runtime.InteropServices;
using ScriptInterfaces;


namespace USBSpect
{
  public partial class USBSpectrometer : C1RibbonForm, IScriptHost
  {
    #region Event Listeners

    /// <summary>
    /// Runs on the UI thread, posted by Instance_DeviceChanged. An added device goes into a single
    /// serial entry form that is created on first use and reused for later additions until it is
    /// closed. A removal updates that form if it exists, then the main device state and the
    /// connected-device display.
    /// </summary>
    private void OnDeviceChangedUI(DeviceSpectrum device, bool added)
    {
      if (added)
      {
        if (_serialEntryForm == null)
        {
          _serialEntryForm = new SerialEntryForm();
          // Handlers are attached only when the form is created, so adding further devices to an
          // open form does not attach them again.
          _serialEntryForm.NewDetectorsConfirmed += new SerialEntryForm.SerialNumberEntryConfirmedHandler(serialEntryForm_NewDetectorsConfirmed);
          _serialEntryForm.FormClosed += _serialEntryForm_FormClosed;
        }

        // The device is added before Show, so the form already lists it when it first appears; if
        // the form is open, Focus brings the existing form forward instead.
        _serialEntryForm.AddNewDevice(device);

        if (!_serialEntryForm.Visible)
        {
          _serialEntryForm.Show(this);
        }
        else
        {
          _serialEntryForm.Focus();
        }
      }
      else
      {
        if (_serialEntryForm != null)
          _serialEntryForm.RemoveDevice(device);

        RemoveDevice(device);
        ShowConnectedDevices();
      }
    }

    /// <summary>
    /// Clearing the field makes the next added device build a fresh form instead of reusing the
    /// closed one.
    /// </summary>
    private void _serialEntryForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      _serialEntryForm = null;
    }

    /// <summary>
    /// BeginInvoke returns at once without waiting for the UI thread, so the device thread is not
    /// held up while dialogs are shown.
    /// </summary>
    void Instance_DeviceChanged(DeviceMgr sender, DeviceSpectrum device, bool added)
    {
      //It is possible that the USB device communications thread detected a device removal or addition and invokes this event.
      BeginInvoke(new OnDeviceChangedDelegate(this.OnDeviceChangedUI), new object[] { device, added });
      return;
    }
    /// <summary>
    /// Chooses a loader by file extension, compared case-insensitively, so "DATA.SPE" matches. The
    /// return value reports whether the type was recognised, not whether it loaded. On a successful
    /// load the new graph is added, made active and the display is refreshed.
    /// </summary>
    internal bool AttemptToOpenCompatableFilePath(string path)
    {
      bool bFileLoadSuccess = true;

      if (path.EndsWith(".spe", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".n42", StringComparison.OrdinalIgnoreCase))
      {
        FileLoadResult eResult = FileLoadResult.Success;
        Spectrum spectrum = FileHelper.LoadGammaFile(path, out eResult);
        // bFileLoadSuccess starts true, so this is simply eResult == FileLoadResult.Success.
        bFileLoadSuccess = (eResult == FileLoadResult.Success) && bFileLoadSuccess;
        if (bFileLoadSuccess)
        {
          GammaGraph newGraph = AddGammaSpectrum(spectrum.Name, spectrum);
          changeActiveSpectrum(newGraph);
          updateSpectrumObjectsAndDisplay();
        }

        // Returns true even when the load failed, because the extension was recognised.
        return true;
      }
      else if (path.EndsWith(".neutron", StringComparison.OrdinalIgnoreCase))
      {
        FileLoadResult eResult = FileLoadResult.Success;
        NeutronMeasurement neutron = FileHelper.LoadNeutronFile(path, out eResult);
        // Same success test as the gamma branch; only a successful load adds and activates a
        // graph.
        bFileLoadSuccess = (eResult == FileLoadResult.Success) && bFileLoadSuccess;
        if (bFileLoadSuccess)
        {
          NeutronGraph newGraph = AddNeutronSpectrum(neutron.Name, null, neutron);
          changeActiveSpectrum(newGraph);
          updateSpectrumObjectsAndDisplay();
        }

        return true;
      }

      // An unrecognised extension returns false without any load being attempted.
      return false;
    }


    #region Analysis Events

    /// <summary>
    /// Shared by the three activity-analysis windows. Analysis is enabled while any of them is
    /// visible, so closing the results table while the options window stays open keeps analysis on.
    /// The property is written only when it differs from the wanted value, so its setter runs only
    /// on a real change.
    /// </summary>
    private void ActivityAnalysisWindow_VisibleChanged(object sender, EventArgs e)
    {
      bool bVisibility = (WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisNuclides) ||
                          WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisOptions) ||
                          WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisTable));

      if (ActivityAnalysisManager.Instance.IsAnalysisEnabled && !bVisibility)
      {
        ActivityAnalysisManager.Instance.IsAnalysisEnabled = false;
      }
      else if (!ActivityAnalysisManager.Instance.IsAnalysisEnabled && bVisibility)
      {
        ActivityAnalysisManager.Instance.IsAnalysisEnabled = true;
      }

      // Each toggle button mirrors the visibility of its own window, independent of the combined
      // flag.
      activityAnalysisNuclidesButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisNuclides);
      activityAnalysisOptionsButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisOptions);
      activityAnalysisResultsButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisTable);

      // Read after the adjustment above, so the favourites list follows the final enabled state.
      activityAnalysisFavouritesDropDown.Enabled = ActivityAnalysisManager.Instance.IsAnalysisEnabled;

    }

    /// <summary>
    /// Same rule as the activity handler: peak analysis stays on while any of its three windows is
    /// visible, and flips only on a real change.
    /// </summary>
    private void PeakAnalysisWindow_VisibleChanged(object sender, EventArgs e)
    {
      bool bVisibility = (WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisNuclides) ||
                          WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisOptions) ||
                          WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisTable));

      if (IsPeakAnalysisEnabled && !bVisibility)
      {
        IsPeakAnalysisEnabled = false;
      }
      else if (!IsPeakAnalysisEnabled && bVisibility)
      {
        IsPeakAnalysisEnabled = true;
      }

      peakAnalysisNuclidesButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisNuclides);
      peakAnalysisOptionsButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisOptions);
      peakAnalysisResultsButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisTable);

      // The ROI, comments and favourites controls are usable only while peak analysis is enabled.
      showPeakROIButton.Enabled = IsPeakAnalysisEnabled;
      showPeakCommentsButton.Enabled = IsPeakAnalysisEnabled;
      peakAnalysisFavouritesDropDown.Enabled = (IsPeakAnalysisEnabled);
    }
    #endregion Analysis Events

    #region Device Recognition
    /// <summary>
    /// Adds a detector to the corresponding drop down
    /// </summary>
    /// <param name="detector"></param>
    private void AddDeviceToActiveList(Detector detector)
    {
      // Each detector type has its own combo box. The Tag holds the Detector itself, so the
      // selection handlers and RemoveDeviceFromActiveList can map an item back to it by reference.
      // A detector of any other type adds no item.
      if (detector.DeviceType.DetectorType == DetectorType.Gamma)
      {

        var item = new RibbonButton(detector.DisplayName);
        item.Tag = detector;

        activeGammaDropdown.Items.Add(item);

        // Reselects the item for the detector already held as active, so adding it back keeps the
        // current choice shown.
        if (detector == KSpectGammaDetector)
        {
          activeGammaDropdown.SelectedItem = item;


        }

        // Recomputed on every add, so the active detector cannot be switched while an acquisition
        // runs.
        activeGammaDropdown.Enabled = !AcquisitionActive();
        return;

      }

      if (detector.DeviceType.DetectorType == DetectorType.Neutron)
      {
        var item = new RibbonButton(detector.DisplayName);
        item.Tag = detector;
        activeNeutronDropdown.Items.Add(item);

        if (detector == KSpectNeutronDetector)
        {
          activeNeutronDropdown.SelectedItem = item;
        }

        activeNeutronDropdown.Enabled = !AcquisitionActive();
        return;

      }

      if (detector.DeviceType.DetectorType == DetectorType.Dose)
      {
        var item = new RibbonButton(detector.DisplayName);
        item.Tag = detector;
        activeDoseDropdown.Items.Add(item);

        if (detector == KSpectDoseDetector)
        {
          activeDoseDropdown.SelectedItem = item;
        }

        activeDoseDropdown.Enabled = !AcquisitionActive();
        return;

      }

    }


    /// <summary>
    /// Removes a detector
    /// </summary>
    /// <param name="detector"></param>
    private void RemoveDeviceFromActiveList(Detector detector)
    {
      // Picks the combo box matching the detector type, the same mapping AddDeviceToActiveList
      // uses.
      RibbonComboBox active = null;

      //Different methods for different detectors
      switch (detector.DeviceType.DetectorType)
      {
        case DetectorType.Gamma:
          {
            active = activeGammaDropdown;
            break;
          }

        case DetectorType.Neutron:
          {
            active = activeNeutronDropdown;
            break;
          }

        case DetectorType.Dose:
          {
            active = activeDoseDropdown;
            break;
          }
      }

      // Items are matched by reference on the Tag. The loop stops right after Remove, so
      // enumeration does not continue over the collection it just changed.
      foreach (RibbonItem item in active.Items)
      {
        if (item.Tag == detector)
        {
          active.Items.Remove(item);
          break;
        }
      }

      // Once the last item is gone, the box shows placeholder text and is disabled. Otherwise its
      // enabled state is left as it was.
      if (active.Items.Count == 0)
      {
        active.Text = "No attached devices";
        active.Enabled = false;
      }
    }

    #endregion Device Recognition

    #region Device Filtering

    /// <summary>
    /// The selected item's Tag is cast with 'as', so a Tag that is not a Detector also yields null.
    /// A cleared selection sets the active gamma detector to null.
    /// </summary>
    private void activeGammaDropdown_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (activeGammaDropdown.SelectedItem != null)
      {
        KSpectGammaDetector = activeGammaDropdown.SelectedItem.Tag as Detector;
      }
      else
        KSpectGammaDetector = null;
    }

    /// <summary>
    /// Same mapping for the neutron combo box.
    /// </summary>
    private void activeNeutronDropdown_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (activeNeutronDropdown.SelectedItem != null)
      {
        KSpectNeutronDetector = activeNeutronDropdown.SelectedItem.Tag as Detector;
      }
      else
        KSpectNeutronDetector = null;
    }

    /// <summary>
    /// Same mapping for the dose combo box.
    /// </summary>
    private void activeDoseDropdown_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (activeDoseDropdown.SelectedItem != null)
      {
        KSpectDoseDetector = activeDoseDropdown.SelectedItem.Tag as Detector;
      }
      else
        KSpectDoseDetector = null;
    }


    #endregion Device Filtering

    #region Auto Update

    /// <summary>
    /// The dialog is modal. On Yes, the progress bar is reset to 0 and shown before the download
    /// starts; progress then arrives through m_autoUpdateMgr_OnDownloadProgress and the result
    /// through m_autoUpdateMgr_OnFileDownloaded.
    /// </summary>
    private void m_autoUpdateMgr_OnUpdateAvailable(AutoUpdate.UpdateDesc latestVersion, bool requiresNewLicence)
    {
      AutoUpdate.UpdateDetailsDialog dlg = new AutoUpdate.UpdateDetailsDialog(m_autoUpdateMgr, ProgramInformation.NameText, latestVersion);
      if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.Yes)
      {
        updateStatusProgress.Value = 0;
        updateStatusProgress.Visible = true;
        updateStatusLabel.Text = "Downloading Update:";
        updateStatusLabel.Visible = true;
        m_autoUpdateMgr.DownloadUpdate(latestVersion);
      }
      else
        updateStatusLabel.Visible = false;
    }

    /// <summary>
    /// OnLoad clears m_updateCheckForced before its startup check, so that check never shows a
    /// message box here. Only a forced check reports the outcome, and ERR_NONE and ERR_NO_UPDATE
    /// both count as up to date.
    /// </summary>
    private void m_autoUpdateMgr_OnNoUpdate(AutoUpdate.UpdateErrorCode code)
    {
      updateStatusLabel.Visible = false;
      if (m_updateCheckForced)
      {
        if (code == AutoUpdate.UpdateErrorCode.ERR_NONE || code == AutoUpdate.UpdateErrorCode.ERR_NO_UPDATE)
          MessageBox.Show("Your software is up to date.", "No Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
        else if (code == AutoUpdate.UpdateErrorCode.ERR_CONNECTION)
          MessageBox.Show("Unable to connect to update service. Please check your internet connection or try again later.", "Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        else
          MessageBox.Show("An unexpected error occured. Please try again later.", "Unexpected Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// On each error code the user can retry, which downloads the last entry in Updates again;
    /// cancelling hides the status widgets.
    /// </summary>
    private void m_autoUpdateMgr_OnFileDownloaded(AutoUpdate.UpdateErrorCode errorCode, string filePath)
    {
      switch (errorCode)
      {
        case AutoUpdate.UpdateErrorCode.ERR_NONE:
          // The application exits only when the installer started. If the user declines or the
          // start fails, the label still reads "Update Ready".
          if (MessageBox.Show("An update is ready to install. Would you like to install it now?", "Update Ready", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
          {
            if (m_autoUpdateMgr.InstallLocalUpdateFile())
              Application.Exit();
            else
              MessageBox.Show("Failed to start Installer. Please try re-downloading the update by selecting 'Check for updates' on the 'Help' menu.", "Update Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          updateStatusLabel.Text = "Update Ready";
          break;

        case AutoUpdate.UpdateErrorCode.ERR_CONNECTION:
          if (MessageBox.Show("Unable to download update. Please try again by choosing 'Check For Updates' on the 'Help' menu", "Update Failed", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Retry)
            m_autoUpdateMgr.DownloadUpdate(m_autoUpdateMgr.Updates[m_autoUpdateMgr.Updates.Count - 1]);
          else
          {
            updateStatusProgress.Visible = false;
            updateStatusLabel.Visible = false;
          }
          break;

        case AutoUpdate.UpdateErrorCode.ERR_INVALID_CHECKSUM:
          if (MessageBox.Show("Update Failed - The downloaded file is corrupted. Please try again by choosing 'Check For Updates' on the 'Help' menu", "Update Failed", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Retry)
            m_autoUpdateMgr.DownloadUpdate(m_autoUpdateMgr.Updates[m_autoUpdateMgr.Updates.Count - 1]);
          else
          {
            updateStatusProgress.Visible = false;
            updateStatusLabel.Visible = false;
          }
          break;

        case AutoUpdate.UpdateErrorCode.ERR_UNKNOWN:
          if (MessageBox.Show("Update Failed - Unknown Error", "Update Failed", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Retry)
            m_autoUpdateMgr.DownloadUpdate(m_autoUpdateMgr.Updates[m_autoUpdateMgr.Updates.Count - 1]);
          else
          {
            updateStatusProgress.Visible = false;
            updateStatusLabel.Visible = false;
          }
          break;

      }
      // Runs after every case, including a retry, so the progress bar is hidden each time this
      // callback returns.
      updateStatusProgress.Visible = false;
    }
    /// <summary>
    /// The percentage is written straight to the progress bar with no range check here.
    /// </summary>
    private void m_autoUpdateMgr_OnDownloadProgress(int percentage)
    {
      updateStatusProgress.Value = percentage;
    }

    /// <summary>
    /// The switch gives COUNTRATE_INTERVAL for one application type and -1 for the rest. The -1 is
    /// then replaced by the same constant, so every type returns COUNTRATE_INTERVAL. OnLoad passes
    /// this value to CheckForUpdate.
    /// </summary>
    public int GetAutoUpdateLicenceVersion()
    {
      int iAutoUpdateLicenceVersion;
      switch (ProgramInformation.ApplicationType)
      {
        case ProgramInformation.AppType.KSpect:
          {
            //This is a placeholder. We don't currently check K Spect licences.
            iAutoUpdateLicenceVersion = COUNTRATE_INTERVAL;
            break;
          }
        default:
          {
            iAutoUpdateLicenceVersion = -1;
            break;
          }
      }
      if (iAutoUpdateLicenceVersion == -1)
      {
        iAutoUpdateLicenceVersion = COUNTRATE_INTERVAL;
      }

      return iAutoUpdateLicenceVersion;
    }

    #endregion Auto Update

    #endregion Event Listeners

    /// <summary>
    /// Startup order matters here. The form stays hidden, the update manager is wired before any
    /// check so no callback is missed, and a pending local update is offered before the main load.
    /// If the installer starts, the method returns before anything else is loaded.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Keeps the form hidden through initialisation; it is shown again near the end of this
      // method.
      Visible = false;

      //Configure things that can't be done with the Designer GUI
      InitializeComponent();
      // USBSpectrometerInstance is set to this form right after its components exist.
      USBSpectrometerInstance = this;

      m_autoUpdateMgr = new AutoUpdate.AutoUpdateManager();
      m_autoUpdateMgr.Init(ProgramInformation.ApplicationFolderName, new AutoUpdate.VersionNumber(Application.ProductVersion));
      m_autoUpdateMgr.OnDownloadProgress += new AutoUpdate.AutoUpdateManager.OnDownloadProgressDelegate(m_autoUpdateMgr_OnDownloadProgress);
      m_autoUpdateMgr.OnFileDownloaded += new AutoUpdate.AutoUpdateManager.OnFileDownloadedDelegate(m_autoUpdateMgr_OnFileDownloaded);
      m_autoUpdateMgr.OnNoUpdate += new AutoUpdate.AutoUpdateManager.OnNoUpdateAvailable(m_autoUpdateMgr_OnNoUpdate);
      m_autoUpdateMgr.OnUpdateAvailable += new AutoUpdate.AutoUpdateManager.OnUpdateAvailableDelegate(m_autoUpdateMgr_OnUpdateAvailable);
      checkForUpdatesButton.Visible = true;

      // The question is asked only when a local update file was found, because && short-circuits.
      if (m_autoUpdateMgr.CheckForLocalUpdateFile() &&
          MessageBox.Show("An update is ready to install. Would you like to install it now?", "Update Ready", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
      {
        if (m_autoUpdateMgr.InstallLocalUpdateFile())
        {
          Application.Exit();
          return;
        }
        // If the installer could not start, startup continues normally after this message.
        MessageBox.Show("Failed to start Installer. Please try re-downloading the update by selecting 'Check for updates' on the 'Help' menu.", "Update Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      ribbonBar.QatItemNames = AppSettings.Instance.QuickAccessToolbarItems;

      SplashForm splash = new SplashForm();
      splash.Show(this);
      splash.Refresh();
        
    
      // A false result from the main load closes the splash and shuts down, skipping all later
      // setup.
      if (!USBSpectrometerLoad(_commandLineArgs))
      {
        splash.Close();
        shutdown();
        return;
      }

      // Runs only for application types other than KSpect whose licence reports the KSpect
      // variant. A successful activation resets LastCheckTime to DateTime.MinValue, marking the
      // update settings as never checked.
      if (ProgramInformation.ApplicationType != ProgramInformation.AppType.KSpect)
      {
        if (LicenceManager.Instance.ProductVariant == ProductVariants.KSpect)
        {
          using (ActivateLicenceForm activateLicenceForm = new ActivateLicenceForm())
          {
            if (activateLicenceForm.ShowDialog() == DialogResult.OK)
            {
              MessageBox.Show("You will need to restart MultiSpect in order to use your new licence. Please restart as soon as it is convenient.", "Please Restart MultiSpect", MessageBoxButtons.OK, MessageBoxIcon.Information);
              AutoUpdate.Settings.LastCheckTime = DateTime.MinValue;
              AutoUpdate.Settings.SaveSettings();
            }
          }
        }

        // The current licence variant is saved as the previous feature for the next run.
        AppSettings.Instance.PreviousAppFeature = LicenceManager.Instance.ProductVariant;
        AppSettings.Instance.Save();
      }

      //Configure non-UI things
      timerUpdate1.Enabled = true;
      enableROI(false);

      // Defaults to true, so only the two application types with an explicit licence query can end
      // up unlicensed. An unlicensed title gets the " (No License)" suffix.
      bool bLicensedApplication = true;

      switch (ProgramInformation.ApplicationType)
      {
        case ProgramInformation.AppType.MultiSpect:
          bLicensedApplication = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect);
          break;

        case ProgramInformation.AppType.MultiSpectAnalysis:
          bLicensedApplication = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.Analysis);
          break;

        default: //KSpect
          break;
      }

      helpDocumentButton.Text = ProgramInformation.HelpFileText;

      if (bLicensedApplication)
      {
        this.Text = ProgramInformation.NameText;
      }
      else
      {
        this.Text = ProgramInformation.NameText + " (No License)";
      }

      // Cleared so a startup check with no update stays silent in m_autoUpdateMgr_OnNoUpdate.
      m_updateCheckForced = false;
      m_autoUpdateMgr.CheckForUpdate(GetAutoUpdateLicenceVersion(), false);

      // Device and analysis events are subscribed only after the main load has finished.
      ActivityAnalysisManager.Instance.OnEnableChanged += new ActivityAnalysisManager.ActivityAnalysisEnableChangedHandler(ActivityAnalysis_OnEnableChanged);
      DeviceMgr.Instance.DeviceChanged += new DeviceMgr.DeviceChangedHandler(Instance_DeviceChanged);
      initializeTargetDeviceDefinitions();

      // See if the user has any files double-clicked to open with the program: spe, neutron or n42 files are opened, any other existing file is read as a script
      commandLineScript = false;
      // Skipped when the first argument is "optimisation". Gamma and neutron files are each
      // opened, but the first other file that exists is read as script source and the loop then
      // stops. For example, {"a.spe", "run.txt", "b.spe"} opens a.spe, reads run.txt as a script
      // and never opens b.spe.
      if (_commandLineArgs.GetLength(0) > 0 && _commandLineArgs[0] != "optimisation")
      {
        foreach (string filename in _commandLineArgs)
        {
          if (filename.EndsWith(".spe", StringComparison.OrdinalIgnoreCase) ||
              filename.EndsWith(".neutron", StringComparison.OrdinalIgnoreCase) || 
              filename.EndsWith(".n42", StringComparison.OrdinalIgnoreCase) )
            AttemptToOpenCompatableFilePath(filename); 
          else if (File.Exists(filename))
          {
            StreamReader reader;
            try
            {
              reader = File.OpenText(filename);
            }
            catch
            {
              // Unable to open script file.
              writeToStatusBar(ProgramInformation.NameText + " script error 1: " + filename, ACTION_STATUSBARMESSAGE_ERROR);
              // If the file cannot be opened, the error goes to the status bar and the remaining
              // arguments are not processed.
              break;
            }
            try
            {
              // commandLineScript is set only after the whole text was read. On a read error the
              // reader is closed and error 2 is reported instead.
              pSpectScriptSource = reader.ReadToEnd();
              reader.Close();
              commandLineScript = true;
            }
            catch
            {
              reader.Close();
              writeToStatusBar(ProgramInformation.NameText + " script error 2: " + filename, ACTION_STATUSBARMESSAGE_ERROR);
            }
            break;
          }
        }
      }

      // The splash closes and the form becomes visible only once all setup and command-line
      // handling are done.
      splash.Close();
      Visible = true;
      // Toggling ShowInTaskbar recreates the window handle so the taskbar button appears after the
      // hidden startup. Mono runs OnLoad again for a handle recreated inside it, so there the
      // toggle is left out.
      if (Environment.OSVersion.Platform == PlatformID.Win32NT)
      {
        ShowInTaskbar = false;
        ShowInTaskbar = true;
      }
      
      // Show any license messages
      LicenceManager.Instance.ShowLicenceMessages(this);
    }

    /// <summary>
    /// Adds nothing to the base behaviour.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
    }

    /// <summary>
    /// Location, size and window state are recorded into AppSettings before the base raises
    /// FormClosing.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      AppSettings.Instance.MainFormPosition = new Rectangle(this.Location, this.Size);
      AppSettings.Instance.MainFormWindowState = WindowState;

      base.OnFormClosing(e);
    }

    /// <summary>
    /// Configures spectrum viewer.
    /// </summary>
    private void initializePlot()
    {
      // Setup spectrum plot display
      spectrumPlot1.XAxis.PenColor = COLOR_PLOTAXIS;

      // The X range spans every channel: with 1024 channels it is 0 to 1023. The main cursor
      // starts at PlotCentre, bounded by the current axis limits.
      spectrumPlot1.XAxis.Visible = true;
      spectrumPlot1.YAxis.Visible = false;

      DisplayedAxisType = AxisType.Linear;

      spectrumPlot1.SetXAxisRangeAndMaxRange(0, NumberOfChannels - 1);
      spectrumPlot1.YAxis.Min = 0;

      mainCursor = new Cursor(spectrumPlot1, null, 1);
      MainCursorIndex = PlotCentre;
      mainCursorIndexMin = spectrumPlot1.XAxis.Min;
      mainCursorIndexMax = spectrumPlot1.XAxis.Max;
      mainCursor.CursorColor = COLOR_CURSORNORMAL;
      RefreshMainCursor();
      mainCursor.Enable = true;

      // The key-down record starts at zero with the current tick count as its time baseline, and
      // both drag modes start off.
      mainCursorKeyDown[0] = 0;
      mainCursorKeyDown[1] = Environment.TickCount;
      mainCursorDrag = false;
      fullViewDrag = false;

      setCursorLLDMode(false);

      spectrumPlot1.PeakTextChanged += new EventHandler<PeakEventArgs>(spectrumPlot1_PeakTextChanged);
      spectrumPlot1.PeakRoiColor = COLOR_PEAKROI;
      spectrumPlot1.PeakRoiBackgroundColor = COLOR_PEAKROIBACKGROUND;

      // Trace order is set last, after the cursor and the ROI colours are configured.
      ConfigurePlot();
    }

    #region Trace Layering
    /// <summary>
    /// Rebuilds the plot's trace list from scratch. InsertFirstTrace prepends and AddTrace appends.
    /// With GammaArray [A, B, C], active graph B and analysis trace R, the order becomes [C.ROI,
    /// B.ROI, A.ROI, R, C, A, B]. When the active graph is not a GammaGraph, no main trace is
    /// appended last.
    /// </summary>
    private void ConfigurePlot()
    {
      SpectrumPlot plot = spectrumPlot1;

      plot.ClearTraces();

      foreach (GammaGraph graph in GammaArray)
      {
        if (graph != ActiveMeasurementGraph)
          plot.InsertFirstTrace(graph.Trace);
      }

      if (ActiveMeasurementGraph is GammaGraph)
        plot.AddTrace(((GammaGraph)ActiveMeasurementGraph).Trace);

      plot.InsertFirstTrace(rOIAnalysisTrace);

      foreach (GammaGraph graph in GammaArray)
        plot.InsertFirstTrace(graph.ROITrace);



    }
    #endregion Trace Layering

    #region C1Ribbon override

    /// <summary>
    /// Handles WM_COPYDATA from SingleInstanceController: the copied Unicode text lists file paths
    /// separated by '|', and each path is passed to AttemptToOpenCompatableFilePath, which ignores
    /// unknown extensions. Any exception is shown and logged. base.WndProc runs for every message
    /// afterwards, this one included.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      try
      {
        if (m.Msg == SingleInstanceController.WM_COPYDATA)
        {

          // Extract the file name
          SingleInstanceController.CopyDataStruct cdata = (SingleInstanceController.CopyDataStruct)Marshal.PtrToStructure(m.LParam, typeof(SingleInstanceController.CopyDataStruct));
          string strData = Marshal.PtrToStringUni(cdata.lpData);

          // Empty entries are dropped, so "a.spe|b.n42|" yields two paths.
          string[] filesToOpen = strData.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

          foreach (string file_data in filesToOpen)
          {
            AttemptToOpenCompatableFilePath(file_data);
          }

          // Brings the form forward: a minimised window is restored, otherwise TopMost is briefly
          // set to true and then back to its saved value.
          if (WindowState == FormWindowState.Minimized)
          {
            WindowState = FormWindowState.Normal;
          }
          else
          {
            bool topMost = TopMost;
            TopMost = true;
            TopMost = topMost;
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, "Unexpected Error -" + ex.Message, "Unexpected error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        LogFile.Instance.Log(ex);
      }

      base.WndProc(ref m);
    }
    #endregion C1Ribbon override

    #region Window Management

    /// <summary>
    /// Updates after a timer tick
    /// </summary>
    private void timerUpdate1_Tick(object sender, EventArgs e)
    {
      // The timer is stopped while the tick works and restarted at the end, so ticks do not
      // overlap and the interval counts from the end of the work.
      timerUpdate1.Enabled = false;

      updateDisplay();

      //Clear this flag to signify end of frame
      spectrumPlot1.PlotInvalid = false;
      // The active graph is passed as a GammaGraph, or null when it is another graph type.
      ActivityAnalysisManager.Instance.Update(ActiveMeasurementGraph as GammaGraph, false);


      // Peak analysis is throttled to one run per 500 ms. A tick 300 ms after the last run skips
      // it, and one at 600 ms runs it. Until then the check repeats on later ticks.
      if (PeakAnalysisDirty)
      {
        if ((DateTime.Now - _lastPeakAnalysisUpdate).TotalMilliseconds > 500)
        {
          UpdateAnalysis();
          _lastPeakAnalysisUpdate = DateTime.Now;
        }
      }

      timerUpdate1.Enabled = true;
    }


    /// <summary>
    /// Updates the display
    /// </summary>
    /// <param name="forceUpdate"></param>
    /// <remarks>
    /// Skips the update if there is not new data from any device
    /// </remarks>
    private void updateDisplay(bool forceUpdate)
    {
      // Forcing only invalidates the plot first; the rest follows the normal update path.
      if (forceUpdate)
        InvalidatePlot();

      updateDisplay();
    }


    /// <summary>
    /// Updates the viewer and device UI elements 
    /// </summary>
    private void updateDisplay()
    {
      // A redraw is already due if the last pass has not finished the display. Graphs are
      // processed when displayUpdated is false or _newDataReady is true.
      bool refreshRequired = !displayUpdated;

      // Check if any detectors have been added / removed and update graphs accordingly
      UpdateDetectorSpectra();
      //Update all devices state
      foreach (GammaGraph g in GammaArray)
      {
        //OK to update not visible device - just don't paint it
        Detector d = g.Detector;
        if (d != null)
        {
          bool newData = d.HasNewData;
        }

        //Update the graph
        if ((!displayUpdated) || _newDataReady)
        {
          Spectrum spectrum = g.Spectrum;
          Trace roiTrace = g.ROITrace;
          Trace trace = g.Trace;
          if (rOIEnable)
          {
           // Builds the ROI overlay: where the mask is true the trace value is copied, elsewhere
           // -1. Mask [F, T, T, F] over Y [5, 9, 7, 3] gives [-1, 9, 7, -1].
           int calculation_iterations = g.MaskROI.Length;
            for (int j = 0; j < calculation_iterations; j++)
              roiTrace.Y[j] = g.MaskROI[j] ? trace.Y[j] : -1;
          }
          // A trace shows only if its graph is visible, its calibration is valid unless in count
          // mode, and it is not a calculated spectrum unless in energy mode. An uncalibrated
          // spectrum is hidden in energy mode, and a calculated one is hidden in count mode.
          bool visible = ((g.Visible && ((XAxisMode == XAxisModeType.Count) || spectrum.CalibrationValid)) && ((XAxisMode == XAxisModeType.Energy) || (spectrum.SpectrumType != SpectrumType.Calculated)));

          trace.Visible = visible;
          bool showROIData = g.ROIVisible && visible;
          roiTrace.DrawMode = Trace.DrawModeType.XY;
          roiTrace.Visible = showROIData;

          // Energy coefficients come from the calibration only in energy mode, with no display
          // transform and a valid calibration; otherwise the trace uses {0, 1}.
          if ((XAxisMode == XAxisModeType.Energy) && !_transformForDisplay && (spectrum.CalibrationValid))
          {
            trace.XCoefficients = spectrum.energyCalib.FittingCoefficients;
          }
          else
          {
            trace.XCoefficients = new double[] { 0, 1 };
          }

          // Any graph processed in this pass forces a plot refresh.
          refreshRequired = true;
          IThumbnail thumbnail = GetThumbnail(g);


          if (thumbnail != null)
            thumbnail.InvalidateDisplay();
        }
      }


      foreach (NeutronGraph g in _neutronArray)
      {
        //OK to update not visible device - just don't paint it
        Detector d = g.Detector;
        if (d != null)
        {
          bool newData = d.HasNewData;

        }

        //Update the graph
        if ((!displayUpdated) || _newDataReady)
        {


          // Neutron and dose graphs have no trace on the main plot, so only their thumbnails are
          // invalidated.
          IThumbnail thumbnail = GetThumbnail(g);

          thumbnail.InvalidateDisplay();
        }




      }


      foreach (DoseGraph g in _doseArray)
      {
        //OK to update not visible device - just don't paint it
        Detector d = g.Detector;
        if (d != null)
        {
          bool newData = d.HasNewData;
        }

        //Update the graph
        if ((!displayUpdated) || _newDataReady)
        {

          IThumbnail thumbnail = GetThumbnail(g);

          thumbnail.InvalidateDisplay();
        }
      }

      // A full pass rescales and refreshes all readouts. Without new data, only a pending cursor
      // change (cursorUpdated false) redraws the cursor and the ROI display.
      if ((!displayUpdated) || _newDataReady)
      {
        spectrumAdjustVerticalScale();
        spectrumPlot1.updateXAxisScrollBar();
        RefreshMainCursor();

        updateROIDisplay();

        updateVertScaleMaximumDisplay(spectrumPlot1.YAxis.Max);
        updateHorzScaleDataDisplay();

        updateCursorDataDisplay();
      }
      else
      {
        if (!cursorUpdated)
        {
          RefreshMainCursor(true);
          updateROIDisplay();

          refreshRequired = true;
          cursorUpdated = true;
        }
      }

      // Aggregation spectra are rebuilt and the plot repainted only when something changed.
      if (refreshRequired)
      {
        UpdateAggregationSpectra();
        spectrumPlot1.Invalidate();
      }

      // The flags are reset at the end, so later ticks do no graph work until other code clears
      // displayUpdated or sets _newDataReady.
      displayUpdated = true;
      cursorUpdated = true;
      _newDataReady = false;
    }

    #endregion Window Management

    #region Acquisition Control

    // Start / Stop
    private void buttonAcquire_Click(object sender, EventArgs e)
    {
      // Does nothing while the button is disabled; otherwise it toggles between stopping and
      // starting an acquisition.
      if (!acquireButton.Enabled) return;

      if (AcquisitionActive())
      {
        StopAcquisition();
      }
      else
      {
        StartAcquisition();
      }
    }
    #endregion Acquisition Control


    #region Cursors

    // Showing Main cursor data
    private bool AnySelectedDevices
    {
      get
      {
        return NumberOfEnabledDevices > 0;
      }
    }

    /// <summary>
    /// Counts enabled detectors among those with a device; AnySelectedDevices is true when the
    /// count is above zero.
    /// </summary>
    private int NumberOfEnabledDevices
    {
      get
      {
        int count = 0;
        foreach (Detector detector in DeviceMgr.Instance.DetectorsWithDevice)
        {
          if (detector.Enabled)
            count++;
        }

        return count;
      }
    }
    #endregion Cursors

    #region XAxis Control

    /// <summary>
    /// The list of colors to use for spectrum axis lines
    /// </summary>
    public List<SortableColor> SpectrumColors
    {
      get
      {
        return _spectrumColors;
      }
    }

    /// <summary>
    /// Gets/Sets the x axis display type
    /// </summary>
    /// <example>
    /// <code language="cs">
    /// USBSpectrometerInstance.XAxisMode = USBSpectrometer.XAxisModeType.Count; //display channels
    /// USBSpectrometerInstance.XAxisMode = USBSpectrometer.XAxisModeType.Energy; //display keV values
    /// </code> 
    /// </example>
    public XAxisModeType XAxisMode
    {
      get
      {
        return _xAxisMode;
      }

      // Acts only on a real change. Analysis controls update first, which can switch analysis off,
      // then scales, traces and panels, and XAxisModeChanged is raised last. keV entry in the
      // panels is allowed only outside energy mode.
      set
      {
        if (_xAxisMode != value)
        {
          _xAxisMode = value;
          energyOptionButton.Pressed = (XAxisMode == XAxisModeType.Energy);
          analysisEnergyOptionButton.Pressed = (XAxisMode == XAxisModeType.Energy);
          UpdateAnalysisControls();
          UpdateXScaleAndOffset(true);
          UpdateEnergyModeControls();
          UpdateThumbnailVisibleEnable();
          UpdateTraces();
          InvalidatePlot();
          detectorInformationPanel.EnergyMode = (_xAxisMode == XAxisModeType.Energy);
          roiInformationPanel.AllowCursorKevEntry = (_xAxisMode != XAxisModeType.Energy);
          cursorDataPanel.AllowCursorKevEntry = (_xAxisMode != XAxisModeType.Energy);

          if (XAxisModeChanged != null)
            XAxisModeChanged(this, _xAxisMode);
        }
      }
    }

    /// <summary>
    /// Uses integer division: with Min 100 and XRange 301, the centre is 100 + 150 = 250.
    /// </summary>
    private int PlotCentre
    {
      get
      {
        return spectrumPlot1.XAxis.Min + spectrumPlot1.XRange / 2;
      }
    }

    /// <summary>
    /// The range and interval controls apply only in energy mode.
    /// </summary>
    private void UpdateEnergyModeControls()
    {
      bool enable = (XAxisMode == XAxisModeType.Energy);
      xAxisRangeNumeric.Enabled = enable;
      xAxisIntervalDropdown.Enabled = enable;
    }

    /// <summary>
    /// Show/Hide controls that are not relevant when we aren't showing egergy calibrations
    /// </summary>
    private void UpdateAnalysisControls()
    {
      // Leaving energy mode closes the peak analysis windows, turns activity analysis off and
      // disables their buttons. Entering it only re-enables the buttons and reopens nothing.
      bool enableAnalysisControls = (XAxisMode == XAxisModeType.Energy);
      if (!enableAnalysisControls)
      {
        //Force analysis off
        if (IsPeakAnalysisEnabled)
        {
          ShowPeakAnalysisWindows(false);
        }

        if (ActivityAnalysisManager.Instance.IsAnalysisEnabled)
        {
          ActivityAnalysisManager.Instance.IsAnalysisEnabled = false;
        }
      }

      peakAnalysisNuclidesButton.Enabled = enableAnalysisControls;
      peakAnalysisOptionsButton.Enabled = enableAnalysisControls;
      peakAnalysisResultsButton.Enabled = enableAnalysisControls;

      activityAnalysisNuclidesButton.Enabled = enableAnalysisControls;
      activityAnalysisOptionsButton.Enabled = enableAnalysisControls;
      activityAnalysisResultsButton.Enabled = enableAnalysisControls;
    }
  }
  #endregion XAxis Control

}
