using System.Windows.Forms;

namespace PS21_Configuration
{
    /// <summary>
    /// Communication > Network: the amplifier's network configuration (editable) and the
    /// addresses it was assigned (shown only).
    /// </summary>
    public partial class NetworkConfig : Form
    {
        public NetworkConfig()
        {
            InitializeComponent();
        }

        /// <summary>IP address, dotted quad.</summary>
        public string IpAddress { get { return IpAddressTextBox.Text; } set { IpAddressTextBox.Text = value; } }

        /// <summary>Subnet mask, dotted quad.</summary>
        public string SubnetMask { get { return SubnetMaskTextBox.Text; } set { SubnetMaskTextBox.Text = value; } }

        /// <summary>Gateway address, dotted quad.</summary>
        public string GatewayAddress { get { return GatewayAddressTextBox.Text; } set { GatewayAddressTextBox.Text = value; } }

        /// <summary>TCP port.</summary>
        public string Port { get { return PortTextBox.Text; } set { PortTextBox.Text = value; } }

        /// <summary>IP address the amplifier was assigned.</summary>
        public string AssignedIpAddress { get { return AssignedIpAddressTextBox.Text; } set { AssignedIpAddressTextBox.Text = value; } }

        /// <summary>Subnet mask the amplifier was assigned.</summary>
        public string AssignedSubnetMask { get { return AssignedSubnetMaskTextBox.Text; } set { AssignedSubnetMaskTextBox.Text = value; } }

        /// <summary>Gateway address the amplifier was assigned.</summary>
        public string AssignedGatewayAddress { get { return AssignedGatewayAddressTextBox.Text; } set { AssignedGatewayAddressTextBox.Text = value; } }
    }
}
