/*
 * Describes one downloadable update as read from the server's XML: its version, the licence level
 * it needs, the CRC data that verifies the package, and whether it is forced. The package name is
 * derived from the version. CompareTo orders entries by licence and then by version, so the
 * worker's sort places releases that need a higher licence last.
 */
using System;

namespace AutoUpdate
{
    [Serializable]
    [System.Xml.Serialization.XmlType("Update")]
    public class UpdateDesc : IComparable
    {
        public string FileName
        {
            get
            {
                return string.Format("{0}_{1}_{2}_{3}.zip", UpdateVersion.Major, UpdateVersion.Minor, UpdateVersion.Build, UpdateVersion.Revision);
            }
        }

        [System.Xml.Serialization.XmlElement("UpdateVersion")]
        public VersionNumber UpdateVersion
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElement("LicenceVersion")]
        public int LicenceVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Number of leading bytes of the package that the checksum covers; the worker hashes
        /// exactly this many.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("CrcSize")]
        public int CrcSize
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttribute("Crc32")]
        public uint Crc32
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElement("ReleaseDate")]
        public DateTime ReleaseDate
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttribute("ChangesText")]
        public string ChangesText
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttribute("Forced")]
        public bool ForcedUpdate
        {
            get;
            set;
        }

        public UpdateDesc()
        {
            UpdateVersion = new VersionNumber();
            // ReleaseDate defaults to today's date when the XML omits it.
            ReleaseDate = DateTime.Now.Date;
        }

        public int CompareTo(object obj)
        {
            if (obj is UpdateDesc)
            {
                UpdateDesc objUpdateDesc = obj as UpdateDesc;

                //we sort by licence version first to make sure that we keep them in the right priority
                if (objUpdateDesc.LicenceVersion != LicenceVersion)
                {
                    // Licence wins over version, so any entry needing licence 2 sorts after every
                    // licence 1 entry, whatever their versions.
                    return this.LicenceVersion.CompareTo(objUpdateDesc.LicenceVersion);
                }
                else
                {
                    return UpdateVersion.CompareTo(objUpdateDesc.UpdateVersion);
                }
            }

            // Anything that is not an UpdateDesc compares as equal.
            return 0;
        }
    }
}
