using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PS21_Configuration.Tests
{
    /// <summary>
    /// Runs the program's forms on one UI thread with a message loop, as Program.Main does,
    /// and reaches their private members the way the Designer's event wiring does.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// One UI thread for the whole test run, made on first use; every form of every test lives
        /// on it.
        /// </summary>
        private static readonly Form s_Host = StartUiThread();

        private static Form StartUiThread()
        {
            // the program keeps its parameter file, and the USB stand-in its plug file, in the working directory
            string WorkDirectory = Path.Combine(Path.GetTempPath(), "PS21_Tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkDirectory);
            // Process-wide, and done before any test code reads or writes a relative path.
            Directory.SetCurrentDirectory(WorkDirectory);
            Form Host = null;
            ManualResetEvent Ready = new ManualResetEvent(false);
            Thread UiThread = new Thread(() =>
            {
                Host = new Form();
                // Reading Handle creates the host's window on this thread, which Invoke needs
                // before Ready lets other threads call it.
                IntPtr Handle = Host.Handle;
                Ready.Set();
                // A message loop with no main form: it runs until the process ends, the thread
                // being a background one.
                Application.Run();
            });
            // Windows Forms needs a single-threaded apartment.
            UiThread.SetApartmentState(ApartmentState.STA);
            UiThread.IsBackground = true;
            UiThread.Start();
            Ready.WaitOne();
            return Host;
        }

        /// <summary>Runs Action on the UI thread.</summary>
        public static void Run(Action Action)
        {
            // Invoke blocks until Action returns; called on the UI thread itself it runs Action
            // directly, so Run calls may nest.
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
            // Only non-public instance fields declared on Target's own type are found; any other
            // name gives a null FieldInfo and a NullReferenceException.
            return Run(() => (T)Target.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Target));
        }

        /// <summary>Calls a private method of Target on the UI thread.</summary>
        public static object Call(object Target, string Name, params object[] Args)
        {
            // Args must match the method's parameters; an overloaded name throws
            // AmbiguousMatchException.
            return Run(() => Target.GetType().GetMethod(Name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Target, Args));
        }

        /// <summary>
        /// Makes the main window, with a parameter file in place so that it starts silently.
        /// </summary>
        public static MainForm StartMainForm()
        {
            if (!System.IO.File.Exists("PS21_Parameters.xml"))
            {
                // Default parameters, written once per working directory.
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
            // With a time-out of zero or less, Condition is never checked and the result is false.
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

        /// <summary>
        /// When a form whose type is named TypeName is shown (a modal dialog that the program
        /// opens, for instance "MessageBoxForm"), runs Act on it on the UI thread. The task ends
        /// with the form, or with null when none was shown within TimeoutMs.
        /// </summary>
        public static Task<Form> WhenShown(string TypeName, Action<Form> Act, int TimeoutMs = 15000)
        {
            return Task.Run(() =>
            {
                DateTime End = DateTime.Now.AddMilliseconds(TimeoutMs);
                while (DateTime.Now < End)
                {
                    // Works while a dialog is modal: ShowDialog runs its own message loop, which
                    // still handles Invoke.
                    Form Shown = Run(() =>
                    {
                        foreach (Form Open in Application.OpenForms)
                        {
                            // Visible skips forms that were made but not shown, such as the dialog
                            // forms MainForm holds in fields.
                            if ((Open.GetType().Name == TypeName) && Open.Visible)
                            {
                                // Act runs on the UI thread; closing the dialog from it ends the
                                // ShowDialog call.
                                Act(Open);
                                return Open;
                            }
                        }
                        return null;
                    });
                    if (Shown != null)
                    {
                        return Shown;
                    }
                    Thread.Sleep(50);
                }
                return null;
            });
        }

        /// <summary>
        /// Runs the MainForm menu handler named Handler and answers the modal dialog of type
        /// Dialog that it opens with Act.
        /// </summary>
        public static void Menu(MainForm Form, string Handler, string Dialog, Action<Form> Act)
        {
            // Watching starts before the handler, which blocks in the dialog until Act closes it.
            Task<Form> Shown = WhenShown(Dialog, Act);
            // The handler gets a null sender.
            Call(Form, Handler, null, EventArgs.Empty);
            Assert.NotNull(Shown.Result);
        }

        /// <summary>
        /// Answers the next message box with Answer; the task ends with its text (null when none came).
        /// </summary>
        public static async Task<string> AnswerMessageBox(DialogResult Answer, int TimeoutMs = 15000)
        {
            string Text = null;
            await WhenShown("MessageBoxForm", Box =>
            {
                Text = (string)Box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box);
                // Setting DialogResult on a modal form closes it.
                Box.DialogResult = Answer;
            }, TimeoutMs);
            return Text;
        }
    }
}
