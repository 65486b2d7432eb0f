/*
 * Schema step from version 11 to 12 that runs three raw SQL commands in order through the context.
 * It creates the RateMonitors table, then the RateMonitorIntervals table, then adds EnergyBinWidth
 * to Measurements. Both new tables use a bigint IDENTITY column as a clustered primary key, so the
 * database assigns their IDs.
 */
using System.Data.Linq;

namespace SpectDB.DBUpdater {
    class Update11To12 : IDBUpdateStep {
        public int FromVersion {
            get {
                return 11;
            }
        }

        public int ToVersion {
            get {
                return 12;
            }
        }

        /// <summary>
        /// The closing ALTER adds EnergyBinWidth as NOT NULL with a default. Existing Measurements
        /// rows are filled with that default and so match the non-nullable EnergyBinWidth property
        /// of DBMeasurement.
        /// </summary>
        public void Upgrade(DBContext context) {
            // create new tables for the rate monitor and start measurement interval definitions
            context.ExecuteCommand(
                "CREATE TABLE [dbo].[RateMonitors](\r\n" +
                "\t[RateMonitorID] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
                "\t[DetectorID] [bigint] NOT NULL,\r\n" +
                "\t[Name] [nvarchar](200) NOT NULL,\r\n" +
                "\t[StartChannel] [int] NOT NULL,\r\n" +
                "\t[EndChannel] [int] NOT NULL,\r\n" +
                "\t[AlarmEnabled] [bit] NOT NULL,\r\n" +
                "\t[AlarmMinCounts] [int] NOT NULL,\r\n" +
                "    [AlarmMaxCounts] [int] NOT NULL,\r\n" +
                "\t[AlarmAverageTime] [int] NOT NULL,\r\n" +
                " CONSTRAINT [PK_RateMonitors] PRIMARY KEY CLUSTERED \r\n" +
                "(\r\n" +
                "\t[RateMonitorID] ASC\r\n" +
                ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
                ") ON [PRIMARY]");

            // Each interval points to its monitor through RateMonitorID. Counts is stored as
            // unbounded varchar text rather than as child rows.
            context.ExecuteCommand(
                "CREATE TABLE [dbo].[RateMonitorIntervals](\r\n" +
                "\t[RateMonitorIntervalID] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
                "\t[RateMonitorID] [bigint] NOT NULL,\r\n" +
                "\t[IntervalSeconds] [int] NOT NULL,\r\n" +
                "\t[StartTime] [datetime2] NOT NULL,\r\n" +
                "\t[Counts] [varchar](max) NOT NULL,\r\n" +
                " CONSTRAINT [PK_RateMonitorIntervals] PRIMARY KEY CLUSTERED \r\n" +
                "(\r\n" +
                "\t[RateMonitorIntervalID] ASC\r\n" +
                ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
                ") ON [PRIMARY]");

            // add new field to the meas rec
            context.ExecuteCommand("ALTER TABLE Measurements ADD [EnergyBinWidth] [float] NOT NULL DEFAULT(0.8275)");
        }
    }
}
