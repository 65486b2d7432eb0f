using System;

namespace ScriptInterfaces
{

        /// <summary>
        /// Most methods return an int status rather than throwing, so a script should check each
        /// result before relying on the action having taken effect.
        /// </summary>
        public interface IScriptHost

            //	Interface used when a script requests access to a host application.
            // this interface is implemented by PSpect. It contains all methods that PSpect allows for scripting.
        {
            // Properties

            bool DisplayUpdated
            // When TRUE, the application will update the screen for some actions where delays in display have been found acceptable.
            {
                // Reading this tells a script whether the host will redraw after actions whose
                // display may otherwise lag.
                get;
                // Setting this from a script changes redraw behaviour for everything that follows,
                // so a script that turns it off should turn it back on before it ends.
                set;
            }

            /// <summary>
            /// Valid values run from zero up to MaximumChannelIndex; anything above that range
            /// throws instead of returning a status.
            /// </summary>
            int MainCursorIndex
            // The index of the channel at the center of the main cursor.  The host application will notify the script host
            //	when the index value changes.
            {
                // Returns the centre channel of the main cursor as the host last reported it.
                get;
                // Moving the cursor here goes through the same change notification as a move made
                // in the host.
                set;
            }

            /// <summary>
            /// Read this before setting MainCursorIndex, since that setter throws rather than
            /// clamping when given a larger value.
            /// </summary>
            int MaximumChannelIndex
            // The upper limit for setting the MainCursorIndex property.  Setting the MainCursorIndex property to a value larger than 
            // MaximumChannelIndex results in an exception.
            {
                // Read-only because it follows from the hardware in use, not from anything the
                // script sets.
                get;
            }

            /// <summary>
            /// This is the raw hardware channel count and differs from NumberOfChannels; mixing the
            /// two misplaces channel indexes.
            /// </summary>
            int NumberOfAcquisitionChannels
            // The number of acquisition channels used by hardware that the host application is using.
            // NumberOfAcquisitionChannels == 16384 for MCA160x, 8192 for MCA1k and MCA2k (defunct).
            {
                // Depends on the attached hardware, so a script should read it each run instead of
                // assuming one fixed size.
                get;
            }

            /// <summary>
            /// Counts display bins, not hardware channels; with 16384 hardware channels shown in
            /// 1000 bins, each bin covers about 16.4 channels.
            /// </summary>
            int NumberOfChannels
            // The number of bins in the channelized display.  This is currently 1000.
            {
                // Fixed by the display, independent of the attached detector.
                get;
            }

            /// <summary>
            /// The host and the script runner share this flag to keep track of whether a script is
            /// running.
            /// </summary>
            bool ScriptRunning
            // When TRUE, a script is currently running.
            {
                // Reflects whether a script is currently running.
                get;
                // Writable so the run state can be set when a script starts and cleared when it
                // finishes.
                set;
            }

            /// <summary>
            /// A long-running script should poll this and return on its own, since the interface
            /// offers no other stop signal.
            /// </summary>
            bool ScriptStopRequested
            // When TRUE, a script is being requested to stop.
            {
                // Reports whether a stop has been requested for the running script.
                get;
                // Setting it asks the script to stop; the script ends only when it next checks the
                // flag.
                set;
            }

            // Presentation Methods

            int setLiveTime(decimal ps_PresetTime);
            // Same as the mouse LEFT_CLICK on the ACQUISITION KEYPAD LIVE button

            int setRealTime(decimal ps_PresetTime);
            // Same as the mouse LEFT_CLICK on the ACQUISITION KEYPAD REAL button

            // Acquisition Methods

            int startAcquisition();
            // Same as the mouse LEFT_CLICK on the ACQUISITION KEYPAD ON button

            int stopAcquisition();
            // Same as the mouse LEFT_CLICK on the ACQUISITION KEYPAD OFF button

            int waitForAcquisitionStop();
            // Same as sleeping until the end of acquisition.

            // Display Methods

            int autoVerticalScale();
            // Same as the mouse LEFT_CLICK on the VIEW KEYPAD VERTICAL AUTO button.

            int decreaseVerticalScale();
            // Same as the mouse RIGHT_CLICK, or SHIFT LEFT_CLICK on the VIEW KEYPAD VERTICAL button.

            int fullHorizontalScale();
            // Same as the mouse RIGHT_CLICK, or SHIFT LEFT_CLICK on the VIEW KEYPAD HORIZONTAL button.

            int increaseVerticalScale();
            // Same as the mouse LEFT_CLICK on the VIEW KEYPAD VERTICAL button.

            int switchVerticalScaleLinLog();
            // Same as the mouse LEFT_CLICK on the VIEW KEYPAD VERTICAL LIN button.

            int zoomInHorizontalScale();
            // Same as the mouse LEFT_CLICK on the VIEW KEYPAD HORIZONTAL button.

            int zoomOutHorizontalScale();
            // Same as the mouse RIGHT_CLICK, or SHIFT LEFT_CLICK on the VIEW KEYPAD HORIZONTAL button.

            // Tools Methods

            int setAxisModeChannel();
            // Same as setting the SPECTRUM DEFAULTS AXIS CHANNELS button.

            int setAxisModeEnergy();
            // Same as setting the SPECTRUM DEFAULTS AXIS ENERGY button.

            // Spectrum Methods

            int loadActiveSpectrum(string ps_Filespec);
            // Same as the FILE, LOAD SPECTRUM menu.

            int saveActiveSpectrum(string ps_name);
            // Same as the FILE, SAVE SPECTRUM AS menu.

            int writeToScriptWindow(string ps_Text, bool ps_Append);
            // Writes text to the script window, appending it when ps_Append is TRUE.

            // ROI methods
            int clearAllROIDefinitions();
            // Same as the ROI CLEAR ALL button

            int clearROIDefinition(int ps_Channel);
            // Same as the ROI CLEAR button when an ROI has not been defined

            int defineROILimits(int ps_StartChannel, int ps_StopChannel);
            // Define an ROI using command parameters; depending on whether the ROI is displayed or not will determine whether the ROI is using Energy or Channel Limits
            // This method does not require the ROI to be displayed

            int enableROIDisplay();
            // Enables the display of the ROIs; use the startStopROIDefinition() method to define an ROI
            // This is a toggle switch
            // same as the ROI ON button

            int enableROIDisplay(bool ps_Enable);
            // Enables the display of the ROIs explicitly through the script.

            int getROIData(int ps_Channel, ref double[] ps_Data);
            // Gets the roi data for the current spectrum.  ps_Data is an array of doubles.
            // Index 0 is the start energy for the current channel, 1 is start channel
            // Indexes 2 and 3 are the stop energy/channel for the defined ROI
            // Index 4 is the channel density for the ROI in count/channel
            // Index 5 is the gross counts for the channel
            // Indexes 6 and 7 are the live and real time clock values divided by 1000 to get a value in seconds
            // Index 8 is the ROI density in count/second, where the accumulation time is the real time clock value taken in Index 7.

            int startStopROIDefinition();
            //  Same as the ROI SET button
            // initiates a series of touches on spectrum display to define an ROI. Must be used after any of the ROI ON, ROI CLEAR or ROI CLEAR ALL button events

            // Spectra Methods
            int eraseActiveSpectrum();
            // Same as erasing the spectrum using the Acquisition Key pad

            long getChannelCounts(int ps_SpectrumNumber, int ps_Channel);
            // Get the counts that were accumulated into a channel of the indicated spectrum number

            int getSpectrum(int ps_SpectrumNumber, ref long[] ps_Counts, ref int ps_Channels);
            // Load an array with the spectrum from the indicated spectrum number

            int setActiveSpectrum(int ps_SpectrumNumber);
            // Same as clicking on the spectrum using the mouse.

            int setActiveSpectrum(string ps_DetectorSerial);
            // Make the indicated detector serial number the Active spectrum, where the spectrum will be made visible if currently not visible.

            int getActiveSpectrum();
            // Gets the spectrum number of the Active spectrum

            int setSpectrumVisibility(int ps_SpectrumNumber, bool ps_Visible);
            // Toggle the visibility of a spectrum with the indicated spectrum number,  to be visible or invisible.

            int createAggregationSpectrum();
            // Create an empty spectrum and sum all visible spectra into it, until it is cleared.

            int addAggregationSpectrum(int ps_SpectrumNumber);
            // Add a spectrum with the indicated spectrum number to an existing Aggregation Spectrum, or add this spectrum to the spectrum number window if one doesn’t already exist

            int addAggregationSpectrum(string ps_DetectorSerial);
            // Add a spectrum with the indicated detector serial string to an existing Aggregation Spectrum, or add this spectrum to the spectrum number window if one doesn’t already exist

            int removeAggregationSpectrum(int ps_SpectrumNumber);
            // Remove spectrum with the indicated spectrum number to an existing Aggregation Spectrum

            int removeAggregationSpectrum(string ps_DetectorSerial);
            // Remove spectrum with the indicated detector serial string to an existing Aggregation Spectrum

            // USB Detector Control API

            int enableDetector(bool ps_Enable);
            // Enable/disable detector
            // returns status, -ve is error

            bool isDetectorEnabled();
            // identify whether the detector is enabled
            // to support selection/deselection of detectors in a spectrum

            string getDetectorSerial();
            // get the active detector's serial number

            bool isCalibrated();
            // returns whether the spectrum for the detector under consideration is calibrated.

            int sendUSBDiffGainControlReport(byte ps_DifferentialGain);
            // Sets the differential gain for the active spectrum

            int sendUSBGainControlReport(byte ps_Gain);
            // Sets the primary gain for the active spectrum

            int sendUSBLLDControlReport(int ps_LLD);
            // Sets the lower level discriminator setting for the active spectrum

            int sendUSBPolarityControlReport(byte ps_Polarity);
            //Sets the polarity for the active spectrum

            int sendUSBHighVoltageControlReport(byte ps_HighVoltage);
            // Sets the high voltage for the active spectrum
        }

        /// <summary>
        /// Contract a user script implements; the host calls InitializeScript first and then
        /// PSpectScript.
        /// </summary>
        public interface IScriptScript
        {
            /// <summary>
            /// Gives the script its host reference; keep it, because every later host call goes
            /// through it.
            /// </summary>
            void InitializeScript(IScriptHost hO);
            /// <summary>
            /// Entry point for the script's own work; it should watch ScriptStopRequested during
            /// long loops.
            /// </summary>
            void PSpectScript();
        }
}

namespace PSpectScriptInterfaces { } // named by using lines of the host (USBSpectrometer.SpectrumGraphs.cs, USBSpectrometer.RibbonTabs.cs)
