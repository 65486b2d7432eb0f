/*
 * Prints and previews the form by capturing its client area into a bitmap, and implements the
 * script host's calls for acquisition, spectra, aggregation, display scaling, regions of interest
 * and device settings. A script starts through runPSpectScript, which runs the script on a
 * reusable worker; when the worker finishes, the completion handler reports any error and
 * ScriptComplete clears the scriptRunning and scriptStopRequested flags on the GUI thread. Each
 * scripting call that checks InvokeRequired first re-runs itself on the GUI thread through
 * InvokeScriptMethod, which blocks the script thread until the result is back. Most calls return
 * -1 once scriptStopRequested is set and use other negative codes for a bad state or argument.
 * printBitmap is shared between the capture step and the PrintPage handler, and a 1x1 bitmap in it
 * means that no capture is held.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Threading;

using C1.Win.C1Ribbon;
using C1.Win.C1FlexGrid;
using C1.Win.C1Chart;
using C1.C1Report;

using AutoUpdate;
using ScriptInterfaces;
using Spect.DotNet;

namespace USBSpect
{
    public partial class USBSpectrometer : C1RibbonForm, IScriptHost
    {
        /// <summary>
        /// The dialog works on the shared printPageSettings and printPrinterSettings objects, so
        /// changes the user accepts reach every later document built by setupPrintDocument; the
        /// dialog result is not needed for that.
        /// </summary>
        private void printPageSetupSpectrumPlot()
        {
            PageSetupDialog pageSetupDialog = new PageSetupDialog();
            pageSetupDialog.PageSettings = printPageSettings;
            pageSetupDialog.PrinterSettings = printPrinterSettings;
            pageSetupDialog.AllowOrientation = true;
            pageSetupDialog.AllowMargins = true;
            DialogResult result = pageSetupDialog.ShowDialog();
        }

        private void printPreviewSpectrumPlot()
        {
            // The window is captured before the preview dialog opens, so the preview shows the
            // form as it was when the command ran.
            printBitmap = captureWindow(Handle);
            PrintDocument printDocument = setupPrintDocument();
            printDocument.PrintPage += new PrintPageEventHandler(spectrumPlotDocument_PrintPage);
            PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog();
            printPreviewDialog.Document = printDocument;
            printPreviewDialog.ShowIcon = false;
            DialogResult result = printPreviewDialog.ShowDialog();
            // Resetting to a 1x1 bitmap releases the capture and leaves the marker that
            // spectrumPlotDocument_PrintPage tests for, so a later page render without a fresh
            // capture takes its own.
            printBitmap = new Bitmap(1, 1);
        }

        private void printSpectrumPlot()
        {
            // The capture is taken before the print dialog is shown, so the dialog itself is not
            // in the printed image.
            printBitmap = captureWindow(Handle);
            PrintDocument printDocument = setupPrintDocument();
            printDocument.PrintPage += new PrintPageEventHandler(spectrumPlotDocument_PrintPage);
            PrintDialog printDialog = new PrintDialog();
            printDialog.Document = printDocument;
            printDialog.AllowPrintToFile = false;
            printDialog.AllowSelection = false;
            printDialog.AllowSomePages = false;
            printDialog.UseEXDialog = true;
            DialogResult result = printDialog.ShowDialog();
            // The document prints only after OK, and any exception from Print is reduced to an
            // error message in the status bar rather than reaching the caller.
            if (result == DialogResult.OK)
            {
                try
                {
                    printDocument.Print();
                }
                catch
                {
                    this.writeToStatusBar("Error encountered while printing", ACTION_STATUSBARMESSAGE_ERROR);
                }
            }
            // Like the preview path, the capture is dropped afterwards whether or not printing
            // took place.
            printBitmap = new Bitmap(1, 1);
        }


        /// <summary>
        /// Each call builds a new PrintDocument that shares the two settings fields, so page setup
        /// choices apply to both preview and print; the name is ProgramInformation.NameText
        /// followed by " Plot".
        /// </summary>
        private PrintDocument setupPrintDocument()
        {
            PrintDocument result = new PrintDocument();
            result.DefaultPageSettings = printPageSettings;
            result.PrinterSettings = printPrinterSettings;
            result.DocumentName = string.Format("{0} Plot", ProgramInformation.NameText);
            return result;
        }

        /// <summary>
        /// Draws printBitmap scaled to fit inside the page margins with its aspect ratio kept,
        /// anchored at the top-left margin corner; only one page is produced because HasMorePages
        /// is never set.
        /// </summary>
        private void spectrumPlotDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // A bitmap no larger than 1x1 in both directions is the "no capture" marker; the
            // handler then captures once itself, and if that also yields a 1x1 image the page is
            // left blank.
            if (printBitmap.Height <= 1 && printBitmap.Width <= 1)
            {
                printBitmap = captureWindow(Handle);
                if (printBitmap.Height <= 1 && printBitmap.Width <= 1)
                {
                    return;
                }
            }
            // The smaller of the width and height ratios wins so that both sides fit. Example:
            // margins 700x1000 and a 1400x1000 bitmap give ratios 0.5 and 1.0, so the scale is 0.5
            // and the image is drawn at 700x500.
            float pageScale = (float)e.MarginBounds.Width / (float)printBitmap.Width;
            if (((float)e.MarginBounds.Height / (float)printBitmap.Height) < pageScale)
            {
                pageScale = (float)e.MarginBounds.Height / (float)printBitmap.Height;
            }
            // The image is drawn scaled into its rectangle at the margin corner; the scale goes
            // with the rectangle, since Mono's drawing (libgdiplus) ignores a PageScale.
            e.Graphics.DrawImage(printBitmap, e.MarginBounds.X, e.MarginBounds.Y, printBitmap.Width * pageScale, printBitmap.Height * pageScale);
        }

        /// <summary>
        /// Returns a bitmap the size of the window's client area. With GetDC available, the
        /// on-screen pixels are copied by BitBlt; when the entry point is missing, the controls
        /// draw themselves instead. The window is first raised, focused and refreshed so that the
        /// screen copy shows its current contents.
        /// </summary>
        private Bitmap captureWindow(IntPtr windowHandle)
        {
            // capture window
            try
            {
                // Any exception from raising, focusing or refreshing is swallowed, so capture
                // still goes ahead with whatever is on screen.
                Control.FromHandle(windowHandle).BringToFront();
                Control.FromHandle(windowHandle).Focus();
                Control.FromHandle(windowHandle).Refresh();
            }
            catch
            {
            }
            IntPtr sourceDeviceContext;
            try
            {
                sourceDeviceContext = GraphicsImports.GetDC(windowHandle);
            }
            catch (EntryPointNotFoundException)
            {
                // Without the Win32 call (Mono) the window and its controls draw themselves into
                // the bitmap instead.
                Control window = Control.FromHandle(windowHandle);
                // The bitmap is sized to the client rectangle, so the title bar and borders are
                // not part of the image.
                Bitmap drawnBitmap = new Bitmap(window.ClientRectangle.Width, window.ClientRectangle.Height);
                drawControlToBitmap(window, window, drawnBitmap);
                return drawnBitmap;
            }
            // Destination and source both start at the origin, so the copy covers exactly the
            // client area of the source device context.
            Bitmap workingBitmap = new Bitmap(Control.FromHandle(windowHandle).ClientRectangle.Width, Control.FromHandle(windowHandle).ClientRectangle.Height);
            Graphics destinationGraphicContext = Graphics.FromImage(workingBitmap);
            // While the HDC is held the Graphics object cannot be used for drawing; it is released
            // before Dispose, which keeps the order GetHdc, blit, ReleaseHdc, Dispose.
            IntPtr destinationDeviceContext = destinationGraphicContext.GetHdc();
            GraphicsImports.BitBlt(destinationDeviceContext, 0, 0, workingBitmap.Width, workingBitmap.Height, sourceDeviceContext, 0, 0, 0x00CC0020);
            // The window DC obtained from GetDC is handed back with ReleaseDC as soon as the copy
            // is done.
            GraphicsImports.ReleaseDC(windowHandle, sourceDeviceContext);
            destinationGraphicContext.ReleaseHdc(destinationDeviceContext);
            destinationGraphicContext.Dispose();
            return workingBitmap;
        }

        /// <summary>
        /// Places each control by converting its screen origin into the window's client
        /// coordinates. Example: a child whose top-left is at screen (110,220) inside a window
        /// whose client origin is at screen (100,200) is drawn at (10,20). An invisible child is
        /// skipped together with all of its descendants.
        /// </summary>
        private static void drawControlToBitmap(Control window, Control control, Bitmap bitmap)
        {
            // Mono's DrawToBitmap draws the control alone, so its visible children follow it,
            // the back one first, each at its place in the window's client area.
            control.DrawToBitmap(bitmap, new Rectangle(window.PointToClient(control.PointToScreen(Point.Empty)), control.Size));
            for (int i = control.Controls.Count - 1; i >= 0; i--)
            {
                if (control.Controls[i].Visible)
                    drawControlToBitmap(window, control.Controls[i], bitmap);
            }
        }

        /// <summary>
        /// Called from any thread; off the GUI thread it re-enters itself through Invoke and does
        /// nothing further on the calling thread. Nothing happens when no script is selected.
        /// </summary>
        public void runPSpectScript()
        {
            if (this.InvokeRequired)
            {
                USBSpectrometer.runPSpectScriptCallback d = new USBSpectrometer.runPSpectScriptCallback(this.runPSpectScript);
                this.Invoke(d);
            }
            else
            {
                BringToFront();
                Focus();
                if (scriptScript != null)
                {
                    // Both flags are set before the worker starts, so the script's first call
                    // already sees scriptStopRequested cleared.
                    scriptRunning = true;
                    scriptStopRequested = false;

                    // The worker is created once and reused for later runs, which keeps the
                    // completion handler subscribed a single time.
                    if (m_scriptWorker == null)
                    {
                        // Create thread to execute selected script
                        m_scriptWorker = new ScriptWorker(this);
                        m_scriptWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_scriptWorker_RunWorkerCompleted);
                    }
                    // The selected script goes to the worker as its argument, and the worker gets
                    // this form as its host.
                    m_scriptWorker.RunWorkerAsync(scriptScript);

                }

            }
        }

        /// <summary>
        /// Puts the form back into the not-running state on the GUI thread and, when a script form
        /// is open, reports completion and tells it the script has ended.
        /// </summary>
        private void ScriptComplete()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ScriptCompleteDelegate(ScriptComplete));
            }
            else
            {
                scriptStopRequested = false;
                scriptRunning = false;
                if (ScriptForm.ScriptFormInstance != null) ScriptForm.ScriptFormInstance.writeToScriptStatusBar("Script done", ACTION_STATUSBARMESSAGE_INFO);
                if (ScriptForm.ScriptFormInstance != null) ScriptForm.ScriptFormInstance.ScriptEnd();
            }
        }


        /// <summary>
        /// Runs when the worker finishes. On failure the error text goes to the main status bar
        /// and, if a script form is open, to its status bar and output box. ScriptComplete is
        /// called in every case, so the flags are cleared even after an error.
        /// </summary>
        private void m_scriptWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!m_scriptWorker.Succeeded)
            {
                writeToStatusBar(m_scriptWorker.ErrorString, ACTION_STATUSBARMESSAGE_ERROR);
                if (ScriptForm.ScriptFormInstance != null) ScriptForm.ScriptFormInstance.writeToScriptStatusBar("Exception encountered in script system!", ACTION_STATUSBARMESSAGE_ERROR);
                if (ScriptForm.ScriptFormInstance != null) ScriptForm.ScriptFormInstance.writeToScriptOutputTextbox(m_scriptWorker.ErrorString, true, true);
            }
            ScriptComplete();
        }


        /// <summary>
        /// BeginInvoke queues the delegate on the GUI thread, and EndInvoke blocks the calling
        /// script thread until it has run, then returns its return value. The args array itself is
        /// handed to the delegate, and getSpectrum reads its by-ref results back out of that array
        /// after the call.
        /// </summary>
        public object InvokeScriptMethod(Delegate method, params object[] args)
        {
            // Execute on GUI thread and return ret val
            IAsyncResult iar = this.BeginInvoke(method, args);
            return this.EndInvoke(iar);
        }


        //---------------------------------------
        // Acquisition scripting
        //---------------------------------------

        public int startAcquisition() // SS_StartAcquisition
        {
            // Every marshaled method follows this pattern: off the GUI thread it calls itself
            // through InvokeScriptMethod and unboxes the result, and the code below the check runs
            // only on the GUI thread.
            if (this.InvokeRequired)
            {
                return (int)InvokeScriptMethod(new USBSpectrometer.startAquisitionDelegate(this.startAcquisition), new object[] { });
            }
            // -1 tells the script that a stop was requested; every later guarded call fails the
            // same way until the flags are reset.
            if (scriptStopRequested) return -1;
            // Acquisition is started only when no detector is mid-acquisition, and the call then
            // pauses 500 ms on the GUI thread. It returns 0 whether or not anything was started.
            if (!AcquisitionActive())
            {
                this.StartAcquisition();
                System.Threading.Thread.Sleep(500);
            }
            return 0;
        }

        public int stopAcquisition() // SS_StopAcquisition
        {
            // Mirrors startAcquisition: it stops only when a detector is active, pauses 500 ms,
            // and returns 0 in both cases.
            if (this.InvokeRequired)
            {
                return (int)InvokeScriptMethod(new USBSpectrometer.stopAquisitionDelegate(this.stopAcquisition), new object[] { });
            }
            if (scriptStopRequested) return -1;
            if (AcquisitionActive())
            {
                StopAcquisition();
                System.Threading.Thread.Sleep(500);
            }
            return 0;
        }

        public int waitForAcquisitionStop() // SS_Stop_WaitFor_Acquisition
        {
            // Runs on the calling thread without marshaling and blocks it. It polls every 100 ms
            // until no detector is active or a stop is requested. Only a stop that was already
            // requested on entry returns -1; a stop that arrives during the wait still returns 0.
            if (scriptStopRequested) return -1;
            // blocks
            while (AcquisitionActive() && !scriptStopRequested)
            {
                System.Threading.Thread.Sleep(100);
            }
            return 0;
        }

        private bool AcquisitionActive()
        {
            // True as soon as any detector with a device has a false entry in
            // _detectorCompleteCallbackComplete. Detectors with no entry count as idle, so an
            // empty map or an empty detector list gives false.
            bool acqActive = false;
            foreach (Detector device in DeviceMgr.Instance.DetectorsWithDevice)
            {
                if (_detectorCompleteCallbackComplete.ContainsKey(device))
                {
                    if (_detectorCompleteCallbackComplete[device] == false)
                    {
                        acqActive = true;
                        break;
                    }
                }
            }
            return acqActive;
        }

        //---------------------------------------
        // Acquisition properties
        //---------------------------------------

        public int setRealTime(decimal ps_PresetTime) // SS_SetRealTimePresetTime
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.setRealTimeDelegate(this.setRealTime), new object[] { ps_PresetTime });
            }
            // -2 refuses the change while any detector is acquiring. The value goes straight to
            // the numeric control, which throws ArgumentOutOfRangeException when it lies outside
            // the control's Minimum and Maximum.
            if (scriptStopRequested) return -1;
            if (AcquisitionActive()) return -2;
            realTimeNumeric.Value = ps_PresetTime;
            return 0;
        }

        public int setLiveTime(decimal ps_PresetTime) // SS_SetLiveTimePresetTime
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.setLiveTimeDelegate(this.setLiveTime), new object[] { ps_PresetTime });
            }
            // Same rules as setRealTime, applied to the live time control.
            if (scriptStopRequested) return -1;
            if (AcquisitionActive()) return -2;
            liveTimeNumeric.Value = ps_PresetTime;
            return 0;
        }

        public int eraseActiveSpectrum() // SS_Spectrum_EraseData
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.eraseActiveSpectrumDelegate(this.eraseActiveSpectrum), new object[] { });
            }
            if (scriptStopRequested) return -1;
            // -2 when nothing is active or the active graph matches none of the cases below.
            if (this.ActiveMeasurementGraph == null)
            {
                return -2;
            }
            // This test comes before the type tests, so a graph tied to a detector, or one of the
            // two kspect graphs, has its data cleared and stays open, even if it is also a
            // GammaGraph or NeutronGraph.
            if (this.ActiveMeasurementGraph.Detector != null || this.ActiveMeasurementGraph == this.m_kspectGammaGraph || this.ActiveMeasurementGraph == this.m_kspectNeutronGraph)
            {
                clearSpectrum(this.ActiveMeasurementGraph, true);
                return 0;
            }
            else if (this.ActiveMeasurementGraph is GammaGraph)
            {
                // Any other gamma, neutron or dose graph is closed rather than cleared, so its
                // unique ID is no longer found afterwards.
                this.CloseGammaSpectrum(this.ActiveMeasurementGraph as GammaGraph, false);
                return 0;
            }
            else if (this.ActiveMeasurementGraph is NeutronGraph)
            {
                this.CloseNeutronSpectrum(this.ActiveMeasurementGraph as NeutronGraph, false);
                return 0;
            }
            else if (this.ActiveMeasurementGraph is DoseGraph)
            {
                this.CloseDoseSpectrum(this.ActiveMeasurementGraph as DoseGraph);
                return 0;
            }
            return -2;
        }

        private IMeasurementGraph FindMeasurement(int uniqueID)
        {
            // Searches the gamma, neutron and dose lists in that order and returns the first graph
            // whose UniqueID matches, or null; if an ID appeared in more than one list, the gamma
            // graph would win.
            foreach (GammaGraph graph in GammaArray)
            {
                if (graph.UniqueID == uniqueID) return graph;
            }
            foreach (NeutronGraph graph in NeutronArray)
            {
                if (graph.UniqueID == uniqueID) return graph;
            }
            foreach (DoseGraph graph in DoseArray)
            {
                if (graph.UniqueID == uniqueID) return graph;
            }
            return null;
        }

        public int getSpectrum(int ps_SpectrumNumber, ref long[] ps_Counts, ref int ps_Channels) // SS_Spectrum_GetData
        {
            if (this.InvokeRequired)
            {
                // The ref values travel in the args array and are copied back from it after the
                // GUI-thread call has replaced them.
                object[] args = new object[] { ps_SpectrumNumber, ps_Counts, ps_Channels };
                int invokeResult = (int)this.InvokeScriptMethod(new USBSpectrometer.getSpectrumDelegate(this.getSpectrum), args);
                ps_Counts = (long[])args[1];
                ps_Channels = (int)args[2];
                return invokeResult;
            }
            if (scriptStopRequested) return -1;
            // Only gamma graphs have channel data here; a neutron or dose ID returns -2 just like
            // an unknown ID.
            GammaGraph graph = FindMeasurement(ps_SpectrumNumber) as GammaGraph;
            if (graph == null) return -2;
            Spectrum spectrum = graph.Spectrum;
            // The caller receives a newly allocated array sized to the spectrum. Example: a
            // 1024-channel spectrum sets ps_Channels to 1024 and copies counts 0 through 1023.
            ps_Channels = spectrum.Counts.Count;
            ps_Counts = new long[ps_Channels];
            for (int i = 0; i < ps_Channels; i++)
            {
                ps_Counts[i] = spectrum.Counts[i];
            }
            return 0;
        }

        public long getChannelCounts(int ps_SpectrumNumber, int ps_Channel) // SS_Spectrum_GetChannelData
        {
            if (this.InvokeRequired)
            {
                return (long)this.InvokeScriptMethod(new USBSpectrometer.getChannelCountsDelegate(this.getChannelCounts), new object[] { ps_SpectrumNumber, ps_Channel });
            }
            // The return value mixes codes with data: -1 means stop requested, -2 an unknown ID,
            // and -3 a channel out of range; any other value is a count.
            if (scriptStopRequested) return -1;
            IMeasurementGraph graph = FindMeasurement(ps_SpectrumNumber);
            if (graph is GammaGraph)
            {
                Spectrum spectrum = (graph as GammaGraph).Spectrum;
                int channels = spectrum.Counts.Count;
                // The valid channels are 0 through Count-1; with 1024 channels, 1024 already
                // returns -3.
                if (ps_Channel < 0 || ps_Channel >= channels) return -3;
                return spectrum.Counts[ps_Channel];
            }
            else if (graph is NeutronGraph)
            {
                // A neutron graph has a single measured count, which is returned whatever channel
                // is asked for; a dose graph always yields 0.
                return (graph as NeutronGraph).Measurement.MeasuredCounts;
            }
            else if (graph is DoseGraph)
            {
                return 0;
            }
            return -2;
        }

        public int setActiveSpectrum(int ps_SpectrumNumber) // SS_Spectrum_SetActive
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.setActiveSpectrumDelegate(this.setActiveSpectrum), new object[] { ps_SpectrumNumber });
            }
            if (scriptStopRequested) return -1;
            // -3 refuses to switch while acquiring; -2 means the ID matched no graph.
            if (AcquisitionActive()) return -3;
            IMeasurementGraph graph = FindMeasurement(ps_SpectrumNumber);
            if (graph == null) return -2;
            changeActiveSpectrum(graph);
            return 0;
        }

        public int setActiveSpectrum(string ps_DetectorSerial) // SS_Spectrum_SetActive_With_Serial
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.setActiveSpectrumStringDelegate(this.setActiveSpectrum), new object[] { ps_DetectorSerial });
            }
            if (scriptStopRequested) return -1;
            if (AcquisitionActive()) return -3;
            // Serial numbers are compared case-insensitively, and graphs with no detector or no
            // serial are skipped. Gamma graphs are searched first, then neutron, then dose, and
            // the first match becomes active.
            foreach (GammaGraph graph in GammaArray)
            {
                if (graph.Detector != null && graph.Detector.HasSerialNumber && string.Compare(graph.Detector.SerialNumber, ps_DetectorSerial, true) == 0)
                {
                    changeActiveSpectrum(graph);
                    return 0;
                }
            }
            foreach (NeutronGraph graph in NeutronArray)
            {
                if (graph.Detector != null && graph.Detector.HasSerialNumber && string.Compare(graph.Detector.SerialNumber, ps_DetectorSerial, true) == 0)
                {
                    changeActiveSpectrum(graph);
                    return 0;
                }
            }
            foreach (DoseGraph graph in DoseArray)
            {
                if (graph.Detector != null && graph.Detector.HasSerialNumber && string.Compare(graph.Detector.SerialNumber, ps_DetectorSerial, true) == 0)
                {
                    changeActiveSpectrum(graph);
                    return 0;
                }
            }
            return -2;
        }

        public int getActiveSpectrum() // SS_Spectrum_GetActive
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.getActiveSpectrumDelegate(this.getActiveSpectrum), new object[] { });
            }
            // No stop check here, so the script can still read the active ID after a stop request;
            // -1 means no graph is active.
            if (this.ActiveMeasurementGraph != null)
            {
                return this.ActiveMeasurementGraph.UniqueID;
            }
            return -1;
        }

        public int setSpectrumVisibility(int ps_SpectrumNumber, bool ps_Visible) // SS_Spectrum_SetVisibility
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.setSpectrumVisibilityDelegate(this.setSpectrumVisibility), new object[] { ps_SpectrumNumber, ps_Visible });
            }
            if (scriptStopRequested) return -1;
            IMeasurementGraph graph = FindMeasurement(ps_SpectrumNumber);
            if (graph == null) return -2;
            // -3 refuses to change the visibility of the active graph, so the active spectrum can
            // never be hidden this way.
            if (graph == ActiveMeasurementGraph) return -3;
            changeSpectrumVisibility(graph, ps_Visible);
            return 0;
        }

        private int enableDetector(IMeasurementGraph detectorGraph, bool ps_Enable) // SS_Detector_Enable
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.enableDetectorDelegate(this.enableDetector), new object[] { ps_Enable });
            }
            // Codes: -1 stop requested, -2 acquisition running, -3 no graph or no detector on it.
            if (scriptStopRequested) return -1;
            if (AcquisitionActive()) return -2;
            if (detectorGraph == null || detectorGraph.Detector == null) return -3;
            // The enable request goes out only when the state would change, so asking for the
            // current state returns 0 without touching the device.
            if (detectorGraph.Detector.Enabled != ps_Enable)
            {
                HandleDeviceEnabledRequest(detectorGraph.Detector, ps_Enable);
            }
            return 0;
        }

        public int enableDetector(bool ps_Enable) // SS_Detector_Enable
        {
            // Acts on the detector of the active graph, so a script selects the detector with
            // setActiveSpectrum first.
            return this.enableDetector(this.ActiveMeasurementGraph, ps_Enable);
        }

        public bool isDetectorEnabled() // SS_Detector_IsEnabled
        {
            if (this.InvokeRequired)
            {
                return (bool)this.InvokeScriptMethod(new USBSpectrometer.isDetectorEnabledDelegate(this.isDetectorEnabled), new object[] { });
            }
            // Reports false both when the detector is disabled and when there is no active graph
            // or detector.
            if (this.ActiveMeasurementGraph == null || this.ActiveMeasurementGraph.Detector == null) return false;
            return this.ActiveMeasurementGraph.Detector.Enabled;
        }

        public string getDetectorSerial() // SS_Detector_GetSerial
        {
            if (this.InvokeRequired)
            {
                return (string)this.InvokeScriptMethod(new USBSpectrometer.getDetectorSerialDelegate(this.getDetectorSerial), new object[] { });
            }
            // An empty string stands for no active graph, no detector or a detector without a
            // serial number.
            if (this.ActiveMeasurementGraph == null || this.ActiveMeasurementGraph.Detector == null || !this.ActiveMeasurementGraph.Detector.HasSerialNumber) return string.Empty;
            return this.ActiveMeasurementGraph.Detector.SerialNumber;
        }

        public bool isCalibrated() // SS_Spectrum_IsCal
        {
            if (this.InvokeRequired)
            {
                return (bool)this.InvokeScriptMethod(new USBSpectrometer.isCalibratedDelegate(this.isCalibrated), new object[] { });
            }
            // A detector with a serial number is required. Non-gamma graphs then count as
            // calibrated, and a gamma graph reports its spectrum's CalibrationValid.
            if (this.ActiveMeasurementGraph == null || this.ActiveMeasurementGraph.Detector == null || !this.ActiveMeasurementGraph.Detector.HasSerialNumber) return false;
            return !(this.ActiveMeasurementGraph is GammaGraph) || (this.ActiveMeasurementGraph as GammaGraph).Spectrum.CalibrationValid;
        }

        public int createAggregationSpectrum() // SS_Aggregate_Create
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.createAggregationSpectrumDelegate(this.createAggregationSpectrum), new object[] { });
            }
            if (scriptStopRequested) return -1;
            // A missing MultiSpect licence gives the same -1 as a stop request, so the script
            // cannot tell the two apart.
            if (!LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect)) return -1;
            // The new "Sum" aggregation spectrum becomes the active graph; the add and remove
            // input calls that follow all act on the active graph and require it to be of the
            // Aggregation type.
            GammaGraph aggGraph = AddGammaSpectrum("Sum", SpectrumType.Aggregation);
            aggGraph.Spectrum.DetermineDetector();
            aggGraph.Spectrum.AcquisitionDate = DateTime.Now;
            changeActiveSpectrum(aggGraph);
            return 0;
        }

        public int addAggregationSpectrum(int ps_SpectrumNumber) // SS_Aggregate_AddInput
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.addAggregationSpectrumDelegate(this.addAggregationSpectrum), new object[] { ps_SpectrumNumber });
            }
            if (scriptStopRequested) return -1;
            if (!LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect)) return -1;
            // Codes: -3 acquiring, -4 when the active gamma graph is not an aggregation, and -2
            // for an unknown input, an input that cannot be aggregated, an aggregation used as
            // input, or a non-gamma active graph.
            if (AcquisitionActive()) return -3;
            if (this.ActiveMeasurementGraph is GammaGraph)
            {
                GammaGraph dispGraph = this.ActiveMeasurementGraph as GammaGraph;
                if (dispGraph.Spectrum.SpectrumType != SpectrumType.Aggregation) return -4;
                GammaGraph inputGraph = FindMeasurement(ps_SpectrumNumber) as GammaGraph;
                if (inputGraph == null) return -2;
                // An aggregation spectrum cannot be used as an input of another one.
                if (!inputGraph.CanBeAggregated || inputGraph.Spectrum.SpectrumType == SpectrumType.Aggregation) return -2;
                dispGraph.Spectrum.AddAggregationInput(inputGraph.Spectrum);
                return 0;
            }
            return -2;
        }

        public int addAggregationSpectrum(string ps_DetectorSerial) // SS_Aggregate_AddInput_With_Serial
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.addAggregationSpectrumStringDelegate(this.addAggregationSpectrum), new object[] { ps_DetectorSerial });
            }
            if (scriptStopRequested) return -1;
            if (!LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect)) return -1;
            if (AcquisitionActive()) return -3;
            GammaGraph activeGraph = this.ActiveMeasurementGraph as GammaGraph;
            // Unlike the numeric overload, a non-gamma active graph returns -4 here rather than
            // -2.
            if (activeGraph == null) return -4;
            if (activeGraph.Spectrum.SpectrumType != SpectrumType.Aggregation) return -4;
            // The first gamma graph with a matching serial decides the result; if it cannot be
            // aggregated, -2 is returned without looking at later graphs.
            foreach (GammaGraph graph in _gammaArray)
            {
                if (graph.Detector != null && graph.Detector.HasSerialNumber && string.Compare(graph.Detector.SerialNumber, ps_DetectorSerial, true) == 0)
                {
                    if (!graph.CanBeAggregated || graph.Spectrum.SpectrumType == SpectrumType.Aggregation) return -2;
                    activeGraph.Spectrum.AddAggregationInput(graph.Spectrum);
                    return 0;
                }
            }
            return -2;
        }

        public int removeAggregationSpectrum(int ps_SpectrumNumber) // SS_Aggregate_RemoveInput
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.removeAggregationSpectrumDelegate(this.removeAggregationSpectrum), new object[] { ps_SpectrumNumber });
            }
            if (scriptStopRequested) return -1;
            if (!LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect)) return -1;
            if (AcquisitionActive()) return -3;
            GammaGraph activeGraph = this.ActiveMeasurementGraph as GammaGraph;
            if (activeGraph == null) return -4;
            if (activeGraph.Spectrum.SpectrumType != SpectrumType.Aggregation) return -4;
            // No aggregatability check is done on removal; any gamma spectrum found by its ID is
            // handed to RemoveAggregationInput.
            GammaGraph inputGraph = FindMeasurement(ps_SpectrumNumber) as GammaGraph;
            if (inputGraph == null) return -2;
            activeGraph.Spectrum.RemoveAggregationInput(inputGraph.Spectrum);
            return 0;
        }

        public int removeAggregationSpectrum(string ps_DetectorSerial) // SS_Aggregate_RemoveInput_With_Serial
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.removeAggregationSpectrumStringDelegate(this.removeAggregationSpectrum), new object[] { ps_DetectorSerial });
            }
            if (scriptStopRequested) return -1;
            if (!LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect)) return -1;
            if (AcquisitionActive()) return -3;
            // A non-gamma active graph, or a serial that matches no gamma graph, ends with -2; an
            // active gamma graph that is not an aggregation gives -4.
            if (this.ActiveMeasurementGraph is GammaGraph)
            {
                GammaGraph activeGraph = this.ActiveMeasurementGraph as GammaGraph;
                if (activeGraph.Spectrum.SpectrumType != SpectrumType.Aggregation) return -4;
                foreach (GammaGraph graph in _gammaArray)
                {
                    if (graph.Detector != null && graph.Detector.HasSerialNumber && string.Compare(graph.Detector.SerialNumber, ps_DetectorSerial, true) == 0)
                    {
                        activeGraph.Spectrum.RemoveAggregationInput(graph.Spectrum);
                        return 0;
                    }
                }
            }
            return -2;
        }

        //---------------------------------------
        // Display properties
        //---------------------------------------


        public int zoomInHorizontalScale() // SS_Spectrum_ZoomIn
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.zoomInHorizontalScaleDelegate(this.zoomInHorizontalScale), new object[] { });
            }
            // The zoom acts on the plot as a whole and has no precondition besides the stop flag.
            if (scriptStopRequested) return -1;
            graphZoomIn();
            return 0;
        }

        public int zoomOutHorizontalScale() // SS_Spectrum_ZoomOut
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.zoomOutHorizontalScaleDelegate(this.zoomOutHorizontalScale), new object[] { });
            }
            // Counterpart of zoomInHorizontalScale with the same single stop check.
            if (scriptStopRequested) return -1;
            graphZoomOut();
            return 0;
        }

        public int fullHorizontalScale() // SS_Spectrum_ZoomAuto
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.fullHorizontalScaleDelegate(this.fullHorizontalScale), new object[] { });
            }
            // Returns the horizontal axis to its full range.
            if (scriptStopRequested) return -1;
            graphFullHorizontalScale();
            return 0;
        }

        public int switchVerticalScaleLinLog() // SS_Spectrum_ToggleLogScale
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.switchVerticalScaleLinLogDelegate(this.switchVerticalScaleLinLog), new object[] { });
            }
            // Each call flips the vertical axis between linear and logarithmic, so two calls
            // restore the starting mode.
            if (scriptStopRequested) return -1;
            toggleLinLog();
            return 0;
        }

        public int autoVerticalScale() // SS_Spectrum_YAxis_Auto
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.autoVerticalScaleDelegate(this.autoVerticalScale), new object[] { });
            }
            if (scriptStopRequested) return -1;
            // The update timer is off while the scale index, dropdown and plot change, and is
            // switched back on before returning.
            timerUpdate1.Enabled = false;
            // Entry 0 of the vertical scale dropdown is the one this call selects; the field and
            // the dropdown are kept on the same index.
            spectrumVerticalScaleIndex = 0;
            verticalScaleDropdown.SelectedIndex = spectrumVerticalScaleIndex;
            InvalidatePlot();
            timerUpdate1.Enabled = true;
            return 0;
        }

        public int increaseVerticalScale() // SS_Spectrum_YAxis_Increase
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.increaseVerticalScaleDelegate(this.increaseVerticalScale), new object[] { });
            }
            if (scriptStopRequested) return -1;
            timerUpdate1.Enabled = false;
            // The index stops at the last dropdown entry; at the top the call changes nothing and
            // still returns 0. Example: with 5 entries, index 4 stays 4.
            if (spectrumVerticalScaleIndex < this.verticalScaleDropdown.Items.Count - 1)
            {
                spectrumVerticalScaleIndex++;
                this.verticalScaleDropdown.SelectedIndex = spectrumVerticalScaleIndex;
                InvalidatePlot();
            }
            timerUpdate1.Enabled = true;
            return 0;
        }

        public int decreaseVerticalScale() // SS_Spectrum_YAxis_Decrease
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.decreaseVerticalScaleDelegate(this.decreaseVerticalScale), new object[] { });
            }
            if (scriptStopRequested) return -1;
            timerUpdate1.Enabled = false;
            // The index stops at 0; below that the call changes nothing and still returns 0.
            if (spectrumVerticalScaleIndex > 0)
            {
                spectrumVerticalScaleIndex--;
                this.verticalScaleDropdown.SelectedIndex = spectrumVerticalScaleIndex;
                InvalidatePlot();
            }
            timerUpdate1.Enabled = true;
            return 0;
        }

        public int setAxisModeChannel() // SS_Spectrum_AxisMode_Channel
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.setAxisModeChannelDelegate(this.setAxisModeChannel), new object[] { });
            }
            if (scriptStopRequested) return -1;
            // The axis mode is gated on the MultiSpect licence, which fails with -1, the same code
            // as a stop.
            if (!LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect)) return -1;
            XAxisMode = XAxisModeType.Channels;
            return 0;
        }

        public int setAxisModeEnergy() // SS_Spectrum_AxisMode_Energy
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.setAxisModeEnergyDelegate(this.setAxisModeEnergy), new object[] { });
            }
            if (scriptStopRequested) return -1;
            if (!LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect)) return -1;
            // Energy mode is refused with -2 while a neutron graph is active.
            if (ActiveMeasurementGraph is NeutronGraph) return -2; // not for neutron
            XAxisMode = XAxisModeType.Energy;
            return 0;
        }

        public int startStopROIDefinition() // SS_ROI_Define_StartStop
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.startStopROIDefiniationDelegate(this.startStopROIDefinition), new object[] { });
            }
            if (scriptStopRequested) return -1;
            // Each call toggles ROI definition through defineROI, the same step as interactive
            // definition, so calls must come in start and stop pairs.
            if (!(this.ActiveMeasurementGraph is GammaGraph)) return -2; // gamma graph required
            defineROI();
            return 0;
        }

        public int defineROILimits(int ps_StartChannel, int ps_StopChannel) // SS_ROI_Define_Limits
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.defineROILimitsDelegate(this.defineROILimits), new object[] { ps_StartChannel, ps_StopChannel });
            }
            if (scriptStopRequested) return -1;
            GammaGraph gammaGraph = this.ActiveMeasurementGraph as GammaGraph; // gamma graph required
            if (gammaGraph == null || gammaGraph.Spectrum == null) return -2;
            // Channels 0 through eventCounts.Length-1 are valid; with 1024 entries, 1023 is
            // accepted and 1024 returns -2.
            int channels = gammaGraph.Spectrum.eventCounts.Length;

            if (ps_StartChannel < 0 || ps_StartChannel >= channels) return -2;
            if (ps_StopChannel < 0 || ps_StopChannel >= channels) return -2;

            // set roi bounds
            int tempChannel = MainCursorIndex;
            // Clearing IsDefiningROI makes the first defineROI begin a new region at the start
            // channel and the second close it at the stop channel, as two cursor clicks would. The
            // user's cursor position is saved beforehand and restored afterwards. There is no
            // check here that start is below stop.
            IsDefiningROI = false;
            MainCursorIndex = ps_StartChannel;
            defineROI();
            MainCursorIndex = ps_StopChannel;
            defineROI();
            MainCursorIndex = tempChannel;
            return 0;
        }

        public int clearROIDefinition(int ps_Channel) // SS_ROI_Clear
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.clearROIDefinitionDelegate(this.clearROIDefinition), new object[] { ps_Channel });
            }
            if (scriptStopRequested) return -1;
            GammaGraph gammaGraph = this.ActiveMeasurementGraph as GammaGraph; // gamma graph required
            if (gammaGraph == null || gammaGraph.Spectrum == null) return -2;
            int channels = gammaGraph.Spectrum.eventCounts.Length;

            // The channel must lie inside the active gamma spectrum, and clearROI then removes the
            // region that covers it.
            if (ps_Channel < 0 || ps_Channel >= channels) return -2;

            // clear roi at passed channel
            clearROI(ps_Channel);
            return 0;
        }

        public int clearAllROIDefinitions() // SS_ROI_Clear_All
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.clearAllROIDefinitionsDelegate(this.clearAllROIDefinitions), new object[] { });
            }
            if (scriptStopRequested) return -1;
            // Clears every region, with no check on the type of the active graph.
            this.clearAllROI();
            return 0;
        }

        public int enableROIDisplay() // SS_ROI_Enable_Display
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.enabledROIDisplayDelegate(this.enableROIDisplay), new object[] { });
            }
            if (scriptStopRequested) return -1;
            // This overload takes no flag and leaves the display behaviour to enableROI.
            this.enableROI();
            return 0;
        }

        public int enableROIDisplay(bool ps_Enable) // SS_ROI_Enable_Display
        {
            if (this.InvokeRequired)
            {
                return (int)this.InvokeScriptMethod(new USBSpectrometer.enableROIDisplayDelegate(this.enableROIDisplay), new object[] { ps_Enable });
            }
            if (scriptStopRequested) return -1;
            // Passes the flag to enableROI, so a script can turn region display on or off.
            enableROI(ps_Enable);
            return 0;
        }

        public int getROIData(int ps_Channel, ref double[] ps_Data) // SS_ROI_Get_Data
        {
            if (this.InvokeRequired)
            {
                // The array reference is passed along and the GUI-thread call writes into that
                // same array, so the caller sees the values without any copy-back.
                return (int)this.InvokeScriptMethod(new USBSpectrometer.getROIDataDelegate(this.getROIData), new object[] { ps_Channel, ps_Data });
            }
            if (scriptStopRequested) return -1;
            GammaGraph gammaGraph = this.ActiveMeasurementGraph as GammaGraph; // gamma graph required
            if (gammaGraph == null) return -2;

            // The channel is checked against the ROI mask length, and -3 is returned when it lies
            // outside every region.
            int channels = gammaGraph.MaskROI.Length;
            if (ps_Channel < 0 || ps_Channel > channels - 1) return -2;

            if (!gammaGraph.MaskROI[ps_Channel]) return -3;

            // The array length chooses how many values are filled, in this order: left limit,
            // right limit, gross counts, net counts, centroid, FWHM, maximum, and the channel of
            // the maximum. Fewer than 2 slots returns -4. Example: an array of 5 receives the
            // limits, both counts and the centroid, then 0 is returned.
            int count = ps_Data.GetLength(0);
            if (count < 2) return -4;

            int left, right;
            gammaGraph.MaskROI.GetROILimits(ps_Channel, out left, out right);
            ps_Data[0] = left;
            ps_Data[1] = right;

            if (count < 3) return 0;

            long roiCounts = gammaGraph.Spectrum.spectrumCounts(left, right);
            ps_Data[2] = roiCounts;

            if (count < 4) return 0;

            long roiNetCounts = gammaGraph.Spectrum.spectrumNetCounts(left, right);
            ps_Data[3] = roiNetCounts;

            if (count < 5) return 0;

            double roiCentroid = gammaGraph.Spectrum.spectrumCentroid(left, right);
            // A centroid below 0.01 is replaced by the region's midpoint. Example: limits 100 and
            // 120 give 110.
            if (roiCentroid < 0.01) roiCentroid = (left + right) / 2.0;
            ps_Data[4] = roiCentroid;

            if (count < 6) return 0;

            double roiFWHM = gammaGraph.Spectrum.spectrumFWHM(left, right);
            ps_Data[5] = roiFWHM;

            if (count < 7) return 0;

            long roiMax = gammaGraph.Spectrum.spectrumMax(left, right);
            ps_Data[6] = roiMax;

            if (count < 8) return 0;

            int roiMaxLocation = gammaGraph.Spectrum.spectrumMaxLocation(left, right);
            ps_Data[7] = roiMaxLocation;

            return 0;
        }

        //---------------------------------------
        // Hardware commands
        //---------------------------------------

        private bool SendControlCommand(ConfigurationID id, byte val)
        {
            // Sends a single byte setting to the device of the active spectrum. It returns false
            // when no device is active, and otherwise the device's own success flag.
            Detector det = this.ActiveSpectrumDevice;
            if (det == null) return false;
            return det.Device.SetConfigurationSettingUInt8(id, val);
        }

        private bool SendControlCommand(ConfigurationID id, ushort val)
        {
            // The 16-bit variant of the same path, picked by overload resolution when the value is
            // a ushort.
            Detector det = this.ActiveSpectrumDevice;
            if (det == null) return false;
            return det.Device.SetConfigurationSettingUInt16(id, val);
        }
    }
}
