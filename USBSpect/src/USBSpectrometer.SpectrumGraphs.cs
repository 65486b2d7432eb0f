/*
 * Keeps the main window's collection of gamma, neutron and dose measurement graphs in step with
 * their thumbnails, devices, colours and database records. Graphs enter through AddGammaSpectrum,
 * AddNeutronSpectrum, AddDoseSpectrum or CloneGraph and get their events wired to this form by
 * HookEvents; they leave through the Remove and Close paths, which unhook those events before the
 * thumbnail is dropped. UpdateDetectorSpectra copies fresh device counts and times into each
 * measurement and raises its change notification; the hooked DataChanged and aggregation handlers
 * then mark peak and activity analysis dirty for later recalculation. GammaArray, _neutronArray,
 * _doseArray, the thumbnail panel, SpectrumColors use counts and ActiveMeasurementGraph are shared
 * by all of these methods.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using C1.C1Report;
using Spect.DotNet;
using ZenreRel;
using SpectDB;
using AutoUpdate;
using System.Xml.Serialization;
using USBSpect.Controls;
using C1.Win.C1Report;
using PSpectScriptInterfaces;
using ScriptInterfaces;
using c1Series = C1.Win.C1Chart.SeriesCollection;
using Point = System.Drawing.Point;

namespace USBSpect
{
    /// <summary>
    /// The main user interface for MultiSpect.
    /// </summary>
    public partial class USBSpectrometer : C1RibbonForm, IScriptHost
    {
        /// <summary>
        /// Subscribes (apply true) or unsubscribes (apply false) this form's handlers on a gamma
        /// graph, its Spectrum and its thumbnail. Removing a freshly built delegate works because
        /// delegates compare equal when target and method match. Call with false before a graph is
        /// discarded so its events stop reaching this form.
        /// </summary>
        private void HookEvents(GammaGraph spectrumGraph, GammaThumbnail thumbnail, bool apply)
        {
            if (apply)
            {
                // Hook events here
                spectrumGraph.Spectrum.PropertyChanged += new PropertyChangedEventHandler(Spectrum_PropertyChanged);
                spectrumGraph.AggregationChanged += new System.EventHandler(spectrumGraph_AggregationChanged);
                spectrumGraph.AggregationDataChanged += new System.EventHandler(spectrumGraph_AggregationDataChanged);
                spectrumGraph.CanBeAggregatedChanged += new System.EventHandler(spectrumGraph_CanBeAggregatedChanged);
                spectrumGraph.CalibrationChanged += new System.EventHandler(spectrumGraph_CalibrationChanged);
                spectrumGraph.Spectrum.EfficiencyCalibration.CalibrationChanged += new System.EventHandler(EfficiencyCalibration_CalibrationChanged);
                spectrumGraph.DataChanged += new System.EventHandler(spectrumGraph_DataChanged);
                spectrumGraph.TraceColourChanged += new GammaGraph.TraceColourChangedHandler(spectrumGraph_TraceColourChanged);
                spectrumGraph.SavedChanged += new System.EventHandler(Measurement_SavedChanged);
                thumbnail.VisibleToggle += new ThumbnailEventHandler(thumbnail_VisibleToggle);
                thumbnail.EnableToggle += thumbnail_EnableToggle;
                thumbnail.Save += new ThumbnailEventHandler(SpectrumThumbnail_SaveClick);
                thumbnail.Clone += new ThumbnailEventHandler(SpectrumThumbnail_Clone);
                thumbnail.CloseClicked += new ThumbnailEventHandler(SpectrumThumbnail_Close); //hook close method
            }
            else
            {
                spectrumGraph.Spectrum.PropertyChanged -= new PropertyChangedEventHandler(Spectrum_PropertyChanged);
                spectrumGraph.AggregationChanged -= new System.EventHandler(spectrumGraph_AggregationChanged);
                spectrumGraph.AggregationDataChanged -= new System.EventHandler(spectrumGraph_AggregationDataChanged);
                spectrumGraph.CanBeAggregatedChanged -= new System.EventHandler(spectrumGraph_CanBeAggregatedChanged);
                spectrumGraph.CalibrationChanged -= new System.EventHandler(spectrumGraph_CalibrationChanged);
                spectrumGraph.Spectrum.EfficiencyCalibration.CalibrationChanged -= new System.EventHandler(EfficiencyCalibration_CalibrationChanged);
                spectrumGraph.DataChanged -= new System.EventHandler(spectrumGraph_DataChanged);
                spectrumGraph.TraceColourChanged -= new GammaGraph.TraceColourChangedHandler(spectrumGraph_TraceColourChanged);
                thumbnail.EnableToggle -= thumbnail_EnableToggle;
                spectrumGraph.SavedChanged -= new System.EventHandler(Measurement_SavedChanged);
                thumbnail.VisibleToggle -= new ThumbnailEventHandler(thumbnail_VisibleToggle);
                thumbnail.EnableToggle -= thumbnail_EnableToggle;
                thumbnail.Save -= new ThumbnailEventHandler(SpectrumThumbnail_SaveClick);
                thumbnail.Clone -= new ThumbnailEventHandler(SpectrumThumbnail_Clone);
                thumbnail.CloseClicked -= new ThumbnailEventHandler(SpectrumThumbnail_Close);//unhook close method
            }
        }

        /// <summary>
        /// Only raises the flag; the peak analysis is redone elsewhere when PeakAnalysisDirty is
        /// read.
        /// </summary>
        private void EfficiencyCalibration_CalibrationChanged(object sender, System.EventArgs e)
        {
            PeakAnalysisDirty = true;
        }

        private void Spectrum_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Name change matters here; renaming one spectrum can change the numeric suffix
            // of others that share its name, so every display name is recomputed rather than just
            // this one.
            if (e.PropertyName == "Name")
            {
                UpdateSpectrumDisplayNames();
            }
        }

        private void thumbnail_VisibleToggle(IThumbnail sender)
        {
            // Flips visibility by passing the negation of the graph's current Visible state.
            changeSpectrumVisibility(sender.MeasurementGraph, !sender.MeasurementGraph.Visible);
        }

        private void SpectrumThumbnail_SaveClick(IThumbnail thumbnail)
        {
            // Non-gamma thumbnails are ignored; the save is handed the form's gamma and neutron
            // arrays.
            if (thumbnail is GammaThumbnail)
                (thumbnail as GammaThumbnail).SpectrumGraph.SaveSpectrumToDB(false, _gammaArray, _neutronArray);
        }

        private void SpectrumThumbnail_Clone(IThumbnail thumbnail)
        {
            // The as-cast yields null for other thumbnail kinds, so only gamma thumbnails are
            // cloned here.
            GammaThumbnail spectrumThumbnail = thumbnail as GammaThumbnail;
            if (spectrumThumbnail != null)
                CloneGraph(spectrumThumbnail.SpectrumGraph);
        }

        private void spectrumGraph_TraceColourChanged(GammaGraph graph, Color previousColour, Color newColour)
        {
            // Only when the replaced colour is the graph's InitialColor does a pool use count
            // drop; changing away from a colour picked later leaves the pool counts untouched.
            if (previousColour == graph.InitialColor)
            {
                FreeSpectrumColor(previousColour);                
            }
            // The plot is redrawn in every case so the new trace colour shows.
            InvalidatePlot();
        }

        /// <summary>
        /// Adds each spectrum as a new gamma graph, then optionally makes the last one active. The
        /// display refresh runs once after the loop, so an empty sequence adds nothing, changes no
        /// selection and still refreshes.
        /// </summary>
        public void AddSpectrums(IEnumerable<Spectrum> spectrums, bool autoSelectLast)
        {
            GammaGraph lastSpectrumGraph = null;
            foreach (var spectrum in spectrums)
            {
                lastSpectrumGraph = USBSpectrometerInstance.AddGammaSpectrum(spectrum.Name, spectrum);
            }
            if (lastSpectrumGraph != null && autoSelectLast)
            {
                USBSpectrometerInstance.changeActiveSpectrum(lastSpectrumGraph);
            }
            USBSpectrometerInstance.updateSpectrumObjectsAndDisplay();
        }

        /// <summary>
        /// Searches only the list matching the detector's type and compares detectors by reference,
        /// returning the first match. A null detector, an unlisted detector type or no match gives
        /// null.
        /// </summary>
        private IMeasurementGraph GetDeviceGraph(Detector deviceInfo)
        {
            if (deviceInfo != null)
            {
                if (deviceInfo.DeviceType.DetectorType == DetectorType.Gamma)
                {
                    foreach (GammaGraph spectrumGraph in GammaArray)
                    {
                        if (spectrumGraph.Detector == deviceInfo)
                        {
                            return spectrumGraph;
                        }
                    }
                }
                else if (deviceInfo.DeviceType.DetectorType == DetectorType.Neutron)
                {
                    foreach (NeutronGraph neutronGraph in _neutronArray)
                    {
                        if (neutronGraph.Detector == deviceInfo)
                        {
                            return neutronGraph;
                        }
                    }
                }
                else if (deviceInfo.DeviceType.DetectorType == DetectorType.GammaDose)
                {
                    foreach (DoseGraph doseGraph in _doseArray)
                    {
                        if (doseGraph.Detector == deviceInfo)
                        {
                            return doseGraph;
                        }
                    }
                }
            }
            return null;
        }

        public void RemoveSpectrum(Detector deviceInfo)
        {
            // A detector with no graph gives null here, and none of the branches below run.
            IMeasurementGraph spectrumGraph = GetDeviceGraph(deviceInfo);
            if (spectrumGraph is GammaGraph)
            {
                RemoveGammaSpectrum(spectrumGraph as GammaGraph);
            }
            else if (spectrumGraph is NeutronGraph)
            {
                RemoveNeutronMeasurement(spectrumGraph as NeutronGraph);
            }
            else if (spectrumGraph is DoseGraph)
            {
                RemoveDoseMeasurement(spectrumGraph as DoseGraph);
            }
        }

        /// <summary>
        /// Removal order matters: aggregation links go first, then events are unhooked, the
        /// thumbnail is removed and disposed, the graph leaves the array and its colour returns to
        /// the pool, and only then is a new active graph chosen.
        /// </summary>
        public void RemoveGammaSpectrum(GammaGraph spectrumGraph)
        {
            // Recorded before the graph leaves the array so a replacement active graph can be
            // picked afterwards.
            bool wasActiveSpectrum = spectrumGraph == ActiveMeasurementGraph;

            // If this spectrum was an aggregation input, remove it from the other spectrum's aggregation
            RemoveFromAggregations(spectrumGraph);

            // The thumbnail must be looked up while the panel still holds it, because HookEvents
            // needs it to unhook the thumbnail events.
            GammaThumbnail thumbnail = GetThumbnail(spectrumGraph) as GammaThumbnail;

            HookEvents(spectrumGraph, thumbnail, false);
            RemoveThumbnail(thumbnail);
            thumbnail.Dispose();
            GammaArray.Remove(spectrumGraph);

            FreeSpectrumColor(spectrumGraph.TraceColor);

            if (wasActiveSpectrum)
            {
                // Preference for the new active graph is the first remaining gamma graph, then the
                // first neutron graph, then the first dose graph; with nothing left the active
                // graph becomes null.
                if (NumberOfSpectra > 0)
                {
                    if (GammaArray.Count > 0)
                        changeActiveSpectrum(GammaArray[0]);
                    else if (NeutronArray.Count > 0)
                        changeActiveSpectrum(_neutronArray[0]);
                    else
                        changeActiveSpectrum(_doseArray[0]);
                }
                else
                {
                    changeActiveSpectrum(null);
                }
            }

            // Plot layout and displayed objects are rebuilt, and the aggregation input window
            // drops the removed graph so it can no longer be chosen.
            ConfigurePlot();
            updateSpectrumObjectsAndDisplay();
            WindowMgr.Instance.GetWindow<SelectAggregationInputsForm>(WindowMgr.WindowID.AggregateInputs).RemoveInput(spectrumGraph);
        }

        /// <summary>
        /// Every other gamma spectrum that is aggregating drops this spectrum as an input; the
        /// graph itself is skipped.
        /// </summary>
        private void RemoveFromAggregations(GammaGraph spectrumGraph)
        {
            foreach (GammaGraph graph in GammaArray)
            {
                if (graph != spectrumGraph && graph.Spectrum.IsAggregating)
                    graph.Spectrum.RemoveAggregationInput(spectrumGraph.Spectrum);
            }
        }

        /// <summary>
        /// Picks the pool colour with the lowest use count and increments it. Ties go to the
        /// earliest entry because the comparison is strict: counts 1, 0, 0 select the second
        /// colour, which then becomes 1. SpectrumColors must hold at least one entry, or color
        /// stays null and the increment throws.
        /// </summary>
        private Color AllocateSpectrumColor()
        {
            SortableColor color = null;
            foreach (SortableColor sortableColor in SpectrumColors)
            {
                if (color == null || sortableColor.UseCount < color.UseCount)
                    color = sortableColor;
            }
            color.UseCount++;
            return color.Color;
        }

        /// <summary>
        /// Decrements the first pool entry whose colour matches, never going below zero; a colour
        /// not in the pool changes nothing.
        /// </summary>
        private void FreeSpectrumColor(Color color)
        {
            foreach (SortableColor sortableColor in SpectrumColors)
            {
                if (sortableColor.Color == color)
                {
                    if (sortableColor.UseCount > 0)
                        sortableColor.UseCount--;
                    break;
                }
            }
        }

        /// <summary>
        /// Sum of the gamma and neutron list counts.
        /// </summary>
        public int SpectraCount
        {
            get { return _gammaArray.Count + _neutronArray.Count; }
        }

        /// <summary>
        /// Hooks the panel's SelectionChanged so clicking a thumbnail changes the active graph, and
        /// preselects the active graph's thumbnail if there is one.
        /// </summary>
        private void InitializeThumbnails()
        {
            flowLayoutPanelThumbnails.SelectionChanged += new EventHandler(flowLayoutPanelThumbnails_SelectedClick);

            if (ActiveMeasurementGraph != null)
            {
                IThumbnail thumbnail = GetThumbnail(ActiveMeasurementGraph);
                flowLayoutPanelThumbnails.Selected = thumbnail;
            }
        }
        
        /// <summary>
        /// Refuses with a message once the spectra limit is reached, otherwise duplicates the
        /// graph's data by kind, adds it under the name "Copy of" plus the original name and makes
        /// the copy active. Returns false for the limit or for a graph that is none of the three
        /// kinds.
        /// </summary>
        private bool CloneGraph(IMeasurementGraph graph)
        {
            if (SpectraLimitReached)
            {
                DisplaySpectraLimitReachedMessage();
                return false;
            }

            GammaGraph gammaGraph = graph as GammaGraph;
            NeutronGraph neutronGraph = graph as NeutronGraph;
            DoseGraph doseGraph = graph as DoseGraph;
            if (gammaGraph != null)
            {
                // The copy gets its own Spectrum object from Clone, which AddGammaSpectrum wraps
                // in a new graph.
                Spectrum clonedSpectrum = gammaGraph.Spectrum.Clone();
                GammaGraph duplicateSpectrumGraph = AddGammaSpectrum(string.Format("Copy of {0}", graph.Name), clonedSpectrum);
                changeActiveSpectrum(duplicateSpectrumGraph);
                return true;
            }
            else if (neutronGraph != null)
            {
                NeutronMeasurement clonedNeutronData = neutronGraph.Measurement.Clone();
                // A null detector leaves the copy unattached to any device.
                NeutronGraph duplicateNeutronGraph = AddNeutronSpectrum(string.Format("Copy of {0}", graph.Name), null, clonedNeutronData);
                changeActiveSpectrum(duplicateNeutronGraph);
                return true;
            }
            else if (doseGraph != null)
            {
                DoseMeasurement clonedDoseData = doseGraph.Measurement.Clone();
                DoseGraph duplicateDoseGraph = AddDoseSpectrum(string.Format("Copy of {0}", graph.Name), null, clonedDoseData);
                changeActiveSpectrum(duplicateDoseGraph);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Marks every gamma spectrum dirty so aggregated values are recomputed; graphs with a null
        /// Spectrum are skipped.
        /// </summary>
        public void UpdateAggregationSpectra()
        {
            foreach (GammaGraph graph in GammaArray)
            {
                if (graph.Spectrum != null)
                    graph.Spectrum.SetDirty();
            }
        }

        public void UpdateTraces()
        {
            // The form's x-axis mode is pushed to every gamma graph so all traces share one axis.
            XAxisModeType mode = this.XAxisMode;
            foreach (GammaGraph spectrumGraph in GammaArray)
            {
                spectrumGraph.XAxisMode = mode;
            }
            if (NumberOfSpectra > 0)
            {
                // The ROI trace is reinitialised only when its length differs from the current
                // channel count, so an unchanged size keeps its existing buffer.
                int numChannels = NumberOfChannels;
                if (rOIAnalysisTrace.X.Length != numChannels)
                    rOIAnalysisTrace.Initialise(numChannels);
            }
        }

        /// <summary>
        /// Polls every device-bound graph and copies in data only from detectors whose HasNewData
        /// flag is set. The flag is cleared before the copy, so each setting of the flag leads to
        /// one copy. Graphs without a detector or device are left alone.
        /// </summary>
        private void UpdateDetectorSpectra()
        {
            foreach (GammaGraph spectrumGraph in GammaArray)
            {
                Detector deviceInfo = spectrumGraph.Detector;
                if (deviceInfo != null && deviceInfo.Device != null)
                {
                    if (deviceInfo.HasNewData)
                    {
                        deviceInfo.HasNewData = false;
                        // Counts are written into the spectrum's own eventCounts array by the
                        // device.
                        deviceInfo.Device.GetCountData(spectrumGraph.Spectrum.eventCounts);
                        // The device reports times in thousandths, divided as floating point
                        // here. For example, 12500 becomes 12.5.
                        spectrumGraph.Spectrum.RealTime = deviceInfo.Device.RealTime / 1000.0;
                        spectrumGraph.Spectrum.LiveTime = deviceInfo.Device.LiveTime / 1000.0;
                        // The new data makes the spectrum unsaved; SetDirty marks derived values
                        // for recomputation and DataHasChanged notifies listeners such as
                        // spectrumGraph_DataChanged.
                        spectrumGraph.Spectrum.saved = false;
                        spectrumGraph.Spectrum.SetDirty();
                        spectrumGraph.Spectrum.DataHasChanged();
                    }
                }
            }
            // Neutron graphs take only the total count plus times, not a channel array.
            foreach (NeutronGraph neutronGraph in NeutronArray)
            {
                Detector deviceInfo = neutronGraph.Detector;
                if (deviceInfo != null && deviceInfo.Device != null)
                {
                    if (deviceInfo.HasNewData)
                    {
                        deviceInfo.HasNewData = false;
                        neutronGraph.Measurement.MeasuredCounts = deviceInfo.Device.TotalCounts;
                        neutronGraph.Measurement.RealTime = deviceInfo.Device.RealTime / 1000.0;
                        neutronGraph.Measurement.LiveTime = deviceInfo.Device.LiveTime / 1000.0;
                        neutronGraph.Measurement.Saved = false;
                        neutronGraph.Measurement.DataHasChanged();
                    }
                }
            }
            // Dose graphs take the current dose rate and accumulated dose plus times.
            foreach (DoseGraph doseGraph in DoseArray)
            {
                Detector deviceInfo = doseGraph.Detector;
                if (deviceInfo != null && deviceInfo.Device != null)
                {
                    if (deviceInfo.HasNewData)
                    {
                        deviceInfo.HasNewData = false;
                        doseGraph.Measurement.DoseRate = deviceInfo.Device.DoseRate;
                        doseGraph.Measurement.AccumulatedDose = deviceInfo.Device.AccumulatedDose;
                        doseGraph.Measurement.RealTime = deviceInfo.Device.RealTime / 1000.0;
                        doseGraph.Measurement.LiveTime = deviceInfo.Device.LiveTime / 1000.0;
                        doseGraph.Measurement.Saved = false;
                        doseGraph.Measurement.DataHasChanged();
                    }
                }
            }
            // The status bar is refreshed once, after every graph has been updated.
            UpdateActiveSpectrumTimeAndCount();
        }

        /// <summary>
        /// Shows -1 for both times and a count rate of 0 when no graph is active. A device-bound
        /// graph reads live values from the device; otherwise the graph's stored times are shown
        /// and the count rate stays 0.
        /// </summary>
        private void UpdateActiveSpectrumTimeAndCount()
        {
            double liveTime = -1;
            double realTime = -1;
            int countRate = 0;
            if (ActiveMeasurementGraph != null)
            {
                if (ActiveMeasurementGraph.Detector != null && ActiveMeasurementGraph.Detector.Device != null)
                {
                    DeviceSpectrum deviceInfo = ActiveMeasurementGraph.Detector.Device;
                    realTime = deviceInfo.RealTime / 1000.0;
                    liveTime = deviceInfo.LiveTime / 1000.0;
                    // Math.Round with zero digits rounds halves to even, so 12.5 becomes 12 and
                    // 13.5 becomes 14.
                    countRate = (int)Math.Round(deviceInfo.CountRate, 0);
                }
                else
                {
                    realTime = ActiveMeasurementGraph.RealTime;
                    liveTime = ActiveMeasurementGraph.LiveTime;
                }
            }
            updateElapsedTimeDisplay(realTime, liveTime);
            updateCountRateDisplay(countRate, ACTION_STATUSBARMESSAGE_INFO);
        }

        /// <summary>
        /// Returns, in list order, the gamma graphs whose spectrum reports a valid calibration; an
        /// empty array when none do.
        /// </summary>
        private GammaGraph[] GetCalibratedSpectra()
        {
            List<GammaGraph> graphs = new List<GammaGraph>();
            foreach (GammaGraph spectrumGraph in GammaArray)
            {
                if (spectrumGraph.Spectrum.CalibrationValid)
                {
                    graphs.Add(spectrumGraph);
                }
            }
            return graphs.ToArray();
        }

        private void SpectrumThumbnail_Close(IThumbnail thumbnail)
        {
            GammaGraph spectrumGraph = (thumbnail as GammaThumbnail).SpectrumGraph; 

            // Measured spectra are cleared in place rather than closed, while the three file-based
            // types are closed; any other spectrum type is left as it is.
            switch (spectrumGraph.Spectrum.SpectrumType)
            {
                case SpectrumType.MeasuredSpectrum:
                    clearSpectrum(spectrumGraph, false);
                    break;
                case SpectrumType.RawImageVarianceFile:
                    CloseGammaSpectrum(spectrumGraph, false);
                    break;
                case SpectrumType.BackgroundVarianceFile:
                    CloseGammaSpectrum(spectrumGraph, false);
                    break;
                case SpectrumType.AggregateSpectrumFile:
                    CloseGammaSpectrum(spectrumGraph, false);
                    break;
            }
        }

        /// <summary>
        /// Switches the active graph only when the selected thumbnail belongs to a different graph,
        /// avoiding a redundant switch; a null selection changes nothing.
        /// </summary>
        void flowLayoutPanelThumbnails_SelectedClick(object sender, System.EventArgs e)
        {
            IThumbnail thumbnail = (sender as ThumbnailsFlowLayoutPanel).Selected;
            if (thumbnail != null)
            {
                if (ActiveMeasurementGraph != thumbnail.MeasurementGraph)
                    changeActiveSpectrum(thumbnail != null ? thumbnail.MeasurementGraph : null);
            }
        }

        /// <summary>
        /// Builds the list of gamma thumbnails whose graphs may currently serve as aggregation
        /// inputs, in GammaArray order.
        /// </summary>
        public List<GammaThumbnail> AvailableAggregationInputs()
        {
            List<GammaThumbnail> list = new List<GammaThumbnail>();
            foreach (GammaGraph graph in GammaArray)
            {
                if (graph.CanBeAggregated)
                    list.Add(GetThumbnail(graph) as GammaThumbnail);
            }
            return list;
        }

        /// <summary>
        /// Selects the graph's thumbnail in the panel when one is found.
        /// </summary>
        public void SetSpectrumSelected(IMeasurementGraph spectrumGraph, bool selected)
        {
            IThumbnail thumbnail = GetThumbnail(spectrumGraph);
            if (thumbnail != null)
            {
                flowLayoutPanelThumbnails.Selected = thumbnail;
            }
        }

        public void SetSpectrumVisible(IMeasurementGraph measurementGraph, bool visible)
        {            
            measurementGraph.Visible = visible;
        }

        /// <summary>
        /// Finds the gamma graph holding this exact Spectrum object by reference; null when none
        /// does.
        /// </summary>
        public GammaGraph GetSpectrumGraph(Spectrum spectrum)
        {
            GammaGraph spectrumGraph = null;
            foreach (GammaGraph tempGraph in GammaArray)
            {
                if (tempGraph.Spectrum == spectrum)
                {
                    spectrumGraph = tempGraph;
                    break;
                }
            }

            return spectrumGraph;
        }

        public IThumbnail GetThumbnail(IMeasurementGraph measurementGraph)
        {
            // Thumbnail lookup is delegated to the panel, which maps a graph to its thumbnail.
            return flowLayoutPanelThumbnails.GetThumbnailBySpectrumGraph(measurementGraph);
        }

        private void AddThumbnail(IThumbnail thumbnail)
        {
            flowLayoutPanelThumbnails.AddThumbnail(thumbnail);
        }
        private void RemoveThumbnail(IThumbnail thumbnail)
        {
            flowLayoutPanelThumbnails.RemoveThumbnail(thumbnail);
        }

        /// <summary>
        /// A changed aggregation setup makes the spectrum unsaved, forces a display refresh and
        /// invalidates both activity and peak analysis.
        /// </summary>
        private void spectrumGraph_AggregationChanged(object sender, System.EventArgs e)
        {
            (sender as GammaGraph).Spectrum.saved = false;
            displayUpdated = false;
            ActivityAnalysisManager.Instance.Invalidated = true;
            PeakAnalysisDirty = true;
        }

        /// <summary>
        /// Changed input data only marks the aggregate unsaved and the display stale; analysis
        /// flags are left to spectrumGraph_DataChanged.
        /// </summary>
        private void spectrumGraph_AggregationDataChanged(object sender, System.EventArgs e)
        {
            (sender as GammaGraph).Spectrum.saved = false;
            displayUpdated = false;
        }

        /// <summary>
        /// Keeps aggregation in step with eligibility: a graph that can no longer be aggregated is
        /// pulled out of every aggregation and out of the input window, while a newly eligible
        /// graph is offered there through its thumbnail.
        /// </summary>
        private void spectrumGraph_CanBeAggregatedChanged(object sender, System.EventArgs e)
        {
            GammaGraph spectrumGraph = sender as GammaGraph;
            SelectAggregationInputsForm inputsForm = WindowMgr.Instance.GetWindow<SelectAggregationInputsForm>(WindowMgr.WindowID.AggregateInputs);
            if (!spectrumGraph.CanBeAggregated)
            {
                RemoveFromAggregations(spectrumGraph);
                inputsForm.RemoveInput(spectrumGraph);
            }
            else
            {
                GammaThumbnail thumbnail = GetThumbnail(spectrumGraph) as GammaThumbnail;
                if (thumbnail != null)
                    inputsForm.AddInput(thumbnail, false);
            }
        }

        /// <summary>
        /// Checks open aggregating spectra first and returns early on a hit, then asks the database
        /// whether any aggregate lists this spectrum's DBId as a child. A new database context is
        /// opened and disposed on each call that reaches that point.
        /// </summary>
        public bool IsUsedInAggregation(Spectrum spectrum)
        {
            foreach (GammaGraph graph in GammaArray)
            {
                if (graph.Spectrum != spectrum)
                {
                    if (graph.Spectrum.IsAggregating && graph.Spectrum.AggregationInputs.Contains(spectrum))
                        return true;
                }
            }

            using (DBContext db = DB.CreateContext())
            {
                return db.MeasurementAggregates.Any(x => x.ChildMeasurementID == spectrum.DBId);
            }
        }

        private void spectrumGraph_CalibrationChanged(object sender, System.EventArgs e)
        {
            GammaGraph spectrumGraph = sender as GammaGraph;
            // Without the MultiSpect feature the graph's display transformation simply follows the
            // spectrum's energy calibration.
            if (!LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect))
            {
                spectrumGraph.Transformation.EnergyCal.Copy(spectrumGraph.Spectrum.energyCalib);
                updateHorzScaleDataDisplay();
            }
            // When the form is not transforming for display, the active graph's calibration and
            // interval count are copied into the form's shared transform settings before the x
            // scale is recomputed.
            if (!_transformForDisplay && (spectrumGraph == ActiveMeasurementGraph))
            {
                _transformConfig.EnergyCal.Copy(spectrumGraph.Spectrum.energyCalib);
                _transformConfig.IntervalCount = spectrumGraph.Transformation.IntervalCount;
                UpdateXScaleAndOffset();
            }

            // The axis mode is checked again because a calibration change can make the current
            // mode unavailable.
            EnsureValidXAxisMode();
            UpdateXAxisModeSelection();
        }

        private void spectrumGraph_DataChanged(object sender, System.EventArgs e)
        {
            // Only the active graph's data changes dirty the analyses, and each flag is set only
            // when that analysis is enabled.
            if ((sender as GammaGraph) == ActiveMeasurementGraph)
            {
                if(IsPeakAnalysisEnabled)
                {
                    PeakAnalysisDirty = true;                    
                }
                if (ActivityAnalysisManager.Instance.IsAnalysisEnabled)
                {
                    ActivityAnalysisManager.Instance.Invalidated = true;
                }
            }
        }

        /// <summary>
        /// A DisplayName change renames only the gamma graph bound to that detector; a SerialNumber
        /// change recomputes all device display names.
        /// </summary>
        private void deviceInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayName")
            {
                Detector deviceInfo = sender as Detector;
                GammaGraph spectrumGraph = GetDeviceGraph(deviceInfo) as GammaGraph;
                if (spectrumGraph != null)
                {
                    spectrumGraph.Name = deviceInfo.DisplayName;
                }
            }
            else if (e.PropertyName == "SerialNumber")
            {
                UpdateDeviceDisplayNames();
            }
        }

        /// <summary>
        /// Recomputes each graph's name across all three lists, since duplicates are counted across
        /// lists.
        /// </summary>
        private void UpdateSpectrumDisplayNames()
        {
            foreach (GammaGraph spectrumGraph in GammaArray)
            {
                spectrumGraph.Name = GetUniqueDisplayName(spectrumGraph);
            }
            foreach (NeutronGraph spectrumGraph in NeutronArray)
            {
                spectrumGraph.Name = GetUniqueDisplayName(spectrumGraph);
            }
            foreach (DoseGraph spectrumGraph in DoseArray)
            {
                spectrumGraph.Name = GetUniqueDisplayName(spectrumGraph);
            }
        }

        /// <summary>
        /// A graph with a detector takes the detector's display name. Otherwise its measurement
        /// name is compared, ignoring case, with every other graph in gamma, neutron, dose order;
        /// if any match, the suffix is one more than the number of matches listed before it. Three
        /// gamma spectra named Sample become "Sample (1)", "Sample (2)" and "Sample (3)".
        /// </summary>
        private String GetUniqueDisplayName(IMeasurementGraph graph)
        {
            bool duplicatesPresent = false;
            int duplicateCount = 0;
            bool passedThis = false;
            if (graph.Detector != null)
                return graph.Detector.DisplayName;
            string rootName = "Unknown";
            if (graph is GammaGraph)
                rootName = (graph as GammaGraph).Spectrum.Name;
            else if (graph is NeutronGraph)
                rootName = (graph as NeutronGraph).Measurement.Name;
            else if (graph is DoseGraph)
                rootName = (graph as DoseGraph).Measurement.Name;
            foreach (GammaGraph spectrumGraph in GammaArray)
            {
                if (spectrumGraph == graph)
                {
                    // From here on matches are still noted as duplicates but no longer counted,
                    // because they come after this graph.
                    passedThis = true;
                    continue;
                }
                else if (String.Compare(spectrumGraph.Spectrum.Name, rootName, true) == 0)
                {
                    if (!passedThis)
                    {
                        duplicateCount++;
                    }
                    duplicatesPresent = true;
                }
            }
            foreach (NeutronGraph spectrumGraph in NeutronArray)
            {
                if (spectrumGraph == graph)
                {
                    passedThis = true;
                    continue;
                }
                else if (String.Compare(spectrumGraph.Measurement.Name, rootName, true) == 0)
                {
                    if (!passedThis)
                    {
                        duplicateCount++;
                    }
                    duplicatesPresent = true;
                }
            }
            foreach (DoseGraph spectrumGraph in DoseArray)
            {
                if (spectrumGraph == graph)
                {
                    passedThis = true;
                    continue;
                }
                else if (String.Compare(spectrumGraph.Measurement.Name, rootName, true) == 0)
                {
                    if (!passedThis)
                    {
                        duplicateCount++;
                    }
                    duplicatesPresent = true;
                }
            }
            if (!duplicatesPresent)
            {
                return rootName;
            }
            else
            {
                string newName = String.Format("{0} ({1})", rootName, duplicateCount + 1);
                return newName;
            }
        }

        /// <summary>
        /// Compares the database id against every open gamma, neutron and dose measurement; true on
        /// the first match.
        /// </summary>
        public bool IsAlreadyOpen(long measurementID)
        {
            foreach (GammaGraph graph in _gammaArray)
            {
                if (graph.Spectrum.DBId == measurementID)
                    return true;
            }
            foreach (NeutronGraph graph in _neutronArray)
            {
                if (graph.Measurement.DBId == measurementID)
                    return true;
            }
            foreach (DoseGraph graph in _doseArray)
            {
                if (graph.Measurement.DBId == measurementID)
                    return true;
            }
            return false;
        }

        private void UpdateActiveROIAnalysis()
        {
            // Only gamma graphs carry ROI results; for other active graphs nothing changes.
            if (ActiveMeasurementGraph is GammaGraph)
            {
                GammaGraph sGraph = ActiveMeasurementGraph as GammaGraph;
                // Results are calculated only when ROI mode is on and the channel under the main
                // cursor lies inside an ROI; the limits come from that ROI.
                if (rOIEnable && sGraph.MaskROI[MainCursorIndex])
                {
                    int low;
                    int hi;
                    sGraph.MaskROI.GetROILimits(MainCursorIndex, out low, out hi);
                    ROIAnalysis roiAnalysis = new ROIAnalysis(sGraph, DisplayedEnergyCalibration, roiSubtractBackgroundButton.Pressed);
                    sGraph.ActiveROIAnalysisResults = roiAnalysis.Calculate(low, hi);
                }
                else
                {
                    // Clearing the results keeps stale ROI figures from being shown.
                    sGraph.ActiveROIAnalysisResults = null;
                }
            }
        }

        /// <summary>
        /// Loads one gamma measurement, adds it as a new active graph and refreshes the display.
        /// Returns false after showing an error message when loading yields null or throws.
        /// </summary>
        public bool LoadGammaSpectrumFromDB(DBContext dbContext, DBMeasurement measurement)
        {
            try
            {
                Dictionary<Int64, Spectrum> tempDictionary = new Dictionary<Int64, Spectrum>();

                // For aggregate measurements, open spectra that have a DBId other than -1 are
                // handed to the loader keyed by that id. Two open spectra with the same id would
                // make Add throw, which the catch below reports.
                if (measurement.MeasurementType == (int)Spect.DotNet.MeasurementTypes.AGGREGATE)
                {
                    foreach (GammaGraph graph in _gammaArray)
                    {
                        if (graph.Spectrum.DBId != -1)
                            tempDictionary.Add(graph.Spectrum.DBId, graph.Spectrum);
                    }
                }

                Spectrum loadedSpectrum = Spectrum.LoadSpectrum(dbContext, measurement, tempDictionary);
                if (loadedSpectrum != null)
                {
                    // Rebinning is enabled only when the MultiSpect feature is licensed.
                    loadedSpectrum.RebinData = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect);
                    GammaGraph spectrumGraph = AddGammaSpectrum(loadedSpectrum.Name, loadedSpectrum);
                    changeActiveSpectrum(spectrumGraph);
                    updateSpectrumObjectsAndDisplay();
                    return true;
                }
                else
                {
                    MessageBox.Show("An unexpected error occured while loading from the database", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("An unexpected error occured while loading from the database - {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        #region Neutron Spectrum

        /// <summary>
        /// Returns the live list, so changes made through it affect the form directly.
        /// </summary>
        public List<NeutronGraph> NeutronArray
        {
            get { return _neutronArray; }
        }

        /// <summary>
        /// Reads and swaps the detector behind the single graph flagged as the KSpect neutron
        /// device; the getter is null when no such graph exists.
        /// </summary>
        private Detector KSpectNeutronDetector
        {
            get
            {
                if (m_kspectNeutronGraph == null) return null;
                return m_kspectNeutronGraph.Detector;
            }
            set
            {
                // Assigning the current detector again does nothing.
                if (KSpectNeutronDetector == value) return;

                if (KSpectNeutronDetector != null)
                {
                    // The previously attached detector is disabled before the switch.
                    EnableDevice(KSpectNeutronDetector, false);
                }

                if (value != null)
                {
                    // The first attach creates the graph, flags its thumbnail as the KSpect device
                    // and makes it active.
                    if (m_kspectNeutronGraph == null)
                    {
                        m_kspectNeutronGraph = AddNeutronSpectrum(value.DisplayName, value, null);
                        (GetThumbnail(m_kspectNeutronGraph) as NeutronThumbnail).IsKSpectDevice = true;
                        changeActiveSpectrum(m_kspectNeutronGraph);
                    }
                    else
                    {
                        // Before the existing graph is reused, unsaved data can be saved at the
                        // user's choice; a save failure is reported, but the switch still goes
                        // ahead.
                        if (!m_kspectNeutronGraph.Saved)
                        {
                            if (System.Windows.Forms.MessageBox.Show(string.Format("The measurement '{0}' has changed. Would you like to save your changes?", m_kspectNeutronGraph.Name), "Save Changes?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            {
                                try
                                {
                                    m_kspectNeutronGraph.SaveMeasurementToDB(true);
                                }
                                catch(Exception ex)
                                {
                                    MessageBox.Show(string.Format("An unexpected error occured while saving to the database - {0}",(ex.Message)));
                                }                                
                            }
                        }
                        // The graph is rebound to the new detector and its data is cleared rather
                        // than a new graph being made.
                        m_kspectNeutronGraph.Detector = value;
                        clearSpectrum(m_kspectNeutronGraph, true);
                    }
                    // The new detector is enabled, device names refreshed and the graph renamed
                    // after the detector.
                    EnableDevice(value, true);
                    UpdateDeviceDisplayNames();
                    m_kspectNeutronGraph.Name = value.DisplayName;
                    SetSelectedNeutronDevice();
                }
                else
                {
                    if (m_kspectNeutronGraph != null)
                    {
                        // The field is cleared before closing, so KSpectNeutronDetector reads null
                        // from here on.
                        NeutronGraph infoToDelete = m_kspectNeutronGraph;
                        infoToDelete.Detector = null;
                        m_kspectNeutronGraph = null;
                        CloseNeutronSpectrum(infoToDelete, true);
                    }
                }

                // The ribbon dropdown is kept in step: "No attached devices" when no graph
                // remains, otherwise the button whose Tag is the new detector is selected.
                if (m_kspectNeutronGraph == null)
                {
                    activeNeutronDropdown.SelectedItem = null;
                    activeNeutronDropdown.Text = "No attached devices";
                }
                else
                {
                    foreach (RibbonButton button in activeNeutronDropdown.Items)
                    {
                        if (button.Tag == value)
                        {
                            activeNeutronDropdown.SelectedItem = button;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adding a measurement object that is already shown returns its existing graph instead of
        /// a duplicate. A device-bound graph is named from the detector's Name and starts marked
        /// saved; otherwise a fresh measurement is created when none is given. The graph is listed
        /// before its thumbnail is made, and events are hooked last.
        /// </summary>
        private NeutronGraph AddNeutronSpectrum(string rootname, Detector deviceInfo, NeutronMeasurement measurement)
        {
            if (measurement != null)
            {
                foreach (NeutronGraph existingGraph in _neutronArray)
                {
                    if (measurement == existingGraph.Measurement)
                        return existingGraph;
                }
            }

            string name = deviceInfo != null ? deviceInfo.Name : rootname;

            if (measurement == null)
            {
                measurement = new NeutronMeasurement();
                measurement.CaptureDevice = GetLocalCaptureDevice();
            }
            // Pre-increment gives each new graph an id one above the previous one.
            NeutronGraph spectrumGraph = new NeutronGraph(name, measurement, ++_nextUniqueGraphID);
            if (deviceInfo != null)
            {
                spectrumGraph.Detector = deviceInfo;
                spectrumGraph.Measurement.Saved = true;                
                // Detector property changes are watched so its name changes reach the graph.
                deviceInfo.PropertyChanged += new PropertyChangedEventHandler(detector_PropertyChanged);
            }
            spectrumGraph.Measurement.PropertyChanged += new PropertyChangedEventHandler(Measurement_PropertyChanged);
            spectrumGraph.Measurement.SavedChanged += new EventHandler(Measurement_SavedChanged);
            spectrumGraph.Measurement.Name = name;

            _neutronArray.Add(spectrumGraph);

            NeutronThumbnail thumbnail = new NeutronThumbnail(spectrumGraph);
            AddThumbnail(thumbnail);

            
            HookEvents(spectrumGraph, thumbnail, true);


            // Names are recomputed because the new graph may share a name with others.
            UpdateThumbnailVisibleEnable(spectrumGraph);
            UpdateSpectrumDisplayNames();
            // The first graph of any kind becomes the active one.
            if (NumberOfSpectra == 1)
            {
                changeActiveSpectrum(spectrumGraph);
            }

            return spectrumGraph;
        }

        void Measurement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // As with spectra, a rename can shift other graphs' suffixes, so all names are
            // recomputed.
            if (e.PropertyName == "Name")
            {
                UpdateSpectrumDisplayNames();
            }
        }

        /// <summary>
        /// The Save item is enabled only while no acquisition runs and the active graph is unsaved;
        /// with no active graph its state is left unchanged.
        /// </summary>
        void Measurement_SavedChanged(object sender, System.EventArgs e)
        {
            if (ActiveMeasurementGraph != null)
                saveMeasurementFileItem.Enabled = !AcquisitionActive() && !ActiveMeasurementGraph.Saved;
        }

        /// <summary>
        /// Neutron graphs hook only their thumbnail's events; measurement events are hooked in
        /// AddNeutronSpectrum.
        /// </summary>
        private void HookEvents(NeutronGraph spectrumGraph, IThumbnail thumbnail, bool apply)
        {
            if (apply)
            {
                thumbnail.EnableToggle += thumbnail_EnableToggle;
                thumbnail.Save += new ThumbnailEventHandler(NeutronThumbnail_SaveClick);
                thumbnail.Clone += new ThumbnailEventHandler(NeutronThumbnail_Clone);
                thumbnail.VisibleToggle += new ThumbnailEventHandler(thumbnail_VisibleToggle);
                thumbnail.CloseClicked += new ThumbnailEventHandler(NeutronThumbnail_Close); //hook close method
            }
            else
            {
                thumbnail.EnableToggle -= thumbnail_EnableToggle;
                thumbnail.VisibleToggle -= new ThumbnailEventHandler(thumbnail_VisibleToggle);
                thumbnail.Save -= new ThumbnailEventHandler(NeutronThumbnail_SaveClick);
                thumbnail.Clone -= new ThumbnailEventHandler(NeutronThumbnail_Clone);
                thumbnail.CloseClicked -= new ThumbnailEventHandler(NeutronThumbnail_Close); //unhook close method 
            }
        }

        /// <summary>
        /// Requests the opposite of the detector's current enabled state; thumbnails without a
        /// detector are ignored.
        /// </summary>
        void thumbnail_EnableToggle(IThumbnail sender)
        {
            Detector device = sender.Detector;
            if (device != null)
            {
                HandleDeviceEnabledRequest(device, !device.Enabled);
            }
        }

        private void NeutronThumbnail_SaveClick(IThumbnail thumbnail)
        {
            // Non-neutron thumbnails are ignored; the save is passed false.
            if (thumbnail is NeutronThumbnail)
                ((thumbnail as NeutronThumbnail).MeasurementGraph as NeutronGraph).SaveMeasurementToDB(false);
        }

        private void NeutronThumbnail_Clone(IThumbnail thumbnail)
        {
            // Any non-neutron thumbnail gives null here and is not cloned.
            NeutronThumbnail neutronThumbnail = thumbnail as NeutronThumbnail;
            if (neutronThumbnail != null)
                CloneGraph(neutronThumbnail.MeasurementGraph);
        }
        #endregion

    }
}
