/*
 * Provides the script-callable commands that send control settings to the instrument, write to the
 * script window, and save or load the active spectrum, plus registration of known device types and
 * the per-detector settings sync run when a device is set up. Each public script method first
 * checks InvokeRequired and, if it is set, calls itself again through InvokeScriptMethod with a
 * matching delegate from the region at the end. The body below that check therefore runs only when
 * InvokeRequired is false. There the methods share one return convention: -1 when a script stop is
 * pending, 0 on success, and further negative codes for failures. Save and load turn off
 * timerUpdate1 while they work and turn it back on before returning normally. InitializeDevice
 * reconciles the lower level discriminator (LLD) between device and database, and pushes polarity
 * and overflow-suppression settings to the hardware.
 */
using AutoUpdate;
using C1.Win.C1Chart;
using C1.Win.C1Ribbon;
using ZenreRel;
using ScriptInterfaces;
using Spect.DotNet;
using SpectDB;
using System.Drawing;
using System.Windows;
using System;
using System.IO.MemoryMappedFiles;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Linq;
using System.Windows.Forms;

namespace USBSpect
{
    public partial class USBSpectrometer : C1RibbonForm, IScriptHost
    {
        // GLOBAL VARIABLES
        public static USBSpectrometer USBSpectrometerInstance = null;

        /// <summary>
        /// Colours for use within the MultiSpect programme.
        /// </summary>
        public static Color COLOR_INFOTEXT = Color.DarkGreen;
        /// <summary>
        /// Error text and not-set text share the same red, so the two states look alike on screen.
        /// </summary>
        public static Color COLOR_ERRORTEXT = Color.Red;
        public static Color COLOR_NOTSETTEXT = Color.Red;
        public static Color COLOR_CONTROLTEXT = SystemColors.ControlText;
        public static Color COLOR_CURSORNORMAL = Color.LightGray;
        public static Color COLOR_CURSORHIGHLIGHT = Color.White;
        public static Color COLOR_LLDCURSORNORMAL = Color.Red;
        public static Color COLOR_LLDCURSORHIGHLIGHT = Color.LightPink;
        public static Color COLOR_GROUPBOXTEXT = Color.Black;
        public static Color COLOR_MENUBACK = Color.LightSteelBlue;
        public static Color COLOR_PLOTAXIS = Color.White;
        public static Color[] COLOR_SPECTRUM = new Color[] { Color.LimeGreen, Color.LightSkyBlue, Color.Yellow, Color.Orange, Color.MediumPurple, Color.LightPink };
        // 25/01/2019 - Changed to red and red
        public static Color COLOR_SPECTRUMROI = Color.Red;
        public static Color COLOR_SPECTRUMROIANALYSIS = Color.DarkRed;
        /// <summary>
        /// With three arguments, FromArgb sets alpha to 255, so both peak ROI colours are opaque
        /// dark blues, and the background is half the blue intensity of the fill.
        /// </summary>
        public static Color COLOR_PEAKROI = Color.FromArgb(0, 0, 64);
        public static Color COLOR_PEAKROIBACKGROUND = Color.FromArgb(0, 0, 32);

        /// <summary>
        /// The available channel size values
        /// </summary>
        public static int[] channelSizeValues = new int[] { 256, 512, 1024, 2048, 4096, 8192, 16384, 32768, 65536 };

        /// <summary>
        /// The currently enforced size of the spectrum
        /// </summary>
        public static int _spectrumSize = 0;

        /// <summary>
        /// Vertical Scale
        /// </summary>
        public static string[][] vscale = new string[][] {
            new string[] {"Auto", "8","16","32","64","128", "256", "512", "1 k", "2 k", "4 k","8 k","16 k","32 k","64 k","128 k", "256 k", "512 k", "1 M", "2 M","4 M","8 M","16 M","32 M","64 M","128 M","256 M","512 M", "1 G"},
            new string[] {"Auto", "10","100", "1 k", "10 k", "100 k", "1 M", "10 M","100 M","1 G"}
        };

        // Valid energy intervals - constant for auto-scaling calculations
        private static double[] _energyIntervals = new double[] { 0.8275, 1.0, 2.0 };
        // Default energy scaling index value for auto-scaling calculations
        private static int _defaultEnergyIntervalIndex = 0;

        /// <summary>
        /// Sends a gain control command to the instrument
        /// </summary>
        /// <param name="ps_Gain">The gain control setting</param>
        /// <returns>Zero if the command was successfully sent</returns>
        public int sendUSBGainControlReport(byte ps_Gain)
        {
            // InvokeRequired is true when the caller is on a thread other than the one that
            // created the form's handle. In that case the whole call is handed over, and the boxed
            // result coming back is cast to int.
            if (this.InvokeRequired)
            {
                // The delegate wraps this same method, so the handed-over call re-enters here with
                // InvokeRequired false and runs the body below.
                return (int)InvokeScriptMethod(new sendUSBGainControlReportDelegate(sendUSBGainControlReport), ps_Gain);
            }
            else
            {
                // The stop flag is read after any thread hand-over, so a stop requested while the
                // call was waiting still cancels it with -1 before any command goes out.
                if (scriptStopRequested)
                {
                    return -1;
                }

                // The byte goes to SendControlCommand unchanged. A false result from the send
                // becomes -2, which keeps it apart from the stop code -1.
                if (SendControlCommand(ConfigurationID.GainControl, ps_Gain))
                {
                    return 0;
                }

                return -2;
            }
        }

        /// <summary>
        /// Sends a differential gain control command to the instrument
        /// </summary>
        /// <param name="ps_DifferentialGain">The differential gain control settting</param>
        /// <returns>Zero if the command was successfully sent</returns>
        public int sendUSBDiffGainControlReport(byte ps_DifferentialGain)
        {
            if (this.InvokeRequired)
            {
                // Same hand-over pattern as the gain command, using the differential gain
                // delegate.
                return (int)InvokeScriptMethod(new sendUSBDiffGainControlReportDelegate(sendUSBDiffGainControlReport), ps_DifferentialGain);
            }
            else
            {
                if (scriptStopRequested)
                {
                    return -1;
                }

                // The differential gain value is sent under its own configuration ID. The same ID
                // is used by the polarity command below.
                if (SendControlCommand(ConfigurationID.DifferentialGainControl, ps_DifferentialGain))
                {
                    return 0;
                }

                return -2;
            }
        }

        /// <summary>
        /// Sends an LLD control command to the instrument
        /// </summary>
        /// <param name="ps_LLD">The LLD control setting</param>
        /// <returns>Zero if the command was successfully sent</returns>
        public int sendUSBLLDControlReport(int ps_LLD)
        {
            if (this.InvokeRequired)
            {
                // The int argument is boxed into the hand-over call, so the re-entered call
                // receives the same int value.
                return (int)InvokeScriptMethod(new sendUSBLLDControlReportDelegate(sendUSBLLDControlReport), ps_LLD);
            }
            else
            {
                if (scriptStopRequested)
                {
                    return -1;
                }

                // The int is narrowed to ushort by keeping its low 16 bits, with no range check.
                // For example, 70000 is sent as 4464 (70000 - 65536), and -1 is sent as 65535.
                if (SendControlCommand(ConfigurationID.LLD, (ushort)ps_LLD))
                {
                    return 0;
                }

                return -2;
            }
        }

        /// <summary>
        /// Sends a polarity control command to the instrument
        /// </summary>
        /// <param name="ps_Polarity">The polarity</param>
        /// <returns>Zero if the command was successfully sent</returns>
        public int sendUSBPolarityControlReport(byte ps_Polarity)
        {
            if (this.InvokeRequired)
            {
                return (int)InvokeScriptMethod(new sendUSBPolarityControlReportDelegate(sendUSBPolarityControlReport), ps_Polarity);
            }
            else
            {
                if (scriptStopRequested)
                {
                    return -1;
                }

                // Polarity is written through the DifferentialGainControl setting, the same ID
                // InitializeDevice uses to push polarity to product 17. It therefore overwrites
                // whatever differential gain was last sent.
                if (SendControlCommand(ConfigurationID.DifferentialGainControl, ps_Polarity))
                {
                    // The cached polarity is updated only after a successful send, so a failed
                    // command leaves the recorded polarity unchanged. A value of 0 maps to
                    // positive input and any nonzero value maps to negative input.
                    ActiveSpectrumDevice.Polarity = ps_Polarity == 0 ? DetectorPolarity.PositiveInput : DetectorPolarity.NegativeInput;
                    return 0;
                }

                return -2;
            }
        }

        /// <summary>
        /// Sends a high voltage control command to the controller
        /// </summary>
        /// <param name="ps_HighVoltage">The high voltage control</param>
        /// <returns>Zero if the command was successfully sent</returns>
        public int sendUSBHighVoltageControlReport(byte ps_HighVoltage)
        {
            if (this.InvokeRequired)
            {
                return (int)InvokeScriptMethod(new sendUSBHighVoltageControlReportDelegate(sendUSBHighVoltageControlReport), ps_HighVoltage);
            }
            else
            {
                if (scriptStopRequested)
                {
                    return -1;
                }

                // The high voltage byte is sent as given. Any mapping from this value to a real
                // voltage is left to the device.
                if (SendControlCommand(ConfigurationID.HighVoltage, ps_HighVoltage))
                {
                    return 0;
                }

                return -2;
            }
        }

        /// <summary>
        /// Writes text to the script window
        /// </summary>
        /// <param name="ps_Text">The text to be written</param>
        /// <param name="ps_Append">Whether to append the text</param>
        /// <returns>Zero if the text was written</returns>
        public int writeToScriptWindow(string ps_Text, bool ps_Append)
        {
            if (this.InvokeRequired)
            {
                // Both the text and the append flag are passed through the hand-over so the
                // re-entered call gets identical arguments.
                return (int)InvokeScriptMethod(new writeToScriptWindowDelegate(writeToScriptWindow), ps_Text, ps_Append);
            }
            else
            {
                if (scriptStopRequested)
                {
                    return -1;
                }

                // A null ScriptFormInstance means there is no script window to write to. The text
                // is dropped and -2 is returned.
                if (ScriptForm.ScriptFormInstance != null)
                {
                    ScriptForm.ScriptFormInstance.writeToScriptOutputTextbox(ps_Text, ps_Append, false);
                    return 0;
                }

                return -2;
            }
        }

        /// <summary>
        /// Saves the active spectrum
        /// </summary>
        /// <param name="ps_name">The name to save the measurement under</param>
        /// <returns>Zero if the spectrum was successfully saved</returns>
        public int saveActiveSpectrum(string ps_name)
        {
            if (this.InvokeRequired)
            {
                // The delegate's parameter is named differently from this method's, but delegate
                // binding matches only by type and order, so the wrap still works.
                return (int)InvokeScriptMethod(new saveActiveSpectrumDelegate(saveActiveSpectrum), ps_name);
            }
            else
            {
                if (scriptStopRequested)
                {
                    return -1;
                }

                // Saving is refused only when an acquisition is active and the active device
                // exists and is enabled. If acquisition is active but there is no active device,
                // or it is disabled, the save goes ahead. loadActiveSpectrum instead refuses on
                // AcquisitionActive alone.
                if ((AcquisitionActive() == true) && (ActiveSpectrumDevice != null) && (ActiveSpectrumDevice.Enabled == true))
                {
                    // cannot do this if the device is still active
                    return -2;
                }

                int result;
                // Timer ticks are switched off for the whole save. Every branch below catches its
                // own exceptions, so execution always reaches the line that turns the timer back
                // on.
                timerUpdate1.Enabled = false;

                // The active graph's runtime type decides how it is saved. A gamma graph passes
                // both GammaArray and NeutronArray along with the name, while the neutron and dose
                // graphs pass only the name.
                if (ActiveMeasurementGraph is GammaGraph)
                {
                    GammaGraph m = ActiveMeasurementGraph as GammaGraph;
                    try
                    {
                        // A false return and a thrown exception both map to -3, so the caller
                        // cannot tell a refused save from a crashed one.
                        if (m.SaveSpectrumToDB(false, ps_name, GammaArray, NeutronArray))
                        {
                            result = 0;
                        }
                        else
                        {
                            result = -3;
                        }
                    }
                    catch
                    {
                        result = -3;
                    }
                }
                else if (ActiveMeasurementGraph is NeutronGraph)
                {
                    // This is the same save-and-map-to-code step as the gamma branch, without the
                    // data arrays.
                    NeutronGraph m = ActiveMeasurementGraph as NeutronGraph;
                    try
                    {
                        if (m.SaveMeasurementToDB(false, ps_name))
                        {
                            result = 0;
                        }
                        else
                        {
                            result = -3;
                        }
                    }
                    catch
                    {
                        result = -3;
                    }
                }
                else if (ActiveMeasurementGraph is DoseGraph)
                {
                    // Dose graphs are saved through the same two-argument call as neutron graphs.
                    DoseGraph m = ActiveMeasurementGraph as DoseGraph;
                    try
                    {
                        if (m.SaveMeasurementToDB(false, ps_name))
                        {
                            result = 0;
                        }
                        else
                        {
                            result = -3;
                        }
                    }
                    catch
                    {
                        result = -3;
                    }
                }
                else
                {
                    // This branch also covers a null ActiveMeasurementGraph, because the "is"
                    // tests are false for null. Any other graph type likewise ends up here and
                    // yields -3.
                    result = -3;
                }

                // The timer is re-enabled unconditionally, whatever state it was in before this
                // method ran.
                timerUpdate1.Enabled = true;

                return result;
            }
        }

        /// <summary>
        /// Load the active spectrum
        /// </summary>
        /// <param name="ps_Filespec">The file to load</param>
        /// <returns>Zero if the spectrum was successfully loaded</returns>
        public int loadActiveSpectrum(string ps_Filespec)
        {
            if (this.InvokeRequired)
            {
                return (int)InvokeScriptMethod(new loadActiveSpectrumDelegate(loadActiveSpectrum), ps_Filespec);
            }
            else
            {
                if (scriptStopRequested)
                {
                    return -1;
                }

                // Any active acquisition blocks loading, whether or not an active device exists.
                if (AcquisitionActive())
                {
                    // cannot do this if the device is still active
                    return -2;
                }

                int result;
                // As in the save path, ticks are stopped while the file is read and the new graph
                // is built.
                timerUpdate1.Enabled = false;
                FileLoadResult fileResult = FileLoadResult.OK;
                Spectrum s = Spectrum.loadSpectrum(ps_Filespec, out fileResult);
                // The loaded spectrum is marked unsaved even though it came from a file. Elsewhere
                // it is then handled as new, unsaved data.
                s.saved = false;

                if (fileResult == FileLoadResult.OK)
                {
                    // Rebinning is switched on only when the licence includes the MultiSpect
                    // feature, and is off otherwise.
                    s.RebinData = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect);

                    // The loaded spectrum gets a new gamma graph keyed by the file path, which
                    // then becomes the active graph before the display refresh.
                    GammaGraph gammaGraph = AddGammaSpectrum(ps_Filespec, s);
                    changeActiveSpectrum(gammaGraph);
                    result = 0;
                }
                else
                {
                    result = -3;
                }

                // The display is refreshed only after a successful load, so a failed load leaves
                // the current view untouched.
                if (result == 0)
                {
                    updateSpectrumObjectsAndDisplay();
                }

                timerUpdate1.Enabled = true;

                return result;
            }
        }

        /// <summary>
        /// Builds the table of 30 recognised product IDs, each with its vendor ID, display name and
        /// detector type, and hands it to DeviceMgr together with a default resolution calibration.
        /// The groups are: 11 sodium iodide and 6 LaBr3 products under OLD_VENDOR_ID, one sodium
        /// iodide product under a literal vendor ID, 8 sodium iodide products under
        /// BELLEVEX_VENDOR_ID, and 4 dose products under OLD_VENDOR_ID.
        /// </summary>
        private void initializeTargetDeviceDefinitions()
        {
            var deviceTypeDescriptors = new DeviceTypeDesc[]
            {
                new DeviceTypeDesc(0, OLD_VENDOR_ID, ProgramInformation.DeviceName(0), DetectorType.SodiumIodide),
                new DeviceTypeDesc(17, OLD_VENDOR_ID, ProgramInformation.DeviceName(17), DetectorType.SodiumIodide),
                new DeviceTypeDesc(256, OLD_VENDOR_ID, ProgramInformation.DeviceName(256), DetectorType.SodiumIodide),
                new DeviceTypeDesc(257, OLD_VENDOR_ID, ProgramInformation.DeviceName(257), DetectorType.SodiumIodide),

                new DeviceTypeDesc(34, OLD_VENDOR_ID, ProgramInformation.DeviceName(34), DetectorType.SodiumIodide),
                new DeviceTypeDesc(36, OLD_VENDOR_ID, ProgramInformation.DeviceName(36), DetectorType.SodiumIodide),
                new DeviceTypeDesc(37, OLD_VENDOR_ID, ProgramInformation.DeviceName(37), DetectorType.SodiumIodide),
                new DeviceTypeDesc(38, OLD_VENDOR_ID, ProgramInformation.DeviceName(38), DetectorType.SodiumIodide),
                new DeviceTypeDesc(39, OLD_VENDOR_ID, ProgramInformation.DeviceName(39), DetectorType.SodiumIodide),
                new DeviceTypeDesc(40, OLD_VENDOR_ID, ProgramInformation.DeviceName(40), DetectorType.SodiumIodide),
                new DeviceTypeDesc(35, OLD_VENDOR_ID, ProgramInformation.DeviceName(35), DetectorType.SodiumIodide),

                new DeviceTypeDesc(48, OLD_VENDOR_ID, ProgramInformation.DeviceName(48), DetectorType.LaBr3),
                new DeviceTypeDesc(49, OLD_VENDOR_ID, ProgramInformation.DeviceName(49), DetectorType.LaBr3),
                new DeviceTypeDesc(50, OLD_VENDOR_ID, ProgramInformation.DeviceName(50), DetectorType.LaBr3),
                new DeviceTypeDesc(51, OLD_VENDOR_ID, ProgramInformation.DeviceName(51), DetectorType.LaBr3),
                new DeviceTypeDesc(52, OLD_VENDOR_ID, ProgramInformation.DeviceName(52), DetectorType.LaBr3),
                new DeviceTypeDesc(53, OLD_VENDOR_ID, ProgramInformation.DeviceName(53), DetectorType.LaBr3),

                new DeviceTypeDesc(22336, 0x483, ProgramInformation.DeviceName(22336), DetectorType.SodiumIodide),

                new DeviceTypeDesc(467, BELLEVEX_VENDOR_ID, ProgramInformation.DeviceName(467), DetectorType.SodiumIodide),
                new DeviceTypeDesc(68, BELLEVEX_VENDOR_ID, ProgramInformation.DeviceName(68), DetectorType.SodiumIodide),
                new DeviceTypeDesc(67, BELLEVEX_VENDOR_ID, ProgramInformation.DeviceName(67), DetectorType.SodiumIodide),
                new DeviceTypeDesc(69, BELLEVEX_VENDOR_ID, ProgramInformation.DeviceName(69), DetectorType.SodiumIodide),
                new DeviceTypeDesc(70, BELLEVEX_VENDOR_ID, ProgramInformation.DeviceName(70), DetectorType.SodiumIodide),
                new DeviceTypeDesc(80, BELLEVEX_VENDOR_ID, ProgramInformation.DeviceName(80), DetectorType.SodiumIodide),
                new DeviceTypeDesc(65, BELLEVEX_VENDOR_ID, ProgramInformation.DeviceName(65), DetectorType.SodiumIodide),
                new DeviceTypeDesc(66, BELLEVEX_VENDOR_ID, ProgramInformation.DeviceName(66), DetectorType.SodiumIodide),

                new DeviceTypeDesc(81, OLD_VENDOR_ID, ProgramInformation.DeviceName(81), DetectorType.Dose),
                new DeviceTypeDesc(82, OLD_VENDOR_ID, ProgramInformation.DeviceName(82), DetectorType.Dose),
                new DeviceTypeDesc(83, OLD_VENDOR_ID, ProgramInformation.DeviceName(83), DetectorType.Dose),
                new DeviceTypeDesc(84, OLD_VENDOR_ID, ProgramInformation.DeviceName(84), DetectorType.Dose),

            };

            // Get the default resolution calibration values
            ResolutionCalibration defRes = DeviceMgr.Instance.GetDefaultResolutionCalibration(OLD_VENDOR_ID, 0);

            // The default resolution calibration is fetched for product 0 of OLD_VENDOR_ID and
            // given to Init together with the full table.
            DeviceMgr.Instance.Init(deviceTypeDescriptors, defRes);
        }

        /// <summary>
        /// Syncs a detector's settings between its hardware and the database. Products that allow
        /// LLD changes reconcile the two values, other non-dose products copy the device LLD into
        /// the database, and then polarity and overflow suppression are applied. Any exception
        /// shows an error naming the serial number and is logged; the steps after the failing call
        /// are skipped.
        /// </summary>
        private void InitializeDevice(Detector detector, bool isNew)
        {
            try
            {
                // A detector with no device attached has nothing to sync, so it returns before any
                // database write.
                if (detector.Device == null)
                {
                    return;
                }

                // For products that support changing the LLD, the device and database values are
                // reconciled rather than one simply overwriting the other.
                if (ProgramInformation.SupportsLLDChange(detector.DeviceProductID))
                {
                    ushort lld = 0;

                    // If the device cannot report its LLD, the database value is pushed to it. If
                    // it can and the two match, nothing is written either way.
                    if (!detector.Device.GetConfigurationSettingUInt16(ConfigurationID.LLDReadback, ref lld))
                    {
                        // Device doesn't report the LLD, so write the LLD from the DB to it.
                        detector.Device.SetConfigurationSettingUInt16(ConfigurationID.LLD, (ushort)detector.LLD);
                    }
                    else
                    {
                        // On a mismatch for a new detector, the device value is taken without
                        // asking. Otherwise the user chooses. For example, with device 45 and
                        // database 50, Yes stores 45 in the database and No writes 50 to the
                        // device.
                        if (detector.LLD != lld)
                        {
                            // LLD from device != LLD from DB, so ask user which to use
                            if (isNew || MessageBox.Show(this, String.Format(
                                "Detector {0} - The LLD setting on the device does not match the value stored in the software.\n\nDevice LLD: {1}\nDatabase LLD: {2}\n\nWould you like to import the LLD from the device?",
                                detector.SerialNumber,
                                lld,
                                detector.LLD), "Device Setting Changed", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // The device's value replaces the stored one and is saved at once,
                                // so the database matches the hardware.
                                detector.LLD = lld;
                                detector.SaveToDB();
                            }
                            else
                            {
                                // Difference, so write the LLD to the instrument from DB
                                detector.Device.SetConfigurationSettingUInt16(ConfigurationID.LLD, (ushort)detector.LLD);
                            }
                        }
                    }
                }
                else if (detector.DeviceType.DetectorType != DetectorType.Dose && detector.DeviceProductID != 256)
                {
                    // always read LLD for non LaBr and D3S units and force to database
                    ushort lld = 0;

                    // For all remaining products except dose types and product 256, the device
                    // readback always wins and is saved to the database. Dose types and product
                    // 256 skip LLD handling entirely.
                    if (detector.Device.GetConfigurationSettingUInt16(ConfigurationID.LLDReadback, ref lld))
                    {
                        detector.LLD = lld;
                        detector.SaveToDB();
                    }
                    else
                    {
                        // A failed readback is reported, but setup continues to the polarity and
                        // overflow steps.
                        MessageBox.Show(this, String.Format(
                                    "Unable to read LLD from the device with serial number '{0}'.",
                                    detector.SerialNumber),
                                    "Unexpected Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // Only product 17 has its stored polarity pushed here. Negative input is written
                // as 1 and anything else as 0, the same mapping sendUSBPolarityControlReport uses.
                if (detector.DeviceProductID == 17)
                {
                    detector.Device.SetConfigurationSettingUInt8(ConfigurationID.DifferentialGainControl, (byte)(detector.Polarity == DetectorPolarity.NegativeInput ? 1 : 0));
                }

                // Every detector that reaches this line gets the current application-wide
                // overflow-channel setting, including those that skipped LLD handling.
                detector.Device.SuppressOverflowChannel = AppSettings.Instance.SuppressOverflowChannel;
            }
            catch (Exception e)
            {
                // This message box is shown without an owner window, unlike the others in this
                // method.
                MessageBox.Show(String.Format("Failed to initialise hardware device '{0}'", detector.SerialNumber), "Unexpected error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogFile.Instance.Log(e);
            }
        }

        /// <summary>
        /// Enumeration of the axis mode type
        /// </summary>
        enum AxisType
        {
            Linear = 0,
            Log = 1
        }

        private delegate void OnDeviceChangedDelegate(DeviceSpectrum device, bool added);
        private delegate void OnErrorUIDelegate(Detector sender, int errorCode, string message);
        private delegate void ScriptCompleteDelegate();

        public enum SpecialKey
        {
            Shift,
            Ctrl
        }

        /// <summary>
        /// Handler signature for x-axis mode changes. It carries the form raising the change and
        /// the mode now in effect.
        /// </summary>
        public delegate void XAxisModeChangedHandler(USBSpectrometer sender, XAxisModeType newMode);

        #region ScriptInterface Stuff

        /// <summary>
        /// Each delegate here matches the signature of the script method with the same name minus
        /// the Delegate suffix, so that method can wrap itself for InvokeScriptMethod. The send,
        /// writeToScriptWindow, saveActiveSpectrum and loadActiveSpectrum delegates are used that
        /// way above.
        /// </summary>
        private delegate int addAggregationSpectrumDelegate(int ps_SpectrumNumber);
        private delegate int addAggregationSpectrumStringDelegate(string ps_DetectorSerial);
        private delegate int autoVerticalScaleDelegate();
        private delegate int clearAllROIDefinitionsDelegate();
        private delegate int clearROIDefinitionDelegate(int ps_Channel);
        private delegate int createAggregationSpectrumDelegate();
        private delegate int decreaseVerticalScaleDelegate();
        private delegate int defineROILimitsDelegate(int ps_StartChannel, int ps_StopChannel);
        private delegate void detector_FinishedAcqusitionDelegate(Detector detector, bool isForcedToStop);
        private delegate int enableDetectorDelegate(bool ps_Enable);
        private delegate int enableROIDisplayDelegate(bool ps_Enable);
        private delegate int enabledROIDisplayDelegate();
        private delegate int eraseActiveSpectrumDelegate();
        private delegate int fullHorizontalScaleDelegate();
        private delegate int getActiveSpectrumDelegate();
        public delegate long getChannelCountsDelegate(int ps_SpectrumNumber, int ps_Channel);
        private delegate string getDetectorSerialDelegate();
        /// <summary>
        /// Delegates with ref array parameters let the matching script method fill in arrays for
        /// the script. getSpectrum also reports the channel count through its ref int.
        /// </summary>
        private delegate int getROIDataDelegate(int ps_Channel, ref double[] ps_Data);
        public delegate int getSpectrumDelegate(int ps_SpectrumNumber, ref long[] ps_Counts, ref int ps_Channels);
        private delegate int increaseVerticalScaleDelegate();
        private delegate bool isCalibratedDelegate();
        public delegate bool isDetectorEnabledDelegate();
        public delegate int loadActiveSpectrumDelegate(string ps_Filespec);
        private delegate int removeAggregationSpectrumDelegate(int ps_SpectrumNumber);
        private delegate int removeAggregationSpectrumStringDelegate(string ps_DetectorSerial);
        public delegate void runPSpectScriptCallback();
        private delegate int saveActiveSpectrumDelegate(string ps_Filespec);
        private delegate int sendUSBDiffGainControlReportDelegate(byte ps_DifferentialGain);
        private delegate int sendUSBGainControlReportDelegate(byte ps_Gain);
        private delegate int sendUSBHighVoltageControlReportDelegate(byte ps_HighVoltage);
        private delegate int sendUSBLLDControlReportDelegate(int ps_LLD);
        private delegate int sendUSBPolarityControlReportDelegate(byte ps_Polarity);
        public delegate int setActiveSpectrumDelegate(int ps_SpectrumNumber);
        public delegate int setActiveSpectrumStringDelegate(string ps_DetectorSerial);
        private delegate int setAxisModeChannelDelegate();
        private delegate int setAxisModeEnergyDelegate();
        private delegate int setLiveTimeDelegate(decimal pt);
        private delegate int setRealTimeDelegate(decimal pt);
        private delegate int setSpectrumVisibilityDelegate(int ps_SpectrumNumber, bool ps_Visible);
        private delegate int startAquisitionDelegate();
        private delegate int startStopROIDefiniationDelegate();
        private delegate int stopAquisitionDelegate();
        public delegate int switchVerticalScaleLinLogDelegate();
        public delegate void updateSpectrumDateTimeCallback();
        private delegate int waitForAcquisitionStopDelegate();
        public delegate void writeToLabelTextCallback(Label labelobject, string text, int action);
        private delegate int writeToScriptWindowDelegate(string ps_Text, bool ps_Append);
        public delegate void writeToStatusBarCallback(string text, int action);
        public delegate void writeToTextBoxCallback(Form formobject, TextBox textboxobject, string text, int action);
        private delegate int zoomInHorizontalScaleDelegate();
        private delegate int zoomOutHorizontalScaleDelegate();
        #endregion

    }
}
