// Stand-in for the native handheld-device link (CMSARapiDevice) behind renbelix.dotnet.MSARapiDevice.
// The "device" is the folder named by the environment variable USBSPECT_HANDHELD_DIR; with the
// variable unset or the folder missing, no device is connected. In the folder:
//   device.txt           optional lines deviceSerial=, productSerial=, productFamily=, softwareVersion=
//   <measurement>/       one folder per stored measurement, its name the measurement's folder and name;
//                        notes.txt, spectrum.spe, gps.txt, analysis_setup.txt, analysis_report.txt,
//                        activity_setup.txt, activity_report.txt, identify_setup.txt,
//                        identify_report.txt, spectrum.bmp, radbar.bmp, image.bmp (each optional)
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using renbelix.dotnet;

/// <summary>
/// Open only records whether the folder exists at that moment, but every later call looks the
/// folder up again from the variable through OpenFolder. So a device must be opened first, and
/// removing or renaming the folder afterwards makes later calls return false. Each subfolder is one
/// measurement. Read loads only the files whose content flags are set, and sets a member to null
/// when its file is absent. DeleteMeasurement removes the whole subfolder with its files.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CMSARapiDevice
{
    public int m_open;
}

namespace talvevex
{
    internal static unsafe class MSARapiDevice
    {
        public const string FolderVariable = "USBSPECT_HANDHELD_DIR";

        static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable(FolderVariable);
                return !string.IsNullOrEmpty(dir) && Directory.Exists(dir) ? dir : null;
            }
        }

        public static CMSARapiDevice* CreateNew()
        {
            return (CMSARapiDevice*)Module1.@new((ulong)sizeof(CMSARapiDevice));
        }

        public static void DestroyObject(CMSARapiDevice* p)
        {
            Module1.delete(p, (ulong)sizeof(CMSARapiDevice));
        }

        public static int Open(CMSARapiDevice* p, int timeout)
        {
            p->m_open = Folder != null ? 1 : 0;
            return (int)(p->m_open == 1 ? MSADeviceResult.mdOK : MSADeviceResult.mdNoDevice);
        }

        public static void Close(CMSARapiDevice* p)
        {
            p->m_open = 0;
        }

        static string OpenFolder(CMSARapiDevice* p)
        {
            return p->m_open == 1 ? Folder : null;
        }

        public static bool GetDeviceInfo(CMSARapiDevice* p, MSADeviceInfo info)
        {
            string dir = OpenFolder(p);
            if (dir == null)
                return false;
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string file = Path.Combine(dir, "device.txt");
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                        values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            string name = new DirectoryInfo(dir).Name;
            info.m_deviceSerial = Value(values, "deviceSerial", name);
            info.m_productSerial = Value(values, "productSerial", name);
            info.m_productFamily = Value(values, "productFamily", "Handheld");
            info.m_softwareVersion = Value(values, "softwareVersion", "1.0.33.0");
            return true;
        }

        static string Value(Dictionary<string, string> values, string key, string fallback)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : fallback;
        }

        public static bool GetMeasurements(CMSARapiDevice* p, MSADeviceMeasurements list, int content)
        {
            string dir = OpenFolder(p);
            if (dir == null)
                return false;
            foreach (string folder in Directory.GetDirectories(dir))
            {
                var m = new MSADeviceMeasurement();
                m.m_folder = Path.GetFileName(folder);
                m.m_displayName = m.m_folder;
                m.m_creationTime = Directory.GetCreationTime(folder);
                m.m_modifiedTime = Directory.GetLastWriteTime(folder);
                Read(folder, m, content);
                list.Add(m);
            }
            return true;
        }

        public static bool GetMeasurement(CMSARapiDevice* p, MSADeviceMeasurement m, int content)
        {
            string dir = OpenFolder(p);
            if (dir == null || !Directory.Exists(Path.Combine(dir, m.m_folder)))
                return false;
            Read(Path.Combine(dir, m.m_folder), m, content);
            return true;
        }

        public static bool DeleteMeasurement(CMSARapiDevice* p, MSADeviceMeasurement m)
        {
            string dir = OpenFolder(p);
            if (dir == null || !Directory.Exists(Path.Combine(dir, m.m_folder)))
                return false;
            Directory.Delete(Path.Combine(dir, m.m_folder), true);
            return true;
        }

        static void Read(string folder, MSADeviceMeasurement m, int content)
        {
            if ((content & renbelix.dotnet.MSARapiDevice.MSA_NOTES) != 0)
                m.m_notes = Text(folder, "notes.txt");
            if ((content & renbelix.dotnet.MSARapiDevice.MSA_SPECTRUM) != 0)
                m.m_spectrum = Text(folder, "spectrum.spe");
            if ((content & renbelix.dotnet.MSARapiDevice.MSA_ANALYSIS) != 0)
            {
                m.m_analysisSetup = Text(folder, "analysis_setup.txt");
                m.m_analysisReport = Text(folder, "analysis_report.txt");
            }
            if ((content & renbelix.dotnet.MSARapiDevice.MSA_ACTIVITY) != 0)
            {
                m.m_activitySetup = Text(folder, "activity_setup.txt");
                m.m_activityReport = Text(folder, "activity_report.txt");
            }
            if ((content & renbelix.dotnet.MSARapiDevice.MSA_IDENTIFY) != 0)
            {
                m.m_identifySetup = Text(folder, "identify_setup.txt");
                m.m_identifyReport = Text(folder, "identify_report.txt");
            }
            if ((content & renbelix.dotnet.MSARapiDevice.MSA_GPS) != 0)
                m.m_gps = Text(folder, "gps.txt");
            if ((content & renbelix.dotnet.MSARapiDevice.MSA_SPECTRUM_BMP) != 0)
                m.m_spectrumBmp = Bytes(folder, "spectrum.bmp");
            if ((content & renbelix.dotnet.MSARapiDevice.MSA_RADBAR_BMP) != 0)
                m.m_radbarBmp = Bytes(folder, "radbar.bmp");
            if ((content & renbelix.dotnet.MSARapiDevice.MSA_IMAGE_BMP) != 0)
                m.m_imageBmp = Bytes(folder, "image.bmp");
        }

        static string Text(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        static byte[] Bytes(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }
    }
}
