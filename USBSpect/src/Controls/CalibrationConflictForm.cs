/*
 * Shows two caller-supplied choices as radio buttons, the first preselected, and Apply closes the
 * dialog with OK.
 */
using System.Windows.Forms;

namespace USBSpect.Controls
{
    public partial class CalibrationConflictForm : Form
    {
        public enum Options
        {
            First,
            Second
        }

        public Options SelectedOption
        {
            // Any state other than the first option being checked reports Second.
            get { return optionOneRadio.Checked ? Options.First : Options.Second; }
        }

        public CalibrationConflictForm(string optOneText, string optTwoText)
        {
            InitializeComponent();
            optionOneRadio.Text = optOneText;
            optionTwoRadio.Text = optTwoText;
        }
    }
}
