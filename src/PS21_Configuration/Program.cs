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
            // an error that a handler lets through is shown and the program goes on, as Windows Forms does on Windows
            Application.ThreadException += (Sender, Args) => MessageBox.Show(Args.Exception.Message);
            Application.Run(new MainForm());
        }
    }
}
