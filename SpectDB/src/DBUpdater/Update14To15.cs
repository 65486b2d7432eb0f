/*
 * Moves the schema from version 14 to 15 in a single Upgrade call that sends raw SQL through the
 * context. It adds a flag column to RadiationSources, creates two new tables, adds a batch of
 * descriptive columns to Measurements and then back-fills one of them. The statements depend on
 * their order, because the final UPDATE writes to a column that the ALTER just before it creates.
 */
namespace SpectDB.DBUpdater
{
    class Update14To15 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 14;
            }
        }

        public int ToVersion
        {
            get
            {
                return 15;
            }
        }

        public void Upgrade(DBContext context)
        {
            //Added these rows which are needed for the self-describing RadiationSources.
            context.ExecuteCommand("ALTER TABLE RadiationSources ADD [IsNobleGas] [bit] NOT NULL DEFAULT(0)");

            // Each row pairs a RadiationSourceID with an EnergyLineID and holds Effective and
            // Thyroid values for Adult, Child and Infant, plus a CorrectionFactor. DBId is the
            // only key, and no foreign key or uniqueness is declared on the GUID pair.
            context.ExecuteCommand("CREATE TABLE [dbo].[RadiationSourceMIDA](\r\n" +
            "	[DBId] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "	[RadiationSourceID] [uniqueidentifier] NOT NULL,\r\n" +
            "	[EnergyLineID] [uniqueidentifier] NOT NULL,\r\n" +
            "	[EffectiveAdult] [float] NOT NULL,\r\n" +
            "	[ThyroidAdult] [float] NOT NULL,\r\n" +
            "	[EffectiveChild] [float] NOT NULL,\r\n" +
            "	[ThyroidChild] [float] NOT NULL,\r\n" +
            "	[EffectiveInfant] [float] NOT NULL,\r\n" +
            "	[ThyroidInfant] [float] NOT NULL,\r\n" +
            "	[CorrectionFactor] [float] NOT NULL,\r\n" +
            " CONSTRAINT [PK_RadiationSourceMIDA] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[DBId] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");


            context.ExecuteCommand("CREATE TABLE [dbo].[MIDAReportColourCodes](\r\n" +
            "	[DBId] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "	[DisplayName] [nvarchar](300) NULL,\r\n" +
            "	[AirborneActivityThreshold] [float] NOT NULL,\r\n" +
            "	[EvacuationERLThreshold] [float] NOT NULL,\r\n" +
            " CONSTRAINT [PK_MIDAReportColourCodes] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[DBId] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");

            // Every new column is NOT NULL with a default, so SQL Server fills existing
            // measurements with empty strings, 0.0, or the time of the upgrade for
            // ExposureDateTime.
            context.ExecuteCommand("ALTER table measurements ADD \r\n" +
            "[PowerStationName] [nvarchar](200) NOT NULL DEFAULT (''), \r\n" +
            "[MaypackID] [nvarchar](200) NOT NULL DEFAULT(''),\r\n" +
            "[SurveyPoint] [nvarchar](200) NOT NULL DEFAULT(''),\r\n" +
            "[NationalGridReference] [nvarchar](200) NOT NULL DEFAULT(''),\r\n" +
            "[MeasurementTakenBy] [nvarchar](200) NOT NULL DEFAULT(''),\r\n" +
            "[AnalysisOperator] [nvarchar](200) NOT NULL DEFAULT(''),\r\n" +
            "[Jig] [nvarchar](200) NOT NULL DEFAULT(''),\r\n" +
            "[AirborneActivity] [float] NOT NULL DEFAULT(0.0),\r\n" +
            "[ExposureDateTime] [datetime2] NOT NULL DEFAULT(GetDate()),\r\n" +
            "[AirSamplerStartVolume] [float] NOT NULL DEFAULT(0.0),\r\n" +
            "[AirSamplerStopVolume] [float] NOT NULL DEFAULT(0.0);");

            // Replaces the upgrade-time default with each row's AcquisitionDate, a column added in
            // the 7 to 8 step. For example, a measurement acquired a year ago then keeps that date
            // instead of appearing to have been exposed today.
            context.ExecuteCommand("UPDATE Measurements SET [ExposureDateTime] = [AcquisitionDate]");
        }
    }
}
