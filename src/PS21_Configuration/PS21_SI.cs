/*
 * Wraps a serial link to an amplifier in blocking getters, setters that do not wait, and change
 * notifications, all sent as short text frames such as =gov! for a get and =sov:-20! for a set.
 * The constructor starts a BackgroundWorker that reads one byte at a time, assembles the amp's
 * set-frames and passes each item and value to ProcessResponse. A getter first sets its bit in one
 * of three BitVector32 flag words, sends a get, then waits on an AutoResetEvent. ProcessResponse
 * stores the reply in m_ResponseValue, clears the bit and signals. Most frames whose bit is clear
 * are treated as unrequested changes and handed, scaled, to a registered callback. Disconnect
 * cancels the worker and waits until it has ended.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Threading;
using System.Text;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Net;

namespace PS21_Configuration
{
    /// <summary>
    /// This module provides a layer of abstraction from the serial interface.
    /// Maintains a logical relationship between the commands and responses
    /// </summary>
    class PS21_SI
    {
        // Volume Limits
        public const double c_fVolumeMuted = -64;                   //!< Implies mute in functions UPDATE MUTE IF THIS CHANGES
        /// <summary>
        /// DecodeVUMeterValue returns this for the top meter step 'G', and c_fVolumeMuted - 1 (-65)
        /// for the bottom step and for unknown characters.
        /// </summary>
        public const double c_fVolumeUnity = 0;                        //!< Unity gain for volume settings
        public const double c_fVolumeMax = 24;                         //!< Max volume for volume settings

        //- Compressor Sensitivity Bounds
        public const byte c_fCompSensitivityMin = 1;                //!< Minimum compressor volume percent
        public const byte c_fCompSensitivityMax = 100;              //!< Maximum compressor volume percent

        // Compressor Threshold
        public const double c_fCompThresholdMin = -64;              //!< Minimum compressor threshold gain 
        public const double c_fCompThresholdMax = 0;                //!< Maximum compressor threshold gain 

        // Compressor Ratio
        public const double c_fCompRatioMin = 1;                       //!< Minimum ratio for compressor
        public const double c_fCompRatioMax = 10;                       //!< Maximum ratio for compressor

        // Compressor Attack Rate
        public const UInt16 c_fCompAttackRateMin = 1;               //!< Minimum normal attack rate for compressor
        public const UInt16 c_fCompAttackRateMax = 200;             //!< Maximum normal attack rate for compressor

        // Compressor Release Rate
        public const UInt16 c_fCompReleaseRateMin = 10;             //!< Minimum release rate for compressor in ms
        public const UInt16 c_fCompReleaseRateMax = 2000;           //!< Maximum release rate for compressor in ms

        // Compressor Make-Up Volume
        public const double c_fCompMakeUpVolMin = -40;              //!< Minimum compressor make up volume gain 
        public const double c_fCompMakeUpVolMax = 40;               //!< Maximum compressor make up volume gain 

        // EQ Levels
        public const double c_fEQ_LevelMin = -12;                  //!< Minimum EQ level gain 
        public const double c_fEQ_LevelMax = 12;                 //!< Maximum EQ level gain 

        // EQ Q(only for mids)
        public const double c_fEQ_QMin = 0.1;                       //!< Minimum EQ Q
        public const double c_fEQ_QMax = 10;                        //!< Maximum EQ Q

        // EQ Frequencies  
        public const UInt16 c_fEQ_FrequencyMin = 20;               //!< Minimum EQ frequency
        public const UInt16 c_fEQ_FrequencyMax = 20000;            //!< Maximum EQ frequency

        // Crossover Frequencies
        public const UInt16 c_fCrossoverFrequencyMin = 20;         //!< Minimum crossover frequency
        public const UInt16 c_fCrossoverFrequencyMax = 20000;      //!< Maximum crossover frequency

        // Speaker Offset
        public const double c_fSpeakerOffsetMin = -64;             //!< Minimum speaker offset level, minimum below this value is mute
        public const double c_fSpeakerOffsetMax = 12;                //!< Maximum speaker offset level

        // Stereo
        public const SByte c_nStereoEffectMin = -100;               //!< Minimum value for stereo effect (100% Sum Mode)
        public const SByte c_nStereoEffectMax = 100;                //!< Maximum value for stereo effect (100% Diff Mode)

        // Powersave                
        public const byte c_nPowerSaveDelayMin = 0;                //!< Minimum value for power save delay
        public const byte c_nPowerSaveDelayMax = 120;              //!< Maximum value for power save delay

        /// <summary>
        /// The sleep threshold is sent and read as plain decimal text with no halving or doubling,
        /// unlike the other gain-style values in this class.
        /// </summary>
        public const double c_fPowerSaveThresholdMin = -80; //!< Minimum limit in dBFs for power save threshold
        public const double c_fPowerSaveThresholdMax = -30;     //!< Maximum limit in dBFs for power save threshold

        /// <summary>
        /// The single port shared by both threads: setters and getters write frames to it from the
        /// caller's thread while the worker's Response loop reads from it.
        /// </summary>
        SerialComPort m_AudioController;

        /// <summary>
        /// Auto-reset: one Set releases one WaitOne in CommandResponse and returns the event to
        /// unsignalled, so each reply can end at most one wait.
        /// </summary>
        private AutoResetEvent m_ResponseWait = new AutoResetEvent(false);
        /// <summary>
        /// A getter that has not been signalled within this many milliseconds clears all pending
        /// bits and throws AmpException from CommandResponse.
        /// </summary>
        private const int c_ResponseTimeoutMS = 1000;           //!< Number of milliseconds to wait for a response
        /// <summary>
        /// Null means no reader is running; ResponseInit only creates a worker while this is null,
        /// and Disconnect keeps pumping messages until it becomes null again.
        /// </summary>
        BackgroundWorker m_ResponseThread = null;

        /// <summary>
        /// A get goes out as start, 'g', item, '!'; a set as start, 's', item, ':', value, '!'. For
        /// example, SetOutputVolume(-10) sends =sov:-20!, and the reader parses the same shape
        /// coming back.
        /// </summary>
        const char c_StartChar = '=';           //!< Start character for all commands/responses
        /// <summary>
        /// The only command letter the reader accepts from the amp; a frame from the amp carrying
        /// c_CommandGet is dropped in Response.
        /// </summary>
        const char c_CommandSet = 's';         //!< Command character indicates set
        const char c_CommandGet = 'g';         //!< Command character indicates get
        /// <summary>
        /// In Response a second delimiter inside a value abandons the frame, so values cannot
        /// contain this character.
        /// </summary>
        const char c_ItemValueDelimiter = ':';  //!< Character that seperates items and values
        const char c_CommandTermination = '!'; //!< Character that indicates the end of a command
        const string c_sBootloaderVer = "verboot";                    //!< Ask about the bootloader version
        const string c_sCpuVer = "vercpu";                    //!< Ask about the CPU version
        const string c_sDsp1Ver = "verdsp1";                    //!< Ask about the DSP version
        const string c_sDsp2Ver = "verdsp2";                    //!< Ask about the DSP version
        const string c_sClockSource = "cs";                       //!< Ask about the clock source
        const string c_sInputMute = "imute";                     //!< Ask about the input mutes
        const string c_sOutputMute = "omute";                     //!< Ask about the output mutes
        const string c_sInputVolumes = "iv";                        //!< Ask about the input volumes
        const string c_sOutputVolume = "ov";                        //!< Ask about the preAMP volume
        const string c_sEqualizerGain = "eq";                      //!< Ask about the parametric equalizer gain 
        const string c_sEqualizerFreq = "eqf";                       //!< Ask about the parametric equalizer frequency
        const string c_sEqualizerQ = "eqq";                            //!< Ask about the parametric equalizer Q
        const string c_sStereoEffect = "steff";                  //!< Ask about the stereo effect
        const string c_sCompressorThreshold = "cpthr";               //!< Ask about the compressor threshold
        const string c_sCompressorRatio = "cprat";          //!< Ask about the compressor ratio
        const string c_sCompressorAttackRate = "cpatt";        //!< Ask about the compressor attack rate
        const string c_sCompressorReleaseRate = "cprel";      //!< Ask about the compressor release rate
        const string c_sCompressorMakeUpVolume = "cpmak";    //!< Ask about the compressor make-up volume
        const string c_sReportRateVU = "vurat";                     //!< Ask about the VU meter report rate
        /// <summary>
        /// Listed so that ProcessResponse can route the four-character meter frame; it has no bit,
        /// so every vu frame goes straight to the meter callbacks.
        /// </summary>
        const string c_sVU = "vu";                                         //!< Not a command, just an item response
        const string c_sLeftRightCrossoverType = "xomtype";     //!< Ask about the left/right crossover type
        const string c_sLeftRightCrossoverFreq = "xomf";          //!< Ask about the left/right crossover frequency
        const string c_sSubwooferCrossoverType = "xostype";       //!< Ask about the subwoofer crossover type
        const string c_sSubwooferCrossoverFreq = "xosf";            //!< Ask about the subwoofer crossover frequency
        const string c_sOutputHighPassFilterEnable = "xohpf"; //!< Ask about the highpass filter enable
        const string c_sLeftRightSpeakerOffset = "spmoff";    //!< Ask about the left/right speaker offset
        const string c_sSubwooferSpeakerOffset = "spsoff";      //!< Ask about the subwoofer speaker offset
        const string c_sSleepDelay = "sleepdly";                      //!< Ask about the power save delay
        const string c_sSleepThreshold = "sleepthr";                //!< Ask about the power save threshold
        const string c_sSerialBaudRate = "serbaud";                  //!< Ask about the serial port communication speed.
        const string c_sSerialFormat = "serfmt";                    //!< Ask about the serial port format
        const string c_sNetworkIP = "netip";                       //!< Ask about the ip address
        const string c_sNetworkSubnetMask = "netsubm";              //!< Ask about the network subnet mask
        const string c_sNetworkGateway = "netgw";                    //!< Ask about the default gateway
        const string c_sNetworkPort = "netport";                      //!< Ask about the default port
        /// <summary>
        /// The three assigned-address items are read back by GetIpConfig as raw text, while the
        /// configured ones above are read by GetNetworkConfiguration through IPAddress parsing.
        /// </summary>
        const string c_sNetworkAssignedIP = "netasgip";              //!< Ask about the ip address
        const string c_sNetworkAssignedSubnetMask = "netasgsubm";   //!< Ask about the network subnet mask
        const string c_sNetworkAssignedGateway = "netasggw";         //!< Ask about the default gateway
        /// <summary>
        /// Reboot sends this item with the value 1 and does not wait for any answer.
        /// </summary>
        const string c_sNetworkReboot = "reboot";                         //!< Causes the amp to reboot
        /// <summary>
        /// Both factory and user presets are loaded through this item; only the value differs, so
        /// the preset strings below are what tell them apart.
        /// </summary>
        const string c_sNetworkLoadConfig = "lprs";                      //!< Used to cause loading of user presets
        const string c_sNetworkSaveConfig = "sprs";                      //!< Used to cause saving of user presets
        /// <summary>
        /// FactoryPreset sends these as the value of c_sNetworkLoadConfig for choices 1 to 3.
        /// </summary>
        const string c_sFactoryPreset1 = "11";
        const string c_sFactoryPreset2 = "12";
        const string c_sFactoryPreset3 = "13";
        /// <summary>
        /// UserPreset and SaveUserPreset send these for choices 1 to 4, with the load item and the
        /// save item respectively.
        /// </summary>
        const string c_sUserPreset1 = "1";
        const string c_sUserPreset2 = "2";
        const string c_sUserPreset3 = "3";
        const string c_sUserPreset4 = "4";

        // Bits for all of the commands to set up the WaitingForResponse array
        private int m_bitVersion;
        /// <summary>
        /// Each of these holds a one-bit mask built in the constructor. A set bit in
        /// m_WaitingForResponse means a getter is blocked on that item's reply, and ProcessResponse
        /// uses it to decide between reply and notification.
        /// </summary>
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

        // Bits for all of the EQ commands to set up second WaitingForResponse array
        private int m_bitGainLow;
        /// <summary>
        /// These masks index m_WaitingForResponseEQ, not m_WaitingForResponse; their numeric values
        /// overlap with the masks above, so each mask is meaningful only with its own vector.
        /// </summary>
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

        // Bits for all of the serial setup commands to set up third WaitingForResponse array
        private int m_bitSerialBaudRate;
        /// <summary>
        /// The two serial masks and the network masks below are all built in one chain and share
        /// m_WaitingForResponseCom.
        /// </summary>
        private int m_bitSerialFormat;

        // Bits for all of the network setup commands to set up third WaitingForResponse array
        private int m_bitNetworkIP;
        /// <summary>
        /// These continue the chain started by the serial masks, so they occupy the higher bits of
        /// m_WaitingForResponseCom instead of restarting at bit 0.
        /// </summary>
        private int m_bitNetworkSubnetMask;
        private int m_bitNetworkGateway;
        private int m_bitNetworkPort;
        private int m_bitNetworkAssignedIP;
        private int m_bitNetworkAssignedSubnetMask;
        private int m_bitNetworkAssignedGateway;

        // This class determines what response to wait for from the amp
        // It saves us from creating a thread for each command
        private BitVector32 m_WaitingForResponse;
        /// <summary>
        /// The three vectors start at zero (nothing pending). CommandResponse replaces all three
        /// with new empty vectors on a timeout, which cancels every pending wait at once.
        /// </summary>
        private BitVector32 m_WaitingForResponseEQ;
        private BitVector32 m_WaitingForResponseCom;

        /// <summary>
        /// The reply is parsed by the getter after WaitOne returns. The next reply overwrites it,
        /// so each getter parses its value before it sends its next command.
        /// </summary>
        char[] m_ResponseValue;                                         //!< The response value will be stored here after the Response_Completed event is triggered

        /// <summary>
        /// States of the frame parser in Response: StartChar hunts for '=', Command expects 's',
        /// Item gathers the name up to ':', and Value gathers characters up to '!'.
        /// </summary>
        enum ResponseStates
        {
            Idle,
            StartChar,
            Command,
            Item,
            Value
        }

        /// <summary>
        /// Each registered callback runs on the worker thread inside ProcessResponse, only for
        /// frames that arrive while the matching bit is clear, and receives the value scaled the
        /// same way the getter scales it.
        /// </summary>
        public delegate void VolumeChange_Callback(double Value);
        private VolumeChange_Callback m_VolumeChangeCallback;
        /// <summary>
        /// The four meter callbacks each receive one decoded character of a vu frame, in the order
        /// post-EQ, gain reduction, left, right.
        /// </summary>
        public delegate void VU_Meter_Callback(double Value);
        private VU_Meter_Callback m_PostEqCallback;
        private VU_Meter_Callback m_GainReductionCallback;
        private VU_Meter_Callback m_PostProcLeftCallback;
        private VU_Meter_Callback m_PostProcRightCallback;
        /// <summary>
        /// Input volumes arrive as half-steps; the callback receives the wire number divided by
        /// two.
        /// </summary>
        public delegate void InputVolumeChange_Callback(double Volume);
        private InputVolumeChange_Callback m_DigitalInputVolumeChangeCallback;
        private InputVolumeChange_Callback m_AnalogInputVolumeChangeCallback;
        /// <summary>
        /// Mute callbacks receive true only when the first value character is '1'.
        /// </summary>
        public delegate void InputMuteChange_Callback(bool Mute);
        private InputMuteChange_Callback m_DigitalInputMuteChangeCallback;
        private InputMuteChange_Callback m_AnalogInputMuteChangeCallback;
        public delegate void OutputMuteChange_Callback(bool Mute);
        private OutputMuteChange_Callback m_OutputMuteChangeCallback;
        public delegate void CompressorChange_Callback(double Value);
        private CompressorChange_Callback m_CompressorThresholdChangeCallback;
        private CompressorChange_Callback m_CompressorRatioChangeCallback;
        private CompressorChange_Callback m_CompressorMakeUpVolumeChangeCallback;
        /// <summary>
        /// Attack rates reach this callback as the wire number times two and release rates as the
        /// wire number times ten.
        /// </summary>
        public delegate void CompressorRateChange_Callback(ushort Rate);
        private CompressorRateChange_Callback m_CompressorAttackRateChangeCallback;
        private CompressorRateChange_Callback m_CompressorReleaseRateChangeCallback;
        /// <summary>
        /// The stereo effect is passed through unscaled as a signed byte.
        /// </summary>
        public delegate void StereoEffectChange_Callback(sbyte Value);
        private StereoEffectChange_Callback m_StereoEffectChangeCallback;
        /// <summary>
        /// EQ gains reach this callback halved, and mid-band Q values divided by ten; both use this
        /// same delegate type.
        /// </summary>
        public delegate void EQChange_Callback(double Value);
        private EQChange_Callback m_LowShelfEQChangeCallback;
        /// <summary>
        /// EQ frequencies are passed through unscaled.
        /// </summary>
        public delegate void EQFreqChange_Callback(UInt16 Value);
        private EQFreqChange_Callback m_LowShelfEQFrequencyChangeCallback;
        private EQChange_Callback m_Mid1EQChangeCallback;
        private EQFreqChange_Callback m_Mid1EQFrequencyChangeCallback;
        private EQChange_Callback m_Mid1EQQChangeCallback;
        private EQChange_Callback m_Mid2EQChangeCallback;
        private EQFreqChange_Callback m_Mid2EQFrequencyChangeCallback;
        private EQChange_Callback m_Mid2EQQChangeCallback;
        private EQChange_Callback m_Mid3EQChangeCallback;
        private EQFreqChange_Callback m_Mid3EQFrequencyChangeCallback;
        private EQChange_Callback m_Mid3EQQChangeCallback;
        private EQChange_Callback m_HighShelfEQChangeCallback;
        private EQFreqChange_Callback m_HighShelfEQFrequencyChangeCallback;
        /// <summary>
        /// Notifications cast the parsed number straight to the enum, without the Invalid fallback
        /// that the crossover getters apply when parsing fails.
        /// </summary>
        public delegate void CrossoverFilterChange_Callback(PS21.CrossoverType Type);
        private CrossoverFilterChange_Callback m_LeftRightCrossoverFilterChangeCallback;
        /// <summary>
        /// Crossover frequencies are passed through unscaled.
        /// </summary>
        public delegate void CrossoverFreqChange_Callback(UInt16 Frequency);
        private CrossoverFreqChange_Callback m_LeftRightCrossoverFrequencyChangeCallback;
        private CrossoverFilterChange_Callback m_SubCrossoverFilterChangeCallback;
        private CrossoverFreqChange_Callback m_SubCrossoverFrequencyChangeCallback;
        /// <summary>
        /// Speaker offsets reach this callback halved, like the volumes.
        /// </summary>
        public delegate void SpeakerOffsetChange_Callback(double Value);
        private SpeakerOffsetChange_Callback m_LeftRightSpeakerOffsetChangeCallback;
        private SpeakerOffsetChange_Callback m_SubSpeakerOffsetChangeCallback;
        public delegate void HighPassFilterEnableChange_Callback(bool Enable);
        private HighPassFilterEnableChange_Callback m_HighPassFilterEnableChangeCallback;
        public delegate void PowerSaveDelayChange_Callback(byte Delay);
        private PowerSaveDelayChange_Callback m_PowerSaveDelayChangeCallback;
        public delegate void PowerSaveThresholdChange_Callback(double Threshold);
        private PowerSaveThresholdChange_Callback m_PowerSaveThresholdChangeCallback;
        /// <summary>
        /// The baud rate is parsed as a 32-bit integer and passed through unscaled.
        /// </summary>
        public delegate void SerialConfigurationBaudRateChange_Callback(int Rate);
        private SerialConfigurationBaudRateChange_Callback m_SerialConfigurationBaudRateChangeCallback;
        /// <summary>
        /// The handshake argument is always Handshake.None when ProcessResponse calls this, because
        /// the format string carries no handshake information.
        /// </summary>
        public delegate void SerialConfigurationChange_Callback(Parity eParity, int DataBits, StopBits eStopBits, Handshake eHandshake);
        private SerialConfigurationChange_Callback m_SerialConfigurationChangeCallback;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="AudioController">The comm port that is already connected to the amp</param>
        public PS21_SI(SerialComPort AudioController)
        {
            // The port is expected to be connected already. The last step of this constructor
            // starts the reader, which begins reading from the port at once, and the masks must
            // exist before that so ProcessResponse can test them.
            m_AudioController = AudioController;

            //Setup BitVector management
            m_bitVersion = BitVector32.CreateMask();
            // CreateMask(previous) returns previous shifted left by one bit. So version is 1,
            // clock source 2, digital input mute 4, and so on. The chain ends at sleep threshold
            // with 1 << 24, which makes 25 masks.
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
            // A BitVector32 holds 32 masks at most; CreateMask throws once the chain passes the
            // highest bit, so this vector has room for seven more items.
            m_bitSleepThreshold = BitVector32.CreateMask(m_bitSleepDelay);
            // EQ
            m_bitGainLow = BitVector32.CreateMask();
            // The EQ chain restarts at 1 in its own vector: gain low is 1, gain mid1 2, through
            // the frequencies, up to Q mid3 at 1 << 12.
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
            // The mid bands are the only ones with a Q mask, matching SetEQ, which sends Q only
            // for bands 1 to 3.
            m_bitQMid3 = BitVector32.CreateMask(m_bitQMid2);

            // Serial setup
            m_bitSerialBaudRate = BitVector32.CreateMask();
            // Serial format is 2. The network masks then continue from here, up to assigned
            // gateway at 1 << 8, so all nine com masks share one vector.
            m_bitSerialFormat = BitVector32.CreateMask(m_bitSerialBaudRate);

            // Network setup
            m_bitNetworkIP = BitVector32.CreateMask(m_bitSerialFormat);
            // Starting from m_bitSerialFormat rather than from a fresh CreateMask() keeps the
            // network bits separate from the serial bits within m_WaitingForResponseCom.
            m_bitNetworkSubnetMask = BitVector32.CreateMask(m_bitNetworkIP);
            m_bitNetworkGateway = BitVector32.CreateMask(m_bitNetworkSubnetMask);
            m_bitNetworkPort = BitVector32.CreateMask(m_bitNetworkGateway);
            m_bitNetworkAssignedIP = BitVector32.CreateMask(m_bitNetworkPort);
            m_bitNetworkAssignedSubnetMask = BitVector32.CreateMask(m_bitNetworkAssignedIP);
            // Last mask of the com chain; any new network item must chain from this one.
            m_bitNetworkAssignedGateway = BitVector32.CreateMask(m_bitNetworkAssignedSubnetMask);

            // Setup to read responses
            ResponseInit(null, this.ResponseThread_RunWorkerCompleted);
        }

        /// <summary>
        /// Blocks the caller, pumping Windows Forms messages, until m_ResponseThread is null. That
        /// happens when Response leaves its loop or when ResponseThread_RunWorkerCompleted runs.
        /// Cancellation is noticed only after the current Read returns or times out. Once this
        /// returns, no reader is left, so every later getter waits the full timeout and throws.
        /// </summary>
        public void Disconnect()
        {
            // Turn off the idle response thread by telling it to cancel
            if (m_ResponseThread != null)
                m_ResponseThread.CancelAsync();

            // Wait until the response thread is done before going on
            do
            {
                // let the reader's Control.Invoke calls through while waiting
                System.Windows.Forms.Application.DoEvents();
            } while (m_ResponseThread != null);
        }

        /********************************* PS21 Specific Functions ***********************************/

        #region Amplifier Specific Functions
        public void GetAppFirmwareVersion(ref byte MajorRev, ref byte MinorRev)
        {
            // All four version requests share one bit. ProcessResponse accepts any version item
            // whether or not that bit is set, so a version frame that arrives unrequested still
            // overwrites m_ResponseValue and signals the event.
            m_WaitingForResponse[m_bitVersion] = true;
            // Sends =gvercpu! and blocks for up to c_ResponseTimeoutMS; a timeout throws
            // AmpException before GetVersion runs, leaving both revisions unchanged.
            CommandResponse(c_sCpuVer);
            // The digit string is split into major and minor parts by GetVersion; for example, a
            // reply 1023 gives MajorRev 1 and MinorRev 23.
            GetVersion(m_ResponseValue, ref MajorRev, ref MinorRev);
        }

        public void GetDsp1FirmwareVersion(ref byte MajorRev, ref byte MinorRev)
        {
            // Same sequence as GetAppFirmwareVersion, with the first DSP item as the request.
            m_WaitingForResponse[m_bitVersion] = true;
            CommandResponse(c_sDsp1Ver);
            GetVersion(m_ResponseValue, ref MajorRev, ref MinorRev);
        }

        public void GetDsp2FirmwareVersion(ref byte MajorRev, ref byte MinorRev)
        {
            // Same sequence again for the second DSP item.
            m_WaitingForResponse[m_bitVersion] = true;
            CommandResponse(c_sDsp2Ver);
            GetVersion(m_ResponseValue, ref MajorRev, ref MinorRev);
        }

        public void GetBootloaderFirmwareVersion(ref byte MajorRev, ref byte MinorRev)
        {
            // Same sequence for the bootloader item.
            m_WaitingForResponse[m_bitVersion] = true;
            CommandResponse(c_sBootloaderVer);
            GetVersion(m_ResponseValue, ref MajorRev, ref MinorRev);
        }

        // Tells the unit to reboot
        public void Reboot()
        {
            // The whole frame is =sreboot:1!. Nothing waits for an answer, and the reader is left
            // running on the same port.
            CommandSet(c_sNetworkReboot, "1");
        }

        public void FactoryPreset(int Preset)
        {
            // Choices 1 to 3 map to the factory preset values; any other integer, including 0 and
            // negative numbers, quietly loads factory preset 1.
            string presetStr;
            switch (Preset)
            {
                case 1:
                    presetStr = c_sFactoryPreset1;
                    break;
                case 2:
                    presetStr = c_sFactoryPreset2;
                    break;
                case 3:
                    presetStr = c_sFactoryPreset3;
                    break;
                default:
                    // The fallback for out-of-range choices.
                    presetStr = c_sFactoryPreset1;
                    break;
            }
            CommandSet(c_sNetworkLoadConfig, presetStr);
        }

        public void UserPreset(int Preset)
        {
            // Choices 1 to 4 map to the user preset values. Anything else loads user preset 1, so
            // an out-of-range choice still changes the amp's settings.
            string presetStr;
            switch (Preset)
            {
                case 1:
                    presetStr = c_sUserPreset1;
                    break;
                case 2:
                    presetStr = c_sUserPreset2;
                    break;
                case 3:
                    presetStr = c_sUserPreset3;
                    break;
                case 4:
                    presetStr = c_sUserPreset4;
                    break;
                default:
                    presetStr = c_sUserPreset1;
                    break;
            }
            // User presets go through the same load item as factory presets, with value 1 to 4
            // instead of 11 to 13.
            CommandSet(c_sNetworkLoadConfig, presetStr);
        }

        public void SaveUserPreset(int Preset)
        {
            // Same mapping as UserPreset, so an out-of-range choice saves into user preset 1.
            string presetStr;
            switch (Preset)
            {
                case 1:
                    presetStr = c_sUserPreset1;
                    break;
                case 2:
                    presetStr = c_sUserPreset2;
                    break;
                case 3:
                    presetStr = c_sUserPreset3;
                    break;
                case 4:
                    presetStr = c_sUserPreset4;
                    break;
                default:
                    presetStr = c_sUserPreset1;
                    break;
            }
            // The save item differs from the load item only in its name; the value string is the
            // same.
            CommandSet(c_sNetworkSaveConfig, presetStr);
        }

        public void GetInputVolumes(ref double volDigital, ref double volAnalog)
        {
            // The bit must be set before the get goes out. Otherwise a fast reply would find the
            // bit clear and go to the digital volume callback instead of waking this call, and the
            // wait would time out.
            m_WaitingForResponse[m_bitInputVolumeDigital] = true;
            // If this request times out, CommandResponse throws and volDigital keeps its old
            // value. If only the analog request times out, volDigital has already been updated.
            CommandResponse(c_sInputVolumes + "0");
            volDigital = Convert.ToDouble(new string(m_ResponseValue)) / 2;

            // The analog reply uses its own bit, so the two requests can never be confused even
            // though they share the iv prefix.
            m_WaitingForResponse[m_bitInputVolumeAnalog] = true;
            CommandResponse(c_sInputVolumes + "1");
            // Parsing happens before any further command, because the next reply replaces
            // m_ResponseValue.
            volAnalog = Convert.ToDouble(new string(m_ResponseValue)) / 2;
        }

        public void SetInputVolumes(double volDigital, double volAnalog)
        {
            // The inverse of the getter's halving: -12.5 is sent as the text -25. Neither set
            // waits for an echo, so an echo the amp sends back arrives with the bit clear and
            // reaches the registered volume callbacks.
            CommandSet(c_sInputVolumes + "0", (volDigital * 2).ToString());
            CommandSet(c_sInputVolumes + "1", (volAnalog * 2).ToString());
        }

        public double GetOutputVolume()
        {
            // The output volume is a single item with no channel suffix.
            m_WaitingForResponse[m_bitOutputVolume] = true;
            CommandResponse(c_sOutputVolume);

            // A reply of 12 gives 6; halving matches the setter's doubling.
            return Convert.ToDouble(new string(m_ResponseValue)) / 2;
        }

        public void SetOutputVolume(double vol)
        {
            // For example, a volume of 3.5 goes out as =sov:7!.
            CommandSet(c_sOutputVolume, (vol * 2).ToString());
        }

        public void GetCompressor(ref double Threshold, ref double Ratio, ref UInt16 AttackRate, ref UInt16 ReleaseRate, ref double MakeUpVolume)
        {
            // Five separate round trips. Each sets its own bit and parses its value before the
            // next request, and a timeout at any stage leaves the later outputs unchanged.
            m_WaitingForResponse[m_bitCompressorThreshold] = true;
            CommandResponse(c_sCompressorThreshold);
            // The threshold is halved like the volumes: a reply of -40 gives -20.
            Threshold = Convert.ToDouble(new string(m_ResponseValue)) / 2;

            m_WaitingForResponse[m_bitCompressorRatio] = true;
            CommandResponse(c_sCompressorRatio);
            // The ratio travels in tenths: a reply of 35 gives 3.5.
            Ratio = Convert.ToDouble(new string(m_ResponseValue)) / 10;

            m_WaitingForResponse[m_bitCompressorAttackRate] = true;
            CommandResponse(c_sCompressorAttackRate);
            // The attack rate travels in units of two: a reply of 12 gives 24. The int product is
            // narrowed back to ushort.
            AttackRate = (ushort)(Convert.ToUInt16(new string(m_ResponseValue)) * 2);

            m_WaitingForResponse[m_bitCompressorReleaseRate] = true;
            CommandResponse(c_sCompressorReleaseRate);
            // The release rate travels in units of ten: a reply of 25 gives 250.
            ReleaseRate = (ushort)(Convert.ToUInt16(new string(m_ResponseValue)) * 10);

            m_WaitingForResponse[m_bitCompressorMakeupVolume] = true;
            CommandResponse(c_sCompressorMakeUpVolume);
            // The make-up volume is halved: a reply of 13 gives 6.5.
            MakeUpVolume = Convert.ToDouble(new string(m_ResponseValue)) / 2;
        }

        public void SetCompressor(double Threshold, double Ratio, UInt16 AttackRate, UInt16 ReleaseRate, double MakeUpVolume)
        {
            // Each scale inverts the matching conversion in GetCompressor. The five sets go out
            // back to back with no wait between them.
            CommandSet(c_sCompressorThreshold, (Threshold * 2).ToString());
            CommandSet(c_sCompressorRatio, (Ratio * 10).ToString());
            // UInt16 divided by int is integer division: 25 is sent as 12 and later reads back as
            // 24. Only even attack rates survive a set followed by a get.
            CommandSet(c_sCompressorAttackRate, (AttackRate / 2).ToString());
            // Integer division again: 1234 is sent as 123 and reads back as 1230.
            CommandSet(c_sCompressorReleaseRate, (ReleaseRate / 10).ToString());
            CommandSet(c_sCompressorMakeUpVolume, (MakeUpVolume * 2).ToString());
        }

        public sbyte GetStereoEffect()
        {
            // The reply is not scaled; it is the signed effect value itself.
            m_WaitingForResponse[m_bitStereoEffect] = true;
            CommandResponse(c_sStereoEffect);
            // Convert.ToSByte throws OverflowException for a reply outside -128 to 127 and
            // FormatException for non-numeric text.
            return Convert.ToSByte(new string(m_ResponseValue));
        }

        public void SetStereoEffect(sbyte Effect)
        {
            // An sbyte prints as plain decimal, so -100 goes out as =ssteff:-100!.
            CommandSet(c_sStereoEffect, Effect.ToString());
        }

        public void GetLowShelfEQ(ref double Level, ref double Q, ref UInt16 Frequency)
        {
            // Band 0 is the low shelf. Only gain and frequency are requested, so the Q argument is
            // left exactly as the caller passed it.
            m_WaitingForResponseEQ[m_bitGainLow] = true;
            CommandResponse(c_sEqualizerGain + "0");
            Level = Convert.ToDouble(new string(m_ResponseValue)) / 2;

            m_WaitingForResponseEQ[m_bitFreqLow] = true;
            CommandResponse(c_sEqualizerFreq + "0");
            // Frequencies are unscaled whole numbers; Convert.ToUInt16 throws for a reply above
            // 65535 or with a fraction.
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));
        }

        public void SetLowShelfEQ(double Level, double Q, UInt16 Frequency)
        {
            // The Q argument is passed along but dropped by SetEQ, which sends Q only for bands 1
            // to 3.
            SetEQ("0", Level, Q, Frequency);
        }

        public void GetMid1EQ(ref double Level, ref double Q, ref UInt16 Frequency)
        {
            // Mid bands take three round trips: gain, frequency, then Q. Each uses its own bit in
            // the EQ vector.
            m_WaitingForResponseEQ[m_bitGainMid1] = true;
            CommandResponse(c_sEqualizerGain + "1");
            Level = Convert.ToDouble(new string(m_ResponseValue)) / 2;

            m_WaitingForResponseEQ[m_bitFreqMid1] = true;
            CommandResponse(c_sEqualizerFreq + "1");
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));

            // Q is the last request, so a timeout here leaves Level and Frequency already updated.
            m_WaitingForResponseEQ[m_bitQMid1] = true;
            CommandResponse(c_sEqualizerQ + "1");
            // Q travels in tenths: a reply of 7 gives 0.7.
            Q = Convert.ToDouble(new string(m_ResponseValue)) / 10;
        }

        public void SetMid1EQ(double Level, double Q, UInt16 Frequency)
        {
            SetEQ("1", Level, Q, Frequency);
        }

        public void GetMid2EQ(ref double Level, ref double Q, ref UInt16 Frequency)
        {
            // Same sequence as GetMid1EQ on band 2.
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

        public void GetMid3EQ(ref double Level, ref double Q, ref UInt16 Frequency)
        {
            // Same sequence as GetMid1EQ on band 3.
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

        public void GetHighShelfEQ(ref double Level, ref double Q, ref UInt16 Frequency)
        {
            // Band 4 is the high shelf. Like the low shelf it requests no Q, so the Q argument is
            // left unchanged.
            m_WaitingForResponseEQ[m_bitGainHigh] = true;
            CommandResponse(c_sEqualizerGain + "4");
            Level = Convert.ToDouble(new string(m_ResponseValue)) / 2;

            m_WaitingForResponseEQ[m_bitFreqHigh] = true;
            // Frequency for band 4, parsed unscaled.
            CommandResponse(c_sEqualizerFreq + "4");
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));
        }

        public void SetHighShelfEQ(double Level, double Q, UInt16 Frequency)
        {
            // As with the low shelf, the Q argument goes nowhere for band 4.
            SetEQ("4", Level, Q, Frequency);
        }

        private void SetEQ(string Band, double Level, double Q, UInt16 Frequency)
        {
            // The band string is appended to the item name, so band 2 with a Level of 2.5 sends
            // =seq2:5!.
            CommandSet(c_sEqualizerGain + Band, (Level * 2).ToString());
            CommandSet(c_sEqualizerFreq + Band, Frequency.ToString());
            // A plain string comparison chooses the bands with a Q; bands "0" and "4" send only
            // gain and frequency.
            if ((Band == "1") || (Band == "2") || (Band == "3"))
            {
                // Q is scaled to tenths: 1.4 goes out as 14.
                CommandSet(c_sEqualizerQ + Band, (Q * 10).ToString());
            }
        }

        public void GetLeftRightCrossover(ref PS21.CrossoverType Type, ref UInt16 Frequency)
        {
            // The type and frequency requests each have their own bit, and the frequency is
            // fetched even when the type fails to parse.
            m_WaitingForResponse[m_bitLeftRightCrossoverType] = true;
            CommandResponse(c_sLeftRightCrossoverType);
            try
            {
                // Convert.ToByte turns the reply into a number and the cast maps it to the enum.
                // The cast accepts any byte value, including ones that do not name a member.
                Type = (PS21.CrossoverType)Convert.ToByte(new string(m_ResponseValue));
            }
            catch
            {
                // Only a failure to parse, such as non-numeric text or a number above 255, lands
                // here.
                Type = PS21.CrossoverType.Invalid;
            }

            // No fallback for the frequency: a bad reply throws out of this method after Type has
            // already been set.
            m_WaitingForResponse[m_bitLeftRightCrossoverFreq] = true;
            CommandResponse(c_sLeftRightCrossoverFreq);
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));
        }

        public void SetLeftRightCrossover(PS21.CrossoverType Type, UInt16 Frequency)
        {
            // The enum is sent as its numeric byte value, which is the same number the getter
            // parses back.
            CommandSet(c_sLeftRightCrossoverType, ((byte)Type).ToString());
            CommandSet(c_sLeftRightCrossoverFreq, Frequency.ToString());
        }

        public void GetSubCrossover(ref PS21.CrossoverType Type, ref UInt16 Frequency)
        {
            // Same sequence as GetLeftRightCrossover with the subwoofer items and bits.
            m_WaitingForResponse[m_bitSubwooferCrossoverType] = true;
            CommandResponse(c_sSubwooferCrossoverType);
            try
            {
                // Same parse and Invalid fallback as the left/right type.
                Type = (PS21.CrossoverType)Convert.ToByte(new string(m_ResponseValue));
            }
            catch
            {
                Type = PS21.CrossoverType.Invalid;
            }

            m_WaitingForResponse[m_bitSubwooferCrossoverFreq] = true;
            CommandResponse(c_sSubwooferCrossoverFreq);
            Frequency = Convert.ToUInt16(new string(m_ResponseValue));
        }

        public void SetSubCrossover(PS21.CrossoverType Type, UInt16 Frequency)
        {
            // Type first, then frequency, each as its own frame with no wait.
            CommandSet(c_sSubwooferCrossoverType, ((byte)Type).ToString());
            CommandSet(c_sSubwooferCrossoverFreq, Frequency.ToString());
        }

        public bool HighPassFilterEnabled()
        {
            // One round trip on the high-pass bit in the main vector.
            m_WaitingForResponse[m_bitOutputHighPassFilterEnable] = true;
            CommandResponse(c_sOutputHighPassFilterEnable);

            // Only the first character counts: '1' means enabled and any other first character
            // means disabled. An empty reply throws IndexOutOfRangeException here.
            return (m_ResponseValue[0] == '1') ? true : false;
        }

        public void EnableHighPassFilter(bool Enable)
        {
            // Booleans travel as the single characters 1 and 0.
            CommandSet(c_sOutputHighPassFilterEnable, Enable ? "1" : "0");
        }

        public void GetSpeakerOffsets(ref double LeftRightSpeaker, ref double Subwoofer)
        {
            // Two round trips, left/right first; the offsets use half-steps like the volumes.
            m_WaitingForResponse[m_bitLeftRightSpeakerOffset] = true;
            CommandResponse(c_sLeftRightSpeakerOffset);
            // A reply of -9 gives -4.5.
            LeftRightSpeaker = Convert.ToDouble(new string(m_ResponseValue)) / 2;

            m_WaitingForResponse[m_bitSubwooferSpeakerOffset] = true;
            CommandResponse(c_sSubwooferSpeakerOffset);
            Subwoofer = Convert.ToDouble(new string(m_ResponseValue)) / 2;
        }

        public void SetSpeakerOffsets(double LeftRightSpeaker, double Subwoofer)
        {
            // Doubling inverts the getter's halving: -4.5 goes out as -9.
            CommandSet(c_sLeftRightSpeakerOffset, (LeftRightSpeaker * 2).ToString());
            CommandSet(c_sSubwooferSpeakerOffset, (Subwoofer * 2).ToString());
        }

        /// <summary>
        /// Gets the serial port configuration
        /// </summary>
        /// <returns>The serial port parameters</returns>
        public SerialPortParameters GetSerialConfiguration()
        {
            // The object starts fresh. Only BaudRate, DataBits, parity and stop bits are filled in
            // here, so any other member keeps whatever the new object was given.
            SerialPortParameters Params = new SerialPortParameters();

            // Baud rate and format use the com vector, whose masks are separate from the main and
            // EQ vectors.
            m_WaitingForResponseCom[m_bitSerialBaudRate] = true;
            CommandResponse(c_sSerialBaudRate);
            // The baud rate is parsed as a plain integer; a non-numeric reply throws
            // FormatException.
            Params.BaudRate = Convert.ToInt32(new string(m_ResponseValue));

            m_WaitingForResponseCom[m_bitSerialFormat] = true;
            CommandResponse(c_sSerialFormat);
            // These starting values are always overwritten, because ParseSerialFormat either sets
            // all three or throws.
            Parity FormatParity = Parity.None;
            int FormatDataBits = 8;
            StopBits FormatStopBits = StopBits.One;
            // A format string outside the six known ones throws AmpException here, after the baud
            // rate has already been read.
            ParseSerialFormat(new string(m_ResponseValue), ref FormatParity, ref FormatDataBits, ref FormatStopBits);
            Params.DataBits = FormatDataBits;
            Params.eParity = FormatParity;
            Params.eStopBits = FormatStopBits;

            // Returned only when both round trips succeeded; any timeout or parse error throws
            // instead.
            return Params;
        }
        /// <summary>
        /// Sets the serial port configuration
        /// </summary>
        /// <param name="Params">The serial port parameter object</param>
        public void SetSerialConfiguration(SerialPortParameters Params)
        {
            // The baud rate goes out first. The format is then chosen from six supported
            // combinations, the same six that ParseSerialFormat reads back.
            string Format;

            // Convert the settings into the string needed by the amp
            CommandSet(c_sSerialBaudRate, Params.BaudRate.ToString());

            // Eight data bits pair only with no parity, and seven only with even or odd parity.
            // Each of those allows one or two stop bits. Any other combination, such as 8 with
            // even parity, throws below after the baud-rate frame has already been sent.
            if ((Params.DataBits == 8) && (Params.eParity == Parity.None) && (Params.eStopBits == StopBits.One))
            {
                Format = "8N1";
            }
            else if ((Params.DataBits == 8) && (Params.eParity == Parity.None) && (Params.eStopBits == StopBits.Two))
            {
                Format = "8N2";
            }
            else if ((Params.DataBits == 7) && (Params.eParity == Parity.Even) && (Params.eStopBits == StopBits.One))
            {
                Format = "7E1";
            }
            else if ((Params.DataBits == 7) && (Params.eParity == Parity.Even) && (Params.eStopBits == StopBits.Two))
            {
                Format = "7E2";
            }
            else if ((Params.DataBits == 7) && (Params.eParity == Parity.Odd) && (Params.eStopBits == StopBits.One))
            {
                Format = "7O1";
            }
            else if ((Params.DataBits == 7) && (Params.eParity == Parity.Odd) && (Params.eStopBits == StopBits.Two))
            {
                Format = "7O2";
            }
            else
            {
                // The message names all three values that were checked.
                throw new ApplicationException(String.Format("Setting serial port configuration failed. Invalid (Databits: {0}, Parity: {1} and/or Stopbits {2}) setting.", Params.DataBits, Params.eParity, Params.eStopBits));
            }
            // For example, 7 data bits, odd parity and two stop bits produce =sserfmt:7O2!.
            CommandSet(c_sSerialFormat, Format);
        }

        /// <summary>
        /// Gets the network configuration
        /// </summary>
        /// <returns>The network parameters</returns>
        public NetworkParameters GetNetworkConfiguration()
        {
            // Four round trips: address, mask, gateway, port. The first three are passed through
            // IPAddress.TryParse so that only text parseable as an address is stored.
            NetworkParameters Params = new NetworkParameters();
            // Reused for all three address replies; each TryParse overwrites it.
            System.Net.IPAddress ipAddress;

            // Network items have no change callbacks, so an unrequested reply for these items is
            // simply dropped by ProcessResponse.
            m_WaitingForResponseCom[m_bitNetworkIP] = true;
            CommandResponse(c_sNetworkIP);
            // On success the stored text is IPAddress's own formatting of the parsed value. On
            // failure the field keeps whatever the new object had.
            if (System.Net.IPAddress.TryParse(new string(m_ResponseValue), out ipAddress) == true)
                Params.IpAddress = ipAddress.ToString();

            m_WaitingForResponseCom[m_bitNetworkSubnetMask] = true;
            CommandResponse(c_sNetworkSubnetMask);
            if (System.Net.IPAddress.TryParse(new string(m_ResponseValue), out ipAddress) == true)
                Params.SubnetMask = ipAddress.ToString();

            m_WaitingForResponseCom[m_bitNetworkGateway] = true;
            CommandResponse(c_sNetworkGateway);
            if (System.Net.IPAddress.TryParse(new string(m_ResponseValue), out ipAddress) == true)
                Params.GatewayAddress = ipAddress.ToString();

            m_WaitingForResponseCom[m_bitNetworkPort] = true;
            CommandResponse(c_sNetworkPort);
            // Unlike the address fields, the port is not guarded: a non-numeric reply or one above
            // 65535 throws from Convert.ToUInt16.
            Params.Port = Convert.ToUInt16(new string(m_ResponseValue));

            return Params;
        }
        /// <summary>
        /// Sets the network configuration. NOTE: This configuration will not take effect until
        /// the amp is rebooted.
        /// </summary>
        /// <param name="Params">Network paramters object to set</param>
        public void SetNetworkConfiguration(NetworkParameters Params)
        {
            // The strings go into the frames exactly as they are stored in Params, and the four
            // sets follow one another without waiting.
            CommandSet(c_sNetworkIP, Params.IpAddress);
            CommandSet(c_sNetworkSubnetMask, Params.SubnetMask);
            CommandSet(c_sNetworkGateway, Params.GatewayAddress);
            // The port is written as decimal text.
            CommandSet(c_sNetworkPort, Params.Port.ToString());
        }

        /// <summary>
        /// Gets the current IP configuration of the amp.
        /// </summary>
        /// <param name="IpAddress">The current IP address</param>
        /// <param name="SubnetMask">The current subnet mask</param>
        /// <param name="GatewayAddress">The current gateway address</param>
        public void GetIpConfig(ref string IpAddress, ref string SubnetMask, ref string GatewayAddress)
        {
            // Reads the addresses currently in use, as opposed to the configured ones. The replies
            // are returned as raw text with no parsing, so an empty or malformed reply passes
            // straight through.
            m_WaitingForResponseCom[m_bitNetworkAssignedIP] = true;
            CommandResponse(c_sNetworkAssignedIP);
            // A new string is built from the array, so later replies that replace m_ResponseValue
            // do not change the returned value.
            IpAddress = new string(m_ResponseValue);

            m_WaitingForResponseCom[m_bitNetworkAssignedSubnetMask] = true;
            CommandResponse(c_sNetworkAssignedSubnetMask);
            SubnetMask = new string(m_ResponseValue);

            m_WaitingForResponseCom[m_bitNetworkAssignedGateway] = true;
            CommandResponse(c_sNetworkAssignedGateway);
            GatewayAddress = new string(m_ResponseValue);
        }

        public void GetPowerSave(ref byte Delay, ref double Threshold)
        {
            // The sleep items use bits in the main vector, like the audio settings.
            m_WaitingForResponse[m_bitSleepDelay] = true;
            CommandResponse(c_sSleepDelay);
            // The delay is parsed as a byte, so replies above 255 throw OverflowException.
            Delay = Convert.ToByte(new string(m_ResponseValue));

            m_WaitingForResponse[m_bitSleepThreshold] = true;
            CommandResponse(c_sSleepThreshold);
            // The threshold is taken as sent: a reply of -50 gives -50, with no halving.
            Threshold = Convert.ToDouble(new string(m_ResponseValue));
        }

        public void SetPowerSave(byte Delay, double Threshold)
        {
            // The delay is written as plain decimal text.
            CommandSet(c_sSleepDelay, Delay.ToString());
            // The threshold is also sent unscaled, matching GetPowerSave.
            CommandSet(c_sSleepThreshold, Threshold.ToString());
        }

        public void GetInputMutes(ref bool DigitalInput, ref bool AnalogInput)
        {
            // Digital is channel 0 and analog channel 1 of the imute item, each with its own bit.
            m_WaitingForResponse[m_bitInputMuteDigital] = true;
            CommandResponse(c_sInputMute + "0");
            // True only when the first character is '1'.
            DigitalInput = m_ResponseValue[0] == '1' ? true : false;

            m_WaitingForResponse[m_bitInputMuteAnalog] = true;
            CommandResponse(c_sInputMute + "1");
            AnalogInput = m_ResponseValue[0] == '1' ? true : false;
        }

        public void SetInputMutes(bool DigitalInput, bool AnalogInput)
        {
            // Each mute is its own frame: digital first, then analog.
            CommandSet(c_sInputMute + "0", DigitalInput ? "1" : "0");

            CommandSet(c_sInputMute + "1", AnalogInput ? "1" : "0");
        }

        public bool GetOutputMute()
        {
            // The output mute has no channel suffix and uses a single bit.
            m_WaitingForResponse[m_bitOutputMute] = true;
            CommandResponse(c_sOutputMute);

            // An empty reply throws IndexOutOfRangeException before the comparison.
            return (m_ResponseValue[0] == '1') ? true : false;
        }

        public void SetOutputMute(bool Mute)
        {
            // For example, muting sends =somute:1!.
            CommandSet(c_sOutputMute, Mute ? "1" : "0");
        }

        public void SetVURate(byte Rate)
        {
            // Only the rate is set here. The vu frames that ProcessResponse decodes are not tied
            // to any bit, so they reach the meter callbacks whenever they arrive.
            CommandSet(c_sReportRateVU, Rate.ToString());
        }

        public void RegisterForVolumeChangeNotification(VolumeChange_Callback ChangeCallback)
        {
            // Each Register method replaces the previous callback rather than adding to it.
            // Passing null turns that notification off, because ProcessResponse checks for null
            // before calling.
            m_VolumeChangeCallback = ChangeCallback;
        }

        public void RegisterForVUMeterNotification(VU_Meter_Callback PostEqCallback, VU_Meter_Callback GainReductionCallback, VU_Meter_Callback PostProcLeftCallback, VU_Meter_Callback PostProcRightCallback)
        {
            // All four meter callbacks are replaced together; any of them may be null, and each is
            // tested separately in ProcessResponse.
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

        #endregion


        /********************************** Private Data Specific Functions **********************************/

        /// <summary>
        /// Parses the version is readable format
        /// </summary>
        /// <param name="Response">Raw response value from serial port</param>
        /// <param name="MajorRev">The major revision returned by the serial port</param>
        /// <param name="MinorRev">The minor revision returned by the serial port</param>
        private void GetVersion(char[] Response, ref byte MajorRev, ref byte MinorRev)
        {
            // Two digit slots for the major part and three for the minor part. Both arrays start
            // as zero characters.
            Char[] Major = new Char[2];
            // The minor part always takes the last three characters when the reply is long enough.
            Char[] Minor = new Char[3];

            // A reply of up to three characters is all minor: 045 gives major 0 (from "00") and
            // minor 45.
            if (Response.Length <= 3)
            {
                Major[0] = '0';
                Major[1] = '0';
                // Copies the whole reply into the front of the minor slots.
                Array.Copy(Response, Minor, Response.Length);
            }
            else if (Response.Length == 4)
            {
                Major[0] = '0';
                // Four characters: the first is a single-digit major padded with a leading '0', so
                // 1023 becomes major "01" and minor "023", giving 1 and 23.
                Major[1] = Response[0];
                Array.Copy(Response, 1, Minor, 0, 3);
            }
            else if (Response.Length == 5)
            {
                // Five characters: the first two are the major part and the last three the minor,
                // so 12034 gives 12 and 34.
                Array.Copy(Response, Major, 2);
                Array.Copy(Response, 2, Minor, 0, 3);
            }
            else
            {
                // Only logged to the console; execution continues to the conversions below with
                // the arrays as they were initialised.
                Console.WriteLine("Serial interface incorrect response size to version command");
            }

            // Convert.ToByte on the assembled digits; a minor part above 255 throws
            // OverflowException.
            MajorRev = Convert.ToByte(new string(Major));
            MinorRev = Convert.ToByte(new string(Minor));
        }

        /// <summary>
        /// Decodes the VU meter values
        /// </summary>
        /// <param name="Value">Byte from serial port</param>
        /// <returns>The decoded value in read-able form</returns>
        private double DecodeVUMeterValue(char Value)
        {
            // Maps one meter character to a level. Digits '0' to '9' and then uppercase 'A' to 'G'
            // rise through seventeen steps, from c_fVolumeMuted - 1 (-65) up to c_fVolumeUnity
            // (0). For example, '5' gives -26.5 and 'C' gives -7.5.
            switch (Value)
            {
                case '0':
                    {
                        // The lowest step reads one below the mute value, so a display can tell it
                        // apart from any real level.
                        return c_fVolumeMuted - 1;
                    }
                case '1':
                    {
                        return -60;
                    }
                case '2':
                    {
                        return -48.5;
                    }
                case '3':
                    {
                        return -38.5;
                    }
                case '4':
                    {
                        return -31.5;
                    }
                case '5':
                    {
                        return -26.5;
                    }
                case '6':
                    {
                        return -22.5;
                    }
                case '7':
                    {
                        return -19;
                    }
                case '8':
                    {
                        return -16.5;
                    }
                case '9':
                    {
                        return -14;
                    }
                case 'A':
                    {
                        return -11.5;
                    }
                case 'B':
                    {
                        return -9.5;
                    }
                case 'C':
                    {
                        return -7.5;
                    }
                case 'D':
                    {
                        return -5.5;
                    }
                case 'E':
                    {
                        return -3.5;
                    }
                case 'F':
                    {
                        return -1.5;
                    }
                case 'G':
                    {
                        // The top step equals the unity constant.
                        return c_fVolumeUnity;
                    }
                default:
                    {
                        // Lowercase letters and any other unknown character read the same as '0',
                        // at -65.
                        return c_fVolumeMuted - 1;
                    }
            }
        }

        /// <summary>
        /// Parses the serial port format in read-able form
        /// </summary>
        /// <param name="Format">Raw serial format string from amp</param>
        /// <param name="eParity">The parity parsed from the format</param>
        /// <param name="DataBits">The data bits parsed from the format</param>
        /// <param name="eStopBits">The stop bits parsed from the format</param>
        void ParseSerialFormat(string Format, ref Parity eParity, ref int DataBits, ref StopBits eStopBits)
        {
            // An exact, case-sensitive match against the six formats that SetSerialConfiguration
            // can produce. It is called both from GetSerialConfiguration on the caller's thread
            // and from ProcessResponse on the worker thread.
            switch (Format)
            {
                case "8N1":
                    {
                        DataBits = 8;
                        eParity = Parity.None;
                        eStopBits = StopBits.One;
                        break;
                    }
                case "8N2":
                    {
                        DataBits = 8;
                        eParity = Parity.None;
                        eStopBits = StopBits.Two;
                        break;
                    }
                case "7E1":
                    {
                        DataBits = 7;
                        eParity = Parity.Even;
                        eStopBits = StopBits.One;
                        break;
                    }
                case "7E2":
                    {
                        DataBits = 7;
                        eParity = Parity.Even;
                        eStopBits = StopBits.Two;
                        break;
                    }
                case "7O1":
                    {
                        DataBits = 7;
                        eParity = Parity.Odd;
                        eStopBits = StopBits.One;
                        break;
                    }
                case "7O2":
                    {
                        DataBits = 7;
                        eParity = Parity.Odd;
                        eStopBits = StopBits.Two;
                        break;
                    }
                default:
                    {
                        // Thrown on the worker thread from a notification, this ends the Response
                        // loop; the worker then reports the exception through RunWorkerCompleted.
                        throw new AmpException("Getting serial port configuration failed. Invalid (Databits, Parity, Stopbits) setting: " + Format);
                    }
            }
        }

        /// <summary>
        /// Sends a get command to the serial port
        /// </summary>
        /// <param name="Command">The command to send to the serially controlled device</param>
        private void CommandGet(string Command)
        {
            // For example, the item ov becomes the text =gov!. The get form carries no delimiter
            // and no value.
            string CommandString = string.Format("{0}{1}{2}{3}", c_StartChar, c_CommandGet, Command, c_CommandTermination);
            // The item names and protocol characters are ASCII, so each character becomes exactly
            // one byte.
            UTF8Encoding Encoder = new UTF8Encoding();
            Byte[] Message = Encoder.GetBytes(CommandString);

            // The whole frame is written in one call; nothing here waits for an answer.
            m_AudioController.Write(Message, Message.Length);
        }

        /// <summary>
        /// Sends a set command to the serial port
        /// </summary>
        /// <param name="Command">The command to send to the serally controlled device</param>
        /// <param name="Data">The data to send to the serially controlled device</param>
        private void CommandSet(string Command, string Data)
        {
            // For example, the item eq2 with data 5 becomes =seq2:5!. Data containing ':' or '!'
            // would change how the amp and the reader split the frame.
            string CommandString = string.Format("{0}{1}{2}{3}{4}{5}", c_StartChar, c_CommandSet, Command, c_ItemValueDelimiter, Data, c_CommandTermination);
            UTF8Encoding Encoder = new UTF8Encoding();
            Byte[] Message = Encoder.GetBytes(CommandString);

            m_AudioController.Write(Message, Message.Length);
        }

        /// <summary>
        /// Sends a command and waits for the response from the serial port
        /// </summary>
        /// <param name="Command">The command to send to the serially controlled device</param>
        private void CommandResponse(string Command)
        {
            // Reset before sending, so a signal left over from an earlier reply cannot end this
            // wait. A version frame, for example, can set the event even when nothing was waiting
            // for it.
            m_ResponseWait.Reset();

            // The caller must have set its bit before this point, so that the reply is recognised
            // as an answer.
            CommandGet(Command);

            // WaitOne returns false once c_ResponseTimeoutMS passes without a Set from
            // ProcessResponse.
            if (!m_ResponseWait.WaitOne(c_ResponseTimeoutMS))
            {
                // No reply: wait for none any more (a late one is a notification), and give the caller no value
                m_WaitingForResponse = new BitVector32();
                m_WaitingForResponseEQ = new BitVector32();
                m_WaitingForResponseCom = new BitVector32();
                // Because every bit was cleared first, a reply that arrives after this throw is
                // handled as a notification rather than a stale answer.
                throw new AmpException(String.Format("Serial interface timeout waiting for response to command {0}", Command));
            }
        }

        #region Public Response Processing

        /// <summary>
        /// These mirror the BackgroundWorker event handler signatures, so ResponseInit can wrap
        /// them directly into ProgressChangedEventHandler and RunWorkerCompletedEventHandler.
        /// </summary>
        public delegate void ProgressChangedCallback(object sender, ProgressChangedEventArgs e);
        public delegate void RunWorkerCompletedCallback(object sender, RunWorkerCompletedEventArgs e);

        /// <summary>
        /// Initialize the serial port response background thread
        /// </summary>
        /// <param name="ProgressChanged">Callback to let the caller know the thread has made progress</param>
        /// <param name="RunWorkerCompleted">Callback that occurs when the workers has completed its task</param>
        public void ResponseInit(ProgressChangedCallback ProgressChanged, RunWorkerCompletedCallback RunWorkerCompleted)
        {
            // Only one reader may run. While one exists, a further call does nothing, and the
            // callbacks passed in that call are ignored.
            if (m_ResponseThread == null)
            {
                m_ResponseThread = new BackgroundWorker();
                // Cancellation must be enabled, or the CancelAsync call in Disconnect would throw
                // InvalidOperationException.
                m_ResponseThread.WorkerSupportsCancellation = true;
                // The constructor passes null here, so its worker never reports progress.
                if (ProgressChanged != null)
                {
                    m_ResponseThread.WorkerReportsProgress = true;
                    m_ResponseThread.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
                }
                // The handler wrapped here is the one ResponseThread_RunWorkerCompleted uses to
                // log the result and clear m_ResponseThread.
                m_ResponseThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
                // Response becomes the DoWork body that runs on a thread-pool thread, so
                // ProcessResponse and every change callback run on that thread, not on the
                // caller's.
                m_ResponseThread.DoWork += new DoWorkEventHandler(this.Response);
                // RunWorkerCompleted is raised through the synchronization context captured at
                // this call. Created on a Forms UI thread, it comes back on that thread, which is
                // why Disconnect pumps messages while it waits.
                m_ResponseThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Gets a response from the serial port
        /// </summary>
        /// <param name="sender">The background worker object</param>
        /// <param name="e">Arguments passed to the function. Allows user to request cancel.</param>
        public void Response(object sender, DoWorkEventArgs e)
        {
            // Starts hunting for '='. Tracing =sov:-20!: '=' moves to Command, 's' to Item, 'o'
            // and 'v' are collected, ':' moves to Value, '-', '2' and '0' are collected, and '!'
            // hands ("ov", "-20") to ProcessResponse before going back to StartChar.
            ResponseStates eState = ResponseStates.StartChar;
            byte[] Buffer = new byte[1];     // We want to process the serial port one character at a time until a response is complete
            // Set by each Read; a positive count means Buffer[0] holds a new byte.
            int ReadCount = 0;
            // The worker passed in by the BackgroundWorker; used only to poll CancellationPending.
            BackgroundWorker worker = sender as BackgroundWorker;

            // Both lists are cleared each time a '=' starts a frame, so leftovers from an
            // abandoned frame never reach ProcessResponse.
            ArrayList ItemArray = new ArrayList();
            ArrayList ValueArray = new ArrayList();

            // Cancellation is checked once per byte or per read timeout, so Disconnect is seen
            // only between reads.
            while (!worker.CancellationPending)
            {
                try
                {
                    // A read timeout is swallowed so that the loop can come back and check for
                    // cancellation.
                    m_AudioController.Read(ref Buffer, 1, ref ReadCount);
                }
                catch (TimeoutException)
                {
                }
                // With no byte read, the state machine is left untouched.
                if (ReadCount > 0)
                {
                    switch (eState)
                    {
                        // No transition in this switch leads to this state.
                        case ResponseStates.Idle:
                            {
                                break;
                            }
                        case ResponseStates.StartChar:
                            {
                                // Every byte other than '=' is dropped while hunting, which
                                // resynchronises the parser after noise or a half-received frame.
                                if (Buffer[0] == c_StartChar)
                                {
                                    eState = ResponseStates.Command;
                                    ItemArray.Clear();
                                    ValueArray.Clear();
                                }
                                break;
                            }
                        case ResponseStates.Command:
                            {
                                // Only set-frames from the amp are parsed; the item that follows
                                // is then collected character by character.
                                if (Buffer[0] == c_CommandSet)
                                {
                                    eState = ResponseStates.Item;
                                }
                                else
                                {
                                    // not supported for responses back from the amp
                                    eState = ResponseStates.StartChar;
                                }
                                break;
                            }
                        case ResponseStates.Item:
                            {
                                // A '=' inside an item restarts the frame, so a frame cut off
                                // mid-item is discarded and the new one is parsed from its start.
                                if (Buffer[0] == c_StartChar)
                                {
                                    eState = ResponseStates.Command;
                                    ItemArray.Clear();
                                    ValueArray.Clear();
                                }
                                else if (Buffer[0] == c_CommandTermination)
                                {
                                    // A '!' before any ':' ends the frame with no value, and
                                    // ProcessResponse is not called.
                                    eState = ResponseStates.StartChar;
                                }
                                else if (Buffer[0] == c_ItemValueDelimiter)
                                {
                                    // The first ':' separates item from value; the item is
                                    // complete from here on.
                                    eState = ResponseStates.Value;
                                }
                                else
                                {
                                    // Each byte is cast directly to a char, which holds for the
                                    // ASCII item names.
                                    ItemArray.Add((Char)Buffer[0]);
                                }
                                break;
                            }
                        case ResponseStates.Value:
                            {
                                if (Buffer[0] == c_StartChar)
                                {
                                    eState = ResponseStates.Command;
                                    ItemArray.Clear();
                                    ValueArray.Clear();
                                }
                                else if (Buffer[0] == c_ItemValueDelimiter)
                                {
                                    // A second ':' abandons the frame without a call to
                                    // ProcessResponse.
                                    eState = ResponseStates.StartChar;
                                }
                                else if (Buffer[0] == c_CommandTermination)
                                {
                                    // Runs synchronously on this thread, so no further byte is
                                    // read until all callbacks return. An exception thrown in it
                                    // leaves this loop and ends the reader.
                                    ProcessResponse((char[])ItemArray.ToArray(typeof(char)), (char[])ValueArray.ToArray(typeof(char)));
                                    // Back to hunting, so bytes between frames are ignored.
                                    eState = ResponseStates.StartChar;
                                }
                                else
                                {
                                    ValueArray.Add((Char)Buffer[0]);
                                }
                                break;
                            }
                    }
                }
            }

            // The thread was cancelled
            if (worker.CancellationPending)
            {
                // Marks the result as cancelled, so the completion handler logs a cancellation
                // rather than a normal end.
                e.Cancel = true;
            }
            else     // The thread completed normally
            {
                // Reached only if the loop ended with no cancellation pending.
                e.Result = true;
            }
            // Cleared here as well as in the completion handler, so Disconnect's loop can end as
            // soon as the worker leaves this method, even before the completion event is
            // delivered.
            m_ResponseThread = null;
        }

        /// <summary>
        /// Processes the response from the amp
        /// </summary>
        /// <param name="Item">The item received</param>
        /// <param name="Value">The value for the item</param>
        private void ProcessResponse(char[] Item, char[] Value)
        {
            // Routes one parsed frame by its item name. Items matching no case are dropped
            // silently. For most items, a set bit means the frame answers a waiting getter; a
            // clear bit means it is a change report for the registered callback.
            string sItem = new string(Item);

            // Case labels such as c_sInputVolumes + "0" are compile-time constant strings ("iv0"),
            // so the suffixed items can be matched directly.
            switch (sItem)
            {
                case c_sBootloaderVer:                     // Find version of bootloader
                case c_sCpuVer:                     // Find version of app firmware
                case c_sDsp1Ver:                     // Find version of dsp firmware
                case c_sDsp2Ver:
                    {
                        // No bit test here: any version frame replaces m_ResponseValue and
                        // signals, whether or not a version getter is waiting.
                        m_ResponseValue = Value;
                        m_WaitingForResponse[m_bitVersion] = false;
                        m_ResponseWait.Set();
                        break;
                    }
                case c_sClockSource:
                    {
                        // This item is answered only when its bit is set; otherwise it is dropped,
                        // because no callback exists for it.
                        if (m_WaitingForResponse[m_bitClockSource])
                        {
                            m_ResponseValue = Value;
                            m_WaitingForResponse[m_bitClockSource] = false;
                            m_ResponseWait.Set();
                        }
                        break;
                    }
                case c_sInputVolumes + "0":                     // The input volume gets changed
                    {
                        // The reply branch stores the raw characters, clears the bit and then
                        // signals. Clearing before signalling means a second copy of the frame
                        // falls through to the callback instead of signalling again.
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
                                // The callback gets the halved value: -25 on the wire arrives as
                                // -12.5. A non-numeric value throws here and ends the reader.
                                m_DigitalInputVolumeChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                            }
                        }
                        break;
                    }
                case c_sInputVolumes + "1":                     // The input volume gets changed
                    {
                        // Channel 1 of the volume item uses the separate analog bit, so digital
                        // and analog replies cannot satisfy each other's getters.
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
                    }
                case c_sInputMute + "0":                     // The input mute digital gets changed
                    {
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
                                // The mute value must have at least one character; '1' reports
                                // true, and anything else reports false.
                                m_DigitalInputMuteChangeCallback(Value[0] == '1' ? true : false);
                            }
                        }
                        break;
                    }
                case c_sInputMute + "1":                     // The input mute analog gets changed
                    {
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
                                m_AnalogInputMuteChangeCallback(Value[0] == '1' ? true : false);
                            }
                        }
                        break;
                    }
                case c_sOutputVolume:                     // The output volume gets changed
                    {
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
                                // The output volume callback is halved like the getter: 7 arrives
                                // as 3.5.
                                m_VolumeChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                            }
                        }
                        break;
                    }
                case c_sOutputMute:                     // The output mute gets changed
                    {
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
                                m_OutputMuteChangeCallback(Value[0] == '1' ? true : false);
                            }
                        }
                        break;
                    }
                case c_sCompressorThreshold:                     // The compressor threshold gets changed
                    {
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
                                // The threshold notification is halved, matching GetCompressor.
                                m_CompressorThresholdChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                            }
                        }
                        break;
                    }
                case c_sCompressorRatio:                     // The compressor ratio gets changed
                    {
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
                                // Tenths, as in GetCompressor: 35 arrives as 3.5.
                                m_CompressorRatioChangeCallback(Convert.ToDouble(new string(Value)) / 10);
                            }
                        }
                        break;
                    }

                case c_sCompressorAttackRate:                     // The compressor attack rate gets changed
                    {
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
                                // Doubled, as in GetCompressor: 12 arrives as 24.
                                m_CompressorAttackRateChangeCallback((ushort)(Convert.ToUInt16(new string(Value)) * 2));
                            }
                        }
                        break;
                    }
                case c_sCompressorReleaseRate:                     // The compressor release rate gets changed
                    {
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
                                // Times ten, as in GetCompressor: 25 arrives as 250.
                                m_CompressorReleaseRateChangeCallback((ushort)(Convert.ToUInt16(new string(Value)) * 10));
                            }
                        }
                        break;
                    }
                case c_sCompressorMakeUpVolume:                     // The compressor make-up volume gets changed
                    {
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
                    }
                case c_sStereoEffect:                     // The stereo effect gets changed
                    {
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
                                // Unscaled signed byte; values outside -128 to 127 throw and end
                                // the reader.
                                m_StereoEffectChangeCallback(Convert.ToSByte(new string(Value)));
                            }
                        }
                        break;
                    }

                case c_sEqualizerGain + "0":                     // Low Shelf EQ gets changed
                    {
                        // From here on the EQ items test and clear bits in m_WaitingForResponseEQ;
                        // a mask tested against the wrong vector would match a different item.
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
                                // EQ gains are halved for the callback, just as in the getters.
                                m_LowShelfEQChangeCallback(Convert.ToDouble(new string(Value)) / 2);
                            }
                        }
                        break;
                    }
                case c_sEqualizerGain + "1":                     // Mid 1 EQ gets changed
                    {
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
                    }
                case c_sEqualizerGain + "2":                     // Mid 2 EQ gets changed
                    {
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
                    }
                case c_sEqualizerGain + "3":                     // Mid 3 EQ gets changed
                    {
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
                    }
                case c_sEqualizerGain + "4":                     // High Shelf EQ gets changed
                    {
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
                    }
                case c_sEqualizerFreq + "0":                     // The low shelf eq frequency gets changed
                    {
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
                                // EQ frequencies go to their callbacks unscaled.
                                m_LowShelfEQFrequencyChangeCallback(Convert.ToUInt16(new string(Value)));
                            }
                        }
                        break;
                    }
                case c_sEqualizerFreq + "1":                     // The mid 1 eq frequency gets changed
                    {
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
                    }
                case c_sEqualizerFreq + "2":                     // The mid 2 eq frequency gets changed
                    {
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
                    }
                case c_sEqualizerFreq + "3":                     // The mid 3 eq frequency gets changed
                    {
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
                    }
                case c_sEqualizerFreq + "4":                     // The high shelf eq frequency gets changed
                    {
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
                    }
                case c_sEqualizerQ + "1":                     // The mid 1 eq Q gets changed
                    {
                        // The Q items exist only for bands 1 to 3, matching the bits built in the
                        // constructor.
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
                                // Tenths: 14 arrives as 1.4.
                                m_Mid1EQQChangeCallback(Convert.ToDouble(new string(Value)) / 10);
                            }
                        }
                        break;
                    }
                case c_sEqualizerQ + "2":                     // The mid 2 eq Q gets changed
                    {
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
                    }
                case c_sEqualizerQ + "3":                     // The mid 3 eq Q gets changed
                    {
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
                    }
                case c_sLeftRightCrossoverType:                     // The left/right crossover type gets changed
                    {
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
                                // The value is parsed with Convert.ToInt32 and cast with no
                                // fallback to Invalid; non-numeric text throws here and ends the
                                // reader.
                                m_LeftRightCrossoverFilterChangeCallback((PS21.CrossoverType)Convert.ToInt32(new string(Value)));
                            }
                        }
                        break;
                    }
                case c_sLeftRightCrossoverFreq:                     // The left/right crossover frequency gets changed
                    {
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
                                // Crossover frequencies are passed through unscaled.
                                m_LeftRightCrossoverFrequencyChangeCallback(Convert.ToUInt16(new string(Value)));
                            }
                        }
                        break;
                    }
                case c_sSubwooferCrossoverType:                     // The subwoofer crossover type gets changed
                    {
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
                                // Same unchecked cast as the left/right crossover notification.
                                m_SubCrossoverFilterChangeCallback((PS21.CrossoverType)Convert.ToInt32(new string(Value)));
                            }
                        }
                        break;
                    }
                case c_sSubwooferCrossoverFreq:                     // The subwoofer crossover frequency gets changed
                    {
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
                    }
                case c_sOutputHighPassFilterEnable:                     // The highpass filter enable gets changed
                    {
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
                                // Only a first character of '1' reports the filter as enabled.
                                m_HighPassFilterEnableChangeCallback(Value[0] == '1' ? true : false);
                            }
                        }
                        break;
                    }
                case c_sLeftRightSpeakerOffset:                     // The left right speaker offset gets changed
                    {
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
                    }
                case c_sSubwooferSpeakerOffset:                     // The subwoofer speaker offset gets changed
                    {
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
                    }
                case c_sSleepDelay:                     // The power save delay gets changed
                    {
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
                                // The delay is parsed as a byte, so a value above 255 throws on
                                // this thread.
                                m_PowerSaveDelayChangeCallback(Convert.ToByte(new string(Value)));
                            }
                        }
                        break;
                    }
                case c_sSleepThreshold:                     // The power save threshold gets changed
                    {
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
                                // The threshold is passed to the callback unscaled, matching
                                // GetPowerSave.
                                m_PowerSaveThresholdChangeCallback(Convert.ToDouble(new string(Value)));
                            }
                        }
                        break;
                    }
                case c_sSerialBaudRate:                   // The serial port configuration gets changed
                    {
                        // Serial and network items test bits in m_WaitingForResponseCom.
                        if (m_WaitingForResponseCom[m_bitSerialBaudRate])
                        {
                            m_ResponseValue = Value;
                            m_WaitingForResponseCom[m_bitSerialBaudRate] = false;
                            m_ResponseWait.Set();
                        }
                        else
                        {
                            // The baud-rate notification is parsed as an int and passed through
                            // unchanged.
                            if (m_SerialConfigurationBaudRateChangeCallback != null)
                                m_SerialConfigurationBaudRateChangeCallback(Convert.ToInt32(new string(Value)));
                        }
                        break;
                    }
                case c_sSerialFormat:                   // The serial port configuration gets changed
                    {
                        // A format reply is stored raw; GetSerialConfiguration parses it after the
                        // wait returns.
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
                                // An unknown format throws AmpException on this thread, which ends
                                // the reader loop.
                                ParseSerialFormat(new string(Value), ref eParity, ref DataBits, ref eStopBits);
                                // The callback always receives Handshake.None, because the format
                                // string carries no handshake.
                                m_SerialConfigurationChangeCallback(eParity, DataBits, eStopBits, Handshake.None);
                            }
                        }
                        break;
                    }
                case c_sNetworkIP:                     // The IP address gets changed
                    {
                        // Network items are only ever answers. With the bit clear there is no
                        // callback, so an unrequested network frame is dropped.
                        if (m_WaitingForResponseCom[m_bitNetworkIP])
                        {
                            m_ResponseValue = Value;
                            m_WaitingForResponseCom[m_bitNetworkIP] = false;
                            m_ResponseWait.Set();
                        }
                        // A reply that arrives after a timeout is dropped here too, since the
                        // timeout cleared the bit.
                        break;
                    }
                case c_sNetworkSubnetMask:                     // The subnet mask gets changed
                    {
                        if (m_WaitingForResponseCom[m_bitNetworkSubnetMask])
                        {
                            m_ResponseValue = Value;
                            m_WaitingForResponseCom[m_bitNetworkSubnetMask] = false;
                            m_ResponseWait.Set();
                        }
                        break;
                    }
                case c_sNetworkGateway:                     // The gateway address gets changed
                    {
                        if (m_WaitingForResponseCom[m_bitNetworkGateway])
                        {
                            m_ResponseValue = Value;
                            m_WaitingForResponseCom[m_bitNetworkGateway] = false;
                            m_ResponseWait.Set();
                        }
                        break;
                    }
                case c_sNetworkPort:                     // The Port gets changed
                    {
                        if (m_WaitingForResponseCom[m_bitNetworkPort])
                        {
                            m_ResponseValue = Value;
                            m_WaitingForResponseCom[m_bitNetworkPort] = false;
                            m_ResponseWait.Set();
                        }
                        break;
                    }
                case c_sNetworkAssignedIP:                     // The assigned IP address gets changed
                    {
                        // The assigned-address items follow the same reply-only rule as the
                        // configured ones.
                        if (m_WaitingForResponseCom[m_bitNetworkAssignedIP])
                        {
                            m_ResponseValue = Value;
                            m_WaitingForResponseCom[m_bitNetworkAssignedIP] = false;
                            m_ResponseWait.Set();
                        }
                        break;
                    }
                case c_sNetworkAssignedSubnetMask:                     // The assigned subnet mask gets changed
                    {
                        if (m_WaitingForResponseCom[m_bitNetworkAssignedSubnetMask])
                        {
                            m_ResponseValue = Value;
                            m_WaitingForResponseCom[m_bitNetworkAssignedSubnetMask] = false;
                            m_ResponseWait.Set();
                        }
                        break;
                    }
                case c_sNetworkAssignedGateway:                     // The assigned gateway address gets changed
                    {
                        if (m_WaitingForResponseCom[m_bitNetworkAssignedGateway])
                        {
                            m_ResponseValue = Value;
                            m_WaitingForResponseCom[m_bitNetworkAssignedGateway] = false;
                            m_ResponseWait.Set();
                        }
                        break;
                    }
                case c_sVU:                     // The VU meter values are reported back
                    {
                        // A vu frame is not gated by any bit and never touches m_ResponseValue, so
                        // meter traffic cannot disturb a pending getter.
                        if (m_PostEqCallback != null)
                        {
                            // The value is expected to hold at least four characters, one per
                            // meter; each is decoded by DecodeVUMeterValue on its own.
                            m_PostEqCallback(DecodeVUMeterValue(Value[0]));
                        }

                        if (m_GainReductionCallback != null)
                        {
                            // The second character feeds the gain-reduction meter.
                            m_GainReductionCallback(DecodeVUMeterValue(Value[1]));
                        }

                        if (m_PostProcLeftCallback != null)
                        {
                            m_PostProcLeftCallback(DecodeVUMeterValue(Value[2]));
                        }

                        if (m_PostProcRightCallback != null)
                        {
                            // The fourth character feeds the right channel; a shorter value throws
                            // IndexOutOfRangeException here and ends the reader.
                            m_PostProcRightCallback(DecodeVUMeterValue(Value[3]));
                        }

                        break;
                    }
            }
        }

        private void ResponseThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception that escaped Response, such as a parse error inside a callback path,
            // arrives here as e.Error.
            if (e.Error != null)
            {
                // Only the message is logged; the reader is not restarted, so later getters time
                // out until ResponseInit runs again.
                Console.WriteLine(String.Format("Serial Interface Response Thread Error: {0}", e.Error.Message));
            }
            else if (e.Cancelled == true)
            {
                // Reported after Disconnect's CancelAsync, once Response has set e.Cancel.
                Console.WriteLine("Serial Interface Response Thread Cancelled");
            }
            else
            {
                // Reached when Response finished with no cancellation and no exception.
                Console.WriteLine("Serial Interface Response Thread End");
            }
            // The thread is gone, after an error too: let Disconnect go on
            m_ResponseThread = null;
        }

        #endregion
    }
}
