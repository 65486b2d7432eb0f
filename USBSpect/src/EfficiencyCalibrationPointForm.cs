/*
 * Dialog that turns a spectrum peak into one efficiency calibration point. Load builds an
 * EfficiencyPointCalculator, binds the input boxes and output labels to it, and fills the nuclide
 * list. Picking a nuclide selects the emission line nearest the cursor energy and hands it to the
 * calculator. The background window spinners are converted from keV into bin counts for the
 * calculator. The calculator's PropertyChanged redraws the peak overlay and makes the bound
 * outputs read the changed value again. Static fields keep activity, uncertainty, reference date
 * and source between dialogs: they are saved on closing and restored on load.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using USBSpect.Controls;
using USBSpect.Controls.Graph_layers;
using USBSpect.Model;

using static ZenreRel.LayeredGraph.LayeredGraph;


namespace USBSpect
{
	public partial class EfficiencyCalibrationPointForm : Form
	{
		/// <summary>
		/// Default activity uncertainty in percent; it applies until the first dialog closes.
		/// </summary>
		const double DEFAULT_UNCERTAINTY = 3.0;

		/// <summary>
		/// Static, so one value is shared by every instance for the life of the process; MinValue
		/// means no date has been saved yet.
		/// </summary>
		static DateTime _lastActivityDate = DateTime.MinValue;
		/// <summary>
		/// Guid.Empty means no source has been saved, so no nuclide is preselected.
		/// </summary>
		private static System.Guid _lastRadiationSource = Guid.Empty;

		static double _lastActivity = 0.0;
		static double _lastUncertainty = DEFAULT_UNCERTAINTY;

		/// <summary>
		/// Created in Load, not in the constructor; the result properties and handlers below need
		/// Load to have run.
		/// </summary>
		EfficiencyPointCalculator _calculator;

		double _cursorPointEnergy;
		Spectrum _spectrum;
		AnalysisConfig _analysisConfig;

		PeakROILayer _roiLayer;

		/// <summary>
		/// Returns 0.0 until an energy line is selected; the background window handlers use this
		/// value as the window centre.
		/// </summary>
		public double SelectedEnergy
		{
			get { return _calculator.EnergyLine != null ? _calculator.EnergyLine.Energy : 0.0; }
		}

		public double CalculatedEfficiency
		{
			get { return _calculator.CalculatedEfficiency; }
		}

		public double CalculatedEfficiencyError
		{
			get { return _calculator.CalculatedEfficiencyError; }
		}

		public EfficiencyCalibrationPointForm(
			double cursorPointEnergy,
			Spectrum spectrum,
			AnalysisConfig analysisConfig)
		{
			InitializeComponent();

			_cursorPointEnergy = cursorPointEnergy;
			_spectrum = spectrum;
			_analysisConfig = analysisConfig;

			// The X axis shows channel positions as energies rounded to 0.1 keV.
			graphPreview.XAxis.ValueConverter = ConvertChannelToEnergy;


			SpectrumLayer spectrumLayer = new SpectrumLayer();
			spectrumLayer.Spectrum = _spectrum;
			spectrumLayer.SortOrder = 2;
			graphPreview.AddLayer(spectrumLayer);
				
			_roiLayer = new PeakROILayer();
			_roiLayer.Spectrum = _spectrum;
			graphPreview.AddLayer(_roiLayer);

			// Starts with the whole spectrum visible; UpdateGraph later narrows the view to the
			// calculator's peak preview range.
			graphPreview.SetVisibleArea(0, _spectrum.spectrumSize);
			graphPreview.Invalidate();

			char sigma = (char)(0x03c3);

			uncertaintyLabel.Text = string.Format("Activity Uncertainty (1{0})", sigma);

			// Raises the designer minimum of 0.1 keV to 0.5 keV for both windows.
			numericUpDownLowerBackgroundWindow.Minimum = (decimal)0.5;
			numericUpDownUpperBackgroundWindow.Minimum = (decimal)0.5;
		}

		/// <summary>
		/// Returns 0.0 when there is no spectrum.
		/// </summary>
		private double ConvertChannelToEnergy(int channel)
		{
			return _spectrum != null ? Math.Round(_spectrum.Transformation.EnergyCal.ToEnergy(channel), 1) : 0.0;
		}

		/// <summary>
		/// Copies the calculator's peak region and linear background (offset and slope) into the
		/// overlay layer, then zooms to the preview range.
		/// </summary>
		void UpdateGraph()
		{
			_roiLayer.BackgroundOffset = _calculator.PeakBackgroundOffset;
			_roiLayer.BackgroundSlope = _calculator.PeakBackgroundSlope;
			_roiLayer.StartChannel = _calculator.PeakROIStart;
			_roiLayer.EndChannel = _calculator.PeakROIEnd;

			graphPreview.SetVisibleArea(_calculator.PeakPreviewStart, _calculator.PeakPreviewEnd);
		}


		/// <summary>
		/// The peak region, its background or the preview range changed: the overlay follows.
		/// </summary>
		private void _calculator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Any property whose name begins with "Peak" triggers a redraw, except the two count
			// rates and the width factor, which change no geometry.
			if (e.PropertyName.StartsWith("Peak") && e.PropertyName != "PeakNetCps" && e.PropertyName != "PeakGrossCps" && e.PropertyName != "PeakROIWidthFactor")
			{
				UpdateGraph();
			}
			// Mono's bindings do not follow PropertyChanged: the outputs bound to the changed
			// value read it anew.
			foreach (Control output in new Control[] { activityDatePicker, spectrumDatePicker, activityOnSpectrumDateOutLabel, efficiencyOutLabel, efficiencyUncertaintyOutLabel, netCountsOutLabel, grossCountsOutLabel })
				foreach (Binding binding in output.DataBindings)
					if (binding.BindingMemberInfo.BindingField == e.PropertyName)
						binding.ReadValue();
		}

		private void EfficiencyCalibrationPointForm_Load(object sender, EventArgs e)
		{
			// The calculator gets its own EnergyCalibration, filled by Copy, rather than the
			// spectrum's instance.
			EnergyCalibration calibration = new EnergyCalibration();
			calibration.Copy(_spectrum.Transformation.EnergyCal);
			_calculator = new EfficiencyPointCalculator(_spectrum.Counts, _spectrum.AcquisitionDate, _spectrum.LiveTime, calibration, _spectrum.ResolutionCalibration);

			_calculator.PropertyChanged += _calculator_PropertyChanged;

			// Two-way bindings: with OnPropertyChanged an edited date reaches the calculator at
			// once, not only on validation.
			activityDatePicker.DataBindings.Add("Value", _calculator, "SourceActivityDate", true, DataSourceUpdateMode.OnPropertyChanged);
			spectrumDatePicker.DataBindings.Add("Value", _calculator, "SpectrumDate", true, DataSourceUpdateMode.OnPropertyChanged);

			// Display-only bindings; each Format handler turns the raw double into text.
			Binding expectedActivityBinding = new Binding("Text", _calculator, "ExpectedActivity");
			expectedActivityBinding.Format += new ConvertEventHandler(expectedActivityBinding_Format);
			activityOnSpectrumDateOutLabel.DataBindings.Add(expectedActivityBinding);

			Binding efficiencyBinding = new Binding("Text", _calculator, "CalculatedEfficiency");
			efficiencyBinding.Format += new ConvertEventHandler(efficiencyDisplay_Format);
			efficiencyOutLabel.DataBindings.Add(efficiencyBinding);

			Binding efficiencyErrorBinding = new Binding("Text", _calculator, "CalculatedEfficiencyError");
			efficiencyErrorBinding.Format += new ConvertEventHandler(efficiencyDisplay_Format);
			efficiencyUncertaintyOutLabel.DataBindings.Add(efficiencyErrorBinding);

			Binding netCountRateBinding = new Binding("Text", _calculator, "PeakNetCps");
			netCountRateBinding.Format += new ConvertEventHandler(CountRate_Format);
			netCountsOutLabel.DataBindings.Add(netCountRateBinding);

			Binding grossCountRateBinding = new Binding("Text", _calculator, "PeakGrossCps");
			grossCountRateBinding.Format += new ConvertEventHandler(CountRate_Format);
			grossCountsOutLabel.DataBindings.Add(grossCountRateBinding);

			// Edited text is converted to a double by NumericFormat_Parse before it is stored.
			Binding sourceActivityBinding = new Binding("Text", _calculator, "SourceActivity", true, DataSourceUpdateMode.OnPropertyChanged);
			sourceActivityBinding.Parse += new ConvertEventHandler(NumericFormat_Parse);
			sourceActivityText.DataBindings.Add(sourceActivityBinding);

			Binding activityUncertaintyBinding = new Binding("Text", _calculator, "ActivityUncertainty", true, DataSourceUpdateMode.OnPropertyChanged);
			activityUncertaintyBinding.Parse += new ConvertEventHandler(NumericFormat_Parse);
			uncertaintyText.DataBindings.Add(activityUncertaintyBinding);

			// Must come after the calculator exists: setting the data source selects a nuclide,
			// which cascades through both combo handlers into _calculator.EnergyLine.
			UpdateRadiationSourceList();

			sourceActivityUnitLabel.Text = MeasurementUnitsConverter.ActivityUnits;

			cursorText.Text = _cursorPointEnergy.ToString();

			_calculator.ActivityUncertainty = _lastUncertainty;

			// If reading or setting the acquisition date throws, the current time is used instead.
			try
			{
				_calculator.SpectrumDate = _spectrum.AcquisitionDate;
			}
			catch (Exception)
			{
				_calculator.SpectrumDate = DateTime.Now;
			}

			// In the first dialog of the process the reference date defaults to the spectrum date.
			if (_lastActivityDate == DateTime.MinValue)
			{
				_lastActivityDate = _calculator.SpectrumDate;
			}
			_calculator.SourceActivityDate = _lastActivityDate;
			_calculator.SourceActivity = _lastActivity;

			// Done last so the windows are measured around the line selected above; setting Value
			// raises ValueChanged only when it differs from the current value.
			numericUpDownLowerBackgroundWindow.Value = (decimal)_analysisConfig.LowerBackgroundWindowEnergy;
			numericUpDownUpperBackgroundWindow.Value = (decimal)_analysisConfig.UpperBackgroundWindowEnergy;
		}

		/// <summary>
		/// Shows an error but still passes a value on: a failed parse leaves test at 0, so 0 is
		/// stored, and a negative number is stored after its message.
		/// </summary>
		private void NumericFormat_Parse(object sender, ConvertEventArgs e)
		{
			double test = 0.0;
			if(!Double.TryParse(e.Value.ToString(), out test))
			{
				MessageBox.Show("Value must be numeric", "Numeric value required", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			if(test < 0)
			{
				MessageBox.Show("Value must be 0 or greator", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			e.Value = test;
		}

		private void efficiencyDisplay_Format(object sender, ConvertEventArgs e)
		{
			// One integer digit and four decimals in scientific form, e.g. 0.0123456 gives
			// "1.2346E-2".
			e.Value = ((double)e.Value).ToString("0.###0E-0");
		}

		private void expectedActivityBinding_Format(object sender, ConvertEventArgs e)
		{
			// The calculator's value is in SI units; it is converted to the display units chosen
			// in settings and rounded to their decimals.
			double activity = MeasurementUnitsConverter.GetActivity((double)e.Value, MeasurementUnit.SI, AppSettings.Instance.SelectedDisplayUnits);
			e.Value = string.Format("{0} {1}", Math.Round(activity, MeasurementUnitsConverter.ActivityDecimals), MeasurementUnitsConverter.ActivityUnits);
		}

		private void CountRate_Format(object sender, ConvertEventArgs e)
		{
			// Two decimals, e.g. 3.14159 gives "3.14 cps".
			e.Value = string.Format("{0:F2} cps", e.Value);
		}

		private void UpdateRadiationSourceList()
		{
			// The combo sorts the list itself (Sorted is set) and shows each source's Name.
			nuclideCombo.DataSource = RadiationSourceDB.Instance.RadiationSources.ToList();
			nuclideCombo.DisplayMember = "Name";

			// Restores the previous dialog's source by its database id; selecting it fills and
			// chooses the energy line as well.
			if (_lastRadiationSource != Guid.Empty)
			{
				MSRadiationSource source = RadiationSourceDB.Instance.RadiationSources[_lastRadiationSource] as MSRadiationSource;
				if (source != null)
				{
					nuclideCombo.SelectedItem = source;
				}
			}
		}

		private void nuclideCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			MSRadiationSource selectedSource = nuclideCombo.SelectedItem as MSRadiationSource;
			if (selectedSource == null)
			{
				energyLineCombo.DataSource = null;
				return;
			}

			// Lines are listed in ascending energy.
			energyLineCombo.DataSource = selectedSource.EnergyLines.OrderBy(x => x.Energy).ToList();
			energyLineCombo.DisplayMember = "Name";


			double bestEnergy = Double.MaxValue;
			foreach (MSEnergyLine energyLine in selectedSource.EnergyLines)
			{
				double e2 = Math.Abs(_cursorPointEnergy - energyLine.Energy);
				if (e2 < bestEnergy)
				{
					energyLineCombo.SelectedItem = energyLine;
					bestEnergy = e2;
				}
			}
		}

		void UpdateBackgroundWindowLabels()
		{
			// Edges are snapped outward to the calibration interval, so each label shows the real
			// window width, which can exceed the spinner value; e.g. 662 keV with a 10 keV window
			// is snapped from 652 keV down.
			double lowerBackgroundEnergy = _spectrum.Transformation.EnergyCal.FloorEnergyToInterval(SelectedEnergy - (double)numericUpDownLowerBackgroundWindow.Value);
			double upperBackgroundEnergy = _spectrum.Transformation.EnergyCal.CeilEnergyToInterval(SelectedEnergy + (double)numericUpDownUpperBackgroundWindow.Value);

			labelLowerBackground.Text = string.Format("({0:F2} keV)", SelectedEnergy - lowerBackgroundEnergy);
			labelUpperBackground.Text = string.Format("({0:F2} keV)", upperBackgroundEnergy - SelectedEnergy);
		}

		private void numericUpDownUpperBackgroundWindow_ValueChanged(object sender, EventArgs e)
		{
			UpdateBackgroundWindowLabels();

			// The upper bin count is the channel span from the line to the snapped edge, rounded
			// up.
			double upperBackgroundEnergy = _spectrum.energyCalib.CeilEnergyToInterval((double)numericUpDownUpperBackgroundWindow.Value + SelectedEnergy);
			_calculator.UpperBackgroundBins = (int)Math.Ceiling(_spectrum.energyCalib.EnergyRangeToChannels(SelectedEnergy, upperBackgroundEnergy));
		}

		private void numericUpDownLowerBackgroundWindow_ValueChanged(object sender, EventArgs e)
		{
			UpdateBackgroundWindowLabels();

			// The lower span runs from the snapped lower edge up to the line, rounded up to whole
			// bins.
			double lowerBackgroundEnergy = _spectrum.energyCalib.FloorEnergyToInterval(SelectedEnergy - (double)numericUpDownLowerBackgroundWindow.Value);
			_calculator.LowerBackgroundBins = (int)Math.Ceiling(_spectrum.energyCalib.EnergyRangeToChannels(lowerBackgroundEnergy, SelectedEnergy));
		}

		private void energyLineCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			MSEnergyLine energyLine = energyLineCombo.SelectedItem as MSEnergyLine;
			_calculator.EnergyLine = energyLine;

			if (energyLine != null)
			{
				// With no line selected the calculator's line is cleared and the probability shows
				// "---".
				probabilityOutLabel.Text = energyLine.EmissionProbability.ToString();
			}
			else
			{
				probabilityOutLabel.Text = "---";
			}
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			// The caller reads SelectedEnergy and the efficiency properties after an OK result.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void EfficiencyCalibrationPointForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Runs on every close, including Cancel and the close box, so the next dialog starts
			// with these inputs.
			_lastActivity = _calculator.SourceActivity;
			_lastUncertainty = _calculator.ActivityUncertainty;
			_lastActivityDate = _calculator.SourceActivityDate;
			RadiationSource source = _calculator.EnergyLine != null ? _calculator.EnergyLine.RadiationSource : null;
			_lastRadiationSource = source != null ? (source as MSRadiationSource).DBId : Guid.Empty;
		}
	}
}
