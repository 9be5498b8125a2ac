namespace PS21_Configuration
{
    partial class FactoryPresets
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
            this.FactoryPreset1RadioButton = new System.Windows.Forms.RadioButton();
            this.FactoryPreset2RadioButton = new System.Windows.Forms.RadioButton();
            this.FactoryPreset3RadioButton = new System.Windows.Forms.RadioButton();
            this.FactoryPresetsOKButton = new System.Windows.Forms.Button();
            this.FactoryPresetsCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // FactoryPreset1RadioButton
            // 
            this.FactoryPreset1RadioButton.AutoSize = true;
            this.FactoryPreset1RadioButton.Location = new System.Drawing.Point(52, 28);
            this.FactoryPreset1RadioButton.Name = "FactoryPreset1RadioButton";
            this.FactoryPreset1RadioButton.TabIndex = 0;
            this.FactoryPreset1RadioButton.Text = "Factory Preset 1";
            this.FactoryPreset1RadioButton.CheckedChanged += new System.EventHandler(this.FactoryPresetRadioButton_CheckedChanged);
            // 
            // FactoryPreset2RadioButton
            // 
            this.FactoryPreset2RadioButton.AutoSize = true;
            this.FactoryPreset2RadioButton.Location = new System.Drawing.Point(52, 63);
            this.FactoryPreset2RadioButton.Name = "FactoryPreset2RadioButton";
            this.FactoryPreset2RadioButton.TabIndex = 1;
            this.FactoryPreset2RadioButton.Text = "Factory Preset 2";
            this.FactoryPreset2RadioButton.CheckedChanged += new System.EventHandler(this.FactoryPresetRadioButton_CheckedChanged);
            // 
            // FactoryPreset3RadioButton
            // 
            this.FactoryPreset3RadioButton.AutoSize = true;
            this.FactoryPreset3RadioButton.Location = new System.Drawing.Point(52, 98);
            this.FactoryPreset3RadioButton.Name = "FactoryPreset3RadioButton";
            this.FactoryPreset3RadioButton.TabIndex = 2;
            this.FactoryPreset3RadioButton.Text = "Factory Preset 3";
            this.FactoryPreset3RadioButton.CheckedChanged += new System.EventHandler(this.FactoryPresetRadioButton_CheckedChanged);
            // 
            // FactoryPresetsOKButton
            // 
            this.FactoryPresetsOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.FactoryPresetsOKButton.Enabled = false;
            this.FactoryPresetsOKButton.Location = new System.Drawing.Point(179, 140);
            this.FactoryPresetsOKButton.Name = "FactoryPresetsOKButton";
            this.FactoryPresetsOKButton.Size = new System.Drawing.Size(75, 23);
            this.FactoryPresetsOKButton.TabIndex = 3;
            this.FactoryPresetsOKButton.Text = "OK";
            // 
            // FactoryPresetsCancelButton
            // 
            this.FactoryPresetsCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.FactoryPresetsCancelButton.Location = new System.Drawing.Point(260, 140);
            this.FactoryPresetsCancelButton.Name = "FactoryPresetsCancelButton";
            this.FactoryPresetsCancelButton.Size = new System.Drawing.Size(75, 23);
            this.FactoryPresetsCancelButton.TabIndex = 4;
            this.FactoryPresetsCancelButton.Text = "Cancel";
            // 
            // FactoryPresets
            // 
            this.AcceptButton = this.FactoryPresetsOKButton;
            this.CancelButton = this.FactoryPresetsCancelButton;
            this.ClientSize = new System.Drawing.Size(347, 180);
            this.ControlBox = false;
            this.Controls.Add(this.FactoryPreset1RadioButton);
            this.Controls.Add(this.FactoryPreset2RadioButton);
            this.Controls.Add(this.FactoryPreset3RadioButton);
            this.Controls.Add(this.FactoryPresetsOKButton);
            this.Controls.Add(this.FactoryPresetsCancelButton);
            this.Name = "FactoryPresets";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Factory Presets";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton FactoryPreset1RadioButton;
        private System.Windows.Forms.RadioButton FactoryPreset2RadioButton;
        private System.Windows.Forms.RadioButton FactoryPreset3RadioButton;
        private System.Windows.Forms.Button FactoryPresetsOKButton;
        private System.Windows.Forms.Button FactoryPresetsCancelButton;
    }
}
