/*
 * Wraps a System.IO.Ports serial port, keeps its settings in an XML-serializable holder, offers a
 * Windows Forms dialog to edit those settings, and talks to HID devices through the Windows
 * SetupDi and HidD APIs. SerialPortConfig produces and accepts SerialPortParameters, and
 * SerialComPort.Open turns them into a newly created, opened port with default 1000 ms timeouts.
 * On the USB side, UsbDevice lists the present interfaces of a device class GUID, and Hid opens
 * the first one whose vendor and product IDs match and then reads its capabilities, which size the
 * later feature report buffers. Input reports arrive on a BackgroundWorker doing overlapped reads
 * and are passed to a caller-supplied callback on that worker thread; CloseDevice asks that worker
 * to stop before the handle is released.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Reflection;



namespace PS21_Configuration
{
    /// <summary>
    /// Holds at most one SerialPort at a time. Every member except the constructor, Name and Close
    /// dereferences m_SerialPort, so Open must have created it before Read, Write, the timeout
    /// methods or FlushRxBuffer are called.
    /// </summary>
    public class SerialComPort
    {
        /// <summary>
        /// Millisecond timeouts applied by Open. For Read they apply to each single byte, so a
        /// 10-byte read may wait up to 1000 ms for every one of its bytes.
        /// </summary>
        private const int c_nReadTimeout = 1000;
        private const int c_nWriteTimeout = 1000;

        SerialPort m_SerialPort;

        public SerialComPort() { }

        /// <summary>
        /// Returns the port name only while the port is open; a closed or never-opened instance
        /// yields an empty string, so the result also tells whether a port is open.
        /// </summary>
        public string Name()
        {
            string sPortName = string.Empty;
             if (m_SerialPort != null && m_SerialPort.IsOpen)
            {
                sPortName = m_SerialPort.PortName;
            }
            return sPortName;
        }

        /// <summary>
        /// Any existing open port is closed first, so calling Open again with new parameters
        /// replaces the connection. The new SerialPort is configured while still closed and only
        /// then opened; if SerialPort.Open throws, m_SerialPort keeps the unopened object, Name
        /// returns empty and Close leaves it alone.
        /// </summary>
        public void Open(SerialPortParameters Params)
        {
            Close();

            m_SerialPort = new SerialPort(Params.PortName, Params.BaudRate, Params.eParity, Params.DataBits, Params.eStopBits);
            m_SerialPort.Handshake = Params.eHandshake;
            SetTimeouts(c_nReadTimeout, c_nWriteTimeout);

            m_SerialPort.Open();
        }

        /// <summary>
        /// Only an open port is closed and dropped. An instance whose Open failed keeps its
        /// unopened SerialPort reference, which the next Open overwrites.
        /// </summary>
        public void Close()
        {
            if (m_SerialPort != null && m_SerialPort.IsOpen)
            {
                m_SerialPort.Close();
                m_SerialPort = null;
            }
        }

        /// <summary>
        /// Reads the requested number of bytes, one byte at a time.
        /// </summary>
        public void Read(ref byte[] Buffer, int BytesToRead, ref int BytesRead)
        {
            // SerialPort.Read with a count of 1 either returns one byte or throws TimeoutException
            // after ReadTimeout, so BytesRead counts completed bytes. Because it is a ref
            // parameter, each increment reaches the caller at once, and a caller catching the
            // timeout sees how many bytes arrived. A BytesToRead of zero returns immediately, and
            // Buffer must hold at least BytesToRead bytes.
            BytesRead = 0;
            while (BytesRead != BytesToRead)
            {
                m_SerialPort.Read(Buffer, BytesRead, 1);
                BytesRead++;
            }
        }

        /// <summary>
        /// Sends the first BytesToWrite bytes of Buffer. SerialPort.Write blocks for up to
        /// WriteTimeout and throws TimeoutException if the bytes cannot be sent in that time.
        /// </summary>
        public void Write(byte[] Buffer, int BytesToWrite)
        {
            m_SerialPort.Write(Buffer, 0, BytesToWrite);
        }

        /// <summary>
        /// Values are milliseconds and go straight to the SerialPort. They replace the 1000 ms
        /// defaults until the next Open sets the defaults again.
        /// </summary>
        public void SetTimeouts(int ReadTimeout, int WriteTimeout)
        {
            m_SerialPort.ReadTimeout = ReadTimeout;
            m_SerialPort.WriteTimeout = WriteTimeout;
        }

        /// <summary>
        /// The ref arguments hand back the values currently in force, for example so they can be
        /// restored after a temporary SetTimeouts.
        /// </summary>
        public void GetTimeouts(ref int ReadTimeout, ref int WriteTimeout)
        {
            ReadTimeout = m_SerialPort.ReadTimeout;
            WriteTimeout = m_SerialPort.WriteTimeout;
        }

        /// <summary>
        /// Discards bytes already received but not yet read, so the next Read starts with data that
        /// arrives afterwards.
        /// </summary>
        public void FlushRxBuffer()
        {
            m_SerialPort.DiscardInBuffer();
        }

    }

    /// <summary>
    /// Plain settings holder for XmlSerializer. Each public read-write property maps to the element
    /// named in its XmlElement attribute. The fields start at port "None", 9600 baud, 8 data bits,
    /// no parity, one stop bit and no handshake.
    /// </summary>
    public class SerialPortParameters
    {
        /// <summary>
        /// Public so other code can compare PortName against the same marker that the default port
        /// uses.
        /// </summary>
        public const string c_sNoComPortSelected = "None";
        private const string c_sDefaultPort = c_sNoComPortSelected;
        private const int c_nDefaultBaudRate = 9600;
        private const int c_nDefaultDataBits = 8;
        private const Parity c_eDefaultParity = Parity.None;
        private const StopBits c_eDefaultStopBits = StopBits.One;
        private const Handshake c_eDefaultHandshake = Handshake.None;

        private string m_sPortName = c_sDefaultPort;
        private int m_nBaudRate = c_nDefaultBaudRate;
        private int m_nDataBits = c_nDefaultDataBits;
        private Parity m_eParity = c_eDefaultParity;
        private StopBits m_eStopBits = c_eDefaultStopBits;
        private Handshake m_eHandshake = c_eDefaultHandshake;

        [System.Xml.Serialization.XmlElement("Port")]
        public string PortName
        {
            get { return m_sPortName; }
            set { m_sPortName = value; }
        }

        [System.Xml.Serialization.XmlElement("Baud_Rate")]
        public int BaudRate
        {
            get { return m_nBaudRate; }
            set { m_nBaudRate = value; }
        }

        [System.Xml.Serialization.XmlElement("Parity")]
        public Parity eParity
        {
            get { return m_eParity; }
            set { m_eParity = value; }
        }

        [System.Xml.Serialization.XmlElement("Data_Bits")]
        public int DataBits
        {
            get { return m_nDataBits; }
            set { m_nDataBits = value; }
        }

        [System.Xml.Serialization.XmlElement("Stop_Bits")]
        public StopBits eStopBits
        {
            get { return m_eStopBits; }
            set { m_eStopBits = value; }
        }

        /// <summary>
        /// XmlIgnore keeps this property out of the XML in both directions. It is get-only, and
        /// m_eHandshake is set only by its initializer, so it always returns Handshake.None, which
        /// SerialComPort.Open applies to the port.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Handshaking")]
        [System.Xml.Serialization.XmlIgnore]
        public Handshake eHandshake
        {
            get { return m_eHandshake; }
        }

        /// <summary>
        /// Needed to make class serializable.
        /// </summary>
        public SerialPortParameters()
        {
        }

    }

    /// <summary>
    /// Modal dialog that the OK and Cancel buttons end through their DialogResult. The caller
    /// presets the controls through the Parameters setter and reads the choice back through the
    /// getter. The order of the combo box items in InitializeComponent is the contract: the baud
    /// items must match c_BaudRateTable index for index, and the data format items must match the
    /// switch cases and the DataFormatChanged branches.
    /// </summary>
    public class SerialPortConfig : Form
    {
        /// <summary>
        /// Must stay sorted ascending because BaudRateChanged looks rates up with
        /// Array.BinarySearch; entry i here corresponds to item i of BaudRateComboBox.
        /// </summary>
        private static readonly int[] c_BaudRateTable = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
        private System.ComponentModel.IContainer components = null;
        private Label BaudRateLabel;
        private Label DataFormatLabel;
        private Label label2;
        private Button SerialConfigOkButton;
        private Button SerialConfigCancelButton;
        private ComboBox BaudRateComboBox;
        private ComboBox DataFormatComboBox;
        private ComboBox HandshakeComboBox;
        private Label label1;

        /// <summary>
        /// The getter builds a new SerialPortParameters on every call, so its PortName is still
        /// "None" and has to be filled in by the caller. The setter reads only the baud rate and
        /// the data format and ignores PortName and handshake.
        /// </summary>
        public SerialPortParameters Parameters
        {
            get
            {
                SerialPortParameters Params = new SerialPortParameters();

                // Requires a baud rate selection, because SelectedIndex -1 would index outside the
                // table. For example, item 4 ("19200") gives c_BaudRateTable[4] = 19200.
                Params.BaudRate = c_BaudRateTable[BaudRateComboBox.SelectedIndex];

                // Each index decodes one "bits - parity - stop" item. With no data format
                // selected, no case matches and the new object keeps its 8-N-1 defaults.
                switch (DataFormatComboBox.SelectedIndex)
                {
                    case 0:
                        Params.DataBits = 8;
                        Params.eParity = Parity.None;
                        Params.eStopBits = StopBits.One;
                        break;

                    case 1:
                        Params.DataBits = 8;
                        Params.eParity = Parity.None;
                        Params.eStopBits = StopBits.Two;
                        break;

                    case 2:
                        Params.DataBits = 7;
                        Params.eParity = Parity.Even;
                        Params.eStopBits = StopBits.One;
                        break;

                    case 3:
                        Params.DataBits = 7;
                        Params.eParity = Parity.Even;
                        Params.eStopBits = StopBits.Two;
                        break;

                    case 4:
                        Params.DataBits = 7;
                        Params.eParity = Parity.Odd;
                        Params.eStopBits = StopBits.One;
                        break;

                    case 5:
                        Params.DataBits = 7;
                        Params.eParity = Parity.Odd;
                        Params.eStopBits = StopBits.Two;
                        break;
                }

                return Params;
            }
            set
            {
                // Both helpers may be called from any thread, because each switches to the UI
                // thread itself before touching its combo box.
                BaudRateChanged(value.BaudRate);
                DataFormatChanged(value.DataBits, value.eParity, value.eStopBits);
            }
        }

        public SerialPortConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When called off the UI thread, Invoke runs this same method on the UI thread and waits
        /// for it to finish; the recursive call then takes the else branch.
        /// </summary>
        private void BaudRateChanged(int BaudRate)
        {
            if (BaudRateComboBox.InvokeRequired)
            {
                BaudRateComboBox.Invoke((MethodInvoker)delegate { BaudRateChanged(BaudRate); });

            }
            else
            {
                // BinarySearch returns the index of an exact match, for example 38400 gives 5. A
                // rate missing from the table gives the complement of its insertion point instead.
                // For example, 300 gives -1, which clears the selection, while 3000 gives -3,
                // which ComboBox.SelectedIndex rejects with ArgumentOutOfRangeException.
                BaudRateComboBox.SelectedIndex = Array.BinarySearch(c_BaudRateTable, BaudRate);
            }
        }

        /// <summary>
        /// Maps the three values back to the item index that the Parameters getter decodes.
        /// Combinations outside the six listed items, such as 8 bits with even parity, leave the
        /// current selection unchanged.
        /// </summary>
        private void DataFormatChanged(int DataBits, Parity eParity, StopBits eStopBits)
        {
            if (DataFormatComboBox.InvokeRequired)
            {
                DataFormatComboBox.Invoke((MethodInvoker)delegate { DataFormatChanged(DataBits, eParity, eStopBits); });

            }
            else
            {
                if (DataBits == 8 && eParity == Parity.None && eStopBits == StopBits.One)
                {
                    DataFormatComboBox.SelectedIndex = 0;
                }
                else if (DataBits == 8 && eParity == Parity.None && eStopBits == StopBits.Two)
                {
                    DataFormatComboBox.SelectedIndex = 1;
                }
                else if (DataBits == 7 && eParity == Parity.Even && eStopBits == StopBits.One)
                {
                    DataFormatComboBox.SelectedIndex = 2;
                }
                else if (DataBits == 7 && eParity == Parity.Even && eStopBits == StopBits.Two)
                {
                    DataFormatComboBox.SelectedIndex = 3;
                }
                else if (DataBits == 7 && eParity == Parity.Odd && eStopBits == StopBits.One)
                {
                    DataFormatComboBox.SelectedIndex = 4;
                }
                else if (DataBits == 7 && eParity == Parity.Odd && eStopBits == StopBits.Two)
                {
                    DataFormatComboBox.SelectedIndex = 5;
                }

            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both editable combo boxes use DropDownList, so only listed items can be chosen. The
        /// handshake box is disabled, so handshaking cannot be edited here. ControlBox is false, so
        /// the title bar has no close button and OK and Cancel are the buttons that close the
        /// dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.BaudRateLabel = new System.Windows.Forms.Label();
            this.DataFormatLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SerialConfigOkButton = new System.Windows.Forms.Button();
            this.SerialConfigCancelButton = new System.Windows.Forms.Button();
            this.BaudRateComboBox = new System.Windows.Forms.ComboBox();
            this.DataFormatComboBox = new System.Windows.Forms.ComboBox();
            this.HandshakeComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // BaudRateLabel
            // 
            this.BaudRateLabel.AutoSize = true;
            this.BaudRateLabel.Location = new System.Drawing.Point(22, 23);
            this.BaudRateLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.BaudRateLabel.Name = "BaudRateLabel";
            this.BaudRateLabel.Size = new System.Drawing.Size(61, 13);
            this.BaudRateLabel.TabIndex = 3;
            this.BaudRateLabel.Text = "Baud Rate:";
            // 
            // DataFormatLabel
            // 
            this.DataFormatLabel.AutoSize = true;
            this.DataFormatLabel.Location = new System.Drawing.Point(22, 67);
            this.DataFormatLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.DataFormatLabel.Name = "DataFormatLabel";
            this.DataFormatLabel.Size = new System.Drawing.Size(68, 13);
            this.DataFormatLabel.TabIndex = 4;
            this.DataFormatLabel.Text = "Data Format:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 115);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Handshaking:";
            // 
            // SerialConfigOkButton
            // 
            this.SerialConfigOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.SerialConfigOkButton.Location = new System.Drawing.Point(62, 167);
            this.SerialConfigOkButton.Margin = new System.Windows.Forms.Padding(2);
            this.SerialConfigOkButton.Name = "SerialConfigOkButton";
            this.SerialConfigOkButton.Size = new System.Drawing.Size(56, 29);
            this.SerialConfigOkButton.TabIndex = 8;
            this.SerialConfigOkButton.Text = "OK";
            this.SerialConfigOkButton.UseVisualStyleBackColor = true;
            // 
            // SerialConfigCancelButton
            // 
            this.SerialConfigCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SerialConfigCancelButton.Location = new System.Drawing.Point(146, 167);
            this.SerialConfigCancelButton.Margin = new System.Windows.Forms.Padding(2);
            this.SerialConfigCancelButton.Name = "SerialConfigCancelButton";
            this.SerialConfigCancelButton.Size = new System.Drawing.Size(56, 29);
            this.SerialConfigCancelButton.TabIndex = 9;
            this.SerialConfigCancelButton.Text = "Cancel";
            this.SerialConfigCancelButton.UseVisualStyleBackColor = true;
            // 
            // BaudRateComboBox
            // 
            this.BaudRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BaudRateComboBox.FormattingEnabled = true;
            this.BaudRateComboBox.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.BaudRateComboBox.Location = new System.Drawing.Point(182, 20);
            this.BaudRateComboBox.Margin = new System.Windows.Forms.Padding(2);
            this.BaudRateComboBox.Name = "BaudRateComboBox";
            this.BaudRateComboBox.Size = new System.Drawing.Size(60, 21);
            this.BaudRateComboBox.TabIndex = 10;
            // 
            // DataFormatComboBox
            // 
            this.DataFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DataFormatComboBox.FormattingEnabled = true;
            this.DataFormatComboBox.Items.AddRange(new object[] {
            "8 - N - 1",
            "8 - N - 2",
            "7 - E - 1",
            "7 - E - 2",
            "7 - O - 1",
            "7 - O - 2"});
            this.DataFormatComboBox.Location = new System.Drawing.Point(182, 65);
            this.DataFormatComboBox.Margin = new System.Windows.Forms.Padding(2);
            this.DataFormatComboBox.Name = "DataFormatComboBox";
            this.DataFormatComboBox.Size = new System.Drawing.Size(60, 21);
            this.DataFormatComboBox.TabIndex = 11;
            // 
            // HandshakeComboBox
            // 
            this.HandshakeComboBox.Enabled = false;
            this.HandshakeComboBox.FormattingEnabled = true;
            this.HandshakeComboBox.Items.AddRange(new object[] {
            "1",
            "2"});
            this.HandshakeComboBox.Location = new System.Drawing.Point(182, 113);
            this.HandshakeComboBox.Margin = new System.Windows.Forms.Padding(2);
            this.HandshakeComboBox.Name = "HandshakeComboBox";
            this.HandshakeComboBox.Size = new System.Drawing.Size(60, 21);
            this.HandshakeComboBox.TabIndex = 14;
            this.HandshakeComboBox.Text = "None";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 81);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(142, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "(Data Bits - Parity - Stop Bits)";
            // 
            // SerialPortConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(262, 206);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.HandshakeComboBox);
            this.Controls.Add(this.DataFormatComboBox);
            this.Controls.Add(this.BaudRateComboBox);
            this.Controls.Add(this.SerialConfigCancelButton);
            this.Controls.Add(this.SerialConfigOkButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.DataFormatLabel);
            this.Controls.Add(this.BaudRateLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SerialPortConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Serial Port Configuration";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }

    /// <summary>
    /// Base for device classes that find an interface by class GUID, open a handle to it and keep
    /// that handle in m_nDeviceHandle. A derived class such as Hid sets m_Guid and implements
    /// OpenDevice. The attach and remove callbacks and the Attached flag are only stored here and
    /// exposed to other code.
    /// </summary>
    public abstract class UsbDevice
    {
        /// <summary>
        /// Interface class that UsbFindDevices searches; Hid fills it with the HID class GUID in
        /// its constructor.
        /// </summary>
        protected Guid m_Guid;
        /// <summary>
        /// Path of the interface that OpenDevice matched; CloseDevice resets it to empty.
        /// </summary>
        protected string m_sDevicePathName;
        /// <summary>
        /// IntPtr.Zero means that no device is open; CloseDevice tests for it before closing.
        /// </summary>
        protected IntPtr m_nDeviceHandle = IntPtr.Zero;

        private UsbParameters m_Parameters;
        private Callback m_AttachedCallback;
        private Callback m_RemovedCallback;

        /// <summary>
        /// Changed only through the public Attached property; nothing in the shown classes sets it.
        /// </summary>
        private bool m_bAttached;

        public Guid Guid
        {
            get { return m_Guid; }
        }

        /// <summary>
        /// Class to derive Hid devices from.
        /// </summary>
        /// <param name="Params"></param>
        /// <param name="Attached"></param>
        /// <param name="Removed"></param>
        public UsbDevice(UsbParameters Params, Callback Attached, Callback Removed)
        {
            m_Parameters = Params;
            m_AttachedCallback = Attached;
            m_RemovedCallback = Removed;
        }

        public string DevicePathName 
        {
            get { return m_sDevicePathName; }
        }

        public UsbParameters Parameters 
        { 
            get { return m_Parameters; } 
        }

		public Callback AttachedCallback 
        { 
            get { return m_AttachedCallback; } 
        }

        public Callback RemovedCallback 
        { 
            get { return m_RemovedCallback; } 
        }

        public bool Attached
        {
            get { return m_bAttached; }
            set { m_bAttached = value; }
        }

        public abstract bool OpenDevice(uint unVendorID, uint unProductID);

        /// <summary>
        /// Closes the handle only when one is held, so repeated calls do nothing more. The path and
        /// the handle are cleared together.
        /// </summary>
        public virtual void CloseDevice() 
        {
            if (m_nDeviceHandle != IntPtr.Zero)
            {
                Api.CloseHandle(m_nDeviceHandle);
                m_sDevicePathName = string.Empty;
                m_nDeviceHandle = IntPtr.Zero;
            }
        }

         /// <summary>
        /// Returns an ArrayList of all the strPathName of the candidate Hid Devices
        /// </summary>
        protected ArrayList UsbFindDevices(Guid Guid)
        {
            // Works on two levels. SetupDiGetClassDevs returns a list of present devices that
            // expose the interface class, and SetupDiEnumDeviceInterfaces then walks that list by
            // memberIndex 0, 1, 2 and so on until it reports failure, which marks the end. For
            // each interface the detail call is made twice: first with no buffer to learn
            // requiredSize, then with a buffer of that size, from which the device path is copied.
            bool bSuccess;
            ArrayList DevicePathNames = new ArrayList();
            IntPtr hDeviceInfo = IntPtr.Zero;
            IntPtr pHidInterfaceDetailData = IntPtr.Zero;

            try
            {
                // DIGCF_PRESENT limits the list to devices that are currently connected, and
                // DIGCF_DEVICEINTERFACE makes Guid an interface class rather than a setup class.
                hDeviceInfo = Api.SetupDiGetClassDevs(ref Guid, null, IntPtr.Zero, Api.DIGCF_PRESENT | Api.DIGCF_DEVICEINTERFACE);
                if (hDeviceInfo.ToInt64() == Api.INVALID_HANDLE_VALUE)
                {
                    // Could not get class devices
                    throw new DeviceNotificationException(string.Format("{0} API (SetupDiGetClassDevs) Last Error: {1}", MethodBase.GetCurrentMethod(), Api.GetLastError()));
                }

                int memberIndex = 0;

                Api.SP_DEVICE_INTERFACE_DATA deviceInfo = new Api.SP_DEVICE_INTERFACE_DATA();
                // cbSize must hold the marshaled size of the structure before the enumeration
                // call, which checks it.
                deviceInfo.cbSize = (uint)Marshal.SizeOf(deviceInfo);

                while (true)
                {                  
                    bSuccess = Api.SetupDiEnumDeviceInterfaces(hDeviceInfo, IntPtr.Zero, ref Guid, (uint)memberIndex, ref deviceInfo);
                    if (bSuccess == false)
                    {
                        // End of the road, drop out of while loop
                        break;
                    }

                    // Get the buffer size for this device detail instance (returned in the cbSize parameter)
                    uint requiredSize = 0;
                    bSuccess = Api.SetupDiGetDeviceInterfaceDetail(hDeviceInfo, ref deviceInfo, IntPtr.Zero, 0, ref requiredSize, IntPtr.Zero);
                    // The sizing call is expected to fail with ERROR_INSUFFICIENT_BUFFER while it
                    // fills in requiredSize, so only a different failure is treated as an error.
                    if ((!bSuccess) && (Api.GetLastError() != Api.ERROR_INSUFFICIENT_BUFFER))
                    {
                        // Couldn't get detail info instance data
                        throw new UsbException(string.Format("{0} API (SetupDiGetDeviceInterfaceDetail) Last Error: {1}",
                                                     MethodBase.GetCurrentMethod(), Api.GetLastError()));
                    }

                    Api.SP_DEVICE_INTERFACE_DETAIL_DATA deviceInfoDetail = new Api.SP_DEVICE_INTERFACE_DETAIL_DATA();
                    deviceInfoDetail.cbSize = (uint)Marshal.SizeOf(deviceInfoDetail);

                    // Allocate memory for the device interface details structure 
                    pHidInterfaceDetailData = Marshal.AllocHGlobal((int)requiredSize);
                    // The cbSize field at the start of the detail block must hold the fixed
                    // structure size, not the allocation size. In a 32-bit process that is 4 plus
                    // one character (6 with Unicode); in a 64-bit process it is 8 because of
                    // structure padding.
                    Marshal.WriteInt32(pHidInterfaceDetailData, IntPtr.Size == 4 ? (4 + Marshal.SystemDefaultCharSize) : 8);

                    bSuccess = Api.SetupDiGetDeviceInterfaceDetail(hDeviceInfo, ref deviceInfo, pHidInterfaceDetailData, requiredSize, ref requiredSize, IntPtr.Zero);
                    if (!bSuccess)
                    {
                        // Couldn't get detail info instance data
                        throw new UsbException(string.Format("{0} API (SetupDiGetDeviceInterfaceDetail) Last Error: {1}",
                                                     MethodBase.GetCurrentMethod(), Api.GetLastError()));
                    }

                    // The device path string starts right after the 4-byte cbSize field.
                    // PtrToStringAuto reads it as a null-terminated string in the platform's
                    // default character set.
                    IntPtr pDevicePathName = new IntPtr(pHidInterfaceDetailData.ToInt64() + 4);

                    DevicePathNames.Add(Marshal.PtrToStringAuto(pDevicePathName));

                    // Clean up device info data
                    Marshal.FreeHGlobal(pHidInterfaceDetailData);
                    // Zeroing the pointer after freeing it stops the finally block from freeing it
                    // a second time.
                    pHidInterfaceDetailData = IntPtr.Zero;

                    memberIndex++;
                }
            }
            catch (Exception exp)
            {
                // The DeviceNotificationException from the SetupDiGetClassDevs check is rethrown
                // as it is. Anything else, including the UsbException thrown for detail failures,
                // is wrapped in a new DeviceNotificationException, so failures inside the try
                // reach the caller as that type.
                if (typeof(DeviceNotificationException).IsInstanceOfType(exp))
                {
                    // Propagate the exception up because this exception type has already been handled for specific cases
                    throw exp;
                }

                // Got some sort of other exception, wrap it in a DeviceNotificationException
                throw new DeviceNotificationException(MethodBase.GetCurrentMethod().ToString(), exp);
            }
            finally
            {
                // Clean up device info data
                if (pHidInterfaceDetailData != IntPtr.Zero)
                {
                    // Runs on both the normal and the exception path. It frees a detail block left
                    // allocated by an exception in mid-iteration and destroys the device
                    // information list.
                    Marshal.FreeHGlobal(pHidInterfaceDetailData);
                }

                if (hDeviceInfo != IntPtr.Zero)
                {
                    Api.SetupDiDestroyDeviceInfoList(hDeviceInfo);
                }
            }

            return DevicePathNames;
        }

        public delegate void Callback();

    }

    public class Hid:UsbDevice
    {
        /// <summary>
        /// Default retry count for GetFeatureReport and the fixed count for SetFeatureReport. The
        /// retries run back to back with no delay between them.
        /// </summary>
        private const uint c_nFeatureReportRetries = 30;
        /// <summary>
        /// Size of the pinned buffer that each ReadFile in InputReports fills. It limits the
        /// largest input report that can be received, report ID byte included.
        /// </summary>
        private const uint c_nInputReportMaxBytes = 100;

        /// <summary>
        /// Filled by GetDeviceCapabilities during a successful OpenDevice; the feature report
        /// buffer sizes are taken from it.
        /// </summary>
        private Api.HIDP_CAPS m_Capabilities;

        /// <summary>
        /// Non-null only while an input report worker exists. RegisterForInputReport starts at most
        /// one, and the completion handler clears the field.
        /// </summary>
        private BackgroundWorker m_InputReportThread;

        /// <summary>
        /// Allows an application to communicate with an HID device
        /// using feature reports
        /// Feature reports permit bi-directional transfers, but are typically slower than
        /// interrupt transfers.
        /// New VID and PID values designate devices as HID-compliant.
        /// This class supports HID devices communicating with the host using output (OUT)
        /// reports and/or input (IN) reports.
        /// </summary>
        public Hid(UsbParameters Params, Callback Attached, Callback Removed): base(Params, Attached, Removed)
        {
            // HidD_GetHidGuid fills m_Guid with the HID device interface class, which OpenDevice
            // passes to UsbFindDevices.
            m_Guid = Guid.Empty;
            Api.HidD_GetHidGuid(ref m_Guid);
        }

        /// <summary>
        /// From the list of HID devices currently attached, identify the one with a matching vendor ID and 
        /// product ID. If a matching HID device is found, store its handle (returned by CreateFile).
        /// This application must open Hid devices with both read and write access.
        /// </summary>

        public override bool OpenDevice(uint unVendorID, uint unProductID)
        {
            // Opens each HID interface path in turn, reads its attributes with HidD_GetAttributes
            // and keeps the first handle whose vendor and product IDs match. Each non-matching
            // handle is closed before the next path is tried. Any exception, including a
            // DeviceNotificationException from the search, leaves this method wrapped in a
            // UsbException.
            Api.HIDD_ATTRIBUTES Attributes = new Api.HIDD_ATTRIBUTES();

            // The hid_handle is used to perform Feature transfers with the device over the control pipe.
            // Before the device can be opend with CreateFile, the Security attributes of the CreateFile
            // method must be set to permit the returned handle to be inherited.
            Api.SECURITY_ATTRIBUTES Security = new Api.SECURITY_ATTRIBUTES();
            Security.lpSecurityDescriptor = 0;
            Security.bInheritHandle = Convert.ToInt32(true);
            Security.nLength = Marshal.SizeOf(Security);

            bool bDeviceFound = false;

            try
            {
                ArrayList hidDevicePathNames = UsbFindDevices(m_Guid);

                foreach (string strPathName in hidDevicePathNames)
                {
                    // Get a handle for communications with Control Pipe 0
                    // Be sure share mode (3) is set to let other applications access this device
                    // The handle is opened for overlapped IO (FILE_FLAG_OVERLAPPED)
                    m_nDeviceHandle = Api.CreateFile(
                        strPathName,
                        Api.GENERIC_WRITE | Api.GENERIC_READ,
                        Api.FILE_SHARE_READ | Api.FILE_SHARE_WRITE, ref Security,
                        Api.OPEN_EXISTING,
                        0x40000000, IntPtr.Zero);

                    // A path that CreateFile cannot open is skipped, and the loop moves on to the
                    // next one.
                    if (m_nDeviceHandle.ToInt64() != Api.INVALID_HANDLE_VALUE)
                    {
                        Attributes.Size = Marshal.SizeOf(Attributes);
                        int nResult = Api.HidD_GetAttributes(m_nDeviceHandle, ref Attributes);
                        if (nResult != 0)
                        {
                            Console.WriteLine("");
                            Console.WriteLine("Vendor ID: " + Attributes.VendorID.ToString("x"));
                            Console.WriteLine("Product ID: " + Attributes.ProductID.ToString("x"));
                            Console.WriteLine("Version Number: " + Attributes.VersionNumber.ToString("x"));
                            Console.WriteLine("HID Handle: " + m_nDeviceHandle.ToString());

                            // Only the low 16 bits are compared, so a requested vendor or product
                            // ID above 0xFFFF can never match.
                            uint unVendorDetected = (uint)(Attributes.VendorID & 0x0000FFFF);
                            uint unProductDetected = (uint)(Attributes.ProductID & 0x0000FFFF);

                            if ((unVendorDetected == unVendorID) && (unProductDetected == unProductID))
                            {
                                Console.WriteLine("Device detected and opened");
                                bDeviceFound = true;

                                // The path is recorded only for the matching device. The loop then
                                // exits with the handle still open in m_nDeviceHandle.
                                m_sDevicePathName = strPathName;
                                break;
                            }
                            else
                            {
                                // Device didn't have the right attributes--close and keep looking
                                CloseDevice();
                                Console.WriteLine("Wrong device, closing");
                            }
                        }
                        else
                        {
                            // There was a problem retrieving the information
                            Console.WriteLine("Error reading device attributes.");
                            // CloseDevice here is the Hid override, so it also requests
                            // cancellation of any input report worker before the handle is closed.
                            CloseDevice();
                        }
                    }
                }

                Console.WriteLine("");

                if (bDeviceFound)
                {
                    // Capabilities are read only for the matched handle; without a match,
                    // m_Capabilities keeps whatever it held before.
                    GetDeviceCapabilities(m_nDeviceHandle);
                }
                else
                {
                    Console.WriteLine("Device not found.");
                }
            }
            catch (Exception exp)
            {
                throw new UsbException(MethodBase.GetCurrentMethod().ToString(), exp);
            }

            return bDeviceFound;
        }

        public override void CloseDevice()
        {
            // InputReportEnd only sets a cancellation request and returns at once. The handle is
            // then closed while the worker may still be using it, and the worker stops at its next
            // CancellationPending check.
            InputReportEnd();
            base.CloseDevice();
        }

        /// <summary>
        ///	Attempt to read the HID device's capabilities.
        /// </summary>
        private void GetDeviceCapabilities(IntPtr hidHandle)
        {
            // HidD_GetPreparsedData returns an unmanaged pointer in lpData, and HidP_GetCaps reads
            // it to fill m_Capabilities. HidD_FreePreparsedData releases the pointer inside the
            // success branch.
            IntPtr lpData;
            byte[] PreparsedDataByteArray = new byte[30];
            lpData = new IntPtr();

            try
            {
                Api.HidD_GetPreparsedData(hidHandle, ref lpData);
                System.Convert.ToBase64String(PreparsedDataByteArray);

                int nResult = Api.HidP_GetCaps(lpData, ref m_Capabilities);
                if (nResult != 0)
                {
                    Console.WriteLine("Device Capabilities:");
                    Console.WriteLine("\tUsage: " + m_Capabilities.Usage.ToString("x"));
                    Console.WriteLine("\tUsage Page: " + m_Capabilities.UsagePage.ToString("x"));
                    Console.WriteLine("\tInput Report Byte Length: " + m_Capabilities.InputReportByteLength);
                    Console.WriteLine("\tOutput Report Byte Length: " + m_Capabilities.OutputReportByteLength);
                    Console.WriteLine("\tFeature Report Byte Length: " + m_Capabilities.FeatureReportByteLength);
                    Console.WriteLine("\tNumber of Link Collection Nodes: " + m_Capabilities.NumberLinkCollectionNodes);
                    Console.WriteLine("\tNumber of Input Button Caps: " + m_Capabilities.NumberInputButtonCaps);
                    Console.WriteLine("\tNumber of Input Value Caps: " + m_Capabilities.NumberInputValueCaps);
                    Console.WriteLine("\tNumber of Input Data Indices: " + m_Capabilities.NumberInputDataIndices);
                    Console.WriteLine("\tNumber of Output Button Caps: " + m_Capabilities.NumberOutputButtonCaps);
                    Console.WriteLine("\tNumber of Output Value Caps: " + m_Capabilities.NumberOutputValueCaps);
                    Console.WriteLine("\tNumber of Output Data Indices: " + m_Capabilities.NumberOutputDataIndices);
                    Console.WriteLine("\tNumber of Feature Button Caps: " + m_Capabilities.NumberFeatureButtonCaps);
                    Console.WriteLine("\tNumber of Feature Value Caps: " + m_Capabilities.NumberFeatureValueCaps);
                    Console.WriteLine("\tNumber of Feature Data Indices: " + m_Capabilities.NumberFeatureDataIndices);
                    Console.WriteLine("");
                    Api.HidD_FreePreparsedData(lpData);
                }
            }
            catch (Exception exp)
            {
                throw new UsbException(MethodBase.GetCurrentMethod().ToString(), exp);
            }
        }

        /// <summary>
        /// Returns a feature report
        /// The first byte must specify the report ID. 
        /// On return, the buffer contains the report.
        /// </summary>
        public byte[] GetFeatureReport(byte nReportID, byte nBytes)
        {
            // Uses c_nFeatureReportRetries as the number of attempts.
            return GetFeatureReport(nReportID, nBytes, c_nFeatureReportRetries);
        }

        /// <summary>
        /// Returns a feature report
        /// The first byte must specify the report ID. 
        /// On return, the buffer contains the report.
        /// </summary>
        public byte[] GetFeatureReport(byte nReportID, byte nBytes, uint nRetries)
        {
            // Buffer is one byte longer than FeatureReportByteLength and starts with the requested
            // report ID. HidD_GetFeature is retried up to nRetries times, and nError keeps the
            // error of the last failed attempt. For example, with FeatureReportByteLength 8 and
            // nBytes 4, Buffer has 9 bytes and the result is Buffer[1] to Buffer[4]. nBytes must
            // not exceed FeatureReportByteLength, and an nRetries of 0 makes no attempt and throws
            // with error 0.
            bool bResult = false;

            uint nError = 0;

            // Set the first byte to the report ID of the report to be read
            byte[] Buffer = new byte[m_Capabilities.FeatureReportByteLength + 1];
            Buffer[0] = nReportID;

            uint i;
            for (i = 0; i < nRetries; ++i)
            {
                bResult = Api.HidD_GetFeature(m_nDeviceHandle, ref Buffer[0], Buffer.Length);
                if (bResult)
                {
                    break;
                }
                nError = Api.GetLastError();
            }
            // On failure, throw an exception.
            // Possible reasons for failure are
            // (a) request not supported
            // (b) invalid handle
            // (c) invalid hid_pointer
            // (d) invalid report length

            byte[] nData = new byte[nBytes];

            if (bResult)
            {
                // Sanity check. Returned Buffer[0] should match requested report ID.
                if (nReportID != Buffer[0])
                {
                    throw new UsbException(
                                    String.Format("{0} - Report ID incorrect. Sent: {1} Received: {2}",
                                                    MethodBase.GetCurrentMethod().ToString(),
                                                    nReportID,
                                                    Buffer[0]));
                }

                // Copy Buffer into a buffer that doesn't include the unneeded first byte.
                for (int nIndex = 0; nIndex < nBytes; nIndex++)
                {
                    nData[nIndex] = Buffer[nIndex + 1];
                }
            }
            else
            {
                throw new UsbException(MethodBase.GetCurrentMethod().ToString() + " - HidD API error: " + nError.ToString());
            }

            return nData;
        }

        /// <summary>
        /// Sends a feature report
        /// </summary>
        public void SetFeatureReport(byte nReportID, byte[] nData)
        {
            // The buffer has exactly FeatureReportByteLength bytes, with the report ID in byte 0
            // and the data from byte 1, so nData must be shorter than that length. For example, a
            // length of 9 accepts at most 8 data bytes, and 5 data bytes leave buffer[6] to
            // buffer[8] zero. Up to c_nFeatureReportRetries attempts are made before it throws
            // with the last error.
            bool bResult = false;
            uint nError = 0;

            // Adjust the buffer size for 1-byte report ID
            if (m_Capabilities.FeatureReportByteLength <= nData.Length)
            {
                throw new UsbException(string.Format("{0} - Report {1} byte length {2}, data length {3}", 
                    MethodBase.GetCurrentMethod().ToString(), nReportID, m_Capabilities.FeatureReportByteLength, nData.Length));
            }

            byte[] buffer;
            try
            {
                buffer = new byte[m_Capabilities.FeatureReportByteLength];

                // Store the report ID in the first byte.
                buffer[0] = nReportID;

                // Copy the report data into the buffer, starting after the report ID
                nData.CopyTo(buffer, 1);
            }
            catch (Exception exp)
            {
                throw new UsbException(MethodBase.GetCurrentMethod().ToString(), exp);
            }

            uint i;
            for (i = 0; i < c_nFeatureReportRetries; ++i)
            {
                bResult = Api.HidD_SetFeature(m_nDeviceHandle, ref buffer[0], buffer.Length);
                nError = Api.GetLastError();

                if (bResult)
                {
                    break;
                }

                nError = Api.GetLastError();
            }

            if (!bResult)
            {
                throw new UsbException(MethodBase.GetCurrentMethod().ToString() + " - HidD API error: " + nError.ToString());
            }

         }

        /// <summary>
        /// Receives the first byte of each input report as the report ID and the remaining bytes as
        /// the data. It is invoked on the worker thread, so code that touches controls must marshal
        /// to the UI thread.
        /// </summary>
        public delegate void InputReportCallback(byte nReportID, byte[] nData);

        /// <summary>
        /// Start monitoring for input reports from the HID device.
        /// Delegate the callback method.
        /// </summary>
        public void RegisterForInputReport(InputReportCallback Callback)
        {
            // While a worker exists it keeps running with its original callback, so a second
            // registration is ignored until the completion handler has cleared
            // m_InputReportThread.
            if (m_InputReportThread == null)
            {
                // Kick off a thread to pend on the read file
                // When the monitor completes the IO, it will invoke the callback delegate
                m_InputReportThread = new BackgroundWorker();
                m_InputReportThread.WorkerSupportsCancellation = true;
                m_InputReportThread.WorkerReportsProgress = false;
                m_InputReportThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.InputReports_RunWorkerCompleted);
                m_InputReportThread.DoWork += new DoWorkEventHandler(this.InputReports);
                // The callback travels as the DoWork argument, which is why InputReports reads it
                // from e.Argument rather than from a field.
                m_InputReportThread.RunWorkerAsync(Callback);
            }
        }

        public void InputReportEnd()
        {
            if (m_InputReportThread != null)
            {
                // Only sets CancellationPending. InputReports sees it at the top of its loop,
                // after the current read attempt has finished.
                m_InputReportThread.CancelAsync();
            }
        }

        #region Async IO Thread
        /// <summary>
        /// Thread body to monitor for input reports from the HID device.
        /// delegate is thread safe and calls the passed callback methodInvoker
        /// </summary>
        private void InputReports(object sender, DoWorkEventArgs e)
        {
            // Loops issuing overlapped ReadFile calls into one pinned buffer until cancellation is
            // requested. A read that completes at once is delivered directly; a pending read is
            // waited for in 50 ms slices on the overlapped event and collected with
            // GetOverlappedResult. The inner wait does not check CancellationPending, so
            // cancellation takes effect only after the pending read ends or the wait fails.
            BackgroundWorker Worker = sender as BackgroundWorker;
            InputReportCallback callback = (InputReportCallback)e.Argument;

            Console.WriteLine("Starting to Monitor for HID:InputReports");

            byte[] bytes = new byte[c_nInputReportMaxBytes];

            // Pinned because the overlapped read writes into this memory after ReadFile has
            // returned, so the garbage collector must not move it while a read is pending.
            GCHandle pinnedPacket = GCHandle.Alloc(bytes, GCHandleType.Pinned);

            uint nBytesRead = 0;

            Api.SECURITY_ATTRIBUTES SecurityAttributes = new Api.SECURITY_ATTRIBUTES();
            // Manual-reset event created already signaled. ReadFile resets it when an overlapped
            // read starts, and the system signals it on completion, which WaitForSingleObject
            // watches.
            IntPtr nEvent = Api.CreateEvent(ref SecurityAttributes, true, true, null);

            Api.OVERLAPPED Overlapped = new Api.OVERLAPPED();
            Overlapped.Offset = 0;
            Overlapped.OffsetHigh = 0;
            Overlapped.hEvent = nEvent;

            while (!Worker.CancellationPending)
            {
                if (Api.ReadFile(m_nDeviceHandle, pinnedPacket.AddrOfPinnedObject(), c_nInputReportMaxBytes, ref nBytesRead, ref Overlapped))
                {
                    // The first byte is the report ID and is passed separately. For example, 9
                    // bytes read give report ID bytes[0] and an 8-byte data array copied from
                    // bytes[1] onward.
                    byte[] buffer = new byte[nBytesRead - 1];
                    Array.Copy(bytes, 1, buffer, 0, buffer.Length);
                    callback(bytes[0], buffer);
                }
                else
                {
                    // Async IO is pending or an error occurred:
                    //   GetLastError() == ERROR_IO_PENDING
                    //      Wait for async completion
                    uint nError = Api.GetLastError();

                    if (nError == Api.ERROR_IO_PENDING)
                    {
                        uint nResult;

                        do
                        {
                            // While no report arrives, each 50 ms wait returns WAIT_TIMEOUT and
                            // the loop waits again. Any result other than a timeout or completion
                            // ends the wait, and the outer loop issues a new read.
                            nResult = Api.WaitForSingleObject(Overlapped.hEvent, 50);
                            if (nResult == Api.WAIT_OBJECT_0)
                            {
                                // The Async IO completed without error
                                bool bSuccess = Api.GetOverlappedResult(m_nDeviceHandle, ref Overlapped, ref nBytesRead, true);
                                // bWait is true, but the signaled event means the transfer is
                                // already done, so the call returns with nBytesRead holding the
                                // report length.
                                if (bSuccess == false)
                                {
                                    // Async IO failed. We can't go back and do it again
                                    // because a Read will error becaused IO Pending is still
                                    // asserted. Not breaking out will spin loop forever.
                                    break;
                                }

                                byte[] buffer = new byte[nBytesRead - 1];
                                Array.Copy(bytes, 1, buffer, 0, buffer.Length);
                                callback(bytes[0], buffer);

                                // Start monitoring again or ReadFile at end of loop
                                break;
                            }
                        } while (nResult == Api.WAIT_TIMEOUT);
                    }
                    else if (nError != 1167) // ERROR_DEVICE_NOT_CONNECTED
                    {
                        // Unknown ReadFile error
                        System.Console.WriteLine(string.Format("ReadFile error {0}", nError));
                    }
                }
                // Sleep(0) gives up the rest of the time slice, so a loop of reads that fail at
                // once does not keep other ready threads of equal priority from running.
                System.Threading.Thread.Sleep(0);
            }

            // Releases the pin and the event handle once the loop has seen the cancellation
            // request.
            pinnedPacket.Free();
            Api.CloseHandle(nEvent);
            Console.WriteLine("Ending HID:InputReports monitoring");
        }

        /// <summary>
        /// Handle the RunWorkerCompleted event.
        /// </summary>
        private void InputReports_RunWorkerCompleted(
            object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in InputReports, including one thrown by the callback, ends the
            // worker and arrives here as e.Error; its message is shown in a message box.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
            }

            // Clearing the field lets RegisterForInputReport start a new worker later.
            m_InputReportThread = null;
        }

        #endregion

    }

}
