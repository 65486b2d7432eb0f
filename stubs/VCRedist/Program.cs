// Stands in for the Microsoft Visual C++ 2015-2019 Redistributable (x64) installer, vc2019_redist_x64.exe,
// which SQLInstaller runs from its Extras folder with "/install /quiet /norestart".
// It takes the installer's switches and records the runtime as installed where the real installer does,
// under HKLM\SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64 (Mono keeps its registry in files);
// /uninstall removes that record. An unknown switch or a failed write ends with exit code 1.
using System;
using Microsoft.Win32;

namespace VCRedist
{
    static class Program
    {
        private const string RuntimeKey = @"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64";

        static int Main(string[] args)
        {
            bool install = false, uninstall = false;

            foreach (string arg in args)
            {
                switch (arg.ToLowerInvariant())
                {
                    case "/install": install = true; break;
                    case "/uninstall": uninstall = true; break;
                    case "/quiet": case "/passive": case "/norestart": break;
                    default:
                        Console.Error.WriteLine("Unknown switch: " + arg);
                        return 1;
                }
            }

            if (install == uninstall)
            {
                Console.Error.WriteLine("Usage: vc2019_redist_x64.exe /install|/uninstall [/quiet] [/passive] [/norestart]");
                return 1;
            }

            try
            {
                if (uninstall)
                {
                    Registry.LocalMachine.DeleteSubKeyTree(RuntimeKey, false);
                    return 0;
                }

                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RuntimeKey))
                {
                    key.SetValue("Installed", 1, RegistryValueKind.DWord);
                    key.SetValue("Version", "v14.29.30133.00");
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
