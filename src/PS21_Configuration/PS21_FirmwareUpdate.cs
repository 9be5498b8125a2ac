/*
 * Drives a firmware update of the amplifier over HID feature reports. Commands go out as
 * four-letter ASCII words on report 0xF0, image data goes out in 60-byte chunks on report 0xF1,
 * and status comes back as a 4-byte big-endian code read from 0xF0. FirmwareUpdateInit starts a
 * BackgroundWorker whose DoWork handler, FirmwareUpdate, walks a state machine through erase,
 * blank check, write and verify. It polls status between steps and reports progress from 0 to 100.
 * An unexpected status throws AmpException, which logs itself and reaches the caller through the
 * completion callback, while the version queries and Reboot run synchronously on the same HID
 * object.
 */
using System;
using System.ComponentModel;
using PS21_Configuration.Properties;

namespace PS21_Configuration
{
    /// <summary>
    /// Holds one HID connection and at most one update worker at a time; a FirmwareUpdateInit call
    /// made while a worker is still set is ignored.
    /// </summary>
    public class PS21_FirmwareUpdate
    {
        /// <summary>
        /// These match the BackgroundWorker event handler signatures, so caller methods can be
        /// wrapped straight into ProgressChanged and RunWorkerCompleted handlers.
        /// </summary>
        public delegate void ProgressChangedCallback(object sender, ProgressChangedEventArgs e);
        public delegate void RunWorkerCompletedCallback(object sender, RunWorkerCompletedEventArgs e);

        /// <summary>
        /// Report 0xF0 carries both the commands sent and the status read back; 0xF1 carries image
        /// data only.
        /// </summary>
        private const byte c_nFeatureReportCmdSts = 0xF0;
        private const byte c_nFeatureReportData = 0xF1;
        private const byte c_nFeatureReportIdSize = 1;
        /// <summary>
        /// A status read asks for 4 bytes, and each command word encodes to 4 bytes, so both have
        /// this size.
        /// </summary>
        private const byte c_nFeatureReportCmdStsSize = 4;
        /// <summary>
        /// Image bytes per data report; the last chunk is padded with 0xFF up to this length.
        /// </summary>
        private const byte c_nFeatureReportDataSize = 60;

        /// <summary>
        /// Command words for report 0xF0; each is turned into bytes by StringToByteArray before
        /// sending.
        /// </summary>
        private const string c_sErase = "ERFW";
        private const string c_sBlankCheck = "BLFW";
        private const string c_sWrite = "WRFW";
        private const string c_sWriteFinish = "WRFI";
        private const string c_sVerify = "VFFW";
        private const string c_sVerifyFinish = "VFFI";
        private const string c_sBoot = "BOOT";
        private const string c_sAddress = "ADDR";
        private const string c_sStatus = "STAT";
        private const string c_sVersion = "VERS";

        /// <summary>
        /// Status codes the device returns as a big-endian Int32. Most states treat Busy as keep
        /// polling and Complete as move on, and throw on anything else. WriteStart and VerifyStart
        /// instead require Unavailable.
        /// </summary>
        private const int c_nUnavailable = 0;
        private const int c_nBusy = 1;
        private const int c_nProgrammingError = 2;
        private const int c_nWriteProtectError = 3;
        private const int c_nComplete = 4;
        private const int c_nTimeout = 5;

        private const int c_nUpdateStateError = 257;
        private const int c_nNotErasedError = 258;
        private const int c_nVerifyError = 259;
        private const int c_nReadError = 260;
        private const int c_nImageError = 261;
        private const string c_sFirmwareUpdatePassed = "Firmware Update Passed";

        /// <summary>
        /// Order: Init, Erasing, BlankCheck, optional WriteStart, Write and WriteWait in turn,
        /// WriteFinish, optional VerifyStart, Verify and VerifyWait in turn, VerifyFinish, then
        /// Idle, which ends the loop.
        /// </summary>
        private enum FirmwareUpdateState
        {
            Idle = 0,
            Init,
            Erasing,
            BlankCheck,
            WriteStart,
            Write,
            WriteWait,
            WriteFinish,
            VerifyStart,
            Verify,
            VerifyWait,
            VerifyFinish
        }
        
        /// <summary>
        /// HID connection supplied by the caller; every command and status read in this class goes
        /// through it.
        /// </summary>
        Hid m_AmpFirmwareUpdateInterface;
        /// <summary>
        /// Worker for the running update, or null when none runs. FirmwareUpdateInit tests it to
        /// refuse a second update. Both the completion handler and the end of FirmwareUpdate set it
        /// back to null.
        /// </summary>
        BackgroundWorker m_FirmwareUpdateThread;
       
        public PS21_FirmwareUpdate(Hid AudioController)
        {
            m_AmpFirmwareUpdateInterface = AudioController;
        }

        /// <summary>
        /// Sends BOOT on the command report; no status is read back.
        /// </summary>
        public void Reboot()
        {
            System.Text.UTF8Encoding Utf8 = new System.Text.UTF8Encoding();
            byte[] nCmd = Utf8.GetBytes(c_sBoot);
            m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportCmdSts, nCmd);
        }

        /// <summary>
        /// Starts the update on a background thread with nCode as the whole image and returns at
        /// once. Progress reporting is switched on only when ProgressChanged is non-null.
        /// </summary>
        public void FirmwareUpdateInit(byte[] nCode, ProgressChangedCallback ProgressChanged, RunWorkerCompletedCallback RunWorkerCompleted)
        {
            if (m_FirmwareUpdateThread == null)
            {
                m_FirmwareUpdateThread = new BackgroundWorker();
                m_FirmwareUpdateThread.WorkerSupportsCancellation = true;
                if (ProgressChanged != null)
                {
                    m_FirmwareUpdateThread.WorkerReportsProgress = true;
                    m_FirmwareUpdateThread.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(ProgressChanged);
                }
                // Clear the thread for next time, after an error too, unless a new one has started meanwhile
                m_FirmwareUpdateThread.RunWorkerCompleted += delegate(object Sender, RunWorkerCompletedEventArgs Args)
                {
                    if (m_FirmwareUpdateThread == Sender)
                    {
                        m_FirmwareUpdateThread = null;
                    }
                };
                // Registered after the clearing handler, so the worker field is already null by
                // the time the caller's callback runs and a new update can be started from it.
                m_FirmwareUpdateThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
                m_FirmwareUpdateThread.DoWork += new System.ComponentModel.DoWorkEventHandler(FirmwareUpdate);
                // nCode arrives in FirmwareUpdate as e.Argument.
                m_FirmwareUpdateThread.RunWorkerAsync(nCode);
            }
        }

        /// <summary>
        /// Sends STAT first, and sends VERS only when bit 0x10 of status byte 3 is set, taking
        /// bytes 2 and 3 of that reply; otherwise both outputs are 0.
        /// </summary>
        public void FirmwareUpdaterGetApplicationVersion(ref byte MajorRev, ref byte MinorRev)
        {
            // Request status from firmware updater
            m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportCmdSts, StringToByteArray(c_sStatus));
            // Get status report
            byte[] Status = m_AmpFirmwareUpdateInterface.GetFeatureReport(c_nFeatureReportCmdSts, c_nFeatureReportCmdStsSize);
            if ((Status[3] & 0x10) == 0x10)
            {
                // Request amp version
                m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportCmdSts, StringToByteArray(c_sVersion));
                // Get version report with version
                Status = m_AmpFirmwareUpdateInterface.GetFeatureReport(c_nFeatureReportCmdSts, c_nFeatureReportCmdStsSize);
                MajorRev = Status[2];
                MinorRev = Status[3];
            }
            else
            {
                MajorRev = 0;
                MinorRev = 0;
            }
        }

        /// <summary>
        /// Sends VERS and takes bytes 0 and 1 of the 4-byte reply as the updater's major and minor
        /// version. The state machine uses this to choose its write and verify paths.
        /// </summary>
        public void FirmwareUpdaterGetVersion(ref byte MajorRev, ref byte MinorRev)
        {
            // Request version from firmware updater
            m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportCmdSts, StringToByteArray(c_sVersion));
            // Get status report with version
            byte[] Status = m_AmpFirmwareUpdateInterface.GetFeatureReport(c_nFeatureReportCmdSts, c_nFeatureReportCmdStsSize);
            MajorRev = Status[0];
            MinorRev = Status[1];
        }

        /// <summary>
        /// Each loop pass does one step. A Busy status leaves the state unchanged, so the next pass
        /// polls again at once with no delay between reads.
        /// </summary>
        private void FirmwareUpdate(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            FirmwareUpdateState nState = FirmwareUpdateState.Init;
            BackgroundWorker thread = sender as BackgroundWorker;
            byte[] nCode = (byte[]) e.Argument;
            // Offset of the next image byte to send. It is reset to 0 before writing and again
            // before verifying, because the verify pass sends the whole image a second time.
            long lIndex = 0;
            byte[] Status;
            int nStatus;
            // Progress bands: 0 while erasing, 10 at blank check, 20 to 60 while writing, 60 to
            // 100 while verifying.
            int nProgress = 0;

            // Cancellation is seen only here, between steps, so it takes effect after the current
            // command or status read and leaves the device wherever that step left it.
            while ((thread.CancellationPending == false) && (nState != FirmwareUpdateState.Idle))
            {
                switch (nState)
                {
                    case FirmwareUpdateState.Init:
                        // Erase is sent once; the Erasing state then polls until the device
                        // reports Complete.
                        m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportCmdSts, StringToByteArray(c_sErase));
                        nState = FirmwareUpdateState.Erasing;
                        nProgress = 0;
                        m_FirmwareUpdateThread.ReportProgress(nProgress, "Firmware Update - Erasing");
                        break;

                    case FirmwareUpdateState.Erasing:
                        Status = m_AmpFirmwareUpdateInterface.GetFeatureReport(c_nFeatureReportCmdSts, c_nFeatureReportCmdStsSize);
                        // The status bytes are reordered in place and read as one Int32; for
                        // example, a reply of 00 00 00 04 gives 4, which is c_nComplete.
                        nStatus = ByteArrayToInt32(Status, 0, true);
                        if (nStatus == c_nComplete)
                        {
                            m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportCmdSts, StringToByteArray(c_sBlankCheck));
                            nState = FirmwareUpdateState.BlankCheck;
                            nProgress += 10;
                            m_FirmwareUpdateThread.ReportProgress(nProgress, "Firmware Update - Blank Check");
                        }
                        else if (nStatus != c_nBusy)
                        {
                            throw new PS21_Configuration.AmpException(String.Format("Error {0} erasing firmware area", nStatus));
                        }
                        // Else wait and ask again
                        break;

                    case FirmwareUpdateState.BlankCheck:
                        Status = m_AmpFirmwareUpdateInterface.GetFeatureReport(c_nFeatureReportCmdSts, c_nFeatureReportCmdStsSize);
                        nStatus = ByteArrayToInt32(Status, 0, true);
                        if (nStatus == c_nComplete)
                        {
                            lIndex = 0;
                            byte UpdaterMajor = 0;
                            byte UpdaterMinor = 0;
                            // The updater version is read after the blank check completes and
                            // before WRFW is sent. Major 1 with minor below 10 goes straight to
                            // Write; any other version first checks WriteStart for an Unavailable
                            // status.
                            FirmwareUpdaterGetVersion(ref UpdaterMajor, ref UpdaterMinor);
                            if ((UpdaterMajor == 1) && (UpdaterMinor < 10))
                            {
                                nState = FirmwareUpdateState.Write;
                            }
                            else
                            {
                                nState = FirmwareUpdateState.WriteStart;
                            }
                            m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportCmdSts, StringToByteArray(c_sWrite));
                            nProgress += 10;
                            m_FirmwareUpdateThread.ReportProgress(nProgress, "Firmware Update - Writing");
                        }
                        else if (nStatus != c_nBusy)
                        {
                            throw new PS21_Configuration.AmpException(String.Format("Error {0} checking for blank firmware area", nStatus));
                        }
                        // Else wait and ask again
                        break;

                    case FirmwareUpdateState.WriteStart:
                        Status = m_AmpFirmwareUpdateInterface.GetFeatureReport(c_nFeatureReportCmdSts, c_nFeatureReportCmdStsSize);
                        nStatus = ByteArrayToInt32(Status, 0, true);
                        // Unavailable (0) is the expected answer to WRFW here; Busy and Complete
                        // throw like any other code.
                        if (nStatus == c_nUnavailable)
                        {
                            nState = FirmwareUpdateState.Write;
                        }
                        else
                        {
                            throw new PS21_Configuration.AmpException(String.Format("Error {0} starting firmware update", nStatus));
                        }
                        break;

                    case FirmwareUpdateState.Write:
                    {
                        // The buffer starts as all 0xFF so a short last chunk is padded; for
                        // example, a 130-byte image goes out as 60 bytes, 60 bytes, then 10 image
                        // bytes plus 50 bytes of 0xFF.
                        byte[] nBuffer = new byte[c_nFeatureReportDataSize];
                        for (int j = 0; j < nBuffer.Length; j++)
                        {
                            nBuffer[j] = 0xFF;
                        }
                        long lBytesLeft = nCode.Length - lIndex;
                        long lBytesInBuffer = c_nFeatureReportDataSize;
                        if (lBytesLeft < c_nFeatureReportDataSize)
                        {
                            lBytesInBuffer = lBytesLeft;
                        }
                        for (int j = 0; j < lBytesInBuffer; j++)
                        {
                            nBuffer[j] = nCode[lIndex + j];
                        }
                        m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportData, nBuffer);
                        lIndex += lBytesInBuffer;
                        // Rounded percent of the image sent, scaled into the 20 to 60 band. For a
                        // 1000-byte image, the first chunk gives lIndex = 60, nPercent = (int)(6.0
                        // + 0.5) = 6, and nProgress = 20 + 240 / 100 = 22.
                        int nPercent = (int)(((float)lIndex / (float)nCode.Length * 100.0) + 0.5);
                        nProgress = 20 + ((40 * nPercent) / 100);
                        // UserState is null on these calls, unlike the stage reports that carry
                        // text.
                        m_FirmwareUpdateThread.ReportProgress(nProgress);
                        // After the last chunk, WRFI is sent and WriteFinish polls; there is no
                        // WriteWait for that chunk.
                        if (lIndex >= nCode.Length)
                        {
                            m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportCmdSts, StringToByteArray(c_sWriteFinish));
                            nState = FirmwareUpdateState.WriteFinish;
                        }
                        else
                        {
                            // The next chunk is sent only after WriteWait sees Complete for this
                            // one.
                            nState = FirmwareUpdateState.WriteWait;
                        }
                        break;
                    }

                    case FirmwareUpdateState.WriteWait:
                        Status = m_AmpFirmwareUpdateInterface.GetFeatureReport(c_nFeatureReportCmdSts, c_nFeatureReportCmdStsSize);
                        nStatus = ByteArrayToInt32(Status, 0, true);
                        if (nStatus == c_nComplete)
                        {
                            nState = FirmwareUpdateState.Write;
                        }
                        else if (nStatus != c_nBusy)
                        {
                            throw new PS21_Configuration.AmpException(String.Format("Error {0} on firmware update", nStatus));
                        }
                        break;

                    case FirmwareUpdateState.WriteFinish:
                        Status = m_AmpFirmwareUpdateInterface.GetFeatureReport(c_nFeatureReportCmdSts, c_nFeatureReportCmdStsSize);
                        nStatus = ByteArrayToInt32(Status, 0, true);
                        if (nStatus == c_nComplete)
                        {
                            // Verify makes the same path choice by updater version, then sends
                            // VFFW and resends the image from offset 0 on the data report.
                            lIndex = 0;
                            byte UpdaterMajor = 0;
                            byte UpdaterMinor = 0;
                            FirmwareUpdaterGetVersion(ref UpdaterMajor, ref UpdaterMinor);
                            if ((UpdaterMajor == 1) && (UpdaterMinor < 10))
                            { 
                                nState = FirmwareUpdateState.Verify;
                            }
                            else
                            {
                                nState = FirmwareUpdateState.VerifyStart;
                            }
                            m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportCmdSts, StringToByteArray(c_sVerify));
                            // nProgress is still 60 here, left from the last write chunk.
                            m_FirmwareUpdateThread.ReportProgress(nProgress, "Firmware Update - Verifying");
                        }
                        else if (nStatus != c_nBusy)
                        {
                            throw new PS21_Configuration.AmpException(String.Format("Error {0} finishing firmware update", nStatus));
                        }
                        break;

                    case FirmwareUpdateState.VerifyStart:
                        Status = m_AmpFirmwareUpdateInterface.GetFeatureReport(c_nFeatureReportCmdSts, c_nFeatureReportCmdStsSize);
                        nStatus = ByteArrayToInt32(Status, 0, true);
                        // As in WriteStart, only Unavailable lets verify data start.
                        if (nStatus == c_nUnavailable)
                        {
                            nState = FirmwareUpdateState.Verify;
                        }
                        else
                        {
                            throw new PS21_Configuration.AmpException(String.Format("Error {0} starting firmware verify", nStatus));
                        }
                        break;

                    case FirmwareUpdateState.Verify:
                    {
                        byte[] nBuffer = new byte[c_nFeatureReportDataSize];
                        for (int j = 0; j < nBuffer.Length; j++)
                        {
                            nBuffer[j] = 0xFF;
                        }
                        long lBytesLeft = nCode.Length - lIndex;
                        long lBytesInBuffer = c_nFeatureReportDataSize;
                        if (lBytesLeft < c_nFeatureReportDataSize)
                        {
                            lBytesInBuffer = lBytesLeft;
                        }
                        for (int j = 0; j < lBytesInBuffer; j++)
                        {
                            nBuffer[j] = nCode[lIndex + j];
                        }
                        m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportData, nBuffer);
                        lIndex += lBytesInBuffer;
                        int nPercent = (int)(((float)lIndex / (float)nCode.Length * 100.0) + 0.5);
                        // Same rounding as the write pass, mapped into 60 to 100; the final chunk
                        // gives 60 + 40 = 100.
                        nProgress = 60 + ((40 * nPercent) / 100);
                        m_FirmwareUpdateThread.ReportProgress(nProgress);
                        // Each chunk is capped at the bytes left, so lIndex lands exactly on
                        // nCode.Length.
                        if (lIndex == nCode.Length)
                        {
                            m_AmpFirmwareUpdateInterface.SetFeatureReport(c_nFeatureReportCmdSts, StringToByteArray(c_sVerifyFinish));
                            nState = FirmwareUpdateState.VerifyFinish;
                        }
                        else
                        {
                            nState = FirmwareUpdateState.VerifyWait;
                        }
                        break;
                    }

                    case FirmwareUpdateState.VerifyWait:
                        Status = m_AmpFirmwareUpdateInterface.GetFeatureReport(c_nFeatureReportCmdSts, c_nFeatureReportCmdStsSize);
                        nStatus = ByteArrayToInt32(Status, 0, true);
                        if (nStatus == c_nComplete)
                        {
                            nState = FirmwareUpdateState.Verify;
                        }
                        else if (nStatus != c_nBusy)
                        {
                            throw new PS21_Configuration.AmpException(String.Format("Error {0} on firmware verify", nStatus));
                        }
                        break;

                    case FirmwareUpdateState.VerifyFinish:
                        Status = m_AmpFirmwareUpdateInterface.GetFeatureReport(c_nFeatureReportCmdSts, c_nFeatureReportCmdStsSize);
                        nStatus = ByteArrayToInt32(Status, 0, true);
                        if (nStatus == c_nComplete)
                        {
                            // Idle ends the while loop at its next test.
                            nState = FirmwareUpdateState.Idle;
                            nProgress = 100;
                            m_FirmwareUpdateThread.ReportProgress(nProgress);
                        }
                        else if (nStatus != c_nBusy)
                        {
                            throw new PS21_Configuration.AmpException(String.Format("Error {0} finishing verify", nStatus));
                        }
                        break;

                    default:
                        break;

                }       // switch (state)
                
            }       // while not complete

            // An exception thrown above skips this part and reaches RunWorkerCompleted as the
            // Error of its arguments. Otherwise a pending cancel sets e.Cancel, and a normal
            // finish sets the pass text as the Result.
            if (thread.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                e.Result = c_sFirmwareUpdatePassed;
            }
            // Clear the thread for next time
            m_FirmwareUpdateThread = null;
        }

        /// <summary>
        /// The command words are plain ASCII, so UTF-8 gives one byte per letter; ERFW becomes 4
        /// bytes.
        /// </summary>
        public static byte[] StringToByteArray(string sString)
        {
            System.Text.UTF8Encoding Utf8 = new System.Text.UTF8Encoding();
            return Utf8.GetBytes(sString);
        }

        /// <summary>
        /// Swaps the 4 bytes at nIndex in place, so the caller's array is changed, then reads them
        /// with BitConverter, which uses host byte order. On a little-endian host the swap makes
        /// this a big-endian read. The array needs at least nIndex + 4 bytes.
        /// </summary>
        private int ByteArrayToInt32(byte[] ByteArray, int nIndex, bool bBigEndian)
        {
            if (bBigEndian)
            {
                // Reverse bytes
                byte nTemp = ByteArray[nIndex];
                ByteArray[nIndex] = ByteArray[nIndex + 3];
                ByteArray[nIndex + 3] = nTemp;
                nTemp = ByteArray[nIndex + 1];
                ByteArray[nIndex + 1] = ByteArray[nIndex + 2];
                ByteArray[nIndex + 2] = nTemp;
            }
            return System.BitConverter.ToInt32(ByteArray, nIndex);
        }

        /// <summary>
        /// Inverse of ByteArrayToInt32 at offset 0: GetBytes gives host order, and the swap makes
        /// it big-endian on a little-endian host, so 4 becomes 00 00 00 04.
        /// </summary>
        private byte[] Int32ToByteArray(Int32 Value, bool bBigEndian)
        {
            byte[] ByteArray =  System.BitConverter.GetBytes(Value);
            if (bBigEndian)
            {
                // Reverse bytes
                byte nTemp = ByteArray[0];
                ByteArray[0] = ByteArray[3];
                ByteArray[3] = nTemp;
                nTemp = ByteArray[1];
                ByteArray[1] = ByteArray[2];
                ByteArray[2] = nTemp;
            }
            return ByteArray;
       }
    }
}
