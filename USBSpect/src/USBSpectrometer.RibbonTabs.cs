/*
 * Handles the main window's detector events, auto-repeat acquisitions, device naming,
 * channel/energy conversions, shutdown and ribbon button handlers. Detector callbacks are passed
 * to the UI thread with BeginInvoke. Their UI-side handlers record each detector's completion in
 * _detectorCompleteCallbackComplete. Once no acquisition is active, they either finish or, in
 * auto-repeat mode, save every selected graph and start the next run. The conversion helpers read
 * XAxisMode, _transformForDisplay, _transformConfig and the active gamma graph's own calibration,
 * so their result depends on which graph is active and on the MultiSpect licence. Shutdown stops
 * every device, offers to save unsaved gamma and neutron data, and exits only if nothing failed or
 * was cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AutoUpdate;
using ScriptInterfaces;
using Spect.DotNet;
using SpectDB;
using PSpectScriptInterfaces;
using USBSpect.Controls;
using USBSpect.Model;
using System.Linq;
using C1.Win.C1Chart;
using System.Text;
using C1.Win.C1Ribbon;

namespace USBSpect
{
    public partial class USBSpectrometer : C1RibbonForm, IScriptHost
    {
        private void detector_OnErrorUI(Detector sender, int errorCode, string message)
        {
            // Runs on the UI thread via detector_OnError, so it may write to the status bar.
            writeToStatusBar(string.Format("Error: {0} - {1}", sender.DisplayName, message), ACTION_STATUSBARMESSAGE_ERROR);
            // The detector is marked complete even though it failed, so an error does not leave it
            // recorded as still running.
            _detectorCompleteCallbackComplete[sender] = true;
        }

        private void detector_OnError(Detector sender, int errorCode, string message)
        {
            // BeginInvoke queues the UI-side handler on the thread that owns the form and returns
            // without waiting, so the detector's calling thread never blocks on the UI.
            BeginInvoke(new OnErrorUIDelegate(detector_OnErrorUI), new object[] { sender, errorCode, message });
        }

        private void detector_NewDataAvailable(object sender, EventArgs e)
        {
            // Only raises a flag; no controls are touched here, so this can run on any thread.
            _newDataReady = true;
        }

        private void detector_FinishedAcquisitionUI(Detector detector, bool isForcedToStop)
        {
            // Set the acquisition date to the end of the acquisition
            IMeasurementGraph measurementGraph = GetDeviceGraph(detector);
            // The acquisition date is stamped when the acquisition ends, not when it starts,
            // whichever graph type belongs to this detector.
            if (measurementGraph is GammaGraph)
            {
                ((GammaGraph)measurementGraph).Spectrum.AcquisitionDate = DateTime.Now;
            }
            else if (measurementGraph is NeutronGraph)
            {
                ((NeutronGraph)measurementGraph).Measurement.AcquisitionDate = DateTime.Now;
            }
            else if (measurementGraph is DoseGraph)
            {
                ((DoseGraph)measurementGraph).Measurement.AcquisitionDate = DateTime.Now;
            }

            // Recorded before AcquisitionActive() is asked, so the check below already has this
            // detector's completion stored.
            _detectorCompleteCallbackComplete[detector] = true;

            //handle acquisition stop
            if (!AcquisitionActive())
            {
                // Defaults to a normal stop; auto-repeat mode may turn it into a restart.
                var doFinalStop = true;

                if (_repeatAcquisitionsEnabled)
                {
                    // AutoRepeatStepComplete saves this run's data and returns true only when no
                    // repeats remain.
                    doFinalStop = AutoRepeatStepComplete();
                }

                if (doFinalStop)
                {
                    UpdateButtonAndMenuStates();
                    writeToStatusBar("Idle", ACTION_STATUSBARMESSAGE_INFO);
                    // Invoke the added callback for when a spect acquisition has stopped
                    if (OnAcquisitionStop != null)
                        OnAcquisitionStop(this, EventArgs.Empty);
                }
                else
                {
                    // More repeats remain, so a new acquisition starts straight away instead of
                    // going idle.
                    StartAcquisition();
                }
            }
        }

        private void detector_FinishedAcquisition(Detector detector, bool wasForcedToStop)
        {
            // Marshals the finish event to the UI thread without waiting, as detector_OnError does
            // for errors.
            BeginInvoke(new detector_FinishedAcqusitionDelegate(detector_FinishedAcquisitionUI), new object[] { detector, wasForcedToStop });
        }



        private bool AutoRepeatStepComplete()
        {
            // The user's prefix, trimmed, forms the stem of every saved name in the repeat series.
            var name = repeatsPrefixText.Text.Trim();

            // Work out how many leading zeros to apply on the filename suffix
            var formatString = string.Format("D{0}", repeatsNumeric.Value.ToString().Length);
            // Pads the run number to the digit count of the repeat total. With a total of 12 and
            // 12 remaining, the run number is 12 - 12 + 1 = 1 and format "D2" gives "prefix_01".
            // The last run gives "prefix_12".
            var newName = string.Format("{0}_{1}", name, ((int)repeatsNumeric.Value - _repeatAcquisitionsRemaining + 1).ToString(formatString));

            // Decremented after the name is built, so the name uses the count from before this run
            // finished.
            _repeatAcquisitionsRemaining--;

            // Graphs are cleared only while more runs remain and the clear option is checked, so
            // the data of the final run stays on screen.
            var hasRepeatsStarted = _repeatAcquisitionsRemaining != 0 && clearRepeatsCheck.Checked;

            // save the gamma spectrum to db
            foreach (var detector in SelectedDevices)
            {
                // Each selected device's graph is saved under the same numbered name, whatever its
                // type.
                IMeasurementGraph measurementGraph = GetDeviceGraph(detector);
                if (measurementGraph is GammaGraph)
                {
                    ((GammaGraph)measurementGraph).SaveSpectrumToDB(false, newName, _gammaArray, _neutronArray);
                }
                else if (measurementGraph is NeutronGraph)
                {
                    ((NeutronGraph)measurementGraph).SaveMeasurementToDB(false, newName);
                }
                else if (measurementGraph is DoseGraph)
                {
                    ((DoseGraph)measurementGraph).SaveMeasurementToDB(false, newName);
                }

                // Clear the measurement after saving if it is not the last measurement.
                if (hasRepeatsStarted)
                {
                    // Clearing happens after the save, so the data just acquired is already stored
                    // before it is wiped for the next run.
                    clearSpectrum(measurementGraph, true);
                }
            }

            // When the count reaches zero, repeat mode is switched off so later acquisitions
            // behave normally, and true tells the caller to stop.
            if (_repeatAcquisitionsRemaining <= 0)
            {
                _repeatAcquisitionsEnabled = false;
                return true;
            }            
            // False tells detector_FinishedAcquisitionUI to start the next acquisition.
            return false;
        }

        private void serialEntryForm_NewDetectorsConfirmed(object sender, List<SerialEntryForm.SerialEntryResult> confirmedDetectors)
        {
            // Each confirmed detector is initialised, added and given rate monitors before any
            // display names are worked out.
            foreach (var result in confirmedDetectors)
            {
                InitializeDevice(result.Detector, result.IsNew);
                AddDevice(result.Detector);

                // Also hook up the new detector for rate monitoring
                _rateMonitorMgr.AddMonitors(result.Detector);
            }
            // Names are assigned only after the whole batch is added, so detectors with the same
            // name in one batch are numbered against each other.
            UpdateDeviceDisplayNames();
            ShowConnectedDevices();

            // Can now re-enable USBSpectrometer window, which was disabled before SER form was shown
            Enabled = true;

            // Runs after the window is enabled and devices are listed, so button states reflect
            // the new devices.
            UpdateButtonAndMenuStates();

            // Start script AFTER connecting any devices specified in script...
            if (commandLineScript && ScriptForm.ScriptFormInstance == null)
            {
                // The command-line script runs once: the flag is cleared below, and no new form is
                // created while a script form already exists.
                ScriptForm f = new ScriptForm(pSpectScriptSource, true, true);
                // Keeps the ribbon's script button pressed to match the open script form.
                scriptFileItem.Pressed = true;
                f.FormClosed += new FormClosedEventHandler(ScriptFormInstance_FormClosed);
                commandLineScript = false;
            }

            // When the device configuration tab is showing, optimisation opens for the updated
            // device list.
            if (deviceConfigurationRibbonTab.Visible)
                InitialiseOptimisation();
        }

        private void UpdateDeviceDisplayNames()
        {
            //Assign device Display Name (i.e. USBSpect Device Name + optional index, to differentiate devices with identical names)
            //Kept in USBSpectrometer as need to loop over all devices to determine display name
            foreach (Detector detector in DeviceMgr.Instance.DetectorsWithDevice)
            {
                // Recomputed for every connected detector, because adding one device can change
                // the numbered suffix of another with the same name.
                string displayName = GetDeviceDisplayName(detector);
                detector.DisplayName = displayName;
            }

            // If the MultiSpect licence is not available, then there will not be a different dropdown menu for each Graph (Type) (Gamma, Neutron, Dose).
            if (!LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect)) //Ordinary spect version: also update ActiveDetectorsDropdown
            {
                // Every dropdown item's Tag must hold a Detector; a null Tag would throw on the
                // DisplayName access.
                foreach (RibbonButton rb in activeGammaDropdown.Items)
                {
                    rb.Text = (rb.Tag as Detector).DisplayName;
                }

                foreach (RibbonButton rb in activeNeutronDropdown.Items)
                {
                    rb.Text = (rb.Tag as Detector).DisplayName;
                }

                foreach (RibbonButton rb in activeDoseDropdown.Items)
                {
                    rb.Text = (rb.Tag as Detector).DisplayName;
                }
            }
        }

        public Detector GetConfiguredDetectorByDeviceInstanceId(Detector deviceInfo, List<Detector> devicesToExclude)
        {
            return null;
        }

        private string GetPortName(string instanceId, out bool isNew)
        {
            // Stays false when the instance ID already has a saved port name.
            isNew = false;

            string portName = null;

            // The first saved entry with a matching instance ID wins.
            foreach (NamedPort np in AppSettings.Instance.Ports)
            {
                if (np.InstanceId == instanceId)
                {
                    portName = np.PortName;
                    break;
                }
            }

            if (portName == null)
            {
                // The post-increment uses the counter's current value and then advances it. With
                // LastUsedPortNumber at 3, the name is "Port #3" and the counter becomes 4, so the
                // next new port gets a different number.
                portName = string.Format("Port #{0}", AppSettings.Instance.LastUsedPortNumber++);
                AppSettings.Instance.Ports.Add(new NamedPort(instanceId, portName));
                // Tells the caller this port name was just created and stored in the settings.
                isNew = true;
            }

            return portName;
        }

        /// <summary>
        /// Builds a display name that tells apart detectors with the same name, case-insensitively.
        /// If three connected detectors are all named "X", they get "X (1)", "X (2)" and "X (3)" in
        /// list order. A detector whose name no other detector shares keeps its plain name.
        /// </summary>
        private string GetDeviceDisplayName(Detector device)
        {
            int numAlready = 0;
            bool inList = false;
            bool encounteredSelf = false;
            foreach (Detector dev in DeviceMgr.Instance.DetectorsWithDevice)
            {
                if (dev == device)
                {
                    // Equal detectors found after this point no longer add to the count, so only
                    // those listed before it affect its index.
                    encounteredSelf = true; //self (!dev) may not appear in list, if so gets "removed" later
                }
                else if (String.Compare(device.Name, dev.Name, true) == 0)
                {
                    if (!encounteredSelf)
                    {
                        numAlready++; // will ignore its own entry if exists above this index (assumes unique device instances)
                    }
                    inList = true;
                }
            }
            // No other detector shares the name, so no suffix is needed.
            if (!inList)
            {
                return device.Name;
            }
            // The suffix is one more than the number of same-named detectors listed ahead of this
            // one.
            return string.Format("{0} ({1})", device.Name, numAlready + 1);
        }

        private void ShowConnectedDevices()
        {
            // When the status bar shows the selected device instead, this list is not written.
            if (!_showSelectedDeviceInStatusBar)
            {
                var fontColour = COLOR_INFOTEXT;

                var selectedDeviceItemText = new StringBuilder();
                bool first = true;
                // Joins all connected display names with ", "; with no devices the label text
                // becomes empty.
                foreach (Detector dev in DeviceMgr.Instance.DetectorsWithDevice)
                {
                    if (!first)
                    {
                        selectedDeviceItemText.Append(", ");
                    }
                    selectedDeviceItemText.Append(dev.DisplayName);
                    first = false;
                }

                toolStripSelectedDevice.ForeColor = fontColour;
                toolStripSelectedDevice.Text = selectedDeviceItemText.ToString();
            }
        }

        //convert channel number to keV for the given detector, success is false if the result cannot
        //be computed (no valid calibration)
        private double convertDetectorChToKev(int ch, Detector detector, out bool success)
        {
            // Without a valid calibration the method returns 0 with success false rather than
            // guessing an energy.
            success = false;
            double kev = 0;

            if (detector.EnergyCalibrationValid)
            {
                kev = detector.EnergyCalibration.ToEnergy(ch);
                success = true;
            }
            return kev;
        }

        private double convertChToKevRange(double ch1, double ch2)
        {
            // Without the MultiSpect licence, energy transformation is used whatever the X axis
            // mode is.
            bool transform = XAxisMode == XAxisModeType.Energy || !LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect);

            double kev = 0;

            // The shared display calibration is used only when display transformation is on as
            // well. Otherwise the active gamma spectrum's own calibration applies, and the result
            // stays 0 if the active graph is not gamma.
            if (transform && _transformForDisplay)
            {
                kev = _transformConfig.EnergyCal.ChannelRangeToEnergy(ch1, ch2);
            } else {
                Spectrum spect = null;
                if (ActiveMeasurementGraph is GammaGraph)
                {
                    spect = ((GammaGraph)ActiveMeasurementGraph).Spectrum;
                }
                if (spect != null)
                {
                    kev = spect.energyCalib.ChannelRangeToEnergy(ch1, ch2);
                }
            }

            return kev;
        }

        //convert channel number to keV for display, returns 0 if the result cannot be computed
        private double convertChToKeV(double ch)
        {
            bool success;
            // The success flag is discarded, so callers cannot tell a real 0 keV from a failed
            // conversion.
            return convertChToKeV(ch, out success);
        }

        //convert channel number to keV for display, success is false if the result cannot be computed
        private double convertChToKeV(double ch, out bool success)
        {
            // Same choice of calibration as convertChToKevRange: energy mode, or no MultiSpect
            // licence, together with _transformForDisplay.
            bool transform = XAxisMode == XAxisModeType.Energy || !LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect);

            double kev = 0;

            success = false;
            if (transform && _transformForDisplay)
            {
                kev = _transformConfig.EnergyCal.ToEnergy(ch);
                success = true;
            }
            else
            {
                // Falls back to the active gamma spectrum's calibration; a neutron or dose graph
                // leaves kev at 0 and success false.
                Spectrum spect = null;
                if (ActiveMeasurementGraph is GammaGraph)
                {
                    spect = ((GammaGraph)ActiveMeasurementGraph).Spectrum;
                }
                if (spect != null)
                {
                    kev = spect.energyCalib.ToEnergy(ch);
                    success = true;
                }
            }

            return kev;
        }

        private int convertKeVToCh(double kev)
        {
            bool success;

            var ordinaryUnit = !LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect);
            // Uses the same condition as convertChToKeV, so converting a channel to keV and back
            // uses the same calibration.
            return convertKeVToCh(kev, _transformForDisplay && (ordinaryUnit || XAxisMode == XAxisModeType.Energy), out success);
        }

        private int convertKeVToCh(double kev, bool transformed, out bool success)
        {
            int ch = 0;

            success = false;
            if (transformed)
            {
                // Math.Round uses round-half-to-even by default, so 2.5 becomes 2 and 3.5 becomes
                // 4.
                ch = (int) Math.Round(_transformConfig.EnergyCal.ToChannel(kev));
                success = true;
            }
            else
            {
                Spectrum spect = null;
                if (ActiveMeasurementGraph is GammaGraph)
                {
                    spect = ((GammaGraph)ActiveMeasurementGraph).Spectrum;
                }
                if (spect != null)
                {
                    ch = (int)Math.Round(spect.energyCalib.ToChannel(kev));
                    success = true;
                }
            }

            // Clamp the channel to be within the min/max limits of the axis
            if (ch < spectrumPlot1.XAxis.MinLimit)
            {
                ch = spectrumPlot1.XAxis.MinLimit;
            }
            else if (ch > spectrumPlot1.XAxis.MaxLimit)
            {
                ch = spectrumPlot1.XAxis.MaxLimit;
            }

            return ch;
        }

        private void spectrumAdjustVerticalScale()
        {
            // Update the vertical scale of active graph
            spectrumPlot1.VerticalScaleIndex = spectrumVerticalScaleIndex;
            // With the setting on and a gamma graph active, scaling follows only that graph's
            // trace; otherwise no single trace is passed.
            spectrumPlot1.AutoScaleTrace = AppSettings.Instance.AutoScaleActiveSpectrumOnly
                                            && ActiveMeasurementGraph is GammaGraph
                                           ? ((GammaGraph)ActiveMeasurementGraph).Trace : null;
            spectrumPlot1.AdjustVerticalScale();
        }

        public int GetDetectorChannelFromDisplayChannel(int displayChannel, Detector detector)
        {
            int detectorChannel = 0;
            // Channel mode, or a detector without a valid energy calibration, uses a plain
            // proportional rescale between channel counts.
            if (XAxisMode == XAxisModeType.Channels || !detector.EnergyCalibrationValid)
            {
                //Spectrum at this point is interpolated for display, so we must also interpolate when using a channel calibration
                detectorChannel = (int)Math.Round(((double)displayChannel * DeviceSpectrum.DefaultNumberOfChannels) / NumberOfChannels);
            }
            else
            {
                //Convert display channel to keV, then to detector channel
                double keV = _transformConfig.EnergyCal.ToEnergy(displayChannel);

                // In energy mode the mapping goes through keV: display calibration first, then the
                // detector's own calibration back to a channel.
                detectorChannel = (int)Math.Round(detector.EnergyCalibration.ToChannel(keV));
            }
            return detectorChannel;
        }

        /// <summary>
        /// The inverse of GetDetectorChannelFromDisplayChannel, chosen under the same conditions.
        /// Rounding in each direction means a round trip can be off by one channel.
        /// </summary>
        public int GetDisplayChannelFromDetectorChannel(int detectorChannel, Detector detector)
        {
            int displayChannel = 0;
            if (XAxisMode == XAxisModeType.Channels || !detector.EnergyCalibrationValid)
            {
                //Spectrum at this point is interpolated for display, so we must also interpolate when using a channel calibration
                displayChannel = (int)Math.Round(((double)detectorChannel * NumberOfChannels) / DeviceSpectrum.DefaultNumberOfChannels);
            }
            else
            {
                //Convert detector channel to keV, then to display channel
                double keV = detector.EnergyCalibration.ToEnergy(detectorChannel);

                displayChannel = (int)Math.Round(_transformConfig.EnergyCal.ToChannel(keV));
            }
            return displayChannel;
        }

        #region Shutdown
        private void shutdown()
        {
            Detector devInfo;
            // Every device is stopped before the user is asked about saving, and stays stopped
            // even if the user then cancels.
            for (int index = 0; index < DeviceMgr.Instance.DetectorsWithDevice.Count; index++)
            {
                devInfo = DeviceMgr.Instance.DetectorsWithDevice[index];
                devInfo.Device.Stop(true);
            }

            bool exitOk = true;

            // The prompt appears only when data is unsaved and no other PSpectDialog is open.
            if (UnsavedSpectraCount > 0 && PSpectDialog.PSpectDialogInstance == null)
            {
                // ensure the dialog will be visible
                if (WindowState == FormWindowState.Minimized)
                {
                    // A modal prompt over a minimised window could not be seen, so the window is
                    // restored first.
                    WindowState = FormWindowState.Normal;
                }

                var message = GetUnsavedSpectraNames();
                DialogResult res = PSpectDialog.ShowMessage(this, "The following spectra are currently not saved: " + message + "\r\nSave the data before closing?", "Data Loss Warning", Point.Empty, true);

                switch (res)
                {
                    case DialogResult.Yes:
                        // Only unsaved graphs are written; any single failed save keeps the
                        // application open so the data is not lost.
                        foreach (GammaGraph graph in GammaArray)
                        {
                            if (!graph.Saved)
                            {
                                if (!graph.SaveSpectrumToDB(false, GammaArray, NeutronArray))
                                    exitOk = false;
                            }
                        }

                        foreach (NeutronGraph graph in NeutronArray)
                        {
                            if (!graph.Saved)
                            {
                                if (!graph.SaveMeasurementToDB(false))
                                    exitOk = false;
                            }
                        }
                        break;

                    case DialogResult.No:
                        break;

                    case DialogResult.Cancel:
                        // Cancel keeps the application running with its data in place.
                        exitOk = false;
                        break;
                }


            }

            if (exitOk)
            {
                try
                {
                    // Settings and rate monitors are saved only on the path that actually exits.
                    SaveConfiguration();
                    _rateMonitorMgr.SaveMonitors();
                }
                catch (Exception)
                {
                }

                timerUpdate1.Stop();
                // The update timer is stopped before exit so it does not fire during shutdown.
                Application.Exit();
            }

            // Runs whether or not the application exits, so a cancelled close leaves the keyboard
            // focus on the plot.
            defaultFocus(); //Move focus back to graph scene to allow keyboard input
        }

        /// <summary>
        /// Counts unsaved gamma and neutron measurements; dose graphs are not counted.
        /// </summary>
        private int UnsavedSpectraCount
        {
            get
            {
                var count = 0;
                foreach (GammaGraph graph in GammaArray)
                {
                    if (!graph.Spectrum.saved)
                    {
                        count++;
                    }
                }

                foreach (NeutronGraph graph in NeutronArray)
                {
                    if (!graph.Measurement.Saved)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        private string GetUnsavedSpectraNames()
        {
            var message = string.Empty;
            // The total decides whether names are quoted: with one unsaved item the bare name is
            // used; with more, each is quoted, e.g. "A", "B".
            var count = UnsavedSpectraCount;
            foreach (GammaGraph graph in GammaArray)
            {
                if (!graph.Spectrum.saved)
                {
                    // A separator goes in only before the second and later names, so there is no
                    // leading comma.
                    if (message.Length > 0) 
                    {
                        message += ", ";
                    }

                    var n = graph.Name;
                    if (count > 1)
                    {
                        n = string.Format("\"{0}\"",n);
                    }
                    message += n;
                }
            }

            foreach (NeutronGraph graph in NeutronArray)
            {
                if (!graph.Measurement.Saved)
                {
                    if (message.Length > 0)
                    {
                        message += ", ";
                    }

                    var n = graph.Name;
                    if (count > 1)
                    {
                        n = string.Format("\"{0}\"", n);
                    }
                    message += n;
                }
            }

            return message;
        }

        public void SaveConfiguration()
        {
            // Copies the ribbon's current Quick Access Toolbar items into the settings so they are
            // included in the save.
            AppSettings.Instance.QuickAccessToolbarItems = ribbonBar.QatItemNames;

            AppSettings.Instance.Save();
        }
        #endregion shutdown

        private void defaultFocus()
        {
            // Keyboard handling belongs to the plot, so focus is returned there after dialogs
            // close.
            spectrumPlot1.Focus();// Default focus to the plot panel to allow key press to be read immediately on start.
        }

        #region Exception management

        // Show an exception message naming the module and the method that raised it.
        public static void handleException(String moduleName, Exception e)
        {
            try
            {
                // The message names the module passed in and the method stored in the exception's
                // TargetSite.
                string message = "Exception: " + e.Message + Environment.NewLine + "Module: " + moduleName + Environment.NewLine + "Method: " + e.TargetSite.Name;

                string title = "Unexpected Exception";
                MessageBox.Show(message, title, MessageBoxButtons.OK);
            }
            catch (Exception)
            {
            }
        }
        #endregion Exception management

        #region Graph Operations
        private void createAggregateButton_Click(object sender, EventArgs e)
        {
            // The current date and time in the name keeps sums created at different times apart.
            string name = String.Format("Sum ({0})", DateTime.Now.ToString());
            GammaGraph newGraph = AddGammaSpectrum(name,SpectrumType.Aggregate);
            newGraph.Spectrum.DetermineDetector();
            newGraph.Spectrum.AcquisitionDate = DateTime.Now;
            // The new sum becomes the active graph straight away.
            changeActiveSpectrum(newGraph);

            USBSpect.Controls.GammaThumbnail sgt = GetThumbnail(newGraph) as USBSpect.Controls.GammaThumbnail;
            // The thumbnail is cast with as, so a graph without a GammaThumbnail is skipped.
            if (sgt != null)
                sgt.ShowAggregationInputs(false);
        }
        #endregion Graph Operations

        #region Analysis

        private void UpdateAnalysisToolbar()
        {
            Spectrum spectrum = null;
            if (ActiveMeasurementGraph is GammaGraph)
            {
                spectrum = ((GammaGraph)ActiveMeasurementGraph).Spectrum;
            }

            // An aggregate counts as selected only for a gamma graph; any other active graph
            // leaves both flags false.
            var isAggregateSelected = (spectrum != null) && (spectrum.SpectrumType == SpectrumType.Aggregate);
            var isSpectrumSelected = (spectrum != null) && !isAggregateSelected;

            // Auto-calibration is offered only for a non-aggregate gamma spectrum.
            autoCalibrateButton.Enabled = isSpectrumSelected;

            // Without an active peak analysis the ROI and comment buttons show as not pressed.
            var activePeakAnalysisVisible = ActivePeakAnalysis != null && !ActivePeakAnalysis.HideAllRoi;
            showPeakROIButton.Pressed = activePeakAnalysisVisible;

            var activePeakCommentsVisible = ActivePeakAnalysis != null && !ActivePeakAnalysis.HideAllText;
            showPeakCommentsButton.Pressed = activePeakCommentsVisible;

            // Each toggle button mirrors whether its window is visible, so the buttons stay in
            // step with windows opened or closed elsewhere.
            peakAnalysisNuclidesButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisNuclides);
            peakAnalysisResultsButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisTable);
            peakAnalysisOptionsButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisOptions);
            activityAnalysisOptionsButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisOptions);
            activityAnalysisNuclidesButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisNuclides);
            activityAnalysisResultsButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisTable);
        }

        #endregion Analysis

        #region X axis options

        private void HandleXModeChanged()
        {
            bool f = energyOptionButton.Pressed;
            // A pressed energy button means an energy axis; anything else means channels.
            XAxisMode = f ? XAxisModeType.Energy : XAxisModeType.Channels;
        }

        private void radioButtonXEnergy_Click(object sender, EventArgs e)
        {
            HandleXModeChanged();
        }

        private void xAxisIntervalDropdown_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (xAxisIntervalDropdown.SelectedItem != null)
            {
                // The item's Tag must hold a boxed double, because an unboxing cast needs the
                // exact type.
                EnergyInterval = (double)xAxisIntervalDropdown.SelectedItem.Tag;
            }

            // Only a gamma spectrum carries an energy bin width; other graph types keep just the
            // global interval.
            if (ActiveMeasurementGraph != null && ActiveMeasurementGraph is GammaGraph)
            {
                ((GammaGraph)ActiveMeasurementGraph).Spectrum.EnergyBinWidth = EnergyInterval;
            }

            // Runs even when no item is selected or the graph is not gamma, so the scale is always
            // refreshed.
            HandleEnergyScaleChanged();

        }
        #endregion X axis options

        #region Peak selection

        private void peakAnalysisNuclidesButton_Click(object sender, EventArgs e)
        {
            // Passing the inverse of current visibility makes the button a show/hide toggle; the
            // next two handlers follow the same pattern.
            ShowPeakAnalysisNuclidesForm(!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisNuclides));
        }

        private void peakAnalysisOptionsButton_Click(object sender, EventArgs e)
        {
            ShowPeakAnalysisOptionsForm(!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisOptions));
        }

        private void peakAnalysisResultsButton_Click(object sender, EventArgs e)
        {
            ShowPeakAnalysisTableForm(!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisTable));
        }

        private void spectrumPlot1_PeakTextChanged(object sender, PeakEventArgs e)
        {
            var peak = e.Peak;
            if (peak != null)
            {
                // Events without a peak are ignored.
                HandlePeakTextChanged(peak);
            }
        }

        private void toolStripMenuItemShowText_Click(object sender, EventArgs e)
        {
            if (ActivePeakAnalysis != null)
            {
                // The peak's energy line, cast as MSEnergyLine, selects that peak's display
                // settings in the active analysis; the next three handlers index it the same way.
                ActivePeakAnalysis[_activePeak.EnergyLineAnalysis.EnergyLine as MSEnergyLine].HideText = false;
            }
        }

        private void toolStripMenuItemHideText_Click(object sender, EventArgs e)
        {
            if (ActivePeakAnalysis != null)
            {
                ActivePeakAnalysis[_activePeak.EnergyLineAnalysis.EnergyLine as MSEnergyLine].HideText = true;
            }
        }

        private void toolStripMenuItemShowRoi_Click(object sender, EventArgs e)
        {
            if (ActivePeakAnalysis != null)
            {
                ActivePeakAnalysis[_activePeak.EnergyLineAnalysis.EnergyLine as MSEnergyLine].HideRoi = false;
            }
        }

        private void toolStripMenuItemHideRoi_Click(object sender, EventArgs e)
        {
            if (ActivePeakAnalysis != null)
            {
                ActivePeakAnalysis[_activePeak.EnergyLineAnalysis.EnergyLine as MSEnergyLine].HideRoi = true;
            }
        }

        private void toolStripMenuItemEditPeakText_Click(object sender, EventArgs e)
        {
            if (ActivePeakAnalysis == null)
            {
                return;
            }
            
            var peak = _activePeak;
            var config = ActivePeakAnalysis[peak.EnergyLineAnalysis.EnergyLine as MSEnergyLine];
            // Hidden text is shown first so that the text being edited is visible on the plot.
            if (config.HideText)
            {
                config.HideText = false;
            }

            spectrumPlot1.EditPeakText(peak);
        }


        private void toolStripMenuItemClearROIAdjustments_Click(object sender, EventArgs e)
        {
            if (ActivePeakAnalysis == null)
            {
                return;
            }
            
            var config = ActivePeakAnalysis[_activePeak.EnergyLineAnalysis.EnergyLine as MSEnergyLine];
            // Zeroing both offsets removes the user's ROI start and end adjustments for this peak
            // only.
            config.RoiBeginOffset = 0;
            config.RoiEndOffset = 0;
        }


        #endregion Peak selection

        #region Peak analysis
        private void autoCalibrateButton_Click(object sender, EventArgs e)
        {
            AutoCalibrate();
        }
        #endregion Peak analysis

        #region Optimisation
        private void buttonMultiCal_Click(object sender, EventArgs e)
        {
        }

        public void InitialiseOptimisation()
        {
            // Creates a new optimisation window over all connected devices each time this is
            // called.
            new MultiOptimisation(DeviceMgr.Instance.DetectorsWithDevice).Show(this);
        }
        #endregion Optimisation

        #region Updates Tab

        private void checkForUpdatesButton_Click(object sender, EventArgs e)
        {
            // Marks the check as requested by the user.
            m_updateCheckForced = true;

            // The status label is shown only when CheckForUpdate reports that a check was started.
            if (m_autoUpdateMgr.CheckForUpdate(GetAutoUpdateLicenceVersion(), true))
            {
                updateStatusLabel.Text = "Checking for updates...";
                updateStatusLabel.Visible = true;
            }
        }

        private void enterNewLicenceButton_Click(object sender, EventArgs e)
        {
            using (var dlg = new ActivateLicenceForm())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    MessageBox.Show("You will need to restart MultiSpect in order to use your new licence. Please restart as soon as it is convenient.", "Please Restart MultiSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    // Resets the stored last check time to its earliest possible value and saves
                    // it.
                    Settings.LastCheckTime = DateTime.MinValue;
                    Settings.SaveSettings();
                }
            }
        }

        #endregion Updates Tab

        #region Database config
        private void backupDatabaseButton_Click(object sender, EventArgs e)
        {
            // Opens the folder that holds the database file, not the file itself.
            var location = Path.GetDirectoryName(GetDBFilePath());

            MessageBox.Show(this, 
                            string.Format("To backup the database please exit the software and copy the file '{0}' to a safe place", GetDBFilePath()),
                            "Backup",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);

            // The folder opens after the message box is closed, because MessageBox.Show waits for
            // the user.
            openDatabaseFolder(location);
        }

        private void restoreDatabaseButton_Click(object sender, EventArgs e)
        {
            var location = Path.GetDirectoryName(GetDBFilePath());
            
            MessageBox.Show(this,
                            string.Format("To restore the database please exit the software and copy the replacement database file to '{0}'", GetDBFilePath()),
                            "Backup",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);

            openDatabaseFolder(location);
        }

        private void openDatabaseFolder(string location)
        {
            try
            {
                // Any failure to open the folder is reported to the user instead of being thrown.
                ReportViewer.Open(location);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format("Unable to open the folder '{0}'\n{1}", location, ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void ApplyDefaultPeakAnalysisToDetectors()
        {
            // One database context is used for all graphs and disposed when the loop ends.
            using (var context = SpectDB.DB.CreateContext())
            {
                foreach (GammaGraph graph in _gammaArray)
                {
                    // Only live spectra whose analysis has not been edited pick up the new default
                    if (graph.Spectrum.SpectrumType == SpectrumType.Live && !graph.PeakAnalysisConfig.IsDirty)
                    {
                        // The configured default is looked up for each graph that qualifies.
                        var dbConfig = context.GetAnalysisConfig(AppSettings.Instance.DefaultAnalysisConfig);
                        if (dbConfig != null)
                        {
                            graph.PeakAnalysisConfig = AnalysisConfig.Load(context, dbConfig);
                        }
                        else
                        {
                            // When the named default is not in the database, the built-in default
                            // peak analysis is used instead.
                            graph.PeakAnalysisConfig = AppResources.Resources.GetDefaultPeakAnalysisConfig();
                        }

                        // Only the active graph needs its analysis refreshed, marked dirty and
                        // redrawn, because only it is on the plot.
                        if (graph == ActiveMeasurementGraph)
                        {
                            OnActiveAnalysisChanged(ActiveMeasurementGraph);
                            PeakAnalysisDirty = true;
                            InvalidatePlot();
                        }
                    }
                }
            }
        }

        private void manageDetectorsButton_Click(object sender, EventArgs e)
        {
            var form = new ManageDetectorsForm();
            form.ShowDialog();
        }

        #endregion Database config

        #region File Operations

        private void saveMeasurementAsFileItem_Click(object sender, EventArgs e)
        {
            if (ActiveMeasurementGraph is GammaGraph)
            {
                ((GammaGraph)ActiveMeasurementGraph).SaveSpectrumToDB(true, _gammaArray, _neutronArray);
            }
            else if (ActiveMeasurementGraph is NeutronGraph)
            {
                ((NeutronGraph)ActiveMeasurementGraph).SaveMeasurementToDB(true);
            }
            else if (ActiveMeasurementGraph is DoseGraph)
            {
                ((DoseGraph)ActiveMeasurementGraph).SaveMeasurementToDB(true);
            }
        }
        #endregion File Operations

        #region Activity Analysis

        private void ActivityAnalysis_OnEnableChanged(ActivityAnalysisManager instance, bool isEnabled)
        {

        }

        private void activityAnalysisOptionsButton_Click(object sender, EventArgs e)
        {

            // Each activity analysis button toggles its window, using the same
            // inverse-of-visibility pattern as the peak analysis buttons.
            ActivityAnalysisManager.Instance.ShowOptionsForm(!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisOptions));
        }

        private void activityAnalysisNuclidesButton_Click(object sender, EventArgs e)
        {
            ActivityAnalysisManager.Instance.ShowNuclidesForm(!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisNuclides));
        }

        private void activityAnalysisResultsButton_Click(object sender, EventArgs e)
        {
            ActivityAnalysisManager.Instance.ShowTableForm(!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisTable));
        }

        #endregion Activity Analysis

        #region Spectrum Reports
        private void generateReportButton_Click(object sender, EventArgs e)
        {
            // Reports are only produced for gamma graphs; other active graphs do nothing.
            if (ActiveMeasurementGraph is GammaGraph)
            {
                var spectrum = ((GammaGraph)ActiveMeasurementGraph).Spectrum;
                //collect neutron summaries for live spectra before showing this dialog
                if (spectrum.SpectrumType == SpectrumType.Live)
                {
                    // The list is cleared first so summaries from an earlier report are not added
                    // twice.
                    spectrum.NeutronSummarys.Clear();

                    foreach (NeutronGraph neutronGraph in NeutronArray)
                    {
                        NeutronSummary summary = neutronGraph.CreateSummary();
                        // Neutron graphs that give no summary are left out of the report.
                        if (summary != null)
                        {
                            spectrum.NeutronSummarys.Add(summary);
                        }
                    }
                }

                GenerateReportForm generateReportForm = new GenerateReportForm((GammaGraph)ActiveMeasurementGraph);
                generateReportForm.ShowDialog(this);
            }
        }

        public Image GetActiveSnapshot(int width, int height, bool includeAnalysis)
        {
            // Analysis visibility is changed only for the snapshot and set back to the value saved
            // here.
            var analysisVisible = spectrumPlot1.AnalysisVisible;
            spectrumPlot1.AnalysisVisible = includeAnalysis;
            var image = spectrumPlot1.GetSnapshot(width, height);
            spectrumPlot1.AnalysisVisible = analysisVisible;
            return image;
        }
        #endregion Spectrum Reports

        #region Sigma Options

        private void sigmaConfigurationButton_Click(object sender, EventArgs e)
        {
            // An existing open SigmaConfiguration window is reused, so repeated clicks do not open
            // copies.
            var form = Application.OpenForms.OfType<SigmaConfiguration>().FirstOrDefault() ?? new SigmaConfiguration();
            // With no active graph, ActiveDevice is set to null.
            form.ActiveDevice = ActiveMeasurementGraph?.Detector;
            form.Show(this);
        }
        #endregion Sigma Options

        #region CPG Options

        private void cpgConfigurationButton_Click(object sender, EventArgs e)
        {
            // Reuses an open CPG form in the same way as the sigma handler.
            var form = Application.OpenForms.OfType<CPGOptimizationForm>().FirstOrDefault() ?? new CPGOptimizationForm();
            form.ActiveDevice = ActiveMeasurementGraph?.Detector;
            form.Show(this);
        }
        #endregion CPG Options

        #region LCS Options

        private void lcsConfigurationButton_Click(object sender, EventArgs e)
        {
            // Reuses an open LCS form in the same way as the sigma handler.
            var form = Application.OpenForms.OfType<LCSOptimisationForm>().FirstOrDefault() ?? new LCSOptimisationForm();
            form.ActiveDevice = ActiveMeasurementGraph?.Detector;
            form.Show(this);
        }
        #endregion LCS Options

        #region Main UI
        private void mainTabView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtonAndMenuStates();

            UpdateThumbnailVisibleEnable();

            if (mainTabView.SelectedTab == monitorTabPage)
            {
                // Remembers whether the user was on the tab about to be hidden, so the selection
                // can move to its replacement.
                var onGraph = ribbonBar.SelectedTab == graphRibbonTab;

                // The graph and monitor ribbon tabs are never shown together; each main view shows
                // only its own tab.
                graphRibbonTab.Visible = false;
                monitorRibbonTab.Visible = true;

                if (onGraph)
                    ribbonBar.SelectedTab = monitorRibbonTab;
            }
            else
            {
                var onMonitor = ribbonBar.SelectedTab == monitorRibbonTab;

                graphRibbonTab.Visible = true;
                monitorRibbonTab.Visible = false;

                if (onMonitor)
                    ribbonBar.SelectedTab = graphRibbonTab;
            }
        }

        private void contextMenuSpectrumPlot1_Opening(object sender, CancelEventArgs e)
        {
            // The plot's context menu opens only when a gamma graph is active.
            e.Cancel = !(ActiveMeasurementGraph is GammaGraph);
        }

        private void USBSpectrometer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The database connection is closed once the main window has closed.
            SpectDB.DB.Disconnect();
        }
        #endregion Main UI

        #region Db Config
        private void measurementDBFileItem_Click(object sender, EventArgs e)
        {
            ShowMeasurementDatabase();
        }
        #endregion Db Config

        #region Report Settings
        private void midaReportSettingsButton_Click(object sender, EventArgs e)
        {
            MIDAReportSettingsForm settingsForm = new MIDAReportSettingsForm();
            settingsForm.ShowDialog(this);
        }

        private void generateMIDAReport_Click(object sender, EventArgs e)
        {
            if (ActiveMeasurementGraph is GammaGraph)
            {
                var gammaGraph = (GammaGraph)ActiveMeasurementGraph;
                // Aggregate spectra are rejected before the database check, so they get their own
                // message.
                if (gammaGraph.Spectrum.SpectrumType == SpectrumType.Aggregate)
                {
                    MessageBox.Show(this, "A MIDA report can not be generated for an aggregate spectrum", "Operation not supported", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Only spectra that have been saved to the database can be reported on.
                if (gammaGraph.Spectrum.SpectrumType != SpectrumType.Database)
                {
                    MessageBox.Show(this, "The selected measurement must be saved into the database before a report can be generated.", "Please save the measurement", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                MIDAGenerateReportForm generateReportForm = new MIDAGenerateReportForm(gammaGraph);
                generateReportForm.ShowDialog(this);
            }
        }
        #endregion Report Settings

        #region Main Help
        private void helpDocumentButton_Click(object sender, EventArgs e)
        {
            // The manual is expected next to the executable.
            var helpDocumentPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "User_Manual.pdf");
            try
            {
                ReportViewer.Open(helpDocumentPath);
            }
            catch (System.Exception ex)
            {
                // A failure to open it is both shown to the user and written to the log.
                MessageBox.Show(string.Format("Unable to open help file:\n{0}", ex.Message), "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogFile.Instance.Log(ex);
            }
        }

        private void aboutButton_Click(object sender, EventArgs e)
        {
            // Avoid multiple window in case of rapid double click
            if (AboutBox.AboutBoxInstance == null)
            {
                AboutBox developerDescriptionAbout = new AboutBox();
                // Placed 10 pixels right of and below the main window's top-left corner.
                developerDescriptionAbout.Location = new Point((Location.X) + 10,
                    (Location.Y) + 10);
                developerDescriptionAbout.ShowDialog();
                
                defaultFocus();
            }
        }
        #endregion Main Help

        #region Device Connection/Deprecate USB Icon

        private void energyOptionButton_PressedChanged(object sender, EventArgs e)
        {
            // Changes while the button is hidden or disabled do not change the axis mode.
            if (!energyOptionButton.Visible || !energyOptionButton.Enabled)
                return;

            HandleXModeChanged();
        }

        private void analysisEnergyOptionButton_PressedChanged(object sender, EventArgs e)
        {
            // Copies the analysis tab's state onto energyOptionButton, flipping it only when the
            // two differ, so matching states are left alone.
            if(energyOptionButton.Pressed != analysisEnergyOptionButton.Pressed)
            {
                energyOptionButton.Pressed = !energyOptionButton.Pressed;
            }
        }

        #endregion Device Connection/Deprecate USB Icon
    }
}
