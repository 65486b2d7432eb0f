using System;

namespace SpectDB.DBUpdater
{
    /// <summary>
    /// Moves the schema from version 1 to 2: removes orphaned source configs and adds cascade
    /// delete and a modified date.
    /// </summary>
    class Update1To2 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 1;
            }
        }

        public int ToVersion
        {
            get
            {
                return 2;
            }
        }

        public void Upgrade(DBContext context)
        {
            // Clean up orphaned nuclides - used to leave data behind before the cascade delete was added. Same with measurements.
            context.ExecuteCommand("DELETE RadiationSourceConfigs FROM RadiationSourceConfigs LEFT JOIN AnalysisConfigs ON AnalysisConfigs.AnalysisConfigID = RadiationSourceConfigs.AnalysisConfigID WHERE AnalysisConfigs.AnalysisConfigID IS NULL");

            // Add ON DELETE CASCADE TO RadiationSourceConfigs
            context.ExecuteCommand("ALTER TABLE RadiationSourceConfigs WITH CHECK ADD CONSTRAINT fk_radiationSourceConfigs_AnalysisConfigID FOREIGN KEY (AnalysisConfigID) REFERENCES AnalysisConfigs (AnalysisConfigID) ON DELETE CASCADE");

            // Added this rows which is needed when Updating/Deleting measurements
            context.ExecuteCommand("ALTER TABLE Measurements ADD ModifiedDate DateTime NULL");
            // Seeds the new nullable column so existing rows start with their creation time rather
            // than NULL.
            context.ExecuteCommand("UPDATE measurements SET ModifiedDate = Created");
        }
    }
}
