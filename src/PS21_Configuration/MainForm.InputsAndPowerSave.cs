/*
 * Moves the amplifier's settings between the form's controls and the connected amp. InitGUI copies
 * an AmpParameters into the controls, GetGUISettings reads the controls back into a new one, and
 * GetAmpSettings fills one by querying whichever link is up: HID first, then serial, then network.
 * The Amp_* methods take values reported by the amp, marshal onto the UI thread if needed, and
 * raise a per-control m_AmpChanged flag before touching a control. That flag makes the control's
 * change handler skip sending the value back. User edits reach the amp through those same
 * handlers, which call the first attached interface. The power-save radios and delay box share one
 * flag, so the order of steps there matters.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.IO.Ports;
using System.Net.Sockets;
namespace PS21_Configuration
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Values go into the controls through decimal casts. A NumericUpDown throws
		/// ArgumentOutOfRangeException when given a value outside its Minimum..Maximum. Mute state
		/// is kept as the button's BackColor, with red meaning muted, and GetGUISettings reads it
		/// back the same way.
		/// </summary>
		private void InitGUI(AmpParameters Params)
		{
			InputVolumeOffsetDigitalNumericUpDown.Value = (decimal)Params.DigitalInputVolume;
			InputVolumeOffsetAnalogNumericUpDown.Value = (decimal)Params.AnalogInputVolume;

			InputVolumeAnalogMuteButton.BackColor = Params.AnalogInputMute ? Color.Red : Control.DefaultBackColor;
			InputVolumeDigitalMuteButton.BackColor = Params.DigitalInputMute ? Color.Red : Control.DefaultBackColor;

			// as Amp_PowerSaveDelayChanged does: Off before a delay of 0 (it lowers the minimum to 0), On after
			// the delay, and neither handler may replace the delay by its own
			bool AmpChangedPowerSaveDelay = m_AmpChangedPowerSaveDelay;
			m_AmpChangedPowerSaveDelay = true;
			if (Params.PowerSaveDelay == 0)
				PowerSaveOffRadioButton.Checked = true;
			// Restores the flag as it was on entry. If the Off button was already checked, the
			// step above raised no CheckedChanged, and a true would otherwise be left behind.
			m_AmpChangedPowerSaveDelay = AmpChangedPowerSaveDelay;
			// The delay is written after the Off step, so a 0 lands while the minimum has already
			// been lowered.
			PowerSaveDelayNumericUpDown.Value = Params.PowerSaveDelay;
			PowerSaveThresholdNumericUpDown.Value = (decimal)Params.PowerSaveThreshold;
			m_AmpChangedPowerSaveDelay = true;
			// Tests the control's value rather than Params. Setting Checked on a button that is
			// already checked raises no CheckedChanged, so the flag can still be true afterwards;
			// the reset below clears it in every case.
			if (PowerSaveDelayNumericUpDown.Value == 0)
				PowerSaveOffRadioButton.Checked = true;
			else
				PowerSaveOnRadioButton.Checked = true;
			m_AmpChangedPowerSaveDelay = false;

			SpeakerOffsetsLeftRightNumericUpDown.Value = (decimal)Params.LeftRightSpeakerOffset;
			SpeakerOffsetsSubNumericUpDown.Value = (decimal)Params.SubSpeakerOffset;

			// The crossover type travels as a byte and is cast to PS21.CrossoverType here.
			// GetGUISettings and GetAmpSettings cast it back to byte.
			PS21.CrossoverType ctype = (PS21.CrossoverType)Params.LeftRightCrossover.Type;
			CrossoverLeftRightFreqNumericUpDown.Value = Params.LeftRightCrossover.Freq;
			SetCrossoverFilterType(ctype, CrossoverLeftRightHighPassFilterComboBox);

			ctype = (PS21.CrossoverType)Params.SubCrossover.Type;
			CrossoverSubLowPassFreqNumericUpDown.Value = Params.SubCrossover.Freq;
			SetCrossoverFilterType(ctype, CrossoverSubLowPassFilterComboBox);

			if(Params.OutputHighpassFilterEnable)
				Crossover40HzHighPassOnRadioButton.Checked = true;
			else
				Crossover40HzHighPassOffRadioButton.Checked = true;

			LowEQQNumericUpDown.Value = (decimal)Params.LowBandOutputEQ.Q;
			SetEQLevel(LowEQTrackBar, Params.LowBandOutputEQ.Gain);
			SetEQFrequency(Params.LowBandOutputEQ.Freq, LowEQComboBox);

			Mid1EQQNumericUpDown.Value = (decimal)Params.Mid1BandOutputEQ.Q;
			SetEQLevel(Mid1EQTrackBar, Params.Mid1BandOutputEQ.Gain);
			SetEQFrequency(Params.Mid1BandOutputEQ.Freq, Mid1EQComboBox);

			Mid2EQQNumericUpDown.Value = (decimal)Params.Mid2BandOutputEQ.Q;
			SetEQLevel(Mid2EQTrackBar, Params.Mid2BandOutputEQ.Gain);
			SetEQFrequency(Params.Mid2BandOutputEQ.Freq, Mid2EQComboBox);

			Mid3EQQNumericUpDown.Value = (decimal)Params.Mid3BandOutputEQ.Q;
			SetEQLevel(Mid3EQTrackBar, Params.Mid3BandOutputEQ.Gain);
			SetEQFrequency(Params.Mid3BandOutputEQ.Freq, Mid3EQComboBox);

			HighEQQNumericUpDown.Value = (decimal)Params.HighBandOutputEQ.Q;
			SetEQLevel(HighEQTrackBar, Params.HighBandOutputEQ.Gain);
			SetEQFrequency(Params.HighBandOutputEQ.Freq, HighEQComboBox);

			// StereoEffect is signed while the track bar value is not, so it is shifted by 100:
			// -20 becomes 80 and 0 becomes 100. GetGUISettings subtracts the 100 again.
			StereoEffectTrackBar.Value = Params.StereoEffect + 100;

			// Output volume is set through the same method the amp's reports use, not by assigning
			// the track bar directly. GetGUISettings reverses it as (Value - 128) / 2.
			Amp_OutputVolumeChanged(Params.OutputVolume);
			OutputMuteButton.BackColor = Params.OutputMute ? Color.Red : Control.DefaultBackColor;

			CompressorThresholdNumericUpDown.Value = (decimal)Params.Compressor.Threshold;
			CompressorRatioNumericUpDown.Value = (decimal)Params.Compressor.Ratio;
			CompressorAttackNumericUpDown.Value = Params.Compressor.AttackRate;
			CompressorReleaseNumericUpDown.Value = Params.Compressor.ReleaseRate;
			SetCompressorMakeupGainLevel(Params.Compressor.MakeUpVolume);
		
			m_SerialPortConfigForm.Parameters = Params.SerialPortParams;
			GetSerialPorts();
			// FindStringExact returns -1 when the stored port name is not among the ports just
			// listed. In that case the selection stays as GetSerialPorts left it.
			int index = SerialPortComboBox.FindStringExact(Params.SerialPortParams.PortName);
			if (index >= 0)
				SerialPortComboBox.SelectedIndex = index;

			m_NetworkConfigForm.IpAddress = Params.TelnetParams.IpAddress;
			m_NetworkConfigForm.SubnetMask = Params.TelnetParams.SubnetMask;
			m_NetworkConfigForm.GatewayAddress = Params.TelnetParams.GatewayAddress;
			// The port is kept as text in the network form and is parsed back with
			// Convert.ToUInt16 in GetGUISettings.
			m_NetworkConfigForm.Port = Params.TelnetParams.Port.ToString();
		}

		/// <summary>
		/// Builds a fresh AmpParameters from the controls alone, without talking to the amp,
		/// reversing InitGUI field by field.
		/// </summary>
		private AmpParameters GetGUISettings()
		{
			AmpParameters Params = new AmpParameters();

			Params.DigitalInputVolume = (double)InputVolumeOffsetDigitalNumericUpDown.Value;
			Params.AnalogInputVolume = (double)InputVolumeOffsetAnalogNumericUpDown.Value;
			// A mute reads as on only when BackColor equals Color.Red exactly; any other colour
			// counts as unmuted.
			Params.AnalogInputMute = InputVolumeAnalogMuteButton.BackColor == Color.Red ? true : false;
			Params.DigitalInputMute = InputVolumeDigitalMuteButton.BackColor == Color.Red ? true : false;
			// Decimal-to-integer casts drop the fraction, so 12.7 becomes 12. They throw
			// OverflowException when the value falls outside the target type's range.
			Params.PowerSaveDelay = (byte)PowerSaveDelayNumericUpDown.Value;
			Params.PowerSaveThreshold = (double)PowerSaveThresholdNumericUpDown.Value;
			Params.LeftRightSpeakerOffset = (double)SpeakerOffsetsLeftRightNumericUpDown.Value;
			Params.SubSpeakerOffset = (double)SpeakerOffsetsSubNumericUpDown.Value;
			Params.LeftRightCrossover.Freq = (ushort)CrossoverLeftRightFreqNumericUpDown.Value;
			Params.LeftRightCrossover.Type = (byte)GetCrossoverFilterType(CrossoverLeftRightHighPassFilterComboBox);
			Params.SubCrossover.Freq = (ushort)CrossoverSubLowPassFreqNumericUpDown.Value;
			Params.SubCrossover.Type = (byte)GetCrossoverFilterType(CrossoverSubLowPassFilterComboBox);
			Params.OutputHighpassFilterEnable = Crossover40HzHighPassOnRadioButton.Checked;
			Params.LowBandOutputEQ.Q = (double)LowEQQNumericUpDown.Value;
			Params.LowBandOutputEQ.Gain = GetEQLevel(LowEQTrackBar);
			Params.LowBandOutputEQ.Freq = GetEQFrequency(LowEQComboBox);
			Params.Mid1BandOutputEQ.Q = (double)Mid1EQQNumericUpDown.Value;
			Params.Mid1BandOutputEQ.Gain = GetEQLevel(Mid1EQTrackBar);
			Params.Mid1BandOutputEQ.Freq = GetEQFrequency(Mid1EQComboBox);
			Params.Mid2BandOutputEQ.Q = (double)Mid2EQQNumericUpDown.Value;
			Params.Mid2BandOutputEQ.Gain = GetEQLevel(Mid2EQTrackBar);
			Params.Mid2BandOutputEQ.Freq = GetEQFrequency(Mid2EQComboBox);
			Params.Mid3BandOutputEQ.Q = (double)Mid3EQQNumericUpDown.Value;
			Params.Mid3BandOutputEQ.Gain = GetEQLevel(Mid3EQTrackBar);
			Params.Mid3BandOutputEQ.Freq = GetEQFrequency(Mid3EQComboBox);
			Params.HighBandOutputEQ.Q = (double)HighEQQNumericUpDown.Value;
			Params.HighBandOutputEQ.Gain = GetEQLevel(HighEQTrackBar);
			Params.HighBandOutputEQ.Freq = GetEQFrequency(HighEQComboBox);

			// Inverse of the +100 shift in InitGUI: a track value of 80 gives -20.
			Params.StereoEffect = (sbyte)(StereoEffectTrackBar.Value - 100);
			// The track bar counts half steps centred on 128: 128 gives 0.0, 100 gives -14.0 and
			// 129 gives 0.5.
			Params.OutputVolume = (OutputVolumeTrackBar.Value - 128) / 2.0;
			Params.OutputMute = OutputMuteButton.BackColor == Color.Red ? true : false;

			Params.Compressor.Threshold = (double)CompressorThresholdNumericUpDown.Value;
			Params.Compressor.Ratio = (double)CompressorRatioNumericUpDown.Value;
			Params.Compressor.AttackRate = (ushort)CompressorAttackNumericUpDown.Value;
			Params.Compressor.ReleaseRate = (ushort)CompressorReleaseNumericUpDown.Value;
			Params.Compressor.MakeUpVolume = GetCompressorMakeupGainLevel();

			Params.SerialPortParams = m_SerialPortConfigForm.Parameters;
			Params.TelnetParams.IpAddress = m_NetworkConfigForm.IpAddress;
			Params.TelnetParams.SubnetMask = m_NetworkConfigForm.SubnetMask;
			Params.TelnetParams.GatewayAddress = m_NetworkConfigForm.GatewayAddress;
			// Throws FormatException for non-numeric text, and OverflowException for numbers below
			// 0 or above 65535.
			Params.TelnetParams.Port = Convert.ToUInt16(m_NetworkConfigForm.Port);

			return Params;
		}

		/// <summary>
		/// Reads every parameter back from the amp over the first link available, in the order HID,
		/// serial, network. The three branches make the same calls and differ only in the interface
		/// object, so an edit to one belongs in all three. With no link, the new AmpParameters is
		/// returned untouched.
		/// </summary>
		private AmpParameters GetAmpSettings()
		{
			AmpParameters Params = new AmpParameters();

			if (m_AmpInterfaceHID.Attached)
			{
				// These locals must be assigned before they can be passed by ref. Their starting
				// values are what the getter receives, and they end up in Params if the getter
				// leaves them unchanged.
				double DigitalInputVolume = 0.0;
				double AnalogInputVolume = 0.0;
				m_AmpPS21.GetInputVolumes(ref DigitalInputVolume, ref AnalogInputVolume);
				Params.DigitalInputVolume = DigitalInputVolume;
				Params.AnalogInputVolume = AnalogInputVolume;
				bool DigitalInputMute = false;
				bool AnalogInputMute = false;
				m_AmpPS21.GetInputMutes(ref DigitalInputMute, ref AnalogInputMute);
				Params.DigitalInputMute = DigitalInputMute;
				Params.AnalogInputMute = AnalogInputMute;
				Params.OutputVolume = m_AmpPS21.GetOutputVolume();
				Params.OutputMute = m_AmpPS21.GetOutputMute();
				double Threshold = 0.0;
				double Ratio = 1.0;
				ushort AttackRate = 10;
				ushort ReleaseRate = 250;
				double MakeUpVolume = 0.0;
				m_AmpPS21.GetCompressor(ref Threshold, ref Ratio, ref AttackRate, ref ReleaseRate, ref MakeUpVolume);
				Params.Compressor.Threshold = Threshold;
				Params.Compressor.Ratio = Ratio;
				Params.Compressor.AttackRate = AttackRate;
				Params.Compressor.ReleaseRate = ReleaseRate;
				Params.Compressor.MakeUpVolume = MakeUpVolume;
				Params.StereoEffect = m_AmpPS21.GetStereoEffect();
				// EQGain, EQQ and EQFreq are reused for all five bands, and EQFreq again for both
				// crossovers. Each later call therefore starts from what the previous call left in
				// them, not from these initial values.
				double EQGain = 0.0;
				double EQQ = 0.1;
				ushort EQFreq = 0;
				m_AmpPS21.GetLowShelfEQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.LowBandOutputEQ.Gain = EQGain;
				Params.LowBandOutputEQ.Q = EQQ;
				Params.LowBandOutputEQ.Freq = EQFreq;
				m_AmpPS21.GetMid1EQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.Mid1BandOutputEQ.Gain = EQGain;
				Params.Mid1BandOutputEQ.Q = EQQ;
				Params.Mid1BandOutputEQ.Freq = EQFreq;
				m_AmpPS21.GetMid2EQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.Mid2BandOutputEQ.Gain = EQGain;
				Params.Mid2BandOutputEQ.Q = EQQ;
				Params.Mid2BandOutputEQ.Freq = EQFreq;
				m_AmpPS21.GetMid3EQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.Mid3BandOutputEQ.Gain = EQGain;
				Params.Mid3BandOutputEQ.Q = EQQ;
				Params.Mid3BandOutputEQ.Freq = EQFreq;
				m_AmpPS21.GetHighShelfEQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.HighBandOutputEQ.Gain = EQGain;
				Params.HighBandOutputEQ.Q = EQQ;
				Params.HighBandOutputEQ.Freq = EQFreq;
				// One Type variable serves both crossover reads, just as EQFreq does.
				PS21.CrossoverType Type = PS21.CrossoverType.None;
				m_AmpPS21.GetLeftRightCrossover(ref Type, ref EQFreq);
				Params.LeftRightCrossover.Type = (byte)Type;
				Params.LeftRightCrossover.Freq = EQFreq;
				m_AmpPS21.GetSubCrossover(ref Type, ref EQFreq);
				Params.SubCrossover.Type = (byte)Type;
				Params.SubCrossover.Freq = EQFreq;
				double LeftRightOffset = 0.0;
				double SubOffset = 0.0;
				m_AmpPS21.GetSpeakerOffsets(ref LeftRightOffset, ref SubOffset);
				Params.LeftRightSpeakerOffset = LeftRightOffset;
				Params.SubSpeakerOffset = SubOffset;
				Params.OutputHighpassFilterEnable = m_AmpPS21.HighPassFilterEnabled();
				Params.SerialPortParams = m_AmpPS21.GetSerialConfiguration();
				Params.TelnetParams = m_AmpPS21.GetNetworkConfiguration();
				byte Delay = 0;
				// Threshold is reused here, so the power-save call starts from the compressor
				// threshold. That value was already copied into Params.Compressor, so overwriting
				// the local loses nothing.
				m_AmpPS21.GetPowerSave(ref Delay, ref Threshold);
				Params.PowerSaveDelay = Delay;
				Params.PowerSaveThreshold = Threshold;
			}
			else if (m_AmpConnectedSerial)
			{
				// Same sequence as the HID branch, against m_AmpPS21_SI, with the same reuse of
				// EQ, Type and Threshold locals.
				double DigitalInputVolume = 0.0;
				double AnalogInputVolume = 0.0;
				m_AmpPS21_SI.GetInputVolumes(ref DigitalInputVolume, ref AnalogInputVolume);
				Params.DigitalInputVolume = DigitalInputVolume;
				Params.AnalogInputVolume = AnalogInputVolume;
				bool DigitalInputMute = false;
				bool AnalogInputMute = false;
				m_AmpPS21_SI.GetInputMutes(ref DigitalInputMute, ref AnalogInputMute);
				Params.DigitalInputMute = DigitalInputMute;
				Params.AnalogInputMute = AnalogInputMute;
				Params.OutputVolume = m_AmpPS21_SI.GetOutputVolume();
				Params.OutputMute = m_AmpPS21_SI.GetOutputMute();
				double Threshold = 0.0;
				double Ratio = 1.0;
				ushort AttackRate = 10;
				ushort ReleaseRate = 250;
				double MakeUpVolume = 0.0;
				m_AmpPS21_SI.GetCompressor(ref Threshold, ref Ratio, ref AttackRate, ref ReleaseRate, ref MakeUpVolume);
				Params.Compressor.Threshold = Threshold;
				Params.Compressor.Ratio = Ratio;
				Params.Compressor.AttackRate = AttackRate;
				Params.Compressor.ReleaseRate = ReleaseRate;
				Params.Compressor.MakeUpVolume = MakeUpVolume;
				Params.StereoEffect = m_AmpPS21_SI.GetStereoEffect();
				double EQGain = 0.0;
				double EQQ = 0.1;
				ushort EQFreq = 0;
				m_AmpPS21_SI.GetLowShelfEQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.LowBandOutputEQ.Gain = EQGain;
				Params.LowBandOutputEQ.Q = EQQ;
				Params.LowBandOutputEQ.Freq = EQFreq;
				m_AmpPS21_SI.GetMid1EQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.Mid1BandOutputEQ.Gain = EQGain;
				Params.Mid1BandOutputEQ.Q = EQQ;
				Params.Mid1BandOutputEQ.Freq = EQFreq;
				m_AmpPS21_SI.GetMid2EQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.Mid2BandOutputEQ.Gain = EQGain;
				Params.Mid2BandOutputEQ.Q = EQQ;
				Params.Mid2BandOutputEQ.Freq = EQFreq;
				m_AmpPS21_SI.GetMid3EQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.Mid3BandOutputEQ.Gain = EQGain;
				Params.Mid3BandOutputEQ.Q = EQQ;
				Params.Mid3BandOutputEQ.Freq = EQFreq;
				m_AmpPS21_SI.GetHighShelfEQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.HighBandOutputEQ.Gain = EQGain;
				Params.HighBandOutputEQ.Q = EQQ;
				Params.HighBandOutputEQ.Freq = EQFreq;
				PS21.CrossoverType Type = PS21.CrossoverType.None;
				m_AmpPS21_SI.GetLeftRightCrossover(ref Type, ref EQFreq);
				Params.LeftRightCrossover.Type = (byte)Type;
				Params.LeftRightCrossover.Freq = EQFreq;
				m_AmpPS21_SI.GetSubCrossover(ref Type, ref EQFreq);
				Params.SubCrossover.Type = (byte)Type;
				Params.SubCrossover.Freq = EQFreq;
				double LeftRightOffset = 0.0;
				double SubOffset = 0.0;
				m_AmpPS21_SI.GetSpeakerOffsets(ref LeftRightOffset, ref SubOffset);
				Params.LeftRightSpeakerOffset = LeftRightOffset;
				Params.SubSpeakerOffset = SubOffset;
				Params.OutputHighpassFilterEnable = m_AmpPS21_SI.HighPassFilterEnabled();
				Params.SerialPortParams = m_AmpPS21_SI.GetSerialConfiguration();
				Params.TelnetParams = m_AmpPS21_SI.GetNetworkConfiguration();
				byte Delay = 0;
				m_AmpPS21_SI.GetPowerSave(ref Delay, ref Threshold);
				Params.PowerSaveDelay = Delay;
				Params.PowerSaveThreshold = Threshold;
			}
			else if (m_AmpConnectedNetwork)
			{
				// Same sequence again, against m_AmpPS21_NI.
				double DigitalInputVolume = 0.0;
				double AnalogInputVolume = 0.0;
				m_AmpPS21_NI.GetInputVolumes(ref DigitalInputVolume, ref AnalogInputVolume);
				Params.DigitalInputVolume = DigitalInputVolume;
				Params.AnalogInputVolume = AnalogInputVolume;
				bool DigitalInputMute = false;
				bool AnalogInputMute = false;
				m_AmpPS21_NI.GetInputMutes(ref DigitalInputMute, ref AnalogInputMute);
				Params.DigitalInputMute = DigitalInputMute;
				Params.AnalogInputMute = AnalogInputMute;
				Params.OutputVolume = m_AmpPS21_NI.GetOutputVolume();
				Params.OutputMute = m_AmpPS21_NI.GetOutputMute();
				double Threshold = 0.0;
				double Ratio = 1.0;
				ushort AttackRate = 10;
				ushort ReleaseRate = 250;
				double MakeUpVolume = 0.0;
				m_AmpPS21_NI.GetCompressor(ref Threshold, ref Ratio, ref AttackRate, ref ReleaseRate, ref MakeUpVolume);
				Params.Compressor.Threshold = Threshold;
				Params.Compressor.Ratio = Ratio;
				Params.Compressor.AttackRate = AttackRate;
				Params.Compressor.ReleaseRate = ReleaseRate;
				Params.Compressor.MakeUpVolume = MakeUpVolume;
				Params.StereoEffect = m_AmpPS21_NI.GetStereoEffect();
				double EQGain = 0.0;
				double EQQ = 0.1;
				ushort EQFreq = 0;
				m_AmpPS21_NI.GetLowShelfEQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.LowBandOutputEQ.Gain = EQGain;
				Params.LowBandOutputEQ.Q = EQQ;
				Params.LowBandOutputEQ.Freq = EQFreq;
				m_AmpPS21_NI.GetMid1EQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.Mid1BandOutputEQ.Gain = EQGain;
				Params.Mid1BandOutputEQ.Q = EQQ;
				Params.Mid1BandOutputEQ.Freq = EQFreq;
				m_AmpPS21_NI.GetMid2EQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.Mid2BandOutputEQ.Gain = EQGain;
				Params.Mid2BandOutputEQ.Q = EQQ;
				Params.Mid2BandOutputEQ.Freq = EQFreq;
				m_AmpPS21_NI.GetMid3EQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.Mid3BandOutputEQ.Gain = EQGain;
				Params.Mid3BandOutputEQ.Q = EQQ;
				Params.Mid3BandOutputEQ.Freq = EQFreq;
				m_AmpPS21_NI.GetHighShelfEQ(ref EQGain, ref EQQ, ref EQFreq);
				Params.HighBandOutputEQ.Gain = EQGain;
				Params.HighBandOutputEQ.Q = EQQ;
				Params.HighBandOutputEQ.Freq = EQFreq;
				PS21.CrossoverType Type = PS21.CrossoverType.None;
				m_AmpPS21_NI.GetLeftRightCrossover(ref Type, ref EQFreq);
				Params.LeftRightCrossover.Type = (byte)Type;
				Params.LeftRightCrossover.Freq = EQFreq;
				m_AmpPS21_NI.GetSubCrossover(ref Type, ref EQFreq);
				Params.SubCrossover.Type = (byte)Type;
				Params.SubCrossover.Freq = EQFreq;
				double LeftRightOffset = 0.0;
				double SubOffset = 0.0;
				m_AmpPS21_NI.GetSpeakerOffsets(ref LeftRightOffset, ref SubOffset);
				Params.LeftRightSpeakerOffset = LeftRightOffset;
				Params.SubSpeakerOffset = SubOffset;
				Params.OutputHighpassFilterEnable = m_AmpPS21_NI.HighPassFilterEnabled();
				Params.SerialPortParams = m_AmpPS21_NI.GetSerialConfiguration();
				Params.TelnetParams = m_AmpPS21_NI.GetNetworkConfiguration();
				byte Delay = 0;
				m_AmpPS21_NI.GetPowerSave(ref Delay, ref Threshold);
				Params.PowerSaveDelay = Delay;
				Params.PowerSaveThreshold = Threshold;
			}
			return(Params);
		}

		#region Input Volume/Mute
		/// <summary>
		/// Splits one report into two calls so each control is updated under its own flag.
		/// </summary>
		private void Amp_InputVolumeChanged(double volDigital, double volAnalog)
		{
			Amp_DigitalInputVolumeChanged(volDigital);
			Amp_AnalogInputVolumeChanged(volAnalog);
		}

		/// <summary>
		/// Invoke runs the same call on the UI thread and blocks until it has finished; the
		/// re-entered call then takes the else branch.
		/// </summary>
		private void Amp_DigitalInputVolumeChanged(double Volume)
		{
			if (InputVolumeOffsetDigitalNumericUpDown.InvokeRequired)
			{
				InputVolumeOffsetDigitalNumericUpDown.Invoke(
					(MethodInvoker)delegate { Amp_DigitalInputVolumeChanged(Volume); });
			}
			else
			{
				// The flag tells InputVolumeOffsetDigitalNumericUpDown_ValueChanged that the
				// change came from the amp, so it does not send it back. The reset after the
				// assignment is needed because writing an equal value raises no ValueChanged, and
				// a flag left true would swallow the user's next edit.
				m_AmpChangedInputVolumeOffsetDigital = true;
				InputVolumeOffsetDigitalNumericUpDown.Value = (decimal)Volume;
				m_AmpChangedInputVolumeOffsetDigital = false;
			}
		}

		private void Amp_AnalogInputVolumeChanged(double Volume)
		{
			if (InputVolumeOffsetAnalogNumericUpDown.InvokeRequired)
			{
				InputVolumeOffsetAnalogNumericUpDown.Invoke(
					(MethodInvoker)delegate { Amp_AnalogInputVolumeChanged(Volume); });
			}
			else
			{
				m_AmpChangedInputVolumeOffsetAnalog = true;
				InputVolumeOffsetAnalogNumericUpDown.Value = (decimal)Volume;
				m_AmpChangedInputVolumeOffsetAnalog = false;
			}
		}

		/// <summary>
		/// SetInputVolumes takes the pair, digital first, so an analog edit also resends the
		/// current digital value. Only the first attached link is used; with none, the control
		/// keeps the new value and nothing is sent.
		/// </summary>
		private void InputVolumeOffsetAnalogNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (InputVolumeOffsetAnalogNumericUpDown.InvokeRequired)
			{
				InputVolumeOffsetAnalogNumericUpDown.Invoke((MethodInvoker)delegate { InputVolumeOffsetAnalogNumericUpDown_ValueChanged(sender, e); });
			}
			else
			{
				// Consumes the amp flag; this change is not sent.
				if (m_AmpChangedInputVolumeOffsetAnalog)
					m_AmpChangedInputVolumeOffsetAnalog = false;
				else
				{
					double AnalogVolume = (double)InputVolumeOffsetAnalogNumericUpDown.Value;
					double DigitalVolume = (double)InputVolumeOffsetDigitalNumericUpDown.Value;
					if (m_AmpInterfaceHID.Attached)
						m_AmpPS21.SetInputVolumes(DigitalVolume, AnalogVolume);
					else if (m_AmpConnectedSerial)
						m_AmpPS21_SI.SetInputVolumes(DigitalVolume, AnalogVolume);
					else if (m_AmpConnectedNetwork)
						m_AmpPS21_NI.SetInputVolumes(DigitalVolume, AnalogVolume);
				}
			}
		}

		/// <summary>
		/// The click only toggles the colour. Sending to the amp happens in BackColorChanged, so
		/// the amp sees the same path whatever set the colour.
		/// </summary>
		private void InputVolumeAnalogMuteButton_Click(object sender, EventArgs e)
		{
			if (InputVolumeAnalogMuteButton.BackColor == Color.Red)
				InputVolumeAnalogMuteButton.BackColor = Control.DefaultBackColor;
			else
				InputVolumeAnalogMuteButton.BackColor = Color.Red;
		}

		/// <summary>
		/// There is no InvokeRequired check here, so this runs on whichever thread set BackColor.
		/// Both mutes are sent as a pair, read from the two buttons' colours.
		/// </summary>
		private void InputVolumeAnalogMuteButton_BackColorChanged(object sender, EventArgs e)
		{
			if (m_AmpChangedInputMuteAnalog)
				m_AmpChangedInputMuteAnalog = false;
			else
			{
				bool AnalogInput = InputVolumeAnalogMuteButton.BackColor == Color.Red ? true : false;
				bool DigitalInput = InputVolumeDigitalMuteButton.BackColor == Color.Red ? true : false;
				if (m_AmpInterfaceHID.Attached)
					m_AmpPS21.SetInputMutes(DigitalInput, AnalogInput);
				else if(m_AmpConnectedSerial)
					m_AmpPS21_SI.SetInputMutes(DigitalInput, AnalogInput);
				else if (m_AmpConnectedNetwork)
					m_AmpPS21_NI.SetInputMutes(DigitalInput, AnalogInput);
			}
		}

		/// <summary>
		/// Mirror of the analog handler, with the digital flag.
		/// </summary>
		private void InputVolumeOffsetDigitalNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (InputVolumeOffsetDigitalNumericUpDown.InvokeRequired)
			{
				InputVolumeOffsetDigitalNumericUpDown.Invoke((MethodInvoker)delegate { InputVolumeOffsetDigitalNumericUpDown_ValueChanged(sender, e); });
			}
			else
			{
				if (m_AmpChangedInputVolumeOffsetDigital)
					m_AmpChangedInputVolumeOffsetDigital = false;
				else
				{
					double AnalogVolume = (double)InputVolumeOffsetAnalogNumericUpDown.Value;
					double DigitalVolume = (double)InputVolumeOffsetDigitalNumericUpDown.Value;
					if (m_AmpInterfaceHID.Attached)
						m_AmpPS21.SetInputVolumes(DigitalVolume, AnalogVolume);
					else if(m_AmpConnectedSerial)
						m_AmpPS21_SI.SetInputVolumes(DigitalVolume, AnalogVolume);
					else if (m_AmpConnectedNetwork)
						m_AmpPS21_NI.SetInputVolumes(DigitalVolume, AnalogVolume);
				}
			}
		}

		private void InputVolumeDigitalMuteButton_Click(object sender, EventArgs e)
		{
			if (InputVolumeDigitalMuteButton.BackColor == Color.Red)
				InputVolumeDigitalMuteButton.BackColor = Control.DefaultBackColor;
			else
				InputVolumeDigitalMuteButton.BackColor = Color.Red;
		}

		/// <summary>
		/// Mirror of the analog mute handler, with the digital flag; the pair is sent in the same
		/// order.
		/// </summary>
		private void InputVolumeDigitalMuteButton_BackColorChanged(object sender, EventArgs e)
		{
			if (m_AmpChangedInputMuteDigital)
				m_AmpChangedInputMuteDigital = false;
			else
			{
				bool AnalogInput = InputVolumeAnalogMuteButton.BackColor == Color.Red ? true : false;
				bool DigitalInput = InputVolumeDigitalMuteButton.BackColor == Color.Red ? true : false;
				if (m_AmpInterfaceHID.Attached)
					m_AmpPS21.SetInputMutes(DigitalInput, AnalogInput);
				else if(m_AmpConnectedSerial)
					m_AmpPS21_SI.SetInputMutes(DigitalInput, AnalogInput);
				else if (m_AmpConnectedNetwork)
					m_AmpPS21_NI.SetInputMutes(DigitalInput, AnalogInput);
			}
		}

		private void Amp_InputMutesChanged(bool DigitalInput, bool AnalogInput)
		{
			Amp_DigitalInputMuteChanged(DigitalInput);
			Amp_AnalogInputMuteChanged(AnalogInput);
		}

		private void Amp_DigitalInputMuteChanged(bool Mute)
		{
			if (InputVolumeDigitalMuteButton.InvokeRequired)
			{
				InputVolumeDigitalMuteButton.Invoke(
					(MethodInvoker)delegate { Amp_DigitalInputMuteChanged(Mute); });
			}
			else
			{
				// Assigning the colour the button already has raises no BackColorChanged. The
				// reset below keeps the flag from staying set and hiding the user's next click.
				m_AmpChangedInputMuteDigital = true;
				if(Mute)
					InputVolumeDigitalMuteButton.BackColor = Color.Red;
				else
					InputVolumeDigitalMuteButton.BackColor = Control.DefaultBackColor;
				m_AmpChangedInputMuteDigital = false;
			}
		}

		private void Amp_AnalogInputMuteChanged(bool Mute)
		{
			if (InputVolumeAnalogMuteButton.InvokeRequired)
			{
				InputVolumeAnalogMuteButton.Invoke(
					(MethodInvoker)delegate { Amp_AnalogInputMuteChanged(Mute); });
			}
			else
			{
				// Same flag handling as the digital mute, for the analog button.
				m_AmpChangedInputMuteAnalog = true;
				if(Mute)
					InputVolumeAnalogMuteButton.BackColor = Color.Red;
				else
					InputVolumeAnalogMuteButton.BackColor = Control.DefaultBackColor;
				m_AmpChangedInputMuteAnalog = false;
			}
		}
		#endregion

		#region Power Save
		/// <summary>
		/// Splits the report so delay and threshold each go through their own flag.
		/// </summary>
		private void Amp_PowerSaveChanged(byte Delay, double Threshold)
		{
			Amp_PowerSaveDelayChanged(Delay);
			Amp_PowerSaveThresholdChanged(Threshold);
		}

		private void Amp_PowerSaveDelayChanged(byte Delay)
		{
			if (PowerSaveDelayNumericUpDown.InvokeRequired)
			{
				PowerSaveDelayNumericUpDown.Invoke((MethodInvoker)delegate { Amp_PowerSaveDelayChanged(Delay); });
			}
			else
			{
				// For 0, Off is checked first so the minimum is lowered before the value is
				// written. Writing 0 while Minimum is 1 would throw ArgumentOutOfRangeException.
				if (Delay == 0)
				{
					m_AmpChangedPowerSaveDelay = true;
					PowerSaveOffRadioButton.Checked = true;
					// Raised again because the handler for the previous step may already have
					// consumed it.
					m_AmpChangedPowerSaveDelay = true;
					PowerSaveDelayNumericUpDown.Value = Delay;
					m_AmpChangedPowerSaveDelay = false;
				}
				else
				{
					// A nonzero delay is written first. When On is then checked, its handler sees
					// the flag and keeps this delay instead of 30, and raising Minimum to 1 cannot
					// clamp a value that is already at least 1.
					m_AmpChangedPowerSaveDelay = true;
					PowerSaveDelayNumericUpDown.Value = Delay;
					m_AmpChangedPowerSaveDelay = true;
					PowerSaveOnRadioButton.Checked = true;
					m_AmpChangedPowerSaveDelay = false;
				}
			}
		}

		private void Amp_PowerSaveThresholdChanged(double Threshold)
		{
			if (PowerSaveThresholdNumericUpDown.InvokeRequired)
			{
				PowerSaveThresholdNumericUpDown.Invoke((MethodInvoker)delegate { Amp_PowerSaveThresholdChanged(Threshold); });
			}
			else
			{
				// Same pattern as the input volumes: the threshold's change handler sees the flag
				// and does not send the value back.
				m_AmpChangedPowerSaveThreshold = true;
				PowerSaveThresholdNumericUpDown.Value = (decimal)Threshold;
				m_AmpChangedPowerSaveThreshold = false;
			}
		}

		/// <summary>
		/// CheckedChanged fires on both check and uncheck; only the checked case acts. On a user
		/// check the delay is set to 30 before Minimum becomes 1, so a 0 left by Off is not first
		/// clamped up to 1.
		/// </summary>
		private void PowerSaveOnRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if(PowerSaveOnRadioButton.Checked)
			{
				if (m_AmpChangedPowerSaveDelay)
					m_AmpChangedPowerSaveDelay = false;
				else
					PowerSaveDelayNumericUpDown.Value = 30;
				// A minimum of 1 keeps On from holding a delay of 0, which is the value InitGUI
				// and Amp_PowerSaveDelayChanged treat as Off.
				PowerSaveDelayNumericUpDown.Minimum = 1;
				PowerSaveDelayNumericUpDown.Enabled = true;
				PowerSaveThresholdNumericUpDown.Enabled = true;
			}
		}
		#endregion
	}
}
