/*
 * Builds the file dialog for picking measurement files, sorts the chosen paths into gamma or
 * neutron files by extension, and loads each kind through its own loader. The loaders set
 * errorCode, and GetLoadErrorMessage turns that code into text for the user. Fields on a loaded
 * measurement are set only when the loader returns an object, so a null result passes straight
 * back to the caller.
 */
using System;
using System.Data.Linq;
using System.IO;
using System.Windows.Forms;

namespace USBSpect
{
    // Class to facilitate the selection of file paths for opening measurements. Also has functions for
    // validating that file names refer to acceptable files (gamma or neutron).
    public static class FileHelper
    {
        /// <summary>
        /// Returns the dialog without showing it, so the caller shows it and disposes of it.
        /// Multiselect means the selected paths are read from FileNames.
        /// </summary>
        public static OpenFileDialog OpenMeasurementFileDialog()
        {
            var openFileDialog = new OpenFileDialog
            {
                Title = "Load Measurement",
                DefaultExt = "spe",
                Filter = string.Format("Spectrum files (*.{0})|*.{0}|" +
                         "ANSI N42.42 files (*.n42)|*.n42|" +
                         "Neutron files (*.neutron)|*.neutron|" +
                         "Text files (*.txt)|*.txt", "spe"),
                FilterIndex = 1,
                Multiselect = true
            };
            return openFileDialog;
        }

        // Functions that check whether the file path refers to a valid gamma or neutron measurement
        public static bool IsGammaFile(string filePath)
        {
            // GetExtension keeps the leading dot and gives an empty string for a path without an
            // extension, which matches none of the cases. ToLower lets "RUN.SPE" count as a gamma
            // file.
            string fileExtension = Path.GetExtension(filePath).ToLower();
            return fileExtension.CompareTo(".n42") == 0
                   || fileExtension.CompareTo(".spe") == 0
                   || fileExtension.CompareTo(".txt") == 0;
        }

        public static bool IsNeutronFile(string filePath)
        {
            return Path.GetExtension(filePath).ToLower().CompareTo(".neutron") == 0;
        }

        private static bool IsFeatureAvailable(ProductFeatures feature)
        {
            return LicenceManager.Instance.IsFeatureAvailable(feature);
        }

        public static Spectrum LoadGammaFile(string path, out FileLoadResult errorCode)
        {
            var newSpectrum = Spectrum.loadSpectrum(path, out errorCode);
            if (newSpectrum != null)
            {
                // For example, "C:\data\run1.spe" is named "run1".
                string spectrumName = Path.GetFileNameWithoutExtension(path);
                newSpectrum.Name = spectrumName;

                // Rebinning is switched on only when the MultiSpect feature is licensed.
                newSpectrum.RebinData = IsFeatureAvailable(ProductFeatures.MultiSpect);
                newSpectrum.saved = false;
                // Inputs whose DBId is -1 are marked unsaved as well, and the other inputs keep
                // their flag.
                foreach (Spectrum aggregationInput in newSpectrum.AggregationInputs)
                {
                    if (aggregationInput.DBId == -1L)
                    {
                        aggregationInput.saved = false;
                    }
                }
                // Each default config ID is assigned only when its feature is licensed. Otherwise
                // the loader's value stays.
                if (IsFeatureAvailable(ProductFeatures.Analysis))
                {
                    newSpectrum.AnalysisConfigID = AppSettings.Instance.DefaultAnalysisConfig;
                }
                if (IsFeatureAvailable(ProductFeatures.MultiSpectPremium))
                {
                    newSpectrum.ActivityAnalysisConfigID = AppSettings.Instance.DefaultActivityAnalysisConfig;
                }
            }
            return (newSpectrum);
        }

        public static NeutronMeasurement LoadNeutronFile(string path, out FileLoadResult errorCode)
        {
            NeutronMeasurement newNeutronMeasurement = NeutronMeasurement.LoadFromFile(path, out errorCode);

            if (newNeutronMeasurement != null)
            {
                string spectrumName = Path.GetFileNameWithoutExtension(path);
                newNeutronMeasurement.Name = spectrumName;

                newNeutronMeasurement.Saved = false;
            }
            return (newNeutronMeasurement);
        }

        // Returns an error message depending on error code
        public static string GetLoadErrorMessage(string filePath, FileLoadResult errorCode)
        {
            // SUCCESS yields an empty string, so a successful load gives no message. Unlisted
            // codes fall through to the generic error. The N42 version message leaves out the
            // path.
            switch (errorCode)
            {
                case FileLoadResult.SUCCESS:
                    return string.Empty;
                case FileLoadResult.BAD_DATA:
                    return $"Error: File contains no data - {filePath}";
                case FileLoadResult.BAD_PATH:
                    return $"Error: Unable to open file - {filePath} ";
                case FileLoadResult.BAD_FORMAT:
                    return $"Error: Format is incorrect - {filePath}";
                case FileLoadResult.N42_OLD_VERSION:
                    return $"Error: Incompatable N42.42 file version. Multispect supports ANSI N42.42 2011.";
                default:
                    return $"Unknown Error: File not loaded - {filePath}";
            }
        }

    }

}
