using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace PS21_Configuration.Tests
{
    /// <summary>
    /// The serial link: MainForm against the amp simulator over a pty pair, and the rules of PS21_SI.
    /// </summary>
    public class SerialTests
    {
        [Fact]
        public void ConnectReadsTheAmpSendsAChangeFollowsItsNotificationsThenDisconnects()
        {
            // The pty pair is made first because the simulator opens its far end when it starts.
            using (PtyPair Cable = new PtyPair())
            using (Simulator Amp = new Simulator(Cable.Far))
            {
                MainForm Form = Ui.StartMainForm();
                ComboBox Ports = Ui.Get<ComboBox>(Form, "SerialPortComboBox");
                Button Connect = Ui.Get<Button>(Form, "SerialPortConnectButton");
                TrackBar Volume = Ui.Get<TrackBar>(Form, "OutputVolumeTrackBar");
                SerialPortConfig Config = Ui.Get<SerialPortConfig>(Form, "m_SerialPortConfigForm");
                try
                {
                    Ui.Run(() =>
                    {
                        // Raised by hand, as opening the list would, so the new pty is among the
                        // items before Near is selected; the check after the click shows it stayed
                        // selected.
                        Ui.Call(Form, "SerialPortComboBox_DropDown", Ports, EventArgs.Empty);
                        Ports.SelectedItem = Cable.Near;
                        Connect.PerformClick();
                    });
                    Assert.Equal(Cable.Near, Ui.Run(() => Ports.SelectedItem));
                    Assert.Equal(Color.Lime, Ui.Get<Control>(Form, "ComSerialLight").ForeColor);
                    // Track bar steps are half dB with 128 at 0 dB: (108 - 128) / 2 = -10.
                    Assert.Equal(108, Volume.Value);    // the amp's -10 dB
                    Assert.Equal("CPU firmware: 2.03", Ui.Get<Label>(Ui.Get<AboutBox>(Form, "m_AboutBoxDialog"), "AppVersionLabel").Text);

                    Ui.Run(() => Volume.Value = 100);
                    // 100 on the track bar is (100 - 128) / 2 = -14 dB, sent in half-dB units as
                    // -28.
                    Assert.True(Amp.WaitForLog("serial <- =sov:-28!"));

                    // another client changes the amp; the serial link is told, and the Serial dialog shows it
                    Amp.SendFromAnotherClient("=sov:-40!=sserbaud:19200!=sserfmt:7E1!");
                    // -40 half-dB units is -20 dB, shown as 128 + 2 × (-20) = 88.
                    Assert.True(Ui.WaitFor(() => Volume.Value == 88));
                    Assert.True(Ui.WaitFor(() => Config.Parameters.BaudRate == 19200 && Config.Parameters.DataBits == 7
                                                 && Config.Parameters.eParity == Parity.Even && Config.Parameters.eStopBits == StopBits.One));

                    // The same button disconnects while connected; run with a time limit because a
                    // frozen UI thread would also hang every later test.
                    Assert.True(RunUnlessFrozen(Form, Connect.PerformClick), "Disconnect froze the window");
                    Assert.False(Ui.Get<bool>(Form, "m_AmpConnectedSerial"));
                    Assert.Equal(Color.White, Ui.Get<Control>(Form, "ComSerialLight").ForeColor);
                    Assert.Equal("Connect", Connect.Text);
                }
                finally
                {
                    // Still connected when an assertion above failed first; the link is dropped
                    // before the window closes.
                    if (Ui.Get<bool>(Form, "m_AmpConnectedSerial"))
                    {
                        RunUnlessFrozen(Form, () => Ui.Call(Form, "AmpRemoved_Serial"));
                    }
                    Ui.Run(Form.Close);
                }
            }
        }

        /// <summary>
        /// Runs Act on the UI thread; false when the window froze (PS21_SI.Disconnect waits on the UI
        /// thread for a reader that waits in Control.Invoke for the UI thread), after releasing it so
        /// that the other tests can run.
        /// </summary>
        private static bool RunUnlessFrozen(MainForm Form, Action Act)
        {
            // Wait gives up after 10 s, but the call stays blocked on the UI thread until released
            // below.
            if (Task.Run(() => Ui.Run(Act)).Wait(10000))
            {
                return true;
            }
            BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
            object Si = typeof(MainForm).GetField("m_AmpPS21_SI", Private).GetValue(Form);
            // Reached only after the time-out; set by reflection because the field is private to
            // PS21_SI.
            typeof(PS21_SI).GetField("m_ResponseThread", Private).SetValue(Si, null);
            return false;
        }

        [Fact]
        public void AGetLeftUnansweredFailsMalformedFramesAreSkippedAndABadValueStillLetsDisconnectReturn()
        {
            using (PtyPair Cable = new PtyPair())
            using (SerialPort Amp = new SerialPort(Cable.Far, 9600) { ReadTimeout = 5000 })
            {
                Amp.Open();
                SerialComPort Port = new SerialComPort();
                Port.Open(new SerialPortParameters { PortName = Cable.Near });
                PS21_SI Si = new PS21_SI(Port);
                // Notifications arrive on the link's reader thread; the collection lets the test
                // wait for them with a time limit.
                BlockingCollection<double> Heard = new BlockingCollection<double>();
                Si.RegisterForVolumeChangeNotification(Heard.Add);
                double Volume;
                try
                {
                    // On a pool thread: the get blocks until an answer comes, and this thread must
                    // play the amp to send it.
                    Task<double> Get = Task.Run(() => Si.GetOutputVolume());
                    // Frames run from '=' to '!'; ReadTo returns the frame without the '!' and
                    // throws after ReadTimeout when none comes.
                    Assert.Equal("=gov", Amp.ReadTo("!"));
                    Amp.Write("=sov:-12!");
                    // Serial values are half-dB units: -12 / 2 = -6.0.
                    Assert.Equal(-6.0, Get.Result);

                    // no answer: the get fails after its timeout, a late answer is a notification,
                    // and the link still serves the next get
                    Stopwatch Clock = Stopwatch.StartNew();
                    Get = Task.Run(() => Si.GetOutputVolume());
                    Assert.Equal("=gov", Amp.ReadTo("!"));
                    // Task.Wait wraps the get's AmpException in an AggregateException.
                    Assert.IsType<AmpException>(Assert.Throws<AggregateException>(() => Get.Wait(3000)).InnerException);
                    // The get gives up no sooner than about 0.9 s and before the 3 s wait ends.
                    Assert.InRange(Clock.ElapsedMilliseconds, 900, 3000);
                    Amp.Write("=sov:-16!");
                    // The late -16 is not taken as the answer of a get; it comes as a notification
                    // of -8 dB.
                    Assert.True(Heard.TryTake(out Volume, 5000));
                    Assert.Equal(-8.0, Volume);
                    Get = Task.Run(() => Si.GetOutputVolume());
                    Assert.Equal("=gov", Amp.ReadTo("!"));
                    Amp.Write("=sov:-20!");
                    Assert.Equal(-10.0, Get.Result);

                    // a get from the amp, an item without value, a value with two colons, junk, an unknown item
                    Amp.Write("=gov!=sov!=sov:1:2!junk=sfoo:3!=sov:-30!");
                    // The first notification heard is -15 dB (-30 / 2), so none of the five frames
                    // before it produced one.
                    Assert.True(Heard.TryTake(out Volume, 5000));
                    Assert.Equal(-15.0, Volume);

                    // a value that does not parse ends the reader: Disconnect returns all the same
                    Amp.Write("=sov:abc!");
                    // Bounded at 5 s so a hang fails the test instead of blocking the run.
                    Assert.True(Task.Run(() => Si.Disconnect()).Wait(5000), "Disconnect hung");
                }
                finally
                {
                    // Called again even after the first disconnect, and bounded, so Port.Close is
                    // always reached.
                    Task.Run(() => Si.Disconnect()).Wait(5000);
                    Port.Close();
                }
            }
        }
    }
}
