/*
 * Lets a host application check a remote server for newer versions, download one, and later unpack
 * and launch its installer, all through one background worker. Init must run first: it puts the
 * application name and version into the shared static Settings, loads the persisted settings and
 * hooks the worker's completion and progress events. CheckForUpdate and DownloadUpdate both start
 * that same worker after setting its State. The completion handler reads that State back to decide
 * whether to raise OnUpdateAvailable/OnNoUpdate or OnFileDownloaded. CheckForLocalUpdateFile and
 * InstallLocalUpdateFile act on the zip the worker leaves at its DownloadedFilePath, which
 * persists across restarts.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace AutoUpdate
{
    public class AutoUpdateManager
    {
        /// <summary>
        /// requiresNewLicence is true only when the check ended with SuccessNoLicence, meaning the
        /// offered version needs a higher licence than the one passed to CheckForUpdate.
        /// </summary>
        public delegate void OnUpdateAvailableDelegate(UpdateDesc latestVersion, bool requiresNewLicence);
        /// <summary>
        /// Raised with the worker's result code for "nothing new", a suppressed licence upgrade,
        /// and every failure code, so listeners must inspect code to tell these apart.
        /// </summary>
        public delegate void OnNoUpdateAvailable(UpdateErrorCode code);
        public delegate void OnFileDownloadedDelegate(UpdateErrorCode errorCode, string filePath);
        public delegate void OnDownloadProgressDelegate(int percentage);

        /// <summary>
        /// One worker serves both checking and downloading, so the IsBusy tests below keep a check
        /// and a download from overlapping.
        /// </summary>
        private AutoUpdateWorker m_updateTask = new AutoUpdateWorker();

        /// <summary>
        /// Kept from the latest CheckForUpdate call so the completion handler can skip the
        /// ignore-this-version rule for forced checks.
        /// </summary>
        private bool m_checkForced;

        //Called whenever a new update is found
        public event OnUpdateAvailableDelegate OnUpdateAvailable;

        //Called whenever we connected to the update server and didn't find any new updates
        public event OnNoUpdateAvailable OnNoUpdate;

        //Called whenever the new update has been downloaded
        public event OnFileDownloadedDelegate OnFileDownloaded;

        //Called during the download process so you can update progress status
        public event OnDownloadProgressDelegate OnDownloadProgress;

        /// <summary>
        /// Returns the worker's list, which each successful check replaces with the server's
        /// entries for this application, sorted by licence then version; it stays empty until a
        /// check finds the application.
        /// </summary>
        public System.Collections.Generic.List<UpdateDesc> Updates
        {
            get
            {
                return m_updateTask.Updates;
            }
        }

        /// <summary>
        /// Init our Settings.ApplicationName and Settings.CurrentVersion so we can have these available for all our tasks
        /// </summary>
        /// <returns>true if succeeded</returns>
        public bool Init(string applicationName, VersionNumber currentVersion)
        {
            // Returning here happens before the handlers are attached, so after a failed Init no
            // events will ever fire.
            if (string.IsNullOrEmpty(applicationName))
            {
                return false;
            }

            // Every successful call attaches the handlers again, so Init should run once per
            // manager or each event is raised once per call.
            m_updateTask.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(m_updateTask_RunWorkerCompleted);
            m_updateTask.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(m_updateTask_ProgressChanged);

            Settings.ApplicationName = applicationName;
            Settings.CurrentVersion = currentVersion;
            // ApplicationName must already be set here because LoadSettings builds the settings
            // file path from it.
            Settings.LoadSettings();

            //if the settings xml doesn't exist or is corrupt we try and fix it up now
            if (Settings.LastInstalledVersion.ToString() == "0.0.0.0")
            {
                // LoadSettings leaves a zero version when the file or element is missing; seeding
                // it with the running version stops CheckForLocalUpdateFile from treating the
                // first run as a version change and wiping the download folder.
                Settings.LastInstalledVersion = currentVersion; 
                Settings.SaveSettings();
            }
            return true;
        }

        /// <summary>
        /// Only downloads report progress, since the worker enables WorkerReportsProgress just for
        /// that task; BackgroundWorker raises this on the context that called RunWorkerAsync.
        /// </summary>
        void m_updateTask_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (OnDownloadProgress != null)
            {
                OnDownloadProgress(e.ProgressPercentage);
            }
        }

        /// <summary>
        /// The worker's State still holds what CheckForUpdate or DownloadUpdate set before starting
        /// it, which is how this handler knows which task finished.
        /// </summary>
        void m_updateTask_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            AutoUpdateWorker sender_task = sender as AutoUpdateWorker;
            if (sender_task.State == AutoUpdateWorker.TaskState.CheckingVersion)
            {
                UpdateErrorCode result = (UpdateErrorCode)e.Result;

                // Only outcomes where the server was reached advance the timer; ConnectionError,
                // DataCorrupt and Unknown leave LastCheckTime alone so the next CheckForUpdate
                // call retries at once.
                bool resetTimer = false;
                UpdateDesc update = sender_task.UpdateDetails;
                switch (result)
                {
                    case UpdateErrorCode.Success:
                        if (OnUpdateAvailable != null)
                            OnUpdateAvailable(update, false);
                        resetTimer = true;
                        break;

                    // The worker returns this when the newest candidate needs a higher licence and
                    // no licence-covered newer update exists.
                    case UpdateErrorCode.SuccessNoLicence:
                        //if the user doesn't want to be told about this particular version, and we're not doing a forceable check then carry on without notifying
                        if (!m_checkForced && Settings.IgnoreLastCheckedVersion && update.UpdateVersion.CompareTo(Settings.LastCheckedVersion) == 0)
                        {
                            // A suppressed upgrade still reaches OnNoUpdate, carrying
                            // SuccessNoLicence rather than SuccessNoUpdates, so listeners can tell
                            // it apart.
                            if (OnNoUpdate != null)
                                OnNoUpdate(result);
                        }
                        else
                        {
                            if (OnUpdateAvailable != null)
                                OnUpdateAvailable(update, true);
                        }
                        resetTimer = true;
                        break;

                    case UpdateErrorCode.SuccessNoUpdates:
                        if (OnNoUpdate != null)
                            OnNoUpdate(result);
                        resetTimer = true;
                        break;

                    case UpdateErrorCode.ConnectionError:
                    default:
                        if (OnNoUpdate != null)
                            OnNoUpdate(result);
                        break;
                }

                if (resetTimer)
                {
                    // Only the date is stored, so with UpdateFrequency 7 a check made at 15:00 on
                    // day D next becomes due at midnight starting day D+7.
                    Settings.LastCheckTime = System.DateTime.Now.Date;
                }
                // Written on every check, failures included (then it becomes zero because update
                // is null); the comparison above runs before this overwrite. Example: check one
                // finds 2.0 needing a licence and notifies, saving 2.0; check two finds 2.0 again
                // with IgnoreLastCheckedVersion set and raises OnNoUpdate instead.
                Settings.LastCheckedVersion = (update != null ? update.UpdateVersion : new VersionNumber(0, 0, 0, 0));
                Settings.SaveSettings();
            }
            else if (sender_task.State == AutoUpdateWorker.TaskState.DownloadingUpdate)
            {
                UpdateErrorCode result = (UpdateErrorCode)e.Result;

                // The path is passed whatever the result; a file exists there only after Success
                // or from an earlier successful download.
                if (OnFileDownloaded != null)
                    OnFileDownloaded(result, sender_task.DownloadedFilePath);
            }
        }

        /// <summary>
        /// Checks for updates on the update servers - first it checks if a check is required based on time since
        /// the last check (Settings.UpdateFrequency days unless force is true.) will not check if already running so can be called on update
        /// or continuously if required (no need to wait for it to finish)
        /// </summary>
        /// <param name="force">Whether or not to force check</param>
        /// <returns>whether a check was started or not</returns>
        public bool CheckForUpdate(int highestValidLicence, bool force)
        {
            // Stored even when no check starts, because the worker reads Settings.LicenceVersion
            // on its own thread when a check does run.
            Settings.LicenceVersion = highestValidLicence;
            m_checkForced = force;
            // Example: with LastCheckTime at DateTime.MinValue, as after a version change or a
            // missing settings file, the sum is far in the past so a check is always due.
            if ((force || DateTime.Now >= Settings.LastCheckTime + TimeSpan.FromDays(Settings.UpdateFrequency)))
            {
                // Returns false while any task is running, including a download, so callers may
                // poll this freely.
                if (!m_updateTask.IsBusy)
                {
                    // State must be set before RunWorkerAsync because OnDoWork switches on it.
                    m_updateTask.State = AutoUpdateWorker.TaskState.CheckingVersion;
                    m_updateTask.RunWorkerAsync();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Downloads the given update, normally one of the Updates found by the last check for update call
        /// </summary>
        public bool DownloadUpdate(UpdateDesc update)
        {
            // A running check or download is left untouched and the request is dropped.
            if (m_updateTask.IsBusy)
            {
                return false;
            }

            m_updateTask.State = AutoUpdateWorker.TaskState.DownloadingUpdate;
            // The worker builds the download URL and verifies the CRC from this object; a null
            // update ends the task with Unknown because its exception is caught there.
            m_updateTask.UpdateDetails = update;
            m_updateTask.RunWorkerAsync();
           
            return true;
        }

        /// <summary>
        /// Check for the existance of an update in a local folder that can then be installed after some sanity checks
        /// the sanity checks it does ensure that we wont install it if its the same version as the current one
        /// and will also delete the update if the installed product version has changed since it was downloaded
        /// to install the update call InstallLocalUpdateFile
        /// please ensure the exe is closed before calling this
        /// </summary>
        public bool CheckForLocalUpdateFile()
        {
            //the following code means we can detect a change of product version and then save anything that can then be used to
            //detect if an update has failed (because the update will remove the file from the computer)

            bool newVersion = Settings.LastInstalledVersion.CompareTo(Settings.CurrentVersion) != 0;

            // Example: settings record 1.0 but the application now runs as 1.1, meaning an
            // installer ran since the last call.
            if (newVersion)
            {
                Settings.LastInstalledVersion = Settings.CurrentVersion;
                // Resetting to MinValue makes the next CheckForUpdate run regardless of
                // UpdateFrequency.
                Settings.LastCheckTime = DateTime.MinValue;
                Settings.SaveSettings();
            }

            if (File.Exists(m_updateTask.DownloadedFilePath))
            {
                if (newVersion)
                {
                    // A zip downloaded for the previous installed version is stale, so it and any
                    // extracted installer folder are removed and nothing is offered.
                    File.Delete(m_updateTask.DownloadedFilePath);
                    string innerDirectory = Path.GetDirectoryName(m_updateTask.DownloadedFilePath);

                    innerDirectory += "\\installer";

                    if (Directory.Exists(innerDirectory))
                    {
                        Directory.Delete(innerDirectory, true);
                    }

                    return false;
                }

                // True only when a downloaded zip exists and the installed version is unchanged
                // since the last call.
                return true;
            }

            return false;
        }

        /// <summary>
        /// If CheckForLocalUpdateFile returns true then this will install the update file after performing some sanity checks
        /// </summary>
        public bool InstallLocalUpdateFile()
        {
            try
            {
                if (!File.Exists(m_updateTask.DownloadedFilePath))
                {
                    return false;
                }

                string innerDirectory = Path.GetDirectoryName(m_updateTask.DownloadedFilePath);

                innerDirectory += "\\installer";
                
                // A previous extraction is removed first because ExtractToDirectory throws when a
                // target file already exists.
                if (Directory.Exists(innerDirectory))
                {
                    Directory.Delete(innerDirectory, true);
                }
                Directory.CreateDirectory(innerDirectory);
                System.IO.Compression.ZipFileExtensions.ExtractToDirectory(System.IO.Compression.ZipFile.OpenRead(m_updateTask.DownloadedFilePath), innerDirectory);
                
                //run the setup exe extracted into the created directory
                Process.Start(innerDirectory + "\\setup.exe");
                // Returns as soon as setup.exe is started; it does not wait for the installer.
                return true;
            }
            catch (System.Exception)
            {
                // Any failure, such as an unreadable zip or a missing setup.exe, deletes the
                // download so CheckForLocalUpdateFile stops offering it; errors from that delete
                // are ignored.
                try
                {
                    File.Delete(m_updateTask.DownloadedFilePath);
                }
                catch
                {}

                return false;
            }
        }
    }
}
