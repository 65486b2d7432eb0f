/*
 * Collects the user's choice of report sections for one spectrum graph and writes them into a PDF
 * file. The constructor sets which checkboxes are enabled or visible from the capture device type,
 * licence features and the data stored for the measurement. The Load handler then restores saved
 * choices, combined with those flags. On Save, saveButton_Click checks calibration and asks for a
 * file name. It then calls the Write* methods in a fixed order on one PDFWriter, switches the
 * shared X-axis mode to energy while analysis is included, deletes the temporary files gathered in
 * _tempFilePaths once the writer is disposed, and stores the choices back into AppSettings.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

using renbelix.dotnet;
using System.Collections.Generic;

namespace USBSpect
{
	public partial class GenerateReportForm : Form
	{
		/// <summary>
		/// Font spec for value cells and table bodies; labels are added without a font argument,
		/// and table headers use "16,Helvetica-Bold".
		/// </summary>
		const string DocumentContentTextFont = "12";

		/// <summary>
		/// Source of the spectrum, analysis configs and results for every section; assigned once in
		/// the constructor.
		/// </summary>
		GammaGraph _spectrumGraph;
        /// <summary>
        /// Temporary files handed to the writer by path (location image, RadBar image, RNID CSV);
        /// deleted after the PDF is disposed in saveButton_Click.
        /// </summary>
        List<string> _tempFilePaths = new List<string>();

		/// <summary>
		/// Only sets Enabled and Visible on the checkboxes; their Checked states are set later by
		/// GenerateReportForm_Load, which reads these flags, so this must run first. It may also
		/// fill missing analysis configs on the caller's graph, which stay attached to it after the
		/// form closes.
		/// </summary>
		public GenerateReportForm(GammaGraph ActiveSpectrumGraph)
		{
            InitializeComponent();

            // One context serves every database lookup below and is disposed before the form is
            // shown.
            using (var context = SpectDB.DB.CreateContext())
            {
				_spectrumGraph = ActiveSpectrumGraph;

				bool isRayMon = false;

                // The list is refreshed so GetDetector can find the detector recorded on the
                // spectrum; if it is not found, isRayMon stays false and every RayMon-only option
                // below stays off.
                DeviceMgr.Instance.RefreshKnownDeviceList();
				var dev = DeviceMgr.Instance.GetDetector (ActiveSpectrumGraph.Spectrum.DetectorID);
				if (dev != null) 
				{
					// Case-insensitive match on the spectrum's capture device type, not on the
					// detector object found above.
					isRayMon = string.Compare (ActiveSpectrumGraph.Spectrum.CaptureDevice.Type,"RAYMON",true) == 0;

					// Loaded only when the graph has no config yet, so a config already on the
					// graph is kept; it is stored on the graph itself so saveButton_Click writes
					// from the same object.
					if ( isRayMon && ActiveSpectrumGraph.ActivityAnalysisConfig == null ) {

						// A null lookup leaves the graph's config null, which later hides or skips
						// the activity section.
						var config = context.GetActivityAnalysisConfig(ActiveSpectrumGraph.Spectrum.ActivityAnalysisConfigID);
						if ( config != null )
						{
							ActiveSpectrumGraph.ActivityAnalysisConfig = ActivityAnalysisConfig.Load (context, config);
						}
					}

					// Same pattern for the peak analysis config, read by both peak tables on save.
					if ( isRayMon && ActiveSpectrumGraph.PeakAnalysisConfig == null ) {

						var config = context.GetAnalysisConfig(ActiveSpectrumGraph.Spectrum.AnalysisConfigID);
						if ( config != null ) {

							ActiveSpectrumGraph.PeakAnalysisConfig = AnalysisConfig.Load (context, config);
						}
					}
				}

				// For RayMon with a loaded config, the box is greyed out when the container is
				// Unknown; otherwise it keeps the default enabled state.
				if ( isRayMon && ActiveSpectrumGraph.ActivityAnalysisConfig != null ) {
					includeActivityAnalysisCheck.Enabled = ActiveSpectrumGraph.ActivityAnalysisConfig.Container != ContainerType.Unknown;
				}

				// Shown with the premium licence, or for RayMon when a config exists. Example: a
				// RayMon spectrum, no premium licence and no stored config gives a hidden box.
				includeActivityAnalysisCheck.Visible = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpectPremium) || (isRayMon && ActiveSpectrumGraph.ActivityAnalysisConfig != null);

                // Peak area needs the Analysis feature or a RayMon device; peak activity needs the
                // premium feature whatever the device.
                includePeakAreaAnalysisCheck.Enabled = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.Analysis) | isRayMon;
                includePeakActivityAnalysisCheck.Enabled = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpectPremium);

                // -1 marks that no RadBar image is stored for the measurement.
                includeRadBarCheck.Enabled = (ActiveSpectrumGraph.Spectrum.RadBarImageFileID != -1);

                // Shown only for RayMon, but enabled from a results lookup by the spectrum's DBId
                // that runs for every device.
                includeRNIDCheck.Visible = isRayMon;
                includeRNIDCheck.Enabled = context.GetRNIDResults(ActiveSpectrumGraph.Spectrum.DBId) != null;

                // Enabled only when the spectrum has at least one neutron summary.
                includeNeutronDataCheck.Enabled = ActiveSpectrumGraph.Spectrum.NeutronSummarys.Count > 0;
            }
		}

		/// <summary>
		/// Sections are written in a fixed order: description, detector, location, RadBar,
		/// spectrum, neutron, peak area, peak activity, activity, RNID.
		/// </summary>
		void saveButton_Click(object sender, EventArgs e)
		{
			// Kept so the global X-axis mode can be put back after the report forces energy mode.
			XAxisModeType prevMode = USBSpectrometer.USBSpectrometerInstance.XAxisMode;

            //Ensure that the report will be readable, Throw a error message if not.
            bool includeAnalysis = includeActivityAnalysisCheck.Checked || includePeakAreaAnalysisCheck.Checked || includePeakActivityAnalysisCheck.Checked;

			// Runs before the file dialog, so no file is chosen or written when calibration is
			// missing.
			if ( includeAnalysis && !_spectrumGraph.Spectrum.CalibrationValid )
			{
				MessageBox.Show("You have selected to include analysis data in your report but the measurement " +
				                "contains no energy calibration. Energy calibration is required to generate a report " +
                                "containing analysis results.", "Missing Energy Calibration", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Cancelling the dialog ends the handler without writing anything or saving settings.
			if ( saveFileDialog.ShowDialog() == DialogResult.Cancel )
			{
				return;
			}

			var pdf = new PDFWriter(saveFileDialog.FileName);
			// The date line below uses "g", the current culture's short date and time.
			string title = string.Format("{0} Report", ProgramInformation.NameText);

			pdf.SetDefaults ("16,Helvetica");
			pdf.SetTitle (title, "30", PDF_TextAlignment.PDF_TEXTALIGN_CENTER, false);
			pdf.AddText (System.DateTime.Now.ToString ("g"), PDF_TextAlignment.PDF_TEXTALIGN_CENTER);
			pdf.LineBreak ();
			// Page numbers are printed at the right in size 10, e.g. "Page 2 of 5".
			pdf.SetNumbering (true, "Page %d of %d", "10", PDF_TextAlignment.PDF_TEXTALIGN_RIGHT);

			pdf.SetDefaults ("16,Helvetica");
			pdf.SetMargin (20f);

            bool needsPageBreak = false; //by tacking this onto the front of a block we can guarantee sequence without duplicating effort in each

			// The first five blocks never break pages themselves; each sets needsPageBreak so
			// later sections start a new page. Later sections never set it, so with only Peak Area
			// and RNID checked neither gets a break.
			if ( includeDescriptionCheck.Checked ) {
				WriteDescription (pdf, _spectrumGraph.Spectrum);
                needsPageBreak = true;
			}

			if ( includeDetectorCheck.Checked ) {
				WriteDetector (pdf, _spectrumGraph.Spectrum);
                needsPageBreak = true;
            }

			if ( includeLocationCheck.Checked ) {
				WriteLocation (pdf, _spectrumGraph.Spectrum);
                needsPageBreak = true;
            }

			// Set before the RadBar and spectrum blocks and before the analyses below are updated.
			if ( includeAnalysis ) {
				USBSpectrometer.USBSpectrometerInstance.XAxisMode = XAxisModeType.Energy;
			}

			if ( includeRadBarCheck.Checked ) {
				WriteRadBar (pdf, _spectrumGraph.Spectrum);
                needsPageBreak = true;
            }

			if ( includeSpectrumCheck.Checked ) {
				WriteSpectrum (pdf, _spectrumGraph.Spectrum);
                needsPageBreak = true;
            }

            if (includeNeutronDataCheck.Checked) {
                if ( needsPageBreak ) {
                    pdf.PageBreak();
                }

                WriteNeutronTable(pdf, _spectrumGraph.Spectrum);
            }

            // Peak results are recomputed once here and shared by both peak tables that follow.
            if ( ( includePeakActivityAnalysisCheck.Checked || includePeakAreaAnalysisCheck.Checked ) && _spectrumGraph.PeakAnalysisConfig != null ) {
                _spectrumGraph.PeakAnalysisConfig.UpdateAnalysis(_spectrumGraph.Spectrum, _spectrumGraph.PeakAnalysisResults);
			}

			// A checked box with a null config writes nothing for this section.
			if ( includePeakAreaAnalysisCheck.Checked && _spectrumGraph.PeakAnalysisConfig != null )
			{
                if ( needsPageBreak ) {
                    pdf.PageBreak();
                }

				WritePeakAreaAnalysis (pdf, _spectrumGraph.PeakAnalysisConfig, _spectrumGraph.PeakAnalysisResults);
            }

			if ( includePeakActivityAnalysisCheck.Checked && _spectrumGraph.PeakAnalysisConfig != null ) {
                if ( needsPageBreak ) {
                    pdf.PageBreak();
                }

				WritePeakActivityAnalysis (pdf, _spectrumGraph.PeakAnalysisConfig, _spectrumGraph.PeakAnalysisResults);
            }

			if ( includeActivityAnalysisCheck.Checked && _spectrumGraph.ActivityAnalysisConfig != null ) {
				// Activity results are refreshed just before writing, and only when a config
				// exists.
				ActivityAnalysisManager.Instance.Update (_spectrumGraph, true);

                if ( needsPageBreak ) {
                    pdf.PageBreak();
                }

				WriteActivityAnalysis (pdf, _spectrumGraph.ActivityAnalysisConfig, _spectrumGraph.ActivityAnalysisResults);
            }

            if (includeRNIDCheck.Checked) {
                if ( needsPageBreak ) {
                    pdf.PageBreak();
                }

                WriteRNID(pdf, _spectrumGraph.Spectrum);
            }

			// Dispose finishes the PDF; the temporary files are deleted only afterwards because
			// the writer was given their paths.
			pdf.Dispose ();

            foreach (string path in _tempFilePaths)
            {
                File.Delete(path);
            }
            _tempFilePaths.Clear();

			// Restored only on this path; the early returns above happen before the mode is
			// changed.
			if ( USBSpectrometer.USBSpectrometerInstance.XAxisMode != prevMode ) {
				USBSpectrometer.USBSpectrometerInstance.XAxisMode = prevMode;
			}

			if ( openReportCheck.Checked ) {
				// A failure to open is shown but not rethrown, so the settings below are still
				// saved.
				try {
					ReportViewer.Open (saveFileDialog.FileName);
				}
				catch (Exception ex) {
					MessageBox.Show (string.Format ("Unable to open report '{0}'\n{1}",
						saveFileDialog.FileName,
						ex.Message),
						"Error",
						MessageBoxButtons.OK);
				}
			}
			else
			{
				MessageBox.Show ("Report Created", "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			//save settings before closing
			AppSettings.Instance.ReportIncludeDescription = includeDescriptionCheck.Checked;
			AppSettings.Instance.ReportIncludeDetector = includeDetectorCheck.Checked;
			AppSettings.Instance.ReportIncludeLocation = includeLocationCheck.Checked;
			AppSettings.Instance.ReportIncludeRadBar = includeRadBarCheck.Checked;
			AppSettings.Instance.ReportIncludeSpectrum = includeSpectrumCheck.Checked;
			AppSettings.Instance.ReportIncludePeakAnalysis = includePeakAreaAnalysisCheck.Checked;
			AppSettings.Instance.ReportIncludePeakActivityAnalysis = includePeakActivityAnalysisCheck.Checked;
			AppSettings.Instance.ReportIncludeActivityAnalysis = includeActivityAnalysisCheck.Checked;
			AppSettings.Instance.ReportIncludeRNID = includeRNIDCheck.Checked;
            AppSettings.Instance.ReportIncludeNeutronData = includeNeutronDataCheck.Checked;

			// Reached only after a report was written; the earlier returns leave the stored
			// choices unchanged.
			AppSettings.Instance.Save ();

			Close ();
		}

		/// <summary>
		/// Writes 40%/60% rows, each as label, ColumnBreak(false), value, ColumnBreak(). With an
		/// empty description the value is skipped but both breaks still run, so the next label
		/// lands in the label column.
		/// </summary>
		void WriteDescription( PDFWriter pdf, Spectrum spectrum ) {
			// The returned font handle is passed only to the value texts.
			uint font = pdf.SetFont (DocumentContentTextFont);
			pdf.SetColumns ("40%,60%");
			pdf.AddText ("Measurement Name:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);
			pdf.AddText (spectrum.Name, PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			pdf.ColumnBreak ();
			pdf.AddText ("Notes:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);

            if (!String.IsNullOrEmpty(spectrum.Description)) {
                pdf.AddText(spectrum.Description, PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
            }

            pdf.ColumnBreak ();
			pdf.AddText ("Measurement Date:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);
			pdf.AddText (spectrum.Date.ToString ("g"), PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			pdf.ColumnBreak ();
			pdf.AddText ("Last Modified Date:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);
			pdf.AddText (spectrum.ModifiedDate.ToString ("g"), PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			pdf.ColumnBreak ();
			pdf.LineBreak ();

		}

		/// <summary>
		/// Same 40%/60% row layout as WriteDescription, covering serial, device name, LLD and
		/// software cutoff.
		/// </summary>
		void WriteDetector( PDFWriter pdf, Spectrum spectrum ) {
			uint font = pdf.SetFont (DocumentContentTextFont);
			pdf.SetColumns ("40%,60%");
			pdf.AddText ("Detector Serial:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);
            // The breaks that follow still run when the serial is empty, leaving a blank value
            // cell.
            if (!String.IsNullOrEmpty(spectrum.DetectorSerialNumber)) {
                pdf.AddText(spectrum.DetectorSerialNumber, PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
            }
			pdf.ColumnBreak ();
			pdf.AddText ("Detector Type:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);
			// The device name is looked up from the detector manager; when the detector is not
			// known the row reads "Unknown".
			var dev = DeviceMgr.Instance.GetDetector (spectrum.DetectorID);
			if ( dev != null ) 
			{
				pdf.AddText (ProgramInformation.DeviceName (dev.SerialNumber, dev.DeviceProductID), PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			}
			else 
			{
				pdf.AddText ("Unknown", PDF_TextAlignment.PDF_TEXTALIGN_JUSTIFY, font);
			}
			pdf.ColumnBreak ();
			pdf.AddText ("Detector LLD:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);
			// LLD is printed as a channel number, e.g. 30 gives "30 (Channels)".
			pdf.AddText (string.Format ("{0} (Channels)", spectrum.DetectorLLD.ToString()), PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			pdf.ColumnBreak ();
			pdf.AddText ("Software Cutoff:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);
			// The cutoff value is shown only when it is switched on; otherwise the row reads
			// "Disabled".
			if (spectrum.UseSoftwareCutOff) {
				pdf.AddText (string.Format ("{0} Channels", spectrum.SoftwareCutOff), PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			}
			else {
				pdf.AddText ("Disabled", PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			}
			pdf.ColumnBreak ();
			pdf.LineBreak ();
		}

		/// <summary>
		/// The GPS position in the 40%/60% rows of the other blocks, then the location image when
		/// the measurement has one (-1 marks none).
		/// </summary>
		void WriteLocation( PDFWriter pdf, Spectrum spectrum ) {
			uint font = pdf.SetFont (DocumentContentTextFont);
			pdf.SetColumns ("40%,60%");
			pdf.AddText ("Latitude:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);
			// F6 gives six decimals, e.g. 51.5 becomes "51.500000".
			pdf.AddText (spectrum.GpsLatitude.ToString ("F6"), PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			pdf.ColumnBreak ();
			pdf.AddText ("Longitude:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);
			pdf.AddText (spectrum.GpsLongitude.ToString ("F6"), PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			pdf.ColumnBreak ();
			pdf.LineBreak ();

			if ( spectrum.LocationImageID == -1 )
				return;

			byte[] bytes;
			using ( var db = SpectDB.DB.CreateContext() ) {
				bytes = db.GetFile (spectrum.LocationImageID);
			}
			// A null result means no stored file, so the image is skipped while the coordinates
			// remain.
			if ( bytes == null )
				return;

			// Fixed name in the temp folder, registered in _tempFilePaths for deletion after the
			// PDF is disposed.
			string imgTempFilePath = Path.Combine (Path.GetTempPath (), "location.jpg");
			File.WriteAllBytes (imgTempFilePath, bytes);
			// A single full-width column for the centred image.
			pdf.SetColumns ("100%");
			pdf.AddJpeg (imgTempFilePath, PDF_TextAlignment.PDF_TEXTALIGN_CENTER);
			pdf.Attach (imgTempFilePath);
			_tempFilePaths.Add (imgTempFilePath);
			pdf.LineBreak ();
		}

		void WriteSpectrum (PDFWriter pdf, Spectrum spectrum)
		{
			uint font = pdf.SetFont (DocumentContentTextFont);
			pdf.SetColumns ("40%,60%");
			pdf.AddText ("Live Time:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);
			// "{0,10:F1}" pads to ten characters with one decimal, e.g. 300 gives "     300.0
			// Seconds".
			pdf.AddText (string.Format ("{0,10:F1} Seconds", spectrum.LiveTime), PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			pdf.ColumnBreak ();
			pdf.AddText ("Real Time:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.ColumnBreak (false);
			pdf.AddText (string.Format ("{0,10:F1} Seconds", spectrum.RealTime), PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			pdf.ColumnBreak ();
			pdf.LineBreak ();
			pdf.SetColumns ("100%");

			//render spectrum JPEG image
			Image img = new Bitmap (450, 450);
			// The plotter draws the spectrum onto the 450 by 450 bitmap through this Graphics,
			// which is disposed before encoding.
			var dc = Graphics.FromImage (img);
			var plotter = new BasicGraphPlotter (spectrum);
			plotter.RenderTo (dc, img.Size);
			dc.Dispose ();

			string imgTempFilePath = Path.Combine (Path.GetTempPath (), "spectrum.jpg");
			try {
				// Searches the installed image encoders for the JPEG one so quality can be set to
				// 100.
				ImageCodecInfo encoder = null;
				ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders ();
				for (int i = 0; i < encoders.Length; ++i) {
					if (encoders [i].MimeType == "image/jpeg") {
						encoder = encoders [i];
						break;
					}
				}

				// Without an encoder the image is skipped, while the time rows already written
				// stay in the report.
				if ( encoder == null ) {
					MessageBox.Show ("Unable to find a jpeg encoder. Spectrum image has not been included in the report.",
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				var encParams = new EncoderParameters (1);
				encParams.Param [0] = new EncoderParameter (Encoder.Quality, 100L);

				img.Save (imgTempFilePath, encoder, encParams);
			} catch ( Exception ex ) {
				// Any encoding failure is reported and the image is left out; AddJpeg never sees a
				// missing file.
				MessageBox.Show ("Unable to encode the spectrum image. Spectrum image has not been included in the report.\nDetails - " + ex.Message,
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			pdf.AddJpeg (imgTempFilePath, PDF_TextAlignment.PDF_TEXTALIGN_CENTER);

			pdf.Attach (imgTempFilePath);

			pdf.LineBreak ();
		}

		void WritePeakAreaAnalysis( PDFWriter pdf, AnalysisConfig config, AnalysisResults results ) {
			pdf.SetColumns ("100%");
			pdf.AddText ("Peak Area Analysis:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.LineBreak ();
			// Column spec is "Header,width" pairs joined by "|"; each row below must supply the
			// same seven cells.
			pdf.BeginTable (
				"Name,100|Energy,90|Intensity,100|Gross,70|Net,60|Lower,70|Upper,70", 
				"16,Helvetica-Bold", DocumentContentTextFont);

			var lines = results.GetEnergyLines (config);
			// Sorted by nuclide name, then energy, e.g. (Co-60, 1332.5), (Co-60, 1173.2), (Cs-137,
			// 661.7) becomes Co-60 1173.2, Co-60 1332.5, Cs-137 661.7.
			lines.Sort ((p1, p2) => {
				int comp = p1.NuclideName.CompareTo (p2.NuclideName);
				if ( comp != 0 ) return comp;
				return p1.Energy.CompareTo(p2.Energy);
			});
			foreach ( var analysis in lines ) {
				// "G8" keeps up to eight significant digits, e.g. 661.6573 stays "661.6573".
				string cells = string.Format (
					"{0}|{1}|{2}|{3}|{4}|{5}|{6}", 
					analysis.NuclideName, 
					analysis.Energy.ToString("G8"), 
					analysis.RelativeIntensity.ToString("G8"), 
					analysis.GrossCount.ToString("G8"), 
					analysis.NetCount.ToString("G8"), 
					analysis.LowerConfidenceLimit.ToString("G8"), 
					analysis.UpperConfidenceLimit.ToString("G8"));
				pdf.AddCells (cells, PDFWriter.PDF_OPT_SINGLELINE);
			}

			pdf.EndTable ();
		}

		void WritePeakActivityAnalysis( PDFWriter pdf, AnalysisConfig config, AnalysisResults results ) {
			pdf.SetColumns ("100%");
			pdf.AddText ("Peak Activity Analysis:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.LineBreak ();

			// Without a valid efficiency calibration the section prints a notice instead of a
			// table.
			if ( ! _spectrumGraph.Spectrum.EfficiencyCalibration.IsValid ) {
				uint font = pdf.SetFont (DocumentContentTextFont);
				pdf.AddText ("Unavailable. No efficiency calibration was assigned to this measurement.", 
					PDF_TextAlignment.PDF_TEXTALIGN_CENTER,
					font);
				return;
			}

			// The three {0} slots all take the activity unit name.
			string cols = string.Format ("Name,100|Energy,90|Net Count Rate (cps),70|Source Activity ({0}),90|Upper Uncertainty ({0}),100|Lower Uncertainty ({0}),100", 
				              MeasurementUnitsConverter.ActivityUnits);
			pdf.BeginTable (cols, "16,Helvetica-Bold", DocumentContentTextFont);

			var lines = results.GetEnergyLines (config);
			lines.Sort ((p1, p2) => {
				int comp = p1.NuclideName.CompareTo (p2.NuclideName);
				if ( comp != 0 ) return comp;
				return p1.Energy.CompareTo(p2.Energy);
			});

			// Display units are read once; each activity value is converted from SI and rounded to
			// ActivityDecimals, and the count rate to two places.
			var displayUnits = AppSettings.Instance.SelectedDisplayUnits;
			foreach ( var line in lines ) { 
				double activity = Math.Round(MeasurementUnitsConverter.GetActivity (line.Activity, MeasurementUnit.SI, displayUnits), MeasurementUnitsConverter.ActivityDecimals);
				double actUp = Math.Round(MeasurementUnitsConverter.GetActivity (line.ActivityUpperConfidence, MeasurementUnit.SI, displayUnits), MeasurementUnitsConverter.ActivityDecimals);
				double actLow = Math.Round(MeasurementUnitsConverter.GetActivity (line.ActivityLowerConfidence, MeasurementUnit.SI, displayUnits), MeasurementUnitsConverter.ActivityDecimals);

				string cells = string.Format (
					"{0}|{1}|{2}|{3}|{4}|{5}", 
					line.NuclideName, 
					line.Energy.ToString("G8"), 
					Math.Round(line.NetCps,2), 
					activity, 
					actUp, 
					actLow);
				pdf.AddCells (cells, PDFWriter.PDF_OPT_SINGLELINE);
			}

			pdf.EndTable ();
		}

		void WriteActivityAnalysis( PDFWriter pdf, ActivityAnalysisConfig config, ActivityAnalysisResults results ) {
			pdf.SetColumns ("100%");
			pdf.AddText ("Activity Analysis:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
			pdf.LineBreak ();
			// The container name stays "Unknown" for any value not listed in the switch.
			string containerName = "Unknown";
			switch ( config.Container ) {
			case ContainerType.RayMon10Beaker:
				containerName = "Beaker";
				break;
			case ContainerType.RayMon10Filter:
				containerName = "Filter";
				break;
			case ContainerType.MayPack:
				containerName = "Maypack";
				break;
			case ContainerType.MayPackAndFilter:
				containerName = "Maypack + Filter";
				break;
			case ContainerType.RayMonBeaker:
				containerName = "RayMon10 Beaker";
				break;
			case ContainerType.RayMonFilter:
				containerName = "RayMon10 Filter";
				break;
			default:
				break;
			}
			uint font = pdf.SetFont (DocumentContentTextFont);
			pdf.AddText ("Container Type: " + containerName, PDF_TextAlignment.PDF_TEXTALIGN_LEFT, font);
			pdf.LineBreak ();

			string units;
			// Beaker containers report activity per kilogram, e.g. units "Bq" become "Bq/kg";
			// others keep the plain unit.
			if ( config.Container == ContainerType.RayMonBeaker || config.Container == ContainerType.RayMon10Beaker )
				units = string.Format ("{0}/kg", MeasurementUnitsConverter.ActivityUnits);
			else
				units = MeasurementUnitsConverter.ActivityUnits;

			pdf.BeginTable (string.Format ("Source,100|Result {0},120|Uncertaintity,160|MDA,120", units),
				"16,Helvetica-Bold", DocumentContentTextFont);

			// Result, uncertainty and MDA are written as the preformatted strings the results
			// provide.
			foreach ( var result in results.Results ) {
				string cells = string.Format ("{0}|{1}|{2}|{3}", result.RadiationSourceName, result.ResultString, result.UncertaintyString, result.MDAString);
				pdf.AddCells (cells, PDFWriter.PDF_OPT_SINGLELINE);
			}

			pdf.EndTable ();
			pdf.LineBreak ();
		}

        /// <summary>
        /// Writes the stored image bytes into a fixed temp file, then prints the total dose rate
        /// converted from SI to the selected display units above the image.
        /// </summary>
        void WriteRadBar( PDFWriter pdf, Spectrum spectrum ) {
            if ( spectrum.RadBarImageFileID == -1 )
                return;

            string imgTempFilePath = Path.GetTempPath ();
            imgTempFilePath = Path.Combine (imgTempFilePath, "radbar.jpg");
			// The file is opened for writing whether or not bytes come back from the database.
			using ( var stream = File.OpenWrite (imgTempFilePath) ) {
				using ( var db = SpectDB.DB.CreateContext() ) {
					var bytes = db.GetFile(spectrum.RadBarImageFileID);
					if ( bytes != null ) {
						stream.Write (bytes, 0, bytes.Length);
					}
				}
			}

            pdf.SetColumns("100%");
            pdf.LineBreak();
			pdf.AddText(String.Format("Total Dose Rate: {0} {1}", 
					MeasurementUnitsConverter.GetDose(spectrum.TotalDoseRate, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits),
					MeasurementUnitsConverter.DoseUnits), 
				PDF_TextAlignment.PDF_TEXTALIGN_CENTER);
            pdf.AddJpeg(imgTempFilePath, PDF_TextAlignment.PDF_TEXTALIGN_CENTER);
            pdf.Attach(imgTempFilePath);
            _tempFilePaths.Add(imgTempFilePath);
            pdf.LineBreak();
        }

        void WriteRNID (PDFWriter pdf, Spectrum spectrum)
        {
            // Results are read again here rather than reused from the constructor's lookup.
            SpectDB.DBRNIDResult results;
            using (var context = SpectDB.DB.CreateContext()) {
                results = context.GetRNIDResults(spectrum.DBId);
            }
            // No results, or an empty CSV, writes nothing for this section.
            if (results == null || String.IsNullOrEmpty(results.ResultsCSV)) { return; }

            pdf.SetColumns("100%");
            pdf.AddText("Identify:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
            pdf.LineBreak();

            pdf.BeginTable("Rank,100|Source,120|Category,160", "16,Helvetica-Bold", DocumentContentTextFont);

            // RemoveEmptyEntries drops blank lines such as a trailing newline; the header line is
            // then skipped by starting at index 1.
            var resultsLines = results.ResultsCSV.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            //skip the first line of the CSV file. The first line is just the headers
            for (int idx = 1; idx < resultsLines.Length; ++idx) {
                var cols = resultsLines[idx].Split(new char[] { ',' });
                // Takes the first three comma fields, e.g. "1,Cs-137,Industrial" becomes the cells
                // "1|Cs-137|Industrial".
                string cells = string.Format("{0}|{1}|{2}", cols[0], cols[1], cols[2]);
                pdf.AddCells(cells, PDFWriter.PDF_OPT_SINGLELINE);
            }

            pdf.EndTable();

            string tempdat = Path.GetTempPath();
            // The full CSV text is also attached to the PDF as a file and registered for deletion.
            tempdat = Path.Combine(tempdat, "identifyreport.csv");
            using (var stream = File.OpenWrite(tempdat)) {
                using (var writer = new StreamWriter(stream)) {
                    writer.Write(results.ResultsCSV);
                }
                stream.Close();
            }

            pdf.Attach(tempdat);
            _tempFilePaths.Add(tempdat);
            pdf.LineBreak();
        }

        void WriteNeutronTable (PDFWriter pdf, Spectrum spectrum)
        {
            // Returns early when there are no summaries, since this method can be called
            // independently of the enable check.
            if (spectrum.NeutronSummarys.Count == 0) { return; }

            pdf.SetColumns("100%");
            pdf.AddText("Neutron Data:", PDF_TextAlignment.PDF_TEXTALIGN_LEFT);
            pdf.LineBreak();

            pdf.BeginTable("Detector,90|Serial,120|Live Time (s),80|Real Time (s),80|Total Counts,100|CPS,70", "16,Helvetica-Bold", DocumentContentTextFont);

            foreach (var ns in spectrum.NeutronSummarys) {
                // Times and count rate use the summary's preformatted text properties.
                string cells = string.Format("{0}|{1}|{2}|{3}|{4}|{5}", ns.DetectorType, ns.NeutronDetectorSerial, ns.LiveTimeText, ns.RealTimeText, ns.MeasuredCounts, ns.CountsPerSecondString);
                pdf.AddCells(cells, PDFWriter.PDF_OPT_SINGLELINE);
            }

            pdf.EndTable();
            pdf.LineBreak();
        }

		/// <summary>
		/// Runs after the constructor, so the Enabled and Visible flags are already set; a saved
		/// true only checks a box those flags allow. Description, detector, location and spectrum
		/// take their saved values unconditionally.
		/// </summary>
		private void GenerateReportForm_Load (object sender, EventArgs e)
		{
			includeDescriptionCheck.Checked = AppSettings.Instance.ReportIncludeDescription;
			includeDetectorCheck.Checked = AppSettings.Instance.ReportIncludeDetector;
			includeLocationCheck.Checked = AppSettings.Instance.ReportIncludeLocation;
			includeRadBarCheck.Checked = AppSettings.Instance.ReportIncludeRadBar && includeRadBarCheck.Enabled;
			includeSpectrumCheck.Checked = AppSettings.Instance.ReportIncludeSpectrum;
			includePeakAreaAnalysisCheck.Checked = includePeakAreaAnalysisCheck.Enabled && AppSettings.Instance.ReportIncludePeakAnalysis;
			includePeakActivityAnalysisCheck.Checked = includePeakActivityAnalysisCheck.Enabled && AppSettings.Instance.ReportIncludePeakActivityAnalysis;
            includeRNIDCheck.Checked = includeRNIDCheck.Enabled && includeRNIDCheck.Visible && AppSettings.Instance.ReportIncludeRNID;
			includeActivityAnalysisCheck.Checked = includeActivityAnalysisCheck.Visible && includeActivityAnalysisCheck.Enabled && AppSettings.Instance.ReportIncludeActivityAnalysis;

            includeNeutronDataCheck.Checked = AppSettings.Instance.ReportIncludeNeutronData && includeNeutronDataCheck.Enabled;
		}
	}
}
