/*
 * Schema step that takes a version 10 database to version 11 by adding an LLD integer column to
 * NeutronMeasurements. NOT NULL with DEFAULT(0) fills existing rows with 0, so the ALTER also
 * works on a table that already holds rows.
 */
using System.Data.Linq;

namespace SpectDB.DBUpdater {
    class Update10To11 : IDBUpdateStep {
        public int FromVersion {
            get {
                return 10;
            }
        }

        public int ToVersion {
            get {
                return 11;
            }
        }

        public void Upgrade(DBContext context) {
            // add a new field to the neutron meas
            context.ExecuteCommand("ALTER TABLE NeutronMeasurements ADD [LLD] [int] NOT NULL DEFAULT(0)");
        }
    }
}
