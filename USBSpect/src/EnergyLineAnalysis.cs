using System;
using System.ComponentModel;

namespace USBSpect
{
    /// <summary>
    /// The peak analysis of one energy line in a spectrum: its state, the peak region and the
    /// counts, widths, limits and activity found there.
    /// </summary>
    public class EnergyLineAnalysis : INotifyPropertyChanged
    {
        private AnalysisState _state = AnalysisState.NotAnalysed;
        private bool _includedInResults;

        public event PropertyChangedEventHandler PropertyChanged;

        public EnergyLineAnalysis(EnergyLine energyLine)
        {
            EnergyLine = energyLine;
        }

        public EnergyLine EnergyLine { get; private set; }

        public AnalysisState State
        {
            get { return _state; }
            set { if (_state != value) { _state = value; OnPropertyChanged(PropertyChangedArgs.State); } }
        }

        public bool IncludedInResults
        {
            get { return _includedInResults; }
            set { if (_includedInResults != value) { _includedInResults = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IncludedInResults))); } }
        }

        public string NuclideName { get { return EnergyLine.RadiationSource?.Name; } }
        public double Energy { get { return EnergyLine.Energy; } }
        public double RelativeIntensity { get { return EnergyLine.RelativeIntensity; } }

        #region results
        public bool PeakDetected { get; set; }
        public double PeakEnergy { get; set; }
        public double PeakGrossCount { get; set; }
        public double GrossCount { get; set; }
        public double NetCount { get; set; }
        public double BackgroundSlope { get; set; }
        public double BackgroundOffset { get; set; }
        public int RoiLowChannel { get; set; }
        public int RoiHighChannel { get; set; }
        public double RoiLowEnergy { get; set; }
        public double RoiHighEnergy { get; set; }
        public double PeakWidthRegionLowEnergy { get; set; }
        public double PeakWidthRegionHighEnergy { get; set; }
        public double Centroid { get; set; }
        public double Fwhm { get; set; }
        public double Fwnm { get; set; }
        public double FwRatio { get; set; }
        public double CriticalLimit { get; set; }
        public double LowerConfidenceLimit { get; set; }
        public double UpperConfidenceLimit { get; set; }
        public double NetCps { get; set; }
        public double Activity { get; set; }
        public double ActivityLowerConfidence { get; set; }
        public double ActivityUpperConfidence { get; set; }
        #endregion

        public void ResetResults()
        {
            PeakDetected = false;
            PeakEnergy = PeakGrossCount = GrossCount = NetCount = BackgroundSlope = BackgroundOffset = 0;
            RoiLowChannel = RoiHighChannel = 0;
            RoiLowEnergy = RoiHighEnergy = PeakWidthRegionLowEnergy = PeakWidthRegionHighEnergy = 0;
            Centroid = Fwhm = Fwnm = FwRatio = CriticalLimit = LowerConfidenceLimit = UpperConfidenceLimit = 0;
            NetCps = Activity = ActivityLowerConfidence = ActivityUpperConfidence = 0;
        }

        /// <summary>
        /// Activity (Bq) = net count rate / (efficiency × emission probability). For a detected peak
        /// the limits are kα standard deviations from the counting statistics of the net counts
        /// (taken from its confidence limits, made with the same kα) and the efficiency error,
        /// added in quadrature; otherwise the upper limit comes from the counts' upper limit.
        /// </summary>
        public void CalculateActivity(Spectrum spectrum, double kAlpha)
        {
            NetCps = spectrum.LiveTime > 0 ? NetCount / spectrum.LiveTime : 0;
            double efficiency = spectrum.EfficiencyCalibration.GetEfficiency(Energy);
            double denominator = efficiency * EnergyLine.EmissionProbability;
            if (denominator <= 0 || double.IsNaN(denominator))
            {
                Activity = ActivityLowerConfidence = ActivityUpperConfidence = 0;
                return;
            }
            Activity = NetCps / denominator;
            if (!PeakDetected)
            {
                // no peak: the upper limit of the counts gives the upper limit of the activity
                ActivityLowerConfidence = 0;
                ActivityUpperConfidence = spectrum.LiveTime > 0 ? UpperConfidenceLimit / spectrum.LiveTime / denominator : 0;
                return;
            }
            double countSigma = NetCount != 0 ? (UpperConfidenceLimit - LowerConfidenceLimit) / 2 / kAlpha / Math.Abs(NetCount) : 0;
            double efficiencySigma = spectrum.EfficiencyCalibration.GetEfficiencyError(efficiency, Energy) / efficiency;
            double error = kAlpha * Math.Abs(Activity) * Math.Sqrt(countSigma * countSigma + efficiencySigma * efficiencySigma);
            ActivityLowerConfidence = Activity - error;
            ActivityUpperConfidence = Activity + error;
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
