using System;
using System.Windows.Forms;

namespace Leap_v1
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs the main window on this STA thread until the window is closed.
            Application.Run(new FrmMain());
        }
    }
}
