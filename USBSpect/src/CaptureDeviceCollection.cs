/*
 * Maps DBCaptureDevice rows of a DBContext to CaptureDevice objects through the hooks that
 * DBCollectionBase calls, and adds a lookup by hardware serial. That lookup first scans the
 * objects already held in _list and queries the database only when none matches, then loads the
 * found row through the id indexer.
 */
using SpectDB;
using System.Linq;

namespace USBSpect
{
    /// <summary>
    /// The capture devices known to the database, looked up by id or by hardware serial.
    /// </summary>
    public class CaptureDeviceCollection : DBCollectionBase<CaptureDevice, long, DBCaptureDevice>
    {
        protected override DBCaptureDevice GetDBObject(DBContext context, long id)
        {
            // SingleOrDefault gives null when no row has this id and throws when more than one
            // does.
            return context.CaptureDevices.Where(x => x.DBId == id).SingleOrDefault();
        }

        protected override void AddDBObject(DBContext context, DBCaptureDevice dbObj)
        {
            // LINQ to SQL only queues the insert; it reaches the database when the context submits
            // its changes.
            context.CaptureDevices.InsertOnSubmit(dbObj);
        }

        protected override void DeleteDBObject(DBContext context, DBCaptureDevice dbObj)
        {
            context.CaptureDevices.DeleteOnSubmit(dbObj);
        }

        protected override long[] GetAllObjectIDs(DBContext context)
        {
            return context.CaptureDevices.Select(x => x.DBId).ToArray();
        }

        /// <summary>
        /// Null when no device, cached or stored, has this hardware serial.
        /// </summary>
        public CaptureDevice this[string hardwareSerial]
        {
            get
            {
                // Checking the loaded objects first avoids opening a database context for a device
                // that is already held.
                CaptureDevice device = _list.Cast<CaptureDevice>().FirstOrDefault(x => x.HardwareSerial == hardwareSerial);
                if (device != null)
                {
                    return device;
                }
                using (DBContext context = DB.CreateContext())
                {
                    long[] ids = context.CaptureDevices.Where(x => x.HardwareSerial == hardwareSerial).Select(x => x.DBId).ToArray();
                    // If several rows share the serial, the first id the query returns wins.
                    return ids.Length == 0 ? null : this[ids[0]];
                }
            }
        }
    }
}
