/*
 * Connects and disconnects the amplifier over its serial and network links and handles the menu
 * commands for presets, firmware update, serial and network settings, and the about box. Attaching
 * a link wraps the opened transport in a protocol object and sets its connected flag. It then
 * reads the amp's settings and firmware versions, fills the GUI, and registers change callbacks so
 * that amp-side changes flow back into the controls. Removing a link undoes this, resets the
 * menus, meters and version strings, and refreshes both the serial and the network panels. The
 * menu handlers choose a link by checking the HID interface first, then m_AmpConnectedSerial, then
 * m_AmpConnectedNetwork.
 */
using System;
using System.Drawing;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using NineRays.Win.Widgets;
using DevComponents.DotNetBar;

namespace PS21_Configuration
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Runs once m_AmpInterfaceSerial is open. It wraps the port in PS21_SI and sets
		/// m_AmpConnectedSerial before SetComSerial, so the serial panel is redrawn in its
		/// connected state.
		/// </summary>
		private void AmpAttached_Serial()
		{
			Console.WriteLine("Amplifier (Serial Interface) Attached!");

			m_AmpPS21_SI = new PS21_SI(m_AmpInterfaceSerial);
			m_AmpConnectedSerial = true;

			AmpParameters Params = GetAmpSettings();

			SetComSerial();

			FactoryPresetsToolStripMenuItem.Enabled = true;
			UserPresetsToolStripMenuItem.Enabled = true;
			// Firmware update stays disabled while a serial link is up; presets are enabled
			// because they can now be sent to the amp.
			FirmwareUpdateToolStripMenuItem.Enabled = false;

			// Major and Minor are reused for all four version queries, each overwriting them by
			// ref. The minor number is padded to two digits, so 1 and 5 give "1.05".
			byte Major = 0;
			byte Minor = 0;
			m_AmpPS21_SI.GetAppFirmwareVersion(ref Major, ref Minor);
			String AppVersion = String.Format("{0}.{1:D2}", Major, Minor);

			m_AmpPS21_SI.GetDsp1FirmwareVersion(ref Major, ref Minor);
			String Dsp1Version = String.Format("{0}.{1:D2}", Major, Minor);

			m_AmpPS21_SI.GetDsp2FirmwareVersion(ref Major, ref Minor);
			String Dsp2Version = String.Format("{0}.{1:D2}", Major, Minor);

			m_AmpPS21_SI.GetBootloaderFirmwareVersion(ref Major, ref Minor);
			String BootloaderVersion = String.Format("{0}.{1:D2}", Major, Minor);

			m_AboutBoxDialog.SetVersion(AppVersion, Dsp1Version, Dsp2Version, BootloaderVersion);

			// The port name in the settings read from the amp is replaced with the port chosen in
			// the local combo box before the GUI is filled.
			Params.SerialPortParams.PortName = (String)SerialPortComboBox.SelectedItem;

			// The controls are filled from the amp's settings before any change callback is
			// registered, so notifications only ever update a GUI that is already initialised.
			AmpSettingControl(true);
			InitGUI(Params);
			AmpSettingControl(false);

			// Each registration ties one kind of amp-side change to a handler on this form. The VU
			// meter registration takes four level-bar handlers at once.
			m_AmpPS21_SI.RegisterForVolumeChangeNotification(Amp_OutputVolumeChanged);
			m_AmpPS21_SI.RegisterForVUMeterNotification(PostEQLevelBar_ValueChange,
			                                            CompressorGainReductionLevelBar_ValueChange,
			                                            PostProcessingLeftLevelBar_ValueChange,
			                                            PostProcessingRightLevelBar_ValueChange);
			m_AmpPS21_SI.RegisterForDigitalInputVolumeChangeNotification(Amp_DigitalInputVolumeChanged);
			m_AmpPS21_SI.RegisterForAnalogInputVolumeChangeNotification(Amp_AnalogInputVolumeChanged);
			m_AmpPS21_SI.RegisterForDigitalInputMuteChangeNotification(Amp_DigitalInputMuteChanged);
			m_AmpPS21_SI.RegisterForAnalogInputMuteChangeNotification(Amp_AnalogInputMuteChanged);
			m_AmpPS21_SI.RegisterForOutputMuteChangeNotification(Amp_OutputMuteChanged);
			m_AmpPS21_SI.RegisterForCompressorThresholdChangeNotification(Amp_CompressorThresholdChanged);
			m_AmpPS21_SI.RegisterForCompressorRatioChangeNotification(Amp_CompressorRatioChanged);
			m_AmpPS21_SI.RegisterForCompressorAttackRateChangeNotification(Amp_CompressorAttackRateChanged);
			m_AmpPS21_SI.RegisterForCompressorReleaseRateChangeNotification(Amp_CompressorReleaseRateChanged);
			m_AmpPS21_SI.RegisterForCompressorMakeUpVolumeChangeNotification(Amp_CompressorMakeUpVolumeChanged);
			m_AmpPS21_SI.RegisterForStereoEffectChangeNotification(Amp_StereoEffectChanged);
			m_AmpPS21_SI.RegisterForLowShelfEQChangeNotification(Amp_LowEQChanged);
			m_AmpPS21_SI.RegisterForLowShelfEQFrequencyChangeNotification(Amp_LowEQFrequencyChanged);
			m_AmpPS21_SI.RegisterForMid1EQChangeNotification(Amp_Mid1EQChanged);
			m_AmpPS21_SI.RegisterForMid1EQFrequencyChangeNotification(Amp_Mid1EQFrequencyChanged);
			m_AmpPS21_SI.RegisterForMid1EQQChangeNotification(Amp_Mid1EQQChanged);
			m_AmpPS21_SI.RegisterForMid2EQChangeNotification(Amp_Mid2EQChanged);
			m_AmpPS21_SI.RegisterForMid2EQFrequencyChangeNotification(Amp_Mid2EQFrequencyChanged);
			m_AmpPS21_SI.RegisterForMid2EQQChangeNotification(Amp_Mid2EQQChanged);
			m_AmpPS21_SI.RegisterForMid3EQChangeNotification(Amp_Mid3EQChanged);
			m_AmpPS21_SI.RegisterForMid3EQFrequencyChangeNotification(Amp_Mid3EQFrequencyChanged);
			m_AmpPS21_SI.RegisterForMid3EQQChangeNotification(Amp_Mid3EQQChanged);
			m_AmpPS21_SI.RegisterForHighShelfEQChangeNotification(Amp_HighEQChanged);
			m_AmpPS21_SI.RegisterForHighShelfEQFrequencyChangeNotification(Amp_HighEQFrequencyChanged);
			m_AmpPS21_SI.RegisterForLeftRightCrossoverFilterChangeNotification(Amp_LeftRightCrossoverFilterChanged);
			m_AmpPS21_SI.RegisterForLeftRightCrossoverFrequencyChangeNotification(Amp_LeftRightCrossoverFrequencyChanged);
			m_AmpPS21_SI.RegisterForSubCrossoverFilterChangeNotification(Amp_SubCrossoverFilterChanged);
			m_AmpPS21_SI.RegisterForSubCrossoverFrequencyChangeNotification(Amp_SubCrossoverFrequencyChanged);
			m_AmpPS21_SI.RegisterForHighPassFilterEnableChangeNotification(Amp_Crossover40HzHighPassChanged);
			m_AmpPS21_SI.RegisterForLeftRightSpeakerOffsetChangeNotification(Amp_LeftRightSpeakerOffsetChanged);
			m_AmpPS21_SI.RegisterForSubSpeakerOffsetChangeNotification(Amp_SubwooferSpeakerOffsetChanged);
			m_AmpPS21_SI.RegisterForPowerSaveDelayChangeNotification(Amp_PowerSaveDelayChanged);
			m_AmpPS21_SI.RegisterForPowerSaveThresholdChangeNotification(Amp_PowerSaveThresholdChanged);
			m_AmpPS21_SI.RegisterForSerialConfigurationBaudRateChangeNotification(Amp_SerialBaudRateChanged);
			m_AmpPS21_SI.RegisterForSerialConfigurationChangeNotification(Amp_SerialParametersChanged);

			// The VU rate is set last, after the VU meter callback is in place.
			m_AmpPS21_SI.SetVURate(10);
		}

		/// <summary>
		/// Clears m_AmpConnectedSerial first so that SetComSerial draws the panel as disconnected.
		/// It disconnects the protocol object before closing the port it wraps, and nulls both
		/// fields so the next attach builds fresh ones.
		/// </summary>
		private void AmpRemoved_Serial()
		{
			Console.WriteLine("Amplifier (Serial Interface) Removed!");

			m_AmpConnectedSerial = false;
			m_AmpPS21_SI.Disconnect();
			m_AmpPS21_SI = null;
			m_AmpInterfaceSerial.Close();
			m_AmpInterfaceSerial = null;

			SetComSerial();

			FactoryPresetsToolStripMenuItem.Enabled = false;
			UserPresetsToolStripMenuItem.Enabled = false;
			FirmwareUpdateToolStripMenuItem.Enabled = false;

			ClearVUMeters();
			// With no link, the about box shows "N/A" for every firmware version.
			m_AboutBoxDialog.SetVersion("N/A", "N/A", "N/A", "N/A");

			// Also refreshes the network panel, so both panels are redrawn after the serial link
			// goes.
			SetComNetwork();
		}

		/// <summary>
		/// Sets the network panel from three states, tested in this order. If the HID or
		/// firmware-update interface is attached, everything is disabled. If the network link is
		/// up, the button reads Disconnect. Otherwise the controls are editable. In the connected
		/// branch the button's Enabled value is not touched, so it keeps whatever it had.
		/// </summary>
		private void SetComNetwork()
		{
			if (((m_AmpInterfaceHID != null) && m_AmpInterfaceHID.Attached) ||
				((m_AmpFirmwareUpdateInterface != null) && m_AmpFirmwareUpdateInterface.Attached))
			{
				NetworkIpAddressInput.Enabled = false;
				NetworkConnectButton.Enabled = false;
				NetworkConnectButton.Text = "Connect";
				ComNetworkLight.ForeColor = Color.White;
			}
			else if (m_AmpConnectedNetwork)
			{
				NetworkIpAddressInput.Enabled = false;
				NetworkConnectButton.Text = "Disconnect";
				ComNetworkLight.ForeColor = Color.Lime;
			}
			else
			{
				NetworkIpAddressInput.Enabled = true;
				String host = NetworkIpAddressInput.Value;
				// This only checks for null or empty text; the text is not parsed as an address
				// here, unlike in the Leave handler below.
				if ((host == null) || (host == String.Empty))
				{
					NetworkConnectButton.Enabled = false;
				}
				else
				{
					NetworkConnectButton.Enabled = true;
				}
				NetworkConnectButton.Text = "Connect";
				ComNetworkLight.ForeColor = Color.White;
			}
		}

		/// <summary>
		/// When focus leaves the address box, Connect is enabled only if the text parses as an
		/// IPAddress and neither the HID nor the firmware-update interface is attached. A host name
		/// that is not an IP literal therefore disables the button.
		/// </summary>
		private void NetworkIpAddressInput_Leave(object sender, EventArgs e)
		{
			IPAddress temp;
			if (IPAddress.TryParse(NetworkIpAddressInput.Value, out temp) &&
				!(((m_AmpInterfaceHID != null) && m_AmpInterfaceHID.Attached) ||
				  ((m_AmpFirmwareUpdateInterface != null) && m_AmpFirmwareUpdateInterface.Attached)))
			{
				NetworkConnectButton.Enabled = true;
			}
			else
			{
				NetworkConnectButton.Enabled = false;
			}
		}

		/// <summary>
		/// Toggles the network link: it connects when m_AmpConnectedNetwork is false and
		/// disconnects otherwise.
		/// </summary>
		private void NetworkConnectButton_Click(object sender, EventArgs e)
		{
			if (!m_AmpConnectedNetwork)
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;

					m_AmpInterfaceNetwork = new Network();
					// The port comes from the network config form as text. Non-numeric text makes
					// Convert.ToInt32 throw, which the catch below reports in the message box.
					int PortNum = Convert.ToInt32(m_NetworkConfigForm.Port);
					
					// Open runs before AmpAttached_Network, so the protocol wrapper is only built
					// around a link that opened.
					m_AmpInterfaceNetwork.Open(NetworkIpAddressInput.Value, PortNum);
					AmpAttached_Network();

					Cursor.Current = Cursors.Default;
				}
				catch (Exception ex)
				{
					Cursor.Current = Cursors.Default;
					// let go of the link and of what the attach had set up
					if (m_AmpConnectedNetwork)
					{
						// m_AmpConnectedNetwork is set only after PS21_NI is created in
						// AmpAttached_Network, so a failure in Open or in creating the wrapper
						// skips this removal.
						AmpRemoved_Network();
					}
					System.Windows.Forms.MessageBox.Show(String.Format("Error connecting to amp: {0}:{1}\n\n{2}: {3}",
																		NetworkIpAddressInput.Value,
																		m_NetworkConfigForm.Port,
																		ex.GetType().ToString(),
																		ex.Message),
													"Network Interface Error",
													System.Windows.Forms.MessageBoxButtons.OK,
													System.Windows.Forms.MessageBoxIcon.Error,
													System.Windows.Forms.MessageBoxDefaultButton.Button1);
				}
			}
			else
			{
				// Already connected, so the button works as Disconnect.
				AmpRemoved_Network();
			}
		}

		/// <summary>
		/// Network counterpart of AmpAttached_Serial, with the same order of steps: wrap the link,
		/// set the flag, refresh the panel, read the versions, fill the GUI, then register
		/// callbacks and set the VU rate.
		/// </summary>
		private void AmpAttached_Network()
		{
			Console.WriteLine("Amplifier (Network Interface) Attached!");

			m_AmpPS21_NI = new PS21_NI(m_AmpInterfaceNetwork);
			m_AmpConnectedNetwork = true;

			AmpParameters Params = GetAmpSettings();

			SetComNetwork();

			FactoryPresetsToolStripMenuItem.Enabled = true;
			UserPresetsToolStripMenuItem.Enabled = true;
			FirmwareUpdateToolStripMenuItem.Enabled = false;

			byte Major = 0;
			byte Minor = 0;
			m_AmpPS21_NI.GetAppFirmwareVersion(ref Major, ref Minor);
			String AppVersion = String.Format("{0}.{1:D2}", Major, Minor);

			m_AmpPS21_NI.GetDsp1FirmwareVersion(ref Major, ref Minor);
			String Dsp1Version = String.Format("{0}.{1:D2}", Major, Minor);

			m_AmpPS21_NI.GetDsp2FirmwareVersion(ref Major, ref Minor);
			String Dsp2Version = String.Format("{0}.{1:D2}", Major, Minor);

			m_AmpPS21_NI.GetBootloaderFirmwareVersion(ref Major, ref Minor);
			String BootloaderVersion = String.Format("{0}.{1:D2}", Major, Minor);

			m_AboutBoxDialog.SetVersion(AppVersion, Dsp1Version, Dsp2Version, BootloaderVersion);

			// The serial port name from the local combo box is copied in here too, even though
			// this link is the network one.
			Params.SerialPortParams.PortName = (String)SerialPortComboBox.SelectedItem;

			AmpSettingControl(true);
			InitGUI(Params);
			AmpSettingControl(false);

			m_AmpPS21_NI.RegisterForVolumeChangeNotification(Amp_OutputVolumeChanged);
			m_AmpPS21_NI.RegisterForVUMeterNotification(PostEQLevelBar_ValueChange,
														CompressorGainReductionLevelBar_ValueChange,
														PostProcessingLeftLevelBar_ValueChange,
														PostProcessingRightLevelBar_ValueChange);
			m_AmpPS21_NI.RegisterForDigitalInputVolumeChangeNotification(Amp_DigitalInputVolumeChanged);
			m_AmpPS21_NI.RegisterForAnalogInputVolumeChangeNotification(Amp_AnalogInputVolumeChanged);
			m_AmpPS21_NI.RegisterForDigitalInputMuteChangeNotification(Amp_DigitalInputMuteChanged);
			m_AmpPS21_NI.RegisterForAnalogInputMuteChangeNotification(Amp_AnalogInputMuteChanged);
			m_AmpPS21_NI.RegisterForOutputMuteChangeNotification(Amp_OutputMuteChanged);
			m_AmpPS21_NI.RegisterForCompressorThresholdChangeNotification(Amp_CompressorThresholdChanged);
			m_AmpPS21_NI.RegisterForCompressorRatioChangeNotification(Amp_CompressorRatioChanged);
			m_AmpPS21_NI.RegisterForCompressorAttackRateChangeNotification(Amp_CompressorAttackRateChanged);
			m_AmpPS21_NI.RegisterForCompressorReleaseRateChangeNotification(Amp_CompressorReleaseRateChanged);
			m_AmpPS21_NI.RegisterForCompressorMakeUpVolumeChangeNotification(Amp_CompressorMakeUpVolumeChanged);
			m_AmpPS21_NI.RegisterForStereoEffectChangeNotification(Amp_StereoEffectChanged);
			m_AmpPS21_NI.RegisterForLowShelfEQChangeNotification(Amp_LowEQChanged);
			m_AmpPS21_NI.RegisterForLowShelfEQFrequencyChangeNotification(Amp_LowEQFrequencyChanged);
			m_AmpPS21_NI.RegisterForMid1EQChangeNotification(Amp_Mid1EQChanged);
			m_AmpPS21_NI.RegisterForMid1EQFrequencyChangeNotification(Amp_Mid1EQFrequencyChanged);
			m_AmpPS21_NI.RegisterForMid1EQQChangeNotification(Amp_Mid1EQQChanged);
			m_AmpPS21_NI.RegisterForMid2EQChangeNotification(Amp_Mid2EQChanged);
			m_AmpPS21_NI.RegisterForMid2EQFrequencyChangeNotification(Amp_Mid2EQFrequencyChanged);
			m_AmpPS21_NI.RegisterForMid2EQQChangeNotification(Amp_Mid2EQQChanged);
			m_AmpPS21_NI.RegisterForMid3EQChangeNotification(Amp_Mid3EQChanged);
			m_AmpPS21_NI.RegisterForMid3EQFrequencyChangeNotification(Amp_Mid3EQFrequencyChanged);
			m_AmpPS21_NI.RegisterForMid3EQQChangeNotification(Amp_Mid3EQQChanged);
			m_AmpPS21_NI.RegisterForHighShelfEQChangeNotification(Amp_HighEQChanged);
			m_AmpPS21_NI.RegisterForHighShelfEQFrequencyChangeNotification(Amp_HighEQFrequencyChanged);
			m_AmpPS21_NI.RegisterForLeftRightCrossoverFilterChangeNotification(Amp_LeftRightCrossoverFilterChanged);
			m_AmpPS21_NI.RegisterForLeftRightCrossoverFrequencyChangeNotification(Amp_LeftRightCrossoverFrequencyChanged);
			m_AmpPS21_NI.RegisterForSubCrossoverFilterChangeNotification(Amp_SubCrossoverFilterChanged);
			m_AmpPS21_NI.RegisterForSubCrossoverFrequencyChangeNotification(Amp_SubCrossoverFrequencyChanged);
			m_AmpPS21_NI.RegisterForHighPassFilterEnableChangeNotification(Amp_Crossover40HzHighPassChanged);
			m_AmpPS21_NI.RegisterForLeftRightSpeakerOffsetChangeNotification(Amp_LeftRightSpeakerOffsetChanged);
			m_AmpPS21_NI.RegisterForSubSpeakerOffsetChangeNotification(Amp_SubwooferSpeakerOffsetChanged);
			m_AmpPS21_NI.RegisterForPowerSaveDelayChangeNotification(Amp_PowerSaveDelayChanged);
			m_AmpPS21_NI.RegisterForPowerSaveThresholdChangeNotification(Amp_PowerSaveThresholdChanged);
			m_AmpPS21_NI.RegisterForSerialConfigurationBaudRateChangeNotification(Amp_SerialBaudRateChanged);
			m_AmpPS21_NI.RegisterForSerialConfigurationChangeNotification(Amp_SerialParametersChanged);

			m_AmpPS21_NI.SetVURate(10);
		}

		/// <summary>
		/// Mirrors AmpRemoved_Serial. The flag is cleared before SetComNetwork, and the wrapper is
		/// disconnected before the Network object is closed.
		/// </summary>
		private void AmpRemoved_Network()
		{
			Console.WriteLine("Amplifier (Network Interface) Removed!");

			m_AmpConnectedNetwork = false;
			m_AmpPS21_NI.Disconnect();
			m_AmpPS21_NI = null;
			m_AmpInterfaceNetwork.Close();
			m_AmpInterfaceNetwork = null;

			SetComNetwork();

			FactoryPresetsToolStripMenuItem.Enabled = false;
			UserPresetsToolStripMenuItem.Enabled = false;
			FirmwareUpdateToolStripMenuItem.Enabled = false;

			ClearVUMeters();
			m_AboutBoxDialog.SetVersion("N/A", "N/A", "N/A", "N/A");

			// Also refreshes the serial panel, so both panels are redrawn after the network link
			// goes.
			SetComSerial();
		}

		/// <summary>
		/// Fills the GUI with a default-constructed AmpParameters.
		/// </summary>
		private void NewPresetsMenuItem_Click(object sender, EventArgs e)
		{
			AmpParameters Params = new AmpParameters();
			InitGUI(Params);
		}

		private void OpenPresetsMenuItem_Click(object sender, EventArgs e)
		{
			DialogResult OpenResult = PresetsOpenFileDialog.ShowDialog();
			if (OpenResult == DialogResult.OK)
			{
				Cursor.Current = Cursors.WaitCursor;

				// The filename is stored before reading. A file that fails to load stays the
				// current presets file, and a later Save writes to it.
				m_PresetsFilename = PresetsOpenFileDialog.FileName;
				AmpParameters Params = new AmpParameters();

				try
				{
					// Deserialize is called on a fresh instance and its return value replaces
					// Params. InitGUI runs only if no exception was thrown.
					Params = Params.Deserialize(m_PresetsFilename);

					InitGUI(Params);
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(this, String.Format("Error reading presets file: {0}\n\n{1}: {2}",
							m_PresetsFilename,
							ex.GetType().ToString(),
							ex.Message));
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
		}

		private void SavePresetsMenuItem_Click(object sender, EventArgs e)
		{
			// Save reuses the remembered filename. With an empty name it falls through to Save As,
			// which asks for one.
			if (m_PresetsFilename != String.Empty)
			{
				Cursor.Current = Cursors.WaitCursor;
				AmpParameters Params = GetGUISettings();

				try
				{
					Params.Serialize(m_PresetsFilename);
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(this, String.Format("Error saving presets file: {0}\n\n{1}: {2}",
							m_PresetsFilename,
							ex.GetType().ToString(),
							ex.Message));
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
			else
			{
				SaveAsPresetsMenuItem_Click(sender, e);
			}
		}

		private void SaveAsPresetsMenuItem_Click(object sender, EventArgs e)
		{
			DialogResult SaveResult = PresetsSaveFileDialog.ShowDialog();
			if (SaveResult == DialogResult.OK)
			{
				Cursor.Current = Cursors.WaitCursor;

				// The chosen name is remembered before writing, so later Save commands reuse it
				// without asking.
				m_PresetsFilename = PresetsSaveFileDialog.FileName;
				AmpParameters Params = GetGUISettings();

				try
				{
					Params.Serialize(m_PresetsFilename);
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(this, String.Format("Error saving presets file: {0}\n\n{1}: {2}",
							m_PresetsFilename,
							ex.GetType().ToString(),
							ex.Message));
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Sends the factory preset picked in the dialog over the first link found: HID, then
		/// serial, then network. If no link is connected, nothing is sent.
		/// </summary>
		private void FactoryPresetsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FactoryPresets FactoryPresetsDialog = new FactoryPresets();
			DialogResult FactoryPresetsResult = FactoryPresetsDialog.ShowDialog();

			if (FactoryPresetsResult == DialogResult.OK)
			{
				Byte PresetNumber = FactoryPresetsDialog.Preset;

				if (m_AmpInterfaceHID.Attached)
				{
					m_AmpPS21.FactoryPreset(PresetNumber);
				}
				else if (m_AmpConnectedSerial)
				{
					m_AmpPS21_SI.FactoryPreset(PresetNumber);
				}
				else if (m_AmpConnectedNetwork)
				{
					m_AmpPS21_NI.FactoryPreset(PresetNumber);
				}
			}
		}

		private void UserPresetsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			UserPresets UserPresetsDialog = new UserPresets();
			DialogResult UserPresetsResult = UserPresetsDialog.ShowDialog();

			// After OK, LoadButtonPressed picks between loading the selected user preset and
			// saving the amp's current state into it. Both branches use the same HID, serial,
			// network priority.
			if ((UserPresetsResult == DialogResult.OK) && (UserPresetsDialog.LoadButtonPressed == true))
			{
				Byte PresetNumber = UserPresetsDialog.Preset;

				if (m_AmpInterfaceHID.Attached)
				{
					m_AmpPS21.UserPreset(PresetNumber);
				}
				else if (m_AmpConnectedSerial)
				{
					m_AmpPS21_SI.UserPreset(PresetNumber);
				}
				else if (m_AmpConnectedNetwork)
				{
					m_AmpPS21_NI.UserPreset(PresetNumber);
				}
			}
			else if ((UserPresetsResult == DialogResult.OK) && (UserPresetsDialog.LoadButtonPressed == false))
			{
				Byte PresetNumber = UserPresetsDialog.Preset;

				if (m_AmpInterfaceHID.Attached)
				{
					m_AmpPS21.SaveUserPreset(PresetNumber);
				}
				else if (m_AmpConnectedSerial)
				{
					m_AmpPS21_SI.SaveUserPreset(PresetNumber);
				}
				else if (m_AmpConnectedNetwork)
				{
					m_AmpPS21_NI.SaveUserPreset(PresetNumber);
				}
			}
		}

		private void ExitPresetsMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// With HID attached, this sets m_RequestFirmwareUpdate and asks the amp to boot into its
		/// updater. Otherwise it runs the update dialog on m_AmpPS21_FirmwareUpdate and reboots
		/// afterwards, whatever the dialog returned.
		/// </summary>
		private void FirmwareUpdateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_AmpInterfaceHID.Attached)
			{
				m_RequestFirmwareUpdate = true;
				m_AmpPS21.BootToDeviceUpdater();
			}
			else
			{
				System.Windows.Forms.Form FirmwareUpdateDlg = new FirmwareUpdate(m_AmpPS21_FirmwareUpdate);
				FirmwareUpdateDlg.ShowDialog();
				m_AmpPS21_FirmwareUpdate.Reboot();
			}
		}

		private void Amp_SerialParametersChanged(SerialPortParameters Params)
		{
			// Replaces the config form's serial settings with the whole set reported by the amp.
			m_SerialPortConfigForm.Parameters = Params;
		}

		private void Amp_SerialBaudRateChanged(int Rate)
		{
			// Read-modify-write: the form's current parameters are read, only the baud rate is
			// changed, and the set is written back so the other fields keep their values.
			SerialPortParameters Params = m_SerialPortConfigForm.Parameters;
			Params.BaudRate = Rate;
			m_SerialPortConfigForm.Parameters = Params;
		}

		private void Amp_SerialParametersChanged(Parity eParity, int DataBits, StopBits eStopBits, Handshake eHandshake)
		{
			// Same read-modify-write for parity, data bits and stop bits. The handshake value in
			// the form is left as it was.
			SerialPortParameters Params = m_SerialPortConfigForm.Parameters;
			Params.eParity = eParity;
			Params.DataBits = DataBits;
			Params.eStopBits = eStopBits;
			m_SerialPortConfigForm.Parameters = Params;
		}

		/// <summary>
		/// Takes a snapshot of the settings before the dialog opens, from the amp if any link is up
		/// and from the GUI otherwise. On Cancel, the form's serial parameters are reset from that
		/// snapshot, undoing any edits made in the dialog.
		/// </summary>
		private void SerialToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AmpParameters Params;

			if (m_AmpInterfaceHID.Attached ||
				m_AmpConnectedSerial ||
				m_AmpConnectedNetwork)
			{
				Params = GetAmpSettings();
			}
			else
			{
				Params = GetGUISettings();
			}

			DialogResult ConfigResult = m_SerialPortConfigForm.ShowDialog();
			if (ConfigResult == DialogResult.Cancel)
			{
				m_SerialPortConfigForm.Parameters = Params.SerialPortParams;
			}
			else if ((ConfigResult == DialogResult.OK) && m_AmpInterfaceHID.Attached)
			{
				// After OK, the new settings are sent over HID or serial, in that order of
				// preference. With only a network link, nothing is sent.
				m_AmpPS21.SetSerialConfiguration(m_SerialPortConfigForm.Parameters);
			}
			else if ((ConfigResult == DialogResult.OK) && m_AmpConnectedSerial)
			{
				m_AmpPS21_SI.SetSerialConfiguration(m_SerialPortConfigForm.Parameters);

				// For a serial link, the amp is told the new settings and the user is offered a
				// reboot, because the message states changes apply only after a reboot.
				DialogResult RebootResult = System.Windows.Forms.MessageBox.Show("Changes don't take effect until the amp is rebooted.\n\nReboot now?",
																					"Serial Port Setting",
																					MessageBoxButtons.YesNo,
																					MessageBoxIcon.Question,
																					MessageBoxDefaultButton.Button1);

				if (RebootResult == DialogResult.Yes)
				{
					// Reboots the amp, then clicks the serial connect button twice with a
					// one-second pause before each click. This handler runs on the UI thread, so
					// Thread.Sleep freezes the form for about two seconds, and Invoke runs each
					// click synchronously.
					Cursor.Current = Cursors.WaitCursor;
					m_AmpPS21_SI.Reboot();
					Thread.Sleep(1000);
					this.SerialPortConnectButton.Invoke(new MethodInvoker(SerialPortConnectButton.PerformClick));
					Thread.Sleep(1000);
					this.SerialPortConnectButton.Invoke(new MethodInvoker(SerialPortConnectButton.PerformClick));
					Cursor.Current = Cursors.Default;
				}
			}
		}

		private void Amp_NetworkParametersChanged(NetworkParameters Params)
		{
			// Copies the amp's network settings into the config form; the numeric port is stored
			// there as text.
			m_NetworkConfigForm.IpAddress = Params.IpAddress;
			m_NetworkConfigForm.SubnetMask = Params.SubnetMask;
			m_NetworkConfigForm.GatewayAddress = Params.GatewayAddress;
			m_NetworkConfigForm.Port = Params.Port.ToString();
		}

		/// <summary>
		/// Only a HID link supplies the amp's currently assigned IP configuration. Without HID, the
		/// assigned fields are cleared and the settings snapshot comes from the GUI.
		/// </summary>
		private void NetworkToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AmpParameters Params;
			String IpAddress = String.Empty;
			String SubnetMask = String.Empty;
			String GatewayAddress = String.Empty;

			if (m_AmpInterfaceHID.Attached)
			{
				Params = GetAmpSettings();

				m_AmpPS21.GetIpConfig(ref IpAddress, ref SubnetMask, ref GatewayAddress);

				m_NetworkConfigForm.AssignedIpAddress = IpAddress;
				m_NetworkConfigForm.AssignedSubnetMask = SubnetMask;
				m_NetworkConfigForm.AssignedGatewayAddress = GatewayAddress;
			}
			else
			{
				Params = GetGUISettings();

				m_NetworkConfigForm.AssignedIpAddress = String.Empty;
				m_NetworkConfigForm.AssignedSubnetMask = String.Empty;
				m_NetworkConfigForm.AssignedGatewayAddress = String.Empty;
			}

			DialogResult ConfigResult = m_NetworkConfigForm.ShowDialog();
			// New network settings are sent only when the dialog returns OK and HID is attached,
			// so edits made without HID are not sent to the amp.
			if ((ConfigResult == DialogResult.OK) && m_AmpInterfaceHID.Attached)
			{
				Params.TelnetParams.IpAddress = m_NetworkConfigForm.IpAddress;
				Params.TelnetParams.SubnetMask = m_NetworkConfigForm.SubnetMask;
				Params.TelnetParams.GatewayAddress = m_NetworkConfigForm.GatewayAddress;
				// Convert.ToUInt16 accepts only 0 to 65535; text outside that range or non-numeric
				// text throws here.
				Params.TelnetParams.Port = Convert.ToUInt16(m_NetworkConfigForm.Port);
				m_AmpPS21.SetNetworkConfiguration(Params.TelnetParams);
			}
		}

		private void AboutHelpMenuItem_Click(object sender, EventArgs e)
		{
			m_AboutBoxDialog.ShowDialog();
		}
	}
}
