/*
 * Holds one calibration efficiency record for an energy line: the peak ROI width factor, the
 * activity efficiency and its error, and a custom-value flag. Any change to these values, the
 * database id or the parent line raises PropertyChanged. The constructor that takes a DB row
 * copies the values and the id, but leaves EnergyLine null until SetParent is called. SaveToDB
 * updates the row found by the current id, or inserts a new row. It then submits and takes that
 * row's id back, so a later save updates the same row.
 */
using System;
using System.Linq;
using SpectDB;
using System.ComponentModel;

namespace USBSpect.Model
{
    public class MSRadiationSourceCalibrationEfficiency : IDBChildObject<MSEnergyLine>, INotifyPropertyChanged
    {
        /// <summary>
        /// Both constructors overwrite this. A value of -1 tells SaveToDB to insert instead of
        /// looking up a row.
        /// </summary>
        private long _nDBId = 0;

        public long DBId
        {
            get { return _nDBId; }
            // Only the constructors and SaveToDB set the id, which keeps it matched to the stored
            // row.
            private set
            {
                if (_nDBId != value)
                {
                    _nDBId = value;
                    NotifyPropertyChanged(PropertyChangedArgs.DBId);
                }
            }
        }

        private double _dblPeakROIWidthFactor = 0.0;

        public double PeakROIWidthFactor
        {
            get { return _dblPeakROIWidthFactor; }
            set
            {
                if (_dblPeakROIWidthFactor != value)
                {
                    _dblPeakROIWidthFactor = value;
                    NotifyPropertyChanged(PropertyChangedArgs.PeakROIWidthFactor);
                }
            }
        }

        private MSEnergyLine _msEnergyLine = null;

        public MSEnergyLine EnergyLine
        {
            get { return _msEnergyLine; }
            set
            {
                // object.Equals accepts null on either side, so setting or clearing the parent
                // from null does not throw.
                if (!object.Equals(_msEnergyLine, value))
                {
                    _msEnergyLine = value;
                    NotifyPropertyChanged(PropertyChangedArgs.EnergyLine);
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
        /// The attribute applies to the event's backing field, so attached handlers are left out of
        /// any serialized copy.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, eventArgs);
        }

        public MSRadiationSourceCalibrationEfficiency()
        {
            // The field starts at 0, so this assignment counts as a change and goes through
            // NotifyPropertyChanged.
            this.DBId = -1;
        }

        #region Public Methods

        /// <summary>
        /// The DB-row constructor never sets EnergyLine, so a loaded record has no parent until
        /// this is called.
        /// </summary>
        public void SetParent(MSEnergyLine parent)
        {
            this.EnergyLine = parent;
        }

        #region Database handling methods


        // Load object from database obj
        public MSRadiationSourceCalibrationEfficiency(DBRadiationSourceCalibrationEfficiency dbObj)
        {
            // Only the id and the four value fields are read from the row. The parent link is not
            // touched here.
            this.DBId = dbObj.DBId;

            this.PeakROIWidthFactor = dbObj.PeakROIWidthFactor;
            this.ActivityEfficiency = dbObj.ActivityEfficiency;
            this.ActivityEfficiencyError = dbObj.ActivityEfficiencyError;
            this.IsCustomValue = dbObj.IsCustomValue;
        }

        // Save to database
        public DBRadiationSourceCalibrationEfficiency SaveToDB(DBContext context)
        {

            DBRadiationSourceCalibrationEfficiency dbObj = null;
            // For -1 the lookup is skipped and a new row is inserted.
            if (this.DBId != -1)
            {
                dbObj = context.GetCalibrationEfficiency(this.DBId);
            }
            // This also covers a stored id whose row is not found. A fresh row is inserted, and
            // its id replaces the old one after submit.
            if (null == dbObj)
            {
                dbObj = new DBRadiationSourceCalibrationEfficiency();
                context.RadiationSourceCalibrationEfficiencys.InsertOnSubmit(dbObj);
            }

            // Only the four value fields are copied. No link to the energy line is written to the
            // row here.
            dbObj.PeakROIWidthFactor = this.PeakROIWidthFactor;
            dbObj.ActivityEfficiency = this.ActivityEfficiency;
            dbObj.ActivityEfficiencyError = this.ActivityEfficiencyError;
            dbObj.IsCustomValue = this.IsCustomValue;

            // Changes are submitted at once, so a newly inserted row's id can be read back. For
            // example, -1 becomes the id the row holds after submit.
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
