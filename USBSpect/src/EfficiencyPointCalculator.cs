/*
 * Derives one efficiency calibration point from a measured spectrum of a source with known
 * activity. UpdateEfficiency finds the peak region around the energy line using the energy and
 * resolution calibrations, then background-subtracts the counts. It divides the net count rate by
 * emission probability times the activity decayed to the spectrum date, combining counting and
 * activity uncertainties. Every input setter reruns it, and results are exposed as notifying
 * properties. Until EnergyLine is set, efficiency and error are 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Spect.DotNet;

namespace USBSpect
{
	public class EfficiencyPointCalculator : INotifyPropertyChanged
	{
		/// <summary>
		/// Confidence level passed through Maths.Get2TailedKAlphaConfidence for the counting
		/// uncertainty term.
		/// </summary>
		private const double CONFIDENCE_LEVEL_FOR_CONFIDENCE_LIMIT = 0.6827;

		/// <summary>
		/// Counts are copied with ToArray, so later changes to the caller's list do not reach the
		/// calculation. Fields are set directly so the update runs only once.
		/// </summary>
		public EfficiencyPointCalculator(IList<long> counts, DateTime acquisitionDate, double liveTimeSeconds, EnergyCalibration energyCal, ResolutionCalibration resolutionCal)
		{
			_energyCalibration = energyCal;
			_resolutionCalibration = resolutionCal;
			_spectrumCounts = counts.ToArray();
			_spectrumDate = acquisitionDate;
			_spectrumLiveTime = liveTimeSeconds;
			UpdateEfficiency();
		}

		/// <summary>
		/// Divides the k value by √(2 ln 2) ≈ 1.1774 before passing it as sigma; for example, a k
		/// of 2.0 becomes about 1.699.
		/// </summary>
		private double GetPeakROI(double roiWidthkAlpha)
		{
			var sigma = roiWidthkAlpha / Math.Sqrt(2 * Math.Log(2));
			return ResolutionCalibration.GetPeakRoiWidth(EnergyLine.Energy, sigma);
		}

		private void UpdateEfficiency()
		{
			// Missing inputs give zero efficiency and error; the other outputs keep their last
			// values.
			if (this.EnergyLine == null || this.SpectrumCounts == null || this.EnergyCalibration == null || this.ResolutionCalibration == null)
			{
				this.CalculatedEfficiency = 0;
				this.CalculatedEfficiencyError = 0;
				return;
			}

			this.ExpectedActivity = CalculateSourceActivity(SourceActivity, SourceActivityDate, SpectrumDate);

			double peakROIWidth = GetPeakROI(Maths.Get2TailedKAlphaPeakROIWidth(this.PeakROIWidthFactor));
			BackgroundBins bgBins = new BackgroundBins(LowerBackgroundBins, UpperBackgroundBins);
			// Taking the floor of the start and the ceiling of the end makes the channel range
			// cover the whole energy window.
			this.PeakROIStart = (int)Math.Floor(this.EnergyCalibration.ToChannel(this.EnergyLine.Energy - peakROIWidth / 2.0));
			this.PeakROIEnd = (int)Math.Ceiling(this.EnergyCalibration.ToChannel(this.EnergyLine.Energy + peakROIWidth / 2.0));

			// The window is widened by the background bins on each side. start and end are passed
			// by ref, so GetROI may adjust them, and ConfidenceLimit receives the adjusted width
			// end - start.
			int start = PeakROIStart - bgBins.LeftBackground;
			int end = PeakROIEnd + bgBins.RightBackground;
			double grossROICounts;
			double roiCounts;
			double bgCounts;
			double slope;
			Spectrum.BackgroundAnalysis(Spectrum.GetROI(SpectrumCounts, ref start, ref end), bgBins, out grossROICounts, out roiCounts, out bgCounts, out slope);
			double confidenceLimit = Spectrum.ConfidenceLimit(Maths.Get2TailedKAlphaConfidence(CONFIDENCE_LEVEL_FOR_CONFIDENCE_LIMIT), grossROICounts, roiCounts, end - start, bgBins);
			// Clamping happens after ConfidenceLimit, which sees the unclamped value. A clamped 0
			// makes the error term divide by zero, and the NaN/infinity checks below turn that
			// into 0.
			roiCounts = Math.Max(roiCounts, 0);
			double spectrumCps = (double)roiCounts / this.SpectrumLiveTime;

			double sourceActivityUncertanity = this.ActivityUncertainty / 100.0;
			double expectedActivityErrorAbs = this.ExpectedActivity * sourceActivityUncertanity;
			// Efficiency = net cps / (emission probability × activity), with relative errors added
			// in quadrature. Example: 1000 net counts in 100 s give 10 cps; with probability 0.85
			// and activity 1000 this is 10 / 850 ≈ 0.01176. A confidence limit of 50 (0.05) with
			// 3% activity uncertainty gives √(0.0025 + 0.0009) ≈ 0.0583, an error of about
			// 0.000686.
			this.CalculatedEfficiency = spectrumCps / (this.EnergyLine.EmissionProbability * ExpectedActivity);
			this.CalculatedEfficiencyError =
				this.CalculatedEfficiency * Math.Sqrt(Math.Pow(confidenceLimit / roiCounts, 2) + Math.Pow(expectedActivityErrorAbs / ExpectedActivity, 2));

			if (double.IsNaN(CalculatedEfficiency) || double.IsInfinity(CalculatedEfficiency))
				CalculatedEfficiency = 0;
			if (double.IsNaN(CalculatedEfficiencyError) || double.IsInfinity(CalculatedEfficiencyError))
				CalculatedEfficiencyError = 0;

			// The net rate uses the clamped counts, while the background offset stays in counts
			// and is not divided by live time.
			this.PeakNetCps = roiCounts / SpectrumLiveTime;
			this.PeakGrossCps = grossROICounts / SpectrumLiveTime;
			this.PeakBackgroundOffset = bgCounts;
			this.PeakBackgroundSlope = slope;

			// Calculate preview region.
			double previewWidth = GetPeakROI(Maths.Get2TailedKAlphaPeakROIWidth(this.PeakROIWidthFactor) + 1.0);
			this.PeakPreviewStart = (int)Math.Floor(this.EnergyCalibration.ToChannel(this.EnergyLine.Energy - previewWidth / 2.0));
			this.PeakPreviewEnd = (int)Math.Ceiling(this.EnergyCalibration.ToChannel(this.EnergyLine.Energy + previewWidth / 2.0));

		}

		/// <summary>
		/// Decays the activity from sourceActivityDate to measurementDate as A·exp(-ln2·t/T½), with
		/// HalfLife treated as seconds and converted to days. When t equals one half-life, 1000
		/// becomes 500. A measurement earlier than the activity date gives more than the input.
		/// </summary>
		private double CalculateSourceActivity(double sourceActivity, DateTime sourceActivityDate, DateTime measurementDate)
		{
			double diffInDays = (measurementDate - sourceActivityDate).TotalDays;
			double halfLifeInDays = this.EnergyLine.RadiationSource.HalfLife / 86400;
			return sourceActivity * Math.Exp(-Math.Log(2) * diffInDays / halfLifeInDays);
		}

		#region Data Members
		private DateTime _spectrumDate = DateTime.Now;
		public DateTime SpectrumDate
		{
			get { return _spectrumDate; }
			set
			{
				if (_spectrumDate != value)
				{
					_spectrumDate = value;
					this.UpdateEfficiency();
					OnPropertyChanged("SpectrumDate");
				}
			}
		}

		private DateTime _sourceActivityDate = DateTime.Now;
		public DateTime SourceActivityDate
		{
			get { return _sourceActivityDate; }
			set
			{
				if (_sourceActivityDate != value)
				{
					_sourceActivityDate = value;
					this.UpdateEfficiency();
					OnPropertyChanged("SourceActivityDate");
				}
			}
		}

		private double _activityUncertainty = 3.0;

		/// <summary>
		/// A percentage of the activity, so the default 3.0 means 3%.
		/// </summary>
		public double ActivityUncertainty
		{
			get { return _activityUncertainty; }
			set
			{
				if (_activityUncertainty != value)
				{
					_activityUncertainty = value;
					this.UpdateEfficiency();
					OnPropertyChanged("ActivityUncertainty");
				}
			}
		}

		/// <summary>
		/// Number of background channels taken beside the peak ROI on the lower side; the upper
		/// side has its own count, and both default to 3.
		/// </summary>
		private int _lowerBackgroundBins = 3;

		public int LowerBackgroundBins
		{
			get { return _lowerBackgroundBins; }
			set
			{
				if (_lowerBackgroundBins != value)
				{
					_lowerBackgroundBins = value;
					this.UpdateEfficiency();
					OnPropertyChanged("LowerBackgroundBins");
				}
			}
		}

		private int _upperBackgroundBins = 3;

		public int UpperBackgroundBins
		{
			get { return _upperBackgroundBins; }
			set
			{
				if (_upperBackgroundBins != value)
				{
					_upperBackgroundBins = value;
					this.UpdateEfficiency();
					OnPropertyChanged("UpperBackgroundBins");
				}
			}
		}

		private double _peakROIWidthFactor = 0.9545;

		public double PeakROIWidthFactor
		{
			get { return _peakROIWidthFactor; }
			set
			{
				if (_peakROIWidthFactor != value)
				{
					_peakROIWidthFactor = value;
					this.UpdateEfficiency();
					OnPropertyChanged("PeakROIWidthFactor");
				}
			}
		}

		#endregion

		private EnergyCalibration _energyCalibration;
		/// <summary>
		/// Gets or sets the energy calibration to use to calculate the efficiency.
		/// </summary>
		public EnergyCalibration EnergyCalibration
		{
			get { return _energyCalibration; }
			set
			{
				if (_energyCalibration != value)
				{
					_energyCalibration = value;
					this.UpdateEfficiency();
					OnPropertyChanged("EnergyCalibration");
				}
			}
		}

		private ResolutionCalibration _resolutionCalibration;
		/// <summary>
		/// Gets or sets the resolution calibration to use to calculate the efficiency.
		/// </summary>
		public ResolutionCalibration ResolutionCalibration
		{
			get { return _resolutionCalibration; }
			set
			{
				if (_resolutionCalibration != value)
				{
					_resolutionCalibration = value;
					this.UpdateEfficiency();
					OnPropertyChanged("ResolutionCalibration");
				}
			}
		}

		private long[] _spectrumCounts;
		/// <summary>
		/// Gets or sets the spectrum counts to use to calculate the efficiency.
		/// </summary>
		public long[] SpectrumCounts
		{
			get { return _spectrumCounts; }
			private set
			{
				if (!object.Equals(_spectrumCounts, value))
				{
					_spectrumCounts = value;
					UpdateEfficiency();
					OnPropertyChanged("SpectrumCounts");
				}
			}
		}

		private double _spectrumLiveTime;
		/// <summary>
		/// Gets or sets the spectrum live time to use to calculate the efficiency.
		/// </summary>
		public double SpectrumLiveTime
		{
			get { return _spectrumLiveTime; }
			private set
			{
				if (_spectrumLiveTime != value)
				{
					_spectrumLiveTime = value;
					UpdateEfficiency();
					OnPropertyChanged("SpectrumLiveTime");
				}
			}
		}

		private double _sourceActivity;
		/// <summary>
		/// Gets or sets the source activity at the measurement date.
		/// </summary>
		public double SourceActivity
		{
			get { return _sourceActivity; }
			set
			{
				if (_sourceActivity != value)
				{
					_sourceActivity = value;
					UpdateEfficiency();
					OnPropertyChanged("SourceActivity");
				}
			}
		}

		private EnergyLine _energyLine;
		/// <summary>
		/// Gets or sets the calibration energy.
		/// </summary>
		public EnergyLine EnergyLine
		{
			get { return _energyLine; }
			set
			{
				if (_energyLine != value)
				{
					_energyLine = value;
					UpdateEfficiency();
					OnPropertyChanged("EnergyLine");
				}
			}
		}

		private double _calculatedEfficiency;
		/// <summary>
		/// Gets the calculated efficiency.
		/// </summary>
		public double CalculatedEfficiency
		{
			get { return _calculatedEfficiency; }
			private set
			{
				if (_calculatedEfficiency != value)
				{
					_calculatedEfficiency = value;
					this.OnPropertyChanged("CalculatedEfficiency");
				}
			}
		}

		private double _calculatedEfficiencyError;
		/// <summary>
		/// Gets the calculated efficiency error.
		/// </summary>
		public double CalculatedEfficiencyError
		{
			get { return _calculatedEfficiencyError; }
			private set
			{
				if (_calculatedEfficiencyError != value)
				{
					_calculatedEfficiencyError = value;
					this.OnPropertyChanged("CalculatedEfficiencyError");
				}
			}
		}

		private double _expectedActivity;
		/// <summary>
		/// Gets the calculated activity.
		/// </summary>
		public double ExpectedActivity
		{
			get { return _expectedActivity; }
			private set
			{
				if (_expectedActivity != value)
				{
					_expectedActivity = value;
					OnPropertyChanged("ExpectedActivity");
				}
			}
		}

		private double _peakGrossCps;
		/// <summary>
		/// Gets the peak gross count rate.
		/// </summary>
		public double PeakGrossCps
		{
			get { return _peakGrossCps; }
			set
			{
				if (_peakGrossCps != value)
				{
					_peakGrossCps = value;
					OnPropertyChanged("PeakGrossCps");
				}
			}
		}

		private double _peakNetCps;
		/// <summary>
		/// Gets the peak net count rate.
		/// </summary>
		public double PeakNetCps
		{
			get { return _peakNetCps; }
			set
			{
				if (_peakNetCps != value)
				{
					_peakNetCps = value;
					OnPropertyChanged("PeakNetCps");
				}
			}
		}

		private int _peakROIStart;
		public int PeakROIStart
		{
			get { return _peakROIStart; }
			set
			{
				if (_peakROIStart != value)
				{
					_peakROIStart = value;
					OnPropertyChanged("PeakROIStart");
				}
			}
		}

		private int _peakROIEnd;
		public int PeakROIEnd
		{
			get { return _peakROIEnd; }
			set
			{
				if (_peakROIEnd != value)
				{
					_peakROIEnd = value;
					OnPropertyChanged("PeakROIEnd");
				}
			}
		}

		private int _peakPreviewStart;
		public int PeakPreviewStart
		{
			get { return _peakPreviewStart; }
			set
			{
				if (_peakPreviewStart != value)
				{
					_peakPreviewStart = value;
					OnPropertyChanged("PeakPreviewStart");
				}
			}
		}

		private int _peakPreviewEnd;
		public int PeakPreviewEnd
		{
			get { return _peakPreviewEnd; }
			set
			{
				if (_peakPreviewEnd != value)
				{
					_peakPreviewEnd = value;
					OnPropertyChanged("PeakPreviewEnd");
				}
			}
		}

		private double _peakBackgroundOffset;
		/// <summary>
		/// Gets the peak background offset.
		/// </summary>
		public double PeakBackgroundOffset
		{
			get { return _peakBackgroundOffset; }
			set
			{
				if (_peakBackgroundOffset != value)
				{
					_peakBackgroundOffset = value;
					OnPropertyChanged("PeakBackgroundOffset");
				}
			}
		}

		private double _peakBackgroundSlope;
		/// <summary>
		/// Gets the peak background slope.
		/// </summary>
		public double PeakBackgroundSlope
		{
			get { return _peakBackgroundSlope; }
			set
			{
				if (_peakBackgroundSlope != value)
				{
					_peakBackgroundSlope = value;
					OnPropertyChanged("PeakBackgroundSlope");
				}
			}
		}

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
		}
		#endregion
	}
}
