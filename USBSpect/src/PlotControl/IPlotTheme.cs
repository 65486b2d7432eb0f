using System.Drawing;

namespace USBSpect.PlotControl
{
	/// <summary>
	/// Interface for the plot theme
	/// </summary>
	public interface IPlotTheme
	{
		/// <summary>
		/// The name of this theme
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The color of the background.
		/// </summary>
		/// <remarks> I.e. Airforce blue</remarks>
		Color Background { get; }

		/// <summary>
		/// The color of all the lines and text representing the axes
		/// </summary>
		Color Axis { get; }

		/// <summary>
		/// The color of the zoom point indicator
		/// </summary>
		Color ZoomHighlight { get; }

		/// <summary>
		/// The color of the ROI text
		/// </summary>
		Color ROIForeground { get; }

		/// <summary>
		/// The colour of the triangles on the sides of the ROI
		/// </summary>
		Color ROIBackground { get; }

		/// <summary>
		/// The color of the peak location horizontal line.
		/// </summary>
		Color PeakROI { get; }

		/// <summary>
		/// The color of the trailing edge of the peak location horizontal line.
		/// </summary>
		Color PeakROIBackground { get; }

		/// <summary>
		/// Each extending container is given a unique color, return the next unused colour. Not universally used.
		/// </summary>
		/// <returns></returns>
		Color GetNextColour();


		/// <summary>
		/// Return a color to the pool for reallocation
		/// </summary>
		void ReturnColour(Color colour);
	}
}
