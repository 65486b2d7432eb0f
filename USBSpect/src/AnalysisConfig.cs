/*
 * Holds the settings for analysing a spectrum and applies them in UpdateAnalysis to fill an
 * AnalysisResults object. The settings are background window energies, confidence levels, display
 * flags, an AnalysisFilter and one RadiationSourceConfig per radiation source. Every notifying
 * setter, filter change and child config event ends with IsDirty set to true, and SaveToDB and
 * Save(path) clear it after writing. Source configs are kept both in a list sorted by
 * RadiationSourceId and in a dictionary keyed by MSRadiationSource; XML loading fills only the
 * list, and Initialise then fills the dictionary. Settings round-trip through the Xml serializer
 * types and through database rows, where an MD5 hash of the settings and display name lets equal
 * configs share one row and marks favourites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using USBSpect.Model;
using static USBSpect.AppResources;
using static USBSpect.Maths;
using SpectDB;
using System.ComponentModel;
using System.Security.Cryptography;


namespace USBSpect
{
    [Serializable]
    public partial class AnalysisConfig : INotifyPropertyChanged
    {
        #region PrivateMembers
        /// <summary>
        /// Source configs in RadiationSourceId order, re-sorted after each insertion. CalculateHash
        /// appends child hashes in this list order, and Save and SaveToDB walk it in the same
        /// order.
        /// </summary>
        private List<RadiationSourceConfig> _radiationSourceConfigs = new List<RadiationSourceConfig>();
		/// <summary>
		/// Lookup from source to config. Keys enter only through the indexer, Initialise,
		/// CloneFavourite or the database Load, and Dictionary.Add throws if the same source is
		/// added twice.
		/// </summary>
		private Dictionary<MSRadiationSource, RadiationSourceConfig> _radiationSourceConfigDictionary = new Dictionary<MSRadiationSource, RadiationSourceConfig>();

		/// <summary>
		/// Database row id, where -1 means no row yet; both constructors set it, and IsFavourite
		/// and SaveToDB test for that value.
		/// </summary>
		private long _dbId;

		/// <summary>
		/// Both window energies default to 3. BackgroundWindowEnergy reads and writes this same
		/// lower field.
		/// </summary>
		private double _lowerBackgroundWindowEnergy = 3;
		private double _upperBackgroundWindowEnergy = 3;
		private double _energyInterval;
		private double _energyRange;
		private double _peakWidthFWnMN = 0.001;
		/// <summary>
		/// Confidence levels are stored as probabilities, so 0.999 is 99.9%. UpdateAnalysis turns
		/// them into k factors through the one- and two-tailed helpers.
		/// </summary>
		private double _criticalLimitConfidenceLevel = 0.999;
		private double _upperLimitConfidenceLevel = 0.95;
        private double _confidenceLimitConfidenceLevel = 0.95;
		private double _peakROIWidthConfidenceLevel = 0.9545;

		private bool _hideAllText = false;
		private bool _hideAllRoi = false;
		/// <summary>
		/// Written directly only in the constructors; everywhere else it goes through IsDirty so
		/// that IsDirtyChanged is raised.
		/// </summary>
		private bool _isDirty = false;

		/// <summary>
		/// The constructors assign a new instance, so code here reads AnalysisFilter without null
		/// checks.
		/// </summary>
		private AnalysisFilter _analysisFilter = null;

        private string _displayName;

        #endregion

        #region PublicMembers
        /// <summary>
        /// Raised after IsDirty is set, forwarding Changed events from the child configs attached
        /// by Hook.
        /// </summary>
        public event EventHandler<RadiationSourceConfigChangedEventArgs> RadiationSourceChanged;
         public event EventHandler<EnergyLineConfigChangedEventArgs> EnergyLineChanged;
        public event EventHandler IsDirtyChanged;

        public long DBId
        {
            get { return _dbId; }
            // Also announces IsFavourite because that getter is computed from DBId. Both
            // notifications set IsDirty, so callers that must stay clean after assigning a DBId
            // clear IsDirty afterwards, as SaveToDB does.
            set
            {
                if (_dbId == value)
                {
                    return;
                }

                _dbId = value;

                NotifyPropertyChanged("IsFavourite");
                NotifyPropertyChanged("DBId"); 
            }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            // Raises PropertyChanged and IsDirtyChanged only when the value really changes, so
            // repeated IsDirty = true calls are cheap.
            set
            {
                if (_isDirty != value)
                {
                    _isDirty = value;
                    NotifyPropertyChanged("IsDirty");
                    if (IsDirtyChanged != null)
                    {
                        IsDirtyChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

		public AnalysisFilter AnalysisFilter
		{
			get { return _analysisFilter; }
			// The old filter is unsubscribed before being replaced, so a discarded filter no
			// longer marks this config dirty. Assigning the same reference does nothing, and
			// assigning null leaves no subscription.
			set
			{
				if (value != _analysisFilter)
				{
					if (_analysisFilter != null)
					{
						_analysisFilter.PropertyChanged -= new PropertyChangedEventHandler(_analysisFilter_Changed);
					}

					_analysisFilter = value;
					if (_analysisFilter != null)
					{
						_analysisFilter.PropertyChanged += new PropertyChangedEventHandler(_analysisFilter_Changed);
					}

					NotifyPropertyChanged("AnalysisFilter");
				}
			}
		}

		private void _analysisFilter_Changed(object sender, PropertyChangedEventArgs e)
		{
			// Marks dirty and re-raises the filter's property name as a change of this object, so
			// bindings on the config see filter changes such as FwnmN.
			this.IsDirty = true;
			this.NotifyPropertyChanged(e.PropertyName);
		}

        /// <summary>
        /// Writes the same field as LowerBackgroundWindowEnergy but raises nothing and leaves
        /// IsDirty alone. The XML Load assigns it just before LowerBackgroundWindowEnergy, so the
        /// latter value is the one kept.
        /// </summary>
        public double BackgroundWindowEnergy
        {
            get { return _lowerBackgroundWindowEnergy; }
            set
            { _lowerBackgroundWindowEnergy = value; }
        }

        public double LowerBackgroundWindowEnergy
        {
			get { return _lowerBackgroundWindowEnergy; }
			set
			{
				// Exact double comparison: assigning an equal value raises no notification and
				// leaves IsDirty unchanged. The other numeric and flag setters follow the same
				// pattern.
				if (_lowerBackgroundWindowEnergy != value)
				{
					_lowerBackgroundWindowEnergy = value;
					NotifyPropertyChanged("LowerBackgroundWindowEnergy");
				}
			}
        }
        public double UpperBackgroundWindowEnergy
        {
			get { return _upperBackgroundWindowEnergy; }
			set
			{
				if (_upperBackgroundWindowEnergy != value)
				{
					_upperBackgroundWindowEnergy = value;
					NotifyPropertyChanged("UpperBackgroundWindowEnergy");
				}


			}
        }
        public double EnergyInterval
        {
			get { return _energyInterval; }
			set
			{
				if (_energyInterval != value)
				{
					_energyInterval = value;
					NotifyPropertyChanged("EnergyInterval");
				}
			}
        }
		public double EnergyRange
		{
			get { return _energyRange; }
			set
			{
				if (_energyRange != value)
				{
					_energyRange = value;
					NotifyPropertyChanged("EnergyRange");
				}
			}
		}
        public double PeakWidthFWnMN
        {
			get { return _peakWidthFWnMN; }
			set
			{
				if (_peakWidthFWnMN != value)
				{
					_peakWidthFWnMN = value;
					NotifyPropertyChanged("PeakWidthFWnMN");
				}
			}
        }
        public double CriticalLimitConfidenceLevel
        {
			get { return _criticalLimitConfidenceLevel; }
			set
			{
				if (_criticalLimitConfidenceLevel != value)
				{
					_criticalLimitConfidenceLevel = value;
					NotifyPropertyChanged("CriticalLimitConfidenceLevel");
				}
			}
        }
        public double UpperLimitConfidenceLevel
        {
			get { return _upperLimitConfidenceLevel; }
			set
			{
				if (_upperLimitConfidenceLevel != value)
				{
					_upperLimitConfidenceLevel = value;
					NotifyPropertyChanged("UpperLimitConfidenceLevel");
				}

			}
        }
        public double ConfidenceLimitConfidenceLevel
        {
			get { return _confidenceLimitConfidenceLevel; }
			set
			{
				if (_confidenceLimitConfidenceLevel != value)
				{
					_confidenceLimitConfidenceLevel = value;
					NotifyPropertyChanged("ConfidenceLimitConfidenceLevel");
				}
			}
        }

        public double PeakROIWidthConfidenceLevel
        {
			get { return _peakROIWidthConfidenceLevel; }
			set
			{
				if (_peakROIWidthConfidenceLevel != value)
				{
					_peakROIWidthConfidenceLevel = value;
					NotifyPropertyChanged("PeakROIWidthConfidenceLevel");
				}
			}
        }

        public bool HideAllText
        {
			get { return _hideAllText; }
			set
			{
				if (_hideAllText != value)
				{
					_hideAllText = value;
					NotifyPropertyChanged("HideAllText");
				}
			}
        }

        public bool HideAllRoi
        {
			get { return _hideAllRoi; }
			set
			{
				if (_hideAllRoi != value)
				{
					_hideAllRoi = value;
					NotifyPropertyChanged("HideAllRoi");
				}
			}
        }

        /// <summary>
        /// Allows binding.
        /// Shadow of DBId
        /// </summary>
        public bool IsFavourite
        {

            get 
			{
				// A config without a row is never a favourite, and the shared store is not
				// consulted. Otherwise the answer is membership in the shared favourites
				// dictionary, so it changes when MakeFavourite or RemoveFavourite edit that
				// dictionary, with no notification from this object.
				if (DBId == -1)
					return false;
				return RadiationSourceDB.Instance.FavouriteAnalysisConfigs.ContainsKey(DBId);
			}
			
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // Ordinal comparison, where null and "" differ, so changing null to an empty name
                // still notifies and marks dirty.
                if (String.Equals(_displayName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _displayName = value;
                NotifyPropertyChanged("DisplayName"); 
            }
        }

		/// <summary>
		/// Returns the live list. Adding to it directly, as the XML Load does, bypasses the
		/// dictionary and the event hooks until Initialise runs.
		/// </summary>
		public List<RadiationSourceConfig> RadiationSourceConfigs
		{ get { return _radiationSourceConfigs; } }

		public RadiationSourceConfig this[MSRadiationSource radiationSource]
		{
			get
			{
				RadiationSourceConfig rsc = null;
				// Reading a source not seen before creates a default config, hooks it, stores it
				// in both collections and re-sorts the list. Creation raises no notification and
				// leaves IsDirty unchanged, but it does grow the list.
				if (_radiationSourceConfigDictionary.TryGetValue(radiationSource, out rsc) == false)
				{
					rsc = new RadiationSourceConfig(radiationSource);
                    Hook(rsc, true);
					_radiationSourceConfigDictionary.Add(radiationSource, rsc);
					_radiationSourceConfigs.Add(rsc);

                    _radiationSourceConfigs.Sort(RadiationSourceSortDelegate);
				}
				return rsc;
			}
		}


		private static int RadiationSourceSortDelegate(RadiationSourceConfig lhs, RadiationSourceConfig rhs)
		{
			// Orders by the Guid comparison of the source ids.
			return lhs.RadiationSourceId.CompareTo(rhs.RadiationSourceId);
		}

		public EnergyLineConfig this[MSEnergyLine energyLine]
		{
			get
			{
				// Two lookups, both of which can create configs: the source level here, and the
				// energy-line level inside the indexer of RadiationSourceConfig.
				return this[energyLine.RadiationSource][energyLine];
			}
		}
        #endregion

        public AnalysisConfig()
        {
            // _dbId starts at 0, so assigning -1 raises notifications and marks dirty; the field
            // reset undoes that without raising IsDirtyChanged. The filter assignment that follows
            // notifies again, so a new instance ends with IsDirty true, which the Load methods
            // clear at their end.
            this.DBId = -1;
             _isDirty = false;
            AnalysisFilter = new AnalysisFilter();
			
			// Subscribes to the shared source collection so that removing a source there also
			// drops its config here.
			RadiationSourceDB.Instance.RadiationSources.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RadiationSources_CollectionChanged);
        }

        public AnalysisConfig(String favouriteName)
        {
            this.DBId = -1;
            // This assignment also marks dirty before the field reset on the next line.
            this.DisplayName = favouriteName;
            _isDirty = false;
            AnalysisFilter = new AnalysisFilter();
			
			RadiationSourceDB.Instance.RadiationSources.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RadiationSources_CollectionChanged);
		}

		private void RadiationSources_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Only Remove actions are handled; adds, replacements and resets are ignored. The
			// RadiationSourceConfigs notification is raised after the loop even when no config
			// matched, and it marks this config dirty.
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				foreach (MSRadiationSource rs in e.OldItems)
				{
					if (_radiationSourceConfigDictionary.ContainsKey(rs))
					{
						_radiationSourceConfigs.Remove(_radiationSourceConfigDictionary[rs]);
						_radiationSourceConfigDictionary.Remove(rs);
					}
				}

				this.NotifyPropertyChanged("RadiationSourceConfigs");
			}
		}

		/// <summary>
		/// Binds each listed config to the first source for which rsc.CompareTo returns 0, then
		/// hooks it and records it in the dictionary. Configs with no match stay in the list but
		/// not in the dictionary. Dictionary.Add throws if the source is already a key, so run this
		/// once, on configs added only to the list, as Load(Stream) does.
		/// </summary>
		public void Initialise(MSRadiationSourceCollection radiationSources)
		{
			foreach (RadiationSourceConfig rsc in RadiationSourceConfigs)
			{
				foreach (MSRadiationSource rs in radiationSources)
				{
					if (rsc.CompareTo(rs) == 0)
					{
						rsc.Initialise(rs);
                        Hook(rsc, true);

						_radiationSourceConfigDictionary.Add(rs, rsc);

						// Stops at the first matching source.
						break;
					}
				}
			}

            //Again. We are initialising here. I think this should be safe.Ish.
            _radiationSourceConfigs.Sort(RadiationSourceSortDelegate);
		}

        public void CloneFavourite(AnalysisConfig from)
        {
            // Values are copied through the setters, so each value that differs notifies and marks
            // dirty. DBId is not copied, so the target keeps its own row id.
            LowerBackgroundWindowEnergy = from.LowerBackgroundWindowEnergy;
            ConfidenceLimitConfidenceLevel = from._confidenceLimitConfidenceLevel;
            CriticalLimitConfidenceLevel = from._criticalLimitConfidenceLevel;
            EnergyInterval = from._energyInterval;
            EnergyRange = from._energyRange;
            HideAllRoi = from.HideAllRoi;
            HideAllText = from.HideAllText;
            LowerBackgroundWindowEnergy = from._lowerBackgroundWindowEnergy;
            PeakROIWidthConfidenceLevel = from._peakROIWidthConfidenceLevel;
            PeakWidthFWnMN = from._peakWidthFWnMN;
            UpperBackgroundWindowEnergy = from._upperBackgroundWindowEnergy;
            UpperLimitConfidenceLevel = from._upperLimitConfidenceLevel;

            // The copy constructor gives this config its own filter instance, with its own
            // subscription, instead of sharing the source config's filter.
            AnalysisFilter = new AnalysisFilter(from._analysisFilter);
            DisplayName    = from.DisplayName;

            foreach (RadiationSourceConfig rsc in RadiationSourceConfigs)
            {
                // Existing configs are reset before copying, so a source this config has but
                // `from` lacks ends up at defaults rather than removed.
                rsc.ResetToDefaults();
            }

            foreach (RadiationSourceConfig rsc in from._radiationSourceConfigs)
            {
                // Matched by RadiationSource: a matched config copies values in place and keeps
                // its hooks. An unmatched one is added as a new copy, subscribed to the same two
                // handlers that Hook attaches.
                if (_radiationSourceConfigDictionary.ContainsKey(rsc.RadiationSource))
                {
                    _radiationSourceConfigDictionary[rsc.RadiationSource].CopyFrom(rsc);
                }
                else
                {
                    RadiationSourceConfig copyRsc = new RadiationSourceConfig(rsc);
                    copyRsc.Changed += radiationSourceConfig_Changed;
                    copyRsc.EnergyLineChanged += radiationSourceConfig_EnergyLineChanged;
                    _radiationSourceConfigs.Add(copyRsc);
                    _radiationSourceConfigDictionary.Add(copyRsc.RadiationSource, copyRsc);
                }
            }

            _radiationSourceConfigs.Sort(RadiationSourceSortDelegate);

            // Set explicitly so the clone counts as changed even when every copied value already
            // matched and no setter notified.
            IsDirty = true;
        }

        public static AnalysisConfig Load(String path)
		{
			AnalysisConfig analysisConfig = null;
			try
			{
				// FileMode.Open needs an existing file; any failure to open returns null.
				// Load(Stream) already returns null for content it cannot read.
				FileStream fs = new FileStream(path, FileMode.Open);
				analysisConfig = Load(fs);
				fs.Close();
			}
			catch
			{
				analysisConfig = null;
			}

			return analysisConfig;
		}

		public static AnalysisConfig Load(Stream stream)
		{
			// Deserializes into the Xml types and copies the values field by field into a new
			// config. Any exception inside, including bad XML, a null result from the `as` cast or
			// an id that parses neither way, abandons the whole config and returns null.
			XmlSerializer serializer = new XmlSerializer(typeof(USBSpect.Xml.AnalysisConfig));

			AnalysisConfig analysisConfig = new AnalysisConfig();

			USBSpect.Xml.AnalysisConfig xmlAnalysisConfig = null;
			try
			{
				xmlAnalysisConfig = serializer.Deserialize(stream) as USBSpect.Xml.AnalysisConfig;
				analysisConfig.AnalysisFilter.MinimumHalfLife = xmlAnalysisConfig.AnalysisFilter.MinimumHalfLife;
				analysisConfig.AnalysisFilter.MaximumHalfLife = xmlAnalysisConfig.AnalysisFilter.MaximumHalfLife;
				analysisConfig.AnalysisFilter.MinimumRelativeIntensity = xmlAnalysisConfig.AnalysisFilter.MinimumRelativeIntensity;
				analysisConfig.AnalysisFilter.MinimumEnergy = xmlAnalysisConfig.AnalysisFilter.MinimumEnergy;
				analysisConfig.AnalysisFilter.MaximumEnergy = xmlAnalysisConfig.AnalysisFilter.MaximumEnergy;

				analysisConfig.AnalysisFilter.FilterMinimumIntensity = xmlAnalysisConfig.AnalysisFilter.FilterMinimumIntensity;
				analysisConfig.AnalysisFilter.FilterEnergyRange = xmlAnalysisConfig.AnalysisFilter.FilterEnergyRange;
				analysisConfig.AnalysisFilter.FilterHalfLife = xmlAnalysisConfig.AnalysisFilter.FilterHalfLife;
				analysisConfig.AnalysisFilter.FilterPassedEnergyLines = xmlAnalysisConfig.AnalysisFilter.FilterPassedEnergyLines;

                analysisConfig.BackgroundWindowEnergy                   = xmlAnalysisConfig.BackgroundWindowEnergy;
                analysisConfig.LowerBackgroundWindowEnergy              = xmlAnalysisConfig.LowerBackgroundWindowEnergy;
                analysisConfig.UpperBackgroundWindowEnergy              = xmlAnalysisConfig.UpperBackgroundWindowEnergy;
				analysisConfig.EnergyInterval = xmlAnalysisConfig.EnergyInterval;
				analysisConfig.EnergyRange = xmlAnalysisConfig.EnergyRange;
				analysisConfig.PeakWidthFWnMN = xmlAnalysisConfig.PeakWidthFWnMN;
				// FwnmN sits at the top level of the XML but is kept on the filter here.
				analysisConfig._analysisFilter.FwnmN = xmlAnalysisConfig.FwnmN;
				analysisConfig.CriticalLimitConfidenceLevel = xmlAnalysisConfig.CriticalLimitConfidenceLevel;
				analysisConfig.UpperLimitConfidenceLevel = xmlAnalysisConfig.UpperLimitConfidenceLevel;
				analysisConfig.ConfidenceLimitConfidenceLevel = xmlAnalysisConfig.ConfidenceLimitConfidenceLevel;
				analysisConfig.PeakROIWidthConfidenceLevel = xmlAnalysisConfig.PeakROIWidthConfidenceLevel;
				analysisConfig.HideAllText = xmlAnalysisConfig.HideAllText;
				analysisConfig.HideAllRoi = xmlAnalysisConfig.HideAllRoi;

				foreach (USBSpect.Xml.RadiationSourceConfig xmlrsc in xmlAnalysisConfig.RadiationSourceConfigs)
				{
					RadiationSourceConfig rsc = new RadiationSourceConfig();

					try
					{
						// Ids are stored as Guid strings. Text that is not a Guid is read as an
						// integer and mapped through a resource table; if int.Parse fails, the
						// whole load fails.
						rsc.RadiationSourceId = new Guid(xmlrsc.RadiationSourceId);
					}
					catch
					{
						rsc.RadiationSourceId = AnalysisConfig.ConvertOldRadiationSourceIntToGuid(int.Parse(xmlrsc.RadiationSourceId));

					}

					rsc.Include = xmlrsc.Include;

					foreach (USBSpect.Xml.EnergyLineConfig xmlelc in xmlrsc.EnergyLineConfigs)
					{
						EnergyLineConfig elc = new EnergyLineConfig();

						try
						{
							elc.EnergyLineID = new Guid(xmlelc.EnergyLineId);
						}
						catch
						{
							elc.EnergyLineID = AnalysisConfig.ConvertOldEnergyLineIntToGuid(int.Parse(xmlelc.EnergyLineId));

						}

						elc.Selected = xmlelc.Selected;
						elc.UserText = xmlelc.UserText;
						elc.HideText = xmlelc.HideText;
						elc.HideRoi = xmlelc.HideRoi;
						elc.RoiBeginOffset = xmlelc.RoiBeginOffset;
						elc.RoiEndOffset = xmlelc.RoiEndOffset;

						rsc.EnergyLineConfigs.Add(elc);
					}

					// Added to the list only; the dictionary entry and the hooks come from
					// Initialise below.
					analysisConfig.RadiationSourceConfigs.Add(rsc);
				}

				// Binds the configs to the sources in the shared RadiationSourceDB, then clears
				// IsDirty, which every setter above had set.
				analysisConfig.Initialise(RadiationSourceDB.Instance.RadiationSources);
				analysisConfig.IsDirty = false;
			}
			catch
			{
				analysisConfig = null;
			}

			return analysisConfig;
		}

		private static Guid ConvertOldRadiationSourceIntToGuid(int val)
		{
			// Looks up an integer id in the resource map. An unknown integer yields Guid.Empty
			// rather than throwing, so the load continues.
			if (Resources.RadiationSourceIdToGuidMap.ContainsKey(val))
			{
				return Resources.RadiationSourceIdToGuidMap[val];
			}

			return Guid.Empty;
		}

		private static Guid ConvertOldEnergyLineIntToGuid(int val)
		{
			if (Resources.EnergyLineIdToGuidMap.ContainsKey(val))
			{
				return Resources.EnergyLineIdToGuidMap[val];
			}

			return Guid.Empty;
		}

		public void Save(Stream stream)
		{
			// Builds the Xml types from the current values. Exceptions from the serializer reach
			// the caller; Save(path) catches them.
			Xml.AnalysisConfig analysisConfig = new Xml.AnalysisConfig();
            analysisConfig.AnalysisFilter.MinimumHalfLife = AnalysisFilter.MinimumHalfLife;
			analysisConfig.AnalysisFilter.MaximumHalfLife = AnalysisFilter.MaximumHalfLife;
			analysisConfig.AnalysisFilter.MinimumRelativeIntensity = AnalysisFilter.MinimumRelativeIntensity;
			analysisConfig.AnalysisFilter.MinimumEnergy = AnalysisFilter.MinimumEnergy;
			analysisConfig.AnalysisFilter.MaximumEnergy = AnalysisFilter.MaximumEnergy;

			analysisConfig.AnalysisFilter.FilterMinimumIntensity = AnalysisFilter.FilterMinimumIntensity;
			analysisConfig.AnalysisFilter.FilterEnergyRange = AnalysisFilter.FilterEnergyRange;
			analysisConfig.AnalysisFilter.FilterHalfLife = AnalysisFilter.FilterHalfLife;
			analysisConfig.AnalysisFilter.FilterPassedEnergyLines = AnalysisFilter.FilterPassedEnergyLines;

            analysisConfig.BackgroundWindowEnergy                   = BackgroundWindowEnergy;
            analysisConfig.LowerBackgroundWindowEnergy              = LowerBackgroundWindowEnergy;
            analysisConfig.UpperBackgroundWindowEnergy              = UpperBackgroundWindowEnergy;
            analysisConfig.EnergyInterval = EnergyInterval;
			analysisConfig.EnergyRange = EnergyRange;
			analysisConfig.PeakWidthFWnMN = PeakWidthFWnMN;
            analysisConfig.FwnmN = AnalysisFilter.FwnmN;
			analysisConfig.CriticalLimitConfidenceLevel = CriticalLimitConfidenceLevel;
			analysisConfig.UpperLimitConfidenceLevel = UpperLimitConfidenceLevel;
			analysisConfig.ConfidenceLimitConfidenceLevel = ConfidenceLimitConfidenceLevel;
			analysisConfig.PeakROIWidthConfidenceLevel = PeakROIWidthConfidenceLevel;
			analysisConfig.HideAllText = HideAllText;
            analysisConfig.HideAllRoi = HideAllRoi;
            
			// This may look a little odd, but we are serializing a lot 
			// of unknowns, so we are saving the strings from Guids instead
			foreach (RadiationSourceConfig rsc in RadiationSourceConfigs)
			{
				// Only non-default source configs are written. The others are recreated by the
				// indexer when they are first asked for after a load.
				if (rsc.IsDefault == false)
				{
					Xml.RadiationSourceConfig xmlrsc = new Xml.RadiationSourceConfig();
					xmlrsc.RadiationSourceId = rsc.RadiationSourceId.ToString();
					xmlrsc.Include = rsc.Include;

					foreach (EnergyLineConfig elc in rsc.EnergyLineConfigs)
					{
						Xml.EnergyLineConfig xmlelc = new Xml.EnergyLineConfig();
						xmlelc.EnergyLineId = elc.EnergyLineID.ToString();
						xmlelc.Selected = elc.Selected;
						xmlelc.UserText = elc.UserText;
                        xmlelc.HideText = elc.HideText;
                        xmlelc.HideRoi = elc.HideRoi;
						xmlelc.RoiBeginOffset = elc.RoiBeginOffset;
						xmlelc.RoiEndOffset = elc.RoiEndOffset;

						xmlrsc.EnergyLineConfigs.Add(xmlelc);
					}

					analysisConfig.RadiationSourceConfigs.Add(xmlrsc);
				}
			}

			XmlSerializer serializer = new XmlSerializer(analysisConfig.GetType());
			serializer.Serialize(stream, analysisConfig);
		}

		public bool Save(String path)
		{
			bool saved = false;
			try
			{
				// FileMode.Create creates the file or truncates an existing one.
				FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
				Save(fs);
				fs.Close();
				saved = true;
				// IsDirty is cleared only after the write and close succeed. Any exception returns
				// false and leaves IsDirty as it was.
				this.IsDirty = false;
			}
			catch
			{
			}

			return saved;
		}

		/// <summary>
		/// Adds or removes both handlers together. Each config is hooked once, when it enters the
		/// dictionary, because hooking twice would raise every event twice.
		/// </summary>
		private void Hook(RadiationSourceConfig radiationSourceConfig, bool hook)
		{
            if (hook)
            {
				radiationSourceConfig.Changed += radiationSourceConfig_Changed;
                radiationSourceConfig.EnergyLineChanged += radiationSourceConfig_EnergyLineChanged;
            }
            else
            {
                radiationSourceConfig.Changed -= radiationSourceConfig_Changed;
				radiationSourceConfig.EnergyLineChanged -= radiationSourceConfig_EnergyLineChanged;
			}
		}

		private void OnRadiationSourceChanged(RadiationSourceConfig radiationSourceConfig)
        {
			// Marked dirty before the event is raised, so handlers that read IsDirty see true.
			IsDirty = true;
			if (RadiationSourceChanged != null)
            {
                RadiationSourceChanged(this, new RadiationSourceConfigChangedEventArgs(radiationSourceConfig));
            }
        }

        private void OnEnergyLineChanged(EnergyLineConfigChangedEventArgs e)
        {
			IsDirty = true;
            if (EnergyLineChanged != null)
            {
                EnergyLineChanged(this, e);
            }
        }

        private void radiationSourceConfig_EnergyLineChanged(object sender, EnergyLineConfigChangedEventArgs e)
        {
            this.OnEnergyLineChanged(e);
        }

        private void radiationSourceConfig_Changed(object sender, EventArgs e)
        {
			// The `as` cast yields null when the sender is not a RadiationSourceConfig, and that
			// null is passed on in the event args.
			OnRadiationSourceChanged(sender as RadiationSourceConfig);
        }

		//************************************************************************
		//		Analysis
		//************************************************************************
		public void UpdateAnalysis(Spectrum spectrum, AnalysisResults analysisResults)
		{
            // The licence is checked once per call and only decides whether activities are
            // calculated.
            bool isPremiumUser = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpectPremium);

			// Analysis runs only for a non-null spectrum with IsTransforming true; otherwise the
			// results are cleared.
			if (spectrum != null && spectrum.IsTransforming == true)
			{
                double FWnmN = AnalysisFilter.FwnmN;

				List<MSRadiationSource> radiationSources = new List<MSRadiationSource>();

				//get a list of radiation sources we need to analyse.
				foreach (RadiationSourceConfig rsc in RadiationSourceConfigs)
				{
					// Included sources are collected for analysis. Excluded ones are reset only if
					// the results already hold them, so no new entries are created for them.
					if (rsc.Include)
					{
						radiationSources.Add(rsc.RadiationSource);
					}
					else if (analysisResults.Contains(rsc.RadiationSource))
					{
						analysisResults[rsc.RadiationSource].Reset();
					}
				}

				// Analysis order follows the comparison of MSRadiationSource itself.
				radiationSources.Sort();

				double lowerBackgroundWindowEnergy = LowerBackgroundWindowEnergy;
				double upperBackgroundWindowEnergy = UpperBackgroundWindowEnergy;

				// The conversions are computed once per call, outside the loops. The critical and
				// upper limits use one-tailed factors; the confidence limit uses a two-tailed one.
				double immediateCriticalLimitForConfidenceLevel = Get1TailedKAlpha(CriticalLimitConfidenceLevel);
				double upperLimitForConfidenceLevel = Get1TailedKAlpha(UpperLimitConfidenceLevel);
				double confidenceLimitForConfidenceLevel = Get2TailedKAlphaConfidence(ConfidenceLimitConfidenceLevel);

				foreach (MSRadiationSource radiationSource in radiationSources)
				{
					RadiationSourceConfig radiationSourceConfig = this[radiationSource];


					if (radiationSourceConfig.Include)
					{
						RadiationSourceAnalysis radiationSourceAnalysis = analysisResults[radiationSource];

						foreach (MSEnergyLine energyLine in radiationSource.EnergyLines)
						{
							EnergyLineConfig energyLineConfig = radiationSourceConfig[energyLine];

							EnergyLineAnalysis energyLineAnalysis = radiationSourceAnalysis[energyLine];

							// Each line analysis is added to the source's list at most once, so
							// repeated UpdateAnalysis calls do not duplicate entries.
							if (radiationSourceAnalysis.EnergyLines.Contains(energyLineAnalysis) == false)
							{
								radiationSourceAnalysis.EnergyLines.Add(energyLineAnalysis);
							}

							// Three outcomes: selected and passing the filter gives Analysed;
							// selected but filtered out gives Unanalysed, with the config's ROI
							// offsets zeroed; not selected gives Ignored.
							if (energyLineConfig.Selected)
							{
								if (energyLineConfig.EnergyLine.IncludeInAnalysis(AnalysisFilter))
								{
									energyLineAnalysis.State = AnalysisState.Analysed;

									// The k factor is divided by sqrt(2 ln 2), which is about
									// 1.1774, so a factor of 2 gives a sigma of about 1.70.
									double sigma = Get2TailedKAlphaPeakROIWidth(PeakROIWidthConfidenceLevel)
											/ System.Math.Sqrt(2 * System.Math.Log(2));

									// The ROI width comes from the spectrum at this line's energy,
									// for the sigma above.
									double roiWidth = spectrum.GetPeakRoiWidth(energyLine.Energy, sigma);

									spectrum.spectrumROIAnalysis(
												energyLineAnalysis,
												roiWidth,
												lowerBackgroundWindowEnergy,
												upperBackgroundWindowEnergy,
												energyLineConfig.RoiBeginOffset,
												energyLineConfig.RoiEndOffset,
												FWnmN,
												immediateCriticalLimitForConfidenceLevel,
												upperLimitForConfidenceLevel,
												confidenceLimitForConfidenceLevel);

                                    // State is tested again after spectrumROIAnalysis, so an
                                    // activity is calculated only for premium users and only if
                                    // the line is still Analysed at that point.
                                    if ( isPremiumUser && energyLineAnalysis.State == AnalysisState.Analysed )
                                    {
                                        energyLineAnalysis.CalculateActivity(spectrum,
                                            Get2TailedKAlphaConfidence(ConfidenceLimitConfidenceLevel));
                                    }
								}
								else
								{
									// This energy line falls out of the filtered energy range, so reset it's
									// offsets to 0 
									energyLineConfig.RoiBeginOffset = energyLineConfig.RoiEndOffset = 0.0;
									energyLineAnalysis.State = AnalysisState.Unanalysed;
								}
							}
							else
							{
								energyLineAnalysis.State = AnalysisState.Ignored;
							}
						}
						// The source is marked Analysed once all its lines are processed, whatever
						// their individual outcomes.
						radiationSourceAnalysis.State = AnalysisState.Analysed;
					}
				}

				// Make sure there are no old nuclides from AEDs
				analysisResults.Clean();
				// Filter the nuclides
				analysisResults.GetEnergyLines(this);
			}
			else
			{
				analysisResults.Clear();
			}
		}

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Every notification other than IsDirty's own also sets IsDirty to true before PropertyChanged is raised, so any
		/// setter that changes a value marks the config as changed, including DBId and DisplayName.
		/// </summary>
		private void NotifyPropertyChanged(string propertyName)
		{
			// Without this exclusion, clearing IsDirty would call back here and set IsDirty to
			// true again, so it could never be cleared.
			if (propertyName != "IsDirty")
				this.IsDirty = true;

			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
		#region SQL

		/// <summary>
		/// Load method 
		/// </summary>
		public static AnalysisConfig Load(DBContext dbContext, DBAnalysisConfig dbAnalysis)
		{
			// Values are assigned through setters, each marking dirty; IsDirty is cleared at the
			// end, after DisplayName.
			AnalysisConfig analysisConfig = new AnalysisConfig();

			analysisConfig.DBId = dbAnalysis.AnalysisConfigID;
			analysisConfig.ConfidenceLimitConfidenceLevel = dbAnalysis.ConfidenceLimitConfidenceLevel;
			analysisConfig.CriticalLimitConfidenceLevel = dbAnalysis.CriticalLimitConfidenceLevel;
			analysisConfig.EnergyInterval = dbAnalysis.EnergyInterval;
			analysisConfig.EnergyRange = dbAnalysis.EnergyRange;
			analysisConfig.AnalysisFilter.FwnmN = dbAnalysis.FwnmN;
			analysisConfig.HideAllRoi = dbAnalysis.HideAllRoi;
			analysisConfig.HideAllText = dbAnalysis.HideAllText;
			analysisConfig.LowerBackgroundWindowEnergy = dbAnalysis.LowerBackgroundWindowEnergy;
			analysisConfig.PeakROIWidthConfidenceLevel = dbAnalysis.PeakROIWidthConfidenceLevel;
			analysisConfig.PeakWidthFWnMN = dbAnalysis.PeakWidthFWnMN;
			analysisConfig.UpperBackgroundWindowEnergy = dbAnalysis.UpperBackgroundWindowEnergy;
			analysisConfig.UpperLimitConfidenceLevel = dbAnalysis.UpperLimitConfidenceLevel;
			analysisConfig.AnalysisFilter.MinimumHalfLife = dbAnalysis.MinimumHalfLife;
			analysisConfig.AnalysisFilter.MaximumHalfLife = dbAnalysis.MaximumHalfLife;
			analysisConfig.AnalysisFilter.MinimumRelativeIntensity = dbAnalysis.MinimumRelativeIntensity;
			analysisConfig.AnalysisFilter.MinimumEnergy = dbAnalysis.MinimumEnergy;
			analysisConfig.AnalysisFilter.MaximumEnergy = dbAnalysis.MaximumEnergy;

			foreach (DBRadiationSourceConfig dbNaclideConfig in dbContext.GetRadiationSourceConfigs(dbAnalysis.AnalysisConfigID))
			{
				RadiationSourceConfig rsConfig = RadiationSourceConfig.Load(dbContext, dbNaclideConfig);

				// When two rows resolve to the same source, the first one is kept and later ones
				// are dropped.
				if (analysisConfig._radiationSourceConfigDictionary.ContainsKey(rsConfig.RadiationSource) == false)
				{
					analysisConfig.RadiationSourceConfigs.Add(rsConfig);
                    analysisConfig.Hook(rsConfig, true);
					analysisConfig._radiationSourceConfigDictionary.Add(rsConfig.RadiationSource, rsConfig);
				}
			}


			analysisConfig._radiationSourceConfigs.Sort(RadiationSourceSortDelegate);

			analysisConfig.DisplayName = dbAnalysis.DisplayName;

			analysisConfig.IsDirty = false;

			return analysisConfig;
		}

		/// <summary>
		/// Lets us know if this config is favourited or used by
		/// measurements other than the given one
		/// </summary>
		private bool IsUsedBySomethingElse(DBContext dbContext, long existingMeasurementID)
        {
            // A favourite always counts as used elsewhere.
            if (IsFavourite)
                return true;

            IEnumerable<long> measurementList = dbContext.GetMeasurementsUsingActivityConfig(DBId);

            // Counts the rows, not counting the given measurement. Example: users {5, 7} with
            // measurement 5 gives 2 > 1, true; users {5} gives 1 > 1, false; users {7} with
            // measurement 5 gives 1 > 0, true; no users gives false.
            return (measurementList.Count() > (measurementList.Contains(existingMeasurementID) ? 1 : 0));
        }

		/// <summary>
		/// Log AnalysisConfig in database
		/// </summary>
		public void SaveToDB(DBContext dbContext, long measurementID)
		{
			// Nothing is written when the config is unchanged and already has a row.
			if (IsDirty || DBId == -1)
			{
				// The hash covers the settings, the child hashes and the display name, so the same
				// settings under another name map to a different row.
				string hash = CalculateHash(DisplayName);

                // -1 means no stored config has this hash.
                long existingAnalysisConfigId = dbContext.GetAnalysisConfigForHash(hash);
                if (existingAnalysisConfigId != -1)
                {
                    //There's no point in actually saving, because it exists already.
                    if (DBId != -1 && DBId != existingAnalysisConfigId && !IsUsedBySomethingElse(dbContext, measurementID))
                        dbContext.DeleteAnalysisConfig(DBId);
                    // Adopts the matching row. The DBId assignment marks dirty, so IsDirty is
                    // cleared after it. Before that, the config's own former row is deleted if it
                    // is a different row that nothing else uses.
                    DBId = existingAnalysisConfigId;
                    IsDirty = false;
                    return;
                }
                //Otherwise we need to save it...

                DBAnalysisConfig dbAnalysisConfig = null;
                bool isNew = false;

                // The own row is edited in place only when it exists and no other measurement or
                // favourite uses it. Otherwise a new row is inserted, so other users keep their
                // settings.
                if (DBId != -1 && !IsUsedBySomethingElse(dbContext, measurementID))
                {
                    //We are editing an existing analysisConfig
                    dbAnalysisConfig = dbContext.GetAnalysisConfig(DBId);
                }

                //If it's been favourited, we can't edit it.
                if (dbAnalysisConfig != null && dbAnalysisConfig.IsFavourite)
                {
                    // A row flagged as favourite in the database is never edited. Child DB ids are
                    // reset so the children are inserted again under the new row.
                    dbAnalysisConfig = null;
                    //The datbase can't find it, because we are now a copy of the favourite, we need to reset the db ids in our chilren.
                    foreach (RadiationSourceConfig rsc in this.RadiationSourceConfigs)
                    {
                        rsc.ResetDBId();
                    }
                }

                //We weren't editing anything, create new analysis config
                if (dbAnalysisConfig == null)
                {
                    dbAnalysisConfig = new DBAnalysisConfig();
                    // Queued for insert; AnalysisConfigID is filled in by SubmitChanges below.
                    dbContext.AnalysisConfigs.InsertOnSubmit(dbAnalysisConfig);
                    isNew = true;
                }

                dbAnalysisConfig.ConfidenceLimitConfidenceLevel         = this.ConfidenceLimitConfidenceLevel;
                dbAnalysisConfig.CriticalLimitConfidenceLevel           = this.CriticalLimitConfidenceLevel;
				dbAnalysisConfig.EnergyInterval		                    = this.EnergyInterval;
				dbAnalysisConfig.EnergyRange 			                = this.EnergyRange;
				dbAnalysisConfig.FwnmN 			                        = this.AnalysisFilter.FwnmN;
				dbAnalysisConfig.HideAllRoi 		                    = this.HideAllRoi;
				dbAnalysisConfig.HideAllText 		                    = this.HideAllText;
				dbAnalysisConfig.LowerBackgroundWindowEnergy 	        = this.LowerBackgroundWindowEnergy;
				dbAnalysisConfig.PeakROIWidthConfidenceLevel            = this.PeakROIWidthConfidenceLevel;
                dbAnalysisConfig.PeakWidthFWnMN                         = this.PeakWidthFWnMN;
				dbAnalysisConfig.UpperBackgroundWindowEnergy	        = this.UpperBackgroundWindowEnergy;
				dbAnalysisConfig.UpperLimitConfidenceLevel 	            = this.UpperLimitConfidenceLevel;
				dbAnalysisConfig.MinimumHalfLife	                    = this.AnalysisFilter.MinimumHalfLife;
				dbAnalysisConfig.MaximumHalfLife	                    = this.AnalysisFilter.MaximumHalfLife;
				dbAnalysisConfig.MinimumRelativeIntensity	            = this.AnalysisFilter.MinimumRelativeIntensity;
				dbAnalysisConfig.MinimumEnergy   		                = this.AnalysisFilter.MinimumEnergy;
				dbAnalysisConfig.MaximumEnergy     	                    = this.AnalysisFilter.MaximumEnergy;
                dbAnalysisConfig.Hash                                   = hash;
                       
                // The parent row is submitted first so that a new row has its AnalysisConfigID
                // before the child configs are saved against this config.
                dbContext.SubmitChanges();

                // DBId changes only for an inserted row; an edited row keeps its id.
                if ( isNew ) DBId = dbAnalysisConfig.AnalysisConfigID;

                List<DBRadiationSourceConfig> dbRadiationSourceConfigs = new List<DBRadiationSourceConfig>();

                int radiationSourceConfigCount = RadiationSourceConfigs.Count;

				// Each child returns its database row or null. The list index matches the
				// RadiationSourceConfigs index, which the loop below relies on, so the list must
				// not change in between.
				foreach (RadiationSourceConfig rsc in RadiationSourceConfigs)
				{
					dbRadiationSourceConfigs.Add(rsc.SaveToDB(dbContext, this));
				}

                // Submitting the child rows gives them ids before the energy-line configs are
                // saved.
                dbContext.SubmitChanges();

				Dictionary<EnergyLineConfig, DBEnergyLineConfig> dbEnergyLineConfigList = 
					new Dictionary<EnergyLineConfig, DBEnergyLineConfig>();

                for (int i = 0; i < radiationSourceConfigCount; i++)
                {
                    RadiationSourceConfig rsc = RadiationSourceConfigs[i];
                    // A child that returned null gets neither a DBId nor saved energy-line
                    // configs.
                    if (dbRadiationSourceConfigs[i] != null)
                    {
                        rsc.DBId = dbRadiationSourceConfigs[i].RadiationSourceConfigID;

                        // The child adds its energy-line rows to the shared dictionary, keyed by
                        // the in-memory config, so their ids can be copied back after the next
                        // submit.
                        rsc.SaveEnergyLineConfigs(dbContext, dbEnergyLineConfigList);
                    }
                }

                dbContext.SubmitChanges();

                //copy all the ids.
				foreach (KeyValuePair<EnergyLineConfig, DBEnergyLineConfig> item in dbEnergyLineConfigList)
				{
					if (item.Value != null)
                    {
                        // Ids exist only after the SubmitChanges above, so they are copied back
                        // here.
                        item.Key.DBId = item.Value.EnergyLineConfigID;
                    }
				}
                

            }

            // Reached both after a write and when nothing needed writing.
            IsDirty = false;
        }

		/// <summary>
		/// Calculate hash
		/// </summary>
		public string CalculateHash(string displayName)
		{
			// Each setting's bytes are appended in a fixed order; this set of fields and their
			// order define the hash. A setting that should tell stored rows apart must be written
			// into this stream. Changing the fields or the order changes every hash, so hashes
			// already stored stop matching.
			MemoryStream hashStream = new MemoryStream();

			byte[] array;
			// BitConverter writes 8 bytes per double and 1 byte per bool, in machine byte order.
			array = BitConverter.GetBytes(_lowerBackgroundWindowEnergy);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(_energyInterval);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(_energyRange);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(_peakWidthFWnMN);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(AnalysisFilter.FwnmN);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(_criticalLimitConfidenceLevel);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(_upperLimitConfidenceLevel);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(_confidenceLimitConfidenceLevel);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(_peakROIWidthConfidenceLevel);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(_hideAllText);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(_hideAllRoi);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(AnalysisFilter.MinimumHalfLife);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(AnalysisFilter.MaximumHalfLife);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(AnalysisFilter.MinimumRelativeIntensity);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(AnalysisFilter.MinimumEnergy);
			hashStream.Write(array, 0, array.Length);
			array = BitConverter.GetBytes(AnalysisFilter.MaximumEnergy);
			hashStream.Write(array, 0, array.Length);

			for (int i = 0; i < RadiationSourceConfigs.Count; i++)
			{
				// Child hashes are appended in list order, which is RadiationSourceId order; a
				// null result is skipped.
				byte[] bytes = RadiationSourceConfigs[i].CalculateHash();
				if (bytes != null)
				{
					hashStream.Write(bytes, 0, bytes.Length);
				}
			}

			// The name is appended only when it is non-empty, so null and "" give the same hash.
			// RemoveFavourite relies on this when it hashes with "".
			if (string.IsNullOrEmpty(displayName) == false)
			{
				array = Encoding.UTF8.GetBytes(displayName);
				hashStream.Write(array, 0, array.Length);
			}

			MD5 md5 = System.Security.Cryptography.MD5.Create();
			byte[] hashBytes = md5.ComputeHash(hashStream.ToArray());

			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < hashBytes.Length; i++)
			{
				// MD5 gives 16 bytes, and "X2" turns them into 32 uppercase hex characters.
				stringBuilder.Append(hashBytes[i].ToString("X2"));
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Make favourite method
		/// </summary>
		public void MakeFavourite(string displayName)
		{
			using (DBContext dbContext = DB.CreateContext())
			{
				string hash = CalculateHash(displayName);
				long existingAnalysisConfigId = dbContext.GetAnalysisConfigForHash(hash);
				// An existing row with the same settings and the same name means the favourite
				// already exists, and nothing is changed.
				if (existingAnalysisConfigId != -1)
				{
					//the analysis config with this hash has already been favourited.
					return;
				}

				AnalysisConfig analysisConfig = new AnalysisConfig();
				// Works on a copy, so this instance keeps its own DBId and row. The copy has DBId
				// -1, so SaveToDB inserts a new row for it.
				analysisConfig.CloneFavourite(this);

				// we have a new, un-saved, un-favourited config. Let's save it
				using (ScopedTransaction scopedTransaction = new ScopedTransaction(dbContext))
				{
					analysisConfig.DisplayName = displayName;
					// -1 as the measurement id excludes no measurement from the use check.
					analysisConfig.SaveToDB(dbContext, -1);

					// Reloaded by the id that SaveToDB assigned. The name and favourite flag are
					// set in the same transaction as the insert.
					DBAnalysisConfig dbAnalysisConfig = dbContext.GetAnalysisConfig(analysisConfig.DBId);
                    dbAnalysisConfig.DisplayName = displayName;
					dbAnalysisConfig.IsFavourite = true;

                    dbContext.SubmitChanges();

					scopedTransaction.Commit();
				}

				// Registered only after the commit, under the new row's id. Dictionary.Add throws
				// if that id is already a key.
				RadiationSourceDB.Instance.FavouriteAnalysisConfigs.Add(analysisConfig.DBId, analysisConfig);

			}
        }

		/// <summary>
		/// Remove favourite
		/// </summary>
		public void RemoveFavourite()
		{
			// Removed from the in-memory favourites first, so IsFavourite is false from here on in
			// both branches.
			RadiationSourceDB.Instance.FavouriteAnalysisConfigs.Remove(DBId);
			using (DBContext dbContext = DB.CreateContext())
			{
				// Is it used in any other measurements?
				if (dbContext.GetMeasurementsUsingConfig(DBId).Count() > 0)
				{
                    // The row is kept for the measurements that use it. Its name is cleared, and
                    // its hash is recomputed with "" so it matches an unnamed config with the same
                    // settings in SaveToDB.
                    DBAnalysisConfig dbAnalysisConfig = dbContext.GetAnalysisConfig(this.DBId);
					// other things are linked to this analysis config, so just mark it
					// as non-favourite, and remove the display name...
					DisplayName = String.Empty;
					dbAnalysisConfig.IsFavourite = false;
					dbAnalysisConfig.DisplayName = DisplayName;
                    dbAnalysisConfig.Hash = CalculateHash("");
                    dbContext.SubmitChanges();
				}
				else // no other things are linked to it, so we can blat it.
				{
					using (ScopedTransaction scopedTransaction = new ScopedTransaction(dbContext))
					{
						// No measurement uses the row, so it is deleted in a transaction. Setting
						// DBId to -1 afterwards makes the next SaveToDB insert a new row.
						dbContext.DeleteAnalysisConfig(DBId);
						
						scopedTransaction.Commit();
					}

					// don't set the datasource back to the default here - let
					// the UI handle that when it's ready. Gross... but ok...

					// Make sure we don't re-assign the DBId 
					DBId = -1;
				}
			}
		}

		/// <summary>
		/// Change display name
		/// </summary>
		public void ChangeDisplayName(string newName)
		{
			// Only favourites are renamed. For any other config nothing happens, not even a change
			// to the local name.
			if (this.IsFavourite)
			{
				using (DBContext dbContext = DB.CreateContext())
				{
                    DBAnalysisConfig dbAnalysisConfig = dbContext.GetAnalysisConfig(this.DBId);

					dbAnalysisConfig.DisplayName = newName;
                    // The name and hash are updated together so the stored hash still matches the
                    // config under its new name.
                    dbAnalysisConfig.Hash = CalculateHash(newName);
					dbContext.SubmitChanges();
				}

				// The local name is set after the database submit, and the setter marks the config
				// dirty.
				DisplayName = newName;
			}
		}
		#endregion
	}
}
