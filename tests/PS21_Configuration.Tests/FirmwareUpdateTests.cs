using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace PS21_Configuration.Tests
{
    /// <summary>
    /// Firmware update: from the menu through the bootloader of the USB stand-in and
    /// back, the checks of the update file, a verify that fails, then passes on a second Update, and
    /// an Update clicked while one runs.
    /// </summary>
    public class FirmwareUpdateTests
    {
        [Fact]
        public void UpdateFromTheMenuGoesThroughTheBootloaderAndTheAmplifierComesBack()
        {
            string Image = Fwu.Write(Fwu.Image());
            Usb.Begin("amp");
            // Form stays null if StartMainForm throws, and the finally block still passes it to
            // Usb.Stop.
            MainForm Form = null;
            try
            {
                Form = Ui.StartMainForm();
                // The handler is registered before the click, so a dialog shown during the click
                // is not missed.
                Task<Form> Shown = Ui.WhenShown("FirmwareUpdate", Opened => { });
                Ui.Call(Form, "FirmwareUpdateToolStripMenuItem_Click", null, EventArgs.Empty);
                // Result blocks the test thread until the dialog shows.
                Form Dialog = Shown.Result;     // opened by itself when the bootloader arrived
                Assert.NotNull(Dialog);

                Fwu.Update(Dialog, Image);
                Assert.True(Ui.WaitFor(() => Ui.Get<Label>(Dialog, "UpdateProgressLabel").Text == "Firmware Update Passed", 20000));
                Assert.Equal(100, Ui.Run(() => Ui.Get<ProgressBar>(Dialog, "UpdatePctCompleteProgressBar").Value));
                Ui.Run(() => Ui.Get<Button>(Dialog, "UpdateOkButton").PerformClick());

                // After OK, the amplifier reattaches over HID and the link label reads USB.
                Assert.True(Ui.WaitFor(() => Ui.Get<Hid>(Form, "m_AmpInterfaceHID").Attached && Ui.Get<Label>(Form, "ComUSBLabel").Text == "USB"));
                Assert.Equal(Color.Lime, Usb.Light(Form));
            }
            finally
            {
                Fwu.CloseDialogs();
                Usb.Stop(Form);
                File.Delete(Image);
            }
        }

        [Fact]
        public void DamagedUpdateFilesAreRefused()
        {
            byte[] Good = Fwu.Image();
            // Each case differs from Good in one place. Damage(Good, 31) flips a bit in the last
            // byte of the header CRC (bytes 28 to 31). Damage(Good, 532) flips a bit of code byte
            // 500, so only the data CRC fails.
            var Cases = new[]
            {
                ("Error reading file header", Fwu.Image(Magic: 0x44616C49)),  // "DalI"
                ("Error reading file header", Fwu.Damage(Good, 31)),        // header CRC
                ("Invalid Product ID", Fwu.Image(ProductId: 0x000B0003)),
                ("Invalid file type", Fwu.Image(Kind: 0x6C676300)),         // "lgc": no code image
                ("Data CRC error", Fwu.Damage(Good, 32 + 500)),
            };
            // The dialog is built on the UI thread and never shown; only its file checks run.
            FirmwareUpdate Dialog = Ui.Run(() => new FirmwareUpdate(null));
            string GoodName = Fwu.Write(Good);
            try
            {
                foreach (var (Message, Image) in Cases)
                {
                    string Name = Fwu.Write(Image);
                    try
                    {
                        // after a good file, so that Update was enabled
                        Ui.Run(() => Ui.Get<TextBox>(Dialog, "UpdateFileTextBox").Text = GoodName);
                        Assert.True(Ui.Run(() => Ui.Get<Button>(Dialog, "UpdateButton").Enabled));
                        // The answer is armed before the text changes, because the refusal box
                        // opens during the assignment and would otherwise block Ui.Run. A null
                        // result means no box appeared.
                        Task<string> Box = Ui.AnswerMessageBox(DialogResult.OK);
                        Ui.Run(() => Ui.Get<TextBox>(Dialog, "UpdateFileTextBox").Text = Name);
                        Assert.Contains(Message, Box.Result ?? "(no message)");
                        // A refused file disables Update again and clears the file box.
                        Assert.False(Ui.Run(() => Ui.Get<Button>(Dialog, "UpdateButton").Enabled));
                        Assert.Equal("", Ui.Run(() => Ui.Get<TextBox>(Dialog, "UpdateFileTextBox").Text));
                    }
                    finally
                    {
                        File.Delete(Name);
                    }
                }
            }
            finally
            {
                File.Delete(GoodName);
                Ui.Run(Dialog.Dispose);
            }
        }

        [Fact]
        public void AVerifyThatFailsIsReportedAsTheErrorAndASecondUpdateRuns()
        {
            string Image = Fwu.Write(Fwu.Image());
            Usb.Begin("bootloader corrupt");     // the bootloader spoils a byte it writes
            MainForm Form = null;
            try
            {
                Form = Ui.StartMainForm();
                Task<Form> Shown = Ui.WhenShown("FirmwareUpdate", Opened => { });
                // Here the dialog opens inside the click handler, and the call returns only when
                // the dialog closes. So the click runs on a pool thread and is awaited further
                // down.
                Task Menu = Task.Run(() => Ui.Call(Form, "FirmwareUpdateToolStripMenuItem_Click", null, EventArgs.Empty));
                Form Dialog = Shown.Result;     // the bootloader is already there: the dialog opens at once
                Assert.NotNull(Dialog);

                // The answer is armed before Update, because the verify error appears only after
                // the whole image is written; hence the 20 s.
                Task<string> Error = Ui.AnswerMessageBox(DialogResult.OK, 20000);
                Fwu.Update(Dialog, Image);
                Assert.Contains("verify", Error.Result ?? "(no message)");
                Assert.False(Ui.Run(() => Ui.Get<Button>(Dialog, "UpdateOkButton").Enabled));

                // the bootloader writes faithfully again (it reads its plug file every 200 ms): Update again
                Usb.Plug("bootloader");
                // One second spans five polls of the plug file, so the bootloader writes
                // faithfully before the second Update starts.
                System.Threading.Thread.Sleep(1000);
                Fwu.Update(Dialog, Image);
                Assert.True(Ui.WaitFor(() => Ui.Get<Label>(Dialog, "UpdateProgressLabel").Text == "Firmware Update Passed", 20000));
                Ui.Run(() => Ui.Get<Button>(Dialog, "UpdateOkButton").PerformClick());
                Assert.True(Menu.Wait(5000));   // the dialog closed and the bootloader took BOOT
            }
            finally
            {
                Fwu.CloseDialogs();
                Usb.Stop(Form);
                File.Delete(Image);
            }
        }

        [Fact]
        public void UpdateClickedAgainWhileAnUpdateRunsStartsNoSecondOne()
        {
            Usb.Begin("bootloader");
            // The test talks to the bootloader directly, without MainForm.
            UsbParameters Ids = new AppParameters().DeviceBootloaderUsbParams;
            Hid Device = new Hid(Ids, null, null);
            Assert.True(Device.OpenDevice(Ids.VendorId, Ids.ProductId));
            try
            {
                PS21_FirmwareUpdate Updater = new PS21_FirmwareUpdate(Device);
                // The worker field is read by reflection, and null is taken as the worker having
                // finished its work.
                FieldInfo Worker = typeof(PS21_FirmwareUpdate).GetField("m_FirmwareUpdateThread", BindingFlags.NonPublic | BindingFlags.Instance);
                byte[] Code = new byte[1000];
                List<RunWorkerCompletedEventArgs> Ended = new List<RunWorkerCompletedEventArgs>();
                Action Update = () => Updater.FirmwareUpdateInit(Code, (Sender, Args) => { }, (Sender, Args) => Ended.Add(Args));

                // a second update starts when the first has finished its work but not yet reported its end
                Ui.Run(() =>
                {
                    // The wait runs inside Ui.Run on the UI thread. The first update's
                    // RunWorkerCompleted is posted to this thread, so it cannot run until the
                    // lambda returns. The second Update therefore starts between the worker
                    // clearing its field and its end being reported.
                    Update();
                    // The 20 s bound keeps a worker whose field never clears from hanging the UI
                    // thread.
                    DateTime End = DateTime.Now.AddSeconds(20);
                    while (Worker.GetValue(Updater) != null && DateTime.Now < End)
                    {
                        Thread.Sleep(10);
                    }
                    Update();
                });
                Assert.True(Ui.WaitFor(() => Ended.Count == 1));
                // This third call comes while the second update runs and must be refused. Only two
                // completions may ever be reported.
                Ui.Run(Update);     // while the second runs
                Assert.True(Ui.WaitFor(() => Ended.Count == 2, 20000));
                // A third update started in error gets a second to report its end before the count
                // is read again.
                Thread.Sleep(1000);
                // Ended is read on the UI thread, where the completions add to it.
                Assert.Equal(2, Ui.Run(() => Ended.Count));
                Assert.All(Ended, Args => Assert.Null(Args.Error));
            }
            finally
            {
                Device.CloseDevice();
                Usb.Stop(null);
            }
        }
    }

    /// <summary>
    /// Update files (.fwu) as src/PS21_Configuration/FirmwareUpdate.cs reads them, and the
    /// update dialog driven from the point where a file has been chosen.
    /// </summary>
    static class Fwu
    {
        /// <summary>
        /// The big-endian header (magic "DalH", size, items Kind "cod", product id, CRC-32 of the
        /// code), its CRC-32, then 1000 bytes of code.
        /// </summary>
        public static byte[] Image(uint Magic = 0x44616C48, uint ProductId = 0x000B0002, uint Kind = 0x636F6400)
        {
            // The value is truncated to a byte: index 0 gives 5, and index 20 gives 265 & 0xFF =
            // 9.
            byte[] Code = Enumerable.Range(0, 1000).Select(Index => (byte)(Index * 13 + 5)).ToArray();
            byte[] Bytes = new byte[32 + Code.Length];
            // Seven big-endian words fill bytes 0 to 27. The size 32 also counts the header CRC
            // word at byte 28.
            uint[] Header = { Magic, 32, Kind, 0x64706904, ProductId, 0x63726304, Crc32(Code, Code.Length) };
            for (int Index = 0; Index < Header.Length; Index++)
            {
                Put(Bytes, 4 * Index, Header[Index]);
            }
            // The header CRC covers bytes 0 to 27 only, so it is computed after they are all
            // written.
            Put(Bytes, 28, Crc32(Bytes, 28));
            Code.CopyTo(Bytes, 32);
            return Bytes;
        }

        /// <summary>Image with one bit of the byte at At flipped.</summary>
        public static byte[] Damage(byte[] Image, int At)
        {
            // Clone copies the array, so the passed image keeps its bytes.
            byte[] Copy = (byte[])Image.Clone();
            Copy[At] ^= 0x01;
            return Copy;
        }

        public static string Write(byte[] Image)
        {
            // A fresh name on every call means no two tests share a file.
            string Name = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".fwu");
            File.WriteAllBytes(Name, Image);
            return Name;
        }

        /// <summary>Chooses the file in the update dialog (as its Open button does) and starts the update.</summary>
        public static void Update(Form Dialog, string Name)
        {
            // The text is set from a pool thread. If the file is refused, the message box holds
            // Ui.Run, and the 10 s wait then fails with a message instead of blocking the test.
            Task Chosen = Task.Run(() => Ui.Run(() => Ui.Get<TextBox>(Dialog, "UpdateFileTextBox").Text = Name));
            Assert.True(Chosen.Wait(10000), "the update file was refused");
            Ui.Run(() => Ui.Get<Button>(Dialog, "UpdateButton").PerformClick());
        }

        /// <summary>Closes the update dialog and message boxes a failed test left open.</summary>
        public static void CloseDialogs()
        {
            Ui.Run(() =>
            {
                // ToArray copies the list first, since closing a form removes it from OpenForms
                // during the loop.
                foreach (Form Open in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (Open.GetType().Name == "FirmwareUpdate" || Open.GetType().Name == "MessageBoxForm")
                    {
                        Open.Close();
                    }
                }
            });
        }

        private static void Put(byte[] Buffer, int At, uint Value)
        {
            for (int Index = 0; Index < 4; Index++)
            {
                // The most significant byte goes first: 0x000B0002 is written as 00 0B 00 02.
                Buffer[At + Index] = (byte)(Value >> (24 - 8 * Index));
            }
        }

        /// <summary>CRC-32 as zlib's crc32 computes it.</summary>
        private static uint Crc32(byte[] Data, int Count)
        {
            // This uses the reflected polynomial 0xEDB88320 with an all-ones start and a final
            // inversion. The bytes of "123456789" give 0xCBF43926.
            uint Crc = 0xFFFFFFFF;
            for (int Index = 0; Index < Count; Index++)
            {
                Crc ^= Data[Index];
                for (int Bit = 0; Bit < 8; Bit++)
                {
                    Crc = (Crc & 1) != 0 ? (Crc >> 1) ^ 0xEDB88320 : Crc >> 1;
                }
            }
            return ~Crc;
        }
    }
}
