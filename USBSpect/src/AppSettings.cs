/*
 * Holds the user's application settings as one lazily created instance, persisted with
 * XmlSerializer to a file under the user's local application data folder. On first access the file
 * is read if present; a missing or unreadable file leaves the defaults set by the constructor. The
 * database instance name and setup version are then taken from a machine-wide configuration file,
 * and Save writes both the user file and that machine-wide file. NamedPort is the serializable
 * pair stored in the port list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Reflection;

namespace USBSpect
{
    [Serializable]
    public class AppSettings
    {
        private const string  filename = "Settings.xml";
        private static AppSettings _instance;
        private List<NamedPort> _ports = new List<NamedPort>();
        private int _lastUsedPortNumber;
        private MeasurementUnit _selectedDisplayUnits;

        /// <summary>
        /// Any exception while reading or deserialising is swallowed and a freshly constructed
        /// instance is used instead, so this property never returns null.
        /// </summary>
        public static AppSettings Instance
        {
            get 
            {
                if (_instance == null)
                {
                    try
                    {
                        string settingsPath = AppSettingsPath;
                        if (File.Exists(settingsPath))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(AppSettings));
                            StreamReader reader = new StreamReader(settingsPath);
                            _instance = serializer.Deserialize(reader) as AppSettings;
                            reader.Close();

                            // Because SetDBDefaults runs after deserialisation, the database
                            // values read from the user file are replaced by the built-in defaults
                            // and the machine-wide file.
                            _instance.SetDBDefaults(); // Some settings are overridden by the global dbSettings file, when running the installer under admin privileges.
                        }
                    }
                    catch
                    {
                        _instance = null;
                    }

                    if (_instance == null)
                        _instance = new AppSettings();
                }

                return _instance; 
            }
        }

        /// <summary>
        /// Supplies every default, including the database values through SetDBDefaults. Being
        /// private, it cannot be called from other classes, which reach the settings through
        /// Instance.
        /// </summary>
        private AppSettings()
        {
            AutoScaleActiveSpectrumOnly = true;
            InterpolateIntegersOnly = true;
            InterpolationSlopeHalfWidth = 0;
            AnalysisFormPosition = Rectangle.Empty;
            AnalysisConfigFormPosition = Rectangle.Empty;
            MainFormPosition = Rectangle.Empty;
            MainFormWindowState = FormWindowState.Normal;
            DefaultAnalysisConfig = -1;
            DefaultActivityAnalysisConfig = -1;
            PreviousAppFeature = ProductVariants.KSpect;

            SuppressOverflowChannel = true;
            ReportIncludeDescription = true;
            ReportIncludeDetector = true;
            ReportIncludeLocation = true;
            ReportIncludeSpectrum = true;
            ReportIncludePeakAnalysis = true;
            ReportIncludePeakActivityAnalysis = true;
            ReportIncludeActivityAnalysis = true;
            ReportIncludeNeutronData = true;
            MIDAReportOpenAfterCreation = true;
            SetDBDefaults();
            
            MeasurementLibraryDatePeriodUnits = USBSpect.MeasurementLibrarySettings.DefaultPeriod.Month;
            MeasurementLibraryDatePeriodValue = 1;
            MeasurementLibraryVisibleColumns = new List<string>();
            MeasurementLibraryVisibleColumns.AddRange(new string[] { "nameColumn", "createdColumn", "detectorSerialColumn", "detectorTypeColumn", "notesColumn" });
            SelectedDisplayUnits = MeasurementUnit.SI;

            // The toolbar items are kept as one semicolon-separated string of control names.
            QuickAccessToolbarItems = "acquireButton;saveMeasurementFileItem;measurementDBFileItem;"; 
        }

        public List<NamedPort> Ports
        {
            get { return _ports; }
        }

        public int LastUsedPortNumber 
        {
            get { return _lastUsedPortNumber; }
            set { _lastUsedPortNumber = value;}
        }

        public bool AutoScaleActiveSpectrumOnly { get; set; }
        public bool InterpolateIntegersOnly { get; set; }
        public int InterpolationSlopeHalfWidth { get; set; }
        public Rectangle MainFormPosition { get; set; }
        public FormWindowState MainFormWindowState { get; set; }
        public Rectangle AnalysisFormPosition { get; set; }
        public Rectangle AnalysisConfigFormPosition { get; set; }
        public Rectangle AnalysisOptionsFormPosition { get; set; }
        public Rectangle ActivityAnalysisNuclidesFormPosition { get; set; }
        public Rectangle ActivityAnalysisOptionsFormPosition { get; set; }
        public Rectangle ActivityAnalysisTableFormPosition { get; set; }
        public Rectangle AggregateInputsFormPosition { get; set; }
        public Rectangle ManageNuclidesFormPosition { get; set; }
        public long DefaultAnalysisConfig { get; set; }
        public long DefaultActivityAnalysisConfig { get; set; }
        public DateTime LastUsedOn { get; set; }
        public ProductVariants PreviousAppFeature { get; set; }
        public string DBInstanceName { get; set; }
        public string DBServer { get; set; }
        public int DBSetupVersion { get; set; }
        public string DBConnectionString { get; set; }

        public bool ReportIncludeDescription { get; set; }
        public bool ReportIncludeDetector { get; set; }
        public bool ReportIncludeLocation { get; set; }
        public bool ReportIncludeRadBar { get; set; }
        public bool ReportIncludeSpectrum { get; set; }
        public bool ReportIncludePeakAnalysis { get; set; }
        public bool ReportIncludePeakActivityAnalysis { get; set; }
        public bool ReportIncludeActivityAnalysis { get; set; }
        public bool ReportIncludeRNID { get; set; }
        public bool ReportIncludeNeutronData { get; set; }

        public MeasurementLibrarySettings.DefaultPeriod MeasurementLibraryDatePeriodUnits { get; set; }
        public int MeasurementLibraryDatePeriodValue { get; set; }
        public List<string> MeasurementLibraryVisibleColumns { get; set; }

        public bool SuppressOverflowChannel { get; set; }

        /// <summary>
        /// The handler takes no arguments; handlers read the new value from SelectedDisplayUnits.
        /// </summary>
        public delegate void SelectedDisplayUnitsHandler();
        public event SelectedDisplayUnitsHandler SelectedDisplayUnitsChanged;
        public MeasurementUnit SelectedDisplayUnits
        {
            get { return _selectedDisplayUnits; }
            set
            {
                // The event is raised only when the value actually changes, so assigning the
                // current units again notifies no one.
                if (_selectedDisplayUnits != value)
                {
                    _selectedDisplayUnits = value;
                    if (SelectedDisplayUnitsChanged != null)
                        SelectedDisplayUnitsChanged();
                }
            }
        }

        public bool MIDAReportOpenAfterCreation { get; set; }

        public string QuickAccessToolbarItems { get; set; }

        /// <summary>
        /// Creates the settings folder if needed, serialises this instance over the existing file
        /// and then rewrites the machine-wide database file. Any exception ends the save without
        /// being reported, and the machine-wide file is written only after the user file has been
        /// written.
        /// </summary>
        public void Save()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(GetType());
                string settingsPath = AppSettingsPath;
                string directoryName = Path.GetDirectoryName(settingsPath);
                
                if(!Directory.Exists(directoryName))
                    Directory.CreateDirectory(directoryName);
                
                StreamWriter writer = new StreamWriter(settingsPath);
                serializer.Serialize(writer, this);
                writer.Close();

                SaveDBDefaults();  // Some settings are overridden by the global dbSettings file, when running the installer under admin privileges.
            }
            catch (Exception) { }
        }   

        /// <summary>
        /// The path is local application data, then the assembly's company name, then the
        /// application folder name, then Settings.xml. It reads the first AssemblyCompanyAttribute,
        /// so the assembly must declare one.
        /// </summary>
        private static string AppSettingsPath
        {
            get 
            {
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                AssemblyCompanyAttribute attr = (typeof(AppSettings).Assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0] as AssemblyCompanyAttribute);
                return Path.Combine(Path.Combine(Path.Combine(appData, attr.Company), ProgramInformation.ApplicationFolderName), filename);
            }
        }

        /// <summary>
        /// Starts from the built-in instance name and setup version, then overrides them from the
        /// machine-wide file in the common application data folder. Each line is key=value, with
        /// the key trimmed and matched without regard to case, so " DBSetupVersion = 3 " sets the
        /// version to 3. Lines with no value, more than one '=', an unknown key or a non-numeric
        /// version are ignored. A missing file leaves the defaults.
        /// </summary>
        public void SetDBDefaults()
        {
            DBInstanceName = "MSSQLLocalDB";
            DBSetupVersion = 2;

            try
            {
                string[] lines = File.ReadAllLines(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Bellevex\dbSettings.cfg"));
                if (lines != null)
                {
                    foreach (string line in lines)
                    {
                        string[] split = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        if (split.Length == 2)
                        {
                            switch (split[0].Trim().ToLower())
                            {
                                case "dbsetupversion":
                                    {
                                        int setupVersion;
                                        if (!int.TryParse(split[1].Trim(), out setupVersion))
                                            continue;
                                        DBSetupVersion = setupVersion;
                                        continue;
                                    }
                                case "dbinstancename":
                                    {
                                        DBInstanceName = split[1].Trim();
                                        continue;
                                    }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            // The connection string is set to the same fixed value whether or not the file was
            // read.
            DBConnectionString = @"Integrated Security=SSPI;Connection Timeout=60;";
        }

        /// <summary>
        /// Overwrites the machine-wide file with the two keys in the format SetDBDefaults reads. It
        /// then grants full control to the Everyone group so other accounts on the machine can read
        /// and rewrite the file. This method does not catch exceptions itself.
        /// </summary>
        public void SaveDBDefaults()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Bellevex");
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            
            string filename = Path.Combine(folder, "dbSettings.cfg");  

            using (FileStream fileStream = File.Create(filename))
            {
                using (StreamWriter writer = new StreamWriter(fileStream))
                {
                    writer.WriteLine(string.Format("DBSetupVersion={0}", DBSetupVersion));
                    writer.WriteLine(string.Format("DBInstanceName={0}", DBInstanceName));
                } 
            }

            System.Security.AccessControl.FileSecurity fileSecurity = File.GetAccessControl(filename);
            
            System.Security.AccessControl.FileSystemAccessRule rule = new System.Security.AccessControl.FileSystemAccessRule(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null),
                                                                                                            System.Security.AccessControl.FileSystemRights.FullControl,
                                                                                                            System.Security.AccessControl.AccessControlType.Allow);


            fileSecurity.AddAccessRule(rule);
            File.SetAccessControl(filename, fileSecurity);
        }
    }

    /// <summary>
    /// Pairs an instance id with a port name. The parameterless constructor, which sets both to
    /// empty strings, lets XmlSerializer create instances when reading the port list.
    /// </summary>
    [Serializable]
    public class NamedPort
    {
        public string InstanceId { get; set; }
        public string PortName { get; set; }

        public NamedPort() : this(string.Empty, string.Empty) { }
        public NamedPort(string instanceId, string portName)
        {
            InstanceId = instanceId;
            PortName = portName;
        }
    }
}
