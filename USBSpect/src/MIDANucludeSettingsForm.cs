/*
 * Loads one nuclide's six dose coefficients and its correction factor into numeric boxes when the
 * form is built. On OK it checks child validation first and only then writes all seven values back
 * to the same object and closes. A failed check or Cancel therefore leaves the nuclide unchanged,
 * never half-written.
 */
using System;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Edits the MIDA dose coefficients and correction factor of one nuclide in place when OK is pressed.
    /// </summary>
    public partial class MIDANucludeSettingsForm : Form
    {
        private readonly RadiationSourceMIDA _nuclide;

        public MIDANucludeSettingsForm(RadiationSourceMIDA nuclide)
        {
            InitializeComponent();
            _nuclide = nuclide;
            // The name is only displayed; nothing here writes it back.
            nuclideLabel.Text = nuclide.RadiationSourceName;
            effectiveAdultNumeric.Value = nuclide.EffectiveAdult;
            effectiveChildNumeric.Value = nuclide.EffectiveChild;
            effectiveInfantNumeric.Value = nuclide.EffectiveInfant;
            thyroidAdultNumeric.Value = nuclide.ThyroidAdult;
            thyroidChildNumeric.Value = nuclide.ThyroidChild;
            thyroidInfantNumeric.Value = nuclide.ThyroidInfant;
            correctionFactorNumeric.Value = nuclide.CorrectionFactor;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Any Validating handler that cancels stops the click here, with the dialog still
            // open.
            if (!ValidateChildren())
                return;
            _nuclide.EffectiveAdult = effectiveAdultNumeric.Value;
            _nuclide.EffectiveChild = effectiveChildNumeric.Value;
            _nuclide.EffectiveInfant = effectiveInfantNumeric.Value;
            _nuclide.ThyroidAdult = thyroidAdultNumeric.Value;
            _nuclide.ThyroidChild = thyroidChildNumeric.Value;
            _nuclide.ThyroidInfant = thyroidInfantNumeric.Value;
            _nuclide.CorrectionFactor = correctionFactorNumeric.Value;
            DialogResult = DialogResult.OK;
        }
    }
}
