/*
 * Drives the ribbon commands of the spectrometer window. It greys out licence-restricted groups
 * and starts and stops acquisition on every enabled detector, including a counted series of repeat
 * acquisitions. It also recomputes which buttons and menu items are usable, and handles clearing,
 * closing, zooming, region-of-interest marking, visibility and axis changes on the active
 * measurement graph. Most actions read ActiveMeasurementGraph and the gamma, neutron and dose
 * graph arrays, then redraw through InvalidatePlot and return keyboard focus through defaultFocus.
 * Repeat state lives in _repeatAcquisitionsEnabled and _repeatAcquisitionsRemaining, which
 * StartAcquisition sets and StopAcquisition resets, and defining an ROI takes two calls, tracked
 * by IsDefiningROI and _currentROIStartChannel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ScriptInterfaces;

namespace USBSpect
{
    partial class USBSpectrometer
    {
        /// <summary>
        /// Permanently disable a ribbon tab and all of its controls.
        /// </summary>
        /// <remarks>
        /// Triggered when a licence restricts a feature from being used.
        /// </remarks>
        private void PermanentlyDisableTabPanel(C1.Win.C1Ribbon.RibbonGroup grp, string tooltipMessage)
        {
            // Build the overlay image that will be placed on each control
            var imgOverlay = Properties.Resources.Premium;

            // Loop over each control and disable it
            grp.Enabled = false;
            // The group itself is disabled, but every item still gets the tooltip, and items with
            // a large image get a faded copy with the overlay, so the restriction is both visible
            // and explained.
            foreach (C1.Win.C1Ribbon.RibbonItem itm in grp.Items)
            {
                itm.ToolTip = tooltipMessage;
                if (itm.LargeImage != null)
                {
                    // The existing image
                    var imgTarget = itm.LargeImage;
                    
                    // Create an overlay
                    var imgTargetGreyed = new System.Drawing.Bitmap(imgTarget.Width, imgTarget.Height);
                    // The drawing goes into a new bitmap of the same size, and the item is pointed
                    // at that copy afterwards, so the original image object is not drawn on.
                    using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(imgTargetGreyed))
                    {
                        // SourceOver blends the faded icon and then the overlay onto the
                        // transparent new bitmap instead of replacing its pixels.
                        gr.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                        gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

                        var imgAttribute = new System.Drawing.Imaging.ImageAttributes();
                        // A new ColorMatrix is the identity matrix, so setting only Matrix33 keeps
                        // every colour and scales alpha to 0.2, drawing the original icon at one
                        // fifth of its opacity.
                        var imgMatrix = new System.Drawing.Imaging.ColorMatrix()
                        {
                            Matrix33 = 0.2F
                        };
                        imgAttribute.SetColorMatrix(imgMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
                        // The source and destination rectangles are the same size, so the icon is
                        // copied unscaled and only its alpha changes.
                        gr.DrawImage(imgTarget, new System.Drawing.Rectangle(0, 0, imgTargetGreyed.Width, imgTargetGreyed.Height), 0, 0, imgTarget.Width, imgTarget.Height, System.Drawing.GraphicsUnit.Pixel, imgAttribute);

                        // The overlay is scaled to 70% of its own size and centred on the target.
                        // For example, a 32 by 32 icon with a 32 by 32 overlay gives a 22.4 by
                        // 22.4 overlay placed at x = y = 16 − 11.2 = 4.8. An overlay larger than
                        // the target gets negative offsets and is clipped at the edges.
                        float overlayWidth = imgOverlay.Width * 0.7F;
                        float overlayHeight = imgOverlay.Height * 0.7F;

                        float x = imgTargetGreyed.Width / 2F - overlayWidth / 2;
                        float y = imgTargetGreyed.Height / 2F - overlayHeight / 2;
                        gr.DrawImage(imgOverlay, x, y, overlayWidth, overlayHeight);
                    }

                    // Only LargeImage is replaced; small images keep their original appearance.
                    itm.LargeImage = imgTargetGreyed;
                }
            }
        }

        /// <summary>
        /// Disable any controls that are not licenced.
        /// </summary>
        /// <remarks>
        /// Check MultiSpect first, then Analysis and then MultiSpect premium.
        /// </remarks>
        private void EnableFeatureBasedControls()
        {
            // All four features are read up front, and each check below acts on its own, so a
            // missing licence disables only its own groups whatever the other features are.
            bool ms = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect);
            bool ms_analysis = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.Analysis);
            bool ms_premium = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpectPremium);
            bool ms_edf = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpectEDF);

            // Disabling here is one-way: nothing in this method re-enables a group when its
            // feature is present.
            if (ms == false)
            {
                string tmessage = "MultiSpect Licence Required";
                this.PermanentlyDisableTabPanel(displayModeTabPanel, tmessage);
                this.PermanentlyDisableTabPanel(analysisDisplayModeTabPanel, tmessage);
                this.PermanentlyDisableTabPanel(aggregateTabPanel, tmessage);
            }

            if (ms_analysis == false)
            {
                string tmessage = "MultiSpect Analysis Licence Required";
                this.PermanentlyDisableTabPanel(nuclidesPanel, tmessage);
                this.PermanentlyDisableTabPanel(peakAnalysisTabPanel, tmessage);
            }

            if (ms_premium == false)
            {
                string tmessage = "MultiSpect Premium Licence Required";
                this.PermanentlyDisableTabPanel(activityAnalysisTabPanel, tmessage);
                this.PermanentlyDisableTabPanel(setupActivityAnalysisTabPanel, tmessage);
            }

            // The EDF feature controls visibility rather than enablement, so the report tab is
            // hidden entirely without it and shown with it.
            midaReportTabPanel.Visible = ms_edf;
            
            // The button for entering a new licence is shown for every application type except
            // MultiSpect.
            enterNewLicenceButton.Visible = ProgramInformation.ApplicationType != ProgramInformation.AppType.MultiSpect;
        }

        private void UpdateXAxisModeSelection()
        {
            // Energy mode needs per-channel energies, so both energy option buttons are enabled
            // only when the active graph is a gamma graph whose spectrum exists, is not Integral
            // and has a valid calibration. A neutron graph, a dose graph or no graph all disable
            // them.
            Spectrum spect = null;
            if (this.ActiveMeasurementGraph is GammaGraph)
            {
                spect = (this.ActiveMeasurementGraph as GammaGraph).Spectrum;
            }

            bool ok = true;
            if (spect == null)
            {
                ok = false;
            }
            else if (spect.SpectrumType == SpectrumType.Integral)
            {
                ok = false;
            }
            else if (spect.CalibrationValid == false)
            {
                ok = false;
            }

            this.energyOptionButton.Enabled = ok;
            this.analysisEnergyOptionButton.Enabled = ok;
        }

        #region Plot

        private void UpdateXPlotRange()
        {
            // The combined range is rounded to whole numbers for the plot. For example, −1.4 to
            // 3071.6 becomes −1 to 3072; Math.Round defaults to banker's rounding, so 2.5 becomes
            // 2.
            double min, max;
            this.GetPlotXRange(out min, out max);
            this.spectrumPlot1.SetXAxisRangeAndMaxRange((int)Math.Round(min), (int)Math.Round(max));
        }

        private void GetPlotXRange(out double min, out double max)
        {
            // Both bounds start at 0, so the range always includes 0. The minimum can only move
            // below zero, through a negative ZeroEnergy, and the maximum only above it. If no
            // graph qualifies, the result is 0 to 0.
            min = 0;
            max = 0;

            // A graph contributes only if it is visible and, when AutoScaleActiveSpectrumOnly is
            // set, is the active graph. In energy mode it also needs a valid calibration, so
            // uncalibrated spectra are skipped rather than adding channel numbers to an energy
            // axis.
            foreach (GammaGraph g in GammaArray)
            {
                Spectrum spect = g.Spectrum;
                if (g.Visible)
                {
                    if (AppSettings.Instance.AutoScaleActiveSpectrumOnly == false || g == this.ActiveMeasurementGraph)
                    {
                        if (XAxisMode == XAxisModeType.Channel
                            || spect.CalibrationValid == true)
                        {
                            double specMin = 0;
                            double specMax = 0;
                            if (XAxisMode == XAxisModeType.Channel)
                            {
                                // In channel mode a spectrum spans 0 to spectrumSize. In energy
                                // mode it spans ZeroEnergy to the energy of channel spectrumSize;
                                // for example, a 1024-channel spectrum with a linear calibration
                                // of 3 per channel and zero offset gives 0 to 3072.
                                specMax = spect.spectrumSize;
                            }
                            else
                            {
                                specMin = spect.energyCalib.ZeroEnergy;
                                specMax = spect.energyCalib.ToEnergy(spect.spectrumSize);
                            }

                            if (specMin < min)
                            {
                                min = specMin;
                            }
                            if (specMax > max)
                            {
                                max = specMax;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Acquisition
        public void StartAcquisition()
        {
            // Starting does nothing while any acquisition is running; StopAcquisition handles the
            // stop.
            if (AcquisitionActive())
                return;

            // When the window is shown and the Acquire button is disabled, the request is dropped
            // so that a second trigger cannot start acquisition again; focus is still reset.
            if (acquireButton.Enabled == false && this.Visible == true)
            {
                //This prevents double triggering of Acquire
                defaultFocus();
                return;
            }

            // With no enabled detectors nothing is started. With the MultiSpect feature the
            // message points to the thumbnail Enable/Disable buttons; otherwise it asks for a
            // detector to be attached.
            if (SelectedDevices.Length == 0)
            {
                // No devices were selected so notify the user.
                if (LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect))
                {
                    System.Windows.Forms.MessageBox.Show(
                        "No devices are enabled. Please enable one or more devices by clicking the 'Enable/Disable' button in the top left corner of each thumbnail.",
                        "No Devices Enabled",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(
                        "No devices are enabled. Please attach a detector.",
                        "No Devices Enabled",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);                    
                }
                return;
            }

            // Limits are rounded away from zero and written back to the controls, so the devices
            // and the display use the same whole value. For example, 2.5 becomes 3, and 0.4
            // becomes 0, which means no limit.
            int realTimeLimit = (int)Math.Round(realTimeNumeric.Value, MidpointRounding.AwayFromZero);
            int liveTimeLimit = (int)Math.Round(liveTimeNumeric.Value, MidpointRounding.AwayFromZero);

            realTimeNumeric.Value = realTimeLimit;
            liveTimeNumeric.Value = liveTimeLimit;

            // Repeat setup runs only when no repeat series is active. Calls made while a series is
            // active skip the validation and the clearing prompt and keep the stored remaining
            // count.
            if (!_repeatAcquisitionsEnabled)
            {
                // This is the first start press so we need to decide if we are going to start
                // a number of repeated acquisitions

                if ((int)repeatsNumeric.Value > 1)
                {
                    // They are doing repeats we need to check they have a time limit set.
                    if (realTimeLimit <= 0 && liveTimeLimit <= 0)
                    {
                        // No time limit so can't do a repeat acquisition
                        System.Windows.Forms.MessageBox.Show("A live time or real time limit must be set in order to perform a set of repeat acquisitions.", "Real/Live time limit required", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        this.ribbonBar.SelectedTab = this.acquisitionRibbonTab; // switch to acquisition if we're not already there to show the error
                        return;
                    }

                    // A series also needs a save name in repeatsPrefixText, and whitespace alone
                    // is rejected.
                    if (string.IsNullOrWhiteSpace(repeatsPrefixText.Text))
                    {
                        // No save prefix so can't save the results!
                        System.Windows.Forms.MessageBox.Show("A save name is required in order to perform repeat acquisitions.", "Missing save name", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        this.ribbonBar.SelectedTab = this.acquisitionRibbonTab; // switch to acquisition if we're not already there to show the error
                        return;
                    }

                    // When clearing before repeats is checked, every enabled detector's graph is
                    // cleared with the force flag. The data-loss prompt appears at most once, at
                    // the first unsaved graph, and Cancel there returns before any device is
                    // started.
                    if (clearRepeatsCheck.Checked)
                    {
                        Boolean showedWarning = false;

                        foreach (var dev in this.SelectedDevices)
                        {
                            var graph = GetDeviceGraph(dev);

                            if (!showedWarning && !graph.Saved)
                            {
                                if (MessageBox.Show("All unsaved data on enabled devices will be lost. Continue?",
                                    "Unsaved changes will be lost",
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                                {
                                    return;
                                }

                                showedWarning = true;
                            }

                            clearSpectrum(graph, true);
                        }
                    }

                    // The remaining count starts at the full number of repeats, and
                    // UpdateAcquisitionRepeatsDisplay derives the displayed acquisition number
                    // from it.
                    _repeatAcquisitionsRemaining = (int)repeatsNumeric.Value;
                    _repeatAcquisitionsEnabled = true;
                }
                else
                {
                    // Just the single acquisition
                    _repeatAcquisitionsRemaining = 0;
                }
            }

            // The completion map is rebuilt for this start. Only devices whose Start call succeeds
            // get an entry, set to false, so devices that failed to start are absent from it.
            _detectorCompleteCallbackComplete.Clear();

            // Start each enabled device and set live/real/preset time
            foreach (Detector det in this.SelectedDevices)
            {
                var graph = GetDeviceGraph(det);
                
                // Each graph is marked unsaved because new counts are about to arrive. The
                // measurement date is stamped only while the measurement is still empty, so
                // resuming an acquisition keeps its original date.
                if (graph is GammaGraph)
                {
                    Spectrum spect = (graph as GammaGraph).Spectrum;

                    if (spect != null)
                    {
                        spect.saved = false;
                        if (spect.HasData == false)
                            spect.Date = DateTime.Now;
                    }
                }
                else if (graph is NeutronGraph)
                {
                    var measurement = (graph as NeutronGraph).Measurement;

                    if (measurement != null)
                    {
                        measurement.Saved = false;
                        // Neutron graphs count as empty when they have zero measured counts, and
                        // dose graphs when they have zero accumulated dose.
                        if (measurement.MeasuredCounts == 0)
                        {
                            measurement.Date = DateTime.Now;
                        }
                    }
                }
                else if (graph is DoseGraph)
                {
                    var measurement = (graph as DoseGraph).Measurement;

                    if (measurement != null)
                    {
                        measurement.Saved = false;
                        if (measurement.AccumulatedDose == 0)
                        {
                            measurement.Date = DateTime.Now;
                        }
                    }
                }

                int realDeviceLive = 0;
                // Device limits are absolute: the limit is multiplied by COUNTRATE_INTERVAL and
                // added to the time the device has already accumulated. For example, a device at
                // real time 500 with a limit of 10 is started with 500 + 10 × COUNTRATE_INTERVAL.
                // A limit of 0 passes 0 to Start.
                if (realTimeLimit != 0)
                {
                    realDeviceLive = (int)det.Device.RealTime + (realTimeLimit * COUNTRATE_INTERVAL);
                }

                int liveDeviceLive = 0;
                if (liveTimeLimit != 0)
                {
                    liveDeviceLive = (int)det.Device.LiveTime + (liveTimeLimit * COUNTRATE_INTERVAL);
                }

                // Start's boolean result decides whether the device is tracked in the completion
                // map.
                if (det.Device.Start(realDeviceLive, liveDeviceLive) == true)
                {
                    _detectorCompleteCallbackComplete[det] = false;
                }
            }

            // Buttons are refreshed only after every device has been started, so Acquire turns
            // into Stop and the time and repeat inputs lock.
            this.UpdateButtonAndMenuStates();

            defaultFocus();
        }
        
        public void StopAcquisition()
        {
            // The same disabled-button guard as in StartAcquisition applies, so a stop request is
            // dropped while the visible window has Acquire disabled.
            if (acquireButton.Enabled == false && this.Visible == true)
            {
                defaultFocus();
                return;
            }

            // Resetting the repeat fields ends the series, so the next StartAcquisition is treated
            // as a first press and validates the repeat settings again.
            _repeatAcquisitionsEnabled = false;
            _repeatAcquisitionsRemaining = 0;

            {
                
                // Only enabled detectors that are currently acquiring are told to stop.
                foreach (Detector det in SelectedDevices)
                {
                    if (det.Device.IsAcquiring)
                    {
                        det.Device.Stop(false);
                    }
                }
            }
            this.UpdateButtonAndMenuStates();
            defaultFocus();
        }

        /// <summary>
        /// Update button and menu states
        /// </summary>
        /// <remarks>This is usually done during device callback handling</remarks>
        private void UpdateButtonAndMenuStates()
        {
            // hasSpectrumData is true only while acquiring with an enabled active detector; below,
            // it locks the detector settings window.
            bool acquiring = AcquisitionActive();
            bool hasGraph = this.ActiveMeasurementGraph != null;
            bool hasDevice = HasSelectedDevice;
            bool hasSpectrumData = acquiring && this.ActiveSpectrumDevice != null && this.ActiveSpectrumDevice.Enabled == true;

            // detectorDataLoaded becomes true if any gamma, neutron or dose graph belongs to a
            // detector. The later arrays are scanned only when the earlier ones found none.
            bool detectorDataLoaded = false;
            foreach (GammaGraph g in GammaArray)
            {
                if (g.IsDetectorSpectrum)
                {
                    detectorDataLoaded = true;
                    break;
                }
            }

            if (!detectorDataLoaded)
            {
                foreach (NeutronGraph g in NeutronArray)
                {
                    if (g.IsDetectorSpectrum)
                    {
                        detectorDataLoaded = true;
                        break;
                    }
                }
            }

            if (!detectorDataLoaded)
            {
                foreach (DoseGraph g in DoseArray)
                {
                    if (g.IsDetectorSpectrum)
                    {
                        detectorDataLoaded = true;
                        break;
                    }
                }
            }

            // The plot buttons depend on the spectra tab being selected, so their state is only
            // current after a call made once the tab has changed.
            bool maintab_spectra_active = this.mainTabView.SelectedTab == this.spectraTabPage; // set when the user selects the spectra tab

            clearAllButton.Enabled = (detectorDataLoaded && maintab_spectra_active);

            // The ROI and zoom buttons also require a gamma graph. ROI start and end are mutually
            // exclusive through IsDefiningROI, and reset uses the same condition as zoom out,
            // since both only apply when zoomed in.
            roiShowHideButton.Enabled = (this.ActiveMeasurementGraph is GammaGraph && maintab_spectra_active);
            this.roiSubtractBackgroundButton.Enabled = (this.ActiveMeasurementGraph is GammaGraph && maintab_spectra_active);

            roiStartButton.Enabled = (this.ActiveMeasurementGraph is GammaGraph && maintab_spectra_active && this.IsDefiningROI == false);
            roiEndButton.Enabled = (this.ActiveMeasurementGraph is GammaGraph && maintab_spectra_active && this.IsDefiningROI == true);
            roiClearButton.Enabled = (this.ActiveMeasurementGraph is GammaGraph && maintab_spectra_active);
            zoomInButton.Enabled = (this.ActiveMeasurementGraph is GammaGraph && maintab_spectra_active && spectrumPlot1.AtMaxXZoom == false);
            zoomOutButton.Enabled = (this.ActiveMeasurementGraph is GammaGraph && maintab_spectra_active && spectrumPlot1.AtMinXZoom == false);
            zoomResetButton.Enabled = (this.ActiveMeasurementGraph is GammaGraph && maintab_spectra_active && spectrumPlot1.AtMinXZoom == false);

            // The auto-calibrate button is hidden in every state.
            autoCalibrateButton.Visible = false;

            exitFileItem.Enabled = !acquiring;

            // The active-graph dropdowns are locked during acquisition and also whenever they have
            // no items.
            activeGammaDropdown.Enabled = (!acquiring && this.activeGammaDropdown.Items.Count != 0);
            activeNeutronDropdown.Enabled = (!acquiring && this.activeNeutronDropdown.Items.Count != 0);
            activeDoseDropdown.Enabled = (!acquiring && this.activeDoseDropdown.Items.Count != 0);

            measurementInformationButton.Enabled = (hasGraph && !acquiring);
            energyCalibrationButton.Enabled = (this.ActiveMeasurementGraph is GammaGraph);

            UpdateThumbnailsAcquiring(acquiring);

            this.realTimeNumeric.Enabled = !acquiring;
            this.liveTimeNumeric.Enabled = !acquiring;
            this.repeatsNumeric.Enabled = !acquiring;
            // The save prefix and the clear option only matter for a repeat series, so they are
            // enabled only when more than one repeat is requested.
            this.repeatsPrefixText.Enabled = !acquiring && repeatsNumeric.Value > 1;
            this.clearRepeatsCheck.Enabled = !acquiring && repeatsNumeric.Value > 1;

            // Acquire doubles as Stop: its text, tooltip and both images follow the acquiring
            // flag.
            acquireButton.Text = acquiring ? "Stop" : "Acquire";
            acquireButton.ToolTip = acquiring ? "Stop acquisition (F1)" : "Start acquisition on all enabled devices (F1)";
            acquireButton.LargeImage = acquiring ? Properties.Resources.AcquisitionStop32 : Properties.Resources.AcquisitionStart32;
            acquireButton.SmallImage = acquiring ? Properties.Resources.AcquisitionStop : Properties.Resources.AcquisitionStart;

            deviceSettingsButton.Enabled = hasGraph;

            managedDetectorsFileItem.Enabled = !acquiring;
            backupDatabaseFileItem.Enabled = !acquiring;
            restoreDatabaseFileItem.Enabled = !acquiring;

            // The detector settings window is adjusted only when it is already open.
            if (WindowMgr.Instance.IsVisible(WindowMgr.WindowID.DetectorSettings))
            {
                var dsForm = WindowMgr.Instance.GetWindow<DetectorSettingsForm>(WindowMgr.WindowID.DetectorSettings);
                dsForm.Enabled = hasDevice && !hasSpectrumData;
            }

            generateStandardReportButton.Enabled = (this.ActiveMeasurementGraph is GammaGraph && !acquiring);
            midaGenerateReportButton.Enabled = (this.ActiveMeasurementGraph is GammaGraph && !acquiring);

            // Dose graphs are never saved from here. Because savable includes the null test, Saved
            // is read only when a graph exists; Save needs unsaved changes, while Save As only
            // needs a savable graph.
            bool savable = this.ActiveMeasurementGraph != null &&
                           !(this.ActiveMeasurementGraph is DoseGraph) &&
                           !acquiring;
            saveMeasurementFileItem.Enabled = savable && !this.ActiveMeasurementGraph.Saved;
            saveMeasurementAsFileItem.Enabled = savable;

            enableAllDetectorsToolButton.Enabled = !acquiring;
            closeAllFilesToolButton.Enabled = !acquiring;

            createMonitorButton.Enabled = (this.ActiveSpectrumDevice != null);

            // The analysis toolbar and the repeat status label are refreshed last, once all the
            // states above are set.
            UpdateAnalysisToolbar();
            UpdateAcquisitionRepeatsDisplay();
        }

        private void UpdateAcquisitionRepeatsDisplay()
        {
            // The status label is shown only while an acquisition is running within a repeat
            // series.
            if (AcquisitionActive() && _repeatAcquisitionsEnabled)
            {
                // The displayed number is total minus remaining plus one; for example, with 5
                // repeats and 3 remaining it reads "Acquisition 3 of 5".
                int acquisitionsTotal = (int)repeatsNumeric.Value;

                repeatAcquisitionStatusLabel.ForeColor = COLOR_INFOTEXT;
                repeatAcquisitionStatusLabel.Text = string.Format("Acquisition {0} of {1}", acquisitionsTotal - _repeatAcquisitionsRemaining + 1, acquisitionsTotal);
                repeatAcquisitionStatusLabel.Visible = true;
            }
            else
            {
                repeatAcquisitionStatusLabel.Visible = false;
            }
        }
        #endregion

        #region Device/Spectrum Control
        //******************************
        // Device and Spectrum Interface
        //******************************
        /// <summary>Returns a the integral multiple of preset that is greater than value</summary>
        private int getNextIntegralMultiple(int value, int preset)
        {
            // The result is the smallest multiple of preset strictly above value. For example,
            // value 25 with preset 10 gives 2 × 10 + 10 = 30, and an exact multiple such as 20
            // also gives 30. Values below preset return preset itself, and a preset of 0 or less
            // is returned unchanged.
            if (preset <= 0) return preset;
            if (value < preset) return preset;
            return (value / preset) * preset + preset;
        }

        public Detector ActiveSpectrumDevice
        {
            get
            {
                // The result is null when there is no active graph; otherwise it is that graph's
                // Detector, which can itself be null.
                Detector det = null;
                if (this.ActiveMeasurementGraph != null)
                {
                    det = this.ActiveMeasurementGraph.Detector;
                }
                return det;
            }
        }

        /// <summary>
        /// Return the list of detectors that are enabled.
        /// </summary>
        private Detector[] SelectedDevices
        {
            get
            {
                // A new array is built on each read, in DetectorsWithDevice order, holding only
                // enabled detectors; an empty array means nothing is enabled.
                List<Detector> dets = new List<Detector>();
                foreach (Detector det in DeviceMgr.Instance.DetectorsWithDevice)
                {
                    if (det.Enabled)
                    {
                        dets.Add(det);
                    }
                }

                return dets.ToArray();
            }
        }

        /// <summary>
        /// When the user clicks on the 'clear' button clear the currently active spectrum (spectrum tab) or list (other pages)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearAllButton_Click(object sender, EventArgs e)
        {
            // The handler does nothing while the button is disabled, matching the state last set
            // for it.
            if (!clearAllButton.Enabled)
                return;

            // One confirmation covers every graph. Each detector graph is then cleared with the
            // force flag so no per-graph prompt follows, and graphs not tied to a detector are
            // left alone.
            if (MessageBox.Show(this, "This will erase all measurements associated with an attached detector. All unsaved data will be lost.\nContinue?",
                "Erase All Confirmation",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            foreach (var graph in this._gammaArray)
            {
                if (graph.IsDetectorSpectrum)
                {
                    clearSpectrum(graph, true);
                }
            }

            foreach (var graph in this.NeutronArray)
            {
                if (graph.IsDetectorSpectrum)
                {
                    clearSpectrum(graph, true);
                }
            }

            foreach (var graph in this.DoseArray)
            {
                if (graph.IsDetectorSpectrum)
                {
                    clearSpectrum(graph, true);
                }
            }
        }

        ///<summary>clears the currently active spectrum union clearAll key is pressed</summary>
        public void clearSpectrum(bool forceclear)
        {
            // The active graph can be cleared this way only while the clear button is enabled,
            // which UpdateButtonAndMenuStates ties to loaded detector data and the spectra tab.
            if (!clearAllButton.Enabled)
            {
                this.defaultFocus();
                return;
            }
            clearSpectrum(this.ActiveMeasurementGraph, forceclear);
        }

        public void clearSpectrum(IMeasurementGraph graph, bool forceclear)
        {
            // A forced clear never prompts. An unforced clear prompts only for an unsaved graph,
            // and holding Shift skips that prompt too.
            bool clear = forceclear;
            if (!(forceclear))
            {
                if (!graph.Saved && !specialKeysDown[(int)SpecialKey.Shift])
                {
                    string querymessage = "The measurement has unsaved data which will be lost if the measurement is cleared.\r\nClear the measurement?";
                    string caption = "Data Loss Warning";
                    clear = (MessageBox.Show(this, querymessage, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK);
                }
                else
                {
                    clear = true;
                }
            }
            if (clear)
            {
                // The clear button is disabled for the duration of the clear, so the overload that
                // checks it rejects a second clear midway; it is enabled again at the end.
                clearAllButton.Enabled = false;

                // Stops acquisition on this detector (device)
                Detector det = graph.Detector;
                // The device is cleared before the measurement. A graph without a detector or
                // device only has its measurement cleared.
                if (det != null)
                {
                    det.Device?.Clear();
                }

                if (graph is GammaGraph)
                {
                    Spectrum spect = (graph as GammaGraph).Spectrum;

                    // The emptied measurement is marked saved because nothing is left to lose, so
                    // the unsaved-data prompt above does not fire for it.
                    spect.saved = true;
                    spect.ClearSpectrum();
                }
                else if (graph is NeutronGraph)
                {
                    var measurement = (graph as NeutronGraph).Measurement;

                    measurement.Saved = true;
                    measurement.Clear();
                }
                else if (graph is DoseGraph)
                {
                    var measurement = (graph as DoseGraph).Measurement;

                    measurement.Saved = true;
                    measurement.Clear();
                }

                // Peak analysis and, when enabled, activity analysis are flagged, so results from
                // the cleared data are marked stale.
                UpdateActiveSpectrumTimeAndCount();
                this.PeakAnalysisDirty = true;

                if (ActivityAnalysisManager.Instance.IsAnalysisEnabled)
                {
                    ActivityAnalysisManager.Instance.Invalidated = true;
                }

                InvalidatePlot();
                clearAllButton.Enabled = true;
            }
            defaultFocus();
        }

        /// <summary>
        /// Remove a spectrum from the array, but first if the spectrum is changed prompt to save it.
        /// </summary>
        /// <param name="spectrumGraph">The spectrum that is in some way changed by a user and needs to be removed.</param>
        /// <param name="force">True if any dialog box should force the user to make a choice; False if a dialog should allow a
        /// user to cancel.</param>
        public void CloseGammaSpectrum(GammaGraph spectrumGraph, bool force = false)
        {
            // Check whether this is in GammaArray because adjusting the enabled status of the displayed device
            // should not cause the detector measurement to become unsaved.
            if (!spectrumGraph.IsDetectorSpectrum && spectrumGraph.RequiresSave == true)
            {
                // With force, the Cancel choice is removed, so the user must answer Yes or No.
                MessageBoxButtons buttons = MessageBoxButtons.YesNoCancel;
                if (force)
                {
                    buttons = MessageBoxButtons.YesNo;
                }

                var dialogResult = MessageBox.Show(string.Format("The measurement '{0}' has changed. Would you like to save your changes?", spectrumGraph.Name), "Save Changes?", buttons, MessageBoxIcon.Warning);

                // No removes the graph without saving, Cancel keeps it open, and Yes saves first.
                // If the save throws, the error is shown and the graph stays open.
                switch (dialogResult)
                {
                    case DialogResult.No:
                        //User does not want to save
                        break;
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        try
                        {
                            spectrumGraph.SaveSpectrumToDB(false, _gammaArray, _neutronArray);
                        }

                        catch (Exception exc)
                        {
                            MessageBox.Show(string.Format("An unexpected error occured while saving to the database - {0}", exc.Message));
                            return;
                        }
                        break;
                }
            }

            // Removal is reached for detector graphs, for graphs not needing a save, after No, and
            // after a successful save.
            RemoveGammaSpectrum(spectrumGraph);
        }
        #endregion

        #region Spectrum View Toolbar
        //*************************
        // Spectrum View Toolbar
        //*************************


        private void zoomInButton_Click(object sender, EventArgs e)
        {
            // Click handlers also require the button and the graph tab to be visible; the public
            // zoom methods check only the button's Enabled state.
            if (this.zoomInButton.Visible == false || this.zoomInButton.Enabled == false ||
                this.graphRibbonTab.Visible == false)
            {
                return;
            }

            graphZoomIn();
        }

        public void graphZoomIn()
        {
            if (this.zoomInButton.Enabled == false)
            {
                this.defaultFocus();
                return;
            }

            // XZoomIn, centred on the main cursor, returns true only when the zoom changed, and
            // only then do zoom out and reset become available. Zoom in is disabled once the
            // maximum is reached, even if this call changed nothing.
            if (spectrumPlot1.XZoomIn(MainCursorIndex) == true)
            {
                updateHorzScaleDataDisplay();
                InvalidatePlot();
                this.zoomOutButton.Enabled = true;
                this.zoomResetButton.Enabled = true;
            }

            if (spectrumPlot1.AtMaxXZoom == true)
            {
                this.zoomInButton.Enabled = false;
            }

            defaultFocus();
        }

        private void zoomOutButton_Click(object sender, EventArgs e)
        {
            if (this.zoomOutButton.Visible == false || this.zoomOutButton.Enabled == false ||
                this.graphRibbonTab.Visible == false)
            {
                return;
            }

            graphZoomOut();
        }

        public void graphZoomOut()
        {
            if (this.zoomOutButton.Enabled == false)
            {
                this.defaultFocus();
                return;
            }

            // Zoom out always refreshes the scale display and the plot. At the minimum zoom, both
            // zoom out and reset are disabled, and zoom in is re-enabled whenever the plot is not
            // at maximum zoom.
            spectrumPlot1.XZoomOut(MainCursorIndex);
            if (spectrumPlot1.AtMinXZoom == true)
            {
                this.zoomOutButton.Enabled = false;
                this.zoomResetButton.Enabled = false;
            }
            updateHorzScaleDataDisplay();
            InvalidatePlot();
            this.zoomInButton.Enabled = (!spectrumPlot1.AtMaxXZoom);

            this.defaultFocus();
        }

        private void zoomResetButton_Click(object sender, EventArgs e)
        {
            if (this.zoomResetButton.Visible == false || this.zoomResetButton.Enabled == false ||
                this.graphRibbonTab.Visible == false)
            {
                return;
            }

            graphFullHorizontalScale();
        }

        public void graphFullHorizontalScale()
        {
            if (this.zoomResetButton.Enabled == false)
            {
                this.defaultFocus();
                return;
            }
            // Resetting restores the full range, which is the minimum zoom, so reset and zoom out
            // are disabled and zoom in is enabled without querying the plot.
            spectrumPlot1.SetXAxisToMaxRange();
            updateHorzScaleDataDisplay();
            InvalidatePlot();
            this.zoomResetButton.Enabled = false;
            this.zoomOutButton.Enabled = false;
            this.zoomInButton.Enabled = true;

            this.defaultFocus();
        }


        private void roiStartOrEndButton_Click(object sender, EventArgs e)
        {
            // ROI marking applies only to a gamma graph on the spectra tab; the same button serves
            // for both start and end.
            if (!(this.ActiveMeasurementGraph is GammaGraph) ||
                this.mainTabView.SelectedTab != this.spectraTabPage)
            {
                return;
            }

            defineROI();
        }

        public void defineROI()
        {
            GammaGraph spectrumGraph = this.ActiveMeasurementGraph as GammaGraph;
            if (spectrumGraph == null)
                return;            

            // The second call closes the ROI. The stored start and the cursor are put in order, so
            // start 120 with cursor 80 gives 80 to 120. The range is then clamped to the mask, so
            // a cursor at 5000 on a 4096-entry mask ends at 4095.
            if (IsDefiningROI == true)
            {
                // setting end of ROI
                int start, end;
                if (MainCursorIndex > _currentROIStartChannel)
                {
                    start = _currentROIStartChannel;
                    end = MainCursorIndex;
                }
                else
                {
                    start = MainCursorIndex;
                    end = _currentROIStartChannel;
                }

                if (start < 0)
                {
                    start = 0;
                }
                if (end > (spectrumGraph.MaskROI.Length - 1))
                {
                    end = spectrumGraph.MaskROI.Length - 1;
                }

                spectrumGraph.MaskROI.SetROI(start, end, true);

                // Clearing IsDefiningROI sends the next call back to the start step.
                IsDefiningROI = false;
                InvalidatePlot();
                updateDisplay();
            }
            else
            {
                // setting start of ROI - enabling ROI also
                enableROI(true);
                // The first call turns ROI display on. If the cursor already lies in a marked
                // entry, clearROI is called at the cursor before the new start is recorded.
                if (spectrumGraph.MaskROI[MainCursorIndex] == true)
                {
                    // ROI Start is inside ROI so clear the ROI first
                    clearROI(MainCursorIndex);
                }
                // The start channel is held in _currentROIStartChannel until the second call.
                _currentROIStartChannel = MainCursorIndex;
                IsDefiningROI = true;
            }
            defaultFocus();
        }

        private void roiClearButton_Click(object sender, EventArgs e)
        {            
            if (this.roiClearButton.Visible == false || this.roiClearButton.Enabled == false ||
                this.graphRibbonTab.Visible == false)
            {
                return;
            }

            clearROI(MainCursorIndex);
        }

        public void clearROI(int xindex)
        {
            GammaGraph spectrumGraph = this.ActiveMeasurementGraph as GammaGraph;
            if (spectrumGraph == null)
                return;

            // An in-progress definition is abandoned and its stored start reset to 0 before the
            // index is passed to MaskROI.ClearRoi.
            if (IsDefiningROI == true)
            {
                _currentROIStartChannel = 0;
                IsDefiningROI = false;
            }

            spectrumGraph.MaskROI.ClearRoi(xindex);

            InvalidatePlot();
            updateDisplay();
            defaultFocus();
        }

        public void clearAllROI()
        {
            // An in-progress definition is cancelled in every case. The whole mask is cleared and
            // redrawn only for a gamma graph, and focus is reset either way.
            if (IsDefiningROI == true)
            {
                IsDefiningROI = false;
            }

            if (this.ActiveMeasurementGraph is GammaGraph)
            {
                (this.ActiveMeasurementGraph as GammaGraph).MaskROI.Clear();

                InvalidatePlot();
                updateDisplay();
            }
            
            defaultFocus();
        }

        private void roiShowHideButton_Click(object sender, EventArgs e)
        {
            if (this.roiShowHideButton.Visible == false || this.roiShowHideButton.Enabled == false ||
                this.graphRibbonTab.Visible == false)
            {
                return;
            }

            // The button's current Pressed state is passed straight to enableROI.
            enableROI(this.roiShowHideButton.Pressed);
        }



        private void roiSubtractBackgroundButton_PressedChanged(object sender, EventArgs e)
        {
            // Changing the background subtraction button only redraws the plot.
            InvalidatePlot();
        }



        /*Shows / Hides the ROI*/
        public void enableROI()
        {
            // ROI display is toggled by inverting the show/hide button's pressed state.
            enableROI(!roiShowHideButton.Pressed);
        }

        public void enableROI(bool enable)
        {
            if (this.ActiveMeasurementGraph is GammaGraph)
            {
                // Non-gamma graphs leave rOIEnable, ROIVisible and the button unchanged, and only
                // focus is reset. For gamma graphs the button is set to match, which keeps it in
                // step when this is called from code rather than a click.
                rOIEnable = enable;

                (this.ActiveMeasurementGraph as GammaGraph).ROIVisible = enable;

                InvalidatePlot();
                this.roiShowHideButton.Pressed = enable;
            }

            this.defaultFocus();
        }
        #endregion

        #region Display Mode
        //*************************
        // Display Mode
        //*************************
        void UpdateSpectrumVisibility(IMeasurementGraph measurementGraph)
        {
            // The graph's own Visible flag is passed, so the only change this can cause is forcing
            // a hidden active graph back to visible; every other graph is already in the requested
            // state.
            changeSpectrumVisibility(measurementGraph, measurementGraph.Visible);
        }

        private void changeSpectrumVisibility(IMeasurementGraph measurementGraph, bool visible)
        {
            //Don't hide the active spectrum - not for now.
            if (measurementGraph == this.ActiveMeasurementGraph)
            {
                visible = true;
            }

            // Nothing happens unless the state actually changes. Rate monitor visibility follows
            // only for graphs with a detector, and only while the monitor manager is enabled.
            if (measurementGraph.Visible != visible)
            {
                SetSpectrumVisible(measurementGraph, visible);

                // Save the state for the next time the device plots, configure the thumbnail visiblity and redraw
                InvalidatePlot();
                defaultFocus();

                if (measurementGraph.Detector != null && _rateMonitorMgr.Enabled)
                {
                    _rateMonitorMgr.SetVisible(measurementGraph.Detector, visible);
                }
            }
        }

        #endregion

        #region Data Display
        //*************************
        // Data/Config. Display
        //*************************
        private void HandleEnergyScaleChanged()
        {
            // The energy axis is rebuilt: the shared _transformConfig and every gamma graph's
            // transformation get a linear calibration from 0 and EnergyInterval over
            // EnergyChannels intervals, so all graphs use the same energy binning.
            this.spectrumPlot1.PlotInvalid = true;
            _transformConfig.EnergyCal.MakeLinear(0, this.EnergyInterval);
            _transformConfig.IntervalCount = EnergyChannels;
            // The active peak analysis, when there is one, takes the new interval and full scale.
            if (this.ActivePeakAnalysis != null)
            {
                this.ActivePeakAnalysis.EnergyInterval = EnergyInterval;
                this.ActivePeakAnalysis.EnergyRange = EnergyFullScale;
            }

            foreach (GammaGraph g in this.GammaArray)
            {
                // Integral spectra are resized to EnergyChannels; other spectra keep their own
                // size, and only their transformation changes.
                if (g.Spectrum.SpectrumType == SpectrumType.Integral)
                {
                    g.Spectrum.spectrumSize = EnergyChannels;
                }
                g.Transformation.IntervalCount = EnergyChannels;
                g.Transformation.EnergyCal.MakeLinear(0, this.EnergyInterval);
            }

            // Peak results from the old scale are flagged stale before the axis scale and offset
            // are updated and the plot is redrawn.
            this.PeakAnalysisDirty = true;

            UpdateXScaleAndOffset();
            InvalidatePlot();
        }
        #endregion

        #region View
        public void toggleLinLog()
        {
            // The axis type swaps between Linear and Log; any other type is left as it is.
            switch (DisplayedAxisType)
            {
                case AxisType.Linear:
                    DisplayedAxisType = AxisType.Log;
                    break;
                case AxisType.Log:
                    DisplayedAxisType = AxisType.Linear;
                    break;
                default:
                    //Invalid Plot Type
                    break;
            }
        }
        #endregion

        #region Exit
        /// <summary>
        /// Shut down the application.
        /// </summary>
        private void buttonExit_Click(object sender, EventArgs e)
        {
            // All shutdown work is done by shutdown.
            this.shutdown();
        }
        #endregion
    }
}
