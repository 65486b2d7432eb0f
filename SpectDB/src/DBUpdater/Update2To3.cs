/*
 * Moves the schema from version 2 to 3. Upgrade adds a detector polarity column and creates the
 * activity analysis config table, its per-source link table with cascade delete, and a source
 * efficiency table. It then adds GPS and location columns to Measurements. Finally it calls a
 * helper that reshapes how calibrations and detectors refer to each other.
 */
namespace SpectDB.DBUpdater
{
    class Update2To3 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 2;
            }
        }

        public int ToVersion
        {
            get
            {
                return 3;
            }
        }

        public void Upgrade(DBContext context)
        {
            // Existing detectors get Polarity 0 from the NOT NULL default.
            context.ExecuteCommand("ALTER TABLE Detectors ADD Polarity int NOT NULL DEFAULT(0)");

            context.ExecuteCommand("CREATE TABLE [ActivityAnalysisConfigs](\r\n" +
            "	[ActivityAnalysisConfigID] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "	[LowerBackgroundWindowEnergy] [float] NOT NULL,\r\n" +
            "	[UpperBackgroundWindowEnergy] [float] NOT NULL,\r\n" +
            "	[PeakROIWidthFactor] [float] NOT NULL,\r\n" +
            "	[ConfidenceLevelForCriticalLimit] [float] NOT NULL,\r\n" +
            "	[ConfidenceLevelForConfidenceLimits] [float] NOT NULL,\r\n" +
            "	[ContainerType] [int] NOT NULL,\r\n" +
            "	[BeakerVolume] [float] NOT NULL,\r\n" +
            "	[BeakerWeight] [float] NOT NULL,\r\n" +
            "	[DisplayName] [nvarchar](200) NULL,\r\n" +
            "	[IsFavourite] [bit] NOT NULL,\r\n" +
            "	[Hash] [nvarchar](50) NULL,\r\n" +
            " CONSTRAINT [PK_ActivityAnalysisConfigs] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[ActivityAnalysisConfigID] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");

            // These link rows tie a RadiationSourceID to one ActivityAnalysisConfigs row. The
            // foreign key is added in the next statement, once both tables exist.
            context.ExecuteCommand("CREATE TABLE [RadiationSourceActivityConfigs](\r\n" +
            "	[DBId] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "    [ActivityAnalysisConfigID] [bigint] NOT NULL,\r\n" +
            "    [RadiationSourceID] [uniqueidentifier] NOT NULL,\r\n" +
            "    CONSTRAINT [PK_RadiationSourceActivityConfigs] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[DBId] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");
            // With cascade delete, removing an activity config also removes its link rows. WITH
            // CHECK has nothing to validate, because the table was just created empty.
            context.ExecuteCommand("ALTER TABLE RadiationSourceActivityConfigs WITH CHECK ADD CONSTRAINT fk_radiationSourceActivityConfigs_ActivityAnalysisConfigID FOREIGN KEY (ActivityAnalysisConfigID) REFERENCES ActivityAnalysisConfigs (ActivityAnalysisConfigID) ON DELETE CASCADE");
            // -1 means no activity config, since ActivityAnalysisConfigID starts at 1.
            context.ExecuteCommand("ALTER TABLE Measurements ADD ActivityAnalysisConfigID bigint NOT NULL DEFAULT(-1)");

            context.ExecuteCommand("CREATE TABLE [RadiationSourceEfficiencys](\r\n" +
            "	[DBId] [int] IDENTITY(1,1) NOT NULL,\r\n" +
            "    [RadiationSourceID] [uniqueidentifier] NOT NULL,\r\n" +
            "    [EnergyLineID] [uniqueidentifier] NOT NULL,\r\n" +
            "    [ContainerType] [tinyint] NOT NULL,\r\n" +
            "    [ActivityEfficiency] [float] NOT NULL,\r\n" +
            "    [ActivityEfficiencyError] [float] NOT NULL,\r\n" +
            "    CONSTRAINT [PK_RadiationSourceEfficiencys] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[DBId] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");

            // These three columns are nullable, so SQL Server gives existing measurements NULL.
            // The defaults apply only to later inserts that leave the column out.
            context.ExecuteCommand("ALTER TABLE Measurements ADD GpsLongitude [FLOAT] DEFAULT(0)");
            context.ExecuteCommand("ALTER TABLE Measurements ADD GpsLatitude [FLOAT] DEFAULT(0)");
            context.ExecuteCommand("ALTER TABLE Measurements ADD LocationDescription NVARCHAR(1000) DEFAULT('')");

            UpgradeHashesForCalibration3(context);
        }

        /// <summary>
        /// Removes Calibrations.DetectorID and Created, so a calibration no longer names its
        /// detector. Instead, each detector gets a CalibrationID, and calibrations get a Hash that
        /// starts empty for existing rows.
        /// </summary>
        private void UpgradeHashesForCalibration3(DBContext context)
        {
            context.ExecuteCommand("ALTER TABLE Calibrations DROP COLUMN Created");
            context.ExecuteCommand("ALTER TABLE Calibrations DROP COLUMN DetectorID");
            context.ExecuteCommand("ALTER TABLE Calibrations ADD [Hash] NVARCHAR(50) NOT NULL DEFAULT('')");
            // Existing detectors get CalibrationID 0, not the -1 that the other reference columns
            // in these steps use.
            context.ExecuteCommand("ALTER TABLE Detectors ADD CalibrationID bigint NOT NULL DEFAULT(0)");
            // This column is nullable with no default, so existing detectors have NULL here. The 4
            // to 5 step later changes its type to DateTime2.
            context.ExecuteCommand("ALTER TABLE Detectors ADD LastCalibrated DATETIME");
        }
    }
}
