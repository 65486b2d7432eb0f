/*
 * Tests the program's windows and controls by building them directly on a fresh copy of the
 * default database. The constructor runs `TestDatabase.Create` on a new temporary folder, and
 * `Dispose` clears the static main-window instance and deletes that folder. Most tests reach
 * private controls through `WindowTests.Field`, run private handlers through `WindowTests.Click`,
 * and assert on shown text, device settings or stored database rows. `[Collection("Database")]`
 * puts the class in an xUnit collection, so it does not run in parallel with other classes in that
 * collection that share the static database settings.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using SpectDB;
using USBSpect.Controls;
using USBSpect.Model;
using Xunit;

namespace USBSpect.Tests
{
	/// <summary>
	/// The windows that reach the main window, through their own code, on a fresh copy of the
	/// default database.
	/// </summary>
	[Collection("Database")]
	public class WindowUnitTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets its own GUID-named folder
		/// and its own database copy.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		public WindowUnitTests()
		{
			TestDatabase.Create(_folder);
		}

		public void Dispose()
		{
			// `CalibrationControlFitsTheEnteredPoints` sets this static to an uninitialised
			// window, and without this reset that object would reach later tests.
			USBSpectrometer.USBSpectrometerInstance = null;
			// The delete is recursive, so it removes the database copy and any files a test
			// exported into the folder.
			Directory.Delete(_folder, true);
		}

		/// <summary>
		/// 1 keV per channel: 10 counts of background and a Gaussian of height 1000 and sigma 5
		/// channels at channel 500.
		/// </summary>
		private static Spectrum PeakSpectrum()
		{
			// The exponent `-(ch - 500)² / 50` equals `-(ch - 500)² / (2·5²)`, so sigma is 5.
			// Channel 500 holds 1010, channel 505 holds `10 + round(1000·e^-0.5) = 617`, and
			// channels far from the peak round to the background of 10.
			Spectrum spectrum = new Spectrum(1024) { Name = "peak", LiveTime = 100, RealTime = 100, Date = DateTime.Now };
			// An offset of 0 and a slope of 1 make energy equal to channel, which is why the
			// centroid energy is expected to be 500 as well.
			spectrum.energyCalib.MakeLinear(0, 1);
			for (int ch = 0; ch < 1024; ch++)
				spectrum.eventCounts[ch] = 10 + (long)Math.Round(1000 * Math.Exp(-Math.Pow(ch - 500, 2) / 50));
			return spectrum;
		}

		[Fact]
		public void GaussianFormFitsTheSyntheticPeak()
		{
			Spectrum spectrum = PeakSpectrum();
			GammaGraph graph = new GammaGraph("peak", spectrum, 1, 1024, Color.Blue, Color.Red);
			// The region 470..530 spans ±30 channels, six sigma around the peak. The last argument
			// is `false` here and `true` in the energy-axis case below.
			using (GaussianForm form = new GaussianForm(new ROIAnalysis(graph, spectrum.energyCalib, false), 470, 530, false))
			{
				Assert.Equal(500, double.Parse(WindowTests.Field<TextBox>(form, "centroidText").Text), 1);
				Assert.Equal(5, double.Parse(WindowTests.Field<TextBox>(form, "sigmaText").Text), 1);
				// A precision of 0 compares the values after rounding to whole numbers. The
				// expected amplitude is 1000, the Gaussian height, not 1010, the peak channel's
				// count.
				Assert.Equal(1000, double.Parse(WindowTests.Field<TextBox>(form, "amplitudeText").Text), 0);
				// FWHM = `2·√(2·ln 2)·σ ≈ 2.3548 × 5 ≈ 11.77`, compared to one decimal.
				Assert.Equal(2 * Math.Sqrt(2 * Math.Log(2)) * 5, double.Parse(WindowTests.Field<TextBox>(form, "fwhmText").Text), 1);
				Assert.Equal(500, double.Parse(WindowTests.Field<TextBox>(form, "centroidEnergyText").Text), 1);
			}
			// On an energy axis (2 keV per channel) the background shading stays at the 10 counts of background.
			spectrum.energyCalib.MakeLinear(0, 2);
			using (GaussianForm form = new GaussianForm(new ROIAnalysis(graph, spectrum.energyCalib, false), 470, 530, true))
			{
				// The background shading is read as the chart's second alarm zone.
				C1.Win.C1Chart.AlarmZone background = WindowTests.Field<C1.Win.C1Chart.C1Chart>(form, "plotChart").ChartArea.PlotArea.AlarmZones[1];
				// The highest point of the shading polygon must stay near 10, so the shading is
				// not scaled by the 2 keV per channel.
				Assert.InRange(background.PolygonData.PointData.Cast<PointF>().Max(p => p.Y), 9.5, 10.5);
			}
		}

		[Fact]
		public void DetectorSettingsWriteGainVoltageAndLLDToTheDeviceAndTheDatabase()
		{
			// The manager is started to list devices, and the detector is bound to the first one,
			// `Devices[0]`.
			using (Spect.DotNet.SpectMgr manager = new Spect.DotNet.SpectMgr())
			using (DetectorSettingsForm form = new DetectorSettingsForm())
			{
				manager.DeviceChanged += (device, added) => { };
				manager.Start();
				Detector detector = new Detector(DeviceMgr.Instance.GetDeviceDesc(0)) { SerialNumber = "SET-1" };
				detector.Device = manager.Devices[0];
				GammaGraph graph = new GammaGraph("settings", new Spectrum(1024), 1, 1024, Color.Blue, Color.Red) { Detector = detector };
				form.MeasurementGraph = graph;
				WindowTests.Field<NumericUpDown>(form, "gainNumeric").Value = 120;
				WindowTests.Field<NumericUpDown>(form, "highVoltageNumeric").Value = 700;
				WindowTests.Field<NumericUpDown>(form, "lldNumeric").Value = 25;
				WindowTests.Field<ComboBox>(form, "polarityCombo").SelectedIndex = 1;
				// Gain and polarity are checked below only in the stored row. High voltage and LLD
				// are also read back from the device.
				WindowTests.Click(form, "applyButton_Click");

				ushort value = 0;
				// A `true` result means the device read succeeded. `value` is then overwritten, so
				// it is reused for the next read.
				Assert.True(detector.Device.GetConfigurationSettingUInt16(Spect.DotNet.ConfigurationID.HighVoltage, ref value));
				Assert.Equal(700, value);
				Assert.True(detector.Device.GetConfigurationSettingUInt16(Spect.DotNet.ConfigurationID.LLD, ref value));
				Assert.Equal(25, value);
				using (DBContext context = DB.CreateContext())
				{
					DBDetector row = context.GetDetector(detector.DBId);
					// The row's fields are compared in the order gain, high voltage, LLD,
					// polarity. The polarity combo's index 1 is stored as 1.
					Assert.Equal(new[] { 120, 700, 25, 1 }, new[] { row.Gain, row.HighVoltage, row.LLD, row.Polarity });
				}
			}
		}

		[Fact]
		public void RateMonitorTabAddsAMonitorForTheActiveDetectorAndStoresIt()
		{
			Detector detector = new Detector(DeviceMgr.Instance.GetDeviceDesc(0)) { SerialNumber = "RATE-1" };
			// The detector is saved first so `detector.DBId` names a stored row when the monitors
			// are queried below.
			detector.SaveToDB();
			RateMonitorMgr manager = new RateMonitorMgr { Enabled = true };
			using (RateMonitorControl control = new RateMonitorControl())
			{
				control.Init(manager);
				control.ActiveMeasurement = new GammaGraph("rate", new Spectrum(1024), 1, 1024, Color.Blue, Color.Red) { Detector = detector };
				// The control must then hold exactly one monitor graph, and that graph's detector
				// must be the active measurement's detector.
				control.AddMonitorClicked();
				RateMonitorGraph graph = WindowTests.Field<FlowLayoutPanel>(control, "monitorsPanel").Controls.OfType<RateMonitorGraph>().Single();
				Assert.Equal("RATE-1", graph.RateMonitor.Detector.SerialNumber);
			}
			// The query runs after the control is disposed, so the monitor must already be in the
			// database, once.
			using (DBContext context = DB.CreateContext())
			{
				Assert.Single(context.GetRateMonitors(detector.DBId));
			}
		}

		[Fact]
		public void CalibrationControlFitsTheEnteredPoints()
		{
			// The control edits only while a main window exists; it asks only for its (empty) gamma graphs.
			USBSpectrometer main = (USBSpectrometer)FormatterServices.GetUninitializedObject(typeof(USBSpectrometer));
			// Without this list, the field would be left null on the uninitialised object.
			typeof(USBSpectrometer).GetField("_gammaArray", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, new System.Collections.Generic.List<GammaGraph>());
			USBSpectrometer.USBSpectrometerInstance = main;
			Spectrum spectrum = new Spectrum(1024) { SpectrumType = SpectrumType.File };
			using (CalibrationControl control = new CalibrationControl())
			{
				control.EditSpectrum = spectrum;
				control.Enabled = true;
				CalibrationInputGrid grid = WindowTests.Field<CalibrationInputGrid>(control, "inputGrid");
				// The three points (100, 210), (500, 1010) and (900, 1810) lie exactly on `E = 10
				// + 2·ch`.
				grid.AddData(new double?[] { 100, 210 });
				grid.AddData(new double?[] { 500, 1010 });
				grid.AddData(new double?[] { 900, 1810 });
			}
			// These asserts run after the control is disposed, so the fit must have been written
			// into the spectrum's own calibration.
			Assert.True(spectrum.energyCalib.IsValid);
			// `10 + 2 × 300 = 610`, checked to six decimals.
			Assert.Equal(610, spectrum.energyCalib.ToEnergy(300), 6);
			// The coefficients are listed constant first, then slope, each rounded to six
			// decimals.
			Assert.Equal(new[] { 10.0, 2.0 }, spectrum.energyCalib.FittingCoefficients.Select(c => Math.Round(c, 6)));
		}

		[Fact]
		public void ResolutionCalibrationDeletesTheSelectedPointAndFollowsTheSelection()
		{
			Spectrum spectrum = new Spectrum(1024) { SpectrumType = SpectrumType.File };
			// The final count of 1, after two points are added and one is deleted, relies on this
			// reset leaving no points.
			spectrum.ResolutionCalibration.Reset();
			using (Form form = new Form())
			{
				ResolutionCalibrationControl control = new ResolutionCalibrationControl { Dock = DockStyle.Fill };
				form.Controls.Add(control);
				control.EditSpectrum = spectrum;
				form.Show();
				CalibrationInputGrid grid = WindowTests.Field<CalibrationInputGrid>(control, "calibrationGrid");
				grid.AddData(new double?[] { 662, 7 });
				grid.AddData(new double?[] { 1332, 5 });
				// The user clicks away from every cell, then on the second point.
				DataGridView view = grid.Controls.OfType<DataGridView>().Single();
				view.ClearSelection();
				view.CurrentCell = null;
				ToolStripButton delete = WindowTests.Field<ToolStripButton>(control, "deletePointButton");
				// With no cell selected, the delete button must be disabled.
				Assert.False(delete.Enabled);
				grid.Select(2, 0);
				Assert.True(delete.Enabled);
				delete.PerformClick();
				// One of the two points remains.
				Assert.Equal(1, spectrum.ResolutionCalibration.GetNumPoints());
			}
		}

		[Fact]
		public void CursorPanelOpensItsEnergyBoxOnlyFromTheLabel()
		{
			using (Form form = new Form())
			{
				CursorDataPanel panel = new CursorDataPanel();
				form.Controls.Add(panel);
				form.Show();
				// When the panel is first shown, the energy text box is hidden and only its label
				// is visible.
				Assert.False(WindowTests.Field<TextBox>(panel, "textBoxCursorKeV").Visible);
				Assert.True(WindowTests.Field<Label>(panel, "labelCursorKeV").Visible);
			}
		}

		[Fact]
		public void PeakAnalysisTableShowsTheResultsOfTheAnalysedSpectrum()
		{
			// A made-up nuclide with a single 500 keV line, which matches the synthetic peak. It
			// is added to the in-memory library only.
			MSRadiationSource source = new MSRadiationSource { DBId = Guid.NewGuid(), Name = "Xq-500", Element = "Xq", AtomicMass = 500, HalfLife = 1e9 };
			MSEnergyLine line = new MSEnergyLine { DBId = Guid.NewGuid(), Energy = 500, Intensity = 0.9, RelativeIntensity = 1 };
			source.EnergyLines.Add(line);
			RadiationSourceDB.Instance.RadiationSources.Add(source);

			Spectrum spectrum = PeakSpectrum();
			// One resolution point is added at 500, with the value `40 / 500 = 0.08`.
			spectrum.ResolutionCalibration.AddPoint(500, 40 / 500.0);
			spectrum.Transformation = new TransformConfig(1024, true);
			spectrum.Transformation.EnergyCal.MakeLinear(0, 1);
			GammaGraph graph = new GammaGraph("peak", spectrum, 1, 1024, Color.Blue, Color.Red);
			graph.PeakAnalysisConfig = new AnalysisConfig();
			// The nuclide is included and its line selected, so that line is covered by the
			// analysis below.
			graph.PeakAnalysisConfig[source].Include = true;
			graph.PeakAnalysisConfig[line].Selected = true;
			// The results are computed before the form opens, so the form is only expected to
			// display them.
			graph.PeakAnalysisConfig.UpdateAnalysis(spectrum, graph.PeakAnalysisResults);

			using (PeakAnalysisTableForm form = new PeakAnalysisTableForm())
			{
				form.Measurement = graph;
				// The grid's data source is a list with one analysis per energy line, and the row
				// for the made-up line is picked out of it.
				var rows = (SortableBindingList<EnergyLineAnalysis>)WindowTests.Field<DataGridView>(form, "dataGridResults").DataSource;
				EnergyLineAnalysis result = rows.Single(r => r.EnergyLine == line);
				Assert.True(result.PeakDetected);
				Assert.True(result.NetCount > 0);
			}
		}

		[Fact]
		public void MeasurementLibraryFiltersBySavedNameAndBatchExportsAFile()
		{
			Spectrum wanted = PeakSpectrum();
			wanted.Name = "Library-1";
			// Both spectra are stored, but only one has a name containing "Library".
			wanted.SaveSpectrumToDB(false);
			Spectrum other = PeakSpectrum();
			other.Name = "Other";
			other.SaveSpectrumToDB(false);

			using (MeasurementLibrary library = new MeasurementLibrary())
			{
				library.Show();
				// Setting the filter text alone must narrow the grid to the matching measurement.
				WindowTests.Field<TextBox>(library, "nameFilterText").Text = "Library";
				DataGridView grid = WindowTests.Field<DataGridView>(library, "measurementGrid");
				Assert.Equal(new[] { "Library-1" }, grid.Rows.Cast<DataGridViewRow>().Select(r => ((MeasurementLibrary.QueryResult)r.DataBoundItem).Name));

				grid.Rows[0].Selected = true;
				// `ExportBatch` is non-public, so it is run through reflection.
				// `WindowTests.Answering` hands each dialog that opens to the callback, which
				// fills in only the `BatchExportForm`.
				WindowTests.Answering(() => typeof(MeasurementLibrary).GetMethod("ExportBatch", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(library, null), dialog =>
				{
					if (dialog is BatchExportForm)
					{
						WindowTests.Field<TextBox>(dialog, "pathText").Text = _folder;
						// The file is expected as `Library-1.spe`, so the `[NAME]` pattern must be
						// replaced by the spectrum's name.
						WindowTests.Field<TextBox>(dialog, "nameText").Text = "[NAME]";
						WindowTests.Click(dialog, "exportButton_Click");
					}
				});
			}
			FileLoadResult loaded;
			Spectrum exported = Spectrum.loadSpectrum(Path.Combine(_folder, "Library-1.spe"), out loaded);
			// The exported file must hold exactly the stored counts.
			Assert.Equal(wanted.Counts, exported.Counts);
		}
	}
}
