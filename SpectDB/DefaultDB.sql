-- The database at version 21 as the program expects it on first start. The build turns this file
-- into DefaultDB.mdf, a SQLite file that the LocalDB stand-in (stubs/SqlLocalDb) opens.
-- Column types use the SQL Server names SQLite keeps as declared; IDENTITY keys are INTEGER
-- PRIMARY KEY AUTOINCREMENT (never reused), dates are datetime, (max) lengths are left out.
-- The foreign keys are those of DBContext.CreateKeyConstraints and the upgrade steps.

CREATE TABLE [GlobalSettings](
	[Name] nvarchar(200) NOT NULL PRIMARY KEY,
	[Value] nvarchar NULL);

CREATE TABLE [Measurements](
	[MeasurementID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[DetectorID] bigint NOT NULL,
	[CaptureDeviceID] bigint NOT NULL DEFAULT(-1),
	[CalibrationID] bigint NOT NULL,
	[ResolutionCalibrationID] bigint NOT NULL DEFAULT(-1),
	[EfficiencyCalibrationID] bigint NOT NULL DEFAULT(-1),
	[AnalysisConfigID] bigint NOT NULL DEFAULT(-1),
	[MeasurementType] int NOT NULL DEFAULT(0),
	[Name] nvarchar(300) NULL,
	[Created] datetime NOT NULL,
	[ModifiedDate] datetime NULL,
	[RealTime] float NOT NULL,
	[LiveTime] float NOT NULL,
	[EventDeadTime] float NOT NULL DEFAULT(1.0e-5),
	[DetectorLLD] int NOT NULL,
	[SCO] int NOT NULL,
	[AcquisitionDate] datetime NOT NULL,
	[ActivityAnalysisConfigID] bigint NOT NULL DEFAULT(-1),
	[GpsLongitude] float NULL DEFAULT(0),
	[GpsLatitude] float NULL DEFAULT(0),
	[LocationDescription] nvarchar(1000) NULL DEFAULT(''),
	[LocationImageID] bigint NOT NULL DEFAULT(-1),
	[RadBarImageFileID] bigint NOT NULL DEFAULT(-1),
	[TotalDoseRate] float NOT NULL DEFAULT(0),
	[EnergyBinWidth] float NOT NULL DEFAULT(0.8275),
	[FluenceDataID] bigint NOT NULL DEFAULT(-1),
	[ImportPath] nvarchar(1000) NULL,
	[PowerStationName] nvarchar(200) NOT NULL DEFAULT(''),
	[MaypackID] nvarchar(200) NOT NULL DEFAULT(''),
	[SurveyPoint] nvarchar(200) NOT NULL DEFAULT(''),
	[NationalGridReference] nvarchar(200) NOT NULL DEFAULT(''),
	[MeasurementTakenBy] nvarchar(200) NOT NULL DEFAULT(''),
	[AnalysisOperator] nvarchar(200) NOT NULL DEFAULT(''),
	[Description] nvarchar(1000) NULL,
	[Jig] nvarchar(200) NOT NULL DEFAULT(''),
	[AirborneActivity] float NOT NULL DEFAULT(0.0),
	[ExposureDateTime] datetime NOT NULL,
	[AirSamplerStartVolume] float NOT NULL DEFAULT(0.0),
	[AirSamplerStopVolume] float NOT NULL DEFAULT(0.0),
	[BinData] varchar NULL);

CREATE TABLE [MeasurementAggregates](
	[ID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[ParentMeasurementID] bigint NOT NULL,
	[ChildMeasurementID] bigint NOT NULL);

CREATE TABLE [NeutronMeasurements](
	[MeasurementID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[DetectorID] bigint NOT NULL,
	[Name] nvarchar(300) NULL,
	[Created] datetime NULL,
	[ModifiedDate] datetime NULL,
	[AcquisitionDate] datetime NULL,
	[RealTime] float NOT NULL,
	[LiveTime] float NOT NULL,
	[EventDeadTime] float NOT NULL,
	[Description] nvarchar(1000) NULL,
	[GpsLongitude] float NULL,
	[GpsLatitude] float NULL,
	[LocationDescription] nvarchar(1000) NULL,
	[ImportPath] nvarchar(1000) NULL,
	[LocationImageID] bigint NOT NULL,
	[MeasuredCounts] bigint NOT NULL,
	[LLD] int NOT NULL DEFAULT(0),
	[CaptureDeviceID] bigint NOT NULL DEFAULT(-1));

CREATE TABLE [NeutronSummarys](
	[DBId] INTEGER PRIMARY KEY AUTOINCREMENT,
	[MeasurementID] bigint NOT NULL,
	[NeutronDetectorSerial] nvarchar(50) NOT NULL,
	[DetectorType] nvarchar(50) NOT NULL,
	[MeasuredCounts] bigint NOT NULL,
	[LiveTime] float NOT NULL,
	[RealTime] float NOT NULL);

CREATE TABLE [Detectors](
	[DetectorID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[Serial] nvarchar(50) NULL,
	[DeviceHash] bigint NOT NULL DEFAULT(0),
	[DetectorType] int NOT NULL,
	[VendorID] int NOT NULL DEFAULT(1240),
	[LLD] int NOT NULL,
	[SoftwareCutOff] int NOT NULL,
	[Gain] int NOT NULL,
	[DiffGain] int NOT NULL,
	[HighVoltage] int NOT NULL,
	[LastConnected] datetime NOT NULL,
	[Polarity] int NOT NULL DEFAULT(0),
	[CalibrationID] bigint NOT NULL DEFAULT(0),
	[ResolutionCalibrationID] bigint NOT NULL DEFAULT(-1),
	[EfficiencyCalibrationID] bigint NOT NULL DEFAULT(-1),
	[LastCalibrated] datetime NULL,
	[EventDeadTime] float NOT NULL DEFAULT(1.0e-5),
	[Flags] int NOT NULL DEFAULT(0));

CREATE TABLE [Calibrations](
	[CalibrationID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[Hash] nvarchar(50) NOT NULL DEFAULT(''),
	[FitOrder] int NOT NULL DEFAULT(1));

CREATE TABLE [CalibrationPoints](
	[PointID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[CalibrationID] bigint NOT NULL,
	[Channel] float NOT NULL,
	[Energy] float NOT NULL,
	CONSTRAINT [fk_calibrationPoints_Calibration] FOREIGN KEY ([CalibrationID]) REFERENCES [Calibrations] ([CalibrationID]) ON DELETE CASCADE);

CREATE TABLE [ResolutionCalibrations](
	[ResolutionCalibrationID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[Hash] nvarchar(50) NOT NULL);

CREATE TABLE [ResolutionCalibrationPoints](
	[PointID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[ResolutionCalibrationID] bigint NOT NULL,
	[Energy] float NOT NULL,
	[EnergyFactor] float NOT NULL,
	CONSTRAINT [fk_resolutionCalibrationPoints_Calibration] FOREIGN KEY ([ResolutionCalibrationID]) REFERENCES [ResolutionCalibrations] ([ResolutionCalibrationID]) ON DELETE CASCADE);

CREATE TABLE [EfficiencyCalibrations](
	[CalibrationID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[Hash] nvarchar(50) NOT NULL,
	[PeakROIWidthFactor] float NOT NULL,
	[CurveEquation] int NOT NULL,
	[DisplayName] nvarchar(200) NOT NULL,
	[OrderOfFit] int NOT NULL,
	[IsFavourite] bit NOT NULL);

CREATE TABLE [EfficiencyCalibrationPoints](
	[PointID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[CalibrationID] bigint NOT NULL,
	[Energy] float NOT NULL,
	[Efficiency] float NOT NULL,
	[EfficiencyError] float NOT NULL);

CREATE TABLE [CaptureDevices](
	[DBId] INTEGER PRIMARY KEY AUTOINCREMENT,
	[Type] nvarchar(200) NOT NULL,
	[HardwareSerial] nvarchar(200) NOT NULL,
	[CaptureSerial] nvarchar(50) NOT NULL);

-- The only key the database makes as a Guid: 16 random bytes, as Guids are stored here.
CREATE TABLE [RadiationSourceCategorys](
	[RadiationSourceCategoryID] uniqueidentifier NOT NULL PRIMARY KEY DEFAULT(randomblob(16)),
	[Name] nvarchar(200) NULL,
	[AnsiCategory] nvarchar(200) NULL,
	[IsUserEditable] bit NOT NULL DEFAULT(0));

CREATE TABLE [RadiationSources](
	[RadiationSourceID] uniqueidentifier NOT NULL PRIMARY KEY,
	[Name] nvarchar(255) NOT NULL DEFAULT(''),
	[Element] nvarchar(10) NULL,
	[AtomicMass] float NOT NULL,
	[HalfLife] float NOT NULL,
	[IsIsomer] bit NOT NULL,
	[IsEquilibrium] bit NOT NULL,
	[IsBasic] bit NOT NULL,
	[IsUserEditable] bit NOT NULL,
	[IsNobleGas] bit NOT NULL DEFAULT(0),
	[IsCustom] bit NOT NULL DEFAULT(0),
	[Modified] datetime NOT NULL DEFAULT(CURRENT_TIMESTAMP));

-- ContainerType is tinyint on SQL Server; int here so that it reads as the int the code holds.
CREATE TABLE [RadiationSourceEfficiencys](
	[DBId] INTEGER PRIMARY KEY AUTOINCREMENT,
	[RadiationSourceID] uniqueidentifier NOT NULL,
	[EnergyLineID] uniqueidentifier NOT NULL,
	[ContainerType] int NOT NULL,
	[ActivityEfficiency] float NOT NULL,
	[ActivityEfficiencyError] float NOT NULL,
	[IsCustomValue] bit NOT NULL DEFAULT(0),
	CONSTRAINT [fk_radiationSourceEfficiencys_RadiationSourceID] FOREIGN KEY ([RadiationSourceID]) REFERENCES [RadiationSources] ([RadiationSourceID]) ON DELETE CASCADE);

CREATE TABLE [RadiationSourceCalibrationEfficiencys](
	[DBId] INTEGER PRIMARY KEY AUTOINCREMENT,
	[RadiationSourceID] uniqueidentifier NOT NULL,
	[EnergyLineID] uniqueidentifier NOT NULL,
	[PeakRoiWidthFactor] float NOT NULL,
	[ActivityEfficiency] float NOT NULL,
	[ActivityEfficiencyError] float NOT NULL,
	[IsCustomValue] bit NOT NULL DEFAULT(0));

CREATE TABLE [EnergyLines](
	[EnergyLineID] uniqueidentifier NOT NULL PRIMARY KEY,
	[RadiationSourceID] uniqueidentifier NOT NULL,
	[Energy] float NOT NULL,
	[Intensity] float NOT NULL DEFAULT(0),
	[RelativeIntensity] float NOT NULL,
	[Background] float NOT NULL DEFAULT(3),
	[RoiBegin] float NOT NULL DEFAULT(0),
	[RoiEnd] float NOT NULL DEFAULT(0),
	[IsCustom] bit NOT NULL DEFAULT(0));

CREATE TABLE [AnalysisConfigs](
	[AnalysisConfigID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[LowerBackgroundWindowEnergy] float NOT NULL,
	[UpperBackgroundWindowEnergy] float NOT NULL,
	[EnergyInterval] float NOT NULL,
	[EnergyRange] float NOT NULL,
	[PeakWidthFWnMN] float NOT NULL,
	[FwnmN] float NOT NULL,
	[CriticalLimitConfidenceLevel] float NOT NULL,
	[UpperLimitConfidenceLevel] float NOT NULL,
	[ConfidenceLimitConfidenceLevel] float NOT NULL,
	[PeakROIWidthConfidenceLevel] float NOT NULL,
	[HideAllText] bit NOT NULL,
	[HideAllRoi] bit NOT NULL,
	[MinimumHalfLife] float NOT NULL,
	[MaximumHalfLife] float NOT NULL,
	[MinimumRelativeIntensity] float NOT NULL,
	[MinimumEnergy] float NOT NULL,
	[MaximumEnergy] float NOT NULL,
	[DisplayName] nvarchar(200) NULL,
	[IsFavourite] bit NOT NULL,
	[Hash] nvarchar(50) NOT NULL);

CREATE TABLE [RadiationSourceConfigs](
	[RadiationSourceConfigID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[AnalysisConfigID] bigint NOT NULL,
	[RadiationSourceID] uniqueidentifier NOT NULL,
	[Include] bit NOT NULL,
	CONSTRAINT [fk_radiationSourceConfigs_AnalysisConfigID] FOREIGN KEY ([AnalysisConfigID]) REFERENCES [AnalysisConfigs] ([AnalysisConfigID]) ON DELETE CASCADE);

CREATE TABLE [EnergyLineConfigs](
	[EnergyLineConfigID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[RadiationSourceConfigID] bigint NOT NULL,
	[EnergyLineID] uniqueidentifier NOT NULL,
	[UserText] nvarchar(200) NULL,
	[IsTicked] bit NOT NULL,
	[HideText] bit NOT NULL,
	[HideROI] bit NOT NULL,
	CONSTRAINT [fk_energyLineConfigs_RadiationSourceConfigID] FOREIGN KEY ([RadiationSourceConfigID]) REFERENCES [RadiationSourceConfigs] ([RadiationSourceConfigID]) ON DELETE CASCADE);

CREATE INDEX [ind_energyLineConfigs_RadiationSourceConfigID] ON [EnergyLineConfigs] ([RadiationSourceConfigID]);

CREATE TABLE [ActivityAnalysisConfigs](
	[ActivityAnalysisConfigID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[LowerBackgroundWindowEnergy] float NOT NULL,
	[UpperBackgroundWindowEnergy] float NOT NULL,
	[PeakROIWidthFactor] float NOT NULL,
	[ConfidenceLevelForCriticalLimit] float NOT NULL,
	[ConfidenceLevelForConfidenceLimits] float NOT NULL,
	[ContainerType] int NOT NULL,
	[BeakerVolume] float NOT NULL,
	[BeakerWeight] float NOT NULL,
	[DisplayName] nvarchar(200) NULL,
	[IsFavourite] bit NOT NULL,
	[Hash] nvarchar(50) NULL);

CREATE TABLE [RadiationSourceActivityConfigs](
	[DBId] INTEGER PRIMARY KEY AUTOINCREMENT,
	[ActivityAnalysisConfigID] bigint NOT NULL,
	[RadiationSourceID] uniqueidentifier NOT NULL,
	CONSTRAINT [fk_radiationSourceActivityConfigs_ActivityAnalysisConfigID] FOREIGN KEY ([ActivityAnalysisConfigID]) REFERENCES [ActivityAnalysisConfigs] ([ActivityAnalysisConfigID]) ON DELETE CASCADE);

CREATE TABLE [RadiationSourceToCategoryLink](
	[RadiationSourceID] uniqueidentifier NOT NULL,
	[RadiationSourceCategoryID] uniqueidentifier NOT NULL,
	PRIMARY KEY ([RadiationSourceID], [RadiationSourceCategoryID]),
	CONSTRAINT [fk_radiationSourceCategoryLinks_radiationSourceCategoryID] FOREIGN KEY ([RadiationSourceCategoryID]) REFERENCES [RadiationSourceCategorys] ([RadiationSourceCategoryID]) ON DELETE CASCADE,
	CONSTRAINT [fk_radiationSourceCategoryLinks_radiationSourceID] FOREIGN KEY ([RadiationSourceID]) REFERENCES [RadiationSources] ([RadiationSourceID]) ON DELETE CASCADE);

CREATE TABLE [Files](
	[DBId] INTEGER PRIMARY KEY AUTOINCREMENT,
	[FileType] nvarchar(50) NULL,
	[Data] varbinary NULL);

CREATE TABLE [RNIDResults](
	[DBId] INTEGER PRIMARY KEY AUTOINCREMENT,
	[MeasurementID] bigint NOT NULL,
	[ResultsCSV] nvarchar NOT NULL);

CREATE TABLE [RaymonActivityResults](
	[DBId] INTEGER PRIMARY KEY AUTOINCREMENT,
	[MeasurementID] bigint NOT NULL,
	[RadiationSourceID] uniqueidentifier NOT NULL,
	[EnergyLineID] uniqueidentifier NOT NULL,
	[Error] float NOT NULL,
	[MDA] float NOT NULL,
	[Activity] float NOT NULL,
	[CriticalLimit] float NOT NULL);

CREATE TABLE [FluenceData](
	[DBId] INTEGER PRIMARY KEY AUTOINCREMENT,
	[Data] nvarchar NOT NULL,
	[CalIntercept] float NOT NULL,
	[CalGradient] float NOT NULL);

CREATE TABLE [RateMonitors](
	[RateMonitorID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[DetectorID] bigint NOT NULL,
	[Name] nvarchar(200) NOT NULL,
	[StartChannel] int NOT NULL,
	[EndChannel] int NOT NULL,
	[AlarmEnabled] bit NOT NULL,
	[AlarmMinCounts] int NOT NULL,
	[AlarmMaxCounts] int NOT NULL,
	[AlarmAverageTime] int NOT NULL);

CREATE TABLE [RateMonitorIntervals](
	[RateMonitorIntervalID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[RateMonitorID] bigint NOT NULL,
	[IntervalSeconds] int NOT NULL,
	[StartTime] datetime NOT NULL,
	[Counts] varchar NOT NULL,
	[AccumulatedRealTimes] varchar NOT NULL DEFAULT(''));

CREATE TABLE [RadiationSourceMIDA](
	[DBId] INTEGER PRIMARY KEY AUTOINCREMENT,
	[RadiationSourceID] uniqueidentifier NOT NULL,
	[EnergyLineID] uniqueidentifier NOT NULL,
	[EffectiveAdult] float NOT NULL,
	[ThyroidAdult] float NOT NULL,
	[EffectiveChild] float NOT NULL,
	[ThyroidChild] float NOT NULL,
	[EffectiveInfant] float NOT NULL,
	[ThyroidInfant] float NOT NULL,
	[CorrectionFactor] float NOT NULL);

CREATE TABLE [MIDAReportColourCodes](
	[DBId] INTEGER PRIMARY KEY AUTOINCREMENT,
	[DisplayName] nvarchar(300) NULL,
	[AirborneActivityThreshold] float NOT NULL,
	[EvacuationERLThreshold] float NOT NULL);

INSERT INTO [GlobalSettings]([Name], [Value]) VALUES ('DbVersion', '21');

-- The nuclide categories the embedded library (Resources/RadiationSources.xml) names: its import
-- links a nuclide to the category whose AnsiCategory is the name in lower case.
INSERT INTO [RadiationSourceCategorys]([Name], [AnsiCategory]) VALUES
	('Calibration', 'calibration'),
	('Fission Product', 'fission product'),
	('Industrial', 'industrial'),
	('Medical', 'medical'),
	('Natural', 'natural');
