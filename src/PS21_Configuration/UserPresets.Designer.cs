namespace PS21_Configuration
{
    partial class UserPresets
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
            this.UserPreset4RadioButton = new System.Windows.Forms.RadioButton();
            this.UserPreset3RadioButton = new System.Windows.Forms.RadioButton();
            this.UserPreset2RadioButton = new System.Windows.Forms.RadioButton();
            this.UserPresetsLoadButton = new System.Windows.Forms.Button();
            this.UserPresetsCancelButton = new System.Windows.Forms.Button();
            this.UserPreset1RadioButton = new System.Windows.Forms.RadioButton();
            this.UserPresetsSaveButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // UserPreset4RadioButton
            // 
            this.UserPreset4RadioButton.AutoSize = true;
            this.UserPreset4RadioButton.Location = new System.Drawing.Point(52, 133);
            this.UserPreset4RadioButton.Name = "UserPreset4RadioButton";
            this.UserPreset4RadioButton.Size = new System.Drawing.Size(89, 17);
            this.UserPreset4RadioButton.TabIndex = 10;
            this.UserPreset4RadioButton.TabStop = true;
            this.UserPreset4RadioButton.Text = "User Preset 4";
            this.UserPreset4RadioButton.UseVisualStyleBackColor = true;
            this.UserPreset4RadioButton.CheckedChanged += new System.EventHandler(this.UserPreset4RadioButton_CheckedChanged);
            // 
            // UserPreset3RadioButton
            // 
            this.UserPreset3RadioButton.AutoSize = true;
            this.UserPreset3RadioButton.Location = new System.Drawing.Point(52, 98);
            this.UserPreset3RadioButton.Name = "UserPreset3RadioButton";
            this.UserPreset3RadioButton.Size = new System.Drawing.Size(89, 17);
            this.UserPreset3RadioButton.TabIndex = 9;
            this.UserPreset3RadioButton.TabStop = true;
            this.UserPreset3RadioButton.Text = "User Preset 3";
            this.UserPreset3RadioButton.UseVisualStyleBackColor = true;
            this.UserPreset3RadioButton.CheckedChanged += new System.EventHandler(this.UserPreset3RadioButton_CheckedChanged);
            // 
            // UserPreset2RadioButton
            // 
            this.UserPreset2RadioButton.AutoSize = true;
            this.UserPreset2RadioButton.Location = new System.Drawing.Point(52, 63);
            this.UserPreset2RadioButton.Name = "UserPreset2RadioButton";
            this.UserPreset2RadioButton.Size = new System.Drawing.Size(89, 17);
            this.UserPreset2RadioButton.TabIndex = 8;
            this.UserPreset2RadioButton.TabStop = true;
            this.UserPreset2RadioButton.Text = "User Preset 2";
            this.UserPreset2RadioButton.UseVisualStyleBackColor = true;
            this.UserPreset2RadioButton.CheckedChanged += new System.EventHandler(this.UserPreset2RadioButton_CheckedChanged);
            // 
            // UserPresetsLoadButton
            // 
            this.UserPresetsLoadButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.UserPresetsLoadButton.Enabled = false;
            this.UserPresetsLoadButton.Location = new System.Drawing.Point(260, 79);
            this.UserPresetsLoadButton.Name = "UserPresetsLoadButton";
            this.UserPresetsLoadButton.Size = new System.Drawing.Size(75, 23);
            this.UserPresetsLoadButton.TabIndex = 7;
            this.UserPresetsLoadButton.Text = "Load";
            this.UserPresetsLoadButton.UseVisualStyleBackColor = true;
            this.UserPresetsLoadButton.Click += new System.EventHandler(this.UserPresetsLoadButton_Click);
            // 
            // UserPresetsCancelButton
            // 
            this.UserPresetsCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.UserPresetsCancelButton.Location = new System.Drawing.Point(136, 174);
            this.UserPresetsCancelButton.Name = "UserPresetsCancelButton";
            this.UserPresetsCancelButton.Size = new System.Drawing.Size(75, 23);
            this.UserPresetsCancelButton.TabIndex = 6;
            this.UserPresetsCancelButton.Text = "Cancel";
            this.UserPresetsCancelButton.UseVisualStyleBackColor = true;
            // 
            // UserPreset1RadioButton
            // 
            this.UserPreset1RadioButton.AutoSize = true;
            this.UserPreset1RadioButton.Location = new System.Drawing.Point(52, 28);
            this.UserPreset1RadioButton.Name = "UserPreset1RadioButton";
            this.UserPreset1RadioButton.Size = new System.Drawing.Size(89, 17);
            this.UserPreset1RadioButton.TabIndex = 11;
            this.UserPreset1RadioButton.TabStop = true;
            this.UserPreset1RadioButton.Text = "User Preset 1";
            this.UserPreset1RadioButton.UseVisualStyleBackColor = true;
            this.UserPreset1RadioButton.CheckedChanged += new System.EventHandler(this.UserPreset1RadioButton_CheckedChanged);
            // 
            // UserPresetsSaveButton
            // 
            this.UserPresetsSaveButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.UserPresetsSaveButton.Enabled = false;
            this.UserPresetsSaveButton.Location = new System.Drawing.Point(179, 79);
            this.UserPresetsSaveButton.Name = "UserPresetsSaveButton";
            this.UserPresetsSaveButton.Size = new System.Drawing.Size(75, 23);
            this.UserPresetsSaveButton.TabIndex = 12;
            this.UserPresetsSaveButton.Text = "Save";
            this.UserPresetsSaveButton.UseVisualStyleBackColor = true;
            this.UserPresetsSaveButton.Click += new System.EventHandler(this.UserPresetsSaveButton_Click);
            // 
            // UserPresets
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(347, 212);
            this.ControlBox = false;
            this.Controls.Add(this.UserPresetsSaveButton);
            this.Controls.Add(this.UserPreset1RadioButton);
            this.Controls.Add(this.UserPreset4RadioButton);
            this.Controls.Add(this.UserPreset3RadioButton);
            this.Controls.Add(this.UserPreset2RadioButton);
            this.Controls.Add(this.UserPresetsLoadButton);
            this.Controls.Add(this.UserPresetsCancelButton);
            this.Name = "UserPresets";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "User Presets";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton UserPreset4RadioButton;
        private System.Windows.Forms.RadioButton UserPreset3RadioButton;
        private System.Windows.Forms.RadioButton UserPreset2RadioButton;
        private System.Windows.Forms.Button UserPresetsLoadButton;
        private System.Windows.Forms.Button UserPresetsCancelButton;
        private System.Windows.Forms.RadioButton UserPreset1RadioButton;
        private System.Windows.Forms.Button UserPresetsSaveButton;
    }
}
