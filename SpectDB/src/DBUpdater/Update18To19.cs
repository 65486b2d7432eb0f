/*
 * Moves the schema from version 18 to 19 by adding an IsCustomValue flag to
 * RadiationSourceEfficiencys; existing rows receive 0 through the NOT NULL default.
 */
namespace SpectDB.DBUpdater
{
    class Update18To19 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 18;
            }
        }

        public int ToVersion
        {
            get
            {
                return 19;
            }
        }

        public void Upgrade(DBContext context)
        {
            context.ExecuteCommand("ALTER TABLE RadiationSourceEfficiencys ADD [IsCustomValue] [bit] NOT NULL DEFAULT (0)");
        }
    }
}
