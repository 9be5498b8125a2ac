using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace PS21_Configuration.Tests
{
    /// <summary>
    /// The network link: MainForm against the amp simulator on loopback, presets loaded
    /// and saved on it, and the rules of PS21_NI.
    /// </summary>
    public class NetworkTests
    {
        /// <summary>Types the address, sets the port as Communication > Network does, and clicks Connect.</summary>
        private static void ClickConnect(MainForm Form, int Port)
        {
            Ui.Run(() =>
            {
                Ui.Get<TextBox>(Form, "NetworkIpAddressInput").Text = "127.0.0.1";
                // The Leave handler takes in the typed address, as leaving the box does.
                Ui.Call(Form, "NetworkIpAddressInput_Leave", null, EventArgs.Empty);
                Ui.Get<NetworkConfig>(Form, "m_NetworkConfigForm").Port = Port.ToString();
                Ui.Get<Button>(Form, "NetworkConnectButton").PerformClick();
            });
        }

        [Fact]
        public void ConnectReadsTheAmpSendsAChangeFollowsPresetsLoadedOnItThenDisconnects()
        {
            using (Simulator Amp = new Simulator())
            {
                MainForm Form = Ui.StartMainForm();
                TrackBar Volume = Ui.Get<TrackBar>(Form, "OutputVolumeTrackBar");
                AboutBox About = Ui.Get<AboutBox>(Form, "m_AboutBoxDialog");
                try
                {
                    ClickConnect(Form, Amp.Port);
                    Assert.Equal(Color.Lime, Ui.Get<Control>(Form, "ComNetworkLight").ForeColor);
                    // Wire values are in half decibels, and the track bar shows 128 plus the wire
                    // value. So -10 dB is -20 on the wire, and 128 - 20 = 108. Setting 100 sends
                    // -28, which is -14 dB.
                    Assert.Equal(108, Volume.Value);    // the amp's -10 dB
                    Assert.Equal(80m, Ui.Get<NumericUpDown>(Form, "CrossoverLeftRightFreqNumericUpDown").Value);
                    Assert.Equal("CPU firmware: 2.03", Ui.Get<Label>(About, "AppVersionLabel").Text);

                    Ui.Run(() => Volume.Value = 100);
                    // The simulator logs each frame it receives; the test waits for this one.
                    Assert.True(Amp.WaitForLog("<- =sov:-28!"));
                    Action<string> UserPreset3 = Choice => Ui.Menu(Form, "UserPresetsToolStripMenuItem_Click", "UserPresets", Shown =>
                    {
                        Ui.Get<RadioButton>(Shown, "UserPreset3RadioButton").Checked = true;
                        Ui.Get<Button>(Shown, "UserPresets" + Choice + "Button").PerformClick();
                    });
                    UserPreset3("Save");
                    Assert.True(Amp.WaitForLog("<- =ssprs:3!"));

                    Ui.Menu(Form, "FactoryPresetsToolStripMenuItem_Click", "FactoryPresets", Shown =>
                    {
                        Ui.Get<RadioButton>(Shown, "FactoryPreset2RadioButton").Checked = true;
                        Ui.Get<Button>(Shown, "FactoryPresetsOKButton").PerformClick();
                    });
                    Assert.True(Amp.WaitForLog("<- =slprs:12!"));
                    Assert.True(Ui.WaitFor(() => Volume.Value == 98));    // preset 2: -15 dB, notified by the amp
                    Assert.True(Ui.WaitFor(() => Ui.Get<NineRays.Win.Widgets.LevelBar>(Form, "PostEQLevelBar").Value > 0));
                    UserPreset3("Load");
                    Assert.True(Ui.WaitFor(() => Volume.Value == 100));   // the saved -14 dB, notified by the amp

                    Ui.Run(() => Ui.Get<Button>(Form, "NetworkConnectButton").PerformClick());
                    Assert.True(Amp.WaitForLog("tcp#1: disconnected"));
                    Assert.Equal(Color.White, Ui.Get<Control>(Form, "ComNetworkLight").ForeColor);
                    Assert.Equal("Connect", Ui.Get<Button>(Form, "NetworkConnectButton").Text);
                    Assert.Equal("CPU firmware: N/A", Ui.Get<Label>(About, "AppVersionLabel").Text);
                }
                finally
                {
                    // The form is still connected here only when an assert failed before the
                    // disconnect, so the link is dropped before the form closes.
                    if (Ui.Get<bool>(Form, "m_AmpConnectedNetwork"))
                    {
                        Ui.Call(Form, "AmpRemoved_Network");
                    }
                    Ui.Run(Form.Close);
                }
            }
        }

        [Fact]
        public void ConnectWhereNothingListensSaysErrorConnectingToAmp()
        {
            MainForm Form = Ui.StartMainForm();
            try
            {
                Task<string> Message = Ui.AnswerMessageBox(DialogResult.OK);
                ClickConnect(Form, Simulator.FreePort());
                Assert.Contains("Error connecting to amp", Message.Result);
                Assert.False(Ui.Get<bool>(Form, "m_AmpConnectedNetwork"));
                Assert.Equal(Color.White, Ui.Get<Control>(Form, "ComNetworkLight").ForeColor);
                Assert.Equal("Connect", Ui.Get<Button>(Form, "NetworkConnectButton").Text);
            }
            finally
            {
                Ui.Run(Form.Close);
            }
        }

        [Fact]
        public void FramesAreParsedAcrossReadsPastGarbageAndRepliesMatchTheirGet()
        {
            // Port 0 lets the system pick a port, and the chosen port is read back from
            // LocalEndpoint.
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            Network Link = new Network();
            try
            {
                Link.Open("127.0.0.1", ((IPEndPoint)Listener.LocalEndpoint).Port);
                NetworkStream Amp = Listener.AcceptTcpClient().GetStream();
                Amp.ReadTimeout = 5000;
                // Frames.Length is the byte count, since ASCII uses one byte per character.
                Action<string> Send = Frames => Amp.Write(Encoding.ASCII.GetBytes(Frames), 0, Frames.Length);
                PS21_NI Ni = new PS21_NI(Link);
                BlockingCollection<string> Heard = new BlockingCollection<string>();
                Ni.RegisterForVolumeChangeNotification(Value => Heard.Add("ov " + Value));
                Ni.RegisterForDigitalInputVolumeChangeNotification(Value => Heard.Add("iv0 " + Value));
                Ni.RegisterForVUMeterNotification(Value => Heard.Add("vu " + Value), Value => Heard.Add("vu " + Value),
                                                  Value => Heard.Add("vu " + Value), Value => Heard.Add("vu " + Value));
                Ni.RegisterForSerialConfigurationChangeNotification((Parity, DataBits, StopBits, Handshake) =>
                    Heard.Add(String.Format("serfmt {0}{1}{2}", DataBits, Parity, StopBits)));
                Func<string> Next = () =>
                {
                    string Item;
                    return Heard.TryTake(out Item, 5000) ? Item : "nothing";
                };

                // a frame split over two reads, garbage, a get from the amp and an unknown item in between
                Send("=sov:-1");
                // The pause makes it likely that the two halves of "=sov:-10!" arrive in separate
                // reads.
                System.Threading.Thread.Sleep(100);
                Send("0! x:!=gov!=sfoo:3!=sov:-12!");
                // Wire -10 gives -5 and -12 gives -6. The garbage, the amp's own get and the
                // unknown item raise no callback.
                Assert.Equal("ov -5", Next());
                Assert.Equal("ov -6", Next());

                // a get: a notification of another item comes first, then the reply
                Task<double> Get = Task.Run(() => Ni.GetOutputVolume());
                string Request = "";
                // Bytes are read one at a time up to '!'. ReadByte returns -1 when the link
                // closes, which also ends the loop.
                for (int Octet = 0; !Request.EndsWith("!") && (Octet = Amp.ReadByte()) >= 0; ) Request += (char)Octet;
                Assert.Equal("=gov!", Request);
                // The iv0 notification before the reply reaches its own callback, with -6 giving
                // -3. The sov:-20 after it answers the get as -10.0 and raises no volume
                // notification.
                Send("=siv0:-6!=sov:-20!");
                Assert.Equal(-10.0, Get.Result);
                Assert.Equal("iv0 -3", Next());

                // no answer: the get fails after its timeout, and a late answer is a notification
                Get = Task.Run(() => Ni.GetOutputVolume());
                Request = "";
                for (int Octet = 0; !Request.EndsWith("!") && (Octet = Amp.ReadByte()) >= 0; ) Request += (char)Octet;
                // Wait only returns false when its 3 s run out, so the get's own timeout must end
                // sooner for the AmpException to arrive wrapped in an AggregateException.
                Assert.IsType<AmpException>(Assert.Throws<AggregateException>(() => Get.Wait(3000)).InnerException);
                Send("=sov:-16!");
                // -16 gives -8: the late reply arrives as a plain notification.
                Assert.Equal("ov -8", Next());

                // VU characters, one unknown; then serial formats, the last one malformed: that drops the link
                Send("=svu:09GZ!=sserfmt:7O2!");
                // Each VU character gives one callback, going to the four registered callbacks in
                // turn. "7O2" gives 7 data bits, odd parity and two stop bits.
                Assert.Equal(new[] { "vu -65", "vu -14", "vu 0", "vu -65", "serfmt 7OddTwo" },
                             new[] { Next(), Next(), Next(), Next(), Next() });
                Send("=sserfmt:9X9!");
                // -1 means the link was closed after the malformed format.
                Assert.Equal(-1, Amp.ReadByte());
                // Nothing from the dropped frame reached a callback.
                Assert.Empty(Heard);
            }
            finally
            {
                Link.Close();
                Listener.Stop();
            }
        }

        [Fact]
        public void VersionsOfOneToFiveDigitsAreDecoded()
        {
            PS21_NI Ni = new PS21_NI(new Network());
            // GetVersion is private, and Invoke writes its two ref byte results back into Args.
            MethodInfo GetVersion = typeof(PS21_NI).GetMethod("GetVersion", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (string[] Case in new[] { new[] { "7", "0.7" }, new[] { "12034", "12.34" } })
            {
                object[] Args = { Case[0].ToCharArray(), (byte)0, (byte)0 };
                GetVersion.Invoke(Ni, Args);
                // "7" gives 0 and 7, and "12034" gives 12 and 34.
                Assert.Equal(Case[1], Args[1] + "." + Args[2]);
            }
        }
    }
}
