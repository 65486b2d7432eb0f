using System;
using System.Collections.Generic;

namespace USBSpect
{
	/// <summary>
	/// Peak analysis of one energy line over the spectrum's channels.
	/// </summary>
	public partial class Spectrum
	{
		/// <summary>
		/// The energy axis the spectrum is shown on; null while it is shown by channel.
		/// </summary>
		public TransformConfig Transformation { get; set; }

		/// <summary>
		/// True when the spectrum is shown on an energy axis and its channels have a valid energy
		/// calibration, the condition for peak analysis.
		/// </summary>
		public bool IsTransforming { get { return Transformation != null && CalibrationValid; } }

		/// <summary>
		/// The number of points on the x axis: energy intervals when transforming, else channels.
		/// </summary>
		public int EnergyIntervalCount { get { return Transformation != null ? Transformation.IntervalCount : ChannelCount; } }

		/// <summary>
		/// Analyses the peak of the analysis' energy line. The peak region is roiWidth keV centred
		/// on the line, its edges moved by the offsets (keV); the background is the straight line
		/// through the mean counts of the windows of the given widths (keV) either side of it and
		/// of the peak width region (the full width at fwnmN of the maximum expected from the
		/// resolution calibration). Net
		/// counts are the region's counts above that line. The peak is detected when the net counts
		/// exceed the critical limit kCritical × σ(background); the confidence limits are
		/// kConfidence × σ(net) either side of a detected peak, and the upper limit kUpper × σ(net)
		/// above an undetected one. FWHM and FWnM are measured on the net counts. A region outside
		/// the channels leaves the line unanalysed.
		/// </summary>
		public void spectrumROIAnalysis(EnergyLineAnalysis analysis, double roiWidth, double lowerBackgroundWindowEnergy, double upperBackgroundWindowEnergy,
			double roiBeginOffset, double roiEndOffset, double fwnmN, double kCritical, double kUpper, double kConfidence)
		{
			analysis.ResetResults();
			double energy = analysis.Energy;
			double lowEnergy = energy - roiWidth / 2 + roiBeginOffset;
			double highEnergy = energy + roiWidth / 2 + roiEndOffset;
			int last = ChannelCount - 1;
			int lo = (int)Math.Round(energyCalib.ToChannel(lowEnergy));
			int hi = (int)Math.Round(energyCalib.ToChannel(highEnergy));
			if (hi < lo || hi < 0 || lo > last)
			{
				analysis.State = AnalysisState.Unanalysed;
				return;
			}
			lo = Math.Max(lo, 0);
			hi = Math.Min(hi, last);

			// The peak width region is the full width at fwnmN of the maximum of a Gaussian of the
			// calibrated FWHM; the background windows start beyond it and the ROI.
			double halfPeakWidth = (fwnmN > 0 && fwnmN < 1) ? GetPeakRoiWidth(energy, Math.Sqrt(Math.Log(1 / fwnmN) / Math.Log(2))) / 2 : 0;
			int pwLo = Math.Max(Math.Min(lo, (int)Math.Round(energyCalib.ToChannel(energy - halfPeakWidth))), 0);
			int pwHi = Math.Min(Math.Max(hi, (int)Math.Round(energyCalib.ToChannel(energy + halfPeakWidth))), last);
			int bgLo = Math.Max((int)Math.Round(energyCalib.ToChannel(energyCalib.ToEnergy(pwLo) - lowerBackgroundWindowEnergy)), 0);
			int bgHi = Math.Min((int)Math.Round(energyCalib.ToChannel(energyCalib.ToEnergy(pwHi) + upperBackgroundWindowEnergy)), last);

			// Mean counts per channel of each window, placed at the window's centre.
			double lowerSum = 0, upperSum = 0;
			for (int ch = bgLo; ch < pwLo; ch++)
				lowerSum += eventCounts[ch];
			for (int ch = pwHi + 1; ch <= bgHi; ch++)
				upperSum += eventCounts[ch];
			int lowerCount = pwLo - bgLo;
			int upperCount = bgHi - pwHi;
			double slope = 0, offset = 0;
			if (lowerCount > 0 && upperCount > 0)
			{
				double x0 = (bgLo + pwLo - 1) / 2.0, y0 = lowerSum / lowerCount;
				double x1 = (pwHi + 1 + bgHi) / 2.0, y1 = upperSum / upperCount;
				slope = (y1 - y0) / (x1 - x0);
				offset = y0 - slope * x0;
			}
			else if (lowerCount > 0 || upperCount > 0)
			{
				offset = (lowerSum + upperSum) / (lowerCount + upperCount);
			}

			double gross = 0, background = 0;
			List<Point2D> net = new List<Point2D>();
			int peakChannel = lo;
			for (int ch = lo; ch <= hi; ch++)
			{
				double b = offset + slope * ch;
				gross += eventCounts[ch];
				background += b;
				net.Add(new Point2D(ch, Math.Max(eventCounts[ch] - b, 0)));
				if (eventCounts[ch] > eventCounts[peakChannel])
					peakChannel = ch;
			}
			double netCounts = gross - background;

			// The background is estimated from the window counts, so its variance scales with
			// the square of the ratio of region to window channels.
			int windowChannels = lowerCount + upperCount;
			double ratio = windowChannels > 0 ? (hi - lo + 1) / (double)windowChannels : 0;
			double backgroundVariance = ratio * ratio * (lowerSum + upperSum);
			double netSigma = Math.Sqrt(Math.Max(gross + backgroundVariance, 0));

			analysis.RoiLowChannel = lo;
			analysis.RoiHighChannel = hi;
			analysis.RoiLowEnergy = energyCalib.ToEnergy(lo);
			analysis.RoiHighEnergy = energyCalib.ToEnergy(hi);
			analysis.PeakWidthRegionLowEnergy = energyCalib.ToEnergy(pwLo);
			analysis.PeakWidthRegionHighEnergy = energyCalib.ToEnergy(pwHi);
			analysis.BackgroundSlope = slope;
			analysis.BackgroundOffset = offset;
			analysis.GrossCount = gross;
			analysis.NetCount = netCounts;
			analysis.PeakGrossCount = eventCounts[peakChannel];
			analysis.NetCps = LiveTime > 0 ? netCounts / LiveTime : 0;
			analysis.CriticalLimit = kCritical * Math.Sqrt(Math.Max(background + backgroundVariance, 0));
			analysis.PeakDetected = netCounts > analysis.CriticalLimit;
			if (analysis.PeakDetected)
			{
				analysis.LowerConfidenceLimit = netCounts - kConfidence * netSigma;
				analysis.UpperConfidenceLimit = netCounts + kConfidence * netSigma;
			}
			else
			{
				analysis.LowerConfidenceLimit = 0;
				analysis.UpperConfidenceLimit = Math.Max(netCounts, 0) + kUpper * netSigma;
			}

			double centroid;
			analysis.Centroid = Maths.Centroid(net, out centroid) ? centroid : peakChannel;
			analysis.PeakEnergy = energyCalib.ToEnergy(analysis.Centroid);
			double xmax, ymax, w0, w1;
			if (Maths.FindWidthAtProportionOfMaximum(net, 0.5, out xmax, out ymax, out w0, out w1))
				analysis.Fwhm = energyCalib.ToEnergy(w1) - energyCalib.ToEnergy(w0);
			if (fwnmN > 0 && Maths.FindWidthAtProportionOfMaximum(net, fwnmN, out xmax, out ymax, out w0, out w1))
				analysis.Fwnm = energyCalib.ToEnergy(w1) - energyCalib.ToEnergy(w0);
			analysis.FwRatio = analysis.Fwhm > 0 ? analysis.Fwnm / analysis.Fwhm : 0;
		}
	}
}
