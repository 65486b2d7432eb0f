/*
 * Holds one MIDA report colour code, with a display name, two thresholds and a display colour, and
 * raises a notification when any of them changes. Load builds an instance from a
 * DBMIDAReportColourCode row. SaveToDB opens its own context, updates the row matching DBId or
 * inserts a new one, submits, and takes back the row id. Load and SaveToDB copy the name and the
 * two thresholds; VisualColour is set only through its property here.
 */
using SpectDB;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace USBSpect
{
    /// <summary>
    /// Assigns a colour for MIDA reports
    /// </summary>
    public class MIDAColourCode : INotifyPropertyChanged
    {
        /// <summary>
        /// -1, set by the constructor, marks an entry with no database row yet.
        /// </summary>
        private long dbId;
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        
        /// <summary>
        /// Database id.
        /// </summary>
        public long DBId
        {
            get
            {
                return dbId;
            }
            private set
            {
                // Reassigning the same id raises no notification.
                if (dbId == value) return; 
                dbId = value;
                OnPropertyChanged("DBId"); 
            }
        }

        private string _name;
        /// <summary>
        /// Name shown in UI
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private double _airborneActivityThreshold;
        public double AirborneActivityThreshold
        {
            get
            {
                return _airborneActivityThreshold;
            }
            set
            {
                // Doubles compare exactly here, and NaN never equals itself, so assigning NaN
                // raises the notification every time.
                if (value != _airborneActivityThreshold)
                {
                    _airborneActivityThreshold = value;
                    OnPropertyChanged("AirborneActivityThreshold");
                }
            }
        }

        private double _evacuationERLThreshold;
        public double EvacuationERLThreshold
        {
            get
            {
                return _evacuationERLThreshold;
            }
            set
            {
                if (value != _evacuationERLThreshold)
                {
                    _evacuationERLThreshold = value;
                    OnPropertyChanged("EvacuationERLThreshold");
                }
            }
        }

        /// <summary>
        /// Every new instance starts white until VisualColour is assigned.
        /// </summary>
        private Color _visualColour = Color.White;
        /// <summary>
        /// Colour to be used in graphs or on radar pages to visually indicate various alarm/attention levels
        /// </summary>
        public Color VisualColour
        {
            get
            {
                return _visualColour;
            }
            set
            {
                // Color equality also compares whether a colour is named, so Color.White and the
                // same ARGB value from Color.FromArgb count as different and raise a notification.
                if (_visualColour != value)
                {
                    _visualColour = value;
                    OnPropertyChanged("VisualColour");
                }
            }
        }

        /// <summary>
        /// Implicit Contructor
        /// </summary>
        public MIDAColourCode()
        {
            DBId = -1;
        }

        /// <summary>
        /// Creates a MIDA Colour Code from a DB item
        /// </summary>
        /// <param name="dbObj"></param>
        /// <returns></returns>
        public static MIDAColourCode Load(DBMIDAReportColourCode dbObj)
        {
            // The object initializer can set the private DBId setter because it runs inside the
            // class. Notifications fire before any caller can subscribe.
            return new MIDAColourCode()
            {
                DBId = dbObj.DBId,
                Name = dbObj.DisplayName,
                AirborneActivityThreshold = dbObj.AirborneActivityThreshold,
                EvacuationERLThreshold = dbObj.EvacuationERLThreshold,
            };
        }

        /// <summary>
        /// Saves the colour code to the DB
        /// </summary>
        public void SaveToDB()
        {
            // The context is created and disposed within this call, so the save is submitted on
            // its own rather than with any caller's changes.
            using (DBContext context = DB.CreateContext())
            {
                DBMIDAReportColourCode dbObj = null;
                // No lookup is done for -1. A lookup that returns null, for example because the
                // row is gone, falls through to an insert.
                if (DBId != -1)
                    dbObj = context.GetMIDAReportColourCode(DBId);
                if (dbObj == null)
                {
                    dbObj = new DBMIDAReportColourCode();
                    context.MIDAColourCodes.InsertOnSubmit(dbObj);
                }
                dbObj.DisplayName = Name;
                dbObj.AirborneActivityThreshold = AirborneActivityThreshold;
                dbObj.EvacuationERLThreshold = EvacuationERLThreshold;

                context.SubmitChanges();
                // DBId is read after SubmitChanges so that an id filled in for an inserted row is
                // picked up.
                DBId = dbObj.DBId;
            }
        }
    }
}
