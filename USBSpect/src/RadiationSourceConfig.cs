using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using USBSpect.Model;
using SpectDB;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;

namespace USBSpect
{
    /// <summary>
    /// Settings for one radiation source. Energy line configs are held twice, in a list kept sorted
    /// by energy line id and in a dictionary keyed by energy line, and every add or remove must
    /// touch both or lookups and iteration drift apart.
    /// </summary>
    [Serializable]
    public class RadiationSourceConfig
    {
        /// <summary>
        /// -1 means not yet saved to the database. SaveToDB, SaveEnergyLineConfigs and ResetDBId
        /// all test or set this value.
        /// </summary>
        public long DBId { get; set; }

        // Include the radiation source in the analysis
        private bool _include;

        // The radiation source.
        private MSRadiationSource _radiationSource;

        // Contains the list of energy line configurations, one for each energy line that this
        // radiation source produces.
        private List<EnergyLineConfig> _energyLineConfigs = new List<EnergyLineConfig>();

        // Dictionary key'ed by an MSEnergyLine object, with the value being a matching
        // EnergyLineConfig object for use as a quick lookup.
        private Dictionary<MSEnergyLine, EnergyLineConfig> _energyLineConfigDictionary
             = new Dictionary<MSEnergyLine, EnergyLineConfig>();

        // We store the radiation source ID in order to be able to re-create the radiation source from
        // the database at any time. Hold on to the radiation source itself to avoid creating it
        // (and querying the database) more than we need to.
        private Guid _radiationSourceId = Guid.Empty;

        // Event is triggered when any kind of change requires the Control to update.
        public event EventHandler Changed;

        // Event is triggered when an energy line configuration changes.
        public event EventHandler<EnergyLineConfigChangedEventArgs> EnergyLineChanged;
        
        // Default constructor.
        public RadiationSourceConfig()
        {
            // Passing null clears the source id to Guid.Empty, so the lazy RadiationSource getter
            // returns null until an id is set.
            this.SetRadiationSource(null);
            this.DBId = -1;
        }

        // Sets the radiation source and the sets up an array of energy line configs
        // for this radiation source.
        public RadiationSourceConfig(MSRadiationSource radiationSource)
        {
            this.SetRadiationSource(radiationSource);
            this.DBId = -1;
        }

        // Copy constructor
        public RadiationSourceConfig(RadiationSourceConfig rhs)
            : this(rhs.RadiationSource)
        {
            _include = rhs.Include;

            // Each line config is copied rather than shared, so edits to the copy do not reach
            // rhs. The copies are not hooked, so their property changes raise no EnergyLineChanged
            // here.
            foreach(EnergyLineConfig energyLineConfig in rhs._energyLineConfigs)
            {
                EnergyLineConfig copy = new EnergyLineConfig(energyLineConfig);
                _energyLineConfigs.Add(copy);
                _energyLineConfigDictionary.Add(copy.EnergyLine, copy);
            }

            this.EnergyLineConfigs.Sort(EnergyLineSortDelegate);
        }

        // Returns the radiation source for this config.
        public USBSpect.Model.MSRadiationSource RadiationSource
        {
            get
            {
                // Go to the database and get the radiation source just once.
                if( _radiationSource == null &&
                    RadiationSourceId != Guid.Empty )
                {
                    // An id that is not in the database leaves _radiationSource null, and the
                    // lookup is tried again on every get.
                    if (RadiationSourceDB.Instance.RadiationSources.Contains(RadiationSourceId))
                    {
                        _radiationSource = RadiationSourceDB.Instance.RadiationSources[RadiationSourceId];
                    }
                }

                return _radiationSource;
            }
        }

        // Sets the radiation source.
        public void SetRadiationSource(MSRadiationSource radiationSource)
        {
            // Re-setting the same source is a no-op, which keeps the CollectionChanged handler
            // from being attached twice. Null always falls through and clears the source.
            if (radiationSource == null ||
                RadiationSourceId != radiationSource.DBId)
            {
                // Detach from the old source's lines first, or a replaced source would keep
                // editing this config.
                if (_radiationSource != null)
                {
                    _radiationSource.EnergyLines.CollectionChanged -= EnergyLines_CollectionChanged;
                }

                RadiationSourceId = (radiationSource == null) ? Guid.Empty : radiationSource.DBId;
                // Cleared so that the getter loads the new source from the database by id.
                _radiationSource = null;

                if (RadiationSourceId != Guid.Empty)
                {
                    // Watch for changes to energy lines in the radiation source. If the user 
                    // deletes an energy line, we need to remove the corresponding island from
                    // every analysis.
                    this.RadiationSource.EnergyLines.CollectionChanged += EnergyLines_CollectionChanged;
                }
            }
        }

        // Is called when an energy line is added or removed from the radiation source. If the user
        // deletes an energy line, we need to remove it from this radiation source config.
        private void EnergyLines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled. Replace, Move and Reset leave the configs
            // unchanged.
            if( e.Action == NotifyCollectionChangedAction.Remove )
            {
                foreach(MSEnergyLine energyLine in e.OldItems)
                {
                    if (_energyLineConfigDictionary.ContainsKey(energyLine))
                    {
                        EnergyLineConfig energyLineConfig = _energyLineConfigDictionary[energyLine];
                        // List and dictionary are removed together. The removed config is still
                        // passed to listeners so they can drop what they built for it.
                        _energyLineConfigs.Remove(energyLineConfig);
                        _energyLineConfigDictionary.Remove(energyLine);
                        OnEnergyLineChanged(energyLineConfig);
                    }
                }
            }
            else if( e.Action == NotifyCollectionChangedAction.Add )
            {
                foreach(MSEnergyLine energyLine in e.NewItems)
                {
                    if( ! _energyLineConfigDictionary.ContainsKey(energyLine) )
                    {
                        // New configs appended here are neither hooked nor sorted, so their
                        // property changes are not forwarded and the list order is by arrival
                        // until the next sort.
                        EnergyLineConfig energyLineConfig = new EnergyLineConfig(energyLine);
                        _energyLineConfigDictionary.Add(energyLine, energyLineConfig);
                        _energyLineConfigs.Add(energyLineConfig);
                        OnEnergyLineChanged(energyLineConfig);
                    }
                }
            }
        }

        // Gets and sets the radiation source Id.
        public Guid RadiationSourceId
        {
            get { return _radiationSourceId; }
            set { _radiationSourceId = value; }
        }

        // Gets the energy line configs.
        public List<EnergyLineConfig> EnergyLineConfigs
        {
            get { return _energyLineConfigs; }
        }

        // If true, this radiation source will be included in the analysis. 
        public bool Include
        {
            get
            {
                return _include;
            }
            set
            {
                if (_include != value)
                {
                    _include = value;

                    // When enabling or disabling the radiation source, enable or disable each
                    // energy line.
                    foreach (EnergyLineConfig energyLineConfig in this.EnergyLineConfigs)
                    {
                        // Toggling Include overwrites every line's Selected flag, so per-line
                        // selections are lost on each change.
                        energyLineConfig.Selected = _include;
                    }

                    OnChanged();
                }
            }
        }

        // Returns true if this analysis config is the default (ie new) configuration.
        public bool IsDefault
        {
            get
            {
                // The config is default only when it is excluded and every line is default. An
                // included source or any non-default line makes it non-default.
                bool retVal = ! this.Include;

                if (retVal == true)
                {
                    foreach (EnergyLineConfig energyLine in _energyLineConfigs)
                    {
                        if( energyLine.IsDefault == false)
                        {
                            retVal = false;
                            break;
                        }
                    }
                }

                return retVal;
            }
        }

        // Sets (resets) this object to it's default values.
        public void ResetToDefaults()
        {
            this.Include = false;

            foreach (EnergyLineConfig energyLineConfig in _energyLineConfigs)
            {
                energyLineConfig.SetToDefaults();
            }
        }

        // The array indexer.
        public EnergyLineConfig this[MSEnergyLine energyLine]
        {
            get
            {
                EnergyLineConfig retVal;

                // A lookup of an unknown line creates, hooks and stores a config for it and
                // re-sorts. A plain read therefore changes EnergyLineConfigs.
                if (_energyLineConfigDictionary.TryGetValue(energyLine, out retVal) == false)
                {
                    retVal = new EnergyLineConfig(energyLine);
                    Hook(retVal, true);
                    _energyLineConfigDictionary.Add(energyLine, retVal);
                    _energyLineConfigs.Add(retVal);
                    this.EnergyLineConfigs.Sort(EnergyLineSortDelegate);
                }

                return retVal;
            }
        }

        // Initialises *this* with the user settings taken from an actual radiation source.
        public void Initialise(MSRadiationSource radiationSource)
        {
            this.SetRadiationSource(radiationSource);

            // For each energy line in *this*'s list of energy lines, see if there is a 
            // corresponding energy line in radiationSource. If there is, we initialise
            // *this* energy line's defaults with the values from radiationSource.
            // This is to preserve settings made in *this* in cases where the energy lines
            // already exist in *this*.
            foreach (EnergyLineConfig thisEnergyLineConfig in this.EnergyLineConfigs)
            {
                // A config is matched to a source line through CompareTo. A matched config is
                // hooked and added to the dictionary without checking for an existing entry, so
                // calling this twice for the same line throws on the duplicate key.
                foreach (MSEnergyLine energyLine in radiationSource.EnergyLines)
                {
                    if (thisEnergyLineConfig.CompareTo(energyLine) == 0)
                    {
                        thisEnergyLineConfig.Initialise(energyLine);
                        Hook(thisEnergyLineConfig, true);
                        _energyLineConfigDictionary.Add(energyLine, thisEnergyLineConfig);

                        break;
                    }
                }
            }

            this.EnergyLineConfigs.Sort(EnergyLineSortDelegate);
        }

        // Orders energy line configs by their energy line id.
        private static int EnergyLineSortDelegate(EnergyLineConfig lhs, EnergyLineConfig rhs)
        {
            return lhs.EnergyLineID.CompareTo(rhs.EnergyLineID);
        }

        // Compares us with a passed in radiation source based on Id. Returns 0 if the Id's match,
        // 1 if passed in radiationSource is null and the Id comparison result otherwise.
        public int CompareTo(MSRadiationSource radiationSource)
        {
            int retVal = 1;

            if (radiationSource != null)
            {
                retVal = RadiationSourceId.CompareTo(radiationSource.DBId);
            }

            return retVal;
        }

        // Allows us to hook or unhook events that we might be interested in.
        private void Hook(EnergyLineConfig energyLineConfig, bool hook)
        {
            if (hook)
            {
                // Hook and unhook each build a fresh delegate. Removal still works because
                // delegates compare equal by target and method.
                energyLineConfig.PropertyChanged += new PropertyChangedEventHandler(energyLineConfig_Changed);
            }
            else
            {
                energyLineConfig.PropertyChanged -= new PropertyChangedEventHandler(energyLineConfig_Changed);
            }
        }

        // Triggered when something changes. Propagates the Changed event up through the public API.
        private void OnChanged()
        {
            if (this.Changed != null)
            {
                this.Changed(this, EventArgs.Empty);
            }
        }

        private void OnEnergyLineChanged(EnergyLineConfig energyLineConfig)
        {
            if (EnergyLineChanged != null)
            {
                EnergyLineChanged(this, new EnergyLineConfigChangedEventArgs(this, energyLineConfig));
            }
        }

        // Triggered when something within the energy line config changes, in response trigger an
        // event from us.
        private void energyLineConfig_Changed(object sender, PropertyChangedEventArgs e)
        {
            OnEnergyLineChanged((EnergyLineConfig)sender);
        }

        // Loads the energy line configurations from the database and integrates them here.
        // This also leads to the RadiationSource object being created.
        public static RadiationSourceConfig Load(SpectDB.DBContext dbContext,
            DBRadiationSourceConfig dbObj)
        {
            RadiationSourceConfig config = new RadiationSourceConfig();

            config.DBId = dbObj.RadiationSourceConfigID;
            // Include is set before any line configs are loaded, so its setter touches no lines
            // and the saved per-line Selected values stay as they are.
            config.Include = dbObj.Include;
            config.RadiationSourceId = dbObj.RadiationSourceID;

            // Load the energy line configurations and put them into their own dictionary
            // for ease of lookup.
            foreach (DBEnergyLineConfig dbEnergyLineConfig in dbContext.GetEnergyLineConfigs(dbObj.RadiationSourceConfigID))
            {
                EnergyLineConfig energyLineConfig = EnergyLineConfig.Load(dbEnergyLineConfig);
                // Configs whose energy line could not be resolved are dropped and will not be
                // saved again.
                if (energyLineConfig.EnergyLine != null)
                {
                    config.Hook(energyLineConfig, true);
                    config.EnergyLineConfigs.Add(energyLineConfig);
                    config._energyLineConfigDictionary.Add(energyLineConfig.EnergyLine, energyLineConfig);
                }
            }

            config.EnergyLineConfigs.Sort(EnergyLineSortDelegate);

            return config;
        }

        // Saves the state of ourselves to the database if required, and returns a DBRadiationSourceConfig
        // object or null if we weren't saved.
        public DBRadiationSourceConfig SaveToDB(DBContext dbContext, AnalysisConfig analysisConfig)
        {
            // A default config is not stored. Any existing row is deleted and DBId goes back to
            // -1, so a later SaveEnergyLineConfigs writes nothing.
            if (this.IsDefault == true)
            {
                if (DBId != -1)
                {
                    dbContext.DeleteRadiationSourceConfig(DBId);
                    DBId = -1;
                }

                return null;
            }

            DBRadiationSourceConfig dbObj = null;

            if (DBId != -1)
            {
                dbObj = dbContext.GetRadiationSourceConfig(DBId);
            }

            // A stored id whose row is gone is treated as new and inserted again.
            if( dbObj == null )
            {
                dbObj = new DBRadiationSourceConfig();
                dbContext.RadiationSourceConfigs.InsertOnSubmit(dbObj);
            }

            dbObj.AnalysisConfigID = analysisConfig.DBId;
            dbObj.Include = this.Include;
            dbObj.RadiationSourceID = RadiationSourceId;

            return dbObj;
        }

        // Saves each energy line configuration to the database.
        public void SaveEnergyLineConfigs(DBContext dbContext,
            Dictionary<EnergyLineConfig, DBEnergyLineConfig> dbConfigsOut)
        {
            // Nothing is written when the parent row does not exist, because line rows need DBId
            // as their parent key.
            if (this.DBId == -1)
            {
                return;
            }

            foreach (EnergyLineConfig config in this.EnergyLineConfigs)
            {
                // Dictionary.Add throws if a config was already recorded in dbConfigsOut.
                dbConfigsOut.Add(config, config.SaveToDB(dbContext, DBId));
            }
        }

        // Computes a hash over the data members of interest.
        public byte[] CalculateHash()
        {
            // A null hash marks a default config, the same test SaveToDB uses to skip saving.
            if (this.IsDefault == true)
            {
                return null;
            }

            // Bytes are concatenated rather than digested, so the result is a change-detection
            // key. Default lines are skipped, so resetting a line to defaults changes the result
            // in the same way as removing it.
            MemoryStream ms = new MemoryStream();

            // Start by hashing our own class variables.
            byte[] buffer = BitConverter.GetBytes(_include);
            ms.Write(buffer, 0, buffer.Length);
            buffer = _radiationSourceId.ToByteArray();
            ms.Write(buffer, 0, buffer.Length);

            // Now hash the children.
            foreach (EnergyLineConfig elc in this.EnergyLineConfigs)
            {
                if (elc.IsDefault == true)
                {
                    continue;
                }

                byte[] elHash = elc.CalculateHash();

                if (elHash != null)
                {
                    ms.Write(elHash, 0, elHash.Length);
                }
            }

            return ms.ToArray();
        }

        // To be called after creating a deep copy of a RadiationSourceConfig object.
        // Resets the Database ids and the radiation source.
        // We can specify only the id and the system will look up the radiation source in the 
        // DB at runtime.
        public void ResetDBId()
        {
            this.DBId = -1;

            foreach (EnergyLineConfig radSourceElc in this.EnergyLineConfigs)
            {
                radSourceElc.DBId = -1;
            }
        }

        // Merges *this* with rahdiation source containing updates.
        public void Merge(RadiationSourceConfig radSource)
        {
            // Include is set directly in order to get the current state -
            // e.g. determine whether or not we should reset all the 
            // energy line configs to defaults.
            this._include = radSource._include;

            // Only lines present in radSource are updated. Lines found only in this config keep
            // their settings.
            foreach ( KeyValuePair <MSEnergyLine, EnergyLineConfig> pair in radSource._energyLineConfigDictionary)
            {
                EnergyLineConfig elc = null;

                if (this._energyLineConfigDictionary.ContainsKey(pair.Key))
                {
                    elc = this._energyLineConfigDictionary[pair.Key];
                }
                else
                {
                    // A merged-in config is created unhooked and appended unsorted.
                    elc = new EnergyLineConfig();
                    this._energyLineConfigDictionary.Add(pair.Key, elc);
                    this._energyLineConfigs.Add(elc);
                }

                elc.SetEnergyLine(pair.Key);
                elc.HideRoi = pair.Value.HideRoi;
                elc.HideText = pair.Value.HideText;
                elc.RoiBeginOffset = pair.Value.RoiBeginOffset;
                elc.RoiEndOffset = pair.Value.RoiEndOffset;
                elc.Selected = pair.Value.Selected;
                elc.UserText = pair.Value.UserText;
            }
        }

        // Copies the values from rhs to *this*.
        public void CopyFrom(RadiationSourceConfig rhs)
        {
            // Include is set directly in order to get the current state -
            // e.g. determine whether or not we should reset all the 
            // energy line configs to defaults.
            this._include = rhs.Include;

            // Set all of *this*'s energy line configs to default.
            foreach (EnergyLineConfig elc in this._energyLineConfigs)
            {
                // Every line is reset first, so lines that rhs lacks end up at defaults rather
                // than keeping old values.
                elc.SetToDefaults();
            }

            // Update *this* with any energy line configs we find in teh passed
            // in RadiationSourceConfig.
            foreach (EnergyLineConfig elc in rhs._energyLineConfigs)
            {
                if (this._energyLineConfigDictionary.ContainsKey(elc.EnergyLine))
                {
                    this._energyLineConfigDictionary[elc.EnergyLine].CopyFrom(elc);
                }
                else
                {
                    EnergyLineConfig newElc = new EnergyLineConfig(elc);
                    this._energyLineConfigs.Add(newElc);
                    this._energyLineConfigDictionary.Add(newElc.EnergyLine, newElc);
                }
            }

            this.EnergyLineConfigs.Sort(EnergyLineSortDelegate);
        }
    }
}
