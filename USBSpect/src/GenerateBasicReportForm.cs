/*
 * Builds and previews a printable report for the active spectrum graph, using a report template
 * embedded as a resource. The constructor decides which section check boxes are enabled or shown.
 * It bases this on the detector type, the licensed features and the data the spectrum holds, and
 * for RayMon devices it loads analysis configurations into the graph when they are missing. The
 * Load handler then restores saved choices within those limits. On Create, the click handler loads
 * the template, fills each chosen subreport through the FillIn helpers, shows a print preview and
 * then saves the choices.
 */
using System;
using System.Data;
using System.Windows.Forms;
using C1.C1Report;
using C1.Win.C1Preview;
using SpectDB;
using System.IO;
using System.Collections.Generic;

namespace USBSpect
{
    public partial class GenerateBasicReportForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Names of the subreport fields in the template, one per report section; each is made
        /// visible and filled only when its check box is ticked.
        /// </summary>
        private const string DescriptionReportName = "DescriptionReport";
        private const string DetectorReportName = "DetectorReport";
        private const string LocationReportName = "LocationReport";
        private const string SpectrumReportName = "SpectrumReport";
        private const string PeakAreaAnalysisReportName = "PeakAreaAnalysisReport";
        private const string PeakActivityAnalysisReportName = "PeakActivityAnalysisReport";
        private const string ActivityAnalysisReportName = "ActivityAnalysisReport";
        private const string RNIDReportName = "RNIDReport";
        private const string NeutronDataReportName = "NeutronDataReport";
        private const string RadBarReportName = "RadBarReport";

        /// <summary>
        /// InitializeComponent must run first because the rest of the constructor sets Enabled and
        /// Visible on the check boxes it creates. The graph passed in can be changed here: missing
        /// analysis configurations are loaded and assigned to it, so they stay on the graph after
        /// the form closes.
        /// </summary>
        public GenerateBasicReportForm(GammaGraph ActiveSpectrumGraph)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            _gammaGraph = ActiveSpectrumGraph;

            // One context serves the configuration lookups and the RNID query below, and is
            // disposed when the constructor ends.
            using (DBContext db = DB.CreateContext())
            {
                // Stays false unless a detector record is found for the spectrum; every
                // RayMon-specific rule below depends on it.
                bool raymon = false;

                // The list is refreshed first so that GetDetector runs against a current device
                // list.
                DeviceMgr.Instance.RefreshKnownDeviceList();
                var device = DeviceMgr.Instance
                    .GetDetector(ActiveSpectrumGraph.Spectrum.DetectorID);
                if (device != null)
                {
                    // The match is case-insensitive, so "raymon" counts as well. The type comes
                    // from the spectrum's CaptureDevice; the detector found above only gates this
                    // check.
                    raymon = string.Compare(ActiveSpectrumGraph.Spectrum.CaptureDevice.Type, "RAYMON", true) == 0;
                    // Loaded only when the graph has no configuration yet. If the stored ID has no
                    // record, the property stays null and the activity section is then shown only
                    // under the premium licence.
                    if (raymon && ActiveSpectrumGraph.ActivityAnalysisConfig == null)
                    {
                        var config = db.GetActivityAnalysisConfig(ActiveSpectrumGraph.Spectrum.ActivityAnalysisConfigID);
                        if (config != null)
                        {

                            ActiveSpectrumGraph.ActivityAnalysisConfig = ActivityAnalysisConfig.Load(db, config);
                        }
                    }

                    // Same lazy load for the peak configuration. If it stays null, both peak
                    // sections are skipped at report time even when ticked.
                    if (raymon && ActiveSpectrumGraph.PeakAnalysisConfig == null)
                    {
                        var config = db.GetAnalysisConfig(ActiveSpectrumGraph.Spectrum.AnalysisConfigID);
                        if (config != null)
                        {
                            ActiveSpectrumGraph.PeakAnalysisConfig = AnalysisConfig.Load(db, config);
                        }
                    }

                }

                // Enabled is only changed here. For other spectra the check keeps its designer
                // default of enabled, while a RayMon configuration with an Unknown container
                // disables it.
                if (raymon && ActiveSpectrumGraph.ActivityAnalysisConfig != null)
                {
                    includeActivityAnalysisCheck.Enabled =
                        ActiveSpectrumGraph.ActivityAnalysisConfig.Container != ContainerType.Unknown;
                }

                // Shown when the premium feature is licensed, or for a RayMon spectrum that has an
                // activity configuration.
                includeActivityAnalysisCheck.Visible = 
                    LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpectPremium) ||
                    (raymon && ActiveSpectrumGraph.ActivityAnalysisConfig != null);


                // Both peak checks share one rule: enabled with the Analysis licence, or for any
                // RayMon spectrum.
                includePeakAreaAnalysisCheck.Enabled =
                    LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.Analysis) ||
                    raymon;
                includePeakActivityAnalysisCheck.Enabled = includePeakAreaAnalysisCheck.Enabled;

                // -1 marks a spectrum with no stored RadBar image, so there is nothing for
                // FillInRadBar to load.
                includeRadBarCheck.Enabled = ActiveSpectrumGraph.Spectrum.RadBarImageFileID != -1;

                includeRNIDCheck.Visible = raymon;
                // Enabled only when RNID results exist for this spectrum; FillInRNID reads them
                // without a null check and relies on this.
                includeRNIDCheck.Enabled = db.GetRNIDResults(ActiveSpectrumGraph.Spectrum.DBId) != null;

                // Neutron data can only be chosen when the spectrum has at least one neutron
                // summary.
                includeNeutronDataCheck.Enabled = (ActiveSpectrumGraph.Spectrum.NeutronSummarys.Count > 0);
            }
        }

        /// <summary>
        /// The graph whose spectrum, configurations and analysis results feed every section of the
        /// report.
        /// </summary>
        private GammaGraph _gammaGraph;

        /// <summary>
        /// Attaches report script to a table subreport. OnOpen resets the counter, and each printed
        /// detail row increments it and sets the row colour. For example, row 1 gets index 1, which
        /// is odd, so it is tinted rgb(240,248,255); row 2 is white; row 3 is tinted again.
        /// </summary>
        private void SetTableStyle(C1Report report)
        {
            // Define a global variable

            report.OnOpen = "index=0";

            // Add event handlers to alternate row color on detail section
            report.Sections.Detail.OnPrint = "index = index + 1 " + "\r\n" +
                "if index mod 2 = 0 then " + "\r\n" +
                "detail.backcolor = rgb(255,255,255) " + "\r\n" +
                "else " + "\r\n" +
                "detail.backcolor = rgb(240,248,255) " + "\r\n" +
                "endif ";
        }

        /// <summary>
        /// Builds the whole report in a fixed order: validate, load template, fill the ticked
        /// sections, preview, save the choices. The x-axis mode is saved before the try so the
        /// finally block can restore it on every exit path.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            using (Stream standardReport = ResourceHelper.GetEmbeddedResourceStream("USBSpect.Resources.StandardReport.xml"))
            {
                var xaxisMode = USBSpectrometer.USBSpectrometerInstance.XAxisMode;
                try
                {
                    // Any of the three analysis sections counts as analysis for the calibration
                    // check and the axis switch.
                    bool includesAnalysis =
                        includeActivityAnalysisCheck.Checked ||
                        includePeakAreaAnalysisCheck.Checked ||
                        includePeakActivityAnalysisCheck.Checked;

                    // Analysis needs an energy calibration, so the report stops before anything is
                    // loaded. The finally block still runs, but the mode is unchanged at this
                    // point.
                    if (includesAnalysis && !_gammaGraph.Spectrum.CalibrationValid)
                    {
                        System.Windows.Forms.MessageBox.Show("You have selected to include analysis data in your report but the measurement contains no energy calibration. Energy calibration is required to generate a report containing analysis results.",
                            "Missing Energy Calibration", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    // Loads the "Report" definition from the embedded XML, replacing the one set
                    // in InitializeComponent. A field name used below that the template lacks ends
                    // in the catch block.
                    this.c1Report1.Load(standardReport, "Report");
                    string reportTitle = String.Format("{0} Report", ProgramInformation.NameText);

                    c1Report1.Fields["ReportTitle"].Text = reportTitle;
                    // "g" gives the short date and time in the current culture.
                    c1Report1.Fields["ReportDate"].Text = DateTime.Now.ToString("g");

                    if (includeDescriptionCheck.Checked)
                    {
                        this.c1Report1.Fields[DescriptionReportName].Visible = true;
                        FillInDescription(this.c1Report1.Fields[DescriptionReportName].Subreport, _gammaGraph.Spectrum);
                    }

                    if (includeDetectorCheck.Checked)
                    {
                        c1Report1.Fields[DetectorReportName].Visible = true;
                        FillInDetector(this.c1Report1.Fields[DetectorReportName].Subreport, _gammaGraph.Spectrum);
                    }

                    if (includeLocationCheck.Checked)
                    {
                        c1Report1.Fields[LocationReportName].Visible = true;
                        FillInLocation(this.c1Report1.Fields[LocationReportName].Subreport, _gammaGraph.Spectrum);
                    }

                    // Switched before the RadBar and spectrum sections are filled, so the spectrum
                    // graph is also rendered in energy mode whenever analysis is included.
                    if (includesAnalysis)
                    {
                        // Set xaxis mode to energy for analysis reports
                        USBSpectrometer.USBSpectrometerInstance.XAxisMode = XAxisModeType.Energy;
                    }

                    if (includeRadBarCheck.Checked)
                    {
                        this.c1Report1.Fields[RadBarReportName].Visible = true;
                        FillInRadBar(this.c1Report1.Fields[RadBarReportName].Subreport, _gammaGraph.Spectrum);
                    }

                    if (includeSpectrumCheck.Checked)
                    {
                        c1Report1.Fields[SpectrumReportName].Visible = true;
                        FillInSpectrum(this.c1Report1.Fields[SpectrumReportName].Subreport, _gammaGraph.Spectrum);
                    }

                    if (includeNeutronDataCheck.Checked)
                    {
                        c1Report1.Fields[NeutronDataReportName].Visible = true;
                        var report = this.c1Report1.Fields[NeutronDataReportName].Subreport;
                        // The row-colour script is set before the data, on every table section.
                        SetTableStyle(report);
                        FillInNeutronData(report, _gammaGraph.Spectrum);
                    }

                    // The peak analysis is recomputed once, before both peak sections, so both
                    // tables read the same updated results.
                    if ((includePeakActivityAnalysisCheck.Checked || includePeakAreaAnalysisCheck.Checked) && _gammaGraph.PeakAnalysisConfig != null)
                    {
                        _gammaGraph.PeakAnalysisConfig.UpdateAnalysis(_gammaGraph.Spectrum, _gammaGraph.PeakAnalysisResults);
                    }

                    if (includePeakAreaAnalysisCheck.Checked && _gammaGraph.PeakAnalysisConfig != null)
                    {
                        c1Report1.Fields[PeakAreaAnalysisReportName].Visible = true;

                        var report = this.c1Report1.Fields[PeakAreaAnalysisReportName].Subreport;
                        SetTableStyle(report);

                        FillInPeakAreaAnalysis(report, _gammaGraph.PeakAnalysisConfig, _gammaGraph.PeakAnalysisResults);
                    }

                    if (includePeakActivityAnalysisCheck.Checked && _gammaGraph.PeakAnalysisConfig != null)
                    {
                        c1Report1.Fields[PeakActivityAnalysisReportName].Visible = true;

                        var report = this.c1Report1.Fields[PeakActivityAnalysisReportName].Subreport;
                        SetTableStyle(report);

                        FillInPeakActivityAnalysis(report, _gammaGraph.PeakAnalysisConfig, _gammaGraph.PeakAnalysisResults);
                    }

                    if (includeActivityAnalysisCheck.Checked && _gammaGraph.ActivityAnalysisConfig != null)
                    {
                        // Refreshes the graph's activity results before they are read; the section
                        // is skipped when the graph has no activity configuration.
                        ActivityAnalysisManager.Instance.Update(_gammaGraph, true);
                        c1Report1.Fields[ActivityAnalysisReportName].Visible = true;

                        var report = this.c1Report1.Fields[ActivityAnalysisReportName].Subreport;
                        SetTableStyle(report);

                        FillInActivityAnalysis(report, _gammaGraph.ActivityAnalysisConfig, _gammaGraph.ActivityAnalysisResults);
                    }

                    if (includeRNIDCheck.Checked )
                    {
                        c1Report1.Fields[RNIDReportName].Visible = true;
                        var report = this.c1Report1.Fields[RNIDReportName].Subreport;

                        SetTableStyle(report);
                        // Runs only if the RNID check was enabled, which the constructor allows
                        // only when results were found.
                        FillInRNID(report, _gammaGraph.Spectrum);
                    }

                    // The preview shows the document produced by the filled report.
                    C1PrintPreviewDialog preview = new C1PrintPreviewDialog()
                    {
                        Document = c1Report1.Document
                    };

                    // ShowDialog blocks until the preview closes. Only then are the choices saved
                    // for the Load handler to restore next time, and the form closed.
                    preview.ShowDialog(this);

                    //Save the settings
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
                    AppSettings.Instance.Save();
                    this.Close();
                }
                catch (Exception ex)
                {
                    // Any failure while building the report is shown as a message box; in that
                    // case the choices are not saved and the form stays open.
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    // Restores the mode saved before the try, whether the method returned early,
                    // threw or completed.
                    USBSpectrometer.USBSpectrometerInstance.XAxisMode = xaxisMode;
                }
            }
        }

        /// <summary>
        /// Dates use the culture's short "g" form, like the report date.
        /// </summary>
        private void FillInDescription(C1Report subReport, Spectrum spectrum)
        {
            subReport.Fields["MeasurementName"].Text = spectrum.Name;
            subReport.Fields["MeasurementNotes"].Text = spectrum.Description;
            subReport.Fields["MeasurementDate"].Text = spectrum.Date.ToString("g");
            subReport.Fields["ModifiedDate"].Text = spectrum.ModifiedDate.ToString("g");
        }

        /// <summary>
        /// The type text comes from the detector lookup and falls back to "Unknown" when no device
        /// record matches the spectrum's detector ID.
        /// </summary>
        private void FillInDetector(C1Report subReport, Spectrum spectrum)
        {
            subReport.Fields["DetectorSerial"].Text = spectrum.DetectorSerialNumber;
            var device = DeviceMgr.Instance.GetDetector(spectrum.DetectorID);
            var detectorType = device != null ? ProgramInformation.DeviceName(device.SerialNumber, device.DeviceProductID) : "Unknown";
            subReport.Fields["DetectorType"].Text = detectorType;
            subReport.Fields["DetectorLLD"].Text = String.Format("{0}",spectrum.DetectorLLD);
            // The flag is read from the form's graph spectrum, which is the argument passed at the
            // only call site; when it is off, the field shows "Disabled" instead of a value.
            var swco = _gammaGraph.Spectrum.UseSoftwareCutOff? spectrum.SoftwareCutOff.ToString() : "Disabled";
            subReport.Fields["SoftwareCutOff"].Text = swco;
        }

        private void FillInLocation(C1Report subReport, Spectrum spectrum)
        {
            // Coordinates are printed with six decimals, e.g. 51.5 becomes "51.500000".
            subReport.Fields["Latitude"].Text = spectrum.GpsLatitude.ToString("F6");
            subReport.Fields["Longitude"].Text = spectrum.GpsLongitude.ToString("F6");

            // -1 means no location image is stored for this spectrum; the position alone is shown.
            if (spectrum.LocationImageID == -1)
            {
                return;
            }
            using (DBContext db = DB.CreateContext())
            {
                // A null result leaves the image field unset; otherwise the stored bytes are
                // decoded as a bitmap.
                var data = db.GetFile(spectrum.LocationImageID);
                if (data != null)
                {
                    subReport.Fields["LocationImage"].Picture = new System.Drawing.Bitmap(new System.IO.MemoryStream(data));
                }
            }
        }

        private void FillInSpectrum(C1Report subReport, Spectrum spectrum)
        {            
            // Right-aligned in ten characters with one decimal, so 123.456 becomes "     123.5
            // Seconds".
            subReport.Fields["LiveTime"].Text = String.Format("{0,10:F1} Seconds", spectrum.LiveTime);
            subReport.Fields["RealTime"].Text = String.Format("{0,10:F1} Seconds", spectrum.RealTime);            

            // The graph is drawn into a fixed 450 by 450 bitmap by BasicGraphPlotter.
            System.Drawing.Image image = new System.Drawing.Bitmap(450, 450);
            System.Drawing.Graphics theGraphics = System.Drawing.Graphics.FromImage(image);
            BasicGraphPlotter generator = new BasicGraphPlotter(spectrum);  
            generator.RenderTo(theGraphics, image.Size);            
            // Only the Graphics is disposed; the bitmap itself is handed to the report field.
            theGraphics.Dispose();
            subReport.Fields["GraphImage"].Picture = image;
        }

        /// <summary>
        /// Orders energy lines by nuclide name, then by energy within the same nuclide, so a
        /// nuclide's lines appear together in rising energy. CompareTo is called on p1's name, so
        /// names must not be null.
        /// </summary>
        int SortProc(EnergyLineAnalysis p1, EnergyLineAnalysis p2)
        {
            var comp = p1.NuclideName.CompareTo(p2.NuclideName);
            if (comp != 0)
            {
                return comp;
            }
            return p1.Energy.CompareTo(p2.Energy);

        }
        /// <summary>
        /// Fills the peak area table with one row per energy line. Every number is converted to
        /// text with "G8", eight significant digits, e.g. 1234567.891 becomes "1234567.9".
        /// </summary>
        private void FillInPeakAreaAnalysis(C1Report subReport, AnalysisConfig config, AnalysisResults results)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Energy");
            table.Columns.Add("Intensity");
            table.Columns.Add("Gross");
            table.Columns.Add("Net");
            table.Columns.Add("Lower");
            table.Columns.Add("Upper");

            List<EnergyLineAnalysis> energyLines = results.GetEnergyLines(config);
            // The list returned by GetEnergyLines is sorted in place with SortProc before the rows
            // are added.
            energyLines.Sort(SortProc);
            foreach (var line in energyLines)
            {
                table.Rows.Add(
                    line.NuclideName,
                    line.Energy.ToString("G8"),
                    line.RelativeIntensity.ToString("G8"),
                    line.GrossCount.ToString("G8"),
                    line.NetCount.ToString("G8"),
                    line.LowerConfidenceLimit.ToString("G8"),
                    line.UpperConfidenceLimit.ToString("G8")
                    );
            }

            subReport.DataSource.Recordset = table;
        }



        /// <summary>
        /// Fills the peak activity table. Activities are stored in SI units and converted to the
        /// display units the user selected; the column titles name those units.
        /// </summary>
        private void FillInPeakActivityAnalysis(C1Report subReport, AnalysisConfig config, AnalysisResults results)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Energy");
            table.Columns.Add("NetCPS");
            table.Columns.Add("Activity");
            table.Columns.Add("Lower");
            table.Columns.Add("Upper");

            subReport.Fields["ActivityTitle"].Text = string.Format("Source Activity ({0})", MeasurementUnitsConverter.ActivityUnits);
            subReport.Fields["LowerTitle"].Text = string.Format("Lower Uncertainty ({0})", MeasurementUnitsConverter.ActivityUnits);
            subReport.Fields["UpperTitle"].Text = string.Format("Upper Uncertainty ({0})", MeasurementUnitsConverter.ActivityUnits);

            List<EnergyLineAnalysis> energyLines = results.GetEnergyLines(config);
            energyLines.Sort(SortProc);
            var units = AppSettings.Instance.SelectedDisplayUnits;
            foreach (var line in energyLines)
            {               
                
                // The value, its upper limit and its lower limit are converted the same way, so
                // all three share one unit.
                double activity =MeasurementUnitsConverter.GetActivity(line.Activity, MeasurementUnit.SI, units);
                double upper = MeasurementUnitsConverter.GetActivity(line.ActivityUpperConfidence, MeasurementUnit.SI, units);
                double lower = MeasurementUnitsConverter.GetActivity(line.ActivityLowerConfidence, MeasurementUnit.SI, units);

                // Math.Round uses round-half-to-even by default, so with two decimals 0.125
                // becomes 0.12. Net CPS is always rounded to two decimals.
                activity = Math.Round(activity, MeasurementUnitsConverter.ActivityDecimals);
                upper = Math.Round(upper, MeasurementUnitsConverter.ActivityDecimals);
                lower = Math.Round(lower, MeasurementUnitsConverter.ActivityDecimals);

                table.Rows.Add(
                    line.NuclideName,
                    line.Energy.ToString("G8"),
                    Math.Round(line.NetCps,2),
                    activity,
                    lower,
                    upper
                    );
            }

            subReport.DataSource.Recordset = table;
        }

        /// <summary>
        /// Fills the activity table. The container type becomes a label, and any value not listed
        /// in the switch keeps "Unknown".
        /// </summary>
        private void FillInActivityAnalysis(C1Report subReport, ActivityAnalysisConfig config, ActivityAnalysisResults results)
        {
            string containerType = "Unknown";

            switch (config.Container)
            {
                case ContainerType.Beaker:
                    containerType = "Beaker";
                    break;
                case ContainerType.Filter:
                    containerType = "Filter";
                    break;
                case ContainerType.Maypack:
                    containerType = "Maypack";
                    break;
                case ContainerType.MaypackPlusFilter:
                    containerType = "Maypack + Filter";
                    break;
                case ContainerType.RayMon10Beaker:
                    containerType = "RayMon10 Beaker";
                    break;
                case ContainerType.RayMon10Filter:
                    containerType = "RayMon10 Filter";
                    break;
            }
            string unit;

            subReport.Fields["ContainerType"].Text = containerType;
            // Beaker containers report activity per kilogram, e.g. "Bq/kg" if the activity units
            // are Bq; all other containers use the plain activity unit.
            if (config.Container == ContainerType.RayMon10Beaker ||
                config.Container == ContainerType.Beaker)
            {
                unit = string.Format("{0}/kg", MeasurementUnitsConverter.ActivityUnits);
            }
            else
            {
                unit = MeasurementUnitsConverter.ActivityUnits;
            }
            subReport.Fields["ResultTitle"].Text = string.Format("Result ({0})",unit);

            DataTable table = new DataTable();
            table.Columns.Add("Source");
            table.Columns.Add("Result");
            table.Columns.Add("Uncertainty");
            table.Columns.Add("MDA");
            // One row per result entry; uncertainty and MDA are taken as already formatted
            // strings.
            foreach (var entry in results.Results)
            {
                table.Rows.Add(
                    entry.RadiationSourceName,
                    entry.Result,
                    entry.UncertaintyString,
                    entry.MDAString
                    );
            }

            subReport.DataSource.Recordset = table;
        }

        /// <summary>
        /// The dose rate is converted from SI to the selected display units and followed by the
        /// dose unit. The image ID is not checked here because the check box is only enabled when
        /// it is not -1.
        /// </summary>
        private void FillInRadBar(C1Report c1Report,Spectrum spectrum)
        {
            c1Report.Fields["TotalDose"].Text = string.Format("{0} {1}", MeasurementUnitsConverter.GetDose(spectrum.TotalDoseRate, 
                MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits), MeasurementUnitsConverter.DoseUnits);
            
            //Load the radbar image
            using (DBContext db = DB.CreateContext())
            {
                var data = db.GetFile(spectrum.RadBarImageFileID);
                if (data != null)
                {
                    c1Report.Fields["RadBarImage"].Picture = new System.Drawing.Bitmap(new System.IO.MemoryStream(data));
                }
            }
        }

        /// <summary>
        /// Turns the stored RNID CSV text into rows of rank, source and category.
        /// </summary>
        private void FillInRNID(C1Report c1Report, Spectrum spectrum)
        {
            DataTable datatable = new DataTable();
            datatable.Columns.Add("Rank");
            datatable.Columns.Add("Source");
            datatable.Columns.Add("Category");

            DBRNIDResult RNIDResults;
            using (DBContext db = DB.CreateContext())
            {
                RNIDResults = db.GetRNIDResults(spectrum.DBId);
            }

            // Splitting on '\n' with RemoveEmptyEntries drops blank lines such as a trailing
            // newline. The loop starts at 1 to skip the header. For
            // "Rank,Source,Category\n1,X,Y\n" it adds a single row: 1, X, Y.
            string[] results = RNIDResults.ResultsCSV.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < results.Length; i++) // ignore the first line heading line here
            {
                // Each CSV line supplies the values for one row in column order; adding more
                // values than the three columns throws, and fewer leaves the remaining columns
                // empty.
                datatable.Rows.Add(results[i].Split(new char[] { ',' }));
            }

            c1Report.DataSource.Recordset = datatable;
        }

        /// <summary>
        /// One table row per neutron summary. Times and CPS come from the summary's own formatted
        /// text properties.
        /// </summary>
        private void FillInNeutronData(C1Report c1Report, Spectrum spectrum)
        {
            DataTable datatable = new DataTable();
            datatable.Columns.Add("Detector");
            datatable.Columns.Add("Serial");
            datatable.Columns.Add("LiveTime");
            datatable.Columns.Add("RealTime");
            datatable.Columns.Add("TotalCounts");
            datatable.Columns.Add("CPS");
            
            foreach (var summary in spectrum.NeutronSummarys)
            {
                datatable.Rows.Add(summary.DetectorType,
                    summary.NeutronDetectorSerial,
                    summary.LiveTimeText,
                    summary.RealTimeText,
                    summary.MeasuredCounts,
                    summary.CountsPerSecondString
                    );
            }

            c1Report.DataSource.Recordset = datatable;
        }

        /// <summary>
        /// Runs after the constructor, so the Enabled and Visible states it set already apply.
        /// Saved choices are restored, but options that are disabled or hidden start unchecked;
        /// description, detector, location and spectrum are restored as saved.
        /// </summary>
        private void GenerateBasicReportForm_Load(object sender, EventArgs e)
        {
            this.includeDescriptionCheck.Checked = AppSettings.Instance.ReportIncludeDescription;
            this.includeDetectorCheck.Checked = AppSettings.Instance.ReportIncludeDetector;
            this.includeLocationCheck.Checked = AppSettings.Instance.ReportIncludeLocation;
            this.includeRadBarCheck.Checked = AppSettings.Instance.ReportIncludeRadBar && this.includeRadBarCheck.Enabled;
            this.includeSpectrumCheck.Checked = AppSettings.Instance.ReportIncludeSpectrum;
            this.includePeakAreaAnalysisCheck.Checked = (this.includePeakAreaAnalysisCheck.Enabled && AppSettings.Instance.ReportIncludePeakAnalysis);
            this.includePeakActivityAnalysisCheck.Checked = (this.includePeakActivityAnalysisCheck.Enabled && AppSettings.Instance.ReportIncludePeakActivityAnalysis);
            this.includeRNIDCheck.Checked = includeRNIDCheck.Enabled && includeRNIDCheck.Visible && AppSettings.Instance.ReportIncludeRNID;
            this.includeActivityAnalysisCheck.Checked = includeActivityAnalysisCheck.Visible && includeActivityAnalysisCheck.Enabled && AppSettings.Instance.ReportIncludeActivityAnalysis;
            this.includeNeutronDataCheck.Checked = AppSettings.Instance.ReportIncludeNeutronData && includeNeutronDataCheck.Enabled;
        }
    }

}
