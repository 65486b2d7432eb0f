/*
 * Holds the settings for one activity analysis and persists them, deduplicated by content, to the
 * database. Each property setter raises a change notification, and that notification marks the
 * object dirty. SaveToDB then hashes the settings, the linked radiation-source IDs and the display
 * name. It reuses a row with the same hash, updates its own row if nothing else uses it, or
 * inserts a new one. Favourites are rows flagged in the database and mirrored in the shared
 * RadiationSourceDB.Instance dictionary, which IsFavourite reads. Container must be assigned
 * before PeakROIWidthFactor, because choosing Wipe resets the factor.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Linq;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using USBSpect.Model;
using SpectDB;

namespace USBSpect
{
    public class ActivityAnalysisConfig : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The initial PeakROIWidthFactor, which is applied again whenever Container changes to
        /// Wipe.
        /// </summary>
        private const double DEFAULT_PEAK_ROI_WIDTH_FACTOR = 0.9545;

        private bool _isDirty = false;
        public event EventHandler IsDirtyChanged;
        /// <summary>
        /// Only the constructors, Load, SaveToDB and CloneFavourite set this. It raises
        /// PropertyChanged and IsDirtyChanged only when the value actually flips.
        /// </summary>
        public bool IsDirty 
        { 
            get
            {
                return _isDirty;
            }
            private set
            {
                if (_isDirty != value)
                {
                    _isDirty = value;
                    RaisePropertyChanged("IsDirty");
                    if (IsDirtyChanged != null)
                        IsDirtyChanged(this, EventArgs.Empty);
                }
            }
        }

        private long _dbID;
        /// <summary>
        /// -1 means the config has no database row. IsFavourite is notified as well because it is
        /// computed from this ID. A change here also marks the object dirty, so callers that set it
        /// during construction or loading clear IsDirty afterwards.
        /// </summary>
        public long DBId
        {
            get
            {
                return _dbID;
            }
            private set
            {
                if (_dbID == value) return;
                _dbID = value;
                RaisePropertyChanged("IsFavourite");
                RaisePropertyChanged("DBId");
            }
        }

        private double _lowerBackgroundWindow = 3;
        public double LowerBackgroundWindow 
        {
            get { return _lowerBackgroundWindow; }
            set
            {
                if (_lowerBackgroundWindow != value)
                {
                    _lowerBackgroundWindow = value;
                    RaisePropertyChanged("LowerBackgroundWindow");
                }
            }
        }

        private double _upperBackgroundWindow = 3;
        public double UpperBackgroundWindow
        { 
            get { return _upperBackgroundWindow; }
            set
            {
                if (_upperBackgroundWindow != value)
                {
                    _upperBackgroundWindow = value;
                    RaisePropertyChanged("UpperBackgroundWindow");
                }
            }
        }

        private double _peakROIWidthFactor = DEFAULT_PEAK_ROI_WIDTH_FACTOR;
        public double PeakROIWidthFactor 
        {
            get { return _peakROIWidthFactor; }
            set
            {
                if (_peakROIWidthFactor != value)
                {
                    _peakROIWidthFactor = value;
                    RaisePropertyChanged("PeakROIWidthFactor");
                }
            }
        }

        private double _confidenceLevelForCriticalLimit = 0.999;
        public double ConfidenceLevelForCriticalLimit 
        {
            get { return _confidenceLevelForCriticalLimit; }
            set
            {
                if (_confidenceLevelForCriticalLimit != value)
                {
                    _confidenceLevelForCriticalLimit = value;
                    RaisePropertyChanged("ConfidenceLevelForCriticalLimit");
                }
            }
        }

        private double _confidenceLevelForConfidenceLimits = 0.95;
        public double ConfidenceLevelForConfidenceLimits
        { 
            get { return _confidenceLevelForConfidenceLimits; }
            set
            {
                if (_confidenceLevelForConfidenceLimits != value)
                {
                    _confidenceLevelForConfidenceLimits = value;
                    RaisePropertyChanged("ConfidenceLevelForConfidenceLimits");
                }
            }
        }

        private ContainerType _container;
        /// <summary>
        /// Switching to Wipe overwrites PeakROIWidthFactor with the default. Code that restores
        /// both values must therefore set Container first.
        /// </summary>
        public ContainerType Container
        {
            get
            {
                return _container;
            }
            set
            {
                if (_container != value)
                {
                    _container = value;
                    if (_container == ContainerType.Wipe)
                    {
                        PeakROIWidthFactor = DEFAULT_PEAK_ROI_WIDTH_FACTOR;
                    }
                    RaisePropertyChanged("Container");
                }
            }
        }

        private double _beakerVolume = 1;
        public double BeakerVolume
        {
            get
            {
                return _beakerVolume;
            }
            set
            {
                if (_beakerVolume != value)
                {
                    _beakerVolume = value;
                    RaisePropertyChanged("BeakerVolume");
                }
            }
        }

        private double _beakerWeight = 1;
        public double BeakerWeight
        {
            get
            {
                return _beakerWeight;
            }
            set
            {
                if (_beakerWeight != value)
                {
                    _beakerWeight = value;
                    RaisePropertyChanged("BeakerWeight");
                }
            }
        }

        /// <summary>
        /// An unsaved config (-1) is never a favourite. Otherwise the result is whatever the shared
        /// favourites dictionary holds for DBId, which MakeFavourite and RemoveFavourite add to and
        /// remove from.
        /// </summary>
        public bool IsFavourite { get { return (DBId == -1) ? false : RadiationSourceDB.Instance.FavouriteActivityAnalysisConfigs.ContainsKey(DBId); } }

        private string displayName;
        public string DisplayName {
            get
            { 
                return displayName; 
            }
            set
            {
                if (string.Equals(displayName, value, StringComparison.Ordinal)) return;
                
                this.displayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// Adding to or removing from this dictionary raises no notification and does not mark the
        /// config dirty. Callers follow edits with RaiseNuclidesChangedEvent so that SaveToDB will
        /// write the new links.
        /// </summary>
        public Dictionary<Guid, MSRadiationSource> RadiationSources
        {
            get
            {
                return _radiationSources;
            }
        }

        private Dictionary<Guid, MSRadiationSource> _radiationSources = new Dictionary<Guid,MSRadiationSource>();

        public void RaiseNuclidesChangedEvent()
        {
            RaisePropertyChanged("RadiationSources");
        }

        /// <summary>
        /// Every property notification but IsDirty's own, including DBId and DisplayName, marks the
        /// config dirty.
        /// That is how SaveToDB learns there is something to write.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (!IsDirty && propertyName != "IsDirty") IsDirty = true;
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public ActivityAnalysisConfig()
        {
            // Moving _dbID from its default 0 to -1 raises notifications that mark the object
            // dirty, so IsDirty is cleared on the next line.
            DBId = -1;
            IsDirty = false;
            // Keeps RadiationSources in step when sources are deleted from the shared collection.
            RadiationSourceDB.Instance.RadiationSources.CollectionChanged += new NotifyCollectionChangedEventHandler(RadiationSources_CollectionChanged);
        }

        public ActivityAnalysisConfig(string name)
        {
            DBId = -1;
            // The name is assigned before IsDirty is cleared, so a freshly named config starts
            // clean.
            DisplayName = name;
            IsDirty = false;
            RadiationSourceDB.Instance.RadiationSources.CollectionChanged += new NotifyCollectionChangedEventHandler(RadiationSources_CollectionChanged);
        }

        /// <summary>
        /// Only Remove actions are handled. Entries whose source was removed are dropped quietly,
        /// without marking the config dirty.
        /// </summary>
        void RadiationSources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (MSRadiationSource source in e.OldItems)
                {
                    if (RadiationSources.ContainsKey(source.DBId))
                    {
                        RadiationSources.Remove(source.DBId);
                    }
                }
            }
        }

        /// <summary>
        /// The name is a parameter rather than DisplayName, so callers can hash under a prospective
        /// name (MakeFavourite) or no name (RemoveFavourite); a null or empty name contributes
        /// nothing. Seven doubles of 8 bytes each plus a 4-byte container give 60 bytes. Each key
        /// adds its 36-character GUID string, and MD5's 16 bytes come back as 32 uppercase hex
        /// characters.
        /// </summary>
        public string CalculateHash(string displayName)
        {            
            MemoryStream ms = new MemoryStream();
            byte[] valueBytes = BitConverter.GetBytes(LowerBackgroundWindow);
            ms.Write(valueBytes, 0, valueBytes.Length);
            valueBytes = BitConverter.GetBytes(UpperBackgroundWindow);
            ms.Write(valueBytes, 0, valueBytes.Length);
            valueBytes = BitConverter.GetBytes(PeakROIWidthFactor);
            ms.Write(valueBytes, 0, valueBytes.Length);
            valueBytes = BitConverter.GetBytes(ConfidenceLevelForCriticalLimit);
            ms.Write(valueBytes, 0, valueBytes.Length);
            valueBytes = BitConverter.GetBytes(ConfidenceLevelForConfidenceLimits);
            ms.Write(valueBytes, 0, valueBytes.Length);
            // The container enum is written as a 4-byte Int32.
            valueBytes = BitConverter.GetBytes((Int32)Container);
            ms.Write(valueBytes, 0, valueBytes.Length);
            valueBytes = BitConverter.GetBytes(BeakerVolume);
            ms.Write(valueBytes, 0, valueBytes.Length);
            valueBytes = BitConverter.GetBytes(BeakerWeight);
            ms.Write(valueBytes, 0, valueBytes.Length);

            // Keys are written in dictionary enumeration order.
            foreach (KeyValuePair<Guid, MSRadiationSource> kvp in RadiationSources)
            {
                byte[] guidBytes = Encoding.UTF8.GetBytes(kvp.Key.ToString());
                if (guidBytes != null)
                {
                    ms.Write(guidBytes, 0, guidBytes.Length);
                }
            }

            if (!String.IsNullOrEmpty(displayName))
            {
                byte[] nameBytes = Encoding.UTF8.GetBytes(displayName);
                ms.Write(nameBytes, 0, nameBytes.Length);
            }
            MD5 md5 = MD5.Create();
            StringBuilder builder = new StringBuilder();
            foreach (byte b in md5.ComputeHash(ms.ToArray()))
            {
                builder.Append(b.ToString("X2"));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Decides whether this config's row must be left alone. A favourite always counts as used.
        /// Otherwise the measurement being saved is not counted. For example, with referencing
        /// measurements {5, 7} and existingMeasurementID 5, 2 &gt; 1 gives true; {5} gives 1 &gt;
        /// 1, false; none gives 0 &gt; 0, false. When -1 is passed, any referencing measurement
        /// counts.
        /// </summary>
        private bool IsUsedBySomethingElse(DBContext dbContext, long existingMeasurementID)
        {
            if (IsFavourite) return true;

            IEnumerable<long> measurementIDsToActivityConfig = dbContext.GetMeasurementsUsingActivityConfig(DBId);
            return (measurementIDsToActivityConfig.Count() > (measurementIDsToActivityConfig.Contains(existingMeasurementID) ? 1 : 0));
        }

        public void SaveToDB(DBContext dbContext, long measurementID)
        {            
            // Nothing is written unless a property changed since the last save or load, or the
            // config has no row yet.
            if (!IsDirty && DBId != -1) return;

            // The hash includes the current DisplayName, so renaming alone yields a different
            // hash.
            string hash = CalculateHash(DisplayName);

            long existingAnalysisID = dbContext.GetActivityAnalysisConfigForHash(hash);

            // A row with identical content already exists. The config just points at it and
            // nothing is written to it.
            if (existingAnalysisID != -1)
            {
                //only want to delete current in db if it isn't being used by anything else
                if (DBId != -1 && DBId != existingAnalysisID && !IsUsedBySomethingElse(dbContext, measurementID))
                {
                    dbContext.DeleteActivityAnalysisConfig(DBId);
                }

                // DBId is set before IsDirty is cleared because the DBId setter marks the object
                // dirty again.
                DBId = existingAnalysisID;
                IsDirty = false;
            }
            else
            {
                bool newAnalysis = false;
                DBActivityAnalysisConfig analysisConfig = null;
                // The current row is edited in place only when no other measurement or favourite
                // needs it. Otherwise a new row is inserted so their settings stay as they were.
                if (DBId != -1 && !IsUsedBySomethingElse(dbContext, measurementID))
                {
                    analysisConfig = dbContext.GetActivityAnalysisConfig(DBId);
                }
                if (analysisConfig != null && analysisConfig.IsFavourite) analysisConfig = null; //avoid changing a favourite

                if (analysisConfig == null)
                {
                    analysisConfig = new DBActivityAnalysisConfig();
                    dbContext.ActivityAnalysisConfigs.InsertOnSubmit(analysisConfig);
                    newAnalysis = true;
                }

                analysisConfig.LowerBackgroundWindowEnergy = LowerBackgroundWindow;
                analysisConfig.UpperBackgroundWindowEnergy = UpperBackgroundWindow;
                analysisConfig.ConfidenceLevelForCriticalLimit = ConfidenceLevelForCriticalLimit;
                analysisConfig.ConfidenceLevelForConfidenceLimits = ConfidenceLevelForConfidenceLimits;
                analysisConfig.PeakROIWidthFactor = PeakROIWidthFactor;
                analysisConfig.ContainerType = (int)Container;
                analysisConfig.BeakerVolume = BeakerVolume;
                analysisConfig.BeakerWeight = BeakerWeight;
                // The display name is not written here. MakeFavourite stores it on the row
                // afterwards.
                analysisConfig.Hash = hash;

                // This first submit gives a new row its generated ID, which the link rows below
                // need.
                dbContext.SubmitChanges();

                if (newAnalysis)
                {
                    DBId = analysisConfig.ActivityAnalysisConfigID;
                }

                if (!newAnalysis)
                {
                    //delete all show radiation sources
                    dbContext.RadiationSourceActivityConfigs.DeleteAllOnSubmit(dbContext.GetRadiationSourceActivityConfigs(DBId));
                }

                // The link rows are rebuilt from RadiationSources each time. For an updated row,
                // the old ones were queued for deletion just above.
                foreach (KeyValuePair<Guid, MSRadiationSource> kvp in RadiationSources)
                {
                    DBRadiationSourceActivityConfig rsac = new DBRadiationSourceActivityConfig();
                    rsac.RadiationSourceID = kvp.Key;
                    rsac.ActivityAnalysisConfigID = DBId;
                    dbContext.RadiationSourceActivityConfigs.InsertOnSubmit(rsac);
                }

                // Link inserts and deletions are committed together.
                dbContext.SubmitChanges();

                IsDirty = false;
            }
        }

        /// <summary>
        /// Every field goes through its property setter, which marks the new object dirty, so
        /// IsDirty is cleared at the end.
        /// </summary>
        public static ActivityAnalysisConfig Load(DBContext dbContext, DBActivityAnalysisConfig dbAnalysis)
        {
            ActivityAnalysisConfig config = new ActivityAnalysisConfig();
            config.DBId = dbAnalysis.ActivityAnalysisConfigID;
            config.LowerBackgroundWindow = dbAnalysis.LowerBackgroundWindowEnergy;
            config.UpperBackgroundWindow = dbAnalysis.UpperBackgroundWindowEnergy;
            // Container comes before PeakROIWidthFactor, so a stored Wipe container does not
            // replace the loaded factor with the default.
            config.Container = (ContainerType)dbAnalysis.ContainerType;
            config.PeakROIWidthFactor = dbAnalysis.PeakROIWidthFactor;
            config.ConfidenceLevelForCriticalLimit = dbAnalysis.ConfidenceLevelForCriticalLimit;
            config.ConfidenceLevelForConfidenceLimits = dbAnalysis.ConfidenceLevelForConfidenceLimits;
            config.BeakerVolume = dbAnalysis.BeakerVolume;
            config.BeakerWeight = dbAnalysis.BeakerWeight;
            config.DisplayName = dbAnalysis.DisplayName;

            var rsac = dbContext.GetRadiationSourceActivityConfigs(config.DBId);
            foreach (var dbRSAC in rsac)
            {
                // Links to sources that are not in the shared collection are skipped and do not
                // appear in the loaded config.
                if (RadiationSourceDB.Instance.RadiationSources.Contains(dbRSAC.RadiationSourceID))
                {
                    config.RadiationSources.Add(dbRSAC.RadiationSourceID, RadiationSourceDB.Instance.RadiationSources[dbRSAC.RadiationSourceID]);
                }
            }
            config.IsDirty = false;
            return config;
        }

        /// <summary>
        /// Copies every setting and source link, but not DBId. The copy stays unsaved until
        /// SaveToDB, and IsDirty is forced true so that save happens.
        /// </summary>
        public void CloneFavourite(ActivityAnalysisConfig from)
        {
            LowerBackgroundWindow = from.LowerBackgroundWindow;
            UpperBackgroundWindow = from.UpperBackgroundWindow;
            Container = from.Container;
            PeakROIWidthFactor = from.PeakROIWidthFactor;
            ConfidenceLevelForConfidenceLimits = from.ConfidenceLevelForConfidenceLimits;
            ConfidenceLevelForCriticalLimit = from.ConfidenceLevelForCriticalLimit;
            BeakerVolume = from.BeakerVolume;
            BeakerWeight = from.BeakerWeight;
            DisplayName = from.DisplayName;
            RadiationSources.Clear();
            foreach (var kvp in from.RadiationSources)
            {
                RadiationSources.Add(kvp.Key, kvp.Value);
            }
            IsDirty = true;
        }

        /// <summary>
        /// Saves a copy of this config as a favourite under the given name. This object keeps its
        /// own row.
        /// </summary>
        public void MakeFavourite(string displayName)
        {
            using (DBContext dbContext = DB.CreateContext())
            {
                string hash = CalculateHash(displayName);
                // A row with this exact content and name already exists, so nothing is created.
                if (dbContext.GetActivityAnalysisConfigForHash(hash) != -1) return;

                ActivityAnalysisConfig clone = new ActivityAnalysisConfig();
                clone.CloneFavourite(this);
                using (ScopedTransaction transaction = new ScopedTransaction(dbContext))
                {
                    // The clone's name is set to displayName so the hash SaveToDB computes equals
                    // the one checked above.
                    clone.DisplayName = displayName;
                    // -1 means there is no current measurement to discount in
                    // IsUsedBySomethingElse.
                    clone.SaveToDB(dbContext, -1);

                    // SaveToDB leaves the row's name and favourite flag unset. They are written
                    // inside the same transaction, so the row never exists without them.
                    DBActivityAnalysisConfig dbConfig = dbContext.GetActivityAnalysisConfig(clone.DBId);
                    dbConfig.DisplayName = displayName;
                    dbConfig.IsFavourite = true;
                    dbContext.SubmitChanges();

                    transaction.Commit();
                }
                // Registers the clone under its new ID after commit, which makes its IsFavourite
                // true.
                RadiationSourceDB.Instance.FavouriteActivityAnalysisConfigs.Add(clone.DBId, clone);
            }
        }

        public void RemoveFavourite()
        {
            // Removed from the shared dictionary first, so IsFavourite is false from here on.
            RadiationSourceDB.Instance.FavouriteActivityAnalysisConfigs.Remove(DBId);
            using (DBContext dbContext = DB.CreateContext())
            {
                // If measurements still reference the row, it is kept as an ordinary unnamed
                // config. Otherwise it is deleted.
                if (dbContext.GetMeasurementsUsingActivityConfig(DBId).Count() > 0)
                {
                    DBActivityAnalysisConfig dbConfig = dbContext.GetActivityAnalysisConfig(DBId);
                    // Clearing the name raises a notification and marks this object dirty.
                    DisplayName = string.Empty;
                    dbConfig.IsFavourite = false;
                    dbConfig.DisplayName = DisplayName;
                    // The hash is recomputed without a name, matching what SaveToDB computes for
                    // this unnamed config with the same settings.
                    dbConfig.Hash = CalculateHash(string.Empty);
                    dbContext.SubmitChanges();
                }
                else
                {
                    using (ScopedTransaction transaction = new ScopedTransaction(dbContext))
                    {
                        dbContext.DeleteActivityAnalysisConfig(DBId);
                        transaction.Commit();
                    }
                    // The row is gone, so this object becomes unsaved again.
                    DBId = -1;
                }
            }
        }

        /// <summary>
        /// Only favourites are renamed. For any other config the call does nothing and DisplayName
        /// is unchanged.
        /// </summary>
        public void ChangeDisplayName(string newName)
        {
            if (IsFavourite)
            {
                using (DBContext dbContext = DB.CreateContext())
                {
                    DBActivityAnalysisConfig dbConfig = dbContext.GetActivityAnalysisConfig(DBId);
                    dbConfig.DisplayName = newName;
                    // The stored hash includes the name, so it is recomputed to keep
                    // GetActivityAnalysisConfigForHash lookups matching this row.
                    dbConfig.Hash = CalculateHash(newName);
                    dbContext.SubmitChanges();
                }
                // The in-memory name changes only after the database update. This setter marks the
                // object dirty.
                DisplayName = newName;
            }
        }
    }
}
