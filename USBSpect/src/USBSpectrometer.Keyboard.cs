/*
 * Part of the main spectrometer form. It switches the active measurement graph and keeps the
 * X-axis scale, main cursor, ROI display and information panels in step with it, and it handles
 * ribbon, menu and context-menu actions for loading, saving, printing, scripts, preferences and
 * detector settings. changeActiveSpectrum stores the new graph in ActiveMeasurementGraph first,
 * because UpdateControls, EnsureValidXAxisMode and UpdateXScaleAndOffset read that shared state
 * together with the shared _transformConfig. setCursorLLDMode turns the main cursor into an LLD
 * marker, which Enter confirms and Escape undoes. The plot's KeyDown moves the cursor with an
 * acceleration tracked in mainCursorKeyDown and cleared in KeyUp, while function keys go through
 * functionKeyTasks.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using Timer = System.Timers.Timer;

namespace USBSpect
{
	/// <summary>
	/// This is the main form for the USBSpect application.
	/// It derives from the C1RibbonForm class so that it has the layout of a ribbon form.
	/// It reacts to the user input from the menu and toolbar buttons.
	/// </summary>
	public partial class USBSpectrometer : C1RibbonForm, ScriptInterfaces.IScriptHost
	{
		#region dataAccess

		/// <summary>
		/// Changing the selected spectrum may cause:
		/// 1. device information panel to update, including time preset
		/// 2. ROI panel to update
		/// Assumes that c1LineChart1 and dataGrid are initialized
		/// </summary>
		/// <param name="selectGraph"></param>
		public void changeActiveSpectrum(IMeasurementGraph selectGraph)
		{
			// Reselecting the current graph only restores focus, and this includes passing null
			// when no graph is active. None of the panel, cursor or plot refreshes below run in
			// that case.
			if (selectGraph == ActiveMeasurementGraph)
			{
				defaultFocus();
				return;
			}

			IMeasurementGraph originalGraph = ActiveMeasurementGraph;
			// The new graph is stored before anything else because UpdateControls, through
			// EnsureValidXAxisMode, reads ActiveMeasurementGraph rather than the parameter.
			// graphGamma is null for a null selection or any graph that is not a GammaGraph, and
			// later steps pass that null on to clear gamma-only panels.
			ActiveMeasurementGraph = selectGraph;
			
			GammaGraph graphGamma = ActiveMeasurementGraph as GammaGraph;

			if (originalGraph != null)
			{
                var tempDetector = originalGraph.Detector;
				// The previous graph's thumbnail is refreshed after ActiveMeasurementGraph has
				// already moved to the new graph.
				UpdateThumbnailVisibleEnable(originalGraph);

				// Switching graphs ends any pending LLD drag. setCursorLLDMode(false) also saves
				// the selected detector's settings to the database.
				if (cursorLLDMode)
				{
					setCursorLLDMode(false);
				}
			}

			if (selectGraph != null)
			{
				// Ensure spectrum is visible
				if (!selectGraph.Visible)
				{
					changeSpectrumVisibility(selectGraph, true);
				}

				UpdateThumbnailVisibleEnable(selectGraph);

                var tempDetector = selectGraph.Detector;

				if (graphGamma != null)
				{
					Spectrum spectrum = graphGamma.Spectrum;

					if (originalGraph is GammaGraph)
					{
						var spectrumPrevious = (originalGraph as GammaGraph).Spectrum;
					}
					
					// Set up transform to match spectrum transform.
					if (!_transformForDisplay)
					{
						_transformConfig.EnergyCal.Copy(graphGamma.Transformation.EnergyCal);  
						_transformConfig.IntervalCount = graphGamma.Transformation.IntervalCount;  
						UpdateXScaleAndOffset();
					}
					else if (EnergyInterval != spectrum.EnergyBinWidth)
					{
						this.EnergyInterval = spectrum.EnergyBinWidth;
						HandleEnergyScaleChanged();
					}
				}

				// Any ROI definition in progress is dropped on a switch. With ROI display on, the
				// overlay moves across: it is shown on the new gamma graph and hidden on the
				// previous one.
				IsDefiningROI = false;
				if (rOIEnable)
				{
					if (graphGamma != null)
						graphGamma.ROIVisible = true;

                    if (originalGraph is GammaGraph)
                        (originalGraph as GammaGraph).ROIVisible = false;
                }

				ConfigurePlot();
				
                // The main cursor follows the new gamma trace, or gets no trace for other graph
                // types. cursorUpdated is reset together with it.
                mainCursor.cursorTrace = graphGamma != null ? graphGamma.Trace : null;
                cursorUpdated = false;
				
				// Activity analysis receives graphGamma, which is null for a non-gamma selection.
				ActivityAnalysisManager.Instance.OnActiveAnalysisChanged(graphGamma);

				// The aggregation-inputs window is only touched when it is already visible. It is
				// handed the new spectrum directly, or null for non-gamma graphs.
				if (WindowMgr.Instance.IsVisible(WindowMgr.WindowID.AggregateInputs))
				{
					// Refresh spectrum list in popup window (don't set dirty flag to avoid 
					// overwriting selected items)
					var selectAggregationInputsForm = WindowMgr.Instance.GetWindow<SelectAggregationInputsForm>(WindowMgr.WindowID.AggregateInputs);
                    selectAggregationInputsForm.ActiveSpectrum = graphGamma != null ? graphGamma.Spectrum : null;
				}
			}
            else
            {
                // With nothing selected, the cursor trace is cleared, activity analysis is
                // switched off and the aggregation-inputs window is hidden, since there is no
                // active spectrum for them to use.
                mainCursor.cursorTrace = null;
                cursorUpdated = false;

                if (ActivityAnalysisManager.Instance.IsAnalysisEnabled)
                    ActivityAnalysisManager.Instance.IsAnalysisEnabled = false;

				if (WindowMgr.Instance.IsVisible(WindowMgr.WindowID.AggregateInputs))
				{
					var selectAggregationInputsForm = WindowMgr.Instance.GetWindow<SelectAggregationInputsForm>(WindowMgr.WindowID.AggregateInputs);
					selectAggregationInputsForm.Hide();
				}
			}
			
			// These common steps run for every real change, including a change to null.
			// UpdateControls must come after the assignment above because it derives the X-axis
			// mode from ActiveMeasurementGraph.
			SetSelectedGammaDevice();

			UpdateControls();
			UpdateButtonAndMenuStates();
			UpdateActiveSpectrumTimeAndCount();

			// Each information panel is handed the new graph. Panels that take only gamma data
			// receive graphGamma, so they get null when a non-gamma graph is selected.
			detectorInformationPanel.MeasurementGraph = selectGraph;
			roiInformationPanel.ActiveSpectrumGraph = graphGamma;
			cursorDataPanel.ActiveSpectrumGraph = graphGamma;
			rateMonitorControl.ActiveMeasurement = ActiveMeasurementGraph;

			// Peak analysis is marked stale and the plot is flagged for redraw; nothing is
			// recomputed here.
			PeakAnalysisDirty = true;

			InvalidatePlot();

			// The thumbnail strip's selection is synced last, and then keyboard focus returns to
			// the default control.
			var thumbnail = GetThumbnail(selectGraph);
			flowLayoutPanelThumbnails.Selected = thumbnail;

			defaultFocus();
		}

		/// <summary>
		/// This overload is used when the X-axis mode has not just changed. Passing false skips the
		/// channels-mode cursor remapping below.
		/// </summary>
		void UpdateXScaleAndOffset()
		{
			UpdateXScaleAndOffset(false);
		}

		void UpdateXScaleAndOffset(bool xAxisModeChanged)
		{
			// Without the MultiSpect feature the energy path is taken, but with a scale of 1.0, so
			// the axis stays in channel units. The cursor's values are read into locals before the
			// plot's scale and range change, so the cursor conversion below uses the values held
			// on entry.
			bool limitedLicense = !LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect);
			double newOffset = 0.0;
			double newScale = 1.0;
			int numChannels = this.NumberOfChannels;
			double mainCursorEnergyLocal = this.mainCursorEnergy;
			bool mainCursorEnergyValidLocal = this.mainCursorEnergyValid;
			int mainCursorIndex = this.MainCursorIndex;

			// In energy mode without a display transform, XScale is the mean energy per interval
			// taken from the calibration, and XOffset is 0. Example: if ToEnergy(1024) returns
			// 3072 with IntervalCount 1024, XScale becomes 3.0. In every other case the offset
			// stays 0 and the scale stays 1.
			if ((XAxisMode == XAxisModeType.Energy) || limitedLicense)
			{
				if (!_transformForDisplay)
				{
					newOffset = 0.0;
					newScale = limitedLicense ? 1.0 :
						_transformConfig.EnergyCal.ToEnergy(_transformConfig.IntervalCount) / (double)_transformConfig.IntervalCount;
				}
			}

			spectrumPlot1.XOffset = newOffset;
			spectrumPlot1.XScale = newScale;
			// The X axis range is always channels 0 to NumberOfChannels - 1, whatever the scale;
			// for example, 0 to 1023 for 1024 channels.
			spectrumPlot1.SetXAxisMaxRange(0, numChannels - 1);

			// In energy mode, or with the limited licence, the cursor is placed by its stored
			// energy, falling back to PlotCentre when no valid energy is held.
			int cursorPos = MainCursorIndex;
			if (limitedLicense || (XAxisMode == XAxisModeType.Energy))
			{
				cursorPos = mainCursorEnergyValidLocal ? convertKeVToCh(mainCursorEnergyLocal) : PlotCentre;
			}
			
			// In channels mode the cursor keeps its index, except right after a mode switch with a
			// transformed display. Then its energy is mapped to a channel, and PlotCentre is used
			// when that mapping reports invalid.
			if (XAxisMode == XAxisModeType.Channels)
			{
				if (xAxisModeChanged && mainCursorEnergyValidLocal && _transformForDisplay)
				{
					bool validLocal;
					int newCursorPos = convertKeVToCh(mainCursorEnergyLocal, false, out validLocal);
					cursorPos = validLocal ? newCursorPos : PlotCentre;
				}
			}
			
			// The cursor index is set before the plot is invalidated, so the new position and the
			// new scale are drawn together.
			this.MainCursorIndex = cursorPos;
			InvalidatePlot();
		}

		private void EnsureValidXAxisMode()
		{
			// Corrects XAxisMode to a mode the active measurement supports, and a missing or
			// non-gamma measurement forces Channels. Both checks read the original XAxisMode
			// rather than the local mode, so at most one correction applies per call. Energy
			// without a valid calibration becomes Channels and stays there even for a NeutronDia
			// spectrum, while Channels with a NeutronDia spectrum becomes Energy.
			Spectrum spectrum = null;

			if (ActiveMeasurementGraph is GammaGraph)
			{
				spectrum = (ActiveMeasurementGraph as GammaGraph).Spectrum;
			}

			// Spectrum may not be gamma
			XAxisModeType mode = XAxisMode;
			if (spectrum == null)
			{
				mode = XAxisModeType.Channels;
			}
			else
			{
				if (XAxisMode == XAxisModeType.Energy)
				{
					if (!spectrum.CalibrationValid)
					{
						mode = XAxisModeType.Channels;
					}
				}

				if (XAxisMode == XAxisModeType.Channels)
				{
					if (spectrum.SpectrumType == SpectrumType.NeutronDia)
					{
						mode = XAxisModeType.Energy;
					}
				}
			}

			XAxisMode = mode;
		}

		#endregion

		/// <summary>
		/// Update control as required by something that just happened (e.g. accumulate spectrum, load spectrum, etc.)
		/// </summary>
		private void UpdateControls()
        {
			// The mode is corrected before the selection control is updated, so the control shows
			// the corrected mode.
			EnsureValidXAxisMode();
			UpdateXAxisModeSelection();
		}

		private void verticalScaleDropdown_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The plot is invalidated only on a real change. The Up and Down keys set
			// spectrumVerticalScaleIndex before SelectedIndex, so if this handler runs from that
			// assignment it finds the two equal and only restores focus.
			if (verticalScaleDropdown.SelectedIndex != spectrumVerticalScaleIndex)
			{
				spectrumVerticalScaleIndex = verticalScaleDropdown.SelectedIndex;
				InvalidatePlot();
			}
			defaultFocus();
		}

		private void verticalScaleDropdown_DropDownClosed(object sender, System.EventArgs e)
		{
			defaultFocus();
		}

        private void loadDBToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowMeasurementDatabase();
        }

		private void ShowMeasurementDatabase()
		{
			// The spectra limit is checked before the dialog opens and again before each selected
			// item. A multi-selection therefore stops as soon as the limit is reached, and the
			// remaining items are skipped. One database context serves all loads and is disposed
			// at the end.
			if (SpectraLimitReached)
			{
				DisplaySpectraLimitReachedMessage();
				return;
			}

			MeasurementLibrary dbDlg = new MeasurementLibrary();
			if (dbDlg.ShowDialog() == DialogResult.OK)
			{
				using(var db = SpectDB.DB.CreateContext())
				{
					foreach (var selectedItem in dbDlg.SelectedItems)
					{
						if (SpectraLimitReached)
						{
							DisplaySpectraLimitReachedMessage();
							return;
						}

						switch (selectedItem.MeasurementType)
						{
							case MeasurementLibrary.MeasurementType.Gamma:
							{
								// A measurement whose DBId is already open is not loaded twice;
								// the open graph is made active instead. The inner break leaves
								// only the foreach, so the check that follows is needed to leave
								// the switch.
								bool alreadyOpen = false;
								foreach (GammaGraph graphArrayItem in _gammaArray)
								{
									if (graphArrayItem.Spectrum.DBId == selectedItem.DBId)
									{
										alreadyOpen = true;
										changeActiveSpectrum(graphArrayItem);
										updateSpectrumObjectsAndDisplay();
										break;
									}
								}

								if (alreadyOpen)
								{
									break;
								}

								SpectDB.DBMeasurement dbMeasurement = db.GetMeasurement(selectedItem.DBId);
								// A DBId that no longer resolves to a measurement is skipped
								// without a message, and the loop moves on to the next selected
								// item.
								if (dbMeasurement == null)
								{
									continue;
								}
								LoadGammaSpectrumFromDB(db, dbMeasurement);
								break;
							}
							case MeasurementLibrary.MeasurementType.Neutron:
							{
								bool alreadyOpen = false;
								foreach (NeutronGraph graphArrayItem in _neutronArray)
								{
									if (graphArrayItem.Measurement.DBId == selectedItem.DBId)
									{
										alreadyOpen = true;
										changeActiveSpectrum(graphArrayItem);
										updateSpectrumObjectsAndDisplay();
										break;
									}
								}

								// Neutron items follow the same rule as gamma items, matching on
								// the measurement's DBId. A missing database record is skipped
								// without a message.
								if (!alreadyOpen)
								{
									var dbMeasurement = db.GetNeutronMeasurement(selectedItem.DBId);
									if (dbMeasurement != null)
									{
										LoadNeutronMeasurementFromDB(db, dbMeasurement);
									}
								}
								break;
							}
						}
					}
				}
			}
		}

		#region File menu callbacks
        // The Save File click event handler.
        private void saveMeasurementFileItem_Click(object sender, EventArgs e)
        {
			// The handler does nothing while its menu item is disabled. The save for each graph
			// type is the same as for the F3 key, and with no active graph nothing is saved.
			if (!saveMeasurementFileItem.Enabled)
			{
				return;
			}

			if (ActiveMeasurementGraph is GammaGraph)
			{
				(ActiveMeasurementGraph as GammaGraph).SaveSpectrumToDB(false, GammaArray, NeutronArray);
			}
			else if (ActiveMeasurementGraph is NeutronGraph)
			{
				(ActiveMeasurementGraph as NeutronGraph).SaveMeasurementToDB(false, null);
			}
			else if (ActiveMeasurementGraph is DoseGraph)
			{
				(ActiveMeasurementGraph as DoseGraph).SaveMeasurementToDB(false, null);
			}
        }

		private void openFileFileItem_Click(object sender, EventArgs e)
		{
			if (SpectraLimitReached)
			{
				DisplaySpectraLimitReachedMessage();
				return;
			}

			// LLD cursor mode is left before any file is loaded.
			if (cursorLLDMode)
			{
				setCursorLLDMode(false);
			}

			var dlg = FileHelper.OpenMeasurementFileDialog();
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				IMeasurementGraph graph = null;
				FileLoadResult fileLoadResult;

				// Files are handled in order. graph keeps only the last one added successfully,
				// and only that graph is made active after the loop, even when the loop stops
				// early at the spectra limit. Example: with three files where the second fails,
				// the second gets an error message and the third's graph becomes active.
				foreach (string fileName in dlg.FileNames)
				{
					if (SpectraLimitReached)
					{
						DisplaySpectraLimitReachedMessage();
						break;
					}

					if (FileHelper.IsGammaFile(fileName))
					{
						try
						{
							Spectrum newSpectrum = FileHelper.LoadGammaFile(fileName, out fileLoadResult);
							if (fileLoadResult == FileLoadResult.Success)
							{
								graph = AddGammaSpectrum(newSpectrum.Name, newSpectrum);
							}
						}
						catch (Exception ex)
						{
							// An exception shows its own message, and continue skips the result
							// check below, so a file never produces two error dialogs.
							MessageBox.Show(this, String.Format("Unable to load file '{0}' - {1}", fileName, ex.Message), "Import Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
							continue;
						}
					}
					else if (FileHelper.IsNeutronFile(fileName))
					{
						try
						{
							NeutronMeasurement newNeutronMeasurement = FileHelper.LoadNeutronFile(fileName, out fileLoadResult);
							if (fileLoadResult == FileLoadResult.Success)
							{
								graph = AddNeutronSpectrum(newNeutronMeasurement.Name, null, newNeutronMeasurement);
							}
						}
						catch (Exception ex)
						{
							MessageBox.Show(this, String.Format("Unable to load file '{0}' - {1}", fileName, ex.Message), "Import Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
							continue;
						}
					}
					else
					{
						// A file recognised as neither gamma nor neutron is reported as
						// WrongFormat through the shared load-error message.
						fileLoadResult = FileLoadResult.WrongFormat;
					}

					if (fileLoadResult != FileLoadResult.Success)
					{
						// A load that returns anything other than Success, and an unknown format,
						// are both reported here; the loop then goes on to the next file.
						string message = FileHelper.GetLoadErrorMessage(fileName, fileLoadResult);
						MessageBox.Show(this, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

				if (graph != null)
				{
					changeActiveSpectrum(graph);
				}
			}
		}

		private void printSettingsFileItem_Click(object sender, EventArgs e)
		{
			printPageSetupSpectrumPlot();
		}

		private void printPreviewFileItem_Click(object sender, EventArgs e)
		{
			printPreviewSpectrumPlot();
		}

		private void printFileItem_Click(object sender, EventArgs e)
		{
			printSpectrumPlot();
		}

		private void scriptFileItem_Click(object sender, EventArgs e)
		{
			// Only one script window is kept. When ScriptForm.ScriptFormInstance is set, the
			// existing window is restored if it is minimised, or focused otherwise, instead of a
			// new one being opened.
			if (ScriptForm.ScriptFormInstance == null)
			{
				ScriptForm ourForm = new ScriptForm(pSpectScriptSource, false, false);
				ourForm.Location = new Point(this.Location.X + WINDOW_XOFFSET, this.Location.Y + WINDOW_YOFFSET);
				scriptFileItem.Pressed = true;
				// The handler unsubscribes itself on close, so the closed form's event no longer
				// references this main form, and it releases the button.
				ourForm.FormClosed += ScriptFormInstance_FormClosed;
				ourForm.Show(this);
			}
			else
			{
				if (ScriptForm.ScriptFormInstance.WindowState == FormWindowState.Minimized)
				{
					ScriptForm.ScriptFormInstance.WindowState = FormWindowState.Normal;
				}
				else
				{
					ScriptForm.ScriptFormInstance.Focus();
				}
			}
			// Pressed is forced on in both branches, so after a click the button shows pressed
			// whenever a script window exists.
			scriptFileItem.Pressed = true;
		}

		private void ScriptFormInstance_FormClosed(object sender, FormClosedEventArgs e)
		{
			((ScriptForm)sender).FormClosed -= ScriptFormInstance_FormClosed;
			scriptFileItem.Pressed = false;
		}

		private void preferencesFileItem_Click(object sender, EventArgs e)
		{
			ShowPreferencesForm();
		}

		private void exitFileItem_Click(object sender, EventArgs e)
		{
			shutdown();
		}
		#endregion

		#region Device settings callbacks

        private void deviceSettingsButton_Click(object sender, EventArgs e)
        {
			// The detector settings window is a single instance obtained from WindowMgr. The
			// button toggles it between hidden and shown, and it is shown as a modeless window
			// owned by this form.
			var dlg = WindowMgr.Instance.GetWindow<DetectorSettingsForm>(WindowMgr.WindowID.DetectorSettings);
			if (dlg.Visible)
			{
				dlg.Hide();
				return;
			}

			dlg.Show(this);
		}

        #endregion

        #region information callbacks

        // Handle a click on the info toolbar button
        private void measurementInformationButton_Click(object sender, EventArgs e)
		{
			// The dialog type follows the active graph's type. With no active graph, dlg stays
			// null and nothing is shown. Each dialog is modal and is placed at an offset from this
			// form.
			Form dlg = null;

			if (ActiveMeasurementGraph is GammaGraph)
			{
				dlg = new SpectrumInformation((ActiveMeasurementGraph as GammaGraph).Spectrum, ActiveSpectrumDevice);
			}
			else if (ActiveMeasurementGraph is NeutronGraph)
			{
				dlg = new NeutronMeasurementInformation((ActiveMeasurementGraph as NeutronGraph).Measurement, ActiveSpectrumDevice);
			}
			else if (ActiveMeasurementGraph is DoseGraph)
			{
				dlg = new DoseMeasurementInformation((ActiveMeasurementGraph as DoseGraph).Measurement, ActiveSpectrumDevice);
			}
			
			if (dlg != null)
			{
				dlg.Location = new Point(this.Location.X + WINDOW_XOFFSET, this.Location.Y + WINDOW_YOFFSET);
				dlg.ShowDialog();
				defaultFocus();
			}
		}

		#endregion

		#region Preferences

		private void ShowPreferencesForm()
		{
			// Only AutoScaleActiveSpectrumOnly is passed in and read back here. On OK the
			// transform parameters are reloaded from AppSettings; on Cancel nothing changes.
			PreferencesForm dlg = new PreferencesForm();
			dlg.AutoScaleActiveSpectrumOnly = AppSettings.Instance.AutoScaleActiveSpectrumOnly; 
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				AppSettings.Instance.AutoScaleActiveSpectrumOnly = dlg.AutoScaleActiveSpectrumOnly; 
				SetTransformationParameters();
			}
		}

		public void SetTransformationParameters()
		{
			// PreferencesForm settings
			_transformConfig.InterpolateIntegersOnly = AppSettings.Instance.InterpolateIntegersOnly;
			_transformConfig.InterpolationSlopeHalfWidth = AppSettings.Instance.InterpolationSlopeHalfWidth;
			_transformConfig.EnergyCal.MakeLinear(0.0, EnergyInterval);
			_transformConfig.IntervalCount = EnergyChannels;
		}

		#endregion

        #region Display updating

        /// <summary>
        /// Force plot to be redrawn, e.g. after a parameter change
        /// e.g. Offset, XAxisMode etc.
        /// </summary>

		public void InvalidatePlot()
		{
			// Only clears displayUpdated and draws nothing, so calling it several times during one
			// update costs nothing extra.
			displayUpdated = false;
		}

        #endregion

        #region USB calls

		public bool HasSelectedDevice
		{
			get {return SelectedDeviceInfo != null;}
		}
		#endregion

		#region CursorLLDMode

		/// <summary>
		/// setCursorLLDMode - this handles turning on and off the LLD cursor mode.
		/// </summary>
		/// <param name="enable"></param>
		public void setCursorLLDMode(bool enable)
		{
			// Enabling needs a selected detector; without one the call returns early, the mode
			// stays off and the detector settings form is not updated. The detector's LLD is first
			// clamped into range: it is raised to DeviceProperties.minLLD and lowered to the
			// maximum below. Example: with minLLD 10, an LLD of 4 becomes 10.
			if (enable)
			{
				if (SelectedDeviceInfo == null)
				{
					return;
				}

				// check and correct LLD
				if (SelectedDeviceInfo.LLD < SelectedDeviceInfo.DeviceProperties.minLLD)
				{
					SelectedDeviceInfo.LLD = (int)SelectedDeviceInfo.DeviceProperties.minLLD;
				}

				// The upper limit is the detector channel that matches display channel XLength -
				// 1, so the LLD line always falls within the plot's channels.
				var maxCh = GetDetectorChannelFromDisplayChannel(mainCursor.XLength - 1, SelectedDeviceInfo);
				if (SelectedDeviceInfo.LLD > maxCh)
				{
					SelectedDeviceInfo.LLD = maxCh;
				}

				cursorLLDMode = true;
				mainCursor.CursorColor = USBSpectrometer.COLOR_LLDCURSORNORMAL;
				mainCursor.EnableLabel = true;
				// The cursor moves to the LLD's display channel. That index is kept in
				// originalLLDValue so that Escape in spectrumPlot1_KeyDown can put the cursor
				// back.
				MainCursorIndex = GetDisplayChannelFromDetectorChannel(SelectedDeviceInfo.LLD, SelectedDeviceInfo);
				originalLLDValue = MainCursorIndex;

				putCursorOnScreen();
				RefreshMainCursor(true);

				writeToStatusBar("LLD: Drag the red LLD line to the desired location. Press Enter to accept or Escape to cancel.", ACTION_STATUSBARMESSAGE_INFO);
			}
			else
			{
				// Leaving the mode, whether through Enter, Escape, a graph switch or opening
				// files, restores the normal cursor, clears the status bar and saves the selected
				// detector's settings.
				cursorLLDMode = false;
				mainCursor.CursorColor = USBSpectrometer.COLOR_CURSORNORMAL;
				mainCursor.EnableLabel = false;

				RefreshMainCursor(true);
				writeToStatusBar("", ACTION_STATUSBARMESSAGE_INFO);

				if (SelectedDeviceInfo != null)
				{
					SelectedDeviceInfo.SaveToDB();
				}
			}

			// Ensure LLD Field is correct
			var detectorSettingsForm = WindowMgr.Instance.GetWindow<DetectorSettingsForm>(WindowMgr.WindowID.DetectorSettings);
			detectorSettingsForm.SetLLDEnabled(enable);
		}

		#endregion

		private void HandleDeviceEnabledRequest(Detector deviceInfo, bool enable)
		{
            // Flips the detector's current Enabled state through EnableDevice, then restores
            // focus.
            EnableDevice(deviceInfo, !deviceInfo.Enabled);
            defaultFocus();
        }

		private void EnableDevice(Detector deviceInfo, bool enable)
		{
            // An acquisition in progress is stopped before a device is enabled. After enabling,
            // the detector's LLD is sent to the device; if SetDetectorLLD returns false an error
            // is shown, but the device stays enabled.
            if (enable && AcquisitionActive())
			{
				StopAcquisition();
			}

			deviceInfo.Enabled = enable;
			if (enable && !SetDetectorLLD(deviceInfo))
			{
				MessageBox.Show("Failed to set LLD on Device. Please check the device is not in use by another program", "LLD not set correctly", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
			// Enable / disable the acquire button
			acquireButton.Enabled = DeviceMgr.Instance.ConnectedDevices.Length != 0;
		}

        private void helpToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            defaultFocus();
        }

        #region Context Menu for the Spectrum Plot

        private void contextMenuSpectrumPlot1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items are matched by their position in contextMenuItemsSpectrumPlot, so that array's
            // order decides each item's action. 0 enables the ROI, 1 starts a new ROI definition,
            // 2 completes one, 3 clears the ROI at the cursor, 4 clears all ROIs, and 5 to 7 zoom
            // in, zoom out and zoom to full scale.
            if (e.ClickedItem == contextMenuItemsSpectrumPlot[0])
            {
                enableROI();
            }
            if (e.ClickedItem == contextMenuItemsSpectrumPlot[1])
            {
                // IsDefiningROI is reset first so that defineROI starts a new definition rather
                // than completing one.
                IsDefiningROI = false;
                defineROI();
            }

            // This item does nothing unless a definition is already in progress.
            if (e.ClickedItem == contextMenuItemsSpectrumPlot[2])
            {
                if (IsDefiningROI) // Second click
                {
                    defineROI();
                }
            }

            if (e.ClickedItem == contextMenuItemsSpectrumPlot[3])
            {
                clearROI(MainCursorIndex);
            }
            if (e.ClickedItem == contextMenuItemsSpectrumPlot[4])
            {
                clearAllROI();
            }
            if (e.ClickedItem == contextMenuItemsSpectrumPlot[5])
            {
                graphZoomIn();
            }
            if (e.ClickedItem == contextMenuItemsSpectrumPlot[6])
            {
                graphZoomOut();
            }
            if (e.ClickedItem == contextMenuItemsSpectrumPlot[7])
            {
                graphFullHorizontalScale();
            }
            defaultFocus();
        }

        #endregion

        // Keyboard Handlers
        #region Keyboard handlers

        private void USBSpectrometer_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key that reaches the form's KeyDown is passed on; functionKeyTasks ignores all
            // keys except F1 to F9 and Escape.
            functionKeyTasks(e.KeyCode);
        }

        /// <summary>
        /// Keydown event handler for SpectrumPlot 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void spectrumPlot1_KeyDown(object sender, KeyEventArgs e)
		{
			// the following statements remove the event handler temporarily
			this.spectrumPlot1.KeyDown -= spectrumPlot1_KeyDown;

            // The handler is detached for its whole run and reattached at the end, so plot KeyDown
            // messages pumped by Application.DoEvents are not handled by a nested call. Every key
            // is marked handled.
            e.Handled = true;
            if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Left || e.KeyCode == Keys.PageUp || e.KeyCode == Keys.PageDown)
            {
                int tickCount = System.Environment.TickCount; // Used to see if arrow key is being held down for
                                                        // longer, and so the key increment is increased.

                // The width of the plot determines how the cursor moves when a key is held down:
                // a quarter, a half and the whole of one percent of the plot width.
                int[] keyIncrements = new int[3];
                // Example: an XRange of 800 gives a plotWidth of 8 and steps of 2, 4 and 8. An
                // XRange under 100 gives 0, which is raised to 1; every step is then 1, because 1
                // / 4 and 1 / 2 round down to 0 and are raised to 1.
                int plotWidth = spectrumPlot1.XRange / 100; // 1% of the total width of the graph.
                if (plotWidth == 0)
                {
                    plotWidth = 1;
                }
                for (int i = 0; i < 3; i++)
                {
                    // Math.Pow(2, 2 - i) gives 4, 2 and 1 for i = 0, 1 and 2, cast to int before
                    // the integer division.
                    keyIncrements[i] = plotWidth / (int)Math.Pow(2, 2 - i);
                    if (keyIncrements[i] == 0)
                    {
                        keyIncrements[i] = 1;
                    }
                }

                switch (e.KeyCode)
                {
                    case Keys.Right:
                        // Left and Right share these fields: mainCursorKeyDown[0] marks a held key
                        // and [1] holds its start tick. The first press moves one channel, and
                        // repeats move 1 until the key has been held longer than
                        // CURSOR_LARGESTEP_WAIT. After one, two and three times that wait, the
                        // step becomes keyIncrements[0], [1] and [2].
                        if (mainCursorKeyDown[0] == 0)	// Key down is false
                        {
                            mainCursorKeyDown[0] = 1;	// Key down is now true
                            mainCursorKeyDown[1] = tickCount;	// save the time at which the key was first pressed

                            // The cursor never passes XLength - 1; a step that would reach or pass
                            // the last channel clamps to it. Example with XLength 1024 and a step
                            // of 8: index 1014 moves to 1022, while 1015 clamps to 1023.
                            // putCursorOnScreen runs only on the unclamped path.
                            if (MainCursorIndex < mainCursor.XLength - 2)
                            {
                                MainCursorIndex += 1;
                                putCursorOnScreen();
                            }
                            else
                            {
                                MainCursorIndex = (int)mainCursor.XLength - 1;
                            }
                        }
                        else
                        {
                            if (tickCount - mainCursorKeyDown[1] > USBSpectrometer.CURSOR_LARGESTEP_WAIT * 3)
                            {
                                if (MainCursorIndex < mainCursor.XLength - (keyIncrements[2] + 1))
                                {
                                    MainCursorIndex += keyIncrements[2];
                                    putCursorOnScreen();
                                }
                                else
                                {
                                    MainCursorIndex = mainCursor.XLength - 1;
                                }
                            }
                            else if (tickCount - mainCursorKeyDown[1] > USBSpectrometer.CURSOR_LARGESTEP_WAIT * 2)
                            {
                                if (MainCursorIndex < mainCursor.XLength - (keyIncrements[1] + 1))
                                {
                                    MainCursorIndex += keyIncrements[1];
                                    putCursorOnScreen();
                                }
                                else
                                {
                                    MainCursorIndex = mainCursor.XLength - 1;
                                }
                            }
                            else if (tickCount - mainCursorKeyDown[1] > USBSpectrometer.CURSOR_LARGESTEP_WAIT)
                            {
                                if (MainCursorIndex < mainCursor.XLength - (keyIncrements[0] + 1))
                                {
                                    MainCursorIndex += keyIncrements[0];
                                    putCursorOnScreen();
                                }
                                else
                                {
                                    MainCursorIndex = mainCursor.XLength - 1;
                                }
                            }
                            else if (MainCursorIndex < mainCursor.XLength - 2)
                            {
                                MainCursorIndex += 1;
                                putCursorOnScreen();
                            }
                            else
                            {
                                MainCursorIndex = (int)mainCursor.XLength - 1;
                            }
                        }
                        RefreshMainCursor(true);
                        break;
                    case Keys.Left:
                        // Left mirrors Right toward 0, and a step greater than or equal to the
                        // index clamps to 0. Example with a step of 8: index 9 moves to 1, while
                        // index 8 clamps to 0.
                        if (mainCursorKeyDown[0] == 0)	// Key down is false
                        {
                            mainCursorKeyDown[0] = 1;	// Key down is now true
                            mainCursorKeyDown[1] = tickCount;	// save the time at which the key was first pressed

                            if (MainCursorIndex > 1)
                            {
                                MainCursorIndex -= 1;
                                putCursorOnScreen();
                            }
                            else
                            {
                                MainCursorIndex = 0;
                            }
                        }
                        else
                        {
                            if (tickCount - mainCursorKeyDown[1] > USBSpectrometer.CURSOR_LARGESTEP_WAIT * 3)
                            {
                                if (MainCursorIndex > keyIncrements[2])
                                {
                                    MainCursorIndex -= keyIncrements[2];
                                    putCursorOnScreen();
                                }
                                else
                                {
                                    MainCursorIndex = 0;
                                }
                            }
                            else if (tickCount - mainCursorKeyDown[1] > USBSpectrometer.CURSOR_LARGESTEP_WAIT * 2)
                            {
                                if (MainCursorIndex > keyIncrements[1])
                                {
                                    MainCursorIndex -= keyIncrements[1];
                                    putCursorOnScreen();
                                }
                                else
                                {
                                    MainCursorIndex = 0;
                                }
                            }
                            else if (tickCount - mainCursorKeyDown[1] > USBSpectrometer.CURSOR_LARGESTEP_WAIT)
                            {
                                if (MainCursorIndex > keyIncrements[0])
                                {
                                    MainCursorIndex -= keyIncrements[0];
                                    putCursorOnScreen();
                                }
                                else
                                {
                                    MainCursorIndex = 0;
                                }
                            }
                            else if (MainCursorIndex > 1)
                            {
                                MainCursorIndex -= 1;
                                putCursorOnScreen();
                            }
                            else
                            {
                                MainCursorIndex = 0;
                            }
                        }
                        RefreshMainCursor(true);
                        break;
					case Keys.PageUp:
                        // Works like the right key, but increments cursor by the set interval
                        if (MainCursorIndex < mainCursor.XLength - (plotWidth + 1))
                        {
                            MainCursorIndex += plotWidth;
                            putCursorOnScreen();
                        }
                        else
                        {
                            MainCursorIndex = mainCursor.XLength - 1;
                        }
                        RefreshMainCursor(true);
                        break;
					case Keys.PageDown:
                        // Works like the left key, but increments cursor by the set interval
                        if (MainCursorIndex > plotWidth)
                        {
                            MainCursorIndex -= plotWidth;
                            putCursorOnScreen();
                        }
                        else
                        {
                            MainCursorIndex = 0;
                        }
                        RefreshMainCursor(true);
                        break;
                }
                // DoEvents lets the plot repaint between repeated key events while this handler is
                // detached.
                Application.DoEvents();
            }
            else // Keys that will not move the cursor
            {
                switch (e.KeyCode)
                {
                    case Keys.ShiftKey:
                        // specialKeysDown[1] is read by the F2 branch of functionKeyTasks. Both
                        // flags are cleared in spectrumPlot1_KeyUp.
                        specialKeysDown[0] = true;
                        break;
                    case Keys.ControlKey:
                        specialKeysDown[1] = true;
                        break;
                    case Keys.Up:
                        // Up and Down step through the vertical scale list. From index 0 either
                        // key jumps to the plot's AutoScaleScaleIndex; otherwise Up moves toward 0
                        // and Down toward the last item, stopping at both ends. The field is set
                        // before SelectedIndex so that the dropdown's change handler, if raised,
                        // sees no change.
                        if (spectrumVerticalScaleIndex == 0)
                        {
							spectrumVerticalScaleIndex = spectrumPlot1.AutoScaleScaleIndex;
							verticalScaleDropdown.SelectedIndex = spectrumVerticalScaleIndex;
							InvalidatePlot();
                        }
                        else
                        {
                            if (spectrumVerticalScaleIndex > 0)
                            {
                                spectrumVerticalScaleIndex--;
								verticalScaleDropdown.SelectedIndex = spectrumVerticalScaleIndex;
								InvalidatePlot();
                            }
                        }
                        break;
                    case Keys.Down:
                        if (spectrumVerticalScaleIndex == 0)
                        {
							spectrumVerticalScaleIndex = spectrumPlot1.AutoScaleScaleIndex;
							verticalScaleDropdown.SelectedIndex = spectrumVerticalScaleIndex;
							InvalidatePlot();
                        }
                        else
                        {
							if (spectrumVerticalScaleIndex < verticalScaleDropdown.Items.Count - 1)
                            {
                                spectrumVerticalScaleIndex++;
								verticalScaleDropdown.SelectedIndex = spectrumVerticalScaleIndex;
								InvalidatePlot();
                            }
                        }
                        break;
                    case Keys.Return: // Save the current cursor lld location as the LLD.
                        // Enter only leaves LLD mode, and setCursorLLDMode(false) then saves the
                        // detector's settings.
                        if (cursorLLDMode)
                        {
                            setCursorLLDMode(false);
                        }
                        break;
                    case Keys.Escape:	// Cancel LLD change
                        // The cursor first returns to originalLLDValue and the readout is
                        // refreshed; then the mode is left, which also saves the detector's
                        // settings.
                        if (cursorLLDMode)
                        {
                            MainCursorIndex = originalLLDValue;
                            updateCursorDataDisplay();
                            setCursorLLDMode(false);
                        }
                        break;
                    default:
                        // Function keys reach functionKeyTasks once, through the form's KeyDown
                        // (KeyPreview), whichever control has the focus.
                        break;
                }
                Application.DoEvents();
            }

            //the following statements restore the event handler
            this.spectrumPlot1.KeyDown += spectrumPlot1_KeyDown;
		}

		private void functionKeyTasks(Keys keycode)
		{
	        // Runs for every key that reaches the form's KeyDown. F4 to F9 and the Escape cancel
	        // apply only when a GammaGraph is active. F1 and F3 work with any graph type, and F3
	        // does nothing when no graph is active.
	        switch (keycode)
			{
				//Start and Stop acquisition
				case Keys.F1:
					// F1 toggles acquisition according to AcquisitionActive.
					if (AcquisitionActive())
					{
						StopAcquisition();
					}
					else
					{
						StartAcquisition();
					}
					break;

				// Clear Spectrum
				case Keys.F2:
					// Ctrl held (specialKeysDown[1]) or an already saved measurement goes to
					// clearSpectrum(true); only an unsaved measurement with Ctrl up goes to
					// clearSpectrum(false). Nothing is cleared when no measurement graph is active.
					if (ActiveMeasurementGraph == null)
					{
						break;
					}
					if (!ActiveMeasurementGraph.Saved && !specialKeysDown[1])
					{
						clearSpectrum(false);
					}
					else
					{
						clearSpectrum(true);
					}
					break;

				// Save spectrum
				case Keys.F3:
					// F3 runs the same save for each graph type as the ribbon's save item.
					if (ActiveMeasurementGraph is GammaGraph)
					{
						(ActiveMeasurementGraph as GammaGraph).SaveSpectrumToDB(false, GammaArray, NeutronArray);
					}
					else if (ActiveMeasurementGraph is NeutronGraph)
					{
						(ActiveMeasurementGraph as NeutronGraph).SaveMeasurementToDB(false, null);
					}
					else if (ActiveMeasurementGraph is DoseGraph)
					{
						(ActiveMeasurementGraph as DoseGraph).SaveMeasurementToDB(false, null);
					}
					break;

				// Zoom in, zoom out and zoom to full scale
				case Keys.F4:
					if (ActiveMeasurementGraph is GammaGraph)
					{
						graphZoomIn();
					}
					break;
				case Keys.F5:
					if (ActiveMeasurementGraph is GammaGraph)
					{
						graphZoomOut();
					}
					break;
				case Keys.F6:
					if (ActiveMeasurementGraph is GammaGraph)
					{
						graphFullHorizontalScale();
					}
					break;

				// Enable and define ROI
				case Keys.F7:
					if (ActiveMeasurementGraph is GammaGraph)
					{
						enableROI();
					}
					break;
				case Keys.F8:
					if (ActiveMeasurementGraph is GammaGraph)
					{
						defineROI();
					}
					break;
				case Keys.F9:
					if (ActiveMeasurementGraph is GammaGraph)
					{
						// Clears the ROI at the current cursor index.
						clearROI(MainCursorIndex);
					}
					break;

				// Handle second keypress if ROI Define marker is active.
				case Keys.Escape:
					if (ActiveMeasurementGraph is GammaGraph)
					{
						// Escape here cancels only an ROI definition in progress; cancelling an
						// LLD change with Escape is handled in spectrumPlot1_KeyDown.
						IsDefiningROI = false; // Cancel define ROI
					}
					break;
			}
		}

		// Clear the keyboard data stored when a key is released
		private void spectrumPlot1_KeyUp(object sender, KeyEventArgs e)
		{
			// Releasing either Left or Right clears the shared hold flag, so the next press of
			// either arrow starts again with single-channel steps. PageUp and PageDown keep no
			// hold state.
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
					mainCursorKeyDown[0] = 0;
					break;
				case Keys.ShiftKey:
					specialKeysDown[0] = false;
					break;
				case Keys.ControlKey:
					specialKeysDown[1] = false;
					break;

			}
		}

        #endregion

		/// <summary>
		/// Temporarily handle keydown when measurement time control has 
		/// focus.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void numericUpDownTimePreset_KeyDown(object sender, KeyEventArgs e)
		{
		    // Keeps shortcut keys from being swallowed by the time-preset box. Escape drops the
		    // key and moves focus without validating. Enter and F1 to F12 call Validate first, so
		    // the typed value is validated before focus moves.
		    switch (e.KeyCode)
			{
				case Keys.Escape:
					e.SuppressKeyPress = true;

				// Restore keyboard events so shortcuts work
					defaultFocus();

					break;

				case Keys.Return:
				case Keys.F1:
				case Keys.F2:
				case Keys.F3:
				case Keys.F4:
				case Keys.F5:
				case Keys.F6:
				case Keys.F7:
				case Keys.F8:
				case Keys.F9:
				case Keys.F10:
				case Keys.F11:
				case Keys.F12:
					((NumericUpDown)sender).Validate();
					e.SuppressKeyPress = true;
					// Restore keyboard events so shortcuts work
					defaultFocus();
					break;
			}
        }
	}
}
