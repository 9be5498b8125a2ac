namespace PS21_Configuration
{
    partial class FirmwareUpdate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Update button (to start the firmware update)
        /// </summary>
        private System.Windows.Forms.Button UpdateButton;

        /// <summary>
        /// Cancel button for selecting firmware update file
        /// </summary>
        private System.Windows.Forms.Button UpdateCancelButton;

        /// <summary>
        /// Success button for selecting firmware update file
        /// </summary>
        private System.Windows.Forms.Button UpdateOkButton;

        /// <summary>
        /// File textbox label
        /// </summary>
        private System.Windows.Forms.Label UpdateFileLabel;

        /// <summary>
        /// Path and File textbox
        /// </summary>
        private System.Windows.Forms.TextBox UpdateFileTextBox;

        /// <summary>
        /// Open button (to open update file)
        /// </summary>
        private System.Windows.Forms.Button OpenButton;

        /// <summary>
        /// Update file open file dialog
        /// </summary>
        private System.Windows.Forms.OpenFileDialog UpdateOpenFileDialog;

        /// <summary>
        /// File update progress label
        /// </summary>
        private System.Windows.Forms.Label UpdateProgressLabel;

        /// <summary>
        /// File update progress bar
        /// </summary>
        private System.Windows.Forms.ProgressBar UpdatePctCompleteProgressBar;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.UpdateButton = new System.Windows.Forms.Button();
            this.UpdateCancelButton = new System.Windows.Forms.Button();
            this.UpdateFileLabel = new System.Windows.Forms.Label();
            this.UpdateFileTextBox = new System.Windows.Forms.TextBox();
            this.OpenButton = new System.Windows.Forms.Button();
            this.UpdateOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.UpdateProgressLabel = new System.Windows.Forms.Label();
            this.UpdatePctCompleteProgressBar = new System.Windows.Forms.ProgressBar();
            this.UpdateOkButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // UpdateButton
            // 
            this.UpdateButton.Enabled = false;
            this.UpdateButton.Location = new System.Drawing.Point(140, 77);
            this.UpdateButton.Margin = new System.Windows.Forms.Padding(2);
            this.UpdateButton.Name = "UpdateButton";
            this.UpdateButton.Size = new System.Drawing.Size(56, 23);
            this.UpdateButton.TabIndex = 0;
            this.UpdateButton.Text = "Update";
            this.UpdateButton.UseVisualStyleBackColor = true;
            this.UpdateButton.Click += new System.EventHandler(this.UpdateButton_Click);
            // 
            // UpdateCancelButton
            // 
            this.UpdateCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.UpdateCancelButton.Location = new System.Drawing.Point(99, 196);
            this.UpdateCancelButton.Margin = new System.Windows.Forms.Padding(2);
            this.UpdateCancelButton.Name = "UpdateCancelButton";
            this.UpdateCancelButton.Size = new System.Drawing.Size(56, 23);
            this.UpdateCancelButton.TabIndex = 1;
            this.UpdateCancelButton.Text = "Cancel";
            this.UpdateCancelButton.UseVisualStyleBackColor = true;
            // 
            // UpdateFileLabel
            // 
            this.UpdateFileLabel.AutoSize = true;
            this.UpdateFileLabel.Location = new System.Drawing.Point(9, 57);
            this.UpdateFileLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.UpdateFileLabel.Name = "UpdateFileLabel";
            this.UpdateFileLabel.Size = new System.Drawing.Size(26, 13);
            this.UpdateFileLabel.TabIndex = 2;
            this.UpdateFileLabel.Text = "File:";
            // 
            // UpdateFileTextBox
            // 
            this.UpdateFileTextBox.Location = new System.Drawing.Point(39, 54);
            this.UpdateFileTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.UpdateFileTextBox.Name = "UpdateFileTextBox";
            this.UpdateFileTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.UpdateFileTextBox.Size = new System.Drawing.Size(230, 20);
            this.UpdateFileTextBox.TabIndex = 3;
            this.UpdateFileTextBox.TextChanged += new System.EventHandler(this.UpdateFileTextBox_TextChanged);
            // 
            // OpenButton
            // 
            this.OpenButton.Location = new System.Drawing.Point(272, 52);
            this.OpenButton.Margin = new System.Windows.Forms.Padding(2);
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Size = new System.Drawing.Size(56, 23);
            this.OpenButton.TabIndex = 4;
            this.OpenButton.Text = "Open";
            this.OpenButton.UseVisualStyleBackColor = true;
            this.OpenButton.Click += new System.EventHandler(this.OpenButton_Click);
            // 
            // UpdateOpenFileDialog
            // 
            this.UpdateOpenFileDialog.Filter = "fwu files|*.fwu|All files|*.*";
            this.UpdateOpenFileDialog.Title = "Open File";
            // 
            // UpdateProgressLabel
            // 
            this.UpdateProgressLabel.AutoSize = true;
            this.UpdateProgressLabel.Location = new System.Drawing.Point(10, 123);
            this.UpdateProgressLabel.Name = "UpdateProgressLabel";
            this.UpdateProgressLabel.Size = new System.Drawing.Size(131, 13);
            this.UpdateProgressLabel.TabIndex = 13;
            this.UpdateProgressLabel.Text = "Firmware Update Progress";
            this.UpdateProgressLabel.Visible = false;
            // 
            // UpdatePctCompleteProgressBar
            // 
            this.UpdatePctCompleteProgressBar.Location = new System.Drawing.Point(10, 140);
            this.UpdatePctCompleteProgressBar.Name = "UpdatePctCompleteProgressBar";
            this.UpdatePctCompleteProgressBar.Size = new System.Drawing.Size(319, 23);
            this.UpdatePctCompleteProgressBar.TabIndex = 14;
            this.UpdatePctCompleteProgressBar.Visible = false;
            // 
            // UpdateOkButton
            // 
            this.UpdateOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.UpdateOkButton.Enabled = false;
            this.UpdateOkButton.Location = new System.Drawing.Point(183, 196);
            this.UpdateOkButton.Margin = new System.Windows.Forms.Padding(2);
            this.UpdateOkButton.Name = "UpdateOkButton";
            this.UpdateOkButton.Size = new System.Drawing.Size(56, 23);
            this.UpdateOkButton.TabIndex = 15;
            this.UpdateOkButton.Text = "OK";
            this.UpdateOkButton.UseVisualStyleBackColor = true;
            // 
            // FirmwareUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 245);
            this.ControlBox = false;
            this.Controls.Add(this.UpdateOkButton);
            this.Controls.Add(this.UpdatePctCompleteProgressBar);
            this.Controls.Add(this.UpdateProgressLabel);
            this.Controls.Add(this.OpenButton);
            this.Controls.Add(this.UpdateFileTextBox);
            this.Controls.Add(this.UpdateFileLabel);
            this.Controls.Add(this.UpdateCancelButton);
            this.Controls.Add(this.UpdateButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FirmwareUpdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PowerShape 2.1 Firmware Update";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
