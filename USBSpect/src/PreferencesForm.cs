using System;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Display preferences: auto scale by the active spectrum only (returned to the caller) and
    /// the energy interpolation settings (written to AppSettings on OK).
    /// </summary>
    public partial class PreferencesForm : Form
    {
        public PreferencesForm()
        {
            InitializeComponent();
            interpolateIntegersCheck.Checked = AppSettings.Instance.InterpolateIntegersOnly;
            slopeHalfWidthNumeric.Value = Math.Max(slopeHalfWidthNumeric.Minimum, Math.Min(slopeHalfWidthNumeric.Maximum, AppSettings.Instance.InterpolationSlopeHalfWidth));
        }

        public bool AutoScaleActiveSpectrumOnly
        {
            get { return autoScaleActiveCheck.Checked; }
            set { autoScaleActiveCheck.Checked = value; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            AppSettings.Instance.InterpolateIntegersOnly = interpolateIntegersCheck.Checked;
            // As the ribbon's time boxes do, the typed text is taken: Mono's box may keep a first
            // typed number without taking it into Value.
            decimal typed;
            if (decimal.TryParse(slopeHalfWidthNumeric.Text, out typed))
                slopeHalfWidthNumeric.Value = Math.Max(slopeHalfWidthNumeric.Minimum, Math.Min(slopeHalfWidthNumeric.Maximum, typed));
            AppSettings.Instance.InterpolationSlopeHalfWidth = (int)slopeHalfWidthNumeric.Value;
            DialogResult = DialogResult.OK;
        }
    }
}
