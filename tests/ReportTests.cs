using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.IO;
using SpectDB;
using USBSpect.Model;
using Xunit;

namespace USBSpect.Tests
{
    /// <summary>
    /// The PDF reports, each on a fresh copy of the default database with a Cs-137 line, a known
    /// detector and an analysed spectrum of that line. The windows the reports open are answered
    /// as a user would: the report form saves to a new file, dialogs and messages are accepted.
    /// </summary>
    [Collection("Database")]
    public class ReportTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly MSRadiationSource _cs137;
        private readonly MSEnergyLine _line;
        private readonly GammaGraph _graph;

        public ReportTests()
        {
            TestDatabase.Create(_folder);

            _cs137 = new MSRadiationSource { DBId = Guid.NewGuid(), Name = "Cs-137", Element = "Cs", AtomicMass = 137, HalfLife = 9.49e8 };
            _line = new MSEnergyLine { DBId = Guid.NewGuid(), Energy = 661.657, Intensity = 0.851, RelativeIntensity = 100 };
            _cs137.EnergyLines.Add(_line);
            RadiationSourceDB.Instance.RadiationSources.Add(_cs137);

            Detector detector = new Detector(DeviceMgr.Instance.GetDeviceDesc(34, 1240)) { SerialNumber = "SN-REPORT-7" };
            detector.SaveToDB();

            Spectrum spectrum = new Spectrum(1024) { LiveTime = 100, RealTime = 100, DetectorID = detector.DBId, DetectorSerialNumber = "SN-REPORT-7" };
            // A RayMon measurement: its report offers the peak tables without the analysis licence.
            spectrum.CaptureDevice = new CaptureDevice { Type = "RAYMON" };
            spectrum.NeutronSummarys.Add(new NeutronSummary { NeutronDetectorSerial = "NEUTRON-3", DetectorType = "Neutron", MeasuredCounts = 420, LiveTime = 100, RealTime = 100 });
            spectrum.energyCalib.MakeLinear(0, 1);
            spectrum.ResolutionCalibration.AddPoint(661.657, 40 / 661.657);
            spectrum.Transformation = new TransformConfig(1024, true);
            spectrum.Transformation.EnergyCal.MakeLinear(0, 1);
            spectrum.EfficiencyCalibration.OrderOfFit = 1;
            foreach (double energy in new[] { 100.0, 660.0, 1500.0 })
                spectrum.EfficiencyCalibration.Points.Add(new EfficiencyCalibrationPoint(energy, 0.02, 0.001));
            spectrum.EfficiencyCalibration.RecalculateSVD();
            double sigma = 20 / 2.3548;
            for (int ch = 0; ch < 1024; ch++)
                spectrum.eventCounts[ch] = 20 + (long)Math.Round(20000 / (sigma * Math.Sqrt(2 * Math.PI)) * Math.Exp(-Math.Pow(ch - 661.657, 2) / (2 * sigma * sigma)));

            _graph = new GammaGraph("Cs-137 check source", spectrum, 1, 1024, Color.Red, Color.Blue);
            _graph.PeakAnalysisConfig = new AnalysisConfig();
            _graph.PeakAnalysisConfig.AnalysisFilter.FwnmN = 0.001;
            _graph.PeakAnalysisConfig[_cs137].Include = true;
            _graph.PeakAnalysisConfig[_line].Selected = true;
            _graph.PeakAnalysisConfig.UpdateAnalysis(spectrum, _graph.PeakAnalysisResults);
        }

        public void Dispose()
        {
            USBSpectrometer.USBSpectrometerInstance = null;
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The standard report as its form writes it, with the neutron section as asked. The main
        /// window the report switches to energy mode is already there.
        /// </summary>
        private string StandardReport(bool neutronData)
        {
            MainWindowInEnergyMode();
            AppSettings.Instance.ReportIncludeDescription = AppSettings.Instance.ReportIncludeDetector = AppSettings.Instance.ReportIncludeSpectrum = true;
            AppSettings.Instance.ReportIncludePeakAnalysis = true;
            AppSettings.Instance.ReportIncludeNeutronData = neutronData;
            return Report(() => new GenerateReportForm(_graph).ShowDialog());
        }

        private static void MainWindowInEnergyMode()
        {
            USBSpectrometer main = (USBSpectrometer)FormatterServices.GetUninitializedObject(typeof(USBSpectrometer));
            typeof(USBSpectrometer).GetField("_xAxisMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, XAxisModeType.Energy);
            USBSpectrometer.USBSpectrometerInstance = main;
        }

        [Fact]
        public void ReportOfAnAnalysedSpectrumHoldsItsNameDetectorAndPeakResults()
        {
            string text = StandardReport(true);

            EnergyLineAnalysis analysis = _graph.PeakAnalysisResults[_cs137][_line];
            Assert.True(analysis.PeakDetected);
            foreach (string expected in new[] { "Cs-137 check source", "SN-REPORT-7", "Peak Area Analysis:", "Cs-137661.657", analysis.NetCount.ToString("G8"), "Neutron Data:", "NEUTRON-3" })
                Assert.Contains(expected, text);
        }

        [Fact]
        public void ReportWithTheNeutronSectionOffHasNoNeutronTable()
        {
            string text = StandardReport(false);

            Assert.Contains("Cs-137 check source", text);
            Assert.DoesNotContain("Neutron Data:", text);
            Assert.DoesNotContain("NEUTRON-3", text);
        }

        [Fact]
        public void BasicReportFillsTheSectionsOfItsDefinition()
        {
            MainWindowInEnergyMode();
            AppSettings.Instance.ReportIncludeLocation = AppSettings.Instance.ReportIncludePeakAnalysis = true;
            _graph.Spectrum.GpsLatitude = 51.5;
            GenerateBasicReportForm form = new GenerateBasicReportForm(_graph);

            // The report is shown in the print preview, closed here; an error would be a message.
            List<string> titles = Answer(() => form.ShowDialog(), null);

            Assert.Equal(new[] { "Print Preview" }, titles.Where(t => t != form.Text));
            C1.C1Report.C1Report report = Field<C1.C1Report.C1Report>(form, "c1Report1");
            Assert.Equal("Cs-137 check source", report.Fields["DescriptionReport"].Subreport.Fields["MeasurementName"].Text);
            Assert.Equal("51.500000", report.Fields["LocationReport"].Subreport.Fields["Latitude"].Text);
            var peaks = (System.Data.DataTable)report.Fields["PeakAreaAnalysisReport"].Subreport.DataSource.Recordset;
            Assert.Equal("661.657", peaks.Rows.Cast<System.Data.DataRow>().Single()["Energy"]);
        }

        [Fact]
        public void BasicReportOfASpectrumWithoutPeakAnalysisLeavesThePeakTablesOut()
        {
            MainWindowInEnergyMode();
            AppSettings.Instance.ReportIncludePeakAnalysis = true;
            _graph.PeakAnalysisConfig = null;
            GenerateBasicReportForm form = new GenerateBasicReportForm(_graph);

            List<string> titles = Answer(() => form.ShowDialog(), null);

            Assert.Equal(new[] { "Print Preview" }, titles.Where(t => t != form.Text));
            Assert.False(Field<C1.C1Report.C1Report>(form, "c1Report1").Fields["PeakAreaAnalysisReport"].Visible);
        }

        [Fact]
        public void MidaReportHoldsTheDoseRatesOfItsNuclide()
        {
            using (DBContext context = DB.CreateContext())
            {
                context.RadiationSourceMIDA.InsertOnSubmit(new DBRadiationSourceMIDA
                {
                    RadiationSourceID = _cs137.DBId, EnergyLineID = _line.DBId, CorrectionFactor = 0.5,
                    EffectiveAdult = 1e-8, ThyroidAdult = 2e-7, EffectiveChild = 2e-8, ThyroidChild = 4e-7, EffectiveInfant = 3e-8, ThyroidInfant = 6e-7,
                });
                context.SubmitChanges();
            }
            // Activity analysis is a premium feature: the test starts behind the licence check.
            EnergyLineAnalysis analysis = _graph.PeakAnalysisResults[_cs137][_line];
            analysis.CalculateActivity(_graph.Spectrum, 1.96);
            Assert.True(analysis.Activity > 0);

            string text = Report(() => new MIDAGenerateReportForm(_graph).ShowDialog());

            // Airborne activity = activity x 0.5 x 1 (default correction factor); dose rate =
            // airborne x breathing rate (m3/hr, defaults 0.54, 0.38, 0.22) x coefficient, in mSv/hr.
            double airborne = analysis.Activity * 0.5;
            Assert.Contains("Cs-137", text);
            Assert.Contains(airborne.ToString("G6"), text);
            foreach (double rate in new[] { 0.54 * 1e-8, 0.54 * 2e-7, 0.38 * 2e-8, 0.38 * 4e-7, 0.22 * 3e-8, 0.22 * 6e-7 })
                Assert.Contains((airborne * rate * 1000).ToString("G4"), text);
            // Evacuation's lower level (0.03 Sv) at the highest effective rate (the child's).
            Assert.Contains((0.03 / (airborne * 0.38 * 2e-8)).ToString("F1"), text);
        }

        /// <summary>
        /// Runs open, answering the report form (saved to a new file, without opening a viewer),
        /// the file dialog and the messages, and returns the text of the PDF written.
        /// </summary>
        private string Report(Action open)
        {
            string path = Path.Combine(_folder, Guid.NewGuid().ToString("N") + ".pdf");
            Answer(open, path);
            using (PdfDocument doc = PdfReader.Open(path, PdfDocumentOpenMode.Import))
                return string.Concat(doc.Pages.Cast<PdfPage>().SelectMany(page => WrapperTests.Strings(ContentReader.ReadContent(page))));
        }

        /// <summary>
        /// Runs open; each window it opens is answered after the tick returns (a timer does not
        /// tick again inside its own handler): a report form saves (to path, if it asks for a
        /// file), other windows are accepted or closed. Returns their titles.
        /// </summary>
        private static List<string> Answer(Action open, string path)
        {
            var answered = new List<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !answered.Contains(f)).ToList())
                    {
                        answered.Add(form);
                        SaveFileDialog dialog = Field<SaveFileDialog>(form, "saveFileDialog");
                        if (dialog != null)
                        {
                            dialog.FileName = path;
                            Field<CheckBox>(form, "openReportCheck").Checked = false;
                        }
                        Button accept = Field<Button>(form, "saveButton") ?? form.AcceptButton as Button;
                        form.BeginInvoke(accept != null ? (Action)accept.PerformClick : form.Close);
                    }
                };
                timer.Start();
                open();
            }
            return answered.Select(f => f.Text).ToList();
        }

        private static T Field<T>(object owner, string name) where T : class
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(owner) as T;
        }
    }
}
