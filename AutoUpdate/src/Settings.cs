/*
 * Holds update configuration and state as process-wide static properties shared by the manager and
 * the worker. Part of it is kept in an XML file under local application data, in a folder named
 * after ApplicationName. LoadSettings reads that file, applying a default for each missing
 * element, and then rewrites it at once; SaveSettings writes every persisted property back.
 * ApplicationName, CurrentVersion and LicenceVersion are never stored: callers set them, and
 * ApplicationName must be set before loading or saving because it is part of the path.
 */
using System;
using System.Xml;
using System.IO;

namespace AutoUpdate
{
    public static class Settings
    {
        public static string ApplicationName
        {
            get;
            set;
        }

        public static VersionNumber CurrentVersion
        {
            get;
            set;
        }

        public static int LicenceVersion
        {
            get;
            set;
        }

        public static string UpdateUrl
        {
            get;
            set;
        }

        public static int UpdateFrequency
        {
            get;
            set;
        }

        /// <summary>
        /// Date of the last check that reached the server; DateTime.MinValue makes the next check
        /// due immediately.
        /// </summary>
        public static DateTime LastCheckTime
        {
            get;
            set;
        }

        /// <summary>
        /// Version offered by the previous check, or zero when that check found nothing; the
        /// manager compares it when deciding whether to suppress a repeated licence upgrade.
        /// </summary>
        public static VersionNumber LastCheckedVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Only ever set from the settings file in the shown code; when true, a licence upgrade
        /// already offered by the previous check is not offered again unless the check is forced.
        /// </summary>
        public static bool IgnoreLastCheckedVersion
        {
            get;
            set;
        }

        public static VersionNumber LastInstalledVersion
        {
            get;
            set;
        }

        private static string FilePath
        {
            get
            {
                string appdata = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return appdata + "UpdateSettings.xml";
            }
        }

        public static bool LoadSettings()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(string.Format("{0}\\Bellevex\\{1}\\UpdateSettings.xml", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Settings.ApplicationName));

                XmlNode settingsNode = doc.SelectSingleNode("Settings");
                XmlNode url = settingsNode.SelectSingleNode("UpdateUrl");
                if (url != null)
                {
                    // The third argument makes the comparison case-insensitive; an http form of
                    // the default address is replaced by its https form.
                    if (String.Compare(url.InnerText, "http://www.bellevex.example/updates/", true) == 0)
                    {
                        UpdateUrl = "https://www.bellevex.example/updates/";
                    }
                    else
                    {
                        UpdateUrl = url.InnerText;
                    }
                }
                else
                {
                    UpdateUrl = "https://www.bellevex.example/updates/";
                }

                // A present but unparsable value ends up as 0, since TryParse writes its out
                // argument even on failure, which makes every check due.
                int frequency = 7;
                XmlNode frequencyNode = settingsNode.SelectSingleNode("UpdateFrequency");
                if (frequencyNode != null)
                {
                    int.TryParse(frequencyNode.InnerText, out frequency);
                }
                UpdateFrequency = frequency;

                DateTime checkTime = DateTime.MinValue;
                XmlNode checkNode = settingsNode.SelectSingleNode("LastCheckTime");
                if (checkNode != null)
                {
                    // A failed parse leaves DateTime.MinValue, so the next check runs at once.
                    DateTime.TryParse(checkNode.InnerText, out checkTime);
                }
                LastCheckTime = checkTime;

                XmlNode versionNode = settingsNode.SelectSingleNode("LastInstalledVersion");
                if (versionNode != null)
                {
                    LastInstalledVersion = new VersionNumber(versionNode.InnerText);
                }
                else
                {
                    LastInstalledVersion = new VersionNumber(0, 0, 0, 0);
                }

                XmlNode versionCheckedNode = settingsNode.SelectSingleNode("LastCheckedVersion");
                if (versionCheckedNode != null)
                {
                    LastCheckedVersion = new VersionNumber(versionCheckedNode.InnerText);
                }
                else
                {
                    LastCheckedVersion = new VersionNumber(0, 0, 0, 0);
                }

                bool ignore = false;
                XmlNode ignoreNode = settingsNode.SelectSingleNode("IgnoreLastCheckedVersion");
                if (ignoreNode != null)
                {
                    bool.TryParse(ignoreNode.InnerText, out ignore);
                }
                IgnoreLastCheckedVersion = ignore;
                
                // Rewrites the file straight away so it holds every element, including any
                // defaults and the https address applied above.
                SaveSettings();
                return true;
            }
            catch
            {
                //Intialise to some sensible defaults if the file is missing.
                UpdateFrequency = 7; 
                // Reached for a missing or unreadable file or one without a Settings root; the
                // zero versions here trigger the seeding in the manager's Init, and
                // IgnoreLastCheckedVersion keeps whatever value it had.
                UpdateUrl = "https://www.bellevex.example/updates/";
                LastCheckTime = DateTime.MinValue;
                LastInstalledVersion = new VersionNumber(0, 0, 0, 0);
                LastCheckedVersion = new VersionNumber(0, 0, 0, 0);
            }

            return false;
        }

        /// <summary>
        /// Returns false on any error, such as an unwritable folder, leaving the previous file in
        /// place.
        /// </summary>
        public static bool SaveSettings()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlElement settingsNode = doc.CreateElement("Settings");
                doc.AppendChild(settingsNode);

                XmlElement urlNode = doc.CreateElement("UpdateUrl");
                urlNode.InnerText = Settings.UpdateUrl;
                settingsNode.AppendChild(urlNode);

                XmlElement frequencyNode = doc.CreateElement("UpdateFrequency");
                frequencyNode.InnerText = Settings.UpdateFrequency.ToString();
                settingsNode.AppendChild(frequencyNode);
                
                XmlElement checkNode = doc.CreateElement("LastCheckTime");
                // Written in the current culture's date format, which the DateTime.TryParse in
                // LoadSettings reads back in that same culture.
                checkNode.InnerText = Settings.LastCheckTime.ToString();
                settingsNode.AppendChild(checkNode);

                XmlElement versionNode = doc.CreateElement("LastInstalledVersion");
                versionNode.InnerText = LastInstalledVersion.ToString();
                settingsNode.AppendChild(versionNode);

                XmlElement versionCheckNode = doc.CreateElement("LastCheckedVersion");
                versionCheckNode.InnerText = Settings.LastCheckedVersion.ToString();
                settingsNode.AppendChild(versionCheckNode);

                XmlElement ignoreNode = doc.CreateElement("IgnoreLastCheckedVersion");
                ignoreNode.InnerText = Settings.IgnoreLastCheckedVersion.ToString();
                settingsNode.AppendChild(ignoreNode);

                // The folder is created on demand; it is the same folder the worker downloads
                // into.
                string directory = string.Format("{0}\\Bellevex\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Settings.ApplicationName);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                doc.Save(string.Format("{0}\\UpdateSettings.xml", directory));

                return true;
            }
            catch (Exception ) 
            {
                return false;
            }
        }
    }
}
