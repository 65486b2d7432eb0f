/*
 * Imports a radiation source library from XML into the database. The Xml classes define the shape
 * that XmlSerializer reads. Import walks each source and creates or updates its DBRadiationSource,
 * energy lines, efficiencies, calibration efficiencies and missing MIDA dose rows, then seeds MIDA
 * colour codes if none exist. It then submits, records the document version as a global setting
 * and commits, all inside one ScopedTransaction on one context. The two Update helpers reconcile
 * stored efficiency collections with the XML: matches are overwritten unless flagged custom, new
 * entries are added, and stored rows the XML no longer lists are removed.
 */
namespace SpectDB
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Xml;
	using System.Xml.Serialization;

	/// <summary>
	/// Root element for XmlSerializer. Version ends up in the RadiationSourceDBVersion global
	/// setting, and CreatedDate becomes the Modified stamp of every imported source.
	/// </summary>
	[Serializable]
	public class RadiationSourceXmlDocument
	{
		public int Version { get; set; }
		public DateTime CreatedDate { get; set; }
		public XmlRadiationSource[] RadiationSources { get; set; }
		public XmlMIDAColourCode[] MIDAColourCodes { get; set; }
	}

	[Serializable]
	public class XmlRadiationSource
	{
		/// <summary>
		/// These lists are created up front, so a source whose XML omits one of these elements
		/// still yields an empty list rather than null when Import loops over it.
		/// </summary>
		public List<XmlEnergyLine> EnergyLines = new List<XmlEnergyLine>();
		public List<XmlEfficiency> Efficiencys = new List<XmlEfficiency>();
		public List<XmlCalibrationEfficiency> CalibrationEfficiencys = new List<XmlCalibrationEfficiency>();
		public List<XmlRadiationSourceMIDA> MIDADoseSettings = new List<XmlRadiationSourceMIDA>();

		/// <summary>
		/// Read only when a source is new: each name is looked up as a category, and names with no
		/// match are skipped.
		/// </summary>
		public string[] Categories { get; set; }
		public Guid RadiationSourceID { get; set; }
		public string Name { get; set; }
		public string Element { get; set; }
		public double AtomicMass { get; set; }
		public double HalfLife { get; set; }
		public bool IsIsomer { get; set; }
		public bool IsEquilibrium { get; set; }
		public bool IsBasic { get; set; }
		public bool IsUserEditable { get; set; }
		public bool IsNobleGas { get; set; }
	}

	[Serializable]
	public class XmlEnergyLine
	{
		/// <summary>
		/// Import copies Energy, RelativeIntensity and Intensity from this type. Background,
		/// RoiBegin and RoiEnd are read from the XML but not stored.
		/// </summary>
		public Guid EnergyLineID { get; set; }
		public Guid RadiationSourceID { get; set; }
		public double Energy { get; set; }
		public double RelativeIntensity { get; set; }
		public double Intensity { get; set; }
		public double Background { get; set; }
		public double RoiBegin { get; set; }
		public double RoiEnd { get; set; }
    }

	[Serializable]
	public class XmlEfficiency
	{
		/// <summary>
		/// Matched to a stored efficiency by its energy line and ContainerType, so each pair should
		/// appear at most once per source.
		/// </summary>
		public Guid RadiationSourceID { get; set; }
		public Guid EnergyLineID { get; set; }
		public int ContainerType { get; set; }
		public double ActivityEfficiency { get; set; }
		public double ActivityEfficiencyError { get; set; }
    }

	[Serializable]
	public class XmlCalibrationEfficiency
	{
		/// <summary>
		/// Matched by energy line alone, which allows one calibration efficiency per line.
		/// </summary>
		public Guid RadiationSourceID { get; set; }
		public Guid EnergyLineID { get; set; }
		public double PeakROIWidthFactor { get; set; }
		public double ActivityEfficiency { get; set; }
		public double ActivityEfficiencyError { get; set; }
	}

	[Serializable]
	public class XmlRadiationSourceMIDA
	{
		/// <summary>
		/// Inserted only when no MIDA row exists yet for EnergyLineID; existing rows are never
		/// overwritten.
		/// </summary>
		public Guid RadiationSourceID { get; set; }
		public Guid EnergyLineID { get; set; }
		public double CommittedEffectiveDoseInfant { get; set; }
		public double CommittedEffectiveDoseChild { get; set; }
		public double CommittedEffectiveDoseAdult { get; set; }
		public double ThyroidEquivalentDoseInfant { get; set; }
		public double ThyroidEquivalentDoseChild { get; set; }
		public double ThyroidEquivalentDoseAdult { get; set; }
		public double MIDACorrectionFactor { get; set; }
    }

	[Serializable]
	public class XmlMIDAColourCode
	{
		/// <summary>
		/// Used only when the database has no colour codes at all.
		/// </summary>
		public string Colour { get; set; }
		public double AirborneActivity { get; set; }
		public double EvacuationTime { get; set; }
	}

	public static class RadiationSourceImport
	{
		public static int RadiationSourceDBVersion = 1;

		/// <summary>
		/// Key for UpdateRadiationSourceEfficiency. Tuple supplies Equals and GetHashCode over both
		/// items, so two keys match when their energy lines compare equal and their container types
		/// are the same.
		/// </summary>
		class EffKey : Tuple<DBEnergyLine, int>
		{
			public EffKey(DBEnergyLine energyLine, int containerType) : base(energyLine, containerType) { }
		}

		public static void Import(Stream xmlStream)
		{
			var serializer = new XmlSerializer(typeof(RadiationSourceXmlDocument));
			RadiationSourceXmlDocument doc;
			// DTD processing is prohibited and no resolver is set, so a document that carries a
			// DTD fails with an XmlException instead of being processed.
			var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
			using (var reader = XmlReader.Create(xmlStream, readerSettings))
			{
				doc = serializer.Deserialize(reader) as RadiationSourceXmlDocument;
			}

			using (var context = DB.CreateContext())
			{
				// Eager-loads energy lines with both efficiency sets whenever sources are fetched,
				// so the update helpers enumerate them without extra queries. LINQ to SQL accepts
				// LoadOptions only before the context has run a query, hence the assignment right
				// after the context is created.
				var loadOptions = new System.Data.Linq.DataLoadOptions();
				loadOptions.LoadWith<DBRadiationSource>(d => d.EnergyLines);
				loadOptions.LoadWith<DBEnergyLine>(d => d.Efficiencys);
				loadOptions.LoadWith<DBEnergyLine>(d => d.CalibrationEfficiencys);
				context.LoadOptions = loadOptions;

				using (var transaction = new ScopedTransaction(context))
				{
					foreach (var xmlSource in doc.RadiationSources)
					{
						// Sources are matched by the RadiationSourceID in the XML. One that is not
						// found is inserted with that same Guid, so importing the same file again
						// updates rows instead of duplicating them.
						var dbSource = context.GetRadiationSource(xmlSource.RadiationSourceID);
						bool isNew = false;
						if (dbSource == null)
						{
							dbSource = new DBRadiationSource { RadiationSourceID = xmlSource.RadiationSourceID };
							context.RadiationSources.InsertOnSubmit(dbSource);
							isNew = true;
						}

						dbSource.Name = xmlSource.Name;
						dbSource.AtomicMass = xmlSource.AtomicMass;
						dbSource.Element = xmlSource.Element;
						dbSource.HalfLife = xmlSource.HalfLife;
						dbSource.IsBasic = xmlSource.IsBasic;
						dbSource.IsEquilibrium = xmlSource.IsEquilibrium;
						dbSource.IsIsomer = xmlSource.IsIsomer;
						dbSource.IsUserEditable = xmlSource.IsUserEditable;
						dbSource.IsNobleGas = xmlSource.IsNobleGas;
						// Every source is stamped with the document's CreatedDate, not the current
						// time.
						dbSource.Modified = doc.CreatedDate;

						if (isNew)
						{
							// Saves the new source row before the category links that carry its ID
							// are queued. Existing sources skip this step and keep their current
							// categories.
							context.SubmitChanges();

							// for new sources, create links to the different categories
							foreach (var xmlCategoryName in xmlSource.Categories)
							{
								var categoryId = context.FindRadiationSourceCategory(xmlCategoryName);
								if (categoryId != Guid.Empty)
								{
									var dbLink = new DBRadiationSourceToCategoryLink();
									dbLink.RadiationSourceCategoryID = categoryId;
									dbLink.RadiationSourceID = dbSource.RadiationSourceID;
									context.RadiationSourceToCategoryLinks.InsertOnSubmit(dbLink);
								}
							}
						}

						// update the energy lines
						foreach (var xmlLine in xmlSource.EnergyLines)
						{
							// Energy lines are matched by EnergyLineID within this source. Unknown
							// lines are added, and stored lines missing from the XML are left in
							// place.
							var dbLine = dbSource.EnergyLines.Where(x => x.EnergyLineID == xmlLine.EnergyLineID).FirstOrDefault();
							if (dbLine == null)
							{
								dbLine = new DBEnergyLine();
								dbLine.EnergyLineID = xmlLine.EnergyLineID;
								dbLine.RadiationSourceID = dbSource.RadiationSourceID;
								dbSource.EnergyLines.Add(dbLine);
							}

							dbLine.Energy = xmlLine.Energy;
							dbLine.RelativeIntensity = xmlLine.RelativeIntensity;
							dbLine.Intensity = xmlLine.Intensity;
						}

						// update the efficiencys
						UpdateRadiationSourceEfficiency(context, dbSource, xmlSource);

						// update the calibration efficiencys
						UpdateRadiationSourceCalibrationEfficiency(context, dbSource, xmlSource);

						// add the missing mida dose settings
						foreach (var xmlMIDA in xmlSource.MIDADoseSettings)
						{
							// Looked up by energy line ID only, so MIDA values that are already
							// stored stay as they are even if the XML holds different values.
							var dbMIDAValues = context.GetRadiationSourceMIDA(xmlMIDA.EnergyLineID);
							if (dbMIDAValues == null)
							{
								var newRec = new DBRadiationSourceMIDA();
								newRec.RadiationSourceID = xmlMIDA.RadiationSourceID;
								newRec.EnergyLineID = xmlMIDA.EnergyLineID;
								newRec.EffectiveInfant = xmlMIDA.CommittedEffectiveDoseInfant;
								newRec.EffectiveChild = xmlMIDA.CommittedEffectiveDoseChild;
								newRec.EffectiveAdult = xmlMIDA.CommittedEffectiveDoseAdult;
								newRec.ThyroidInfant = xmlMIDA.ThyroidEquivalentDoseInfant;
								newRec.ThyroidChild = xmlMIDA.ThyroidEquivalentDoseChild;
								newRec.ThyroidAdult = xmlMIDA.ThyroidEquivalentDoseAdult;
								newRec.CorrectionFactor = xmlMIDA.MIDACorrectionFactor;
								context.RadiationSourceMIDA.InsertOnSubmit(newRec);
							}
						}
					}

					// add the standard mida colour codes if there are none yet
					if (context.GetMIDAReportColourCodes().Count() == 0)
					{
						// Colour codes are seeded only into an empty table; once any exist, the
						// codes in the XML are ignored.
						foreach (var xmlMIDA in doc.MIDAColourCodes)
						{
							var dbMIDA = new DBMIDAReportColourCode();
							dbMIDA.DisplayName = xmlMIDA.Colour;
							dbMIDA.AirborneActivityThreshold = xmlMIDA.AirborneActivity;
							dbMIDA.EvacuationERLThreshold = xmlMIDA.EvacuationTime;
							context.MIDAColourCodes.InsertOnSubmit(dbMIDA);
						}
					}

					// Writes every insert, update and removal queued above in a single submit. The
					// version setting comes after it, so the version is recorded only once the
					// data has been submitted, and Commit is reached only if no earlier step
					// threw.
					context.SubmitChanges();

					context.SetGlobalSetting("RadiationSourceDBVersion", doc.Version.ToString());

					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Reconciles one source's efficiencies with the XML in three passes. First every stored
		/// efficiency is indexed by line and container type; Dictionary.Add throws
		/// ArgumentException if a line holds two with the same type. Each XML entry then takes its
		/// match out of the index, skipping custom values, or creates a new row. Whatever is still
		/// indexed had no XML entry and is removed. Example: line L stores types 1 and 2 and the
		/// XML lists only L/1, so L/1 is overwritten unless custom and L/2 is removed.
		/// </summary>
		private static void UpdateRadiationSourceEfficiency(DBContext context, DBRadiationSource dbSource, XmlRadiationSource xmlSource)
		{
			var energyLineEffMap = new Dictionary<EffKey, DBRadiationSourceEfficiency>();
			foreach (var energyLine in dbSource.EnergyLines)
			{
				foreach (var efficiency in energyLine.Efficiencys)
				{
					energyLineEffMap.Add(new EffKey(energyLine, efficiency.ContainerType), efficiency);
				}
			}

			foreach (var xmlEfficiency in xmlSource.Efficiencys)
			{
				// First throws InvalidOperationException if the XML names an energy line this
				// source does not have. The energy-line loop in Import runs before this helper, so
				// lines added from the same XML are found.
				var energyLine = dbSource.EnergyLines.Where(x => x.EnergyLineID == xmlEfficiency.EnergyLineID).First();
				DBRadiationSourceEfficiency dbEfficiency = null;
				var key = new EffKey(energyLine, xmlEfficiency.ContainerType);

				if (energyLineEffMap.ContainsKey(key))
				{
					dbEfficiency = energyLineEffMap[key];
					// The removal must come before the custom check: a custom value that the XML
					// still lists has to leave the index, or the final pass would remove it.
					energyLineEffMap.Remove(key);

					if (dbEfficiency.IsCustomValue)
						continue;
				}

				if (dbEfficiency == null)
				{
					dbEfficiency = new DBRadiationSourceEfficiency();
					dbEfficiency.EnergyLineID = energyLine.EnergyLineID;
					dbEfficiency.EnergyLine = energyLine;
					dbEfficiency.RadiationSourceID = xmlEfficiency.RadiationSourceID;
					energyLine.Efficiencys.Add(dbEfficiency);
				}

				dbEfficiency.ActivityEfficiency = xmlEfficiency.ActivityEfficiency;
				dbEfficiency.ActivityEfficiencyError = xmlEfficiency.ActivityEfficiencyError;
				dbEfficiency.ContainerType = xmlEfficiency.ContainerType;
			}

			// Only entries that no XML efficiency claimed remain here.
			foreach (var eff in energyLineEffMap)
			{
				eff.Key.Item1.Efficiencys.Remove(eff.Value);
			}
		}

		/// <summary>
		/// Same three-pass reconciliation as UpdateRadiationSourceEfficiency, but indexed by energy
		/// line alone, so a second stored calibration efficiency on one line makes Dictionary.Add
		/// throw. If the XML lists one line twice, the first entry takes the stored row and the
		/// second finds none and creates another.
		/// </summary>
		private static void UpdateRadiationSourceCalibrationEfficiency(DBContext context, DBRadiationSource dbSource, XmlRadiationSource xmlSource)
		{
			var energyLineCalibEffMap = new Dictionary<DBEnergyLine, DBRadiationSourceCalibrationEfficiency>();
			foreach (var energyLine in dbSource.EnergyLines)
			{
				foreach (var calibrationEfficiency in energyLine.CalibrationEfficiencys)
				{
					energyLineCalibEffMap.Add(energyLine, calibrationEfficiency);
				}
			}

			foreach (var xmlEfficiency in xmlSource.CalibrationEfficiencys)
			{
				var energyLine = dbSource.EnergyLines.Where(x => x.EnergyLineID == xmlEfficiency.EnergyLineID).First();
				DBRadiationSourceCalibrationEfficiency dbEfficiency = null;

				if (energyLineCalibEffMap.ContainsKey(energyLine))
				{
					dbEfficiency = energyLineCalibEffMap[energyLine];
					energyLineCalibEffMap.Remove(energyLine);

					if (dbEfficiency.IsCustomValue)
						continue;
				}

				if (dbEfficiency == null)
				{
					dbEfficiency = new DBRadiationSourceCalibrationEfficiency();
					dbEfficiency.EnergyLineID = energyLine.EnergyLineID;
					dbEfficiency.EnergyLine = energyLine;
					dbEfficiency.RadiationSourceID = xmlEfficiency.RadiationSourceID;
					// New rows are explicitly marked non-custom, so later imports keep overwriting
					// them.
					dbEfficiency.IsCustomValue = false;
					energyLine.CalibrationEfficiencys.Add(dbEfficiency);
				}
                
				dbEfficiency.ActivityEfficiency = xmlEfficiency.ActivityEfficiency;
				dbEfficiency.ActivityEfficiencyError = xmlEfficiency.ActivityEfficiencyError;
				dbEfficiency.PeakROIWidthFactor = xmlEfficiency.PeakROIWidthFactor;
			}

			foreach (var eff in energyLineCalibEffMap)
			{
				eff.Key.CalibrationEfficiencys.Remove(eff.Value);
			}
		}
	}
}
