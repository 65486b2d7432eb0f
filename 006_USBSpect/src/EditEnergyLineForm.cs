using System.Windows.Forms;
using USBSpect.Model;
using SpectLibrary;

namespace USBSpect
{
    public partial class EditEnergyLineForm : Form
    {
        public EditEnergyLineForm(MSEnergyLine editLine)
        {
            this.EnergyLine = editLine;

            // Controls exist only after this call, which also sets each value to 0, so fill them
            // afterwards.
            InitializeComponent();

            this.nuclideLabel.Text = editLine.RadiationSource.Name;
            this.energyNumeric.Value = editLine.Energy;
            this.relativeIntensityNumeric.Value = editLine.RelativeIntensity;
            this.intensityNumeric.Value = editLine.Intensity;
        }

        private EnergyLine EnergyLine { get; set; }
    }
}
