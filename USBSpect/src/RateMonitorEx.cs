/*
 * Wraps the base RateMonitor with change notification, a display name, a channel range, a detector
 * and a database identity. A monitor is either created fresh with DBId -1 or rebuilt by Load from
 * stored interval rows, whose comma-separated count and real-time lists are parsed back into
 * interval descriptions. SaveToDB writes the monitor row first and reads back its ID, then stores
 * one row per interval collection taken from the base class. Visible is kept in this class with
 * its own event, separate from the base member it hides.
 */
#region namespaces

using System.ComponentModel;
using System;
using System.Globalization;
using System.Text;
using Spect.DotNet;
using SpectDB;
using System.Linq;

#endregion

namespace USBSpect
{
    /// <summary>
    /// Rate Monitor management class. Provides access to the SDI rate monitor
    /// and the associated database entity
    /// </summary>
    public class RateMonitorEx : RateMonitor, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only from the Visible setter, after PropertyChanged, and only when the value
        /// actually changes.
        /// </summary>
        public delegate void RateMonitorVisibilityChangedHandler(RateMonitorEx sender);
        
        public event RateMonitorVisibilityChangedHandler VisibleChanged;
     
        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region properties

        /// <summary>
        /// Read only DB ID. Use the SaveToDB method to save a monitor to the database
        /// </summary>
        public long DBId
        {
            get
            {
                return _dbId;
            }

            // Only the constructors and SaveToDB set this; -1 marks a monitor that has no database
            // row yet.
            private set
            {
                if (_dbId == value)
                    return;

                _dbId = value;

                OnPropertyChanged("DBId");
            }
        }

        /// <summary>
        /// Hides the base member so that assignments through this type raise PropertyChanged; code
        /// holding a RateMonitor reference sets the base value without any notification.
        /// </summary>
        new public int StartChannel
        {
            get
            {
                return base.StartChannel;
            }

            set
            {
                if (base.StartChannel != value)
                {
                    base.StartChannel = value;
                    OnPropertyChanged("StartChannel");
                }
            }
        }

        new public int EndChannel
        {
            get
            {
                return base.EndChannel;
            }

            set
            {
                if (base.EndChannel != value)
                {
                    base.EndChannel = value;
                    OnPropertyChanged("EndChannel");
                }
            }
        }

        /// <summary>
        /// Backed by _visible, which starts true; the base Visible is neither read nor written
        /// here.
        /// </summary>
        new public bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged("Visible");

                    if (VisibleChanged != null)
                        VisibleChanged(this);
                }
            }
        }

        public Detector Detector
        {
            get
            {
                return _detector;
            }

            set
            {
                if (object.Equals(_detector, value))
                    return;
                _detector = value;
                OnPropertyChanged("Detector");
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        #endregion

        #region private data members

        private long _dbId;
        private Detector _detector;
        private string _name;
        private bool _visible = true;

        #endregion

        #region constructors

        /// <summary>
        /// Create a rate monitor from a collection of time intervals to monitor
        /// </summary>
        /// <param name="startTime">Start DateTime of the monitor</param>
        /// <param name="intervalTimesToMonitor">array of monitoring times, in seconds, to keep running
        /// averages of count rate for</param>
        public RateMonitorEx(
            DateTime startTime,
            int[] intervalTimesToMonitor,
            int totalIntervals) : base(startTime, totalIntervals, intervalTimesToMonitor)
        {
            // A fresh monitor has no row yet; SaveToDB checks for -1 to decide between inserting
            // and updating.
            DBId = -1;

            SetDefaults();
        }

        /// <summary>
        /// Create a rate monitor from the interval descriptions
        /// </summary>
        /// <param name="intervalDescs"></param>  
        private RateMonitorEx(
            long dbID,
            RateMonitorIntervalCollectionDesc[] intervalDescs) : base(intervalDescs)
        {
            DBId = dbID;

            SetDefaults();
        }

        /// <summary>
        /// Defaults cover the whole spectrum, channels 0 through DefaultNumberOfChannels - 1.
        /// Load's object initializer runs after this and overwrites both with the stored values.
        /// </summary>
        private void SetDefaults()
        {
            StartChannel = 0;
            EndChannel = DeviceSpectrum.DefaultNumberOfChannels - 1;
        }

        #endregion

        #region loading from database

        public static RateMonitorEx Load(
            DBContext context,
            DBRateMonitor dbMonitor
            )
        {
            // Any exception, such as a count or time that does not parse, is caught and reported
            // to the caller as a null result.
            try
            {
                // Each result row becomes one interval description, in the order the context
                // returns them.
                var typeArray = context.GetRateMonitorResults(dbMonitor.RateMonitorID).ToArray();

                RateMonitorIntervalCollectionDesc[] intervalDescs =
                    new RateMonitorIntervalCollectionDesc[typeArray.Length];

                for (int i = 0; i < typeArray.Length; i++)
                {
                    intervalDescs[i].startTime = typeArray[i].StartTime;
                    intervalDescs[i].intervalTimeInSeconds = typeArray[i].IntervalSeconds;

                    string[] Counts =
                        typeArray[i].Counts.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                    string[] Times =
                        typeArray[i].AccumulatedRealTimes.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                    // Counts and times are paired by position; if the two lists differ in length,
                    // the arrays for that description are not filled in.
                    if (Counts.Length == Times.Length)
                    {
                        intervalDescs[i].intervalCounts = new long[Counts.Length];
                        intervalDescs[i].intervalRealTimes = new double[Times.Length];
                        for (int j = 0; j < Counts.Length; j++)
                        {
                            // Invariant culture matches the format SaveToDB writes, so a stored
                            // "3.5" reads back as 3.5 whatever the machine's locale.
                            intervalDescs[i].intervalCounts[j] = long.Parse(Counts[j], CultureInfo.InvariantCulture);
                            intervalDescs[i].intervalRealTimes[j] = double.Parse(Times[j], CultureInfo.InvariantCulture);
                        }
                    }
                }

                return new RateMonitorEx(dbMonitor.RateMonitorID, intervalDescs)
                {
                    Name = dbMonitor.Name,
                    StartChannel = dbMonitor.StartChannel,
                    EndChannel = dbMonitor.EndChannel,
                    Detector = DeviceMgr.Instance.GetDetector(dbMonitor.DetectorID)
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void SaveToDB(DBContext context)
        {
            DBRateMonitor dbMonitor = null;

            // Does it exist already?
            if (DBId != -1)
            {
                dbMonitor = context.GetRateMonitor(DBId);
            }

            // A null result, from a -1 DBId or from the lookup, inserts a new row; otherwise the
            // monitor's old interval rows are deleted so the loop below writes the full current
            // set without duplicates.
            if (dbMonitor == null)
            {
                // create a new one
                dbMonitor = new DBRateMonitor();
                context.RateMonitors.InsertOnSubmit(dbMonitor);
            }
            else
            {
                // update existing monitor
                context.DeleteRateMonitorIntervals(DBId);
            }

            // updat rate monitor
            dbMonitor.Name = Name;
            dbMonitor.StartChannel = StartChannel;
            dbMonitor.EndChannel = EndChannel;
            // Alarm settings are always written as disabled with fixed values; nothing in this
            // class carries alarm state.
            dbMonitor.AlarmEnabled = false;
            dbMonitor.AlarmMinCounts = 0;
            dbMonitor.AlarmMaxCounts = 0;
            dbMonitor.AlarmAverageTime = 1;
            dbMonitor.DetectorID = Detector.DBId;

            // The monitor row is submitted before the intervals so that RateMonitorID can be read
            // back into DBId and used to link each interval row.
            context.SubmitChanges();
            
            DBId = dbMonitor.RateMonitorID;


            // Now store the intervals
            RateMonitorIntervalCollectionDesc intervalDesc = new RateMonitorIntervalCollectionDesc();
            // One description object is reused, refilled through the ref call for each collection.
            for (int i = 0; i < NumIntervalCollections; i++)
            {
                GetIntervalCollectionData(i, ref intervalDesc);

                DBRateMonitorInterval intervalDb = new DBRateMonitorInterval();
                context.RateMonitorIntervals.InsertOnSubmit(intervalDb);

                intervalDb.IntervalSeconds = intervalDesc.intervalTimeInSeconds;
                intervalDb.RateMonitorID = DBId;
                intervalDb.StartTime = intervalDesc.startTime;

                StringBuilder countsBuilder = new StringBuilder();
                StringBuilder realtimeBuilder = new StringBuilder();

                for (int j = 0; j < intervalDesc.intervalCounts.Length; j++)
                {
                    // The first value is written bare and later ones with a leading comma; counts
                    // {5, 12} with times {1.5, 3} give "5,12" and "1.5,3". Both arrays are indexed
                    // by the length of the counts.
                    if (countsBuilder.Length > 0)
                    {
                        countsBuilder.AppendFormat(CultureInfo.InvariantCulture, ",{0}", intervalDesc.intervalCounts[j]);
                        realtimeBuilder.AppendFormat(CultureInfo.InvariantCulture, ",{0}", intervalDesc.intervalRealTimes[j]);
                    }
                    else
                    {
                        countsBuilder.Append(intervalDesc.intervalCounts[j].ToString(CultureInfo.InvariantCulture));
                        realtimeBuilder.Append(intervalDesc.intervalRealTimes[j].ToString(CultureInfo.InvariantCulture));
                    }
                }
                intervalDb.Counts = countsBuilder.ToString();
                intervalDb.AccumulatedRealTimes = realtimeBuilder.ToString();
                
                // Changes are submitted once per interval collection rather than once at the end.
                context.SubmitChanges();
            }
        }

        #endregion
    }
}
