using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Spect.DotNet;

namespace USBSpect
{
	/// <summary>
	/// A gamma spectrum: counts per channel, acquisition times and dates, calibrations and the
	/// details stored with it in files and the database.
	/// </summary>
	public partial class Spectrum : INotifyPropertyChanged
	{
		public long[] eventCounts;
		public bool saved = true;
		private EnergyCalibration _energyCalib = new EnergyCalibration();
		private ResolutionCalibration _resolutionCalibration = new ResolutionCalibration();
		private List<Spectrum> _aggregationInputs = new List<Spectrum>();
		private string _detectorSerialNumber;
		private string _name;

		public event PropertyChangedEventHandler PropertyChanged;
		public event EventHandler DataChanged;
		public event EventHandler IsDirtySet;

		public Spectrum(int channels)
		{
			eventCounts = new long[channels];
			Date = AcquisitionDate = ModifiedDate = DateTime.Now;
		}

		#region properties
		/// <summary>
		/// The counts as shown and analysed: rebinned onto the intervals of the transformation
		/// when the spectrum rebins its data (RebinData) and is transforming, otherwise the
		/// channels as acquired (eventCounts).
		/// </summary>
		public IList<long> Counts { get { return RebinData && IsTransforming ? IntervalCounts() : (IList<long>)eventCounts; } }
		public int ChannelCount { get { return eventCounts.Length; } }
		public int spectrumSize
		{
			get { return eventCounts.Length; }
			set { if (value != eventCounts.Length) { Array.Resize(ref eventCounts, value); DataHasChanged(); } }
		}
		public bool HasData { get { return eventCounts.Any(c => c != 0); } }
		public bool IsDirty { get; private set; }

		public long DBId { get; set; } = -1;
		public string Name
		{
			get { return _name; }
			set { if (_name != value) { _name = value; OnPropertyChanged("Name"); } }
		}
		public string Description { get; set; }
		public SpectrumType SpectrumType { get; set; } = SpectrumType.Detector;
		public string ImportPath { get; set; }

		/// <summary>Real (clock) time in seconds</summary>
		public double RealTime { get; set; }
		/// <summary>Live time (real time less dead time) in seconds</summary>
		public double LiveTime { get; set; }
		public DateTime AcquisitionDate { get; set; }
		public DateTime Date { get; set; }
		public DateTime ModifiedDate { get; set; }

		public long DetectorID { get; set; } = -1;
		/// <summary>Follows the graph's detector; the detector panels redraw when it changes.</summary>
		public string DetectorSerialNumber
		{
			get { return _detectorSerialNumber; }
			set { if (_detectorSerialNumber != value) { _detectorSerialNumber = value; OnPropertyChanged("DetectorSerialNumber"); } }
		}
		public string DetectorName { get; set; }
		public int DetectorLLD { get; set; }
		public int SoftwareCutOff { get; set; }
		public bool UseSoftwareCutOff { get; set; }
		// Unknown until a device is assigned (the device import asks IsUnknown of every spectrum it loads)
		public CaptureDevice CaptureDevice { get; set; } = new CaptureDevice { CaptureSerial = SpectDB.DBCaptureDevice.UNKNOWN_SERIAL_ID, HardwareSerial = SpectDB.DBCaptureDevice.UNKNOWN_SERIAL_ID, Type = "Unknown" };
		public long AnalysisConfigID { get; set; } = -1;
		public long ActivityAnalysisConfigID { get; set; } = -1;
		public long RadBarImageFileID { get; set; } = -1;
		public long LocationImageID { get; set; } = -1;
		public double TotalDoseRate { get; set; }
		public double GpsLatitude { get; set; }
		public double GpsLongitude { get; set; }
		public List<NeutronSummary> NeutronSummarys { get; private set; } = new List<NeutronSummary>();
		public bool RebinData { get; set; }
		public double EnergyBinWidth { get; set; } = 0.8275;

		public EnergyCalibration energyCalib
		{
			get { return _energyCalib; }
			set { if (_energyCalib != value) { _energyCalib = value; OnPropertyChanged("energyCalib"); } }
		}
		public bool CalibrationValid { get { return energyCalib.IsValid; } }
		public EfficiencyCalibration EfficiencyCalibration { get; set; } = new EfficiencyCalibration();
		public ResolutionCalibration ResolutionCalibration
		{
			get { return _resolutionCalibration; }
			set { if (_resolutionCalibration != value) { _resolutionCalibration = value; OnPropertyChanged("ResolutionCalibration"); } }
		}
		#endregion

		/// <summary>
		/// Full ROI width in keV of a peak at the energy, from the resolution calibration.
		/// </summary>
		public double GetPeakRoiWidth(double energy, double factor)
		{
			return ResolutionCalibration.GetPeakRoiWidth(energy, factor);
		}

		public void resetEnergyCalibration()
		{
			energyCalib.Reset();
			OnPropertyChanged("energyCalib");
		}

		#region dirty flag and events
		/// <summary>
		/// Marks the spectrum as changed since it was last drawn or stored.
		/// </summary>
		public void SetDirty()
		{
			IsDirty = true;
			IsDirtySet?.Invoke(this, EventArgs.Empty);
		}

		public void DataHasChanged()
		{
			_intervalCounts = null;
			DataChanged?.Invoke(this, EventArgs.Empty);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		/// <summary>
		/// Zeroes the counts and times; the calibrations stay. What is acquired next is a new
		/// measurement, so the spectrum no longer names a database row.
		/// </summary>
		public void ClearSpectrum()
		{
			Array.Clear(eventCounts, 0, eventCounts.Length);
			RealTime = LiveTime = 0;
			DBId = -1;
			SetDirty();
			DataHasChanged();
		}

		/// <summary>
		/// A copy that is not in the database (DBId -1) with its own counts and calibrations.
		/// </summary>
		public Spectrum Clone()
		{
			Spectrum clone = (Spectrum)MemberwiseClone();
			clone.PropertyChanged = null;
			clone.DataChanged = null;
			clone.IsDirtySet = null;
			clone.eventCounts = (long[])eventCounts.Clone();
			clone._intervalCounts = null;
			clone.energyCalib = energyCalib.Clone(-1);
			clone._resolutionCalibration = _resolutionCalibration.Clone(-1);
			clone.EfficiencyCalibration = EfficiencyCalibration.Clone();
			clone._aggregationInputs = new List<Spectrum>(_aggregationInputs);
			clone._aggregationInputs.ForEach(input => input.DataChanged += clone.AggregationInput_DataChanged);
			clone.NeutronSummarys = new List<NeutronSummary>(NeutronSummarys);
			clone.Transformation = Transformation != null ? new TransformConfig(Transformation) : null;
			clone.DBId = -1;
			clone.saved = false;
			return clone;
		}

		#region aggregation
		public Spectrum[] AggregationInputs { get { return _aggregationInputs.ToArray(); } }
		public bool IsAggregating { get { return _aggregationInputs.Count > 0; } }

		public void AddAggregationInput(Spectrum input)
		{
			if (input == this || _aggregationInputs.Contains(input))
				return;
			_aggregationInputs.Add(input);
			input.DataChanged += AggregationInput_DataChanged;
			Aggregate();
		}

		public void RemoveAggregationInput(Spectrum input)
		{
			if (_aggregationInputs.Remove(input))
			{
				input.DataChanged -= AggregationInput_DataChanged;
				Aggregate();
			}
		}

		private void AggregationInput_DataChanged(object sender, EventArgs e)
		{
			Aggregate();
		}

		/// <summary>
		/// The counts and times are the sums of the inputs'.
		/// </summary>
		private void Aggregate()
		{
			Array.Clear(eventCounts, 0, eventCounts.Length);
			RealTime = LiveTime = 0;
			foreach (Spectrum input in _aggregationInputs)
			{
				for (int i = 0; i < Math.Min(eventCounts.Length, input.eventCounts.Length); i++)
					eventCounts[i] += input.eventCounts[i];
				RealTime += input.RealTime;
				LiveTime += input.LiveTime;
			}
			DetermineDetector();
			saved = false;
			SetDirty();
			DataHasChanged();
		}

		/// <summary>
		/// An aggregate takes its inputs' detector when they all share one, otherwise none.
		/// </summary>
		public void DetermineDetector()
		{
			var detectors = _aggregationInputs.Select(s => s.DetectorID).Distinct().ToList();
			DetectorID = detectors.Count == 1 ? detectors[0] : -1;
			Spectrum first = _aggregationInputs.FirstOrDefault();
			DetectorSerialNumber = DetectorID != -1 ? first.DetectorSerialNumber : null;
			DetectorName = DetectorID != -1 ? first.DetectorName : null;
		}
		#endregion

		#region ROI statistics over channels l to r inclusive
		private void ClampRange(ref int l, ref int r)
		{
			if (l > r) { int t = l; l = r; r = t; }
			l = Math.Max(l, 0);
			r = Math.Min(r, eventCounts.Length - 1);
		}

		public long spectrumCounts(int l, int r)
		{
			ClampRange(ref l, ref r);
			long sum = 0;
			for (int i = l; i <= r; i++)
				sum += eventCounts[i];
			return sum;
		}

		/// <summary>
		/// Counts less the linear background joining the counts of the first and last channel.
		/// </summary>
		public long spectrumNetCounts(int l, int r)
		{
			return (long)Math.Round(Maths.SumY(NetPoints(l, r, false)));
		}

		/// <summary>
		/// Centre of the counts above the linear background.
		/// </summary>
		public double spectrumCentroid(int l, int r)
		{
			double centroid;
			Maths.Centroid(NetPoints(l, r, true), out centroid);
			return centroid;
		}

		/// <summary>
		/// Full width in channels at half the maximum of the counts above the linear background.
		/// </summary>
		public double spectrumFWHM(int l, int r)
		{
			double xmax, ymax, x0, x1;
			return Maths.FindWidthAtProportionOfMaximum(NetPoints(l, r, true), 0.5, out xmax, out ymax, out x0, out x1) ? x1 - x0 : 0;
		}

		public long spectrumMax(int l, int r)
		{
			int at = spectrumMaxLocation(l, r);
			return at < 0 ? 0 : eventCounts[at];
		}

		public int spectrumMaxLocation(int l, int r)
		{
			ClampRange(ref l, ref r);
			int at = -1;
			for (int i = l; i <= r; i++)
				if (at < 0 || eventCounts[i] > eventCounts[at])
					at = i;
			return at;
		}

		private Point2D[] NetPoints(int l, int r, bool constrainPositive)
		{
			ClampRange(ref l, ref r);
			if (r < l)
				return new Point2D[0];
			Point2D[] points = new Point2D[r - l + 1];
			for (int i = l; i <= r; i++)
				points[i - l] = new Point2D(i, eventCounts[i]);
			double slope = r > l ? (double)(eventCounts[r] - eventCounts[l]) / (r - l) : 0;
			return Maths.SubtractTrapezium(points, slope, eventCounts[l] - slope * l, constrainPositive);
		}
		#endregion

		#region display transformation
		/// <summary>
		/// The energy bins the spectrum is shown and analysed in: IntervalCount bins on the
		/// scale of EnergyCal.
		/// </summary>
		public TransformConfig Transformation { get; set; }
		public bool IsTransforming { get { return Transformation != null && CalibrationValid; } }
		public int EnergyIntervalCount { get { return Transformation != null ? Transformation.IntervalCount : ChannelCount; } }
		public bool InterpolateIntegersOnly { get { return Transformation == null || Transformation.InterpolateIntegersOnly; } }

		private long[] _intervalCounts;
		private object[] _intervalCountsSource;

		/// <summary>
		/// The counts transformed onto the transformation's intervals, kept until the data, either
		/// calibration or the intervals change.
		/// </summary>
		private long[] IntervalCounts()
		{
			object[] source = { energyCalib.FittingCoefficients, Transformation.EnergyCal.FittingCoefficients, Transformation.IntervalCount, InterpolateIntegersOnly };
			if (_intervalCounts == null || !source.SequenceEqual(_intervalCountsSource))
			{
				double[] bins = new double[Transformation.IntervalCount];
				Transform(bins, Transformation.EnergyCal, InterpolateIntegersOnly);
				_intervalCounts = bins.Select(b => (long)Math.Round(b)).ToArray();
				_intervalCountsSource = source;
			}
			return _intervalCounts;
		}

		/// <summary>
		/// Rebins the counts onto the bins of destCal. Channel i holds the energies from
		/// ToEnergy(i) to ToEnergy(i + 1) of the spectrum's calibration, bin j those from
		/// ToEnergy(j) to ToEnergy(j + 1) of destCal, and each channel's counts are shared out by
		/// the overlap. With integersOnly each bin keeps whole counts and the remainder is carried
		/// to the next bin, so the total stays. Without a valid calibration the counts are copied.
		/// </summary>
		public void Transform(double[] dest, EnergyCalibration destCal, bool integersOnly)
		{
			Array.Clear(dest, 0, dest.Length);
			for (int i = 0; i < eventCounts.Length; i++)
			{
				if (!CalibrationValid)
				{
					if (i < dest.Length)
						dest[i] = eventCounts[i];
					continue;
				}
				double from = destCal.ToChannel(energyCalib.ToEnergy(i));
				double to = destCal.ToChannel(energyCalib.ToEnergy(i + 1));
				if (to <= from || eventCounts[i] == 0)
					continue;
				for (int j = Math.Max((int)Math.Floor(from), 0); j < Math.Min(Math.Ceiling(to), dest.Length); j++)
					dest[j] += eventCounts[i] * (Math.Min(to, j + 1) - Math.Max(from, j)) / (to - from);
			}
			if (integersOnly)
			{
				double carry = 0;
				for (int j = 0; j < dest.Length; j++)
				{
					double value = dest[j] + carry;
					dest[j] = Math.Round(value);
					carry = value - dest[j];
				}
			}
		}
		#endregion

		#region peak region analysis
		/// <summary>
		/// The counts from start to end inclusive, after keeping both inside the spectrum.
		/// </summary>
		public static double[] GetROI(long[] counts, ref int start, ref int end)
		{
			return GetROI(counts.Select(c => (double)c).ToArray(), counts.Length, ref start, ref end);
		}

		public double[] GetROI(double[] counts, ref int start, ref int end)
		{
			return GetROI(counts, counts.Length, ref start, ref end);
		}

		private static double[] GetROI(IEnumerable<double> counts, int length, ref int start, ref int end)
		{
			start = Math.Max(start, 0);
			end = Math.Min(end, length - 1);
			return counts.Skip(start).Take(Math.Max(end - start + 1, 0)).ToArray();
		}

		/// <summary>
		/// Analyses the peak of an energy line in the spectrum's energy bins (Transformation).
		/// The region is roiWidth keV about the line's energy, moved by the offsets, with
		/// background windows of the given widths (keV) on each side. The net counts over the
		/// background line, the centroid, the widths at half and at fwnmN (a fraction) of the maximum, and the
		/// limits follow; the peak counts as detected when the net counts pass the critical limit
		/// (kCritical standard deviations of the background). A detected peak gets confidence limits
		/// of kConfidence standard deviations about the net counts, an undetected one an upper limit
		/// of kUpper. A region outside the bins leaves the line NotAnalysed.
		/// </summary>
		public void spectrumROIAnalysis(EnergyLineAnalysis analysis, double roiWidth, double lowerBackgroundWindowEnergy, double upperBackgroundWindowEnergy,
			double roiBeginOffset, double roiEndOffset, double fwnmN, double kCritical, double kUpper, double kConfidence)
		{
			analysis.ResetResults();
			EnergyCalibration cal = Transformation.EnergyCal;
			double[] bins = new double[Transformation.IntervalCount];
			Transform(bins, cal, InterpolateIntegersOnly);

			analysis.RoiLowEnergy = analysis.Energy - roiWidth / 2 + roiBeginOffset;
			analysis.RoiHighEnergy = analysis.Energy + roiWidth / 2 + roiEndOffset;
			int low = (int)Math.Floor(cal.ToChannel(analysis.RoiLowEnergy));
			int high = (int)Math.Ceiling(cal.ToChannel(analysis.RoiHighEnergy));
			if (low < 0 || high >= bins.Length || high <= low)
			{
				analysis.State = AnalysisState.NotAnalysed;
				return;
			}
			analysis.RoiLowChannel = low;
			analysis.RoiHighChannel = high;

			int start = low - (int)Math.Ceiling(cal.EnergyRangeToChannels(0, lowerBackgroundWindowEnergy));
			int end = high + (int)Math.Ceiling(cal.EnergyRangeToChannels(0, upperBackgroundWindowEnergy));
			double[] roi = GetROI(bins, ref start, ref end);
			BackgroundBins backgroundBins = new BackgroundBins(low - start, end - high);
			double gross, net, background, slope;
			BackgroundAnalysis(roi, backgroundBins, out gross, out net, out background, out slope);
			int peakChannels = high - low + 1;
			analysis.GrossCount = gross;
			analysis.NetCount = net;
			analysis.BackgroundSlope = slope;
			analysis.BackgroundOffset = background / peakChannels - slope * (low + high) / 2.0;
			analysis.NetCps = LiveTime > 0 ? net / LiveTime : 0;

			Point2D[] points = new Point2D[peakChannels];
			for (int i = low; i <= high; i++)
				points[i - low] = new Point2D(i, bins[i]);
			Point2D[] netPoints = Maths.SubtractTrapezium(points, slope, analysis.BackgroundOffset, true);
			int maxIndex = Maths.FindMaximumY(netPoints);
			analysis.PeakEnergy = cal.ToEnergy(low + maxIndex + 0.5);
			analysis.PeakGrossCount = bins[low + maxIndex];
			double centroid, xmax, ymax, x0, x1;
			if (Maths.Centroid(netPoints, out centroid))
				analysis.Centroid = cal.ToEnergy(centroid + 0.5);
			if (Maths.FindWidthAtProportionOfMaximum(netPoints, 0.5, out xmax, out ymax, out x0, out x1))
			{
				analysis.Fwhm = cal.ChannelRangeToEnergy(x0, x1);
				analysis.PeakWidthRegionLowEnergy = cal.ToEnergy(x0 + 0.5);
				analysis.PeakWidthRegionHighEnergy = cal.ToEnergy(x1 + 0.5);
			}
			if (fwnmN > 0 && Maths.FindWidthAtProportionOfMaximum(netPoints, fwnmN, out xmax, out ymax, out x0, out x1))
				analysis.Fwnm = cal.ChannelRangeToEnergy(x0, x1);
			analysis.FwRatio = analysis.Fwhm > 0 ? analysis.Fwnm / analysis.Fwhm : 0;

			analysis.CriticalLimit = ConfidenceLimit(kCritical, background, 0, end - start, backgroundBins);
			analysis.PeakDetected = net > analysis.CriticalLimit;
			if (analysis.PeakDetected)
			{
				double limit = ConfidenceLimit(kConfidence, gross, net, end - start, backgroundBins);
				analysis.LowerConfidenceLimit = net - limit;
				analysis.UpperConfidenceLimit = net + limit;
			}
			else
			{
				analysis.UpperConfidenceLimit = Math.Max(net, 0) + ConfidenceLimit(kUpper, gross, net, end - start, backgroundBins);
			}
		}

		/// <summary>
		/// Splits a region into the background bins at each end and the peak between them. The
		/// background is the line through the mean of each side's bins; bg is its sum under the
		/// peak, slope its rise per channel, and net the peak's gross counts less bg.
		/// </summary>
		public static void BackgroundAnalysis(double[] roi, BackgroundBins bins, out double gross, out double net, out double bg, out double slope)
		{
			int left = bins.IsDisabled ? 0 : Math.Max(bins.LeftBackground, 0);
			int right = bins.IsDisabled ? 0 : Math.Max(bins.RightBackground, 0);
			int n = roi.Length;
			gross = bg = slope = 0;
			for (int i = left; i < n - right; i++)
				gross += roi[i];
			if (left + right > 0 && n > left + right)
			{
				double leftMean = left > 0 ? roi.Take(left).Average() : roi.Skip(n - right).Average();
				double rightMean = right > 0 ? roi.Skip(n - right).Average() : leftMean;
				double leftX = left > 0 ? (left - 1) / 2.0 : 0;
				double rightX = right > 0 ? n - right + (right - 1) / 2.0 : 0;
				slope = left > 0 && right > 0 ? (rightMean - leftMean) / (rightX - leftX) : 0;
				for (int i = left; i < n - right; i++)
					bg += (left > 0 ? leftMean : rightMean) + slope * (i - (left > 0 ? leftX : rightX));
			}
			net = gross - bg;
		}

		/// <summary>
		/// Analyses a region of background bins, peak and background bins (as GetROI extracts it).
		/// grossCounts are the peak bins' counts, netCounts those less the background line, and
		/// totalCounts the whole region's. The peak energy is the net centroid, as energyOffset +
		/// energyGain × bin within the region (a zero gain gives the bin); the errors are one
		/// standard deviation. roiStatus is 1 when the region holds peak bins (else 0) and the other
		/// results then 0; lightLevelStatus is 1 when the net counts lie above minimumNetCounts and,
		/// if maximumNetCounts is above 0, below it. knownCounts is the net counts over its error.
		/// </summary>
		public static void spectrumROIAnalysis(double[] roi, BackgroundBins bins, double energyOffset, double energyGain, double minimumNetCounts, double maximumNetCounts,
			out double grossCounts, out double netCounts, out double peakEnergy, out double peakCountsFromROI, out double totalCounts,
			out double peakEnergyError, out double grossCountsError, out double netCountsError, out double roiStatus, out double lightLevelStatus,
			out double netCounts95Plus, out double netCounts95Minus, out double knownCounts, out double knownCountsError)
		{
			double background, slope;
			BackgroundAnalysis(roi, bins, out grossCounts, out netCounts, out background, out slope);
			int left = bins.IsDisabled ? 0 : Math.Max(bins.LeftBackground, 0);
			int peakBins = roi.Length - left - (bins.IsDisabled ? 0 : Math.Max(bins.RightBackground, 0));
			totalCounts = roi.Sum();
			peakCountsFromROI = grossCounts;
			roiStatus = peakBins > 0 ? 1 : 0;
			peakEnergy = peakEnergyError = 0;
			if (peakBins > 0)
			{
				Point2D[] points = new Point2D[peakBins];
				for (int i = 0; i < peakBins; i++)
					points[i] = new Point2D(i, roi[left + i]);
				Point2D[] netPoints = Maths.SubtractTrapezium(points, slope, background / peakBins - slope * (peakBins - 1) / 2.0, true);
				double centroid;
				if (!Maths.Centroid(netPoints, out centroid))
					centroid = (peakBins - 1) / 2.0;
				double weight = netPoints.Sum(p => p.Y);
				double spread = weight > 0 ? Math.Sqrt(Math.Max(netPoints.Sum(p => p.Y * p.X * p.X) / weight - centroid * centroid, 0) / weight) : 0;
				double gain = energyGain != 0 ? energyGain : 1;
				peakEnergy = energyOffset + gain * (left + centroid);
				peakEnergyError = Math.Abs(gain) * spread;
			}
			grossCountsError = Math.Sqrt(Math.Max(grossCounts, 0));
			double sigma = ConfidenceLimit(1, grossCounts, netCounts, roi.Length - 1, bins);
			netCountsError = sigma;
			netCounts95Plus = netCounts + 1.96 * sigma;
			netCounts95Minus = netCounts - 1.96 * sigma;
			knownCounts = sigma > 0 ? netCounts / sigma : 0;
			knownCountsError = 1;
			lightLevelStatus = netCounts > minimumNetCounts && (maximumNetCounts <= 0 || netCounts < maximumNetCounts) ? 1 : 0;
		}

		/// <summary>
		/// kα times the standard deviation of the net counts: the gross counts' own variance plus
		/// the background's, which was estimated from the background bins and scaled to the peak.
		/// channels is the region's span (end - start) including the background bins.
		/// </summary>
		public static double ConfidenceLimit(double kAlpha, double gross, double net, int channels, BackgroundBins bins)
		{
			int bgBins = bins.IsDisabled ? 0 : Math.Max(bins.TotalBackgroundBins, 0);
			int peakChannels = channels + 1 - bgBins;
			double background = gross - net;
			double variance = gross + (bgBins > 0 ? background * peakChannels / bgBins : 0);
			return kAlpha * Math.Sqrt(Math.Max(variance, 0));
		}
		#endregion
	}
}
