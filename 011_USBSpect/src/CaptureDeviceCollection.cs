using System;
using System.Collections.Generic;
using System.Linq;
using SpectDB;

namespace USBSpect
{
    /// <summary>
    /// The capture devices in the database, read on first use and found by hardware serial. A
    /// device added here is saved to its row through its OnSave event.
    /// </summary>
    public class CaptureDeviceCollection
    {
        private List<CaptureDevice> _devices;

        private List<CaptureDevice> Devices
        {
            get
            {
                if (_devices == null)
                {
                    _devices = new List<CaptureDevice>();
                    using (DBContext context = DB.CreateContext())
                    {
                        foreach (DBCaptureDevice row in context.CaptureDevices.ToList())
                        {
                            CaptureDevice device = new CaptureDevice();
                            device.LoadFromDB(context, row);
                            Add(device);
                        }
                    }
                }
                return _devices;
            }
        }

        /// <summary>
        /// Null when no device has the serial.
        /// </summary>
        public CaptureDevice this[string hardwareSerial]
        {
            get { return Devices.FirstOrDefault(d => string.Equals(d.HardwareSerial, hardwareSerial, StringComparison.OrdinalIgnoreCase)); }
        }

        public void Add(CaptureDevice device)
        {
            Devices.Add(device);
            device.OnSave += Device_OnSave;
        }

        private void Device_OnSave(object sender, DBContext existingContext)
        {
            CaptureDevice device = (CaptureDevice)sender;
            DBContext context = existingContext ?? DB.CreateContext();
            try
            {
                DBCaptureDevice row = context.CaptureDevices.FirstOrDefault(x => x.DBId == device.DBId);
                if (row == null)
                {
                    row = new DBCaptureDevice();
                    context.CaptureDevices.InsertOnSubmit(row);
                }
                device.SaveToDB(context, row);
            }
            finally
            {
                if (existingContext == null)
                    context.Dispose();
            }
        }
    }

    /// <summary>
    /// Kept by DBMgr beside the capture devices; nothing reads it yet.
    /// </summary>
    public class FluenceDataCollection
    {
    }
}
