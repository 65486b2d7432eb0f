/*
 * Shows the analysis settings held in an AnalysisConfig and writes each edit straight back to it.
 * Each control's change handler updates the config as the user edits, and the config's
 * PropertyChanged event calls UpdateDisplay so outside changes show up in the controls. Half-lives
 * are stored in seconds but shown in a unit chosen per box, and _updatingDisplay stops the unit
 * boxes from writing back while the display is being refreshed. The window position is restored on
 * load and saved when the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using USBSpect.Controls;
using static USBSpect.DisplayFormat;

namespace USBSpect
{
    public partial class PeakAnalysisOptionsForm : DialogWindowBase
    {
        /// <summary>
        /// Null until a config is assigned. While it is null, every handler returns early and the
        /// filter controls are disabled.
        /// </summary>
        private AnalysisConfig _analysisConfig;
        /// <summary>
        /// True only while UpdateDisplay runs. Only the two unit combo handlers check it, so the
        /// other ValueChanged handlers still run during a refresh and write the shown values back
        /// into the config.
        /// </summary>
        private bool _updatingDisplay;
        /// <summary>
        /// Seconds per half-life unit, indexed to match the Seconds, Hours, Days and Years entries
        /// in the unit combo boxes. The year uses 365.242 days, so one year is 31,556,908.8
        /// seconds.
        /// </summary>
        double[] halfLifeUnitFactor = new double[]{1, 60*60, 60*60*24, 60*60*24*365.242};

        public AnalysisConfig AnalysisConfig
        {
            get { return _analysisConfig; }
            set
            {
                // Assigning the same instance again does nothing, so handlers are not subscribed
                // twice.
                if (!ReferenceEquals(_analysisConfig, value))
                {
                    // Validate raises Validating on the focused control first. This commits a
                    // half-life still being typed to the old config before the config is swapped.
                    Validate();
                    if (_analysisConfig != null)
                    {
                        _analysisConfig.PropertyChanged -= _analysisConfig_PropertyChanged;
                    }

                    _analysisConfig = value;

                    if (_analysisConfig != null)
                    {
                        _analysisConfig.PropertyChanged += _analysisConfig_PropertyChanged;
                    }

                    // Passing true picks fresh display units for the new config's half-lives.
                    UpdateDisplay(true);
                }
            }
        }

        private void _analysisConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Passing false keeps the units the user picked, so an outside change does not reset
            // the unit combos.
            UpdateDisplay(false);
        }

        public PeakAnalysisOptionsForm()
        {
            InitializeComponent();
            var units = new[]{"Seconds", "Hours", "Days", "Years"};
            comboBoxMinHalfLifeUnits.DataSource = new BindingSource(units, string.Empty);
            comboBoxMaxHalfLifeUnits.DataSource = new BindingSource(units, string.Empty);
            // Set while AnalysisConfig is still null, so the selection handlers return without
            // touching any config.
            comboBoxMinHalfLifeUnits.SelectedIndex = 0;
            comboBoxMaxHalfLifeUnits.SelectedIndex = 0;
            // The items are the X values of the Maths tables. The selection handlers later cast
            // SelectedItem to double, and UpdateDisplay selects the config's level by value.
            comboBoxPeakROIWidthConfidence.DataSource = new BindingSource(Maths.Normal2TailedPeakROIWidth.Select(x => x.X).ToList(), string.Empty);
            comboBoxCriticalConfidence.DataSource = new BindingSource(Maths.Normal1TailedConfidence.Select(x => x.X).ToList(), string.Empty);
            comboBoxConfidenceConfidence.DataSource = new BindingSource(Maths.Normal2TailedConfidence.Select(x => x.X).ToList(), string.Empty);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitialisePosition(AppSettings.Instance.AnalysisOptionsFormPosition);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            AppSettings.Instance.AnalysisOptionsFormPosition = new Rectangle(Location, Size);
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Returns the largest unit in which the value is at least 1, checking from Years down to
        /// Hours. For example, 7200 s gives 7200/86400 &lt; 1 for Days but 7200/3600 = 2 for Hours,
        /// so it returns 1. Zero, negative and sub-hour values fall through to 0 (Seconds).
        /// </summary>
        int DetermineHalflifeUnits(double valInSeconds)
        {
            for(int i=halfLifeUnitFactor.Length-1; i!=0; --i)
            {
                if (valInSeconds / halfLifeUnitFactor[i] >= 1)
                    return i;
            }
            return 0;
        }
        public void UpdateDisplay(bool determineHalflifeUnits)
        {
            _updatingDisplay = true;

            var enabled = AnalysisConfig != null;
            if (enabled)
            {
                //For the background window
                numericUpDownLowerBackgroundWindow.Value = (decimal)AnalysisConfig.LowerBackgroundWindowEnergy;
                numericUpDownUpperBackgroundWindow.Value = (decimal)AnalysisConfig.UpperBackgroundWindowEnergy;

                //For the confidence statistics
                comboBoxPeakROIWidthConfidence.SelectedItem = AnalysisConfig.PeakROIWidthConfidenceLevel;
                comboBoxCriticalConfidence.SelectedItem = AnalysisConfig.CriticalLimitConfidenceLevel;
                comboBoxConfidenceConfidence.SelectedItem = AnalysisConfig.ConfidenceLimitConfidenceLevel;

                //For the identification filter settings
                numericUpDownEnergyMax.Value = (decimal) AnalysisConfig.AnalysisFilter.MaximumEnergy;
                numericUpDownEnergyMin.Value = (decimal) AnalysisConfig.AnalysisFilter.MinimumEnergy;

                if(determineHalflifeUnits)
                {
                    comboBoxMinHalfLifeUnits.SelectedIndex = DetermineHalflifeUnits(AnalysisConfig.AnalysisFilter.MinimumHalfLife);
                    comboBoxMaxHalfLifeUnits.SelectedIndex = DetermineHalflifeUnits(AnalysisConfig.AnalysisFilter.MaximumHalfLife);
                }
                // Converts seconds to the selected unit. For example, 172800 s shown in Days gives
                // 2.
                textBoxMinHalfLife.Text = GetHalfLifeThresholdDisplayString(AnalysisConfig.AnalysisFilter.MinimumHalfLife/halfLifeUnitFactor[comboBoxMinHalfLifeUnits.SelectedIndex]);
                textBoxMaxHalfLife.Text = GetHalfLifeThresholdDisplayString(AnalysisConfig.AnalysisFilter.MaximumHalfLife/halfLifeUnitFactor[comboBoxMaxHalfLifeUnits.SelectedIndex]);

                //Identification algorithm parameters
                numericUpDownFWnMN.Value = (decimal)AnalysisConfig.AnalysisFilter.FwnmN;
                // The config stores a fraction and the box shows a percentage, so 0.005 is
                // displayed as 0.5.
                numericUpDownMinimumIntensity.Value = (decimal)(AnalysisConfig.AnalysisFilter.MinimumRelativeIntensity * 100.0);
            }
            else
            {
                // With no config, the filter values are reset and disabled below. The background
                // window and confidence controls keep their last values and stay enabled.
                numericUpDownEnergyMax.Value = 0;
                numericUpDownEnergyMin.Value = 0;
                textBoxMaxHalfLife.Text = "0";
                textBoxMinHalfLife.Text = "0";
                numericUpDownFWnMN.Value = numericUpDownFWnMN.Minimum;
                numericUpDownMinimumIntensity.Value = numericUpDownMinimumIntensity.Minimum;
            }

            numericUpDownEnergyMin.Enabled = enabled;
            numericUpDownEnergyMax.Enabled = enabled;
            textBoxMaxHalfLife.Enabled = enabled;
            textBoxMinHalfLife.Enabled = enabled;
            numericUpDownFWnMN.Enabled = enabled;
            numericUpDownMinimumIntensity.Enabled = enabled;

            UpdateBackgroundLabels();

            _updatingDisplay = false;
        }

        private void comboBoxMinHalfLifeUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the number in the text box and applies it in the new unit. For example, text
            // "2" switched to Days sets MinimumHalfLife to 172800 s. Text that does not parse
            // leaves the config unchanged.
            if ((AnalysisConfig != null) && (!_updatingDisplay))
            {
                if (double.TryParse(textBoxMinHalfLife.Text, out var val))
                {
                    AnalysisConfig.AnalysisFilter.MinimumHalfLife = val * halfLifeUnitFactor[comboBoxMinHalfLifeUnits.SelectedIndex];
                }
            }
        }

        private void comboBoxMaxHalfLifeUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((AnalysisConfig != null) && (!_updatingDisplay))
            {
                if (double.TryParse(textBoxMaxHalfLife.Text, out var val))
                {
                    AnalysisConfig.AnalysisFilter.MaximumHalfLife = val * halfLifeUnitFactor[comboBoxMaxHalfLifeUnits.SelectedIndex];
                }
            }
        }

        private void textBoxMinHalfLife_Validating(object sender, CancelEventArgs e)
        {
            if (AnalysisConfig == null)
                return;

            double val = 0.0;
            // An empty box is read as 0, and the tooltip describes 0 as disabling the limit.
            if (String.IsNullOrEmpty(textBoxMinHalfLife.Text))
            {
                textBoxMinHalfLife.Text = "0";
                AnalysisConfig.AnalysisFilter.MinimumHalfLife = 0;
                return;
            }

            // The null format provider means the current culture's number format is used.
            // Cancelling keeps focus in the box until the text parses.
            if (!double.TryParse(textBoxMinHalfLife.Text, System.Globalization.NumberStyles.Float, null, out val))
                e.Cancel = true;
            else
            {
                AnalysisConfig.AnalysisFilter.MinimumHalfLife = val*halfLifeUnitFactor[comboBoxMinHalfLifeUnits.SelectedIndex];
            }
        }

        /// <summary>
        /// Only colours the box as the user types; the config is written on Validating or a unit
        /// change. Empty text or a non-negative number counts as valid, and anything else turns the
        /// box pink.
        /// </summary>
        private void textBoxMinHalfLife_TextChanged(object sender, EventArgs e)
        {
            if (AnalysisConfig == null)
                return;

            bool valid = true;
            double val = 0;
            if (double.TryParse(textBoxMinHalfLife.Text, System.Globalization.NumberStyles.Float, null, out val))
            {
                if (val < 0)
                    valid = false;
            }
            else
            {
                valid = textBoxMinHalfLife.Text.Length == 0;
            }

            textBoxMinHalfLife.BackColor = valid ? Color.White : Color.FromArgb(252, 151, 151);
        }

        /// <summary>
        /// Same rules as the minimum box: empty becomes 0, text that does not parse cancels, and a
        /// parsed value is converted to seconds with the selected unit's factor.
        /// </summary>
        private void textBoxMaxHalfLife_Validating(object sender, CancelEventArgs e)
        {
            if (AnalysisConfig == null)
                return;

            double val = 0.0;
            if (String.IsNullOrEmpty(textBoxMaxHalfLife.Text))
            {
                textBoxMaxHalfLife.Text = "0";
                AnalysisConfig.AnalysisFilter.MaximumHalfLife = 0;
                return;
            }

            if (!double.TryParse(textBoxMaxHalfLife.Text, System.Globalization.NumberStyles.Float, null, out val))
                e.Cancel = true;
            else
            {
                AnalysisConfig.AnalysisFilter.MaximumHalfLife = val*halfLifeUnitFactor[comboBoxMaxHalfLifeUnits.SelectedIndex];
            }

        }

        /// <summary>
        /// Colours the box only, with the same validity rule as the minimum half-life box.
        /// </summary>
        private void textBoxMaxHalfLife_TextChanged(object sender, EventArgs e)
        {
            if (AnalysisConfig == null)
                return;

            bool valid = true;
            double val = 0;
            if (double.TryParse(textBoxMaxHalfLife.Text, System.Globalization.NumberStyles.Float, null, out val))
            {
                if (val < 0)
                    valid = false;
            }
            else
            {
                valid = textBoxMaxHalfLife.Text.Length == 0;
            }

            textBoxMaxHalfLife.BackColor = valid ? Color.White : Color.FromArgb(252, 151, 151);
        }

        /// <summary>
        /// Turns the displayed percentage back into a fraction, so 0.5 is stored as 0.005.
        /// </summary>
        private void numericUpDownMinimumIntensity_ValueChanged(object sender, EventArgs e)
        {
            if (AnalysisConfig != null)
                AnalysisConfig.AnalysisFilter.MinimumRelativeIntensity = (double) numericUpDownMinimumIntensity.Value/100.0;
        }

        private void numericUpDownEnergyMin_ValueChanged(object sender, EventArgs e)
        {
            if (AnalysisConfig != null)
              AnalysisConfig.AnalysisFilter.MinimumEnergy = (double)numericUpDownEnergyMin.Value;
        }

        private void numericUpDownEnergyMax_ValueChanged(object sender, EventArgs e)
        {
            if (AnalysisConfig != null)
                AnalysisConfig.AnalysisFilter.MaximumEnergy = (double)numericUpDownEnergyMax.Value;
        }

        private void numericUpDownFWnMN_ValueChanged(object sender, EventArgs e)
        {
            if (AnalysisConfig != null)
                AnalysisConfig.AnalysisFilter.FwnmN = (double) numericUpDownFWnMN.Value;
        }

        /// <summary>
        /// The unboxing cast needs SelectedItem to be a boxed double, as the table X values bound
        /// in the constructor are.
        /// </summary>
        private void comboBoxPeakROIWidthConfidence_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (AnalysisConfig != null)
                AnalysisConfig.PeakROIWidthConfidenceLevel = (double)comboBoxPeakROIWidthConfidence.SelectedItem;
        }

        private void comboBoxCriticalConfidence_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (AnalysisConfig != null)
                AnalysisConfig.CriticalLimitConfidenceLevel = (double)comboBoxCriticalConfidence.SelectedItem;
        }

        private void comboBoxConfidenceConfidence_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (AnalysisConfig != null)
                AnalysisConfig.ConfidenceLimitConfidenceLevel = (double)comboBoxConfidenceConfidence.SelectedItem;
        }

        /// <summary>
        /// Rounds each window up to a whole number of spectrometer energy steps and shows the
        /// result. For example, an interval of 0.73 keV and a window of 10 keV gives ceil(13.70) =
        /// 14 steps, shown as "(10.22 keV)".
        /// </summary>
        private void UpdateBackgroundLabels()
        {
            if (AnalysisConfig != null)
            {
                var converter = USBSpectrometer.USBSpectrometerInstance;
                var interval = converter.EnergyInterval;

                labelLowerBackground.Text = String.Format("({0:F2} keV)", interval * Math.Ceiling((double)numericUpDownLowerBackgroundWindow.Value / interval));
                labelUpperBackground.Text = String.Format("({0:F2} keV)", interval * Math.Ceiling((double)numericUpDownUpperBackgroundWindow.Value / interval));
            }
            else
            {
                labelLowerBackground.Text = "(- keV)";
                labelUpperBackground.Text = "(- keV)";
            }
        }

        /// <summary>
        /// The label is refreshed here because it depends on the window value just written to the
        /// config.
        /// </summary>
        private void numericUpDownLowerBackgroundWindow_ValueChanged(object sender, EventArgs e)
        {
            if (AnalysisConfig != null)
            {
                AnalysisConfig.LowerBackgroundWindowEnergy = (double)numericUpDownLowerBackgroundWindow.Value;
                UpdateBackgroundLabels();
            }
        }

        private void numericUpDownUpperBackgroundWindow_ValueChanged(object sender, EventArgs e)
        {
            if (AnalysisConfig != null)
            {
                AnalysisConfig.UpperBackgroundWindowEnergy = (double)numericUpDownUpperBackgroundWindow.Value;
                UpdateBackgroundLabels();
            }
        }
    }
}
