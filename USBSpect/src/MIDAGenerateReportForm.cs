using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using renbelix.dotnet;
using USBSpect.Model;

namespace USBSpect
{
	/// <summary>
	/// The MIDA report of a measurement saved in the database, written to PDF: for each analysed
	/// line with MIDA dose coefficients its airborne activity (activity x the nuclide's correction
	/// factor x the report's correction factor, Bq/m3) and the inhalation dose rates per age group
	/// (airborne activity x standard breathing rate x dose coefficient), the hours until each
	/// emergency reference level is reached and the colour code the results fall in.
	/// </summary>
	public partial class MIDAGenerateReportForm : Form
	{
		const string DocumentContentTextFont = "12";
		const string TableHeaderFont = "12,Helvetica-Bold";

		static readonly string[] AgeGroups = { "Adult", "Child", "Infant" };

		GammaGraph _spectrumGraph;
		MIDAReportSettings _reportSettings = new MIDAReportSettings();

		/// <summary>
		/// One analysed line with MIDA coefficients. Rates are in Sv/hr: effective and thyroid for
		/// adult, child and infant.
		/// </summary>
		class LineDose
		{
			public string Name;
			public double Energy;
			public double Activity;
			public double AirborneActivity;
			public double[] Rates;
		}

		public MIDAGenerateReportForm(GammaGraph ActiveSpectrumGraph)
		{
			InitializeComponent();
			_spectrumGraph = ActiveSpectrumGraph;
		}

		void MIDAGenerateReportForm_Load(object sender, EventArgs e)
		{
			_reportSettings.Load();
			powerStationText.Text = _reportSettings.DefaultPowerStationName;
			correctionFactorNumeric.Value = Math.Min(correctionFactorNumeric.Maximum, Math.Max(correctionFactorNumeric.Minimum, (decimal)_reportSettings.DefaultCorrectionFactor));
			notesText.Text = _reportSettings.Notes;
		}

		void saveButton_Click(object sender, EventArgs e)
		{
			var spectrum = _spectrumGraph.Spectrum;
			// The activities the doses rest on need both calibrations and the peak analysis.
			if ( !spectrum.CalibrationValid || !spectrum.EfficiencyCalibration.IsValid || _spectrumGraph.PeakAnalysisConfig == null )
			{
				MessageBox.Show("A MIDA report needs the measurement's energy and efficiency calibrations and a peak analysis configuration.",
					"Missing Analysis", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if ( saveFileDialog.ShowDialog() != DialogResult.OK )
			{
				return;
			}

			// The graph's peak analysis results as they stand; activities are in them where the
			// licence gives activity analysis.
			var doses = CalculateDoses((double)correctionFactorNumeric.Value);

			using ( var pdf = new PDFWriter(saveFileDialog.FileName) )
			{
				WriteReport(pdf, spectrum, doses);
			}

			if ( openReportCheck.Checked ) {
				try {
					ReportViewer.Open (saveFileDialog.FileName);
				}
				catch (Exception ex) {
					MessageBox.Show (string.Format ("Unable to open report '{0}'\n{1}", saveFileDialog.FileName, ex.Message),
						"Error", MessageBoxButtons.OK);
				}
			}
			else
			{
				MessageBox.Show ("Report Created", "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			Close ();
		}

		List<LineDose> CalculateDoses(double correctionFactor)
		{
			var coefficients = new Dictionary<Guid, RadiationSourceMIDA>();
			foreach ( var nuclide in _reportSettings.Nuclides )
			{
				coefficients[nuclide.EnergyLineID] = nuclide;
			}
			double[] breathingRates = { _reportSettings.SBRAdult, _reportSettings.SBRAdult, _reportSettings.SBRChild, _reportSettings.SBRChild, _reportSettings.SBRInfant, _reportSettings.SBRInfant };

			var doses = new List<LineDose>();
			foreach ( var line in _spectrumGraph.PeakAnalysisResults.GetEnergyLines(_spectrumGraph.PeakAnalysisConfig).OrderBy(l => l.NuclideName).ThenBy(l => l.Energy) )
			{
				var energyLine = line.EnergyLine as MSEnergyLine;
				RadiationSourceMIDA nuclide;
				if ( !line.PeakDetected || energyLine == null || !coefficients.TryGetValue(energyLine.DBId, out nuclide) )
				{
					continue;
				}

				var dose = new LineDose { Name = line.NuclideName, Energy = line.Energy, Activity = line.Activity };
				dose.AirborneActivity = line.Activity * nuclide.CorrectionFactor * correctionFactor;
				double[] perBq = { nuclide.EffectiveAdult, nuclide.ThyroidAdult, nuclide.EffectiveChild, nuclide.ThyroidChild, nuclide.EffectiveInfant, nuclide.ThyroidInfant };
				dose.Rates = perBq.Select((c, i) => dose.AirborneActivity * breathingRates[i] * c).ToArray();
				doses.Add(dose);
			}
			return doses;
		}

		/// <summary>
		/// Hours until a dose of erl (Sv) is reached at rate (Sv/hr).
		/// </summary>
		static double HoursTo(double erl, double rate)
		{
			return rate > 0 ? erl / rate : double.PositiveInfinity;
		}

		static string HoursText(double hours)
		{
			return double.IsInfinity(hours) ? "Not reached" : hours.ToString("F1");
		}

		void WriteReport(PDFWriter pdf, Spectrum spectrum, List<LineDose> doses)
		{
			bool milliSievert = _reportSettings.DisplayUnits == MIDAReportSettings.ReportDisplayUnits.MilliSievertPerHour;
			string units = milliSievert ? "mSv/hr" : "Sv/hr";
			double scale = milliSievert ? 1000.0 : 1.0;

			pdf.SetDefaults ("16,Helvetica");
			pdf.SetTitle ("MIDA Report", "30", PDF_TextAlignment.PDF_TEXTALIGN_CENTER, false);
			pdf.AddText (DateTime.Now.ToString ("g"), PDF_TextAlignment.PDF_TEXTALIGN_CENTER);
			pdf.LineBreak ();
			pdf.SetNumbering (true, "Page %d of %d", "10", PDF_TextAlignment.PDF_TEXTALIGN_RIGHT);
			pdf.SetMargin (20f);

			uint font = pdf.SetFont (DocumentContentTextFont);
			pdf.SetColumns ("40%,60%");
			var rows = new[] {
				new[] { "Power Station:", powerStationText.Text.Trim() },
				new[] { "Measurement Name:", spectrum.Name },
				new[] { "Measurement Date:", spectrum.Date.ToString ("g") },
				new[] { "Detector Serial:", spectrum.DetectorSerialNumber },
				new[] { "Live Time:", string.Format ("{0:F1} Seconds", spectrum.LiveTime) },
				new[] { "Correction Factor:", correctionFactorNumeric.Value.ToString () },
				new[] { "Notes:", notesText.Text.Trim() },
			};
			foreach ( var row in rows ) {
				pdf.AddText (row[0], PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
				pdf.ColumnBreak (false);
				if ( !string.IsNullOrEmpty (row[1]) ) {
					pdf.AddText (row[1], PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
				}
				pdf.ColumnBreak ();
			}
			pdf.LineBreak ();

			pdf.SetColumns ("100%");
			pdf.AddText ("Airborne Activity:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.LineBreak ();
			pdf.BeginTable ("Nuclide,110|Energy (keV),100|Activity (Bq),140|Airborne Activity (Bq/m3),200", TableHeaderFont, DocumentContentTextFont);
			foreach ( var dose in doses ) {
				pdf.AddCells (string.Format ("{0}|{1}|{2}|{3}", dose.Name, dose.Energy.ToString ("G8"), dose.Activity.ToString ("G6"), dose.AirborneActivity.ToString ("G6")), PDFWriter.PDF_OPT_SINGLELINE);
			}
			pdf.EndTable ();
			pdf.LineBreak ();

			// One row per age group: the effective and the thyroid dose rate.
			double[] totals = new double[6];
			pdf.AddText (string.Format ("Dose Rates ({0}):", units), PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.LineBreak ();
			pdf.BeginTable ("Nuclide,130|Age Group,100|Effective Dose Rate,160|Thyroid Dose Rate,160", TableHeaderFont, DocumentContentTextFont);
			foreach ( var dose in doses ) {
				for ( int i = 0; i < totals.Length; ++i ) {
					totals[i] += dose.Rates[i];
				}
				WriteDoseRates (pdf, dose.Name, dose.Rates, scale);
			}
			WriteDoseRates (pdf, "Total", totals, scale);
			pdf.EndTable ();
			pdf.LineBreak ();

			// Evacuation and sheltering limit the effective dose, iodine tablets the thyroid dose,
			// each for the age group with the highest rate.
			double effectiveRate = Math.Max (totals[0], Math.Max (totals[2], totals[4]));
			double thyroidRate = Math.Max (totals[1], Math.Max (totals[3], totals[5]));
			pdf.AddText ("Emergency Reference Levels:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.LineBreak ();
			pdf.BeginTable ("Countermeasure,155|Lower ERL (Sv),120|Hours,80|Upper ERL (Sv),120|Hours,80", TableHeaderFont, DocumentContentTextFont);
			WriteERL (pdf, "Evacuation", _reportSettings.ERLEvacuationLower, _reportSettings.ERLEvacuationUpper, effectiveRate);
			WriteERL (pdf, "Sheltering", _reportSettings.ERLShelteringLower, _reportSettings.ERLShelteringUpper, effectiveRate);
			WriteERL (pdf, "Issue of Iodine tablets", _reportSettings.ERLIodineTabletsLower, _reportSettings.ERLIodineTabletsUpper, thyroidRate);
			pdf.EndTable ();
			pdf.LineBreak ();

			// A code applies above its airborne activity threshold while the lower evacuation ERL
			// is at least its hours away; of those that apply, the one with the highest threshold.
			double airborne = doses.Sum (d => d.AirborneActivity);
			double hoursToEvacuation = HoursTo (_reportSettings.ERLEvacuationLower, effectiveRate);
			var code = _reportSettings.ColourCodes
				.Where (c => airborne > c.AirborneActivityThreshold && hoursToEvacuation >= c.EvacuationERLThreshold)
				.OrderByDescending (c => c.AirborneActivityThreshold)
				.FirstOrDefault ();
			pdf.AddText (string.Format ("Total Airborne Activity: {0} Bq/m3", airborne.ToString ("G6")), PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			pdf.LineBreak ();
			pdf.AddText ("Colour Code: " + (code != null ? code.Name : "None"), PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.LineBreak ();
		}

		static void WriteDoseRates(PDFWriter pdf, string name, double[] rates, double scale)
		{
			for ( int group = 0; group < AgeGroups.Length; ++group ) {
				pdf.AddCells (string.Format ("{0}|{1}|{2}|{3}", name, AgeGroups[group], (rates[2 * group] * scale).ToString ("G4"), (rates[2 * group + 1] * scale).ToString ("G4")), PDFWriter.PDF_OPT_SINGLELINE);
			}
		}

		static void WriteERL(PDFWriter pdf, string countermeasure, double lower, double upper, double rate)
		{
			pdf.AddCells (string.Format ("{0}|{1}|{2}|{3}|{4}", countermeasure, lower, HoursText (HoursTo (lower, rate)), upper, HoursText (HoursTo (upper, rate))), PDFWriter.PDF_OPT_SINGLELINE);
		}
	}
}
