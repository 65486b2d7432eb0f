/*
 * Maps detector channels to energies with a polynomial fitted to calibration points, and stores
 * calibrations in the database deduplicated by a content hash. Adding or removing points, or
 * changing FitOrder, reruns Calibrate, which fits with PolyFit when there are at least two points,
 * updates IsValid and FittingCoefficients, raises CalibrationChanged and marks the calibration
 * unsaved. ToEnergy evaluates the polynomial. ToChannel inverts it exactly for two coefficients
 * and by Newton iteration for more. SaveCalibrationToDB first reuses any stored calibration with
 * the same hash, then rewrites its own row when that row is not reported in use, and otherwise
 * inserts a new row with its points.
 */
using renbelix.dotnet;
using SpectDB;
using USBSpect;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System;

namespace USBSpect
{
    [Serializable]
    public class EnergyCalibration : INotifyPropertyChanged
    {
        private long dbId = -1;
        private bool _isSaved = true;
        /// <summary>
        /// -1 marks a calibration with no database row yet.
        /// </summary>
        public long DBId { get { return dbId; } set { if (dbId != value) { dbId = value; OnPropertyChanged(PropertyChangedArgs.DBId); } } }
        public bool IsSaved
        {
            get { return _isSaved; }
            set
            {
                if (_isSaved != value)
                {
                    _isSaved = value;
                    OnPropertyChanged(PropertyChangedArgs.IsSaved);
                    // IsSavedChanged is raised after the PropertyChanged notification for IsSaved.
                    if (IsSavedChanged != null)
                        IsSavedChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler CalibrationChanged;
        public event EventHandler IsSavedChanged;

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Needed in UI")]
        public const double MinChannelDiff = 1;
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Needed in UI")]
        public const double MinEnergyDiff = 1;

        private bool isValid = false;
        public bool IsValid { get { return isValid; } private set { if (isValid != value) { isValid = value; OnPropertyChanged(PropertyChangedArgs.IsValid); } } }

        public bool IsLinear
        {
            // Only order 1 counts as linear; order 0 or 2 both give false.
            get { return FitOrder == 1; }
        }

        CalibrationPointCollection<CalibrationPoint> points = new CalibrationPointCollection<CalibrationPoint>();
        public CalibrationPointCollection<CalibrationPoint> Points { get { return points; } private set { if (!object.Equals(points, value)) { points = value; OnPropertyChanged(PropertyChangedArgs.Points); } } }

        public struct CalibrationPoint : IComparable<CalibrationPoint>
        {
            public double Channel { get; set; }
            public double Energy { get; set; }
        
            /// <summary>
            /// Orders by channel only, so two points with the same channel compare equal whatever
            /// their energies.
            /// </summary>
            public int CompareTo(CalibrationPoint obj)
            {
                return Channel.CompareTo(obj.Channel);
            }
        }

        int fitOrder = 1;

        /// <summary>
        /// IsLinear is announced before the refit, so its listeners see the new order with the old
        /// coefficients; FitOrder is announced after Calibrate has run.
        /// </summary>
        public int FitOrder { get { return fitOrder; } set { if (fitOrder != value) { fitOrder = value; OnPropertyChanged(PropertyChangedArgs.IsLinear); OnFitOrderChanged(); OnPropertyChanged(PropertyChangedArgs.FitOrder); } } }

        void OnFitOrderChanged()
        {
            Calibrate();
            IsSaved = false;
        }

        /// <summary>
        /// {0, 1} is the identity mapping: energy equals channel.
        /// </summary>
        private double[] fittingCoefficients = { 0, 1 };
        /// <summary>
        /// Arrays compare by reference, so any newly assigned array raises all three notifications
        /// even when its values are unchanged.
        /// </summary>
        public double[] FittingCoefficients { get { return fittingCoefficients; } private set { if (!object.Equals(fittingCoefficients, value)) { fittingCoefficients = value; OnPropertyChanged(PropertyChangedArgs.ZeroEnergy); OnPropertyChanged(PropertyChangedArgs.LinearSlope); OnPropertyChanged(PropertyChangedArgs.FittingCoefficients); } } }

        public EnergyCalibration()
        {
            // Reset runs before the CollectionChanged handler is attached, so clearing here does
            // not refit. Reset leaves IsSaved false, so IsSaved is set back to true afterwards.
            Reset();
            Points.CollectionChanged += (Points_Changed);
            IsSaved = true;
        }

        private void Points_Changed(object sender, EventArgs e)
        {
            // Every single add or remove refits, so adding n points one at a time runs n fits.
            Calibrate();
            IsSaved = false;
        }

        public void Copy(EnergyCalibration energyCalibration)
        {
            Points.Clear();
            // With null, the points are only cleared. Calibrate then sets IsValid false and keeps
            // the previous coefficients. DBId is never copied.
            if (energyCalibration != null)
            {
                foreach (var point in energyCalibration.Points)
                {
                    Points.Add(point);
                }
                IsSaved = false;
            }
            if (energyCalibration != null)
                FitOrder = energyCalibration.FitOrder;
            Calibrate();
        }

        /// <summary>
        /// Hashes each point's channel and energy as 8-byte doubles in enumeration order, then
        /// FitOrder as a 4-byte int. Two points therefore feed 36 bytes to MD5, and the result is
        /// 32 uppercase hex characters. The same points in a different order give a different hash.
        /// </summary>
        private string CalculateHash()
        {
            MemoryStream stream = new MemoryStream();
            byte[] bytes;
            foreach (CalibrationPoint point in Points)
            {
                bytes = BitConverter.GetBytes(point.Channel);
                stream.Write(bytes, 0, bytes.Length);
                bytes = BitConverter.GetBytes(point.Energy);
                stream.Write(bytes, 0, bytes.Length);
            }
            bytes = BitConverter.GetBytes(FitOrder);
            stream.Write(bytes, 0, bytes.Length);

            MD5 md5 = MD5.Create();
            StringBuilder sb = new StringBuilder();

            foreach (byte b in md5.ComputeHash(stream.ToArray()))
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        public EnergyCalibration Clone(long originalCalibrationID)
        {
            EnergyCalibration clone = new EnergyCalibration();
            // Keeps the original's id and ends unsaved, so the next SaveCalibrationToDB works out
            // whether to reuse, overwrite or insert a row.
            clone.DBId = originalCalibrationID;
            foreach (EnergyCalibration.CalibrationPoint point in Points)
            {
                clone.Points.Add(point);
            }
            clone.FitOrder = FitOrder;
            clone.IsSaved = false;
            return clone;
        }

        private void Calibrate()
        {
            // With fewer than two points the coefficients stay as they were and only IsValid goes
            // false.
            if (Points.Count >= 2)
            {
                PolyFit pf = new PolyFit();
                // IsValid takes PolyFit's result, but the coefficients below are adopted whatever
                // that result is.
                IsValid = pf.Calculate(Points.Select(x => x.Channel).ToArray(), Points.Select(x => x.Energy).ToArray(), FitOrder);
                FittingCoefficients = pf.GetCoefficients();
            }
            else
            {
                IsValid = false;
            }
            if (CalibrationChanged != null)
                CalibrationChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Points (0, zeroOffset) and (1, zeroOffset + gain) fix a line with that intercept and
        /// slope. For example, offset 10 and gain 2 give E = 10 + 2c. After the first add only one
        /// point exists and IsValid is false; the second add produces the fit.
        /// </summary>
        public void MakeLinear(double zeroOffset, double gain)
        {
            FitOrder = 1;
            Points.Clear();
            Points.Add(new CalibrationPoint() { Channel = 0, Energy = zeroOffset });
            Points.Add(new CalibrationPoint() { Channel = 1, Energy = zeroOffset + gain });
        }

        public double FloorEnergyToInterval(double energy)
        {
            // Snaps an energy down to a whole-channel boundary. With E = 10 + 2c, energy 15 is
            // channel 2.5, which floors to 2 and gives 14; the ceiling version gives 3 and so 16.
            return ToEnergy(Math.Floor(ToChannel(energy)));
        }

        public double CeilEnergyToInterval(double energy)
        {
            return ToEnergy(Math.Ceiling(ToChannel(energy)));
        }

        public double ZeroEnergy
        {
            get { return ToEnergy(0); }
        }

        public double LinearSlope
        {
            // This is only the linear-term coefficient; for higher orders it equals the true slope
            // only at channel 0.
            get { return FittingCoefficients[1]; }
        }


        public void Reset()
        {
            Points.Clear();
            FitOrder = 1;
            FittingCoefficients = new double[] { 0, 1 };
            IsSaved = false;
        }

        /// <summary>
        /// Converts an energy to a channel
        /// </summary>
        public double ToChannel(double energy)
        {
            // The first guess uses only the constant and linear terms, which is already exact when
            // there are just two coefficients.
            double channel = (energy - FittingCoefficients[0]) / FittingCoefficients[1];
            if (FittingCoefficients.Length > 2)
            {
                // Newton iteration: slope is the derivative sum of i·a_i·c^(i−1), and each step is
                // (ToEnergy(c) − energy) / slope. The loop stops on NaN or when a step is no
                // larger than the previous one, which covers both convergence (a zero step
                // repeats) and divergence. An infinite step from a zero slope fails the check
                // against the initial +∞ and stops at once.
                double lastStep = double.PositiveInfinity;
                while (true)
                {
                    double slope = 0;
                    for (int i = 1; i < FittingCoefficients.Length; i++)
                    {
                        slope += i * FittingCoefficients[i] * Math.Pow(channel, i - 1);
                    }
                    double step = (ToEnergy(channel) - energy) / slope;
                    if (double.IsNaN(step) || Math.Abs(step) >= lastStep)
                        break;
                    channel -= step;
                    lastStep = Math.Abs(step);
                }
            }
            return channel;
        }

        public static double CalculateEnergyFromCoefficients(double channel, double[] coefficients)
        {
            // Fewer than two coefficients yields 0 for any channel.
            if (coefficients.Length < 2)
            {
                return 0;
            }
            else
            {
                // For example, {1, 2, 0.5} at channel 4 gives 1 + 8 + 0.5·16 = 17.
                double energy = (coefficients[0] + coefficients[1] * channel);
                for (int i = 2; i < coefficients.Length; i++)
                {
                    energy += coefficients[i] * Math.Pow(channel, i);
                }
                return energy;
            }
        }

        /// <summary>
        /// Converts a channel to an energy
        /// </summary>
        public double ToEnergy(double channel)
        {
            return CalculateEnergyFromCoefficients(channel, FittingCoefficients);
        }

        /// <summary>
        /// Converts an energy range to a channel range (always returns a positive value)
        /// </summary>
        public double EnergyRangeToChannels(double energy1, double energy2)
        {
            // Each endpoint goes through ToChannel separately, so for nonlinear fits the width
            // depends on where the range lies.
            return Math.Abs(ToChannel(energy2) - ToChannel(energy1));
        }

        public double ChannelRangeToEnergy(double channel1, double channel2)
        {
            return Math.Abs(ToEnergy(channel2) - ToEnergy(channel1));
        }

        public static EnergyCalibration LoadCalibration(DBContext context, DBCalibration dbCalibration)
        {
            // The handler is already attached here, so setting FitOrder refits with no points, and
            // each added point refits again. IsSaved is reset to true at the end because those
            // adds cleared it.
            EnergyCalibration energyCalibration = new EnergyCalibration()
            {
                DBId = dbCalibration.CalibrationID,
                FitOrder = dbCalibration.FitOrder
            };
            foreach (DBCalibrationPoint point in context.GetCalibrationPoints(dbCalibration.CalibrationID))
            {
                energyCalibration.Points.Add(new CalibrationPoint()
                {
                    Channel = point.Channel,
                    Energy = point.Energy
                });
            }
            energyCalibration.IsSaved = true;
            return energyCalibration;
        }

        public bool SaveCalibrationToDB(DBContext context, bool forDetector, long id)
        {
            if (IsSaved)
            {
                return true;
            }

            string hash = CalculateHash();
            // The id is a detector id or a spectrum id, depending on forDetector; the other id is
            // -1 when passed to IsCalibrationUsed.
            long detectorId = forDetector ? id : -1;
            long spectraId = forDetector ? -1 : id;

            // -1 means no stored calibration has this hash.
            long calibrationId = context.GetCalibrationForHash(hash);
            if (calibrationId != -1)
            {
                // Switching to the matching row deletes the old row only when it differs from the
                // match and IsCalibrationUsed reports it unused.
                if ((DBId != -1) && (DBId != calibrationId) && !context.IsCalibrationUsed(DBId, detectorId, spectraId))
                {
                    context.DeleteCalibration(DBId);
                }
                DBId = calibrationId;
                IsSaved = true;
                return true;
            }

            DBCalibration dbCalibration = null;
            bool doInsert = false;
            // The current row is overwritten in place only when IsCalibrationUsed returns false
            // for it; otherwise, or if no row is found, a new row is inserted.
            if (DBId != -1)
            {
                if (!context.IsCalibrationUsed(DBId, detectorId, spectraId))
                {
                    dbCalibration = context.GetCalibration(DBId);
                }
            }

            if (dbCalibration == null)
            {
                dbCalibration = new DBCalibration();
                context.Calibrations.InsertOnSubmit(dbCalibration);
                doInsert = true;
            }

            dbCalibration.Hash = hash;
            dbCalibration.FitOrder = FitOrder;

            // This first submit gives a new row its CalibrationID before any point row refers to
            // it.
            context.SubmitChanges();

            DBId = dbCalibration.CalibrationID;

            if (doInsert)
            {
                context.CalibrationPoints.InsertAllOnSubmit(Points.Select(x => new DBCalibrationPoint() { CalibrationID = DBId, Channel = x.Channel, Energy = x.Energy }));
            }
            else
            {
                // Stored point rows are matched to the current points by position. For example,
                // three stored and two current: two are overwritten and the third is deleted. Two
                // stored and four current: two are overwritten and two are inserted.
                var existingPoints = context.GetCalibrationPoints(dbCalibration.CalibrationID).ToArray();
                int i = 0;
                for (i = 0; i < Points.Count; i++)
                {
                    if (i < existingPoints.Length)
                    {
                        existingPoints[i].Channel = Points[i].Channel;
                        existingPoints[i].Energy = Points[i].Energy;
                    }
                    else
                    {
                        context.CalibrationPoints.InsertOnSubmit(new DBCalibrationPoint() { CalibrationID = DBId, Channel = Points[i].Channel, Energy = Points[i].Energy });
                    }
                }

                if (i < existingPoints.Length)
                {
                    for (; i < existingPoints.Length; i++)
                    {
                        context.CalibrationPoints.DeleteOnSubmit(existingPoints[i]);
                    }
                }
            }

            context.SubmitChanges();

            IsSaved = true;
            return true;
        }

        /// <summary>
        /// The event's backing field is excluded from serialization, so subscribers are not
        /// serialized along with the calibration.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, eventArgs);
            }
        }
    }
}
