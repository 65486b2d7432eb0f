// Stands in for the Microsoft SQL Server 2014 Express LocalDB package, SqlLocalDB_x64.msi, which SQLInstaller
// opens from its Extras folder with "/q IACCEPTSQLLOCALDBLICENSETERMS=YES". It is built as a program and copied
// under the package's name; Mono runs it when the package is opened.
// It takes the Windows Installer switches and PROPERTY=value pairs, refuses to install unless the licence terms
// are accepted (as the package does), and records LocalDB 12.0 as installed where the package does, under
// HKLM\SOFTWARE\Microsoft\Microsoft SQL Server Local DB\Installed Versions\12.0 (Mono keeps its registry in files).
// A refusal, an unknown switch or a failed write ends with exit code 1.
using System;
using Microsoft.Win32;

namespace SqlLocalDBSetup
{
    static class Program
    {
        private const string VersionKey = @"SOFTWARE\Microsoft\Microsoft SQL Server Local DB\Installed Versions\12.0";

        static int Main(string[] args)
        {
            bool accepted = false;

            foreach (string arg in args)
            {
                if (arg.Contains("="))
                {
                    string[] pair = arg.Split(new char[] { '=' }, 2);
                    if (string.Compare(pair[0], "IACCEPTSQLLOCALDBLICENSETERMS", true) == 0)
                        accepted = string.Compare(pair[1], "YES", true) == 0;
                }
                else if (!arg.StartsWith("/q", StringComparison.OrdinalIgnoreCase) && string.Compare(arg, "/norestart", true) != 0)
                {
                    Console.Error.WriteLine("Unknown switch: " + arg);
                    return 1;
                }
            }

            if (!accepted)
            {
                Console.Error.WriteLine("The license terms must be accepted: IACCEPTSQLLOCALDBLICENSETERMS=YES");
                return 1;
            }

            try
            {
                Registry.LocalMachine.CreateSubKey(VersionKey).Close();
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
