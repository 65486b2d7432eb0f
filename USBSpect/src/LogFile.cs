using System;
using System.IO;
using System.Reflection;

namespace USBSpect
{
    /// <summary>
    /// The program's log: dated lines appended to a text file next to the user settings.
    /// </summary>
    public class LogFile
    {
        private static LogFile _instance;
        private readonly object _lock = new object();

        public static LogFile Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LogFile();
                return _instance;
            }
        }

        /// <summary>
        /// The file the log is written to.
        /// </summary>
        public string Path { get; set; }

        private LogFile()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            AssemblyCompanyAttribute[] attrs = (AssemblyCompanyAttribute[])typeof(LogFile).Assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            string company = attrs.Length > 0 ? attrs[0].Company : string.Empty;
            Path = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(appData, company), ProgramInformation.ApplicationFolderName), "Log.txt");
        }

        public void Log(Exception ex)
        {
            Log(LogType.Error, ex.ToString());
        }

        /// <summary>
        /// A log that cannot be written is dropped: logging never throws.
        /// </summary>
        public void Log(LogType type, string message)
        {
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
                    File.AppendAllText(Path, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, type, message, Environment.NewLine));
                }
            }
            catch (Exception) { }
        }
    }
}
