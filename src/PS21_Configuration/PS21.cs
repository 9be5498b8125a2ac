using System;
using System.Collections.Specialized;
using System.IO.Ports;

namespace PS21_Configuration
{
    ///   Implements USB communication protocol for the
    ///   PS21 audio device.
    ///
    ///   The input report signal handler does not read input reports
    ///   directly, so it behooves the user of this class to ensure that
    ///   input reports do not flood the system.
    internal class PS21
    {
        #region Constants Copied form PS21_USBSpecification.h (ver 2.0)

        /////////////////////////////////
        ////  get/set feature report performed on these
        //                              BYTES    BITS
        //
        private const Byte c_nFeatureReportCpuVer = 1;
        private const Byte c_nFeatureReportDsp1Ver = 2;
        private const Byte c_nFeatureReportDsp2Ver = 3;
        private const Byte c_nFeatureReportBootloaderVer = 4;
        private const Byte c_nFeatureReportFirmwareUpdate = 15;
        private const Byte c_nFeatureReportCpuStatus = 16;
        private const Byte c_nFeatureReportDsp1Status = 17;
        private const Byte c_nFeatureReportDsp2Status = 18;
        private const Byte c_nFeatureReportReceiverStatus = 19;
        private const Byte c_nFeatureReportChannelStatus = 20;
        private const Byte c_nFeatureReportAmplifierStatus = 21;
        private const Byte c_nFeatureReportClockSource = 32;
        private const Byte c_nFeatureReportInputVolumes = 33;
        private const Byte c_nFeatureReportOutputVolume = 34;
        private const Byte c_nFeatureReportCompressor = 36;
        private const Byte c_nFeatureReportLeftFlanger = 37;
        private const Byte c_nFeatureReportRightFlanger = 38;
        private const Byte c_nFeatureReportStereoEffect = 39;
        private const Byte c_nFeatureReportHeadphoneOffset = 40;
        private const Byte c_nFeatureReportHeadphoneVolumeFixedFlag = 41;
        private const Byte c_nFeatureReportOutputVolumeLimitDisableFlag = 42;
        private const Byte c_nFeatureReportLowShelfEQ = 43;
        private const Byte c_nFeatureReportMid1EQ = 44;
        private const Byte c_nFeatureReportMid2EQ = 45;
        private const Byte c_nFeatureReportMid3EQ = 46;
        private const Byte c_nFeatureReportHighShelfEQ = 47;
        private const Byte c_nFeatureReportLeftRightCrossover = 49;
        private const Byte c_nFeatureReportSubCrossover = 50;
        private const Byte c_nFeatureReportSpeakerOffsets = 51;
        private const Byte c_nFeatureReportOutputHighpassFilterEnable = 52;
        private const Byte c_nFeatureReportSerialConfiguration = 53;
        private const Byte c_nFeatureReportNetworkConfiguration = 54;
        private const Byte c_nFeatureReportIpConfig = 55;
        private const Byte c_nFeatureReportPowerSave = 56;
        private const Byte c_nFeatureReportInputMutes = 58;
        private const Byte c_nFeatureReportOutputMute = 59;

        /////////////////////////////////
        ////  input report event handlers installed on these
        //                              BYTES    BITS
        private const Byte c_nInputReportVolumeChange = 48;
        /// <summary>
        /// These input report IDs (48, 57, 60–82) never equal any feature report ID above, so a
        /// feature buffer handed to InputReports matches no case and falls through the switch.
        /// </summary>
        private const Byte c_nInputReportVU = 57;
        private const Byte c_nInputReportClockSource = 60;
        private const Byte c_nInputReportInputVolumes = 61;
        private const Byte c_nInputReportCompressor = 62;
        private const Byte c_nInputReportLeftFlanger = 63;
        private const Byte c_nInputReportRightFlanger = 64;
        private const Byte c_nInputReportStereoEffect = 65;
        private const Byte c_nInputReportHeadphoneOffset = 66;
        private const Byte c_nInputReportHeadphoneVolumeFixedFlag = 67;
        private const Byte c_nInputReportOutputVolumeLimitDisableFlag = 68;
        private const Byte c_nInputReportLowShelfEQ = 69;
        private const Byte c_nInputReportMid1EQ = 70;
        private const Byte c_nInputReportMid2EQ = 71;
        private const Byte c_nInputReportMid3EQ = 72;
        private const Byte c_nInputReportHighShelfEQ = 73;
        private const Byte c_nInputReportLeftRightCrossover = 74;
        private const Byte c_nInputReportSubCrossover = 75;
        private const Byte c_nInputReportSpeakerOffsets = 76;
        private const Byte c_nInputReportOutputHighpassFilterEnable = 77;
        private const Byte c_nInputReportSerialConfiguration = 78;
        private const Byte c_nInputReportNetworkConfiguration = 79;
        private const Byte c_nInputReportPowerSave = 80;
        private const Byte c_nInputReportInputMutes = 81;
        private const Byte c_nInputReportOutputMute = 82;

        /////////////////////////////////
        ////  Miscellaneous items we'll need here
        private const Byte c_nReportIdSize = 1;
        /// <summary>
        /// Sizes count payload bytes only, not the report ID byte. Network configuration is 4 + 4 +
        /// 4 + 2 = 14 and IP config is 3 × 4 = 12.
        /// </summary>
        private const Byte c_nReportVerSize = 2;
        private const Byte c_nReportFirmwareUpdateSize = 4;
        private const Byte c_nReportCpuStatusSize = 4;
        private const Byte c_nReportDspStatusSize = 4;
        private const Byte c_nReportReceiverStatusSize = 3;
        private const Byte c_nReportChannelStatusSize = 5;
        private const Byte c_nReportAmplifierStatusSize = 3;
        private const Byte c_nReportClockSourceSize = 1;
        private const Byte c_nReportInputVolumesSize = 3;
        private const Byte c_nReportOutputVolumeSize = 1;
        private const Byte c_nReportCompressorSize = 6;
        private const Byte c_nReportFlangerSize = 18;
        private const Byte c_nReportStereoEffectSize = 1;
        private const Byte c_nReportHeadphoneOffsetSize = 1;
        private const Byte c_nReportHeadphoneVolumeFixedSize = 1;
        private const Byte c_nReportOutputVolumeLimitDisableSize = 1;
        private const Byte c_nReportEQSize = 4;
        private const Byte c_nReportCrossoverSize = 4;
        private const Byte c_nReportSpeakerOffsetsSize = 2;
        private const Byte c_nReportOutputHighpassFilterEnableSize = 1;
        private const Byte c_nReportSerialConfigurationSize = 2;
        private const Byte c_nReportNetworkConfigurationSize = 14;
        private const Byte c_nReportIpConfigSize = 12;
        private const Byte c_nReportPowerSaveSize = 2;
        private const Byte c_nReportInputMutesSize = 3;
        private const Byte c_nReportOutputMuteSize = 1;

        ////  The following Firmware Update commands must be used
        ////  with the Set Firmware Update feature report.
        private const String c_sBoot = "BOOT";                  ////  Reboot application processor
        private const String c_sFirmwareUpdate = "EFWU";        ////  Reboot bootloader processor
        private const String c_sInitConfig = "ICNF";            ////  Initialize EEPROM settings to default
        private const String c_sFactoryPreset1 = "LFP1";
        private const String c_sFactoryPreset2 = "LFP2";
        private const String c_sFactoryPreset3 = "LFP3";
        private const String c_sUserPreset1 = "LUP1";
        private const String c_sUserPreset2 = "LUP2";
        private const String c_sUserPreset3 = "LUP3";
        private const String c_sUserPreset4 = "LUP4";
        private const String c_sSaveConfig = "SCNF";            ////  Save current settings to EEPROM
        private const String c_sSaveUserPreset1 = "SUP1";
        private const String c_sSaveUserPreset2 = "SUP2";
        private const String c_sSaveUserPreset3 = "SUP3";
        private const String c_sSaveUserPreset4 = "SUP4";

        #endregion   ////  Constants Copied form PS21_USBSpecification.h

        #region Constants copied from PS21_11.h
        ////  These minimums and maximums must be kept in sync with parameter
        ////  specifications in the PS21 firmware specification document.
        ////
        public const Double c_fVolumeMuted = -64.0;
        /// <summary>
        /// Volumes are sent as doubled signed bytes. c_fVolumeMuted (-64) encodes as -128, the
        /// lowest encodable value, and c_fVolumeMax (24) encodes as 48.
        /// </summary>
        public const Double c_fVolumeUnity = 0.0;
        public const Double c_fVolumeMax = 24.0;
        public const Double c_fCompThresholdMin = -64.0;
        public const Double c_fCompThresholdMax = 0.0;
        public const Double c_fCompRatioMin = 1.0;
        public const Double c_fCompRatioMax = 10.0;
        /// <summary>
        /// Attack is sent divided by 2 and release divided by 10, so both ranges fit one byte as
        /// 1..250.
        /// </summary>
        public const UInt16 c_fCompAttackRateMin = 2;
        public const UInt16 c_fCompAttackRateMax = 500;
        public const UInt16 c_fCompReleaseRateMin = 10;
        public const UInt16 c_fCompReleaseRateMax = 2500;
        public const Double c_fCompMakeUpVolMin = 0.0;
        public const Double c_fCompMakeUpVolMax = 24.0;
        #endregion  ////  Constants copied from PS21_11.h

        #region PS21_11.h duplicates
        ////  Equalizer parameter limits and encoding values.
        ////
        public const Double c_fEQ_LevelMin = -12.0;
        public const Double c_fEQ_LevelMax = 12.0;
        /// <summary>
        /// Q is sent in tenths, so 0.1..10.0 becomes 1..100.
        /// </summary>
        public const Double c_fEQ_QMin = 0.1;
        public const Double c_fEQ_QMax = 10.0;
        public const UInt16 c_fEQ_FrequencyMin = 20;
        public const UInt16 c_fEQ_FrequencyMax = 20000;

        ////  Crossover parameter limits and encoding values.
        ////
        public const UInt16 c_fCrossoverFrequencyMin = 20;
        public const UInt16 c_fCrossoverFrequencyMax = 20000;

        ////  Speaker offset parameter limits and encoding values.
        ////
        public const Double c_fSpeakerOffsetMin = -64.0;
        /// <summary>
        /// Speaker offsets are doubled like volumes, so -64 encodes as -128, the SByte minimum.
        /// </summary>
        public const Double c_fSpeakerOffsetMax = 12.0;

        ////  Stereo Effect parameter limits and encoding values.
        ////
        public const SByte c_nStereoEffectMin = -100;
        public const SByte c_nStereoEffectMax = 100;

        ////  Power Save parameter limits and encoding values.
        ////
        public const Byte c_nPowerSaveDelayMin = 0;
        public const Byte c_nPowerSaveDelayMax = 120;
        /// <summary>
        /// The power save threshold is sent in whole dB, not doubled.
        /// </summary>
        public const Double c_fPowerSaveThresholdMin = -80.0;
        public const Double c_fPowerSaveThresholdMax = -30.0;
        #endregion   ////  PS21_11.h duplicates

        #region Bit structure definitions for various status reports
        ///  This class follows USB specification for bit-mapped status reports
        ///  from the PS21 to the workstation
        BitVector32 m_bvCpuStatus;
        private int m_bitSerializationError;
        private int m_bitFlashMemoryUnprotected;
        private int m_bitReadProtectError;
        private int m_bitReadProtectFault;
        private int m_bitFirmwareImagePresent;
        private int m_bitCpuStatusResv5;
        private int m_bitCpuStatusResv6;
        private int m_bitCpuStatusResv7;
        private int m_bitCpuStatusResv8;
        private int m_bitCpuStatusResv9;
        private int m_bitCpuStatusResv10;
        private int m_bitCpuStatusResv11;
        private int m_bitCpuStatusResv12;
        private int m_bitCpuStatusResv13;
        private int m_bitCpuStatusResv14;
        private int m_bitCpuStatusResv15;
        private int m_bitPowerOnReset;
        private int m_bitHardwareReset;
        private int m_bitSoftwareReset;
        private int m_bitWindowWatchdogReset;
        private int m_bitIndWatchdogReset;
        private int m_bitLowPowerReset;
        private int m_bitDspWatchdogTimeout;
        private int m_bitMemoryMgmtFault;
        private int m_bitHardFault;
        private int m_bitBusFault;
        private int m_bitUsageFault;
        private int m_bitFirmwareUpdateReset;
        private int m_bitEepromError;
        private int m_bitConfigError;
        private int m_bitCrystalOscError;
        private int m_bitStateDataError;

        BitVector32 m_bvDsp1Status;
        private int m_bitMixerRunning;
        private int m_bitSampleAvailable;
        private int m_bitProcessingSample;
        private int m_bitDsp1StatusResv3;
        private int m_bitDsp1StatusResv4;
        private int m_bitDsp1StatusResv5;
        private int m_bitDsp1StatusResv6;
        private int m_bitDsp1StatusResv7;
        /// <summary>
        /// A 24-bit sample counter taken from DSP-1 status bytes 0–2.
        /// </summary>
        int m_nSampleCounter;

        BitVector32 m_bvReceiverStatus;
        private int m_bitQsubcodeCrcError;
        private int m_bitChannelStatusCrcError;
        private int m_bitReceiverStatusResv2;
        private int m_bitReceiverStatusResv3;
        private int m_bitReceiverStatusResv4;
        private int m_bitReceiverStatusResv5;
        private int m_bitReceiverStatusResv6;
        private int m_bitReceiverStatusResv7;
        private int m_bitSampleFreq0;
        private int m_bitSampleFreq1;
        private int m_bitSampleFreq2;
        private int m_bitSampleFreq3;
        private int m_bitPreEmphasisOn;
        private int m_bitNonPcmBitstreamDetected;
        private int m_bitDtsCdBitstreamDetected;
        private int m_bitReceiverStatusResv15;
        private int m_bitQsubcodeUpdated;
        private int m_bitChannelStatusUpdated;
        private int m_bitSampleRatePreEmphasisUpdated;
        private int m_bitNonAudioBitSet;
        private int m_bitValidityBitNotSet;
        private int m_bitBitstreamDetected;
        private int m_bitParityBiPhaseError;
        private int m_bitPllUnlocked;

        /// <summary>
        /// Returns a copy of the status last read by PllUnlocked, PllLocked or SampleFreqDetected.
        /// It does not query the device itself, and it is all zeros before the first such call.
        /// </summary>
        public BitVector32 ReceiverStatus
        {
            get
            {
                return m_bvReceiverStatus;
            }
        }

        /// <summary>
        /// The fields below are declared from the top bit down; the constructor assigns the bits in
        /// the opposite order, starting from SubAmpShortCircuit.
        /// </summary>
        BitVector32 m_bvAmplifierStatus;
        private int m_bitClockStatusSampleRate0;
        private int m_bitClockStatusSampleRate1;
        private int m_bitClockStatusSampleRate2;
        private int m_bitClockStatusMclkFreq0;
        private int m_bitClockStatusMclkFreq1;
        private int m_bitClockStatusMclkFreq2;
        private int m_bitClockStatusBclkFreq;
        private int m_bitClockStatusUnused0;
        private int m_bitErrorStatusMclkError;
        private int m_bitErrorStatusPllAutolockError;
        private int m_bitErrorStatusSclkError;
        private int m_bitErrorStatusLrclkError;
        private int m_bitErrorStatusFrameSlip;
        private int m_bitErrorStatusUnused2;
        private int m_bitErrorStatusUnused1;
        private int m_bitErrorStatusUnused0;
        private int m_bitSubAmpUnused7;
        private int m_bitSubAmpUnused6;
        private int m_bitSubAmpOvertempSticky;
        private int m_bitSubAmpShortCircuitSticky;
        private int m_bitSubAmpAnalogDetect;
        private int m_bitSubAmpHeadphoneDetect;
        private int m_bitSubAmpOvertemp;
        private int m_bitSubAmpShortCircuit;
        /// <summary>
        /// Returns a copy of the last amplifier status, which is refreshed only by
        /// AnalogInputDetected and HeadphoneDetected; it is all zeros before either runs.
        /// </summary>
        public BitVector32 AmplifierStatus
        {
            get
            {
                return m_bvAmplifierStatus;
            }
        }
        #endregion   ////  Bit structure definitions for various status reports

        #region Private Fields
        private Hid m_AudioController;          ////  The USB device object
        VolumeChange_Callback m_VolumeChangeCallback;
        VU_Meter_Callback m_PostEqCallback;
        VU_Meter_Callback m_GainReductionCallback;
        VU_Meter_Callback m_PostProcLeftCallback;
        VU_Meter_Callback m_PostProcRightCallback;
        ClockSourceChange_Callback m_ClockSourceChangeCallback;
        InputVolumeChange_Callback m_InputVolumeChangeCallback;
        CompressorChange_Callback m_CompressorChangeCallback;
        StereoEffectChange_Callback m_StereoEffectChangeCallback;
        EQChange_Callback m_LowShelfEQChangeCallback;
        EQChange_Callback m_Mid1EQChangeCallback;
        EQChange_Callback m_Mid2EQChangeCallback;
        EQChange_Callback m_Mid3EQChangeCallback;
        EQChange_Callback m_HighShelfEQChangeCallback;
        CrossoverChange_Callback m_LeftRightCrossoverChangeCallback;
        CrossoverChange_Callback m_SubCrossoverChangeCallback;
        SpeakerOffsetsChange_Callback m_SpeakerOffsetsChangeCallback;
        HighPassFilterEnableChange_Callback m_HighPassFilterEnableChangeCallback;
        SerialConfigurationChange_Callback m_SerialConfigurationChangeCallback;
        NetworkConfigurationChange_Callback m_NetworkConfigurationChangeCallback;
        PowerSaveChange_Callback m_PowerSaveChangeCallback;
        InputMutesChange_Callback m_InputMutesChangeCallback;
        OutputMuteChange_Callback m_OutputMuteChangeCallback;
        #endregion   ////  Private Fields

        #region Simple internal enuerations
        public enum SampleFreq
        {
            /// <summary>
            /// Values equal the four-bit sample frequency field of the receiver status, so 0 is
            /// 44.1 kHz and 2 is 48 kHz.
            /// </summary>
            Freq44KHz = 0,
            FreqNotUsed1 = 1,
            Freq48KHz = 2,
        };

        public enum ClockSource
        {
            DigitalReceiver = 0,
            /// <summary>
            /// These numeric values are wire values; GetClockSource and the clock source input
            /// report cast the received byte directly to this enum.
            /// </summary>
            Clock44_1K,
            Clock48K,
            Invalid,
        };

        /// Crossover Filter Types
        ////  Note!
        ////  TheseCrossoverType enuerations must be in the same order
        ////  as the text selection strings in the Combo Box control.
        ////  The Ctrl_OnReset() method does a static select of combobox
        ////  index 0 because of this aassumption.
        ////
        public enum CrossoverType
        {
            None = 0,
            Butterworth,
            LinkwitzRiley,
            Bessel,
            Invalid,
        };

        ////  Supported serial port baud rates.
        ////  See text selection strings in Ctrl_CommOptionsChange().
        ////
        public enum SerialBaudRate
        {
            /// <summary>
            /// Member values match the baud-rate index in byte 0 of the serial configuration
            /// report, from 0 for 1200 up to 7 for 115200.
            /// </summary>
            Baud1200 = 0,
            Baud2400,
            Baud4800,
            Baud9600,
            Baud19200,
            Baud38400,
            Baud57600,
            Baud115200,
            Invalid,
        };
        #endregion  ////  Simple internal enuerations

        #region Public Methods
        /// Constructor.  Saves the USB device object for use by other
        /// class methods.  Creates bit masks to be used to extract status
        /// information from bit-mapped report data.
        /// The USB device.
        public PS21(Hid AudioController)
        {
            // The device object is held for the life of this instance, and every getter and setter
            // goes through it. InputReports is registered only at the end, after all masks exist.
            // Until a RegisterFor...Notification call sets a callback, each handled report finds a
            // null callback and is dropped.
            m_AudioController = AudioController;

            ////  Create bit masks for CPU status report.
            ////
            m_bitSerializationError = BitVector32.CreateMask();
            m_bitFlashMemoryUnprotected = BitVector32.CreateMask(m_bitSerializationError);
            m_bitReadProtectError = BitVector32.CreateMask(m_bitFlashMemoryUnprotected);
            m_bitReadProtectFault = BitVector32.CreateMask(m_bitReadProtectError);
            m_bitFirmwareImagePresent = BitVector32.CreateMask(m_bitReadProtectFault);
            m_bitCpuStatusResv5 = BitVector32.CreateMask(m_bitFirmwareImagePresent);
            m_bitCpuStatusResv6 = BitVector32.CreateMask(m_bitCpuStatusResv5);
            m_bitCpuStatusResv7 = BitVector32.CreateMask(m_bitCpuStatusResv6);
            m_bitCpuStatusResv8 = BitVector32.CreateMask(m_bitCpuStatusResv7);
            m_bitCpuStatusResv9 = BitVector32.CreateMask(m_bitCpuStatusResv8);
            m_bitCpuStatusResv10 = BitVector32.CreateMask(m_bitCpuStatusResv9);
            m_bitCpuStatusResv11 = BitVector32.CreateMask(m_bitCpuStatusResv10);
            m_bitCpuStatusResv12 = BitVector32.CreateMask(m_bitCpuStatusResv11);
            m_bitCpuStatusResv13 = BitVector32.CreateMask(m_bitCpuStatusResv12);
            m_bitCpuStatusResv14 = BitVector32.CreateMask(m_bitCpuStatusResv13);
            m_bitCpuStatusResv15 = BitVector32.CreateMask(m_bitCpuStatusResv14);
            m_bitPowerOnReset = BitVector32.CreateMask(m_bitCpuStatusResv15);
            m_bitHardwareReset = BitVector32.CreateMask(m_bitPowerOnReset);
            m_bitSoftwareReset = BitVector32.CreateMask(m_bitHardwareReset);
            m_bitWindowWatchdogReset = BitVector32.CreateMask(m_bitSoftwareReset);
            m_bitIndWatchdogReset = BitVector32.CreateMask(m_bitWindowWatchdogReset);
            m_bitLowPowerReset = BitVector32.CreateMask(m_bitIndWatchdogReset);
            m_bitDspWatchdogTimeout = BitVector32.CreateMask(m_bitLowPowerReset);
            m_bitMemoryMgmtFault = BitVector32.CreateMask(m_bitDspWatchdogTimeout);
            m_bitHardFault = BitVector32.CreateMask(m_bitMemoryMgmtFault);
            m_bitBusFault = BitVector32.CreateMask(m_bitHardFault);
            m_bitUsageFault = BitVector32.CreateMask(m_bitBusFault);
            m_bitFirmwareUpdateReset = BitVector32.CreateMask(m_bitUsageFault);
            m_bitEepromError = BitVector32.CreateMask(m_bitFirmwareUpdateReset);
            m_bitConfigError = BitVector32.CreateMask(m_bitEepromError);
            m_bitCrystalOscError = BitVector32.CreateMask(m_bitConfigError);
            // This is bit 31 (0x80000000), the last position a BitVector32 holds. CreateMask from
            // this mask throws InvalidOperationException, so a new CPU flag can only take one of
            // the reserved positions.
            m_bitStateDataError = BitVector32.CreateMask(m_bitCrystalOscError);

            ////  Create bit masks for DSP-1 status report.
            ////
            m_bitMixerRunning = BitVector32.CreateMask();
            m_bitSampleAvailable = BitVector32.CreateMask(m_bitMixerRunning);
            m_bitProcessingSample = BitVector32.CreateMask(m_bitSampleAvailable);
            m_bitDsp1StatusResv3 = BitVector32.CreateMask(m_bitProcessingSample);
            m_bitDsp1StatusResv4 = BitVector32.CreateMask(m_bitDsp1StatusResv3);
            m_bitDsp1StatusResv5 = BitVector32.CreateMask(m_bitDsp1StatusResv4);
            m_bitDsp1StatusResv6 = BitVector32.CreateMask(m_bitDsp1StatusResv5);
            m_bitDsp1StatusResv7 = BitVector32.CreateMask(m_bitDsp1StatusResv6);

            ////  Create bit masks for Digital Receiver Status Report
            ////
            m_bitQsubcodeCrcError = BitVector32.CreateMask();
            m_bitChannelStatusCrcError = BitVector32.CreateMask(m_bitQsubcodeCrcError);
            m_bitReceiverStatusResv2 = BitVector32.CreateMask(m_bitChannelStatusCrcError);
            m_bitReceiverStatusResv3 = BitVector32.CreateMask(m_bitReceiverStatusResv2);
            m_bitReceiverStatusResv4 = BitVector32.CreateMask(m_bitReceiverStatusResv3);
            m_bitReceiverStatusResv5 = BitVector32.CreateMask(m_bitReceiverStatusResv4);
            m_bitReceiverStatusResv6 = BitVector32.CreateMask(m_bitReceiverStatusResv5);
            m_bitReceiverStatusResv7 = BitVector32.CreateMask(m_bitReceiverStatusResv6);
            m_bitSampleFreq0 = BitVector32.CreateMask(m_bitReceiverStatusResv7);
            m_bitSampleFreq1 = BitVector32.CreateMask(m_bitSampleFreq0);
            m_bitSampleFreq2 = BitVector32.CreateMask(m_bitSampleFreq1);
            m_bitSampleFreq3 = BitVector32.CreateMask(m_bitSampleFreq2);
            m_bitPreEmphasisOn = BitVector32.CreateMask(m_bitSampleFreq3);
            m_bitNonPcmBitstreamDetected = BitVector32.CreateMask(m_bitPreEmphasisOn);
            m_bitDtsCdBitstreamDetected = BitVector32.CreateMask(m_bitNonPcmBitstreamDetected);
            m_bitReceiverStatusResv15 = BitVector32.CreateMask(m_bitDtsCdBitstreamDetected);
            m_bitQsubcodeUpdated = BitVector32.CreateMask(m_bitReceiverStatusResv15);
            m_bitChannelStatusUpdated = BitVector32.CreateMask(m_bitQsubcodeUpdated);
            m_bitSampleRatePreEmphasisUpdated = BitVector32.CreateMask(m_bitChannelStatusUpdated);
            m_bitNonAudioBitSet = BitVector32.CreateMask(m_bitSampleRatePreEmphasisUpdated);
            m_bitValidityBitNotSet = BitVector32.CreateMask(m_bitNonAudioBitSet);
            m_bitBitstreamDetected = BitVector32.CreateMask(m_bitValidityBitNotSet);
            m_bitParityBiPhaseError = BitVector32.CreateMask(m_bitBitstreamDetected);
            m_bitPllUnlocked = BitVector32.CreateMask(m_bitParityBiPhaseError);

            ////  Create bit masks for Analog Amplifier Status Report.
            ////
            m_bitSubAmpShortCircuit = BitVector32.CreateMask();
            m_bitSubAmpOvertemp = BitVector32.CreateMask(m_bitSubAmpShortCircuit);
            m_bitSubAmpHeadphoneDetect = BitVector32.CreateMask(m_bitSubAmpOvertemp);
            m_bitSubAmpAnalogDetect = BitVector32.CreateMask(m_bitSubAmpHeadphoneDetect);
            m_bitSubAmpShortCircuitSticky = BitVector32.CreateMask(m_bitSubAmpAnalogDetect);
            m_bitSubAmpOvertempSticky = BitVector32.CreateMask(m_bitSubAmpShortCircuitSticky);
            m_bitSubAmpUnused6 = BitVector32.CreateMask(m_bitSubAmpOvertempSticky);
            m_bitSubAmpUnused7 = BitVector32.CreateMask(m_bitSubAmpUnused6);
            m_bitErrorStatusUnused0 = BitVector32.CreateMask(m_bitSubAmpUnused7);
            m_bitErrorStatusUnused1 = BitVector32.CreateMask(m_bitErrorStatusUnused0);
            m_bitErrorStatusUnused2 = BitVector32.CreateMask(m_bitErrorStatusUnused1);
            m_bitErrorStatusFrameSlip = BitVector32.CreateMask(m_bitErrorStatusUnused2);
            m_bitErrorStatusLrclkError = BitVector32.CreateMask(m_bitErrorStatusFrameSlip);
            m_bitErrorStatusSclkError = BitVector32.CreateMask(m_bitErrorStatusLrclkError);
            m_bitErrorStatusPllAutolockError = BitVector32.CreateMask(m_bitErrorStatusSclkError);
            m_bitErrorStatusMclkError = BitVector32.CreateMask(m_bitErrorStatusPllAutolockError);
            m_bitClockStatusUnused0 = BitVector32.CreateMask(m_bitErrorStatusMclkError);
            m_bitClockStatusBclkFreq = BitVector32.CreateMask(m_bitClockStatusUnused0);
            m_bitClockStatusMclkFreq0 = BitVector32.CreateMask(m_bitClockStatusBclkFreq);
            m_bitClockStatusMclkFreq1 = BitVector32.CreateMask(m_bitClockStatusMclkFreq0);
            m_bitClockStatusMclkFreq2 = BitVector32.CreateMask(m_bitClockStatusMclkFreq1);
            m_bitClockStatusSampleRate0 = BitVector32.CreateMask(m_bitClockStatusMclkFreq2);
            m_bitClockStatusSampleRate1 = BitVector32.CreateMask(m_bitClockStatusSampleRate0);
            m_bitClockStatusSampleRate2 = BitVector32.CreateMask(m_bitClockStatusSampleRate1);

            //  Install a dafult input report handler.
            //
            m_AudioController.RegisterForInputReport(InputReports);
        }

        /// Get firmware version information for app processor.
        /// MajorRev
        /// MinorRev
        public void GetAppFirmwareVersion(ref Byte MajorRev, ref Byte MinorRev)
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportCpuVer, c_nReportVerSize);

            MajorRev = rcvBuff[0];
            MinorRev = rcvBuff[1];
        }

        /// Get firmware version information for DSP-1 processor.
        /// MajorRev
        /// MinorRev
        public void GetDsp1FirmwareVersion(ref Byte MajorRev, ref Byte MinorRev)
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportDsp1Ver, c_nReportVerSize);

            MajorRev = rcvBuff[0];
            MinorRev = rcvBuff[1];
        }

        /// Get firmware version information for DSP-2 processor.
        /// MajorRev
        /// MinorRev
        public void GetDsp2FirmwareVersion(ref Byte MajorRev, ref Byte MinorRev)
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportDsp2Ver, c_nReportVerSize);

            MajorRev = rcvBuff[0];
            MinorRev = rcvBuff[1];
        }

        /// Get firmware version information for bootloader processor.
        /// MajorRev
        /// MinorRev
        public void GetBootloaderFirmwareVersion(ref Byte MajorRev, ref Byte MinorRev)
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportBootloaderVer, c_nReportVerSize);

            MajorRev = rcvBuff[0];
            MinorRev = rcvBuff[1];
        }

        /// Reboot the application firmware.
        public void Reboot()
        {
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();
            // The command strings are four ASCII letters, so UTF-8 yields one byte per letter and
            // the buffer matches c_nReportFirmwareUpdateSize (4).
            Byte[] nCommand = UTF8.GetBytes(c_sBoot);

            m_AudioController.SetFeatureReport(c_nFeatureReportFirmwareUpdate, nCommand);
        }

        /// Boot to the device updater software.
        public void BootToDeviceUpdater()
        {
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();
            Byte[] nCommand = UTF8.GetBytes(c_sFirmwareUpdate);

            m_AudioController.SetFeatureReport(c_nFeatureReportFirmwareUpdate, nCommand);
        }

        /// Reset EEPROM settings to default.
        public void SetDefaultConfiguration()
        {
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();
            Byte[] nCommand = UTF8.GetBytes(c_sInitConfig);

            m_AudioController.SetFeatureReport(c_nFeatureReportFirmwareUpdate, nCommand);

            //  Sleep 100 msec to allow time for the EEPROM to complete the save.
            System.Threading.Thread.Sleep(100);

            // Only the EEPROM error bit (bit 28) is checked; other CPU status flags set at this
            // point do not throw.
            ReadCpuStatus();
            if (m_bvCpuStatus[m_bitEepromError]) {
                // BitVector32.ToString lists all 32 bits, so the message carries the whole status
                // word.
                throw new AmpException(String.Format("Setting default configuration failed (EEPROM error). CPU Status {0}", m_bvCpuStatus.ToString()));
            }
        }

        /// Save the current settings in the amplifier's RAM to EEPROM.
        public void SaveConfiguration()
        {
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();
            Byte[] nCommand = UTF8.GetBytes(c_sSaveConfig);

            m_AudioController.SetFeatureReport(c_nFeatureReportFirmwareUpdate, nCommand);

            //  Sleep 100 msec to allow time for the EEPROM to complete the save.
            System.Threading.Thread.Sleep(100);

            // Only bit 28 is tested here as well, after the same fixed wait.
            ReadCpuStatus();
            if (m_bvCpuStatus[m_bitEepromError]) {
                throw new AmpException(String.Format("Saving configuration failed (EEPROM error). CPU Status {0}", m_bvCpuStatus.ToString()));
            }
        }

        /// Load a factory preset from EEPROM into RAM.
        /// This is a number from 1 to 3 that indexes
        /// the factory preset.
        public void FactoryPreset(Int32 Preset)
        {
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();
            Byte[] nCommand;

            // Any value other than 1–3, including 0 and negatives, loads factory preset 1.
            switch (Preset) {
            case 1:
                nCommand = UTF8.GetBytes(c_sFactoryPreset1);
                break;
            case 2:
                nCommand = UTF8.GetBytes(c_sFactoryPreset2);
                break;
            case 3:
                nCommand = UTF8.GetBytes(c_sFactoryPreset3);
                break;
            default:
                nCommand = UTF8.GetBytes(c_sFactoryPreset1);
                break;
            }

            m_AudioController.SetFeatureReport(c_nFeatureReportFirmwareUpdate, nCommand);
        }

        /// Load a user preset from EEPROM into RAM.
        /// This is a number rfom 1 to 4 that indexes
        /// the user preset.
        public void UserPreset(Int32 Preset)
        {
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();
            Byte[] nCommand;

            // Any value outside 1–4 loads user preset 1.
            switch (Preset) {
            case 1:
                nCommand = UTF8.GetBytes(c_sUserPreset1);
                break;
            case 2:
                nCommand = UTF8.GetBytes(c_sUserPreset2);
                break;
            case 3:
                nCommand = UTF8.GetBytes(c_sUserPreset3);
                break;
            case 4:
                nCommand = UTF8.GetBytes(c_sUserPreset4);
                break;
            default:
                nCommand = UTF8.GetBytes(c_sUserPreset1);
                break;
            }

            m_AudioController.SetFeatureReport(c_nFeatureReportFirmwareUpdate, nCommand);
        }

        /// Save current settings as a user preset in EEPROM.
        /// This is a number from 1 to 4 that indexes
        /// the user preset.
        public void SaveUserPreset(Int32 Preset)
        {
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();
            Byte[] nCommand;

            // Any value outside 1–4 overwrites user preset 1.
            switch (Preset) {
            case 1:
                nCommand = UTF8.GetBytes(c_sSaveUserPreset1);
                break;
            case 2:
                nCommand = UTF8.GetBytes(c_sSaveUserPreset2);
                break;
            case 3:
                nCommand = UTF8.GetBytes(c_sSaveUserPreset3);
                break;
            case 4:
                nCommand = UTF8.GetBytes(c_sSaveUserPreset4);
                break;
            default:
                nCommand = UTF8.GetBytes(c_sSaveUserPreset1);
                break;
            }

            m_AudioController.SetFeatureReport(c_nFeatureReportFirmwareUpdate, nCommand);
        }

        /// Read the CPU Status report
        /// This method reads the status and builds a bitmask
        /// for extraction of bit fields
        private void ReadCpuStatus()
        {
            Byte[] ReportBuffer = m_AudioController.GetFeatureReport(c_nFeatureReportCpuStatus, c_nReportCpuStatusSize);
            // Byte 0 is the most significant, so report bytes 10 00 00 00 give Data 0x10000000,
            // which is bit 28, the EEPROM error flag. A first byte of 0x80 or higher lands in the
            // sign bit and makes Data negative, which BitVector32 accepts as is.
            m_bvCpuStatus = new BitVector32((ReportBuffer[0] << 24) | (ReportBuffer[1] << 16) | (ReportBuffer[2] << 8) | ReportBuffer[3]);
        }

        /// Check if the processor is in a configuration eror state.  Caused by bad
        /// settings in the EEPROM.
        /// If true, user should load EEPROM default settings.
        /// If false, all is well.
        public Boolean ConfigurationError()
        {
            Boolean bRetVal = false;

            ReadCpuStatus();
            // ConfigError is bit 29, which is the 0x20 bit of CPU status report byte 0.
            if (m_bvCpuStatus[m_bitConfigError]) {
                bRetVal = true;
            }

            return bRetVal;
        }

        /// Read the DSP-1 Status report.
        /// This method reads the status and builds a bitmask
        /// for extraction of bit fields
        private void ReadDSP1Status()
        {
            Byte[] ReportBuffer = m_AudioController.GetFeatureReport(c_nFeatureReportDsp1Status, c_nReportDspStatusSize);
            // Only the last byte carries flag bits: MixerRunning, SampleAvailable and
            // ProcessingSample are bits 0–2 of byte 3. The first three bytes form a separate
            // counter.
            m_bvDsp1Status = new BitVector32(ReportBuffer[3]);
            // A 24-bit big-endian count from 0 to 16777215; bytes 01 02 03 give 0x010203 = 66051.
            m_nSampleCounter = (ReportBuffer[0] << 16) | (ReportBuffer[1] << 8) | ReportBuffer[2];
        }


        /// Read the digital receiver status from the PS21.
        /// This method reads the status and builds a bitmask
        /// for extraction of bit fields.
        private void ReadDigitalReceiverStatus()
        {
            Byte[] ReportBuffer = m_AudioController.GetFeatureReport(c_nFeatureReportReceiverStatus, c_nReportReceiverStatusSize);
            // Packed high byte first. Byte 2 gives bits 0–7 (the CRC error flags), byte 1 gives
            // bits 8–15 (the sample frequency nibble and stream flags) and byte 0 gives bits
            // 16–23. PllUnlocked is the 0x80 bit of byte 0.
            m_bvReceiverStatus = new BitVector32((ReportBuffer[0] << 16) | (ReportBuffer[1] << 8) | ReportBuffer[2]);
        }

        /// Check if the digital receiver is locked to a correct sample rate.
        /// If true, the PLL is unlocked.
        /// If false, PLL is locked to an incoming stream.
        public Boolean PllUnlocked()
        {
            Boolean bRetVal = false;

            ReadDigitalReceiverStatus();
            // PllUnlocked is bit 23, which is the 0x80 bit of receiver report byte 0.
            if (m_bvReceiverStatus[m_bitPllUnlocked]) {
                bRetVal = true;
            }

            return bRetVal;
        }

        /// Check if the digital receiver is locked to a correct sample rate.
        /// If true, the PLL is locked to an incoming stream.
        /// If false, the PLL is unlocked.
        public Boolean PllLocked()
        {
            // Each call reads the receiver report again; no earlier result is reused.
            return !PllUnlocked();
        }

        /// Check if the digital receiver has detected a certain sampling freqency
        /// on the S/PDif input connector
        /// The ampliifer's PLL must first be locked before calling this
        /// method.  Call PllLocked() first and then this function.
        /// This function enumerated the available sample frequencies
        /// defined by the SampleFreq enumeration.
        /// True if the indicated frequency is detected.
        /// False if the indicates frequency is not detected.
        public Boolean SampleFreqDetected(PS21.SampleFreq eFreq)
        {
            Boolean bRetVal = true;

            ReadDigitalReceiverStatus();
            // Bits 8–11 are the SampleFreq0..3 masks, which is the low nibble of report byte 1.
            // Byte 1 = 0x02 gives 2, matching SampleFreq.Freq48KHz, and 0 matches Freq44KHz.
            Int32 nFreq = (m_bvReceiverStatus.Data >> 8) & 0x0F;

            switch (eFreq) {
            case SampleFreq.Freq44KHz:
                if (nFreq != 0) {
                    bRetVal = false;
                }
                break;
            case SampleFreq.Freq48KHz:
                if (nFreq != 2) {
                    bRetVal = false;
                }
                break;
            default:
                break;
            }

            return bRetVal;
        }

        /// Read the analog amplifier status from the PS21.
        /// This method reads the status and builds a bitmask
        /// for extraction of bit fields.
        private void ReadAmplifierStatus()
        {
            Byte[] ReportBuffer = m_AudioController.GetFeatureReport(c_nFeatureReportAmplifierStatus, c_nReportAmplifierStatusSize);
            m_bvAmplifierStatus = new BitVector32((ReportBuffer[0] << 16) | (ReportBuffer[1] << 8) | ReportBuffer[2]);
        }

        public Boolean AnalogInputDetected()
        {
            Boolean bRetVal = false;

            // AnalogDetect is bit 3 of report byte 2 and HeadphoneDetect is bit 2; both are
            // active-low, as the comment below explains.
            ReadAmplifierStatus();

            //  The bit really indicates _no_ analog source connected.
            //  If the bit is low, then there is a source connected.
            if (m_bvAmplifierStatus[m_bitSubAmpAnalogDetect] == false) {
                bRetVal = true;
            }

            return bRetVal;
        }

        public Boolean HeadphoneDetected()
        {
            Boolean bRetVal = false;

            ReadAmplifierStatus();

            //  The bit really indicates _no_ headphone connected.
            //  If the bit is low, then there is a headphone connected.
            if (m_bvAmplifierStatus[m_bitSubAmpHeadphoneDetect] == false) {
                bRetVal = true;
            }

            return bRetVal;
        }

        /// Get the current clock source selection.
        /// The current clock source enumeration.
        public ClockSource GetClockSource()
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportClockSource,
                                                                c_nReportClockSourceSize);

            return (ClockSource)rcvBuff[0];
        }

        /// Set the clock source
        /// The desired clock source.
        public void SetClockSource(ClockSource eClockSource)
        {
            Byte[] setBuff = new Byte[c_nReportClockSourceSize];

            // The enum's numeric value is the wire value, so ClockSource must keep DigitalReceiver
            // = 0 and its member order.
            setBuff[0] = (Byte)eClockSource;
            m_AudioController.SetFeatureReport(c_nFeatureReportClockSource, setBuff);
        }

        /// Get the input volumes from the PS21.
        public void GetInputVolumes(ref Double volDigital, ref Double volAnalog)
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportInputVolumes,
                                                                    c_nReportInputVolumesSize);
            // Volumes travel as signed half-dB steps. 0xF3 is -13, giving -6.5 dB, and 0x30 is 48,
            // giving 24.0 dB.
            volDigital = (SByte)rcvBuff[0] / 2.0;
            volAnalog = (SByte)rcvBuff[1] / 2.0;
            //  Silently discard the value in rcvBuff[2], bluetooth is no longer used.
        }

        public void SetInputVolumes(Double volDigital, Double volAnalog)
        {
            Double volBluetooth = PS21.c_fVolumeMuted;       ////  Set to minimum since no longer used.
            Byte[] setBuff = new Byte[c_nReportInputVolumesSize];

            // Doubling and then casting to SByte truncates toward zero, so -6.25 dB becomes -12,
            // which is -6.0 dB. Callers must stay within c_fVolumeMuted..c_fVolumeMax; -64 doubles
            // to -128, the SByte minimum, and 24 doubles to 48.
            setBuff[0] = (Byte)(SByte)(volDigital * 2);
            setBuff[1] = (Byte)(SByte)(volAnalog * 2);
            // c_fVolumeMuted doubles to -128, so the third byte is always sent as 0x80.
            setBuff[2] = (Byte)(SByte)(volBluetooth * 2);

            m_AudioController.SetFeatureReport(c_nFeatureReportInputVolumes, setBuff);
        }

        public Double GetOutputVolume()
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportOutputVolume,
                                                                    c_nReportOutputVolumeSize);

            return ((SByte)rcvBuff[0] / 2.0);
        }

        public void SetOutputVolume(Double vol)
        {
            Byte[] setBuff = new Byte[c_nReportOutputVolumeSize];

            // Uses the same signed half-dB encoding as the input volumes: -3.0 dB is sent as -6,
            // which is 0xFA.
            setBuff[0] = (Byte)(SByte)(vol * 2);
            m_AudioController.SetFeatureReport(c_nFeatureReportOutputVolume, setBuff);
        }

        /// Get the compressor parameters from the PS21
        public void GetCompressor(ref Double Threshold, ref Double Ratio, ref UInt16 AttackRate, ref UInt16 ReleaseRate, ref Double MakeUpVolume)
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportCompressor, c_nReportCompressorSize);

            // Byte 0 of the compressor report is not read; SetCompressor always writes it as zero.
            Threshold = (SByte)rcvBuff[1] / 2.0;
            // Ratio is unsigned tenths, so 25 reads as 2.5. Attack comes in steps of 2 and release
            // in steps of 10, so a byte of 250 decodes to 500 and 2500 respectively.
            Ratio = rcvBuff[2] / 10.0;
            AttackRate = (UInt16)(rcvBuff[3] * 2);
            ReleaseRate = (UInt16)(rcvBuff[4] * 10);
            MakeUpVolume = (SByte)rcvBuff[5] / 2.0;
        }

        /// Set the compressor parameters in the PS21 amplifier.
        public void SetCompressor(Double Threshold, Double Ratio, UInt16 AttackRate, UInt16 ReleaseRate, Double MakeUpVolume)
        {
            Byte[] setBuff = new Byte[c_nReportCompressorSize];

            setBuff[0] = 0x00;
            setBuff[1] = (Byte)(SByte)(Threshold * 2);
            // The ratio range 1.0..10.0 encodes as 10..100.
            setBuff[2] = (Byte)(Ratio * 10);
            // Integer division drops the remainder, so attack 2..500 and release 10..2500 both map
            // to 1..250. An attack of 7 reads back as 6, and a release of 125 reads back as 120.
            setBuff[3] = (Byte)(AttackRate / 2);
            setBuff[4] = (Byte)(ReleaseRate / 10);
            // Make-up volume is bounded by c_fCompMakeUpVolMin..c_fCompMakeUpVolMax, which doubles
            // to 0..48; that range fits both this unsigned write and the signed read in
            // GetCompressor.
            setBuff[5] = (Byte)(MakeUpVolume * 2);

            m_AudioController.SetFeatureReport(c_nFeatureReportCompressor, setBuff);
        }

        /// Get the stereo effect parameter from the PS21.
        /// The current value of the stereo effect parameter.
        public SByte GetStereoEffect()
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportStereoEffect, c_nReportStereoEffectSize);

            return (SByte)rcvBuff[0];
        }

        /// Set the Stereo Effect parameter for the PS21.
        /// The desired Stereo Effect parameter for the PS21
        public void SetStereoEffect(SByte Effect)
        {
            Byte[] setBuff = new Byte[c_nReportStereoEffectSize];

            setBuff[0] = (Byte)Effect;
            m_AudioController.SetFeatureReport(c_nFeatureReportStereoEffect, setBuff);
        }

        /// Get the Low Shelf EQ parameters from the PS21
        public void GetLowShelfEQ(ref Double Level, ref Double Q, ref UInt16 Frequency)
        {
            GetEQ(c_nFeatureReportLowShelfEQ, ref Level, ref Q, ref Frequency);
        }

        /// Set the Low Shelf EQ parameters in the PS21
        public void SetLowShelfEQ(Double Level, Double Q, UInt16 Frequency)
        {
            SetEQ(c_nFeatureReportLowShelfEQ, Level, Q, Frequency);
        }

        /// Get the Mid 1 EQ parameters from the PS21
        public void GetMid1EQ(ref Double Level, ref Double Q, ref UInt16 Frequency)
        {
            GetEQ(c_nFeatureReportMid1EQ, ref Level, ref Q, ref Frequency);
        }

        /// Set the Mid 1 EQ parameters in the PS21
        public void SetMid1EQ(Double Level, Double Q, UInt16 Frequency)
        {
            SetEQ(c_nFeatureReportMid1EQ, Level, Q, Frequency);
        }

        /// Get the Mid 2 EQ parameters from the PS21
        public void GetMid2EQ(ref Double Level, ref Double Q, ref UInt16 Frequency)
        {
            GetEQ(c_nFeatureReportMid2EQ, ref Level, ref Q, ref Frequency);
        }

        /// Set the Mid 2 EQ parameters in the PS21
        public void SetMid2EQ(Double Level, Double Q, UInt16 Frequency)
        {
            SetEQ(c_nFeatureReportMid2EQ, Level, Q, Frequency);
        }

        /// Get the Mid 3 EQ parameters from the PS21
        public void GetMid3EQ(ref Double Level, ref Double Q, ref UInt16 Frequency)
        {
            GetEQ(c_nFeatureReportMid3EQ, ref Level, ref Q, ref Frequency);
        }

        /// Set the Mid 3 EQ parameters in the PS21
        public void SetMid3EQ(Double Level, Double Q, UInt16 Frequency)
        {
            SetEQ(c_nFeatureReportMid3EQ, Level, Q, Frequency);
        }

        /// Get the High Shelf EQ parameters from the PS21
        public void GetHighShelfEQ(ref Double Level, ref Double Q, ref UInt16 Frequency)
        {
            GetEQ(c_nFeatureReportHighShelfEQ, ref Level, ref Q, ref Frequency);
        }

        /// Set the High Shelf EQ parameters in the PS21
        public void SetHighShelfEQ(Double Level, Double Q, UInt16 Frequency)
        {
            SetEQ(c_nFeatureReportHighShelfEQ, Level, Q, Frequency);
        }

        /// Get equalizer parameters from the PS21.
        /// This is a helper function.
        private void GetEQ(Byte Report, ref Double Level, ref Double Q, ref UInt16 Frequency)
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(Report, c_nReportEQSize);

            // Level is signed half-dB and Q is tenths, so 0x0A reads as 1.0 and 100 reads as 10.0.
            // Frequency is big-endian: 03 E8 is 1000 Hz and 4E 20 is 20000 Hz.
            Level = (SByte)rcvBuff[0] / 2.0;
            Q = (SByte)rcvBuff[1] / 10.0;
            Frequency = (UInt16)((rcvBuff[2] << 8) | rcvBuff[3]);
        }


        /// Set equalizer parameters in the PS21.
        /// This is a helper function.
        private void SetEQ(Byte Report, Double Level, Double Q, UInt16 Frequency)
        {
            Byte[] setBuff = new Byte[c_nReportEQSize];

            setBuff[0] = (Byte)(SByte)(Level * 2);
            // Q from 0.1 to 10.0 encodes as 1..100, which is below 128, so this unsigned write and
            // the signed read in GetEQ agree.
            setBuff[1] = (Byte)(Q * 10);
            // High byte first, matching the decoding in GetEQ.
            setBuff[2] = (Byte)(Frequency >> 8);
            setBuff[3] = (Byte)(Frequency & 0xFF);
            m_AudioController.SetFeatureReport(Report, setBuff);
        }

        /// Get the LeftRight Crossover Frequency
        public void GetLeftRightCrossover(ref CrossoverType Type, ref UInt16 Frequency)
        {
            GetCrossover(c_nFeatureReportLeftRightCrossover, ref Type, ref Frequency);
        }

        public void SetLeftRightCrossover(CrossoverType Type, UInt16 Frequency)
        {
            SetCrossover(c_nFeatureReportLeftRightCrossover, Type, Frequency);
        }

        public void GetSubCrossover(ref CrossoverType Type, ref UInt16 Frequency)
        {
            GetCrossover(c_nFeatureReportSubCrossover, ref Type, ref Frequency);
        }

        public void SetSubCrossover(CrossoverType Type, UInt16 Frequency)
        {
            SetCrossover(c_nFeatureReportSubCrossover, Type, Frequency);
        }

        /// Get crossover parameters from the PS21.
        /// This is a helper function.
        private void GetCrossover(Byte Report, ref CrossoverType Type, ref UInt16 Frequency)
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(Report, c_nReportCrossoverSize);

            try {
                // Byte 0 is not read; the type is in byte 1 and the frequency in bytes 2–3, high
                // byte first.
                Type = (CrossoverType)rcvBuff[1];
            } catch {
                Type = CrossoverType.Invalid;
            }

            Frequency = (UInt16)((rcvBuff[2] << 8) | rcvBuff[3]);
        }


        /// Set the crossover frequency in the PS21.
        /// This is a helper function.
        private void SetCrossover(Byte Report, CrossoverType Type, UInt16 Frequency)
        {
            Byte[] setBuff = new Byte[c_nReportCrossoverSize];

            // Byte 0 is always sent as zero.
            setBuff[0] = 0;
            // The enum's numeric value goes on the wire, so the CrossoverType members must keep
            // their order from None = 0 through Bessel = 3.
            setBuff[1] = (Byte)Type;
            setBuff[2] = (Byte)(Frequency >> 8);
            setBuff[3] = (Byte)(Frequency & 0xFF);
            m_AudioController.SetFeatureReport(Report, setBuff);
        }

        /// Get speaker delay offset parameters from the PS21.
        public void GetSpeakerOffsets(ref Double LeftRightSpeaker, ref Double Subwoofer)
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportSpeakerOffsets, c_nReportSpeakerOffsetsSize);

            // Offsets use signed half-units like the volumes. The range -64..12 maps to -128..24,
            // so -64 is the lowest value one byte can hold.
            LeftRightSpeaker = (SByte)rcvBuff[0] / 2.0;
            Subwoofer = (SByte)rcvBuff[1] / 2.0;
        }

        /// Set speaker delay offset parameters in the PS21.
        public void SetSpeakerOffsets(Double LeftRightSpeaker, Double Subwoofer)
        {
            Byte[] setBuff = new Byte[c_nReportSpeakerOffsetsSize];

            setBuff[0] = (Byte)(SByte)(LeftRightSpeaker * 2);
            setBuff[1] = (Byte)(SByte)(Subwoofer * 2);
            m_AudioController.SetFeatureReport(c_nFeatureReportSpeakerOffsets, setBuff);
        }

        /// Get the high pass filter parameters from the PS21.
        public Boolean HighPassFilterEnabled()
        {
            Boolean bRetVal = false;

            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportOutputHighpassFilterEnable, c_nReportOutputHighpassFilterEnableSize);

            // Only exactly 1 reads as enabled; any other byte, including 2 or 0xFF, reads as
            // disabled.
            if (rcvBuff[0] == 1) {
                bRetVal = true;
            }

            return bRetVal;
        }

        /// Set the high pass filter parameters in the PS21.
        public void EnableHighPassFilter(Boolean Enable)
        {
            Byte[] setBuff = new Byte[c_nReportOutputHighpassFilterEnableSize];

            setBuff[0] = (Byte)(Enable == true ? 1 : 0);
            m_AudioController.SetFeatureReport(c_nFeatureReportOutputHighpassFilterEnable, setBuff);
        }

        /// Get serial configuration parameters from the PS21.
        public SerialPortParameters GetSerialConfiguration()
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportSerialConfiguration, c_nReportSerialConfigurationSize);
            return SerialConfiguration(rcvBuff);
        }

        /// Extract serial configuration parameters from an input report's buffer.
        /// Input report buffer
        ///  object to return.
        public SerialPortParameters SerialConfiguration(Byte[] nReportBuffer)
        {
            SerialPortParameters spParams = new SerialPortParameters();

            // Byte 0 indexes the eight rates in the same order as SerialBaudRate, from 0 for 1200
            // to 7 for 115200. Any other value throws AmpException.
            switch (nReportBuffer[0]) {
            case 0:
                spParams.BaudRate = 1200;
                break;
            case 1:
                spParams.BaudRate = 2400;
                break;
            case 2:
                spParams.BaudRate = 4800;
                break;
            case 3:
                spParams.BaudRate = 9600;
                break;
            case 4:
                spParams.BaudRate = 19200;
                break;
            case 5:
                spParams.BaudRate = 38400;
                break;
            case 6:
                spParams.BaudRate = 57600;
                break;
            case 7:
                spParams.BaudRate = 115200;
                break;
            default:
                throw new AmpException(String.Format("Getting serial port configuration failed. Invalid (baud rate) setting: {0}", nReportBuffer[0]));
            }

            // Byte 1 selects one of six framings: 8N1, 8N2, 7E1, 7E2, 7O1 or 7O2. Any code above 5
            // throws.
            switch (nReportBuffer[1]) {
            case 0:
                spParams.DataBits = 8;
                spParams.eParity = Parity.None;
                spParams.eStopBits = StopBits.One;
                break;
            case 1:
                spParams.DataBits = 8;
                spParams.eParity = Parity.None;
                spParams.eStopBits = StopBits.Two;
                break;
            case 2:
                spParams.DataBits = 7;
                spParams.eParity = Parity.Even;
                spParams.eStopBits = StopBits.One;
                break;
            case 3:
                spParams.DataBits = 7;
                spParams.eParity = Parity.Even;
                spParams.eStopBits = StopBits.Two;
                break;
            case 4:
                spParams.DataBits = 7;
                spParams.eParity = Parity.Odd;
                spParams.eStopBits = StopBits.One;
                break;
            case 5:
                spParams.DataBits = 7;
                spParams.eParity = Parity.Odd;
                spParams.eStopBits = StopBits.Two;
                break;
            default:
                throw new AmpException(String.Format("Getting serial port configuration failed. Invalid (Databits, Parity, Stopbits) setting: {0}", nReportBuffer[1]));
            }

            return spParams;
        }

        /// Set serial configuration parameters in the PS21.
        public void SetSerialConfiguration(SerialPortParameters Params)
        {
            Byte[] setBuff = new Byte[c_nReportSerialConfigurationSize];

            // This is the inverse of SerialConfiguration. A rejected value throws
            // ApplicationException rather than AmpException, and it does so before anything is
            // sent.
            switch (Params.BaudRate) {
            case 1200:
                setBuff[0] = 0;
                break;
            case 2400:
                setBuff[0] = 1;
                break;
            case 4800:
                setBuff[0] = 2;
                break;
            case 9600:
                setBuff[0] = 3;
                break;
            case 19200:
                setBuff[0] = 4;
                break;
            case 38400:
                setBuff[0] = 5;
                break;
            case 57600:
                setBuff[0] = 6;
                break;
            case 115200:
                setBuff[0] = 7;
                break;
            default:
                throw new ApplicationException(String.Format("Setting serial port configuration failed. Invalid (baud rate) setting: {0}", Params.BaudRate));
            }

            // Only these six combinations have a code. For example, 8 data bits with even parity
            // has none and is rejected.
            if (Params.DataBits == 8 && Params.eParity == Parity.None && Params.eStopBits == StopBits.One) {
                setBuff[1] = 0;
            } else if (Params.DataBits == 8 && Params.eParity == Parity.None && Params.eStopBits == StopBits.Two) {
                setBuff[1] = 1;
            } else if (Params.DataBits == 7 && Params.eParity == Parity.Even && Params.eStopBits == StopBits.One) {
                setBuff[1] = 2;
            } else if (Params.DataBits == 7 && Params.eParity == Parity.Even && Params.eStopBits == StopBits.Two) {
                setBuff[1] = 3;
            } else if (Params.DataBits == 7 && Params.eParity == Parity.Odd && Params.eStopBits == StopBits.One) {
                setBuff[1] = 4;
            } else if (Params.DataBits == 7 && Params.eParity == Parity.Odd && Params.eStopBits == StopBits.Two) {
                setBuff[1] = 5;
            } else {
                throw new ApplicationException(String.Format("Setting serial port configuration failed. Invalid (Databits: {0}, Parity: {1} and/or Stopbits {2}) setting.", Params.DataBits, Params.eParity, Params.eStopBits));
            }

            m_AudioController.SetFeatureReport(c_nFeatureReportSerialConfiguration, setBuff);
        }

        /// Get network configuration parameters from the PS21.
        public NetworkParameters GetNetworkConfiguration()
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportNetworkConfiguration, c_nReportNetworkConfigurationSize);
            return NetworkConfiguration(rcvBuff);
        }

        /// Extract network configuration parameters from an input report's buffer.
        /// Input report buffer
        ///  object to return.
        public NetworkParameters NetworkConfiguration(Byte[] nReportBuffer)
        {
            NetworkParameters netParams = new NetworkParameters();

            // The report lays out the IP address in bytes 0–3, the mask in 4–7, the gateway in
            // 8–11 and the port in 12–13 high byte first, 14 bytes in all.
            Byte[] bytArray = new Byte[4];

            Array.Copy(nReportBuffer, 0, bytArray, 0, 4);
            System.Net.IPAddress ip = new System.Net.IPAddress(bytArray);
            netParams.IpAddress = ip.ToString();

            bytArray = new Byte[4];
            Array.Copy(nReportBuffer, 4, bytArray, 0, 4);
            System.Net.IPAddress mask = new System.Net.IPAddress(bytArray);
            netParams.SubnetMask = mask.ToString();

            bytArray = new Byte[4];
            Array.Copy(nReportBuffer, 8, bytArray, 0, 4);
            System.Net.IPAddress gateway = new System.Net.IPAddress(bytArray);
            netParams.GatewayAddress = gateway.ToString();

            // Port 502 arrives as 01 F6.
            netParams.Port = (UInt16)((nReportBuffer[12] << 8) | nReportBuffer[13]);
            return netParams;
        }

        /// Set network configuration parameters in the PS21.
        public void SetNetworkConfiguration(NetworkParameters Params)
        {
            System.Net.IPAddress ip;
            // All three addresses are parsed before the buffer is built, so any bad one throws and
            // nothing is sent. TryParse returns false for null and also accepts shortened forms,
            // so "10.1" is sent as 10.0.0.1.
            Boolean bRetVal = System.Net.IPAddress.TryParse(Params.IpAddress, out ip);
            Byte[] ipbytes;
            if (bRetVal) {
                ipbytes = ip.GetAddressBytes();
            } else {
                throw new AmpException(String.Format("Setting network configuration failed. Invalid IP Address: {0}", Params.IpAddress));
            }


            System.Net.IPAddress mask;
            bRetVal = System.Net.IPAddress.TryParse(Params.SubnetMask, out mask);
            Byte[] maskbytes;
            if (bRetVal) {
                maskbytes = mask.GetAddressBytes();
            } else {
                throw new AmpException(String.Format("Setting network configuration failed. Invalid Subnet Mask: {0}", Params.SubnetMask));
            }

            System.Net.IPAddress gateway;
            bRetVal = System.Net.IPAddress.TryParse(Params.GatewayAddress, out gateway);
            Byte[] gatewaybytes;
            if (bRetVal) {
                gatewaybytes = gateway.GetAddressBytes();
            } else {
                throw new AmpException(String.Format("Setting network configuration failed. Invalid Gateway Address: {0}", Params.GatewayAddress));
            }

            Byte[] setBuff = new Byte[c_nReportNetworkConfigurationSize];

            // Four bytes are copied per address; GetAddressBytes on an IPv4 address returns
            // exactly four.
            Array.Copy(ipbytes, 0, setBuff, 0, 4);
            Array.Copy(maskbytes, 0, setBuff, 4, 4);
            Array.Copy(gatewaybytes, 0, setBuff, 8, 4);
            // High byte first, the inverse of NetworkConfiguration: port 8080 becomes 1F 90.
            setBuff[12] = (Byte)(Params.Port >> 8);
            setBuff[13] = (Byte)(Params.Port & 0xFF);

            m_AudioController.SetFeatureReport(c_nFeatureReportNetworkConfiguration, setBuff);
        }

        /// Get IP congiguration parameters from the PS21.
        public void GetIpConfig(ref String IpAddress, ref String SubnetMask, ref String GatewayAddress)
        {
            // Uses the same address layout as the network configuration report, but under its own
            // report ID and with 12 bytes and no port.
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportIpConfig, c_nReportIpConfigSize);

            Byte[] bytArray = new Byte[4];

            Array.Copy(rcvBuff, 0, bytArray, 0, 4);
            System.Net.IPAddress ip = new System.Net.IPAddress(bytArray);
            IpAddress = ip.ToString();

            bytArray = new Byte[4];
            Array.Copy(rcvBuff, 4, bytArray, 0, 4);
            System.Net.IPAddress mask = new System.Net.IPAddress(bytArray);
            SubnetMask = mask.ToString();

            bytArray = new Byte[4];
            Array.Copy(rcvBuff, 8, bytArray, 0, 4);
            System.Net.IPAddress gateway = new System.Net.IPAddress(bytArray);
            GatewayAddress = gateway.ToString();
        }

        /// Get power save parameters from the PS21.
        public void GetPowerSave(ref Byte Delay, ref Double Threshold)
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportPowerSave, c_nReportPowerSaveSize);

            // Delay is sent raw (0..120). Threshold is whole signed dB, not the half-dB steps used
            // for volumes, so 0xD3 reads as -45.
            Delay = rcvBuff[0];
            Threshold = (SByte)rcvBuff[1];
        }

        /// Set power save parameters in the PS21.
        public void SetPowerSave(Byte Delay, Double Threshold)
        {
            Byte[] setBuff = new Byte[c_nReportPowerSaveSize];

            setBuff[0] = Delay;
            // The cast truncates toward zero, so -45.7 is sent as -45. The range -80..-30 fits an
            // SByte.
            setBuff[1] = (Byte)(SByte)Threshold;
            m_AudioController.SetFeatureReport(c_nFeatureReportPowerSave, setBuff);
        }

        /// Get mute masks for analog and digital inputs.
        public void GetInputMutes(ref Boolean DigitalInput, ref Boolean AnalogInput)
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportInputMutes, c_nReportInputMutesSize);

            // Only exactly 1 counts as muted.
            DigitalInput = rcvBuff[0] == 1 ? true : false;
            AnalogInput = rcvBuff[1] == 1 ? true : false;
        }

        /// Set mute masks for the digital and analog inputs.
        public void SetInputMutes(Boolean DigitalInput, Boolean AnalogInput)
        {
            Byte[] setBuff = new Byte[c_nReportInputMutesSize];

            // Byte 2 of the three-byte report is left zero and never read back.
            setBuff[0] = (Byte)(DigitalInput == true ? 1 : 0);
            setBuff[1] = (Byte)(AnalogInput == true ? 1 : 0);
            m_AudioController.SetFeatureReport(c_nFeatureReportInputMutes, setBuff);
        }

        /// Get the mute mask for the amplifier outputs.
        public Boolean GetOutputMute()
        {
            Byte[] rcvBuff = m_AudioController.GetFeatureReport(c_nFeatureReportOutputMute, c_nReportOutputMuteSize);

            // Any value other than 1 reads as not muted.
            if  (rcvBuff[0] != 1) {
                return false;
            }

            return true;
        }

        /// Set the mute mask for the amplifier outputs.
        public void SetOutputMute(Boolean Mute)
        {
            Byte[] setBuff = new Byte[c_nReportOutputMuteSize];

            setBuff[0] = (Byte)(Mute == true ? 1 : 0);
            m_AudioController.SetFeatureReport(c_nFeatureReportOutputMute, setBuff);
        }
        #endregion   ////  Public Methods

        #region Registration For Asynchronous Change Notifications
        /// Common parameters for notification callbacks.

        public delegate void VolumeChange_Callback(Double Value);
        public delegate void VU_Meter_Callback(Double Value);
        public delegate void ClockSourceChange_Callback(ClockSource eClockSource);
        public delegate void InputVolumeChange_Callback(Double volDigital, Double volAnalog);
        public delegate void CompressorChange_Callback(Double Threshold, Double Ratio, UInt16 AttackRate, UInt16 ReleaseRate, Double MakeUpVolume);
        public delegate void StereoEffectChange_Callback(SByte Value);
        public delegate void EQChange_Callback(Double Level, Double Q, UInt16 Frequency);
        public delegate void CrossoverChange_Callback(CrossoverType Type, UInt16 Frequency);
        public delegate void SpeakerOffsetsChange_Callback(Double LeftRightSpeaker, Double Subwoofer);
        public delegate void HighPassFilterEnableChange_Callback(Boolean Enable);
        public delegate void SerialConfigurationChange_Callback(SerialPortParameters Params);
        public delegate void NetworkConfigurationChange_Callback(NetworkParameters Params);
        public delegate void PowerSaveChange_Callback(Byte Delay, Double Threshold);
        public delegate void InputMutesChange_Callback(Boolean DigitalInput, Boolean AnalogInput);
        public delegate void OutputMuteChange_Callback(Boolean Mute);

        public void RegisterForVolumeChangeNotification(VolumeChange_Callback ChangeCallback)
        {
            // Assignment replaces any earlier callback, and passing null turns this notification
            // off.
            m_VolumeChangeCallback = ChangeCallback;
        }

        public void RegisterForVUMeterNotification(VU_Meter_Callback PostEqCallback, VU_Meter_Callback GainReductionCallback,
                                                    VU_Meter_Callback PostProcLeftCallback, VU_Meter_Callback PostProcRightCallback)
        {
            // All four VU callbacks are replaced together; a null one means that value is skipped.
            m_PostEqCallback = PostEqCallback;
            m_GainReductionCallback = GainReductionCallback;
            m_PostProcLeftCallback = PostProcLeftCallback;
            m_PostProcRightCallback = PostProcRightCallback;
        }

        public void RegisterForClockSourceChangeNotification(ClockSourceChange_Callback ChangeCallback)
        {
            m_ClockSourceChangeCallback = ChangeCallback;
        }

        public void RegisterForInputVolumeChangeNotification(InputVolumeChange_Callback ChangeCallback)
        {
            m_InputVolumeChangeCallback = ChangeCallback;
        }

        public void RegisterForCompressorChangeNotification(CompressorChange_Callback ChangeCallback)
        {
            m_CompressorChangeCallback = ChangeCallback;
        }

        public void RegisterForStereoEffectChangeNotification(StereoEffectChange_Callback ChangeCallback)
        {
            m_StereoEffectChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the Low Shelf EQ parameters.
        /// The callback delegate function to be established.
        public void RegisterForLowShelfEQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_LowShelfEQChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the Mid 1 EQ parameters.
        /// The callback delegate function to be established.
        public void RegisterForMid1EQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_Mid1EQChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the Mid 2 EQ parameters.
        /// The callback delegate function to be established.
        public void RegisterForMid2EQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_Mid2EQChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the Mid 3 EQ parameters.
        /// The callback delegate function to be established.
        public void RegisterForMid3EQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_Mid3EQChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the High Shelf EQ parameters.
        /// The callback delegate function to be established.
        public void RegisterForHighShelfEQChangeNotification(EQChange_Callback ChangeCallback)
        {
            m_HighShelfEQChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the LeftRight Crossover parameters.
        /// The callback delegate function to be established.
        public void RegisterForLeftRightCrossoverChangeNotification(CrossoverChange_Callback ChangeCallback)
        {
            m_LeftRightCrossoverChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the Sub Crossover parameters.
        /// The callback delegate function to be established.
        public void RegisterForSubCrossoverChangeNotification(CrossoverChange_Callback ChangeCallback)
        {
            m_SubCrossoverChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the Speaker Offset parameters.
        /// The callback delegate function to be established.
        public void RegisterForSpeakerOffsetsChangeNotification(SpeakerOffsetsChange_Callback ChangeCallback)
        {
            m_SpeakerOffsetsChangeCallback = ChangeCallback;
        }

        /// Register for change notification for the High Pass Filter setting.
        /// The callback delegate function to be established.
        public void RegisterForHighPassFilterEnableChangeNotification(HighPassFilterEnableChange_Callback ChangeCallback)
        {
            m_HighPassFilterEnableChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the Serial Configuration parameters.
        /// The callback delegate function to be established.
        public void RegisterForSerialConfigurationChangeNotification(SerialConfigurationChange_Callback ChangeCallback)
        {
            m_SerialConfigurationChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the Network Configuration parameters.
        /// The callback delegate function to be established.
        public void RegisterForNetworkConfigurationChangeNotification(NetworkConfigurationChange_Callback ChangeCallback)
        {
            m_NetworkConfigurationChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the Power Save parameters.
        /// The callback delegate function to be established.
        public void RegisterForPowerSaveChangeNotification(PowerSaveChange_Callback ChangeCallback) {
            m_PowerSaveChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the Mute parameters.
        /// The callback delegate function to be established.
        public void RegisterForInputMutesChangeNotification(InputMutesChange_Callback ChangeCallback){
            m_InputMutesChangeCallback = ChangeCallback;
        }

        /// Register for change notification on the amplifier Output Mute parameter.
        /// The callback delegate function to be established.
        public void RegisterForOutputMuteChangeNotification(OutputMuteChange_Callback ChangeCallback){
            m_OutputMuteChangeCallback = ChangeCallback;
        }

        #endregion   ////  Registration For Asynchronous Change Notifications

        #region Input Report Handlers
        /// Event handler for input reports from the PS21.
        ///
        ///   This event handler is called initially as a result of calling the
        ///   RegisterForInputReport() method of the Hid class, passing a pointer
        ///   to this function. In addition, each of the GetxInput/Output_Report()
        ///   methods calls this function if a new report is read by the Hid class
        ///   thread. 
        ///
        ///   If a new input report is available, the Report ID is retrieved.
        ///   nReportID = spDataReceived[0];
        ///   and a switch statement
        ///   is used to call the report specific handler.
        ///
        ///   Note the surprising number of unused report ID cases in the 
        ///   switch statement. These are reports which are rightfully input reports,.
        ///   but which don't seem to have much need for our asynchronous
        ///   event handling policy, so no code has been written to handle them.
        ///
        ///   Another point, each of the Set Feature Report methods call
        ///   this function as well, passing the array of bytes representing the
        ///   feeature report buffer. Since the feature reports are all parameter
        ///   setting reports, and not status reports.
        public void InputReports(Byte nReportID, Byte[] nReportBuffer)
        {
            // The buffer starts after the report ID, so the [1..n] notes on each case count the ID
            // as byte 0 and the code indexes one lower. IDs with no case are ignored, and that
            // includes every feature report ID. Each callback runs inside this call, so a callback
            // that throws propagates to whoever called InputReports.
            switch (nReportID) {

                ////  The amplifier is telling unsolicited us
                ////  that the volume changed.
                ////
                case c_nInputReportVolumeChange: {        ////  nByteBuffer[1..2]
                        if (m_VolumeChangeCallback != null) {
                            // Uses the same signed half-dB encoding as GetOutputVolume.
                            Double Value = (SByte)nReportBuffer[0] / 2.0;
                            m_VolumeChangeCallback(Value);
                        }
                        break;
                    }

                ////  This is a raw data VU meter report.
                ////  The audio master is not interested in this report, but
                ////  some developers might be interested.
                ////
                case c_nInputReportVU: {  ////  nByteBuffer[1..4], VU metering is raw dB values
                        if (m_PostEqCallback != null) {
                            // VU values are raw whole dB, not halved like the volumes.
                            Double Value = (SByte)nReportBuffer[0];
                            m_PostEqCallback(Value);
                        }

                        if (m_GainReductionCallback != null) {
                            Double Value = (SByte)nReportBuffer[1];
                            m_GainReductionCallback(Value);
                        }

                        if (m_PostProcLeftCallback != null) {
                            Double Value = (SByte)nReportBuffer[2];
                            m_PostProcLeftCallback(Value);
                        }

                        if (m_PostProcRightCallback != null) {
                            Double Value = (SByte)nReportBuffer[3];
                            m_PostProcRightCallback(Value);
                        }

                        break;
                    }

                ////  Notification of the clock source of the digital audio input.
                case c_nInputReportClockSource: {
                        if (m_ClockSourceChangeCallback != null) {
                            ClockSource eClockSource = (ClockSource)nReportBuffer[0];
                            m_ClockSourceChangeCallback(eClockSource);
                        }
                        break;
                    }

                ////  Notification of the new input voluimes to be used.
                //  This is how a remote changes the value seen on the front LCD panel.
                case c_nInputReportInputVolumes: {        ////  nByteBuffer[1..3]
                        if (m_InputVolumeChangeCallback != null) {
                            Double volDigital = (SByte)nReportBuffer[0] / 2.0;
                            // Byte 2 is not read, as in GetInputVolumes.
                            Double volAnalog = (SByte)nReportBuffer[1] / 2.0;

                            m_InputVolumeChangeCallback(volDigital, volAnalog);
                        }

                        break;
                    }

                case c_nInputReportCompressor: {          ////  nByteBuffer[1..6]
                        if (m_CompressorChangeCallback != null) {
                            // Byte 0 is skipped, and the decoding matches GetCompressor.
                            Double Threshold = (SByte)nReportBuffer[1] / 2.0;
                            Double Ratio = nReportBuffer[2] / 10.0;
                            UInt16 AttackRate = (UInt16)(nReportBuffer[3] * 2);
                            UInt16 ReleaseRate = (UInt16)(nReportBuffer[4] * 10);
                            Double MakeUpVolume = (SByte)nReportBuffer[5] / 2.0;
                            m_CompressorChangeCallback(Threshold, Ratio, AttackRate, ReleaseRate, MakeUpVolume);
                        }

                        break;
                    }

                case c_nInputReportStereoEffect: {        ////  nByteBuffer[1]
                        if (m_StereoEffectChangeCallback != null) {
                            SByte Effect = (SByte)nReportBuffer[0];
                            m_StereoEffectChangeCallback(Effect);
                        }
                        break;
                    }

                ////  Notification of the new equalizer parameters to be used.
                case c_nInputReportLowShelfEQ: {         ////  nByteBuffer[1..4]
                        if (m_LowShelfEQChangeCallback != null) {
                            Double Level = (SByte)nReportBuffer[0] / 2.0;
                            // The decoding matches GetEQ; the five EQ cases differ only in which
                            // callback they call.
                            Double Q = (SByte)nReportBuffer[1] / 10.0;
                            UInt16 Frequency = (UInt16)((nReportBuffer[2] << 8) | nReportBuffer[3]);
                            m_LowShelfEQChangeCallback(Level, Q, Frequency);
                        }
                        break;
                    }

                case c_nInputReportMid1EQ: {              ////  nByteBuffer[1..4]
                        if (m_Mid1EQChangeCallback != null) {
                            Double Level = (SByte)nReportBuffer[0] / 2.0;
                            Double Q = (SByte)nReportBuffer[1] / 10.0;
                            UInt16 Frequency = (UInt16)((nReportBuffer[2] << 8) | nReportBuffer[3]);
                            m_Mid1EQChangeCallback(Level, Q, Frequency);
                        }
                        break;
                    }

                case c_nInputReportMid2EQ: {              ////  nByteBuffer[1..4]
                        if (m_Mid2EQChangeCallback != null) {
                            Double Level = (SByte)nReportBuffer[0] / 2.0;
                            Double Q = (SByte)nReportBuffer[1] / 10.0;
                            UInt16 Frequency = (UInt16)((nReportBuffer[2] << 8) | nReportBuffer[3]);
                            m_Mid2EQChangeCallback(Level, Q, Frequency);
                        }
                        break;
                    }

                case c_nInputReportMid3EQ: {              ////  nByteBuffer[1..4]
                        if (m_Mid3EQChangeCallback != null) {
                            Double Level = (SByte)nReportBuffer[0] / 2.0;
                            Double Q = (SByte)nReportBuffer[1] / 10.0;
                            UInt16 Frequency = (UInt16)((nReportBuffer[2] << 8) | nReportBuffer[3]);
                            m_Mid3EQChangeCallback(Level, Q, Frequency);
                        }
                        break;
                    }

                case c_nInputReportHighShelfEQ: {         ////  nByteBuffer[1..4]
                        if (m_HighShelfEQChangeCallback != null) {
                            Double Level = (SByte)nReportBuffer[0] / 2.0;
                            Double Q = (SByte)nReportBuffer[1] / 10.0;
                            UInt16 Frequency = (UInt16)((nReportBuffer[2] << 8) | nReportBuffer[3]);
                            m_HighShelfEQChangeCallback(Level, Q, Frequency);
                        }
                        break;
                    }

                ////  Notification of the new Left Right Crossover frequency to be used.
                case c_nInputReportLeftRightCrossover: {  ////  nByteBuffer[1..4]
                        if (m_LeftRightCrossoverChangeCallback != null) {
                            // Byte 0 is skipped, as in GetCrossover.
                            CrossoverType Type = (CrossoverType)nReportBuffer[1];
                            UInt16 Frequency = (UInt16)((nReportBuffer[2] << 8) | nReportBuffer[3]);
                            m_LeftRightCrossoverChangeCallback(Type, Frequency);
                        }
                        break;
                    }

                ////  Notification of the new Sub Crossover frequency to be used.
                case c_nInputReportSubCrossover: {        ////  nByteBuffer[1..4]
                        if (m_SubCrossoverChangeCallback != null) {
                            CrossoverType Type = (CrossoverType)nReportBuffer[1];
                            UInt16 Frequency = (UInt16)((nReportBuffer[2] << 8) | nReportBuffer[3]);
                            m_SubCrossoverChangeCallback(Type, Frequency);
                        }
                        break;
                    }

                ////  Notification of the new Speaker Offsets to be used.
                case c_nInputReportSpeakerOffsets: {      ////  nByteBuffer[1..2]
                        if (m_SpeakerOffsetsChangeCallback != null) {
                            Double LeftRightSpeaker = (SByte)nReportBuffer[0] / 2.0;
                            Double Subwoofer = (SByte)nReportBuffer[1] / 2.0;
                            m_SpeakerOffsetsChangeCallback(LeftRightSpeaker, Subwoofer);
                        }
                        break;
                    }

                ////  Notification of the enabel condition for the high pass filter.
                case c_nInputReportOutputHighpassFilterEnable: {  ////  nByteBuffer[1]
                        if (m_HighPassFilterEnableChangeCallback != null) {
                            // Only exactly 1 means enabled, as in HighPassFilterEnabled.
                            Boolean Enable = (nReportBuffer[0] == 1 ? true : false);
                            m_HighPassFilterEnableChangeCallback(Enable);
                        }
                        break;
                    }

                ////  Serial Configuration has changed.
                case c_nInputReportSerialConfiguration: {  ////  nByteBuffer[1..2]
                        if (m_SerialConfigurationChangeCallback != null) {
                            // SerialConfiguration throws AmpException for an unknown baud or
                            // framing code, and that exception leaves InputReports.
                            SerialPortParameters Params = SerialConfiguration(nReportBuffer);
                            m_SerialConfigurationChangeCallback(Params);
                        }

                        break;
                    }

                ////  Network Configuration has changed.
                case c_nInputReportNetworkConfiguration: { ////  nByteBuffer[1..14]
                        if (m_NetworkConfigurationChangeCallback != null) {
                            // The buffer must hold at least 14 bytes, since NetworkConfiguration
                            // copies from offsets 0 through 13; a shorter buffer makes Array.Copy
                            // throw.
                            NetworkParameters Params = NetworkConfiguration(nReportBuffer);
                            m_NetworkConfigurationChangeCallback(Params);
                        }

                        break;
                    }

                ////  Power Save has changed.
                case c_nInputReportPowerSave: {         ////  nByteBuffer[1..2]
                        if (m_PowerSaveChangeCallback != null) {
                            Byte Delay = nReportBuffer[0];
                            // Whole dB, as in GetPowerSave.
                            Double Threshold = (SByte)nReportBuffer[1];
                            m_PowerSaveChangeCallback(Delay, Threshold);
                        }

                        break;
                    }

                ////  Mute mask for analog/digital inputs has changed
                case c_nInputReportInputMutes: {         ////  nByteBuffer[1..3]
                        if (m_InputMutesChangeCallback != null) {
                            Boolean Digital = (nReportBuffer[0] == 1 ? true : false);
                            Boolean Analog = (nReportBuffer[1] == 1 ? true : false);
                            m_InputMutesChangeCallback(Digital, Analog);
                        }

                        break;
                    }

                ////  Mute mask for powerr amp outputs has changed
                case c_nInputReportOutputMute: {         ////  nByteBuffer[1]
                        if (m_OutputMuteChangeCallback != null) {
                            Boolean Mute = (nReportBuffer[0] == 1 ? true : false);
                            m_OutputMuteChangeCallback(Mute);
                        }

                        break;
                    }
            }
        }
        #endregion  ////  Input Report Handlers
    }
}
