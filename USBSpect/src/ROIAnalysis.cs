using System;
using System.Collections.Generic;
using System.Linq;

namespace USBSpect
{
	/// <summary>
	/// The figures of one region of interest; channel values are in channels, *keV values in
	/// energy (NaN without a valid energy calibration).
	/// </summary>
	public class ROIAnalysisResults
	{
		public int RoiStart { get; set; }
		public int RoiEnd { get; set; }
		public double Counts { get; set; }
		public double NetCounts { get; set; }
		public double Centroid { get; set; }
		public double CentroidkeV { get; set; }
		/// <summary>
		/// NaN when the peak has no half-maximum on both sides inside the region.
		/// </summary>
		public double Fwhm { get; set; }
		public double FwhmkeV { get; set; }
		/// <summary>
		/// The background line under the region is Bo + channel * BSlope; both are 0 when the
		/// background is not subtracted.
		/// </summary>
		public double Bo { get; set; }
		public double BSlope { get; set; }
	}

	/// <summary>
	/// Analyses a region of a gamma graph's counts. With background subtraction the background is
	/// the straight line through the counts of the region's first and last channels.
	/// </summary>
	public class ROIAnalysis
	{
		public GammaGraph Graph { get; private set; }
		public EnergyCalibration EnergyCal { get; private set; }
		public bool SubtractBackground { get; private set; }

		public ROIAnalysis(GammaGraph graph, EnergyCalibration energyCal, bool subtractBackground)
		{
			Graph = graph;
			EnergyCal = energyCal;
			SubtractBackground = subtractBackground;
		}

		public ROIAnalysisResults Calculate(int roiStart, int roiEnd)
		{
			return Calculate(Graph.Counts.Select(x => (double)x).ToArray(), roiStart, roiEnd);
		}

		private ROIAnalysisResults Calculate(double[] counts, int roiStart, int roiEnd)
		{
			if (roiEnd < roiStart)
			{
				int t = roiStart;
				roiStart = roiEnd;
				roiEnd = t;
			}
			roiStart = Math.Max(roiStart, 0);
			roiEnd = Math.Min(roiEnd, counts.Length - 1);

			ROIAnalysisResults results = new ROIAnalysisResults();
			results.RoiStart = roiStart;
			results.RoiEnd = roiEnd;

			List<Point2D> points = new List<Point2D>();
			for (int ch = roiStart; ch <= roiEnd; ch++)
			{
				points.Add(new Point2D(ch, counts[ch]));
			}

			if (SubtractBackground && roiEnd > roiStart)
			{
				results.BSlope = (counts[roiEnd] - counts[roiStart]) / (roiEnd - roiStart);
				results.Bo = counts[roiStart] - results.BSlope * roiStart;
			}

			Point2D[] net = Maths.SubtractTrapezium(points, results.BSlope, results.Bo, false);
			results.Counts = Maths.SumY(points);
			results.NetCounts = Maths.SumY(net);

			Point2D[] peak = Maths.SubtractTrapezium(points, results.BSlope, results.Bo, true);
			double centroid;
			results.Centroid = Maths.Centroid(peak, out centroid) ? centroid : (roiStart + roiEnd) / 2d;

			double xmax, ymax, x0, x1;
			bool hasWidth = Maths.FindWidthAtProportionOfMaximum(peak, 0.5, out xmax, out ymax, out x0, out x1);
			results.Fwhm = hasWidth ? x1 - x0 : double.NaN;

			bool hasEnergy = EnergyCal != null && EnergyCal.IsValid;
			results.CentroidkeV = hasEnergy ? EnergyCal.ToEnergy(results.Centroid) : double.NaN;
			results.FwhmkeV = (hasEnergy && hasWidth) ? EnergyCal.ToEnergy(x1) - EnergyCal.ToEnergy(x0) : double.NaN;
			return results;
		}
	}
}
