using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System.Reflection;
using System.Windows.Forms;
namespace USBSpect
{
    public class ProgramInformation
    {
        #region Static Variables

        /// <summary>
        /// Numeric product IDs as reported for devices; the values are not contiguous, and D3, D3S,
        /// D3M, D4, M2R2 and D3M_BUB have no entry in SupportedDevices, so DeviceName reports them
        /// as unknown.
        /// </summary>
        public enum DeviceProductIds
        {
            GR1 = 0,
            K102 = 17,
            SIGMA25 = 34,
            SIGMA50 = 35,
            SIGMA25_D3 = 36,
            SIGMA25_D3S = 37,
            SIGMA25_D3M = 38,
            SIGMA25_D4 = 39,
            SIGMA25_M2R2 = 40,
            TN15 = 48,
            TN15_D3 = 49,
            TN15_D3S = 50,
            TN15_D3M = 51,
            TN15_D4 = 52,
            TN15_M2R2 = 53,
            UNIBASE_PMT = 65,
            UNIBASE_SIPM = 66,
            GR05 = 80,
            RA4S = 256,
            GR1A = 257,

            D3 = 22336,
            D3S = 467,
            D3M = 68,
            D4 = 69,
            M2R2 = 70,
            D3M_BUB = 67,

            HIGHDOSE_D3S = 81,
            HIGHDOSE_D3M = 82,
            HIGHDOSE_D4 = 83,
            HIGHDOSE_M2R2 = 84
        }
        
        /// <summary>
        /// Enumeration for all possible program variants
        /// </summary>
        public enum AppType
        {
            KSpect = 0,
            MultiSpect = 1,
            MultiSpectAnalysis = 2,
            MultiSpectAnalysisPremium = 3
        }

        /// <summary>
        /// One entry per AppType value in enum order; the last two are identical, so Analysis and
        /// Analysis Premium show the same name.
        /// </summary>
        private static string[] NameTextList = { "Bellevex KSpect", "Bellevex MultiSpect", "Bellevex MultiSpect Analysis", "Bellevex MultiSpect Analysis" };
        /// <summary>
        /// Name of the application for the app type
        /// <seealso cref="AboutInformation"/>
        /// </summary>
        public static string NameText
        {
            get
            {
                return NameTextList[(int)ProgramInformation.ApplicationType];
            }
        }

        public static string LicenceName(ProductVariants variant)
        {
            // Any variant without its own case falls to the default and yields "KSpect".
            switch (variant)
            {
                case ProductVariants.MultiSpect:
                    return "MultiSpect";
                case ProductVariants.MultiSpectAnalysis:
                    return "MultiSpect Analysis";
                case ProductVariants.MultiSpectPremium:
                    return "MultiSpect Analysis Premium";
                case ProductVariants.MultispectEDF:
                    return "Multispect Analysis Premium + EDF";
                default:
                    return "KSpect";
            }
        }

        /// <summary>
        /// Application type from the registry
        /// </summary>
        private static AppType m_applicationType = AppType.KSpect;
        /// <summary>
        /// A separate flag is needed because KSpect, the starting value of m_applicationType, is
        /// also a valid result of the lookup and cannot mark "not yet read".
        /// </summary>
        private static bool m_hasApplicationType = false;
        public static AppType ApplicationType
        {
            get
            {
                if (!m_hasApplicationType)
                {
                    // set the type
                    string executeable = string.Concat(Path.GetDirectoryName(Application.ExecutablePath), @"\");

                    // The value name is the executable's directory with a trailing backslash, so
                    // each install folder can carry its own variant.
                    try
                    {
                        string regKey = @"SOFTWARE\Bellevex\Install";
                        RegistryKey key = Registry.LocalMachine.OpenSubKey(regKey);
                        if (key != null)
                        {
                            // GetValue returns the default 0 when the value is absent, which casts
                            // to KSpect; a missing key leaves the field at KSpect as well.
                            m_applicationType = (AppType)key.GetValue(executeable, 0);
                        }
                    }
                    catch (Exception)
                    {
                        // Covers failures opening the key and the unboxing cast, which throws when
                        // the stored value is not an integer.
                        m_applicationType = AppType.KSpect;
                    }
                    finally
                    {
                        // Set in finally so that even after a failure the registry is not queried
                        // again; the variant stays fixed for the life of the process.
                        m_hasApplicationType = true;
                    }
                }
                return m_applicationType;
            }
        }

        /// <summary>
        /// Program version
        /// </summary>
        private static System.Version _version = null;
        /// <summary>
        /// Version number from the AssemblyVersion attribute
        /// <seealso cref="AboutInformation"/>
        /// </summary>
        public static System.Version Version
        {
            get
            {
                if (_version == null)
                {
                    // Taken from the executing assembly's name, i.e. its AssemblyVersion, and
                    // cached after the first call.
                    _version = Assembly.GetExecutingAssembly().GetName().Version;
                }
                return _version;
            }
        }

        private static string[] DescriptionList = { "KSpect", "MultiSpect", "MultiSpect", "MultiSpect" };

        /// <summary>
        /// Description of the application for the app type
        /// <seealso cref="AboutInformation"/>
        /// </summary>
        public static string Description = DescriptionList[(int)ProgramInformation.ApplicationType];

        private static string[] CopyrightList = { "Copyright © Bellevex 2011-2018", "Copyright © Bellevex 2011-2018", "Copyright © Bellevex 2012-2018", "Copyright © Bellevex 2012-2018" };
        /// <summary>
        /// Copyright notice for the application for the app type
        /// <seealso cref="AboutInformation"/>
        /// </summary>
        public static string Copyright = CopyrightList[(int)ProgramInformation.ApplicationType];

        private static string[] ContactList = { "Bellevex\r\nwww.bellevex.example", "Bellevex\r\nwww.bellevex.example", "Bellevex\r\nwww.bellevex.example", "Bellevex\r\nwww.bellevex.example" };
        /// <summary>
        /// Contact details for the application for the app type
        /// <seealso cref="AboutInformation"/>
        /// </summary>
        public static string Contact = ContactList[(int)ProgramInformation.ApplicationType];

        private static string[] CompanyList = { "Bellevex", "Bellevex", "Bellevex", "Bellevex" };
        /// <summary>
        /// Company name for the application for the app type
        /// <seealso cref="AboutInformation"/>
        /// </summary>
        public static string Company = CompanyList[(int)ProgramInformation.ApplicationType];

        /// <summary>
        /// Version number as text
        /// </summary>
        public static String VersionText
        {
            get
            {
                return String.Format("{0}.{1}.{2}.{3}", Version.Major, Version.Minor, Version.Build, Version.Revision);
            }
        }
        /// <summary>
        /// Program and version as text
        /// </summary>
        public static String ProgramVersionString
        {
            get
            {
                return String.Format("{0} v{1}", NameText, VersionText);
            }
        }
        /// <summary>
        /// Get the major version number
        /// </summary>
        public static int MajorVersion
        {
            get
            {
                return ProgramInformation.Version.Minor;
            }
        }

        /// <summary>
        /// Get the minor version number
        /// </summary>
        public static int MinorVersion
        {
            get
            {
                return ProgramInformation.Version.Build;
            }
        }
        /// <summary>
        /// Get the revision number
        /// </summary>
        public static int Revision
        {
            get
            {
                return ProgramInformation.Version.Revision;
            }
        }

        /// <summary>
        /// Follows the same enum-order indexing as the other per-variant lists; all three
        /// MultiSpect variants share one help title.
        /// </summary>
        private static string[] HelpFileTextList = { "KSpect Help", "MultiSpect Help", "MultiSpect Help", "MultiSpect Help" };
        /// <summary>
        /// Help file text
        /// </summary>
        public static string HelpFileText
        {
            get
            {
                return HelpFileTextList[(int)ProgramInformation.ApplicationType];
            }
        }

        private static Dictionary<DeviceProductIds, string> m_supportedDevices = null;
        public static Dictionary<DeviceProductIds, string> SupportedDevices
        {
            get
            {
                // Built on first access and reused afterwards; Dictionary.Add throws on a
                // duplicate key, so each enum value may be added only once.
                if (m_supportedDevices == null)
                {
                    m_supportedDevices = new Dictionary<DeviceProductIds, string>();

                    m_supportedDevices.Add(DeviceProductIds.GR1, "GR1");
                    m_supportedDevices.Add(DeviceProductIds.K102, "K102");
                    m_supportedDevices.Add(DeviceProductIds.RA4S, "RA4S");
                    m_supportedDevices.Add(DeviceProductIds.GR1A, "GR1A");
                    m_supportedDevices.Add(DeviceProductIds.GR05, "GR05");

                    m_supportedDevices.Add(DeviceProductIds.SIGMA25, "SIGMA25");
                    m_supportedDevices.Add(DeviceProductIds.SIGMA25_D3, "D3 Gamma");
                    m_supportedDevices.Add(DeviceProductIds.SIGMA25_D3S, "D3S Gamma");
                    m_supportedDevices.Add(DeviceProductIds.SIGMA25_D3M, "D3M Gamma");
                    m_supportedDevices.Add(DeviceProductIds.SIGMA25_D4, "D4 Gamma");
                    m_supportedDevices.Add(DeviceProductIds.SIGMA25_M2R2, "M2R2 Gamma");

                    m_supportedDevices.Add(DeviceProductIds.SIGMA50, "SIGMA50");

                    m_supportedDevices.Add(DeviceProductIds.TN15, "TN15");
                    m_supportedDevices.Add(DeviceProductIds.TN15_D3, "D3 Neutron");
                    m_supportedDevices.Add(DeviceProductIds.TN15_D3S, "D3S Neutron");
                    m_supportedDevices.Add(DeviceProductIds.TN15_D3M, "D3M Neutron");
                    m_supportedDevices.Add(DeviceProductIds.TN15_D4, "D4 Neutron");
                    m_supportedDevices.Add(DeviceProductIds.TN15_M2R2, "M2R2 Neutron");

                    m_supportedDevices.Add(DeviceProductIds.UNIBASE_PMT, "UNIBASE PMT");
                    m_supportedDevices.Add(DeviceProductIds.UNIBASE_SIPM, "UNIBASE SiPM");

                    m_supportedDevices.Add(DeviceProductIds.HIGHDOSE_D3S, "D3S Dose");
                    m_supportedDevices.Add(DeviceProductIds.HIGHDOSE_D3M, "D3M Dose");
                    m_supportedDevices.Add(DeviceProductIds.HIGHDOSE_D4, "D4 Dose");
                    m_supportedDevices.Add(DeviceProductIds.HIGHDOSE_M2R2, "M2R2 Dose");
                }
                return m_supportedDevices;
            }
        }
        public static string DeviceName(int pId)
        {
            // Casting an int to the enum succeeds for any number, so unlisted IDs fall through to
            // "[Unknown]"; e.g. 34 gives "SIGMA25", while 68 (D3M) gives "[Unknown]".
            DeviceProductIds id = (DeviceProductIds)pId;
            if (SupportedDevices.ContainsKey(id))
            {
                return SupportedDevices[id];
            }
            else
            {
                return "[Unknown]";
            }
        }

        public static string DeviceName(string detectorSerial, int pId)
        {
            // The two internal serials from DeviceMgr mark synthetic entries rather than real
            // detectors. The aggregate serial is checked first, then the unknown one, and only
            // other serials are named from the product ID. String.Compare here is case-sensitive
            // and culture-aware.
            if (String.Compare(detectorSerial, DeviceMgr.GetInternalSerial(DeviceMgr.InternalSerialNumberType.PRODUCT_SUM)) == 0)
            {
                return "[Aggregate]";
            }
            else if (String.Compare(detectorSerial, DeviceMgr.GetInternalSerial(DeviceMgr.InternalSerialNumberType.PRODUCT_UNK)) == 0)
            {
                return "[Unknown]";
            }
            else
            {
                return ProgramInformation.DeviceName(pId);
            }
        }

        public static bool SupportsLLDChange(int productID)
        {
            // Only these six IDs return true; every other value, including the gamma, neutron and
            // dose variants, returns false.
            switch ((ProgramInformation.DeviceProductIds)productID)
            {
                case(DeviceProductIds.GR1):
                case(DeviceProductIds.K102):
                case(DeviceProductIds.SIGMA25):
                case(DeviceProductIds.SIGMA50):
                case(DeviceProductIds.GR05):
                case(DeviceProductIds.GR1A):
                    return true;
                default:
                    return false;
            }
        }
        #endregion


        #region Application variables
        #region Application Variables
        /// <summary>
        /// Application folder for the app type
        /// </summary>
        public static string ApplicationFolderName
        {
            get
            {
                // Indexed like the other per-variant lists, so KSpect uses one folder name and all
                // three MultiSpect variants share the other.
                return m_applicationFolderName[(int)ApplicationType];
            }
        }
        private static string[] m_applicationFolderName = { "KSpect", "Multi-Spect", "Multi-Spect", "Multi-Spect" };
        #endregion
        #endregion
    }

}
