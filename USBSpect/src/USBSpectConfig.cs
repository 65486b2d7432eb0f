namespace USBSpect
{
	/// <summary>
	/// The default spectrometer configuration the main window makes at start-up. It holds nothing
	/// yet: the window keeps it and nothing reads it.
	/// </summary>
	public class USBSpectConfig
	{
	}
}
