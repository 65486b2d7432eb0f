/*
 * Maps database rows for radiation sources and their energy lines into model objects that raise
 * property-change notifications, and writes them back. Loading is one pass over preloaded tables:
 * a source picks its energy-line rows out of the full array by its own id, and each line picks its
 * efficiency and calibration efficiency rows by the line's id. Saving walks the same tree top-down
 * on one shared context: source row, then each line, then each line's efficiency collections, each
 * level calling SubmitChanges before its children are saved. A Guid.Empty id marks an object that
 * SaveToDB must insert rather than look up.
 */
using System;
using System.Data.SqlTypes;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;

using SpectDB;

namespace USBSpect.Model
{
    public class MSEnergyLine : EnergyLine, IDBChildObject<MSRadiationSource>
    {
        /// <summary>
        /// Both collections are created with this line as their owner in each constructor, so they
        /// are non-null after construction unless a setter replaces them.
        /// </summary>
        private MSRadiationSourceEfficiencyCollection _Efficiencys;
        private MSRadiationSourceCalibrationEfficiencyCollection _CalibrationEfficiencys;
        private Guid _DBId;

        /// <summary>
        /// The getter's 'as' cast returns null when the base holds a source of another type. The
        /// setter also announces NuclideName, because that property reads the source's Name.
        /// </summary>
        public new MSRadiationSource RadiationSource
        {
            get { return base.RadiationSource as MSRadiationSource; }
            set
            {
                // Assigning the same source again, or null over null, skips both the assignment
                // and the notifications.
                if (Object.Equals(RadiationSource, value))
                {
                    return;
                }

                base.RadiationSource = value;

                this.OnPropertyChanged(ps_NuclideName);
                this.OnPropertyChanged(ps_RadiationSource);
            }
        }

        public MSRadiationSourceEfficiencyCollection Efficiencys
        {
            get { return this._Efficiencys; }
            set
            {
                if (Object.Equals(this._Efficiencys, value))
                {
                    return;
                }

                this._Efficiencys = value;
                this.OnPropertyChanged(ps_Efficiencys);
            }
        }

        public MSRadiationSourceCalibrationEfficiencyCollection CalibrationEfficiencys
        {
            get { return this._CalibrationEfficiencys; }
            set
            {
                if (Object.Equals(this._CalibrationEfficiencys, value))
                {
                    return;
                }

                this._CalibrationEfficiencys = value;
                this.OnPropertyChanged(ps_CalibrationEfficiencys);
            }
        }

        /// <summary>
        /// Guid.Empty means the line has no stored row yet; SaveToDB uses this to choose between
        /// looking up and inserting.
        /// </summary>
        public Guid DBId 
        { 
            get { return this._DBId; }
            set {
                if (this._DBId == value) 
                {
                    return;
                }

                this._DBId = value;
                this.OnPropertyChanged(ps_DBId);
            }
        }

        /// <summary>
        /// Notifies the node of the parent it has been assigned to.
        /// </summary>
        /// <param name="parent">The parent</param>
        public void SetParent(MSRadiationSource parent)
        {
            this.RadiationSource = parent;
        }

        /// <summary>
        /// Reads through RadiationSource, so it throws NullReferenceException while no source is
        /// assigned.
        /// </summary>
        public string NuclideName
        {
            get
            {
                return this.RadiationSource.Name;
            }
        }

        /// <summary>
        /// One transparent 16x16 bitmap shared by every line, created lazily on first read, so
        /// non-custom lines get a blank image instead of the tick.
        /// </summary>
        private static Bitmap emptyBitmap;
        public Bitmap IsCustomImage
        {
            get
            {

                if (emptyBitmap == null) 
                {
                    emptyBitmap = new Bitmap(16, 16);
                    emptyBitmap.MakeTransparent();
                }
                return IsCustom == false ? emptyBitmap : Properties.Resources.Tick;
            }
        }

        #region Constructors

        public MSEnergyLine()
        {
            this.DBId = Guid.Empty;
            this.CalibrationEfficiencys = new MSRadiationSourceCalibrationEfficiencyCollection(this);
            this.Efficiencys = new MSRadiationSourceEfficiencyCollection(this);


        }

        /// <summary>
        /// DBId is assigned first because both Where filters below compare against it. Each call
        /// scans both efficiency arrays in full, so loading n lines makes n passes over each array.
        /// </summary>
        public MSEnergyLine(DBEnergyLine dbObj, DBRadiationSourceEfficiency[] allRsEff, DBRadiationSourceCalibrationEfficiency[] allCalEff)
        {
            this.DBId = dbObj.EnergyLineID;
            this.Energy = dbObj.Energy;
            this.RelativeIntensity = dbObj.RelativeIntensity;
            this.Intensity = dbObj.Intensity;
            this.Background = dbObj.Background;
            this.RoiBegin = dbObj.RoiBegin;
            this.RoiEnd = dbObj.RoiEnd;
            this.IsCustom = dbObj.IsCustom;
            this.CalibrationEfficiencys = new MSRadiationSourceCalibrationEfficiencyCollection(this);
            foreach (DBRadiationSourceCalibrationEfficiency eff in allCalEff.Where((x) => { return x.EnergyLineID == this.DBId; }))
                this.CalibrationEfficiencys.Add(new MSRadiationSourceCalibrationEfficiency(eff));

            this.Efficiencys = new MSRadiationSourceEfficiencyCollection(this);
            foreach (DBRadiationSourceEfficiency eff in allRsEff.Where((x) => { return x.EnergyLineID == this.DBId; }))
                this.Efficiencys.Add(new MSRadiationSourceEfficiency(eff));
            
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Saves the object to the database.
        /// </summary>
        /// <returns>
        /// Returns the database representation of this object (useful only for obtaining the database generated Id)
        /// </returns>
        public DBEnergyLine SaveToDB(DBContext context)
        {
            // When the id is set but no row is found, dbObj stays null and a new row is inserted
            // carrying that same id.
            DBEnergyLine dbObj = null;

            if (DBId != Guid.Empty)
            {
                dbObj = context.GetEnergyLine(DBId);
            }
            else
            {
                DBId = Guid.Empty;
            }

            if (dbObj == null)
            {
                dbObj = new DBEnergyLine();
                context.EnergyLines.InsertOnSubmit(dbObj);
            }
            
            // RadiationSource.DBId is read here, so saving a line with no source assigned throws.
            dbObj.EnergyLineID = DBId;
            dbObj.Energy = Energy;
            dbObj.RelativeIntensity = RelativeIntensity;
            dbObj.RadiationSourceID = RadiationSource.DBId;
            dbObj.Intensity = this.Intensity;
            dbObj.Background = this.Background;
            dbObj.RoiBegin = this.RoiBegin;
            dbObj.RoiEnd = this.RoiEnd;
            dbObj.IsCustom = this.IsCustom;

            // The line's row is submitted before its children are saved on the same context, so it
            // is written ahead of them.
            context.SubmitChanges();

             
            foreach (MSRadiationSourceEfficiency radSourceEff in this.Efficiencys)
                radSourceEff.SaveToDB(context);

            foreach (MSRadiationSourceCalibrationEfficiency calibRadSourceEff in this.CalibrationEfficiencys)
                calibRadSourceEff.SaveToDB(context);
            return dbObj;
        }

        /// <summary>
        /// Deletes the object from the database.
        /// </summary>
        public void DeleteFromDB(DBContext context)
        {
            // Only the line's own row is deleted by id; its efficiency collections are not touched
            // here.
            context.DeleteEnergyLine(this.DBId);
            context.SubmitChanges();
        }

        /// <summary>
        /// Every condition must hold, and lines without a source are rejected first. A
        /// MaximumHalfLife of zero or less switches off the upper half-life bound only; energy is
        /// always bounded on both sides. Example: filter with minimum relative intensity 5, energy
        /// 50 to 3000, half-life minimum 0 and maximum 0; a line at 661.7 with relative intensity
        /// 85 from a source with half-life 30 passes.
        /// </summary>
        public bool IncludeInAnalysis(AnalysisFilter analysisFilter)
        {
            return ((this.RadiationSource != null) && 
                (this.RelativeIntensity >= analysisFilter.MinimumRelativeIntensity) && 
                (this.Energy >= analysisFilter.MinimumEnergy) && 
                (this.Energy <= analysisFilter.MaximumEnergy) &&
                (this.RadiationSource.HalfLife >= analysisFilter.MinimumHalfLife) &&
                ((analysisFilter.MaximumHalfLife <= 0) || (this.RadiationSource.HalfLife <= analysisFilter.MaximumHalfLife)));
        }

        /// <summary>
        /// All unsaved lines share Guid.Empty and so share one hash, and a line's hash changes once
        /// a new id is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            return this.DBId.GetHashCode();
        }

        #endregion Methods
    }

    public class MSEnergyLineCollection : DBChildCollection<MSRadiationSource, MSEnergyLine>
    {
        public MSEnergyLineCollection(MSRadiationSource parent) : base(parent) { }

        /// <summary>
        /// Deleting an item from the database is delegated to the line itself.
        /// </summary>
        protected override void DeleteDBObject(MSEnergyLine item, DBContext context)
        {
            item.DeleteFromDB(context);
        }

        /// <summary>
        /// The line nearest the energy (keV) within 1 keV, which allows for energies written with
        /// fewer decimals; null when no line is that close.
        /// </summary>
        public MSEnergyLine Find(double energy)
        {
            // Example: lines at 661.66 and 662.5, query 662 gives distances 0.34 and 0.5, so
            // 661.66 is returned; query 664 finds 662.5 at distance 1.5, over the limit, so null.
            // Equal distances keep collection order because OrderBy is stable. An empty collection
            // gives null.
            MSEnergyLine nearest = this.OrderBy(x => Math.Abs(x.Energy - energy)).FirstOrDefault();
            return (nearest != null && Math.Abs(nearest.Energy - energy) <= 1.0) ? nearest : null;
        }
    }

    public class MSRadiationSource : RadiationSource, IDBCollectionObject<DBRadiationSource, System.Guid>
    {
        private Guid _DBId;
        private Boolean _Uncategorised = false;

        public Guid DBId
        {
            get
            {
                return this._DBId;
            }
            set
            {
                if (this._DBId == value)
                {
                    return;
                }

                this._DBId = value;
                this.OnPropertyChanged(ps_DBId);
            }
        }
         
        /// <summary>
        /// Typed view of the base collection, which both constructors set to an
        /// MSEnergyLineCollection owned by this source.
        /// </summary>
        public new MSEnergyLineCollection EnergyLines
        {
            get { return base.EnergyLines as MSEnergyLineCollection; }
        }

        public int NumEnergyLines 
        {
            get { return this.EnergyLines.Count; }
        }

        public bool Uncategorised 
        {
            get { return this._Uncategorised;  }
            set 
            {
                if (this._Uncategorised == value)
                {
                    return;
                }
                this._Uncategorised = value;
                this.OnPropertyChanged(ps_Uncategorised);
            }
        }

        #region Constructors

        /// <summary>
        /// New sources start with the empty id, so their first save inserts a row.
        /// </summary>
        public MSRadiationSource()
        {
            this.DBId = Guid.Empty;
            base.EnergyLines = new MSEnergyLineCollection(this);
        }

        /// <summary>
        /// A separate static blank bitmap from MSEnergyLine's, created the same lazy way.
        /// </summary>
        private static Bitmap emptyBitmap;
        public Bitmap IsCustomImage
        {
            get
            {
                
                if (emptyBitmap == null) 
                {
                    emptyBitmap = new Bitmap(16, 16);
                    emptyBitmap.MakeTransparent();
                }
                return IsCustom == false ? emptyBitmap : Properties.Resources.Tick;
            }
            
        }

        /// <summary>
        /// DBId is set first because the energy-line filter and the category check below compare
        /// rows against it. The efficiency arrays are passed through whole; each line filters them
        /// by its own id.
        /// </summary>
        public MSRadiationSource(DBRadiationSource dbObj, DBEnergyLine[] allEnergyLines, DBRadiationSourceEfficiency[] allRsEfficiencys, DBRadiationSourceCalibrationEfficiency[] allCalEfficiencys, DBRadiationSourceToCategoryLink[] allCategoryLinks)
        {
            this.DBId = dbObj.RadiationSourceID;
            this.Name = dbObj.Name;
            this.AtomicMass = dbObj.AtomicMass;
            this.Element = dbObj.Element;
            this.HalfLife = dbObj.HalfLife;
            this.IsBasic = dbObj.IsBasic;
            this.IsEquilibrium = dbObj.IsEquilibrium;
            this.IsIsomer = dbObj.IsIsomer;
            this.IsUserEditable = dbObj.IsUserEditable;
            this.IsNobleGas = dbObj.IsNobleGas;
            this.IsCustom = dbObj.IsCustom;
            this.Modified = dbObj.Modified;

            base.EnergyLines = new MSEnergyLineCollection(this);
            foreach (DBEnergyLine energyLine in allEnergyLines.Where((x) => { return x.RadiationSourceID == this.DBId; } ))
	        {
                var newELine = new MSEnergyLine(energyLine, allRsEfficiencys, allCalEfficiencys);
                this.EnergyLines.Add(newELine);
	        }

            // A source with no row in the category-link table is flagged as uncategorised.
            Uncategorised = !allCategoryLinks.Any((x) => { return x.RadiationSourceID == this.DBId; });
        }

        #endregion Constructors


        #region Methods

        /// <summary>
        /// Saves the object to the database.
        /// </summary>
        public void SaveToDB()
        {
            // Opens a context just for this save and disposes it when the save returns.
            using (var context = DB.CreateContext())
                this.SaveToDB(context);
        }

        public DBRadiationSource SaveToDB(DBContext context)
        {
            DBRadiationSource dbObj = null;
            // When the id is set but the row no longer exists, a new row is inserted with the
            // existing id.
            if (DBId != Guid.Empty)
            {
                dbObj = context.GetRadiationSource(DBId);
            }
            else
            {
                DBId = Guid.Empty;
            }

            if (dbObj == null)
            {
                dbObj = new DBRadiationSource() { RadiationSourceID = DBId };
                context.RadiationSources.InsertOnSubmit(dbObj);
            }

            dbObj.Name = Name;
            dbObj.AtomicMass = AtomicMass;
            dbObj.Element = Element;
            dbObj.HalfLife = HalfLife;
            dbObj.IsBasic = IsBasic;
            dbObj.IsEquilibrium = IsEquilibrium;
            dbObj.IsIsomer = IsIsomer;
            dbObj.IsUserEditable = IsUserEditable;
            dbObj.IsCustom = IsCustom;
            dbObj.Modified = Modified;
            dbObj.IsNobleGas = IsNobleGas;

            // The source row is submitted before its lines are saved, because each line row copies
            // RadiationSourceID from this source's DBId.
            context.SubmitChanges();

            foreach (MSEnergyLine energyLine in this.EnergyLines)
            {
                energyLine.SaveToDB(context);
            }
            return dbObj;
        }

        /// <summary>
        /// Deletes the object from the database.
        /// </summary>
        public void DeleteFromDB(DBContext context)
        {
            // Deletes only the source row by id; the energy lines and their efficiencies are not
            // deleted here.
            context.DeleteRadiationSource(DBId);
            context.SubmitChanges();
        }

        #endregion Methods
    }
}
