/*
 * Moves the schema from version 7 to 8 by adding a non-null AcquisitionDate to Measurements.
 */
namespace SpectDB.DBUpdater
{
    class Update7To8 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 7;
            }
        }

        public int ToVersion
        {
            get
            {
                return 8;
            }
        }

        public void Upgrade(DBContext context)
        {
            context.ExecuteCommand("ALTER TABLE Measurements ADD [AcquisitionDate] DateTime2 NOT NULL DEFAULT(GetDate())");
            // Overwrites the upgrade-time default with each row's ModifiedDate, so existing rows
            // carry their last modification time instead of the time of the upgrade.
            context.ExecuteCommand("UPDATE Measurements SET [AcquisitionDate] = [ModifiedDate]");
        }
    }
}
