/*
 * Keeps one capture device's type, hardware serial and capture serial in memory and copies them to
 * and from a DBCaptureDevice row. Any property notification raised through OnPropertyChanged
 * clears Saved, so edits mark the object dirty until a load or a row-based save sets it back. The
 * parameterless and context-only saves only raise OnSave and leave the work to its subscriber,
 * while the overload that takes a row writes the fields and submits. GetUnknownDevice looks up the
 * unknown-serial entry in DBMgr's CaptureDevices and builds and adds one when the lookup gives
 * null.
 */
using SpectDB;
using System;
using System.ComponentModel;
using USBSpect;

namespace USBSpect
{
    public class CaptureDevice : ICollectionObject<long, DBCaptureDevice>, INotifyPropertyChanged
    {
        private long dbId;
        public long DBId { get { return dbId; } private set { if (dbId == value) return; dbId = value; OnPropertyChanged("DBId"); } }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Clears Saved before notifying. Saved's own setter raises its event directly so that
        /// setting Saved never resets itself.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            Saved = false;
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
       

        public event CollectionObjectSaveHandler OnSave;

        private string _type = String.Empty;
        public string Type { get { return _type; } set { if (_type != value) { _type = value; OnPropertyChanged("Type"); } } }

        private string _hardwareSerial = String.Empty;
        public string HardwareSerial { get { return _hardwareSerial; } 
            set { if (_hardwareSerial != value) { _hardwareSerial = value; OnPropertyChanged("HardwareSerial"); } }
        }

        private string _captureSerial = String.Empty;
        public string CaptureSerial
        {
            get
            {
                return _captureSerial;
            }
            set
            {
                if (_captureSerial != value)
                {
                    _captureSerial = value;
                    // IsUnknown is computed from the capture serial, so its change is announced
                    // along with the serial's.
                    OnPropertyChanged("IsUnknown");
                    OnPropertyChanged("CaptureSerial");
                }
            }
        }

        private bool saved;
        public bool Saved { get { return saved; } private set { if (saved == value) return; saved = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Saved")); } }


        /// <summary>
        /// Setting DBId to -1 goes through OnPropertyChanged and clears Saved, so Saved must be set
        /// to true afterwards, not before.
        /// </summary>
        public CaptureDevice()
        {
            DBId = -1;
            Saved = true;
        }

        public bool IsUnknown
        {
            // Case-insensitive: a serial differing from UNKNOWN_SERIAL_ID only in letter case
            // still counts as unknown.
            get { return (String.Compare(_captureSerial, DBCaptureDevice.UNKNOWN_SERIAL_ID, true) == 0); }
        }

        public void LoadFromDB(DBContext context, DBCaptureDevice dbObj)
        {
            DBId = dbObj.DBId;
            HardwareSerial = dbObj.HardwareSerial;
            CaptureSerial = dbObj.CaptureSerial;
            Type = dbObj.Type;
            // Each setter above cleared Saved, so the loaded state is marked saved only after all
            // fields are copied.
            Saved = true;
        }

        public void SaveToDB()
        {
            if (OnSave != null)
            {
                // Passes a null context to the handler; the overload below hands on the caller's
                // context instead.
                OnSave(this, null);
            }
        }
        public void SaveToDB(DBContext context)
        {
            if (OnSave != null)
            {
                OnSave(this, context);
            }
        }

        public void SaveToDB(DBContext context, DBCaptureDevice dbObj)
        {
            dbObj.Type = Type;
            dbObj.HardwareSerial = HardwareSerial;
            dbObj.CaptureSerial = CaptureSerial;
            context.SubmitChanges();
            // The id is read after SubmitChanges so that an id filled in by the submit is picked
            // up.
            DBId = dbObj.DBId;
            Saved = true;
        }

        public static CaptureDevice GetUnknownDevice()
        {

            CaptureDevice device = DBMgr.Instance.CaptureDevices[DBCaptureDevice.UNKNOWN_SERIAL_ID];

            if (device == null)
            {
                DBCaptureDevice dev = DBCaptureDevice.CreateUnknownDevice();
                device = new CaptureDevice();
                device.CaptureSerial = dev.CaptureSerial;
                device.HardwareSerial = dev.HardwareSerial;
                device.Type = dev.Type;
                // The new device keeps DBId -1 and Saved false, because its setters fired, until
                // something stores it.
                DBMgr.Instance.CaptureDevices.Add(device);
            }
            return device;
        }
    }
}
