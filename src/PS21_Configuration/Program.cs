using System;
using System.Windows.Forms;

namespace PS21_Configuration
{
    /// <summary>
    /// Entry point of the PowerShape 2.1 Configuration program.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Opens the main window.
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
