/*
 * Moves the schema from version 9 to 10 by adding two tables for neutron measurement data and a
 * flags column on detectors.
 */
using System;

namespace SpectDB.DBUpdater
{
    class Update9To10 : IDBUpdateStep
    {
        public int FromVersion => 9;
        public int ToVersion => 10;

        public void Upgrade(DBContext context)
        {
            // Measurements are keyed by an identity MeasurementID; DetectorID and LocationImageID
            // are NOT NULL, but this statement declares no foreign key constraint on them.
            context.ExecuteCommand(@"CREATE TABLE [dbo].[NeutronMeasurements](
	[MeasurementID] [bigint] IDENTITY(1,1) NOT NULL,
	[DetectorID] [bigint] NOT NULL,
	[Name] [nvarchar](300) NULL,
	[Created] [datetime2](7) NULL,
	[ModifiedDate] [datetime2](7) NULL,
	[AcquisitionDate] [datetime2](7) NULL,
	[RealTime] [float] NOT NULL,
	[LiveTime] [float] NOT NULL,
	[EventDeadTime] [float] NOT NULL,
	[Description] [nvarchar](1000) NULL,
	[GpsLongitude] [float] NULL,
	[GpsLatitude] [float] NULL,
	[LocationDescription] [nvarchar](1000) NULL,
	[ImportPath] [nvarchar](1000) NULL,
	[LocationImageID] [bigint] NOT NULL,
	[MeasuredCounts] [bigint] NOT NULL,
 CONSTRAINT [PK_NeutronMeasurements] PRIMARY KEY CLUSTERED 
(
	[MeasurementID] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]");
            // Holds per-detector summaries; each row carries a MeasurementID, but nothing here
            // ties that column to NeutronMeasurements at the database level.
            context.ExecuteCommand(@"CREATE TABLE [dbo].[NeutronSummarys](
	[DBId] [bigint] IDENTITY(1,1) NOT NULL,
	[MeasurementID] [bigint] NOT NULL,
	[NeutronDetectorSerial] [nvarchar](50) NOT NULL,
	[DetectorType] [nvarchar](50) NOT NULL,
	[MeasuredCounts] [bigint] NOT NULL,
	[LiveTime] [float] NOT NULL,
	[RealTime] [float] NOT NULL,
 CONSTRAINT [PK_NeutronSummarys] PRIMARY KEY CLUSTERED 
(
	[DBId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]");
            // The DEFAULT lets a NOT NULL column be added to a table that already has rows, so
            // existing detectors get Flags = 0.
            context.ExecuteCommand("ALTER TABLE Detectors ADD [Flags] [int] NOT NULL DEFAULT(0)");
        }
    }
}
