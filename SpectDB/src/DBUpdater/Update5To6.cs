/*
 * Moves the schema from version 5 to 6 by adding LocationImageID to Measurements; existing rows
 * are set to -1 through the NOT NULL default.
 */
namespace SpectDB.DBUpdater
{
    class Update5To6 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 5;
            }
        }

        public int ToVersion
        {
            get
            {
                return 6;
            }
        }

        public void Upgrade(DBContext context)
        {
            context.ExecuteCommand("ALTER TABLE Measurements ADD [LocationImageID] [bigint] DEFAULT (-1) NOT NULL");
        }
    }
}
