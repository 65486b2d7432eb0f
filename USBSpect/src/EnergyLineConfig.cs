using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using USBSpect.Model;
using SpectDB;

namespace USBSpect
{
    /// <summary>
    /// The user's settings for one energy line in a peak analysis: whether it is analysed, its
    /// label, what is shown on the plot and the ROI offsets. The line is known by its id; the
    /// line object itself is found in the nuclide library on first use.
    /// </summary>
    [Serializable]
    public class EnergyLineConfig : INotifyPropertyChanged
    {
        private MSEnergyLine _energyLine;
        private Guid _energyLineID = Guid.Empty;
        private bool _selected;
        private string _userText;
        private bool _hideText;
        private bool _hideRoi;
        private double _roiBeginOffset;
        private double _roiEndOffset;

        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        public EnergyLineConfig()
        {
            DBId = -1;
        }

        public EnergyLineConfig(MSEnergyLine energyLine) : this()
        {
            SetEnergyLine(energyLine);
        }

        public EnergyLineConfig(EnergyLineConfig rhs) : this()
        {
            CopyFrom(rhs);
        }

        public static EnergyLineConfig Load(DBEnergyLineConfig dbObj)
        {
            EnergyLineConfig config = new EnergyLineConfig();
            config.DBId = dbObj.EnergyLineConfigID;
            config.EnergyLineID = dbObj.EnergyLineID;
            config.Selected = dbObj.IsTicked;
            config.UserText = dbObj.UserText;
            config.HideText = dbObj.HideText;
            config.HideRoi = dbObj.HideROI;
            return config;
        }

        public long DBId { get; set; }

        public MSEnergyLine EnergyLine
        {
            get
            {
                // An id that is not in the library leaves the line null, and the lookup is
                // tried again on every get.
                if (_energyLine == null && _energyLineID != Guid.Empty)
                {
                    _energyLine = RadiationSourceDB.Instance.RadiationSources
                        .SelectMany(source => source.EnergyLines)
                        .FirstOrDefault(line => line.DBId == _energyLineID);
                }
                return _energyLine;
            }
        }

        public Guid EnergyLineID
        {
            get { return _energyLineID; }
            set
            {
                if (_energyLineID != value)
                {
                    _energyLineID = value;
                    _energyLine = null;
                    OnPropertyChanged("EnergyLineID");
                }
            }
        }

        public bool Selected { get { return _selected; } set { if (_selected != value) { _selected = value; OnPropertyChanged("Selected"); } } }
        public string UserText { get { return _userText; } set { if (_userText != value) { _userText = value; OnPropertyChanged("UserText"); } } }
        public bool HideText { get { return _hideText; } set { if (_hideText != value) { _hideText = value; OnPropertyChanged("HideText"); } } }
        public bool HideRoi { get { return _hideRoi; } set { if (_hideRoi != value) { _hideRoi = value; OnPropertyChanged("HideRoi"); } } }
        public double RoiBeginOffset { get { return _roiBeginOffset; } set { if (_roiBeginOffset != value) { _roiBeginOffset = value; OnPropertyChanged("RoiBeginOffset"); } } }
        public double RoiEndOffset { get { return _roiEndOffset; } set { if (_roiEndOffset != value) { _roiEndOffset = value; OnPropertyChanged("RoiEndOffset"); } } }

        // True when every setting is at its default, i.e. there is nothing to store.
        public bool IsDefault
        {
            get { return !Selected && string.IsNullOrEmpty(UserText) && !HideText && !HideRoi && RoiBeginOffset == 0 && RoiEndOffset == 0; }
        }

        /// <summary>
        /// The line passes the analysis filter (false while the line is not in the library).
        /// </summary>
        public bool IncludeInAnalysis(AnalysisFilter analysisFilter)
        {
            return EnergyLine != null && EnergyLine.IncludeInAnalysis(analysisFilter);
        }

        public void SetToDefaults()
        {
            Selected = false;
            UserText = null;
            HideText = false;
            HideRoi = false;
            RoiBeginOffset = 0;
            RoiEndOffset = 0;
        }

        public void SetEnergyLine(MSEnergyLine energyLine)
        {
            EnergyLineID = energyLine == null ? Guid.Empty : energyLine.DBId;
            _energyLine = energyLine;
        }

        // Ties this config to the library's line object, keeping the settings.
        public void Initialise(MSEnergyLine energyLine)
        {
            SetEnergyLine(energyLine);
        }

        public void CopyFrom(EnergyLineConfig rhs)
        {
            EnergyLineID = rhs.EnergyLineID;
            _energyLine = rhs._energyLine;
            Selected = rhs.Selected;
            UserText = rhs.UserText;
            HideText = rhs.HideText;
            HideRoi = rhs.HideRoi;
            RoiBeginOffset = rhs.RoiBeginOffset;
            RoiEndOffset = rhs.RoiEndOffset;
        }

        // Returns 0 if the passed in energy line has our id, 1 if it is null and the id
        // comparison result otherwise.
        public int CompareTo(MSEnergyLine energyLine)
        {
            return energyLine == null ? 1 : EnergyLineID.CompareTo(energyLine.DBId);
        }

        // The settings as bytes, for the parent's change-detection key.
        public byte[] CalculateHash()
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(EnergyLineID.ToByteArray(), 0, 16);
            ms.Write(BitConverter.GetBytes(Selected), 0, 1);
            byte[] text = Encoding.UTF8.GetBytes(UserText ?? string.Empty);
            ms.Write(text, 0, text.Length);
            ms.Write(BitConverter.GetBytes(HideText), 0, 1);
            ms.Write(BitConverter.GetBytes(HideRoi), 0, 1);
            ms.Write(BitConverter.GetBytes(RoiBeginOffset), 0, 8);
            ms.Write(BitConverter.GetBytes(RoiEndOffset), 0, 8);
            return ms.ToArray();
        }

        // Writes the settings to our row (a new one if we have none) under the parent radiation
        // source config. A default config is not stored: its row is deleted and null returned.
        public DBEnergyLineConfig SaveToDB(DBContext dbContext, long parentId)
        {
            DBEnergyLineConfig dbObj = DBId != -1 ? dbContext.GetEnergyLineConfig(DBId) : null;
            if (IsDefault)
            {
                if (dbObj != null)
                    dbContext.DeleteEnergyLineConfig(DBId);
                DBId = -1;
                return null;
            }
            if (dbObj == null)
            {
                dbObj = new DBEnergyLineConfig();
                dbContext.EnergyLineConfigs.InsertOnSubmit(dbObj);
            }
            dbObj.RadiationSourceConfigID = parentId;
            dbObj.EnergyLineID = EnergyLineID;
            dbObj.UserText = UserText;
            dbObj.IsTicked = Selected;
            dbObj.HideText = HideText;
            dbObj.HideROI = HideRoi;
            return dbObj;
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
