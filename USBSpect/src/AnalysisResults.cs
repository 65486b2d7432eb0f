/*
 * Tracks per-source peak analysis results. A RadiationSourceAnalysis is created the first time a
 * radiation source is requested, and a list (for ordered iteration) and a dictionary (for lookup)
 * are kept in step. Each tracked source's energy line collection is watched so that removed lines
 * are dropped from their analysis. GetResults applies the configured filters to every tracked line
 * in parallel, sets each line's IncludedInResults flag and collects the lines that pass;
 * GetEnergyLines and the CSV export both go through it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Specialized;
using System.Globalization;
using System.Windows.Forms;
using USBSpect.Model;
using System.Threading.Tasks;

namespace USBSpect
{
    public class AnalysisResults
    {
        /// <summary>
        /// The list and the lookup hold the same analyses; the indexer, Clear and Clean each change
        /// both, so iteration and lookup stay consistent.
        /// </summary>
        private List<RadiationSourceAnalysis> _radiationSources = new List<RadiationSourceAnalysis>();
        private Dictionary<RadiationSource, RadiationSourceAnalysis> _radiationSourcesLookup = new Dictionary<RadiationSource, RadiationSourceAnalysis>();

        public List<RadiationSourceAnalysis> RadiationSources
        {
            get { return _radiationSources; }
        }

        /// <summary>
        /// Get-or-create: a source not yet tracked gets a new analysis, is added to both
        /// collections and has its energy line collection subscribed to once. Reading the indexer
        /// for an unknown source therefore changes the set of tracked sources and what GetResults
        /// returns.
        /// </summary>
        public RadiationSourceAnalysis this[MSRadiationSource radiationSource]
        {
            get
            {
                RadiationSourceAnalysis radiationSourceAnalysis;

                if (!_radiationSourcesLookup.TryGetValue(radiationSource, out radiationSourceAnalysis))
                {
                    radiationSourceAnalysis = new RadiationSourceAnalysis(radiationSource);
                    _radiationSources.Add(radiationSourceAnalysis);
                    _radiationSourcesLookup.Add(radiationSource, radiationSourceAnalysis);

                    radiationSource.EnergyLines.CollectionChanged += EnergyLines_CollectionChanged;
                }

                return radiationSourceAnalysis;
            }
        }

        /// <summary>
        /// Only tests membership; unlike the indexer it never creates an entry or subscribes to
        /// anything.
        /// </summary>
        public bool Contains(MSRadiationSource radiationSource)
        {
            return _radiationSourcesLookup.ContainsKey(radiationSource);
        }

        /// <summary>
        /// Finds the tracked source by comparing each key's energy line collection with the sender
        /// by reference, scanning all tracked sources. Only Remove is acted on: each removed line
        /// is taken out of that source's analysis, while additions, replacements and resets leave
        /// the analysis as it is.
        /// </summary>
        private void EnergyLines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RadiationSource radiationSource = _radiationSourcesLookup.Keys.FirstOrDefault(s => s is MSRadiationSource && object.ReferenceEquals(((MSRadiationSource)s).EnergyLines, sender));
            // The sender is a source's energy line collection; events from the collections of
            // untracked sources are ignored.
            if (radiationSource == null || !_radiationSourcesLookup.ContainsKey(radiationSource))
                return;

            RadiationSourceAnalysis analysis = _radiationSourcesLookup[radiationSource];
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (MSEnergyLine energyLine in e.OldItems)
                {
                    analysis.Remove(energyLine);
                }
            }
        }

        /// <summary>
        /// Goes through the source indexer first, so asking for a line of an untracked source
        /// starts tracking that source as well.
        /// </summary>
        public EnergyLineAnalysis this[MSEnergyLine energyLine]
        {
            get
            {
                return this[energyLine.RadiationSource][energyLine];
            }
        }

        /// <summary>
        /// A line passes only if every enabled filter accepts it, and a line without a radiation
        /// source always fails. The energy range is inclusive at both ends: with limits of 100 and
        /// 200 keV, a line at 200 keV passes and one at 200.1 keV fails.
        /// </summary>
        private bool DoFiltersPass(AnalysisConfig analysisConfig, EnergyLineAnalysis energyLineAnalysis)
        {
            bool passedFilter = true;

            if (energyLineAnalysis.EnergyLine.RadiationSource == null)
                return false;

            if (analysisConfig.AnalysisFilter.FilterMinimumIntensity && energyLineAnalysis.RelativeIntensity < analysisConfig.AnalysisFilter.MinimumRelativeIntensity)
                passedFilter = false;

            if (analysisConfig.AnalysisFilter.FilterEnergyRange)
            {
                if (energyLineAnalysis.Energy < analysisConfig.AnalysisFilter.MinimumEnergy || energyLineAnalysis.Energy > analysisConfig.AnalysisFilter.MaximumEnergy)
                    passedFilter = false;
            }

            if (analysisConfig.AnalysisFilter.FilterHalfLife)
            {
                // Once the half-life filter is on, the minimum always applies, but a
                // MaximumHalfLife of zero or less disables the upper limit. With a minimum of 10
                // and a maximum of 0, any half-life of 10 or more passes.
                if (energyLineAnalysis.EnergyLine.RadiationSource.HalfLife < analysisConfig.AnalysisFilter.MinimumHalfLife || ((analysisConfig.AnalysisFilter.MaximumHalfLife > 0) && (energyLineAnalysis.EnergyLine.RadiationSource.HalfLife > analysisConfig.AnalysisFilter.MaximumHalfLife))) 
                    passedFilter = false;
            }

            return passedFilter;
        }

        /// <summary>
        /// Returns a new list and, as a side effect of GetResults, updates every tracked line's
        /// IncludedInResults flag.
        /// </summary>
        public List<EnergyLineAnalysis> GetEnergyLines(AnalysisConfig analysisConfig)
        {
            List<EnergyLineAnalysis> energyLineResults = new List<EnergyLineAnalysis>();
            GetResults(analysisConfig, energyLineResults);

            return energyLineResults;
        }

        /// <summary>
        /// Sources are processed concurrently with Parallel.ForEach, so lines from different
        /// sources may reach the list in any order; within one source they keep the order of its
        /// EnergyLines. A null list is allowed: the flags are still updated but nothing is
        /// collected.
        /// </summary>
        public void GetResults(AnalysisConfig analysisConfig, List<EnergyLineAnalysis> energyLineResults)
        {
            Parallel.ForEach(_radiationSources, radiationSourceAnalysis => 
            {
                // With this filter on, each source is all or nothing: its passing lines are
                // reported only if at least one of them has a detected peak. For lines A (passes,
                // peak), B (passes, no peak) and C (fails), the first loop flags the source from A
                // and marks B and C excluded. The second loop then adds A and B and marks only C
                // excluded. Without A, all three stay excluded.
                if (analysisConfig.AnalysisFilter.FilterPassedEnergyLines)
                {
                    // Gather a list of all results that pass the filter, identify whether any have a peak detected.
                    bool peakDetected = false;
                    foreach (EnergyLineAnalysis energyLineAnalysis in radiationSourceAnalysis.EnergyLines)
                    {
                        if (DoFiltersPass(analysisConfig, energyLineAnalysis) && energyLineAnalysis.PeakDetected)
                            peakDetected = true;
                        else
                            energyLineAnalysis.IncludedInResults = false;
                    }

                    if (peakDetected)
                    {
                        // If we found at least one peak, add all the results
                        foreach (EnergyLineAnalysis energyLineAnalysis in radiationSourceAnalysis.EnergyLines)
                        {
                            bool doFiltersPass = DoFiltersPass(analysisConfig, energyLineAnalysis);
                            if (doFiltersPass && energyLineResults != null)
                                lock (energyLineResults) { energyLineResults.Add(energyLineAnalysis); }

                            energyLineAnalysis.IncludedInResults = doFiltersPass;
                        }
                    }
                }
                else
                {
                    // Add normally if not filtering by peak found.
                    foreach (EnergyLineAnalysis energyLineAnalysis in radiationSourceAnalysis.EnergyLines)
                    {
                        bool doFiltersPass = DoFiltersPass(analysisConfig, energyLineAnalysis);
                        if (doFiltersPass && energyLineResults != null)
                            lock (energyLineResults) { energyLineResults.Add(energyLineAnalysis); }

                        energyLineAnalysis.IncludedInResults = doFiltersPass;
                    }
                }
            });
        }

        /// <summary>
        /// Unsubscribes from every tracked source's energy line collection before emptying both
        /// collections, so removal events from those collections no longer reach this object.
        /// </summary>
        public void Clear()
        {
            foreach (RadiationSourceAnalysis radSourceAnalysis in _radiationSources)
            {
                (radSourceAnalysis.RadiationSource as MSRadiationSource).EnergyLines.CollectionChanged -= EnergyLines_CollectionChanged;
            }
            _radiationSources.Clear();
            _radiationSourcesLookup.Clear();
        }

        public void Clean()
        {
            // Iterates backwards so RemoveAt does not shift entries not yet visited. Sources whose
            // State is None are dropped from both collections; every other source cleans its own
            // analysis.
            for (int i = _radiationSources.Count - 1; i >= 0; i--)
            {
                RadiationSourceAnalysis radSourceAnalysis = _radiationSources[i];
                if (radSourceAnalysis.State == AnalysisState.None)
                {
                    _radiationSources.RemoveAt(i);
                    _radiationSourcesLookup.Remove(radSourceAnalysis.RadiationSource);
                }
                else
                {
                    radSourceAnalysis.Clean();
                }
            }
        }

        /// <summary>
        /// Writes setting name/value rows, then optionally the measurement date and detector
        /// serial, then a column header row and one row per passing line in the order
        /// GetEnergyLines returns. The file is overwritten and encoded as UTF-8. The activity
        /// columns are added to both the header and the data rows only when includeActivityResults
        /// is true, so the columns stay aligned.
        /// </summary>
        public void SaveAsCsvFile(string path, AnalysisConfig analysisConfig, Spectrum spectrum, bool includeActivityResults)
        {
            using (StreamWriter streamWriter = new StreamWriter(path, false, Encoding.UTF8))
            {
                AddToCsvLine(streamWriter, "FWnMn");
                AddToCsvLine(streamWriter, analysisConfig.AnalysisFilter.FwnmN);
                streamWriter.WriteLine();

                AddToCsvLine(streamWriter, "Critical limit confidence level");
                AddToCsvLine(streamWriter, analysisConfig.CriticalLimitConfidenceLevel);
                streamWriter.WriteLine();

                AddToCsvLine(streamWriter, "Confidence limit confidence level");
                AddToCsvLine(streamWriter, analysisConfig.ConfidenceLimitConfidenceLevel);
                streamWriter.WriteLine();

                AddToCsvLine(streamWriter, "Peak ROI width factor");
                AddToCsvLine(streamWriter, analysisConfig.PeakROIWidthConfidenceLevel);
                streamWriter.WriteLine();

                AddToCsvLine(streamWriter, "Energy interval (keV)");
                AddToCsvLine(streamWriter, analysisConfig.EnergyInterval);
                streamWriter.WriteLine();

                if (includeActivityResults)
                {
                    AddToCsvLine(streamWriter, "Measurement Date");
                    AddToCsvLine(streamWriter, spectrum.Date.ToShortDateString());
                    streamWriter.WriteLine();

                    AddToCsvLine(streamWriter, "Detector Serial");
                    AddToCsvLine(streamWriter, spectrum.DetectorSerialNumber);
                    streamWriter.WriteLine();
                }

                AddToCsvLine(streamWriter, "Source");
                AddToCsvLine(streamWriter, "Energy (keV)");
                AddToCsvLine(streamWriter, "Relative Intensity");
                AddToCsvLine(streamWriter, "Analysis");
                AddToCsvLine(streamWriter, "Peak Detected");

                AddToCsvLine(streamWriter, "Gross Count");
                AddToCsvLine(streamWriter, "Net Count");
                AddToCsvLine(streamWriter, "Centroid (keV)");
                AddToCsvLine(streamWriter, "FWHM (keV)");
                AddToCsvLine(streamWriter, "FWnM (keV)");
                AddToCsvLine(streamWriter, "FW Ratio");
                AddToCsvLine(streamWriter, "Critical Limit");
                AddToCsvLine(streamWriter, "Lower Confidence Limit");
                AddToCsvLine(streamWriter, "Upper Confidence Limit");
                AddToCsvLine(streamWriter, "Background Slope");
                AddToCsvLine(streamWriter, "Background Offset");
                AddToCsvLine(streamWriter, "Peak Region Start Channel");
                AddToCsvLine(streamWriter, "Peak Region Stop Channel");
                AddToCsvLine(streamWriter, "ROI Start Channel Energy (keV)");
                AddToCsvLine(streamWriter, "ROI Stop Channel Energy (keV)");
                AddToCsvLine(streamWriter, "Peak Region Start Energy (keV)");
                AddToCsvLine(streamWriter, "Peak Region Stop Energy (keV)");
                AddToCsvLine(streamWriter, "Notes");

                if (includeActivityResults)
                {
                    AddToCsvLine(streamWriter, "Net cps");
                    AddToCsvLine(streamWriter, string.Format("Activity ({0})", MeasurementUnitsConverter.ActivityUnits));
                    AddToCsvLine(streamWriter, string.Format("Activity Lower Confidence ({0})", MeasurementUnitsConverter.ActivityUnits));
                    AddToCsvLine(streamWriter, string.Format("Activity Upper Confidence ({0})", MeasurementUnitsConverter.ActivityUnits));
                }

                streamWriter.WriteLine();

                // Calling GetEnergyLines here also refreshes every line's IncludedInResults flag
                // as part of the export.
                foreach (EnergyLineAnalysis energyLineAnalysis in GetEnergyLines(analysisConfig))
                {
                    // The per-line configuration supplies the user's text written in the Notes
                    // column.
                    EnergyLineConfig energyLineConfig = analysisConfig[energyLineAnalysis.EnergyLine as MSEnergyLine];

                    AddToCsvLine(streamWriter, energyLineAnalysis.NuclideName);
                    AddToCsvLine(streamWriter, energyLineAnalysis.Energy);
                    AddToCsvLine(streamWriter, energyLineAnalysis.RelativeIntensity);
                    AddToCsvLine(streamWriter, energyLineAnalysis.State);
                    AddToCsvLine(streamWriter, energyLineAnalysis.PeakDetected);

                    AddToCsvLine(streamWriter, energyLineAnalysis.GrossCount);
                    AddToCsvLine(streamWriter, energyLineAnalysis.NetCount);
                    AddToCsvLine(streamWriter, energyLineAnalysis.Centroid);
                    AddToCsvLine(streamWriter, energyLineAnalysis.Fwhm);
                    AddToCsvLine(streamWriter, energyLineAnalysis.Fwnm);
                    AddToCsvLine(streamWriter, energyLineAnalysis.FwRatio);
                    AddToCsvLine(streamWriter, energyLineAnalysis.CriticalLimit);
                    AddToCsvLine(streamWriter, energyLineAnalysis.LowerConfidenceLimit);
                    AddToCsvLine(streamWriter, energyLineAnalysis.UpperConfidenceLimit);
                    AddToCsvLine(streamWriter, energyLineAnalysis.BackgroundSlope);
                    AddToCsvLine(streamWriter, energyLineAnalysis.BackgroundOffset);
                    AddToCsvLine(streamWriter, energyLineAnalysis.RoiLowChannel);
                    AddToCsvLine(streamWriter, energyLineAnalysis.RoiHighChannel);
                    AddToCsvLine(streamWriter, energyLineAnalysis.RoiLowEnergy);
                    AddToCsvLine(streamWriter, energyLineAnalysis.RoiHighEnergy);
                    AddToCsvLine(streamWriter, energyLineAnalysis.PeakWidthRegionLowEnergy);
                    AddToCsvLine(streamWriter, energyLineAnalysis.PeakWidthRegionHighEnergy);
                    AddToCsvLine(streamWriter, energyLineConfig.UserText);
                    
                    if (includeActivityResults)
                    {
                        AddToCsvLine(streamWriter, energyLineAnalysis.NetCps);

                        // Activities are held in SI units and are converted to the display units
                        // selected in the application settings, then rounded to the converter's
                        // activity decimal count.
                        double activity = MeasurementUnitsConverter.GetActivity(energyLineAnalysis.Activity, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits);
                        double activityLower = MeasurementUnitsConverter.GetActivity(energyLineAnalysis.ActivityLowerConfidence, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits);
                        double activityUpper = MeasurementUnitsConverter.GetActivity(energyLineAnalysis.ActivityUpperConfidence, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits);

                        AddToCsvLine(streamWriter, Math.Round(activity, MeasurementUnitsConverter.ActivityDecimals));
                        AddToCsvLine(streamWriter, Math.Round(activityLower, MeasurementUnitsConverter.ActivityDecimals));
                        AddToCsvLine(streamWriter, Math.Round(activityUpper, MeasurementUnitsConverter.ActivityDecimals));
                    }

                    streamWriter.WriteLine();
                }

                streamWriter.Close();
            }
        }

        /// <summary>
        /// Writes one field followed by a comma, so every row, including its last field, ends with
        /// a comma. A string containing a comma or double quote is wrapped in quotes with each
        /// inner quote doubled. For example, He said "hi", x splits on the quote into three parts
        /// and is written as "He said ""hi"", x". Booleans become Yes or No. Anything else,
        /// including enum values and null, goes through Convert.ToString, which gives an empty
        /// field for null.
        /// </summary>
        private void AddToCsvLine(StreamWriter streamWriter, object o)
        {
            if (o is string)
            {
                string str = (string)o;

                bool hasComma = str.Contains(',');
                string[] split = str.Split(new char[] { '"' });
                int splitCount = split.Length;

                // A split count above one means the string held at least one double quote.
                if (hasComma || splitCount > 1)
                {
                    streamWriter.Write('"');

                    for (int i = 0; i < splitCount; i++)
                    {
                        if (i > 0)
                            streamWriter.Write(@"""""");

                        streamWriter.Write(split[i]);
                    }
                    streamWriter.Write('"');
                }
                else
                {
                    streamWriter.Write(str);
                }

            }
            else if (o is bool)
            {
                streamWriter.Write((bool)o ? "Yes" : "No");
            }
            else // Assumption of a number
            {
                // Numbers are written with the invariant culture, so a decimal comma cannot split
                // a field into two.
                streamWriter.Write(Convert.ToString(o, CultureInfo.InvariantCulture));
            }

            streamWriter.Write(',');
        }

    }
}
