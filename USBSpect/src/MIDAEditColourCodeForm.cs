/*
 * Copies a colour code's fields into the controls when the form is built, and lets the colour
 * button change only the panel's background. On OK, it writes the trimmed name, both thresholds
 * and the panel colour back to the same object, but only after the name and child validation
 * checks pass. Until then the code object is untouched, so Cancel discards every edit.
 */
using System;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Edits a MIDA report colour code in place when OK is pressed: its name, thresholds and colour.
    /// </summary>
    public partial class MIDAEditColourCodeForm : Form
    {
        private readonly MIDAColourCode _code;

        public MIDAEditColourCodeForm(MIDAColourCode code)
        {
            InitializeComponent();
            _code = code;
            nameText.Text = code.Name;
            airborneActivityNumeric.Value = code.AirborneActivityThreshold;
            evacuationERLNumeric.Value = code.EvacuationERLThreshold;
            colourPanel.BackColor = code.VisualColour;
        }

        private void colourButton_Click(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                // Starting the picker at the panel colour means that cancelling it keeps the
                // colour already shown.
                dialog.Color = colourPanel.BackColor;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    colourPanel.BackColor = dialog.Color;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // A name made only of spaces counts as empty, and returning without setting
            // DialogResult leaves the dialog open.
            if (nameText.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Please enter a name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // ValidateChildren is false when any control's Validating handler cancels, and then
            // nothing has been written yet.
            if (!ValidateChildren())
                return;
            _code.Name = nameText.Text.Trim();
            _code.AirborneActivityThreshold = airborneActivityNumeric.Value;
            _code.EvacuationERLThreshold = evacuationERLNumeric.Value;
            _code.VisualColour = colourPanel.BackColor;
            // Setting DialogResult closes the modal form with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
