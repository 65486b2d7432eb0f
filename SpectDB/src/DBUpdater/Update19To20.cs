/*
 * Moves the schema from version 19 to 20 by adding an IsCustomValue flag, which existing rows
 * receive as 0, to the table created conditionally in the 6 to 7 step.
 */
namespace SpectDB.DBUpdater
{
    class Update19To20 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 19;
            }
        }

        public int ToVersion
        {
            get
            {
                return 20;
            }
        }

        public void Upgrade(DBContext context)
        {
            context.ExecuteCommand("ALTER TABLE RadiationSourceCalibrationEfficiencys ADD [IsCustomValue] [bit] NOT NULL DEFAULT (0)");
        }
    }
}
