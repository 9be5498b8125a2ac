// Stand-in for one link (serial port or TCP connection) of the PS21 amplifier: the ASCII
// protocol as the amp speaks it on that link: frame parsing, get replies, sets and commands,
// notifications of changes the client does not know of yet, and VU reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace AmpSimulator
{
    /// <summary>
    /// The protocol on one link. The transport feeds it the bytes received and calls
    /// <see cref="Tick"/> often; it hands frames to send to the transport's send action.
    /// Callers hold the amp's <see cref="Amplifier.SyncRoot"/>.
    /// </summary>
    public class AmpSession
    {
        /// <summary>Unsolicited frames are held this long after the client's last get (ms).</summary>
        private const int c_HoldMs = 1500;

        private readonly Amplifier m_Amp;
        private readonly string m_Name;
        private readonly Action<string> m_Send;
        private readonly StringBuilder m_Frame = new StringBuilder();
        private bool m_InFrame;
        private Dictionary<string, string> m_ClientView;
        private DateTime m_LastGet = DateTime.MinValue;
        private int m_VuPeriodMs;
        private DateTime m_NextVu;
        private int m_BootCount;

        /// <summary>Starts the protocol on a link whose client is taken to know the current values.</summary>
        /// <param name="Amp">the amp</param>
        /// <param name="Name">the link's name in the log</param>
        /// <param name="Send">writes one frame to the link</param>
        public AmpSession(Amplifier Amp, string Name, Action<string> Send)
        {
            m_Amp = Amp;
            m_Name = Name;
            m_Send = Send;
            m_BootCount = Amp.BootCount;
            m_ClientView = Snapshot();
        }

        /// <summary>Handles bytes received on the link.</summary>
        /// <param name="Data">the buffer</param>
        /// <param name="Count">the number of bytes in it</param>
        /// <param name="Now">the current time (UTC)</param>
        public void Receive(byte[] Data, int Count, DateTime Now)
        {
            for (int Index = 0; Index < Count; Index++)
            {
                if (m_Amp.IsSilent(Now))
                {
                    m_InFrame = false;
                    Program.Log(String.Format("{0} <- {1} byte(s) ignored (rebooting)", m_Name, Count - Index));
                    return;
                }
                Renew();
                char Char = (char)Data[Index];
                if (Char == '=')
                {
                    m_Frame.Length = 0;
                    m_InFrame = true;
                }
                if (!m_InFrame)
                {
                    continue;
                }
                m_Frame.Append(Char);
                if (Char == '!')
                {
                    m_InFrame = false;
                    string Frame = m_Frame.ToString();
                    string Reply;
                    bool Handled = Handle(Frame.Substring(1, Frame.Length - 2), Now, out Reply);
                    Program.Log(String.Format("{0} <- {1}{2}", m_Name, Frame, Handled ? "" : " (ignored)"));
                    if (Reply != null)
                    {
                        Send(Reply);
                    }
                }
            }
        }

        /// <summary>
        /// Sends what is due unless the amp is rebooting or the client's gets are in flight:
        /// a notification for each value the client does not know, and a VU report.
        /// </summary>
        /// <param name="Now">the current time (UTC)</param>
        public void Tick(DateTime Now)
        {
            if (m_Amp.IsSilent(Now))
            {
                return;
            }
            Renew();
            if ((Now - m_LastGet).TotalMilliseconds < c_HoldMs)
            {
                return;
            }
            foreach (string Item in Amplifier.c_Items)
            {
                string Value = m_Amp.Get(Item);
                if (m_ClientView[Item] != Value)
                {
                    m_ClientView[Item] = Value;
                    Send(MakeFrame(Item, Value));
                }
            }
            if (m_VuPeriodMs > 0 && Now >= m_NextVu)
            {
                Send(MakeFrame("vu", m_Amp.VuLevels(Now)));
                m_NextVu = Now.AddMilliseconds(m_VuPeriodMs);
            }
        }

        /// <summary>Applies one frame.</summary>
        /// <param name="Body">the frame without its '=' and '!'</param>
        /// <param name="Now">the current time (UTC)</param>
        /// <param name="Reply">the reply to send, or null</param>
        /// <returns>false when the frame is malformed (then it changes nothing)</returns>
        private bool Handle(string Body, DateTime Now, out string Reply)
        {
            Reply = null;
            if (Body.Length < 2)
            {
                return false;
            }
            string Rest = Body.Substring(1);
            if (Body[0] == 'g')
            {
                string Value = (Rest.IndexOf(':') < 0) ? m_Amp.Get(Rest) : null;
                if (Value == null)
                {
                    return false;
                }
                m_LastGet = Now;
                if (m_ClientView.ContainsKey(Rest))
                {
                    m_ClientView[Rest] = Value;
                }
                Reply = MakeFrame(Rest, Value);
                return true;
            }
            int Colon = Rest.IndexOf(':');
            if (Body[0] != 's' || Colon <= 0 || Colon == Rest.Length - 1 || Rest.IndexOf(':', Colon + 1) >= 0)
            {
                return false;
            }
            string Item = Rest.Substring(0, Colon);
            string Text = Rest.Substring(Colon + 1);
            int Number;
            bool IsNumber = int.TryParse(Text, NumberStyles.None, CultureInfo.InvariantCulture, out Number);
            switch (Item)
            {
                case "reboot":
                    if (Text != "1")
                    {
                        return false;
                    }
                    m_Amp.Reboot(Now);
                    return true;
                case "lprs":
                    return IsNumber && m_Amp.LoadPreset(Number);
                case "sprs":
                    return IsNumber && m_Amp.SavePreset(Number);
                case "vurat":
                    if (!IsNumber || Number == 0)
                    {
                        return false;
                    }
                    m_VuPeriodMs = 1000 / Number;
                    m_NextVu = Now;
                    return true;
                default:
                    string Held = m_Amp.Set(Item, Text);
                    if (Held == null)
                    {
                        return false;
                    }
                    m_ClientView[Item] = Held;
                    return true;
            }
        }

        /// <summary>After a reboot, meets the client as a fresh amp: no VU reports, nothing held.</summary>
        private void Renew()
        {
            if (m_BootCount != m_Amp.BootCount)
            {
                m_BootCount = m_Amp.BootCount;
                m_ClientView = Snapshot();
                m_VuPeriodMs = 0;
                m_LastGet = DateTime.MinValue;
                Program.Log(m_Name + ": amp is back from reboot");
            }
        }

        /// <summary>Sends a frame and logs it.</summary>
        /// <param name="Frame">the frame</param>
        private void Send(string Frame)
        {
            Program.Log(m_Name + " -> " + Frame);
            m_Send(Frame);
        }

        /// <summary>The values of all items now.</summary>
        /// <returns>item to value</returns>
        private Dictionary<string, string> Snapshot()
        {
            Dictionary<string, string> Values = new Dictionary<string, string>();
            foreach (string Item in Amplifier.c_Items)
            {
                Values[Item] = m_Amp.Get(Item);
            }
            return Values;
        }

        /// <summary>Formats a frame from the amp.</summary>
        /// <param name="Item">the item</param>
        /// <param name="Value">the value</param>
        /// <returns>=s&lt;item&gt;:&lt;value&gt;!</returns>
        private static string MakeFrame(string Item, string Value)
        {
            return "=s" + Item + ":" + Value + "!";
        }
    }
}
