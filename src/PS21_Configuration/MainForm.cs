using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Timers;
using System.Windows.Forms;

namespace PS21_Configuration
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Sentinel entry placed first in the serial port combo box. While it is selected, the
        /// connect button stays disabled.
        /// </summary>
        private const string c_sNoComPortSelected = "None";

        // the output equalizer frequencies (Hz) listed in the EQ combo boxes, ascending
        private static readonly UInt16[] c_EqualizerFrequencies = { 20, 25, 32, 40, 50, 63, 80, 100, 125, 160, 200, 250,
            315, 400, 500, 630, 800, 1000, 1250, 1600, 2000, 2500, 3150, 4000, 5000, 6300, 8000, 10000, 12500, 16000, 20000 };

        // onboard amplifier interfaces
        Hid m_AmpInterfaceHID;
        PS21 m_AmpPS21;
        Hid m_AmpFirmwareUpdateInterface;
        PS21_FirmwareUpdate m_AmpPS21_FirmwareUpdate;
        /// <summary>
        /// Filled by RegisterForDeviceNotifications at the end of the constructor.
        /// </summary>
        IntPtr m_DeviceNotificationHandle;

        // serial adapter interfaces
        SerialComPort m_AmpInterfaceSerial;
        PS21_SI m_AmpPS21_SI;
        /// <summary>
        /// True while a serial connection to the amp is open. SetComUSB and SetComSerial read it.
        /// </summary>
        bool m_AmpConnectedSerial;

        // network adapter interfaces
        Network m_AmpInterfaceNetwork;
        PS21_NI m_AmpPS21_NI;
        /// <summary>
        /// True while a network connection is open. SetComUSB reads it to disconnect when USB
        /// changes.
        /// </summary>
        bool m_AmpConnectedNetwork;

        // form dialogs
        NetworkConfig m_NetworkConfigForm = new NetworkConfig();
        SerialPortConfig m_SerialPortConfigForm = new SerialPortConfig();
        AboutBox m_AboutBoxDialog = new AboutBox();

        // list of usb devices
        ArrayList m_HidDevices = new ArrayList();
        /// <summary>
        /// Each Hid is in exactly one of these lists. m_HidDevices holds the ones not yet opened
        /// and m_HidDevicesOpened holds the open ones. OnDeviceChange only tries to open from the
        /// first list and only matches removals in the second, so every open or close must move the
        /// device across.
        /// </summary>
        ArrayList m_HidDevicesOpened = new ArrayList();
        /// <summary>
        /// When true, the next bootloader attach clears it and starts a firmware update once.
        /// </summary>
        bool m_RequestFirmwareUpdate = false;

        // presets
        String m_PresetsFilename = String.Empty;

        // change flags for amp controls
        bool m_AmpChangedInputVolumeOffsetAnalog = false;
        bool m_AmpChangedInputVolumeOffsetDigital = false;
        bool m_AmpChangedInputMuteAnalog = false;
        bool m_AmpChangedInputMuteDigital = false;
        bool m_AmpChangedPowerSaveDelay = false;
        bool m_AmpChangedPowerSaveThreshold = false;
        bool m_AmpChangedSpeakerOffsetsLeftRight = false;
        bool m_AmpChangedSpeakerOffsetsSub = false;
        bool m_AmpChangedLowEQQ = false;
        bool m_AmpChangedLowEQ = false;
        bool m_AmpChangedLowEQFreq = false;
        bool m_AmpChangedMid1EQQ = false;
        bool m_AmpChangedMid1EQ = false;
        bool m_AmpChangedMid1EQFreq = false;
        bool m_AmpChangedMid2EQQ = false;
        bool m_AmpChangedMid2EQ = false;
        bool m_AmpChangedMid2EQFreq = false;
        bool m_AmpChangedMid3EQQ = false;
        bool m_AmpChangedMid3EQ = false;
        bool m_AmpChangedMid3EQFreq = false;
        bool m_AmpChangedHighEQQ = false;
        bool m_AmpChangedHighEQ = false;
        bool m_AmpChangedHighEQFreq = false;
        bool m_AmpChangedCompressorThreshold = false;
        bool m_AmpChangedCompressorRatio = false;
        bool m_AmpChangedCompressorAttack = false;
        bool m_AmpChangedCompressorRelease = false;
        bool m_AmpChangedCompressorGain = false;
        bool m_AmpChangedStereoEffect = false;
        bool m_AmpChangedOutputVolume = false;
        bool m_AmpChangedOutputMute = false;
        bool m_AmpChangedLeftRightHighPassFilter = false;
        bool m_AmpChangedLeftRightHighPassFilterFreq = false;
        bool m_AmpChangedSubwooferLowPassFilter = false;
        bool m_AmpChangedSubwooferLowPassFilterFreq = false;
        bool m_AmpChanged40HzHighPassFilter = false;

        // form controls
        private IContainer components;

        /// <summary>
        /// Order matters. App parameters load first because both USB devices take their ids from
        /// them. The amp and bootloader interfaces are opened next, and only then is the window
        /// registered for device notifications.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            String sMessageBox = String.Empty;
            LogRecord record;

            // load the app parameter file
            if (AppParameters.Instance.UsingDefaultParameters(ref sMessageBox))
            {
                // there is no file so use the default params, and save new parameter file for next time
                record = new LogRecord(LogRecord.RecordType.Error, "E0004", "File Error", sMessageBox);
                Log.Instance.Add(record);

                MessageBox.Show(this, sMessageBox);
                // A failed save is logged and shown but not rethrown. The app keeps running on the
                // default parameters.
                try
                {
                    AppParameters.Instance.Serialize();
                }
                catch (Exception e)
                {
                    record = new LogRecord(LogRecord.RecordType.Error, "E0004", "File Error", e.Message);
                    Log.Instance.Add(record);

                    MessageBox.Show(this, String.Format("Error saving parameter file: {0}\n{1}:{2}\n.",
                        "PS21_Parameters.xml", e.GetType(), e.Message));
                }
            }

            // open the Amp USB device
            m_AmpInterfaceHID = new Hid(AppParameters.Instance.PowerShape21UsbParams, new UsbDevice.Callback(AmpAttached_USB), new UsbDevice.Callback(AmpRemoved_USB));
            // The device goes into the pending list before OpenDevice. If the open fails now, a
            // later arrival notification can still find it and open it.
            m_HidDevices.Add(m_AmpInterfaceHID);
            bool bResult = m_AmpInterfaceHID.OpenDevice(AppParameters.Instance.PowerShape21UsbParams.VendorId, AppParameters.Instance.PowerShape21UsbParams.ProductId);
            
            // did we open the device?
            // the Attached Callback function may have already been called
            if (bResult)
            {
                // Move to the opened list so that a later removal notification can match this
                // device by its path name.
                m_HidDevices.Remove(m_AmpInterfaceHID);
                m_HidDevicesOpened.Add(m_AmpInterfaceHID);

                // do the attached callback, in case somehow it was missed
                AmpAttached_USB();
            }
            else
            {
                // do the removed callback, in case somehow it was missed
                AmpRemoved_USB();
                // nothing is attached so let the gui initialize with the params defaults
                AmpParameters ampParameters = new AmpParameters();
                // With no amp attached, the controls are filled from a default AmpParameters.
                InitGUI(ampParameters);
            }

            // open the Amp bootloader device
            m_AmpFirmwareUpdateInterface = new Hid(AppParameters.Instance.DeviceBootloaderUsbParams, new UsbDevice.Callback(DeviceFirmwareUpdaterAttached), new UsbDevice.Callback(DeviceFirmwareUpdaterRemoved));
            m_HidDevices.Add(m_AmpFirmwareUpdateInterface);
            bResult = m_AmpFirmwareUpdateInterface.OpenDevice(AppParameters.Instance.DeviceBootloaderUsbParams.VendorId, AppParameters.Instance.DeviceBootloaderUsbParams.ProductId);

            // did we open the device?
            // the Attached Callback function may have already been called
            if (bResult)
            {
                m_HidDevices.Remove(m_AmpFirmwareUpdateInterface);
                m_HidDevicesOpened.Add(m_AmpFirmwareUpdateInterface);

                // do the attached callback, in case somehow it was missed
                DeviceFirmwareUpdaterAttached();
            }
            else
            {
                // do the removed callback, in case somehow it was missed
                DeviceFirmwareUpdaterRemoved();
            }

            // register for Native USB device notifications on this app window
            DeviceNotification.RegisterForDeviceNotifications(Handle, m_AmpInterfaceHID.Guid, ref m_DeviceNotificationHandle);
        }

        // Native USB Device Notification
        protected override void WndProc(ref Message m)
        {
            try
            {
                if (m.Msg == DeviceNotification.WM_DEVICECHANGE)
                {
                    // Only WM_DEVICECHANGE is handled here. Every message, this one included, is
                    // still passed to base.WndProc.
                    OnDeviceChange(m);
                }

                // it's important to let the base form do its own processing
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                // Exceptions are written to the console and not rethrown, so a failure in device
                // handling does not escape the message loop.
                Console.WriteLine(System.Reflection.MethodBase.GetCurrentMethod() + ": " + ex.ToString());
            }
        }

        /// <summary>
        /// handle native USB device notifications
        /// </summary>
        /// <param name="m">system message</param>
        private void OnDeviceChange(Message m)
        {
            Console.WriteLine("WM_DEVICECHANGE");

            try
            {
                // WParam contains the event
                if (m.WParam.ToInt32() == DeviceNotification.DBT_DEVICEARRIVAL)
                {
                    // The arrival message is not matched against a particular device. Each pending
                    // device that is not attached is tried with its own vendor and product id, and
                    // the first one that opens wins.
                    Console.WriteLine("A device has been attached.");

                    // if the device is in our devices list, we try to open it
                    foreach (UsbDevice device in m_HidDevices)
                    {
                        if (device.Attached == false)
                        {
                            bool bResult = device.OpenDevice(device.Parameters.VendorId, device.Parameters.ProductId);
                            // The break below is required. The device moves between lists inside a
                            // foreach over m_HidDevices, and carrying on with the enumeration
                            // after that change would throw InvalidOperationException. So at most
                            // one device is opened per arrival notification.
                            if (bResult)
                            {
                                // move the device from the pending list to the opened list
                                m_HidDevices.Remove(device);
                                m_HidDevicesOpened.Add(device);

                                // call the attached callback function for this device
                                device.AttachedCallback.Invoke();

                                // break out of the foreach
                                break;
                            }
                        }
                    }
                }
                else if (m.WParam.ToInt32() == DeviceNotification.DBT_DEVICEREMOVECOMPLETE)
                {
                    Console.WriteLine("A device has been removed.");

                    // DevPathName contains the name of the device that was removed.
                    foreach (UsbDevice device in m_HidDevicesOpened)
                    {
                        // Only an attached device whose path name matches the one in the message
                        // is closed, so removing an unrelated USB device changes nothing here.
                        if (device.Attached && DeviceNotification.DeviceNameMatch(m, device.DevicePathName))
                        {
                            // close the device drivers
                            device.CloseDevice();

                            // move the device from the opened list to the pending list
                            m_HidDevicesOpened.Remove(device);
                            // As on arrival, m_HidDevicesOpened changes inside its own foreach, so
                            // the loop must stop right after the move. Only one device is closed
                            // per removal notification.
                            m_HidDevices.Add(device);

                            // call the removed callback function for this device
                            device.RemovedCallback.Invoke();

                            // break out of the foreach
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(System.Reflection.MethodBase.GetCurrentMethod() + ": " + ex.ToString());
            }
        }


        /// <summary>
        /// This function gets called when the amplifier has been attached by way of
        /// the native USB drivers.
        /// </summary>
        private void AmpAttached_USB()
        {
            // Order matters here. Attached is set to true before the Set calls below, because
            // SetComSerial and SetComUSB read it to lock out serial and show the USB light.
            Console.WriteLine("Amplifier (USB Interface) Attached!");

            // allocate the ps21 object to the open device interface
            m_AmpPS21 = new PS21(m_AmpInterfaceHID);

            // notify that the hid device is attached
            m_AmpInterfaceHID.Attached = true;

            // update the amp settings
            AmpParameters ampParameters = GetAmpSettings();

            // update the communication parameters
            SetComSerial();
            SetComNetwork();
            SetComUSB();

            // enable preset capability
            FactoryPresetsToolStripMenuItem.Enabled = true;
            UserPresetsToolStripMenuItem.Enabled = true;

            // enable firmware update
            FirmwareUpdateToolStripMenuItem.Enabled = true;

            // read the firmware version numbers
            byte MajorVersion = 0;
            byte MinorVersion = 0;
            // The four version reads reuse MajorVersion and MinorVersion. Each string is formatted
            // right after its read, before the next read overwrites them.
            m_AmpPS21.GetAppFirmwareVersion(ref MajorVersion, ref MinorVersion);
            // The minor version is padded to two digits. Major 1 with minor 5 gives "1.05", and
            // minor 12 gives "1.12".
            string AppVersion = String.Format("{0}.{1:D2}", MajorVersion, MinorVersion);
            Console.WriteLine("Main CPU Firmware Version: " + AppVersion);
            m_AmpPS21.GetDsp1FirmwareVersion(ref MajorVersion, ref MinorVersion);
            string Dsp1Version = String.Format("{0}.{1:D2}", MajorVersion, MinorVersion);
            m_AmpPS21.GetDsp2FirmwareVersion(ref MajorVersion, ref MinorVersion);
            string Dsp2Version = String.Format("{0}.{1:D2}", MajorVersion, MinorVersion);
            m_AmpPS21.GetBootloaderFirmwareVersion(ref MajorVersion, ref MinorVersion);
            string BootloaderVersion = String.Format("{0}.{1:D2}", MajorVersion, MinorVersion);
            m_AboutBoxDialog.SetVersion(AppVersion, Dsp1Version, Dsp2Version, BootloaderVersion);

            // set the serial port from the communication configuration
            ampParameters.SerialPortParams.PortName = (String)SerialPortComboBox.SelectedItem;

            // enable all amp controls that need it
            AmpSettingControl(true);

            // update the gui with the amp parameters
            InitGUI(ampParameters);

            // turn off those amp controls
            AmpSettingControl(false);

            // register for volume change notifications
            m_AmpPS21.RegisterForVolumeChangeNotification(Amp_OutputVolumeChanged);
            m_AmpPS21.RegisterForVUMeterNotification(PostEQLevelBar_ValueChange,
                                                     CompressorGainReductionLevelBar_ValueChange,
                                                     PostProcessingLeftLevelBar_ValueChange,
                                                     PostProcessingRightLevelBar_ValueChange);
            m_AmpPS21.RegisterForInputVolumeChangeNotification(Amp_InputVolumeChanged);
            m_AmpPS21.RegisterForCompressorChangeNotification(Amp_CompressorChanged);
            m_AmpPS21.RegisterForStereoEffectChangeNotification(Amp_StereoEffectChanged);
            m_AmpPS21.RegisterForLowShelfEQChangeNotification(Amp_LowEqChanged);
            m_AmpPS21.RegisterForMid1EQChangeNotification(Amp_Mid1EqChanged);
            m_AmpPS21.RegisterForMid2EQChangeNotification(Amp_Mid2EqChanged);
            m_AmpPS21.RegisterForMid3EQChangeNotification(Amp_Mid3EqChanged);
            m_AmpPS21.RegisterForHighShelfEQChangeNotification(Amp_HighEqChanged);
            m_AmpPS21.RegisterForLeftRightCrossoverChangeNotification(Amp_LeftRightCrossoverChanged);
            m_AmpPS21.RegisterForSubCrossoverChangeNotification(Amp_SubCrossoverChanged);
            m_AmpPS21.RegisterForSpeakerOffsetsChangeNotification(Amp_SpeakerOffsetsChanged);
            m_AmpPS21.RegisterForHighPassFilterEnableChangeNotification(Amp_Crossover40HzHighPassChanged);
            m_AmpPS21.RegisterForSerialConfigurationChangeNotification(Amp_SerialParametersChanged);
            m_AmpPS21.RegisterForNetworkConfigurationChangeNotification(Amp_NetworkParametersChanged);
            m_AmpPS21.RegisterForPowerSaveChangeNotification(Amp_PowerSaveChanged);
            m_AmpPS21.RegisterForInputMutesChangeNotification(Amp_InputMutesChanged);
            m_AmpPS21.RegisterForOutputMuteChangeNotification(Amp_OutputMuteChanged);
        }

        /// <summary>
        /// This function gets called when the amplifier has been removed by way of
        /// the native USB drivers.
        /// </summary>
        private void AmpRemoved_USB()
        {
            // The constructor also calls this when the first open fails, so it can run when the
            // amp was never attached. Attached is cleared first so that SetComUSB and SetComSerial
            // below show the grey light and re-enable the serial controls.
            Console.WriteLine("Amplifier (USB Interface) Removed!");

            // notify that the hid device has been removed
            m_AmpInterfaceHID.Attached = false;

            // remove all callbacks
            m_AmpInterfaceHID.CloseDevice();

            // de-allocate the ps21 object as there is no attached open device interface
            m_AmpPS21 = null;

            // update the communication parameters
            SetComUSB();

            // disable preset capability
            FactoryPresetsToolStripMenuItem.Enabled = false;
            UserPresetsToolStripMenuItem.Enabled = false;

            // disable firmware update
            FirmwareUpdateToolStripMenuItem.Enabled = false;

            // erase all vu meter levels
            ClearVUMeters();

            // erase the version numbers
            m_AboutBoxDialog.SetVersion("N/A", "N/A", "N/A", "N/A");

            // update the communication parameters
            SetComSerial();
            // With the amp interface gone, SetComSerial re-enables the serial port combo box
            // unless the bootloader interface is still attached.
            SetComNetwork();
        }

        /// <summary>
        /// This function gets called when the updater interface has been attached by way of
        /// the native USB drivers.
        /// </summary>
        private void DeviceFirmwareUpdaterAttached()
        {
            // Attached must be true before SetComUSB runs, so the label shows "USB (Update)" when
            // the amp interface is absent.
            Console.WriteLine("Firmware Updater (i.e. Bootloader) Attached!");

            // allocate the bootloader object to the open device interface
            m_AmpPS21_FirmwareUpdate = new PS21_FirmwareUpdate(m_AmpFirmwareUpdateInterface);

            // notify that the HID device is attached
            m_AmpFirmwareUpdateInterface.Attached = true;

            // update the communication parameters
            SetComUSB();


            // enable firmware update
            FirmwareUpdateToolStripMenuItem.Enabled = true;

            // do we need to update the firmware?
            if (m_RequestFirmwareUpdate)
            {
                // reset
                m_RequestFirmwareUpdate = false;

                // raise a Firmware Update Event on the firmware form
                EventArgs ea = new EventArgs();
                // Invoke runs the click handler on the form's thread. The flag is reset before
                // this call, so one request starts one update. The flag starts false and the
                // constructor never sets it, so this path is not taken during construction.
                this.Invoke((MethodInvoker)delegate { FirmwareUpdateToolStripMenuItem_Click(FirmwareUpdateToolStripMenuItem, ea); });
            }
        }

        /// <summary>
        /// This function gets called when the updater interface has been removed by way of
        /// the native USB drivers.
        /// </summary>
        private void DeviceFirmwareUpdaterRemoved()
        {
            // Cleared first so that SetComUSB below falls back to the grey light unless the amp
            // interface is attached.
            Console.WriteLine("Firmware Updater (i.e. Bootloader) Removed!");

            // notify that the hid device has been removed
            m_AmpFirmwareUpdateInterface.Attached = false;

            // remove all callbacks
            m_AmpFirmwareUpdateInterface.CloseDevice();

            // de-allocate the bootloader object as there is no open device interface
            m_AmpPS21_FirmwareUpdate = null;

            // update the communication parameters
            SetComUSB();
        }


        /// <summary>
        /// This function sets the USB communication label configuration.
        /// </summary>
        private void SetComUSB()
        {
            // if HID interface open/exists then show the communicating light (i.e. green) and text
            if (m_AmpInterfaceHID != null && m_AmpInterfaceHID.Attached)
            {
                // The amp interface takes precedence over the bootloader, so when both are
                // attached the label shows plain "USB".
                ComUSBLabel.Text = "USB";
                ComUSBLight.ForeColor = Color.Lime;
                FirmwareUpdateToolStripMenuItem.Enabled = true;
            }
            // else if there is HID updater interface which is open then show the communicating light (i.e. green)
            else if (m_AmpFirmwareUpdateInterface != null && m_AmpFirmwareUpdateInterface.Attached)
            {
                ComUSBLabel.Text = "USB (Update)";
                ComUSBLight.ForeColor = Color.Lime;
                FirmwareUpdateToolStripMenuItem.Enabled = true;
            }
            // else HID interface and updater interface does not exist/is closed show no communication light at all (i.e. grey)
            else
            {
                ComUSBLabel.Text = "USB";
                ComUSBLight.ForeColor = Color.White;
                FirmwareUpdateToolStripMenuItem.Enabled = false;
            }

            // if we are connected to a serial connection, then disconnect
            if (m_AmpConnectedSerial)
            {
                // The connect button handlers toggle, so a click while connected disconnects. For
                // serial this runs AmpRemoved_Serial.
                SerialPortConnectButton.Invoke((MethodInvoker)delegate { SerialPortConnectButton.PerformClick(); });
            }
            // else if we are connected to a network connection, then disconnect
            else if (m_AmpConnectedNetwork)
            {
                NetworkConnectButton.Invoke((MethodInvoker)delegate { NetworkConnectButton.PerformClick(); });
            }
        }

        /// <summary>
        /// This function sets the serial communication configuration.
        /// </summary>
        private void SetComSerial()
        {
            // if HID interface open/exists then disable serial connectivity
            if ((m_AmpInterfaceHID != null && m_AmpInterfaceHID.Attached == true) || (m_AmpFirmwareUpdateInterface != null && m_AmpFirmwareUpdateInterface.Attached == true))
            {
                // While either USB interface is attached, serial is locked out and the button is
                // reset to "Connect".
                SerialPortComboBox.Enabled = false;
                SerialPortConnectButton.Enabled = false;
                SerialPortConnectButton.Text = "Connect";
                ComSerialLight.ForeColor = Color.White;
            }
            // else if already connected use the disconnect controls
            else if (m_AmpConnectedSerial)
            {
                // The combo box stays locked while connected so the port cannot change under an
                // open connection.
                SerialPortComboBox.Enabled = false;
                SerialPortConnectButton.Text = "Disconnect";
                ComSerialLight.ForeColor = Color.Lime;
            }
            // else no HID, enable/disable connect by looking at the serial port combo box
            else
            {
                SerialPortComboBox.Enabled = true;
                String sSelectedPort = (String)SerialPortComboBox.SelectedItem;
                // The "None" entry keeps the connect button disabled until a real port is chosen.
                if (sSelectedPort == c_sNoComPortSelected)
                {
                    SerialPortConnectButton.Enabled = false;
                }
                else
                {
                    SerialPortConnectButton.Enabled = true;
                }
                SerialPortConnectButton.Text = "Connect";
                ComSerialLight.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// refresh the list of available serial ports when the combo box drops down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPortComboBox_DropDown(object sender, EventArgs e)
        {
            // get the available ports each time we drop the combo box
            GetSerialPorts();
        }

        /// <summary>
        /// enable or disable the serial connect button for the selected port
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPortComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            String sSelectedPort = (String)SerialPortComboBox.SelectedItem;
            // Same rule as in SetComSerial: no serial connect while "None" is selected or while
            // either USB interface is attached.
            if (sSelectedPort == c_sNoComPortSelected || (m_AmpInterfaceHID != null && m_AmpInterfaceHID.Attached) || (m_AmpFirmwareUpdateInterface != null && m_AmpFirmwareUpdateInterface.Attached))
            {
                SerialPortConnectButton.Enabled = false;
            }
            else
            {
                SerialPortConnectButton.Enabled = true;
            }
        }

        /// <summary>
        /// connect to or disconnect from the amplifier over the selected serial port
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPortConnectButton_Click(object sender, EventArgs e)
        {
            if (!m_AmpConnectedSerial)
            {
                try
                {
                    // allocate the serial port interface
                    m_AmpInterfaceSerial = new SerialComPort();

                    // get the serial port parameters, and set the selected port
                    SerialPortParameters SerialParams = m_SerialPortConfigForm.Parameters;
                    // The port chosen in the combo box overrides the port name in the serial
                    // configuration dialog's parameters.
                    SerialParams.PortName = (String) SerialPortComboBox.SelectedItem;

                    // open the serial port with the parameters
                    m_AmpInterfaceSerial.Open(SerialParams);

                    // do the attached callback
                    AmpAttached_Serial();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(System.Reflection.MethodBase.GetCurrentMethod() + ": " + ex.ToString());

                    // let go of the port and of what the attach had set up, and tell the user
                    if (m_AmpConnectedSerial)
                    {
                        // This method never sets m_AmpConnectedSerial, so removal runs only if the
                        // attach step had already set it before the failure. Otherwise only the
                        // message is shown.
                        AmpRemoved_Serial();
                    }
                    MessageBox.Show(this, String.Format("Error connecting to amp: {0}\n\n{1}: {2}",
                        SerialPortComboBox.SelectedItem, ex.GetType(), ex.Message));
                }
            }
            else
            {
                AmpRemoved_Serial();
            }
        }

        /// <summary>
        /// get the available serial ports of this computer
        /// </summary>
        private void GetSerialPorts()
        {
            String sPort;
            // Remember the current selection before the list is cleared so it can be restored
            // afterwards.
            sPort = (String)SerialPortComboBox.SelectedItem;
            SerialPortComboBox.Items.Clear();

            // "None" is always item 0, and the fallback below relies on that.
            SerialPortComboBox.Items.Add(c_sNoComPortSelected);

            String[] asPortNames = SerialPort.GetPortNames();
            foreach (String sPortName in asPortNames)
            {
                SerialPortComboBox.Items.Add(sPortName);
            }

            // If the previously selected port is no longer listed, fall back to index 0, the
            // "None" entry. Setting SelectedIndex raises SelectedIndexChanged, which re-evaluates
            // the connect button.
            int iPort = SerialPortComboBox.FindStringExact(sPort);
            if (iPort >= 0)
            {
                SerialPortComboBox.SelectedIndex = iPort;
            }
            else
            {
                SerialPortComboBox.SelectedIndex = 0;
            }
        }
    }
}
