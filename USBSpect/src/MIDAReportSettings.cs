/*
 * Holds the MIDA report settings in memory, filled from one database context by Load and written
 * back by Save. In Save, the scalar settings and every nuclide go through one context before
 * SubmitChanges is called. Each colour code then saves itself through its own SaveToDB once that
 * context is disposed. Adding a colour code writes it at once, while deleting one removes a
 * database row only when the code has an id. ExportToCSV writes the in-memory state, so it
 * includes edits not yet saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SpectDB;

namespace USBSpect
{
	/// <summary>
	/// The MIDA report settings, kept as global settings in the database, with the colour codes
	/// and the nuclide dose coefficients.
	/// </summary>
	public class MIDAReportSettings
	{
		/// <summary>
		/// The order is that of the display units drop-down.
		/// </summary>
		public enum ReportDisplayUnits
		{
			/// <summary>
			/// These numbers are what Save stores and Load casts back, so renumbering would change
			/// the meaning of stored settings.
			/// </summary>
			MilliSievertPerHour = 0,
			SievertPerHour = 1
		}

		private readonly List<MIDAColourCode> _colourCodes = new List<MIDAColourCode>();
		private readonly List<RadiationSourceMIDA> _nuclides = new List<RadiationSourceMIDA>();

		public string DefaultPowerStationName { get; set; }
		public string Notes { get; set; }
		public double DefaultCorrectionFactor { get; set; }
		public ReportDisplayUnits DisplayUnits { get; set; }
		public double SBRAdult { get; set; }
		public double SBRChild { get; set; }
		public double SBRInfant { get; set; }
		public double ERLEvacuationLower { get; set; }
		public double ERLEvacuationUpper { get; set; }
		public double ERLShelteringLower { get; set; }
		public double ERLShelteringUpper { get; set; }
		public double ERLIodineTabletsLower { get; set; }
		public double ERLIodineTabletsUpper { get; set; }

		/// <summary>
		/// Both properties expose the live lists, so later Load, Add or Delete calls show through
		/// in a sequence a caller already holds.
		/// </summary>
		public IEnumerable<MIDAColourCode> ColourCodes { get { return _colourCodes; } }
		public IEnumerable<RadiationSourceMIDA> Nuclides { get { return _nuclides; } }

		public void Load()
		{
			using (DBContext context = DB.CreateContext())
			{
				DefaultPowerStationName = context.GetMIDADefaultPowerStationName();
				Notes = context.GetMIDANotes();
				DefaultCorrectionFactor = context.GetMIDADefaultCorrectionFactor();
				DisplayUnits = (ReportDisplayUnits)context.GetMIDADisplayUnits();
				SBRAdult = context.GetMIDAAdultSBR();
				SBRChild = context.GetMIDAChildSBR();
				SBRInfant = context.GetMIDAInfantSBR();
				ERLEvacuationLower = context.GetMIDAEvacuationERLLower();
				ERLEvacuationUpper = context.GetMIDAEvacuationERLUpper();
				ERLShelteringLower = context.GetMIDAShelteringERLLower();
				ERLShelteringUpper = context.GetMIDAShelteringERLUpper();
				ERLIodineTabletsLower = context.GetMIDAIodineTabletsERLLower();
				ERLIodineTabletsUpper = context.GetMIDAIodineTabletsERLUpper();

				// Clearing first makes a second Load replace the lists rather than append
				// duplicates.
				_colourCodes.Clear();
				_colourCodes.AddRange(context.GetMIDAReportColourCodes().ToArray().Select(x => MIDAColourCode.Load(x)));
				_nuclides.Clear();
				_nuclides.AddRange(context.GetRadiationSourceMIDAs().ToArray().Select(x => new RadiationSourceMIDA(x)));
			}
		}

		public void Save()
		{
			using (DBContext context = DB.CreateContext())
			{
				context.SetMIDADefaultPowerStationName(DefaultPowerStationName);
				context.SetMIDANotes(Notes);
				context.SetMIDADefaultCorrectionFactor(DefaultCorrectionFactor);
				context.SetMIDADisplayUnits((int)DisplayUnits);
				context.SetMIDAAdultSBR(SBRAdult);
				context.SetMIDAChildSBR(SBRChild);
				context.SetMIDAInfantSBR(SBRInfant);
				context.SetMIDAEvacuationERLLower(ERLEvacuationLower);
				context.SetMIDAEvacuationERLUpper(ERLEvacuationUpper);
				context.SetMIDAShelteringERLLower(ERLShelteringLower);
				context.SetMIDAShelteringERLUpper(ERLShelteringUpper);
				context.SetMIDAIodineTabletsERLLower(ERLIodineTabletsLower);
				context.SetMIDAIodineTabletsERLUpper(ERLIodineTabletsUpper);

				// Each nuclide writes through the shared context, so its changes are sent by the
				// SubmitChanges below.
				foreach (RadiationSourceMIDA nuclide in _nuclides)
				{
					nuclide.SaveToDB(context);
				}
				context.SubmitChanges();
			}
			// Colour codes are saved outside the context above, each on its own, so they are not
			// part of that submit.
			foreach (MIDAColourCode code in _colourCodes)
			{
				code.SaveToDB();
			}
		}

		/// <summary>
		/// The code is saved at once.
		/// </summary>
		public void AddColourCode(MIDAColourCode code)
		{
			// The save comes first, so if it throws, the code never enters the list.
			code.SaveToDB();
			_colourCodes.Add(code);
		}

		public void DeleteColourCode(MIDAColourCode code)
		{
			// A DBId of -1 has no row to delete, so only the list entry is removed.
			if (code.DBId != -1)
			{
				using (DBContext context = DB.CreateContext())
				{
					context.DeleteMIDAReportColourCode(code.DBId);
				}
			}
			_colourCodes.Remove(code);
		}

		/// <summary>
		/// Writes the settings, the colour codes and the nuclide values as CSV (UTF-8).
		/// </summary>
		public void ExportToCSV(string path)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Setting,Value");
			sb.AppendLine(Csv("Default Power Station Name", DefaultPowerStationName));
			sb.AppendLine(Csv("Default Correction Factor", DefaultCorrectionFactor));
			// Any DisplayUnits value other than MilliSievertPerHour is written as Sv/hr.
			sb.AppendLine(Csv("Display Units", DisplayUnits == ReportDisplayUnits.MilliSievertPerHour ? "mSv/hr" : "Sv/hr"));
			sb.AppendLine(Csv("Notes", Notes));
			sb.AppendLine(Csv("SBR Adult", SBRAdult));
			sb.AppendLine(Csv("SBR Child", SBRChild));
			sb.AppendLine(Csv("SBR Infant", SBRInfant));
			sb.AppendLine(Csv("ERL Evacuation Lower", ERLEvacuationLower));
			sb.AppendLine(Csv("ERL Evacuation Upper", ERLEvacuationUpper));
			sb.AppendLine(Csv("ERL Sheltering Lower", ERLShelteringLower));
			sb.AppendLine(Csv("ERL Sheltering Upper", ERLShelteringUpper));
			sb.AppendLine(Csv("ERL Iodine Tablets Lower", ERLIodineTabletsLower));
			sb.AppendLine(Csv("ERL Iodine Tablets Upper", ERLIodineTabletsUpper));
			// Blank lines split the output into three tables: settings, colour codes and nuclides.
			sb.AppendLine();
			sb.AppendLine("Colour,Airborne Activity Threshold,Evacuation ERL Threshold");
			foreach (MIDAColourCode code in _colourCodes)
			{
				// The Colour column holds the code's name; its VisualColour is not exported.
				sb.AppendLine(Csv(code.Name, code.AirborneActivityThreshold, code.EvacuationERLThreshold));
			}
			sb.AppendLine();
			sb.AppendLine("Nuclide,Effective Adult,Thyroid Adult,Effective Child,Thyroid Child,Effective Infant,Thyroid Infant,Correction Factor");
			foreach (RadiationSourceMIDA nuclide in _nuclides)
			{
				// The order pairs effective and thyroid values per age group, matching the header
				// above rather than the order of the properties.
				sb.AppendLine(Csv(nuclide.RadiationSourceName, nuclide.EffectiveAdult, nuclide.ThyroidAdult, nuclide.EffectiveChild,
					nuclide.ThyroidChild, nuclide.EffectiveInfant, nuclide.ThyroidInfant, nuclide.CorrectionFactor));
			}
			// Encoding.UTF8 makes WriteAllText put a byte-order mark before the text.
			File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
		}

		/// <summary>
		/// Quotes every field, doubling any quote inside it.
		/// </summary>
		private static string Csv(params object[] values)
		{
			// For example, Csv("Notes", 0.5) gives "Notes","0.5" in every culture, because of the
			// invariant culture. A value of say "hi" becomes "say ""hi""", and a null value
			// becomes "".
			return string.Join(",", values.Select(v => "\"" + Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture).Replace("\"", "\"\"") + "\""));
		}
	}
}
