/*
 * Brings the database schema up to a requested version by running versioned update steps in
 * sequence inside one scoped transaction, then recording the reached version in GlobalSettings.
 * Each step declares the version it starts from and the one it produces, and AttemptUpgrade chains
 * them by matching the current version against each step's FromVersion.
 */
using System.IO;
using SpectDB.DBUpdater;

namespace SpectDB.DBUpdater
{
    internal interface IDBUpdateStep
    {
        int FromVersion { get; }
        int ToVersion { get; }

        void Upgrade(DBContext context);
    }
}

namespace SpectDB.DBUpdater
{
    class DBUpgrader
    {
        /// <summary>
        /// Must stay in ascending order: the loop makes a single pass, so a step listed before its
        /// predecessor would be skipped.
        /// </summary>
        IDBUpdateStep[] _upgradeSteps = new IDBUpdateStep[]
        {
            new Update1To2(), new Update2To3(), new Update3To4(), new Update4To5(), new Update5To6(), new Update6To7(),
            new Update7To8(), new Update8To9(), new Update9To10(), new Update10To11(), new Update11To12(),
            new Update12To13(), new Update13To14(), new Update14To15(), new Update15To16(), new Update16To17(),new Update17To18(),
            new Update18To19(),new Update19To20(),new Update20To21()
        };

        internal bool AttemptUpgrade(int targetVersion, System.IO.Stream radiationSourceDBXmlFile)
        {
            using (var context = DB.CreateContext())
            {
                using (var transaction = new ScopedTransaction(context))
                {
                    int currentVersion = context.GetDatabaseVersion();
                    if (currentVersion == targetVersion) return true;
                    // A database newer than the target skips this loop and then fails the check
                    // below.
                    if (currentVersion < targetVersion)
                    {
                        foreach (var step in _upgradeSteps)
                        {
                            if (step.FromVersion != currentVersion) continue;
                            // Example: at version 7 with target 9, Update7To8 runs, then
                            // Update8To9, and the loop stops once the version reaches 9.
                            step.Upgrade(context);
                            context.SubmitChanges();
                            currentVersion = step.ToVersion;
                            if (currentVersion == targetVersion) break;
                        }
                    }

                    if(currentVersion != targetVersion)
                    {
                        transaction.Rollback();
                        return false;
                    }
                    SetDBVersion(context, currentVersion);
                    transaction.Commit();
                }

                // Reads the version again after committing to confirm the new value was stored.
                return (context.GetDatabaseVersion() == targetVersion);
            }
        }

        private static void SetDBVersion(DBContext context, int version)
        {
            context.ExecuteCommand($"UPDATE GlobalSettings SET Value = {version} WHERE Name='DbVersion'");
        }
    }
}
