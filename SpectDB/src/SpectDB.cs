/*
 * Holds the shared database settings and opens a LINQ to SQL DBContext for every operation. It
 * creates the database on first use, and backs it up or restores it either through SQL Server
 * management objects or by copying the local database file. It declares the column mappings for
 * the tables and two generic collection bases that sit between in-memory objects and those rows.
 * DBChildCollection keeps each child's parent link in step with its list and deletes rows when
 * children leave. DBCollectionBase caches loaded objects by DBId, loads missing ones on demand and
 * saves each one when it raises OnSave. ConnectionString and SupportedDBVersion must be set before
 * any context is made, and DatabaseName or DBFilePath before Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace SpectDB
{
    public static class DB
    {
        internal const string DB_VERSION_KEY = "DbVersion";
        public const string RADIATION_SOURCE_VERSION_KEY = "RadiationSourceDBVersion";
        private const string DBVersionPropertyName = "DBVersion";

        /// <summary>
        /// Passed into every DBContext built by CreateContext; nothing in this class reads it
        /// otherwise.
        /// </summary>
        public static int SupportedDBVersion { get; set; }

        /// <summary>
        /// CreateContext connects using only this string. DatabaseName, Server and DBFilePath are
        /// read only by Init's guard and by the backup and restore methods.
        /// </summary>
        public static string ConnectionString { get; set; }

        public static string DatabaseName { get; set; }
        public static string Server { get; set; }
        public static string DBFilePath { get; set; }

        /// <summary>
        /// Any non-empty DBFilePath sends backup and restore down the file-copy branches, even when
        /// DatabaseName and Server are also set.
        /// </summary>
        public static bool IsLocalFileBased
        {
            get
            {
                return !String.IsNullOrEmpty(DBFilePath);
            }
        }

        /// <summary>
        /// Clears every pooled connection in the process so the database or its file can be
        /// replaced. For a local file it also builds and disposes a throwaway context. Any
        /// exception is swallowed and reported as false. BackupDB and the local branch of RestoreDB
        /// ignore that result, while the server branch of RestoreDB throws on it.
        /// </summary>
        public static bool Disconnect()
        {

            try
            {
                SqlConnection.ClearAllPools();
                if (IsLocalFileBased)
                {
                    //Make sure database has no connections to it.
                    using (var context = DB.CreateContext())
                    {
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each call returns a new context that the caller owns and must dispose; the helpers below
        /// wrap it in using or dispose it themselves.
        /// </summary>
        public static DBContext CreateContext()
        {
            return new DBContext(ConnectionString, SupportedDBVersion);
        }

        /// <summary>
        /// Fails fast when neither a database name nor a file path is set. With createNewIfRequired
        /// false, nothing else happens and no context is opened.
        /// </summary>
        public static void Init(bool createNewIfRequired)
        {
            if (String.IsNullOrEmpty(DatabaseName) && String.IsNullOrEmpty(DBFilePath))
            {
                throw new Exception("Database name/file not set!");
            }

            if (createNewIfRequired)
            {
                using (DBContext context = CreateContext())
                {
                    // DataContext.CommandTimeout is in seconds, so each command while creating the
                    // schema gets up to a minute.
                    context.CommandTimeout = 60;
                    // The version properties and key constraints are added only to a database
                    // created just now; an existing database is left as it is.
                    if (!context.DatabaseExists())
                    {
                        context.CreateDatabase();
                        context.CreateDBVersionProperties();
                        context.CreateKeyConstraints();
                    }
                }
            }
        }

        /// <summary>
        /// Server branch: a full, non-incremental SMO backup of DatabaseName on Server. The file
        /// device path is resolved by the SQL Server instance, so filePath must be reachable from
        /// that server. File branch: pools are cleared and the database file is copied over
        /// filePath.
        /// </summary>
        public static void BackupDB(string filePath)
        {
            if (!IsLocalFileBased)
            {
                Microsoft.SqlServer.Management.Smo.Server sqlServer = new Microsoft.SqlServer.Management.Smo.Server(Server);
                Microsoft.SqlServer.Management.Smo.Backup backupCommand = new Microsoft.SqlServer.Management.Smo.Backup();
                backupCommand.Action = Microsoft.SqlServer.Management.Smo.BackupActionType.Database;
                backupCommand.Database = DatabaseName;
                backupCommand.Incremental = false;
                // add backup target
                // destination could be also device or url. Check class definition
                backupCommand.Devices.AddDevice(filePath, Microsoft.SqlServer.Management.Smo.DeviceType.File);
                // name the backup
                backupCommand.BackupSetDescription = "Backup of Bellevex MultiSpect Measurements Database";
                backupCommand.BackupSetName = "MultiSpect Measurements Database";
                // Initialize set to true makes SMO overwrite any backup sets already on the target
                // file rather than appending to it.
                backupCommand.Initialize = true;
                backupCommand.SqlBackup(sqlServer);
            }
            else
            {
                // The Disconnect result is not checked; if the file is still locked, File.Copy
                // throws instead.
                Disconnect();
                System.IO.File.Copy(DBFilePath, filePath, true);
            }
        }

        /// <summary>
        /// Replaces the current database with the contents of filePath, either through an SMO
        /// restore or by copying the file over DBFilePath.
        /// </summary>
        public static void RestoreDB(string filePath)
        {
            if (!IsLocalFileBased)
            {
                //Only disconnect if not our DB
                if (!Disconnect())
                {
                    throw new Exception("Unable to disconnect from database.");
                }

                Microsoft.SqlServer.Management.Smo.Restore restoreCommand = new Microsoft.SqlServer.Management.Smo.Restore();
                restoreCommand.Database = DatabaseName;
                restoreCommand.Action = Microsoft.SqlServer.Management.Smo.RestoreActionType.Database;
                restoreCommand.Devices.AddDevice(filePath, Microsoft.SqlServer.Management.Smo.DeviceType.File);
                // Lets the restore overwrite a database that already exists under DatabaseName.
                restoreCommand.ReplaceDatabase = true;

                Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(Server);
                restoreCommand.SqlRestore(server);
            }
            else
            {
                Disconnect();

                // We need to delete the log file first to allow us to replace the database file
                string logFileName = String.Format("{0}_log.ldf", System.IO.Path.GetFileNameWithoutExtension(DBFilePath));
                string logFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(DBFilePath), logFileName);
                if (System.IO.File.Exists(logFile))
                {
                    System.IO.File.Delete(logFile);
                }
                    
                // Overwrites the database file. Pools were cleared above, so the next
                // CreateContext works on the restored copy.
                System.IO.File.Copy(filePath, DBFilePath, true);
            }
        }
    }

    /// <summary>
    /// Row type for the ActivityAnalysisConfigs table. The key is set by the database on insert and
    /// has a private setter, so only LINQ to SQL fills it. DisplayName is the only nullable column,
    /// and Hash is a required nvarchar(50).
    /// </summary>
    [Table(Name = "ActivityAnalysisConfigs")]
    public class DBActivityAnalysisConfig
    {
        [Column(IsPrimaryKey = true, IsDbGenerated= true)]
        public Int64 ActivityAnalysisConfigID { get; private set; }

        [Column(CanBeNull = false)]
        public double LowerBackgroundWindowEnergy { get; set; }

        [Column(CanBeNull = false)]
        public double UpperBackgroundWindowEnergy { get; set; }

        [Column(CanBeNull = false)]
        public double PeakROIWidthFactor { get; set; }

        [Column(CanBeNull = false)]
        public double ConfidenceLevelForCriticalLimit { get; set; }

        [Column(CanBeNull = false)]
        public double ConfidenceLevelForConfidenceLimits { get; set; }

        [Column(CanBeNull = false)]
        public int ContainerType { get; set; }
        
        [Column(CanBeNull = false)]
        public double BeakerVolume { get; set; }

        [Column(CanBeNull = false)]
        public double BeakerWeight { get; set; }                          
        
        [Column(DbType = "nvarchar(200)")]
        public string DisplayName { get; set; }

        [Column(CanBeNull = false)]
        public bool IsFavourite { get; set; }

        [Column(CanBeNull = false, DbType = "nvarchar(50)")]
        public string Hash { get; set; }
    }

    /// <summary>
    /// Row type for the AnalysisConfigs table. As with the activity configs, the key is generated
    /// by the database, every numeric and flag column is required, and DisplayName is the only
    /// nullable column.
    /// </summary>
    [Table(Name = "AnalysisConfigs")]
    public class DBAnalysisConfig {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 AnalysisConfigID { get; private set; }

        [Column(CanBeNull = false)]
        public double LowerBackgroundWindowEnergy { get; set; }
        [Column(CanBeNull = false)]
        public double UpperBackgroundWindowEnergy { get; set; }
        [Column(CanBeNull = false)]
        public double EnergyInterval { get; set; }
        [Column(CanBeNull = false)]
        public double EnergyRange { get; set; }
        [Column(CanBeNull = false)]
        public double PeakWidthFWnMN { get; set; }
        [Column(CanBeNull = false)]
        public double FwnmN { get; set; }
        [Column(CanBeNull = false)]
        public double CriticalLimitConfidenceLevel { get; set; }
        [Column(CanBeNull = false)]
        public double UpperLimitConfidenceLevel { get; set; }
        [Column(CanBeNull = false)]
        public double ConfidenceLimitConfidenceLevel { get; set; }
        [Column(CanBeNull = false)]
        public double PeakROIWidthConfidenceLevel { get; set; }
        [Column(CanBeNull = false)]
        public bool HideAllText { get; set; }
        [Column(CanBeNull = false)]
        public bool HideAllRoi { get; set; }
        [Column(CanBeNull = false)]
        public double MinimumHalfLife { get; set; }
        [Column(CanBeNull = false)]
        public double MaximumHalfLife { get; set; }
        [Column(CanBeNull = false)]
        public double MinimumRelativeIntensity { get; set; }
        [Column(CanBeNull = false)]
        public double MinimumEnergy { get; set; }
        [Column(CanBeNull = false)]
        public double MaximumEnergy { get; set; }
        [Column(DbType = "nvarchar(200)")]
        public string DisplayName { get; set; }
        [Column(CanBeNull = false)]
        public bool IsFavourite { get; set; }
        [Column(CanBeNull = false, DbType = "nvarchar(50)")]
        public string Hash { get; set; }
    }

    /// <summary>
    /// Children of one parent object, backed by an ObservableCollection. Add links a child to
    /// Parent but writes nothing to the database. Remove and Clear unlink children, setting their
    /// parent to default (null, since TParent is a class), and ask the subclass to delete their
    /// rows.
    /// </summary>
    public abstract class DBChildCollection<TParent,TChild> : ICollection<TChild>, System.Collections.Specialized.INotifyCollectionChanged
                                                                                    where TChild : IDBChildObject<TParent> 
                                                                                    where TParent : class
    {
        public TParent Parent { get; private set; }

        private System.Collections.ObjectModel.ObservableCollection<TChild> _items = new System.Collections.ObjectModel.ObservableCollection<TChild>();

        public DBChildCollection(TParent parent)
        {
            Parent = parent;
            _items.CollectionChanged += _items_CollectionChanged;
        }

        /// <summary>
        /// Re-raises the inner collection's events with this collection as the sender, so listeners
        /// never see the private list.
        /// </summary>
        private void _items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged.Invoke(this, e);
            }
        }

        /// <summary>
        /// Subclasses mark the child's row for deletion on the given context; the caller decides
        /// when SubmitChanges runs.
        /// </summary>
        protected abstract void DeleteDBObject(TChild item, DBContext existingContext);

        public void Add(TChild item)
        {
            _items.Add(item);
            item.SetParent(Parent);
        }

        public void Clear()
        {
            using (var context = DB.CreateContext())
            {
                Clear(context);
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Each child is deleted and unlinked before the list is emptied.
        /// ObservableCollection.Clear then raises a single Reset event rather than one Remove per
        /// child. The caller must submit existingContext.
        /// </summary>
        public void Clear(DBContext existingContext)
        {
            foreach (var child in _items)
            {
                DeleteDBObject(child, existingContext);
                child.SetParent(default(TParent));
            }
            _items.Clear();
        }

        public bool Contains(TChild item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(TChild[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Opens its own context and submits only when the item was found. For a non-member the
        /// context is disposed without writing anything.
        /// </summary>
        public bool Remove(TChild item)
        {
            using (var context = DB.CreateContext())
            {
                if(Remove(item, context))
                {
                    context.SubmitChanges();
                    return true;
                }
            }

            return false;
        }

        public bool Remove(TChild item, DBContext existingContext)
        {

            // The in-memory removal comes first, so DeleteDBObject runs only for items that were
            // actually in the list.
            if (_items.Remove(item))
            {
                item.SetParent(default(TParent));
                DeleteDBObject(item, existingContext);
                return true;
            }

            return false;
        }

        public IEnumerator<TChild> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;
    }

    /// <summary>
    /// Keeps objects already loaded from the database in _list and fills the cache on demand.
    /// TObjectType needs a parameterless constructor so a new object can be built and filled from a
    /// row. Every object added is subscribed to OnSave, so saving it writes through this
    /// collection.
    /// </summary>
    public abstract class DBCollectionBase<TObjectType, TDbIDType, TDBType> : System.Collections.IEnumerable where TObjectType : class, ICollectionObject<TDbIDType, TDBType>, new() where TDbIDType : System.IComparable where TDBType : new()
    {
        protected List<ICollectionObject<TDbIDType, TDBType>> _list = new List<ICollectionObject<TDbIDType, TDBType>>();

        protected DBCollectionBase()
        {
        }

        protected abstract TDBType GetDBObject(DBContext context, TDbIDType id);

        /// <summary>
        /// Linear scan that returns the first cached item whose DBId compares equal, or null. Each
        /// lookup costs time in proportion to the number of cached objects.
        /// </summary>
        private ICollectionObject<TDbIDType, TDBType> FindObject(TDbIDType DBId)
        {
            foreach (ICollectionObject<TDbIDType, TDBType> item in _list)
            {
                if (item.DBId.CompareTo(DBId) == 0)
                    return item;
            }

            return null;
        }

        protected abstract void AddDBObject(DBContext context, TDBType dbObj);

        protected abstract void DeleteDBObject(DBContext context, TDBType dbObj);

        protected abstract TDbIDType[] GetAllObjectIDs(DBContext context);

        /// <summary>
        /// Looks in the cache first, then tries the database. A loaded object is added to the cache
        /// and subscribed to OnSave, so a second lookup for the same ID is served from memory. An
        /// ID found in neither place throws KeyNotFoundException.
        /// </summary>
        public TObjectType this[TDbIDType DBId]
        {
            get
            {
                ICollectionObject<TDbIDType, TDBType> obj = FindObject(DBId);

                if (obj != null)
                {
                    return obj as TObjectType;
                }

                //Try and load object from DB
                obj = LoadDBObject(DBId);

                if (obj != null)
                {
                    Add(obj);
                    return obj as TObjectType;
                }

                //if I can't load this it is an error - calling code should use this[index].DBId = null test instead
                throw new KeyNotFoundException();
            }
        }

        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        /// <summary>
        /// The row is read and passed to LoadFromDB while the context is still open, so LoadFromDB
        /// can follow associations on that context. When the row is missing it returns null and
        /// leaves the cache alone.
        /// </summary>
        protected ICollectionObject<TDbIDType, TDBType> LoadDBObject(TDbIDType dbID)
        {
            using (DBContext context = DB.CreateContext())
            {
                TDBType obj = GetDBObject(context, dbID);

                if (obj != null)
                {
                    ICollectionObject<TDbIDType, TDBType> item = new TObjectType();
                    item.LoadFromDB(context, obj);
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// No duplicate check is made here; the indexer and Reload call FindObject before adding.
        /// </summary>
        public void Add(ICollectionObject<TDbIDType, TDBType> item)
        {
            item.OnSave += CollectionObject_OnSave;
            _list.Add(item);
        }

        /// <summary>
        /// A context passed in by the sender is used and left open for its owner. Otherwise a
        /// context is created here and disposed once the save is done.
        /// </summary>
        private void CollectionObject_OnSave(object sender, DBContext existingContext)
        {
            DBContext context = existingContext;
            if(context == null)
            {
                context = DB.CreateContext();
            }

            SaveObjectToDB(context, sender as TObjectType);

            if(existingContext == null)
            {
                context.Dispose();
            }
        }

        /// <summary>
        /// Works as an upsert: an existing row is updated in place. A missing row, such as one for
        /// an object never saved before, becomes a new TDBType registered through AddDBObject
        /// before SaveToDB fills it.
        /// </summary>
        private void SaveObjectToDB(DBContext context, ICollectionObject<TDbIDType,TDBType> objToSave)
        {
            TDBType dbObject = GetDBObject(context, objToSave.DBId);

            if (dbObject == null)
            {
                dbObject = new TDBType();
                AddDBObject(context, dbObject);
            }

            objToSave.SaveToDB(context, dbObject);
        }

        /// <summary>
        /// Refreshes every object whose ID the database returns, reusing the cached instance when
        /// there is one and creating and subscribing a new one otherwise. Cached objects whose IDs
        /// are no longer returned stay in the list unchanged.
        /// </summary>
        public void Reload()
        {
            using (DBContext context = DB.CreateContext())
            {
                foreach (var id in GetAllObjectIDs(context))
                {
                    ICollectionObject<TDbIDType, TDBType> item = null;
                    item = FindObject(id);

                    if (item == null)
                    {
                        item = new TObjectType();
                        Add(item);
                    }

                    item.LoadFromDB(context, GetDBObject(context, id));
                }
            }
        }

        /// <summary>
        /// Asks the database, not the cache, and opens a context on every call. An object that is
        /// cached but never saved gives false.
        /// </summary>
        public bool Contains(ICollectionObject<TDbIDType, TDBType> item)
        {
            using (DBContext context = DB.CreateContext())
            {
                return (GetDBObject(context, item.DBId) != null);
            }
        }

        public bool Contains(TDbIDType dbId)
        {
            using (DBContext context = DB.CreateContext())
            {
                return (GetDBObject(context, dbId) != null);
            }
        }

        /// <summary>
        /// Deletes and submits the row if it exists, then always unsubscribes the item and drops it
        /// from the cache. The result reports only whether it was in the cache.
        /// </summary>
        public bool Delete(ICollectionObject<TDbIDType, TDBType> item)
        {
            using (DBContext context = DB.CreateContext())
            {
                TDBType dbObj = GetDBObject(context, item.DBId);
                if (dbObj != null)
                {
                    DeleteDBObject(context, dbObj);
                    context.SubmitChanges();
                }
            }

            item.OnSave -= CollectionObject_OnSave;

            return _list.Remove(item);
        }

        public IEnumerator<ICollectionObject<TDbIDType, TDBType>> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }

    /// <summary>
    /// Row type for the Detectors table. The calibration ID columns are plain long values with no
    /// Association declared, so any join to the calibration tables is done by hand.
    /// </summary>
    [Table(Name = "Detectors")]
    public class DBDetector
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 DetectorID { get; private set; }

        [Column(DbType = "nvarchar(50)")]
        public string Serial { get; set; }

        /// <summary>
        /// Should have been unsigned, but linq to sql doesn't support it.
        /// </summary>
        [Column(DbType = "bigint", CanBeNull = false)]
        public UInt32 DeviceHash { get; set; }

        [Column(CanBeNull = false)]
        public int DetectorType { get; set; }

        [Column(CanBeNull = false)]
        public int VendorID { get; set; }

        [Column(CanBeNull = false)]
        public int LLD { get; set; }

        [Column(CanBeNull = false)]
        public int SoftwareCutOff { get; set; }

        [Column(CanBeNull = false)]
        public int Gain { get; set; }

        [Column(CanBeNull = false)]
        public int DiffGain { get; set; }

        [Column(CanBeNull = false)]
        public int HighVoltage { get; set; }

        [Column(CanBeNull = false, DbType = "DATETIME2")]
        public DateTime LastConnected { get; set; }

        [Column(CanBeNull = false)]
        public int Polarity { get; set; }

        [Column(CanBeNull = false)]
        public long CalibrationID { get; set; }

        [Column(CanBeNull = false)]
        public long ResolutionCalibrationID { get; set; }

        [Column(CanBeNull = false)]
        public long EfficiencyCalibrationID { get; set; }

        [Column(CanBeNull = true, DbType = "DATETIME2")]
        public DateTime LastCalibrated { get; set; }

        [Column(CanBeNull = false)]
        public double EventDeadTime { get; set; }

        [Column(CanBeNull = false)]
        public int Flags { get; set; }
    }

    /// <summary>
    /// One channel-to-energy pair. It belongs to a calibration only through its CalibrationID
    /// value, since no Association links them.
    /// </summary>
    [Table(Name="CalibrationPoints")]
    public class DBCalibrationPoint
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public Int64 PointID { get; private set; }

        [Column(CanBeNull = false)]
        public long CalibrationID { get; set; }

        [Column(CanBeNull = false)]
        public double Channel { get; set; }

        [Column(CanBeNull = false)]
        public double Energy { get; set; }
    }

    /// <summary>
    /// Header row for an energy calibration. The key is generated by the database, and its points
    /// carry that value in their own CalibrationID.
    /// </summary>
    [Table(Name = "Calibrations")]
    public class DBCalibration
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public Int64 CalibrationID { get; private set; }

        [Column(CanBeNull = false, DbType = "nvarchar(50)")]
        public string Hash { get; set; }

        [Column(CanBeNull = false)]
        public int FitOrder { get; set; }        
    }

    /// <summary>
    /// One energy, efficiency and error triple, tied to an efficiency calibration only through its
    /// CalibrationID value.
    /// </summary>
    [Table(Name="EfficiencyCalibrationPoints")]
    public class DBEfficiencyCalibrationPoint
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public Int64 PointID { get; private set; }

        [Column(CanBeNull = false)]
        public long CalibrationID { get; set; }

        [Column(CanBeNull = false)]
        public double Energy { get; set; }

        [Column(CanBeNull = false)]
        public double Efficiency { get; set; }

        [Column(CanBeNull = false)]
        public double EfficiencyError { get; set; }
    }

    /// <summary>
    /// Header row for an efficiency calibration. Unlike the analysis configs, DisplayName here is a
    /// required column.
    /// </summary>
    [Table(Name = "EfficiencyCalibrations")]
    public class DBEfficiencyCalibration
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public Int64 CalibrationID { get; private set; }

        [Column(CanBeNull = false, DbType = "nvarchar(50)")]
        public string Hash { get; set; }

        [Column(CanBeNull = false)]
        public double PeakROIWidthFactor { get; set; }

        [Column(CanBeNull = false)]
        public int CurveEquation { get; set; }

        [Column(CanBeNull = false, DbType = "nvarchar(200)")]
        public string DisplayName { get; set; }

        [Column(CanBeNull = false)]
        public int OrderOfFit { get; set; }

        [Column(CanBeNull = false)]
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Row type for the EnergyLines table. The Guid key is not database-generated, so EnergyLineID
    /// must be assigned before insert. The two EntitySet fields are created inline, so the
    /// collection properties are never null on a new instance.
    /// </summary>
    [Table(Name = "EnergyLines")]
    public class DBEnergyLine 
    {
        private EntityRef<DBRadiationSource> _radiationSource;
        
        private EntitySet<DBRadiationSourceEfficiency> _efficiencys = new EntitySet<DBRadiationSourceEfficiency>();
        
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid EnergyLineID { get; set; }

        [Column(CanBeNull = false)]
        public Guid RadiationSourceID { get; set; }

        [Column(CanBeNull = false)]
        public double Energy { get; set; }

        [Column(CanBeNull = false)]
        public double Intensity { get; set; }

        [Column(CanBeNull = false)]
        public double RelativeIntensity { get; set; }

        [Column(CanBeNull = false)]
        public double Background { get; set; }

        [Column(CanBeNull = false)]
        public double RoiBegin { get; set; }

        [Column(CanBeNull = false)]
        public double RoiEnd { get; set; }

        [Column(CanBeNull = false)]
        public bool IsCustom { get; set; }
       
        /// <summary>
        /// Many-to-one link through RadiationSourceID; reads and writes go through the
        /// _radiationSource EntityRef named in the attribute.
        /// </summary>
        [Association(IsForeignKey = true, Storage = "_radiationSource", ThisKey = "RadiationSourceID", OtherKey = "RadiationSourceID")]
        public DBRadiationSource RadiationSource
        {
            get
            {
                return _radiationSource.Entity;
            }
            set
            {
                _radiationSource.Entity = value;
            }
        }

        [Association(Storage = "_efficiencys", OtherKey = "EnergyLineID", ThisKey = "EnergyLineID")]
        public ICollection<DBRadiationSourceEfficiency> Efficiencys
        {
            get
            {
                return _efficiencys;
            }
            set
            {
                // EntitySet.Assign replaces the whole contents of the set with the given items
                // rather than replacing the set object.
                _efficiencys.Assign(value);
            }
        }

        private EntitySet<DBRadiationSourceCalibrationEfficiency> _calibrationEfficiencys = new EntitySet<DBRadiationSourceCalibrationEfficiency>();

        /// <summary>
        /// One-to-many link to rows whose EnergyLineID matches this line's key, stored in
        /// _calibrationEfficiencys.
        /// </summary>
        [Association(Storage = "_calibrationEfficiencys", OtherKey = "EnergyLineID", ThisKey = "EnergyLineID")]
        public ICollection<DBRadiationSourceCalibrationEfficiency> CalibrationEfficiencys
        {
            get
            {
                return _calibrationEfficiencys;
            }
            set
            {
                _calibrationEfficiencys.Assign(value);
            }
        }
    }

    /// <summary>
    /// Per-line display settings within a configuration, keyed by a generated ID and pointing at an
    /// energy line by its Guid.
    /// </summary>
    [Table(Name = "EnergyLineConfigs")]
    public class DBEnergyLineConfig
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 EnergyLineConfigID { get; private set; }

        [Column(CanBeNull = false)]
        public Int64 RadiationSourceConfigID { get; set; }

        [Column(CanBeNull = false)]
        public Guid EnergyLineID { get; set; }

        [Column(DbType = "nvarchar(200)")]
        public string UserText { get; set; }

        [Column(CanBeNull = false)]
        public bool IsTicked { get; set; }

        [Column(CanBeNull = false)]
        public bool HideText { get; set; }

        [Column(CanBeNull = false)]
        public bool HideROI { get; set; }
    }

    /// <summary>
    /// Stores a typed binary blob. Unlike most keys here, DBId has a public setter although the
    /// database still generates it on insert.
    /// </summary>
    [Table(Name = "Files")]
    public class DBFile
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public Int64 DBId { get; set; }

        [Column(DbType = "nvarchar(50)")]
        public string FileType { get; set; }

        [Column(DbType = "varbinary(MAX)")]
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// This class represents a filter that defines which measurements we want to load from the DB.
    /// </summary>
    public class DBFilter
    {
        /// <summary>
        /// Plain criteria holder with no Table or Column attributes, so LINQ to SQL never maps it
        /// to a table.
        /// </summary>
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public bool ModifiedDate{ get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public int DetectorType { get; set; }
        public string Notes { get; set; }
        public string CaptureDeviceType { get; set; }
        public string CaptureDeviceSerial { get; set; }
    }

    /// <summary>
    /// Unmapped result holder with no Table or Column attributes; its values are filled in by
    /// whatever code builds it.
    /// </summary>
    public class DBFilterResult
    {
        public Int64 MeasurementID { get; set; }
        public Int64 DetectorID { get; set; }
        public string DetectorSerial { get; set; }
        public int DetectorType { get; set; }
        public string CaptureDeviceType { get; set; }
        public string CaptureDeviceSerial { get; set; }
        public string Name { get; set; }
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
        public DateTime AcquisitionDate { get; set; }
        public string Notes { get; set; }
        public double RealTime { get; set; }
        public double LiveTime { get; set; }
        public string Location { get; set; }
    }

    /// <summary>
    /// Row type for the FluenceData table. Counts are kept as comma-separated text in Data, decoded
    /// and encoded by the properties below.
    /// </summary>
    [Table(Name ="FluenceData")]
    public class DBFluenceData
    {
        [Column(IsPrimaryKey = true , IsDbGenerated = true)]
        public Int64 DBId { get; private set; }
        
        /// <summary>
        /// This is a comma separated list containing the number of bins and the counts per bin.
        /// We don't have arrays as native datatype for DBs. It's not very efficient, but not called often so should be ok.
        /// </summary>
        [Column(CanBeNull = false, DbType = "varchar(max)")]
        public string Data { get; set; }

        [Column(CanBeNull = false)]
        public double CalIntercept { get; set; }

        [Column(CanBeNull = false)]
        public double CalGradient { get; set; }

        /// <summary>
        /// Reads only the text before the first comma, or the whole string when there is no comma.
        /// For Data "3,10,20,30" it gives 3. Empty or null Data, or a first field that does not
        /// parse, gives 0.
        /// </summary>
        public Int32 NumBins
        {
            get
            {
                if (!String.IsNullOrEmpty(Data))
                {
                    int dataPoints = 0;
                    int commaIndex = Data.IndexOf(',');
                    int.TryParse(commaIndex < 0 ? Data : Data.Substring(0, commaIndex), out dataPoints);
                    return dataPoints;
                }

                return 0;
            }
        }

        /// <summary>
        /// Decodes the first field as the bin count and then reads that many following fields. For
        /// "3,10,20,30" the result is [10, 20, 30]. Null Data, or fewer fields than the count,
        /// makes this throw.
        /// </summary>
        public Int64[] Counts
        {
            get
            {
                string[] splits = Data.Split(',');
                int numBins = int.Parse(splits[0]);
                Int64[] counts = new Int64[numBins];

                for (int i = 1; i <= numBins; i++)
                {
                    counts[i - 1] = Int64.Parse(splits[i]);
                }

                return counts;
            }
            // Writes the length and then each count. For [10, 20] the text is "2,10,20". Each
            // count is cast to Int32 first, so in the default unchecked context a value above
            // 2147483647 is written wrapped.
            set
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(value.Length); //Stored with how many bins first
                foreach (Int64 count in value)
                {
                    Int32 val = (Int32)count;
                    builder.AppendFormat(",{0}", val);
                }

                this.Data = builder.ToString();
            }
        }


    }

    /// <summary>
    /// Name-value settings table; Name is the primary key, so there is at most one row per name.
    /// </summary>
    [Table(Name = "GlobalSettings")]
    public class DBGlobalSetting
    {
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public string Name { get; set; }

        [Column]
        public string Value { get; set; }
    }

    /// <summary>
    /// Row type for the CaptureDevices table, with a factory for a placeholder device when none is
    /// known.
    /// </summary>
    [Table(Name="CaptureDevices")]
    public class DBCaptureDevice
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 DBId { get; private set; }

        [Column(DbType = "nvarchar(200)")]
        public string Type { get; set; }

        [Column(DbType = "nvarchar(200)")]
        public string HardwareSerial { get; set; }

        [Column(DbType = "nvarchar(50)")]
        public string CaptureSerial { get; set; }

        /// <summary>
        /// A static field that is not readonly, so any code can change the marker that
        /// CreateUnknownDevice writes afterwards.
        /// </summary>
        public static string UNKNOWN_SERIAL_ID = "[Unknown]";

        /// <summary>
        /// Returns a new, unsaved row with both serials set to UNKNOWN_SERIAL_ID. DBId stays 0
        /// until the row is inserted.
        /// </summary>
        public static DBCaptureDevice CreateUnknownDevice()
        {
            return new DBCaptureDevice()
            {
                HardwareSerial = DBCaptureDevice.UNKNOWN_SERIAL_ID,
                CaptureSerial = DBCaptureDevice.UNKNOWN_SERIAL_ID,
                Type = "Unknown"
            };
        }
    }

    /// <summary>
    /// Link row that pairs a parent measurement ID with a child measurement ID. Each pair is its
    /// own row with a generated ID.
    /// </summary>
    [Table(Name = "MeasurementAggregates")]
    public class DBMeasurementAggregate
    {
        [Column(IsDbGenerated = true, IsPrimaryKey = true)]
        public Int64 ID { get; set; }

        [Column]
        public Int64 ParentMeasurementID { get; set; }

        [Column]
        public Int64 ChildMeasurementID { get; set; }
    }

}
