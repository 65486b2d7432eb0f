using System.Windows.Forms;

namespace USBSpect
{
	/// <summary>
	/// The measurement library's settings window.
	/// </summary>
	public partial class MeasurementLibrarySettings : Form
	{
		/// <summary>
		/// The unit of the library's default date range; stored in the settings.
		/// </summary>
		public enum DefaultPeriod
		{
			Day,
			Weeks,
			Month,
			Year
		}
	}
}
