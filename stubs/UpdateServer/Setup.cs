// Stands in for the installer (setup.exe) inside an update zip: AutoUpdateManager.InstallLocalUpdateFile
// unpacks the zip into its "installer" folder and starts setup.exe, and the program exits. The real
// one installs the new version on Windows; this one names the version the zip carries and the
// files it was unpacked with.
using System;
using System.IO;

class Setup
{
    static void Main()
    {
        // started as "...\\installer\\setup.exe": Mono keeps the backslashes in the path
        string directory = Path.GetDirectoryName(typeof(Setup).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));
        Console.WriteLine("Update installer for version {0}, unpacked in {1}:", File.ReadAllText(Path.Combine(directory, "version.txt")).Trim(), directory);
        foreach (string file in Directory.GetFiles(directory))
        {
            Console.WriteLine("  " + Path.GetFileName(file));
        }
    }
}
