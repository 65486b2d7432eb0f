/*
 * Wraps a local SQL database in a LINQ to SQL DataContext and gives the program typed tables,
 * lookups, string-keyed settings and deletes that also remove dependent rows. Most lookups build a
 * query, test Count, then take First, and return null, -1 or Guid.Empty when nothing matches.
 * Deletes are either queued with DeleteAllOnSubmit and sent by SubmitChanges, or run as SQL
 * through ExecuteCommand, which skips the change tracker. Some delete helpers submit at once and
 * others only queue, so cascades such as DeleteMeasurement and DeleteDetector send their queued
 * work at several points, not in one batch. Settings are stored as strings in GlobalSettings, and
 * typed wrappers parse and format them, falling back to defaults.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.IO;
using System.Linq;
using SpectDB.DBUpdater;

namespace SpectDB
{
    /// <summary>
    /// A LINQ to SQL context over the local database. Each public Table field maps one table, and
    /// the helper methods perform lookups, settings and cascading deletes.
    /// </summary>
    [Database]
    public partial class DBContext : DataContext
    {
        /// <summary>
        /// Read by GetDatabaseVersion and written by CreateDBVersionProperties. The value is kept
        /// as a decimal string in GlobalSettings.
        /// </summary>
        internal const string DB_VERSION_KEY = "DbVersion";         // stores the app database version number
        /// <summary>
        /// GetRadiationSourceDBVersion parses the value under this key as an int and reads a
        /// missing or empty value as 0.
        /// </summary>
        public const string RADIATION_SOURCE_VERSION_KEY = "RadiationSourceDBVersion"; // stores the seed radiation source database version number

        /// <summary>
        /// Name and Value rows behind GetGlobalSetting and SetGlobalSetting and every typed MIDA
        /// setting below. Lookups by Name use the first matching row.
        /// </summary>
        public Table<DBGlobalSetting> GlobalSettings;

        /// <summary>
        /// Measurements are found by MeasurementID or import path. DeleteMeasurement and the
        /// Is...Used checks count rows here to decide whether shared calibrations, configs, fluence
        /// data and capture devices can be removed.
        /// </summary>
        public Table<DBMeasurement> Measurements;
        /// <summary>
        /// Each row links a parent measurement to a child measurement through ParentMeasurementID
        /// and ChildMeasurementID. GetChildMeasurements reads the child side, and
        /// ReassignAggregateChild rewrites it.
        /// </summary>
        public Table<DBMeasurementAggregate> MeasurementAggregates;
        public Table<DBNeutronSummary> NeutronSummary;
        /// <summary>
        /// Neutron measurements are counted next to Measurements when deciding whether a capture
        /// device is still in use.
        /// </summary>
        public Table<DBNeutronMeasurement> NeutronMeasurements;

        /// <summary>
        /// Several rows can share a DetectorID. GetDetector chooses among them by LastConnected,
        /// and GetDetectorID finds the ID by Serial.
        /// </summary>
        public Table<DBDetector> Detectors;
        /// <summary>
        /// Calibrations can be shared by detectors and measurements through CalibrationID.
        /// IsCalibrationUsed checks both tables before a calibration is deleted.
        /// </summary>
        public Table<DBCalibration> Calibrations;
        public Table<DBCalibrationPoint> CalibrationPoints;
        public Table<DBResolutionCalibration> ResolutionCalibrations;
        public Table<DBResolutionCalibrationPoint> ResolutionCalibrationPoints;
        /// <summary>
        /// Efficiency calibrations and their points are both keyed by a column named CalibrationID.
        /// The efficiency methods below filter on that column.
        /// </summary>
        public Table<DBEfficiencyCalibration> EfficiencyCalibrations;
        public Table<DBEfficiencyCalibrationPoint> EfficiencyCalibrationPoints;
        /// <summary>
        /// Capture devices are keyed by DBId and can be referenced by both spectrum and neutron
        /// measurements.
        /// </summary>
        public Table<DBCaptureDevice> CaptureDevices;

        /// <summary>
        /// Categories are keyed by a Guid and can also be found by Name or by AnsiCategory.
        /// </summary>
        public Table<DBRadiationSourceCategory> RadiationSourceCategorys;
        /// <summary>
        /// Radiation sources are keyed by a Guid. Energy lines, configs, efficiencies and category
        /// links refer to that key.
        /// </summary>
        public Table<DBRadiationSource> RadiationSources;
        public Table<DBRadiationSourceEfficiency> RadiationSourceEfficiencys;
        public Table<DBRadiationSourceCalibrationEfficiency> RadiationSourceCalibrationEfficiencys;
        /// <summary>
        /// Each energy line belongs to a source through RadiationSourceID. Its Guid key is
        /// referenced by the config, efficiency, MIDA and activity result tables that
        /// DeleteEnergyLine clears.
        /// </summary>
        public Table<DBEnergyLine> EnergyLines;

        /// <summary>
        /// Each config carries a Hash, which the ForHash lookup uses to find an existing row, and
        /// an IsFavourite flag that keeps the config when its last measurement is deleted.
        /// </summary>
        public Table<DBAnalysisConfig> AnalysisConfigs;
        public Table<DBRadiationSourceConfig> RadiationSourceConfigs;
        public Table<DBEnergyLineConfig> EnergyLineConfigs;

        public Table<DBActivityAnalysisConfig> ActivityAnalysisConfigs;
        public Table<DBRadiationSourceActivityConfig> RadiationSourceActivityConfigs;

        /// <summary>
        /// Links sources to categories many to many. CreateKeyConstraints makes both of its foreign
        /// keys cascade.
        /// </summary>
        public Table<DBRadiationSourceToCategoryLink> RadiationSourceToCategoryLinks;

        /// <summary>
        /// Binary blobs addressed by DBId. Measurement image fields point here and use -1 for no
        /// file.
        /// </summary>
        public Table<DBFile> Files;

        public Table<DBRNIDResult> RNIDResults;
        public Table<DBRaymonActivityResult> RaymonActivityResults;
        public Table<DBFluenceData> FluenceData;

        public Table<DBRateMonitorInterval> RateMonitorIntervals;
        public Table<DBRateMonitor> RateMonitors;

        /// <summary>
        /// MIDA rows are keyed by DBId and can also be looked up by EnergyLineID.
        /// </summary>
        public Table<DBRadiationSourceMIDA> RadiationSourceMIDA;

        public Table<DBMIDAReportColourCode> MIDAColourCodes;

        /// <summary>
        /// Names of the GlobalSettings rows that the MIDA getters and setters near the end of the
        /// class read and write.
        /// </summary>
        private const string MIDACorrectionFactorKey = "MIDAReportCorrectionFactor";
        private const string MIDANotesKey = "MIDAReportNotes";
        private const string MIDADisplayUnitsKey = "MIDAReportDisplayUnits";
        private const string MIDADefaultPowerStationNameKey = "MIDADefaultPowerStationName";
        private const string MIDAAdultSBRKey = "MIDAAdultSBR";
        private const string MIDAChildSBRKey = "MIDAChildSBR";
        private const string MIDAInfantSBRKey = "MIDAInfantSBR";
        private const string MIDAEvacuationERLLowerKey = "MIDAEvacuationERLLower";
        private const string MIDAEvacuationERLUpperKey = "MIDAEvacuationERLUpper";
        private const string MIDAShelteringERLLowerKey = "MIDAShelteringERLLower";
        private const string MIDAShelteringERLUpperKey = "MIDAShelteringERLUpper";
        private const string MIDAIodineERLLowerKey = "MIDAIodineERLLower";
        private const string MIDAIodineERLUpperKey = "MIDAIodineERLUpper";

        /// <summary>
        /// Returned by the matching SBR getters when the stored setting is missing, blank or not a
        /// number in invariant format.
        /// </summary>
        private const double DefaultAdultSBR = 0.54;
        private const double DefaultChildSBR = 0.38;
        private const double DefaultInfantSBR = 0.22;

        /// <summary>
        /// Set only by the constructor. ValidateVersion compares the stored version against it.
        /// </summary>
        public int SupportedDBVersion { get; private set; }

        /// <summary>
        /// Index 0 is the lower limit and index 1 the upper one, read by the matching Lower and
        /// Upper getters. For example, the default evacuation range is 0.03 to 0.30.
        /// </summary>
        private readonly double[] DefaultEvacuationERL = new double[] { 0.03, 0.30 };
        /// <summary>
        /// Sheltering defaults. Index 0 holds the lower limit, 0.003, and index 1 the upper limit,
        /// 0.03.
        /// </summary>
        private readonly double[] DefaultShelteringERL = new double[] { 0.003, 0.03 };
        /// <summary>
        /// Iodine tablet defaults use the same pair as evacuation: 0.03 lower and 0.30 upper.
        /// </summary>
        private readonly double[] DefaultIodineERL = new double[] { 0.03, 0.30 };

        /// <summary>
        /// The supported version is fixed when the context is created. ValidateVersion compares the
        /// stored version against it.
        /// </summary>
        internal DBContext(string connection, int supportedDBVersion) : base(new SqlLocalDb.LocalDbConnection(connection))
        {
            // The connection string reaches DataContext wrapped in SqlLocalDb.LocalDbConnection.
            // This line only records the version number.
            this.SupportedDBVersion = supportedDBVersion;
        }

        /// <summary>
        /// Returns the global setting for the given key
        /// </summary>
        /// <param name="key"></param>
        public string GetGlobalSetting(string key)
        {
            // The query runs twice, once for Count and once for First. When names repeat, the
            // first row the database returns wins. A missing key gives null, which callers treat
            // as not set.
            var q = from x in this.GlobalSettings
                    where x.Name == key
                    select x.Value;
            if (q.Count() != 0)
            {
                return q.First();
            }
            return null;
        }

        /// <summary>
        /// Upserts and submits at once, so any other pending changes in the context are submitted
        /// too.
        /// </summary>
        public void SetGlobalSetting(string key, string value)
        {
            // Only the first row with this name is updated. Any other rows with the same name keep
            // their old value.
            var q = from x in this.GlobalSettings
                    where x.Name == key
                    select x;
            if (q.Count() != 0)
            {
                // update existing item
                q.First().Value = value;
                // Submitting here also writes any other change pending in the context.
                this.SubmitChanges();
            }
            else
            {
                // insert
                var t = new DBGlobalSetting() { Name = key, Value = value };
                // InsertOnSubmit only queues the row. The SubmitChanges on the next line writes it
                // together with anything else pending.
                this.GlobalSettings.InsertOnSubmit(t);
                this.SubmitChanges();
            }
        }

        /// <summary>
        /// 0 means no version is recorded. A value that is not a number throws from int.Parse.
        /// </summary>
        public int GetRadiationSourceDBVersion()
        {
            string s = GetGlobalSetting(RADIATION_SOURCE_VERSION_KEY);
            if (string.IsNullOrEmpty(s))
            {
                return 0;
            }
            else
            {
                // For example, a stored "3" returns 3. The string is parsed with the current
                // culture.
                return int.Parse(s);
            }
        }

        public DBEnergyLine GetEnergyLine(Guid energyLineID)
        {
            // The lookup is by the line's Guid. null means no line has it.
            var q = from x in this.EnergyLines
                    where x.EnergyLineID == energyLineID
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public IEnumerable<DBEnergyLine> GetEnergyLines(Guid radiationSourceID)
        {
            // Returned as an unexecuted query. It runs against the database each time the caller
            // enumerates it, so it needs this context to still be alive.
            return from e in EnergyLines
                   where e.RadiationSourceID == radiationSourceID
                   select e;
        }

        /// <summary>
        /// Removes every row that refers to the energy line, then the line itself, and submits at
        /// once.
        /// </summary>
        public void DeleteEnergyLine(Guid energyLineID)
        {
            // Each DeleteAllOnSubmit runs its Where query now to find the rows to queue. A table
            // with no rows for this line just queues nothing.
            EnergyLineConfigs.DeleteAllOnSubmit(EnergyLineConfigs.Where(x => x.EnergyLineID == energyLineID));
            RadiationSourceCalibrationEfficiencys.DeleteAllOnSubmit(RadiationSourceCalibrationEfficiencys.Where(x => x.EnergyLineID == energyLineID));
            RadiationSourceEfficiencys.DeleteAllOnSubmit(RadiationSourceEfficiencys.Where(x => x.EnergyLineID == energyLineID));
            RadiationSourceMIDA.DeleteAllOnSubmit(RadiationSourceMIDA.Where(x => x.EnergyLineID == energyLineID));
            RaymonActivityResults.DeleteAllOnSubmit(RaymonActivityResults.Where(x => x.EnergyLineID == energyLineID));
            // The line goes last so that the rows referring to it are queued before it.
            EnergyLines.DeleteAllOnSubmit(EnergyLines.Where(x => x.EnergyLineID == energyLineID));
            // Sends every queued delete, including any work the caller had queued before this
            // call.
            base.SubmitChanges();
        }

        public IEnumerable<DBRadiationSource> GetRadiationSources()
        {
            // AsEnumerable does not run the query. Rows are fetched when the result is enumerated.
            var q = from x in this.RadiationSources
                    select x;
            return q.AsEnumerable();
        }

        public DBRadiationSource GetRadiationSource(Guid radiationSourceID)
        {
            // null means no source has this Guid.
            var q = from x in this.RadiationSources
                    where x.RadiationSourceID == radiationSourceID
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Energy lines are deleted one by one through DeleteEnergyLine, which submits each time.
        /// The remaining deletes are only queued, so the caller must call SubmitChanges.
        /// </summary>
        public void DeleteRadiationSource(Guid radiationSourceID)
        {
            // ToArray fixes the list of lines before DeleteEnergyLine changes the table.
            foreach (DBEnergyLine eL in EnergyLines.Where(x => x.RadiationSourceID == radiationSourceID).ToArray())
            {
                // Each call submits, so earlier lines and their dependent rows are already gone
                // from the database when the next one is handled.
                DeleteEnergyLine(eL.EnergyLineID);
            }
            // Queued only. These rows stay pending until the caller submits.
            RadiationSourceActivityConfigs.DeleteAllOnSubmit(RadiationSourceActivityConfigs.Where(x => x.RadiationSourceID == radiationSourceID));
            RadiationSourceConfigs.DeleteAllOnSubmit(RadiationSourceConfigs.Where(x => x.RadiationSourceID == radiationSourceID));

            // This filter compares the category ID with the radiation source ID, so it removes a
            // category only when the two GUIDs are equal.
            RadiationSourceCategorys.DeleteAllOnSubmit(RadiationSourceCategorys.Where(x => x.RadiationSourceCategoryID == radiationSourceID));
            // The source row is queued last. When it is submitted, the cascading foreign keys from
            // CreateKeyConstraints remove its category links and efficiency rows in the database.
            RadiationSources.DeleteAllOnSubmit(RadiationSources.Where(x => x.RadiationSourceID == radiationSourceID));
        }


        /// <summary>
        /// Returns every category, fetched when the result is enumerated.
        /// </summary>
        public IEnumerable<DBRadiationSourceCategory> GetRadiationCategorys()
        {
            var q = from x in this.RadiationSourceCategorys
                    select x;
            return q.AsEnumerable();
        }

        public DBRadiationSourceToCategoryLink GetRadiationSourceCategoryLink(Guid categoryID, Guid radiationSourceID)
        {
            // Both filters must match, so the link is found only for this exact source and
            // category pair.
            var q = (from x in RadiationSourceToCategoryLinks
                     where x.RadiationSourceID == radiationSourceID
                     select x).Where(x => x.RadiationSourceCategoryID == categoryID);
            // A missing pair gives null, not an empty link.
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public void DeleteRadiationSourceCategoryLink(Guid categoryID, Guid radiationSourceID)
        {
            // The two Where calls narrow the delete to one source and category pair. If no link
            // exists, nothing is queued, but SubmitChanges still sends other pending changes.
            RadiationSourceToCategoryLinks.DeleteAllOnSubmit(
                RadiationSourceToCategoryLinks
                .Where(x => x.RadiationSourceID == radiationSourceID)
                .Where(x => x.RadiationSourceCategoryID == categoryID));
            this.SubmitChanges();
        }


        public IEnumerable<Guid> GetRadiationSourceCategorys(Guid radiationSourceID)
        {
            // Only the category Guids are selected. A source with no links yields an empty
            // sequence.
            var q = from x in RadiationSourceToCategoryLinks
                    where x.RadiationSourceID == radiationSourceID
                    select x.RadiationSourceCategoryID;
            return q.AsEnumerable();
        }

        public DBRadiationSourceCategory GetRadiationSourceCategory(Guid radiationSourceCategoryID)
        {
            // null means no category has this Guid.
            var q = from x in this.RadiationSourceCategorys
                    where x.RadiationSourceCategoryID == radiationSourceCategoryID
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public DBRadiationSourceCategory GetRadiationSourceCategory(string categoryName)
        {
            // The Name comparison runs in SQL, so case sensitivity follows the database collation.
            var q = from x in this.RadiationSourceCategorys
                    where x.Name == categoryName
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The input is lowercased before the match, so stored AnsiCategory values only match if
        /// they are lowercase too. Guid.Empty means no match was found. A null input throws.
        /// </summary>
        public Guid FindRadiationSourceCategory(string ansiCategory)
        {
            // ToLower with no arguments uses the current culture's casing rules.
            ansiCategory = ansiCategory.ToLower();
            var q = (from x in this.RadiationSourceCategorys
                     where x.AnsiCategory == ansiCategory
                     select x.RadiationSourceCategoryID);
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return Guid.Empty;
            }
        }

        public void DeleteRadiationSourceCategory(Guid radiationSourceCategoryID)
        {
            // Links from sources to this category are removed by the cascading foreign key on
            // RadiationSourceCategoryID that CreateKeyConstraints adds.
            var q = from x in this.RadiationSourceCategorys
                    where x.RadiationSourceCategoryID == radiationSourceCategoryID
                    select x;
                // Submits at once, even when the query matched nothing.
                RadiationSourceCategorys.DeleteAllOnSubmit(q);
                this.SubmitChanges();
        }

        public IEnumerable<DBRadiationSourceEfficiency> GetRadiationSourceEfficiencys(Guid radiationSourceID)
        {
            // Returned as an unexecuted query, so each enumeration reads the current rows.
            var q = from e in RadiationSourceEfficiencys
                    where e.RadiationSourceID == radiationSourceID
                    select e;
            return q;
        }

        public IEnumerable<DBRadiationSourceCalibrationEfficiency> GetCalibrationEfficiencys(Guid radiationSourceID)
        {
            // Like the efficiency query above, this runs only when enumerated.
            var q = from e in RadiationSourceCalibrationEfficiencys
                    where e.RadiationSourceID == radiationSourceID
                    select e;
            return q;
        }

        public DBRadiationSourceEfficiency GetRadiationSourceEfficiency(Guid radiationSourceID, int containerType)
        {
            // Both the source and the container type must match. With several matches, the first
            // row returned is used.
            var q = from x in RadiationSourceEfficiencys
                    where x.RadiationSourceID == radiationSourceID && x.ContainerType == containerType
                    select x;
            if (q.Count() != 0)
            {
                DBRadiationSourceEfficiency effic = q.First();
                return effic;
            }
            else
            {
                return null;
            }
        }

        public DBRadiationSourceEfficiency GetRadiationSourceEfficiency(long dbId)
        {
            // The lookup is by the row's own DBId, not by source.
            var q = from x in RadiationSourceEfficiencys
                     where x.DBId == dbId
                     select x;
            if (q.Count() != 0)
            {
                DBRadiationSourceEfficiency effic = q.First();
                return effic;
            }
            else
            {
                return null;
            }
        }

        public DBRadiationSourceCalibrationEfficiency GetCalibrationEfficiency(long dbId)
        {
            // null means no calibration efficiency row has this DBId.
            var q = from x in RadiationSourceCalibrationEfficiencys
                    where x.DBId == dbId
                    select x;
            if (q.Count() != 0)
            {
                DBRadiationSourceCalibrationEfficiency effic = q.First();
                return effic;
            }
            else
            {
                return null;
            }
        }

        public byte[] GetFile(long fileID)
        {
            // Only the Data column is selected, so the rest of the row is not loaded. null means
            // no file has this ID.
            var q = from x in this.Files
                    where x.DBId == fileID
                    select x.Data;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The row is inserted before its fields are set. DBId is read after SubmitChanges, once
        /// the database has assigned it.
        /// </summary>
        public long SaveFile(string fileType, byte[] fileData)
        {
            DBFile t = new DBFile();
            this.Files.InsertOnSubmit(t);
            t.FileType = fileType;
            t.Data = fileData;
            this.SubmitChanges();
            // For example, if the database gives the new row ID 12, the call returns 12, and that
            // number can be passed to GetFile or DeleteFile.
            return t.DBId;
        }
        
        /// <summary>
        /// The SQL runs immediately, outside the change tracker. Deleting an ID that does not exist
        /// does nothing.
        /// </summary>
        public void DeleteFile(long fileID)
        {
            // ExecuteCommand sends fileID as a parameter for {0} rather than pasting it into the
            // SQL text.
            ExecuteCommand("DELETE FROM Files WHERE DBId = {0}", fileID);
        }

        public IEnumerable<DBRateMonitor> GetRateMonitors(long detectorID)
        {
            // All monitors of one detector. DeleteDetector iterates this result to remove them.
            var q = from x in RateMonitors
                    where x.DetectorID == detectorID
                    select x;
            return q.AsEnumerable();
        }

        /// <summary>
        /// Deletes the rate monitor specified, and all its intervals too
        /// </summary>
        /// <param name="rateMonitorID"></param>
        public void DeleteRateMonitor(long rateMonitorID)
        {
            // The intervals are queued before the monitor rows that they refer to.
            DeleteRateMonitorIntervals(rateMonitorID);
            // Submitting here sends the queued intervals and the monitor together, along with any
            // other pending change.
            this.RateMonitors.DeleteAllOnSubmit(this.RateMonitors.Where(x => x.RateMonitorID == rateMonitorID));
            SubmitChanges();
        }

        public DBRateMonitor GetRateMonitor(long rateMonitorID)
        {
            // null means no monitor has this ID.
            var q = from x in RateMonitors
                    where x.RateMonitorID == rateMonitorID
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public DBRateMonitorInterval GetRateMonitorInterval(long rateMonitorIntervalID)
        {
            // Looks up a single interval by its own ID, not by its monitor.
            var q = from x in RateMonitorIntervals
                    where x.RateMonitorIntervalID == rateMonitorIntervalID
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public IEnumerable<DBRateMonitorInterval> GetRateMonitorResults(long rateMonitorID)
        {
            // Returns every interval row of the monitor, fetched when enumerated.
            var q = from x in RateMonitorIntervals
                    where x.RateMonitorID == rateMonitorID
                    select x;
            return q.AsEnumerable();
        }

        /// <summary>
        /// The delete is only queued. The caller must call SubmitChanges.
        /// </summary>
        public void DeleteRateMonitorIntervals(long rateMonitorID)
        {
            var q = from x in RateMonitorIntervals
                    where x.RateMonitorID == rateMonitorID
                    select x;
            // DeleteRateMonitor calls this and then submits. Other callers must submit themselves.
            this.RateMonitorIntervals.DeleteAllOnSubmit(q);
        }

        public DBRadiationSourceConfig GetRadiationSourceConfig(long DBId)
        {
            // The parameter named DBId is compared with RadiationSourceConfigID.
            var q = from x in RadiationSourceConfigs
                    where x.RadiationSourceConfigID == DBId
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public IEnumerable<DBRadiationSourceConfig> GetRadiationSourceConfigs(long analysisConfigID)
        {
            // The configs for one analysis config, fetched when enumerated.
            var q = from x in this.RadiationSourceConfigs
                    where x.AnalysisConfigID == analysisConfigID
                    select x;
            return q.AsEnumerable();
        }

        /// <summary>
        /// The delete is only queued. The caller must call SubmitChanges.
        /// </summary>
        public void DeleteRadiationSourceConfig(long DBId)
        {
            var q = from x in RadiationSourceConfigs
                    where x.RadiationSourceConfigID == DBId
                    select x;
            // Queued only. Energy line configs under this config are removed by the database
            // cascade once the delete is submitted.
            this.RadiationSourceConfigs.DeleteAllOnSubmit(q);
        }

        /// <summary>
        /// The delete is only queued. The caller must call SubmitChanges.
        /// </summary>
        public void DeleteEnergyLineConfig(long DBId)
        {
            var q = from x in EnergyLineConfigs
                    where x.EnergyLineConfigID == DBId
                    select x;
            // The parameter named DBId is compared with EnergyLineConfigID.
            this.EnergyLineConfigs.DeleteAllOnSubmit(q);
        }

        public DBEnergyLineConfig GetEnergyLineConfig(long DBId)
        {
            // null means no energy line config has this ID.
            var q = from x in EnergyLineConfigs
                    where x.EnergyLineConfigID == DBId
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }
        public IEnumerable<DBEnergyLineConfig> GetEnergyLineConfigs(long radiationSourceConfigID)
        {
            // The energy line configs under one radiation source config, fetched when enumerated.
            var q = from x in this.EnergyLineConfigs
                    where x.RadiationSourceConfigID == radiationSourceConfigID
                    select x;
            return q.AsEnumerable();
        }
        public DBAnalysisConfig GetAnalysisConfig(long analysisConfigId)
        {
            // null means no analysis config has this ID.
            var q = from x in AnalysisConfigs
                    where x.AnalysisConfigID == analysisConfigId
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// -1 means no config has this hash. The same convention is used by the other ForHash
        /// lookups.
        /// </summary>
        public long GetAnalysisConfigForHash(string hash)
        {
            // With several configs sharing a hash, the first returned is used.
            var q = from x in AnalysisConfigs
                    where x.Hash == hash
                    select x.AnalysisConfigID;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Rows linked by foreign keys with ON DELETE CASCADE, such as radiation source configs,
        /// are removed by the database.
        /// </summary>
        public void DeleteAnalysisConfig(long analysisConfigID)
        {
            // Submits at once. In the database the cascade removes the radiation source configs,
            // and through them their energy line configs.
            var q = from x in AnalysisConfigs
                    where x.AnalysisConfigID == analysisConfigID
                    select x;
            this.AnalysisConfigs.DeleteAllOnSubmit(q);
            base.SubmitChanges();
        }

        public IEnumerable<long> GetMeasurementsUsingConfig(long analysisConfigID)
        {
            // Only IDs are selected. DeleteMeasurement uses its own count on this column to decide
            // whether a config can go.
            var q = from x in Measurements
                    where x.AnalysisConfigID == analysisConfigID
                    select x.MeasurementID;
            return q.AsEnumerable();
        }

        public IEnumerable<DBAnalysisConfig> GetFavouriteAnalysisConfigs()
        {
            // The IsFavourite filter and the DisplayName ordering both run in SQL.
            var q = from x in AnalysisConfigs
                    where x.IsFavourite == true
                    orderby x.DisplayName
                    select x;
            return q.AsEnumerable();
        }

        public void ChangeConfigName(long configID, string newName)
        {
            var q = from x in AnalysisConfigs
                    where x.AnalysisConfigID == configID
                    select x;
            // An unknown ID is ignored, and nothing is submitted.
            if (q.Count() == 0)
            {
                return;
            }
            DBAnalysisConfig config = q.First();
            config.DisplayName = newName;
            // Writes the new name along with any other pending change.
            SubmitChanges();
        }

        public DBActivityAnalysisConfig GetActivityAnalysisConfig(long analysisConfigId)
        {
            // The parameter is compared with ActivityAnalysisConfigID.
            var q = from x in ActivityAnalysisConfigs
                    where x.ActivityAnalysisConfigID == analysisConfigId
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public void DeleteActivityAnalysisConfig(long activityConfigID)
        {
            var q = from x in ActivityAnalysisConfigs
                    where x.ActivityAnalysisConfigID == activityConfigID
                    select x;
            // Submits at once. Radiation source activity configs are removed by their cascading
            // foreign key.
            this.ActivityAnalysisConfigs.DeleteAllOnSubmit(q);
            base.SubmitChanges();
        }

        public long GetActivityAnalysisConfigForHash(string hash)
        {
            // -1 means no activity config has this hash.
            var q = from x in ActivityAnalysisConfigs
                    where x.Hash == hash
                    select x.ActivityAnalysisConfigID;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return -1;
            }
        }

        public IEnumerable<long> GetMeasurementsUsingActivityConfig(long activityConfigID)
        {
            // Returns the IDs of measurements that use the activity config.
            var q = from x in Measurements
                    where x.ActivityAnalysisConfigID == activityConfigID
                    select x.MeasurementID;
            return q.AsEnumerable();
        }

        public IEnumerable<DBActivityAnalysisConfig> GetFavouriteActivityAnalysisConfigs()
        {
            // Favourites are ordered by DisplayName in SQL.
            var q = from x in ActivityAnalysisConfigs
                    where x.IsFavourite == true
                    orderby x.DisplayName
                    select x;
            return q.AsEnumerable();
        }

        public void ChangeActivityConfigName(long configID, string newName)
        {
            var q = from x in ActivityAnalysisConfigs
                    where x.ActivityAnalysisConfigID == configID
                    select x;
            // An unknown ID is ignored, and nothing is submitted.
            if (q.Count() == 0)
            {
                return;
            }
            DBActivityAnalysisConfig config = q.First();
            config.DisplayName = newName;
            SubmitChanges();
        }

        public IEnumerable<DBRadiationSourceActivityConfig> GetRadiationSourceActivityConfigs(long activityAnalysisConfigID)
        {
            // Returned as an unexecuted query.
            var q = from x in RadiationSourceActivityConfigs
                    where x.ActivityAnalysisConfigID == activityAnalysisConfigID
                    select x;
            return q;
        }

        public DBRNIDResult GetRNIDResults(long measurementID)
        {
            // Despite the plural name, a single row is returned: the first match, or null.
            var q = from x in RNIDResults
                    where x.MeasurementID == measurementID
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public IEnumerable<DBRaymonActivityResult> GetRaymonActivityResults(long measurementID)
        {
            // All activity results for the measurement, fetched when enumerated.
            var q = from x in RaymonActivityResults
                    where x.MeasurementID == measurementID
                    select x;
            return q.AsEnumerable();
        }

        /// <summary>
        /// When several detector rows share the ID, the most recently connected one is returned.
        /// </summary>
        public DBDetector GetDetector(long DBId)
        {
            // Example: two rows with DetectorID 4, last connected at different times, give the one
            // connected later.
            var q = from x in Detectors
                    where x.DetectorID == DBId
                    orderby x.LastConnected descending
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// -1 is returned both for an empty or null serial and when no detector has that serial.
        /// </summary>
        public long GetDetectorID(string detectorSerial)
        {
            if (string.IsNullOrEmpty(detectorSerial))
            {
                return -1;
            }
            // With several rows sharing a serial, the first DetectorID returned is used.
            var q = from x in Detectors
                    where x.Serial == detectorSerial
                    select x.DetectorID;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return -1;
            }
        }

        public IEnumerable<string> GetDetectorSerials()
        {
            // The trailing Select(x => x) leaves values as they are. A serial stored on several
            // rows appears once per row.
            var q = (from x in Detectors
                        orderby x.Serial
                        select x.Serial).Select(x => x);
            return q.AsEnumerable();
        }

        public IEnumerable<DBDetector> GetDetectors()
        {
            // Returned as a query ordered by LastConnected, newest first.
            var q = (from x in Detectors
                        orderby x.LastConnected descending
                        select x);
            return q;
        }

        public bool IsDetectorUsed(long detectorID)
        {
            // The Count runs in SQL, so no measurement rows are loaded.
            return this.Measurements.Where(x => x.DetectorID == detectorID).Select(x => x.MeasurementID).Count() > 0;
        }

        /// <summary>
        /// Returns false and deletes nothing while any measurement uses the detector. It also
        /// returns false when no detector has this ID.
        /// </summary>
        public bool DeleteDetector(long detectorID)
        {
            // check if in use
            if (IsDetectorUsed(detectorID))
            {
                // Returning before anything is queued means a detector still referenced by a
                // measurement is never touched.
                return false;
            }
            // GetDetector picks the most recently connected row when several share the ID.
            DBDetector det = GetDetector(detectorID);
            if (det != null)
            {
                // The detector's main calibration is queued for deletion only when no other
                // detector or measurement shares it.
                if (!IsCalibrationUsed(det.CalibrationID, det.DetectorID, -1))
                {
                    // DeleteAllOnSubmit runs this query now and queues the matching calibration
                    // rows. They are sent by the first later SubmitChanges.
                    Calibrations.DeleteAllOnSubmit(Calibrations.Where(x => x.CalibrationID == det.CalibrationID));
                }
                // The detector is queued before the helpers below submit, so it leaves with their
                // first SubmitChanges.
                Detectors.DeleteOnSubmit(det);

                // delete calibration
                if (!IsResolutionCalibrationUsed(det.ResolutionCalibrationID, det.DetectorID, -1))
                {
                    // This helper submits at once, so the detector and calibration deletes queued
                    // above are sent along with it.
                    this.DeleteResolutionCalibration(det.ResolutionCalibrationID);
                }
                // DeleteEfficiencyCalibration removes the points, then the calibration, and
                // submits.
                if (!IsEfficiencyCalibrationUsed(det.EfficiencyCalibrationID, det.DetectorID, -1))
                {
                    DeleteEfficiencyCalibration(det.EfficiencyCalibrationID);
                }

                // delete rate monitors
                IEnumerable<DBRateMonitor> monitors = GetRateMonitors(detectorID);
                // Each DeleteRateMonitor submits, so the monitors and their intervals go one at a
                // time.
                foreach (DBRateMonitor monitor in monitors)
                {
                    this.DeleteRateMonitor(monitor.RateMonitorID);
                }

                // Sends whatever is still pending from the steps above.
                this.SubmitChanges();

                // true is returned only after the final submit has succeeded.
                return true;
            }
            return false;
        }

        public DBCalibration GetCalibration(long DBId)
        {
            // null means no calibration has this ID.
            var q = from x in Calibrations
                    where x.CalibrationID == DBId
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }
        public long GetCalibrationForHash(string hash)
        {
            // -1 means no calibration has this hash.
            var q = from x in Calibrations
                    where x.Hash == hash
                    select x.CalibrationID;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return -1;
            }
        }

        public IEnumerable<DBCalibrationPoint> GetCalibrationPoints(long calibrationID)
        {
            // Points come back sorted by Channel in SQL.
            var q = (from c in this.CalibrationPoints
                     where c.CalibrationID == calibrationID
                     orderby c.Channel
                        select c);
            return q.AsEnumerable();
        }

        public bool IsCalibrationUsed(long calibrationID, long ignoreDetector, long ignoreMeasurement)
        {
            // The ignore arguments leave out the caller's own detector or measurement, and callers
            // pass -1 when there is nothing to leave out. Example: a calibration held only by
            // detector 5, checked with ignoreDetector 5 and no measurements using it, returns
            // false.
            IEnumerable<long> q = (from x in Detectors
                                    where x.CalibrationID == calibrationID
                                    && x.DetectorID != ignoreDetector
                                    select x.DetectorID);
            IEnumerable<long> q2 = (from x in Measurements
                                    where x.MeasurementID != ignoreMeasurement
                                    && x.CalibrationID == calibrationID
                                    select x.MeasurementID);
            // Both counts run, and either one above zero marks the calibration as used.
            return q.Count() > 0 || q2.Count() > 0;
        }

        /// <summary>
        /// Calibration points are removed by the cascading foreign key, not here.
        /// </summary>
        public void DeleteCalibration(long calibrationID)
        {
            // Submits at once, together with any other pending change.
            Calibrations.DeleteAllOnSubmit(Calibrations.Where(x => x.CalibrationID == calibrationID));
            base.SubmitChanges();
        }

        public DBResolutionCalibration GetResolutionCalibration(long DBId)
        {
            // null means no resolution calibration has this ID.
            var q = from x in ResolutionCalibrations
                    where x.ResolutionCalibrationID == DBId
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }
        public long GetResolutionCalibrationForHash(string hash)
        {
            // -1 means no resolution calibration has this hash.
            var q = from x in ResolutionCalibrations
                    where x.Hash == hash
                    select x.ResolutionCalibrationID;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return -1;
            }
        }

        public bool IsResolutionCalibrationUsed(long calibrationID, long ignoreDetector, long ignoreMeasurement)
        {
            // Same rule as IsCalibrationUsed, applied to the resolution calibration columns.
            IEnumerable<long> q = (from x in Detectors
                                    where x.ResolutionCalibrationID == calibrationID
                                    && x.DetectorID != ignoreDetector
                                    select x.DetectorID);

            IEnumerable<long> q2 = (from x in Measurements
                                    where x.MeasurementID != ignoreMeasurement
                                    && x.ResolutionCalibrationID == calibrationID
                                    select x.MeasurementID);
            return q.Count() > 0 || q2.Count() > 0;
        }

        /// <summary>
        /// Resolution points are removed by the cascading foreign key, not here.
        /// </summary>
        public void DeleteResolutionCalibration(long resolutionCalibrationID)
        {
            // Submits at once, which also sends anything the caller queued earlier, as
            // DeleteDetector relies on.
            this.ResolutionCalibrations.DeleteAllOnSubmit(ResolutionCalibrations.Where(x => x.ResolutionCalibrationID == resolutionCalibrationID));
            this.SubmitChanges();
        }

        public IEnumerable<DBResolutionCalibrationPoint> GetResolutionCalibrationPoints(long resolutionCalibrationID)
        {
            // Points come back sorted by Energy in SQL.
            var q = (from c in this.ResolutionCalibrationPoints
                     where c.ResolutionCalibrationID == resolutionCalibrationID
                     orderby c.Energy
                     select c);
            return q.AsEnumerable();
        }

        public DBEfficiencyCalibration GetEfficiencyCalibration(long DBId)
        {
            // The lookup is by the CalibrationID column of the efficiency table.
            var q = from x in EfficiencyCalibrations
                    where x.CalibrationID == DBId
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }
        public long GetEfficiencyCalibrationForHash(string hash)
        {
            // -1 means no efficiency calibration has this hash.
            var q = from x in EfficiencyCalibrations
                    where x.Hash == hash
                    select x.CalibrationID;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// A calibration ID with no row is reported as unused, so callers skip deleting it.
        /// </summary>
        public bool IsEfficiencyCalibrationUsed(long calibrationID, long ignoreDetector, long ignoreMeasurement)
        {
            DBEfficiencyCalibration cal = GetEfficiencyCalibration(calibrationID);
            if (cal == null)
            {
                return false;
            }
            // The counts only run when the calibration row exists. The ignore arguments work as in
            // IsCalibrationUsed.
            IEnumerable<long> detsUsingCal = (from x in Detectors
                                                where x.EfficiencyCalibrationID == calibrationID
                                                && x.DetectorID != ignoreDetector
                                                select x.DetectorID);
            IEnumerable<long> measUsingCal = (from x in Measurements
                                                where x.MeasurementID != ignoreMeasurement
                                                && x.EfficiencyCalibrationID == calibrationID
                                                select x.MeasurementID);
            return (detsUsingCal.Count() > 0 || measUsingCal.Count() > 0);
        }

        /// <summary>
        /// Points are queued before their parent calibration.
        /// </summary>
        public void DeleteEfficiencyCalibration(long efficiencyCalibrationID)
        {
            EfficiencyCalibrationPoints.DeleteAllOnSubmit(EfficiencyCalibrationPoints.Where(x => x.CalibrationID == efficiencyCalibrationID));
            EfficiencyCalibrations.DeleteAllOnSubmit(EfficiencyCalibrations.Where(x => x.CalibrationID == efficiencyCalibrationID));
            // Submits at once, including whatever the caller had queued.
            this.SubmitChanges();
        }

        public IEnumerable<DBEfficiencyCalibrationPoint> GetEfficiencyCalibrationPoints(long efficiencyCalibrationID)
        {
            // Points come back sorted by Energy in SQL.
            var q = (from c in this.EfficiencyCalibrationPoints
                     where c.CalibrationID == efficiencyCalibrationID
                     orderby c.Energy
                     select c);
            return q.AsEnumerable();
        }

        public IEnumerable<long> GetFavouriteEfficiencyCalibrations()
        {
            // Only the IDs of favourite calibrations are returned, ordered by DisplayName.
            var q = from x in EfficiencyCalibrations
                    where x.IsFavourite == true
                    orderby x.DisplayName
                    select x.CalibrationID;
            return q.AsEnumerable();
        }

        public void DeleteCaptureDevice(long dbId)
        {
            // Submits at once, so DeleteMeasurement and DeleteNeutronMeasurement send their queued
            // deletes here too.
            CaptureDevices.DeleteAllOnSubmit(CaptureDevices.Where(x => x.DBId == dbId));
            this.SubmitChanges();
        }

        public IEnumerable<string> GetCaptureDeviceSerials()
        {
            // One entry per device row, ordered by serial.
            var q = (from x in CaptureDevices
                     orderby x.CaptureSerial
                     select x.CaptureSerial).Select(x => x);
            return q.AsEnumerable();
        }

        public IEnumerable<string> GetCaptureDeviceTypes()
        {
            var q = (from x in CaptureDevices
                     orderby x.Type
                     select x.Type).Select(x => x).Distinct();
            return q.AsEnumerable();
        }

        /// <summary>
        /// Update Database version date in the DB. Set this before updating database
        /// </summary>
        internal void CreateDBVersionProperties()
        {
            // This reads the version from DB, not from this context's SupportedDBVersion.
            this.SetGlobalSetting(DB_VERSION_KEY, DB.SupportedDBVersion.ToString());
        }

        /// <summary>
        /// Creates the foreign key constraints and indexes between the tables.
        /// </summary>
        internal void CreateKeyConstraints()
        {
            // Each statement runs at once. WITH CHECK makes the database check existing rows
            // against the new key, so rows pointing at a missing parent make that statement fail.
            ExecuteCommand("ALTER TABLE CalibrationPoints WITH CHECK ADD CONSTRAINT fk_calibrationPoints_Calibration FOREIGN KEY (CalibrationID) REFERENCES Calibrations (CalibrationID) ON DELETE CASCADE");
            // Both sides of the link table cascade, so deleting either a category or a source
            // removes its links.
            ExecuteCommand("ALTER TABLE RadiationSourceToCategoryLink WITH CHECK ADD CONSTRAINT fk_radiationSourceCategoryLinks_radiationSourceCategoryID FOREIGN KEY (RadiationSourceCategoryID) REFERENCES RadiationSourceCategorys (RadiationSourceCategoryID) ON DELETE CASCADE");
            ExecuteCommand("ALTER TABLE RadiationSourceToCategoryLink WITH CHECK ADD CONSTRAINT fk_radiationSourceCategoryLinks_radiationSourceID FOREIGN KEY (RadiationSourceID) REFERENCES RadiationSources (RadiationSourceID) ON DELETE CASCADE");
            // The index on the join column is created just before the foreign key on that same
            // column.
            ExecuteCommand("CREATE NONCLUSTERED INDEX ind_energyLineConfigs_RadiationSourceConfigID ON EnergyLineConfigs (RadiationSourceConfigID)");
            ExecuteCommand("ALTER TABLE EnergyLineConfigs WITH CHECK ADD CONSTRAINT fk_energyLineConfigs_RadiationSourceConfigID FOREIGN KEY (RadiationSourceConfigID) REFERENCES RadiationSourceConfigs (RadiationSourceConfigID) ON DELETE CASCADE");
            // Together with the constraint above, this chains the cascade: deleting an analysis
            // config removes its radiation source configs, and those remove their energy line
            // configs.
            ExecuteCommand("ALTER TABLE RadiationSourceConfigs WITH CHECK ADD CONSTRAINT fk_radiationSourceConfigs_AnalysisConfigID FOREIGN KEY (AnalysisConfigID) REFERENCES AnalysisConfigs (AnalysisConfigID) ON DELETE CASCADE");
            // Deleting an activity analysis config removes its radiation source activity configs
            // in the database.
            ExecuteCommand("ALTER TABLE RadiationSourceActivityConfigs WITH CHECK ADD CONSTRAINT fk_radiationSourceActivityConfigs_ActivityAnalysisConfigID FOREIGN KEY (ActivityAnalysisConfigID) REFERENCES ActivityAnalysisConfigs (ActivityAnalysisConfigID) ON DELETE CASCADE");
            // Deleting a radiation source removes its efficiency rows in the database as well.
            ExecuteCommand("ALTER TABLE RadiationSourceEfficiencys WITH CHECK ADD CONSTRAINT fk_radiationSourceEfficiencys_RadiationSourceID FOREIGN KEY (RadiationSourceID) REFERENCES RadiationSources (RadiationSourceID) ON DELETE CASCADE");
            // Gives resolution calibration points the same cascade on their parent that
            // calibration points have.
            ExecuteCommand("ALTER TABLE [ResolutionCalibrationPoints]  WITH CHECK ADD  CONSTRAINT [fk_resolutionCalibrationPoints_Calibration] FOREIGN KEY([ResolutionCalibrationID]) REFERENCES [dbo].[ResolutionCalibrations] ([ResolutionCalibrationID]) ON DELETE CASCADE");
        }

        /// <summary>
        /// -1 means no version is recorded, which is lower than any supported version and so leads
        /// to an upgrade attempt in ValidateVersion.
        /// </summary>
        public int GetDatabaseVersion()
        {
            // The same string that CreateDBVersionProperties writes.
            string vs = GetGlobalSetting(DB_VERSION_KEY);
            if (string.IsNullOrEmpty(vs))
            {
                return -1;
            }
            else
            {
                // For example, a stored "5" returns 5. A non-numeric value throws from int.Parse.
                return int.Parse(vs);
            }
        }

        /// <summary>
        /// A database newer than supported is rejected, an equal version is accepted, and an older
        /// one is handed to the upgrader. The upgrader's result decides the return value.
        /// </summary>
        public bool ValidateVersion(Stream radiationSourceDBXmlFile)
        {
            // Example: with SupportedDBVersion 5, a stored 6 returns false, 5 returns true, and 4
            // or an unset version (-1) goes to the upgrader.
            int dbVersion = GetDatabaseVersion();
            if (dbVersion > SupportedDBVersion)
            {
                return false; // do not support this version
            }
            else if (dbVersion == SupportedDBVersion)
            {
                return true;
            }
            else
            {
                // The stream is passed on unread. Only the upgrader uses it.
                DBUpgrader upgrader = new DBUpgrader();
                return upgrader.AttemptUpgrade(SupportedDBVersion, radiationSourceDBXmlFile);
            }
        }

        /// <summary>
        /// Only submits pending changes. Nothing here detaches the database.
        /// </summary>
        public void DetachTheDB()
        {
            this.SubmitChanges();
        }

        #region Measurements

        public DBMeasurement GetMeasurement(long id)
        {
            // null means no measurement has this ID.
            var q = from x in Measurements
                    where x.MeasurementID == id
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            return null;
        }
        
        public DBMeasurement GetMeasurement(string importPath)
        {
            // The import path is compared in SQL. With duplicates, the first row returned is used.
            var q = from x in Measurements
                    where x.ImportPath == importPath
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public IEnumerable<long> GetChildMeasurements(long measurementID)
        {
            // Returns the child IDs recorded for one parent, fetched when enumerated.
            var q = from x in MeasurementAggregates
                    where x.ParentMeasurementID == measurementID
                    select x.ChildMeasurementID;
            return q.AsEnumerable();
        }

        public IEnumerable<DBNeutronSummary> GetMeasurementNeutronCounts(long measurementID)
        {
            // All neutron summary rows of the measurement, returned as a query.
            IEnumerable<DBNeutronSummary> q = from x in NeutronSummary
                                                where x.MeasurementID == measurementID
                                                select x;
            return q;
        }

        public void DeleteNeutronSummarys(long measurementID)
        {
            // Submits at once, even when nothing matched.
            this.NeutronSummary.DeleteAllOnSubmit(this.NeutronSummary.Where(x => x.MeasurementID == measurementID));
            SubmitChanges();
        }        

        /// <summary>
        /// The SQL runs immediately, outside the change tracker, so loaded aggregate objects may
        /// show the old child until they are refreshed.
        /// </summary>
        public void ReassignAggregateChild(long oldChildMeasurementID, long newChildMeasurementID)
        {
            // ExecuteCommand sends the new ID as {0} and the old ID as {1}, so the argument order
            // below must match. Every aggregate row with the old child is moved, whatever its
            // parent.
            string sql = "UPDATE MeasurementAggregates SET ChildMeasurementId = {0} WHERE ChildMeasurementID = {1};";
            ExecuteCommand(sql, newChildMeasurementID, oldChildMeasurementID);
        }

        public void DeleteAggregateReferences(long parentMeasurementID)
        {
            var q = from x in MeasurementAggregates
                    where x.ParentMeasurementID == parentMeasurementID
                    select x;
            // The Count guard skips SubmitChanges when there is nothing to delete.
            if (q.Count() > 0)
            {
                this.MeasurementAggregates.DeleteAllOnSubmit(q);
                this.SubmitChanges();
            }
        }

        /// <summary>
        /// Removes the measurement giving the measurementID, not the import ID
        /// </summary>
        /// <param name="measurementID"></param>
        public void DeleteMeasurement(long measurementID)
        {
            // An unknown ID does nothing.
            DBMeasurement meas = GetMeasurement(measurementID);
            if (meas == null)
            {
                return;
            }
            DeleteMeasurement(meas);
        }
        
        /// <summary>
        /// Removes a measurement and everything only it references. Calibrations, configs, files,
        /// fluence data and capture devices are deleted only when no other row still points at
        /// them, and all queued deletes go out in one final SubmitChanges. Some helpers called here
        /// submit on their own, so queued work can be sent earlier.
        /// </summary>
        public void DeleteMeasurement(SpectDB.DBMeasurement measurement)
        {
            // delete calibration data
            DBCalibration calibrationItem = GetCalibration(measurement.CalibrationID);
            // null means the measurement's calibration ID has no row, and that step is skipped.
            if (calibrationItem != null)
            {
                // Passing this measurement as the one to ignore means the calibration counts as
                // used only when a detector or another measurement references it.
                if (!IsCalibrationUsed(calibrationItem.CalibrationID, -1, measurement.MeasurementID))
                {
                    // Queued only. It is sent by the next submit, which may come from one of the
                    // helpers below.
                    Calibrations.DeleteOnSubmit(calibrationItem);
                }
                calibrationItem = null;
            }
            DBResolutionCalibration resCalItem = GetResolutionCalibration(measurement.ResolutionCalibrationID);
            if (resCalItem != null)
            {
                // As above, the measurement being deleted is excluded from the usage check.
                if (!IsResolutionCalibrationUsed(measurement.ResolutionCalibrationID, -1, measurement.MeasurementID))
                {
                    ResolutionCalibrations.DeleteOnSubmit(resCalItem);
                }
                resCalItem = null;
            }
            // -1 marks a measurement with no efficiency calibration. Any other ID is checked for
            // other users before it is deleted.
            if (measurement.EfficiencyCalibrationID != -1)
            {
                if (!IsEfficiencyCalibrationUsed(measurement.EfficiencyCalibrationID, -1, measurement.MeasurementID))
                {
                    // DeleteEfficiencyCalibration submits straight away, which also sends any
                    // calibration deletes already queued above.
                    DeleteEfficiencyCalibration(measurement.EfficiencyCalibrationID);
                }
            }

            // risid
            if (measurement.AnalysisConfigID != -1)
            {
                // A config ID with no row is skipped.
                DBAnalysisConfig delConfig = GetAnalysisConfig(measurement.AnalysisConfigID);
                if (delConfig != null)
                {
                    // Favourite configs are always kept, even when this is the last measurement
                    // using them.
                    if (!delConfig.IsFavourite)
                    {
                        // delete the config if no other measurement uses it
                        if (this.Measurements.Where(x => x.AnalysisConfigID == delConfig.AnalysisConfigID).Count() <= 1)
                        {
                            // Reached when the count is 0 or 1. This measurement is still in the
                            // table, so 1 means no other measurement uses the config.
                            AnalysisConfigs.DeleteOnSubmit(delConfig);
                        }
                        delConfig = null;
                    }
                }
            }

            //raymon
            if (measurement.ActivityAnalysisConfigID != -1)
            {
                // Same favourite and last-user rule as the analysis config above.
                DBActivityAnalysisConfig delConfig = GetActivityAnalysisConfig(measurement.ActivityAnalysisConfigID);
                if (delConfig != null)
                {
                    if (!delConfig.IsFavourite)
                    {
                        // delete the config if no other measurement uses it
                        if (this.Measurements.Where(x => x.ActivityAnalysisConfigID == delConfig.ActivityAnalysisConfigID).Count() <= 1)
                        {
                            // Queued only. Its radiation source activity configs go by database
                            // cascade when this is submitted.
                            ActivityAnalysisConfigs.DeleteOnSubmit(delConfig);
                        }
                        delConfig = null;
                    }
                }
            }

            // A measurement with aggregate rows where it is the parent has only those parent rows
            // removed. Rows where it is a child are removed only when it is not a parent.
            int c = this.MeasurementAggregates.Where(x => x.ParentMeasurementID == measurement.MeasurementID).Select(x => x.ID).Count();
            // Example: a measurement that is the parent of three children loses those three rows.
            // A measurement that is only a child loses the rows naming it as child.
            if (c > 0)
            {
                // delete the aggregate entries where this is the parent
                this.MeasurementAggregates.DeleteAllOnSubmit(this.MeasurementAggregates.Where(x => x.ParentMeasurementID == measurement.MeasurementID));
            }
            else 
            {
                // delete the aggregate entries where this is a child
                this.MeasurementAggregates.DeleteAllOnSubmit(this.MeasurementAggregates.Where(x => x.ChildMeasurementID == measurement.MeasurementID));
            }   

            // Summaries and results belong to this measurement alone, so they are queued without a
            // sharing check.
            NeutronSummary.DeleteAllOnSubmit(this.NeutronSummary.Where(x => x.MeasurementID == measurement.MeasurementID));
            RNIDResults.DeleteAllOnSubmit(RNIDResults.Where(x => x.MeasurementID == measurement.MeasurementID));
            RaymonActivityResults.DeleteAllOnSubmit(RaymonActivityResults.Where(x => x.MeasurementID == measurement.MeasurementID));

            // -1 marks a measurement without a rad bar image.
            if (measurement.RadBarImageFileID != -1)
            {
                // A count of exactly 1 confirms the file row exists before the raw SQL delete
                // runs. A missing file is skipped.
                if (Files.Where(x => x.DBId == measurement.RadBarImageFileID).Count() == 1)
                {
                    // DeleteFile runs SQL immediately, so the file is gone before the measurement
                    // itself is submitted.
                    this.DeleteFile(measurement.RadBarImageFileID);
                }
            }
            if (measurement.LocationImageID != -1)
            {
                // Same existence check as for the rad bar image.
                if (Files.Where(x => x.DBId == measurement.LocationImageID).Count() == 1)
                {
                    this.DeleteFile(measurement.LocationImageID);
                }
            }

            if (measurement.FluenceDataID != -1)
            {
                // Fluence data can be shared. This measurement is still in the table, so a count
                // of 1 means it is the only user.
                if (Measurements.Where(x => x.FluenceDataID == measurement.FluenceDataID).Count() == 1)
                {
                    // DeleteFluenceData submits at once, which also sends every delete queued
                    // above.
                    DeleteFluenceData(measurement.FluenceDataID);
                }
            }

            if (measurement.CaptureDeviceID != -1)
            {
                // The device stays while another measurement (count over 1, since this one is
                // still counted) or any neutron measurement uses it.
                bool meas = Measurements.Where(x => x.CaptureDeviceID == measurement.CaptureDeviceID).Count() > 1;
                // The neutron table does not include this measurement, so any row there counts as
                // another user.
                bool neut = NeutronMeasurements.Where(x => x.CaptureDeviceID == measurement.CaptureDeviceID).Count() > 0;
                if (!meas && !neut)
                {
                    // DeleteCaptureDevice submits at once, sending everything queued so far.
                    DeleteCaptureDevice(measurement.CaptureDeviceID);
                }
            }
            
            // now delete measurement
            this.Measurements.DeleteOnSubmit(measurement);
            // Sends the measurement delete and anything still queued.
            SubmitChanges();
        }

        public void DeleteFluenceData(long fluenceDataID)
        {
            // Submits at once, together with any pending change.
            this.FluenceData.DeleteAllOnSubmit(this.FluenceData.Where(x => x.DBId == fluenceDataID));
            this.SubmitChanges();
        }

        public DBNeutronMeasurement GetNeutronMeasurement(long id)
        {
            // Neutron measurements are matched on their own MeasurementID column.
            var q = from x in NeutronMeasurements
                    where x.MeasurementID == id
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            return null;
        }

        public DBNeutronMeasurement GetNeutronMeasurement(string importPath)
        {
            // null means no neutron measurement has this import path.
            var q = from x in NeutronMeasurements
                    where x.ImportPath == importPath
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public void DeleteNeutronMeasurement(long measurementID)
        {
            // An unknown ID does nothing.
            DBNeutronMeasurement meas = GetNeutronMeasurement(measurementID);
            if (meas == null)
            {
                return;
            }
            DeleteNeutronMeasurement(meas);
        }

        /// <summary>
        /// The location image is deleted without checking for other users, unlike
        /// DeleteMeasurement. Capture-device sharing is still checked.
        /// </summary>
        public void DeleteNeutronMeasurement(DBNeutronMeasurement measurement)
        {
            if (measurement.LocationImageID != -1)
            {
                // DeleteFile runs its SQL now, before the neutron measurement row is submitted.
                DeleteFile(measurement.LocationImageID);
            }
            if (measurement.CaptureDeviceID != -1)
            {
                // Mirror of the check in DeleteMeasurement: any spectrum measurement, or a neutron
                // measurement other than this one (count over 1), keeps the device.
                bool meas = Measurements.Where(x => x.CaptureDeviceID == measurement.CaptureDeviceID).Count() > 0;
                // This neutron measurement is still in the table, so only a count above 1 shows
                // another neutron user.
                bool neut = NeutronMeasurements.Where(x => x.CaptureDeviceID == measurement.CaptureDeviceID).Count() > 1;
                if (!meas && !neut)
                {
                    DeleteCaptureDevice(measurement.CaptureDeviceID);
                }
            }            
            // Queued, then sent with anything else pending.
            this.NeutronMeasurements.DeleteOnSubmit(measurement);
            SubmitChanges();
        }

        #endregion

        // get/set methods for Misc settings

        private double GetGlobalSettingDouble(string key, double defaultVal)
        {
            string val = this.GetGlobalSetting(key);
            double dVal;
            // NumberStyles.Float allows surrounding spaces, a sign, a decimal point and an
            // exponent but no thousands separator. So "1.5" gives 1.5, "1e-3" gives 0.001, and
            // "1,5" falls back to defaultVal.
            if (!string.IsNullOrWhiteSpace(val) && double.TryParse(val, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dVal))
            {
                return dVal;
            }
            return defaultVal;
        }

        private void SetGlobalSettingDouble(string key, double val)
        {
            // Invariant formatting matches the parse in GetGlobalSettingDouble. For example, 0.54
            // is stored as "0.54" and never as "0,54".
            string sVal = string.Format(NumberFormatInfo.InvariantInfo, "{0}", val);
            this.SetGlobalSetting(key, sVal);
        }

        public DBRadiationSourceMIDA GetRadiationSourceMIDA(Guid energyLineID)
        {
            // With several rows for the same line, the first returned is used.
            var q = from x in RadiationSourceMIDA
                    where x.EnergyLineID == energyLineID
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public IEnumerable<DBRadiationSourceMIDA> GetRadiationSourceMIDAs()
        {
            var q = from x in RadiationSourceMIDA
                    select x;
            // Every MIDA row, fetched when enumerated.
            return q.AsEnumerable();
        }

        public DBRadiationSourceMIDA GetRadiationSourceMIDA(long dbId)
        {
            // Lookup by the row's own DBId. null means none.
            var q = from x in RadiationSourceMIDA
                    where x.DBId == dbId
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            else
            {
                return null;
            }
        }

        public double GetMIDADefaultCorrectionFactor()
        {
            // 1.0 is returned until a factor has been stored.
            return this.GetGlobalSettingDouble(DBContext.MIDACorrectionFactorKey, 1.0);
        }

        public void SetMIDADefaultCorrectionFactor(double val)
        {
            this.SetGlobalSettingDouble(DBContext.MIDACorrectionFactorKey, val);
        }

        public string GetMIDANotes()
        {
            // null means no notes have been stored.
            return this.GetGlobalSetting(DBContext.MIDANotesKey);
        }

        public void SetMIDANotes(string val)
        {
            this.SetGlobalSetting(DBContext.MIDANotesKey, val);
        }

        /// <summary>
        /// A missing or non-numeric value reads as 0.
        /// </summary>
        public int GetMIDADisplayUnits()
        {
            int display;
            if (int.TryParse(this.GetGlobalSetting(DBContext.MIDADisplayUnitsKey), out display))
            {
                return display;
            }
            return 0;
        }

        public void SetMIDADisplayUnits(int val)
        {
            // val.ToString uses the current culture. The getter reads the value back with
            // int.TryParse.
            this.SetGlobalSetting(DBContext.MIDADisplayUnitsKey, val.ToString());
        }

        public string GetMIDADefaultPowerStationName()
        {
            // null means no default name has been stored.
            return this.GetGlobalSetting(DBContext.MIDADefaultPowerStationNameKey);
        }

        public void SetMIDADefaultPowerStationName(string val)
        {
            this.SetGlobalSetting(DBContext.MIDADefaultPowerStationNameKey, val);
        }

        public double GetMIDAAdultSBR()
        {
            // Returns 0.54 when the setting is missing or unreadable.
            return this.GetGlobalSettingDouble(DBContext.MIDAAdultSBRKey, DBContext.DefaultAdultSBR);
        }

        public void SetMIDAAdultSBR(double val)
        {
            this.SetGlobalSettingDouble(DBContext.MIDAAdultSBRKey, val);
        }

        public double GetMIDAChildSBR()
        {
            // Returns 0.38 when the setting is missing or unreadable.
            return this.GetGlobalSettingDouble(DBContext.MIDAChildSBRKey, DBContext.DefaultChildSBR);
        }

        public void SetMIDAChildSBR(double val)
        {
            this.SetGlobalSettingDouble(DBContext.MIDAChildSBRKey, val);
        }

        public double GetMIDAInfantSBR()
        {
            // Returns 0.22 when the setting is missing or unreadable.
            return this.GetGlobalSettingDouble(DBContext.MIDAInfantSBRKey, DBContext.DefaultInfantSBR);
        }

        public void SetMIDAInfantSBR(double val)
        {
            this.SetGlobalSettingDouble(DBContext.MIDAInfantSBRKey, val);
        }

        public double GetMIDAEvacuationERLLower()
        {
            // Falls back to index 0 of DefaultEvacuationERL, 0.03.
            return this.GetGlobalSettingDouble(DBContext.MIDAEvacuationERLLowerKey, DefaultEvacuationERL[0]);
        }

        public void SetMIDAEvacuationERLLower(double val)
        {
            this.SetGlobalSettingDouble(DBContext.MIDAEvacuationERLLowerKey, val);
        }

        public double GetMIDAEvacuationERLUpper()
        {
            // Falls back to index 1 of DefaultEvacuationERL, 0.30.
            return this.GetGlobalSettingDouble(DBContext.MIDAEvacuationERLUpperKey, DefaultEvacuationERL[1]);
        }

        public void SetMIDAEvacuationERLUpper(double val)
        {
            this.SetGlobalSettingDouble(DBContext.MIDAEvacuationERLUpperKey, val);
        }

        public double GetMIDAShelteringERLLower()
        {
            // Falls back to index 0 of DefaultShelteringERL, 0.003.
            return this.GetGlobalSettingDouble(DBContext.MIDAShelteringERLLowerKey, DefaultShelteringERL[0]);
        }

        public void SetMIDAShelteringERLLower(double val)
        {
            this.SetGlobalSettingDouble(DBContext.MIDAShelteringERLLowerKey, val);
        }

        public double GetMIDAShelteringERLUpper()
        {
            // Falls back to index 1 of DefaultShelteringERL, 0.03.
            return this.GetGlobalSettingDouble(DBContext.MIDAShelteringERLUpperKey, DefaultShelteringERL[1]);
        }

        public void SetMIDAShelteringERLUpper(double val)
        {
            this.SetGlobalSettingDouble(DBContext.MIDAShelteringERLUpperKey, val);
        }

        public double GetMIDAIodineTabletsERLLower()
        {
            // Falls back to index 0 of DefaultIodineERL, 0.03.
            return this.GetGlobalSettingDouble(DBContext.MIDAIodineERLLowerKey, DefaultIodineERL[0]);
        }

        public void SetMIDAIodineTabletsERLLower(double val)
        {
            this.SetGlobalSettingDouble(DBContext.MIDAIodineERLLowerKey, val);
        }

        public double GetMIDAIodineTabletsERLUpper()
        {
            // Falls back to index 1 of DefaultIodineERL, 0.30.
            return this.GetGlobalSettingDouble(DBContext.MIDAIodineERLUpperKey, DefaultIodineERL[1]);
        }

        public void SetMIDAIodineTabletsERLUpper(double val)
        {
            this.SetGlobalSettingDouble(DBContext.MIDAIodineERLUpperKey, val);
        }

        public IEnumerable<DBMIDAReportColourCode> GetMIDAReportColourCodes()
        {
            // All colour codes, fetched when enumerated.
            var q = from x in this.MIDAColourCodes
                    select x;
            return q.AsEnumerable();
        }

        public DBMIDAReportColourCode GetMIDAReportColourCode(long codeId)
        {
            // null means no colour code has this DBId.
            var q = from x in this.MIDAColourCodes
                    where x.DBId == codeId
                    select x;
            if (q.Count() != 0)
            {
                return q.First();
            }
            return null;
        }

        public void DeleteMIDAReportColourCode(long codeId)
        {
            // Submits at once, even when no row matched the ID.
            this.MIDAColourCodes.DeleteAllOnSubmit(this.MIDAColourCodes.Where(x => x.DBId == codeId));
            this.SubmitChanges();
        }
    }
}
