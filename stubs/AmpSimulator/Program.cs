// Stand-in for the PS21 amplifier behind the serial and TCP links: the transports of the
// simulator (a TCP listener on 127.0.0.1 and/or a serial device such as one end of a pty
// pair) and its log of every frame received and sent.
//   mono AmpSimulator.exe [--port N] [--serial DEVICE]
// Without options it listens on TCP port 23; with --serial only, it serves just the device.
// A pty needs the ptyshim LD_PRELOAD library (stubs/ptyshim) for Mono's SerialPort to open it.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AmpSimulator
{
    /// <summary>Starts the simulator and runs its links.</summary>
    public static class Program
    {
        private const int c_DefaultPort = 23;
        private const int c_TickMs = 20;
        private const int c_SerialReadTimeoutMs = 100;
        private const int c_SerialWriteTimeoutMs = 50;

        private static readonly Amplifier m_Amp = new Amplifier();
        private static readonly List<AmpSession> m_Sessions = new List<AmpSession>();
        private static SerialPort m_SerialPort;

        /// <summary>Parses the options, starts the links and ticks the sessions.</summary>
        /// <param name="Args">--port N and/or --serial DEVICE</param>
        /// <returns>1 when a link cannot start, 2 on bad options; otherwise runs until killed</returns>
        public static int Main(string[] Args)
        {
            int Port = -1;
            string Device = null;
            for (int Index = 0; Index < Args.Length; Index++)
            {
                if (Args[Index] == "--port" && Index + 1 < Args.Length && int.TryParse(Args[Index + 1], out Port)
                    && Port > 0 && Port < 65536)
                {
                    Index++;
                }
                else if (Args[Index] == "--serial" && Index + 1 < Args.Length)
                {
                    Device = Args[++Index];
                }
                else
                {
                    Console.Error.WriteLine("usage: AmpSimulator.exe [--port N] [--serial DEVICE]");
                    return 2;
                }
            }
            if (Port < 0 && Device == null)
            {
                Port = c_DefaultPort;
            }
            if (Port > 0)
            {
                TcpListener Listener = new TcpListener(IPAddress.Loopback, Port);
                try
                {
                    Listener.Start();
                }
                catch (SocketException Error)
                {
                    Log(String.Format("tcp: cannot listen on 127.0.0.1:{0}: {1}", Port, Error.Message));
                    return 1;
                }
                Log(String.Format("tcp: listening on 127.0.0.1:{0}", Port));
                m_Amp.Set("netport", Port.ToString());
                StartThread(() => ServeTcp(Listener));
            }
            if (Device != null)
            {
                StartThread(() => ServeSerial(Device));
            }
            while (true)
            {
                Thread.Sleep(c_TickMs);
                lock (m_Amp.SyncRoot)
                {
                    DateTime Now = DateTime.UtcNow;
                    foreach (AmpSession Session in m_Sessions.ToArray())
                    {
                        Session.Tick(Now);
                    }
                }
            }
        }

        /// <summary>Writes a line to the log (stdout), flushed at once.</summary>
        /// <param name="Text">the line</param>
        public static void Log(string Text)
        {
            Console.Out.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + Text);
            Console.Out.Flush();
        }

        /// <summary>Accepts TCP connections, one session each, for ever.</summary>
        /// <param name="Listener">the started listener</param>
        private static void ServeTcp(TcpListener Listener)
        {
            int Count = 0;
            while (true)
            {
                TcpClient Client = Listener.AcceptTcpClient();
                Client.NoDelay = true;
                string Name = "tcp#" + (++Count);
                StartThread(() => ServeTcpClient(Client, Name));
            }
        }

        /// <summary>Runs one TCP connection until either side closes it.</summary>
        /// <param name="Client">the connection</param>
        /// <param name="Name">its name in the log</param>
        private static void ServeTcpClient(TcpClient Client, string Name)
        {
            NetworkStream Stream = Client.GetStream();
            Log(String.Format("{0}: connected from {1}", Name, Client.Client.RemoteEndPoint));
            AmpSession Session;
            lock (m_Amp.SyncRoot)
            {
                Session = new AmpSession(m_Amp, Name, Frame =>
                {
                    try
                    {
                        byte[] Bytes = Encoding.ASCII.GetBytes(Frame);
                        Stream.Write(Bytes, 0, Bytes.Length);
                    }
                    catch (Exception Error)
                    {
                        Log(String.Format("{0}: write failed: {1}", Name, Error.Message));
                        Client.Close();
                    }
                });
                m_Sessions.Add(Session);
            }
            byte[] Buffer = new byte[256];
            try
            {
                int Count;
                while ((Count = Stream.Read(Buffer, 0, Buffer.Length)) > 0)
                {
                    lock (m_Amp.SyncRoot)
                    {
                        Session.Receive(Buffer, Count, DateTime.UtcNow);
                    }
                }
            }
            catch (Exception Error)
            {
                Log(String.Format("{0}: {1}", Name, Error.Message));
            }
            lock (m_Amp.SyncRoot)
            {
                m_Sessions.Remove(Session);
            }
            Client.Close();
            Log(Name + ": disconnected");
        }

        /// <summary>
        /// Serves the serial device for ever: opens it with the amp's serial settings, reads,
        /// and after a reboot reopens it with the settings held then.
        /// </summary>
        /// <param name="Device">the device path, e.g. one end of a pty pair</param>
        private static void ServeSerial(string Device)
        {
            AmpSession Session;
            lock (m_Amp.SyncRoot)
            {
                Session = new AmpSession(m_Amp, "serial", Frame =>
                {
                    try
                    {
                        if (m_SerialPort != null)
                        {
                            m_SerialPort.Write(Frame);
                        }
                    }
                    catch (Exception Error)
                    {
                        Log("serial: frame dropped: " + Error.Message);
                    }
                });
                m_Sessions.Add(Session);
            }
            byte[] Buffer = new byte[256];
            while (true)
            {
                int BaudRate;
                string Format;
                int BootCount;
                lock (m_Amp.SyncRoot)
                {
                    m_Amp.GetSerialSettings(out BaudRate, out Format);
                    BootCount = m_Amp.BootCount;
                }
                SerialPort Port = new SerialPort(Device, BaudRate,
                    (Format[1] == 'E') ? Parity.Even : (Format[1] == 'O') ? Parity.Odd : Parity.None,
                    Format[0] - '0', (Format[2] == '2') ? StopBits.Two : StopBits.One);
                Port.Handshake = Handshake.None;
                Port.ReadTimeout = c_SerialReadTimeoutMs;
                Port.WriteTimeout = c_SerialWriteTimeoutMs;
                try
                {
                    Port.Open();
                }
                catch (Exception Error)
                {
                    Log(String.Format("serial: cannot open {0}: {1}; trying again", Device, Error.Message));
                    Thread.Sleep(1000);
                    continue;
                }
                lock (m_Amp.SyncRoot)
                {
                    m_SerialPort = Port;
                }
                Log(String.Format("serial: {0} open at {1} {2}", Device, BaudRate, Format));
                while (true)
                {
                    lock (m_Amp.SyncRoot)
                    {
                        if (m_Amp.BootCount != BootCount && !m_Amp.IsSilent(DateTime.UtcNow))
                        {
                            break;
                        }
                    }
                    int Count = 0;
                    try
                    {
                        Count = Port.Read(Buffer, 0, Buffer.Length);
                    }
                    catch (TimeoutException)
                    {
                    }
                    catch (Exception Error)
                    {
                        Log("serial: read failed: " + Error.Message);
                        Thread.Sleep(1000);
                        break;
                    }
                    if (Count > 0)
                    {
                        lock (m_Amp.SyncRoot)
                        {
                            Session.Receive(Buffer, Count, DateTime.UtcNow);
                        }
                    }
                }
                lock (m_Amp.SyncRoot)
                {
                    m_SerialPort = null;
                }
                Port.Close();
                Log("serial: " + Device + " closed");
            }
        }

        /// <summary>Starts a background thread.</summary>
        /// <param name="Body">what it runs</param>
        private static void StartThread(ThreadStart Body)
        {
            Thread Worker = new Thread(Body);
            Worker.IsBackground = true;
            Worker.Start();
        }
    }
}
