// System dependancies
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace PS21_Configuration
{
    public partial class FirmwareUpdate : Form
    {
        #region Definitions

        const uint c_ProductId = 0x000B0002;    // PowerShape 2.1

        #endregion

        #region Private member data

        /// <summary>
        /// This is the data from the .fwu file that follows the header... it's the update data itself
        /// </summary>
        byte[] m_UpdateCode = null;

        /// <summary>
        /// A reference to the AmpPS21_FirmwareUpdate object created in PS21_Ops is stored here
        /// so that the object can be manipulated/queried as the firmware update process executes
        /// </summary>
        PS21_FirmwareUpdate m_AmpPS21_FirmwareUpdate;

        /// <summary>
        /// This private member stores the update file header information so that it can be
        /// queried and checked for accuracy after it is parsed.
        /// </summary>
        FirmwareUpdateHeader m_FileHeader = null;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="AmpPS21_FirmwareUpdate">AmpPS21_FirmwareUpdate object to use for firmware update operations</param>
        public FirmwareUpdate(
            PS21_FirmwareUpdate AmpPS21_FirmwareUpdate)
        {
            InitializeComponent();

            // This is a reference to the AmpPS21_FirmwareUpdate object in the
            // PS21_Ops assembly that we use to perform firmware updates
            m_AmpPS21_FirmwareUpdate = AmpPS21_FirmwareUpdate;
        }

        /// <summary>
        /// This method is called when the "Open" (File Update) button is clicked
        /// </summary>
        /// <param name="sender">Windows sender object</param>
        /// <param name="e">Windows event args</param>
        private void OpenButton_Click(object sender, EventArgs e)
        {
            DialogResult OpenResult = UpdateOpenFileDialog.ShowDialog();

            if (OpenResult == DialogResult.OK)
            {
                UpdateFileTextBox.Text = UpdateOpenFileDialog.FileName;
            }
        }

        /// <summary>
        /// This method is called when the "UpdateFile" (File Update) text has been
        /// changed because the "Open" button was clicked above.  This method will validate
        /// the firmware update file before allowing the firmware update to proceed.
        /// </summary>
        /// <param name="sender">Windows sender object</param>
        /// <param name="e">Windows event args</param>
        private void UpdateFileTextBox_TextChanged(object sender, EventArgs e)
        {
            // Use Cursors.WaitCursor here to give the user
            // an hourglass with this potentially lengthy operation
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Did a string update and not just reset?
                if (UpdateFileTextBox.Text != string.Empty)
                {
                    // a new file is checked from scratch: no update until it passes
                    UpdateButton.Enabled = false;

                    // Read the selected update file into memory
                    byte[] ByteArray = File.ReadAllBytes(UpdateFileTextBox.Text);

                    // Parse the header and make sure it parsed correctly including
                    // checking the header CRC to make sure that is valid too...
                    if (this.ParseHeader(ByteArray) == true)
                    {
                        // Test the update file condition before proceeding
                        // first, check the Product ID to make sure that it's valid
                        if (m_FileHeader.ProductId != FirmwareUpdate.c_ProductId)
                        {
                            MessageBox.Show(string.Format("Invalid Product ID: {0}", m_FileHeader.ProductId),
                                "Update File Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand,
                                MessageBoxDefaultButton.Button1);
                        }
                        // and also make sure that the file is a code image
                        else if (m_FileHeader.DataIsProgramCodeImage == false)
                        {
                            MessageBox.Show("Invalid file type: not code image", "Update File Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand,
                                MessageBoxDefaultButton.Button1);
                        }
                        // Everything validated...
                        else
                        {
                            // Save a copy of the actual update code data
                            m_UpdateCode = new byte[ByteArray.Length - m_FileHeader.HeaderLength];
                            Array.Copy(ByteArray, m_FileHeader.HeaderLength, m_UpdateCode, 0, m_UpdateCode.Length);

                            // Re-calculate the CRC and make sure it's the same as stored in the update file
                            uint CheckCRC = this.CalculateCRC(m_UpdateCode);

                            if ((m_FileHeader.DataCRCPresent == true) && (CheckCRC != m_FileHeader.DataCRC))
                            {
                                MessageBox.Show("Data CRC error", "Update File Error", MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand,
                                    MessageBoxDefaultButton.Button1);
                            }
                            else
                            {
                                // Everything is OK!
                                UpdateButton.Enabled = true;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Error reading file header", "Update File Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button1);
                    }

                    if (UpdateButton.Enabled == false)
                    {
                        // clear this so we'll come back and check again,
                        // in case they decide to enter a different path...
                        UpdateFileTextBox.Text = string.Empty;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format("Error reading update file: {0}\n\n{1}: {2}", UpdateFileTextBox.Text, ex.GetType().ToString(), ex.Message));
            }
            finally
            {
                // OK, now restore the arrow cursor if anything happened
                // that changed the status quo
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// This method is called when the "Update" (File Update) button is clicked
        /// </summary>
        /// <param name="sender">Windows sender object</param>
        /// <param name="e">Windows event args</param>
        private void UpdateButton_Click(object sender, EventArgs e)
        {
            m_AmpPS21_FirmwareUpdate.FirmwareUpdateInit(m_UpdateCode,
                this.FirmwareUpdateThread_ProgressChanged,
                this.FirmwareUpdateThread_RunWorkerCompleted);
        }

        /// <summary>
        /// This method is called whenever the firmware update progress changes
        /// by setting the progress bar and status displays appropriately
        /// </summary>
        /// <param name="sender">Windows object sender</param>
        /// <param name="e">Windows progress changed event args</param>
        private void FirmwareUpdateThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.UpdatePctCompleteProgressBar.InvokeRequired)
            {
                this.UpdatePctCompleteProgressBar.Invoke(new MethodInvoker(() => this.FirmwareUpdateThread_ProgressChanged(sender, e)));
            }
            else
            {
                if (e.UserState != null)
                {
                    this.UpdateProgressLabel.Text = (string)e.UserState;
                }

                if (this.UpdateProgressLabel.Visible == false)
                {
                    this.UpdateProgressLabel.Visible = true;
                }

                this.UpdatePctCompleteProgressBar.Value = e.ProgressPercentage;

                if (this.UpdatePctCompleteProgressBar.Visible == false)
                {
                    this.UpdatePctCompleteProgressBar.Visible = true;
                }
            }
        }

        /// <summary>
        /// This method is called when the firmware update process is complete...
        /// </summary>
        /// <param name="sender">Windows sender object</param>
        /// <param name="e">Windows event args</param>
        private void FirmwareUpdateThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // if there was an error during the firmware update process...
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
            }
            else if (e.Cancelled == true)
            {
                // ignore the 'cancelled' case
            }
            else
            {
                UpdateProgressLabel.Text = e.Result.ToString();
                UpdateCancelButton.Enabled = false;
                UpdateOkButton.Enabled = true;
            }
        }

        /// <summary>
        /// Group of definitions for equivalent tag IDs in the firmware update file header
        ///</summary>

        #region Header tag definitions
        const uint HEADER_NUMBER = 0x44616C48;      // 'DalH'
        const uint CODE_NUMBER = 0x636F6400;        // 'cod', no data
        const uint CRC32_NUMBER = 0x63726304;       // 'crc', 4 bytes
        const uint GLOBAL_CNF_NUMBER = 0x67636400;  // 'gcd', no data
        const uint LOGIC_NUMBER = 0x6C676300;       // 'lgc', no data
        const uint MIX_NUMBER = 0x6D786400;         // 'mxd', no data
        const uint PROD_ID_NUMBER = 0x64706904;     // 'dpi', 4 bytes
        const uint STRING_ID_NUMBER = 0x73747200;   // 'str', length in low byte
        const uint TIMESTAMP_NUMBER = 0x74696D04;   // 'tim', 4 bytes
        const uint USB_ID_NUMBER = 0x75767004;      // 'uvp', 4 bytes
        const uint VERSION_NUMBER = 0x76657204;     // 'ver', 4 bytes
        #endregion

        /// <summary>
        /// This method will parse the file header and call CalculateCRC() to verify data integrity
        /// </summary>
        /// <param name="Buffer">Data buffer containing firmware update file</param>
        /// <returns>True if header can be parsed, otherwise false</returns>
        private bool ParseHeader(byte[] Buffer)
        {
            bool Result = false;

            if ((Buffer != null) && (Buffer.Length >= 8))
            {
                uint ItemId = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(Buffer, 0));

                if (ItemId == FirmwareUpdate.HEADER_NUMBER)
                {
                    uint HeaderSize = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(Buffer, 4));

                    if ((HeaderSize % 4 == 0) && (HeaderSize >= 12) && (HeaderSize <= Buffer.Length))
                    {
                        byte[] HeaderPlusLength = new byte[HeaderSize - 4];

                        Array.Copy(Buffer, HeaderPlusLength, HeaderSize - 4);

                        uint ItemHeaderCRC32 = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(Buffer, (int)(HeaderSize - 4)));
                        uint CalculatedCrc = this.CalculateCRC(HeaderPlusLength);
                        if (ItemHeaderCRC32 == CalculatedCrc)
                        {
                            Result = true;
                            m_FileHeader = new FirmwareUpdateHeader();
                            m_FileHeader.HeaderLength = HeaderSize;

                            // parse it...
                            for (int Pos = 8; Pos < HeaderPlusLength.Length; Pos += 4)
                            {
                                ItemId = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(Buffer, Pos));
                                if (ItemId == CODE_NUMBER)
                                {
                                    this.m_FileHeader.DataIsProgramCodeImage = true;
                                }
                                else if (ItemId == LOGIC_NUMBER)
                                {
                                    this.m_FileHeader.DataIsLogicImage = true;
                                }
                                else if (ItemId == GLOBAL_CNF_NUMBER)
                                {
                                    this.m_FileHeader.DataIsGlobalConfigData = true;
                                }
                                else if (ItemId == MIX_NUMBER)
                                {
                                    this.m_FileHeader.DataIsMixData = true;
                                }
                                else if (ItemId == CRC32_NUMBER)
                                {
                                    if (HeaderPlusLength.Length - Pos >= 4)
                                    {
                                        this.m_FileHeader.DataCRCPresent = true;
                                        Pos += 4;
                                        this.m_FileHeader.DataCRC = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(Buffer, Pos));
                                    }
                                    else
                                    {
                                        Result = false;
                                    }
                                }
                                else if (ItemId == PROD_ID_NUMBER)
                                {
                                    if (HeaderPlusLength.Length - Pos >= 4)
                                    {
                                        this.m_FileHeader.ProductIdPresent = true;
                                        Pos += 4;
                                        this.m_FileHeader.ProductId = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(Buffer, Pos));
                                    }
                                    else
                                    {
                                        Result = false;
                                    }
                                }
                                else if (ItemId == TIMESTAMP_NUMBER)
                                {
                                    if (HeaderPlusLength.Length - Pos >= 4)
                                    {
                                        this.m_FileHeader.TimestampPresent = true;
                                        Pos += 4;
                                        this.m_FileHeader.TimeStamp = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(Buffer, Pos));
                                    }
                                    else
                                    {
                                        Result = false;
                                    }
                                }
                                else if (ItemId == USB_ID_NUMBER)
                                {
                                    if (HeaderPlusLength.Length - Pos >= 4)
                                    {
                                        this.m_FileHeader.UsbIdPresent = true;
                                        Pos += 4;
                                        this.m_FileHeader.UsbId = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(Buffer, Pos));
                                    }
                                    else
                                    {
                                        Result = false;
                                    }
                                }
                                else if (ItemId == VERSION_NUMBER)
                                {
                                    if (HeaderPlusLength.Length - Pos >= 4)
                                    {
                                        this.m_FileHeader.VersionPresent = true;
                                        Pos += 4;
                                        this.m_FileHeader.Version = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(Buffer, Pos));
                                    }
                                    else
                                    {
                                        Result = false;
                                    }
                                }
                                else if ((ItemId & 0xFFFFFF00) == STRING_ID_NUMBER)
                                {
                                    int ItemLength = (int)ItemId & 0xFF;
                                    if (ItemLength % 4 == 0 && ItemLength <= (HeaderPlusLength.Length - Pos))
                                    {
                                        this.m_FileHeader.StringPresent = true;
                                        this.m_FileHeader.ProductName = Encoding.UTF8.GetString(HeaderPlusLength, Pos + 4, ItemLength);
                                        Pos += ItemLength;
                                    }
                                    else
                                    {
                                        Result = false;
                                    }
                                }
                                else
                                {
                                    int ItemLength = (int)ItemId & 0xFF;
                                    if (ItemLength % 4 == 0 && ItemLength <= (HeaderPlusLength.Length - Pos))
                                    {
                                        this.m_FileHeader.UnknownItemPresent = true;
                                        Pos += ItemLength;
                                    }
                                    else
                                    {
                                        Result = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// This method calculates a 32 bit CRC after each byte in a buffer to verify data integrity...
        /// </summary>
        /// <param name="Buffer">Data buffer over which to calculate the CRC</param>
        /// <returns>32 bit CRC after each byte in a buffer</returns>
        private uint CalculateCRC(byte[] Buffer)
        {
            uint CRC = 0;

            uint[] CRCTable = new uint[]
            {
                0x00000000, 0x1DB71064, 0x3B6E20C8, 0x26D930AC, 0x76DC4190,
                0x6B6B51F4, 0x4DB26158, 0x5005713C, 0xEDB88320, 0xF00F9344,
                0xD6D6A3E8, 0xCB61B38C, 0x9B64C2B0, 0x86D3D2D4, 0xA00AE278,
                0xBDBDF21C
            };

            CRC = ~CRC;
            foreach (byte Byte in Buffer)
            {
                CRC = CRC ^ Byte;
                CRC = (CRC >> 4) ^ CRCTable[CRC & 0x0f];
                CRC = (CRC >> 4) ^ CRCTable[CRC & 0x0f];
            }

            CRC = ~CRC;
            return CRC;
        }

        #region Class private members

        /// <summary>
        /// This class stores the update file header information in a form that can be queried
        /// </summary>
        [Serializable()]
        internal class FirmwareUpdateHeader
        {
            internal uint HeaderLength = 0;
            internal bool DataIsProgramCodeImage = false;
            internal bool DataIsLogicImage = false;
            internal bool DataIsGlobalConfigData = false;
            internal bool DataIsMixData = false;
            internal bool DataCRCPresent = false;
            internal uint DataCRC = 0;
            internal bool ProductIdPresent = false;
            internal uint ProductId = 0;
            internal bool TimestampPresent = false;
            internal uint TimeStamp = 0;
            internal bool UsbIdPresent = false;
            internal uint UsbId = 0;
            internal bool VersionPresent = false;
            internal uint Version = 0;
            internal bool StringPresent = false;
            internal string ProductName;
            internal bool UnknownItemPresent = false;
        }

        #endregion
    }
}
