using System;
using System.Windows.Forms;

namespace SQLInstaller
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. MainForm reads its arguments from the command line itself.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
