using System.Windows.Forms;

namespace PS21_Configuration
{
    /// <summary>
    /// Help > About: the program and the firmware versions of the connected amplifier.
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the four firmware versions ("N/A" when no amplifier is connected).
        /// </summary>
        public void SetVersion(string AppVersion, string Dsp1Version, string Dsp2Version, string BootloaderVersion)
        {
            AppVersionLabel.Text = "CPU firmware: " + AppVersion;
            Dsp1VersionLabel.Text = "DSP 1 firmware: " + Dsp1Version;
            Dsp2VersionLabel.Text = "DSP 2 firmware: " + Dsp2Version;
            BootloaderVersionLabel.Text = "Bootloader firmware: " + BootloaderVersion;
        }
    }
}
