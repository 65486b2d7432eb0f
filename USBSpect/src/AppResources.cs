/*
 * Holds application-wide resources behind one static instance: a lazily built placeholder category
 * for uncategorised sources, two maps from old numeric ids to GUIDs (one for radiation sources,
 * one for energy lines) and the default peak analysis configuration. The maps and the
 * configuration are read from embedded resources.
 */
using System;
using System.Collections.Generic;
using System.Data.Sql;
using System.IO;
using System.Xml;
using USBSpect.Model;
using System.Data.SqlClient;

namespace USBSpect
{
    public class AppResources
    {
        public static AppResources Resources = new AppResources();
        private RadiationSourceCategory _uncategorised;
        private Dictionary<long, Guid> _radiationSourceIdToGuidMap;
        private Dictionary<long, Guid> _energyLineIdToGuidMap;
        private Dictionary<long, USBSpect.Model.MSEnergyLine> _energyLines = new Dictionary<long, USBSpect.Model.MSEnergyLine>();

        /// <summary>
        /// Built on first access and reused afterwards. It is not user-editable and has an empty
        /// ANSI category.
        /// </summary>
        public RadiationSourceCategory UncategorisedCategory
        {
            get
            {
                if (_uncategorised == null)
                {
                    _uncategorised = new RadiationSourceCategory();
                    _uncategorised.AnsiCategory = "";
                    _uncategorised.IsUserEditable = false;
                    _uncategorised.Name = "(Uncategorised)";
                }

                return _uncategorised;
            }
        }

        /// <summary>
        /// Both maps are filled by a single load, so whichever map is requested first triggers it
        /// and the other is ready afterwards.
        /// </summary>
        public Dictionary<long, Guid> RadiationSourceIdToGuidMap
        {
            get
            {
                if (_radiationSourceIdToGuidMap == null)
                    LoadFromRadiationSourceOldToNewMap();
                    
                return _radiationSourceIdToGuidMap;
            }
        }

        public Dictionary<long, Guid> EnergyLineIdToGuidMap
        {
            get
            {
                if (_energyLineIdToGuidMap == null)
                    LoadFromRadiationSourceOldToNewMap();
                    
                return _energyLineIdToGuidMap;
            }
        }

        /// <summary>
        /// Expects a Root element with RadiationSources/RadiationSource and EnergyLines/EnergyLine
        /// children carrying OldId and Guid attributes. An entry whose attributes are missing or
        /// cannot be parsed, or whose OldId repeats, throws inside its try and is skipped; a
        /// repeated OldId therefore keeps its first mapping.
        /// </summary>
        private void LoadFromRadiationSourceOldToNewMap()
        {
            XmlDocument xmlDoc = new XmlDocument();
            using (Stream stream = ResourceHelper.GetEmbeddedResourceStream("USBSpect.Resources.RadiationSourceOldToNewMap.xml"))
            {
                xmlDoc.Load(stream);
                
                XmlNode root = xmlDoc.SelectSingleNode("Root");
                _radiationSourceIdToGuidMap = new Dictionary<long, Guid>();
                _energyLineIdToGuidMap = new Dictionary<long, Guid>();

                XmlNode radiationSources = root.SelectSingleNode("RadiationSources");
                if (radiationSources != null)
                {
                    foreach (XmlNode radiationSource in radiationSources.SelectNodes("RadiationSource"))
                    {
                        try
                        {
                            long id = long.Parse(radiationSource.Attributes["OldId"].InnerText);
                            Guid guid = new Guid(radiationSource.Attributes["Guid"].InnerText);

                            _radiationSourceIdToGuidMap.Add(id, guid);
                        }
                        catch { }
                    }
                }

                XmlNode energyLines = root.SelectSingleNode("EnergyLines");
                if (energyLines != null)
                {
                    foreach (XmlNode energyLine in energyLines.SelectNodes("EnergyLine"))
                    {
                        try
                        {
                            long id = long.Parse(energyLine.Attributes["OldId"].InnerText);
                            Guid guid = new Guid(energyLine.Attributes["Guid"].InnerText);

                            _energyLineIdToGuidMap.Add(id, guid);
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the embedded default configuration again on every call rather than caching it.
        /// </summary>
        public AnalysisConfig GetDefaultPeakAnalysisConfig()
        {
            return AnalysisConfig.Load(ResourceHelper.GetEmbeddedResourceStream("USBSpect.Resources.DefaultPeakAnalysisConfig.msa"));
        }
    }
}
