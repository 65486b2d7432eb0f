/*
 * Moves the schema from version 16 to 17 by turning the per-detector ProductFamily and
 * DeviceSerial columns into rows of a new CaptureDevices table. Upgrade first creates the table
 * and adds -1 reference columns to both measurement tables. It then inserts one device for each
 * matching detector that has a serial and points that detector's measurements at it. Next it
 * creates a single fallback device for every row still at -1. The old detector columns are dropped
 * only at the very end, after the query that reads them has run.
 */
using System;

namespace SpectDB.DBUpdater
{
    class Update16To17 : IDBUpdateStep
    {
        public int FromVersion
        {
            get
            {
                return 16;
            }
        }

        public int ToVersion
        {
            get
            {
                return 17;
            }
        }

        public void Upgrade(DBContext context)
        {
            context.ExecuteCommand("CREATE TABLE [dbo].[CaptureDevices](\r\n" +
           "	[DBId] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
           "	[Type] [nvarchar](200) NOT NULL,\r\n" +
           "	[HardwareSerial] [nvarchar](200) NOT NULL,\r\n" +
           "	[CaptureSerial] [nvarchar](50) NOT NULL,\r\n" +
           " CONSTRAINT [PK_CaptureDevices] PRIMARY KEY CLUSTERED \r\n" +
           "(\r\n" +
           "	[DBId] ASC\r\n" +
           ")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n" +
           ") ON [PRIMARY]");

            context.ExecuteCommand("ALTER TABLE [dbo].[Measurements] ADD [CaptureDeviceID] [bigint] NOT NULL DEFAULT (-1)");
            context.ExecuteCommand("ALTER TABLE [dbo].[NeutronMeasurements] ADD [CaptureDeviceID] [bigint] NOT NULL DEFAULT (-1)");

            // Migrate any raymon detectors
            foreach (DetectorQueryResult16 detector in context.ExecuteQuery<DetectorQueryResult16>("SELECT DetectorID, DeviceSerial FROM [dbo].[Detectors] WHERE ProductFamily = 'RAYMON'"))
            {
                // A detector with a blank serial gets no device, so its measurements stay at -1
                // and are later assigned to the fallback device.
                if (String.IsNullOrWhiteSpace(detector.DeviceSerial)) continue;

                DBCaptureDevice captureDevice = new DBCaptureDevice();
                captureDevice.HardwareSerial = "Unknown";
                captureDevice.CaptureSerial = detector.DeviceSerial;
                captureDevice.Type = "RAYMON";

                context.CaptureDevices.InsertOnSubmit(captureDevice);
                // Submitting inside the loop makes the insert run before its DBId is read for the
                // UPDATE just below.
                context.SubmitChanges();

                string update = "UPDATE Measurements SET CaptureDeviceID={0} WHERE DetectorID = {1}";

                // Only Measurements is matched by DetectorID here, so every NeutronMeasurements
                // row ends up on the fallback device.
                context.ExecuteCommand(update,
                    captureDevice.DBId,
                    detector.DetectorID);
            }

            DBCaptureDevice unknownDevice = DBCaptureDevice.CreateUnknownDevice();
            context.CaptureDevices.InsertOnSubmit(unknownDevice);
            context.SubmitChanges();

            // Assign all non raymon devices to an Unknown Device
            context.ExecuteCommand("UPDATE Measurements SET CaptureDeviceID={0} WHERE CaptureDeviceID = -1", unknownDevice.DBId);
            context.ExecuteCommand("UPDATE NeutronMeasurements SET CaptureDeviceID={0} WHERE CaptureDeviceID = -1", unknownDevice.DBId);
            context.SubmitChanges();

            // Remove old columns, no longer used
            context.ExecuteCommand("ALTER TABLE [dbo].[Detectors] DROP COLUMN [ProductFamily], [DeviceSerial];");
        }

        /// <summary>
        /// Receives the two columns of the detector query, matched to these properties by name.
        /// </summary>
        private class DetectorQueryResult16
        {
            public long DetectorID { get; set; }
            public string DeviceSerial { get; set; }
        }

    }
}
