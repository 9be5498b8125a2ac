using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PS21_Configuration.Tests
{
    /// <summary>
    /// The amp simulator (stubs/AmpSimulator) run for one test on a free loopback port and,
    /// when asked, on a serial device; keeps its log, one line per frame received or sent.
    /// </summary>
    sealed class Simulator : IDisposable
    {
        /// <summary>The folder holding PS21.slnx.</summary>
        public static readonly string Root = FindRoot();

        private readonly Process m_Process;
        private readonly List<string> m_Log = new List<string>();

        /// <summary>
        /// Chosen when the object is made, before the simulator starts, and passed to it with
        /// --port.
        /// </summary>
        public readonly int Port = FreePort();

        public Simulator(string SerialDevice = null)
        {
            // Relative to Root, which Start makes the working directory.
            string Args = "stubs/AmpSimulator/bin/Debug/net48/AmpSimulator.exe --port " + Port;
            if (SerialDevice != null)
            {
                Args += " --serial " + SerialDevice;
            }
            // Output is redirected so that every log line reaches m_Log.
            m_Process = Start("mono", Args, true);
            // Output lines arrive on another thread while WaitForLog reads the list, hence the
            // lock.
            m_Process.OutputDataReceived += (Sender, Line) =>
            {
                lock (m_Log)
                {
                    // Data is null once the output stream ends.
                    if (Line.Data != null) m_Log.Add(Line.Data);
                }
            };
            // Started only after the handler is attached, so no early line is lost.
            m_Process.BeginOutputReadLine();
            // The test may talk to the simulator only once it listens on TCP and, when given a
            // device, has the serial end open.
            if (!WaitForLog("tcp: listening") || (SerialDevice != null && !WaitForLog("serial: " + SerialDevice + " open")))
            {
                // A throwing constructor leaves no object for a using to dispose, so the process
                // is stopped here.
                Dispose();
                throw new InvalidOperationException("the simulator did not start");
            }
        }

        /// <summary>Waits until a line of the simulator's log contains Text.</summary>
        public bool WaitForLog(string Text, int TimeoutMs = 5000)
        {
            DateTime End = DateTime.Now.AddMilliseconds(TimeoutMs);
            // Checked at least once, even with a zero time-out; a line logged before the call also
            // matches.
            do
            {
                lock (m_Log)
                {
                    if (m_Log.Exists(Line => Line.Contains(Text))) return true;
                }
                Thread.Sleep(50);
            } while (DateTime.Now < End);
            return false;
        }

        /// <summary>Sends frames to the amp over a second TCP link, as another client would.</summary>
        public void SendFromAnotherClient(string Frames)
        {
            using (TcpClient Client = new TcpClient("127.0.0.1", Port))
            {
                byte[] Bytes = System.Text.Encoding.ASCII.GetBytes(Frames);
                Client.GetStream().Write(Bytes, 0, Bytes.Length);
                // Waits until the simulator logs the last frame, from its last '='
                // ("=sserfmt:7E1!" in the serial test), before the connection closes; Frames must
                // contain '=' or Substring throws.
                WaitForLog(Frames.Substring(Frames.LastIndexOf('=')));
            }
        }

        public void Dispose()
        {
            Stop(m_Process);
        }

        /// <summary>Starts a program in the repository root, with the pty shim preloaded.</summary>
        public static Process Start(string FileName, string Args, bool ReadOutput = false)
        {
            // UseShellExecute must be false for redirected output and for EnvironmentVariables to
            // apply.
            ProcessStartInfo Info = new ProcessStartInfo(FileName, Args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = ReadOutput,
                WorkingDirectory = Root,
            };
            // The child, socat or mono, gets the pty shim through the dynamic loader.
            Info.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(Root, "stubs/ptyshim/bin/ptyshim.so");
            return Process.Start(Info);
        }

        public static void Stop(Process Process)
        {
            try
            {
                // Kill throws InvalidOperationException when the process has already exited; that
                // is ignored.
                if (!Process.HasExited)
                {
                    Process.Kill();
                    Process.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            Process.Dispose();
        }

        /// <summary>A loopback port where nothing listens now.</summary>
        public static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener stops at once so the simulator
            // can bind it.
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            int Free = ((IPEndPoint)Listener.LocalEndpoint).Port;
            Listener.Stop();
            return Free;
        }

        private static string FindRoot()
        {
            // the test assembly where it was built (the runner may run a shadow copy of it)
            string Folder = Path.GetDirectoryName(new Uri(typeof(Simulator).Assembly.CodeBase).LocalPath);
            // Walks up from the test assembly; outside the repository GetDirectoryName reaches
            // null and Path.Combine throws.
            while (!File.Exists(Path.Combine(Folder, "PS21.slnx")))
            {
                Folder = Path.GetDirectoryName(Folder);
            }
            return Folder;
        }
    }

    /// <summary>
    /// A serial cable as stubs/serial.sh makes it: a socat pair of linked pseudo-terminals
    /// named /dev/ttyUSB&lt;N&gt; (the program's end, listed by SerialPort.GetPortNames) and
    /// /dev/ttyUSB&lt;N+1&gt; (the amp's end), on random numbers not in use (socat would take over
    /// the links of another run).
    /// </summary>
    sealed class PtyPair : IDisposable
    {
        public readonly string Near;
        public readonly string Far;
        private readonly Process m_Socat;

        public PtyPair()
        {
            Random Random = new Random();
            int Number;
            do
            {
                // An even number from 100 to 998: the pair is Number and Number + 1, for example
                // 274 and 275.
                Number = 2 * Random.Next(50, 500);
            } while (File.Exists("/dev/ttyUSB" + Number) || File.Exists("/dev/ttyUSB" + (Number + 1)));
            Near = "/dev/ttyUSB" + Number;
            Far = "/dev/ttyUSB" + (Number + 1);
            m_Socat = Simulator.Start("socat", String.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", Near, Far));
            DateTime End = DateTime.Now.AddSeconds(5);
            // socat makes the links asynchronously; waits up to 5 s for both.
            while (!(File.Exists(Near) && File.Exists(Far)) && DateTime.Now < End)
            {
                Thread.Sleep(50);
            }
            if (!File.Exists(Far))
            {
                Dispose();
                throw new InvalidOperationException("socat made no pty pair");
            }
        }

        public void Dispose()
        {
            Simulator.Stop(m_Socat);
            // The links are removed so the numbers look free to a later run; File.Delete ignores a
            // missing file.
            File.Delete(Near);
            File.Delete(Far);
        }
    }
}
