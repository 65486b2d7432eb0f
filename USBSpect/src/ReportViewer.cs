using System;
using System.ComponentModel;
using System.Diagnostics;

namespace USBSpect
{
	/// <summary>
	/// Opens a written report, the manual or a folder in the system's viewer. Mono's Process.Start of a
	/// document on Linux gives up before it reaches xdg-open, so there the path is handed to
	/// xdg-open itself.
	/// </summary>
	static class ReportViewer
	{
		public static void Open(string path)
		{
			if ( Environment.OSVersion.Platform == PlatformID.Unix ) {
				using ( Process opener = Process.Start (new ProcessStartInfo ("xdg-open", "\"" + path + "\"") { UseShellExecute = false }) ) {
					// xdg-open ends at once with an error code when no program opens the path; one
					// still running after a while has started its viewer.
					if ( opener.WaitForExit (3000) && opener.ExitCode != 0 )
						throw new Win32Exception (string.Format ("xdg-open could not open it (exit code {0})", opener.ExitCode));
				}
			}
			else {
				Process.Start (path);
			}
		}
	}
}
