using System;
using System.Windows.Forms;

namespace USBSpect
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. A second start hands its file arguments to
        /// the running instance and ends.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using (SingleInstanceController controller = new SingleInstanceController())
            {
                if (!controller.IsFirstInstance)
                {
                    controller.SendToFirstInstance(args);
                    return;
                }

                USBSpectrometer form = new USBSpectrometer(args);
                controller.Listen(form);
                Application.Run(form);
            }
        }
    }
}
