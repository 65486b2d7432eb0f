using System;
using System.Collections.Generic;

namespace USBSpect
{
	public static partial class Maths
	{
		/// <summary>
		/// Looks up k for a confidence level in a table of (confidence level, k) in ascending
		/// order, interpolating linearly between entries and clamping to the first and last.
		/// </summary>
		public static double GetKAlpha(Point2D[] table, double confidenceLevel)
		{
			if (confidenceLevel <= table[0].X)
				return table[0].Y;
			for (int i = 1; i < table.Length; i++)
			{
				if (confidenceLevel <= table[i].X)
				{
					double t = (confidenceLevel - table[i - 1].X) / (table[i].X - table[i - 1].X);
					return table[i - 1].Y + t * (table[i].Y - table[i - 1].Y);
				}
			}
			return table[table.Length - 1].Y;
		}

		/// <summary>
		/// Finds x where the segment from points[index] to points[index + 1] reaches targetY.
		/// An index of -1 means the first point already reaches it, so its x is given.
		/// </summary>
		public static bool InterpolateX(IList<Point2D> points, int index, double targetY, out double x)
		{
			x = 0;
			if (index + 1 >= points.Count || index < -1)
				return false;
			if (index == -1)
			{
				x = points[0].X;
				return true;
			}
			Point2D p0 = points[index];
			Point2D p1 = points[index + 1];
			double dy = p1.Y - p0.Y;
			x = Math.Abs(dy) < SmallDouble ? p0.X : p0.X + (targetY - p0.Y) * (p1.X - p0.X) / dy;
			return true;
		}
	}
}
