using System;
using System.IO;
using System.Xml.Serialization;

namespace PS21_Configuration
{
    /// <summary>
    /// Program parameters kept in the file PS21_Parameters.xml: the USB ids of the amplifier
    /// and of its bootloader.
    /// </summary>
    public class AppParameters
    {
        private const string c_sFileName = "PS21_Parameters.xml";

        private static AppParameters m_Instance;

        private UsbParameters m_PowerShape21UsbParams = new UsbParameters();
        private UsbParameters m_DeviceBootloaderUsbParams = new UsbParameters(3240u, 4225u);
        private string m_sLoadError = null;

        /// <summary>
        /// The parameters, loaded from the file on first use (defaults when it can't be read).
        /// </summary>
        public static AppParameters Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = Load();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// USB ids of the PS21 amplifier.
        /// </summary>
        public UsbParameters PowerShape21UsbParams
        {
            get { return m_PowerShape21UsbParams; }
            set { m_PowerShape21UsbParams = value; }
        }

        /// <summary>
        /// USB ids of the PS21 bootloader (firmware updater).
        /// </summary>
        public UsbParameters DeviceBootloaderUsbParams
        {
            get { return m_DeviceBootloaderUsbParams; }
            set { m_DeviceBootloaderUsbParams = value; }
        }

        /// <summary>
        /// True when the parameter file could not be read and the defaults are used;
        /// Message then tells why.
        /// </summary>
        public bool UsingDefaultParameters(ref string Message)
        {
            if (m_sLoadError == null)
            {
                return false;
            }
            Message = m_sLoadError;
            return true;
        }

        /// <summary>
        /// Writes the parameters to the parameter file.
        /// </summary>
        public void Serialize()
        {
            XmlSerializer Serializer = new XmlSerializer(typeof(AppParameters));
            using (StreamWriter Writer = new StreamWriter(c_sFileName))
            {
                Serializer.Serialize(Writer, this);
            }
        }

        private static AppParameters Load()
        {
            try
            {
                XmlSerializer Serializer = new XmlSerializer(typeof(AppParameters));
                using (StreamReader Reader = new StreamReader(c_sFileName))
                {
                    return (AppParameters)Serializer.Deserialize(Reader);
                }
            }
            catch (Exception e)
            {
                AppParameters Defaults = new AppParameters();
                Defaults.m_sLoadError = String.Format("Parameter file {0} is missing or unreadable ({1}); using the default parameters.",
                    c_sFileName, e.Message);
                return Defaults;
            }
        }
    }
}
