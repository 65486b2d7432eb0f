/*
 * Shows one gamma spectrum as a small selectable card in a WinForms UserControl, with a toolbar, a
 * context menu and a name label around a SpectrumPlot. Assigning SpectrumGraph binds the card to a
 * graph: it plots the graph's trace and subscribes to the graph's save, property and
 * detector-change events and to its detector's property changes. Those events drive the Update
 * methods, which restyle buttons and labels to match the spectrum type, saved state, visibility
 * and detector enable state. User actions are mostly raised as ThumbnailEventHandler events for
 * the owner to handle, while colour choice, aggregation inputs and settings windows are handled
 * here through the shared WindowMgr windows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using USBSpect.Controls;
using USBSpect.Properties;
using USBSpect;

namespace USBSpect.Controls
{
  public partial class GammaThumbnail : UserControl, IThumbnail
  {
    /// <summary>
    /// Custom colours from the colour dialog, kept in a static field so every thumbnail's dialog
    /// offers the same custom colours; starts empty.
    /// </summary>
    private static int[] _customPlotColours = new int[0];

    public event ThumbnailEventHandler Selected;
    public event ThumbnailEventHandler CloseClicked;
    public event ThumbnailEventHandler Clone;
    public event ThumbnailEventHandler Save;
    public event ThumbnailEventHandler EnableToggle;
    public event ThumbnailEventHandler VisibleToggle;
    public event EventHandler<ColorSelectedEventArgs> ColorSelected;

    /// <summary>
    /// Background colour used while Highlighted is true; the normal background is captured from
    /// BackColor in the constructor.
    /// </summary>
    Color _selectedColor = Color.Chartreuse;
    Color _unselectedColor;
    bool _selected;
    bool _isSaveEnabled = true;
    private bool _detectorEnableEnabled = true;
    private GammaGraph _spectrumGraph;
    private Color _plotColor;

    /// <summary>
    /// Before any graph is assigned, Spectrum is null, so SpectrumType reports File and
    /// UpdateSpectrumType takes the File branch, which never reads Detector.
    /// </summary>
    public GammaThumbnail()
    {
      InitializeComponent();
      spectrumPlot2.XAxis.SetLimitRange(0, 15);
      spectrumPlot2.XAxis.SetRangeToLimit();
      // Captured after InitializeComponent so that UpdateIsSelected can restore the designer's
      // background when the highlight is removed.
      _unselectedColor = this.BackColor;

      _plotColor = this.BackColor;

      UpdateSpectrumType();
      UpdateIsSelected();

      // Subscribes to the shared aggregate-inputs window so the spectrum-type button's checked
      // state follows that window when it is shown or hidden elsewhere.
      SelectAggregationInputsForm aggregateInputForm = WindowMgr.Instance.GetWindow<SelectAggregationInputsForm>(WindowMgr.WindowID.AggregateInputs);
      aggregateInputForm.VisibleChanged += new EventHandler(aggregateInputForm_VisibleChanged);
    }

    /// <summary>
    /// Only aggregate thumbnails use the spectrum-type button as a toggle for the aggregation
    /// window, so other types ignore the visibility change.
    /// </summary>
    void aggregateInputForm_VisibleChanged(object sender, EventArgs e)
    {
      if (SpectrumType == SpectrumType.Aggregated)
      {
        SelectAggregationInputsForm form = sender as SelectAggregationInputsForm;
        this.toolStripButtonSpectrumType.Checked = form.Visible;
      }
    }
    /// <summary>
    /// Removes the constructor's subscription to the shared aggregate-inputs window; a delegate
    /// built from the same method and target counts as equal, so the new EventHandler is removed.
    /// </summary>
    private void SpectrumThumbnail_Disposed(object sender, EventArgs e)
    {
      SelectAggregationInputsForm aggregateInputForm = WindowMgr.Instance.GetWindow<SelectAggregationInputsForm>(WindowMgr.WindowID.AggregateInputs);
      aggregateInputForm.VisibleChanged -= new EventHandler(aggregateInputForm_VisibleChanged);
    }

    public Color SelectedColor
    {
      get { return _selectedColor; }
      set { _selectedColor = value; }
    }

    public Color PlotColor
    {
      get { return _plotColor; }
      set
      {
        _plotColor = value;
        UpdatePlotColor();
      }
    }

    /// <summary>
    /// UpdateIsSelected runs only when the value actually changes, which switches the background
    /// between SelectedColor and the captured unselected colour.
    /// </summary>
    public bool Highlighted
    {
      get { return _selected; }
      set
      {
        if (value != _selected)
        {
          _selected = value;
          UpdateIsSelected();
        }
      }
    }

    /// <summary>
    /// Returns true if the Visible icon is enabled for this thumbnail.
    /// </summary>
    public bool IsTargetVisibleEnabled
    {
      get { return this.toolStripButtonVisible.Enabled; }
      set { this.toolStripButtonVisible.Enabled = value; }
    }

    /// <summary>
    /// Gets the spectrum type for this thumbnail.
    /// </summary>
    public SpectrumType SpectrumType
    {
      get
      {
        if (this.Spectrum != null)
        {
          return Spectrum.SpectrumType;
        }
        else
        {
          return SpectrumType.File;
        }
      }
    }

    /// <summary>
    /// Returns the detector assigned to this thumbnail, or null if it's not a
    /// direct detector thumbnail.
    /// </summary>
    public Detector Detector
    {
      get { return this._spectrumGraph.Detector; }
    }

    /// <summary>
    /// If true then the button that controls Enable/Disable of a spectrometer
    /// is selectable. Set to false for different behaviour
    /// </summary>
    public bool DetectorEnableEnabled
    {
      get { return this._detectorEnableEnabled; }
      set
      {
        this._detectorEnableEnabled = value;
        UpdateSpectrumType();
      }
    }

    public bool IsSaved
    {
      get { return !this.SpectrumGraph.RequiresSave; }
    }

    public bool IsSaveEnabled
    {
      get { return _isSaveEnabled; }
      set
      {
        if (_isSaveEnabled != value)
        {
          _isSaveEnabled = value;
          UpdateSave();
        }
      }
    }

    /// <summary>
    /// The Save button is enabled only when the graph needs saving and saving is allowed; for
    /// example, an unsaved graph with IsSaveEnabled false keeps the button disabled.
    /// </summary>
    private void UpdateSave()
    {
      this.toolStripButtonSave.Enabled = !IsSaved && IsSaveEnabled;
      UpdateSpectrumType();
    }

    /// <summary>
    /// Returns the support.MeasurementGraph object asociated
    /// with this thumbnail.
    /// </summary>
    public IMeasurementGraph MeasurementGraph
    {
      get { return SpectrumGraph; }
    }

    /// <summary>
    /// Returns the GammaGraph object associated with this thumbnail (can be null).
    /// </summary>
    public GammaGraph SpectrumGraph
    {
      get { return _spectrumGraph; }
      // The order matters: handlers are first removed from the old graph and its detector so they
      // stop updating this card, the plot and controls are then rebuilt from the new graph, and
      // only then are new handlers attached.
      set
      {
        if (_spectrumGraph != value)
        {
          if (_spectrumGraph != null)
          {
            _spectrumGraph.SavedChanged -= _spectrumGraph_SavedChanged;
            _spectrumGraph.PropertyChanged -= new PropertyChangedEventHandler(_spectrumGraph_PropertyChanged);
            _spectrumGraph.DetectorChanged -= new GammaGraph.DetectorChangedHandler(_spectrumGraph_DetectorChanged);
            if (_spectrumGraph.Detector != null)
            {
              _spectrumGraph.Detector.PropertyChanged -= new PropertyChangedEventHandler(Detector_PropertyChanged);
            }
          }

          _spectrumGraph = value;

          // The plot holds only this graph's trace, and its x range runs from channel 0 to
          // spectrumSize - 1.
          this.spectrumPlot2.ClearTraces();
          this.spectrumPlot2.AddTrace(_spectrumGraph.Trace);
          this.spectrumPlot2.SetXAxisRangeAndMaxRange(0, Spectrum.spectrumSize-1);

          // A spectrum already marked saved cannot be saved again from this card; the
          // IsSaveEnabled setter only refreshes on a change, so UpdateSave is also called
          // explicitly below.
          IsSaveEnabled = !_spectrumGraph.Spectrum.saved;

          UpdateSpectrumType();
          UpdateIsTargetVisible();
          UpdateSave();

          _spectrumGraph.SavedChanged += _spectrumGraph_SavedChanged;
          _spectrumGraph.PropertyChanged += new PropertyChangedEventHandler(_spectrumGraph_PropertyChanged);
          _spectrumGraph.DetectorChanged += new GammaGraph.DetectorChangedHandler(_spectrumGraph_DetectorChanged);

          if (_spectrumGraph.Detector != null)
            _spectrumGraph.Detector.PropertyChanged += new PropertyChangedEventHandler(Detector_PropertyChanged);
        }
      }
    }

    /// <summary>
    /// Handles changes from the current detector: a new display name becomes the plot tooltip, and
    /// an Enabled change swaps the Tick or Stop icon through UpdateSpectrumType.
    /// </summary>
    private void Detector_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "DisplayName":
          this.ToolTip = this.Detector.DisplayName;
          break;
        case "Enabled":
          UpdateSpectrumType();
          break;
      }
    }

    /// <summary>
    /// Moves the detector subscription from the old detector to the new one so that only the
    /// graph's current detector can update this card; either may be null.
    /// </summary>
    private void _spectrumGraph_DetectorChanged(Detector previous, Detector newDetector)
    {
      if (previous != null)
        previous.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Detector_PropertyChanged);
      if (newDetector != null)
        newDetector.PropertyChanged += new PropertyChangedEventHandler(Detector_PropertyChanged);

      UpdateSpectrumType();
    }
    /// <summary>
    /// A Visible change swaps the eye icon, and a Name change becomes the plot tooltip; other
    /// property names are ignored.
    /// </summary>
    private void _spectrumGraph_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Visible")
      {
        UpdateIsTargetVisible();
      }
      else if (e.PropertyName == "Name")
      {
        ToolTip = _spectrumGraph.Name;
      }
    }
    private void _spectrumGraph_SavedChanged(object sender, EventArgs e)
    {
      UpdateSave();
    }

    /// <summary>
    /// Returns the Spectrum object associated with this thumbnail.
    /// </summary>
    public Spectrum Spectrum
    {
      get
      {
        Spectrum spectrum = null;
        if (this.SpectrumGraph != null)
          spectrum = this.SpectrumGraph.Spectrum;
        return spectrum;
      }
    }

    public string ToolTip
    {
      get { return spectrumPlot2.ToolTip; }
      set { spectrumPlot2.ToolTip = value; }
    }
    public Image GetSnapshot(int width, int height)
    {
      return spectrumPlot2.GetSnapshot(width, height);
    }

    public void InvalidateDisplay()
    {
      spectrumPlot2.Invalidate();
    }
    /// <summary>
    /// Used by the constructor and by the Highlighted setter.
    /// </summary>
    private void UpdateIsSelected()
    {
      BackColor = Highlighted ? SelectedColor : _unselectedColor;
    }

    private void UpdatePlotColor()
    {
    }


    /// <summary>
    /// Update control selection and names etc. when spectrum type is changed.
    /// </summary>
    private void UpdateSpectrumType()
    {
      // Each branch sets the button text, image, enabled state and tooltip together with the name
      // label; the Live branch with no detector changes neither the close button's image nor its
      // tooltip, and the Aggregated branch sets no close tooltip.
      switch (this.SpectrumType)
      {
        case SpectrumType.Database:
          this.toolStripButtonSpectrumType.Text = string.Empty;
          this.toolStripButtonSpectrumType.Enabled = false;
          this.toolStripButtonSpectrumType.Image = null;
          this.toolStripButtonSpectrumType.ToolTipText = "";

          this.nameText.Text = "Database";
          this.toolStripButtonClose.Image = Resources.Delete;
          this.toolStripButtonClose.ToolTipText = "Close";
          break;

        case SpectrumType.Live:
          // With a detector, the icon shows Tick when the detector is enabled and Stop when it is
          // disabled, the button shows the detector's display name, and the label shows the device
          // name built from its serial number and product ID.
          if (this.Detector != null)
          {
            toolStripButtonSpectrumType.Image = this.Detector.Enabled ? Resources.Tick : Resources.Stop;
            toolStripButtonClose.Image = Resources.Clear;
            toolStripButtonClose.ToolTipText = "Clear measurement";
            string name = ProgramInformation.DeviceName(this.Detector.SerialNumber, Detector.DeviceProductID);
            this.toolStripButtonSpectrumType.Text = this.Detector.DisplayName;
            this.nameText.Text = name;


          }
          else
          {
            this.toolStripButtonSpectrumType.Image = Resources.Stop;
            this.toolStripButtonSpectrumType.Text = "";
            this.nameText.Text = "(No Device)";
          }
          this.toolStripButtonSpectrumType.Enabled = this._detectorEnableEnabled;
          this.toolStripButtonSpectrumType.ToolTipText = "Enable/Disable Detector";
          break;

        case SpectrumType.File:
          this.toolStripButtonSpectrumType.Text = string.Empty;
          this.toolStripButtonSpectrumType.Enabled = false;
          this.toolStripButtonSpectrumType.Image = null;
          this.toolStripButtonSpectrumType.ToolTipText = "";
          this.nameText.Text = "File";
          this.toolStripButtonClose.Image = Resources.Delete;
          this.toolStripButtonClose.ToolTipText = "Close";
          break;

        case SpectrumType.Aggregated:
          this.toolStripButtonSpectrumType.Text = string.Empty;
          this.toolStripButtonSpectrumType.Enabled = true;
          this.toolStripButtonSpectrumType.Image = Resources.Aggregate;
          this.toolStripButtonSpectrumType.ToolTipText = "Aggregate Inputs";
          this.nameText.Text = "Aggregate";
          this.toolStripButtonClose.Image = Resources.Delete;

          // The checked state tracks whether the aggregate-inputs window is currently visible,
          // matching aggregateInputForm_VisibleChanged.
          this.toolStripButtonSpectrumType.Checked = WindowMgr.Instance.IsVisible(WindowMgr.WindowID.AggregateInputs);
          break;
      }
    }

    /// <summary>
    /// Eye is shown for a visible graph and Eye1 for a hidden one.
    /// </summary>
    private void UpdateIsTargetVisible()
    {
      Image image;
      if (this._spectrumGraph.Visible)
        image = Resources.Eye;
      else
        image = Resources.Eye1;
      this.toolStripButtonVisible.Image = image;
    }

    /// <summary>
    /// Only an OK result stores the dialog's custom colours and applies the colour; ColorSelected
    /// is raised with the graph before PlotColor is updated.
    /// </summary>
    private void ChooseColour()
    {
      ColorDialog CD = new ColorDialog();
      CD.CustomColors = _customPlotColours;
      if (CD.ShowDialog() == DialogResult.OK)
      {
        _customPlotColours = CD.CustomColors;
        Color result = CD.Color;
        OnColorSelected(result);
        PlotColor = result;
      }
    }

    private void OnColorSelected(Color color)
    {
      if (this.ColorSelected != null)
        this.ColorSelected(this, new ColorSelectedEventArgs(this.SpectrumGraph, color));
    }

    private void OnSpectrumTypeClick()
    {
      if (this.EnableToggle != null)
        this.EnableToggle(this);
    }

    private void OnSaveClick()
    {
      if (this.Save != null)
        this.Save(this);
    }

    private void OnVisibleClick()
    {
      if (this.VisibleToggle != null)
        this.VisibleToggle(this);
    }

    private void OnCloseClick()
    {
      if (this.CloseClicked != null)
        this.CloseClicked(this);
    }

    /// <summary>
    /// Show the aggregation input form (aggregate thumbnails only).
    /// </summary>
    public void ShowAggregationInputs(bool toggle)
    {
      SelectAggregationInputsForm form = WindowMgr.Instance.GetWindow<SelectAggregationInputsForm>(WindowMgr.WindowID.AggregateInputs);
      if (!form.Visible)
      {
        // Assign the active spectrum to the aggregate inputs form and show the form.
        form.ActiveSpectrum = this.Spectrum;

        form.Show(this);
      }
      else
      {
        if (toggle)
          form.Hide();
        else
          form.Focus();
      }
    }

    // Event Handlers
    // --------------
    private void toolStripButtonSpectrumType_Click(object sender, EventArgs e)
    {
      if (SpectrumType == SpectrumType.Aggregated)
        ShowAggregationInputs(true);
      else
        OnSpectrumTypeClick();
    }
    private void toolStripButtonSave_Click(object sender, EventArgs e)
    {
      OnSaveClick();
    }
    private void toolStripButtonVisible_Click(object sender, EventArgs e)
    {
      OnVisibleClick();
    }
    private void toolStripButtonClose_Click(object sender, EventArgs e)
    {
      OnCloseClick();
    }
    /// <summary>
    /// Clicks on the plot and on the name label both select this thumbnail.
    /// </summary>
    private void spectrumPlot1_Click(object sender, System.EventArgs e)
    {
      if (Selected != null) Selected(this);
    }
    private void colorToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ChooseColour();
    }
    private void copyToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (Clone != null) Clone(this);
    }

    /// <summary>
    /// Copy is hidden for aggregate spectra and shown for every other type, each time the menu
    /// opens.
    /// </summary>
    private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
    {
      copyToolStripMenuItem.Visible = (SpectrumType != SpectrumType.Aggregated) ? true : false;
    }
    /// <summary>
    /// Makes this graph the active spectrum, then opens the shared detector settings window on
    /// energy calibration, showing it if hidden and focusing it if already open.
    /// </summary>
    private void calibrationToolStripMenuItem_Click(object sender, EventArgs e)
    {
      USBSpectrometer.USBSpectrometerInstance.changeActiveSpectrum(_spectrumGraph);
      DetectorSettingsForm f = WindowMgr.Instance.GetWindow<DetectorSettingsForm>(WindowMgr.WindowID.DetectorSettings);
      f.DisplayEnergyCalibration();
      if (!f.Visible)
      {
        f.Show(this);
      }
      else
      {
        f.Focus();
      }
    }

    /// <summary>
    /// Follows the same sequence as the calibration item, but asks the shared window for the
    /// general settings view.
    /// </summary>
    private void deviceSettingsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      USBSpectrometer.USBSpectrometerInstance.changeActiveSpectrum(_spectrumGraph);
      DetectorSettingsForm f = WindowMgr.Instance.GetWindow<DetectorSettingsForm>(WindowMgr.WindowID.DetectorSettings);
      f.DisplaySettings();
      if (!f.Visible)
      {
        f.Show(this);
      }
      else
      {
        f.Focus();
      }
    }

    /// <summary>
    /// Opens a modal information dialog for this spectrum and its graph's detector after making the
    /// graph the active spectrum.
    /// </summary>
    private void measurementInformationToolStripMenuItem_Click(object sender, EventArgs e)
    {
      SpectrumInformation form = new SpectrumInformation(Spectrum, (SpectrumGraph).Detector);
      USBSpectrometer.USBSpectrometerInstance.changeActiveSpectrum(_spectrumGraph);
      form.ShowDialog();
    }

  }
}
