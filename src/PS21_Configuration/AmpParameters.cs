using System;
using System.IO;
using System.Xml.Serialization;

namespace PS21_Configuration
{
    /// <summary>
    /// One band of the output equalizer.
    /// </summary>
    public class EQBandParameters
    {
        private double m_Gain = 0.0;
        private double m_Q;
        private UInt16 m_nFreq;

        /// <summary>Needed to make the class serializable.</summary>
        public EQBandParameters()
        {
        }

        /// <summary>A band of the given Q and frequency, at 0 dB.</summary>
        public EQBandParameters(double Q, UInt16 Freq)
        {
            m_Q = Q;
            m_nFreq = Freq;
        }

        /// <summary>Level in dB.</summary>
        public double Gain { get { return m_Gain; } set { m_Gain = value; } }

        /// <summary>Quality factor.</summary>
        public double Q { get { return m_Q; } set { m_Q = value; } }

        /// <summary>Centre or corner frequency in Hz.</summary>
        public UInt16 Freq { get { return m_nFreq; } set { m_nFreq = value; } }
    }

    /// <summary>
    /// A crossover filter: its type (PS21.CrossoverType) and frequency.
    /// </summary>
    public class CrossoverParameters
    {
        private byte m_nType = 0;
        private UInt16 m_nFreq = 125;

        /// <summary>Filter type, a PS21.CrossoverType value.</summary>
        public byte Type { get { return m_nType; } set { m_nType = value; } }

        /// <summary>Frequency in Hz.</summary>
        public UInt16 Freq { get { return m_nFreq; } set { m_nFreq = value; } }
    }

    /// <summary>
    /// The compressor settings.
    /// </summary>
    public class CompressorParameters
    {
        private double m_Threshold = 0.0;
        private double m_Ratio = 1.0;
        private UInt16 m_nAttackRate = 10;
        private UInt16 m_nReleaseRate = 250;
        private double m_MakeUpVolume = 0.0;

        /// <summary>Threshold in dB.</summary>
        public double Threshold { get { return m_Threshold; } set { m_Threshold = value; } }

        /// <summary>Compression ratio.</summary>
        public double Ratio { get { return m_Ratio; } set { m_Ratio = value; } }

        /// <summary>Attack time in ms.</summary>
        public UInt16 AttackRate { get { return m_nAttackRate; } set { m_nAttackRate = value; } }

        /// <summary>Release time in ms.</summary>
        public UInt16 ReleaseRate { get { return m_nReleaseRate; } set { m_nReleaseRate = value; } }

        /// <summary>Make-up gain in dB.</summary>
        public double MakeUpVolume { get { return m_MakeUpVolume; } set { m_MakeUpVolume = value; } }
    }

    /// <summary>
    /// All the amplifier's settings, as a presets file holds them.
    /// </summary>
    public class AmpParameters
    {
        private double m_DigitalInputVolume = 0.0;
        private double m_AnalogInputVolume = 0.0;
        private bool m_bDigitalInputMute = false;
        private bool m_bAnalogInputMute = false;
        private double m_OutputVolume = -6.0;
        private bool m_bOutputMute = false;
        private SByte m_nStereoEffect = 0;
        private CompressorParameters m_Compressor = new CompressorParameters();
        private EQBandParameters m_LowBandOutputEQ = new EQBandParameters(0.7, 80);
        private EQBandParameters m_Mid1BandOutputEQ = new EQBandParameters(0.5, 250);
        private EQBandParameters m_Mid2BandOutputEQ = new EQBandParameters(0.5, 1000);
        private EQBandParameters m_Mid3BandOutputEQ = new EQBandParameters(0.5, 4000);
        private EQBandParameters m_HighBandOutputEQ = new EQBandParameters(0.7, 12500);
        private CrossoverParameters m_LeftRightCrossover = new CrossoverParameters();
        private CrossoverParameters m_SubCrossover = new CrossoverParameters();
        private bool m_bOutputHighpassFilterEnable = false;
        private double m_LeftRightSpeakerOffset = 0.0;
        private double m_SubSpeakerOffset = 0.0;
        private byte m_nPowerSaveDelay = 0;
        private double m_PowerSaveThreshold = -30.0;
        private SerialPortParameters m_SerialPortParams = new SerialPortParameters();
        private NetworkParameters m_TelnetParams = new NetworkParameters();

        /// <summary>Digital input volume in dB.</summary>
        public double DigitalInputVolume { get { return m_DigitalInputVolume; } set { m_DigitalInputVolume = value; } }

        /// <summary>Analog input volume in dB.</summary>
        public double AnalogInputVolume { get { return m_AnalogInputVolume; } set { m_AnalogInputVolume = value; } }

        /// <summary>Digital input muted.</summary>
        public bool DigitalInputMute { get { return m_bDigitalInputMute; } set { m_bDigitalInputMute = value; } }

        /// <summary>Analog input muted.</summary>
        public bool AnalogInputMute { get { return m_bAnalogInputMute; } set { m_bAnalogInputMute = value; } }

        /// <summary>Output volume in dB.</summary>
        public double OutputVolume { get { return m_OutputVolume; } set { m_OutputVolume = value; } }

        /// <summary>Output muted.</summary>
        public bool OutputMute { get { return m_bOutputMute; } set { m_bOutputMute = value; } }

        /// <summary>Stereo effect, -100 (mono) to 100 (wide).</summary>
        public SByte StereoEffect { get { return m_nStereoEffect; } set { m_nStereoEffect = value; } }

        /// <summary>Compressor settings.</summary>
        public CompressorParameters Compressor { get { return m_Compressor; } set { m_Compressor = value; } }

        /// <summary>Low shelf band of the output equalizer.</summary>
        public EQBandParameters LowBandOutputEQ { get { return m_LowBandOutputEQ; } set { m_LowBandOutputEQ = value; } }

        /// <summary>Mid 1 band of the output equalizer.</summary>
        public EQBandParameters Mid1BandOutputEQ { get { return m_Mid1BandOutputEQ; } set { m_Mid1BandOutputEQ = value; } }

        /// <summary>Mid 2 band of the output equalizer.</summary>
        public EQBandParameters Mid2BandOutputEQ { get { return m_Mid2BandOutputEQ; } set { m_Mid2BandOutputEQ = value; } }

        /// <summary>Mid 3 band of the output equalizer.</summary>
        public EQBandParameters Mid3BandOutputEQ { get { return m_Mid3BandOutputEQ; } set { m_Mid3BandOutputEQ = value; } }

        /// <summary>High shelf band of the output equalizer.</summary>
        public EQBandParameters HighBandOutputEQ { get { return m_HighBandOutputEQ; } set { m_HighBandOutputEQ = value; } }

        /// <summary>Left/right high-pass crossover.</summary>
        public CrossoverParameters LeftRightCrossover { get { return m_LeftRightCrossover; } set { m_LeftRightCrossover = value; } }

        /// <summary>Subwoofer low-pass crossover.</summary>
        public CrossoverParameters SubCrossover { get { return m_SubCrossover; } set { m_SubCrossover = value; } }

        /// <summary>40 Hz high-pass filter on.</summary>
        public bool OutputHighpassFilterEnable { get { return m_bOutputHighpassFilterEnable; } set { m_bOutputHighpassFilterEnable = value; } }

        /// <summary>Left/right speaker offset in dB.</summary>
        public double LeftRightSpeakerOffset { get { return m_LeftRightSpeakerOffset; } set { m_LeftRightSpeakerOffset = value; } }

        /// <summary>Subwoofer offset in dB.</summary>
        public double SubSpeakerOffset { get { return m_SubSpeakerOffset; } set { m_SubSpeakerOffset = value; } }

        /// <summary>Power save delay in minutes, 0 = off.</summary>
        public byte PowerSaveDelay { get { return m_nPowerSaveDelay; } set { m_nPowerSaveDelay = value; } }

        /// <summary>Power save threshold in dB.</summary>
        public double PowerSaveThreshold { get { return m_PowerSaveThreshold; } set { m_PowerSaveThreshold = value; } }

        /// <summary>Serial port of the amplifier.</summary>
        public SerialPortParameters SerialPortParams { get { return m_SerialPortParams; } set { m_SerialPortParams = value; } }

        /// <summary>Network configuration of the amplifier.</summary>
        public NetworkParameters TelnetParams { get { return m_TelnetParams; } set { m_TelnetParams = value; } }

        /// <summary>
        /// Writes these settings to an XML presets file.
        /// </summary>
        public void Serialize(string FileName)
        {
            XmlSerializer Serializer = new XmlSerializer(typeof(AmpParameters));
            using (StreamWriter Writer = new StreamWriter(FileName))
            {
                Serializer.Serialize(Writer, this);
            }
        }

        /// <summary>
        /// Reads the settings of an XML presets file; throws when the file is not one.
        /// </summary>
        public AmpParameters Deserialize(string FileName)
        {
            XmlSerializer Serializer = new XmlSerializer(typeof(AmpParameters));
            using (StreamReader Reader = new StreamReader(FileName))
            {
                return (AmpParameters)Serializer.Deserialize(Reader);
            }
        }
    }
}
