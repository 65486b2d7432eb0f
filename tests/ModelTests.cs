/*
 * Tests the spectrum analysis model against a synthetic Cs-137 spectrum. Each test gets its own
 * database copy, with one nuclide and one line added to the shared library. SyntheticSpectrum
 * builds the input and keeps the true peak counts as a reference. Analyse turns the line on in a
 * config, runs UpdateAnalysis and returns that line's result. Other tests persist configs, library
 * categories, favourites, detectors and neutron measurements and read them back, and check device
 * discovery and the licence tier without a licence.
 */
using System;
using System.IO;
using System.Linq;
using Spect.DotNet;
using SpectDB;
using USBSpect.Model;
using Xunit;

namespace USBSpect.Tests
{
    /// <summary>
    /// The measurement and analysis model of the program, each test on a fresh copy of the
    /// default database with a Cs-137 line (661.657 keV, 85.1 %) in the nuclide library. The
    /// database settings and the model's singletons are static, hence the Database collection.
    /// </summary>
    [Collection("Database")]
    public class ModelTests : IDisposable
    {
        /// <summary>
        /// A Guid-named folder under the temp path keeps each test instance's database apart;
        /// Dispose deletes it recursively.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly MSRadiationSource _cs137;
        private readonly MSEnergyLine _line;

        public ModelTests()
        {
            // The database copy is created before the nuclide library is touched below.
            TestDatabase.Create(_folder);

            // The source goes into the singleton library, so later lookups by DBId find the same
            // object, such as RadiationSources[_cs137.DBId] in the favourites test.
            _cs137 = new MSRadiationSource { DBId = Guid.NewGuid(), Name = "Cs-137", Element = "Cs", AtomicMass = 137, HalfLife = 9.49e8 };
            _line = new MSEnergyLine { DBId = Guid.NewGuid(), Energy = 661.657, Intensity = 0.851, RelativeIntensity = 100 };
            _cs137.EnergyLines.Add(_line);
            RadiationSourceDB.Instance.RadiationSources.Add(_cs137);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// 1 keV per channel, 20 counts per channel of background and a Gaussian peak of 20 keV
        /// FWHM and 20000 counts at the Cs-137 line, shown on an energy axis in 1 keV bins. The
        /// resolution calibration (40 keV FWHM) is wider than the peak, so the background windows
        /// beside the peak region hold no peak counts.
        /// </summary>
        private static Spectrum SyntheticSpectrum(out long[] peak)
        {
            // Live and real time are both 100 s, so there is no dead time; 100 is the live-time
            // divisor in the activity assertions.
            Spectrum spectrum = new Spectrum(1024) { LiveTime = 100, RealTime = 100 };
            spectrum.energyCalib.MakeLinear(0, 1);
            // Resolution is stored as FWHM over energy: 40 / 661.657 ≈ 0.0605, which gives 40 keV
            // FWHM at the line.
            spectrum.ResolutionCalibration.AddPoint(661.657, 40 / 661.657);
            spectrum.Transformation = new TransformConfig(1024, true);
            spectrum.Transformation.EnergyCal.MakeLinear(0, 1);
            // 2.3548 is the FWHM-to-sigma factor of a Gaussian, so sigma ≈ 8.49 channels.
            double sigma = 20 / 2.3548;
            peak = new long[1024];
            for (int ch = 0; ch < 1024; ch++)
            {
                // Scaling by 1 / (sigma·√(2π)) makes the peak's area 20000, with a height of about
                // 939 counts at channel 662. Rounding each channel makes the sum drift slightly
                // from 20000, hence the 19900–20100 range asserted later. Beyond about 4σ the
                // rounded value is 0.
                peak[ch] = (long)Math.Round(20000 / (sigma * Math.Sqrt(2 * Math.PI)) * Math.Exp(-Math.Pow(ch - 661.657, 2) / (2 * sigma * sigma)));
                // A flat 20 counts is added on top of the peak; the peak array alone is the
                // reference for net-area checks.
                spectrum.eventCounts[ch] = 20 + peak[ch];
            }
            return spectrum;
        }

        private EnergyLineAnalysis Analyse(Spectrum spectrum, AnalysisConfig config)
        {
            // Both the nuclide's Include and the line's Selected are set before UpdateAnalysis
            // runs; results are then indexed by source, then line.
            config[_cs137].Include = true;
            config[_line].Selected = true;
            AnalysisResults results = new AnalysisResults();
            config.UpdateAnalysis(spectrum, results);
            return results[_cs137][_line];
        }

        [Fact]
        public void PeakAnalysisFindsTheLineWithItsNetArea()
        {
            long[] peak;
            Spectrum spectrum = SyntheticSpectrum(out peak);
            EnergyLineAnalysis analysis = Analyse(spectrum, new AnalysisConfig());

            // The expected area sums the true peak counts only inside the ROI the analysis chose,
            // so NetCount is compared with what that window can hold rather than with the full
            // 20000.
            long expected = Enumerable.Range(analysis.RoiLowChannel, analysis.RoiHighChannel - analysis.RoiLowChannel + 1).Sum(ch => peak[ch]);
            Assert.Equal(AnalysisState.Analysed, analysis.State);
            Assert.True(analysis.PeakDetected);
            Assert.InRange(expected, 19900, 20100);
            Assert.InRange(analysis.NetCount, expected * 0.99, expected * 1.01);
            Assert.InRange(analysis.PeakEnergy, 660.5, 663);
            Assert.InRange(analysis.Fwhm, 18, 22);
        }

        [Fact]
        public void RemovingAnAnalysedLineFromItsNuclideDropsItsAnalysis()
        {
            long[] peak;
            AnalysisConfig config = new AnalysisConfig();
            config[_cs137].Include = true;
            config[_line].Selected = true;
            AnalysisResults results = new AnalysisResults();
            config.UpdateAnalysis(SyntheticSpectrum(out peak), results);
            // The results hold an entry for the one selected line.
            Assert.Single(results[_cs137].EnergyLines);

            // Removing the line from the source empties the results entry without running the
            // analysis again.
            _cs137.EnergyLines.Remove(_line);
            Assert.Empty(results[_cs137].EnergyLines);
        }

        [Fact]
        public void ActivityIsNetRateOverEfficiencyAndEmissionProbabilityAndNeedsPremium()
        {
            long[] peak;
            Spectrum spectrum = SyntheticSpectrum(out peak);
            // A first-order fit through three points, all at 0.02, gives an efficiency of 0.02 at
            // 661.657 keV.
            spectrum.EfficiencyCalibration.OrderOfFit = 1;
            foreach (double energy in new[] { 100.0, 660.0, 1500.0 })
                spectrum.EfficiencyCalibration.Points.Add(new EfficiencyCalibrationPoint(energy, 0.02, 0.001));
            spectrum.EfficiencyCalibration.RecalculateSVD();

            // Without a licence the analysis leaves activity alone.
            EnergyLineAnalysis analysis = Analyse(spectrum, new AnalysisConfig());
            // The premium feature is unavailable, so UpdateAnalysis leaves Activity at 0. Calling
            // CalculateActivity directly computes it anyway.
            Assert.False(LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpectPremium));
            Assert.Equal(0, analysis.Activity);

            analysis.CalculateActivity(spectrum, 1.96);
            // Live time 100 × efficiency 0.02 × intensity 0.851 = 1.702, so a net count of 20000
            // gives about 11751. The comparison is to 6 decimal places.
            Assert.Equal(analysis.NetCount / (100 * 0.02 * 0.851), analysis.Activity, 6);
        }

        [Fact]
        public void ActivityAnalysisGivesNetCountsTimesKeOverLiveTime()
        {
            long[] peak;
            Spectrum spectrum = SyntheticSpectrum(out peak);
            // ke as the efficiency values window stores it: 1 / (efficiency x emission probability).
            double ke = 1 / (0.02 * 0.851);
            // The efficiency entry's uncertainty is 5 % of ke.
            _line.Efficiencys.Add(new MSRadiationSourceEfficiency { Container = ContainerType.Maypack, ActivityEfficiency = ke, ActivityEfficiencyError = ke * 0.05 });
            GammaGraph graph = new GammaGraph("Cs-137", spectrum, 1, 1024, System.Drawing.Color.Red, System.Drawing.Color.Blue) { ActivityAnalysisConfig = new ActivityAnalysisConfig() };
            // The config's sources are keyed by the source's DBId.
            graph.ActivityAnalysisConfig.RadiationSources.Add(_cs137.DBId, _cs137);

            Assert.True(ActivityAnalysisManager.Instance.PerformAnalysis(graph));
            // The peak window (±2σ of the 40 keV resolution) holds the whole 20 keV peak.
            Assert.InRange(graph.ActivityAnalysisResults.Results.Single().Activity, peak.Sum() * ke / 100 * 0.98, peak.Sum() * ke / 100 * 1.02);
        }

        [Fact]
        public void AnalysisConfigSavedAsMsaLoadsBackEqual()
        {
            AnalysisConfig config = new AnalysisConfig();
            // Non-default values are set at every level: background windows, confidence level,
            // display, filter and per-line settings, so the round trip covers each of them.
            config.LowerBackgroundWindowEnergy = 7;
            config.UpperBackgroundWindowEnergy = 9;
            config.CriticalLimitConfidenceLevel = 0.99;
            config.HideAllText = true;
            config.AnalysisFilter.MaximumEnergy = 2000;
            config[_cs137].Include = true;
            config[_line].Selected = true;
            config[_line].UserText = "Cs";
            config[_line].RoiBeginOffset = -1.5;

            MemoryStream stream = new MemoryStream();
            config.Save(stream);
            // The stream is rewound before Load reads it back.
            stream.Position = 0;
            AnalysisConfig loaded = AnalysisConfig.Load(stream);

            Assert.NotNull(loaded);
            Assert.False(loaded.IsDirty);
            // The same argument goes to both hashes, so equal hashes mean the settings that feed
            // the hash match.
            Assert.Equal(config.CalculateHash("x"), loaded.CalculateHash("x"));
            Assert.Equal("Cs", loaded[_line].UserText);
            // The loaded config resolves its source to the library's existing instance, not to a
            // copy.
            Assert.Same(_cs137, loaded.RadiationSourceConfigs.Single().RadiationSource);
        }

        [Fact]
        public void NuclideLibraryKeepsCategoriesAndFavouriteConfigs()
        {
            MSRadiationSourceCategory medical = new MSRadiationSourceCategory { Name = "Medical", AnsiCategory = "medical" };
            RadiationSourceDB.Instance.RadiationSourceCategories.Add(medical);
            RadiationSourceDB.Instance.AddToCategory(medical, _cs137);
            RadiationSourceDB.Instance.AddToCustomRadiationSourceCategory(_cs137);
            // The source is removed from the medical category, so only the custom category added
            // on the line before should remain.
            RadiationSourceDB.Instance.RemoveFromCategory(medical, _cs137);
            MSRadiationSourceCategory custom = RadiationSourceDB.Instance.GetCategoriesInRadiatonSource(_cs137).Single();
            Assert.True(RadiationSourceDB.Instance.IsUserDefinedCategory(custom));

            AnalysisConfig config = new AnalysisConfig();
            config[_cs137].Include = true;
            config.MakeFavourite("Cs only");
            // A wipe setup keeps the peak width factor chosen after its container.
            new ActivityAnalysisConfig { Container = ContainerType.Wipe, PeakROIWidthFactor = 0.6827 }.MakeFavourite("Wipe");
            Assert.Equal(0.6827, RadiationSourceDB.Instance.FavouriteActivityAnalysisConfigs.Values.Single().PeakROIWidthFactor);
            // Load rereads the library from the database, so this assertion checks that the
            // favourite's width factor was persisted, not just cached.
            RadiationSourceDB.Instance.Load();
            Assert.Equal(0.6827, RadiationSourceDB.Instance.FavouriteActivityAnalysisConfigs.Values.Single().PeakROIWidthFactor);

            AnalysisConfig favourite = RadiationSourceDB.Instance.FavouriteAnalysisConfigs.Values.Single();
            Assert.Equal("Cs only", favourite.DisplayName);
            Assert.True(favourite.IsFavourite);
            // The favourite is indexed through the reloaded library's entry for the same DBId.
            Assert.True(favourite[RadiationSourceDB.Instance.RadiationSources[_cs137.DBId]].Include);
        }

        [Fact]
        public void DetectorIsFoundBySerialWithItsCalibrations()
        {
            // GetDeviceDesc takes product id 34 and vendor id 1240, as the lookup in the
            // device-manager test shows by its argument order.
            Detector detector = new Detector(DeviceMgr.Instance.GetDeviceDesc(34, 1240)) { SerialNumber = "SN-42", LLD = 12 };
            detector.EnergyCalibration.Points.Add(new EnergyCalibration.CalibrationPoint { Channel = 100, Energy = 122 });
            detector.EnergyCalibration.Points.Add(new EnergyCalibration.CalibrationPoint { Channel = 540, Energy = 662 });
            // Reset clears the resolution calibration, so the one point added after it is the only
            // one, as asserted below.
            detector.ResolutionCalibration.Reset();
            detector.ResolutionCalibration.AddPoint(662, 0.07);
            detector.SaveToDB();

            // The known-device list is refreshed from the database; the lowercase serial still
            // finds the detector saved as SN-42.
            DeviceMgr.Instance.RefreshKnownDeviceList();
            Detector found = DeviceMgr.Instance.GetKnownDetector("sn-42");

            // The detector found is a fresh instance loaded from the database, not the saved
            // object.
            Assert.NotSame(detector, found);
            Assert.Equal(detector.DBId, found.DBId);
            Assert.Equal(12, found.LLD);
            Assert.Equal(34, found.DeviceProductID);
            Assert.Equal(new[] { 122.0, 662.0 }, found.EnergyCalibration.Points.Select(p => p.Energy).ToArray());
            double energy = 0, fraction = 0;
            found.ResolutionCalibration.GetPoint(0, ref energy, ref fraction);
            Assert.Equal(1, found.ResolutionCalibration.GetNumPoints());
            Assert.Equal(0.07, fraction);
            Assert.Null(DeviceMgr.Instance.GetKnownDetector("SN-43"));
        }

        [Fact]
        public void DeviceManagerReportsAConnectedDetector()
        {
            DeviceSpectrum added = null;
            // The handler records the device reported as added. It is detached right after Init,
            // so it does not stay on the singleton for other tests.
            DeviceMgr.DeviceChangedHandler handler = (sender, device, isAdded) => { if (isAdded) added = device; };
            DeviceMgr.Instance.DeviceChanged += handler;
            DeviceMgr.Instance.Init(new[] { new DeviceTypeDesc(0, 1240, "GR1", DetectorType.SodiumIodide) }, null);
            DeviceMgr.Instance.DeviceChanged -= handler;

            Assert.NotNull(added);
            Assert.Contains(added, DeviceMgr.Instance.ConnectedDevices);
            Assert.Equal("GR1", DeviceMgr.Instance.GetDeviceDesc(added.ProductID, added.VendorID).Name);
            // A newly connected device has no known Detector yet.
            Assert.Null(DeviceMgr.Instance.GetDetector(added));
        }

        [Fact]
        public void NeutronMeasurementRoundTripsThroughTheDatabaseAndItsFile()
        {
            // Saved starts false, so the following assertion shows that SaveToDB set it.
            NeutronMeasurement measurement = new NeutronMeasurement { Name = "Neutron 1", MeasuredCounts = 1234, RealTime = 60, LiveTime = 59.5, Saved = false };
            Assert.True(measurement.SaveToDB(false));
            Assert.True(measurement.Saved);

            NeutronMeasurement loaded;
            using (DBContext context = DB.CreateContext())
            {
                // The measurement is read back by its DBId through a separate context, which is
                // disposed right after.
                loaded = NeutronMeasurement.LoadFromDB(context, context.GetNeutronMeasurement(measurement.DBId));
            }
            Assert.Equal("Neutron 1", loaded.Name);
            Assert.Equal(1234, loaded.MeasuredCounts);
            Assert.Equal(59.5, loaded.LiveTime);

            string path = Path.Combine(_folder, "n.neutron");
            Assert.True(loaded.SaveToFile(path, "1.0"));
            FileLoadResult result;
            NeutronMeasurement fromFile = NeutronMeasurement.LoadFromFile(path, out result);
            Assert.Equal(FileLoadResult.Ok, result);
            Assert.Equal(1234, fromFile.MeasuredCounts);
            Assert.Equal(60, fromFile.RealTime);

            // Text that is not a measurement loads as null, with ParseError as the result.
            File.WriteAllText(path, "not a measurement");
            Assert.Null(NeutronMeasurement.LoadFromFile(path, out result));
            Assert.Equal(FileLoadResult.ParseError, result);
        }

        [Fact]
        public void WithoutALicenceTheProgramIsAtTheLowestTier()
        {
            LicenceManager licence = LicenceManager.Instance;
            // The Allow flags are set to true before Init, yet without a licence the program still
            // ends at the KSpect tier with no features.
            licence.AllowMultispect = licence.AllowMultispectAnalysis = licence.AllowMultispectAnalysisPremium = true;
            licence.Init();

            Assert.Equal(ProductVariants.KSpect, licence.ProductVariant);
            // Every value of ProductFeatures is checked, including any added to the enum later.
            foreach (ProductFeatures feature in Enum.GetValues(typeof(ProductFeatures)))
                Assert.False(licence.IsFeatureAvailable(feature));
        }
    }
}
