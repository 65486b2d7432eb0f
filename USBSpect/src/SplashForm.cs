using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Shown while the main window loads: program name, version and copyright.
    /// </summary>
    public partial class SplashForm : Form
    {
        public SplashForm()
        {
            InitializeComponent();
            nameLabel.Text = ProgramInformation.NameText;
            versionLabel.Text = ProgramInformation.VersionText;
            copyrightLabel.Text = ProgramInformation.Copyright;
        }
    }
}
