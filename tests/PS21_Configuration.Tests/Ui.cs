using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace PS21_Configuration.Tests
{
    /// <summary>
    /// Runs the program's forms on one UI thread with a message loop, as Program.Main does,
    /// and reaches their private members the way the Designer's event wiring does.
    /// </summary>
    static class Ui
    {
        private static readonly Form s_Host = StartUiThread();

        private static Form StartUiThread()
        {
            Form Host = null;
            ManualResetEvent Ready = new ManualResetEvent(false);
            Thread UiThread = new Thread(() =>
            {
                Host = new Form();
                IntPtr Handle = Host.Handle;
                Ready.Set();
                Application.Run();
            });
            UiThread.SetApartmentState(ApartmentState.STA);
            UiThread.IsBackground = true;
            UiThread.Start();
            Ready.WaitOne();
            return Host;
        }

        /// <summary>Runs Action on the UI thread.</summary>
        public static void Run(Action Action)
        {
            s_Host.Invoke(Action);
        }

        /// <summary>Runs Function on the UI thread and returns its result.</summary>
        public static T Run<T>(Func<T> Function)
        {
            return (T)s_Host.Invoke(Function);
        }

        /// <summary>A private field of Target, read on the UI thread.</summary>
        public static T Get<T>(object Target, string Name)
        {
            return Run(() => (T)Target.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Target));
        }

        /// <summary>Calls a private method of Target on the UI thread.</summary>
        public static object Call(object Target, string Name, params object[] Args)
        {
            return Run(() => Target.GetType().GetMethod(Name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Target, Args));
        }

        /// <summary>
        /// Makes the main window, with a parameter file in place so that it starts silently.
        /// </summary>
        public static MainForm StartMainForm()
        {
            if (!System.IO.File.Exists("PS21_Parameters.xml"))
            {
                new AppParameters().Serialize();
            }
            return Run(() =>
            {
                MainForm Form = new MainForm();
                Form.Show();
                return Form;
            });
        }

        /// <summary>Waits up to TimeoutMs for Condition (checked on the UI thread).</summary>
        public static bool WaitFor(Func<bool> Condition, int TimeoutMs = 5000)
        {
            DateTime End = DateTime.Now.AddMilliseconds(TimeoutMs);
            while (DateTime.Now < End)
            {
                if (Run(Condition))
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }
    }
}
