/*
 * Handles the main spectrometer form's ribbon events: it opens or toggles tool windows, passes
 * axis and repeat settings on, switches peak overlays, and runs bulk actions over the gamma,
 * neutron and dose graph arrays. Each bulk action first picks one target state from the current
 * arrays and then applies it to every graph. The peak overlay toggles set flags and raise
 * PeakAnalysisDirty instead of redrawing. The form's components are released on dispose.
 */
using C1.Win.C1Chart;
using C1.Win.C1Ribbon;
using renbelix;
using ScriptInterfaces;
using Spect.DotNet;
using USBSpect.Controls;
using System;
using System.Linq;
using System.Windows.Forms;

namespace USBSpect
{
    public partial class USBSpectrometer : C1RibbonForm, IScriptHost
    {
        private void energyCalibrationButton_Click(object sender, EventArgs e)
        {
            // The window is shown only when hidden, but the energy calibration is displayed on
            // every click.
            DetectorSettingsForm window = WindowMgr.Instance.GetWindow<DetectorSettingsForm>(WindowMgr.WindowID.DetectorSettings);
            if (!window.Visible)
				window.Show(this);
            
            window.DisplayEnergyCalibration();
        }

        private void xAxisRangeNumeric_ValueChanged(object sender, EventArgs e)
        {
            HandleEnergyScaleChanged();
        }

        private void axisTypeDropdown_SelectedIndexChanged_1(object sender, EventArgs e)
        {
			// The dropdown index is cast straight to the enum, so the item order must match
			// AxisType's value order.
			DisplayedAxisType = (AxisType) axisTypeDropdown.SelectedIndex;
        }

        private void createMonitorButton_Click(object sender, EventArgs e)
        {
            rateMonitorControl.AddMonitorClicked();
        }

        private void repeatsNumeric_ValueChanged(object sender, EventArgs e)
        {
			// Both options depend on there being more than one repeat: a value of 1 disables them
			// and 2 enables them.
			repeatsPrefixText.Enabled = clearRepeatsCheck.Enabled = repeatsNumeric.Value > 1;
        }

        private void showPeakROIButton_PressedChanged(object sender, EventArgs e)
        {
            // With no active peak analysis, the button's state changes nothing.
            if (ActivePeakAnalysis != null)
            {
                // Pressed means shown, so the hide flag is the inverse of Pressed.
                ActivePeakAnalysis.HideAllRoi = !showPeakROIButton.Pressed;
                USBSpectrometerInstance.PeakAnalysisDirty = true;
            }
        }

        private void showPeakCommentsButton_PressedChanged(object sender, EventArgs e)
        {
            if (ActivePeakAnalysis != null)
            {
                ActivePeakAnalysis.HideAllText = !showPeakCommentsButton.Pressed;
                USBSpectrometerInstance.PeakAnalysisDirty = true;
            }
        }

        private void radionuclideEfficiencyValueButton_Click(object sender, EventArgs e)
        {
	        ActivityAnalysisEfficiencyValuesForm dialog = new ActivityAnalysisEfficiencyValuesForm();
	        // Only OK invalidates the activity analysis; a cancelled dialog leaves it untouched.
	        if (dialog.ShowDialog(this) == DialogResult.OK)
	        {
		        ActivityAnalysisManager.Instance.Invalidated = true;
	        }
        }

        private void testButton_Click(object sender, EventArgs e)
        {
            var frm = new General_UI.TestGraphForm();
            frm.Show(this);
        }

        private void showHideAllSpectraToolButton_Click(object sender, EventArgs e)
        {
            // One hidden spectrum is enough to show them all; if all are visible, all are hidden.
            // With three spectra and one hidden, all three become visible. An empty array yields
            // false and the loop does nothing.
            var showAll = _gammaArray.Any(x => !x.Visible);

            foreach (var spectrum in _gammaArray)
            {
                changeSpectrumVisibility(spectrum, showAll);
            }
        }

        private void enableDisableAllDetectorsToolButton_Click(object sender, EventArgs e)
        {
            // Graphs with no detector are skipped in this decision. If any attached detector in
            // the three arrays is disabled, every graph is enabled; otherwise every graph is
            // disabled.
            var enabled = _gammaArray.Where(x => x.Detector != null).Any(x => !x.Detector.Enabled)
                          || _neutronArray.Where(x => x.Detector != null).Any(x => !x.Detector.Enabled)
                          || _doseArray.Where(x => x.Detector != null).Any(x => !x.Detector.Enabled);

            foreach (var gammaGraph in _gammaArray)
            {
                enableDetector(gammaGraph, enabled);
            }

            foreach (var neutronGraph in _neutronArray)
            {
                enableDetector(neutronGraph, enabled);
            }

            foreach (var doseGraph in _doseArray)
            {
                enableDetector(doseGraph, enabled);
            }
        }

        private void roiFitGaussianButton_Click(object sender, EventArgs e)
        {
            // Only gamma graphs have a mask ROI here, so clicks on other graph types are ignored.
            if (ActiveMeasurementGraph is GammaGraph gammaGraph)
            {
                int start, end;
                // Takes the ROI bounds at the main cursor position.
                gammaGraph.MaskROI.GetROILimits(MainCursorIndex, out start, out end);

                // Background subtraction follows the pressed state of its button, and the last
                // argument is true only in energy axis mode.
                var form = new GaussianForm(new ROIAnalysis(gammaGraph, DisplayedEnergyCalibration, 
                    roiSubtractBackgroundButton.Pressed), start, end, USBSpectrometerInstance.XAxisMode == XAxisModeType.Energy);
                form.ShowDialog();
            }
        }

        private void analysisNuclideDBButton_Click(object sender, EventArgs e)
        {
            var window = WindowMgr.Instance.GetWindow<ManageNuclidesForm>(WindowMgr.WindowID.ManageNuclides);
            // The button works as a toggle: a visible window is hidden and nothing else happens.
            if (window.Visible)
            {
                window.Hide();
                return;
            }

            window.Show();
            // A minimized window is restored so that showing it has a visible effect.
            if (window.WindowState == FormWindowState.Minimized)
                window.WindowState = FormWindowState.Normal;
        }

        private void ManageNuclidesWindow_VisibleChanged(object sender, EventArgs e)
        {
            // Keeps the button's pressed state in line with the window, even when the window is
            // closed some other way.
            analysisNuclideDBButton.Pressed = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.ManageNuclides);
        }

        private void closeAllFilesToolButton_Click(object sender, EventArgs e)
        {
            // Graphs with no detector or no device are closed. ToArray takes a snapshot first, so
            // closing graphs cannot disturb the enumeration.
            var gammaGraphs = _gammaArray.Where(x => x.Detector == null || x.Detector.Device == null).ToArray();
            foreach (var graph in gammaGraphs)
            {
                CloseGammaSpectrum(graph, false);
            }

            var neutronGraphs = _neutronArray.Where(x => x.Detector == null || x.Detector.Device == null).ToArray();
            foreach (var graph in neutronGraphs)
            {
                CloseNeutronSpectrum(graph, false);
            }

            var doseGraphs = _doseArray.Where(x => x.Detector == null || x.Detector.Device == null).ToArray();
            foreach (var graph in doseGraphs)
            {
                CloseDoseSpectrum(graph);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // This is the standard designer dispose: owned components are released only on
            // explicit disposal, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
