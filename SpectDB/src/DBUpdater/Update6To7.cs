/*
 * Moves the schema from version 6 to 7 by creating the RadiationSourceCalibrationEfficiencys
 * table. It is keyed per source and energy line and holds a PeakRoiWidthFactor in place of the
 * ContainerType column found in RadiationSourceEfficiencys.
 */
namespace SpectDB.DBUpdater
{
    class Update6To7 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 6;
            }
        }

        public int ToVersion
        {
            get
            {
                return 7;
            }
        }

        public void Upgrade(DBContext context)
        {
            // The INFORMATION_SCHEMA check makes the CREATE run only when no dbo table of that
            // name exists. A database that already has the table therefore passes through this
            // step unchanged.
            context.ExecuteCommand("IF (NOT EXISTS (SELECT * \r\n" +
                 "                 FROM INFORMATION_SCHEMA.TABLES \r\n" +
                 "                 WHERE TABLE_SCHEMA = 'dbo' \r\n" +
                 "                 AND  TABLE_NAME = 'RadiationSourceCalibrationEfficiencys'))\r\n" +
            "BEGIN\r\n" +
            "CREATE TABLE [RadiationSourceCalibrationEfficiencys](\r\n" +
            "	[DBId] [int] IDENTITY(1,1) NOT NULL,\r\n" +
            "    [RadiationSourceID] [uniqueidentifier] NOT NULL,\r\n" +
            "    [EnergyLineID] [uniqueidentifier] NOT NULL,\r\n" +
            "    [PeakRoiWidthFactor] [float] NOT NULL,\r\n" +
            "    [ActivityEfficiency] [float] NOT NULL,\r\n" +
            "    [ActivityEfficiencyError] [float] NOT NULL,\r\n" +
            "    CONSTRAINT [PK_RadiationSourceCalibrationEfficiencys] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[DBId] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]\r\n" +
            "END");
        }
    }
}
