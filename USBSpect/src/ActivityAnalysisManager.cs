/*
 * Coordinates activity analysis of gamma spectra through one lazily created instance: it follows
 * the configuration of the active GammaGraph, marks the analysis stale when that configuration
 * raises PropertyChanged or the active graph changes, and shows or hides the nuclides, table and
 * options windows through WindowMgr. Update is the entry point; it recomputes only when the
 * analysis is stale and either enabled or forced, then clears the stale flag. PerformAnalysis
 * either copies stored results from the database, leaves the work to the detector, or rebins the
 * spectrum and fills the graph's ActivityAnalysisResults with activity, critical limit, MDA and an
 * error or upper limit per energy line. A registry flag read once in the constructor turns on a
 * CSV dump of intermediate values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using renbelix.dotnet;
using USBSpect.Model;
using static USBSpect.Maths;

namespace USBSpect
{
    public partial class ActivityAnalysisManager
    {
        /// <summary>
        /// One energy line to analyse: its peak region in energy units, and the efficiency and its
        /// error that PerformAnalysis uses as the count rate and count-rate error.
        /// </summary>
        public class AnalysisSource
        {
            public MSRadiationSource RadiationSource { get; set; }
            public MSEnergyLine EnergyLine { get; set; }
            public double ROIStart { get; set; }
            public double ROIEnd { get; set; }
            public double Efficiency { get; set; }
            public double EfficiencyError { get; set; }
        }

        public delegate void ActivityAnalysisEnableChangedHandler(ActivityAnalysisManager instance, bool isEnabled);

        public event ActivityAnalysisEnableChangedHandler OnEnableChanged;

        /// <summary>
        /// Defines the common rebinning grid: with zero offset, 3626 bins of width 0.8275 map bin n
        /// to energy n × 0.8275 and reach about 3000.5 at the top.
        /// </summary>
        public const double RM_ANALYSIS_REBIN_WIDTH = 0.8275;
        private const int RM_ANALYSIS_REBIN_BINS = 3626;

        /// <summary>
        /// The configuration whose PropertyChanged event is currently subscribed; swapped in
        /// OnActiveAnalysisChanged.
        /// </summary>
        private ActivityAnalysisConfig _activeConfig = null;
        private bool _outputDebugData = false;

        private bool _analysisEnabled = false;

        public bool IsAnalysisEnabled
        {
            get { return _analysisEnabled; }
            // Acts only on a real change. Disabling hides the windows, and that call's own
            // assignment of false sees no change, so it does not recurse; enabling marks the
            // analysis stale so the next Update recomputes. Listeners are notified after the new
            // state is stored.
            set 
            { 
                if (_analysisEnabled != value)
                {
                    _analysisEnabled = value;

                    if (!_analysisEnabled)
                    {
                        ShowActivityAnalysisWindows(false);
                    }
                    else
                    {
                        this.Invalidated = true;
                    }

                    if (OnEnableChanged != null)
                    {
                        OnEnableChanged(this, value);
                    }
                }
            }
        }

        /// <summary>
        /// Set when the active graph or its configuration changes or analysis is enabled; cleared
        /// only by Update after it runs PerformAnalysis.
        /// </summary>
        public bool Invalidated { get; set; }

        private static ActivityAnalysisManager _instance = null;
        /// <summary>
        /// Created on first access; the private constructor makes this the only way to obtain an
        /// instance.
        /// </summary>
        public static ActivityAnalysisManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ActivityAnalysisManager();
                }

                return _instance;
            }
        }

        private ActivityAnalysisManager()
        {
            // Any failure, such as a missing key (OpenSubKey then returns null) or a value that
            // bool.Parse rejects, leaves debug output off.
            try
            {
                string configPath = @"SOFTWARE\Bellevex\MultiSpect";
                RegistryKey configKey = Registry.LocalMachine.OpenSubKey(configPath);
                object debugEnabledResult = configKey.GetValue("ActivityAnalysisDebugEnabled");
                if (debugEnabledResult != null)
                {
                    _outputDebugData = bool.Parse(debugEnabledResult.ToString());
                }
                else
                {
                    _outputDebugData = false;
                }
            }
            catch (Exception)
            {
                _outputDebugData = false;
            }
        }

        public void ShowActivityAnalysisWindows(bool show)
        {
            // Only windows not already in the requested state are shown or hidden, and the enabled
            // flag is set last; going through the property raises OnEnableChanged and, when
            // enabling, marks the analysis stale.
            if (show)
            {
                if (!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisNuclides))
                {
                    ShowNuclidesForm(true);
                }

                if (!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisTable))
                {
                    ShowTableForm(true);
                }

                if (!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisOptions))
                {
                    ShowOptionsForm(true);
                }

                IsAnalysisEnabled = true;
            }
            else
            {
                if (WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisNuclides))
                {
                    ShowNuclidesForm(false);
                }

                if (WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisTable))
                {
                    ShowTableForm(false);
                }

                if (WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ActivityAnalysisOptions))
                {
                    ShowOptionsForm(false);
                }

                IsAnalysisEnabled = false;
            }
        }

        public void ShowNuclidesForm(bool show)
        {
            // WindowMgr hands back the window object whether or not it is shown; its configuration
            // is assigned only when it goes from hidden to shown, with the main spectrometer
            // window as owner, and later changes reach it through OnActiveAnalysisChanged.
            var form = WindowMgr.Instance.GetWindow<ActivityAnalysisNuclidesForm>(WindowMgr.WindowID.ActivityAnalysisNuclides);

            if (show)
            {
                if (!form.Visible)
                {
                    form.ActivityConfig = USBSpectrometer.USBSpectrometerInstance.ActiveActivityAnalysis;
                    form.Show(USBSpectrometer.USBSpectrometerInstance);
                }
            }
            else
            {
                form.Hide();
            }
        }

        public void ShowOptionsForm(bool show)
        {
            var form = WindowMgr.Instance.GetWindow<ActivityAnalysisOptionsForm>(WindowMgr.WindowID.ActivityAnalysisOptions);

            if (show)
            {
                if (!form.Visible)
                {
                    form.ActivityConfig = USBSpectrometer.USBSpectrometerInstance.ActiveActivityAnalysis;
                    form.Show(USBSpectrometer.USBSpectrometerInstance);
                }
            }
            else
            {
                form.Hide();
            }
        }

        public void ShowTableForm(bool show)
        {
            var form = WindowMgr.Instance.GetWindow<ActivityAnalysisTableForm>(WindowMgr.WindowID.ActivityAnalysisTable);

            if (show)
            {
                if (!form.Visible)
                {
                    // Results come from the active measurement graph only when it is a GammaGraph;
                    // any other graph type leaves the table without results.
                    if (USBSpectrometer.USBSpectrometerInstance.ActiveMeasurementGraph is GammaGraph)
                    {
                        form.AnalysisResults = (USBSpectrometer.USBSpectrometerInstance.ActiveMeasurementGraph as GammaGraph).ActivityAnalysisResults;
                    }
                    else
                    {
                        form.AnalysisResults = null;
                    }
                    
                    form.Show(USBSpectrometer.USBSpectrometerInstance);
                }
            }
            else
            {
                form.Hide();
                // Hiding also drops the results reference, so the hidden window holds none until
                // showing it assigns them again.
                form.AnalysisResults = null;
            }
        }

        public void OnActiveAnalysisChanged(GammaGraph graph)
        {
            // The handler is detached from the old configuration before switching, so edits to a
            // graph that is no longer active stop marking the analysis stale.
            if (_activeConfig != null)
            {
                _activeConfig.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(_activeConfig_PropertyChanged);
            }

            if(graph == null)
            {
                _activeConfig = null;
            }
            else
            {
                _activeConfig = graph.ActivityAnalysisConfig;
            }
            
            if (_activeConfig != null)
            {
                _activeConfig.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_activeConfig_PropertyChanged);
            }

            // Always marked stale, even for a null graph, so the next Update calls
            // PerformAnalysis, which returns false at once for a null graph.
            this.Invalidated = true;

            // Only windows already visible are pointed at the new graph's data; hidden ones
            // receive data when the matching Show method opens them.
            if(this.IsAnalysisEnabled)
            {
                var nuclidesForm = WindowMgr.Instance.GetWindow<ActivityAnalysisNuclidesForm>(WindowMgr.WindowID.ActivityAnalysisNuclides);
                if (nuclidesForm.Visible)
                {
                    nuclidesForm.ActivityConfig = (graph == null) ? null : graph.ActivityAnalysisConfig;
                }

                var tableForm = WindowMgr.Instance.GetWindow<ActivityAnalysisTableForm>(WindowMgr.WindowID.ActivityAnalysisTable);
                if (tableForm.Visible)
                {
                    tableForm.AnalysisResults = (graph == null) ? null : graph.ActivityAnalysisResults;
                }

                var optionsForm = WindowMgr.Instance.GetWindow<ActivityAnalysisOptionsForm>(WindowMgr.WindowID.ActivityAnalysisOptions);
                if (optionsForm.Visible)
                {
                    optionsForm.ActivityConfig = (graph == null) ? null : graph.ActivityAnalysisConfig;
                }
            }
        }

        private void _activeConfig_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.Invalidated = true;
        }

        /// <summary>
        /// Builds the energy lines to analyse, each with a peak region centred on the line. For the
        /// 11NDV multiple-container type every calibration efficiency of every line becomes a
        /// source with its own width factor, so one line can appear several times. For any other
        /// container one width factor from the configuration is used, and a line is included only
        /// if it has an efficiency for that container.
        /// </summary>
        private List<AnalysisSource> DetermineAnalysisSources(Spectrum spectrum, ActivityAnalysisConfig config)
        {
            List<AnalysisSource> sources = new List<AnalysisSource>();

            foreach (var radsource in config.RadiationSources)
            {
                if (config.Container == ContainerType.Bellevex_11NDV_Multiple)
                {
                    // Add all the 11NDV energy lines with known efficiencies.

                    foreach (var line in radsource.Value.EnergyLines)
                    {
                        foreach (MSRadiationSourceCalibrationEfficiency ef in line.CalibrationEfficiencys)
                        {
                            // The two-tailed value is divided by sqrt(2 ln 2) ≈ 1.1774 before
                            // being passed to GetPeakRoiWidth; for example a value of 2.0 becomes
                            // about 1.699.
                            double twosigma = Get2TailedKAlphaPeakROIWidth(ef.PeakROIWidthFactor) / Math.Sqrt(2 * Math.Log(2));
                            double peakROIWidth = spectrum.GetPeakRoiWidth(ef.EnergyLine.Energy, twosigma);

                            var source = new AnalysisSource();
                            source.EnergyLine = line;
                            source.RadiationSource = radsource.Value;
                            // The width is split evenly around the line energy: a 661.7 line with
                            // width 4.0 spans 659.7 to 663.7.
                            source.ROIStart = line.Energy - peakROIWidth / 2;
                            source.ROIEnd = line.Energy + peakROIWidth / 2;
                            source.Efficiency = ef.ActivityEfficiency;
                            source.EfficiencyError = ef.ActivityEfficiencyError;

                            sources.Add(source);
                        }
                    }
                }
                else
                {
                    double twosigma = Get2TailedKAlphaPeakROIWidth(config.PeakROIWidthFactor) / Math.Sqrt(2 * Math.Log(2));

                    foreach (var line in radsource.Value.EnergyLines)
                    {
                        // Lines with no efficiency for the selected container are skipped.
                        var efy = line.Efficiencys.Find(config.Container);
                        if (efy != null)
                        {
                            double peakROIWidth = spectrum.GetPeakRoiWidth(efy.EnergyLine.Energy, twosigma);

                            var source = new AnalysisSource();
                            source.EnergyLine = efy.EnergyLine;
                            source.RadiationSource = radsource.Value;
                            source.ROIStart = efy.EnergyLine.Energy - peakROIWidth / 2;
                            source.ROIEnd = efy.EnergyLine.Energy + peakROIWidth / 2;
                            source.Efficiency = efy.ActivityEfficiency;
                            source.EfficiencyError = efy.ActivityEfficiencyError;

                            sources.Add(source);
                        }
                    }
                }
            }

            return sources;
        }

        public bool PerformAnalysis(GammaGraph spectrumGraph)
        {
            if (spectrumGraph == null)
            {
                return false;
            }

            ActivityAnalysisConfig config = spectrumGraph.ActivityAnalysisConfig;
            ActivityAnalysisResults results = spectrumGraph.ActivityAnalysisResults;

            FileStream stream = null;
            StreamWriter sw = null;
            
            // For these two container types nothing is computed here; stored database rows are
            // copied in before the debug file or detector checks are reached.
            if (spectrumGraph.ActivityAnalysisConfig.Container == ContainerType.Raymon_Ampoule_2ml ||
                spectrumGraph.ActivityAnalysisConfig.Container == ContainerType.Raymon_Whole_Blood)
            {
                //Read the analysis results from the database.
                ReadResultsFromDB(spectrumGraph);
                results.RaiseChangedEvent();
                return true;
            }
            
            bool writeToFile = _outputDebugData;
            
            // The debug file is deleted and recreated on every run, so it holds only the latest
            // analysis; if it cannot be prepared the user is told and analysis continues without
            // it.
            if (_outputDebugData)
            {
                try
                {
                    string directoryName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    directoryName = System.IO.Path.Combine(directoryName, "MultispectDebug");

                    if (!System.IO.Directory.Exists(directoryName))
                    {
                        System.IO.Directory.CreateDirectory(directoryName);
                    }

                    string fileName = System.IO.Path.Combine(directoryName, "ActivityAnalysisDebug.csv");
                    if (System.IO.File.Exists(fileName))
                    {
                        System.IO.File.Delete(fileName);
                    }
                    
                    stream = System.IO.File.Open(fileName, FileMode.OpenOrCreate, FileAccess.Write);
                    sw = new StreamWriter(stream);
                    
                    sw.WriteLine("ns,background,ke, σke, ts, d, n, m, confidence (1-tailed), confidence (2-tailed)");
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Unable to write activity analysis debug values to file - " + exc.Message);

                    writeToFile = false;
                }
            }
            
            // Results are cleared before the detector check, so a detector that does its own
            // analysis leaves the graph with an empty result list and a false return.
            results.Reset(config);

            // A non-zero product id on the spectrum's detector hands the analysis to the detector;
            // the debug writer is closed before returning.
            if (DeviceMgr.Instance.GetDetector(spectrumGraph.Spectrum.DetectorID).DeviceProductID != 0)
            {
                if (writeToFile)
                {
                    sw.Close();
                    stream.Close();
                }

                return false;    //Performed by the MCA.
            }

            List<AnalysisSource> sources = DetermineAnalysisSources(spectrumGraph.Spectrum, spectrumGraph.ActivityAnalysisConfig);
            double[] rebinned = new double[RM_ANALYSIS_REBIN_BINS];

            // Regardless of the total width of the ROI, we need to rebin into 3626 bins of width 0.8275 for the analysis to work.
            double liveTime = 0;

            // Aggregated spectra are rebinned input by input and summed; every input must share
            // the first input's live time, which becomes the live time of the sum rather than a
            // total. With no inputs the live time stays 0 and every bin stays 0.
            if (spectrumGraph.Spectrum.SpectrumType == SpectrumType.Aggregation)
            {
                if (spectrumGraph.Spectrum.AggregationInputs.Length > 0)
                {
                    liveTime = spectrumGraph.Spectrum.AggregationInputs[0].LiveTime;
                
                    foreach (Spectrum subSpectrum in spectrumGraph.Spectrum.AggregationInputs)
                    {
                        if (subSpectrum.LiveTime != liveTime)
                        {
                            MessageBox.Show("Unable to analyse an aggregation spectrum when the input spectra contain different live times.", "Activity Analysis Error");

                            if (writeToFile)
                            {
                                sw.Close();
                                stream.Close();
                            }

                            return false;
                        }

                        double[] innerSpec = new double[RM_ANALYSIS_REBIN_BINS];

                        // Zero offset and slope RM_ANALYSIS_REBIN_WIDTH define the grid each input
                        // is transformed onto, so bins from different inputs line up before
                        // summing.
                        var calibration = new EnergyCalibration();
                        calibration.FitOrder = 1;
                        calibration.FittingCoefficients[0] = 0.0;
                        calibration.FittingCoefficients[1] = RM_ANALYSIS_REBIN_WIDTH;
                        subSpectrum.Transform(innerSpec, calibration, subSpectrum.InterpolateIntegersOnly);  // Handles shifting and rebinning for us.

                        for (int n = 0; n < RM_ANALYSIS_REBIN_BINS; n++)
                        {
                            rebinned[n] += innerSpec[n];
                        }
                    }
                }
            }
            else
            {
                var calibration = new EnergyCalibration();
                calibration.FitOrder = 1;
                calibration.FittingCoefficients[0] = 0.0;
                calibration.FittingCoefficients[1] = RM_ANALYSIS_REBIN_WIDTH;
                spectrumGraph.Spectrum.Transform(rebinned, calibration, true);  // Handles shifting and rebinning for us.

                liveTime = spectrumGraph.Spectrum.LiveTime;
            }

            // alpha1Critical, alpha1Mda and mdaConfidence all come from the critical-limit
            // confidence level; only the two-tailed factor uses the confidence-limit level.
            KAlpha1T alpha1Critical = new KAlpha1T(Maths.Get1TailedKAlpha(config.ConfidenceLevelForCriticalLimit));
            KAlpha2T alpha2Confidence = new KAlpha2T(Maths.Get2TailedKAlphaConfidence(config.ConfidenceLevelForConfidenceLimits));
            KAlpha1T alpha1Mda = new KAlpha1T(Maths.Get1TailedKAlpha(config.ConfidenceLevelForCriticalLimit));
            KAlpha1T mdaConfidence = new KAlpha1T(Maths.Get1TailedKAlpha(config.ConfidenceLevelForCriticalLimit));
            
            foreach (var source in sources)
            {
                // Find the energy bins
                int startBin = (int)Math.Floor(source.ROIStart / RM_ANALYSIS_REBIN_WIDTH);
                // Rounding outward keeps the whole region inside the bins: 659.7 to 663.7 gives
                // 659.7/0.8275 ≈ 797.2 → 797 and 663.7/0.8275 ≈ 802.05 → 803, so 6 peak bins.
                int endBin = (int)Math.Ceiling(source.ROIEnd / RM_ANALYSIS_REBIN_WIDTH);

                // Background windows are given in energy units and rounded up to whole bins, e.g.
                // 5.0 / 0.8275 ≈ 6.04 → 7; they widen the region on each side, giving bins 790 to
                // 810 for the example above.
                int backgroundLowerBins = (int)(Math.Ceiling(config.LowerBackgroundWindow / RM_ANALYSIS_REBIN_WIDTH));
                int backgroundUpperBins = (int)(Math.Ceiling(config.UpperBackgroundWindow / RM_ANALYSIS_REBIN_WIDTH));
                BackgroundBins background = new BackgroundBins(backgroundLowerBins, backgroundUpperBins);

                int roiStart = startBin - backgroundLowerBins;
                int roiEnd = endBin + backgroundUpperBins;

                double peakEnergy;
                double peakCounts, backgroundCounts, peakCountsKnown, peakCountsKnownError;
                double roiStatus, lightLevelStatus, peakCountsFromROI, peakCountsTotal;
                double peakCountsError, backgroundCountsError;
                double peakEnergyError;
                double peakCounts_Error95Confidence, peakCounts_Error95ConfidenceMinus;

                // Only peakCounts and backgroundCounts from this call feed the calculations below;
                // roiStart and roiEnd are passed by reference to GetROI.
                Spectrum.spectrumROIAnalysis(spectrumGraph.Spectrum.GetROI(rebinned, ref roiStart, ref roiEnd), background, 0.0, 0.0, 0.0, 0.0,
                    out peakCounts, out backgroundCounts, out peakEnergy, out peakCountsFromROI,
                    out peakCountsTotal, out peakEnergyError, out peakCountsError, out backgroundCountsError,
                    out roiStatus, out lightLevelStatus, out peakCounts_Error95Confidence, out peakCounts_Error95ConfidenceMinus, out peakCountsKnown, out peakCountsKnownError);

                // The line's stored efficiency serves as the count rate in every activity formula.
                double countRate = source.Efficiency;
                double countRateError = source.EfficiencyError;

                double activity = SpectralAnalysis.CalculateActivity(liveTime, backgroundCounts, countRate);
                double knownNetPeakCounts = peakCounts - backgroundCounts; // Calculate from those known areas.

                // The peak bin count (endBin − startBin) and only the lower background bin count
                // are passed to the limit calculations.
                double criticalLimit = SpectralAnalysis.CalculateConcurrentCriticalLimitOfActivity(liveTime, endBin - startBin, backgroundLowerBins, alpha1Critical, knownNetPeakCounts, countRate);
                
                double activityConf = 0.0;
                double UL = 0.0;
                double MDA = 0.0;

                SpectralAnalysis.CalculateConcurrentMDA(liveTime, endBin - startBin, backgroundLowerBins, alpha1Mda, mdaConfidence, knownNetPeakCounts, ref MDA, countRate, countRateError);

                // Above the critical limit a confidence error is computed and the upper limit
                // stays 0; otherwise an upper limit is computed and the error stays 0.
                if ((activity > criticalLimit))
                {
                    activityConf = SpectralAnalysis.CalculateConcurrentActivityError(liveTime, endBin - startBin, backgroundLowerBins, alpha2Confidence, knownNetPeakCounts, backgroundCounts, countRate);
                }
                else
                {
                    UL = SpectralAnalysis.CalculateConcurrentActivityUpperLimit(liveTime, endBin - startBin, backgroundLowerBins, alpha1Critical, knownNetPeakCounts, backgroundCounts, countRate);
                }

                // Every value is scaled by the results' weight factor; activity goes through
                // CalculateActivityPerKg while the others are divided directly.
                activity = SpectralAnalysis.CalculateActivityPerKg(activity, results.WeightFactor);
                criticalLimit = criticalLimit / results.WeightFactor;
                MDA = MDA / results.WeightFactor;
                activityConf = activityConf / results.WeightFactor;
                UL = UL / results.WeightFactor;

                results.Results.Add(
                    new ActivityAnalysisResults.ActivityResult { Activity = activity, CriticalLimit = criticalLimit, Error = activityConf, MDA = MDA, UpperLimit = UL, RadiationSource = source.RadiationSource, EnergyLine = source.EnergyLine }
                    );

                // Each row follows the column order of the header written when the file was
                // opened.
                if (writeToFile)
                {
                    sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}", 
                        backgroundCounts, 
                        knownNetPeakCounts, 
                        countRate, 
                        countRateError, 
                        liveTime,
                        alpha1Mda.Value / 4.112,
                        endBin - startBin,
                        background.TotalBackgroundBins,
                        alpha1Critical.Value,
                        alpha2Confidence.Value));
                }
            }

            if (writeToFile)
            {
                sw.Close();
                stream.Close();
            }

            results.RaiseChangedEvent();

            return true;
        }


        /// <summary>
        /// Stored rows whose radiation source is not in RadiationSourceDB, or whose energy-line id
        /// is not found on that source, are skipped, so only rows resolving to both are added.
        /// </summary>
        private void ReadResultsFromDB(GammaGraph spectrumGraph)
        {
            //Empty the existing results.
            spectrumGraph.ActivityAnalysisResults.Reset(spectrumGraph.ActivityAnalysisConfig);

            using (SpectDB.DBContext db = SpectDB.DB.CreateContext())
            {
                foreach (var resultInstance in db.GetRaymonActivityResults(spectrumGraph.Spectrum.DBId))
                {
                    if (RadiationSourceDB.Instance.RadiationSources.Contains(resultInstance.RadiationSourceID))
                    {
                        var result = new ActivityAnalysisResults.ActivityResult();
                        result.RadiationSource = RadiationSourceDB.Instance.RadiationSources[resultInstance.RadiationSourceID];
                        
                        foreach (var energyLine in result.RadiationSource.EnergyLines)
                        {
                            if (energyLine.DBId == resultInstance.EnergyLineID)
                            {
                                result.EnergyLine = energyLine;
                                break;
                            }
                        }

                        if (result.EnergyLine != null)
                        {
                            result.Activity = resultInstance.Activity;
                            result.CriticalLimit = resultInstance.CriticalLimit;
                            result.Error = resultInstance.Error;
                            result.MDA = resultInstance.MDA;
                            result.UpperLimit = resultInstance.MDA;	//Keep these two the same as they can not change online.

                            spectrumGraph.ActivityAnalysisResults.Results.Add(result);
                        }
                    }
                }
            }

        }


        public void Update(GammaGraph graph, bool force)
        {
            // Invalidated is cleared whether PerformAnalysis succeeds or returns false, so a
            // failed run is not retried until something marks the analysis stale again.
            if (Invalidated && (IsAnalysisEnabled || force))
            {
                PerformAnalysis(graph);
                Invalidated = false;
            }
        }


    }
}
