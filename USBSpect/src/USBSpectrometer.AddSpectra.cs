/*
 * Handles the main form's analysis-configuration ribbon actions and the creation, activation and
 * removal of gamma and dose measurement graphs. Edits to the active peak analysis config set
 * PeakAnalysisDirty. The favourites drop-downs are rebuilt each time they open, with a default
 * button followed by the stored favourites sorted by name. Picking a favourite clones it into the
 * active graph's config once the user confirms. AddGammaSpectrum and AddDoseSpectrum return the
 * existing graph when given a measurement already shown; otherwise they build a graph with a new
 * ID, wire its thumbnail events and make it active if it is the only spectrum.
 * ActiveMeasurementGraph is the shared state that the Active...Analysis properties, the plot
 * repaint hook and the detector settings window all follow.
 */
using C1.Win.C1Chart;
using C1.Win.C1Ribbon;
using ScriptInterfaces;
using Spect.DotNet;
using SpectDB;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using USBSpect;
using USBSpect.Controls;

namespace USBSpect
{
	public partial class USBSpectrometer : C1RibbonForm, IScriptHost
	{
		/// <summary>
		/// General config changes recompute the FWHM multiplier before raising the dirty flag; the
		/// energy-line and radiation-source handlers below only raise the flag.
		/// </summary>
		private void _analysisConfig_Changed(object sender, EventArgs e)
		{
			// Need to recalc fwhm multiplier
			RecalcFwhmMultiplier();

			PeakAnalysisDirty = true;
		}

		private void _analysisConfig_EnergyLineChanged(object sender, EnergyLineConfigChangedEventArgs e)
		{
			PeakAnalysisDirty = true;
		}

		private void _analysisConfig_RadiationSourceChanged(object sender, RadiationSourceConfigChangedEventArgs e)
		{

			PeakAnalysisDirty = true;
		}

		/// <summary>
		/// Keeps the ROI and comment toggle buttons in step with the active config's hide flags;
		/// with no gamma graph active, both buttons show unpressed.
		/// </summary>
		private void _analysisConfig_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			showPeakROIButton.Pressed = ActivePeakAnalysis != null ? !ActivePeakAnalysis.HideAllRoi : false;
			showPeakCommentsButton.Pressed = ActivePeakAnalysis != null ? !ActivePeakAnalysis.HideAllText : false;
			PeakAnalysisDirty = true;
		}

		/// <summary>
		/// Rebuilds the menu on every open. Items added on earlier opens are tagged with an
		/// AnalysisConfig and sit at the front, so removing index 0 while its tag matches strips
		/// them and stops at the first fixed item. The default button then goes at index 0 and the
		/// favourites at 1 onward in name order. Example: favourites "Zn" and "Am" give default,
		/// Am, Zn, then the fixed items.
		/// </summary>
		private void peakAnalysisFavouritesDropDown_DropDownOpening(object sender, EventArgs e)
		{
			RibbonMenu menu = sender as RibbonMenu;

			// remove existing items
			while (menu.Items[0].Tag is AnalysisConfig)
				menu.Items.RemoveAt(0);

			// bellevex default button
			RibbonButton item = new RibbonButton("(Bellevex default)");
			item.SmallImage = Properties.Resources.Favourite;
			// The default button is tagged with an AnalysisConfig too, so the click handler
			// accepts it and the next open removes it along with the favourites.
			item.Tag = AppResources.Resources.GetDefaultPeakAnalysisConfig();
			item.Click += peakAnalysisMenuItem_Clicked;
			menu.Items.Insert(0, item);

			// attach the item for applying favourites
			List<RibbonButton> buttons = new List<RibbonButton>();

			foreach (var i in RadiationSourceDB.Instance.FavouriteAnalysisConfigs)
			{
				item = new RibbonButton(i.Value.DisplayName);
				item.SmallImage = Properties.Resources.Favourite;
				item.Tag = i.Value;
				item.Click += peakAnalysisMenuItem_Clicked;
				buttons.Add(item);
			}

			// string.CompareTo compares using the current culture, so ordering follows culture
			// rules rather than raw character codes.
			buttons.Sort((x,y) => { return x.Text.CompareTo(y.Text); });

			// Inserting from index 1 keeps the default button first; each insert pushes the fixed
			// items further down.
			int pos = 1;
			foreach (var i in buttons)
				menu.Items.Insert(pos++, i);
		}

		/// <summary>
		/// Returns without effect when no gamma graph is active or the clicked button is not tagged
		/// with an AnalysisConfig. After the user confirms, the favourite overwrites the active
		/// config, and the nuclides window reloads its radiation sources so it lists the new set.
		/// </summary>
		private void peakAnalysisMenuItem_Clicked(object sender, EventArgs e)
		{
			RibbonButton f = sender as RibbonButton;
			if (ActivePeakAnalysis == null)
				return;

			AnalysisConfig cfg = f.Tag as AnalysisConfig;

			if (cfg == null)
				return;

			// Grab the confirmation from the user
			if (MessageBox.Show("Applying a different analysis configuration will result in your current configuration being lost. Would you like to apply the new configuration?", "Apply favourite config?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
				return;

			// The graph's config is updated in place through CloneFavourite; the graph's
			// PeakAnalysisConfig reference is not reassigned here.
			ActivePeakAnalysis.CloneFavourite(cfg);			

			WindowMgr.Instance.GetWindow<PeakAnalysisNuclidesForm>(WindowMgr.WindowID.PeakAnalysisNuclides).UpdateRadiationSources();
		}

		/// <summary>
		/// Stores the active peak config as a favourite under the entered name and renames it to
		/// match; cancelling, or having no active gamma graph, changes nothing.
		/// </summary>
		private void peakAnalysisFavouritesSaveAsFavouriteButton_Click(object sender, EventArgs e)
		{
			if (ActivePeakAnalysis == null)
				return;

			FavouriteConfigNameForm dlg = new FavouriteConfigNameForm();

			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				ActivePeakAnalysis.MakeFavourite(dlg.ConfigName);
				ActivePeakAnalysis.DisplayName = dlg.ConfigName;
			}
		}

		/// <summary>
		/// The organiser can change the default-config setting. The value is read before the modal
		/// dialog and compared afterwards, so detectors are updated only when the default really
		/// changed.
		/// </summary>
		private void peakAnalysisOrganiseFavouritesButton_Click(object sender, EventArgs e)
		{
			AnalysisConfigFavourites dlg = new AnalysisConfigFavourites();

			long currentDefault = AppSettings.Instance.DefaultAnalysisConfig;

			dlg.ShowDialog();

			if (currentDefault != AppSettings.Instance.DefaultAnalysisConfig)
				USBSpectrometerInstance.ApplyDefaultPeakAnalysisToDetectors();
		}

		/// <summary>
		/// Same rebuild scheme as the peak favourites menu, keyed on ActivityAnalysisConfig tags;
		/// the default button carries a freshly constructed ActivityAnalysisConfig rather than one
		/// from app resources.
		/// </summary>
		private void activityAnalysisFavouritesDropDown_DropDownOpening(object sender, EventArgs e)
		{
			RibbonMenu menu = sender as RibbonMenu;

			// remove existing items
			while (menu.Items[0].Tag is ActivityAnalysisConfig)
				menu.Items.RemoveAt(0);

			// bellevex default button
			RibbonButton item = new RibbonButton("(Bellevex default)");
			item.SmallImage = Properties.Resources.Favourite;
			item.Tag = new ActivityAnalysisConfig();
			item.Click += activityAnalysisMenuItem_Clicked;
			menu.Items.Insert(0, item);

			// attach the item for applying favourites
			List<RibbonButton> buttons = new List<RibbonButton>();

			foreach (var i in RadiationSourceDB.Instance.FavouriteActivityAnalysisConfigs)
			{
				item = new RibbonButton(i.Value.DisplayName);
				item.SmallImage = Properties.Resources.Favourite;
				item.Tag = i.Value;
				item.Click += activityAnalysisMenuItem_Clicked;
				buttons.Add(item);
			}

			buttons.Sort((x, y) => { return x.Text.CompareTo(y.Text); });

			int pos = 1;
			foreach (var i in buttons)
				menu.Items.Insert(pos++, i);
		}

		/// <summary>
		/// Mirrors the peak handler, but checks for an active activity config before reading the
		/// sender. After cloning it also marks ActivityAnalysisManager as invalidated.
		/// </summary>
		private void activityAnalysisMenuItem_Clicked(object sender, EventArgs e)
		{
			if (ActiveActivityAnalysis == null)
				return;

			RibbonButton f = sender as RibbonButton;
			ActivityAnalysisConfig cfg = f.Tag as ActivityAnalysisConfig;

			if (cfg == null)
				return;

			// Grab the confirmation from the user
			if (MessageBox.Show("Applying a different analysis configuration will result in your current configuration being lost. Would you like to apply the new configuration?", "Apply favourite config?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
				return;

			ActiveActivityAnalysis.CloneFavourite(cfg);

			WindowMgr.Instance.GetWindow<ActivityAnalysisNuclidesForm>(WindowMgr.WindowID.ActivityAnalysisNuclides).UpdateRadiationSources();

			ActivityAnalysisManager.Instance.Invalidated = true;
		}


		private void activityAnalysisSaveFavouriteButton_Click(object sender, EventArgs e)
		{
			if (ActiveActivityAnalysis == null)
				return;

			FavouriteConfigNameForm dlg = new FavouriteConfigNameForm();
			// Tells the shared name dialog it is naming an activity config rather than a peak
			// config.
			dlg.IsActivityConfig = true;

			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				ActiveActivityAnalysis.MakeFavourite(dlg.ConfigName);
				ActiveActivityAnalysis.DisplayName = dlg.ConfigName;
			}
		}

		/// <summary>
		/// Unlike the peak organiser, this does not check whether the default activity config
		/// changed.
		/// </summary>
		private void activityAnalysisManageFavouritesButton_Click(object sender, EventArgs e)
		{
			ActivityAnalysisConfigFavourites dlg = new ActivityAnalysisConfigFavourites();
			dlg.ShowDialog(this);
		}

		private void AutoCalibrate()
		{	
		}

		private void SaveCalibration()
		{
		}

		private void LoadCalibration()
		{
		}


		/// <summary>
		/// The getter derives the detector from m_kspectDoseGraph, so it is null whenever that
		/// graph is absent. Setting a detector disables the previous device, then either creates
		/// the dose graph (flagging its thumbnail and making it active) or reuses it with the new
		/// detector and cleared data. It then enables the device and selects it in the dropdown.
		/// Setting null detaches and closes the graph.
		/// </summary>
		Detector KSpectDoseDetector
		{
			get
			{
				if (m_kspectDoseGraph == null)
					return null;

				return m_kspectDoseGraph.Detector;
			}
			set
			{
				// Compares through the getter, so assigning null while no graph exists returns at
				// once.
				if (KSpectDoseDetector == value)
					return;

				// unhook existing device
				if (KSpectDoseDetector != null)
				{
					EnableDevice(KSpectDoseDetector, false);
				}

				// hook new device
				if (value != null)
				{
					if (m_kspectDoseGraph == null)
					{
						// The new graph is named from the detector's Name by AddDoseSpectrum;
						// DisplayName is applied after device names are refreshed further down.
						m_kspectDoseGraph = AddDoseSpectrum(value.DisplayName, value, null);

						((GetThumbnail(m_kspectDoseGraph) as DoseThumbnail)).IsKSpectDevice = true;

						changeActiveSpectrum(m_kspectDoseGraph);
					}
					else
					{
						m_kspectDoseGraph.Detector = value;
						// Reusing the graph for another detector clears the previous detector's
						// data from it.
						clearSpectrum(m_kspectDoseGraph, true);
					}

					EnableDevice(value, true);

					UpdateDeviceDisplayNames();

					m_kspectDoseGraph.Name = value.DisplayName;

					SetSelectedDoseDevice();
				}
				else if (m_kspectDoseGraph != null)
				{
					DoseGraph temp = m_kspectDoseGraph;
					// Detector must be cleared first because CloseDoseSpectrum removes only graphs
					// with no detector attached.
					temp.Detector = null;

					// The field is nulled before closing, so the getter already reports no
					// detector while the graph is torn down.
					m_kspectDoseGraph = null;

					CloseDoseSpectrum(temp);
				}

				// update kspect spectrum dropdown
				if (m_kspectDoseGraph == null)
				{
					activeDoseDropdown.SelectedItem = null;
					activeDoseDropdown.Text = "No attached devices";
				}
				else
				{
					// Selects the dropdown button tagged with the new detector; if no button
					// matches, the selection is left as it was.
					foreach (RibbonButton b in activeDoseDropdown.Items)
					{
						if (b.Tag == value)
						{
							activeDoseDropdown.SelectedItem = b;
							return;
						}
					}
				}		
			}
		}

		public List<DoseGraph> DoseArray
		{
			get { return _doseArray; }
		}

		/// <summary>
		/// Passing a measurement that a graph already shows returns that graph unchanged. Otherwise
		/// a new measurement is created if none was given, bound to this PC's capture device. With
		/// a detector, the graph is bound to it, the measurement is marked saved and detector
		/// property changes are observed. The graph is then added to _doseArray with a hooked
		/// thumbnail.
		/// </summary>
		DoseGraph AddDoseSpectrum(string rootname, Detector deviceInfo, DoseMeasurement measurement)
		{
			if (measurement != null)
			{
				foreach (var i in _doseArray)
				{
					if (measurement == i.Measurement)
						return i;
				}
			}

			// rootname is used only when no detector is given; with a detector the detector's Name
			// wins even though callers pass DisplayName.
			string measurementName = (deviceInfo == null) ? rootname : deviceInfo.Name;

			if (measurement == null)
			{
				measurement = new DoseMeasurement();
				measurement.CaptureDevice = GetLocalCaptureDevice();
			}

			// The ID counter is pre-incremented, so if it starts at 5 this graph gets 6 and the
			// next graph 7.
			DoseGraph dGraph = new DoseGraph(measurementName, measurement, ++_nextUniqueGraphID);

			if (deviceInfo != null)
			{
				dGraph.Detector = deviceInfo;
				dGraph.Measurement.Saved = true;
				
				deviceInfo.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(detector_PropertyChanged);
			}

			dGraph.Measurement.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Measurement_PropertyChanged);
			dGraph.Measurement.SavedChanged += new EventHandler(Measurement_SavedChanged);

			dGraph.Measurement.Name = measurementName;

			// Add dose graph
			_doseArray.Add(dGraph);

			DoseThumbnail doseThumbnail = new DoseThumbnail(dGraph);

			// Hook up events, visible toggle and channel change
			AddThumbnail(doseThumbnail);
			HookEvents(dGraph, doseThumbnail, true);

			// Enabled dependent on priority and so they always display.
			UpdateThumbnailVisibleEnable(dGraph);
            UpdateSpectrumDisplayNames();

			// NumberOfSpectra of 1 means this graph is the only one across all arrays, so it
			// becomes active.
			if (NumberOfSpectra == 1)
				changeActiveSpectrum(dGraph);

			return dGraph;
		}

		/// <summary>
		/// Subscribes or unsubscribes the same five thumbnail handlers. Removal with a new delegate
		/// works because delegates compare equal by target and method. Each call with true adds
		/// another subscription, so it must be balanced by a call with false before the thumbnail
		/// is dropped.
		/// </summary>
		void HookEvents(DoseGraph spectrumGraph, IThumbnail thumbnail, bool apply)
		{
			if (apply)
			{
				thumbnail.EnableToggle += new ThumbnailEventHandler(thumbnail_EnableToggle);
				thumbnail.Save += new ThumbnailEventHandler(DoseThumbnail_SaveClick);
				thumbnail.Clone += new ThumbnailEventHandler(DoseThumbnail_Clone);
				thumbnail.VisibleToggle += new ThumbnailEventHandler(thumbnail_VisibleToggle);
				thumbnail.CloseClicked += new ThumbnailEventHandler(DoseThumbnail_Close);
			}
			else
			{
				thumbnail.EnableToggle -= new ThumbnailEventHandler(thumbnail_EnableToggle);
				thumbnail.VisibleToggle -= new ThumbnailEventHandler(thumbnail_VisibleToggle);
				thumbnail.Save -= new ThumbnailEventHandler(DoseThumbnail_SaveClick);
				thumbnail.Clone -= new ThumbnailEventHandler(DoseThumbnail_Clone);
				thumbnail.CloseClicked -= new ThumbnailEventHandler(DoseThumbnail_Close);
			}
		}

		void DoseThumbnail_SaveClick(IThumbnail thumbnail)
		{
			// Non-dose thumbnails are ignored; only dose graphs are saved here.
			if (thumbnail is DoseThumbnail == false)
				return;

			((thumbnail as DoseThumbnail).MeasurementGraph as DoseGraph).SaveMeasurementToDB(false);
		}

		void DoseThumbnail_Clone(IThumbnail thumbnail)
		{
			if (thumbnail is DoseThumbnail ==	 false)
				return;

			DoseGraph graph = (thumbnail as DoseThumbnail).MeasurementGraph as DoseGraph;

			CloneGraph(graph);
		}

		/// <summary>
		/// A graph whose detector still has a connected device is only cleared and stays on screen;
		/// others go through CloseDoseSpectrum.
		/// </summary>
		void DoseThumbnail_Close(IThumbnail thumbnail)
		{
			DoseGraph graph = (thumbnail as DoseThumbnail).MeasurementGraph as DoseGraph;

			if (graph.Detector != null && graph.Detector.Device != null)
			{
				clearSpectrum(graph, false);
				return;
			}

			CloseDoseSpectrum(graph);
		}

		/// <summary>
		/// Graphs still bound to a Detector are left in place; only detached graphs are removed.
		/// </summary>
		public void CloseDoseSpectrum(DoseGraph doseGraph)
		{
			if (doseGraph.Detector == null)
				RemoveDoseMeasurement(doseGraph);
		}

		public void RemoveDoseMeasurement(DoseGraph graph)
		{
			// Captured before removal because the graph is no longer in any array afterwards.
			bool wasActive = (graph == ActiveMeasurementGraph);
			IThumbnail thumbnail = GetThumbnail(graph);
			HookEvents(graph, thumbnail, false);
			RemoveThumbnail(thumbnail);
			_doseArray.Remove(graph);

			// A replacement active graph is picked in the order dose, neutron, gamma, taking the
			// first of each list, or none when no spectra remain.
			if (wasActive)
			{
				if (NumberOfSpectra > 0)
				{
					if (DoseArray.Count > 0)
						changeActiveSpectrum(DoseArray[0]);
					else if (NeutronArray.Count > 0)
						changeActiveSpectrum(NeutronArray[0]);
					else
						changeActiveSpectrum(GammaArray[0]);
				}
				else
					changeActiveSpectrum(null);
			}
		}

		private void SetSelectedDoseDevice()
		{
			// Selecting a dose device turns cursor LLD mode off if it was on.
			if (cursorLLDMode)
				setCursorLLDMode(false);
		}

		public List<GammaGraph> GammaArray
		{
			get { return _gammaArray; }
		}

		/// <summary>
		/// The setter does nothing for the same value. It moves the IsDirtySet subscription from
		/// the old gamma spectrum to the new one, so only the active spectrum's changes repaint the
		/// plot. It then updates the detector settings window and calls OnActiveAnalysisChanged
		/// with the previous graph.
		/// </summary>
		public IMeasurementGraph ActiveMeasurementGraph
		{
			get
			{
				return _activeMeasurementGraph;
			}
			set
			{
				if (_activeMeasurementGraph != value)
				{
					if (_activeMeasurementGraph is GammaGraph)
						(_activeMeasurementGraph as GammaGraph).Spectrum.IsDirtySet -= Spectrum_IsDirtySet;

					var oldActiveAnalysis = _activeMeasurementGraph;

					_activeMeasurementGraph = value;

					if (_activeMeasurementGraph != null && _activeMeasurementGraph is GammaGraph)
						(_activeMeasurementGraph as GammaGraph).Spectrum.IsDirtySet += Spectrum_IsDirtySet;

					WindowMgr.Instance.GetWindow<DetectorSettingsForm>(WindowMgr.WindowID.DetectorSettings).MeasurementGraph = _activeMeasurementGraph;
					OnActiveAnalysisChanged(oldActiveAnalysis);
				}
			}
		}

		/// <summary>
		/// Uses the transform config's calibration when display transformation is on and the x axis
		/// shows energy. Otherwise it uses the active gamma spectrum's calibration, or null when
		/// the active graph is not gamma.
		/// </summary>
		public EnergyCalibration DisplayedEnergyCalibration
		{
			get
			{
				EnergyCalibration ret = null;

				if (_transformForDisplay && XAxisMode == XAxisModeType.Energy)
				{
					ret = _transformConfig.EnergyCal;
				}
				else
				{
					Spectrum spectrum = null;

					if (ActiveMeasurementGraph is GammaGraph)
						spectrum = (ActiveMeasurementGraph as GammaGraph).Spectrum;

					if (spectrum != null)
						ret = spectrum.energyCalib;
				}

				return ret;
			}
		}

		void Spectrum_IsDirtySet(object sender, EventArgs e)
		{            
			// Reached only for the active gamma spectrum, through the subscription managed by
			// ActiveMeasurementGraph.
			InvalidatePlot();
		}

		public AnalysisConfig ActivePeakAnalysis
		{
			get 
			{
				// Null unless the active graph is a GammaGraph; dose and neutron graphs carry no
				// peak config here.
				if (!(ActiveMeasurementGraph is GammaGraph))
					return null;

				return (ActiveMeasurementGraph as GammaGraph).PeakAnalysisConfig; 
			}
		}

		public ActivityAnalysisConfig ActiveActivityAnalysis
		{
			get
			{
				if (!(ActiveMeasurementGraph is GammaGraph))
					return null;

				return (ActiveMeasurementGraph as GammaGraph).ActivityAnalysisConfig;
			}
		}

		private void InitializeSpectra()
		{
			// Fixes the channel count that every new gamma spectrum created in AddGammaSpectrum is
			// sized to.
			_spectrumSize = NumberOfAcquisitionChannels;

			rOIAnalysisTrace = new Trace("roianalysis", 0, 0, true);
			rOIAnalysisTrace.IsSeries = false;
			rOIAnalysisTrace.LinePen = new Pen(COLOR_SPECTRUMROIANALYSIS);
			rOIAnalysisTrace.SymbolPen = new Pen(COLOR_SPECTRUMROIANALYSIS);
			rOIAnalysisTrace.Visible = false;
			rOIAnalysisTrace.Fill = true;
		}

		/// <summary>
		/// For device-bound thumbnails the enable toggle is locked while acquiring, and saving is
		/// allowed only when not acquiring or when that device is disabled. Example: acquiring with
		/// the device enabled disables Save. Thumbnails without a detector can always save.
		/// </summary>
		public void UpdateThumbnailsAcquiring(bool acquiring)
		{
			foreach (IThumbnail thumbnail in flowLayoutPanelThumbnails.Controls)
			{
				if (thumbnail.Detector != null)
				{
					thumbnail.DetectorEnableEnabled = !acquiring;
					thumbnail.IsSaveEnabled = !acquiring || !thumbnail.Detector.Enabled;
				}
				else
				{
					thumbnail.IsSaveEnabled = true;
				}
			}
		}

		/// <summary>
		/// Cycles through all spectra in GammaArray, NeutronArray and DoseArray displaying them or not based
		/// on priority.
		/// </summary>
		public void UpdateThumbnailVisibleEnable()
		{
			foreach (var i in GammaArray)
				UpdateThumbnailVisibleEnable(i);

			foreach (var n in NeutronArray)
				UpdateThumbnailVisibleEnable(n);

			foreach (var d in DoseArray)
				UpdateThumbnailVisibleEnable(d);
		}

		/// <summary>
		/// Channel mode admits uncalibrated spectra and energy mode admits aggregate ones; these
		/// two flags feed the matching parameters below.
		/// </summary>
		public void UpdateThumbnailVisibleEnable(IMeasurementGraph spectrumGraph)
		{
			var isChannels = XAxisMode == XAxisModeType.Channels;
			var isEnergy = XAxisMode == XAxisModeType.Energy;

			var thumbnail = GetThumbnail(spectrumGraph);

			if (thumbnail != null)
			{
				thumbnail.IsTargetVisibleEnabled = DetermineIfUserCanChooseVisibility(spectrumGraph, isChannels, isEnergy);            
			}
		}

		/// <summary>
		/// A gamma graph is selectable only if it is calibrated or uncalibrated spectra are
		/// allowed, is not aggregate or aggregates are allowed, and is not active. Example: in
		/// energy mode an uncalibrated gamma graph returns false. Neutron graphs need to be
		/// inactive with the monitor tab selected; dose and other graphs always return false.
		/// </summary>
		bool DetermineIfUserCanChooseVisibility(IMeasurementGraph measurementGraph, bool showUncalibratedSpectra, bool showAggregateSpectra)
		{
			if (measurementGraph is GammaGraph)
			{
				GammaGraph graph = measurementGraph as GammaGraph;
				return ((showUncalibratedSpectra || graph.Spectrum.CalibrationValid) &&
						(showAggregateSpectra || graph.Spectrum.SpectrumType != SpectrumType.Aggregate) &&
						(graph != ActiveMeasurementGraph));						
			}
			else if (measurementGraph is NeutronGraph)
			{
				return ((measurementGraph != ActiveMeasurementGraph) &&
						(mainTabView.SelectedTab == monitorTabPage)); // Disable selection of neutron graphs for visibility on the main tab page
			}

			return false;
		}

		public GammaGraph AddGammaSpectrum(string filename, Spectrum spectrum)
		{
			return AddGammaSpectrum(filename, null, spectrum.SpectrumType, spectrum);
		}

		/// <summary>
		/// Looks up this PC's capture device by machine name; if none exists, one is created with
		/// both serials set to the machine name, typed "PC", added and saved.
		/// </summary>
		private CaptureDevice GetLocalCaptureDevice()
		{
			var captureDevice = DBMgr.Instance.CaptureDevices[Environment.MachineName];
			if (captureDevice == null)
			{
				captureDevice = new CaptureDevice();
				captureDevice.CaptureSerial = Environment.MachineName;
				captureDevice.HardwareSerial = Environment.MachineName;
				captureDevice.Type = "PC";
				DBMgr.Instance.CaptureDevices.Add(captureDevice);
				captureDevice.SaveToDB();
			}

			return captureDevice;
		}

		/// <summary>
		/// Chooses the graph kind from the detector type; any other type returns null without
		/// adding a graph.
		/// </summary>
		public IMeasurementGraph AddSpectrum(Detector deviceInfo)
		{
			switch (deviceInfo.DeviceType.DetectorType)
			{
				case Spect.DotNet.DetectorType.Gamma:
					return AddGammaSpectrum(deviceInfo.DisplayName, deviceInfo, SpectrumType.Realtime, null);

				case Spect.DotNet.DetectorType.Neutron:
					return AddNeutronSpectrum(deviceInfo.DisplayName, deviceInfo, null);

				case Spect.DotNet.DetectorType.Monitor:
					return AddDoseSpectrum(deviceInfo.DisplayName, deviceInfo, null);
			}
			return null;
		}

		GammaGraph AddGammaSpectrum(string rootname, SpectrumType spectrumType)
		{
			return AddGammaSpectrum(rootname, null, spectrumType, null);
        }

		/// <summary>
		/// An aggregate spectrum needs the MultiSpect feature; without it an error is shown and
		/// null returned. With it, each aggregation input is added first through the two-argument
		/// overload, which recurses, so nested aggregates expand the same way. A spectrum already
		/// shown returns its existing graph. A new graph gets a colour, the shared transform, a
		/// thumbnail, analysis configs from the database and a place in the aggregation inputs
		/// window.
		/// </summary>
		GammaGraph AddGammaSpectrum(string rootname, Detector detector, SpectrumType spectrumType, Spectrum spectrum)
		{
			if (spectrum != null && spectrumType == SpectrumType.Aggregate)
			{
				if(LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect) == false)
				{
					MessageBox.Show("KSpect does not support the displaying of aggregate measurements.", "Feature Not Available", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}
				else
				{
					foreach (var input in spectrum.AggregationInputs)
						AddGammaSpectrum(input.Name, input);
				}
			}

			if (spectrum != null)
			{
				// This duplicate check runs after the inputs are added but before a colour is
				// allocated, so re-adding a shown spectrum consumes no colour.
				foreach (var graph in _gammaArray)
				{
					if (spectrum == graph.Spectrum)
						return graph;
				}
			}

			var plotColor = AllocateSpectrumColor();
			Color roiColor = COLOR_SPECTRUMROI;

			string measurementName = (detector == null) ? rootname : detector.Name;

			if (spectrum == null)
			{
				spectrum = new Spectrum(_spectrumSize);
				spectrum.RebinData = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect); // only rebin if we can handle channel changes
				spectrum.CaptureDevice = GetLocalCaptureDevice();
			}

			GammaGraph gGraph = new GammaGraph(measurementName, spectrum, ++_nextUniqueGraphID, _spectrumSize, plotColor, roiColor);

			gGraph.Transformation = new TransformConfig(_transformConfig);
			gGraph.XAxisMode = XAxisMode;

			if (detector != null)
			{
				gGraph.Detector = detector;

				// device has either kore or session replay spectra
				spectrumType = SpectrumType.Realtime;

				detector.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(deviceInfo_PropertyChanged);
			}

			gGraph.Spectrum.Name = measurementName;
			gGraph.Spectrum.SpectrumType = spectrumType;

			// Add graph
			GammaArray.Add(gGraph);

			// Add thumbnail
			GammaThumbnail t = new GammaThumbnail();
			t.SpectrumGraph = gGraph;
			t.ToolTip = gGraph.Name;
			t.PlotColor = plotColor;
			AddThumbnail(t);

			// Hook up events
			gGraph.HookEvents(t, true);
			HookEvents(gGraph, t, true);

			if (LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.Analysis))
			{
				using (var context = DB.CreateContext())
				{
					// An AnalysisConfigID of -1 means no config was recorded, so the default is
					// applied silently. Any other missing ID warns the user and clears
					// spectrum.saved. The fallback order is the database default from settings,
					// then the resource default.
					DBAnalysisConfig cfg = context.GetAnalysisConfig(spectrum.AnalysisConfigID);

					if (cfg != null)
					{
						gGraph.PeakAnalysisConfig = AnalysisConfig.Load(context, cfg);
					}
					else
					{
						// spectrum claims to have an analysis config, but it doesn't exist
						if (spectrum.AnalysisConfigID != -1)
						{
							MessageBox.Show("Unable to restore the Peak Analysis configuration. The default config has been applied.", "Peak Analysis Config Missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							spectrum.saved = false;
						}

						// just get the default analysis config
						DBAnalysisConfig cfg2 = context.GetAnalysisConfig(AppSettings.Instance.DefaultAnalysisConfig);
						if (cfg2 != null)
							gGraph.PeakAnalysisConfig = AnalysisConfig.Load(context, cfg2);
						else
							gGraph.PeakAnalysisConfig = AppResources.Resources.GetDefaultPeakAnalysisConfig();
					}

					// Whichever config was chosen takes the form's current energy interval and
					// full scale, then IsDirty is reset so the config starts clean after these
					// assignments.
					gGraph.PeakAnalysisConfig.EnergyInterval = EnergyInterval;
					gGraph.PeakAnalysisConfig.EnergyRange = EnergyFullScale;
					gGraph.PeakAnalysisConfig.IsDirty = false;            
				}
			}

			// Activity configs are loaded only with the MultiSpectPremium feature, using the same
			// -1 rule and fallback; the last resort is a new ActivityAnalysisConfig.
			if (LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpectPremium))
			{
				using (var context = DB.CreateContext())
				{
					DBActivityAnalysisConfig cfg = context.GetActivityAnalysisConfig(spectrum.ActivityAnalysisConfigID);

					if (cfg != null)
					{
						gGraph.ActivityAnalysisConfig = ActivityAnalysisConfig.Load(context, cfg);
					}
					else
					{
						// spectrum claims to have an analysis config, but it doesn't exist
						if (spectrum.ActivityAnalysisConfigID != -1)
						{
							MessageBox.Show("Unable to restore the Activity analysis configuration. The default config has been applied.", "Activity Analysis Config Missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							spectrum.saved = false;
						}

						// just get the default analysis config
						DBActivityAnalysisConfig cfg2 = context.GetActivityAnalysisConfig(AppSettings.Instance.DefaultActivityAnalysisConfig);
						if (cfg2 != null)
							gGraph.ActivityAnalysisConfig = ActivityAnalysisConfig.Load(context, cfg2);
						else
							gGraph.ActivityAnalysisConfig = new ActivityAnalysisConfig();
					}
				}
			}

			UpdateSpectrumDisplayNames();

			// Aggregate graphs are marked dirty once setup is complete.
			if (gGraph.Spectrum.SpectrumType == SpectrumType.Aggregate)
				gGraph.Spectrum.SetDirty();

			// If this was the first spectrum added then change it to be the active spectrum.
			if (NumberOfSpectra == 1)
				changeActiveSpectrum(gGraph);

			// The plot is reconfigured after the active graph may have changed, so it reflects the
			// new graph set.
			ConfigurePlot();

			// add this for when we are aggregating spectra
			WindowMgr.Instance.GetWindow<SelectAggregationInputsForm>(WindowMgr.WindowID.AggregateInputs).AddInput(t, false);

			return gGraph;
		}
	}
}
