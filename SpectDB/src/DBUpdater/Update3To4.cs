/*
 * Declares the move from schema version 3 to 4 with an empty Upgrade, so this step runs no SQL at
 * all.
 */
namespace SpectDB.DBUpdater
{
    class Update3To4 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 3;
            }
        }

        public int ToVersion
        {
            get
            {
                return 4;
            }
        }

        public void Upgrade(DBContext context)
        {
            /* No schema changes between these versions. */
        }
    }
}
