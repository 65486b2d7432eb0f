using System;
using System.Text;
using System.Windows.Forms;

namespace AutoUpdate
{
    /// <summary>
    /// Offers an update found by a check: its version, release date and the changes of every update
    /// between the running version and it. Yes (Download) asks the caller to download it.
    /// </summary>
    public partial class UpdateDetailsDialog : Form
    {
        private bool m_requiresNewLicence;

        public UpdateDetailsDialog(AutoUpdateManager manager, string productName, UpdateDesc update)
        {
            InitializeComponent();

            m_requiresNewLicence = update.LicenceVersion > Settings.LicenceVersion;
            Text = productName + " Update";
            labelTitle.Text = string.Format("A new version of {0} is available.", productName);
            labelVersion.Text = string.Format("Version {0} (you have {1}), released {2:d}", update.UpdateVersion, Settings.CurrentVersion, update.ReleaseDate);
            labelNotes.Text = m_requiresNewLicence ? "This update needs a new licence." : (update.ForcedUpdate ? "This is an important update." : "");
            checkBoxIgnore.Visible = m_requiresNewLicence;
            checkBoxIgnore.Checked = Settings.IgnoreLastCheckedVersion;

            //the changes of each update the user would get, newest first
            StringBuilder changes = new StringBuilder();
            for (int i = manager.Updates.Count - 1; i >= 0; i--)
            {
                UpdateDesc desc = manager.Updates[i];
                if (desc.UpdateVersion <= update.UpdateVersion && !(desc.UpdateVersion <= Settings.CurrentVersion) && !string.IsNullOrEmpty(desc.ChangesText))
                {
                    changes.AppendFormat("{0}:{1}{2}{1}{1}", desc.UpdateVersion, Environment.NewLine, desc.ChangesText);
                }
            }
            textBoxChanges.Text = changes.ToString().TrimEnd();
        }

        private void UpdateDetailsDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            //the manager saves the settings once this dialog returns
            if (m_requiresNewLicence)
            {
                Settings.IgnoreLastCheckedVersion = checkBoxIgnore.Checked;
            }
        }
    }
}
