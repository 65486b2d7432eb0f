/*
 * Holds the outcome of an activity analysis: the settings that Reset copies from an
 * ActivityAnalysisConfig, plus a list of ActivityResult rows, one per energy line. Each row stores
 * its values in SI units. Every read converts them to AppSettings.Instance.SelectedDisplayUnits,
 * so the displayed text follows the current unit choice. Whoever fills Results must then call
 * RaiseChangedEvent, because neither Reset nor edits to the list notify listeners.
 */
using System;
using System.Collections.Generic;
using USBSpect.Model;

namespace USBSpect
{
    public class ActivityAnalysisResults
    {
        public class ActivityResult
        {
            public MSRadiationSource RadiationSource { get; set; }
            public MSEnergyLine EnergyLine { get; set; }
            public double Activity { get; set; }
            public double CriticalLimit { get; set; }
            public double MDA { get; set; }
            public double Error { get; set; }
            public double UpperLimit { get; set; }
            /// <summary>
            /// A row passes when the measured activity is below the critical limit. For example,
            /// Activity 3 with CriticalLimit 5 gives true, while equal values give false.
            /// </summary>
            public bool Pass { get { return this.Activity < this.CriticalLimit; } }
            /// <summary>
            /// A passing row reports its upper limit and any other row reports its measured
            /// activity, each converted from SI to the display units on every read.
            /// </summary>
            public double Result
            {
                get
                {
                    if (Pass)
                    {
                        return MeasurementUnitsConverter.GetActivity(this.UpperLimit, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits);
                    }
                    return MeasurementUnitsConverter.GetActivity(this.Activity, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits);
                }
            }

            /// <summary>
            /// The value is rounded to ActivityDecimals and then formatted with G2, which keeps two
            /// significant digits, so 1234 prints as "1.2E+03". A passing row whose upper limit is
            /// negative shows blank text.
            /// </summary>
            public string ResultString
            {
                get
                {
                    if (Pass)
                    {
                        if (Result < 0)
                        {
                            return "";
                        }
                        return string.Format("Activity < {0}", Math.Round(Result, MeasurementUnitsConverter.ActivityDecimals).ToString("G2"));
                    }
                    return string.Format("{0}", Math.Round(Result, MeasurementUnitsConverter.ActivityDecimals).ToString("G2"));
                }
            }
            /// <summary>
            /// These three return blank or zero when the source or line is missing, so grid binding
            /// does not dereference null.
            /// </summary>
            public string RadiationSourceName { get { return RadiationSource == null ? "" : RadiationSource.Name; } }
            public string EnergyString { get { return EnergyLine == null ? "" : EnergyLine.Energy.ToString("0.00"); } }
            public double Energy { get { return EnergyLine == null ? 0 : EnergyLine.Energy; } }

            /// <summary>
            /// Passing rows report zero. Other rows convert Error from SI to the display units.
            /// </summary>
            public double Uncertainty
            {
                get
                {
                    if (!Pass)
                    {
                        return MeasurementUnitsConverter.GetActivity(this.Error, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits);
                    }
                    return 0;
                }
            }
            public string UncertaintyString
            {
                get
                {
                    if (!Pass)
                    {
                        // Math.Round with no digit count rounds to a whole number before G6
                        // formatting, so 12.7 shows as "13".
                        return Math.Round(Uncertainty).ToString("G6");
                    }
                    return string.Empty;
                }
            }
            /// <summary>
            /// The MDA is shown for every row, pass or not, with the same conversion and
            /// two-significant-digit format as ResultString.
            /// </summary>
            public string MDAString { get { return Math.Round(MeasurementUnitsConverter.GetActivity(this.MDA, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits), MeasurementUnitsConverter.ActivityDecimals).ToString("G2"); } }
        }

        public ContainerType Container { get; private set; }

        public double WeightFactor { get; private set; }

        public double ConfidenceLevelForCriticalLimit { get; private set; }
        public double LowerBackgroundWindow { get; private set; }
        public double UpperBackgroundWindow { get; private set; }

        public double PeakROIWidthFactor { get; private set; }

        public double ConfidenceLevelForConfidenceLimits { get; private set; }

        public List<ActivityResult> Results { get; private set; }

        public void Reset(ActivityAnalysisConfig config)
        {
            this.Container = config.Container;
            // Only beakers take their weight from the config; every other container gets a factor
            // of 1.0.
            this.WeightFactor = config.Container == ContainerType.Beaker ? config.BeakerWeight : 1.0;
            this.ConfidenceLevelForCriticalLimit = config.ConfidenceLevelForCriticalLimit;
            this.ConfidenceLevelForConfidenceLimits = config.ConfidenceLevelForConfidenceLimits;
            this.LowerBackgroundWindow = config.LowerBackgroundWindow;
            this.UpperBackgroundWindow = config.UpperBackgroundWindow;
            this.PeakROIWidthFactor = config.PeakROIWidthFactor;
            // The existing list is emptied rather than replaced, and no change event is raised
            // here.
            Results.Clear();
        }
       

        public ActivityAnalysisResults()
        {
            this.Results = new List<ActivityResult>();
        }

        public delegate void OnResultsChangedHandler(ActivityAnalysisResults results);
        /// <summary>
        /// This is raised only by RaiseChangedEvent, on whatever thread calls it, so subscribers
        /// that touch UI must marshal the call themselves.
        /// </summary>
        public event OnResultsChangedHandler OnResultsChanged;
        public void RaiseChangedEvent()
        {
            if (OnResultsChanged != null)
            {
                OnResultsChanged(this);
            }
        }
    }
}
