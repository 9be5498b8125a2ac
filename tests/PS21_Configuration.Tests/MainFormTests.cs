using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace PS21_Configuration.Tests
{
    /// <summary>
    /// Start and preset files: the main window with no amplifier attached.
    /// </summary>
    public class MainFormTests
    {
        [Fact]
        public void FirstStartWritesTheParameterFileThenShowsTheDefaultsWithNoLinkUp()
        {
            // m_Instance caches the loaded parameters. The file is deleted and the cache cleared,
            // so the start finds no parameter file.
            FieldInfo Instance = typeof(AppParameters).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static);
            File.Delete("PS21_Parameters.xml");
            Instance.SetValue(null, null);
            // The answer is armed before the form exists, since the message saying the file was
            // written shows while the form starts.
            Task<string> Message = Ui.AnswerMessageBox(DialogResult.OK);
            MainForm Form = Ui.Run(() =>
            {
                MainForm Started = new MainForm();
                Started.Show();
                return Started;
            });
            try
            {
                Assert.Contains("PS21_Parameters.xml", Message.Result);
                Assert.True(File.Exists("PS21_Parameters.xml"));
                // The cache is cleared again so Instance reloads from the file just written.
                // UsingDefaultParameters returning false shows that file was read.
                Instance.SetValue(null, null);
                string Unused = null;
                Assert.False(AppParameters.Instance.UsingDefaultParameters(ref Unused));
                // 116, 125 and "250" are the defaults the form shows.
                Assert.Equal(116, Ui.Get<TrackBar>(Form, "OutputVolumeTrackBar").Value);
                Assert.Equal(125m, Ui.Get<NumericUpDown>(Form, "CrossoverLeftRightFreqNumericUpDown").Value);
                Assert.Equal("250", Ui.Run(() => Ui.Get<ComboBox>(Form, "Mid1EQComboBox").Text));
                foreach (string Light in new[] { "ComUSBLight", "ComSerialLight", "ComNetworkLight" })
                {
                    Assert.Equal(Color.White, Ui.Get<Control>(Form, Light).ForeColor);
                }
                // With no amplifier attached, the about box reports N/A.
                Assert.Contains("N/A", Ui.Get<AboutBox>(Form, "m_AboutBoxDialog").Controls[1].Text);
            }
            finally
            {
                Ui.Run(Form.Close);
            }
        }

        [Fact]
        public void PresetFileSavedFromTheControlsRestoresThem()
        {
            MainForm Form = Ui.StartMainForm();
            string FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                Ui.Run(() =>
                {
                    Ui.Get<TrackBar>(Form, "OutputVolumeTrackBar").Value = 96;
                    Ui.Get<NumericUpDown>(Form, "CompressorThresholdNumericUpDown").Value = -12.5m;
                    Ui.Get<ComboBox>(Form, "HighEQComboBox").SelectedIndex = 27;
                    Ui.Get<TrackBar>(Form, "LowEQTrackBar").Value = 10;
                    Ui.Get<RadioButton>(Form, "Crossover40HzHighPassOnRadioButton").Checked = true;
                    Ui.Get<RadioButton>(Form, "PowerSaveOnRadioButton").Checked = true;
                    Ui.Get<NumericUpDown>(Form, "PowerSaveDelayNumericUpDown").Value = 45;
                });
                // Ui.Menu runs the handler and answers the save dialog by typing the file name.
                Ui.Menu(Form, "SaveAsPresetsMenuItem_Click", "DialogForm", TypeFileName(FileName));

                // New resets the controls to their defaults (116, power save off), so the values
                // seen after Open can only come from the file.
                Ui.Call(Form, "NewPresetsMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(116, Ui.Get<TrackBar>(Form, "OutputVolumeTrackBar").Value);
                Assert.True(Ui.Get<RadioButton>(Form, "PowerSaveOffRadioButton").Checked);

                Ui.Menu(Form, "OpenPresetsMenuItem_Click", "DialogForm", TypeFileName(FileName));
                Assert.Equal(96, Ui.Get<TrackBar>(Form, "OutputVolumeTrackBar").Value);
                Assert.Equal(-12.5m, Ui.Get<NumericUpDown>(Form, "CompressorThresholdNumericUpDown").Value);
                Assert.Equal(27, Ui.Run(() => Ui.Get<ComboBox>(Form, "HighEQComboBox").SelectedIndex));
                Assert.Equal(10, Ui.Get<TrackBar>(Form, "LowEQTrackBar").Value);
                Assert.True(Ui.Get<RadioButton>(Form, "Crossover40HzHighPassOnRadioButton").Checked);
                Assert.Equal(45m, Ui.Get<NumericUpDown>(Form, "PowerSaveDelayNumericUpDown").Value);
                Assert.True(Ui.Get<RadioButton>(Form, "PowerSaveOnRadioButton").Checked);
            }
            finally
            {
                File.Delete(FileName);
                Ui.Run(Form.Close);
            }
        }

        [Fact]
        public void DamagedPresetFileIsRefused()
        {
            MainForm Form = Ui.StartMainForm();
            string FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // This is not well-formed XML (the root is never closed), and the volume is not a
                // number.
                File.WriteAllText(FileName, "<AmpParameters><OutputVolume>loud</OutputVolume>");
                // The volume is moved off its default first, so an Open that reset the controls
                // would change the snapshot taken next.
                Ui.Run(() => Ui.Get<TrackBar>(Form, "OutputVolumeTrackBar").Value = 96);
                string Before = Usb.Settings(Form, "GetGUISettings");
                Task<string> Message = Ui.AnswerMessageBox(DialogResult.OK);
                Ui.Menu(Form, "OpenPresetsMenuItem_Click", "DialogForm", TypeFileName(FileName));
                Assert.Contains("Error reading presets file", Message.Result);
                // A refused file leaves every setting as it was.
                Assert.Equal(Before, Usb.Settings(Form, "GetGUISettings"));
            }
            finally
            {
                File.Delete(FileName);
                Ui.Run(Form.Close);
            }
        }

        /// <summary>
        /// Answers a file dialog (Mono shows it as a form of type DialogForm) as a user does:
        /// types Name into its file name box and presses Enter.
        /// </summary>
        private static Action<Form> TypeFileName(string Name)
        {
            return Dialog =>
            {
                // Single throws unless the dialog has exactly one editable combo box, which is its
                // file name box.
                Dialog.Controls.OfType<ComboBox>().Single(Box => Box.DropDownStyle == ComboBoxStyle.DropDown).Text = Name;
                // AcceptButton stands for Enter.
                Dialog.AcceptButton.PerformClick();
            };
        }
    }
}
