/*
 * Edits a spectrum's resolution calibration, a list of energy points paired with a resolution
 * stored as a fraction of that energy, showing it as percent in the grid and as a curve on the
 * chart. Grid edits flow through CalibrationGrid_DataChanged into WriteCalibrationData, which
 * rebuilds the calibration from the valid rows, and then back out through ReadCalibrationData,
 * which refills the grid and chart. The toolbar actions (reset to defaults, add a point from the
 * active ROI, copy from another graph) change the calibration directly and then re-read it. For
 * measurement spectra, each change also stamps the detector's last-calibrated time and saves the
 * detector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spect.DotNet;
using System.Windows.Forms;

namespace USBSpect.Controls {
  public partial class ResolutionCalibrationControl : UserControl {

    /// <summary>
    /// Point limit handed to the grid's SetData in ReadCalibrationData.
    /// </summary>
    public const int MAX_NUMBER_CALPOINTS = 40;

    Spectrum m_spectrum = null;
    /// <summary>
    /// Null when no spectrum is set; ReadCalibrationData and UpdateGraphDisplay then show an empty
    /// grid and chart.
    /// </summary>
    ResolutionCalibration ResolutionCalibration { 
      get {
        return EditSpectrum != null ? EditSpectrum.ResolutionCalibration : null;
      }
    }
    /// <summary>
    /// True while ReadCalibrationData refills the grid, so that any DataChanged raised meanwhile is
    /// not written back into the calibration.
    /// </summary>
    bool IgnoreEditEvents { get; set; }

    /// <summary>
    /// The spectrum we're editing
    /// </summary>
    public Spectrum EditSpectrum {
      get { return m_spectrum; }
      // The old spectrum is unsubscribed first so its later changes no longer refresh this
      // control; a null value is accepted and leaves the grid empty with the buttons disabled.
      set {
        if (m_spectrum != null) 
          m_spectrum.PropertyChanged -= m_spectrum_PropertyChanged;
        m_spectrum = value;
        if (m_spectrum != null)
          m_spectrum.PropertyChanged += m_spectrum_PropertyChanged;
        ReadCalibrationData();
        UpdateControls();
      }

    }

    void m_spectrum_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
      // Only a replacement of the whole calibration object triggers a refresh here; edits made in
      // place are re-read explicitly by the handlers that make them.
      if (e.PropertyName == "ResolutionCalibration") {
        ReadCalibrationData();
        UpdateControls();
      }
    }

    /// <summary>
    /// Create the control
    /// </summary>
    public ResolutionCalibrationControl() {
      InitializeComponent();
      calibrationGrid.DataChanged += CalibrationGrid_DataChanged;
      calibrationGrid.SelChange += calibrationGrid_SelectionChanged;
    }

    private void CalibrationGrid_DataChanged(CalibrationInputGrid sender) {
      // Writing and then reading back shows the stored result in the grid, e.g. a typed 120 %
      // comes back as 100.00 and rows reappear sorted by energy.
      if (!IgnoreEditEvents) {
        WriteCalibrationData();
        ReadCalibrationData();
      }
    }

    private void deletePointButton_Click(object sender, EventArgs e) {
      calibrationGrid.DeleteRow();
    }

    private void resetButton_Click(object sender, EventArgs e) {
      if (MessageBox.Show("Resetting the calibration will return the calibration to the default values. Continue?",
          "Confirm Reset", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
        return;

      // The default calibration is looked up by the detector's vendor and product IDs.
      var dev = DeviceMgr.Instance.GetDetector(EditSpectrum.DetectorID);
      var cal = DeviceMgr.Instance.GetDefaultResolutionCalibration(dev.DeviceVendorID, dev.DeviceProductID);

      // Reset the calibration in the spectrum to the default one. 
      ResolutionCalibration.Reset();
      // Default points are copied into the spectrum's existing calibration object instead of
      // replacing it, which is why the display is refreshed explicitly at the end.
      for (int i = 0; i < cal.GetNumPoints(); i++) {
        double energy = 0, res = 0;
        cal.GetPoint(i, ref energy, ref res);
        ResolutionCalibration.AddPoint(energy, res);
      }
      ResolutionCalibration.SortPoints();
      ResolutionCalibration.OnCalibrationChanged();
      // Only measurement spectra stamp and save the detector; other spectrum types change just the
      // calibration.
      if (EditSpectrum.SpectrumType == SpectrumType.Measurement) {
        dev.LastCalibrated = DateTime.Now;
        dev.SaveToDB();
      }
      ReadCalibrationData();
    }

    /// <summary>
    /// Update Button enabled state
    /// </summary>
    void UpdateControls() {
      // With no spectrum or with a background spectrum, all editing buttons are disabled; Delete
      // also needs a valid grid selection, the same rule applied in
      // calibrationGrid_SelectionChanged.
      bool spectrumOK = EditSpectrum != null && EditSpectrum.SpectrumType != SpectrumType.Background;
      resetButton.Enabled = spectrumOK;
      deletePointButton.Enabled = spectrumOK && calibrationGrid.Selection.IsValid;
      copyCalibrationFromButton.Enabled = spectrumOK;
    }

    /// <summary>
    /// Read and display calibration data
    /// </summary>
    void ReadCalibrationData() {
      IgnoreEditEvents = true;
      // Columns are Energy (keV), % of energy.
      CalibrationInputGrid.ColumnDesc[] columns = {
        new CalibrationInputGrid.ColumnDesc() { Title = "Energy (keV)", Format = "0.00"},
        new CalibrationInputGrid.ColumnDesc() { Title = "% of energy", Format = "0.00"}
      };
      List<double?[]> values = new List<double?[]>();

      if (ResolutionCalibration != null) {
        double energy = 0, fwhm = 0;
        for (int i = 0; i < ResolutionCalibration.GetNumPoints(); i++) {
          ResolutionCalibration.GetPoint(i, ref energy, ref fwhm);
          // The fraction is shown as percent, e.g. 0.065 is displayed as 6.50.
          values.Add(new double?[] { energy, fwhm * 100 });
        }
      }

      calibrationGrid.SetData(columns, values.ToArray(), true, MAX_NUMBER_CALPOINTS, 1);
      UpdateGraphDisplay();
      
      IgnoreEditEvents = false;
    }

    /// <summary>
    /// Update the graph display
    /// </summary>
    private void UpdateGraphDisplay() {
      int numPts = (ResolutionCalibration != null) ? ResolutionCalibration.GetNumPoints() : 0;
      double[] x = new double[numPts];
      double[] y = new double[numPts];

      if (ResolutionCalibration != null && ResolutionCalibration.GetNumPoints() > 0) {
        for (int i = 0; i < numPts; i++) {
          ResolutionCalibration.GetPoint(i, ref x[i], ref y[i]);
          y[i] *= 100;
        }

        double minX = x.Min();
        double maxX = x.Max();
        // Each axis is padded by 10% of the data span, but by at least 1, e.g. points at 100 and
        // 1000 keV give a pad of 90 and an axis from 10 to 1090; a single point at 662 keV gives
        // 661 to 663.
        double xRange = Math.Max((maxX - minX) * 0.1, 1); 
        xyPlotCalibration.ChartArea.AxisX.Min = minX - xRange;
        xyPlotCalibration.ChartArea.AxisX.Max = maxX + xRange;

        double minY = y.Min();
        double maxY = y.Max();
        double yRange = Math.Max((maxY - minY) * 0.1, 1); 
        // The Y axis is kept within 0 to 100 percent, e.g. 5 % and 8 % give a pad of max(0.3, 1) =
        // 1 and an axis from 4 to 9.
        xyPlotCalibration.ChartArea.AxisY.Min = Math.Max(0.0, minY - yRange);
        xyPlotCalibration.ChartArea.AxisY.Max = Math.Min(100.0, maxY + yRange);
      }
      else {
        // With no points, unit ranges give the chart valid axes.
        xyPlotCalibration.ChartArea.AxisX.Min = 0.0;
        xyPlotCalibration.ChartArea.AxisX.Max = 1.0;
        xyPlotCalibration.ChartArea.AxisY.Min = 0.0;
        xyPlotCalibration.ChartArea.AxisY.Max = 1.0;
      }

      // The arrays are copied in even when empty, which clears the curve of a previous spectrum.
      this.xyPlotCalibration.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(x);
      this.xyPlotCalibration.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(y);
    }

    /// <summary>
    /// Write grid data to the spectrum
    /// </summary>
    void WriteCalibrationData() {
      // Clear the existing calibration.
      ResolutionCalibration.Reset();

      // The second column is clamped to 0..100 percent and stored as a fraction, e.g. 7.5 becomes
      // 0.075; rows are added in grid order and sorted afterwards.
      foreach (var row in calibrationGrid.GetValidRows()) {
        // Rows are energy in keV, fwhm/energy
        // An invalid row has already been checked in GetValidRows
        double fwhm = Math.Max(0.0, Math.Min(100.0, row[1]));
        ResolutionCalibration.AddPoint(row[0], fwhm / 100.0);
      }
      ResolutionCalibration.SortPoints();
      ResolutionCalibration.OnCalibrationChanged();
      if (EditSpectrum.SpectrumType == SpectrumType.Measurement) {
        Detector dev = DeviceMgr.Instance.GetDetector(m_spectrum.DetectorID);
        dev.LastCalibrated = DateTime.Now;
        dev.SaveToDB();
      }
    }

    private void calibrationGrid_SelectionChanged(object sender, EventArgs e) {
      bool spectrumOK = EditSpectrum != null && EditSpectrum.SpectrumType != SpectrumType.Background;
      deletePointButton.Enabled = spectrumOK && calibrationGrid.Selection.IsValid;
    }

    private void copyCalibrationFromButton_DropDownOpening(object sender, EventArgs e) {
      // The list is rebuilt on every opening so it reflects the graphs open at that moment; each
      // item's Tag holds the source calibration object that the click handler clones.
      var dropDown = new ToolStripDropDown();
      foreach (GammaGraph graph in USBSpectrometer.USBSpectrometerInstance.GammaArray) {
        if ((graph.Spectrum != m_spectrum) && 
            (graph.Spectrum.ResolutionCalibration != null) && 
            (graph.Spectrum.SpectrumType != SpectrumType.Background)) {
          var tsb = new ToolStripButton(graph.Name);
          tsb.Tag = graph.Spectrum.ResolutionCalibration;
          tsb.DisplayStyle = ToolStripItemDisplayStyle.Text;
          dropDown.Items.Add(tsb);
        }
      }
      // A disabled placeholder is shown when no other graph has a usable calibration.
      if (dropDown.Items.Count == 0) {
        var tsb = new ToolStripButton("(None)");
        tsb.Enabled = false;
        dropDown.Items.Add(tsb);
      }
      // The copy is hooked on the drop-down itself: Mono raises no DropDownItemClicked on the
      // button for the items of a drop-down given to it, nor closes it for a clicked button.
      dropDown.ItemClicked += delegate { dropDown.Close(); };
      // Subscribed after the closing delegate, so the drop-down closes before the confirmation box
      // appears.
      dropDown.ItemClicked += copyCalibrationFromButton_DropDownItemClicked;
      copyCalibrationFromButton.DropDown = dropDown;
    }

    private void copyCalibrationFromButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e) {
      if (MessageBox.Show("Copying the calibration will overwrite existing values. Continue?",
          "Confirm Copy", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
        return;

      var srcCal = e.ClickedItem.Tag as ResolutionCalibration;
      // The clone keeps the current calibration's DBId and replaces the spectrum's calibration
      // object as a whole.
      var newCal = srcCal.Clone(m_spectrum.ResolutionCalibration.DBId);
      m_spectrum.ResolutionCalibration = newCal;
      // If we're copying a calibration to a measurement, it is still calibrated.
      if (m_spectrum.SpectrumType == SpectrumType.Measurement) {
        Detector dev = DeviceMgr.Instance.GetDetector(m_spectrum.DetectorID);
        dev.LastCalibrated = DateTime.Now;
        dev.SaveToDB();
      }
      ReadCalibrationData();
    }

    private void addROIPointButton_Click(object sender, EventArgs e) {
      // Nothing happens unless the active measurement graph is a GammaGraph.
      var graph = USBSpectrometer.USBSpectrometerInstance.ActiveMeasurementGraph as GammaGraph;
      if (graph == null) 
        return;
      var results = graph.ActiveROIAnalysisResults;
      if (results == null) {
        MessageBox.Show(this, "Please place the cursor within an active ROI on the main graph view and try again",
          "No ROI selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      double energy = Math.Round(results.CentroidkeV, 4);
      // Resolution is FWHM over centroid rounded to four places, e.g. a 45 keV FWHM at 662 keV
      // gives 0.068, shown as 6.80 %.
      double res = Math.Round(results.FwhmkeV / results.CentroidkeV, 4);

      // The new point joins the existing ones and is then sorted into energy order.
      ResolutionCalibration.AddPoint(energy, res);
      ResolutionCalibration.SortPoints();
      ResolutionCalibration.OnCalibrationChanged();
      if (m_spectrum.SpectrumType == SpectrumType.Measurement) {
        Detector dev = DeviceMgr.Instance.GetDetector(m_spectrum.DetectorID);
        dev.LastCalibrated = DateTime.Now;
        dev.SaveToDB();
      }
      ReadCalibrationData();
    }
  }
}
