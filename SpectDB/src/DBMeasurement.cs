/*
 * Maps one row of the Measurements table for LINQ to SQL. Each property tagged with Column becomes
 * a column of the same name, and DbType, where given, sets the SQL type. MeasurementID is filled
 * in by the database on insert. The spectrum is held in a single text column, BinData, as the bin
 * count followed by the counts, all comma-separated. NumBins reads only the leading number, while
 * Counts parses or rebuilds the whole string, so writing through Counts keeps the count and the
 * values in step.
 */
using System;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Text;

namespace SpectDB
{
    [Table(Name = "Measurements")]
    public class DBMeasurement
    {
        /// <summary>
        /// Generated by the database and set privately, so it stays 0 on a new object until LINQ to
        /// SQL reads the generated key back after insert.
        /// </summary>
        [Column(IsDbGenerated = true, IsPrimaryKey = true)]
        public long MeasurementID { get; private set; }

        [Column(CanBeNull=false)]
        public long DetectorID { get; set; }

        [Column(CanBeNull = false)]
        public long CaptureDeviceID { get; set; }

        [Column(CanBeNull = false)]
        public long CalibrationID { get; set; }

        [Column(CanBeNull = false)]
        public long ResolutionCalibrationID { get; set; }

        [Column(CanBeNull = false)]
        public long EfficiencyCalibrationID { get; set; }

		[Column(CanBeNull = true)]
        public long AnalysisConfigID { get; set; }

        [Column]
        public int MeasurementType { get; set; }

        [Column(DbType = "nvarchar(300)")]
        public string Name { get; set; }

        [Column(CanBeNull = false, DbType="DATETIME2")]
        public DateTime Created { get; set; }

        [Column(DbType = "DATETIME2")]
        public DateTime ModifiedDate { get; set; }
       
        [Column(CanBeNull = false)]
        public double RealTime { get; set; }

        [Column(CanBeNull = false)]
        public double LiveTime { get; set; }

        [Column(CanBeNull = false)]
        public double EventDeadTime { get; set; }

        [Column(CanBeNull = false)]
        public int DetectorLLD { get; set; }

        [Column(CanBeNull = false)]
        public int SCO { get; set; }

        [Column(CanBeNull = false, DbType = "DATETIME2")]
        public DateTime AcquisitionDate { get; set; }

        [Column(CanBeNull = true)]
        public long ActivityAnalysisConfigID { get; set; }

        [Column(CanBeNull = true, DbType = "float")]
        public double GpsLongitude { get; set; }

        [Column(CanBeNull = true, DbType = "float")]
        public double GpsLatitude { get; set; }

        [Column(CanBeNull = true, DbType = "nvarchar(1000)")]
        public string LocationDescription { get; set; }

        [Column(CanBeNull = false)]
        public long LocationImageID { get; set; }

		[Column(CanBeNull = false)]
		public long RadBarImageFileID { get; set; }

		[Column(CanBeNull = false)]
		public double TotalDoseRate { get; set; }

        [Column(CanBeNull = false)]
        public double EnergyBinWidth { get; set; }

        [Column(CanBeNull = false)]
        public long FluenceDataID { get; set; }

        [Column(CanBeNull = true, DbType = "nvarchar(1000)")]
        public string ImportPath { get; set; }

        [Column(CanBeNull = false, DbType = "nvarchar(200)")]
        public string PowerStationName { get; set; }

        [Column(CanBeNull = false, DbType = "nvarchar(200)")]
        public string MaypackID { get; set; }

        [Column(CanBeNull = false, DbType = "nvarchar(200)")]
        public string SurveyPoint { get; set; }

        [Column(CanBeNull = false, DbType = "nvarchar(200)")]
        public string NationalGridReference { get; set; }

        [Column(CanBeNull = false, DbType = "nvarchar(200)")]
        public string MeasurementTakenBy { get; set; }

        [Column(CanBeNull = false, DbType = "nvarchar(200)")]
        public string AnalysisOperator { get; set; }

        [Column(DbType = "nvarchar(1000)")]
        public string Description { get; set; }

        [Column(CanBeNull = false, DbType = "nvarchar(200)")]
        public string Jig { get; set; }

        [Column(CanBeNull = false)]
        public double AirborneActivity { get; set; }

        [Column(CanBeNull = false, DbType = "DATETIME2")]
        public DateTime ExposureDateTime { get; set; }

        [Column(CanBeNull = false)]
        public double AirSamplerStartVolume { get; set; }

        [Column(CanBeNull = false)]
        public double AirSamplerStopVolume { get; set; }

		/// <summary>
		/// The format is count,c1,c2,... so three bins holding 10, 20 and 30 are stored as
		/// "3,10,20,30". The leading count must not exceed the number of values that follow, or
		/// Counts cannot parse the string.
		/// </summary>
		[Column(DbType = "varchar(max)")]
		public string BinData { get; set; }

		/// <summary>
		/// Parses only the text before the first comma, or the whole string if there is no comma.
		/// Null or empty BinData gives 0, and a non-numeric prefix also gives 0 because TryParse
		/// leaves parsed at 0 on failure. For "3,10,20,30" it returns 3.
		/// </summary>
		public int NumBins {
            get {
                if (string.IsNullOrEmpty(BinData))
                {
                    return 0;
                }
                
                int parsed = 0;
                int comma = BinData.IndexOf(',');
                int.TryParse(comma < 0 ? BinData : BinData.Substring(0, comma), out parsed);
                return parsed;
            }
        }

        /// <summary>
        /// Reads split[0] as the count and then exactly that many values from positions 1 to count.
        /// Extra values are ignored, too few throw IndexOutOfRangeException, non-numeric text
        /// throws FormatException, and null BinData throws NullReferenceException. "3,10,20,30"
        /// yields {10, 20, 30}.
        /// </summary>
        public long[] Counts {
            get {
                string[] split = BinData.Split(',');
                int numBins = Int32.Parse(split[0]);
                long[] parsed = new long[numBins];
                for (int j = 1; j <= numBins; j++) {
                    parsed[j - 1] = long.Parse(split[j]);
                }

                return parsed;
            }

            // Writes the array length first and then each element with a leading comma, so {5, 7}
            // becomes "2,5,7" and an empty array becomes "0". Each element is cast to int before
            // it is formatted.
            set {
                StringBuilder builder = new StringBuilder();
                builder.Append(value.Length);
                foreach (long elem in value) {
                    int converted = (int) elem;
                    builder.AppendFormat(",{0}", converted);
                }

                BinData = builder.ToString();
            }
        }

	}
}
