using System;
using System.Windows.Forms;

namespace USBSpect.Controls
{
    /// <summary>
    /// Asks for the name of a favourite efficiency calibration; a blank name is refused.
    /// </summary>
    public partial class FavouriteEfficiencyCalibrationNameForm : Form
    {
        public FavouriteEfficiencyCalibrationNameForm()
        {
            InitializeComponent();
        }

        public string ConfigName
        {
            get { return nameText.Text.Trim(); }
            set { nameText.Text = value; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (ConfigName.Length == 0)
            {
                MessageBox.Show(this, "Please enter a name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
