using System.Windows.Forms;

namespace PS21_Configuration
{
    /// <summary>
    /// Dialog choosing one of the amplifier's three factory presets.
    /// </summary>
    public partial class FactoryPresets : Form
    {
        private byte m_Preset;

        /// <summary>
        /// The chosen preset, 1 to 3.
        /// </summary>
        public byte Preset
        {
            get { return m_Preset; }
        }

        public FactoryPresets()
        {
            InitializeComponent();
        }

        private void FactoryPresetRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton Button = (RadioButton)sender;
            if (Button.Checked)
            {
                // Enable OK button
                FactoryPresetsOKButton.Enabled = true;
                m_Preset = (byte)((Button == FactoryPreset1RadioButton) ? 1 : (Button == FactoryPreset2RadioButton) ? 2 : 3);
            }
        }
    }
}
