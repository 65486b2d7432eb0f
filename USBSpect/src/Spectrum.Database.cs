/*
 * Moves spectra between the object model and the database through a DBContext. LoadSpectrum builds
 * a Spectrum from a Measurements row with its detector serial, calibrations, capture device and
 * neutron summaries, and follows aggregate links recursively through a shared dictionary of
 * spectra already built. SaveSpectrumToDB writes the same parts back, saving unsaved aggregate
 * inputs first so the links can point at real rows. Resolution calibrations are stored by content:
 * SaveResolutionCalibration hashes the points and reuses a row with the same hash. Both directions
 * finish by setting saved to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Spect.DotNet;
using SpectDB;

namespace USBSpect
{
	/// <summary>
	/// A spectrum in the database: one Measurements row with its calibrations, neutron summaries
	/// and, for an aggregate, the links to its inputs.
	/// </summary>
	public partial class Spectrum
	{
		/// <summary>
		/// Loads the measurement. Spectra already in loaded (by measurement id) are reused, so
		/// the inputs of an aggregate are the spectra already open.
		/// </summary>
		public static Spectrum LoadSpectrum(DBContext context, DBMeasurement row, Dictionary<long, Spectrum> loaded)
		{
			Spectrum spectrum;
			if (row == null)
				return null;
			// The dictionary holds every spectrum built in this load, so a measurement reached
			// twice, as input of two aggregates or through a chain of links, yields one shared
			// instance.
			if (loaded.TryGetValue(row.MeasurementID, out spectrum))
				return spectrum;

			spectrum = new Spectrum(0) { eventCounts = row.Counts };
			spectrum.DBId = row.MeasurementID;
			spectrum.SpectrumType = SpectrumType.DB;
			spectrum.Name = row.Name;
			spectrum.Description = row.Description;
			spectrum.Date = row.Created;
			spectrum.ModifiedDate = row.ModifiedDate;
			spectrum.AcquisitionDate = row.AcquisitionDate;
			spectrum.RealTime = row.RealTime;
			spectrum.LiveTime = row.LiveTime;
			spectrum.DetectorID = row.DetectorID;
			spectrum.DetectorLLD = row.DetectorLLD;
			spectrum.SoftwareCutOff = row.SCO;
			spectrum.AnalysisConfigID = row.AnalysisConfigID;
			spectrum.ActivityAnalysisConfigID = row.ActivityAnalysisConfigID;
			spectrum.GpsLatitude = row.GpsLatitude;
			spectrum.GpsLongitude = row.GpsLongitude;
			spectrum.LocationImageID = row.LocationImageID;
			spectrum.RadBarImageFileID = row.RadBarImageFileID;
			spectrum.TotalDoseRate = row.TotalDoseRate;
			spectrum.EnergyBinWidth = row.EnergyBinWidth;
			spectrum.ImportPath = row.ImportPath;
			DBDetector detector = context.Detectors.FirstOrDefault(x => x.DetectorID == row.DetectorID);
			// With no matching detector the serial is null.
			spectrum.DetectorSerialNumber = detector?.Serial;

			DBCalibration calibration = context.GetCalibration(row.CalibrationID);
			// Without a calibration row energyCalib is left untouched.
			if (calibration != null)
				spectrum.energyCalib = EnergyCalibration.LoadCalibration(context, calibration);
			spectrum._resolutionCalibration = LoadResolutionCalibration(context, row.ResolutionCalibrationID);
			// A missing efficiency calibration gives a new one, so EfficiencyCalibration is never
			// null after loading.
			spectrum.EfficiencyCalibration = EfficiencyCalibration.LoadFromDB(context, row.EfficiencyCalibrationID) ?? new EfficiencyCalibration();
			DBCaptureDevice captureDevice = context.CaptureDevices.FirstOrDefault(x => x.DBId == row.CaptureDeviceID);
			if (captureDevice != null)
			{
				spectrum.CaptureDevice = new CaptureDevice();
				spectrum.CaptureDevice.LoadFromDB(context, captureDevice);
			}
			foreach (DBNeutronSummary summary in context.GetMeasurementNeutronCounts(row.MeasurementID))
				spectrum.NeutronSummarys.Add(new NeutronSummary(summary));

			// Registered before the inputs are loaded, so a link that leads back to this
			// measurement returns this instance instead of recursing without end.
			loaded[row.MeasurementID] = spectrum;
			if (row.MeasurementType == (int)MeasurementTypes.AGGREGATE)
			{
				spectrum.SpectrumType = SpectrumType.Aggregate;
				// The child ids are copied into a list first, so the recursive loads query the
				// context only after this query has finished.
				foreach (long childID in context.GetChildMeasurements(row.MeasurementID).ToList())
				{
					Spectrum input = LoadSpectrum(context, context.GetMeasurement(childID), loaded);
					// A child linked twice is added and subscribed once; the DataChanged
					// subscription lets the aggregate react when an input changes.
					if (input != null && !spectrum._aggregationInputs.Contains(input))
					{
						spectrum._aggregationInputs.Add(input);
						input.DataChanged += spectrum.AggregationInput_DataChanged;
					}
				}
			}
			// Marks the freshly loaded spectrum as matching its row.
			spectrum.saved = true;
			return spectrum;
		}

		public void SaveSpectrumToDB(bool saveAsNew)
		{
			// Opens a context for this save only and disposes it afterwards.
			using (DBContext context = DB.CreateContext())
			{
				SaveSpectrumToDB(context, saveAsNew);
			}
		}

		/// <summary>
		/// Writes the spectrum to its row, or to a new row when it has none or saveAsNew is set.
		/// Unsaved inputs of an aggregate are saved first so the links can name them.
		/// </summary>
		public void SaveSpectrumToDB(DBContext context, bool saveAsNew)
		{
			// Inputs need real ids before the aggregate links below can name them; each is saved
			// in place, never as new, which in turn saves its own unsaved inputs first.
			foreach (Spectrum input in _aggregationInputs.Where(s => s.DBId == -1 || !s.saved))
				input.SaveSpectrumToDB(context, false);

			// A new row is used when saveAsNew is set, when the spectrum has no id (-1), or when
			// its id no longer finds a row.
			DBMeasurement row = !saveAsNew && DBId != -1 ? context.GetMeasurement(DBId) : null;
			if (row == null)
			{
				// Columns that Spectrum does not carry get fixed empty values on a new row.
				row = new DBMeasurement() { FluenceDataID = -1, PowerStationName = "", MaypackID = "", SurveyPoint = "", NationalGridReference = "", MeasurementTakenBy = "", AnalysisOperator = "", Jig = "" };
				context.Measurements.InsertOnSubmit(row);
			}
			// With saveAsNew the calibrations are given -1 rather than the current id.
			long id = saveAsNew ? -1 : DBId;
			energyCalib.SaveCalibrationToDB(context, false, id);
			EfficiencyCalibration.SaveToDB(context, false, id);
			// A capture device already stored (DBId not -1) is linked without being written again.
			if (CaptureDevice != null && CaptureDevice.DBId == -1)
				CaptureDevice.SaveToDB(context);

			row.CalibrationID = energyCalib.DBId;
			row.ResolutionCalibrationID = SaveResolutionCalibration(context, ResolutionCalibration);
			row.EfficiencyCalibrationID = EfficiencyCalibration.DBId;
			row.CaptureDeviceID = CaptureDevice != null ? CaptureDevice.DBId : -1;
			row.MeasurementType = IsAggregating ? (int)MeasurementTypes.AGGREGATE : 0;
			row.Name = Name ?? string.Empty;
			row.Description = Description;
			row.Created = Date;
			// The save time goes to the row and is kept on the object too.
			row.ModifiedDate = ModifiedDate = DateTime.Now;
			row.AcquisitionDate = AcquisitionDate;
			row.RealTime = RealTime;
			row.LiveTime = LiveTime;
			row.DetectorID = DetectorID;
			row.DetectorLLD = DetectorLLD;
			row.SCO = SoftwareCutOff;
			row.AnalysisConfigID = AnalysisConfigID;
			row.ActivityAnalysisConfigID = ActivityAnalysisConfigID;
			row.GpsLatitude = GpsLatitude;
			row.GpsLongitude = GpsLongitude;
			row.LocationImageID = LocationImageID;
			row.RadBarImageFileID = RadBarImageFileID;
			row.TotalDoseRate = TotalDoseRate;
			row.EnergyBinWidth = EnergyBinWidth;
			row.ImportPath = ImportPath;
			row.Counts = eventCounts;
			// This first submit gives a new row its MeasurementID, which the summaries and links
			// below need.
			context.SubmitChanges();
			DBId = row.MeasurementID;

			// Summaries and links for this id are deleted and rewritten, so after the save they
			// match the lists exactly; an aggregate with no inputs ends with no links.
			context.DeleteNeutronSummarys(DBId);
			foreach (NeutronSummary summary in NeutronSummarys)
				summary.SaveToDB(context, DBId);
			context.DeleteAggregateReferences(DBId);
			context.MeasurementAggregates.InsertAllOnSubmit(_aggregationInputs.Select(s => new DBMeasurementAggregate() { ParentMeasurementID = DBId, ChildMeasurementID = s.DBId }).ToList());
			context.SubmitChanges();
			saved = true;
		}

		/// <summary>
		/// The resolution calibration stored under the id, or an empty one.
		/// </summary>
		internal static ResolutionCalibration LoadResolutionCalibration(DBContext context, long resolutionCalibrationID)
		{
			// An id with no header row gives an empty calibration whose DBId is not set here.
			ResolutionCalibration calibration = new ResolutionCalibration();
			if (context.GetResolutionCalibration(resolutionCalibrationID) == null)
				return calibration;
			foreach (DBResolutionCalibrationPoint point in context.GetResolutionCalibrationPoints(resolutionCalibrationID))
				calibration.AddPoint(point.Energy, point.EnergyFactor);
			calibration.DBId = resolutionCalibrationID;
			return calibration;
		}

		/// <summary>
		/// Stores the points unless a row with the same points (found by their hash) exists, and
		/// returns the row's id.
		/// </summary>
		internal static long SaveResolutionCalibration(DBContext context, ResolutionCalibration calibration)
		{
			// Points are read in index order, and the order is part of the hash, so the same
			// points in another order make a separate row.
			var points = Enumerable.Range(0, calibration.GetNumPoints()).Select(i =>
			{
				double energy = 0, factor = 0;
				calibration.GetPoint(i, ref energy, ref factor);
				return new DBResolutionCalibrationPoint() { Energy = energy, EnergyFactor = factor };
			}).ToList();
			// Each point adds 16 bytes, its energy then its factor as 8-byte doubles, so three
			// points hash 48 bytes.
			byte[] bytes = points.SelectMany(p => BitConverter.GetBytes(p.Energy).Concat(BitConverter.GetBytes(p.EnergyFactor))).ToArray();
			// The MD5 digest as 32 uppercase hex characters is the key for finding a stored copy.
			string hash = string.Concat(MD5.Create().ComputeHash(bytes).Select(b => b.ToString("X2")));
			long id = context.GetResolutionCalibrationForHash(hash);
			if (id == -1)
			{
				DBResolutionCalibration row = new DBResolutionCalibration() { Hash = hash };
				context.ResolutionCalibrations.InsertOnSubmit(row);
				// Submitted on its own first so the new row's generated id exists before the
				// points refer to it.
				context.SubmitChanges();
				id = row.ResolutionCalibrationID;
				points.ForEach(p => p.ResolutionCalibrationID = row.ResolutionCalibrationID);
				context.ResolutionCalibrationPoints.InsertAllOnSubmit(points);
				context.SubmitChanges();
			}
			// Whether found or newly stored, the calibration takes the row's id.
			calibration.DBId = id;
			return id;
		}
	}
}
