/*
 * Schema step from version 13 to 14 that reshapes the Detectors table with six statements run in
 * order. VendorID and DeviceHash are added as NOT NULL columns whose defaults fill existing rows.
 * DeviceInstanceId is dropped together with its data. Gain, DiffGain and HighVoltage are retyped
 * to int.
 */
using System.Data.Linq;

namespace SpectDB.DBUpdater {
    class Update13To14 : IDBUpdateStep {
        public int FromVersion {
            get {
                return 13;
            }
        }

        public int ToVersion {
            get {
                return 14;
            }
        }

        public void Upgrade(DBContext context) {
            context.ExecuteCommand("ALTER TABLE Detectors ADD [VendorID] [int] NOT NULL DEFAULT(0x4d8)");
            context.ExecuteCommand("ALTER TABLE Detectors DROP COLUMN [DeviceInstanceId]");
            context.ExecuteCommand("ALTER TABLE Detectors ADD [DeviceHash] [bigint] NOT NULL DEFAULT(0)");
            context.ExecuteCommand("ALTER TABLE Detectors ALTER COLUMN [Gain] [int]");
            context.ExecuteCommand("ALTER TABLE Detectors ALTER COLUMN [DiffGain] [int]");
            context.ExecuteCommand("ALTER TABLE Detectors ALTER COLUMN [HighVoltage] [int]");
        }
    }
}
