/*
 * Moves the schema from version 4 to 5 in one long Upgrade. It labels detectors by product family
 * and widens date columns to DateTime2. It adds image and dose rate columns along with a Files
 * table, creates two result tables, and extends RadiationSources and EnergyLines with name, custom
 * and region columns. The family statements rely on their order: add the column, label the known
 * types, then clear the remaining NULLs.
 */
namespace SpectDB.DBUpdater
{
    class Update4To5 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 4;
            }
        }

        public int ToVersion
        {
            get
            {
                return 5;
            }
        }

        public void Upgrade(DBContext context)
        {
            context.ExecuteCommand("ALTER TABLE Measurements Add [ImportPath] NVARCHAR(1000) DEFAULT NULL");
            // This column is nullable with a default, so SQL Server gives existing detectors NULL
            // here, not the empty string. The last family UPDATE below deals with that.
            context.ExecuteCommand("ALTER TABLE Detectors Add [ProductFamily] NVARCHAR(200) DEFAULT ''");
            context.ExecuteCommand("ALTER TABLE Detectors Add [DeviceSerial] NVARCHAR(50) DEFAULT NULL");
            // Labels are chosen by DetectorType code, and the codes on this line and the next
            // share the same label.
            context.ExecuteCommand("UPDATE Detectors SET [ProductFamily] = 'GR1 Family' WHERE DetectorType = 0x0000");
            context.ExecuteCommand("UPDATE Detectors SET [ProductFamily] = 'GR1 Family' WHERE DetectorType = 0x0101");
            context.ExecuteCommand("UPDATE Detectors SET [ProductFamily] = 'MCA' WHERE DetectorType = 0x0011");
            context.ExecuteCommand("UPDATE Detectors SET [ProductFamily] = 'RadAngel' WHERE DetectorType = 0x0100");
            context.ExecuteCommand("UPDATE Detectors SET [ProductFamily] = 'DevKit' WHERE DetectorType = 0x82cd");
            // Catches every detector whose DetectorType matched none of the five codes above. For
            // example, any other code ends up as an empty string rather than NULL.
            context.ExecuteCommand("UPDATE Detectors SET [ProductFamily] = '' WHERE ProductFamily IS NULL");

            // Converts existing DateTime columns to DateTime2, including ModifiedDate from the 1
            // to 2 step and LastCalibrated from the 2 to 3 step.
            context.ExecuteCommand("ALTER TABLE Measurements ALTER COLUMN [Created] DateTime2");
            context.ExecuteCommand("ALTER TABLE Measurements ALTER COLUMN [ModifiedDate] DateTime2");
            context.ExecuteCommand("ALTER TABLE Detectors ALTER COLUMN [LastConnected] DateTime2");
            context.ExecuteCommand("ALTER TABLE Detectors ALTER COLUMN [LastCalibrated] DateTime2");

            // Add support for storing cropped rad bar images into the db, and aggregated dose rate
            context.ExecuteCommand("ALTER TABLE Measurements ADD [RadBarImageFileID] [bigint] DEFAULT (-1) NOT NULL");
            // Existing measurements start at a TotalDoseRate of 0 through the NOT NULL default.
            context.ExecuteCommand("ALTER TABLE Measurements ADD [TotalDoseRate] [FLOAT] DEFAULT (0) NOT NULL");
            // FileType and Data are both nullable. The -1 default of RadBarImageFileID lies below
            // DBId's first identity value of 1.
            context.ExecuteCommand("CREATE TABLE [Files](\r\n" +
            "	[DBId] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "	[FileType] nvarchar(50),\r\n" +
            "    [Data] varbinary(MAX)\r\n" +
            " CONSTRAINT [PK_Files] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[DBId] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");

            // MeasurementID has no unique constraint or foreign key, so the schema allows several
            // result rows per measurement and does not tie them to it.
            context.ExecuteCommand("CREATE TABLE [RNIDResults](\r\n" +
            "	[DBId] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "	[MeasurementID] bigint NOT NULL,\r\n" +
            "    [ResultsCSV] nvarchar(MAX) NOT NULL,\r\n" +
            " CONSTRAINT [PK_RNIDResults] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[DBId] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");

            // Each row stores Activity, Error, MDA and CriticalLimit for a MeasurementID,
            // RadiationSourceID and EnergyLineID. No constraint limits how many rows share those
            // IDs.
            context.ExecuteCommand("CREATE TABLE [RaymonActivityResults](\r\n" +
            "	[DBId] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "	[MeasurementID] bigint NOT NULL,\r\n" +
            "    [RadiationSourceID] uniqueidentifier NOT NULL,\r\n" +
            "    [EnergyLineID] uniqueidentifier NOT NULL,\r\n" +
            "    [Error] float NOT NULL,\r\n" +
            "    [MDA] float NOT NULL,\r\n" +
            "    [Activity] float NOT NULL,\r\n" +
            "    [CriticalLimit] float NOT NULL\r\n" +
            " CONSTRAINT [PK_RaymonActivityResults] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[DBId] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");

            // Support proper SelfDescribing Nuclide
            context.ExecuteCommand("ALTER TABLE RadiationSources ADD [Name] nvarchar(255) DEFAULT('') NOT NULL");
            context.ExecuteCommand("ALTER TABLE RadiationSources ADD IsCustom bit DEFAULT(0) NOT NULL");
            // Existing sources get the time of the upgrade as their Modified value.
            context.ExecuteCommand("ALTER TABLE RadiationSources ADD Modified datetime2 NOT NULL DEFAULT(GetDate())");
            // Through the defaults here and below, existing energy lines get Background 3, a
            // region running from 0 to 0, and IsCustom 0.
            context.ExecuteCommand("ALTER TABLE EnergyLines ADD Background float NOT NULL DEFAULT(3)");
            context.ExecuteCommand("ALTER TABLE EnergyLines ADD roiBegin float NOT NULL DEFAULT(0)");
            context.ExecuteCommand("ALTER TABLE EnergyLines ADD roiEnd float NOT NULL DEFAULT(0)");
            context.ExecuteCommand("ALTER TABLE EnergyLines ADD IsCustom bit DEFAULT(0) NOT NULL");
        }
    }
}
