/*
 * Draws a spectrum as a line graph with GDI+: RenderTo clears the surface, draws the labelled
 * axes, then plots the counts scaled into the area inside 50-pixel margins. The x axis ends at the
 * calibrated energy when the spectrum is transforming and at the channel count otherwise; the y
 * axis runs from zero to the largest count.
 */
using System.Drawing;
using System.Linq;

namespace USBSpect
{
	public class BasicGraphPlotter
	{
		private const int MARGIN_SIZE_X = 50;
		private const int MARGIN_SIZE_Y = 50;
		private const int AXIS_MARKER_SIZE = 3;
		private Spectrum _spectrum;
		/// <summary>
		/// When true, the x axis end value comes from the energy calibration instead of the channel
		/// count.
		/// </summary>
		private bool IsEnergy => _spectrum.IsTransforming;
		private Color BACKGROUND_COLOUR = Color.White;
		private Color LINE_COLOUR = Color.Red;
		private Color AXIS_COLOUR = Color.Black;
		private Font AXIS_FONT = new Font("Helvetica", 10);

		public BasicGraphPlotter(Spectrum spectrum)
		{
			_spectrum = spectrum;
		}

		public void RenderTo(Graphics g, Size size)
		{
			g.Clear(BACKGROUND_COLOUR);
			DrawGraphAxis(g, size);
			DrawGraph(g, size);
		}

		private void DrawGraphAxis(Graphics g, Size size)
		{
			// X Axis
			int y = size.Height -MARGIN_SIZE_X;
			double minValue;
			double maxValue;
			string axisText;
			if (IsEnergy)
			{
				minValue = 0;
				maxValue = _spectrum.Transformation.EnergyCal.ToEnergy(_spectrum.EnergyIntervalCount);
				axisText = "Energy (keV)";
			}
			else
			{
				minValue = 0;
				maxValue = _spectrum.ChannelCount;
				axisText = "Channels";
			}
			DrawAxis(g, new Point(MARGIN_SIZE_X, y), new Point(size.Width-MARGIN_SIZE_X, y), axisText, minValue, maxValue);

			// Y Axis
			double minVal = 0;
			double maxVal = _spectrum.Counts.Max();
			// With a 90-degree rotation a point (x, y) lands at screen (-y, x), so these points
			// give a vertical line at x = 50 from y = 50 to height - 50; the maximum is passed
			// first so it labels the top end.
			g.RotateTransform(90);
			DrawAxis(g, new Point(MARGIN_SIZE_Y, -MARGIN_SIZE_Y), new Point(size.Height-MARGIN_SIZE_Y, -MARGIN_SIZE_Y), "Counts", maxVal, minVal);
			// Undoes the rotation so DrawGraph plots in screen coordinates.
			g.ResetTransform();
		}

		private void DrawAxis(Graphics g, Point p1, Point p2, string axisText, double minVal, double maxValue)
		{
			// Draw line
			Pen pen = new Pen(AXIS_COLOUR);
			g.DrawLine(pen, p1, p2);
			// Draw Text
			SizeF strSize = g.MeasureString(axisText, AXIS_FONT);
			int xLen = System.Math.Abs(p1.X - p2.X);
			// Centres the label along the line, 2 pixels off it in the current frame's y
			// direction.
			g.DrawString(axisText, AXIS_FONT, Brushes.Black, xLen/2 - strSize.Width/2 + p1.X, p1.Y+2);
			// Draw extereme values
			DrawAxisMarker(g, p1, minVal.ToString("G6"));
			DrawAxisMarker(g, p2, maxValue.ToString("G6"));
		}

		private void DrawAxisMarker(Graphics g, Point p1, string valText)
		{
			// Draw line
			Pen pen = new Pen(AXIS_COLOUR);
			g.DrawLine(pen, p1, new Point(p1.X, p1.Y + AXIS_MARKER_SIZE));
			// Draw Text
			SizeF strSize = g.MeasureString(valText, AXIS_FONT);
			g.DrawString(valText, AXIS_FONT, Brushes.Black, p1.X - strSize.Width/2, p1.Y+2+AXIS_MARKER_SIZE);
		}

		private void DrawGraph(Graphics g, Size size)
		{
			var counts = _spectrum.Counts;
			var maxVal = _spectrum.Counts.Max();
			// An all-zero spectrum is skipped, which avoids dividing by zero in stepY.
			if (maxVal == 0) return;

			var points = new PointF[counts.Count];

			float stepX = ((float)size.Width-2*MARGIN_SIZE_X) / (float)_spectrum.Counts.Count;
			// Example: height 400 and a largest count of 150 give stepY 2, so 150 plots at 350 -
			// 300 = 50, the top margin.
			float stepY = ((float)size.Height-2*MARGIN_SIZE_Y) / (float)maxVal;

			float maxHeight = size.Height - MARGIN_SIZE_Y;

			for (int i = 0; i < points.Length; i++)
			{
				points[i] = new PointF(
					MARGIN_SIZE_X + i * stepX,
					maxHeight - counts[i] * stepY
				);
			}

			Pen pen = new Pen(LINE_COLOUR, 0.1f);
			if (points.Length >= 1)
			{
				g.DrawLines(pen, points);
			}
		}
	}
}
