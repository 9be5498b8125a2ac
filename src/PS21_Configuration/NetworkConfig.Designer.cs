namespace PS21_Configuration
{
    partial class NetworkConfig
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.IpAddressLabel = new System.Windows.Forms.Label();
            this.IpAddressTextBox = new System.Windows.Forms.TextBox();
            this.SubnetMaskLabel = new System.Windows.Forms.Label();
            this.SubnetMaskTextBox = new System.Windows.Forms.TextBox();
            this.GatewayAddressLabel = new System.Windows.Forms.Label();
            this.GatewayAddressTextBox = new System.Windows.Forms.TextBox();
            this.PortLabel = new System.Windows.Forms.Label();
            this.PortTextBox = new System.Windows.Forms.TextBox();
            this.AssignedIpAddressLabel = new System.Windows.Forms.Label();
            this.AssignedIpAddressTextBox = new System.Windows.Forms.TextBox();
            this.AssignedSubnetMaskLabel = new System.Windows.Forms.Label();
            this.AssignedSubnetMaskTextBox = new System.Windows.Forms.TextBox();
            this.AssignedGatewayAddressLabel = new System.Windows.Forms.Label();
            this.AssignedGatewayAddressTextBox = new System.Windows.Forms.TextBox();
            this.NetworkConfigOKButton = new System.Windows.Forms.Button();
            this.NetworkConfigCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // IpAddressLabel
            // 
            this.IpAddressLabel.AutoSize = true;
            this.IpAddressLabel.Location = new System.Drawing.Point(15, 23);
            this.IpAddressLabel.Name = "IpAddressLabel";
            this.IpAddressLabel.Text = "IP Address:";
            // 
            // IpAddressTextBox
            // 
            this.IpAddressTextBox.Location = new System.Drawing.Point(150, 20);
            this.IpAddressTextBox.Name = "IpAddressTextBox";
            this.IpAddressTextBox.Size = new System.Drawing.Size(120, 20);
            this.IpAddressTextBox.TabIndex = 0;
            // 
            // SubnetMaskLabel
            // 
            this.SubnetMaskLabel.AutoSize = true;
            this.SubnetMaskLabel.Location = new System.Drawing.Point(15, 51);
            this.SubnetMaskLabel.Name = "SubnetMaskLabel";
            this.SubnetMaskLabel.Text = "Subnet Mask:";
            // 
            // SubnetMaskTextBox
            // 
            this.SubnetMaskTextBox.Location = new System.Drawing.Point(150, 48);
            this.SubnetMaskTextBox.Name = "SubnetMaskTextBox";
            this.SubnetMaskTextBox.Size = new System.Drawing.Size(120, 20);
            this.SubnetMaskTextBox.TabIndex = 1;
            // 
            // GatewayAddressLabel
            // 
            this.GatewayAddressLabel.AutoSize = true;
            this.GatewayAddressLabel.Location = new System.Drawing.Point(15, 79);
            this.GatewayAddressLabel.Name = "GatewayAddressLabel";
            this.GatewayAddressLabel.Text = "Gateway:";
            // 
            // GatewayAddressTextBox
            // 
            this.GatewayAddressTextBox.Location = new System.Drawing.Point(150, 76);
            this.GatewayAddressTextBox.Name = "GatewayAddressTextBox";
            this.GatewayAddressTextBox.Size = new System.Drawing.Size(120, 20);
            this.GatewayAddressTextBox.TabIndex = 2;
            // 
            // PortLabel
            // 
            this.PortLabel.AutoSize = true;
            this.PortLabel.Location = new System.Drawing.Point(15, 107);
            this.PortLabel.Name = "PortLabel";
            this.PortLabel.Text = "Port:";
            // 
            // PortTextBox
            // 
            this.PortTextBox.Location = new System.Drawing.Point(150, 104);
            this.PortTextBox.Name = "PortTextBox";
            this.PortTextBox.Size = new System.Drawing.Size(120, 20);
            this.PortTextBox.TabIndex = 3;
            // 
            // AssignedIpAddressLabel
            // 
            this.AssignedIpAddressLabel.AutoSize = true;
            this.AssignedIpAddressLabel.Location = new System.Drawing.Point(15, 135);
            this.AssignedIpAddressLabel.Name = "AssignedIpAddressLabel";
            this.AssignedIpAddressLabel.Text = "Assigned IP Address:";
            // 
            // AssignedIpAddressTextBox
            // 
            this.AssignedIpAddressTextBox.Location = new System.Drawing.Point(150, 132);
            this.AssignedIpAddressTextBox.Name = "AssignedIpAddressTextBox";
            this.AssignedIpAddressTextBox.ReadOnly = true;
            this.AssignedIpAddressTextBox.Size = new System.Drawing.Size(120, 20);
            this.AssignedIpAddressTextBox.TabIndex = 4;
            // 
            // AssignedSubnetMaskLabel
            // 
            this.AssignedSubnetMaskLabel.AutoSize = true;
            this.AssignedSubnetMaskLabel.Location = new System.Drawing.Point(15, 163);
            this.AssignedSubnetMaskLabel.Name = "AssignedSubnetMaskLabel";
            this.AssignedSubnetMaskLabel.Text = "Assigned Subnet Mask:";
            // 
            // AssignedSubnetMaskTextBox
            // 
            this.AssignedSubnetMaskTextBox.Location = new System.Drawing.Point(150, 160);
            this.AssignedSubnetMaskTextBox.Name = "AssignedSubnetMaskTextBox";
            this.AssignedSubnetMaskTextBox.ReadOnly = true;
            this.AssignedSubnetMaskTextBox.Size = new System.Drawing.Size(120, 20);
            this.AssignedSubnetMaskTextBox.TabIndex = 5;
            // 
            // AssignedGatewayAddressLabel
            // 
            this.AssignedGatewayAddressLabel.AutoSize = true;
            this.AssignedGatewayAddressLabel.Location = new System.Drawing.Point(15, 191);
            this.AssignedGatewayAddressLabel.Name = "AssignedGatewayAddressLabel";
            this.AssignedGatewayAddressLabel.Text = "Assigned Gateway:";
            // 
            // AssignedGatewayAddressTextBox
            // 
            this.AssignedGatewayAddressTextBox.Location = new System.Drawing.Point(150, 188);
            this.AssignedGatewayAddressTextBox.Name = "AssignedGatewayAddressTextBox";
            this.AssignedGatewayAddressTextBox.ReadOnly = true;
            this.AssignedGatewayAddressTextBox.Size = new System.Drawing.Size(120, 20);
            this.AssignedGatewayAddressTextBox.TabIndex = 6;
            // 
            // NetworkConfigOKButton
            // 
            this.NetworkConfigOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.NetworkConfigOKButton.Location = new System.Drawing.Point(114, 220);
            this.NetworkConfigOKButton.Name = "NetworkConfigOKButton";
            this.NetworkConfigOKButton.Size = new System.Drawing.Size(75, 23);
            this.NetworkConfigOKButton.TabIndex = 7;
            this.NetworkConfigOKButton.Text = "OK";
            // 
            // NetworkConfigCancelButton
            // 
            this.NetworkConfigCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.NetworkConfigCancelButton.Location = new System.Drawing.Point(195, 220);
            this.NetworkConfigCancelButton.Name = "NetworkConfigCancelButton";
            this.NetworkConfigCancelButton.Size = new System.Drawing.Size(75, 23);
            this.NetworkConfigCancelButton.TabIndex = 8;
            this.NetworkConfigCancelButton.Text = "Cancel";
            // 
            // NetworkConfig
            // 
            this.AcceptButton = this.NetworkConfigOKButton;
            this.CancelButton = this.NetworkConfigCancelButton;
            this.ClientSize = new System.Drawing.Size(290, 260);
            this.Controls.Add(this.IpAddressLabel);
            this.Controls.Add(this.IpAddressTextBox);
            this.Controls.Add(this.SubnetMaskLabel);
            this.Controls.Add(this.SubnetMaskTextBox);
            this.Controls.Add(this.GatewayAddressLabel);
            this.Controls.Add(this.GatewayAddressTextBox);
            this.Controls.Add(this.PortLabel);
            this.Controls.Add(this.PortTextBox);
            this.Controls.Add(this.AssignedIpAddressLabel);
            this.Controls.Add(this.AssignedIpAddressTextBox);
            this.Controls.Add(this.AssignedSubnetMaskLabel);
            this.Controls.Add(this.AssignedSubnetMaskTextBox);
            this.Controls.Add(this.AssignedGatewayAddressLabel);
            this.Controls.Add(this.AssignedGatewayAddressTextBox);
            this.Controls.Add(this.NetworkConfigOKButton);
            this.Controls.Add(this.NetworkConfigCancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NetworkConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Network Configuration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label IpAddressLabel;
        private System.Windows.Forms.TextBox IpAddressTextBox;
        private System.Windows.Forms.Label SubnetMaskLabel;
        private System.Windows.Forms.TextBox SubnetMaskTextBox;
        private System.Windows.Forms.Label GatewayAddressLabel;
        private System.Windows.Forms.TextBox GatewayAddressTextBox;
        private System.Windows.Forms.Label PortLabel;
        private System.Windows.Forms.TextBox PortTextBox;
        private System.Windows.Forms.Label AssignedIpAddressLabel;
        private System.Windows.Forms.TextBox AssignedIpAddressTextBox;
        private System.Windows.Forms.Label AssignedSubnetMaskLabel;
        private System.Windows.Forms.TextBox AssignedSubnetMaskTextBox;
        private System.Windows.Forms.Label AssignedGatewayAddressLabel;
        private System.Windows.Forms.TextBox AssignedGatewayAddressTextBox;
        private System.Windows.Forms.Button NetworkConfigOKButton;
        private System.Windows.Forms.Button NetworkConfigCancelButton;
    }
}
