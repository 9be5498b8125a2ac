/*
 * Drives a device's text command protocol over a Network link. Getters send a get frame and block
 * until the matching reply arrives; setters send a set frame and return without waiting. Before
 * each get, the caller raises a flag in one of three BitVector32 sets. Response then feeds
 * received bytes one at a time through a framing state machine, and ProcessResponse routes each
 * completed item either to the waiting getter (filling m_ResponseValue and signalling
 * m_ResponseWait) or, when no flag is raised, to a registered change callback. Numbers travel as
 * scaled integers, such as dB times 2 or ratio times 10. Gets must not overlap, because they share
 * one response slot and one event.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Net;

namespace PS21_Configuration
{
    /// <summary>
    /// One instance owns the receive registration on the Network it is given. All request/reply
    /// pairing state lives in its fields: the framing state and buffers, the three flag vectors,
    /// the shared m_ResponseValue slot and the event. Every get call therefore goes through the
    /// same slot, and a second get started before the first returns could take the other call's
    /// value.
    /// </summary>
    class PS21_NI
    {
        // Response framing/state machine
        private AutoResetEvent m_ResponseWait = new AutoResetEvent(false);
        /// <summary>
        /// The framing state persists between Response calls, because each call consumes a single
        /// byte. It starts at StartChar and is put back there by ResponseInit, so a reconnect
        /// begins by hunting for the next '=' rather than continuing a half-read frame.
        /// </summary>
        private ResponseStates m_ResponseState = ResponseStates.StartChar;
        /// <summary>
        /// These collect the characters of the item name and the value of the frame being parsed,
        /// stored as boxed chars. Both are cleared whenever a new '=' begins a frame. They are
        /// converted to char[] only when a complete frame ends with '!'.
        /// </summary>
        private ArrayList m_Item = new ArrayList();
        private ArrayList m_Value = new ArrayList();

        // Command Chars
        private const char c_StartChar = '=';
        /// <summary>
        /// Frames are built from these characters. A get is "=g" + item + "!", for example "=gov!"
        /// to read the output volume. A set is "=s" + item + ":" + value + "!", for example
        /// "=sov:-21!" to set -10.5 dB. The receive parser only accepts frames whose command
        /// character is 's', so replies and unsolicited notifications must both arrive in set form.
        /// </summary>
        private const char c_CommandSet = 's';
        private const char c_CommandGet = 'g';
        private const char c_ItemValueDelimiter = ':';
        private const char c_CommandTermination = '!';

        // Timout
        private const Int32 c_ResponseTimeoutMS = 1000;

        // Command/Response item strings
        private const string c_sBootloaderVer = "verboot";
        private const string c_sCpuVer = "vercpu";
        private const string c_sDsp1Ver = "verdsp1";
        private const string c_sDsp2Ver = "verdsp2";
        private const string c_sClockSource = "cs";
        private const string c_sInputMute = "imute";
        private const string c_sOutputMute = "omute";
        private const string c_sInputVolumes = "iv";
        private const string c_sOutputVolume = "ov";
        private const string c_sEqualizerGain = "eq";
        private const string c_sEqualizerFreq = "eqf";
        private const string c_sEqualizerQ = "eqq";
        private const string c_sStereoEffect = "steff";
        private const string c_sCompressorThreshold = "cpthr";
        private const string c_sCompressorRatio = "cprat";
        private const string c_sCompressorAttackRate = "cpatt";
        private const string c_sCompressorReleaseRate = "cprel";
        private const string c_sCompressorMakeUpVolume = "cpmak";
        private const string c_sReportRateVU = "vurat";
        private const string c_sVU = "vu";
        private const string c_sLeftRightCrossoverType = "xomtype";
        private const string c_sLeftRightCrossoverFreq = "xomf";
        private const string c_sSubwooferCrossoverType = "xostype";
        private const string c_sSubwooferCrossoverFreq = "xosf";
        private const string c_sOutputHighPassFilterEnable = "xohpf";
        private const string c_sLeftRightSpeakerOffset = "spmoff";
        private const string c_sSubwooferSpeakerOffset = "spsoff";
        private const string c_sSleepDelay = "sleepdly";
        private const string c_sSleepThreshold = "sleepthr";
        private const string c_sSerialBaudRate = "serbaud";
        private const string c_sSerialFormat = "serfmt";
        private const string c_sNetworkIP = "netip";
        private const string c_sNetworkSubnetMask  = "netsubm";
        private const string c_sNetworkGateway = "netgw";
        private const string c_sNetworkPort = "netport";
        private const string c_sNetworkAssignedIP = "netasgip";
        private const string c_sNetworkAssignedSubnetMask = "netasgsubm";
        private const string c_sNetworkAssignedGateway = "netasggw";
        private const string c_sNetworkReboot = "reboot";
        private const string c_sNetworkLoadConfig = "lprs";
        private const string c_sNetworkSaveConfig = "sprs";
        /// <summary>
        /// These strings are sent as the value of the load item (lprs) or save item (sprs), not as
        /// item names. Factory presets 1 to 3 are "11", "12" and "13", and user presets 1 to 4 are
        /// "1" to "4", so one load item serves both kinds.
        /// </summary>
        private const string c_sFactoryPreset1 = "11";
        private const string c_sFactoryPreset2 = "12";
        private const string c_sFactoryPreset3 = "13";
        private const string c_sUserPreset1 = "1";
        private const string c_sUserPreset2 = "2";
        private const string c_sUserPreset3 = "3";
        private const string c_sUserPreset4 = "4";
        
        // Parameter Limits
        public const double c_fVolumeMuted = -64.0;
        /// <summary>
        /// The setters in this class send whatever they are given and do not check these limits, so
        /// callers that must stay in range check against these constants first. Within this class,
        /// c_fVolumeMuted and c_fVolumeUnity set the bottom and top of the scale returned by
        /// DecodeVUMeterValue.
        /// </summary>
        public const double c_fVolumeUnity = 0.0;
        public const double c_fVolumeMax = 24.0;
        public const byte c_fCompSensitivityMin = 1;
        public const byte c_fCompSensitivityMax = 100;
        public const double c_fCompThresholdMin = -64.0;
        public const double c_fCompThresholdMax = 0.0;
        public const double c_fCompRatioMin = 1.0;
        public const double c_fCompRatioMax = 10.0;
        public const UInt16 c_fCompAttackRateMin = 1;
        public const UInt16 c_fCompAttackRateMax = 200;
        public const UInt16 c_fCompReleaseRateMin = 10;
        public const UInt16 c_fCompReleaseRateMax = 2000;
        public const double c_fCompMakeUpVolMin = -40.0;
        public const double c_fCompMakeUpVolMax = 40.0;
        public const double c_fEQ_LevelMin = -12.0;
        public const double c_fEQ_LevelMax = 12.0;
        public const double c_fEQ_QMin = 0.1;
        public const double c_fEQ_QMax = 10.0;
        public const UInt16 c_fEQ_FrequencyMin = 20; //Hz
        public const UInt16 c_fEQ_FrequencyMax = 20000; //Hz
        public const UInt16 c_fCrossoverFrequencyMin = 20;
        public const UInt16 c_fCrossoverFrequencyMax = 20000;
        public const double c_fSpeakerOffsetMin = -64.0;
        public const double c_fSpeakerOffsetMax = 12.0;
        public const SByte c_nStereoEffectMin = -100;
        public const SByte c_nStereoEffectMax = 100;
        public const Byte c_nPowerSaveDelayMin = 0;
        public const Byte c_nPowerSaveDelayMax = 120;
        public const double c_fPowerSaveThresholdMin = -80.0;
        public const double c_fPowerSaveThresholdMax = -30.0;
        
        #region Callback Types

        /// <summary>
        /// Each callback receives its value already converted into the same units the matching
        /// getter returns. For example, the volume callbacks get dB, with the raw wire value
        /// halved, and the compressor release rate callback gets the raw value times 10.
        /// </summary>
        public delegate void VolumeChange_Callback(double Value);
        public delegate void VU_Meter_Callback(double Value);
        public delegate void InputVolumeChange_Callback(double Volume);
        public delegate void InputMuteChange_Callback(bool Mute);
        public delegate void OutputMuteChange_Callback(bool Mute);
        public delegate void CompressorChange_Callback(double Value);
        public delegate void CompressorRateChange_Callback(UInt16 Rate);
        public delegate void StereoEffectChange_Callback(SByte Value);
        public delegate void EQChange_Callback(double Value);
        public delegate void EQFreqChange_Callback(UInt16 Value);
        public delegate void CrossoverFilterChange_Callback(PS21.CrossoverType Type);
        public delegate void CrossoverFreqChange_Callback(UInt16 Frequency);
        public delegate void SpeakerOffsetChange_Callback(double Value);
        public delegate void HighPassFilterEnableChange_Callback(Boolean Enable);
        public delegate void PowerSaveDelayChange_Callback(byte Delay);
        public delegate void PowerSaveThresholdChange_Callback(double Threshold);
        public delegate void SerialConfigurationBaudRateChange_Callback(int Rate);
        /// <summary>
        /// When ProcessResponse raises this callback, the handshake argument is always
        /// Handshake.None, because the format string from the device carries only data bits, parity
        /// and stop bits.
        /// </summary>
        public delegate void SerialConfigurationChange_Callback(Parity eParity, int DataBits, StopBits eStopBits, Handshake eHandshake);

        #endregion Callback Types

        #region Response States

        /// <summary>
        /// These are the states of the byte-at-a-time frame parser. StartChar waits for '='.
        /// Command expects 's'. Item collects the name up to ':'. Value collects the data up to
        /// '!', where the frame is handed to ProcessResponse. Idle ignores every byte.
        /// </summary>
        private enum ResponseStates
        {
            Idle,
            StartChar,
            Command,
            Item,
            Value,
        }

        #endregion Response States
        
        #region Data Members

        // AudioController
        private Network m_AudioController = null;

        // response
        private char[] m_ResponseValue;
        /// <summary>
        /// This holds one flag per pending single-value item. A getter sets the bit just before
        /// sending its request. ProcessResponse clears it when the reply arrives, and
        /// CommandResponse replaces the whole vector after a timeout. While a bit is set, a frame
        /// for that item is treated as the awaited reply instead of a change notification. The
        /// masks are powers of two created in the constructor, for example m_bitVersion = 1 and
        /// m_bitClockSource = 2.
        /// </summary>
        private BitVector32 m_WaitingForResponse = new BitVector32();
        private int m_bitVersion;
        private int m_bitClockSource;
        private int m_bitInputMuteDigital;
        private int m_bitInputMuteAnalog;
        private int m_bitOutputMute;
        private int m_bitInputVolumeDigital;
        private int m_bitInputVolumeAnalog;
        private int m_bitOutputVolume;
        private int m_bitStereoEffect;
        private int m_bitCompressorThreshold;
        private int m_bitCompressorRatio;
        private int m_bitCompressorAttackRate;
        private int m_bitCompressorReleaseRate;
        private int m_bitCompressorMakeupVolume;
        private int m_bitReportRateVU;
        private int m_bitVU;
        private int m_bitLeftRightCrossoverType;
        private int m_bitLeftRightCrossoverFreq;
        private int m_bitSubwooferCrossoverType;
        private int m_bitSubwooferCrossoverFreq;
        private int m_bitOutputHighPassFilterEnable;
        private int m_bitLeftRightSpeakerOffset;
        private int m_bitSubwooferSpeakerOffset;
        private int m_bitSleepDelay;
        private int m_bitSleepThreshold;
        /// <summary>
        /// This is a separate flag vector for the EQ gain, frequency and Q items. Its masks restart
        /// at 1, so they overlap numerically with those of m_WaitingForResponse. That is harmless
        /// only as long as each mask is used with its own vector.
        /// </summary>
        private BitVector32 m_WaitingForResponseEQ = new BitVector32();
        private int m_bitGainLow;
        private int m_bitGainMid1;
        private int m_bitGainMid2;
        private int m_bitGainMid3;
        private int m_bitGainHigh;
        private int m_bitFreqLow;
        private int m_bitFreqMid1;
        private int m_bitFreqMid2;
        private int m_bitFreqMid3;
        private int m_bitFreqHigh;
        private int m_bitQMid1;
        private int m_bitQMid2;
        private int m_bitQMid3;
        /// <summary>
        /// This is the flag vector for the serial and network configuration items. A BitVector32
        /// holds at most 32 masks, so each vector here must stay within that size.
        /// </summary>
        private BitVector32 m_WaitingForResponseCom = new BitVector32();
        private int m_bitSerialBaudRate;
        private int m_bitSerialFormat;
        private int m_bitNetworkIP;
        private int m_bitNetworkSubnetMask;
        private int m_bitNetworkGateway;
        private int m_bitNetworkPort;
        private int m_bitNetworkAssignedIP;
        private int m_bitNetworkAssignedSubnetMask;
        private int m_bitNetworkAssignedGateway;
        

        // callback handlers
        private VolumeChange_Callback m_VolumeChangeCallback = null;
        /// <summary>
        /// These four VU callbacks are fed, in this order, from the first four characters of each
        /// "vu" frame value.
        /// </summary>
        private VU_Meter_Callback m_PostEqCallback = null;
        private VU_Meter_Callback m_GainReductionCallback = null;
        private VU_Meter_Callback m_PostProcLeftCallback = null;
        private VU_Meter_Callback m_PostProcRightCallback = null;
        private InputVolumeChange_Callback m_DigitalInputVolumeChangeCallback = null;
        private InputVolumeChange_Callback m_AnalogInputVolumeChangeCallback = null;
        private InputMuteChange_Callback m_DigitalInputMuteChangeCallback = null;
        private InputMuteChange_Callback m_AnalogInputMuteChangeCallback = null;
        private OutputMuteChange_Callback m_OutputMuteChangeCallback = null;
        private CompressorChange_Callback m_CompressorThresholdChangeCallback = null;
        private CompressorChange_Callback m_CompressorRatioChangeCallback = null;
        private CompressorChange_Callback m_CompressorMakeUpVolumeChangeCallback = null;
        private CompressorRateChange_Callback m_CompressorAttackRateChangeCallback = null;
        private CompressorRateChange_Callback m_CompressorReleaseRateChangeCallback = null;
        private StereoEffectChange_Callback m_StereoEffectChangeCallback = null;
        private EQChange_Callback m_LowShelfEQChangeCallback = null;
        private EQFreqChange_Callback m_LowShelfEQFrequencyChangeCallback = null;
        private EQChange_Callback m_Mid1EQChangeCallback = null;
        private EQFreqChange_Callback m_Mid1EQFrequencyChangeCallback = null;
        private EQChange_Callback m_Mid1EQQChangeCallback = null;
        private EQChange_Callback m_Mid2EQChangeCallback = null;
        private EQFreqChange_Callback m_Mid2EQFrequencyChangeCallback = null;
        private EQChange_Callback m_Mid2EQQChangeCallback = null;
        private EQChange_Callback m_Mid3EQChangeCallback = null;
        private EQFreqChange_Callback m_Mid3EQFrequencyChangeCallback = null;
        private EQChange_Callback m_Mid3EQQChangeCallback = null;
        private EQChange_Callback m_HighShelfEQChangeCallback = null;
        private EQFreqChange_Callback m_HighShelfEQFrequencyChangeCallback = null;
        private CrossoverFilterChange_Callback m_LeftRightCrossoverFilterChangeCallback = null;
        private CrossoverFreqChange_Callback m_LeftRightCrossoverFrequencyChangeCallback = null;
        private CrossoverFilterChange_Callback m_SubCrossoverFilterChangeCallback = null;
        private CrossoverFreqChange_Callback m_SubCrossoverFrequencyChangeCallback = null;
        private SpeakerOffsetChange_Callback m_LeftRightSpeakerOffsetChangeCallback = null;
        private SpeakerOffsetChange_Callback m_SubSpeakerOffsetChangeCallback = null;
        private HighPassFilterEnableChange_Callback m_HighPassFilterEnableChangeCallback = null;
        private PowerSaveDelayChange_Callback m_PowerSaveDelayChangeCallback = null;
        private PowerSaveThresholdChange_Callback m_PowerSaveThresholdChangeCallback = null;
        private SerialConfigurationBaudRateChange_Callback m_SerialConfigurationBaudRateChangeCallback = null;
        private SerialConfigurationChange_Callback m_SerialConfigurationChangeCallback = null;

        #endregion Data Members

        #region Public Methods

        /// <summary>
        /// The constructor builds the bit masks for the three flag vectors and then hooks this
        /// instance into the controller's receive path. ResponseInit comes last because it
        /// dereferences m_AudioController, which is stored just before it.
        /// </summary>
        public PS21_NI(Network AudioController)
        {
            // Masks for parameter bit vectors
            m_bitVersion = BitVector32.CreateMask();
            // Each CreateMask(previous) returns the next higher bit: Version 1, ClockSource 2,
            // InputMuteDigital 4, and so on up to SleepThreshold 1 << 24 for the 25 masks in this
            // chain. CreateMask throws InvalidOperationException if the previous mask is already
            // the top bit, so a chain can never pass 32 entries.
            m_bitClockSource = BitVector32.CreateMask(m_bitVersion);
            m_bitInputMuteDigital = BitVector32.CreateMask(m_bitClockSource);
            m_bitInputMuteAnalog = BitVector32.CreateMask(m_bitInputMuteDigital);
            m_bitOutputMute = BitVector32.CreateMask(m_bitInputMuteAnalog);
            m_bitInputVolumeDigital = BitVector32.CreateMask(m_bitOutputMute);
            m_bitInputVolumeAnalog = BitVector32.CreateMask(m_bitInputVolumeDigital);
            m_bitOutputVolume = BitVector32.CreateMask(m_bitInputVolumeAnalog);
            m_bitStereoEffect = BitVector32.CreateMask(m_bitOutputVolume);
            m_bitCompressorThreshold = BitVector32.CreateMask(m_bitStereoEffect);
            m_bitCompressorRatio = BitVector32.CreateMask(m_bitCompressorThreshold);
            m_bitCompressorAttackRate = BitVector32.CreateMask(m_bitCompressorRatio);
            m_bitCompressorReleaseRate = BitVector32.CreateMask(m_bitCompressorAttackRate);
            m_bitCompressorMakeupVolume = BitVector32.CreateMask(m_bitCompressorReleaseRate);
            m_bitReportRateVU = BitVector32.CreateMask(m_bitCompressorMakeupVolume);
            m_bitVU = BitVector32.CreateMask(m_bitReportRateVU);
            m_bitLeftRightCrossoverType = BitVector32.CreateMask(m_bitVU);
            m_bitLeftRightCrossoverFreq = BitVector32.CreateMask(m_bitLeftRightCrossoverType);
            m_bitSubwooferCrossoverType = BitVector32.CreateMask(m_bitLeftRightCrossoverFreq);
            m_bitSubwooferCrossoverFreq = BitVector32.CreateMask(m_bitSubwooferCrossoverType);
            m_bitOutputHighPassFilterEnable = BitVector32.CreateMask(m_bitSubwooferCrossoverFreq);
            m_bitLeftRightSpeakerOffset = BitVector32.CreateMask(m_bitOutputHighPassFilterEnable);
            m_bitSubwooferSpeakerOffset = BitVector32.CreateMask(m_bitLeftRightSpeakerOffset);
            m_bitSleepDelay = BitVector32.CreateMask(m_bitSubwooferSpeakerOffset);
            m_bitSleepThreshold = BitVector32.CreateMask(m_bitSleepDelay);
            // The EQ chain restarts from CreateMask(), giving GainLow the value 1. These 13 masks
            // index m_WaitingForResponseEQ only.
            m_bitGainLow = BitVector32.CreateMask();
            m_bitGainMid1 = BitVector32.CreateMask(m_bitGainLow);
            m_bitGainMid2 = BitVector32.CreateMask(m_bitGainMid1);
            m_bitGainMid3 = BitVector32.CreateMask(m_bitGainMid2);
            m_bitGainHigh = BitVector32.CreateMask(m_bitGainMid3);
            m_bitFreqLow = BitVector32.CreateMask(m_bitGainHigh);
            m_bitFreqMid1 = BitVector32.CreateMask(m_bitFreqLow);
            m_bitFreqMid2 = BitVector32.CreateMask(m_bitFreqMid1);
            m_bitFreqMid3 = BitVector32.CreateMask(m_bitFreqMid2);
            m_bitFreqHigh = BitVector32.CreateMask(m_bitFreqMid3);
            m_bitQMid1 = BitVector32.CreateMask(m_bitFreqHigh);
            m_bitQMid2 = BitVector32.CreateMask(m_bitQMid1);
            m_bitQMid3 = BitVector32.CreateMask(m_bitQMid2);
            // The serial and network chain also restarts at 1. These 9 masks index
            // m_WaitingForResponseCom only.
            m_bitSerialBaudRate = BitVector32.CreateMask();
            m_bitSerialFormat = BitVector32.CreateMask(m_bitSerialBaudRate);
            m_bitNetworkIP = BitVector32.CreateMask(m_bitSerialFormat);
            m_bitNetworkSubnetMask = BitVector32.CreateMask(m_bitNetworkIP);
            m_bitNetworkGateway = BitVector32.CreateMask(m_bitNetworkSubnetMask);
            m_bitNetworkPort = BitVector32.CreateMask(m_bitNetworkGateway);
            m_bitNetworkAssignedIP = BitVector32.CreateMask(m_bitNetworkPort);
            m_bitNetworkAssignedSubnetMask = BitVector32.CreateMask(m_bitNetworkAssignedIP);
            m_bitNetworkAssignedGateway = BitVector32.CreateMask(m_bitNetworkAssignedSubnetMask);

            m_AudioController = AudioController;
            // This registers Response as the receive handler. Until this call, nothing can
            // complete a get, and every CommandResponse would time out.
            ResponseInit();
        }

        /// <summary>
        /// Disconnect passes null to the controller in place of the Response handler. Calling
        /// ResponseInit again restores the handler and resets the parser to StartChar.
        /// </summary>
        public void Disconnect()
        {
            m_AudioController.RegisterForReceiveData(null);
        }
        
        /// <summary>
        /// All four version getters share m_bitVersion. ProcessResponse completes a version reply
        /// even when the bit is clear, so any version frame that arrives while one of these calls
        /// is waiting satisfies it.
        /// </summary>
        public void GetAppFirmwareVersion(ref byte MajorRev, ref byte MinorRev)
        {
            m_WaitingForResponse[m_bitVersion] = true;
            CommandResponse(c_sCpuVer);
            // GetVersion reads the reply that ProcessResponse stored in m_ResponseValue. This call
            // is reached only if CommandResponse returned without throwing a timeout.
            GetVersion(m_ResponseValue, ref MajorRev, ref MinorRev);
        }
            
        public void GetDsp1FirmwareVersion(ref byte MajorRev, ref byte MinorRev)
        {
            m_WaitingForResponse[m_bitVersion] = true;
            CommandResponse(c_sDsp1Ver);
            GetVersion(m_ResponseValue, ref MajorRev, ref MinorRev);
        }
            
        public void GetDsp2FirmwareVersion(ref byte MajorRev, ref byte MinorRev)
        {
            m_WaitingForResponse[m_bitVersion] = true;
            CommandResponse(c_sDsp2Ver);
            GetVersion(m_ResponseValue, ref MajorRev, ref MinorRev);
        }

        public void GetBootloaderFirmwareVersion(ref byte MajorRev, ref byte MinorRev)
        {
            m_WaitingForResponse[m_bitVersion] = true;
            CommandResponse(c_sBootloaderVer);
            GetVersion(m_ResponseValue, ref MajorRev, ref MinorRev);
        }
        
        /// <summary>
        /// Reboot is a set frame, "=sreboot:1!", so no reply is awaited. Whatever the device does
        /// next is not tracked here.
        /// </summary>
        public void Reboot()
        {
            CommandSet(c_sNetworkReboot, "1");
        }

        /// <summary>
        /// Presets 1, 2 and 3 map to "11", "12" and "13". Any other number, including 0 or 7, falls
        /// back to "11", so the call never throws for a bad index.
        /// </summary>
        public void FactoryPreset(int Preset)
        {
            string Value;
            switch (Preset)
            {
                case 1:
                    Value = c_sFactoryPreset1;
                    break;
                case 2:
                    Value = c_sFactoryPreset2;
                    break;
                case 3:
                    Value = c_sFactoryPreset3;
                    break;
                default:
                    Value = c_sFactoryPreset1;
                    break;
            }
            // Factory presets go through the same load item as UserPreset; only the value string
            // tells them apart.
            CommandSet(c_sNetworkLoadConfig, Value);
        }

        /// <summary>
        /// User presets 1 to 4 map to "1" to "4". Any other number falls back to preset 1.
        /// </summary>
        public void UserPreset(int Preset)
        {
            string Value;
            switch (Preset)
            {
                case 1:
                    Value = c_sUserPreset1;
                    break;
                case 2:
                    Value = c_sUserPreset2;
                    break;
                case 3:
                    Value = c_sUserPreset3;
                    break;
                case 4:
                    Value = c_sUserPreset4;
                    break;
                default:
                    Value = c_sUserPreset1;
                    break;
            }
            CommandSet(c_sNetworkLoadConfig, Value);
        }

        /// <summary>
        /// This uses the same preset numbering and fallback as UserPreset but sends the save item.
        /// Saving to an out-of-range number therefore overwrites user preset 1.
        /// </summary>
        public void SaveUserPreset(int Preset)
        {
            string Value;
            switch (Preset)
            {
                case 1:
                    Value = c_sUserPreset1;
                    break;
                case 2:
                    Value = c_sUserPreset2;
                    break;
                case 3:
                    Value = c_sUserPreset3;
                    break;
                case 4:
                    Value = c_sUserPreset4;
                    break;
                default:
                    Value = c_sUserPreset1;
                    break;
            }
            CommandSet(c_sNetworkSaveConfig, Value);
        }

        /// <summary>
        /// The two channels are read one after the other, each in its own round trip. The wire
        /// value is in half-dB steps, so "-21" becomes -10.5. If the first request times out,
        /// CommandResponse throws before the second is sent, and both ref arguments keep their old
        /// values.
        /// </summary>
        public void GetInputVolumes(ref double volDigital, ref double volAnalog)
        {
            m_WaitingForResponse[m_bitInputVolumeDigital] = true;
            CommandResponse(c_sInputVolumes + "0");
            volDigital = Convert.ToDouble(new string(m_ResponseValue)) / 2;

            m_WaitingForResponse[m_bitInputVolumeAnalog] = true;
            CommandResponse(c_sInputVolumes + "1");
            volAnalog = Convert.ToDouble(new string(m_ResponseValue)) / 2;
        }
        
        /// <summary>
        /// Volumes are doubled before sending, so -10.5 dB goes out as "-21". The two sets are sent
        /// back to back without waiting for any acknowledgement.
        /// </summary>
        public void SetInputVolumes(double volDigital, double volAnalog)
        {
            CommandSet(c_sInputVolumes + "0", (volDigital * 2).ToString());
            CommandSet(c_sInputVolumes + "1", (volAnalog * 2).ToString());
        }
        
        /// <summary>
        /// The output volume uses the same half-dB encoding as the inputs: a reply of "12" returns
        /// 6.0.
        /// </summary>
        public double GetOutputVolume()
        {
            m_WaitingForResponse[m_bitOutputVolume] = true;
            CommandResponse(c_sOutputVolume);
            return Convert.ToDouble(new string(m_ResponseValue)) / 2;
        }

        public void SetOutputVolume(double vol)
        {
            CommandSet(c_sOutputVolume, (vol * 2).ToString());
        }

        /// <summary>
        /// There are five round trips, each with its own scale: threshold and make-up volume are
        /// halved, the ratio is divided by 10, the attack rate is doubled and the release rate is
        /// multiplied by 10. A timeout on any step throws, and the ref arguments already filled
        /// keep their new values.
        /// </summary>
        public void GetCompressor(ref double Threshold, ref double Ratio, ref UInt16 AttackRate, ref UInt16 ReleaseRate, ref double MakeUpVolume)
        {
            m_WaitingForResponse[m_bitCompressorThreshold] = true;
            CommandResponse(c_sCompressorThreshold);
            Threshold = Convert.ToDouble(new string(m_ResponseValue)) / 2;
            m_WaitingForResponse[m_bitCompressorRatio] = true;
            CommandResponse(c_sCompressorRatio);
            Ratio = Convert.ToDouble(new string(m_ResponseValue)) / 10;
            m_WaitingForResponse[m_bitCompressorAttackRate] = true;
            CommandResponse(c_sCompressorAttackRate);
            // Convert.ToUInt16 rejects negative or non-numeric text. The product is cast back to
            // UInt16, so a raw value above 32767 wraps after doubling.
            AttackRate = (UInt16)(Convert.ToUInt16(new string(m_ResponseValue)) * 2);
            m_WaitingForResponse[m_bitCompressorReleaseRate] = true;
            CommandResponse(c_sCompressorReleaseRate);
            ReleaseRate = (UInt16)(Convert.ToUInt16(new string(m_ResponseValue)) * 10);
            m_WaitingForResponse[m_bitCompressorMakeupVolume] = true;
            CommandResponse(c_sCompressorMakeUpVolume);
            MakeUpVolume = Convert.ToDouble(new string(m_ResponseValue)) / 2;
        }
        
        /// <summary>
        /// The attack and release rates are integer-divided before sending, so they lose precision.
        /// An attack rate of 15 goes out as "7" and reads back as 14. A release rate of 125 goes
        /// out as "12" and reads back as 120. The ratio is multiplied by 10, so 2.5 becomes "25".
        /// </summary>
        public void SetCompressor(double Threshold, double Ratio, UInt16 AttackRate, UInt16 ReleaseRate, double MakeUpVolume)
        {
            CommandSet(c_sCompressorThreshold, (Threshold * 2).ToString());
            CommandSet(c_sCompressorRatio, (Ratio * 10).ToString());
            CommandSet(c_sCompressorAttackRate, (AttackRate / 2).ToString());
            CommandSet(c_sCompressorReleaseRate, (ReleaseRate / 10).ToString());
            CommandSet(c_sCompressorMakeUpVolume, (MakeUpVolume * 2).ToString());
        }

        /// <summary>
        /// The stereo effect is sent and read without scaling. Convert.ToSByte throws
        /// OverflowException for replies outside -128 to 127.
        /// </summary>
        public SByte GetStereoEffect()
        {
            m_WaitingForResponse[m_bitStereoEffect] = true;
            CommandResponse(c_sStereoEffect);
            return Convert.ToSByte(new string(m_ResponseValue));
        }

        public void SetStereoEffect(SByte Effect)
        {
            CommandSet(c_sStereoEffect, Effect.ToString());
        }

        /// <summary>
        /// Only the level and the frequency are requested here. The Q argument is never assigned,
        /// so it comes back with whatever the caller passed in. The level is halved, and the
        /// frequency is taken as a whole number of hertz.
        /// </summary>
        public void GetLowShelfEQ(ref double Level, ref double Q, ref UInt16 Frequency)
        {
            m_WaitingForResponseEQ[m_bitGainLow] = true;
            CommandResponse(c_sEqualizerGain + "0");
            Level = Convert.ToDouble(new string(m_ResponseValue)) / 2;
            m_WaitingForResponseEQ[m_bitFreqLow] = true;
            CommandResponse(c_sEqualizerFreq + "0");
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));
        }

        /// <summary>
        /// This is band "0". SetEQ sends Q only for bands 1 to 3, so the Q passed here never
        /// reaches the device.
        /// </summary>
        public void SetLowShelfEQ(double Level, double Q, UInt16 Frequency)
        {
            SetEQ("0", Level, Q, Frequency);
        }

        /// <summary>
        /// There are three round trips, for gain, frequency and Q. Q travels in tenths, so "15"
        /// becomes 1.5, and the gain travels in half-dB steps, so "-6" becomes -3.0.
        /// </summary>
        public void GetMid1EQ(ref double Level, ref double Q, ref UInt16 Frequency)
        {
            m_WaitingForResponseEQ[m_bitGainMid1] = true;
            CommandResponse(c_sEqualizerGain + "1");
            Level = Convert.ToDouble(new string(m_ResponseValue)) / 2;
            m_WaitingForResponseEQ[m_bitFreqMid1] = true;
            CommandResponse(c_sEqualizerFreq + "1");
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));
            m_WaitingForResponseEQ[m_bitQMid1] = true;
            CommandResponse(c_sEqualizerQ + "1");
            Q = Convert.ToDouble(new string(m_ResponseValue)) / 10;
        }
        
        public void SetMid1EQ(double Level, double Q, UInt16 Frequency)
        {
            SetEQ("1", Level, Q, Frequency);
        }
        
        /// <summary>
        /// This works like GetMid1EQ, with the suffix "2" and the Mid2 flags.
        /// </summary>
        public void GetMid2EQ(ref double Level, ref double Q, ref UInt16 Frequency)
        {
            m_WaitingForResponseEQ[m_bitGainMid2] = true;
            CommandResponse(c_sEqualizerGain + "2");
            Level = Convert.ToDouble(new string(m_ResponseValue)) / 2;
            m_WaitingForResponseEQ[m_bitFreqMid2] = true;
            CommandResponse(c_sEqualizerFreq + "2");
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));
            m_WaitingForResponseEQ[m_bitQMid2] = true;
            CommandResponse(c_sEqualizerQ + "2");
            Q = Convert.ToDouble(new string(m_ResponseValue)) / 10;
        }

        public void SetMid2EQ(double Level, double Q, UInt16 Frequency)
        {
            SetEQ("2", Level, Q, Frequency);
        }

        /// <summary>
        /// This works like GetMid1EQ, with the suffix "3" and the Mid3 flags.
        /// </summary>
        public void GetMid3EQ(ref double Level, ref double Q, ref UInt16 Frequency)
        {
            m_WaitingForResponseEQ[m_bitGainMid3] = true;
            CommandResponse(c_sEqualizerGain + "3");
            Level = Convert.ToDouble(new string(m_ResponseValue)) / 2;
            m_WaitingForResponseEQ[m_bitFreqMid3] = true;
            CommandResponse(c_sEqualizerFreq + "3");
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));
            m_WaitingForResponseEQ[m_bitQMid3] = true;
            CommandResponse(c_sEqualizerQ + "3");
            Q = Convert.ToDouble(new string(m_ResponseValue)) / 10;
        }

        public void SetMid3EQ(double Level, double Q, UInt16 Frequency)
        {
            SetEQ("3", Level, Q, Frequency);
        }

        /// <summary>
        /// This is band "4". As with the low shelf, only the level and the frequency are read, and
        /// Q is left as passed.
        /// </summary>
        public void GetHighShelfEQ(ref double Level, ref double Q, ref UInt16 Frequency)
        {
            m_WaitingForResponseEQ[m_bitGainHigh] = true;
            CommandResponse(c_sEqualizerGain + "4");
            Level = Convert.ToDouble(new string(m_ResponseValue)) / 2;
            m_WaitingForResponseEQ[m_bitFreqHigh] = true;
            CommandResponse(c_sEqualizerFreq + "4");
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));
        }

        public void SetHighShelfEQ(double Level, double Q, UInt16 Frequency)
        {
            SetEQ("4", Level, Q, Frequency);
        }

        /// <summary>
        /// SetEQ sends the gain first, then the frequency, then Q for bands 1 to 3 only. For
        /// example, SetEQ("2", -3.0, 1.5, 1000) sends "=seq2:-6!", "=seqf2:1000!" and "=seqq2:15!".
        /// The Band string must match exactly, so "01" would not send Q.
        /// </summary>
        private void SetEQ(string Band, double Level, double Q, UInt16 Frequency)
        {
            CommandSet(c_sEqualizerGain + Band, (Level * 2).ToString());
            CommandSet(c_sEqualizerFreq + Band, Frequency.ToString());
            if (Band == "1" || Band == "2" || Band == "3")
                CommandSet(c_sEqualizerQ + Band, (Q * 10).ToString());
        }

        /// <summary>
        /// A failed conversion of the type, such as a non-numeric reply or a value above 255,
        /// becomes CrossoverType.Invalid instead of throwing. The frequency read that follows has
        /// no such guard.
        /// </summary>
        public void GetLeftRightCrossover(ref PS21.CrossoverType Type, ref UInt16 Frequency)
        {
            m_WaitingForResponse[m_bitLeftRightCrossoverType] = true;
            CommandResponse(c_sLeftRightCrossoverType);
            try
            {
                // Casting a byte to the enum does not check that the value is defined, so an
                // in-range number outside the enum's members passes through unchanged.
                Type = (PS21.CrossoverType)Convert.ToByte(new string(m_ResponseValue));
            }
            catch
            {
                // Catch in case of numeric overflow etc.
                Type = PS21.CrossoverType.Invalid;
            }
            m_WaitingForResponse[m_bitLeftRightCrossoverFreq] = true;
            CommandResponse(c_sLeftRightCrossoverFreq);
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));
        }
        
        /// <summary>
        /// The type goes out as its numeric byte value, and the frequency as whole hertz.
        /// </summary>
        public void SetLeftRightCrossover(PS21.CrossoverType Type, UInt16 Frequency)
        {
            CommandSet(c_sLeftRightCrossoverType, ((byte)Type).ToString());
            CommandSet(c_sLeftRightCrossoverFreq, Frequency.ToString());
        }
        
        public void GetSubCrossover(ref PS21.CrossoverType Type, ref UInt16 Frequency)
        {
            m_WaitingForResponse[m_bitSubwooferCrossoverType] = true;
            CommandResponse(c_sSubwooferCrossoverType);
            try
            {
                Type = (PS21.CrossoverType)Convert.ToByte(new string(m_ResponseValue));
            }
            catch
            {
                // Catch in case of numeric overflow etc.
                Type = PS21.CrossoverType.Invalid;
            }
            m_WaitingForResponse[m_bitSubwooferCrossoverFreq] = true;
            CommandResponse(c_sSubwooferCrossoverFreq);
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));
        }
        
        public void SetSubCrossover(PS21.CrossoverType Type, UInt16 Frequency)
        {
            CommandSet(c_sSubwooferCrossoverType, ((byte)Type).ToString());
            CommandSet(c_sSubwooferCrossoverFreq, Frequency.ToString());
        }

        /// <summary>
        /// The reply counts as enabled only when its first character is '1'. Any other character,
        /// such as '0' or '2', reads as disabled.
        /// </summary>
        public Boolean HighPassFilterEnabled()
        {
            m_WaitingForResponse[m_bitOutputHighPassFilterEnable] = true;
            CommandResponse(c_sOutputHighPassFilterEnable);
            
            // An empty value, as in the frame "=sxohpf:!", leaves m_ResponseValue with length 0.
            // Indexing it then throws IndexOutOfRangeException.
            if (m_ResponseValue[0] != '1')
                return false;

            return true;
        }
        
        public void EnableHighPassFilter(Boolean Enable)
        {
            CommandSet(c_sOutputHighPassFilterEnable, Enable ? "1" : "0");
        }

        /// <summary>
        /// Both offsets use half-dB steps: "-24" becomes -12.0. There are two separate round trips.
        /// </summary>
        public void GetSpeakerOffsets(ref double LeftRightSpeaker, ref double Subwoofer)
        {
            m_WaitingForResponse[m_bitLeftRightSpeakerOffset] = true;
            CommandResponse(c_sLeftRightSpeakerOffset);
            LeftRightSpeaker = Convert.ToDouble(new string(m_ResponseValue)) / 2;
            m_WaitingForResponse[m_bitSubwooferSpeakerOffset] = true;
            CommandResponse(c_sSubwooferSpeakerOffset);
            Subwoofer = Convert.ToDouble(new string(m_ResponseValue)) / 2;
        }
        
        /// <summary>
        /// The offsets are doubled before sending, so 1.5 goes out as "3".
        /// </summary>
        public void SetSpeakerOffsets(double LeftRightSpeaker, double Subwoofer)
        {
            CommandSet(c_sLeftRightSpeakerOffset, (LeftRightSpeaker * 2).ToString());
            CommandSet(c_sSubwooferSpeakerOffset, (Subwoofer * 2).ToString());
        }

        /// <summary>
        /// The baud rate is read as a plain integer. The format reply, for example "7E1", is
        /// decoded by ParseSerialFormat, which throws AmpException for any string it does not list.
        /// </summary>
        public SerialPortParameters GetSerialConfiguration()
        {
            SerialPortParameters Params = new SerialPortParameters();
            m_WaitingForResponseCom[m_bitSerialBaudRate] = true;
            CommandResponse(c_sSerialBaudRate);
            Params.BaudRate = Convert.ToInt32(new string(m_ResponseValue));
            m_WaitingForResponseCom[m_bitSerialFormat] = true;
            CommandResponse(c_sSerialFormat);
            // These 8N1 defaults only give the ref parameters a starting value. ParseSerialFormat
            // either overwrites all three or throws.
            Parity eParity = Parity.None;
            Int32 DataBits = 8;
            StopBits eStopBits = StopBits.One;
            ParseSerialFormat(new string(m_ResponseValue), ref eParity, ref DataBits, ref eStopBits);
            Params.DataBits = DataBits;
            Params.eParity = eParity;
            Params.eStopBits = eStopBits;
            return (Params);
        }

        /// <summary>
        /// The baud rate is written before the format is validated. An unsupported combination
        /// therefore throws only after the baud rate frame has already been sent.
        /// </summary>
        public void SetSerialConfiguration(SerialPortParameters Params)
        {
            CommandSet(c_sSerialBaudRate, Params.BaudRate.ToString());
            string SerFormat;
            // The supported set is 8N1, 8N2, 7E1, 7E2, 7O1 and 7O2, matching the strings that
            // ParseSerialFormat accepts on the read side. For example, 7 data bits with Parity.Odd
            // and StopBits.Two sends "7O2".
            if (Params.DataBits == 8 && Params.eParity == Parity.None && Params.eStopBits == StopBits.One)
            {
                SerFormat = "8N1";
            }
            else if (Params.DataBits == 8 && Params.eParity == Parity.None && Params.eStopBits == StopBits.Two)
            {
                SerFormat = "8N2";
            }
            else if (Params.DataBits == 7 && Params.eParity == Parity.Even && Params.eStopBits == StopBits.One)
            {
                SerFormat = "7E1";
                }
            else if (Params.DataBits == 7 && Params.eParity == Parity.Even && Params.eStopBits == StopBits.Two)
            {
                SerFormat = "7E2";
            }
            else if (Params.DataBits == 7 && Params.eParity == Parity.Odd && Params.eStopBits == StopBits.One)
            {
                SerFormat = "7O1";
            }
            else if (Params.DataBits == 7 && Params.eParity == Parity.Odd && Params.eStopBits == StopBits.Two)
            {
                SerFormat = "7O2";
            }
            else
            {
                // This path throws ApplicationException, while the read side throws AmpException.
                // A caller catching only one of these types will not see the other.
                throw (new ApplicationException(String.Format("Setting serial port configuration failed. Invalid (Databits: {0}, Parity: {1} and/or Stopbits {2}) setting.", Params.DataBits, Params.eParity, Params.eStopBits)));
            }

            CommandSet(c_sSerialFormat, SerFormat);
        }

        /// <summary>
        /// Each address reply is checked with IPAddress.TryParse. When parsing fails, that field
        /// keeps whatever the fresh NetworkParameters instance holds, and no error is raised. On
        /// success the value is normalised through IPAddress.ToString.
        /// </summary>
        public NetworkParameters GetNetworkConfiguration()
        {
            NetworkParameters Params = new NetworkParameters();
            m_WaitingForResponseCom[m_bitNetworkIP] = true;
            CommandResponse(c_sNetworkIP);
            IPAddress IP;
            if (IPAddress.TryParse(new string(m_ResponseValue), out IP))
            {
                Params.IpAddress = IP.ToString();
            }
            m_WaitingForResponseCom[m_bitNetworkSubnetMask] = true;
            CommandResponse(c_sNetworkSubnetMask);
            IPAddress NM;
            if (IPAddress.TryParse(new string(m_ResponseValue), out NM))
            {
                Params.SubnetMask = NM.ToString();
            }
            m_WaitingForResponseCom[m_bitNetworkGateway] = true;
            CommandResponse(c_sNetworkGateway);
            IPAddress GW;
            if (IPAddress.TryParse(new string(m_ResponseValue), out GW))
            {
                Params.GatewayAddress = GW.ToString();
            }
            m_WaitingForResponseCom[m_bitNetworkPort] = true;
            CommandResponse(c_sNetworkPort);
            // Unlike the addresses, the port is converted with Convert.ToUInt16, which throws on
            // non-numeric text or on values above 65535.
            Params.Port = Convert.ToUInt16(new string(m_ResponseValue));
            return (Params);
        }

        /// <summary>
        /// The address strings are sent exactly as held in Params, with no parsing, one set frame
        /// per field.
        /// </summary>
        public void SetNetworkConfiguration(NetworkParameters Params)
        {
            CommandSet(c_sNetworkIP, Params.IpAddress);
            CommandSet(c_sNetworkSubnetMask, Params.SubnetMask);
            CommandSet(c_sNetworkGateway, Params.GatewayAddress);
 	        CommandSet(c_sNetworkPort, Params.Port.ToString());
        }

        /// <summary>
        /// The assigned addresses are returned as the raw reply text. Unlike
        /// GetNetworkConfiguration, nothing is parsed or normalised.
        /// </summary>
        public void GetIpConfig(ref string IpAddress, ref string SubnetMask, ref string GatewayAddress)
        {
            m_WaitingForResponseCom[m_bitNetworkAssignedIP] = true;
            CommandResponse(c_sNetworkAssignedIP);
            IpAddress = new string(m_ResponseValue);
            m_WaitingForResponseCom[m_bitNetworkAssignedSubnetMask] = true;
            CommandResponse(c_sNetworkAssignedSubnetMask);
            SubnetMask = new string(m_ResponseValue);
            m_WaitingForResponseCom[m_bitNetworkAssignedGateway] = true;
            CommandResponse(c_sNetworkAssignedGateway);
            GatewayAddress = new string(m_ResponseValue);
        }

        /// <summary>
        /// The delay is read as a byte, 0 to 255, and Convert.ToByte throws outside that range. The
        /// threshold is taken as is, with no halving, unlike the volume items.
        /// </summary>
        public void GetPowerSave(ref byte Delay, ref double Threshold)
        {
            m_WaitingForResponse[m_bitSleepDelay] = true;
            CommandResponse(c_sSleepDelay);
            Delay = Convert.ToByte(new string(m_ResponseValue));
            m_WaitingForResponse[m_bitSleepThreshold] = true;
            CommandResponse(c_sSleepThreshold);
            Threshold = Convert.ToDouble(new string(m_ResponseValue));
        }

        /// <summary>
        /// Both values are sent unscaled, matching GetPowerSave.
        /// </summary>
        public void SetPowerSave(byte Delay, double Threshold)
        {
            CommandSet(c_sSleepDelay, Delay.ToString());
            CommandSet(c_sSleepThreshold, Threshold.ToString());
        }

        /// <summary>
        /// Each channel needs its own round trip. Only a first character of '1' means muted. An
        /// empty reply throws when the first character is read.
        /// </summary>
        public void GetInputMutes(ref bool DigitalInput, ref bool AnalogInput)
        {
            m_WaitingForResponse[m_bitInputMuteDigital] = true;
            CommandResponse(c_sInputMute + "0");
            DigitalInput = (m_ResponseValue[0] == '1') ? true : false;

            m_WaitingForResponse[m_bitInputMuteAnalog] = true;
            CommandResponse(c_sInputMute + "1");
            AnalogInput = (m_ResponseValue[0] == '1') ? true : false;
        }

        public void SetInputMutes(bool DigitalInput, bool AnalogInput)
        {
            CommandSet(c_sInputMute + "0", DigitalInput ? "1" : "0");
            CommandSet(c_sInputMute + "1", AnalogInput ? "1" : "0");
        }

        /// <summary>
        /// This uses the same rule as the input mutes: '1' means muted, and anything else means not
        /// muted.
        /// </summary>
        public bool GetOutputMute()
        {
            m_WaitingForResponse[m_bitOutputMute] = true;
            CommandResponse(c_sOutputMute);
            if (m_ResponseValue[0] != '1')
                return false;

            return true;
        }

        public void SetOutputMute(bool Mute)
        {
            CommandSet(c_sOutputMute, Mute ? "1" : "0");
        }

        /// <summary>
        /// The rate is sent as is. The "vu" frames that follow arrive unsolicited and reach the VU
        /// callbacks through ProcessResponse, since no getter ever waits for them.
        /// </summary>
        public void SetVURate(byte Rate)
        {
            CommandSet(c_sReportRateVU, Rate.ToString());
        }
        
        #region Sub System Interactions

        /// <summary>
        /// Each Register method replaces the single stored callback for its item, and passing null
        /// stops notifications for it. The callback runs inside ProcessResponse, on whatever thread
        /// delivers bytes to Response.
        /// </summary>
        public void RegisterForVolumeChangeNotification(VolumeChange_Callback ChangeCallback)
        {
            m_VolumeChangeCallback = ChangeCallback;
        }
        
        /// <summary>
        /// All four VU slots are replaced together. A null for any of them skips that character of
        /// each "vu" frame.
        /// </summary>
        public void RegisterForVUMeterNotification(VU_Meter_Callback PostEqCallback, VU_Meter_Callback GainReductionCallback, VU_Meter_Callback PostProcLeftCallback, VU_Meter_Callback PostProcRightCallback)
        {
            m_PostEqCallback = PostEqCallback;
            m_GainReductionCallback = GainReductionCallback;
            m_PostProcLeftCallback = PostProcLeftCallback;
            m_PostProcRightCallback = PostProcRightCallback;
        }

        public void RegisterForDigitalInputVolumeChangeNotification(InputVolumeChange_Callback ChangeCallback)
        {
            m_DigitalInputVolumeChangeCallback = ChangeCallback;
        }
        
        public void RegisterForAnalogInputVolumeChangeNotification(InputVolumeChange_Callback ChangeCallback)
        {
            m_AnalogInputVolumeChangeCallback = ChangeCallback;
        }
        
        public void RegisterForDigitalInputMuteChangeNotification(InputMuteChange_Callback ChangeCallback)
        {
            m_DigitalInputMuteChangeCallback = ChangeCallback;
        }

        public void RegisterForAnalogInputMuteChangeNotification(InputMuteChange_Callback ChangeCallback)
        {
            m_AnalogInputMuteChangeCallback = ChangeCallback;
        }

        public void RegisterForOutputMuteChangeNotification(OutputMuteChange_Callback ChangeCallback)
        {
            m_OutputMuteChangeCallback = ChangeCallback;
        }

        public void RegisterForCompressorThresholdChangeNotification(CompressorChange_Callback ChangeCallback)
        {
            m_CompressorThresholdChangeCallback = ChangeCallback;
        }

        public void RegisterForCompressorRatioChangeNotification(CompressorChange_Callback ChangeCallback)
        {
            m_CompressorRatioChangeCallback = ChangeCallback;
        }
        
        public void RegisterForCompressorMakeUpVolumeChangeNotification(CompressorChange_Callback ChangeCallback)
        {
            m_CompressorMakeUpVolumeChangeCallback = ChangeCallback;
        }

        public void RegisterForCompressorAttackRateChangeNotification(CompressorRateChange_Callback ChangeCallback)
        {
            m_CompressorAttackRateChangeCallback = ChangeCallback;
        }

        public void RegisterForCompressorReleaseRateChangeNotification(CompressorRateChange_Callback ChangeCallback)
        {
            m_CompressorReleaseRateChangeCallback = ChangeCallback;
        }

        public void RegisterForStereoEffectChangeNotification(StereoEffectChange_Callback ChangeCallback)
        {
            m_StereoEffectChangeCallback = ChangeCallback;
        }
        
        public void RegisterForLowShelfEQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_LowShelfEQChangeCallback = ChangeCallback;
        }
        
        public void RegisterForLowShelfEQFrequencyChangeNotification(EQFreqChange_Callback ChangeCallback)
        {
            m_LowShelfEQFrequencyChangeCallback = ChangeCallback;
        }

        public void RegisterForMid1EQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_Mid1EQChangeCallback = ChangeCallback;
        }

        public void RegisterForMid1EQFrequencyChangeNotification(EQFreqChange_Callback ChangeCallback)
        {
            m_Mid1EQFrequencyChangeCallback = ChangeCallback;
        }

        public void RegisterForMid1EQQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_Mid1EQQChangeCallback = ChangeCallback;
        }

        public void RegisterForMid2EQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_Mid2EQChangeCallback = ChangeCallback;
        }

        public void RegisterForMid2EQFrequencyChangeNotification(EQFreqChange_Callback ChangeCallback)
        {
            m_Mid2EQFrequencyChangeCallback = ChangeCallback;
        }

        public void RegisterForMid2EQQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_Mid2EQQChangeCallback = ChangeCallback;
        }

        public void RegisterForMid3EQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_Mid3EQChangeCallback = ChangeCallback;
        }

        public void RegisterForMid3EQFrequencyChangeNotification(EQFreqChange_Callback ChangeCallback)
        {
            m_Mid3EQFrequencyChangeCallback = ChangeCallback;
        }

        public void RegisterForMid3EQQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_Mid3EQQChangeCallback = ChangeCallback;
        }

        public void RegisterForHighShelfEQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_HighShelfEQChangeCallback = ChangeCallback;
        }

        public void RegisterForHighShelfEQFrequencyChangeNotification(EQFreqChange_Callback ChangeCallback)
        {
            m_HighShelfEQFrequencyChangeCallback = ChangeCallback;
        }
        
        public void RegisterForLeftRightCrossoverFilterChangeNotification(CrossoverFilterChange_Callback ChangeCallback)
        {
            m_LeftRightCrossoverFilterChangeCallback = ChangeCallback;
        }
        
        public void RegisterForLeftRightCrossoverFrequencyChangeNotification(CrossoverFreqChange_Callback ChangeCallback)
        {
            m_LeftRightCrossoverFrequencyChangeCallback = ChangeCallback;
        }
        
        public void RegisterForSubCrossoverFilterChangeNotification(CrossoverFilterChange_Callback ChangeCallback)
        {
            m_SubCrossoverFilterChangeCallback = ChangeCallback;
        }
        
        public void RegisterForSubCrossoverFrequencyChangeNotification(CrossoverFreqChange_Callback ChangeCallback)
        {
            m_SubCrossoverFrequencyChangeCallback = ChangeCallback;
        }

        public void RegisterForLeftRightSpeakerOffsetChangeNotification(SpeakerOffsetChange_Callback ChangeCallback)
        {
            m_LeftRightSpeakerOffsetChangeCallback = ChangeCallback;
        }

        public void RegisterForSubSpeakerOffsetChangeNotification(SpeakerOffsetChange_Callback ChangeCallback)
        {
            m_SubSpeakerOffsetChangeCallback = ChangeCallback;
        }

        public void RegisterForHighPassFilterEnableChangeNotification(HighPassFilterEnableChange_Callback ChangeCallback)
        {
            m_HighPassFilterEnableChangeCallback = ChangeCallback;
        }

        public void RegisterForPowerSaveDelayChangeNotification(PowerSaveDelayChange_Callback ChangeCallback)
        {
            m_PowerSaveDelayChangeCallback = ChangeCallback;
        }

        public void RegisterForPowerSaveThresholdChangeNotification(PowerSaveThresholdChange_Callback ChangeCallback)
        {
            m_PowerSaveThresholdChangeCallback = ChangeCallback;
        }
        
        public void RegisterForSerialConfigurationBaudRateChangeNotification(SerialConfigurationBaudRateChange_Callback ChangeCallback)
        {
            m_SerialConfigurationBaudRateChangeCallback = ChangeCallback;
        }
        
        public void RegisterForSerialConfigurationChangeNotification(SerialConfigurationChange_Callback ChangeCallback)
        {
            m_SerialConfigurationChangeCallback = ChangeCallback;
        }

        #endregion Sub System Interactions

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// GetVersion splits the reply into major and minor parts by length, with the last three
        /// characters always forming the minor. For example, "1203" gives major "01" = 1 and minor
        /// "203" = 203, and "12034" gives major "12" = 12 and minor "034" = 34.
        /// </summary>
        private void GetVersion(char[] Response, ref byte MajorRev, ref byte MinorRev)
        {
            char[] MajorBuffer = new char[2];
            char[] MinorBuffer = new char[3];
            
            // With three characters or fewer, the major part is taken as "00" and the whole reply
            // is copied into the start of the minor buffer. For example, "205" gives 0.205.
            if (Response.Length <= 3)
            {
                MajorBuffer[0] = '0';
                MajorBuffer[1] = '0';
                Array.Copy(Response, MinorBuffer, Response.Length);
            }
            else if (Response.Length == 4)
            {
                // With four characters, the first one becomes the major part, padded to two digits
                // with a leading '0'.
                MajorBuffer[0] = '0';
                MajorBuffer[1] = Response[0];
                Array.Copy(Response, 1, MinorBuffer, 0 , 3);
            }
            else if (Response.Length == 5)
            {
                // With five characters, the first two are the major part and the remaining three
                // are the minor.
                Array.Copy(Response, MajorBuffer, 2);
                Array.Copy(Response, 2, MinorBuffer, 0, 3);
            }
            else
            {
                // For any other length, only a console message is written. The buffers keep their
                // default '\0' contents when they are converted below.
                Console.WriteLine("Serial interface incorrect response size to version command");
            }
            
            // Convert.ToByte throws OverflowException above 255, so a minor part such as "300"
            // fails here.
            MajorRev = Convert.ToByte(new string(MajorBuffer));
            MinorRev = Convert.ToByte(new string(MinorBuffer));
        }
        
        /// <summary>
        /// DecodeVUMeterValue maps one level character to dB on a 17-step scale, from '0' (below
        /// mute) through '9' and 'A' up to 'G' (unity). For example, 'A' returns -11.5. The steps
        /// get closer together near the top.
        /// </summary>
        private double DecodeVUMeterValue(char Value)
        {
            switch (Value)
            {
                case '0':
                    // This returns -65.0, one dB below c_fVolumeMuted, so silence sits just under
                    // the lowest volume setting.
                    return (c_fVolumeMuted - 1.0);
                case '1':
                    return (-60);
                case '2':
                    return (-48.5);
                case '3':
                    return (-38.5);
                case '4':
                    return (-31.5);
                case '5':
                    return (-26.5);
                case '6':
                    return (-22.5);
                case '7':
                    return (-19);
                case '8':
                    return (-16.5);
                case '9':
                    return (-14);
                case 'A':
                    return (-11.5);
                case 'B':
                    return (-9.5);
                case 'C':
                    return (-7.5);
                case 'D':
                    return (-5.5);
                case 'E':
                    return (-3.5);
                case 'F':
                    return (-1.5);
                case 'G':
                    return (c_fVolumeUnity);
                default:
                    // An unrecognised character, including a lowercase letter, reads as silence
                    // instead of throwing.
                    return (c_fVolumeMuted - 1.0);
            }
        }

        /// <summary>
        /// ParseSerialFormat is the inverse of the mapping in SetSerialConfiguration. The
        /// three-character code gives data bits, then a parity letter (N, E or O), then the number
        /// of stop bits. The match is exact and case-sensitive.
        /// </summary>
        private void ParseSerialFormat(string Format, ref Parity eParity, ref Int32 DataBits, ref StopBits eStopBits)
        {
            switch (Format)
            {
                case "8N1":
                    DataBits = 8;
                    eParity = Parity.None;
                    eStopBits = StopBits.One;
                    break;
                case "8N2":
                    DataBits = 8;
                    eParity = Parity.None;
                    eStopBits = StopBits.Two;
                    break;
                case "7E1":
                    DataBits = 7;
                    eParity = Parity.Even;
                    eStopBits = StopBits.One;
                    break;
                case "7E2":
                    DataBits = 7;
                    eParity = Parity.Even;
                    eStopBits = StopBits.Two;
                    break;
                case "7O1":
                    DataBits = 7;
                    eParity = Parity.Odd;
                    eStopBits = StopBits.One;
                    break;
                case "7O2":
                    DataBits = 7;
                    eParity = Parity.Odd;
                    eStopBits = StopBits.Two;
                    break;
                default:
                    // This throws AmpException. When it is reached from ProcessResponse, the
                    // exception propagates out of Response.
                    throw (new AmpException(String.Format("Getting serial port configuration failed. Invalid (Databits, Parity, Stopbits) setting: {0}", Format)));
            }
        }

        private void CommandGet(string Command)
        {
            // The frame has no separator between the command character and the item, so "ov"
            // becomes "=gov!". All the characters are ASCII, so UTF-8 encoding produces one byte
            // per character.
            string CommandString = String.Format("{0}{1}{2}{3}", c_StartChar, c_CommandGet, Command, c_CommandTermination);
            UTF8Encoding Encoder = new UTF8Encoding();
            byte[] CommandBytes = Encoder.GetBytes(CommandString);
            m_AudioController.Write(CommandBytes, CommandBytes.Length);
        }

        private void CommandSet(string Command, string Data)
        {
            // For example, CommandSet("eqf1", "1000") writes "=seqf1:1000!". The write is
            // fire-and-forget, so nothing here confirms that the device applied it.
            string CommandString = String.Format("{0}{1}{2}{3}{4}{5}", c_StartChar, c_CommandSet, Command, c_ItemValueDelimiter, Data, c_CommandTermination);
            UTF8Encoding Encoder = new UTF8Encoding();
            byte[] CommandBytes = Encoder.GetBytes(CommandString);
            m_AudioController.Write(CommandBytes, CommandBytes.Length);
        }

        /// <summary>
        /// CommandResponse is the blocking half of every getter. The caller must already have set
        /// its flag bit, or ProcessResponse will send the reply to the change callback and this
        /// wait will time out.
        /// </summary>
        private void CommandResponse(string Command)
        {
            // Resetting first discards any signal left over from an earlier reply, so the wait
            // below can be satisfied only by a reply processed after this request.
            m_ResponseWait.Reset();
            CommandGet(Command);
            // WaitOne blocks for up to c_ResponseTimeoutMS, which is 1000 ms, and returns false if
            // ProcessResponse has not called Set by then.
            if (!m_ResponseWait.WaitOne(c_ResponseTimeoutMS))
            {
                // No reply: wait for none any more (a late one is a notification), and give the caller no value
                m_WaitingForResponse = new BitVector32();
                m_WaitingForResponseEQ = new BitVector32();
                m_WaitingForResponseCom = new BitVector32();
                throw new AmpException(String.Format("Network interface timeout waiting for response to command {0}", Command));
            }
        }

        /// <summary>
        /// ResponseInit is public, so it can re-register after Disconnect. It returns the parser to
        /// StartChar so that leftover bytes from an interrupted frame are not joined onto new ones.
        /// </summary>
        public void ResponseInit()
        {
            m_ResponseState = ResponseStates.StartChar;
            m_AudioController.RegisterForReceiveData(Response);
        }

        /// <summary>
        /// Only RxBuffer[0] is examined, so each call advances the parser by exactly one byte. A
        /// delivery of several bytes would lose all but the first, and an empty buffer would throw.
        /// </summary>
        public void Response(byte[] RxBuffer)
        {
            switch (m_ResponseState)
            {
                case ResponseStates.StartChar:
                    // Bytes before a '=' are skipped, which lets the parser resynchronise after
                    // noise or a dropped frame.
                    if (RxBuffer[0] == c_StartChar)
                    {
                        m_ResponseState = ResponseStates.Command;
                        m_Item.Clear();
                        m_Value.Clear();
                    }
                    break;
                case ResponseStates.Command:
                    // Only 's' frames are parsed. A 'g' or any other byte abandons the frame, and
                    // the parser goes back to hunting for '='.
                    if (RxBuffer[0] == c_CommandSet)
                    {
                        m_ResponseState = ResponseStates.Item;
                    }
                    else
                    {
                        m_ResponseState = ResponseStates.StartChar;
                    }
                    break;
                case ResponseStates.Item:
                    // A '=' in the middle of a frame starts a new frame and discards the partial
                    // one, in both the Item and Value states.
                    if (RxBuffer[0] == c_StartChar)
                    {
                        m_ResponseState = ResponseStates.Command;
                        m_Item.Clear();
                        m_Value.Clear();
                    }
                    else if (RxBuffer[0] == c_CommandTermination)
                    {
                        // A frame that ends before any ':' has no value and is dropped without
                        // reaching ProcessResponse.
                        m_ResponseState = ResponseStates.StartChar;
                    }
                    else if (RxBuffer[0] == c_ItemValueDelimiter)
                    {
                        m_ResponseState =ResponseStates.Value;
                    }
                    else
                    {
                        m_Item.Add((char)RxBuffer[0]);
                    }
                    break;
                case ResponseStates.Value:
                    if (RxBuffer[0] == c_StartChar)
                    {
                        m_ResponseState = ResponseStates.Command;
                        m_Item.Clear();
                        m_Value.Clear();
                    }
                    else if (RxBuffer[0] == c_ItemValueDelimiter)
                    {
                        // A second ':' abandons the frame, so values can never contain ':'.
                        // Nothing is delivered, and a waiting getter times out.
                        m_ResponseState = ResponseStates.StartChar;
                    }
                    else if (RxBuffer[0] == c_CommandTermination)
                    {
                        // The state is reset only after ProcessResponse returns. If a conversion
                        // or a callback throws inside it, the parser stays in Value and keeps
                        // appending bytes. The next '!' would then resend the same item with the
                        // longer value, unless a '=' or ':' arrives first.
                        ProcessResponse((char[])m_Item.ToArray(typeof(char)), (char[])m_Value.ToArray(typeof(char)));
                        m_ResponseState = ResponseStates.StartChar;
                    }
                    else
                    {
                        m_Value.Add((char)RxBuffer[0]);
                    }
                    break;
                case ResponseStates.Idle:
                default:
                    break;
            }
        }

        /// <summary>
        /// ProcessResponse dispatches one complete frame by item name. If the matching flag bit is
        /// set, the value is stored in m_ResponseValue, the bit is cleared and the waiting getter
        /// is released. Otherwise the value is converted and passed to the item's callback, if one
        /// is registered. The store happens before Set, so the woken getter always sees the new
        /// value.
        /// </summary>
        private void ProcessResponse(char[] Item, char[] Value)
        {
            string sItem = new string(Item);
            switch (sItem)
            {
                // Version replies complete unconditionally, without checking m_bitVersion. Any
                // version frame, solicited or not, overwrites m_ResponseValue and signals the
                // event.
                case c_sBootloaderVer:
                case c_sCpuVer:
                case c_sDsp1Ver:
                case c_sDsp2Ver:
                    m_ResponseValue = Value;
                    m_WaitingForResponse[m_bitVersion] = false;
                    m_ResponseWait.Set();
                    break;
                // Clock source frames only ever complete a waiting get. When no get is waiting
                // they are ignored, because no callback exists for them.
                case c_sClockSource:
                    if (m_WaitingForResponse[m_bitClockSource])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitClockSource] = false;
                        m_ResponseWait.Set();
                    }
                    break;
                case c_sInputVolumes + "0":
                    // When the flag is clear, the same frame counts as a change notification. The
                    // conversion in the callback branch matches the getter's, so "-21" reaches the
                    // callback as -10.5.
                    if (m_WaitingForResponse[m_bitInputVolumeDigital])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitInputVolumeDigital] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_DigitalInputVolumeChangeCallback != null)
                        {
                            m_DigitalInputVolumeChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sInputVolumes + "1":
                    if (m_WaitingForResponse[m_bitInputVolumeAnalog])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitInputVolumeAnalog] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_AnalogInputVolumeChangeCallback != null)
                        {
                            m_AnalogInputVolumeChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sInputMute + "0":
                    if (m_WaitingForResponse[m_bitInputMuteDigital])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitInputMuteDigital] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_DigitalInputMuteChangeCallback != null)
                        {
                            // An empty value throws IndexOutOfRangeException here, because the
                            // first character is read without a length check.
                            m_DigitalInputMuteChangeCallback((Value[0] == '1') ? true : false);
                        }
                    }
                    break;
                case c_sInputMute + "1":
                    if (m_WaitingForResponse[m_bitInputMuteAnalog])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitInputMuteAnalog] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_AnalogInputMuteChangeCallback != null)
                        {
                            m_AnalogInputMuteChangeCallback((Value[0] == '1') ? true : false);
                        }
                    }
                    break;
                case c_sOutputVolume:
                    if (m_WaitingForResponse[m_bitOutputVolume])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitOutputVolume] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_VolumeChangeCallback != null)
                        {
                            // The output volume notification goes to m_VolumeChangeCallback, the
                            // single callback registered by RegisterForVolumeChangeNotification.
                            m_VolumeChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sOutputMute:
                    if (m_WaitingForResponse[m_bitOutputMute])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitOutputMute] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_OutputMuteChangeCallback != null)
                        {
                            m_OutputMuteChangeCallback((Value[0] == '1') ? true : false);
                        }
                    }
                    break;
                case c_sCompressorThreshold:
                    if (m_WaitingForResponse[m_bitCompressorThreshold])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitCompressorThreshold] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_CompressorThresholdChangeCallback != null)
                        {
                            m_CompressorThresholdChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sCompressorRatio:
                    if (m_WaitingForResponse[m_bitCompressorRatio])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitCompressorRatio] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_CompressorRatioChangeCallback != null)
                        {
                            m_CompressorRatioChangeCallback(Convert.ToDouble(new string(Value)) / 10);
                        }
                    }
                    break;
                case c_sCompressorAttackRate:
                    if (m_WaitingForResponse[m_bitCompressorAttackRate])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitCompressorAttackRate] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_CompressorAttackRateChangeCallback != null)
                        {
                            // The raw value is doubled to match GetCompressor, so "7" is reported
                            // as 14. The cast back to UInt16 wraps for raw values above 32767.
                            m_CompressorAttackRateChangeCallback((UInt16)(Convert.ToUInt16(new string(Value)) * 2));
                        }
                    }
                    break;
                case c_sCompressorReleaseRate:
                    if (m_WaitingForResponse[m_bitCompressorReleaseRate])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitCompressorReleaseRate] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_CompressorReleaseRateChangeCallback != null)
                        {
                            m_CompressorReleaseRateChangeCallback((UInt16)(Convert.ToUInt16(new string(Value)) * 10));
                        }
                    }
                    break;
                case c_sCompressorMakeUpVolume:
                    if (m_WaitingForResponse[m_bitCompressorMakeupVolume])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitCompressorMakeupVolume] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_CompressorMakeUpVolumeChangeCallback != null)
                        {
                            m_CompressorMakeUpVolumeChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sStereoEffect:
                    if (m_WaitingForResponse[m_bitStereoEffect])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitStereoEffect] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_StereoEffectChangeCallback != null)
                        {
                            m_StereoEffectChangeCallback(Convert.ToSByte(new string(Value)));
                        }
                    }
                    break;
                case c_sEqualizerGain + "0":
                    // The EQ items check m_WaitingForResponseEQ rather than m_WaitingForResponse,
                    // because their masks are only meaningful in that vector.
                    if (m_WaitingForResponseEQ[m_bitGainLow])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitGainLow] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_LowShelfEQChangeCallback != null)
                        {
                            m_LowShelfEQChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sEqualizerGain + "1":
                    if (m_WaitingForResponseEQ[m_bitGainMid1])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitGainMid1] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_Mid1EQChangeCallback != null)
                        {
                            m_Mid1EQChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sEqualizerGain + "2":
                    if (m_WaitingForResponseEQ[m_bitGainMid2])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitGainMid2] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_Mid2EQChangeCallback != null)
                        {
                            m_Mid2EQChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sEqualizerGain + "3":
                    if (m_WaitingForResponseEQ[m_bitGainMid3])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitGainMid3] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_Mid3EQChangeCallback != null)
                        {
                            m_Mid3EQChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sEqualizerGain + "4":
                    if (m_WaitingForResponseEQ[m_bitGainHigh])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitGainHigh] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_HighShelfEQChangeCallback != null)
                        {
                            m_HighShelfEQChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sEqualizerFreq + "0":
                    if (m_WaitingForResponseEQ[m_bitFreqLow])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitFreqLow] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_LowShelfEQFrequencyChangeCallback != null)
                        {
                            // Frequencies are passed through unscaled, as whole hertz.
                            m_LowShelfEQFrequencyChangeCallback(Convert.ToUInt16(new string(Value)));
                        }
                    }
                    break;
                case c_sEqualizerFreq + "1":
                    if (m_WaitingForResponseEQ[m_bitFreqMid1])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitFreqMid1] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_Mid1EQFrequencyChangeCallback != null)
                        {
                            m_Mid1EQFrequencyChangeCallback(Convert.ToUInt16(new string(Value)));
                        }
                    }
                    break;
                case c_sEqualizerFreq + "2":
                    if (m_WaitingForResponseEQ[m_bitFreqMid2])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitFreqMid2] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_Mid2EQFrequencyChangeCallback != null)
                        {
                            m_Mid2EQFrequencyChangeCallback(Convert.ToUInt16(new string(Value)));
                        }
                    }
                    break;
                case c_sEqualizerFreq + "3":
                    if (m_WaitingForResponseEQ[m_bitFreqMid3])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitFreqMid3] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_Mid3EQFrequencyChangeCallback != null)
                        {
                            m_Mid3EQFrequencyChangeCallback(Convert.ToUInt16(new string(Value)));
                        }
                    }
                    break;
                case c_sEqualizerFreq + "4":
                    if (m_WaitingForResponseEQ[m_bitFreqHigh])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitFreqHigh] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_HighShelfEQFrequencyChangeCallback != null)
                        {
                            m_HighShelfEQFrequencyChangeCallback(Convert.ToUInt16(new string(Value)));
                        }
                    }
                    break;
                case c_sEqualizerQ + "1":
                    if (m_WaitingForResponseEQ[m_bitQMid1])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitQMid1] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_Mid1EQQChangeCallback != null)
                        {
                            // Q notifications are divided by 10, the same as the getters: "15"
                            // becomes 1.5.
                            m_Mid1EQQChangeCallback(Convert.ToDouble(new string(Value)) / 10);
                        }
                    }
                    break;
                case c_sEqualizerQ + "2":
                    if (m_WaitingForResponseEQ[m_bitQMid2])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitQMid2] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_Mid2EQQChangeCallback != null)
                        {
                            m_Mid2EQQChangeCallback(Convert.ToDouble(new string(Value)) / 10);
                        }
                    }
                    break;
                case c_sEqualizerQ + "3":
                    if (m_WaitingForResponseEQ[m_bitQMid3])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseEQ[m_bitQMid3] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_Mid3EQQChangeCallback != null)
                        {
                            m_Mid3EQQChangeCallback(Convert.ToDouble(new string(Value)) / 10);
                        }
                    }
                    break;
                case c_sLeftRightCrossoverType:
                    if (m_WaitingForResponse[m_bitLeftRightCrossoverType])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitLeftRightCrossoverType] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_LeftRightCrossoverFilterChangeCallback != null)
                        {
                            // Unlike the getter, this path converts with Convert.ToInt32 and has
                            // no catch, so it never maps a value to CrossoverType.Invalid.
                            m_LeftRightCrossoverFilterChangeCallback((PS21.CrossoverType)Convert.ToInt32(new string(Value)));
                        }
                    }
                    break;
                case c_sLeftRightCrossoverFreq:
                    if (m_WaitingForResponse[m_bitLeftRightCrossoverFreq])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitLeftRightCrossoverFreq] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_LeftRightCrossoverFrequencyChangeCallback != null)
                        {
                            m_LeftRightCrossoverFrequencyChangeCallback(Convert.ToUInt16(new string(Value)));
                        }
                    }
                    break;
                case c_sSubwooferCrossoverType:
                    if (m_WaitingForResponse[m_bitSubwooferCrossoverType])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitSubwooferCrossoverType] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_SubCrossoverFilterChangeCallback != null)
                        {
                            m_SubCrossoverFilterChangeCallback((PS21.CrossoverType)Convert.ToInt32(new string(Value)));
                        }
                    }
                    break;
                case c_sSubwooferCrossoverFreq:
                    if (m_WaitingForResponse[m_bitSubwooferCrossoverFreq])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitSubwooferCrossoverFreq] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_SubCrossoverFrequencyChangeCallback != null)
                        {
                            m_SubCrossoverFrequencyChangeCallback(Convert.ToUInt16(new string(Value)));
                        }
                    }
                    break;
                case c_sOutputHighPassFilterEnable:
                    if (m_WaitingForResponse[m_bitOutputHighPassFilterEnable])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitOutputHighPassFilterEnable] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_HighPassFilterEnableChangeCallback != null)
                        {
                            m_HighPassFilterEnableChangeCallback((Value[0] == '1') ? true : false);
                        }
                    }
                    break;
                case c_sLeftRightSpeakerOffset:
                   if (m_WaitingForResponse[m_bitLeftRightSpeakerOffset])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitLeftRightSpeakerOffset] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_LeftRightSpeakerOffsetChangeCallback != null)
                        {
                            m_LeftRightSpeakerOffsetChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sSubwooferSpeakerOffset:
                    if (m_WaitingForResponse[m_bitSubwooferSpeakerOffset])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitSubwooferSpeakerOffset] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_SubSpeakerOffsetChangeCallback != null)
                        {
                            m_SubSpeakerOffsetChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                        }
                    }
                    break;
                case c_sSleepDelay:
                    if (m_WaitingForResponse[m_bitSleepDelay])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitSleepDelay] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_PowerSaveDelayChangeCallback != null)
                        {
                            m_PowerSaveDelayChangeCallback(Convert.ToByte(new string(Value)));
                        }
                    }
                    break;
                case c_sSleepThreshold:
                    if (m_WaitingForResponse[m_bitSleepThreshold])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitSleepThreshold] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_PowerSaveThresholdChangeCallback != null)
                        {
                            // The sleep threshold is passed through unscaled, matching
                            // GetPowerSave.
                            m_PowerSaveThresholdChangeCallback(Convert.ToDouble(new string(Value)));
                        }
                    }
                    break;
                case c_sSerialBaudRate:
                    // The serial and network items check m_WaitingForResponseCom, the third flag
                    // vector.
                    if (m_WaitingForResponseCom[m_bitSerialBaudRate])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseCom[m_bitSerialBaudRate] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_SerialConfigurationBaudRateChangeCallback != null)
                        {
                            m_SerialConfigurationBaudRateChangeCallback(Convert.ToInt32(new string(Value)));
                        }
                    }
                    break;
                case c_sSerialFormat:
                    if (m_WaitingForResponseCom[m_bitSerialFormat])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseCom[m_bitSerialFormat] = false;
                        m_ResponseWait.Set();
                    }
                    else
                    {
                        if (m_SerialConfigurationChangeCallback != null)
                        {
                            Parity eParity = Parity.None;
                            int DataBits = 8;
                            StopBits eStopBits = StopBits.One;
                            // An unknown format string makes ParseSerialFormat throw here, inside
                            // the receive handler, before the callback runs.
                            ParseSerialFormat(new string(Value), ref eParity, ref DataBits, ref eStopBits);
                            m_SerialConfigurationChangeCallback(eParity, DataBits, eStopBits, Handshake.None);
                        }
                    }
                    break;
                case c_sNetworkIP:
                    // The network items have no callbacks. An unsolicited frame for any of them is
                    // ignored, and only a waiting GetNetworkConfiguration or GetIpConfig consumes
                    // it.
                    if (m_WaitingForResponseCom[m_bitNetworkIP])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseCom[m_bitNetworkIP] = false;
                        m_ResponseWait.Set();
                    }
                    break;
                case c_sNetworkSubnetMask:
                    if (m_WaitingForResponseCom[m_bitNetworkSubnetMask])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseCom[m_bitNetworkSubnetMask] = false;
                        m_ResponseWait.Set();
                    }
                    break;
                case c_sNetworkGateway:
                    if (m_WaitingForResponseCom[m_bitNetworkGateway])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseCom[m_bitNetworkGateway] = false;
                        m_ResponseWait.Set();
                    }
                    break;
                case c_sNetworkPort:
                    if (m_WaitingForResponseCom[m_bitNetworkPort])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseCom[m_bitNetworkPort] = false;
                        m_ResponseWait.Set();
                    }
                    break;
                case c_sNetworkAssignedIP:
                    if (m_WaitingForResponseCom[m_bitNetworkAssignedIP])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseCom[m_bitNetworkAssignedIP] = false;
                        m_ResponseWait.Set();
                    }
                    break;
                case c_sNetworkAssignedSubnetMask:
                    if (m_WaitingForResponseCom[m_bitNetworkAssignedSubnetMask])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseCom[m_bitNetworkAssignedSubnetMask] = false;
                        m_ResponseWait.Set();
                    }
                    break;
                case c_sNetworkAssignedGateway:
                    if (m_WaitingForResponseCom[m_bitNetworkAssignedGateway])
                    {
                        m_ResponseValue = Value;
                        m_WaitingForResponseCom[m_bitNetworkAssignedGateway] = false;
                        m_ResponseWait.Set();
                    }
                    break;
                case c_sVU:
                    // The value must have at least four characters, or indexing past its end
                    // throws partway through. Callbacks for earlier characters will already have
                    // run by then. The characters map in order: [0] post-EQ, [1] gain reduction,
                    // [2] post-processing left, [3] post-processing right.
                    if (m_PostEqCallback != null)
                    {
                        m_PostEqCallback(DecodeVUMeterValue(Value[0]));
                    }
                    if (m_GainReductionCallback != null)
                    {
                        m_GainReductionCallback(DecodeVUMeterValue(Value[1]));
                    }
                    if (m_PostProcLeftCallback != null)
                    {
                        m_PostProcLeftCallback(DecodeVUMeterValue(Value[2]));
                    }
                    if (m_PostProcRightCallback != null)
                    {
                        m_PostProcRightCallback(DecodeVUMeterValue(Value[3]));
                    }
                    break;
                default:
                    // Items with no case, including any reply to a set frame the device might echo
                    // for reboot or preset items, are dropped silently.
                    break;
            }
        }
        
        /// <summary>
        /// This handler matches the BackgroundWorker RunWorkerCompleted signature and only reports
        /// how the worker ended, writing to the console. An error takes priority over cancellation,
        /// and normal completion prints the end message.
        /// </summary>
        private void ResponseThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Console.WriteLine(String.Format("Serial Interface Response Thread Error: {0}", e.Error.Message));
            }
            else if (e.Cancelled)
            {
                Console.WriteLine("Serial Interface Response Thread Cancelled");
            }
            else
            {
                Console.WriteLine("Serial Interface Response Thread End");
            }
        }

        #endregion Private Methods
    }
}
