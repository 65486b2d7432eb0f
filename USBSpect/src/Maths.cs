using System;
using System.Collections.Generic;

namespace USBSpect
{
	/// <summary>
	/// General maths functions and constants not in the .Net standard
	/// </summary>
	public static partial class Maths
	{
		/// <summary>
		/// Threshold below which a denominator or weight sum is treated as zero.
		/// </summary>
		public const double SmallDouble = 1e-100;

		/// <summary>
		/// Calculates the power of two that x is at least two to
		/// </summary>
		public static int GetPowerOf2(int x)
		{
			// Returns the smallest p with 2^p >= x, e.g. 5 gives 3 and 8 gives 3; any x <= 1 gives
			// 0.
			int p = 0;
			for (; x > (1 << p); p++) ;
			return p;
		}

		public static int Constrain(int x, int min, int max)
		{
			// If min > max the result is max.
			return Math.Min(Math.Max(x, min), max);
		}

		public static double Constrain(double x, double min, double max)
		{
			return Math.Min(Math.Max(x, min), max);
		}

		/// <summary>
		/// Find the slope and intercept of the best line of fit through the points. 
		/// </summary>
		public static bool SimpleLinearRegression(IList<Point2D> points, out double slope, out double intercept)
		{
			bool bReturn = false;
			slope = 0;
			intercept = 0;

			// At least two points are needed, otherwise false is returned with zero slope and
			// intercept.
			int n = points.Count;
			if (n > 1)
			{
				try
				{
					double sumxy = 0;
					double sumx = 0;
					double sumy = 0;
					double sumx2 = 0;
					for( int i = 0; i < n; i++ )
					{
						double xi = points[i].X;
						double yi = points[i].Y;						
						sumxy += xi * yi;
						sumx += xi;
						sumy += yi;
						sumx2 += xi * xi;
					}

					double xbar = sumx / n;
					double ybar = sumy / n;
					double xybar = sumxy / n;
					double x2bar = sumx2 / n;

					// This is the variance of x; it is near zero when all x are equal, and the
					// slope is then 0 so the line is flat at the mean y.
					double denom = x2bar - xbar * xbar;
					if (Math.Abs(denom) > SmallDouble)
						slope = (xybar - xbar * ybar) / denom;
					else
						slope = 0;

					// The fitted line always passes through (xbar, ybar). For example, (0,1) and
					// (2,5) give slope 2 and intercept 1.
					intercept = ybar - slope * xbar;
					bReturn = true;
				}
				catch
				{
					bReturn = false;
				}
			}
			return bReturn;
		}

		/// <summary>
		/// Find the value at the centroid of the points. 
		/// </summary>
		public static bool Centroid(IList<Point2D> points, out double centroid)
		{
			bool bReturn = false;
			centroid = 0;

			double xyFactor = 0;
			double yFactor = 0;

			int n = points.Count;
			try
			{
				for (int i = 0; i < n; i++)
				{
					double xi = points[i].X;
					double yi = points[i].Y;
					xyFactor += xi * yi;
					yFactor += yi;
				}

				// Needs a positive total weight, so an empty list or all-zero or net-negative y
				// returns false.
				if (yFactor >= SmallDouble)
				{
					bReturn = true;
					// Weighted mean of x, e.g. (1,1),(2,2),(3,1) gives 8/4 = 2.
					centroid = xyFactor / yFactor;
				}
			}
			catch
			{
				bReturn = false;
			}
			return bReturn;
		}

		/// <summary>
		/// Find the standard deviation of the points given the previous centroid value. 
		/// </summary>
		public static bool StdDev(IList<Point2D> points, double centroid, out double stddev)
		{
			bool bReturn = false;
			stddev = 0;

			double numerator = 0;
			// Starting at -1 makes the divisor sum(y) - 1, a sample-style correction on the
			// weights.
			double denominator = -1;

			int n = points.Count;
			try
			{
				for (int i = 0; i < n; i++)
				{
					double xi = points[i].X;
					double yi = points[i].Y;
					numerator += Math.Pow(xi - centroid, 2) * yi;
					denominator += yi;
				}

				if (denominator >= SmallDouble)
				{
					bReturn = true;
					stddev = Math.Sqrt(numerator / denominator);
				}
				else
				{
					// Small or negative weight totals still report success with stddev 0.
					bReturn = true;
					stddev = 0;
				}
			}
			catch
			{
				bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// Get the sum of Y values
		/// </summary>
		public static double SumY(IList<Point2D> points)
		{
			double sumY = 0;
			int n = points.Count;
			for (int i = 0; i < n; i++)
			{
				sumY += points[i].Y;
			}

			return sumY;
		}

		/// <summary>
		/// Subtract the trapezium of points based on the line y = slope * x + intercept 
		/// </summary>
		public static Point2D[] SubtractTrapezium(IList<Point2D> points, double slope, double intercept, bool constrainPositive)
		{
			int n = points.Count;
			Point2D[] result = new Point2D[n];
			for (int i = 0; i < n; i++)
			{
				double x = points[i].X;
				double y = points[i].Y;
				result[i].X = x;
				// Removes the background line under each point, e.g. y=10 at x=4 with line 2x+1
				// leaves 1.
				double newValue = y - (slope * x + intercept);
				if (constrainPositive && newValue < 0)
					newValue = 0;
				result[i].Y = newValue;
			}

			return result;
		}

		/// <summary>
		/// Find the width at the proportion of maximum value from x0 to x1 such that x1 is to the right of x0. 
		/// </summary>
		public static bool FindWidthAtProportionOfMaximum(IList<Point2D> points, double proportionOfMax, out double xmax, out double ymax, out double x0, out double x1)
		{
			bool bReturn = false;
			xmax = 0;
			ymax = 0;
			x0 = 0;
			x1 = 0;

			int maxIndex = FindMaximumY(points);
			if (maxIndex != -1)
			{
				ymax = points[maxIndex].Y;
				xmax = points[maxIndex].X;
				int n = points.Count;

				// For example, proportionOfMax 0.5 gives the half-maximum level used for FWHM.
				double targetY = ymax * proportionOfMax;

				int x0Index = -1;
				int x1Index = -1;
				for (int i = 0; i < n; i++)
				{
					// x0Index is the first point at or above target on the rising side up to the
					// maximum.
					if (x0Index == -1 && i <= maxIndex)
					{
						double iy = points[i].Y;
						if (iy >= targetY)
							x0Index = i;
					}
					else if (i > maxIndex)
					{
						double iy = points[i].Y;
						if (iy <= targetY)
						{
							x1Index = i;
							break;
						}
					}
				}

				if (x0Index != -1 && x1Index != -1)
					bReturn = InterpolateX(points, x0Index - 1, targetY, out x0) && InterpolateX(points, x1Index - 1, targetY, out x1);
			}

			return bReturn;
		}

		/// <summary>
		/// Find the index of the maximum y value. 
		/// </summary>
		public static int FindMaximumY(IList<Point2D> points)
		{
			int n = points.Count;
			int maxIndex = -1;
			for (int i = 0; i < n; i++)
			{
				// Strict '>' keeps the first index when maxima tie; an empty list returns -1.
				if (maxIndex == -1 || points[i].Y > points[maxIndex].Y)
				{
					maxIndex = i;
				}
			}
			return maxIndex;
		}

		/// <summary>
		/// Standard Normal Distribution. Get how many multiples of standard deviation (KAlpha) for a single tail 
		/// going off to infinity, i.e. given that X > k*Alpha. 
		/// </summary>
		public static Point2D[] Normal1TailedConfidence = 
		{
			new Point2D(0.8,0.841621233572915),
			new Point2D(0.8413,1.0),
			new Point2D(0.90,1.2815515655446),
			new Point2D(0.95,1.64485362695147),
			new Point2D(0.975,1.95996398454005),
			new Point2D(0.99,2.32634787404084),
			new Point2D(0.995,2.5758293035489),
			new Point2D(0.999,3.09023230616781),
			new Point2D(0.9995,3.29052673149193),
		};
		/// <summary>
		/// Looks up k for a confidence level in the table, whose x values are confidence levels in
		/// ascending order and y values are k.
		/// </summary>
		public static double Get1TailedKAlpha(double confidenceLevel)
		{
			return GetKAlpha(Normal1TailedConfidence, confidenceLevel);
		}

		/// <summary>
		/// Standard Normal Distribution. Get how many multiples of standard deviation (KAlpha) for two tail, 
		/// given that X - Mean > k*Alpha. 
		/// </summary>
		public static Point2D[] Normal2TailedConfidence =
		{
			new Point2D(0.6827,1.0),
			new Point2D(0.80,1.2815515655446),
			new Point2D(0.90,1.64485362695147),
			new Point2D(0.95,1.95996398454005),
			new Point2D(0.975,2.24140272760495),
			new Point2D(0.99,2.5758293035489),
			new Point2D(0.995,2.80703376834381),
			new Point2D(0.999,3.29052673149193),
			new Point2D(0.9995,3.48075640434624),
		};
		public static double Get2TailedKAlphaConfidence(double confidenceLevel)
		{
			return GetKAlpha(Normal2TailedConfidence, confidenceLevel);
		}

		/// <summary>
		/// Standard Normal Distribution. Get how many multiples of standard deviation (KAlpha) for two tail, 
		/// in other words our ROI is 2*k*Alpha for a given confidence level. 
		/// </summary>
		public static Point2D[] Normal2TailedPeakROIWidth =
		{
			new Point2D(0.9545,2.0),
			new Point2D(0.9875,2.5),
			new Point2D(0.9973,3.0),
		};
		public static double Get2TailedKAlphaPeakROIWidth(double confidenceLevel)
		{
			return GetKAlpha(Normal2TailedPeakROIWidth, confidenceLevel);
		}

		public static double DegreesToRadians(double degrees)
		{
			// For example, 90 degrees becomes PI/2.
			return (degrees / 180) * Math.PI;
		}

		public static double RadiansToDegrees(double radians)
		{
			return (radians / Math.PI) * 180;
		}
	}
}
