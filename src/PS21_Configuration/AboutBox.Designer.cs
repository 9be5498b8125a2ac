namespace PS21_Configuration
{
    partial class AboutBox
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
            this.ProductLabel = new System.Windows.Forms.Label();
            this.AppVersionLabel = new System.Windows.Forms.Label();
            this.Dsp1VersionLabel = new System.Windows.Forms.Label();
            this.Dsp2VersionLabel = new System.Windows.Forms.Label();
            this.BootloaderVersionLabel = new System.Windows.Forms.Label();
            this.AboutOKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ProductLabel
            // 
            this.ProductLabel.AutoSize = true;
            this.ProductLabel.Location = new System.Drawing.Point(20, 20);
            this.ProductLabel.Name = "ProductLabel";
            this.ProductLabel.Text = "PowerShape 2.1 Configuration";
            // 
            // AppVersionLabel
            // 
            this.AppVersionLabel.AutoSize = true;
            this.AppVersionLabel.Location = new System.Drawing.Point(20, 50);
            this.AppVersionLabel.Name = "AppVersionLabel";
            // 
            // Dsp1VersionLabel
            // 
            this.Dsp1VersionLabel.AutoSize = true;
            this.Dsp1VersionLabel.Location = new System.Drawing.Point(20, 75);
            this.Dsp1VersionLabel.Name = "Dsp1VersionLabel";
            // 
            // Dsp2VersionLabel
            // 
            this.Dsp2VersionLabel.AutoSize = true;
            this.Dsp2VersionLabel.Location = new System.Drawing.Point(20, 100);
            this.Dsp2VersionLabel.Name = "Dsp2VersionLabel";
            // 
            // BootloaderVersionLabel
            // 
            this.BootloaderVersionLabel.AutoSize = true;
            this.BootloaderVersionLabel.Location = new System.Drawing.Point(20, 125);
            this.BootloaderVersionLabel.Name = "BootloaderVersionLabel";
            // 
            // AboutOKButton
            // 
            this.AboutOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.AboutOKButton.Location = new System.Drawing.Point(200, 160);
            this.AboutOKButton.Name = "AboutOKButton";
            this.AboutOKButton.Size = new System.Drawing.Size(75, 23);
            this.AboutOKButton.TabIndex = 0;
            this.AboutOKButton.Text = "OK";
            // 
            // AboutBox
            // 
            this.AcceptButton = this.AboutOKButton;
            this.ClientSize = new System.Drawing.Size(295, 200);
            this.Controls.Add(this.ProductLabel);
            this.Controls.Add(this.AppVersionLabel);
            this.Controls.Add(this.Dsp1VersionLabel);
            this.Controls.Add(this.Dsp2VersionLabel);
            this.Controls.Add(this.BootloaderVersionLabel);
            this.Controls.Add(this.AboutOKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label ProductLabel;
        private System.Windows.Forms.Label AppVersionLabel;
        private System.Windows.Forms.Label Dsp1VersionLabel;
        private System.Windows.Forms.Label Dsp2VersionLabel;
        private System.Windows.Forms.Label BootloaderVersionLabel;
        private System.Windows.Forms.Button AboutOKButton;
    }
}
