/*
 * Moves the schema from version 15 to 16 by creating the FluenceData table, which stores Data as
 * unbounded text together with a calibration intercept and gradient, and by giving Measurements a
 * column that refers to it.
 */
namespace SpectDB.DBUpdater
{
    class Update15To16 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 15;
            }
        }

        public int ToVersion
        {
            get
            {
                return 16;
            }
        }

        public void Upgrade(DBContext context)
        {
            // Added these rows to support storing the raw fluence data.
            context.ExecuteCommand("CREATE TABLE [dbo].[FluenceData](\r\n" +
            "	[DBId] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
            "	[Data] [nvarchar](max) NOT NULL,\r\n" +
            "	[CalIntercept] [float] NOT NULL,\r\n" +
            "	[CalGradient] [float] NOT NULL,\r\n" +
            " CONSTRAINT [PK_FluenceData] PRIMARY KEY CLUSTERED \r\n" +
            "(\r\n" +
            "	[DBId] ASC\r\n" +
            ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
            ") ON [PRIMARY]");

            // Existing measurements get FluenceDataID -1, which no FluenceData row can have,
            // because its identity starts at 1 and counts up.
            context.ExecuteCommand("ALTER TABLE [dbo].[Measurements] ADD [FluenceDataID] [bigint] NOT NULL DEFAULT (-1)");
        }
    }
}
