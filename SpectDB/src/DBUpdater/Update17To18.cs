/*
 * Moves the schema from version 17 to 18. It adds an Intensity column to EnergyLines, creates a
 * header table and a point table for efficiency calibrations, and gives both Measurements and
 * Detectors a reference column for them.
 */
namespace SpectDB.DBUpdater
{
    class Update17To18 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 17;
            }
        }

        public int ToVersion
        {
            get
            {
                return 18;
            }
        }

        public void Upgrade(DBContext context)
        {
            // Existing energy lines receive an Intensity of 0 through the NOT NULL default.
            context.ExecuteCommand("ALTER TABLE EnergyLines ADD [Intensity] [float] NOT NULL DEFAULT (0)");

            // Each calibration carries a Hash, a PeakROIWidthFactor, a CurveEquation code, an
            // OrderOfFit and a favourite flag, with CalibrationID as its identity key.
            context.ExecuteCommand("CREATE TABLE [dbo].[EfficiencyCalibrations](\r\n" +
            "	[CalibrationID] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "	[Hash] [nvarchar](50) NOT NULL,\r\n" +
            "	[PeakROIWidthFactor] [float] NOT NULL,\r\n" +
            "	[CurveEquation] [int] NOT NULL,\r\n" +
            "	[DisplayName] [nvarchar](200) NOT NULL,\r\n" +
            "	[OrderOfFit] [int] NOT NULL,\r\n" +
            "	[IsFavourite] [bit] NOT NULL\r\n" +
            " CONSTRAINT [PK_EfficiencyCalibration] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[CalibrationID] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");

            // Points link to their calibration only through CalibrationID. Unlike the resolution
            // points created in the 8 to 9 step, no foreign key or cascade delete is declared, so
            // removing a calibration row leaves its points in place.
            context.ExecuteCommand("CREATE TABLE [dbo].[EfficiencyCalibrationPoints](\r\n" +
            "	[PointID] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "	[CalibrationID] [bigint] NOT NULL,\r\n" +
            "	[Energy] [float] NOT NULL,\r\n" +
            "	[Efficiency] [float] NOT NULL,\r\n" +
            "	[EfficiencyError] [float] NOT NULL\r\n" +
            " CONSTRAINT [PK_EfficiencyCalibrationPoints] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[PointID] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");

            // -1 marks a measurement or detector with no efficiency calibration, since
            // CalibrationID starts at 1.
            context.ExecuteCommand("ALTER TABLE Measurements ADD [EfficiencyCalibrationID] [bigint] NOT NULL DEFAULT(-1)");
            context.ExecuteCommand("ALTER TABLE Detectors ADD [EfficiencyCalibrationID] [bigint] NOT NULL DEFAULT(-1)");
        }
    }
}
