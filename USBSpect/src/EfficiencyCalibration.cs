/*
 * Models a detector efficiency calibration as a set of points (energy, efficiency, error) plus fit
 * settings. The points are fitted by SVD weighted least squares as a polynomial in ln(energy) that
 * gives ln(efficiency). RecalculateSVD fills FittingCoefficients and CovarianceMatrix, which
 * GetEfficiency and GetEfficiencyError then evaluate. Setting changes pass through
 * OnCalibrationChanged, which clears IsSaved and refits. SaveToDB persists the calibration, using
 * an MD5 hash of its contents to reuse an identical stored row, and favourites are copies written
 * to the database at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;

using renbelix.dotnet;
using System.Security.Cryptography;
using System.IO;

namespace USBSpect
{
	public class EfficiencyCalibration : INotifyPropertyChanged
	{
		public EfficiencyCalibration()
		{
			DBId = -1;
			RecalculateSVD();
		}

		/// <summary>
		/// Clears IsSaved, refits, then raises CalibrationChanged so listeners see the new
		/// coefficients. Editing Points directly calls none of this, so code that changes the list
		/// must call this afterwards.
		/// </summary>
		public void OnCalibrationChanged()
		{
			IsSaved = false;
			this.RecalculateSVD();

			if (CalibrationChanged != null)
				CalibrationChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// DBId stays -1, so saving the clone either adopts a stored row with the same hash or
		/// inserts a new one.
		/// </summary>
		public EfficiencyCalibration Clone()
		{
			EfficiencyCalibration cal = new EfficiencyCalibration();
			cal.CopyFrom(this);
			cal.DisplayName = DisplayName;
			cal.IsFavourite = IsFavourite;
			cal.IsSaved = false;

			return cal;
		}

		/// <summary>
		/// Each point is copied into a new object, so later edits to one calibration's points leave
		/// the other's alone. Name, favourite flag and DBId are not copied.
		/// </summary>
		public void CopyFrom(EfficiencyCalibration from)
		{
			this.PeakROIWidthFactor = from.PeakROIWidthFactor;
			this.CurveFitEquation = from.CurveFitEquation;
			this.OrderOfFit = from.OrderOfFit;
			this.Points.Clear();
			foreach (EfficiencyCalibrationPoint point in from.Points)
				this.Points.Add(new EfficiencyCalibrationPoint(point));
			this.OnCalibrationChanged();
		}

		/// <summary>
		/// Returns a separate favourite copy that is already written to the database in its own
		/// context; this calibration is not changed.
		/// </summary>
		public EfficiencyCalibration MakeFavourite(string displayName)
		{
			EfficiencyCalibration favCal = new EfficiencyCalibration();
			favCal.CopyFrom(this);
			favCal.IsFavourite = true;
			favCal.DisplayName = displayName;
			using (SpectDB.DBContext context = SpectDB.DB.CreateContext())
			{
				favCal.SaveToDB(context, false, -1);
			}
			return favCal;
		}

		/// <summary>
		/// Does nothing for non-favourites. The DisplayName setter clears IsSaved only when the
		/// name differs, which is what lets SaveToDB write the new name.
		/// </summary>
		public void ChangeDisplayName(string newName)
		{
			if (this.IsFavourite)
			{
				this.DisplayName = newName;
				using (SpectDB.DBContext context = SpectDB.DB.CreateContext())
				{
					this.SaveToDB(context, false, -1);
				}
			}
		}

		public void RemoveFavourite()
		{
			if (!this.IsFavourite)
				return;

			using (SpectDB.DBContext context = SpectDB.DB.CreateContext())
			{
				using (SpectDB.ScopedTransaction transaction = new SpectDB.ScopedTransaction(context))
				{
					context.DeleteEfficiencyCalibration(this.DBId);
					transaction.Commit();
				}
				DBId = -1;
			}
		}

		/// <summary>
		/// Returns null when no row has that id. The setters used below can clear IsSaved through
		/// OnCalibrationChanged, so it is forced back to true afterwards.
		/// </summary>
		public static EfficiencyCalibration LoadFromDB(SpectDB.DBContext context, long efficiencyCalibrationID)
		{
			SpectDB.DBEfficiencyCalibration dbCal = context.GetEfficiencyCalibration(efficiencyCalibrationID);

			if (dbCal == null)
				return null;

			EfficiencyCalibration cal = new EfficiencyCalibration();
			cal.DBId = dbCal.CalibrationID;
			cal.Hash = dbCal.Hash;
			cal.PeakROIWidthFactor = dbCal.PeakROIWidthFactor;
			cal.CurveFitEquation = (EfficiencyCalibration.CurveEquation)dbCal.CurveEquation;
			cal.DisplayName = dbCal.DisplayName;
			cal.IsFavourite = dbCal.IsFavourite;
			cal.OrderOfFit = dbCal.OrderOfFit;
			foreach (SpectDB.DBEfficiencyCalibrationPoint dbPoint in context.GetEfficiencyCalibrationPoints(efficiencyCalibrationID))
				cal.Points.Add(new EfficiencyCalibrationPoint(dbPoint.Energy, dbPoint.Efficiency, dbPoint.EfficiencyError));

			// We have to change the saved buffer here
			cal.IsSaved = true;
			// Points were added straight to the list, so the constructor's empty fit is stale
			// until this runs.
			cal.RecalculateSVD();

			return cal;
		}

		/// <summary>
		/// Every return yields true. forDetector decides whether id reaches the usage check as
		/// detID or as radID, and the other is -1. Order of work: adopt a stored row with the same
		/// hash if one exists; otherwise update this calibration's own row if it exists and is
		/// reported unused; otherwise insert a new row; then write the points.
		/// </summary>
		public bool SaveToDB(SpectDB.DBContext context, bool forDetector, long id)
		{
			// If saved already, nothing to do.
			if (this.IsSaved)
				return true;

			// CRITICAL: we need to re-sort here, so that the calculation of the hash doesn't
			// need the data type to be sorted by energy.
			_points.Sort();

			string hash = CalculateHash(this.DisplayName);
			long detID = (forDetector ? id : -1);
			long radID = (forDetector ? -1 : id);

			// Check if there is an equivalent saved to the database already.
			// If so, we can abort early.
			long matchingEffCalID = context.GetEfficiencyCalibrationForHash(hash);
			if (matchingEffCalID != -1)
			{
				// If the existing calibration we're using isn't the same as the existing one in the db, and it's
				// not used by anything, we can remove the old one.
				if (this.DBId != -1 && this.DBId != matchingEffCalID && !context.IsEfficiencyCalibrationUsed(this.DBId, detID, radID))
				{
					context.DeleteEfficiencyCalibration(this.DBId);	// this deletes points too
				}

				this.DBId = matchingEffCalID;
				this.IsSaved = true;
				return true;
			}

			SpectDB.DBEfficiencyCalibration dbCal = null;
			bool newRecord = false;
			// A row that the usage check reports as used is left untouched, and a new row is
			// inserted instead.
			if (this.DBId != -1 && !context.IsEfficiencyCalibrationUsed(this.DBId, detID, radID))
				dbCal = context.GetEfficiencyCalibration(this.DBId);

			// The existing row didn't exist anymore, so we need to make a new one.
			// Copy the settings from this property.
			if (dbCal == null)
			{
				dbCal = new SpectDB.DBEfficiencyCalibration();
				context.EfficiencyCalibrations.InsertOnSubmit(dbCal);
				newRecord = true;
			}

			dbCal.Hash = hash;
			dbCal.PeakROIWidthFactor = this.PeakROIWidthFactor;
			dbCal.CurveEquation = (int)this.CurveFitEquation;
			dbCal.DisplayName = this.DisplayName;
			dbCal.IsFavourite = this.IsFavourite;
			dbCal.OrderOfFit = this.OrderOfFit;
			// Submitting the header row first means dbCal.CalibrationID can be read back and
			// written into each new point below.
			context.SubmitChanges();

			this.DBId = dbCal.CalibrationID;

			// Create a new set of points if we need one, or modify an existing set.
			if (newRecord)
			{
				foreach (EfficiencyCalibrationPoint point in _points)
				{
					SpectDB.DBEfficiencyCalibrationPoint newPoint = new SpectDB.DBEfficiencyCalibrationPoint();
					newPoint.Efficiency = point.Efficiency;
					newPoint.Energy = point.Energy;
					newPoint.EfficiencyError = point.EfficiencyError;
					newPoint.CalibrationID = this.DBId;
					context.EfficiencyCalibrationPoints.InsertOnSubmit(newPoint);
				}
			}
			else
			{
				// Stored point rows are reused by position. With 5 stored rows and 3 points, rows
				// 0 to 2 are overwritten and rows 3 and 4 are deleted; with 2 rows and 3 points,
				// the third point is inserted.
				SpectDB.DBEfficiencyCalibrationPoint[] dbPoints = context.GetEfficiencyCalibrationPoints(dbCal.CalibrationID).ToArray();

				int i = 0;
				for (i = 0; i < _points.Count; i++)
				{
					EfficiencyCalibrationPoint point = _points[i];

					if (i < dbPoints.Length)
					{
						dbPoints[i].Energy = point.Energy;
						dbPoints[i].Efficiency = point.Efficiency;
						dbPoints[i].EfficiencyError = point.EfficiencyError;
					}
					else
					{
						SpectDB.DBEfficiencyCalibrationPoint newPoint = new SpectDB.DBEfficiencyCalibrationPoint();
						newPoint.CalibrationID = this.DBId;
						newPoint.Energy = point.Energy;
						newPoint.Efficiency = point.Efficiency;
						newPoint.EfficiencyError = point.EfficiencyError;
						context.EfficiencyCalibrationPoints.InsertOnSubmit(newPoint);
					}
				}

				if (i < dbPoints.Length)
				{
					for (; i < dbPoints.Length; i++)
						context.EfficiencyCalibrationPoints.DeleteOnSubmit(dbPoints[i]);
				}
			}

			context.SubmitChanges();
			this.IsSaved = true;
			return true;
		}

		/// <summary>
		/// MD5 over PeakROIWidthFactor (8 bytes), the curve equation and order (4 bytes each), the
		/// UTF-8 name unless blank, then efficiency, error and energy of each point (8 bytes each),
		/// rendered as 32 uppercase hex digits. A blank name adds nothing: with 2 points the input
		/// is 8 + 4 + 4 + 48 = 64 bytes.
		/// </summary>
		private string CalculateHash(string displayName)
		{
			byte[] data;
			MemoryStream ms = new MemoryStream();

			data = BitConverter.GetBytes(PeakROIWidthFactor);
			ms.Write(data, 0, data.Length);

			data = BitConverter.GetBytes((int)this.CurveFitEquation);
			ms.Write(data, 0, data.Length);

			data = BitConverter.GetBytes(OrderOfFit);
			ms.Write(data, 0, data.Length);

			if (!string.IsNullOrWhiteSpace(displayName))
			{
				data = Encoding.UTF8.GetBytes(displayName);
				ms.Write(data, 0, data.Length);
			}

			foreach (EfficiencyCalibrationPoint point in _points)
			{
				data = BitConverter.GetBytes(point.Efficiency);	ms.Write(data, 0, data.Length);
				data = BitConverter.GetBytes(point.EfficiencyError);	ms.Write(data, 0, data.Length);
				data = BitConverter.GetBytes(point.Energy);	ms.Write(data, 0, data.Length);
			}

			MD5 md5 = MD5.Create();
			StringBuilder sb = new StringBuilder();

			foreach (byte b in md5.ComputeHash(ms.ToArray()))
				sb.Append(b.ToString("X2"));

			return sb.ToString();
		}

		/// <summary>
		/// OrderOfFit's setter refits only when the value changes, so this call ensures a refit and
		/// event even if the order was already 3.
		/// </summary>
		public void Reset()
		{
			_points.Clear();
			this.OrderOfFit = DEFAULT_ORDER_OF_FIT;
			OnCalibrationChanged();
		}

		public void RecalculateSVD()
		{
			// IsValid checks for at least OrderOfFit + 1 points. The placeholders are 4×4 and
			// 4×1.
			if (!IsValid)
			{
				CovarianceMatrix = new Matrix(4, 4);
				CovarianceMatrix.SetIdentity();
				FittingCoefficients = new Matrix(4, 1);
				FittingCoefficients.SetIdentity();
				return;
			}

			// Each row is [1, x, …, x^OrderOfFit] with x = ln(energy), and the target is
			// ln(efficiency), all divided by σ/ε, the uncertainty of ln(efficiency). Energy and
			// efficiency must be positive and the error non-zero. Example: energy 100, efficiency
			// 0.05 and error 0.005 give the row ≈ [10, 46.05, 212.1, 976.6] and target
			// ln(0.05)/0.1 ≈ -29.96.
			Matrix umat = new Matrix(Points.Count, OrderOfFit + 1);
			Matrix dmat = new Matrix(1, Points.Count);

			for (int i = 0; i < Points.Count; i++)
			{
				EfficiencyCalibrationPoint ec = Points[i];
				double logEn = Math.Log(ec.Energy);
				double logEf = Math.Log(ec.Efficiency);
				double logEfErr = ec.EfficiencyError / ec.Efficiency;

				umat[i, 0] = 1 / logEfErr;
				for (int j = 0; j < OrderOfFit; j++)
					umat[i, j + 1] = Math.Pow(logEn, j + 1) / logEfErr;

				dmat[0, i] = logEf / logEfErr;
			}

			SVD svd = new SVD(umat);

			Matrix umatOut = svd.getU();
			Matrix vmat = svd.getV();
			Matrix wmat = svd.getW();

			FittingCoefficients = new Matrix(OrderOfFit + 1, 1);
			FittingCoefficients.SetZero();

			// Each pass adds (target · column i of U) / w_i times column i of V, building the
			// pseudo-inverse solution over the diagonal of W.
			int minU = Math.Min(wmat.rows(), wmat.cols());
			for (int i = 0; i < minU; i++)
			{
				Matrix ucol = umatOut.SubMatrix(0, i, umatOut.rows(), 1);
				double constant = (dmat*ucol)[0, 0] / wmat[i, i];
				for (int j = 0; j < vmat.rows(); j++)
					FittingCoefficients[j, 0] += vmat[j, i] * constant;
			}

			// C[i,j] = Σ_k V[i,k]·V[j,k] / w_k², the coefficient covariance that
			// GetEfficiencyError reads.
			CovarianceMatrix = new Matrix(vmat.rows(), vmat.cols());
			CovarianceMatrix.SetZero();

			for (int i=0; i < CovarianceMatrix.rows(); i++)
			{
				for (int j = 0; j < CovarianceMatrix.cols(); j++)
				{
					for (int k = 0; k < CovarianceMatrix.cols(); k++)
						CovarianceMatrix[i, j] += vmat[i, k] * vmat[j, k] / Math.Pow(wmat[k, k], 2);
				}
			}
		}

		/// <summary>
		/// Evaluates exp(Σ c_i·(ln E)^i). For coefficients [1, 0.5, 0, 0] and E = e this is
		/// exp(1.5) ≈ 4.48. Any equation other than Fazekas gives 0.
		/// </summary>
		public double GetEfficiency(double energy)
		{
			if (FittingCoefficients == null)
				return 0;

			if (this.CurveFitEquation == CurveEquation.Fazekas)
			{
				double logEn = Math.Log(energy);
				double logEf = FittingCoefficients[0, 0];
				logEf += FittingCoefficients[1, 0] * logEn;

				for (int i = 2; i < FittingCoefficients.rows(); i++)
					logEf += FittingCoefficients[i, 0] * Math.Pow(logEn, i);

				return Math.Exp(logEf);
			}

			return 0.0;
		}

		Matrix _curveACMatrix = new Matrix(4, 1);

		/// <summary>
		/// With x = [1, ln E, …, (ln E)^OrderOfFit], the variance of ln(efficiency) is xᵀ·C·x. Its
		/// square root is a relative error, which is why it is scaled by the efficiency passed in.
		/// A NaN, infinite or non-positive variance yields 0.
		/// </summary>
		public double GetEfficiencyError(double efficiency, double energy)
		{
			double en = Math.Log(energy);

			_curveACMatrix[0, 0] = 1;
			for (int i = 0; i < OrderOfFit; i++)
				_curveACMatrix[i + 1, 0] = Math.Pow(en, i + 1);

			Matrix a = CovarianceMatrix * _curveACMatrix;
			Matrix b = _curveACMatrix.Transpose() * a;

			if (double.IsNaN(b[0, 0]) || double.IsInfinity(b[0,0]) || b[0,0] <= 0)
			{
				return 0;
			}

			return Math.Sqrt(b[0, 0]) * efficiency;
		}

		#region CurveEquation enum
		public enum CurveEquation
		{
			Fazekas = 0
		}
		#endregion

		#region Properties
		private Matrix _covarianceMatrix;
		public Matrix CovarianceMatrix
		{
			get { return _covarianceMatrix; }
			private set
			{
				if (Object.Equals(_covarianceMatrix, value))
					return;
				_covarianceMatrix = value;
				OnPropertyChanged("CovarianceMatrix");
			}
		}

		private Matrix _fittingCoefficients;
		public Matrix FittingCoefficients
		{
			get { return _fittingCoefficients; }
			private set
			{
				if (Object.Equals(_fittingCoefficients, value))
					return;
				_fittingCoefficients = value;
				OnPropertyChanged("FittingCoefficients");
			}
		}
		#endregion

		#region Events
		public event EventHandler CalibrationChanged;
		public event EventHandler SavedChanged;
		#endregion

		#region Saved Instance Data
		private long _dbId;

		public long DBId
		{
			get { return _dbId; }
			protected set
			{
				if (_dbId == value)
					return;
				_dbId = value;
				OnPropertyChanged("DBId");
			}
		}

		private string _hash;

		public string Hash
		{
			get { return _hash; }
			set
			{
				if (_hash != value)
				{
					_hash = value;
					OnPropertyChanged("Hash");
				}
			}
		}

		private double _peakROIWidthFactor = DEFAULT_PEAK_ROI_WIDTH_FACTOR;

		/// <summary>
		/// Hashed and stored but not used by the fit. Changes still go through
		/// OnCalibrationChanged, so they mark the calibration unsaved and trigger a refit.
		/// </summary>
		public double PeakROIWidthFactor
		{
			get { return _peakROIWidthFactor; }
			set
			{
				if (_peakROIWidthFactor != value)
				{
					_peakROIWidthFactor = value;
					this.OnCalibrationChanged();
					OnPropertyChanged("PeakROIWidthFactor");
				}
			}
		}

		private CurveEquation _curveFitEquation;

		public CurveEquation CurveFitEquation
		{
			get { return _curveFitEquation; }
			set
			{
				if (_curveFitEquation != value)
				{
					_curveFitEquation = value;
					this.OnCalibrationChanged();
					OnPropertyChanged("CurveFitEquation");
				}
			}
		}

		private string _displayName = string.Empty;

		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				if (_displayName != value)
				{
					_displayName = value;
					this.IsSaved = false;
					OnPropertyChanged("DisplayName");
				}
			}
		}

		private bool _isFavourite;

		public bool IsFavourite
		{
			get { return _isFavourite; }
			private set
			{
				if (_isFavourite != value)
				{
					_isFavourite = value;
					this.IsSaved = false;
					OnPropertyChanged("IsFavourite");
				}
			}
		}

		private int _orderOfFit = DEFAULT_ORDER_OF_FIT;

		/// <summary>
		/// _curveACMatrix is resized before the refit so error queries use OrderOfFit + 1 rows;
		/// order 3 means a cubic in ln(energy).
		/// </summary>
		public int OrderOfFit
		{
			get { return _orderOfFit; }
			set
			{
				if (_orderOfFit != value)
				{
					_orderOfFit = value;
					_curveACMatrix = new Matrix(OrderOfFit + 1, 1);
					this.OnCalibrationChanged();
					OnPropertyChanged("OrderOfFit");
				}
			}
		}

		public bool IsValid
		{
			// Requires at least OrderOfFit + 1 points.
			get { return _points.Count >= OrderOfFit + 1; }
		}

		private List<EfficiencyCalibrationPoint> _points = new List<EfficiencyCalibrationPoint>();
		/// <summary>
		/// Changing this list raises nothing, and SaveToDB sorts it in place by energy.
		/// </summary>
		public List<EfficiencyCalibrationPoint> Points
		{
			get { return _points; }
		}

		private bool _isSaved = true;

		public bool IsSaved
		{
			get { return _isSaved; }
			set
			{
				if (_isSaved != value)
				{
					_isSaved = value;
					OnPropertyChanged("IsSaved");
					if (this.SavedChanged != null)
						this.SavedChanged(this, EventArgs.Empty);
				}
			}
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		private const double DEFAULT_PEAK_ROI_WIDTH_FACTOR = 0.9545;
		private const int DEFAULT_ORDER_OF_FIT = 3;

	}
}
