using System;

namespace PS21_Configuration
{
    /// <summary>
    /// Network (telnet) configuration of the amplifier.
    /// </summary>
    public class NetworkParameters
    {
        private const UInt16 c_nTelnetPort = 23;

        private string m_sIpAddress = "0.0.0.0";
        private string m_sSubnetMask = "0.0.0.0";
        private string m_sGatewayAddress = "0.0.0.0";
        private UInt16 m_nPort = c_nTelnetPort;

        /// <summary>IP address, dotted quad.</summary>
        public string IpAddress { get { return m_sIpAddress; } set { m_sIpAddress = value; } }

        /// <summary>Subnet mask, dotted quad.</summary>
        public string SubnetMask { get { return m_sSubnetMask; } set { m_sSubnetMask = value; } }

        /// <summary>Gateway address, dotted quad.</summary>
        public string GatewayAddress { get { return m_sGatewayAddress; } set { m_sGatewayAddress = value; } }

        /// <summary>TCP port of the amplifier's command interface.</summary>
        public UInt16 Port { get { return m_nPort; } set { m_nPort = value; } }
    }
}
