/*
 * Schema step from version 12 to 13 that adds AccumulatedRealTimes as text to
 * RateMonitorIntervals. The empty-string default fills rows already present, so NOT NULL holds.
 */
using System.Data.Linq;

namespace SpectDB.DBUpdater {
    class Update12To13 : IDBUpdateStep {
        public int FromVersion {
            get {
                return 12;
            }
        }

        public int ToVersion {
            get {
                return 13;
            }
        }

        public void Upgrade(DBContext context) {
            context.ExecuteCommand("ALTER TABLE RateMonitorIntervals ADD [AccumulatedRealTimes] [varchar](max) NOT NULL DEFAULT('')");
        }
    }
}
