/*
 * Reads and writes two database settings as key=value lines in a file under the machine-wide
 * application data folder. The constructor sets defaults and overrides them from the file if it
 * exists. Save rewrites the whole file from the two properties.
 */
using System;
using System.IO;

namespace SQLInstaller
{
    /// <summary>
    /// The database settings shared with the spectrometer program (its AppSettings.SetDBDefaults / SaveDBDefaults):
    /// key=value lines in {CommonApplicationData}\Bellevex\dbSettings.cfg.
    /// </summary>
    public class SettingsFile
    {
        public int DBSetupVersion { get; set; }
        public string InstanceName { get; private set; }

        private static string FileName
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bellevex", "dbSettings.cfg"); }
        }

        public SettingsFile()
        {
            InstanceName = "MSSQLLocalDB";
            DBSetupVersion = 2;

            if (!File.Exists(FileName))
                return;

            foreach (string line in File.ReadAllLines(FileName))
            {
                // RemoveEmptyEntries and the length check skip lines with no value or with a
                // second '=', so "DBInstanceName=" and "a=b=c" leave the defaults in place.
                string[] split = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (split.Length != 2)
                    continue;

                // Keys match regardless of case or surrounding spaces; unknown keys are ignored,
                // and a version that does not parse keeps the default 2.
                switch (split[0].Trim().ToLower())
                {
                    case "dbsetupversion":
                        int setupVersion;
                        if (int.TryParse(split[1].Trim(), out setupVersion))
                            DBSetupVersion = setupVersion;
                        break;
                    case "dbinstancename":
                        InstanceName = split[1].Trim();
                        break;
                }
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));

            // File.Create truncates any existing file, so no lines other than these two survive a
            // Save.
            using (StreamWriter writer = new StreamWriter(File.Create(FileName)))
            {
                writer.WriteLine(string.Format("DBSetupVersion={0}", DBSetupVersion));
                writer.WriteLine(string.Format("DBInstanceName={0}", InstanceName));
            }
        }
    }
}
