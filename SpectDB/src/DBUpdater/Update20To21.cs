/*
 * Moves the schema from version 20 to 21 by adding a FitOrder column to Calibrations; existing
 * calibrations receive 1 through the NOT NULL default.
 */
namespace SpectDB.DBUpdater
{
    class Update20To21 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 20;
            }
        }

        public int ToVersion
        {
            get
            {
                return 21;
            }
        }

        public void Upgrade(DBContext context)
        {
            context.ExecuteCommand("ALTER TABLE Calibrations ADD [FitOrder] [int] NOT NULL DEFAULT (1)");
        }
    }
}
