/*
 * Maps classes to SQL Server tables through LINQ to SQL attributes, one class per table, with
 * property names serving as column names unless Name says otherwise. Rows link through plain id
 * columns, not object references. The exceptions are the two efficiency tables, which can load
 * their energy line through an association.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace SpectDB
{
    [Table(Name = "NeutronSummarys")]
    public class DBNeutronSummary
    {
        /// <summary>
        /// IsDbGenerated with a private setter means the database assigns the key on insert and
        /// LINQ to SQL writes it back after SubmitChanges, so a new row reads 0 until then.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 DBId { get; private set; }

        /// <summary>
        /// A plain long with no association declared, so LINQ to SQL neither checks nor loads the
        /// measurement it names.
        /// </summary>
        [Column(CanBeNull = false)]
        public long MeasurementID { get; set; }

        /// <summary>
        /// The column type limits the serial to 50 characters.
        /// </summary>
        [Column(CanBeNull = false, DbType = "nvarchar(50)")]
        public string NeutronDetectorSerial { get; set; }

        [Column(CanBeNull = false, DbType = "nvarchar(50)")]
        public string DetectorType { get; set; }

        [Column(CanBeNull = false)]
        public long MeasuredCounts { get; set; }

        [Column(CanBeNull = false)]
        public double LiveTime { get; set; }

        [Column(CanBeNull = false)]
        public double RealTime { get; set; }
    }

    /// <summary>
    /// The filter projection in DBContext reads MeasurementID, DetectorID, CaptureDeviceID, Name,
    /// Description, LocationDescription, Created, ModifiedDate, AcquisitionDate, RealTime and
    /// LiveTime by name, so renaming any of them breaks GetFilteredNeutronMeasurements.
    /// </summary>
    [Table(Name = "NeutronMeasurements")]
    public class DBNeutronMeasurement
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public long MeasurementID { get; private set; }

        [Column(CanBeNull = false)]
        public long DetectorID { get; set; }

        [Column(DbType = "nvarchar(300)")]
        public string Name { get; set; }

        /// <summary>
        /// DATETIME2 covers every DateTime value from year 1, so an unset DateTime (MinValue) is
        /// stored without the range error that the older DATETIME type raises.
        /// </summary>
        [Column(DbType = "DATETIME2")]
        public DateTime Created { get; set; }

        [Column(DbType = "DATETIME2")]
        public DateTime ModifiedDate { get; set; }

        [Column(DbType = "DATETIME2")]
        public DateTime AcquisitionDate { get; set; }

        [Column(CanBeNull = false)]
        public double RealTime { get; set; }

        [Column(CanBeNull = false)]
        public double LiveTime { get; set; }

        [Column(CanBeNull = false)]
        public double EventDeadTime { get; set; }

        /// <summary>
        /// Description is what the filter searches as notes, and LocationDescription is returned as
        /// the location.
        /// </summary>
        [Column(DbType = "nvarchar(1000)")]
        public string Description { get; set; }

        [Column(CanBeNull = true, DbType = "float")]
        public double GpsLongitude { get; set; }

        [Column(CanBeNull = true, DbType = "float")]
        public double GpsLatitude { get; set; }

        [Column(DbType = "nvarchar(1000)")]
        public string LocationDescription { get; set; }

        [Column(DbType = "nvarchar(1000)")]
        public string ImportPath { get; set; }

        [Column(CanBeNull = false)]
        public long LocationImageID { get; set; }

        [Column(CanBeNull = false)]
        public long MeasuredCounts { get; set; }

        [Column(CanBeNull = false)]
        public int LLD { get; set; }

        /// <summary>
        /// The filter joins CaptureDeviceID to CaptureDevices.DBId and DetectorID to
        /// Detectors.DetectorID.
        /// </summary>
        [Column(CanBeNull = false)]
        public long CaptureDeviceID { get; set; }
    }

    /// <summary>
    /// Its points are stored in ResolutionCalibrationPoints and linked by ResolutionCalibrationID.
    /// </summary>
    [Table(Name = "ResolutionCalibrations")]
    public class DBResolutionCalibration
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public Int64 ResolutionCalibrationID { get; private set; }

        [Column(CanBeNull = false, DbType = "nvarchar(50)")]
        public string Hash { get; set; }
    }

    [Table(Name = "ResolutionCalibrationPoints")]
    public class DBResolutionCalibrationPoint
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public Int64 PointID { get; private set; }

        /// <summary>
        /// Links each point to its calibration by id; no association is mapped, so points must be
        /// queried by this column.
        /// </summary>
        [Column(CanBeNull = false)]
        public long ResolutionCalibrationID { get; set; }

        [Column(CanBeNull = false)]
        public double Energy { get; set; }

        [Column(CanBeNull = false)]
        public double EnergyFactor { get; set; }
    }

    [Table(Name = "RadiationSourceCategorys")]
    public class DBRadiationSourceCategory
    {
        /// <summary>
        /// Assigned by the database on insert and read back after SubmitChanges.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public Guid RadiationSourceCategoryID { get; private set; }

        /// <summary>
        /// Name and AnsiCategory may be null, since these columns leave CanBeNull at its default.
        /// </summary>
        [Column(DbType = "nvarchar(200)")]
        public string Name { get; set; }

        [Column(DbType = "nvarchar(200)")]
        public string AnsiCategory { get; set; }

        [Column(CanBeNull = false)]
        public bool IsUserEditable { get; set; }
    }

    [Table(Name = "RadiationSourceEfficiencys")]
    public class DBRadiationSourceEfficiency
    {
        /// <summary>
        /// Backing store for the EnergyLine association; LINQ to SQL fills it directly through the
        /// Storage name and loads the row on first access.
        /// </summary>
        private EntityRef<DBEnergyLine> _energyLine;

        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public Int64 DBId { get; private set; }

        [Column(CanBeNull = false)]
        public Guid RadiationSourceID { get; set; }

        [Column(CanBeNull = false)]
        public Guid EnergyLineID { get; set; }

        [Column(CanBeNull = false)]
        public int ContainerType { get; set; }

        [Column(CanBeNull = false)]
        public double ActivityEfficiency { get; set; }

        [Column(CanBeNull = false)]
        public double ActivityEfficiencyError { get; set; }

        [Column(CanBeNull = false)]
        public bool IsCustomValue { get; set; }

        /// <summary>
        /// ThisKey is this row's EnergyLineID and OtherKey is the column on DBEnergyLine;
        /// IsForeignKey marks this side as the one that holds the key.
        /// </summary>
        [Association(IsForeignKey = true, Storage = "_energyLine", ThisKey = "EnergyLineID", OtherKey = "EnergyLineID")]
        public DBEnergyLine EnergyLine
        {
            get
            {
                return _energyLine.Entity;
            }
            set
            {
                _energyLine.Entity = value;
            }
        }
    }

    [Table(Name = "RadiationSourceCalibrationEfficiencys")]
    public class DBRadiationSourceCalibrationEfficiency
    {
        /// <summary>
        /// Works like DBRadiationSourceEfficiency: the entity reference is loaded from DBEnergyLine
        /// by EnergyLineID.
        /// </summary>
        private EntityRef<DBEnergyLine> _energyLine;

        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public Int64 DBId { get; private set; }

        [Column(CanBeNull = false)]
        public Guid RadiationSourceID { get; set; }

        [Column(CanBeNull = false)]
        public Guid EnergyLineID { get; set; }

        /// <summary>
        /// Name maps this property to the column PeakRoiWidthFactor, whose capitalisation differs
        /// from the property's.
        /// </summary>
        [Column(Name = "PeakRoiWidthFactor", CanBeNull = false)]
        public double PeakROIWidthFactor { get; set; }

        [Column(CanBeNull = false)]
        public double ActivityEfficiency { get; set; }

        [Column(CanBeNull = false)]
        public double ActivityEfficiencyError { get; set; }

        [Column(CanBeNull = false)]
        public bool IsCustomValue { get; set; }

        [Association(IsForeignKey = true, Storage = "_energyLine", ThisKey = "EnergyLineID", OtherKey = "EnergyLineID")]
        public DBEnergyLine EnergyLine
        {
            get
            {
                return _energyLine.Entity;
            }
            set
            {
                _energyLine.Entity = value;
            }
        }
    }

    [Table(Name = "RadiationSourceConfigs")]
    public class DBRadiationSourceConfig
    {
        /// <summary>
        /// Rows are grouped by AnalysisConfigID, and each names one source by RadiationSourceID.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 RadiationSourceConfigID { get; private set; }

        [Column(CanBeNull = false)]
        public long AnalysisConfigID { get; set; }

        [Column(CanBeNull = false)]
        public Guid RadiationSourceID { get; set; }

        [Column(CanBeNull = false)]
        public bool Include { get; set; }
    }

    [Table(Name = "RadiationSourceActivityConfigs")]
    public class DBRadiationSourceActivityConfig
    {
        /// <summary>
        /// Rows are grouped by ActivityAnalysisConfigID; unlike RadiationSourceConfigs there is no
        /// Include flag, so a row only records that the source is listed.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 DBId { get; private set; }

        [Column(CanBeNull = false)]
        public long ActivityAnalysisConfigID { get; set; }

        [Column(CanBeNull = false)]
        public Guid RadiationSourceID { get; set; }
    }

    /// <summary>
    /// One row per source and category pair; the pair is the key.
    /// </summary>
    [Table(Name = "RadiationSourceToCategoryLink")]
    public class DBRadiationSourceToCategoryLink
    {
        /// <summary>
        /// Neither key column is generated by the database, so both ids must be set before insert,
        /// and inserting a pair that already exists fails on the key.
        /// </summary>
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid RadiationSourceID { get; set; }

        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid RadiationSourceCategoryID { get; set; }
    }

    [Table(Name = "RNIDResults")]
    public class DBRNIDResult
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 DBId { get; private set; }

        [Column(CanBeNull = false)]
        public long MeasurementID { get; set; }

        /// <summary>
        /// nvarchar(max) puts no fixed length limit on the CSV text.
        /// </summary>
        [Column(CanBeNull = false, DbType = "nvarchar(max)")]
        public string ResultsCSV { get; set; }
    }

    [Table(Name = "RaymonActivityResults")]
    public class DBRaymonActivityResult
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 DBId { get; private set; }

        [Column(CanBeNull = false)]
        public long MeasurementID { get; set; }

        /// <summary>
        /// Each result names its source and energy line by Guid, like the efficiency and MIDA
        /// tables do.
        /// </summary>
        [Column(CanBeNull = false)]
        public Guid RadiationSourceID { get; set; }

        [Column(CanBeNull = false)]
        public Guid EnergyLineID { get; set; }

        [Column(CanBeNull = false)]
        public double Error { get; set; }

        [Column(CanBeNull = false)]
        public double MDA { get; set; }

        [Column(CanBeNull = false)]
        public double Activity { get; set; }

        [Column(CanBeNull = false)]
        public double CriticalLimit { get; set; }
    }

    /// <summary>
    /// StartChannel and EndChannel store the channel window that RateMonitor exposes through
    /// properties of the same names.
    /// </summary>
    [Table(Name = "RateMonitors")]
    public class DBRateMonitor
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 RateMonitorID { get; private set; }

        [Column(CanBeNull = false)]
        public long DetectorID { get; set; }

        [Column(CanBeNull = false, DbType = "nvarchar(200)")]
        public string Name { get; set; }

        [Column(CanBeNull = false)]
        public int StartChannel { get; set; }

        [Column(CanBeNull = false)]
        public int EndChannel { get; set; }

        [Column(CanBeNull = false)]
        public bool AlarmEnabled { get; set; }

        [Column(CanBeNull = false)]
        public int AlarmMinCounts { get; set; }

        [Column(CanBeNull = false)]
        public int AlarmMaxCounts { get; set; }

        [Column(CanBeNull = false)]
        public int AlarmAverageTime { get; set; }
    }

    /// <summary>
    /// Its columns line up with the fields of RateMonitorIntervalCollectionDesc: interval length,
    /// start time, counts and real times.
    /// </summary>
    [Table(Name = "RateMonitorIntervals")]
    public class DBRateMonitorInterval
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 RateMonitorIntervalID { get; private set; }

        /// <summary>
        /// Ties each row to a DBRateMonitor by id; no association is mapped.
        /// </summary>
        [Column(CanBeNull = false)]
        public long RateMonitorID { get; set; }

        [Column(CanBeNull = false)]
        public int IntervalSeconds { get; set; }

        [Column(CanBeNull = false, DbType = "DATETIME2")]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Comma separated counts, one per interval.
        /// </summary>
        [Column(CanBeNull = false, DbType = "varchar(max)")]
        public string Counts { get; set; }

        /// <summary>
        /// varchar(max) is non-Unicode text with no fixed length, so the real times are stored as
        /// text, like the counts.
        /// </summary>
        [Column(CanBeNull = false, DbType = "varchar(max)")]
        public string AccumulatedRealTimes { get; set; }
    }

    [Table(Name = "RadiationSourceMIDA")]
    public class DBRadiationSourceMIDA
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 DBId { get; private set; }

        /// <summary>
        /// Keyed per source and energy line like the efficiency tables; the six dose columns and
        /// CorrectionFactor are all required.
        /// </summary>
        [Column(CanBeNull = false)]
        public Guid RadiationSourceID { get; set; }

        [Column(CanBeNull = false)]
        public Guid EnergyLineID { get; set; }

        [Column(CanBeNull = false)]
        public double EffectiveAdult { get; set; }

        [Column(CanBeNull = false)]
        public double ThyroidAdult { get; set; }

        [Column(CanBeNull = false)]
        public double EffectiveChild { get; set; }

        [Column(CanBeNull = false)]
        public double ThyroidChild { get; set; }

        [Column(CanBeNull = false)]
        public double EffectiveInfant { get; set; }

        [Column(CanBeNull = false)]
        public double ThyroidInfant { get; set; }

        [Column(CanBeNull = false)]
        public double CorrectionFactor { get; set; }
    }

    [Table(Name = "MIDAReportColourCodes")]
    public class DBMIDAReportColourCode
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public Int64 DBId { get; private set; }

        /// <summary>
        /// DisplayName may be null, while both thresholds are required.
        /// </summary>
        [Column(DbType = "nvarchar(300)")]
        public string DisplayName { get; set; }

        [Column(CanBeNull = false)]
        public double AirborneActivityThreshold { get; set; }

        [Column(CanBeNull = false)]
        public double EvacuationERLThreshold { get; set; }
    }
}
