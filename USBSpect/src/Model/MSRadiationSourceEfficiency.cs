/*
 * Holds one efficiency record for an energy line, keyed by container type: the activity efficiency
 * and its error, plus a custom-value flag. Every property change raises PropertyChanged. A new
 * object gets DBId -1. Loading from a DB row copies the values and id, converting the stored
 * integer to ContainerType. SaveToDB writes back to the row with the same id, or inserts one if
 * there is none, submits, and then keeps the row's id. The parent energy line is attached only
 * through SetParent and is not written by SaveToDB.
 */
using System;
using System.Linq;
using SpectDB;
using System.ComponentModel;

namespace USBSpect.Model
{
    public class MSRadiationSourceEfficiency : IDBChildObject<MSEnergyLine>, INotifyPropertyChanged
    {
        /// <summary>
        /// Both constructors replace this value. A value of -1 makes SaveToDB insert a new row.
        /// </summary>
        private long _nDBId = 0;

        public long DBId
        {
            get { return _nDBId; }
            private set
            {
                if (_nDBId != value)
                {
                    _nDBId = value;
                    NotifyPropertyChanged(PropertyChangedArgs.DBId);
                }
            }
        }

        private MSEnergyLine _msEnergyLine = null;

        public MSEnergyLine EnergyLine
        {
            get { return _msEnergyLine; }
            // The setter is private, so outside code can attach a parent only through SetParent.
            private set
            {
                // object.Equals handles a null on either side, so moving to or from no parent does
                // not throw.
                if (!object.Equals(_msEnergyLine, value))
                {
                    _msEnergyLine = value;
                    NotifyPropertyChanged(PropertyChangedArgs.EnergyLine);
                }
            }
        }

        /// <summary>
        /// This is the enum's zero value until the object is loaded or assigned.
        /// </summary>
        private ContainerType _eContainer = default(ContainerType);

        public ContainerType Container
        {
            get { return _eContainer; }
            set
            {
                if (_eContainer != value)
                {
                    _eContainer = value;
                    NotifyPropertyChanged(PropertyChangedArgs.Container);
                }
            }
        }

        private double _dblActivityEfficiency = 0.0;

        public double ActivityEfficiency
        {
            get { return _dblActivityEfficiency; }
            set
            {
                if (_dblActivityEfficiency != value)
                {
                    _dblActivityEfficiency = value;
                    NotifyPropertyChanged(PropertyChangedArgs.ActivityEfficiency);
                }
            }
        }

        private double _dblActivityEfficiencyError = 0.0;

        public double ActivityEfficiencyError
        {
            get { return _dblActivityEfficiencyError; }
            set
            {
                if (_dblActivityEfficiencyError != value)
                {
                    _dblActivityEfficiencyError = value;
                    NotifyPropertyChanged(PropertyChangedArgs.ActivityEfficiencyError);
                }
            }
        }

        private bool _bIsCustomValue = false;

        public bool IsCustomValue
        {
            get { return _bIsCustomValue; }
            set
            {
                if (_bIsCustomValue != value)
                {
                    _bIsCustomValue = value;
                    NotifyPropertyChanged(PropertyChangedArgs.IsCustomValue);
                }
            }
        }


        /// <summary>
        /// Marking the event's backing field keeps handlers out of any serialized copy of this
        /// object.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The event is raised only when at least one handler is attached.
            if (null != PropertyChanged)
                PropertyChanged(this, eventArgs);
        }

        #region Public Methods
        public MSRadiationSourceEfficiency()
        {
            // Changing the id from 0 to -1 goes through the notifying setter, like every other id
            // change.
            this.DBId = -1;
        }

        public void SetParent(MSEnergyLine parent)
        {
            this.EnergyLine = parent;
        }
        #region Database handling methods


        // Load object from database obj
        public MSRadiationSourceEfficiency(DBRadiationSourceEfficiency dbObj)
        {
            this.DBId = dbObj.DBId;

            // The row stores the container as an integer. The cast accepts any integer, including
            // one that has no named ContainerType member.
            this.Container = (ContainerType)dbObj.ContainerType;
            this.ActivityEfficiency = dbObj.ActivityEfficiency;
            this.ActivityEfficiencyError = dbObj.ActivityEfficiencyError;
            this.IsCustomValue = dbObj.IsCustomValue;
        }

        // Save to database
        public DBRadiationSourceEfficiency SaveToDB(DBContext context)
        {

            DBRadiationSourceEfficiency dbObj = null;
            // For -1 the lookup is skipped and a new row is inserted.
            if (this.DBId != -1)
            {
                dbObj = context.GetRadiationSourceEfficiency(this.DBId);
            }
            // A stored id with no matching row also gets a new row, and the old id is replaced
            // after submit.
            if (null == dbObj)
            {
                dbObj = new DBRadiationSourceEfficiency();
                context.RadiationSourceEfficiencys.InsertOnSubmit(dbObj);
            }

            // This is the reverse of the cast made at load, so a value round-trips unchanged.
            dbObj.ContainerType = (int)this.Container;
            dbObj.ActivityEfficiency = this.ActivityEfficiency;
            dbObj.ActivityEfficiencyError = this.ActivityEfficiencyError;
            dbObj.IsCustomValue = this.IsCustomValue;

            // Submitting here lets the next line read the id of a newly inserted row, so -1 is
            // replaced by the stored key.
            context.SubmitChanges();
            this.DBId = dbObj.DBId;

            return dbObj;
        }

        // Remove from db
        public void DeleteFromDB(DBContext context)
        {
            // Do nothing...
        }

        #endregion

        #endregion
    }
}
