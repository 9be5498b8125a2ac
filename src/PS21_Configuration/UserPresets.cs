/*
 * Dialog for picking one of four user preset slots and choosing Save or Load. Each radio button's
 * CheckedChanged handler records its slot number in Preset and enables both action buttons, which
 * start disabled, so no action is possible before a slot is chosen. Save and Load both close the
 * dialog with DialogResult.OK, and the caller tells them apart through LoadButtonPressed.
 */
using System.Windows.Forms;

namespace PS21_Configuration
{
    public partial class UserPresets : Form
    {
        /// <summary>
        /// False unless Load was the last action button clicked; Save sets it back to false.
        /// </summary>
        private bool m_LoadButtonPressed;
        /// <summary>
        /// Stays 0 until a slot is chosen, then holds 1 to 4.
        /// </summary>
        private byte m_Preset;

        public bool LoadButtonPressed
        {
            get { return m_LoadButtonPressed; }
        }

        public byte Preset
        {
            get { return m_Preset; }
        }

        public UserPresets()
        {
            InitializeComponent();
        }

        /// <summary>
        /// CheckedChanged fires on both check and uncheck; only the newly checked button acts, so
        /// m_Preset follows the current choice.
        /// </summary>
        private void UserPreset1RadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (UserPreset1RadioButton.Checked)
            {
                // Enable Save and Load buttons
                UserPresetsSaveButton.Enabled = true;
                UserPresetsLoadButton.Enabled = true;
                m_Preset = 1;
            }
        }

        private void UserPreset2RadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (UserPreset2RadioButton.Checked)
            {
                // Enable Save and Load buttons
                UserPresetsSaveButton.Enabled = true;
                UserPresetsLoadButton.Enabled = true;
                m_Preset = 2;
            }
        }

        private void UserPreset3RadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (UserPreset3RadioButton.Checked)
            {
                // Enable Save and Load buttons
                UserPresetsSaveButton.Enabled = true;
                UserPresetsLoadButton.Enabled = true;
                m_Preset = 3;
            }
        }

        private void UserPreset4RadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (UserPreset4RadioButton.Checked)
            {
                // Enable Save and Load buttons
                UserPresetsSaveButton.Enabled = true;
                UserPresetsLoadButton.Enabled = true;
                m_Preset = 4;
            }
        }

        private void UserPresetsSaveButton_Click(object sender, System.EventArgs e)
        {
            m_LoadButtonPressed = false;
        }

        /// <summary>
        /// Cancel has no click handler and returns DialogResult.Cancel without changing either
        /// field.
        /// </summary>
        private void UserPresetsLoadButton_Click(object sender, System.EventArgs e)
        {
            m_LoadButtonPressed = true;
        }
    }
}
