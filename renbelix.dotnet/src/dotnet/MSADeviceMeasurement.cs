/*
 * Holds one measurement as public fields with no behaviour, so callers set and read every field
 * directly: timestamps, folder and text fields, string payloads for spectrum, setups, reports and
 * GPS, and three image byte arrays.
 */
using System;
using renbelix.count;
using renbelix.spectrum;
using renbelix.transport;
using renbelix.dotnet;

namespace renbelix.dotnet
{
    /// <summary>
    /// Basic representation of a measurement.
    /// </summary>
    public class MSADeviceMeasurement
    {
        /// <summary>
        /// Both times stay at DateTime.MinValue until assigned.
        /// </summary>
        public DateTime m_creationTime;
        public DateTime m_modifiedTime;
        public String m_folder;
        public String m_displayName;
        public String m_notes;

        /// <summary>
        /// Strings are null until assigned, and nothing here checks their content.
        /// </summary>
        public String m_spectrum;
        public String m_analysisSetup;
        public String m_analysisReport;
        public String m_activitySetup;
        public String m_activityReport;
        public String m_identifySetup;
        public String m_identifyReport;
        public String m_gps;

        /// <summary>
        /// The three arrays are null until assigned.
        /// </summary>
        public byte[] m_spectrumBmp;
        public byte[] m_radbarBmp;
        public byte[] m_imageBmp;
    }
}
