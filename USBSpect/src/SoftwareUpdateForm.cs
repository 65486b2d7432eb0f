/*
 * Lets the user fetch and start a newer build when the program cannot open its database. The form
 * owns its own AutoUpdateManager and subscribes to its four events in the constructor. It starts a
 * check when first shown and on each Check click; the manager answers through OnUpdateAvailable or
 * OnNoUpdate, and after a download through OnDownloadProgress and OnFileDownloaded. m_update and
 * m_downloaded carry state between these callbacks and the Download button, which first downloads
 * and then, relabelled Install, runs the installer. Buttons are turned off while a check or
 * download runs and turned back on by the handler that ends it.
 */
using System;
using System.Windows.Forms;
using AutoUpdate;

namespace USBSpect
{
    /// <summary>
    /// Shown at start when the database is newer than this program: checks for an update at once,
    /// downloads it and starts its installer (DialogResult.OK). Cancel leaves the program.
    /// </summary>
    public partial class SoftwareUpdateForm : Form
    {
        private AutoUpdateManager m_autoUpdateMgr = new AutoUpdateManager();
        /// <summary>
        /// Passed to every update check; set once in the constructor.
        /// </summary>
        private int m_licenceVersion;
        private UpdateDesc m_update;
        /// <summary>
        /// True only between a successful download and the next new update, failed install or
        /// failed download; it decides whether the Download button downloads or installs.
        /// </summary>
        private bool m_downloaded;

        public SoftwareUpdateForm(int licenceVersion)
        {
            InitializeComponent();
            m_licenceVersion = licenceVersion;

            // The main window's manager has set the application name and version already.
            m_autoUpdateMgr.Init(Settings.ApplicationName, Settings.CurrentVersion);
            m_autoUpdateMgr.OnUpdateAvailable += new AutoUpdateManager.OnUpdateAvailableDelegate(m_autoUpdateMgr_OnUpdateAvailable);
            m_autoUpdateMgr.OnNoUpdate += new AutoUpdateManager.OnNoUpdateAvailable(m_autoUpdateMgr_OnNoUpdate);
            m_autoUpdateMgr.OnDownloadProgress += new AutoUpdateManager.OnDownloadProgressDelegate(m_autoUpdateMgr_OnDownloadProgress);
            m_autoUpdateMgr.OnFileDownloaded += new AutoUpdateManager.OnFileDownloadedDelegate(m_autoUpdateMgr_OnFileDownloaded);
        }

        /// <summary>
        /// Starts the check as soon as the form appears, so the user need not press Check first.
        /// </summary>
        private void SoftwareUpdateForm_Shown(object sender, EventArgs e)
        {
            CheckForUpdate();
        }

        private void buttonCheck_Click(object sender, EventArgs e)
        {
            CheckForUpdate();
        }

        /// <summary>
        /// A true return means the manager has begun a check whose outcome arrives later through
        /// OnUpdateAvailable or OnNoUpdate, both of which turn Check back on; on false nothing
        /// changes and the buttons stay as they were.
        /// </summary>
        private void CheckForUpdate()
        {
            if (m_autoUpdateMgr.CheckForUpdate(m_licenceVersion, true))
            {
                labelStatus.Text = "Checking for updates...";
                buttonCheck.Enabled = false;
                buttonDownload.Enabled = false;
            }
        }

        private void m_autoUpdateMgr_OnUpdateAvailable(UpdateDesc latestVersion, bool requiresNewLicence)
        {
            m_update = latestVersion;
            // A new description makes any earlier download stale, so the button goes back to
            // downloading.
            m_downloaded = false;
            labelStatus.Text = string.Format("Version {0} is available{1}.", latestVersion.UpdateVersion, requiresNewLicence ? " (it needs a new licence)" : "");
            textBoxChanges.Text = latestVersion.ChangesText;
            buttonDownload.Text = "Download";
            buttonDownload.Enabled = true;
            buttonCheck.Enabled = true;
        }

        private void m_autoUpdateMgr_OnNoUpdate(UpdateErrorCode code)
        {
            // ERR_NONE here is reported the same way as no update being found.
            if (code == UpdateErrorCode.ERR_NONE || code == UpdateErrorCode.ERR_NO_UPDATE)
                labelStatus.Text = "No newer version is available yet. Please contact Bellevex for assistance.";
            else if (code == UpdateErrorCode.ERR_CONNECTION)
                labelStatus.Text = "Unable to connect to update service. Please check your internet connection or try again later.";
            else
                labelStatus.Text = "An unexpected error occured. Please try again later.";
            // Download is left as it was, so an update found by an earlier check can still be
            // fetched.
            buttonCheck.Enabled = true;
        }

        private void buttonDownload_Click(object sender, EventArgs e)
        {
            // Enter also lands here, since this button is the form's AcceptButton.
            if (m_downloaded)
            {
                // The installer replaces this program's files, so the program ends once it has started.
                if (m_autoUpdateMgr.InstallLocalUpdateFile())
                {
                    // Setting DialogResult on a modally shown form closes it, and OK tells the
                    // caller the installer has started.
                    DialogResult = DialogResult.OK;
                    return;
                }
                m_downloaded = false;
                buttonDownload.Text = "Download";
                labelStatus.Text = "Failed to start Installer. Please download the update again.";
            }
            else if (m_autoUpdateMgr.DownloadUpdate(m_update))
            {
                // The bar is reset so a retried download starts from empty; both buttons stay off
                // until OnFileDownloaded runs.
                progressBar.Value = 0;
                progressBar.Visible = true;
                labelStatus.Text = "Downloading Update:";
                buttonDownload.Enabled = false;
                buttonCheck.Enabled = false;
            }
        }

        private void m_autoUpdateMgr_OnDownloadProgress(int percentage)
        {
            // The bar keeps its default range of 0 to 100, so the percentage must lie inside it.
            progressBar.Value = percentage;
        }

        private void m_autoUpdateMgr_OnFileDownloaded(UpdateErrorCode errorCode, string filePath)
        {
            // Only ERR_NONE sets m_downloaded; after any other code the next click downloads
            // again.
            switch (errorCode)
            {
                case UpdateErrorCode.ERR_NONE:
                    m_downloaded = true;
                    buttonDownload.Text = "Install";
                    labelStatus.Text = "An update is ready to install.";
                    break;

                case UpdateErrorCode.ERR_CONNECTION:
                    labelStatus.Text = "Unable to download update. Please try again.";
                    break;

                case UpdateErrorCode.ERR_INVALID_CHECKSUM:
                    labelStatus.Text = "Update Failed - The downloaded file is corrupted. Please try again.";
                    break;

                default:
                    labelStatus.Text = "Update Failed - Unknown Error";
                    break;
            }
            // Runs for every outcome, so the form never stays locked after a download ends.
            progressBar.Visible = false;
            buttonDownload.Enabled = true;
            buttonCheck.Enabled = true;
        }
    }
}
