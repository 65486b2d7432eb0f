/*
 * Moves the schema from version 8 to 9. Detectors and measurements each gain a
 * ResolutionCalibrationID and an EventDeadTime. A calibration table and a child point table are
 * created and joined by a cascading foreign key, whose statement must follow both CREATE TABLE
 * statements.
 */
namespace SpectDB.DBUpdater
{
    class Update8To9 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 8;
            }
        }

        public int ToVersion
        {
            get
            {
                return 9;
            }
        }

        public void Upgrade(DBContext context)
        {
            // -1 marks a detector or measurement with no resolution calibration, since
            // ResolutionCalibrationID starts at 1.
            context.ExecuteCommand("ALTER TABLE Detectors ADD [ResolutionCalibrationID] [bigint] NOT NULL DEFAULT (-1)");
            context.ExecuteCommand("ALTER TABLE Measurements ADD [ResolutionCalibrationID] [bigint] NOT NULL DEFAULT (-1)");

            context.ExecuteCommand("CREATE TABLE [ResolutionCalibrations](\r\n" +
            "	[ResolutionCalibrationID] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "	[Hash] nvarchar(50) NOT NULL,\r\n" +
            " CONSTRAINT [PK_ResolutionCalibrations] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[ResolutionCalibrationID] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");

            // Each point stores an Energy and EnergyFactor pair for one ResolutionCalibrationID.
            context.ExecuteCommand("CREATE TABLE [ResolutionCalibrationPoints](\r\n" +
            "	[PointID] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "	[ResolutionCalibrationID] [bigint] NOT NULL,\r\n" +
            "	[Energy] [float] NOT NULL,\r\n" +
            "	[EnergyFactor] [float] NOT NULL,\r\n" +
            " CONSTRAINT [PK_ResolutionCalibrationPoints] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[PointID] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");


            // Deleting a ResolutionCalibrations row removes all of its points. WITH CHECK finds
            // nothing to reject, because the point table is new and empty.
            context.ExecuteCommand("ALTER TABLE [ResolutionCalibrationPoints]  WITH CHECK ADD  CONSTRAINT [fk_resolutionCalibrationPoints_Calibration] FOREIGN KEY([ResolutionCalibrationID])\r\n" +
            "REFERENCES [dbo].[ResolutionCalibrations] ([ResolutionCalibrationID]) ON DELETE CASCADE");

            // Existing measurements, and detectors on the next line, both take an EventDeadTime of
            // 1.0e-5 from the NOT NULL default.
            context.ExecuteCommand("ALTER TABLE [Measurements] ADD [EventDeadTime] [float] NOT NULL DEFAULT (1.0e-5)");
            context.ExecuteCommand("ALTER TABLE [Detectors] ADD [EventDeadTime] [float] NOT NULL DEFAULT (1.0e-5)");
        }
    }
}
