/*
 * Handles mouse input on the spectrum plot, loads dropped gamma or neutron files, refreshes the
 * axis, time, count-rate and cursor labels, and attaches or detaches detectors. Mouse handling is
 * spread over three events: MouseDown sets mainCursorDrag or fullViewDrag, MouseMove acts on
 * whichever flag is set, and MouseUp clears both. Hover state in _hoverPeak and
 * _hoverPeakHitTestResult is refreshed by MouseMove and read by MouseDown. Label and status text
 * go through writeToLabelText and writeToStatusBar, which re-invoke themselves on the UI thread
 * when called from another thread. When the MultiSpect feature is licensed each detector gets its
 * own graph; otherwise one graph per detector type is kept through the KSpect*Detector properties.
 */
namespace USBSpect
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Drawing.Drawing2D;
	using System.Data;
	using System.IO.Ports;
	using System.Windows.Forms;
	using System.Linq;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using C1.Win.C1Chart;
	using C1.Win.C1FlexGrid;
	using C1.Win.C1Ribbon;
	using C1.Win.C1FlexGrid.Util;
	using C1.C1Report;	
	using System.Collections.Generic;

    public partial class USBSpectrometer : C1RibbonForm, ScriptInterfaces.IScriptHost
    {

        /// <summary>
        /// Left press is handled in priority order: a jump in the full-scale overview window, a
        /// grab of the main cursor, a grab of a hovered peak, and otherwise a move of the cursor to
        /// the clicked channel. Right press only chooses which context menu the plot shows.
        /// </summary>
        private void spectrumPlot1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Any open peak-label edit is ended before the click is handled.
            if (spectrumPlot1.IsEditingPeakText)
            {
                spectrumPlot1.EndEditPeakText();
            }

            if (e.Button == MouseButtons.Left)
            {
                int xpix;
                bool bDataCursorDrag = false;

                // A click inside the full-scale window returns the matching channel in xpix. The
                // cursor jumps there and the view is centred on it. fullViewDrag lets MouseMove
                // keep tracking until MouseUp, and the return skips every later case.
                if (this.spectrumPlot1.InsideFullScaleWindow(e.Location, out xpix))
                {
                    this.MainCursorIndex = xpix;
                    mainCursorDrag = false;
                    putCursorCenterScreen();
                    fullViewDrag = true;
                    return;
                }
                
                #region data cursor dragging
                // A press within 3 pixels of the drawn cursor grabs it. With the cursor at pixel
                // 200, presses at 198 to 202 qualify, since |e.X - 200| must be below 3.
                if (Math.Abs(e.X - spectrumPlot1.XToPix(mainCursor.X)) < 3)
                {
                    // The highlight colour follows the mode, so the LLD cursor keeps its own
                    // colour set. MouseUp restores the matching normal colour.
                    if (cursorLLDMode)
                        mainCursor.CursorColor = COLOR_LLDCURSORHIGHLIGHT;
                    else
                        mainCursor.CursorColor = COLOR_CURSORHIGHLIGHT;

                    RefreshMainCursor();
                    mainCursorDrag = true;
                    bDataCursorDrag = true;
                }
                #endregion
                #region peak selection and drag
                // A peak can only be grabbed when MouseMove has stored a hovered peak. The hit
                // test is repeated at the press point, and only a name-text or shape hit starts a
                // drag. Setting bDataCursorDrag stops the cursor from jumping to the clicked
                // channel below.
                if (!bDataCursorDrag && e.Button == MouseButtons.Left && IsPeakAnalysisEnabled && _hoverPeak != null)
                {
                    PeakInfo peakInfo;
                    SpectrumPlot.HitTestResult hitTestResult = HitTestPeaks(e.Location, out peakInfo);

                    if (hitTestResult == SpectrumPlot.HitTestResult.PeakNameText || hitTestResult == SpectrumPlot.HitTestResult.PeakShape)
                    {
                        _activePeak = peakInfo; //Begin drag
                        bDataCursorDrag = true;
                    }
                }
                #endregion
                #region main data view 
                // Nothing was grabbed, so the cursor moves to the clicked channel and no drag
                // starts. When specialKeysDown[0] is set, defineROI is also called after the move.
                if (bDataCursorDrag  == false)
                {
                    MainCursorIndex = this.spectrumPlot1.PixToX(e.X);
                    mainCursorDrag = false;

                    if (specialKeysDown[0])
                    {
                        defineROI();
                    }
                }
                // Runs for every left press not taken by the overview window, so a grabbed or
                // moved cursor stays in view.
                this.putCursorOnScreen();

                #endregion
            }

            else if (e.Button == MouseButtons.Right)
            {
                // The plot's default menu is used unless the press hits a peak of a gamma graph.
                // In that case the peak menu is used and _activePeak is set to the hit peak.
                ContextMenuStrip cms = this.contextMenuSpectrumPlot1;
                PeakInfo peakInfo;

                //Determine if the mouse is over a peak so we know to show the peak context menu
                if (IsPeakAnalysisEnabled && ActiveMeasurementGraph is GammaGraph && HitTestPeaks(e.Location, out peakInfo) != SpectrumPlot.HitTestResult.NoHit)
                {
                    cms = contextMenuStripPeak;
                    _activePeak = peakInfo;
                }
                // The menu is reassigned on every right press, so a peak menu from an earlier
                // press does not stay in place.
                this.spectrumPlot1.ContextMenuStrip = cms;
            }
        }

        /// <summary>
        /// Works in one of three modes: cursor drag, overview-window drag, or hover with no button
        /// held. During either drag hitTestResult stays NoHit. If the last hover result was a hit,
        /// the check at the end therefore clears _hoverPeak.
        /// </summary>
        private void spectrumPlot1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            PeakInfo peakInfo = null;
            SpectrumPlot.HitTestResult hitTestResult = SpectrumPlot.HitTestResult.NoHit; //Used for optimisation - only show the mouse cursor if the hittestresult has changed

            // While dragging, the cursor follows the channel under the pointer and the view
            // follows the cursor.
            if (mainCursorDrag)
            {
                this.MainCursorIndex = this.spectrumPlot1.PixToX(e.X);
                RefreshMainCursor(true);
                this.putCursorOnScreen();
            }
            else if (fullViewDrag)
            {
                int xpix;
                // Only positions inside the overview window move the view; outside it the last
                // position is kept.
                if (this.spectrumPlot1.InsideFullScaleWindow(e.Location, out xpix))
                {
                    this.MainCursorIndex = xpix;
                    putCursorCenterScreen();
                }
            }
            else if (e.Button == MouseButtons.None)
            {
                bool updated = false;

                // In LLD mode, hovering within 3 pixels of the cursor shows a split pointer to
                // signal that it can be dragged. Setting updated skips the peak hit test and keeps
                // that pointer.
                if (cursorLLDMode)
                {
                    if (Math.Abs(e.X - spectrumPlot1.XToPix(mainCursor.X)) < 3)
                    {    
                        this.spectrumPlot1.Cursor = Cursors.VSplit;
                        updated = true;
                    }
                }

                //Peak display
                if (!updated && IsPeakAnalysisEnabled && ActiveMeasurementGraph is GammaGraph)
                {
                    // The hovered peak becomes the trace's selected peak. When nothing is hit
                    // peakInfo is null, which clears the selection.
                    hitTestResult = HitTestPeaks(e.Location, out peakInfo);
                    (ActiveMeasurementGraph as GammaGraph).Trace.Peaks.Selected = peakInfo;
                }

                if (updated == false)
                {
                    //Restore cursor to default if nothing changes
                    this.spectrumPlot1.Cursor = this.spectrumPlot1.DefaultMouseCursor;
                }
            }

            // Hover state and the mouse pointer are updated only when the kind of hit changes.
            // Moving from one peak shape straight onto another keeps the earlier _hoverPeak, which
            // is why MouseDown runs its own hit test before using a peak.
            if (IsPeakAnalysisEnabled && this._hoverPeakHitTestResult != hitTestResult)
            {
                _hoverPeak = peakInfo;
                _hoverPeakHitTestResult = hitTestResult;
                this.spectrumPlot1.ResetMouseCursor();
            }
        }

        /// <summary>
        /// Returns NoHit with a null peak when the active graph is not a gamma graph. Otherwise it
        /// passes the gamma trace to the plot's PeakHitTest, which fills in the result through its
        /// out parameter.
        /// </summary>
        SpectrumPlot.HitTestResult HitTestPeaks(System.Drawing.Point mouseLocation, out PeakInfo peakInfo)
        {
            SpectrumPlot.HitTestResult result = SpectrumPlot.HitTestResult.NoHit;
            peakInfo = null;

            if ((this.ActiveMeasurementGraph as GammaGraph) != null)
            {
                peakInfo = spectrumPlot1.PeakHitTest((this.ActiveMeasurementGraph as GammaGraph).Trace, mouseLocation, out result);
            }

            return result;
        }

        /// <summary>
        /// The release pixel sets the final cursor channel, and the normal colour for the current
        /// mode replaces the highlight set in MouseDown. Only then is the drag flag cleared.
        /// </summary>
        private void spectrumPlot1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (mainCursorDrag)
            {
                this.MainCursorIndex = this.spectrumPlot1.PixToX(e.X);
                if (cursorLLDMode)
                    mainCursor.CursorColor = COLOR_LLDCURSORNORMAL;
                else
                    mainCursor.CursorColor = COLOR_CURSORNORMAL;

                RefreshMainCursor(true);
                mainCursorDrag = false;
                this.putCursorOnScreen();
            }
            // Clearing fullViewDrag stops MouseMove from following the pointer in the overview
            // window.
            if (this.fullViewDrag)
            {
                fullViewDrag = false;
            }
        }

        /// <summary>
        /// Leaving the plot clears the selected peak so no highlight stays behind. _hoverPeak
        /// itself is left unchanged here.
        /// </summary>
        private void spectrumPlot1_MouseLeave(object sender, System.EventArgs e)
        {
            if (IsPeakAnalysisEnabled && ActiveMeasurementGraph is GammaGraph)
            {
                (ActiveMeasurementGraph as GammaGraph).Trace.Peaks.Selected = null;
            }
        }

        /// <summary>
        /// Each wheel event zooms one step, whatever its size: a delta of 120 or 240 both give one
        /// zoom-in, and any negative delta gives one zoom-out.
        /// </summary>
        private void spectrumPlot1_MouseWheelEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta == 0) return;
            if (e.Delta > 0)
            {
                graphZoomIn();
            }
            else
            {
                graphZoomOut();
            }
        }

        /// <summary>
        /// Only the first dropped file is used. Drops are ignored while an acquisition runs, and
        /// refused with a message once the spectra limit is reached. A gamma file becomes a new
        /// gamma graph and a neutron file a new neutron graph. Either one is made active, marked
        /// unsaved, and shown with the axis and cursor reset. A load result other than Success does
        /// nothing.
        /// </summary>
        private void USBSpectrometer_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

            if (AcquisitionActive())
                return;

            if (SpectraLimitReached)
            {
                DisplaySpectraLimitReachedMessage();
                return;
            }

            try
            {
                // LLD cursor mode is left before the loaded spectrum replaces the active one.
                if (this.cursorLLDMode)
                    this.setCursorLLDMode(false);

                string fileName = files[0];

                if (FileHelper.IsGammaFile(fileName))
                {
                    FileLoadResult result;
                    Spectrum spec = FileHelper.LoadGammaFile(fileName, out result);

                    if (result == FileLoadResult.Success)
                    {
                        //Check if the GUI is in 'single spectrum' mode
                        spec.RebinData = LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect);

                        GammaGraph gammaGraph = AddGammaSpectrum(spec.Name, spec);


                        changeActiveSpectrum(gammaGraph);

                        // The loaded copy is flagged unsaved after it is added to the display.
                        spec.saved = false;
                        this.writeToStatusBar("Spectrum loaded from: " + files[0], ACTION_STATUSBARMESSAGE_INFO);
                        updateSpectrumObjectsAndDisplay();
                    }
                }
                else if (FileHelper.IsNeutronFile(fileName))
                {
                    FileLoadResult result;
                    NeutronMeasurement measurement = FileHelper.LoadNeutronFile(fileName, out result);

                    if (result == FileLoadResult.Success)
                    {
                        // Neutron graphs are added with a null second argument, unlike gamma
                        // graphs, which take the spectrum object directly.
                        NeutronGraph neutronGraph = AddNeutronSpectrum(measurement.Name, null, measurement);

                        changeActiveSpectrum(neutronGraph);

                        measurement.Saved = false;
                        this.writeToStatusBar("Measurement loaded from: " + files[0], ACTION_STATUSBARMESSAGE_INFO);
                        updateSpectrumObjectsAndDisplay();
                    }
                }
                else
                {
                    MessageBox.Show(this, "Incompatable file. The file could not be loaded", "Unknown file type", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }

            }
            catch
            {
                //Ignore dragdrop exceptions - the debugger normally interrupts them and is unhelpful
            }
        }

        
        /// <summary>
        /// Only file drops get the Link effect. Any other data gets None, and Windows Forms then
        /// raises no DragDrop for it.
        /// </summary>
        private void USBSpectrometer_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;
        }

        private void USBSpectrometer_DragLeave(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// A resize forces a full repaint of the plot.
        /// </summary>
        private void spectrumPlot1_SizeChanged(object sender, System.EventArgs e)
        {
            this.spectrumPlot1.Refresh();
        }

        /// <summary>
        /// Maps the scrollbar position linearly onto the first visible channel while keeping the
        /// visible width. Example: with scrollbar 0..1023, channel limits 0..2047, width 256 and
        /// NewValue 512, newMin = 512 * 2048 / 1024 = 1024. The upper clamp is 2047 - 256 + 1 =
        /// 1792, so the view becomes 1024..1279.
        /// </summary>
        private void spectrumPlot1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                int range = spectrumPlot1.XAxis.Range;

                // set the new minimum
                int newMin = (int)((double)(e.NewValue - spectrumPlot1.hScrollBarSpectrumPlot.Minimum)
                    * (double)(spectrumPlot1.XAxis.MaxLimit - spectrumPlot1.XAxis.MinLimit + 1)
                    / ((double)(spectrumPlot1.hScrollBarSpectrumPlot.Maximum - spectrumPlot1.hScrollBarSpectrumPlot.Minimum + 1)));

                // The two clamps keep the whole window inside the channel limits; at the upper
                // clamp the last visible channel is exactly MaxLimit.
                if (newMin < spectrumPlot1.XAxis.MinLimit)
                    newMin = spectrumPlot1.XAxis.MinLimit;
                if (newMin > spectrumPlot1.XAxis.MaxLimit - range + 1)
                    newMin = spectrumPlot1.XAxis.MaxLimit - range + 1;

                spectrumPlot1.SetXAxisRange(newMin, newMin + range - 1);

                // The cursor is pulled to the nearest edge of the new view so it never points off
                // screen after scrolling.
                if (this.MainCursorIndex < spectrumPlot1.XAxis.Min)
                    this.MainCursorIndex = spectrumPlot1.XAxis.Min;
                else if (this.MainCursorIndex > spectrumPlot1.XAxis.Max)
                    this.MainCursorIndex = spectrumPlot1.XAxis.Max;

                this.InvalidatePlot();
                spectrumPlot1.Refresh();
            }
        }

        /// <summary>
        /// A NumericUpDown left with empty text is set to 0, and its text is rewritten from Value
        /// so the box shows "0" instead of staying blank.
        /// </summary>
        private void numericUpDown_Leave(object sender, System.EventArgs e)
        {
            if (sender is NumericUpDown && ((NumericUpDown)sender).Text == "")
            {
                ((NumericUpDown)sender).Value = 0;
                ((NumericUpDown)sender).Text = ((NumericUpDown)sender).Value.ToString();
            }
        }

        /// <summary>
        /// Focus is placed once the form is first shown.
        /// </summary>
        private void USBSpectrometer_Shown(object sender, System.EventArgs e)
        {
            defaultFocus();
        }

        /// <summary>
        /// A close by the user is cancelled and handed to shutdown. Closes for any other reason,
        /// such as Windows shutdown or Application.Exit, go ahead directly.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.shutdown();
            }
        }

        /// <summary>
        /// With showWhenEnabled true, a disabled control stays visible alongside its label.
        /// </summary>
        private void controlTextBoxEnable(Control cont, Label contLabel, bool enable)
        {
            controlTextBoxEnable(cont, contLabel, enable, true);
        }

        /// <summary>
        /// Enabling hides the label and shows and enables the control. Disabling copies the
        /// control's text into the label in the info colour and shows the label. The control is
        /// then disabled and stays visible only when showWhenEnabled is true.
        /// </summary>
        private void controlTextBoxEnable(Control cont, Label contLabel, bool enable, bool showWhenEnabled)
        {
            if (enable)
            {
                contLabel.Visible = false;
                cont.Enabled = true;
                cont.Visible = true;
            }
            else
            {
                contLabel.Text = cont.Text;
                contLabel.ForeColor = COLOR_INFOTEXT;
                cont.Enabled = false;
                cont.Visible = showWhenEnabled;
                contLabel.Visible = true;
                contLabel.Enabled = true;
            }
        }

        /// <summary>
        /// The maximum is right-aligned in a 10-character field, so 1500 becomes "      1500
        /// counts".
        /// </summary>
        private void updateVertScaleMaximumDisplay(long vmax)
        {
            string str = string.Format("{0,10:F0} counts", vmax);
            writeToLabelText(labelVerticalMaximum, str, ACTION_STATUSBARMESSAGE_INFO);
            labelVerticalMaximum.Refresh();
        }

        /// <summary>
        /// The channel range, low and high labels are always written. Without MultiSpect, the keV
        /// labels get values only for a gamma spectrum with a valid calibration. With MultiSpect
        /// they get values only in Energy mode, showing 0 when there is no calibration. In every
        /// other case they show dashes. Which low/high pair is visible depends only on XAxisMode;
        /// the range labels' visibility is not touched.
        /// </summary>
        private void updateHorzScaleDataDisplay()
        {
            bool bSingleSpect = !LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect);
            
            string str;
            str = string.Format("{0,5:F0} chs", spectrumPlot1.XRange);
            writeToLabelText(labelHorizontalRangeCh, str, ACTION_STATUSBARMESSAGE_INFO);
            str = string.Format("{0:F0} chs", spectrumPlot1.XAxis.Min);
            writeToLabelText(labelHorizontalLowCh, str, ACTION_STATUSBARMESSAGE_INFO);
            str = string.Format("{0,5:F0} chs", spectrumPlot1.XAxis.Max);
            writeToLabelText(labelHorizontalHighCh, str, ACTION_STATUSBARMESSAGE_INFO);

            //Single Spect edition - display keV values as well as ch to keep UI familiar when upgrading
            if (bSingleSpect)
            {
                Spectrum displayedSpectrum = null;

                if (ActiveMeasurementGraph is GammaGraph)
                {
                    displayedSpectrum = (ActiveMeasurementGraph as GammaGraph).Spectrum;
                }

                if (displayedSpectrum != null && displayedSpectrum.CalibrationValid)
                {
                    // This branch converts Range - 1 channels, while the MultiSpect branch
                    // converts the full Range. With a width of 1024 channels, this branch spans
                    // channels 0 to 1023 and the other spans 0 to 1024.
                    double range = this.DisplayedEnergyCalibration.ChannelRangeToEnergy(0.0, (double)(spectrumPlot1.XAxis.Range - 1));
                    // Low and high go through convertChToKeV here; the MultiSpect branch calls the
                    // calibration's ToEnergy directly.
                    double low = this.convertChToKeV((double)spectrumPlot1.XAxis.Min);
                    double high = this.convertChToKeV((double)spectrumPlot1.XAxis.Max);

                    str = String.Format("{0,9:F2} keV", range); 
                    writeToLabelText(labelHorizontalRangeKeV, str, ACTION_STATUSBARMESSAGE_INFO);

                    str = String.Format("{0:F2} keV", low);
                    writeToLabelText(labelHorizontalLowKeV, str, ACTION_STATUSBARMESSAGE_INFO);

                    str = String.Format("{0,9:F2} keV", high);
                    writeToLabelText(labelHorizontalHighKeV, str, ACTION_STATUSBARMESSAGE_INFO);
                }
                else
                {
                    writeToLabelText(labelHorizontalRangeKeV, "----- keV", ACTION_STATUSBARMESSAGE_INFO);                    
                    writeToLabelText(labelHorizontalLowKeV, "----- keV", ACTION_STATUSBARMESSAGE_INFO);                    
                    writeToLabelText(labelHorizontalHighKeV, "----- keV", ACTION_STATUSBARMESSAGE_INFO);                    
                }

            }
            else
            {
                if (XAxisMode == XAxisModeType.Energy)
                {
                    // A null calibration gives 0.00 keV in all three labels rather than dashes.
                    double range = this.DisplayedEnergyCalibration == null ? 0 : this.DisplayedEnergyCalibration.ChannelRangeToEnergy(0.0, (double)(spectrumPlot1.XAxis.Range));
                    double low = this.DisplayedEnergyCalibration == null ? 0 : this.DisplayedEnergyCalibration.ToEnergy((double)spectrumPlot1.XAxis.Min);
                    double high = this.DisplayedEnergyCalibration == null ? 0 : this.DisplayedEnergyCalibration.ToEnergy((double)spectrumPlot1.XAxis.Max);

                    str = String.Format("{0,9:F2} keV", range);
                    writeToLabelText(labelHorizontalRangeKeV, str, ACTION_STATUSBARMESSAGE_INFO);

                    str = String.Format("{0:F2} keV", low);
                    writeToLabelText(labelHorizontalLowKeV, str, ACTION_STATUSBARMESSAGE_INFO);

                    str = String.Format("{0,9:F2} keV", high);
                    writeToLabelText(labelHorizontalHighKeV, str, ACTION_STATUSBARMESSAGE_INFO);
                }
                else
                {
                    writeToLabelText(labelHorizontalRangeKeV, "----- keV", ACTION_STATUSBARMESSAGE_INFO);
                    writeToLabelText(labelHorizontalLowKeV, "----- keV", ACTION_STATUSBARMESSAGE_INFO);
                    writeToLabelText(labelHorizontalHighKeV, "----- keV", ACTION_STATUSBARMESSAGE_INFO);
                }
            }

            // Channel mode shows the channel low/high labels and any other mode shows the keV
            // ones. Both pairs are always written above.
            if (XAxisMode == XAxisModeType.Channels)
            {
                labelHorizontalHighKeV.Visible = false;
                labelHorizontalLowKeV.Visible = false;

                labelHorizontalLowCh.Visible = true;
                labelHorizontalHighCh.Visible = true;
            }
            else
            {
                labelHorizontalHighKeV.Visible = true;
                labelHorizontalLowKeV.Visible = true;

                labelHorizontalLowCh.Visible = false;
                labelHorizontalHighCh.Visible = false;
            }

            // Refresh repaints at once, because writeToLabelText only invalidates the labels.
            labelHorizontalRangeCh.Refresh();
            labelHorizontalLowCh.Refresh();
            labelHorizontalHighCh.Refresh();
            labelHorizontalRangeKeV.Refresh();
            labelHorizontalLowKeV.Refresh();
            labelHorizontalHighKeV.Refresh();
        }

        /// <summary>
        /// Dashes appear only when a time rounds below zero. For example, -0.6 rounds to -1 and
        /// shows dashes, while -0.4 rounds to 0 and is printed as "-0.4 s". Non-negative times are
        /// shown to one decimal in a 10-character field.
        /// </summary>
        private void updateElapsedTimeDisplay(double drealtime, double dlivetime)
        {
            int irealtime = (int)Math.Round(drealtime);
            int ilivetime = (int)Math.Round(dlivetime);
            
            string str;

            if (irealtime < 0)
                str = "--------";
            else
                str = string.Format("{0,10:F1} s", drealtime);

            writeToLabelText(labelRealTime, str, ACTION_STATUSBARMESSAGE_INFO);

            if (ilivetime < 0)
                str = "--------";
            else
                str = string.Format("{0,10:F1} s", dlivetime);

            writeToLabelText(labelLiveTime, str, ACTION_STATUSBARMESSAGE_INFO);
            labelRealTime.Refresh();
            labelLiveTime.Refresh();
        }

        /// <summary>
        /// Dead time is countrate * EventDeadTime * 100 percent. For example, 10000 cps with
        /// EventDeadTime 0.000002 gives "2.0 %". Dashes are shown when there is no active graph or
        /// it has no detector.
        /// </summary>
        private void updateCountRateDisplay(int countrate, int action)
        {
            string str;

            str = string.Format("{0,6:F0} cps", countrate);
            writeToLabelText(labelCountRate, str, action);
            if (ActiveMeasurementGraph == null || ActiveMeasurementGraph.Detector == null)
            {
                str = "--------";
            }
            else
            {
                str = string.Format("{0,4:F1} %", countrate * ActiveMeasurementGraph.EventDeadTime * 100.0);
            }
            writeToLabelText(labelDeadTime, str, action);

            // Rates above the maximum pin the bar at its display maximum, and zero or negative
            // rates empty it. Rates of 1 to 3 show one step so a small rate stays visible. Above
            // that the bar follows the square root of the rate divided by the normalisation, so
            // quadrupling the rate doubles the bar.
            if (countrate > COUNTRATEBAR_COUNTRATE_MAXIMUM)
            {
                countRateBar.Value = COUNTRATEBAR_DISPLAY_MAXIMUM;
            }
            else if (countrate <= 0)
            {
                countRateBar.Value = 0;
            }
            else if (countrate < 4)
            {
                countRateBar.Value = 1;
            }
            else if (countrate > 0)
            {
                countRateBar.Value = (int)Math.Round(Math.Sqrt(countrate) / COUNTRATEBAR_NORMALIZATION);
            }
            else
            {
                countRateBar.Value = 0;
            }
            
            labelCountRate.Refresh();
            labelDeadTime.Refresh();
            countRateBar.Refresh();
        }

        /// <summary>
        /// Writes detector.LLD to the device as the last-measured LLD setting and returns the
        /// device call's result. With no device, or a device whose product ID is 256, nothing is
        /// written and true is returned.
        /// </summary>
        private bool SetDetectorLLD(Detector detector)
        {
            bool result = true;
            if (detector.Device != null)
            {
                if (detector.DeviceProductID != 256)
                {
                    result = detector.Device.SetConfigurationSettingUInt16(Spect.DotNet.ConfigurationID.CFGID_LASTMEASUREDLLD, (UInt16)detector.LLD);
                }
            }

            return result;
        }

        /// <summary>
        /// Reads CFGID_LLD from the device, while SetDetectorLLD writes CFGID_LASTMEASUREDLLD. It
        /// falls back to the cached detector.LLD when there is no device or the read fails.
        /// </summary>
        private int GetDetectorLLD(Detector detector)
        {
            if (detector.Device != null)
            {
                UInt16 lldValue = 0;
                if (detector.Device.GetConfigurationSettingUInt16(Spect.DotNet.ConfigurationID.CFGID_LLD, ref lldValue))
                {
                    return lldValue;
                }
                else
                {
                    return detector.LLD;
                }
            }
            return detector.LLD;
        }

        /// <summary>
        /// In LLD mode the cursor position is the LLD. It is converted to a detector channel,
        /// raised to the device minimum, and stored on the detector, the spectrum and the device,
        /// with the cursor snapped to the stored value. A failed device write shows a message,
        /// restores all three to the previous LLD and ends the drag. With no selected device, LLD
        /// mode is left instead. The cursor panel is updated in every case.
        /// </summary>
        private void updateCursorDataDisplay()
        {
            if (cursorLLDMode)
            {
                if (this.SelectedDeviceInfo != null)
                {
                    int chLLD = GetDetectorChannelFromDisplayChannel(this.MainCursorIndex, SelectedDeviceInfo);
                    int prevLLD = SelectedDeviceInfo.LLD;
                    // Work happens only when the channel changes, so repeated calls at the same
                    // position don't write to the device again.
                    if (chLLD != SelectedDeviceInfo.LLD)
                    {

                        //E2COM-173 
                        if (chLLD < SelectedDeviceInfo.DeviceProperties.minLLD)
                        {
                            // Channels below the device minimum are raised to it. With the cursor
                            // at channel 5 and minLLD 20, the stored LLD and the cursor both
                            // become 20.
                            chLLD = SelectedDeviceInfo.DeviceProperties.minLLD;
                        }

                        // The detector, cursor and spectrum are updated before the device write,
                        // and the failure branch below undoes each of them.
                        SelectedDeviceInfo.LLD = chLLD;
                        this.MainCursorIndex = chLLD;

                        Spectrum spectrum = null;
                        if (ActiveMeasurementGraph is GammaGraph)
                        {
                            spectrum = (ActiveMeasurementGraph as GammaGraph).Spectrum;
                        }

                        if (spectrum != null)
                        {
                            spectrum.DetectorLLD = chLLD;
                        }

                        // The rollback uses prevLLD, captured before any of the three values
                        // changed.
                        if (!this.SetDetectorLLD(SelectedDeviceInfo))
                        {
                            MessageBox.Show("Failed to set LLD on Device. Please check the device is not in use by another program","LLD not set correctly", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            SelectedDeviceInfo.LLD = prevLLD;
                            MainCursorIndex = prevLLD;
                            if (spectrum != null)
                            {
                                spectrum.DetectorLLD = prevLLD;
                            }
                            this.mainCursorDrag = false; //Put the cursor back
                        }
                    }
                }
                else
                {
                    this.setCursorLLDMode(false);
                }
            }

            // Runs in both cursor modes, after any LLD snap has moved the cursor.
            cursorDataPanel.UpdateCursor(this.MainCursorIndex, mainCursorEnergy);
        }

        /// <summary>
        /// Builds the ROI background overlay from the active gamma graph's ROI result. Inside the
        /// ROI each channel gets the background line Bo + ch * BSlope, capped at the measured
        /// counts; outside it each channel gets -1. Example: Bo 50, BSlope 0.5 and channel 100 give
        /// 100, but if that channel holds 80 counts, 80 is used. Without a result the overlay is
        /// hidden and Gaussian fitting is disabled.
        /// </summary>
        private void updateROIDisplay()
        {
            // The ROI analysis is refreshed first, so the result read below matches the current
            // ROI.
            UpdateActiveROIAnalysis();

            GammaGraph gammaGraph = ActiveMeasurementGraph as GammaGraph;
            ROIAnalysisResults roiResult = null;
            if (gammaGraph != null)
            {
                roiResult = gammaGraph.ActiveROIAnalysisResults;
            }

            if (roiResult != null)
            {
                int channelCount = gammaGraph.Spectrum.ChannelCount;
                long[] y = new long[channelCount];
                for (int ch = 0; ch < channelCount; ch++)
                {
                    if (ch >= roiResult.RoiStart && ch <= roiResult.RoiEnd) // only draw within ROI
                    {
                        double backCounts = roiResult.Bo + ch * roiResult.BSlope;
                        if (backCounts < gammaGraph.Counts[ch])
                        {
                            // The cast truncates toward zero, so a background of 99.7 is drawn as
                            // 99.
                            y[ch] = (long)backCounts;
                        }
                        else
                        {
                            y[ch] = gammaGraph.Counts[ch];
                        }
                    }
                    else
                    {
                        y[ch] = -1;
                    }
                }

                // X values are regenerated only when the channel count changes; Y is replaced on
                // every call.
                if (this.rOIAnalysisTrace.X.Length != channelCount)
                {
                    this.rOIAnalysisTrace.InitialiseX(channelCount);
                }

                this.rOIAnalysisTrace.Y = y;
                this.rOIAnalysisTrace.DrawMode = Trace.DrawModeType.Line;
                this.rOIAnalysisTrace.Visible = true;
                this.roiFitGaussianButton.Enabled = true;
            }
            else
            {
                this.rOIAnalysisTrace.Visible = false;
                this.roiFitGaussianButton.Enabled = false;
            }
        }

        /// <summary>
        /// When called from another thread, the method re-invokes itself on the UI thread through
        /// the blocking Invoke. The full text goes to the tooltip and the visible text may be
        /// shortened. Only the ERROR action uses the error colour; INFO and any other value use the
        /// info colour.
        /// </summary>
        public void writeToStatusBar(string text, int action)
        {
            if (this.InvokeRequired)
            {
                writeToStatusBarCallback d = new writeToStatusBarCallback(writeToStatusBar);
                this.Invoke(d, new object[] { text, action });
            }
            else
            {
                // Example: with the status text starting at X = 100, max = 677 / 6 - 10 = 112 - 10
                // = 102 in integer arithmetic. A 150-character message then shows its first 102
                // characters followed by " ...". A negative max is raised to 0 so Substring gets a
                // valid length, and the text becomes just " ...".
                int max = (777 - toolStripStatusText.Bounds.X) / 6 - 10;
                if (max < 0)
                {
                    max = 0;
                }

                toolTip1.SetToolTip(statusStrip1, text);
                if (text.Length > max)
                {
                    text = text.Substring(0, max) + " ...";
                }

                if (action == ACTION_STATUSBARMESSAGE_INFO)
                {
                    this.toolStripStatusText.ForeColor = COLOR_INFOTEXT;
                    this.toolStripStatusText.Text = text;
                }
                else if (action == ACTION_STATUSBARMESSAGE_ERROR)
                {
                    this.toolStripStatusText.ForeColor = COLOR_ERRORTEXT;
                    this.toolStripStatusText.Text = text;
                }
                else
                {
                    this.toolStripStatusText.ForeColor = COLOR_INFOTEXT;
                    this.toolStripStatusText.Text = text;
                }

                toolStripStatusText.Invalidate();
            }
        }

        /// <summary>
        /// Same thread handling as writeToStatusBar. Only ERROR gives the error colour and every
        /// other action gives the info colour. Invalidate only schedules a repaint, which is why
        /// the update methods above call Refresh afterwards.
        /// </summary>
        public void writeToLabelText(Label labelobject, string text, int action)
        {
            if (this.InvokeRequired)
            {
                writeToLabelTextCallback d = new writeToLabelTextCallback(writeToLabelText);
                this.Invoke(d, new object[] { labelobject, text, action });
            }
            else
            {
                if (action == ACTION_STATUSBARMESSAGE_ERROR)
                {
                    labelobject.ForeColor = COLOR_ERRORTEXT;
                    labelobject.Text = text;
                }
                else if (action == ACTION_STATUSBARMESSAGE_INFO)
                {
                    labelobject.ForeColor = COLOR_INFOTEXT;
                    labelobject.Text = text;
                }
                else
                {
                    labelobject.ForeColor = COLOR_INFOTEXT;
                    labelobject.Text = text;
                }
                labelobject.Invalidate();
            }
        }

        private void labelCentroidKeV_Click(object sender, System.EventArgs e)
        {
            UpdateCentroidKeV();
        }

        /// <summary>
        /// Centroid energy entry is enabled only when ROI display is on and the cursor channel is
        /// inside the gamma graph's ROI mask. MaskROI is indexed by MainCursorIndex, so the cursor
        /// must lie within the mask's length.
        /// </summary>
        private void UpdateCentroidKeV()
        {
            if (this.ActiveMeasurementGraph is GammaGraph)
            {
                roiInformationPanel.EnableCentroidEnergyEntry(rOIEnable && (ActiveMeasurementGraph as GammaGraph).MaskROI[MainCursorIndex]);
            }
            else
            {
                roiInformationPanel.EnableCentroidEnergyEntry(false);
            }
        }

        /// <summary>
        /// Leaving the centroid box always turns entry off again.
        /// </summary>
        private void textBoxCentroidKeV_Leave(object sender, System.EventArgs e)
        {
            roiInformationPanel.EnableCentroidEnergyEntry(false);
        }

        /// <summary>
        /// The only effect is to leave LLD cursor mode, when it is on.
        /// </summary>
        private void SetSelectedGammaDevice()
        {
            if (this.cursorLLDMode)
                this.setCursorLLDMode(false);
        }

        /// <summary>
        /// Centres the view on the cursor, keeping the current width. With width 200 and limits
        /// 0..1023, cursor 50 gives -50, which is raised to 0, so the view is 0..199. Cursor 1000
        /// gives 900, which is lowered to 1023 - 200 + 1 = 824, so the view is 824..1023.
        /// </summary>
        public void putCursorCenterScreen()
        {
            int range = spectrumPlot1.XAxis.Range;

            // get new value for xmin
            int new_xmin = this.MainCursorIndex - range / 2;
            if (new_xmin < spectrumPlot1.XAxis.MinLimit)
                new_xmin = spectrumPlot1.XAxis.MinLimit;
            if (new_xmin > spectrumPlot1.XAxis.MaxLimit - range + 1)
                new_xmin = spectrumPlot1.XAxis.MaxLimit - range + 1;

            spectrumPlot1.SetXAxisRange(new_xmin, new_xmin + range - 1);
            // The scrollbar value is set to the first visible channel.
            spectrumPlot1.hScrollBarSpectrumPlot.Value = new_xmin;
        }

        /// <summary>
        /// Does nothing when the cursor is already visible. When the axis is not zoomed the view
        /// cannot move, so the cursor is pulled to the nearest edge; when zoomed, the view is
        /// recentred on the cursor. Both paths end with a repaint and a scrollbar update.
        /// </summary>
        public void putCursorOnScreen()
        {
            if (this.MainCursorIndex >= spectrumPlot1.XAxis.Min && this.MainCursorIndex <= spectrumPlot1.XAxis.Max)
                return;

            if (spectrumPlot1.XUnzoomed)
            {
                if (this.MainCursorIndex < spectrumPlot1.XAxis.Min)
                    this.MainCursorIndex = spectrumPlot1.XAxis.Min;
                else
                    this.MainCursorIndex = spectrumPlot1.XAxis.Max;
            }
            else
            {
                this.putCursorCenterScreen();
            }

            this.InvalidatePlot();
            spectrumPlot1.updateXAxisScrollBar();
            spectrumPlot1.Refresh();
        }

        /// <summary>
        /// Resets the axis to the full channel range 0 to NumberOfChannels - 1 and puts the cursor
        /// at PlotCentre. Only zoom-in is left enabled, matching the fully zoomed-out view.
        /// </summary>
        private void updateSpectrumObjectsAndDisplay()
        {
            spectrumPlot1.SetXAxisRangeAndMaxRange(0, this.NumberOfChannels - 1);
            this.MainCursorIndex = PlotCentre;
            this.InvalidatePlot();
            this.zoomResetButton.Enabled = false;
            this.zoomOutButton.Enabled = false;
            this.zoomInButton.Enabled = true;
        }

        /// <summary>
        /// The single gamma detector used when MultiSpect is not licensed. The getter reads it from
        /// m_kspectGammaGraph and returns null when there is no graph. The setter manages the
        /// graph's lifetime and keeps the active-gamma dropdown in step with the choice.
        /// </summary>
        Detector KSpectGammaDetector
        {
            get
            {
                if (m_kspectGammaGraph == null)
                    return null;

                return m_kspectGammaGraph.Detector;
            }
            set
            {
                // The reference comparison also makes a null-to-null assignment a no-op.
                if (object.ReferenceEquals(this.KSpectGammaDetector, value))
                {
                    //No change
                    return;
                }

                // The old detector is disabled before any new one is enabled.
                if (this.KSpectGammaDetector != null)
                    this.EnableDevice(KSpectGammaDetector, false);

                if (value != null)
                {
                    //Not the best way to add graph
                    if (m_kspectGammaGraph == null)
                    {
                        // The first detector assigned creates the graph and makes it active. Later
                        // detectors reuse the same graph.
                        m_kspectGammaGraph = this.AddGammaSpectrum(value.DisplayName, value, SpectrumType.Realtime, null);
                        changeActiveSpectrum(m_kspectGammaGraph);
                    }
                    else
                    {
                        // A save is offered only when the graph has unsaved changes. A failed save
                        // only shows a message, and the swap below still proceeds and clears the
                        // graph.
                        if (m_kspectGammaGraph.RequiresSave && MessageBox.Show(string.Format("The measurement '{0}' has changed. Would you like to save your changes?", m_kspectGammaGraph.Name), "Save Changes?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                        {
                            try
                            {
                                m_kspectGammaGraph.SaveSpectrumToDB(false, this._gammaArray, this._neutronArray);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(string.Format("An unexpected error occured while saving to the database - {0}", ex.Message));
                            }
                        }
                        m_kspectGammaGraph.Detector = value;
                        this.clearSpectrum(m_kspectGammaGraph, true);
                    }

                    // Energy and resolution calibrations are copied from the new detector on every
                    // assignment, whether the graph is new or reused.
                    m_kspectGammaGraph.Spectrum.energyCalib = value.EnergyCalibration;
                    m_kspectGammaGraph.Spectrum.ResolutionCalibration = value.ResolutionCalibration;
                    this.EnableDevice(value, true);

                    this.UpdateDeviceDisplayNames();

                    m_kspectGammaGraph.Name = value.DisplayName;

                    this.SetSelectedGammaDevice();
                }
                else
                {
                    if (m_kspectGammaGraph != null)
                    {
                        // The field is cleared before CloseGammaSpectrum runs, so the getter
                        // already returns null during the close.
                        GammaGraph spectrum = m_kspectGammaGraph;
                        spectrum.Detector = null;
                        m_kspectGammaGraph = null;
                        this.CloseGammaSpectrum(spectrum, true);
                    }
                }

                if (value == null)
                {
                    activeGammaDropdown.SelectedItem = null;
                    activeGammaDropdown.Text = "No attached devices";
                }
                else
                {
                    // The dropdown button whose Tag is the detector is selected. If no button
                    // matches, the selection is left as it was.
                    foreach (RibbonButton button in activeGammaDropdown.Items)
                    {
                        if (object.ReferenceEquals(button.Tag, value))
                        {
                            activeGammaDropdown.SelectedItem = button;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the device from its detector and drops the detector's completion-callback
        /// entry. With MultiSpect, it removes the detector's rate monitors, offers to save an
        /// unsaved gamma or neutron graph, clears the active graph if it was this one, and removes
        /// the graph. Without MultiSpect, each per-type slot is refilled from the remaining
        /// detectors. Nothing happens when DeviceMgr knows no detector for the device.
        /// </summary>
        private void RemoveDevice(Spect.DotNet.DeviceSpectrum device)
        {
            Detector detector = DeviceMgr.Instance.GetDetector(device);

            if (detector != null)
            {
                detector.Device = null;

                if (this._detectorCompleteCallbackComplete.ContainsKey(detector))
                {
                    this._detectorCompleteCallbackComplete.Remove(detector);
                }
                
                if (LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect))
                {
                    _rateMonitorMgr.RemoveMonitors(detector);

                    IMeasurementGraph graph = this.GetDeviceGraph(detector);

                    if (graph != null)
                    {
                        if (graph is GammaGraph)
                        {
                            GammaGraph gammaSpectrum = graph as GammaGraph;
                            // Answering Yes saves the gamma graph to the database before it is
                            // removed; any other answer discards its unsaved data.
                            if (gammaSpectrum.RequiresSave && PSpectDialog.ShowMessage(this, string.Format("\"{0}\" has unsaved data. Save measurement?", gammaSpectrum.Name), "Possible data loss", Point.Empty, false) == DialogResult.Yes)
                            {
                                gammaSpectrum.SaveSpectrumToDB(false, GammaArray, NeutronArray);
                            }
                        }
                        else if (graph is NeutronGraph)
                        {
                            NeutronGraph neutronSpectrum = graph as NeutronGraph;
                            if (!neutronSpectrum.Measurement.Saved && PSpectDialog.ShowMessage(this, string.Format("\"{0}\" has unsaved data. Save measurement?", neutronSpectrum.Name), "Possible data loss", Point.Empty, false) == DialogResult.Yes)
                            {
                                neutronSpectrum.Measurement.SaveToDB(false);
                            }
                        }
                        else if (graph is DoseGraph)
                        {
                        }
                    }


                    // The graph is compared by reference with ActiveSpectrumDevice, so the active
                    // spectrum is cleared before its graph is removed.
                    if (graph == ActiveSpectrumDevice)
                    {
                        this.setActiveSpectrum(null);
                    }

                    this.RemoveSpectrum(detector);
                }
                else
                {
                    RemoveDeviceFromActiveList(detector);

                    // Each flag means the slot needs a new detector: either it is empty, or it
                    // holds the detector being removed.
                    bool kspectGammaDeviceNull = this.KSpectGammaDetector == null;
                    bool kspectNeutronDeviceNull = this.KSpectNeutronDetector == null;
                    bool kspectDoseDeviceNull = this.KSpectDoseDetector == null;

                    if (this.m_kspectGammaGraph != null && object.ReferenceEquals(detector, this.KSpectGammaDetector))
                        kspectGammaDeviceNull = true;

                    if (this.m_kspectNeutronGraph != null && object.ReferenceEquals(detector, this.KSpectNeutronDetector))
                        kspectNeutronDeviceNull = true;

                    if (this.m_kspectDoseGraph != null && object.ReferenceEquals(detector, this.KSpectDoseDetector))
                        kspectDoseDeviceNull = true;

                    Detector kspectGammaDevice = null;
                    Detector kspectNeutronDevice = null;
                    Detector kspectDoseDevice = null;

                    // Picks the first detector of each type in DeviceMgr's order. The loop stops
                    // once all three types are found.
                    foreach (Detector d in DeviceMgr.Instance.DetectorsWithDevice)
                    {
                        if (d.DeviceType.DetectorType == Spect.DotNet.DetectorType.Gamma && kspectGammaDevice == null)
                            kspectGammaDevice = d;

                        if (d.DeviceType.DetectorType == Spect.DotNet.DetectorType.Neutron && kspectNeutronDevice == null)
                            kspectNeutronDevice = d;

                        if (d.DeviceType.DetectorType == Spect.DotNet.DetectorType.Dose && kspectDoseDevice == null)
                            kspectDoseDevice = d;

                        if (kspectGammaDevice != null && kspectNeutronDevice != null && kspectDoseDevice != null)
                            break;
                    }

                    // A type with no remaining detector has its slot cleared, which also closes
                    // its graph through the setter. Otherwise the slot is refilled only when
                    // flagged. Removing the current gamma detector while another is attached
                    // switches to that one; removing a different gamma detector leaves the slot
                    // unchanged.
                    if (kspectGammaDevice == null)
                        this.KSpectGammaDetector = null;
                    else if (kspectGammaDeviceNull)
                        this.KSpectGammaDetector = kspectGammaDevice;

                    if (kspectNeutronDevice == null)
                        this.KSpectNeutronDetector = null;
                    else if (kspectNeutronDeviceNull)
                        this.KSpectNeutronDetector = kspectNeutronDevice;

                    if (kspectDoseDevice == null)
                        this.KSpectDoseDetector = null;
                    else if (kspectDoseDeviceNull)
                        this.KSpectDoseDetector = kspectDoseDevice;
                }
                // Button and menu states are refreshed after either path.
                this.UpdateButtonAndMenuStates();
            }
        }

        /// <summary>
        /// With MultiSpect, every detector gets its own graph. The detector is enabled only when no
        /// acquisition is running; otherwise its thumbnail's enable control is disabled. The new
        /// graph becomes active only when none is active yet. Without MultiSpect, the detector
        /// joins the active list and fills its type's slot only if that slot has no graph yet.
        /// </summary>
        private void AddDevice(Detector detector)
        {
            if (LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.MultiSpect))
            {
                IMeasurementGraph graph = this.AddSpectrum(detector);

                bool enabled = false;

                if (!this.AcquisitionActive())
                    enabled = true;
                else
                    this.GetThumbnail(graph).DetectorEnableEnabled = false;

                this.EnableDevice(detector, enabled);
                if (this.ActiveMeasurementGraph == null)
                    this.changeActiveSpectrum(graph);
            }
            else
            {
                this.AddDeviceToActiveList(detector);
                if (detector.DeviceType.DetectorType == Spect.DotNet.DetectorType.Gamma)
                {
                    if (m_kspectGammaGraph == null)
                        this.KSpectGammaDetector = detector;
                }
                else if (detector.DeviceType.DetectorType == Spect.DotNet.DetectorType.Neutron)
                {
                    if (m_kspectNeutronGraph == null)
                        this.KSpectNeutronDetector = detector;
                }
                else if (detector.DeviceType.DetectorType == Spect.DotNet.DetectorType.Dose)
                {
                    if (m_kspectDoseGraph == null)
                        this.KSpectDoseDetector = detector;
                }
            }

            // In both modes the form subscribes to the detector's new-data, finished-acquisition
            // and error events, after the graph or slot has been set up.
            detector.NewDataAvailable += new System.EventHandler(this.detector_NewDataAvailable);
            detector.FinishedAcquisition += new Detector.FinishedAcquisitionHandler(this.detector_FinishedAcquisition);
            detector.OnError += new Detector.OnErrorHandler(this.detector_OnError);
        }
    }
}
