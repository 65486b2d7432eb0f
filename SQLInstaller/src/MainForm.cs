/*
 * Runs a two-mode setup wizard picked by a command-line argument. "InstallSql" chains the VC++
 * 2019 runtime installer, then the SQL LocalDB MSI, each started as a process whose Exited event
 * triggers the next step. After LocalDB, the stored DBSetupVersion decides whether to detach the
 * database or finish at once. "DetachDB" jumps straight to the detach step. m_screen holds the
 * wizard's state: ChangeScreen lays out the panels from it, the detach step reads it to spot an
 * error, and the Next button reads it to decide whether to exit.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SQLInstaller
{
    public partial class MainForm : Form
    {
        private enum Screen
        {
            InstallVC,
            InstallDB,
            SetupDB,
            Complete,
            Error
        }

        /// <summary>
        /// Written to the settings file after a successful detach. P_Exited compares against it, so
        /// a machine already at this version skips the detach on later installs.
        /// </summary>
        private const int LATEST_SETUP_VERSION = 2;
        private const int SQL2008_SETUP_VERSION = 1;

        private Screen m_screen;

        private const string DefaultInstanceName = "BELLEVEX";
        private string DBName = "BellevexDB";

        public MainForm()
        {
            InitializeComponent();
            this.Visible = false;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Environment.CommandLine also includes the executable path, but that token never
            // matches either keyword. Matching ignores case and the first keyword found wins. With
            // no keyword, the loop falls through to the error screen.
            string[] cmdArgs = Environment.CommandLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string arg in cmdArgs)
            {
                if (string.Compare(arg, "DetachDB", true) == 0)
                {
                    m_screen = Screen.SetupDB;

                    ChangeScreen();

                    DetachDB();

                    return;
                }
                else if (string.Compare(arg, "InstallSql", true) == 0)
                {
                    m_screen = Screen.InstallVC;

                    ChangeScreen();

                    Installvs2019Runtimes();

                    return;
                }
            }

            DisplayErrorScreen("Invalid Usage", "An invalid argument was passed to the application");

            Visible = true;
        }

        private async void Installvs2019Runtimes()
        {
            // The await hands control back to the message loop, so Load returns and the form can
            // show its progress screen before the installer starts.
            await Task.Delay(1000);

            string exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            var proc = new ProcessStartInfo(Path.Combine(exePath, "Extras", "vc2019_redist_x64.exe"), "/install /quiet /norestart");
            // Runs the redistributable from the installer's own folder, the same layout used to
            // locate the Extras subfolder.
            proc.WorkingDirectory = Path.Combine(exePath);

            Process p = Process.Start(proc);

            if (p == null)
            {
                DisplayErrorScreen("vc++ 2019 Runtime Install Failed", "Failed to start Microsoft vc++ 2019 runtime installer");
            }
            else
            {
                // EnableRaisingEvents must be true for Exited to fire. The handler is attached
                // first so no exit can slip by unobserved.
                p.Exited += vc2019_Exited;
                p.EnableRaisingEvents = true;
            }
        }

        private void vc2019_Exited(object sender, EventArgs e)
        {
            (sender as Process).Exited -= P_Exited;

            Process p = sender as Process;

            bool success = true;

            int exitCode = p.ExitCode;

            // A set sign bit means a negative, HRESULT-style failure. For example, 0x80070005
            // fails here.
            if ((exitCode & unchecked((int)0x80000000)) != 0)
                success = false;
            // Bits in 0x00FF0000 or a small code from 1 to 255 also count as failure. So 5 fails,
            // while 0 and 3010 (0xBC2) both pass.
            if ((exitCode & 0x00FF0000) != 0 || (exitCode > 0 && exitCode <= 0xFF))
                success = false;

            if (!success)
            {
                DisplayErrorScreen("vc++ runtimes install Failed", "Failed to install Microsoft VC++ Runtimes");
                return;
            }

            // The LocalDB install starts only after the runtime installer reports success.
            InstallSql();
        }

        private void InstallSql()
        {
            string exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // Passing the license-acceptance property lets the MSI run quietly with no prompt.
            ProcessStartInfo proc = 
                new ProcessStartInfo(Path.Combine(exePath, "Extras", "SqlLocalDB_x64.msi"), "/q IACCEPTSQLLOCALDBLICENSETERMS=YES");
            proc.WorkingDirectory = Path.Combine(exePath);

            Process p = Process.Start(proc);

            if (p == null)
            {
                DisplayErrorScreen("SQL Install Failed", "Failed to start Microsoft SQL 2014 LocalDB installer");
            }
            else
            {

                p.Exited += P_Exited;
                p.EnableRaisingEvents = true;
            }
        }

        private void P_Exited(object sender, EventArgs e)
        {
            (sender as Process).Exited -= P_Exited;

            Process p = sender as Process;

            bool success = true;

            int exitCode = p.ExitCode;

            // Uses the same exit-code rules as the runtime step.
            if ((exitCode & unchecked((int)0x80000000)) != 0)
                success = false;
            if ((exitCode & 0x00FF0000) != 0 || (exitCode > 0 && exitCode <= 0xFF))
                success = false;

            if (!success)
            {
                DisplayErrorScreen("SQL Install Failed", "Failed to install Microsoft SQL 2014 LocalDB");
                return;
            }

            SettingsFile sf = new SettingsFile();

            // Any stored version other than 2, including an older one, leads to a detach. A
            // matching version goes straight to the new-install completion text.
            if (sf.DBSetupVersion != LATEST_SETUP_VERSION)
            {
                m_screen = Screen.SetupDB;

                ChangeScreen();

                DetachDB();
            }
            else
            {
                DisplayCompleteScreen(true);
            }
        }
        
        /// <summary>
        /// The three progress states share one layout: button disabled, progress panel shown.
        /// Complete and Error share the final layout, which enables the button that exits.
        /// </summary>
        private void ChangeScreen()
        {
            switch(m_screen)
            {
                case Screen.InstallVC:

                    nextButton.Enabled = false;
                    progressPanel.Visible = true;
                    statusLabel.Text = "Installing Microsoft VC++ 2019 Runtimes";

                    completePanel.Visible = false;

                    break;
                case Screen.InstallDB:

                    nextButton.Enabled = false;
                    progressPanel.Visible = true;
                    statusLabel.Text = "Installing Microsoft SQL 2014 LocalDB";

                    completePanel.Visible = false;

                    break;
                case Screen.SetupDB:

                    nextButton.Enabled = false;
                    progressPanel.Visible = true;
                    statusLabel.Text = "Updating Database Configuration";

                    completePanel.Visible = false;

                    break;
                case Screen.Complete:
                case Screen.Error:

                    nextButton.Enabled = true;

                    progressPanel.Visible = false;
                    completePanel.Visible = true;

                    break;

            }
        }

        private void GiveFilePermissions(string path)
        {
            FileSecurity fileSecurity;
            try
            {
                fileSecurity = File.GetAccessControl(path);
            }
            catch (PlatformNotSupportedException)
            {
                // No file ACLs on this system (Mono): the file keeps its folder's permissions.
                return;
            }

            // Grants BUILTIN\Users read and write through an Allow rule. AddAccessRule merges this
            // rule into the file's existing ACL, and SetAccessControl writes it back.
            FileSystemAccessRule userRule = new FileSystemAccessRule(
                new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                FileSystemRights.Read | FileSystemRights.Write,
                AccessControlType.Allow);

            fileSecurity.AddAccessRule(userRule);

            File.SetAccessControl(path, fileSecurity);
        }

        private async void DetachDB()
        {
            try
            {
                // The database work runs on a worker thread. UI updates made from inside it
                // therefore go through Invoke, while code after the await resumes on the UI
                // thread.
                await Task.Run(() =>
                {
                    SettingsFile sf = new SettingsFile();

                    // Connects to master on the instance named in the settings file, because a
                    // database cannot be detached while connected to itself.
                    SqlLocalDb.LocalDbConnection conn = new SqlLocalDb.LocalDbConnection($"Server={sf.InstanceName};Database=master;trusted_connection=true;");

                    conn.Open();

                    string qry = "exec sys.sp_detach_db @dbname";

                    var sqlCmd = new SqlLocalDb.LocalDbCommand(qry, conn);
                    sqlCmd.Parameters.AddWithValue("@dbname", DBName);
                    sqlCmd.ExecuteNonQuery();

                    // The new version is saved right after the detach succeeds, before the
                    // permission steps. A later permission failure therefore does not cause a
                    // second detach on the next run.
                    sf.DBSetupVersion = LATEST_SETUP_VERSION;
                    sf.Save();

                    // Both database files are expected under the common application-data folder. A
                    // file that is missing is skipped, not treated as an error.
                    string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bellevex");
                    
                    try
                    {
                        string fileName = Path.Combine(dataPath, "BellevexDB.mdf");

                        if (File.Exists(fileName))
                        {
                            GiveFilePermissions(fileName);
                        }

                        fileName = Path.Combine(dataPath, "BellevexDB_log.ldf");

                        if (File.Exists(fileName))
                        {
                            GiveFilePermissions(fileName);
                        }

                        try
                        {
                            // shutdown 2008 sql so the databases get the new permissions

                            ServiceController ctl = new ServiceController($"SQL Server ({sf.InstanceName.Substring(2)})");

                            if(ctl != null)
                            {
                                ctl.Stop();

                                TimeSpan t = TimeSpan.FromSeconds(30);

                                // WaitForStatus throws if the service has not stopped within 30
                                // seconds. The catch below then asks the user to restart instead.
                                ctl.WaitForStatus(ServiceControllerStatus.Stopped, t);

                                if(ctl.Status == ServiceControllerStatus.Stopped)
                                {
                                    ctl.Start();
                                }
                            }
                        }
                        catch(Exception)
                        {
                            MessageBox.Show("Unable to restart SQL 2008 instance. Please restart your computer to complete the installation",
                                "Restart required", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    catch(Exception)
                    {
                        // Sets the error screen from the worker thread through Invoke. That sets
                        // m_screen to Error, which the check after the await uses to skip the
                        // completion screen.
                        Invoke((Action)(() => DisplayErrorScreen("Invalid file permissions", 
                            $"Unable to set file permissions on '{dataPath}'. Please manually apply read and write access for this file.")));
                    }
                });

                // Any exception from connecting or detaching skips this check and lands in the
                // outer catch with its message shown.
                if (m_screen != Screen.Error)
                {
                    DisplayCompleteScreen(false);
                }
            }
            catch (Exception ex)
            {
                DisplayErrorScreen("Error!", "Unable to detach DB from SQL Instance - " + ex.Message);
            }
        }

        /// <summary>
        /// newInstall is true when no detach was needed. The upgrade path passes false to show
        /// restart advice in a multiline box.
        /// </summary>
        private void DisplayCompleteScreen(bool newInstall)
        {
            messageTitleText.Text = "Complete";

            if (newInstall)
            {
                messageText.Text = "Installation Complete";
            }
            else
            {
                messageText.Multiline = true;
                messageText.Text = "Please restart your computer to complete the installation. \n\nYour database has been upgraded to work with Microsoft SQL 2014 LocalDB. Please remove Microsoft SQL Express 2008 if you no longer require it by using Windows 'Add / Remove Programs'";
            }

            m_screen = Screen.Complete;

            ChangeScreen();
        }

        private void DisplayErrorScreen(string title, string message)
        {
            messageTitleText.Text = title;
            messageText.Text = message;

            m_screen = Screen.Error;

            ChangeScreen();
        }

        /// <summary>
        /// Only the two final screens react to the button. In the progress states it is disabled,
        /// and a click does nothing.
        /// </summary>
        private void nextButton_Click(object sender, EventArgs e)
        {
            switch(m_screen)
            {
                case Screen.Complete:
                    Application.Exit();
                    break;
                case Screen.Error:
                    Application.Exit();
                    break;
            }
        }

    }
}
