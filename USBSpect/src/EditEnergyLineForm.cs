/*
 * Dialog that edits one energy line in place: it shows the nuclide name, loads energy and both
 * intensities into numeric boxes, and writes them back only on a validated Save; Cancel changes
 * nothing.
 */
using System.Windows.Forms;
using USBSpect.Model;

namespace USBSpect
{
    public partial class EditEnergyLineForm : Form
    {
        public EditEnergyLineForm(MSEnergyLine editLine)
        {
            this.EnergyLine = editLine;

            // Must run before the lines below, which set controls that are created here.
            InitializeComponent();

            this.nuclideLabel.Text = editLine.RadiationSource.Name;
            this.energyNumeric.Value = editLine.Energy;
            this.relativeIntensityNumeric.Value = editLine.RelativeIntensity;
            this.intensityNumeric.Value = editLine.Intensity;
        }

        private EnergyLine EnergyLine { get; set; }

        /// <summary>
        /// Writes the edited values back to the line; a value the boxes refuse keeps the dialog open.
        /// </summary>
        private void saveButton_Click(object sender, System.EventArgs e)
        {
            if (!ValidateChildren())
                return;
            EnergyLine.Energy = energyNumeric.Value;
            EnergyLine.RelativeIntensity = relativeIntensityNumeric.Value;
            EnergyLine.Intensity = intensityNumeric.Value;
            // Setting OK closes the modal dialog.
            DialogResult = DialogResult.OK;
        }
    }
}
