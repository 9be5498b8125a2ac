using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

namespace PS21_Configuration.Tests
{
    /// <summary>
    /// USB link: the amplifier of the USB stand-in read into the window, a control
    /// change sent to it, unplug and plug, the Serial and Network dialogs over USB,
    /// and the report encodings the link rests on.
    /// </summary>
    public class UsbTests
    {
        [Fact]
        public void AmplifierPresentAtStartFillsEveryControlAndTakesTheirChanges()
        {
            // settings unlike the window's defaults in every control
            AmpParameters Sent = new AmpParameters
            {
                DigitalInputVolume = -3.5, AnalogInputVolume = -8, DigitalInputMute = true, OutputVolume = -20.5, OutputMute = true,
                StereoEffect = 40, Compressor = { Threshold = -30.5, Ratio = 4, AttackRate = 20, ReleaseRate = 500, MakeUpVolume = 3.5 },
                LowBandOutputEQ = { Gain = 3, Q = 1.5, Freq = 63 }, Mid1BandOutputEQ = { Gain = -2.5, Q = 2, Freq = 315 },
                Mid2BandOutputEQ = { Gain = 1.5, Q = 1.2, Freq = 1600 }, Mid3BandOutputEQ = { Gain = -4, Q = 0.9, Freq = 5000 },
                HighBandOutputEQ = { Gain = 2.5, Q = 0.6, Freq = 16000 }, LeftRightCrossover = { Type = 3, Freq = 150 },
                SubCrossover = { Type = 1, Freq = 90 }, LeftRightSpeakerOffset = -2.5, SubSpeakerOffset = 3.5,
                OutputHighpassFilterEnable = true, PowerSaveDelay = 45, PowerSaveThreshold = -50,
                SerialPortParams = { BaudRate = 19200, DataBits = 7, eParity = Parity.Even },
                TelnetParams = { IpAddress = "10.1.2.3", SubnetMask = "255.255.0.0", GatewayAddress = "10.1.0.1", Port = 2323 },
            };
            // The amplifier must be plugged in before MainForm is made, so that the window finds
            // it at start rather than through a plug notification.
            Usb.Begin("amp");
            MainForm Form = null;
            try
            {
                // The settings go to the amplifier before the window exists, so every control
                // value checked below can only come from what the window read at connect.
                Usb.OnAmp((Amp, Device) => Usb.Send(Amp, Sent));
                Form = Ui.StartMainForm();

                Assert.Equal(Color.Lime, Usb.Light(Form));
                // The window reads the amplifier as it connects, so the controls must show exactly
                // what Send put on it.
                Assert.Equal(Usb.Xml(Sent), Usb.Settings(Form, "GetGUISettings"));
                // If connecting had pushed the window's own defaults to the amplifier, the
                // amplifier would no longer match Sent.
                Assert.Equal(Usb.Xml(Sent), Usb.Settings(Form, "GetAmpSettings"));  // and connecting sent nothing back
                // Each About line ends in its version after a space. The last word is compared so
                // that the label's prefix does not matter.
                Assert.Equal(new[] { "2.03", "1.07", "1.04", "1.12" }, Usb.Versions(Form).Select(Text => Text.Split(' ').Last()));

                Ui.Run(() =>
                {
                    // The volume trackbar moves in half-dB steps from 128 (108 is -10 dB in the
                    // serial test), so 60 is (60 - 128) / 2 = -34 dB.
                    Ui.Get<TrackBar>(Form, "OutputVolumeTrackBar").Value = 60;
                    // The assertion below expects index 28 of the Mid2 list to send 12500 Hz.
                    Ui.Get<ComboBox>(Form, "Mid2EQComboBox").SelectedIndex = 28;
                });
                // This is the window's own link. Reading through it checks what actually reached
                // the amplifier, not what the controls show.
                PS21 Link = Ui.Get<PS21>(Form, "m_AmpPS21");
                double Level = 0, Q = 0;
                ushort Frequency = 0;
                Link.GetMid2EQ(ref Level, ref Q, ref Frequency);
                Assert.Equal(-34.0, Link.GetOutputVolume());
                Assert.Equal(12500, Frequency);
            }
            finally
            {
                Usb.Stop(Form);
            }
        }

        [Fact]
        public void UnplugResetsTheWindowAndPlugReadsTheAmplifierAgain()
        {
            Usb.Begin("amp");
            MainForm Form = null;
            try
            {
                Form = Ui.StartMainForm();
                string AmpSettings = Usb.Settings(Form, "GetAmpSettings");

                // With no amplifier the window must fall back: white light, N/A versions, and the
                // serial and network inputs enabled again.
                Usb.Plug("none");
                Assert.True(Ui.WaitFor(() => Usb.Light(Form) == Color.White));
                Assert.All(Usb.Versions(Form), Text => Assert.EndsWith("N/A", Text));
                Assert.True(Ui.Run(() => Ui.Get<Control>(Form, "SerialPortComboBox").Enabled && Ui.Get<Control>(Form, "NetworkIpAddressInput").Enabled));
                Ui.Run(() => Ui.Get<TrackBar>(Form, "OutputVolumeTrackBar").Value = 175);

                Usb.Plug("amp");
                Assert.True(Ui.WaitFor(() => Usb.Light(Form) == Color.Lime));
                Assert.Equal(AmpSettings, Usb.Settings(Form, "GetGUISettings"));
                Assert.EndsWith("2.03", Usb.Versions(Form)[0]);
                Assert.False(Ui.Run(() => Ui.Get<Control>(Form, "SerialPortComboBox").Enabled || Ui.Get<Control>(Form, "NetworkIpAddressInput").Enabled));
            }
            finally
            {
                Usb.Stop(Form);
            }
        }

        [Fact]
        public void AnEditAfterAReportThatLeftItsControlUnchangedIsSent()
        {
            Usb.Begin("amp");
            MainForm Form = null;
            try
            {
                Form = Ui.StartMainForm();
                PS21 Link = Ui.Get<PS21>(Form, "m_AmpPS21");
                double Digital = 0, Analog = 0;
                Link.GetInputVolumes(ref Digital, ref Analog);
                // the input report of a preset that changed the digital volume only
                Ui.Call(Form, "Amp_InputVolumeChanged", (Digital > -60) ? Digital - 1 : Digital + 1, Analog);
                // This moves the analog level by 2 in the same way, for example -8 to -10. The
                // edit must still be sent even though the report just before touched other values.
                double Edited = (Analog > -60) ? Analog - 2 : Analog + 2;
                Ui.Run(() => Ui.Get<NumericUpDown>(Form, "InputVolumeOffsetAnalogNumericUpDown").Value = (decimal)Edited);
                Link.GetInputVolumes(ref Digital, ref Analog);
                Assert.Equal(Edited, Analog);

                // the same for power save (On: a nonzero delay) after a report that changed the delay only
                byte Delay = 0;
                double Threshold = 0;
                Link.GetPowerSave(ref Delay, ref Threshold);
                // Delay % 100 + 1 is always between 1 and 100, so power save stays On. For
                // example, 45 becomes 46, and only the delay differs from the amplifier.
                Ui.Call(Form, "Amp_PowerSaveChanged", (byte)(Delay % 100 + 1), Threshold);
                Ui.Run(() => Ui.Get<NumericUpDown>(Form, "PowerSaveThresholdNumericUpDown").Value = -40);
                Link.GetPowerSave(ref Delay, ref Threshold);
                Assert.Equal(-40.0, Threshold);
            }
            finally
            {
                Usb.Stop(Form);
            }
        }

        [Fact]
        public void SerialDialogShowsTheAmpsConfigurationOkSendsANewOneCancelNothing()
        {
            Usb.Begin("amp");
            MainForm Form = null;
            try
            {
                // Feature report 53 holds two bytes, a baud index and a format index. Setting it
                // before the window starts makes the dialog show the amplifier's values.
                Usb.OnAmp((Amp, Device) => Device.SetFeatureReport(53, new byte[] { 4, 2 }));     // 19200 7E1
                Form = Ui.StartMainForm();
                SerialPortConfig Config = Ui.Get<SerialPortConfig>(Form, "m_SerialPortConfigForm");
                ComboBox Baud = Ui.Get<ComboBox>(Config, "BaudRateComboBox"), Format = Ui.Get<ComboBox>(Config, "DataFormatComboBox");
                // Each call opens the Serial dialog through its menu handler. It picks the two
                // indices and clicks the named button while the dialog is modal.
                Action<int, int, string> Answer = (BaudIndex, FormatIndex, ButtonName) => Ui.Menu(Form, "SerialToolStripMenuItem_Click", "SerialPortConfig", Dialog =>
                {
                    Baud.SelectedIndex = BaudIndex;
                    Format.SelectedIndex = FormatIndex;
                    Ui.Get<Button>(Dialog, ButtonName).PerformClick();
                });
                // The dialog's lists show the amplifier's indices from report 53.
                Assert.Equal((4, 2), Ui.Run(() => (Baud.SelectedIndex, Format.SelectedIndex)));

                Answer(6, 5, "SerialConfigOkButton");     // 57600 7O2
                // OK writes the chosen indices to report 53.
                Usb.OnAmp((Amp, Device) => Assert.Equal(new byte[] { 6, 5 }, Device.GetFeatureReport(53, 2)));
                Answer(0, 1, "SerialConfigCancelButton");
                // Cancel writes nothing, so report 53 still holds the OK'd values.
                Usb.OnAmp((Amp, Device) => Assert.Equal(new byte[] { 6, 5 }, Device.GetFeatureReport(53, 2)));
                // Cancel also puts the lists back to the last accepted choice, so the indices 0
                // and 1 picked in the dialog do not stay.
                Assert.Equal((6, 5), Ui.Run(() => (Baud.SelectedIndex, Format.SelectedIndex)));
            }
            finally
            {
                Usb.Stop(Form);
            }
        }

        [Fact]
        public void NetworkDialogShowsTheAmpsAddressesAndOkSendsNewOnes()
        {
            Usb.Begin("amp");
            MainForm Form = null;
            try
            {
                // Report 54 is 14 bytes: address, mask and gateway as four bytes each, then the
                // port big-endian, where 0x1F90 is 8080.
                Usb.OnAmp((Amp, Device) => Device.SetFeatureReport(54, new byte[] { 10, 0, 0, 7, 255, 255, 0, 0, 10, 0, 0, 1, 0x1F, 0x90 }));
                Form = Ui.StartMainForm();
                string[] Shown = null;
                Ui.Menu(Form, "NetworkToolStripMenuItem_Click", "NetworkConfig", Dialog =>
                {
                    Shown = new[] { "IpAddress", "SubnetMask", "GatewayAddress", "Port", "AssignedIpAddress", "AssignedSubnetMask", "AssignedGatewayAddress" }
                        .Select(Box => Ui.Get<TextBox>(Dialog, Box + "TextBox").Text).ToArray();
                    Ui.Get<TextBox>(Dialog, "IpAddressTextBox").Text = "192.168.7.20";
                    Ui.Get<TextBox>(Dialog, "SubnetMaskTextBox").Text = "255.255.255.128";
                    Ui.Get<TextBox>(Dialog, "GatewayAddressTextBox").Text = "192.168.7.1";
                    Ui.Get<TextBox>(Dialog, "PortTextBox").Text = "2323";
                    Ui.Get<Button>(Dialog, "NetworkConfigOKButton").PerformClick();
                });
                // The assigned fields show the same addresses as the configured ones here.
                Assert.Equal(new[] { "10.0.0.7", "255.255.0.0", "10.0.0.1", "8080", "10.0.0.7", "255.255.0.0", "10.0.0.1" }, Shown);
                // Port 2323 is 0x0913, high byte first.
                Usb.OnAmp((Amp, Device) => Assert.Equal(new byte[] { 192, 168, 7, 20, 255, 255, 255, 128, 192, 168, 7, 1, 0x09, 0x13 }, Device.GetFeatureReport(54, 14)));
            }
            finally
            {
                Usb.Stop(Form);
            }
        }

        [Fact]
        public void SettingsReachTheAmplifierInItsEncoding()
        {
            Usb.Begin("amp");
            try
            {
                Usb.OnAmp((Amp, Device) =>
                {
                    // half-dB signed bytes (negative levels), Q and ratio * 10, big-endian frequencies
                    Amp.SetOutputVolume(-20.5);
                    // In report 36, -40.5 becomes -81 (0xAF), ratio 4 times 10 is 40, and make-up
                    // 3.5 is 7 half-dB steps.
                    Amp.SetCompressor(-40.5, 4, 20, 500, 3.5);
                    // In report 45, -7.5 dB is -15 (0xF1), Q 1.5 is 15, and 12500 Hz is 0x30D4.
                    Amp.SetMid2EQ(-7.5, 1.5, 12500);
                    Amp.SetSubCrossover(PS21.CrossoverType.Bessel, 300);
                    Amp.SetSpeakerOffsets(-12.5, -3);
                    // The power save threshold is a whole-dB signed byte, unlike the levels: -65
                    // is 0xBF.
                    Amp.SetPowerSave(45, -65);
                    // -20.5 dB is -41 half-dB steps, which is 0xD7 as a signed byte.
                    Assert.Equal(new byte[] { 0xD7 }, Device.GetFeatureReport(34, 1));
                    Assert.Equal(new byte[] { 0, 0xAF, 40, 10, 50, 7 }, Device.GetFeatureReport(36, 6));
                    Assert.Equal(new byte[] { 0xF1, 15, 0x30, 0xD4 }, Device.GetFeatureReport(45, 4));
                    // 300 Hz is 0x012C, big-endian at the end of report 50.
                    Assert.Equal(new byte[] { 0, 3, 0x01, 0x2C }, Device.GetFeatureReport(50, 4));
                    // In report 51, -12.5 and -3 dB become -25 (0xE7) and -6 (0xFA).
                    Assert.Equal(new byte[] { 0xE7, 0xFA }, Device.GetFeatureReport(51, 2));
                    Assert.Equal(new byte[] { 45, 0xBF }, Device.GetFeatureReport(56, 2));

                    // a serial configuration byte outside the tables is refused, not taken as some default
                    Assert.Throws<AmpException>(() => Amp.SerialConfiguration(new byte[] { 8, 0 }));
                    // The baud byte 8 and the format byte 6 fall outside their tables, so each
                    // must throw rather than map to a fallback.
                    Assert.Throws<AmpException>(() => Amp.SerialConfiguration(new byte[] { 3, 6 }));
                });
            }
            finally
            {
                // No window was started, so only the unplug is waited for.
                Usb.Stop(null);
            }
        }
    }

    /// <summary>
    /// Plugs the USB stand-in's devices in and out (its plug file, written as stubs/usb/usbplug
    /// does) and reaches the amplifier directly for a test's set-up.
    /// </summary>
    static class Usb
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int rename(string OldPath, string NewPath);

        /// <summary>
        /// These are default parameters, used only for the USB vendor and product ids of the
        /// amplifier and the bootloader.
        /// </summary>
        private static readonly AppParameters s_Ids = new AppParameters();
        /// <summary>
        /// The listener window is made once, on the UI thread, and reused by every test. Each Begin
        /// registers it again.
        /// </summary>
        private static Form s_Listener;

        /// <summary>
        /// Plugs Device in at the start of a test. A hidden window takes WM_DEVICECHANGE until the
        /// test's MainForm registers: the stand-in must not post to the closed window of an earlier
        /// test (the X error that gives runs on the stand-in's own thread and then blocks the
        /// unloading of the test domain).
        /// </summary>
        public static void Begin(string Device)
        {
            Ui.Run(() =>
            {
                s_Listener = s_Listener ?? new Form();
                IntPtr Registration = IntPtr.Zero;
                DeviceNotification.RegisterForDeviceNotifications(s_Listener.Handle, new Hid(s_Ids.PowerShape21UsbParams, null, null).Guid, ref Registration);
            });
            Plug(Device);
        }

        /// <summary>Makes Device ("amp", "bootloader", "none", options after it) the one plugged in and waits until it is.</summary>
        public static void Plug(string Device)
        {
            Assert.True(Write(Device));
            // Only the first word names the device. Options after it are passed on in the file.
            string Word = Device.Split(' ')[0];
            // Waits until each device opens exactly when named. "none" waits for both to be gone,
            // and "bootloader" for the amplifier to be absent.
            Assert.True(Ui.WaitFor(() => Present(s_Ids.PowerShape21UsbParams) == (Word == "amp")
                && Present(s_Ids.DeviceBootloaderUsbParams) == (Word == "bootloader")), "USB device not " + Device);
        }

        /// <summary>Unplugs the device, waits until the window has seen it, and closes the window.</summary>
        public static void Stop(MainForm Form)
        {
            Write("none");
            // The devices must be gone before the window is checked, or the Attached flags below
            // could still be true for a device that is about to leave.
            Ui.WaitFor(() => !Present(s_Ids.PowerShape21UsbParams) && !Present(s_Ids.DeviceBootloaderUsbParams));
            if (Form != null)
            {
                // Closing only after both Hid objects have detached means the window has handled
                // the unplug. If that never happens within the timeout, the window is closed
                // anyway.
                Ui.WaitFor(() => !Ui.Get<Hid>(Form, "m_AmpInterfaceHID").Attached && !Ui.Get<Hid>(Form, "m_AmpFirmwareUpdateInterface").Attached);
                Ui.Run(Form.Close);
            }
        }

        /// <summary>Runs Act on the amplifier opened on its own, through the program's Hid and PS21.</summary>
        public static void OnAmp(Action<PS21, Hid> Act)
        {
            UsbParameters Ids = s_Ids.PowerShape21UsbParams;
            Hid Device = new Hid(Ids, null, null);
            // Fails the test at once when the amplifier cannot be opened, instead of letting Act
            // fail later.
            Assert.True(Device.OpenDevice(Ids.VendorId, Ids.ProductId));
            try
            {
                Act(new PS21(Device), Device);
            }
            finally
            {
                // The device is closed even when an assertion inside Act throws, so the next open
                // by the window or a probe is not blocked.
                Device.CloseDevice();
            }
        }

        public static Color Light(MainForm Form)
        {
            // Lime while the window is connected over USB, White after an unplug.
            return Ui.Run(() => Ui.Get<Control>(Form, "ComUSBLight").ForeColor);
        }

        /// <summary>The four version lines of the About box.</summary>
        public static string[] Versions(MainForm Form)
        {
            AboutBox About = Ui.Get<AboutBox>(Form, "m_AboutBoxDialog");
            return Ui.Run(() => new[] { "AppVersionLabel", "Dsp1VersionLabel", "Dsp2VersionLabel", "BootloaderVersionLabel" }
                .Select(Name => Ui.Get<Label>(About, Name).Text).ToArray());
        }

        /// <summary>Sets every setting of Settings on the amplifier.</summary>
        public static void Send(PS21 Amp, AmpParameters Settings)
        {
            // Every field of Settings is written one call at a time. AnalogInputMute is sent too,
            // with whatever value the caller left in it.
            Amp.SetInputVolumes(Settings.DigitalInputVolume, Settings.AnalogInputVolume);
            Amp.SetInputMutes(Settings.DigitalInputMute, Settings.AnalogInputMute);
            Amp.SetOutputVolume(Settings.OutputVolume);
            Amp.SetOutputMute(Settings.OutputMute);
            Amp.SetStereoEffect(Settings.StereoEffect);
            CompressorParameters C = Settings.Compressor;
            Amp.SetCompressor(C.Threshold, C.Ratio, C.AttackRate, C.ReleaseRate, C.MakeUpVolume);
            EQBandParameters B = Settings.LowBandOutputEQ;
            Amp.SetLowShelfEQ(B.Gain, B.Q, B.Freq);
            B = Settings.Mid1BandOutputEQ;
            Amp.SetMid1EQ(B.Gain, B.Q, B.Freq);
            B = Settings.Mid2BandOutputEQ;
            Amp.SetMid2EQ(B.Gain, B.Q, B.Freq);
            B = Settings.Mid3BandOutputEQ;
            Amp.SetMid3EQ(B.Gain, B.Q, B.Freq);
            B = Settings.HighBandOutputEQ;
            Amp.SetHighShelfEQ(B.Gain, B.Q, B.Freq);
            Amp.SetLeftRightCrossover((PS21.CrossoverType)Settings.LeftRightCrossover.Type, Settings.LeftRightCrossover.Freq);
            Amp.SetSubCrossover((PS21.CrossoverType)Settings.SubCrossover.Type, Settings.SubCrossover.Freq);
            Amp.SetSpeakerOffsets(Settings.LeftRightSpeakerOffset, Settings.SubSpeakerOffset);
            Amp.EnableHighPassFilter(Settings.OutputHighpassFilterEnable);
            Amp.SetPowerSave(Settings.PowerSaveDelay, Settings.PowerSaveThreshold);
            Amp.SetSerialConfiguration(Settings.SerialPortParams);
            Amp.SetNetworkConfiguration(Settings.TelnetParams);
        }

        /// <summary>The settings that the named MainForm method returns, as Xml gives them.</summary>
        public static string Settings(MainForm Form, string Method)
        {
            // The named method is private and returns AmpParameters as object, so it is cast
            // before serializing.
            return Xml((AmpParameters)Ui.Call(Form, Method));
        }

        /// <summary>Settings as XML, the serial port name left out (a choice of the window, not of the amplifier).</summary>
        public static string Xml(AmpParameters Settings)
        {
            string Port = Settings.SerialPortParams.PortName;
            // Settings is the caller's object and is changed in place. The port name is restored
            // after serializing, so the caller sees it unchanged.
            Settings.SerialPortParams.PortName = null;
            StringWriter Text = new StringWriter();
            new XmlSerializer(typeof(AmpParameters)).Serialize(Text, Settings);
            Settings.SerialPortParams.PortName = Port;
            return Text.ToString();
        }

        /// <summary>Replaces the plug file in one step, as usbplug does.</summary>
        private static bool Write(string Device)
        {
            // The empty call forces Ui's static set-up, which creates the scratch directory and
            // makes it current. Without it, the first write could land in the runner's directory.
            Ui.Run(() => { });  // the plug file is in the scratch working directory that Ui makes
            File.WriteAllText("usb-device.tmp", Device + "\n");
            // Returns false when the rename fails. Plug asserts on this.
            return rename("usb-device.tmp", "usb-device") == 0;
        }

        private static bool Present(UsbParameters Ids)
        {
            Hid Probe = new Hid(Ids, null, null);
            try
            {
                // A device counts as present when it opens. The probe is closed again in finally,
                // even when the open fails.
                return Probe.OpenDevice(Ids.VendorId, Ids.ProductId);
            }
            finally
            {
                Probe.CloseDevice();
            }
        }
    }
}
