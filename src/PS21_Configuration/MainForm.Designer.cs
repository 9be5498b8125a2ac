namespace PS21_Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.IO;
    using System.IO.Ports;
    using System.Timers;
    using System.Windows.Forms;

    // ####################################################################

    public partial class MainForm : Form
    {
        #region Designer Generated Code
        // m_bIsLoadingSerialPorts prevents Serial Port Combo Box from selecting a new + random port
        // when the list of accessible Serial Ports is loaded/updated.
        private Boolean m_bIsLoadingSerialPorts;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.MainMenu = new System.Windows.Forms.MenuStrip();
            this.PresetsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NewPresetsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenPresetsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.SavePresetsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveAsPresetsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.FactoryPresetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UserPresetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ExitPresetsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CommunicationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SerialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NetworkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AdvancedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FirmwareUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AboutHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.InputVolumeOffsetGroupBox = new System.Windows.Forms.GroupBox();
            this.InputVolumeDigitalMuteButton = new System.Windows.Forms.Button();
            this.InputVolumeAnalogMuteButton = new System.Windows.Forms.Button();
            this.InputVolumeOffsetsLabel = new System.Windows.Forms.Label();
            this.InputVolumeOffsetDigitalLabel = new System.Windows.Forms.Label();
            this.InputVolumeOffsetDigitalNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.InputVolumeOffsetAnalogLabel = new System.Windows.Forms.Label();
            this.InputVolumeOffsetAnalogNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.OutputEQGroupBox = new System.Windows.Forms.GroupBox();
            this.HighEQGroupBox = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.HighEQComboBox = new System.Windows.Forms.ComboBox();
            this.HighEQQNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.HighEQTrackBar = new System.Windows.Forms.TrackBar();
            this.HighEQLabel = new System.Windows.Forms.Label();
            this.Mid3EQGroupBox = new System.Windows.Forms.GroupBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.Mid3EQComboBox = new System.Windows.Forms.ComboBox();
            this.Mid3EQQNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Mid3EQTrackBar = new System.Windows.Forms.TrackBar();
            this.Mid3EQLabel = new System.Windows.Forms.Label();
            this.Mid2EQGroupBox = new System.Windows.Forms.GroupBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.Mid2EQComboBox = new System.Windows.Forms.ComboBox();
            this.Mid2EQQNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Mid2EQTrackBar = new System.Windows.Forms.TrackBar();
            this.Mid2EQLabel = new System.Windows.Forms.Label();
            this.Mid1EQGroupBox = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.Mid1EQComboBox = new System.Windows.Forms.ComboBox();
            this.Mid1EQQNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Mid1EQTrackBar = new System.Windows.Forms.TrackBar();
            this.Mid1EQLabel = new System.Windows.Forms.Label();
            this.OutputEQResetButton = new System.Windows.Forms.Button();
            this.OutputEQHighLabel = new System.Windows.Forms.Label();
            this.OutputEQMid3Label = new System.Windows.Forms.Label();
            this.OutputEQMid2Label = new System.Windows.Forms.Label();
            this.OutputEQMid1Label = new System.Windows.Forms.Label();
            this.OutputEQFreqLabel = new System.Windows.Forms.Label();
            this.OutputEQGainLabel = new System.Windows.Forms.Label();
            this.OutputEQFilterLabel = new System.Windows.Forms.Label();
            this.OutputEQQLabel = new System.Windows.Forms.Label();
            this.OutputEQLowBandLabel = new System.Windows.Forms.Label();
            this.LowEQGroupBox = new System.Windows.Forms.GroupBox();
            this.LowEQPictureBox = new System.Windows.Forms.PictureBox();
            this.LowEQComboBox = new System.Windows.Forms.ComboBox();
            this.LowEQQNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.LowEQTrackBar = new System.Windows.Forms.TrackBar();
            this.LowEQLabel = new System.Windows.Forms.Label();
            this.OutputEQLabel = new System.Windows.Forms.Label();
            this.PresetsSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.PowerSaveGroupBox = new System.Windows.Forms.GroupBox();
            this.PowerSaveOffRadioButton = new System.Windows.Forms.RadioButton();
            this.PowerSaveOnRadioButton = new System.Windows.Forms.RadioButton();
            this.PowerSaveLabel = new System.Windows.Forms.Label();
            this.PowerSaveDelayLabel = new System.Windows.Forms.Label();
            this.PowerSaveDelayNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.PowerSaveThresholdLabel = new System.Windows.Forms.Label();
            this.PowerSaveThresholdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.SpeakerOffsetsSubLabel = new System.Windows.Forms.Label();
            this.SpeakerOffsetsSubNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.SpeakerOffsetsLeftRightLabel = new System.Windows.Forms.Label();
            this.SpeakerOffsetsLeftRightNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.CrossoverGroupBox = new System.Windows.Forms.GroupBox();
            this.CrossoverSpeakerOffsetsLabel = new System.Windows.Forms.Label();
            this.CrossoverSubLowPassFilterComboBox = new System.Windows.Forms.ComboBox();
            this.CrossoverSubLowPassFilterLabel = new System.Windows.Forms.Label();
            this.CrossoverSubLowPassFreqLabel = new System.Windows.Forms.Label();
            this.CrossoverSubLowPassFreqNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.CrossoverLeftRightHighPassFilterComboBox = new System.Windows.Forms.ComboBox();
            this.CrossoverLeftRightHighPassFilterLabel = new System.Windows.Forms.Label();
            this.CrossoverLeftRightHighPassFreqLabel = new System.Windows.Forms.Label();
            this.Crossover40HzHighPassLabel = new System.Windows.Forms.Label();
            this.Crossover40HzHighPassOffRadioButton = new System.Windows.Forms.RadioButton();
            this.Crossover40HzHighPassOnRadioButton = new System.Windows.Forms.RadioButton();
            this.CrossoverLabel = new System.Windows.Forms.Label();
            this.CrossoverSubLowPassLabel = new System.Windows.Forms.Label();
            this.CrossoverLeftRightHighPassLabel = new System.Windows.Forms.Label();
            this.CrossoverLeftRightFreqNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.CompressorGroupBox = new System.Windows.Forms.GroupBox();
            this.CompressorGainReductionLevelBar = new NineRays.Win.Widgets.LevelBar();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.CompressorMakeupGainLabel = new System.Windows.Forms.Label();
            this.CompressorGainTrackBar = new System.Windows.Forms.TrackBar();
            this.CompressorGainLabel = new System.Windows.Forms.Label();
            this.CompressorReleaseLabel = new System.Windows.Forms.Label();
            this.OutputCompressorLabel2 = new System.Windows.Forms.Label();
            this.CompressorReleaseNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.OutputCompressorLabel0 = new System.Windows.Forms.Label();
            this.CompressorAttackLabel = new System.Windows.Forms.Label();
            this.CompressorAttackNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.CompressorRatioNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.OutputCompressorLabel5 = new System.Windows.Forms.Label();
            this.CompressorRatioLabel = new System.Windows.Forms.Label();
            this.OutputCompressorLabel7 = new System.Windows.Forms.Label();
            this.CompressorFullResetButton = new System.Windows.Forms.Button();
            this.OutputCompressorLabel9 = new System.Windows.Forms.Label();
            this.CompressorThresholdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.CompressorThresholdLabel = new System.Windows.Forms.Label();
            this.CompressorLabel = new System.Windows.Forms.Label();
            this.PostEQOutputGroupBox = new System.Windows.Forms.GroupBox();
            this.PostEqVULabel = new System.Windows.Forms.Label();
            this.PostEqOutputLabel8 = new System.Windows.Forms.Label();
            this.PostEqOutputLabel6 = new System.Windows.Forms.Label();
            this.PostEqOutputLabel4 = new System.Windows.Forms.Label();
            this.PostEqOutputLabel2 = new System.Windows.Forms.Label();
            this.PostEqOutputLabel0 = new System.Windows.Forms.Label();
            this.PostEqOutputLabel1 = new System.Windows.Forms.Label();
            this.PostEqOutputLabel3 = new System.Windows.Forms.Label();
            this.PostEqOutputLabel5 = new System.Windows.Forms.Label();
            this.PostEqOutputLabel7 = new System.Windows.Forms.Label();
            this.PostEqOutputLabel9 = new System.Windows.Forms.Label();
            this.PostEQLevelBar = new NineRays.Win.Widgets.LevelBar();
            this.PostEQOutputLabel = new System.Windows.Forms.Label();
            this.OutputGroupBox = new System.Windows.Forms.GroupBox();
            this.OutputMuteButton = new System.Windows.Forms.Button();
            this.StereoEffectMonoButton = new System.Windows.Forms.Button();
            this.PostProcessingOutputLabel = new System.Windows.Forms.Label();
            this.StereoEffectNormalButton = new System.Windows.Forms.Button();
            this.PostProcessingRightLevelBar = new NineRays.Win.Widgets.LevelBar();
            this.StereoEffectWideButton = new System.Windows.Forms.Button();
            this.OutputVolumeNegInfLabel = new System.Windows.Forms.Label();
            this.PostProcessingLabel8 = new System.Windows.Forms.Label();
            this.OutputVolume0Label = new System.Windows.Forms.Label();
            this.PostProcessingLabel6 = new System.Windows.Forms.Label();
            this.OutputVolume24Label = new System.Windows.Forms.Label();
            this.PostProcessingLabel4 = new System.Windows.Forms.Label();
            this.PostProcessingLabel2 = new System.Windows.Forms.Label();
            this.PostProcessingLabel0 = new System.Windows.Forms.Label();
            this.PostProcessingLabel1 = new System.Windows.Forms.Label();
            this.PostProcessingLabel3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.PostProcessingLabel5 = new System.Windows.Forms.Label();
            this.StereoWideningLabel = new System.Windows.Forms.Label();
            this.PostProcessingLabel7 = new System.Windows.Forms.Label();
            this.StereoEffectTrackBar = new System.Windows.Forms.TrackBar();
            this.PostProcessingLabel9 = new System.Windows.Forms.Label();
            this.MasterOutputGainLabel = new System.Windows.Forms.Label();
            this.PostProcessingLeftLevelBar = new NineRays.Win.Widgets.LevelBar();
            this.OutputVolumeTrackBar = new System.Windows.Forms.TrackBar();
            this.OutputVolumeLabel = new System.Windows.Forms.Label();
            this.CommunicationGroupBox = new System.Windows.Forms.GroupBox();
            this.SerialGroupBox = new System.Windows.Forms.GroupBox();
            this.SerialPortConnectButton = new System.Windows.Forms.Button();
            this.SerialPortComboBox = new System.Windows.Forms.ComboBox();
            this.SerialPortLabel = new System.Windows.Forms.Label();
            this.ComSerialLight = new NineRays.Win.Widgets.Light();
            this.ComSerialLabel = new System.Windows.Forms.Label();
            this.NetworkGroupBox = new System.Windows.Forms.GroupBox();
            this.NetworkIpAddressInput = new DevComponents.Editors.IpAddressInput();
            this.IpAddressLabel = new System.Windows.Forms.Label();
            this.ComNetworkLabel = new System.Windows.Forms.Label();
            this.NetworkConnectButton = new System.Windows.Forms.Button();
            this.ComNetworkLight = new NineRays.Win.Widgets.Light();
            this.ComLabel = new System.Windows.Forms.Label();
            this.ComUSBLabel = new System.Windows.Forms.Label();
            this.ComUSBLight = new NineRays.Win.Widgets.Light();
            this.PresetsOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.MainMenu.SuspendLayout();
            this.InputVolumeOffsetGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InputVolumeOffsetDigitalNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InputVolumeOffsetAnalogNumericUpDown)).BeginInit();
            this.OutputEQGroupBox.SuspendLayout();
            this.HighEQGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HighEQQNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HighEQTrackBar)).BeginInit();
            this.Mid3EQGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid3EQQNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid3EQTrackBar)).BeginInit();
            this.Mid2EQGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid2EQQNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid2EQTrackBar)).BeginInit();
            this.Mid1EQGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid1EQQNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid1EQTrackBar)).BeginInit();
            this.LowEQGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LowEQPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LowEQQNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LowEQTrackBar)).BeginInit();
            this.PowerSaveGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PowerSaveDelayNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PowerSaveThresholdNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpeakerOffsetsSubNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpeakerOffsetsLeftRightNumericUpDown)).BeginInit();
            this.CrossoverGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CrossoverSubLowPassFreqNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CrossoverLeftRightFreqNumericUpDown)).BeginInit();
            this.CompressorGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CompressorGainTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressorReleaseNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressorAttackNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressorRatioNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressorThresholdNumericUpDown)).BeginInit();
            this.PostEQOutputGroupBox.SuspendLayout();
            this.OutputGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StereoEffectTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OutputVolumeTrackBar)).BeginInit();
            this.CommunicationGroupBox.SuspendLayout();
            this.SerialGroupBox.SuspendLayout();
            this.NetworkGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NetworkIpAddressInput)).BeginInit();
            this.SuspendLayout();
            // 
            // MainMenu
            // 
            this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PresetsMenuItem,
            this.CommunicationMenuItem,
            this.AdvancedMenuItem,
            this.HelpMenuItem});
            this.MainMenu.Location = new System.Drawing.Point(0, 0);
            this.MainMenu.Name = "MainMenu";
            this.MainMenu.Size = new System.Drawing.Size(919, 24);
            this.MainMenu.TabIndex = 0;
            this.MainMenu.Text = "menuStrip1";
            // 
            // PresetsMenuItem
            // 
            this.PresetsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewPresetsMenuItem,
            this.OpenPresetsMenuItem,
            this.toolStripSeparator2,
            this.SavePresetsMenuItem,
            this.SaveAsPresetsMenuItem,
            this.toolStripSeparator1,
            this.FactoryPresetsToolStripMenuItem,
            this.UserPresetsToolStripMenuItem,
            this.toolStripSeparator3,
            this.ExitPresetsMenuItem});
            this.PresetsMenuItem.Name = "PresetsMenuItem";
            this.PresetsMenuItem.Size = new System.Drawing.Size(56, 20);
            this.PresetsMenuItem.Text = "&Presets";
            // 
            // NewPresetsMenuItem
            // 
            this.NewPresetsMenuItem.Name = "NewPresetsMenuItem";
            this.NewPresetsMenuItem.Size = new System.Drawing.Size(162, 22);
            this.NewPresetsMenuItem.Text = "&New";
            this.NewPresetsMenuItem.Click += new System.EventHandler(this.NewPresetsMenuItem_Click);
            // 
            // OpenPresetsMenuItem
            // 
            this.OpenPresetsMenuItem.Name = "OpenPresetsMenuItem";
            this.OpenPresetsMenuItem.Size = new System.Drawing.Size(162, 22);
            this.OpenPresetsMenuItem.Text = "&Open...";
            this.OpenPresetsMenuItem.Click += new System.EventHandler(this.OpenPresetsMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(159, 6);
            // 
            // SavePresetsMenuItem
            // 
            this.SavePresetsMenuItem.Name = "SavePresetsMenuItem";
            this.SavePresetsMenuItem.Size = new System.Drawing.Size(162, 22);
            this.SavePresetsMenuItem.Text = "&Save";
            this.SavePresetsMenuItem.Click += new System.EventHandler(this.SavePresetsMenuItem_Click);
            // 
            // SaveAsPresetsMenuItem
            // 
            this.SaveAsPresetsMenuItem.Name = "SaveAsPresetsMenuItem";
            this.SaveAsPresetsMenuItem.Size = new System.Drawing.Size(162, 22);
            this.SaveAsPresetsMenuItem.Text = "Save &As...";
            this.SaveAsPresetsMenuItem.Click += new System.EventHandler(this.SaveAsPresetsMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(159, 6);
            // 
            // FactoryPresetsToolStripMenuItem
            // 
            this.FactoryPresetsToolStripMenuItem.Enabled = false;
            this.FactoryPresetsToolStripMenuItem.Name = "FactoryPresetsToolStripMenuItem";
            this.FactoryPresetsToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.FactoryPresetsToolStripMenuItem.Text = "&Factory Presets...";
            this.FactoryPresetsToolStripMenuItem.Click += new System.EventHandler(this.FactoryPresetsToolStripMenuItem_Click);
            // 
            // UserPresetsToolStripMenuItem
            // 
            this.UserPresetsToolStripMenuItem.Enabled = false;
            this.UserPresetsToolStripMenuItem.Name = "UserPresetsToolStripMenuItem";
            this.UserPresetsToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.UserPresetsToolStripMenuItem.Text = "&User Presets...";
            this.UserPresetsToolStripMenuItem.Click += new System.EventHandler(this.UserPresetsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(159, 6);
            // 
            // ExitPresetsMenuItem
            // 
            this.ExitPresetsMenuItem.Name = "ExitPresetsMenuItem";
            this.ExitPresetsMenuItem.Size = new System.Drawing.Size(162, 22);
            this.ExitPresetsMenuItem.Text = "Exit";
            this.ExitPresetsMenuItem.Click += new System.EventHandler(this.ExitPresetsMenuItem_Click);
            // 
            // CommunicationMenuItem
            // 
            this.CommunicationMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SerialToolStripMenuItem,
            this.NetworkToolStripMenuItem});
            this.CommunicationMenuItem.Name = "CommunicationMenuItem";
            this.CommunicationMenuItem.Size = new System.Drawing.Size(106, 20);
            this.CommunicationMenuItem.Text = "&Communication";
            // 
            // SerialToolStripMenuItem
            // 
            this.SerialToolStripMenuItem.Name = "SerialToolStripMenuItem";
            this.SerialToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.SerialToolStripMenuItem.Text = "&Serial";
            this.SerialToolStripMenuItem.Click += new System.EventHandler(this.SerialToolStripMenuItem_Click);
            // 
            // NetworkToolStripMenuItem
            // 
            this.NetworkToolStripMenuItem.Name = "NetworkToolStripMenuItem";
            this.NetworkToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.NetworkToolStripMenuItem.Text = "&Network";
            this.NetworkToolStripMenuItem.Click += new System.EventHandler(this.NetworkToolStripMenuItem_Click);
            // 
            // AdvancedMenuItem
            // 
            this.AdvancedMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FirmwareUpdateToolStripMenuItem});
            this.AdvancedMenuItem.Name = "AdvancedMenuItem";
            this.AdvancedMenuItem.Size = new System.Drawing.Size(72, 20);
            this.AdvancedMenuItem.Text = "&Advanced";
            // 
            // FirmwareUpdateToolStripMenuItem
            // 
            this.FirmwareUpdateToolStripMenuItem.Enabled = false;
            this.FirmwareUpdateToolStripMenuItem.Name = "FirmwareUpdateToolStripMenuItem";
            this.FirmwareUpdateToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.FirmwareUpdateToolStripMenuItem.Text = "Firmware &Update";
            this.FirmwareUpdateToolStripMenuItem.Click += new System.EventHandler(this.FirmwareUpdateToolStripMenuItem_Click);
            // 
            // HelpMenuItem
            // 
            this.HelpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AboutHelpMenuItem});
            this.HelpMenuItem.Name = "HelpMenuItem";
            this.HelpMenuItem.Size = new System.Drawing.Size(44, 20);
            this.HelpMenuItem.Text = "&Help";
            // 
            // AboutHelpMenuItem
            // 
            this.AboutHelpMenuItem.Name = "AboutHelpMenuItem";
            this.AboutHelpMenuItem.Size = new System.Drawing.Size(116, 22);
            this.AboutHelpMenuItem.Text = "&About...";
            this.AboutHelpMenuItem.Click += new System.EventHandler(this.AboutHelpMenuItem_Click);
            // 
            // InputVolumeOffsetGroupBox
            // 
            this.InputVolumeOffsetGroupBox.Controls.Add(this.InputVolumeDigitalMuteButton);
            this.InputVolumeOffsetGroupBox.Controls.Add(this.InputVolumeAnalogMuteButton);
            this.InputVolumeOffsetGroupBox.Controls.Add(this.InputVolumeOffsetsLabel);
            this.InputVolumeOffsetGroupBox.Controls.Add(this.InputVolumeOffsetDigitalLabel);
            this.InputVolumeOffsetGroupBox.Controls.Add(this.InputVolumeOffsetDigitalNumericUpDown);
            this.InputVolumeOffsetGroupBox.Controls.Add(this.InputVolumeOffsetAnalogLabel);
            this.InputVolumeOffsetGroupBox.Controls.Add(this.InputVolumeOffsetAnalogNumericUpDown);
            this.InputVolumeOffsetGroupBox.Location = new System.Drawing.Point(12, 30);
            this.InputVolumeOffsetGroupBox.Name = "InputVolumeOffsetGroupBox";
            this.InputVolumeOffsetGroupBox.Size = new System.Drawing.Size(168, 144);
            this.InputVolumeOffsetGroupBox.TabIndex = 1;
            this.InputVolumeOffsetGroupBox.TabStop = false;
            // 
            // InputVolumeDigitalMuteButton
            // 
            this.InputVolumeDigitalMuteButton.Location = new System.Drawing.Point(123, 99);
            this.InputVolumeDigitalMuteButton.Name = "InputVolumeDigitalMuteButton";
            this.InputVolumeDigitalMuteButton.Size = new System.Drawing.Size(40, 22);
            this.InputVolumeDigitalMuteButton.TabIndex = 26;
            this.InputVolumeDigitalMuteButton.Text = "Mute";
            this.InputVolumeDigitalMuteButton.UseVisualStyleBackColor = true;
            this.InputVolumeDigitalMuteButton.BackColorChanged += new System.EventHandler(this.InputVolumeDigitalMuteButton_BackColorChanged);
            this.InputVolumeDigitalMuteButton.Click += new System.EventHandler(this.InputVolumeDigitalMuteButton_Click);
            // 
            // InputVolumeAnalogMuteButton
            // 
            this.InputVolumeAnalogMuteButton.Location = new System.Drawing.Point(123, 61);
            this.InputVolumeAnalogMuteButton.Name = "InputVolumeAnalogMuteButton";
            this.InputVolumeAnalogMuteButton.Size = new System.Drawing.Size(40, 22);
            this.InputVolumeAnalogMuteButton.TabIndex = 25;
            this.InputVolumeAnalogMuteButton.Text = "Mute";
            this.InputVolumeAnalogMuteButton.UseVisualStyleBackColor = true;
            this.InputVolumeAnalogMuteButton.BackColorChanged += new System.EventHandler(this.InputVolumeAnalogMuteButton_BackColorChanged);
            this.InputVolumeAnalogMuteButton.Click += new System.EventHandler(this.InputVolumeAnalogMuteButton_Click);
            // 
            // InputVolumeOffsetsLabel
            // 
            this.InputVolumeOffsetsLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.InputVolumeOffsetsLabel.Location = new System.Drawing.Point(8, 16);
            this.InputVolumeOffsetsLabel.Name = "InputVolumeOffsetsLabel";
            this.InputVolumeOffsetsLabel.Size = new System.Drawing.Size(152, 23);
            this.InputVolumeOffsetsLabel.TabIndex = 0;
            this.InputVolumeOffsetsLabel.Text = "Input Volume Offsets";
            this.InputVolumeOffsetsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // InputVolumeOffsetDigitalLabel
            // 
            this.InputVolumeOffsetDigitalLabel.AutoSize = true;
            this.InputVolumeOffsetDigitalLabel.Location = new System.Drawing.Point(4, 102);
            this.InputVolumeOffsetDigitalLabel.Name = "InputVolumeOffsetDigitalLabel";
            this.InputVolumeOffsetDigitalLabel.Size = new System.Drawing.Size(58, 13);
            this.InputVolumeOffsetDigitalLabel.TabIndex = 3;
            this.InputVolumeOffsetDigitalLabel.Text = "Digital (dB)";
            // 
            // InputVolumeOffsetDigitalNumericUpDown
            // 
            this.InputVolumeOffsetDigitalNumericUpDown.DecimalPlaces = 1;
            this.InputVolumeOffsetDigitalNumericUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.InputVolumeOffsetDigitalNumericUpDown.Location = new System.Drawing.Point(70, 100);
            this.InputVolumeOffsetDigitalNumericUpDown.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.InputVolumeOffsetDigitalNumericUpDown.Minimum = new decimal(new int[] {
            64,
            0,
            0,
            -2147483648});
            this.InputVolumeOffsetDigitalNumericUpDown.Name = "InputVolumeOffsetDigitalNumericUpDown";
            this.InputVolumeOffsetDigitalNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.InputVolumeOffsetDigitalNumericUpDown.TabIndex = 4;
            this.InputVolumeOffsetDigitalNumericUpDown.ValueChanged += new System.EventHandler(this.InputVolumeOffsetDigitalNumericUpDown_ValueChanged);
            // 
            // InputVolumeOffsetAnalogLabel
            // 
            this.InputVolumeOffsetAnalogLabel.AutoSize = true;
            this.InputVolumeOffsetAnalogLabel.Location = new System.Drawing.Point(4, 64);
            this.InputVolumeOffsetAnalogLabel.Name = "InputVolumeOffsetAnalogLabel";
            this.InputVolumeOffsetAnalogLabel.Size = new System.Drawing.Size(62, 13);
            this.InputVolumeOffsetAnalogLabel.TabIndex = 1;
            this.InputVolumeOffsetAnalogLabel.Text = "Analog (dB)";
            // 
            // InputVolumeOffsetAnalogNumericUpDown
            // 
            this.InputVolumeOffsetAnalogNumericUpDown.DecimalPlaces = 1;
            this.InputVolumeOffsetAnalogNumericUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.InputVolumeOffsetAnalogNumericUpDown.Location = new System.Drawing.Point(70, 62);
            this.InputVolumeOffsetAnalogNumericUpDown.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.InputVolumeOffsetAnalogNumericUpDown.Minimum = new decimal(new int[] {
            64,
            0,
            0,
            -2147483648});
            this.InputVolumeOffsetAnalogNumericUpDown.Name = "InputVolumeOffsetAnalogNumericUpDown";
            this.InputVolumeOffsetAnalogNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.InputVolumeOffsetAnalogNumericUpDown.TabIndex = 2;
            this.InputVolumeOffsetAnalogNumericUpDown.ValueChanged += new System.EventHandler(this.InputVolumeOffsetAnalogNumericUpDown_ValueChanged);
            // 
            // OutputEQGroupBox
            // 
            this.OutputEQGroupBox.Controls.Add(this.HighEQGroupBox);
            this.OutputEQGroupBox.Controls.Add(this.Mid3EQGroupBox);
            this.OutputEQGroupBox.Controls.Add(this.Mid2EQGroupBox);
            this.OutputEQGroupBox.Controls.Add(this.Mid1EQGroupBox);
            this.OutputEQGroupBox.Controls.Add(this.OutputEQResetButton);
            this.OutputEQGroupBox.Controls.Add(this.OutputEQHighLabel);
            this.OutputEQGroupBox.Controls.Add(this.OutputEQMid3Label);
            this.OutputEQGroupBox.Controls.Add(this.OutputEQMid2Label);
            this.OutputEQGroupBox.Controls.Add(this.OutputEQMid1Label);
            this.OutputEQGroupBox.Controls.Add(this.OutputEQFreqLabel);
            this.OutputEQGroupBox.Controls.Add(this.OutputEQGainLabel);
            this.OutputEQGroupBox.Controls.Add(this.OutputEQFilterLabel);
            this.OutputEQGroupBox.Controls.Add(this.OutputEQQLabel);
            this.OutputEQGroupBox.Controls.Add(this.OutputEQLowBandLabel);
            this.OutputEQGroupBox.Controls.Add(this.LowEQGroupBox);
            this.OutputEQGroupBox.Controls.Add(this.OutputEQLabel);
            this.OutputEQGroupBox.Location = new System.Drawing.Point(186, 30);
            this.OutputEQGroupBox.Name = "OutputEQGroupBox";
            this.OutputEQGroupBox.Size = new System.Drawing.Size(516, 313);
            this.OutputEQGroupBox.TabIndex = 5;
            this.OutputEQGroupBox.TabStop = false;
            // 
            // HighEQGroupBox
            // 
            this.HighEQGroupBox.Controls.Add(this.pictureBox1);
            this.HighEQGroupBox.Controls.Add(this.HighEQComboBox);
            this.HighEQGroupBox.Controls.Add(this.HighEQQNumericUpDown);
            this.HighEQGroupBox.Controls.Add(this.HighEQTrackBar);
            this.HighEQGroupBox.Controls.Add(this.HighEQLabel);
            this.HighEQGroupBox.Location = new System.Drawing.Point(431, 71);
            this.HighEQGroupBox.Name = "HighEQGroupBox";
            this.HighEQGroupBox.Size = new System.Drawing.Size(78, 234);
            this.HighEQGroupBox.TabIndex = 13;
            this.HighEQGroupBox.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::PS21_Configuration.Properties.Resources.highshelf;
            this.pictureBox1.Location = new System.Drawing.Point(13, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(49, 21);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 21;
            this.pictureBox1.TabStop = false;
            // 
            // HighEQComboBox
            // 
            this.HighEQComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.HighEQComboBox.FormattingEnabled = true;
            this.HighEQComboBox.Items.AddRange(new object[] {
            "20",
            "25",
            "32",
            "40",
            "50",
            "63",
            "80",
            "100",
            "125",
            "160",
            "200",
            "250",
            "315",
            "400",
            "500",
            "630",
            "800",
            "1000",
            "1250",
            "1600",
            "2000",
            "2500",
            "3150",
            "4000",
            "5000",
            "6300",
            "8000",
            "10000",
            "12500",
            "16000",
            "20000"});
            this.HighEQComboBox.Location = new System.Drawing.Point(10, 201);
            this.HighEQComboBox.Name = "HighEQComboBox";
            this.HighEQComboBox.Size = new System.Drawing.Size(59, 21);
            this.HighEQComboBox.TabIndex = 3;
            this.HighEQComboBox.SelectedIndexChanged += new System.EventHandler(this.HighEQComboBox_SelectedIndexChanged);
            // 
            // HighEQQNumericUpDown
            // 
            this.HighEQQNumericUpDown.DecimalPlaces = 1;
            this.HighEQQNumericUpDown.Enabled = false;
            this.HighEQQNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.HighEQQNumericUpDown.Location = new System.Drawing.Point(13, 43);
            this.HighEQQNumericUpDown.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            65536});
            this.HighEQQNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.HighEQQNumericUpDown.Name = "HighEQQNumericUpDown";
            this.HighEQQNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.HighEQQNumericUpDown.TabIndex = 0;
            this.HighEQQNumericUpDown.Value = new decimal(new int[] {
            7,
            0,
            0,
            65536});
            this.HighEQQNumericUpDown.Visible = false;
            this.HighEQQNumericUpDown.ValueChanged += new System.EventHandler(this.HighEQQNumericUpDown_ValueChanged);
            // 
            // HighEQTrackBar
            // 
            this.HighEQTrackBar.Location = new System.Drawing.Point(17, 70);
            this.HighEQTrackBar.Maximum = 48;
            this.HighEQTrackBar.Name = "HighEQTrackBar";
            this.HighEQTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.HighEQTrackBar.Size = new System.Drawing.Size(45, 104);
            this.HighEQTrackBar.TabIndex = 1;
            this.HighEQTrackBar.TickFrequency = 8;
            this.HighEQTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.HighEQTrackBar.Value = 24;
            this.HighEQTrackBar.ValueChanged += new System.EventHandler(this.HighEQTrackBar_ValueChanged);
            // 
            // HighEQLabel
            // 
            this.HighEQLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.HighEQLabel.Location = new System.Drawing.Point(13, 177);
            this.HighEQLabel.Name = "HighEQLabel";
            this.HighEQLabel.Size = new System.Drawing.Size(53, 15);
            this.HighEQLabel.TabIndex = 2;
            this.HighEQLabel.Text = "0.0 dB";
            // 
            // Mid3EQGroupBox
            // 
            this.Mid3EQGroupBox.Controls.Add(this.pictureBox4);
            this.Mid3EQGroupBox.Controls.Add(this.Mid3EQComboBox);
            this.Mid3EQGroupBox.Controls.Add(this.Mid3EQQNumericUpDown);
            this.Mid3EQGroupBox.Controls.Add(this.Mid3EQTrackBar);
            this.Mid3EQGroupBox.Controls.Add(this.Mid3EQLabel);
            this.Mid3EQGroupBox.Location = new System.Drawing.Point(344, 71);
            this.Mid3EQGroupBox.Name = "Mid3EQGroupBox";
            this.Mid3EQGroupBox.Size = new System.Drawing.Size(78, 234);
            this.Mid3EQGroupBox.TabIndex = 11;
            this.Mid3EQGroupBox.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::PS21_Configuration.Properties.Resources.peakdip;
            this.pictureBox4.Location = new System.Drawing.Point(13, 11);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(49, 21);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox4.TabIndex = 23;
            this.pictureBox4.TabStop = false;
            // 
            // Mid3EQComboBox
            // 
            this.Mid3EQComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Mid3EQComboBox.FormattingEnabled = true;
            this.Mid3EQComboBox.Items.AddRange(new object[] {
            "20",
            "25",
            "32",
            "40",
            "50",
            "63",
            "80",
            "100",
            "125",
            "160",
            "200",
            "250",
            "315",
            "400",
            "500",
            "630",
            "800",
            "1000",
            "1250",
            "1600",
            "2000",
            "2500",
            "3150",
            "4000",
            "5000",
            "6300",
            "8000",
            "10000",
            "12500",
            "16000",
            "20000"});
            this.Mid3EQComboBox.Location = new System.Drawing.Point(10, 201);
            this.Mid3EQComboBox.Name = "Mid3EQComboBox";
            this.Mid3EQComboBox.Size = new System.Drawing.Size(59, 21);
            this.Mid3EQComboBox.TabIndex = 3;
            this.Mid3EQComboBox.SelectedIndexChanged += new System.EventHandler(this.Mid3EQComboBox_SelectedIndexChanged);
            // 
            // Mid3EQQNumericUpDown
            // 
            this.Mid3EQQNumericUpDown.DecimalPlaces = 1;
            this.Mid3EQQNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.Mid3EQQNumericUpDown.Location = new System.Drawing.Point(13, 43);
            this.Mid3EQQNumericUpDown.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            65536});
            this.Mid3EQQNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.Mid3EQQNumericUpDown.Name = "Mid3EQQNumericUpDown";
            this.Mid3EQQNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.Mid3EQQNumericUpDown.TabIndex = 0;
            this.Mid3EQQNumericUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.Mid3EQQNumericUpDown.ValueChanged += new System.EventHandler(this.Mid3EQQNumericUpDown_ValueChanged);
            // 
            // Mid3EQTrackBar
            // 
            this.Mid3EQTrackBar.Location = new System.Drawing.Point(17, 70);
            this.Mid3EQTrackBar.Maximum = 48;
            this.Mid3EQTrackBar.Name = "Mid3EQTrackBar";
            this.Mid3EQTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.Mid3EQTrackBar.Size = new System.Drawing.Size(45, 104);
            this.Mid3EQTrackBar.TabIndex = 1;
            this.Mid3EQTrackBar.TickFrequency = 8;
            this.Mid3EQTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.Mid3EQTrackBar.Value = 24;
            this.Mid3EQTrackBar.ValueChanged += new System.EventHandler(this.Mid3EQTrackBar_ValueChanged);
            // 
            // Mid3EQLabel
            // 
            this.Mid3EQLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Mid3EQLabel.Location = new System.Drawing.Point(13, 177);
            this.Mid3EQLabel.Name = "Mid3EQLabel";
            this.Mid3EQLabel.Size = new System.Drawing.Size(53, 15);
            this.Mid3EQLabel.TabIndex = 2;
            this.Mid3EQLabel.Text = "0.0 dB";
            // 
            // Mid2EQGroupBox
            // 
            this.Mid2EQGroupBox.Controls.Add(this.pictureBox3);
            this.Mid2EQGroupBox.Controls.Add(this.Mid2EQComboBox);
            this.Mid2EQGroupBox.Controls.Add(this.Mid2EQQNumericUpDown);
            this.Mid2EQGroupBox.Controls.Add(this.Mid2EQTrackBar);
            this.Mid2EQGroupBox.Controls.Add(this.Mid2EQLabel);
            this.Mid2EQGroupBox.Location = new System.Drawing.Point(260, 71);
            this.Mid2EQGroupBox.Name = "Mid2EQGroupBox";
            this.Mid2EQGroupBox.Size = new System.Drawing.Size(78, 234);
            this.Mid2EQGroupBox.TabIndex = 9;
            this.Mid2EQGroupBox.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::PS21_Configuration.Properties.Resources.peakdip;
            this.pictureBox3.Location = new System.Drawing.Point(13, 12);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(49, 21);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 22;
            this.pictureBox3.TabStop = false;
            // 
            // Mid2EQComboBox
            // 
            this.Mid2EQComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Mid2EQComboBox.FormattingEnabled = true;
            this.Mid2EQComboBox.Items.AddRange(new object[] {
            "20",
            "25",
            "32",
            "40",
            "50",
            "63",
            "80",
            "100",
            "125",
            "160",
            "200",
            "250",
            "315",
            "400",
            "500",
            "630",
            "800",
            "1000",
            "1250",
            "1600",
            "2000",
            "2500",
            "3150",
            "4000",
            "5000",
            "6300",
            "8000",
            "10000",
            "12500",
            "16000",
            "20000"});
            this.Mid2EQComboBox.Location = new System.Drawing.Point(10, 201);
            this.Mid2EQComboBox.Name = "Mid2EQComboBox";
            this.Mid2EQComboBox.Size = new System.Drawing.Size(59, 21);
            this.Mid2EQComboBox.TabIndex = 3;
            this.Mid2EQComboBox.SelectedIndexChanged += new System.EventHandler(this.Mid2EQComboBox_SelectedIndexChanged);
            // 
            // Mid2EQQNumericUpDown
            // 
            this.Mid2EQQNumericUpDown.DecimalPlaces = 1;
            this.Mid2EQQNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.Mid2EQQNumericUpDown.Location = new System.Drawing.Point(13, 43);
            this.Mid2EQQNumericUpDown.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            65536});
            this.Mid2EQQNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.Mid2EQQNumericUpDown.Name = "Mid2EQQNumericUpDown";
            this.Mid2EQQNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.Mid2EQQNumericUpDown.TabIndex = 0;
            this.Mid2EQQNumericUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.Mid2EQQNumericUpDown.ValueChanged += new System.EventHandler(this.Mid2EQQNumericUpDown_ValueChanged);
            // 
            // Mid2EQTrackBar
            // 
            this.Mid2EQTrackBar.Location = new System.Drawing.Point(17, 70);
            this.Mid2EQTrackBar.Maximum = 48;
            this.Mid2EQTrackBar.Name = "Mid2EQTrackBar";
            this.Mid2EQTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.Mid2EQTrackBar.Size = new System.Drawing.Size(45, 104);
            this.Mid2EQTrackBar.TabIndex = 1;
            this.Mid2EQTrackBar.TickFrequency = 8;
            this.Mid2EQTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.Mid2EQTrackBar.Value = 24;
            this.Mid2EQTrackBar.ValueChanged += new System.EventHandler(this.Mid2EQTrackBar_ValueChanged);
            // 
            // Mid2EQLabel
            // 
            this.Mid2EQLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Mid2EQLabel.Location = new System.Drawing.Point(13, 177);
            this.Mid2EQLabel.Name = "Mid2EQLabel";
            this.Mid2EQLabel.Size = new System.Drawing.Size(53, 15);
            this.Mid2EQLabel.TabIndex = 2;
            this.Mid2EQLabel.Text = "0.0 dB";
            // 
            // Mid1EQGroupBox
            // 
            this.Mid1EQGroupBox.Controls.Add(this.pictureBox2);
            this.Mid1EQGroupBox.Controls.Add(this.Mid1EQComboBox);
            this.Mid1EQGroupBox.Controls.Add(this.Mid1EQQNumericUpDown);
            this.Mid1EQGroupBox.Controls.Add(this.Mid1EQTrackBar);
            this.Mid1EQGroupBox.Controls.Add(this.Mid1EQLabel);
            this.Mid1EQGroupBox.Location = new System.Drawing.Point(176, 70);
            this.Mid1EQGroupBox.Name = "Mid1EQGroupBox";
            this.Mid1EQGroupBox.Size = new System.Drawing.Size(78, 234);
            this.Mid1EQGroupBox.TabIndex = 7;
            this.Mid1EQGroupBox.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::PS21_Configuration.Properties.Resources.peakdip;
            this.pictureBox2.Location = new System.Drawing.Point(13, 13);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(49, 21);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 21;
            this.pictureBox2.TabStop = false;
            // 
            // Mid1EQComboBox
            // 
            this.Mid1EQComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Mid1EQComboBox.FormattingEnabled = true;
            this.Mid1EQComboBox.Items.AddRange(new object[] {
            "20",
            "25",
            "32",
            "40",
            "50",
            "63",
            "80",
            "100",
            "125",
            "160",
            "200",
            "250",
            "315",
            "400",
            "500",
            "630",
            "800",
            "1000",
            "1250",
            "1600",
            "2000",
            "2500",
            "3150",
            "4000",
            "5000",
            "6300",
            "8000",
            "10000",
            "12500",
            "16000",
            "20000"});
            this.Mid1EQComboBox.Location = new System.Drawing.Point(10, 201);
            this.Mid1EQComboBox.Name = "Mid1EQComboBox";
            this.Mid1EQComboBox.Size = new System.Drawing.Size(59, 21);
            this.Mid1EQComboBox.TabIndex = 3;
            this.Mid1EQComboBox.SelectedIndexChanged += new System.EventHandler(this.Mid1EQComboBox_SelectedIndexChanged);
            // 
            // Mid1EQQNumericUpDown
            // 
            this.Mid1EQQNumericUpDown.DecimalPlaces = 1;
            this.Mid1EQQNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.Mid1EQQNumericUpDown.Location = new System.Drawing.Point(13, 43);
            this.Mid1EQQNumericUpDown.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            65536});
            this.Mid1EQQNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.Mid1EQQNumericUpDown.Name = "Mid1EQQNumericUpDown";
            this.Mid1EQQNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.Mid1EQQNumericUpDown.TabIndex = 0;
            this.Mid1EQQNumericUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.Mid1EQQNumericUpDown.ValueChanged += new System.EventHandler(this.Mid1EQQNumericUpDown_ValueChanged);
            // 
            // Mid1EQTrackBar
            // 
            this.Mid1EQTrackBar.Location = new System.Drawing.Point(17, 70);
            this.Mid1EQTrackBar.Maximum = 48;
            this.Mid1EQTrackBar.Name = "Mid1EQTrackBar";
            this.Mid1EQTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.Mid1EQTrackBar.Size = new System.Drawing.Size(45, 104);
            this.Mid1EQTrackBar.TabIndex = 1;
            this.Mid1EQTrackBar.TickFrequency = 8;
            this.Mid1EQTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.Mid1EQTrackBar.Value = 24;
            this.Mid1EQTrackBar.ValueChanged += new System.EventHandler(this.Mid1EQTrackBar_ValueChanged);
            // 
            // Mid1EQLabel
            // 
            this.Mid1EQLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Mid1EQLabel.Location = new System.Drawing.Point(13, 177);
            this.Mid1EQLabel.Name = "Mid1EQLabel";
            this.Mid1EQLabel.Size = new System.Drawing.Size(53, 15);
            this.Mid1EQLabel.TabIndex = 2;
            this.Mid1EQLabel.Text = "0.0 dB";
            // 
            // OutputEQResetButton
            // 
            this.OutputEQResetButton.Location = new System.Drawing.Point(8, 44);
            this.OutputEQResetButton.Name = "OutputEQResetButton";
            this.OutputEQResetButton.Size = new System.Drawing.Size(75, 23);
            this.OutputEQResetButton.TabIndex = 14;
            this.OutputEQResetButton.Text = "Full Reset";
            this.OutputEQResetButton.UseVisualStyleBackColor = true;
            this.OutputEQResetButton.Click += new System.EventHandler(this.OutputEQResetButton_Click);
            // 
            // OutputEQHighLabel
            // 
            this.OutputEQHighLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.OutputEQHighLabel.Location = new System.Drawing.Point(431, 44);
            this.OutputEQHighLabel.Name = "OutputEQHighLabel";
            this.OutputEQHighLabel.Size = new System.Drawing.Size(78, 23);
            this.OutputEQHighLabel.TabIndex = 12;
            this.OutputEQHighLabel.Text = "High";
            this.OutputEQHighLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OutputEQMid3Label
            // 
            this.OutputEQMid3Label.BackColor = System.Drawing.Color.LightSteelBlue;
            this.OutputEQMid3Label.Location = new System.Drawing.Point(344, 44);
            this.OutputEQMid3Label.Name = "OutputEQMid3Label";
            this.OutputEQMid3Label.Size = new System.Drawing.Size(78, 23);
            this.OutputEQMid3Label.TabIndex = 10;
            this.OutputEQMid3Label.Text = "Mid 3";
            this.OutputEQMid3Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OutputEQMid2Label
            // 
            this.OutputEQMid2Label.BackColor = System.Drawing.Color.LightSteelBlue;
            this.OutputEQMid2Label.Location = new System.Drawing.Point(260, 44);
            this.OutputEQMid2Label.Name = "OutputEQMid2Label";
            this.OutputEQMid2Label.Size = new System.Drawing.Size(78, 23);
            this.OutputEQMid2Label.TabIndex = 8;
            this.OutputEQMid2Label.Text = "Mid 2";
            this.OutputEQMid2Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OutputEQMid1Label
            // 
            this.OutputEQMid1Label.BackColor = System.Drawing.Color.LightSteelBlue;
            this.OutputEQMid1Label.Location = new System.Drawing.Point(176, 44);
            this.OutputEQMid1Label.Name = "OutputEQMid1Label";
            this.OutputEQMid1Label.Size = new System.Drawing.Size(78, 23);
            this.OutputEQMid1Label.TabIndex = 6;
            this.OutputEQMid1Label.Text = "Mid 1";
            this.OutputEQMid1Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OutputEQFreqLabel
            // 
            this.OutputEQFreqLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.OutputEQFreqLabel.Location = new System.Drawing.Point(8, 269);
            this.OutputEQFreqLabel.Name = "OutputEQFreqLabel";
            this.OutputEQFreqLabel.Size = new System.Drawing.Size(78, 23);
            this.OutputEQFreqLabel.TabIndex = 3;
            this.OutputEQFreqLabel.Text = "Frequency";
            this.OutputEQFreqLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OutputEQGainLabel
            // 
            this.OutputEQGainLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.OutputEQGainLabel.Location = new System.Drawing.Point(8, 140);
            this.OutputEQGainLabel.Name = "OutputEQGainLabel";
            this.OutputEQGainLabel.Size = new System.Drawing.Size(78, 122);
            this.OutputEQGainLabel.TabIndex = 2;
            this.OutputEQGainLabel.Text = "Gain";
            this.OutputEQGainLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OutputEQFilterLabel
            // 
            this.OutputEQFilterLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.OutputEQFilterLabel.Location = new System.Drawing.Point(6, 80);
            this.OutputEQFilterLabel.Name = "OutputEQFilterLabel";
            this.OutputEQFilterLabel.Size = new System.Drawing.Size(78, 23);
            this.OutputEQFilterLabel.TabIndex = 0;
            this.OutputEQFilterLabel.Text = "Filter";
            this.OutputEQFilterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OutputEQQLabel
            // 
            this.OutputEQQLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.OutputEQQLabel.Location = new System.Drawing.Point(7, 110);
            this.OutputEQQLabel.Name = "OutputEQQLabel";
            this.OutputEQQLabel.Size = new System.Drawing.Size(78, 23);
            this.OutputEQQLabel.TabIndex = 1;
            this.OutputEQQLabel.Text = "Q";
            this.OutputEQQLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OutputEQLowBandLabel
            // 
            this.OutputEQLowBandLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.OutputEQLowBandLabel.Location = new System.Drawing.Point(92, 44);
            this.OutputEQLowBandLabel.Name = "OutputEQLowBandLabel";
            this.OutputEQLowBandLabel.Size = new System.Drawing.Size(78, 23);
            this.OutputEQLowBandLabel.TabIndex = 4;
            this.OutputEQLowBandLabel.Text = "Low";
            this.OutputEQLowBandLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LowEQGroupBox
            // 
            this.LowEQGroupBox.Controls.Add(this.LowEQPictureBox);
            this.LowEQGroupBox.Controls.Add(this.LowEQComboBox);
            this.LowEQGroupBox.Controls.Add(this.LowEQQNumericUpDown);
            this.LowEQGroupBox.Controls.Add(this.LowEQTrackBar);
            this.LowEQGroupBox.Controls.Add(this.LowEQLabel);
            this.LowEQGroupBox.Location = new System.Drawing.Point(92, 70);
            this.LowEQGroupBox.Name = "LowEQGroupBox";
            this.LowEQGroupBox.Size = new System.Drawing.Size(78, 234);
            this.LowEQGroupBox.TabIndex = 5;
            this.LowEQGroupBox.TabStop = false;
            // 
            // LowEQPictureBox
            // 
            this.LowEQPictureBox.Image = global::PS21_Configuration.Properties.Resources.lowshelf;
            this.LowEQPictureBox.Location = new System.Drawing.Point(15, 12);
            this.LowEQPictureBox.Name = "LowEQPictureBox";
            this.LowEQPictureBox.Size = new System.Drawing.Size(49, 21);
            this.LowEQPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.LowEQPictureBox.TabIndex = 20;
            this.LowEQPictureBox.TabStop = false;
            // 
            // LowEQComboBox
            // 
            this.LowEQComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LowEQComboBox.FormattingEnabled = true;
            this.LowEQComboBox.Items.AddRange(new object[] {
            "20",
            "25",
            "32",
            "40",
            "50",
            "63",
            "80",
            "100",
            "125",
            "160",
            "200",
            "250",
            "315",
            "400",
            "500",
            "630",
            "800",
            "1000",
            "1250",
            "1600",
            "2000",
            "2500",
            "3150",
            "4000",
            "5000",
            "6300",
            "8000",
            "10000",
            "12500",
            "16000",
            "20000"});
            this.LowEQComboBox.Location = new System.Drawing.Point(10, 201);
            this.LowEQComboBox.Name = "LowEQComboBox";
            this.LowEQComboBox.Size = new System.Drawing.Size(59, 21);
            this.LowEQComboBox.TabIndex = 3;
            this.LowEQComboBox.SelectedIndexChanged += new System.EventHandler(this.LowEQComboBox_SelectedIndexChanged);
            // 
            // LowEQQNumericUpDown
            // 
            this.LowEQQNumericUpDown.DecimalPlaces = 1;
            this.LowEQQNumericUpDown.Enabled = false;
            this.LowEQQNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.LowEQQNumericUpDown.Location = new System.Drawing.Point(15, 43);
            this.LowEQQNumericUpDown.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            65536});
            this.LowEQQNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.LowEQQNumericUpDown.Name = "LowEQQNumericUpDown";
            this.LowEQQNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.LowEQQNumericUpDown.TabIndex = 0;
            this.LowEQQNumericUpDown.Value = new decimal(new int[] {
            7,
            0,
            0,
            65536});
            this.LowEQQNumericUpDown.Visible = false;
            this.LowEQQNumericUpDown.ValueChanged += new System.EventHandler(this.LowEQQNumericUpDown_ValueChanged);
            // 
            // LowEQTrackBar
            // 
            this.LowEQTrackBar.Location = new System.Drawing.Point(17, 70);
            this.LowEQTrackBar.Maximum = 48;
            this.LowEQTrackBar.Name = "LowEQTrackBar";
            this.LowEQTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.LowEQTrackBar.Size = new System.Drawing.Size(45, 104);
            this.LowEQTrackBar.TabIndex = 1;
            this.LowEQTrackBar.TickFrequency = 8;
            this.LowEQTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.LowEQTrackBar.Value = 24;
            this.LowEQTrackBar.ValueChanged += new System.EventHandler(this.LowEQTrackBar_ValueChanged);
            // 
            // LowEQLabel
            // 
            this.LowEQLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LowEQLabel.Location = new System.Drawing.Point(13, 177);
            this.LowEQLabel.Name = "LowEQLabel";
            this.LowEQLabel.Size = new System.Drawing.Size(53, 15);
            this.LowEQLabel.TabIndex = 2;
            this.LowEQLabel.Text = "0.0 dB";
            // 
            // OutputEQLabel
            // 
            this.OutputEQLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.OutputEQLabel.Location = new System.Drawing.Point(7, 16);
            this.OutputEQLabel.Name = "OutputEQLabel";
            this.OutputEQLabel.Size = new System.Drawing.Size(502, 23);
            this.OutputEQLabel.TabIndex = 0;
            this.OutputEQLabel.Text = "5-Band Output EQ";
            this.OutputEQLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PresetsSaveFileDialog
            // 
            this.PresetsSaveFileDialog.Filter = "XML files|*.xml|All files|*.*";
            this.PresetsSaveFileDialog.Title = "Save File";
            // 
            // PowerSaveGroupBox
            // 
            this.PowerSaveGroupBox.Controls.Add(this.PowerSaveOffRadioButton);
            this.PowerSaveGroupBox.Controls.Add(this.PowerSaveOnRadioButton);
            this.PowerSaveGroupBox.Controls.Add(this.PowerSaveLabel);
            this.PowerSaveGroupBox.Controls.Add(this.PowerSaveDelayLabel);
            this.PowerSaveGroupBox.Controls.Add(this.PowerSaveDelayNumericUpDown);
            this.PowerSaveGroupBox.Controls.Add(this.PowerSaveThresholdLabel);
            this.PowerSaveGroupBox.Controls.Add(this.PowerSaveThresholdNumericUpDown);
            this.PowerSaveGroupBox.Location = new System.Drawing.Point(12, 175);
            this.PowerSaveGroupBox.Name = "PowerSaveGroupBox";
            this.PowerSaveGroupBox.Size = new System.Drawing.Size(168, 168);
            this.PowerSaveGroupBox.TabIndex = 3;
            this.PowerSaveGroupBox.TabStop = false;
            // 
            // PowerSaveOffRadioButton
            // 
            this.PowerSaveOffRadioButton.AutoSize = true;
            this.PowerSaveOffRadioButton.Checked = true;
            this.PowerSaveOffRadioButton.Location = new System.Drawing.Point(92, 48);
            this.PowerSaveOffRadioButton.Name = "PowerSaveOffRadioButton";
            this.PowerSaveOffRadioButton.Size = new System.Drawing.Size(39, 17);
            this.PowerSaveOffRadioButton.TabIndex = 2;
            this.PowerSaveOffRadioButton.TabStop = true;
            this.PowerSaveOffRadioButton.Text = "Off";
            this.PowerSaveOffRadioButton.UseVisualStyleBackColor = true;
            this.PowerSaveOffRadioButton.CheckedChanged += new System.EventHandler(this.PowerSaveOffRadioButton_CheckedChanged);
            // 
            // PowerSaveOnRadioButton
            // 
            this.PowerSaveOnRadioButton.AutoSize = true;
            this.PowerSaveOnRadioButton.Location = new System.Drawing.Point(38, 48);
            this.PowerSaveOnRadioButton.Name = "PowerSaveOnRadioButton";
            this.PowerSaveOnRadioButton.Size = new System.Drawing.Size(39, 17);
            this.PowerSaveOnRadioButton.TabIndex = 1;
            this.PowerSaveOnRadioButton.Text = "On";
            this.PowerSaveOnRadioButton.UseVisualStyleBackColor = true;
            this.PowerSaveOnRadioButton.CheckedChanged += new System.EventHandler(this.PowerSaveOnRadioButton_CheckedChanged);
            // 
            // PowerSaveLabel
            // 
            this.PowerSaveLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.PowerSaveLabel.Location = new System.Drawing.Point(8, 16);
            this.PowerSaveLabel.Name = "PowerSaveLabel";
            this.PowerSaveLabel.Size = new System.Drawing.Size(152, 23);
            this.PowerSaveLabel.TabIndex = 0;
            this.PowerSaveLabel.Text = "Power Save Mode";
            this.PowerSaveLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PowerSaveDelayLabel
            // 
            this.PowerSaveDelayLabel.AutoSize = true;
            this.PowerSaveDelayLabel.Location = new System.Drawing.Point(5, 127);
            this.PowerSaveDelayLabel.Name = "PowerSaveDelayLabel";
            this.PowerSaveDelayLabel.Size = new System.Drawing.Size(60, 13);
            this.PowerSaveDelayLabel.TabIndex = 5;
            this.PowerSaveDelayLabel.Text = "Delay (Min)";
            // 
            // PowerSaveDelayNumericUpDown
            // 
            this.PowerSaveDelayNumericUpDown.Enabled = false;
            this.PowerSaveDelayNumericUpDown.Location = new System.Drawing.Point(83, 125);
            this.PowerSaveDelayNumericUpDown.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.PowerSaveDelayNumericUpDown.Name = "PowerSaveDelayNumericUpDown";
            this.PowerSaveDelayNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.PowerSaveDelayNumericUpDown.TabIndex = 6;
            this.PowerSaveDelayNumericUpDown.ValueChanged += new System.EventHandler(this.PowerSaveDelayNumericUpDown_ValueChanged);
            // 
            // PowerSaveThresholdLabel
            // 
            this.PowerSaveThresholdLabel.AutoSize = true;
            this.PowerSaveThresholdLabel.Location = new System.Drawing.Point(5, 89);
            this.PowerSaveThresholdLabel.Name = "PowerSaveThresholdLabel";
            this.PowerSaveThresholdLabel.Size = new System.Drawing.Size(76, 13);
            this.PowerSaveThresholdLabel.TabIndex = 3;
            this.PowerSaveThresholdLabel.Text = "Threshold (dB)";
            // 
            // PowerSaveThresholdNumericUpDown
            // 
            this.PowerSaveThresholdNumericUpDown.DecimalPlaces = 1;
            this.PowerSaveThresholdNumericUpDown.Enabled = false;
            this.PowerSaveThresholdNumericUpDown.Location = new System.Drawing.Point(83, 87);
            this.PowerSaveThresholdNumericUpDown.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            -2147483648});
            this.PowerSaveThresholdNumericUpDown.Minimum = new decimal(new int[] {
            80,
            0,
            0,
            -2147483648});
            this.PowerSaveThresholdNumericUpDown.Name = "PowerSaveThresholdNumericUpDown";
            this.PowerSaveThresholdNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.PowerSaveThresholdNumericUpDown.TabIndex = 4;
            this.PowerSaveThresholdNumericUpDown.Value = new decimal(new int[] {
            30,
            0,
            0,
            -2147483648});
            this.PowerSaveThresholdNumericUpDown.ValueChanged += new System.EventHandler(this.PowerSaveThresholdNumericUpDown_ValueChanged);
            // 
            // SpeakerOffsetsSubLabel
            // 
            this.SpeakerOffsetsSubLabel.AutoSize = true;
            this.SpeakerOffsetsSubLabel.Location = new System.Drawing.Point(145, 281);
            this.SpeakerOffsetsSubLabel.Name = "SpeakerOffsetsSubLabel";
            this.SpeakerOffsetsSubLabel.Size = new System.Drawing.Size(48, 13);
            this.SpeakerOffsetsSubLabel.TabIndex = 3;
            this.SpeakerOffsetsSubLabel.Text = "Sub (dB)";
            // 
            // SpeakerOffsetsSubNumericUpDown
            // 
            this.SpeakerOffsetsSubNumericUpDown.DecimalPlaces = 1;
            this.SpeakerOffsetsSubNumericUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.SpeakerOffsetsSubNumericUpDown.Location = new System.Drawing.Point(199, 279);
            this.SpeakerOffsetsSubNumericUpDown.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.SpeakerOffsetsSubNumericUpDown.Minimum = new decimal(new int[] {
            640,
            0,
            0,
            -2147418112});
            this.SpeakerOffsetsSubNumericUpDown.Name = "SpeakerOffsetsSubNumericUpDown";
            this.SpeakerOffsetsSubNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.SpeakerOffsetsSubNumericUpDown.TabIndex = 4;
            this.SpeakerOffsetsSubNumericUpDown.ValueChanged += new System.EventHandler(this.SpeakerOffsetsSubNumericUpDown_ValueChanged);
            // 
            // SpeakerOffsetsLeftRightLabel
            // 
            this.SpeakerOffsetsLeftRightLabel.AutoSize = true;
            this.SpeakerOffsetsLeftRightLabel.Location = new System.Drawing.Point(20, 281);
            this.SpeakerOffsetsLeftRightLabel.Name = "SpeakerOffsetsLeftRightLabel";
            this.SpeakerOffsetsLeftRightLabel.Size = new System.Drawing.Size(48, 13);
            this.SpeakerOffsetsLeftRightLabel.TabIndex = 1;
            this.SpeakerOffsetsLeftRightLabel.Text = "L/R (dB)";
            // 
            // SpeakerOffsetsLeftRightNumericUpDown
            // 
            this.SpeakerOffsetsLeftRightNumericUpDown.DecimalPlaces = 1;
            this.SpeakerOffsetsLeftRightNumericUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.SpeakerOffsetsLeftRightNumericUpDown.Location = new System.Drawing.Point(74, 279);
            this.SpeakerOffsetsLeftRightNumericUpDown.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.SpeakerOffsetsLeftRightNumericUpDown.Minimum = new decimal(new int[] {
            640,
            0,
            0,
            -2147418112});
            this.SpeakerOffsetsLeftRightNumericUpDown.Name = "SpeakerOffsetsLeftRightNumericUpDown";
            this.SpeakerOffsetsLeftRightNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.SpeakerOffsetsLeftRightNumericUpDown.TabIndex = 2;
            this.SpeakerOffsetsLeftRightNumericUpDown.ValueChanged += new System.EventHandler(this.SpeakerOffsetsLeftRightNumericUpDown_ValueChanged);
            // 
            // CrossoverGroupBox
            // 
            this.CrossoverGroupBox.Controls.Add(this.SpeakerOffsetsSubLabel);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverSpeakerOffsetsLabel);
            this.CrossoverGroupBox.Controls.Add(this.SpeakerOffsetsSubNumericUpDown);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverSubLowPassFilterComboBox);
            this.CrossoverGroupBox.Controls.Add(this.SpeakerOffsetsLeftRightLabel);
            this.CrossoverGroupBox.Controls.Add(this.SpeakerOffsetsLeftRightNumericUpDown);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverSubLowPassFilterLabel);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverSubLowPassFreqLabel);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverSubLowPassFreqNumericUpDown);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverLeftRightHighPassFilterComboBox);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverLeftRightHighPassFilterLabel);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverLeftRightHighPassFreqLabel);
            this.CrossoverGroupBox.Controls.Add(this.Crossover40HzHighPassLabel);
            this.CrossoverGroupBox.Controls.Add(this.Crossover40HzHighPassOffRadioButton);
            this.CrossoverGroupBox.Controls.Add(this.Crossover40HzHighPassOnRadioButton);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverLabel);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverSubLowPassLabel);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverLeftRightHighPassLabel);
            this.CrossoverGroupBox.Controls.Add(this.CrossoverLeftRightFreqNumericUpDown);
            this.CrossoverGroupBox.Location = new System.Drawing.Point(10, 343);
            this.CrossoverGroupBox.Name = "CrossoverGroupBox";
            this.CrossoverGroupBox.Size = new System.Drawing.Size(268, 320);
            this.CrossoverGroupBox.TabIndex = 6;
            this.CrossoverGroupBox.TabStop = false;
            // 
            // CrossoverSpeakerOffsetsLabel
            // 
            this.CrossoverSpeakerOffsetsLabel.AutoSize = true;
            this.CrossoverSpeakerOffsetsLabel.Location = new System.Drawing.Point(93, 254);
            this.CrossoverSpeakerOffsetsLabel.Name = "CrossoverSpeakerOffsetsLabel";
            this.CrossoverSpeakerOffsetsLabel.Size = new System.Drawing.Size(83, 13);
            this.CrossoverSpeakerOffsetsLabel.TabIndex = 14;
            this.CrossoverSpeakerOffsetsLabel.Text = "Speaker Offsets";
            // 
            // CrossoverSubLowPassFilterComboBox
            // 
            this.CrossoverSubLowPassFilterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CrossoverSubLowPassFilterComboBox.FormattingEnabled = true;
            this.CrossoverSubLowPassFilterComboBox.Items.AddRange(new object[] {
            "No",
            "Butterworth",
            "Linkwitz-Riley",
            "Bessel"});
            this.CrossoverSubLowPassFilterComboBox.Location = new System.Drawing.Point(168, 144);
            this.CrossoverSubLowPassFilterComboBox.Name = "CrossoverSubLowPassFilterComboBox";
            this.CrossoverSubLowPassFilterComboBox.Size = new System.Drawing.Size(90, 21);
            this.CrossoverSubLowPassFilterComboBox.TabIndex = 10;
            this.CrossoverSubLowPassFilterComboBox.SelectedIndexChanged += new System.EventHandler(this.CrossoverSubLowPassFilterComboBox_SelectedIndexChanged);
            // 
            // CrossoverSubLowPassFilterLabel
            // 
            this.CrossoverSubLowPassFilterLabel.AutoSize = true;
            this.CrossoverSubLowPassFilterLabel.BackColor = System.Drawing.SystemColors.Control;
            this.CrossoverSubLowPassFilterLabel.Location = new System.Drawing.Point(133, 147);
            this.CrossoverSubLowPassFilterLabel.Name = "CrossoverSubLowPassFilterLabel";
            this.CrossoverSubLowPassFilterLabel.Size = new System.Drawing.Size(29, 13);
            this.CrossoverSubLowPassFilterLabel.TabIndex = 9;
            this.CrossoverSubLowPassFilterLabel.Text = "Filter";
            // 
            // CrossoverSubLowPassFreqLabel
            // 
            this.CrossoverSubLowPassFreqLabel.AutoSize = true;
            this.CrossoverSubLowPassFreqLabel.BackColor = System.Drawing.SystemColors.Control;
            this.CrossoverSubLowPassFreqLabel.Location = new System.Drawing.Point(8, 147);
            this.CrossoverSubLowPassFreqLabel.Name = "CrossoverSubLowPassFreqLabel";
            this.CrossoverSubLowPassFreqLabel.Size = new System.Drawing.Size(50, 13);
            this.CrossoverSubLowPassFreqLabel.TabIndex = 7;
            this.CrossoverSubLowPassFreqLabel.Text = "Freq (Hz)";
            // 
            // CrossoverSubLowPassFreqNumericUpDown
            // 
            this.CrossoverSubLowPassFreqNumericUpDown.Location = new System.Drawing.Point(62, 145);
            this.CrossoverSubLowPassFreqNumericUpDown.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.CrossoverSubLowPassFreqNumericUpDown.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.CrossoverSubLowPassFreqNumericUpDown.Name = "CrossoverSubLowPassFreqNumericUpDown";
            this.CrossoverSubLowPassFreqNumericUpDown.Size = new System.Drawing.Size(56, 20);
            this.CrossoverSubLowPassFreqNumericUpDown.TabIndex = 8;
            this.CrossoverSubLowPassFreqNumericUpDown.Value = new decimal(new int[] {
            125,
            0,
            0,
            0});
            this.CrossoverSubLowPassFreqNumericUpDown.ValueChanged += new System.EventHandler(this.CrossoverSubLowPassFreqNumericUpDown_ValueChanged);
            // 
            // CrossoverLeftRightHighPassFilterComboBox
            // 
            this.CrossoverLeftRightHighPassFilterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CrossoverLeftRightHighPassFilterComboBox.FormattingEnabled = true;
            this.CrossoverLeftRightHighPassFilterComboBox.Items.AddRange(new object[] {
            "No",
            "Butterworth",
            "Linkwitz-Riley",
            "Bessel"});
            this.CrossoverLeftRightHighPassFilterComboBox.Location = new System.Drawing.Point(168, 76);
            this.CrossoverLeftRightHighPassFilterComboBox.Name = "CrossoverLeftRightHighPassFilterComboBox";
            this.CrossoverLeftRightHighPassFilterComboBox.Size = new System.Drawing.Size(90, 21);
            this.CrossoverLeftRightHighPassFilterComboBox.TabIndex = 5;
            this.CrossoverLeftRightHighPassFilterComboBox.SelectedIndexChanged += new System.EventHandler(this.CrossoverLeftRightHighPassFilterComboBox_SelectedIndexChanged);
            // 
            // CrossoverLeftRightHighPassFilterLabel
            // 
            this.CrossoverLeftRightHighPassFilterLabel.AutoSize = true;
            this.CrossoverLeftRightHighPassFilterLabel.BackColor = System.Drawing.SystemColors.Control;
            this.CrossoverLeftRightHighPassFilterLabel.Location = new System.Drawing.Point(133, 79);
            this.CrossoverLeftRightHighPassFilterLabel.Name = "CrossoverLeftRightHighPassFilterLabel";
            this.CrossoverLeftRightHighPassFilterLabel.Size = new System.Drawing.Size(29, 13);
            this.CrossoverLeftRightHighPassFilterLabel.TabIndex = 4;
            this.CrossoverLeftRightHighPassFilterLabel.Text = "Filter";
            // 
            // CrossoverLeftRightHighPassFreqLabel
            // 
            this.CrossoverLeftRightHighPassFreqLabel.AutoSize = true;
            this.CrossoverLeftRightHighPassFreqLabel.BackColor = System.Drawing.SystemColors.Control;
            this.CrossoverLeftRightHighPassFreqLabel.Location = new System.Drawing.Point(8, 79);
            this.CrossoverLeftRightHighPassFreqLabel.Name = "CrossoverLeftRightHighPassFreqLabel";
            this.CrossoverLeftRightHighPassFreqLabel.Size = new System.Drawing.Size(50, 13);
            this.CrossoverLeftRightHighPassFreqLabel.TabIndex = 2;
            this.CrossoverLeftRightHighPassFreqLabel.Text = "Freq (Hz)";
            // 
            // Crossover40HzHighPassLabel
            // 
            this.Crossover40HzHighPassLabel.AutoSize = true;
            this.Crossover40HzHighPassLabel.Location = new System.Drawing.Point(92, 193);
            this.Crossover40HzHighPassLabel.Name = "Crossover40HzHighPassLabel";
            this.Crossover40HzHighPassLabel.Size = new System.Drawing.Size(86, 13);
            this.Crossover40HzHighPassLabel.TabIndex = 11;
            this.Crossover40HzHighPassLabel.Text = "40 Hz High Pass";
            // 
            // Crossover40HzHighPassOffRadioButton
            // 
            this.Crossover40HzHighPassOffRadioButton.AutoSize = true;
            this.Crossover40HzHighPassOffRadioButton.Checked = true;
            this.Crossover40HzHighPassOffRadioButton.Location = new System.Drawing.Point(142, 214);
            this.Crossover40HzHighPassOffRadioButton.Name = "Crossover40HzHighPassOffRadioButton";
            this.Crossover40HzHighPassOffRadioButton.Size = new System.Drawing.Size(39, 17);
            this.Crossover40HzHighPassOffRadioButton.TabIndex = 13;
            this.Crossover40HzHighPassOffRadioButton.TabStop = true;
            this.Crossover40HzHighPassOffRadioButton.Text = "Off";
            this.Crossover40HzHighPassOffRadioButton.UseVisualStyleBackColor = true;
            this.Crossover40HzHighPassOffRadioButton.CheckedChanged += new System.EventHandler(this.Crossover40HzHighPassOffRadioButton_CheckedChanged);
            // 
            // Crossover40HzHighPassOnRadioButton
            // 
            this.Crossover40HzHighPassOnRadioButton.AutoSize = true;
            this.Crossover40HzHighPassOnRadioButton.Location = new System.Drawing.Point(88, 214);
            this.Crossover40HzHighPassOnRadioButton.Name = "Crossover40HzHighPassOnRadioButton";
            this.Crossover40HzHighPassOnRadioButton.Size = new System.Drawing.Size(39, 17);
            this.Crossover40HzHighPassOnRadioButton.TabIndex = 12;
            this.Crossover40HzHighPassOnRadioButton.Text = "On";
            this.Crossover40HzHighPassOnRadioButton.UseVisualStyleBackColor = true;
            this.Crossover40HzHighPassOnRadioButton.CheckedChanged += new System.EventHandler(this.Crossover40HzHighPassOnRadioButton_CheckedChanged);
            // 
            // CrossoverLabel
            // 
            this.CrossoverLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.CrossoverLabel.Location = new System.Drawing.Point(8, 16);
            this.CrossoverLabel.Name = "CrossoverLabel";
            this.CrossoverLabel.Size = new System.Drawing.Size(254, 23);
            this.CrossoverLabel.TabIndex = 0;
            this.CrossoverLabel.Text = "Crossover";
            this.CrossoverLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CrossoverSubLowPassLabel
            // 
            this.CrossoverSubLowPassLabel.AutoSize = true;
            this.CrossoverSubLowPassLabel.Location = new System.Drawing.Point(81, 122);
            this.CrossoverSubLowPassLabel.Name = "CrossoverSubLowPassLabel";
            this.CrossoverSubLowPassLabel.Size = new System.Drawing.Size(107, 13);
            this.CrossoverSubLowPassLabel.TabIndex = 6;
            this.CrossoverSubLowPassLabel.Text = "Subwoofer Low Pass";
            // 
            // CrossoverLeftRightHighPassLabel
            // 
            this.CrossoverLeftRightHighPassLabel.AutoSize = true;
            this.CrossoverLeftRightHighPassLabel.Location = new System.Drawing.Point(81, 51);
            this.CrossoverLeftRightHighPassLabel.Name = "CrossoverLeftRightHighPassLabel";
            this.CrossoverLeftRightHighPassLabel.Size = new System.Drawing.Size(106, 13);
            this.CrossoverLeftRightHighPassLabel.TabIndex = 1;
            this.CrossoverLeftRightHighPassLabel.Text = "Left/Right High Pass";
            // 
            // CrossoverLeftRightFreqNumericUpDown
            // 
            this.CrossoverLeftRightFreqNumericUpDown.Location = new System.Drawing.Point(62, 77);
            this.CrossoverLeftRightFreqNumericUpDown.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.CrossoverLeftRightFreqNumericUpDown.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.CrossoverLeftRightFreqNumericUpDown.Name = "CrossoverLeftRightFreqNumericUpDown";
            this.CrossoverLeftRightFreqNumericUpDown.Size = new System.Drawing.Size(56, 20);
            this.CrossoverLeftRightFreqNumericUpDown.TabIndex = 3;
            this.CrossoverLeftRightFreqNumericUpDown.Value = new decimal(new int[] {
            125,
            0,
            0,
            0});
            this.CrossoverLeftRightFreqNumericUpDown.ValueChanged += new System.EventHandler(this.CrossoverLeftRightFreqNumericUpDown_ValueChanged);
            // 
            // CompressorGroupBox
            // 
            this.CompressorGroupBox.Controls.Add(this.CompressorGainReductionLevelBar);
            this.CompressorGroupBox.Controls.Add(this.label4);
            this.CompressorGroupBox.Controls.Add(this.label3);
            this.CompressorGroupBox.Controls.Add(this.CompressorMakeupGainLabel);
            this.CompressorGroupBox.Controls.Add(this.CompressorGainTrackBar);
            this.CompressorGroupBox.Controls.Add(this.CompressorGainLabel);
            this.CompressorGroupBox.Controls.Add(this.CompressorReleaseLabel);
            this.CompressorGroupBox.Controls.Add(this.OutputCompressorLabel2);
            this.CompressorGroupBox.Controls.Add(this.CompressorReleaseNumericUpDown);
            this.CompressorGroupBox.Controls.Add(this.OutputCompressorLabel0);
            this.CompressorGroupBox.Controls.Add(this.CompressorAttackLabel);
            this.CompressorGroupBox.Controls.Add(this.CompressorAttackNumericUpDown);
            this.CompressorGroupBox.Controls.Add(this.CompressorRatioNumericUpDown);
            this.CompressorGroupBox.Controls.Add(this.OutputCompressorLabel5);
            this.CompressorGroupBox.Controls.Add(this.CompressorRatioLabel);
            this.CompressorGroupBox.Controls.Add(this.OutputCompressorLabel7);
            this.CompressorGroupBox.Controls.Add(this.CompressorFullResetButton);
            this.CompressorGroupBox.Controls.Add(this.OutputCompressorLabel9);
            this.CompressorGroupBox.Controls.Add(this.CompressorThresholdNumericUpDown);
            this.CompressorGroupBox.Controls.Add(this.CompressorThresholdLabel);
            this.CompressorGroupBox.Controls.Add(this.CompressorLabel);
            this.CompressorGroupBox.Location = new System.Drawing.Point(409, 343);
            this.CompressorGroupBox.Name = "CompressorGroupBox";
            this.CompressorGroupBox.Size = new System.Drawing.Size(191, 320);
            this.CompressorGroupBox.TabIndex = 8;
            this.CompressorGroupBox.TabStop = false;
            // 
            // CompressorGainReductionLevelBar
            // 
            this.CompressorGainReductionLevelBar.Bevel.Style = NineRays.Win.Widgets.BevelStyle.Flat;
            this.CompressorGainReductionLevelBar.EndColor = System.Drawing.Color.Lime;
            this.CompressorGainReductionLevelBar.Location = new System.Drawing.Point(15, 66);
            this.CompressorGainReductionLevelBar.MiddleColor = System.Drawing.Color.Lime;
            this.CompressorGainReductionLevelBar.Name = "CompressorGainReductionLevelBar";
            this.CompressorGainReductionLevelBar.Orientation = NineRays.Win.Widgets.Orientation.Right;
            this.CompressorGainReductionLevelBar.Size = new System.Drawing.Size(114, 20);
            this.CompressorGainReductionLevelBar.TabIndex = 13;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(135, 70);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(22, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "VU";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(39, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(81, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Gain Reduction";
            // 
            // CompressorMakeupGainLabel
            // 
            this.CompressorMakeupGainLabel.AutoSize = true;
            this.CompressorMakeupGainLabel.Location = new System.Drawing.Point(39, 114);
            this.CompressorMakeupGainLabel.Name = "CompressorMakeupGainLabel";
            this.CompressorMakeupGainLabel.Size = new System.Drawing.Size(71, 13);
            this.CompressorMakeupGainLabel.TabIndex = 23;
            this.CompressorMakeupGainLabel.Text = "Makeup Gain";
            // 
            // CompressorGainTrackBar
            // 
            this.CompressorGainTrackBar.Location = new System.Drawing.Point(15, 127);
            this.CompressorGainTrackBar.Maximum = 48;
            this.CompressorGainTrackBar.Name = "CompressorGainTrackBar";
            this.CompressorGainTrackBar.Size = new System.Drawing.Size(114, 45);
            this.CompressorGainTrackBar.TabIndex = 24;
            this.CompressorGainTrackBar.TickFrequency = 20;
            this.CompressorGainTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.CompressorGainTrackBar.ValueChanged += new System.EventHandler(this.CompressorGainTrackBar_ValueChanged);
            // 
            // CompressorGainLabel
            // 
            this.CompressorGainLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CompressorGainLabel.Location = new System.Drawing.Point(131, 141);
            this.CompressorGainLabel.Name = "CompressorGainLabel";
            this.CompressorGainLabel.Size = new System.Drawing.Size(52, 19);
            this.CompressorGainLabel.TabIndex = 25;
            this.CompressorGainLabel.Text = "0.0 dB";
            // 
            // CompressorReleaseLabel
            // 
            this.CompressorReleaseLabel.AutoSize = true;
            this.CompressorReleaseLabel.Location = new System.Drawing.Point(12, 265);
            this.CompressorReleaseLabel.Name = "CompressorReleaseLabel";
            this.CompressorReleaseLabel.Size = new System.Drawing.Size(68, 13);
            this.CompressorReleaseLabel.TabIndex = 7;
            this.CompressorReleaseLabel.Text = "Release (ms)";
            // 
            // OutputCompressorLabel2
            // 
            this.OutputCompressorLabel2.AutoSize = true;
            this.OutputCompressorLabel2.Location = new System.Drawing.Point(28, 89);
            this.OutputCompressorLabel2.Name = "OutputCompressorLabel2";
            this.OutputCompressorLabel2.Size = new System.Drawing.Size(16, 13);
            this.OutputCompressorLabel2.TabIndex = 13;
            this.OutputCompressorLabel2.Text = "-6";
            // 
            // CompressorReleaseNumericUpDown
            // 
            this.CompressorReleaseNumericUpDown.Location = new System.Drawing.Point(131, 263);
            this.CompressorReleaseNumericUpDown.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.CompressorReleaseNumericUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.CompressorReleaseNumericUpDown.Name = "CompressorReleaseNumericUpDown";
            this.CompressorReleaseNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.CompressorReleaseNumericUpDown.TabIndex = 8;
            this.CompressorReleaseNumericUpDown.Value = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.CompressorReleaseNumericUpDown.ValueChanged += new System.EventHandler(this.CompressorReleaseNumericUpDown_ValueChanged);
            // 
            // OutputCompressorLabel0
            // 
            this.OutputCompressorLabel0.AutoSize = true;
            this.OutputCompressorLabel0.Location = new System.Drawing.Point(11, 89);
            this.OutputCompressorLabel0.Name = "OutputCompressorLabel0";
            this.OutputCompressorLabel0.Size = new System.Drawing.Size(13, 13);
            this.OutputCompressorLabel0.TabIndex = 11;
            this.OutputCompressorLabel0.Text = "0";
            // 
            // CompressorAttackLabel
            // 
            this.CompressorAttackLabel.AutoSize = true;
            this.CompressorAttackLabel.Location = new System.Drawing.Point(12, 240);
            this.CompressorAttackLabel.Name = "CompressorAttackLabel";
            this.CompressorAttackLabel.Size = new System.Drawing.Size(60, 13);
            this.CompressorAttackLabel.TabIndex = 5;
            this.CompressorAttackLabel.Text = "Attack (ms)";
            // 
            // CompressorAttackNumericUpDown
            // 
            this.CompressorAttackNumericUpDown.Location = new System.Drawing.Point(131, 238);
            this.CompressorAttackNumericUpDown.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.CompressorAttackNumericUpDown.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.CompressorAttackNumericUpDown.Name = "CompressorAttackNumericUpDown";
            this.CompressorAttackNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.CompressorAttackNumericUpDown.TabIndex = 6;
            this.CompressorAttackNumericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.CompressorAttackNumericUpDown.ValueChanged += new System.EventHandler(this.CompressorAttackNumericUpDown_ValueChanged);
            // 
            // CompressorRatioNumericUpDown
            // 
            this.CompressorRatioNumericUpDown.DecimalPlaces = 1;
            this.CompressorRatioNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.CompressorRatioNumericUpDown.Location = new System.Drawing.Point(131, 213);
            this.CompressorRatioNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.CompressorRatioNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CompressorRatioNumericUpDown.Name = "CompressorRatioNumericUpDown";
            this.CompressorRatioNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.CompressorRatioNumericUpDown.TabIndex = 4;
            this.CompressorRatioNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CompressorRatioNumericUpDown.ValueChanged += new System.EventHandler(this.CompressorRatioNumericUpDown_ValueChanged);
            // 
            // OutputCompressorLabel5
            // 
            this.OutputCompressorLabel5.AutoSize = true;
            this.OutputCompressorLabel5.Location = new System.Drawing.Point(52, 89);
            this.OutputCompressorLabel5.Name = "OutputCompressorLabel5";
            this.OutputCompressorLabel5.Size = new System.Drawing.Size(22, 13);
            this.OutputCompressorLabel5.TabIndex = 16;
            this.OutputCompressorLabel5.Text = "-24";
            // 
            // CompressorRatioLabel
            // 
            this.CompressorRatioLabel.AutoSize = true;
            this.CompressorRatioLabel.Location = new System.Drawing.Point(12, 215);
            this.CompressorRatioLabel.Name = "CompressorRatioLabel";
            this.CompressorRatioLabel.Size = new System.Drawing.Size(32, 13);
            this.CompressorRatioLabel.TabIndex = 3;
            this.CompressorRatioLabel.Text = "Ratio";
            // 
            // OutputCompressorLabel7
            // 
            this.OutputCompressorLabel7.AutoSize = true;
            this.OutputCompressorLabel7.Location = new System.Drawing.Point(82, 89);
            this.OutputCompressorLabel7.Name = "OutputCompressorLabel7";
            this.OutputCompressorLabel7.Size = new System.Drawing.Size(22, 13);
            this.OutputCompressorLabel7.TabIndex = 18;
            this.OutputCompressorLabel7.Text = "-40";
            // 
            // CompressorFullResetButton
            // 
            this.CompressorFullResetButton.Location = new System.Drawing.Point(56, 293);
            this.CompressorFullResetButton.Name = "CompressorFullResetButton";
            this.CompressorFullResetButton.Size = new System.Drawing.Size(75, 23);
            this.CompressorFullResetButton.TabIndex = 9;
            this.CompressorFullResetButton.Text = "Full Reset";
            this.CompressorFullResetButton.UseVisualStyleBackColor = true;
            this.CompressorFullResetButton.Click += new System.EventHandler(this.CompressorFullResetButton_Click);
            // 
            // OutputCompressorLabel9
            // 
            this.OutputCompressorLabel9.AutoSize = true;
            this.OutputCompressorLabel9.Location = new System.Drawing.Point(111, 89);
            this.OutputCompressorLabel9.Name = "OutputCompressorLabel9";
            this.OutputCompressorLabel9.Size = new System.Drawing.Size(38, 13);
            this.OutputCompressorLabel9.TabIndex = 20;
            this.OutputCompressorLabel9.Text = "-60 dB";
            // 
            // CompressorThresholdNumericUpDown
            // 
            this.CompressorThresholdNumericUpDown.DecimalPlaces = 1;
            this.CompressorThresholdNumericUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.CompressorThresholdNumericUpDown.Location = new System.Drawing.Point(131, 188);
            this.CompressorThresholdNumericUpDown.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.CompressorThresholdNumericUpDown.Minimum = new decimal(new int[] {
            64,
            0,
            0,
            -2147483648});
            this.CompressorThresholdNumericUpDown.Name = "CompressorThresholdNumericUpDown";
            this.CompressorThresholdNumericUpDown.Size = new System.Drawing.Size(49, 20);
            this.CompressorThresholdNumericUpDown.TabIndex = 2;
            this.CompressorThresholdNumericUpDown.ValueChanged += new System.EventHandler(this.CompressorThresholdNumericUpDown_ValueChanged);
            // 
            // CompressorThresholdLabel
            // 
            this.CompressorThresholdLabel.AutoSize = true;
            this.CompressorThresholdLabel.Location = new System.Drawing.Point(12, 190);
            this.CompressorThresholdLabel.Name = "CompressorThresholdLabel";
            this.CompressorThresholdLabel.Size = new System.Drawing.Size(76, 13);
            this.CompressorThresholdLabel.TabIndex = 1;
            this.CompressorThresholdLabel.Text = "Threshold (dB)";
            // 
            // CompressorLabel
            // 
            this.CompressorLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.CompressorLabel.Location = new System.Drawing.Point(6, 16);
            this.CompressorLabel.Name = "CompressorLabel";
            this.CompressorLabel.Size = new System.Drawing.Size(179, 23);
            this.CompressorLabel.TabIndex = 0;
            this.CompressorLabel.Text = "Output Compressor";
            this.CompressorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PostEQOutputGroupBox
            // 
            this.PostEQOutputGroupBox.Controls.Add(this.PostEqVULabel);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEqOutputLabel8);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEqOutputLabel6);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEqOutputLabel4);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEqOutputLabel2);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEqOutputLabel0);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEqOutputLabel1);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEqOutputLabel3);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEqOutputLabel5);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEqOutputLabel7);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEqOutputLabel9);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEQLevelBar);
            this.PostEQOutputGroupBox.Controls.Add(this.PostEQOutputLabel);
            this.PostEQOutputGroupBox.Location = new System.Drawing.Point(286, 343);
            this.PostEQOutputGroupBox.Name = "PostEQOutputGroupBox";
            this.PostEQOutputGroupBox.Size = new System.Drawing.Size(115, 320);
            this.PostEQOutputGroupBox.TabIndex = 7;
            this.PostEQOutputGroupBox.TabStop = false;
            // 
            // PostEqVULabel
            // 
            this.PostEqVULabel.AutoSize = true;
            this.PostEqVULabel.Location = new System.Drawing.Point(64, 297);
            this.PostEqVULabel.Name = "PostEqVULabel";
            this.PostEqVULabel.Size = new System.Drawing.Size(22, 13);
            this.PostEqVULabel.TabIndex = 12;
            this.PostEqVULabel.Text = "VU";
            // 
            // PostEqOutputLabel8
            // 
            this.PostEqOutputLabel8.AutoSize = true;
            this.PostEqOutputLabel8.Location = new System.Drawing.Point(7, 254);
            this.PostEqOutputLabel8.Name = "PostEqOutputLabel8";
            this.PostEqOutputLabel8.Size = new System.Drawing.Size(38, 13);
            this.PostEqOutputLabel8.TabIndex = 9;
            this.PostEqOutputLabel8.Text = "-50 dB";
            // 
            // PostEqOutputLabel6
            // 
            this.PostEqOutputLabel6.AutoSize = true;
            this.PostEqOutputLabel6.Location = new System.Drawing.Point(7, 206);
            this.PostEqOutputLabel6.Name = "PostEqOutputLabel6";
            this.PostEqOutputLabel6.Size = new System.Drawing.Size(38, 13);
            this.PostEqOutputLabel6.TabIndex = 7;
            this.PostEqOutputLabel6.Text = "-30 dB";
            // 
            // PostEqOutputLabel4
            // 
            this.PostEqOutputLabel4.AutoSize = true;
            this.PostEqOutputLabel4.Location = new System.Drawing.Point(7, 159);
            this.PostEqOutputLabel4.Name = "PostEqOutputLabel4";
            this.PostEqOutputLabel4.Size = new System.Drawing.Size(38, 13);
            this.PostEqOutputLabel4.TabIndex = 5;
            this.PostEqOutputLabel4.Text = "-18 dB";
            // 
            // PostEqOutputLabel2
            // 
            this.PostEqOutputLabel2.AutoSize = true;
            this.PostEqOutputLabel2.Location = new System.Drawing.Point(13, 113);
            this.PostEqOutputLabel2.Name = "PostEqOutputLabel2";
            this.PostEqOutputLabel2.Size = new System.Drawing.Size(32, 13);
            this.PostEqOutputLabel2.TabIndex = 3;
            this.PostEqOutputLabel2.Text = "-6 dB";
            // 
            // PostEqOutputLabel0
            // 
            this.PostEqOutputLabel0.AutoSize = true;
            this.PostEqOutputLabel0.Location = new System.Drawing.Point(16, 67);
            this.PostEqOutputLabel0.Name = "PostEqOutputLabel0";
            this.PostEqOutputLabel0.Size = new System.Drawing.Size(29, 13);
            this.PostEqOutputLabel0.TabIndex = 1;
            this.PostEqOutputLabel0.Text = "0 dB";
            // 
            // PostEqOutputLabel1
            // 
            this.PostEqOutputLabel1.AutoSize = true;
            this.PostEqOutputLabel1.Location = new System.Drawing.Point(13, 90);
            this.PostEqOutputLabel1.Name = "PostEqOutputLabel1";
            this.PostEqOutputLabel1.Size = new System.Drawing.Size(32, 13);
            this.PostEqOutputLabel1.TabIndex = 2;
            this.PostEqOutputLabel1.Text = "-3 dB";
            // 
            // PostEqOutputLabel3
            // 
            this.PostEqOutputLabel3.AutoSize = true;
            this.PostEqOutputLabel3.Location = new System.Drawing.Point(7, 136);
            this.PostEqOutputLabel3.Name = "PostEqOutputLabel3";
            this.PostEqOutputLabel3.Size = new System.Drawing.Size(38, 13);
            this.PostEqOutputLabel3.TabIndex = 4;
            this.PostEqOutputLabel3.Text = "-12 dB";
            // 
            // PostEqOutputLabel5
            // 
            this.PostEqOutputLabel5.AutoSize = true;
            this.PostEqOutputLabel5.Location = new System.Drawing.Point(7, 182);
            this.PostEqOutputLabel5.Name = "PostEqOutputLabel5";
            this.PostEqOutputLabel5.Size = new System.Drawing.Size(38, 13);
            this.PostEqOutputLabel5.TabIndex = 6;
            this.PostEqOutputLabel5.Text = "-24 dB";
            // 
            // PostEqOutputLabel7
            // 
            this.PostEqOutputLabel7.AutoSize = true;
            this.PostEqOutputLabel7.Location = new System.Drawing.Point(7, 230);
            this.PostEqOutputLabel7.Name = "PostEqOutputLabel7";
            this.PostEqOutputLabel7.Size = new System.Drawing.Size(38, 13);
            this.PostEqOutputLabel7.TabIndex = 8;
            this.PostEqOutputLabel7.Text = "-40 dB";
            // 
            // PostEqOutputLabel9
            // 
            this.PostEqOutputLabel9.AutoSize = true;
            this.PostEqOutputLabel9.Location = new System.Drawing.Point(7, 277);
            this.PostEqOutputLabel9.Name = "PostEqOutputLabel9";
            this.PostEqOutputLabel9.Size = new System.Drawing.Size(38, 13);
            this.PostEqOutputLabel9.TabIndex = 10;
            this.PostEqOutputLabel9.Text = "-60 dB";
            // 
            // PostEQLevelBar
            // 
            this.PostEQLevelBar.Bevel.Style = NineRays.Win.Widgets.BevelStyle.Flat;
            this.PostEQLevelBar.Location = new System.Drawing.Point(61, 74);
            this.PostEQLevelBar.MiddleColor = System.Drawing.Color.Lime;
            this.PostEQLevelBar.Name = "PostEQLevelBar";
            this.PostEQLevelBar.Size = new System.Drawing.Size(24, 212);
            this.PostEQLevelBar.TabIndex = 11;
            // 
            // PostEQOutputLabel
            // 
            this.PostEQOutputLabel.AutoSize = true;
            this.PostEQOutputLabel.Location = new System.Drawing.Point(17, 21);
            this.PostEQOutputLabel.Name = "PostEQOutputLabel";
            this.PostEQOutputLabel.Size = new System.Drawing.Size(81, 13);
            this.PostEQOutputLabel.TabIndex = 0;
            this.PostEQOutputLabel.Text = "Post EQ Output";
            // 
            // OutputGroupBox
            // 
            this.OutputGroupBox.Controls.Add(this.OutputMuteButton);
            this.OutputGroupBox.Controls.Add(this.StereoEffectMonoButton);
            this.OutputGroupBox.Controls.Add(this.PostProcessingOutputLabel);
            this.OutputGroupBox.Controls.Add(this.StereoEffectNormalButton);
            this.OutputGroupBox.Controls.Add(this.PostProcessingRightLevelBar);
            this.OutputGroupBox.Controls.Add(this.StereoEffectWideButton);
            this.OutputGroupBox.Controls.Add(this.OutputVolumeNegInfLabel);
            this.OutputGroupBox.Controls.Add(this.PostProcessingLabel8);
            this.OutputGroupBox.Controls.Add(this.OutputVolume0Label);
            this.OutputGroupBox.Controls.Add(this.PostProcessingLabel6);
            this.OutputGroupBox.Controls.Add(this.OutputVolume24Label);
            this.OutputGroupBox.Controls.Add(this.PostProcessingLabel4);
            this.OutputGroupBox.Controls.Add(this.PostProcessingLabel2);
            this.OutputGroupBox.Controls.Add(this.PostProcessingLabel0);
            this.OutputGroupBox.Controls.Add(this.PostProcessingLabel1);
            this.OutputGroupBox.Controls.Add(this.PostProcessingLabel3);
            this.OutputGroupBox.Controls.Add(this.label1);
            this.OutputGroupBox.Controls.Add(this.PostProcessingLabel5);
            this.OutputGroupBox.Controls.Add(this.StereoWideningLabel);
            this.OutputGroupBox.Controls.Add(this.PostProcessingLabel7);
            this.OutputGroupBox.Controls.Add(this.StereoEffectTrackBar);
            this.OutputGroupBox.Controls.Add(this.PostProcessingLabel9);
            this.OutputGroupBox.Controls.Add(this.MasterOutputGainLabel);
            this.OutputGroupBox.Controls.Add(this.PostProcessingLeftLevelBar);
            this.OutputGroupBox.Controls.Add(this.OutputVolumeTrackBar);
            this.OutputGroupBox.Controls.Add(this.OutputVolumeLabel);
            this.OutputGroupBox.Location = new System.Drawing.Point(607, 343);
            this.OutputGroupBox.Name = "OutputGroupBox";
            this.OutputGroupBox.Size = new System.Drawing.Size(301, 320);
            this.OutputGroupBox.TabIndex = 9;
            this.OutputGroupBox.TabStop = false;
            // 
            // OutputMuteButton
            // 
            this.OutputMuteButton.Location = new System.Drawing.Point(217, 293);
            this.OutputMuteButton.Name = "OutputMuteButton";
            this.OutputMuteButton.Size = new System.Drawing.Size(40, 22);
            this.OutputMuteButton.TabIndex = 27;
            this.OutputMuteButton.Text = "Mute";
            this.OutputMuteButton.UseVisualStyleBackColor = true;
            this.OutputMuteButton.BackColorChanged += new System.EventHandler(this.OutputMuteButton_BackColorChanged);
            this.OutputMuteButton.Click += new System.EventHandler(this.OutputMuteButton_Click);
            // 
            // StereoEffectMonoButton
            // 
            this.StereoEffectMonoButton.Location = new System.Drawing.Point(4, 235);
            this.StereoEffectMonoButton.Name = "StereoEffectMonoButton";
            this.StereoEffectMonoButton.Size = new System.Drawing.Size(48, 22);
            this.StereoEffectMonoButton.TabIndex = 13;
            this.StereoEffectMonoButton.Text = "Mono";
            this.StereoEffectMonoButton.UseVisualStyleBackColor = true;
            this.StereoEffectMonoButton.Click += new System.EventHandler(this.StereoEffectMonoButton_Click);
            // 
            // PostProcessingOutputLabel
            // 
            this.PostProcessingOutputLabel.AutoSize = true;
            this.PostProcessingOutputLabel.Location = new System.Drawing.Point(156, 297);
            this.PostProcessingOutputLabel.Name = "PostProcessingOutputLabel";
            this.PostProcessingOutputLabel.Size = new System.Drawing.Size(22, 13);
            this.PostProcessingOutputLabel.TabIndex = 18;
            this.PostProcessingOutputLabel.Text = "VU";
            // 
            // StereoEffectNormalButton
            // 
            this.StereoEffectNormalButton.Location = new System.Drawing.Point(4, 152);
            this.StereoEffectNormalButton.Name = "StereoEffectNormalButton";
            this.StereoEffectNormalButton.Size = new System.Drawing.Size(48, 22);
            this.StereoEffectNormalButton.TabIndex = 12;
            this.StereoEffectNormalButton.Text = "Normal";
            this.StereoEffectNormalButton.UseVisualStyleBackColor = true;
            this.StereoEffectNormalButton.Click += new System.EventHandler(this.StereoEffectNormalButton_Click);
            // 
            // PostProcessingRightLevelBar
            // 
            this.PostProcessingRightLevelBar.Bevel.Style = NineRays.Win.Widgets.BevelStyle.Flat;
            this.PostProcessingRightLevelBar.Location = new System.Drawing.Point(172, 74);
            this.PostProcessingRightLevelBar.MiddleColor = System.Drawing.Color.Lime;
            this.PostProcessingRightLevelBar.Name = "PostProcessingRightLevelBar";
            this.PostProcessingRightLevelBar.Size = new System.Drawing.Size(24, 212);
            this.PostProcessingRightLevelBar.TabIndex = 17;
            // 
            // StereoEffectWideButton
            // 
            this.StereoEffectWideButton.Location = new System.Drawing.Point(4, 70);
            this.StereoEffectWideButton.Name = "StereoEffectWideButton";
            this.StereoEffectWideButton.Size = new System.Drawing.Size(48, 22);
            this.StereoEffectWideButton.TabIndex = 11;
            this.StereoEffectWideButton.Text = "Wide";
            this.StereoEffectWideButton.UseVisualStyleBackColor = true;
            this.StereoEffectWideButton.Click += new System.EventHandler(this.StereoEffectWideButton_Click);
            // 
            // OutputVolumeNegInfLabel
            // 
            this.OutputVolumeNegInfLabel.AutoSize = true;
            this.OutputVolumeNegInfLabel.Location = new System.Drawing.Point(261, 243);
            this.OutputVolumeNegInfLabel.Name = "OutputVolumeNegInfLabel";
            this.OutputVolumeNegInfLabel.Size = new System.Drawing.Size(22, 13);
            this.OutputVolumeNegInfLabel.TabIndex = 24;
            this.OutputVolumeNegInfLabel.Text = "-Inf";
            // 
            // PostProcessingLabel8
            // 
            this.PostProcessingLabel8.AutoSize = true;
            this.PostProcessingLabel8.Location = new System.Drawing.Point(100, 254);
            this.PostProcessingLabel8.Name = "PostProcessingLabel8";
            this.PostProcessingLabel8.Size = new System.Drawing.Size(38, 13);
            this.PostProcessingLabel8.TabIndex = 13;
            this.PostProcessingLabel8.Text = "-50 dB";
            // 
            // OutputVolume0Label
            // 
            this.OutputVolume0Label.AutoSize = true;
            this.OutputVolume0Label.Location = new System.Drawing.Point(261, 122);
            this.OutputVolume0Label.Name = "OutputVolume0Label";
            this.OutputVolume0Label.Size = new System.Drawing.Size(28, 13);
            this.OutputVolume0Label.TabIndex = 23;
            this.OutputVolume0Label.Text = "+0.0";
            // 
            // PostProcessingLabel6
            // 
            this.PostProcessingLabel6.AutoSize = true;
            this.PostProcessingLabel6.Location = new System.Drawing.Point(100, 206);
            this.PostProcessingLabel6.Name = "PostProcessingLabel6";
            this.PostProcessingLabel6.Size = new System.Drawing.Size(38, 13);
            this.PostProcessingLabel6.TabIndex = 11;
            this.PostProcessingLabel6.Text = "-30 dB";
            // 
            // OutputVolume24Label
            // 
            this.OutputVolume24Label.AutoSize = true;
            this.OutputVolume24Label.Location = new System.Drawing.Point(261, 78);
            this.OutputVolume24Label.Name = "OutputVolume24Label";
            this.OutputVolume24Label.Size = new System.Drawing.Size(34, 13);
            this.OutputVolume24Label.TabIndex = 22;
            this.OutputVolume24Label.Text = "+24.0";
            // 
            // PostProcessingLabel4
            // 
            this.PostProcessingLabel4.AutoSize = true;
            this.PostProcessingLabel4.Location = new System.Drawing.Point(100, 159);
            this.PostProcessingLabel4.Name = "PostProcessingLabel4";
            this.PostProcessingLabel4.Size = new System.Drawing.Size(38, 13);
            this.PostProcessingLabel4.TabIndex = 9;
            this.PostProcessingLabel4.Text = "-18 dB";
            // 
            // PostProcessingLabel2
            // 
            this.PostProcessingLabel2.AutoSize = true;
            this.PostProcessingLabel2.Location = new System.Drawing.Point(106, 113);
            this.PostProcessingLabel2.Name = "PostProcessingLabel2";
            this.PostProcessingLabel2.Size = new System.Drawing.Size(32, 13);
            this.PostProcessingLabel2.TabIndex = 7;
            this.PostProcessingLabel2.Text = "-6 dB";
            // 
            // PostProcessingLabel0
            // 
            this.PostProcessingLabel0.AutoSize = true;
            this.PostProcessingLabel0.Location = new System.Drawing.Point(109, 67);
            this.PostProcessingLabel0.Name = "PostProcessingLabel0";
            this.PostProcessingLabel0.Size = new System.Drawing.Size(29, 13);
            this.PostProcessingLabel0.TabIndex = 5;
            this.PostProcessingLabel0.Text = "0 dB";
            // 
            // PostProcessingLabel1
            // 
            this.PostProcessingLabel1.AutoSize = true;
            this.PostProcessingLabel1.Location = new System.Drawing.Point(106, 90);
            this.PostProcessingLabel1.Name = "PostProcessingLabel1";
            this.PostProcessingLabel1.Size = new System.Drawing.Size(32, 13);
            this.PostProcessingLabel1.TabIndex = 6;
            this.PostProcessingLabel1.Text = "-3 dB";
            // 
            // PostProcessingLabel3
            // 
            this.PostProcessingLabel3.AutoSize = true;
            this.PostProcessingLabel3.Location = new System.Drawing.Point(100, 136);
            this.PostProcessingLabel3.Name = "PostProcessingLabel3";
            this.PostProcessingLabel3.Size = new System.Drawing.Size(38, 13);
            this.PostProcessingLabel3.TabIndex = 8;
            this.PostProcessingLabel3.Text = "-12 dB";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(137, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 47);
            this.label1.TabIndex = 15;
            this.label1.Text = "Post Processing Output";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // PostProcessingLabel5
            // 
            this.PostProcessingLabel5.AutoSize = true;
            this.PostProcessingLabel5.Location = new System.Drawing.Point(100, 182);
            this.PostProcessingLabel5.Name = "PostProcessingLabel5";
            this.PostProcessingLabel5.Size = new System.Drawing.Size(38, 13);
            this.PostProcessingLabel5.TabIndex = 10;
            this.PostProcessingLabel5.Text = "-24 dB";
            // 
            // StereoWideningLabel
            // 
            this.StereoWideningLabel.Location = new System.Drawing.Point(35, 28);
            this.StereoWideningLabel.Name = "StereoWideningLabel";
            this.StereoWideningLabel.Size = new System.Drawing.Size(77, 35);
            this.StereoWideningLabel.TabIndex = 0;
            this.StereoWideningLabel.Text = "Stereo Enhancement";
            this.StereoWideningLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // PostProcessingLabel7
            // 
            this.PostProcessingLabel7.AutoSize = true;
            this.PostProcessingLabel7.Location = new System.Drawing.Point(100, 230);
            this.PostProcessingLabel7.Name = "PostProcessingLabel7";
            this.PostProcessingLabel7.Size = new System.Drawing.Size(38, 13);
            this.PostProcessingLabel7.TabIndex = 12;
            this.PostProcessingLabel7.Text = "-40 dB";
            // 
            // StereoEffectTrackBar
            // 
            this.StereoEffectTrackBar.Location = new System.Drawing.Point(53, 68);
            this.StereoEffectTrackBar.Maximum = 200;
            this.StereoEffectTrackBar.Name = "StereoEffectTrackBar";
            this.StereoEffectTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.StereoEffectTrackBar.Size = new System.Drawing.Size(45, 191);
            this.StereoEffectTrackBar.TabIndex = 4;
            this.StereoEffectTrackBar.TickFrequency = 20;
            this.StereoEffectTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.StereoEffectTrackBar.Value = 100;
            this.StereoEffectTrackBar.ValueChanged += new System.EventHandler(this.StereoEffectTrackBar_ValueChanged);
            // 
            // PostProcessingLabel9
            // 
            this.PostProcessingLabel9.AutoSize = true;
            this.PostProcessingLabel9.Location = new System.Drawing.Point(100, 277);
            this.PostProcessingLabel9.Name = "PostProcessingLabel9";
            this.PostProcessingLabel9.Size = new System.Drawing.Size(38, 13);
            this.PostProcessingLabel9.TabIndex = 14;
            this.PostProcessingLabel9.Text = "-60 dB";
            // 
            // MasterOutputGainLabel
            // 
            this.MasterOutputGainLabel.Location = new System.Drawing.Point(209, 16);
            this.MasterOutputGainLabel.Name = "MasterOutputGainLabel";
            this.MasterOutputGainLabel.Size = new System.Drawing.Size(61, 56);
            this.MasterOutputGainLabel.TabIndex = 19;
            this.MasterOutputGainLabel.Text = "Master Output Volume";
            this.MasterOutputGainLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // PostProcessingLeftLevelBar
            // 
            this.PostProcessingLeftLevelBar.Bevel.Style = NineRays.Win.Widgets.BevelStyle.Flat;
            this.PostProcessingLeftLevelBar.Location = new System.Drawing.Point(141, 74);
            this.PostProcessingLeftLevelBar.MiddleColor = System.Drawing.Color.Lime;
            this.PostProcessingLeftLevelBar.Name = "PostProcessingLeftLevelBar";
            this.PostProcessingLeftLevelBar.Size = new System.Drawing.Size(24, 212);
            this.PostProcessingLeftLevelBar.TabIndex = 16;
            // 
            // OutputVolumeTrackBar
            // 
            this.OutputVolumeTrackBar.Location = new System.Drawing.Point(217, 72);
            this.OutputVolumeTrackBar.Maximum = 176;
            this.OutputVolumeTrackBar.Name = "OutputVolumeTrackBar";
            this.OutputVolumeTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.OutputVolumeTrackBar.Size = new System.Drawing.Size(45, 193);
            this.OutputVolumeTrackBar.TabIndex = 20;
            this.OutputVolumeTrackBar.TickFrequency = 16;
            this.OutputVolumeTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.OutputVolumeTrackBar.Value = 116;
            this.OutputVolumeTrackBar.ValueChanged += new System.EventHandler(this.OutputVolumeTrackBar_ValueChanged);
            // 
            // OutputVolumeLabel
            // 
            this.OutputVolumeLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.OutputVolumeLabel.Location = new System.Drawing.Point(212, 271);
            this.OutputVolumeLabel.Name = "OutputVolumeLabel";
            this.OutputVolumeLabel.Size = new System.Drawing.Size(53, 15);
            this.OutputVolumeLabel.TabIndex = 21;
            this.OutputVolumeLabel.Text = "-6.0 dB";
            // 
            // CommunicationGroupBox
            // 
            this.CommunicationGroupBox.Controls.Add(this.SerialGroupBox);
            this.CommunicationGroupBox.Controls.Add(this.NetworkGroupBox);
            this.CommunicationGroupBox.Controls.Add(this.ComLabel);
            this.CommunicationGroupBox.Controls.Add(this.ComUSBLabel);
            this.CommunicationGroupBox.Controls.Add(this.ComUSBLight);
            this.CommunicationGroupBox.Location = new System.Drawing.Point(708, 30);
            this.CommunicationGroupBox.Name = "CommunicationGroupBox";
            this.CommunicationGroupBox.Size = new System.Drawing.Size(200, 312);
            this.CommunicationGroupBox.TabIndex = 10;
            this.CommunicationGroupBox.TabStop = false;
            // 
            // SerialGroupBox
            // 
            this.SerialGroupBox.Controls.Add(this.SerialPortConnectButton);
            this.SerialGroupBox.Controls.Add(this.SerialPortComboBox);
            this.SerialGroupBox.Controls.Add(this.SerialPortLabel);
            this.SerialGroupBox.Controls.Add(this.ComSerialLight);
            this.SerialGroupBox.Controls.Add(this.ComSerialLabel);
            this.SerialGroupBox.Location = new System.Drawing.Point(9, 75);
            this.SerialGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.SerialGroupBox.Name = "SerialGroupBox";
            this.SerialGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.SerialGroupBox.Size = new System.Drawing.Size(182, 115);
            this.SerialGroupBox.TabIndex = 3;
            this.SerialGroupBox.TabStop = false;
            // 
            // SerialPortConnectButton
            // 
            this.SerialPortConnectButton.Enabled = false;
            this.SerialPortConnectButton.Location = new System.Drawing.Point(53, 85);
            this.SerialPortConnectButton.Margin = new System.Windows.Forms.Padding(2);
            this.SerialPortConnectButton.Name = "SerialPortConnectButton";
            this.SerialPortConnectButton.Size = new System.Drawing.Size(77, 24);
            this.SerialPortConnectButton.TabIndex = 5;
            this.SerialPortConnectButton.Text = "Connect";
            this.SerialPortConnectButton.UseVisualStyleBackColor = true;
            this.SerialPortConnectButton.Click += new System.EventHandler(this.SerialPortConnectButton_Click);
            // 
            // SerialPortComboBox
            // 
            this.SerialPortComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SerialPortComboBox.Enabled = false;
            this.SerialPortComboBox.FormattingEnabled = true;
            this.SerialPortComboBox.Location = new System.Drawing.Point(70, 51);
            this.SerialPortComboBox.Name = "SerialPortComboBox";
            this.SerialPortComboBox.Size = new System.Drawing.Size(84, 21);
            this.SerialPortComboBox.TabIndex = 6;
            this.SerialPortComboBox.DropDown += new System.EventHandler(this.SerialPortComboBox_DropDown);
            this.SerialPortComboBox.SelectedIndexChanged += new System.EventHandler(this.SerialPortComboBox_SelectedIndexChanged);
            // 
            // SerialPortLabel
            // 
            this.SerialPortLabel.AutoSize = true;
            this.SerialPortLabel.Location = new System.Drawing.Point(21, 54);
            this.SerialPortLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.SerialPortLabel.Name = "SerialPortLabel";
            this.SerialPortLabel.Size = new System.Drawing.Size(29, 13);
            this.SerialPortLabel.TabIndex = 5;
            this.SerialPortLabel.Text = "Port:";
            // 
            // ComSerialLight
            // 
            this.ComSerialLight.BackColor = System.Drawing.Color.Transparent;
            this.ComSerialLight.Bevel.Style = NineRays.Win.Widgets.BevelStyle.Flat;
            this.ComSerialLight.ForeColor = System.Drawing.Color.White;
            this.ComSerialLight.Location = new System.Drawing.Point(130, 12);
            this.ComSerialLight.Name = "ComSerialLight";
            this.ComSerialLight.Size = new System.Drawing.Size(24, 24);
            this.ComSerialLight.TabIndex = 1;
            // 
            // ComSerialLabel
            // 
            this.ComSerialLabel.AutoSize = true;
            this.ComSerialLabel.Location = new System.Drawing.Point(21, 16);
            this.ComSerialLabel.Name = "ComSerialLabel";
            this.ComSerialLabel.Size = new System.Drawing.Size(33, 13);
            this.ComSerialLabel.TabIndex = 0;
            this.ComSerialLabel.Text = "Serial";
            // 
            // NetworkGroupBox
            // 
            this.NetworkGroupBox.Controls.Add(this.NetworkIpAddressInput);
            this.NetworkGroupBox.Controls.Add(this.IpAddressLabel);
            this.NetworkGroupBox.Controls.Add(this.ComNetworkLabel);
            this.NetworkGroupBox.Controls.Add(this.NetworkConnectButton);
            this.NetworkGroupBox.Controls.Add(this.ComNetworkLight);
            this.NetworkGroupBox.Location = new System.Drawing.Point(9, 188);
            this.NetworkGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.NetworkGroupBox.Name = "NetworkGroupBox";
            this.NetworkGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.NetworkGroupBox.Size = new System.Drawing.Size(182, 115);
            this.NetworkGroupBox.TabIndex = 4;
            this.NetworkGroupBox.TabStop = false;
            // 
            // NetworkIpAddressInput
            // 
            // 
            // NetworkIpAddressInput.BackgroundStyle
            // 
            this.NetworkIpAddressInput.AutoOverwrite = true;
            this.NetworkIpAddressInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.NetworkIpAddressInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.NetworkIpAddressInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.NetworkIpAddressInput.Enabled = false;
            this.NetworkIpAddressInput.Location = new System.Drawing.Point(70, 54);
            this.NetworkIpAddressInput.Margin = new System.Windows.Forms.Padding(2);
            this.NetworkIpAddressInput.Name = "NetworkIpAddressInput";
            this.NetworkIpAddressInput.Size = new System.Drawing.Size(84, 20);
            this.NetworkIpAddressInput.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.NetworkIpAddressInput.TabIndex = 17;
            this.NetworkIpAddressInput.Leave += new System.EventHandler(this.NetworkIpAddressInput_Leave);
            // 
            // IpAddressLabel
            // 
            this.IpAddressLabel.AutoSize = true;
            this.IpAddressLabel.Location = new System.Drawing.Point(22, 56);
            this.IpAddressLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.IpAddressLabel.Name = "IpAddressLabel";
            this.IpAddressLabel.Size = new System.Drawing.Size(45, 13);
            this.IpAddressLabel.TabIndex = 2;
            this.IpAddressLabel.Text = "IP Addr:";
            // 
            // ComNetworkLabel
            // 
            this.ComNetworkLabel.AutoSize = true;
            this.ComNetworkLabel.Location = new System.Drawing.Point(22, 16);
            this.ComNetworkLabel.Name = "ComNetworkLabel";
            this.ComNetworkLabel.Size = new System.Drawing.Size(47, 13);
            this.ComNetworkLabel.TabIndex = 0;
            this.ComNetworkLabel.Text = "Network";
            // 
            // NetworkConnectButton
            // 
            this.NetworkConnectButton.Enabled = false;
            this.NetworkConnectButton.Location = new System.Drawing.Point(53, 86);
            this.NetworkConnectButton.Margin = new System.Windows.Forms.Padding(2);
            this.NetworkConnectButton.Name = "NetworkConnectButton";
            this.NetworkConnectButton.Size = new System.Drawing.Size(77, 24);
            this.NetworkConnectButton.TabIndex = 4;
            this.NetworkConnectButton.Text = "Connect";
            this.NetworkConnectButton.UseVisualStyleBackColor = true;
            this.NetworkConnectButton.Click += new System.EventHandler(this.NetworkConnectButton_Click);
            // 
            // ComNetworkLight
            // 
            this.ComNetworkLight.BackColor = System.Drawing.Color.Transparent;
            this.ComNetworkLight.Bevel.Style = NineRays.Win.Widgets.BevelStyle.Flat;
            this.ComNetworkLight.ForeColor = System.Drawing.Color.White;
            this.ComNetworkLight.Location = new System.Drawing.Point(130, 11);
            this.ComNetworkLight.Name = "ComNetworkLight";
            this.ComNetworkLight.Size = new System.Drawing.Size(24, 24);
            this.ComNetworkLight.TabIndex = 1;
            // 
            // ComLabel
            // 
            this.ComLabel.AutoSize = true;
            this.ComLabel.Location = new System.Drawing.Point(44, 21);
            this.ComLabel.Name = "ComLabel";
            this.ComLabel.Size = new System.Drawing.Size(112, 13);
            this.ComLabel.TabIndex = 0;
            this.ComLabel.Text = "Communication Status";
            // 
            // ComUSBLabel
            // 
            this.ComUSBLabel.AutoSize = true;
            this.ComUSBLabel.Location = new System.Drawing.Point(31, 49);
            this.ComUSBLabel.Name = "ComUSBLabel";
            this.ComUSBLabel.Size = new System.Drawing.Size(29, 13);
            this.ComUSBLabel.TabIndex = 1;
            this.ComUSBLabel.Text = "USB";
            // 
            // ComUSBLight
            // 
            this.ComUSBLight.BackColor = System.Drawing.Color.Transparent;
            this.ComUSBLight.Bevel.Style = NineRays.Win.Widgets.BevelStyle.Flat;
            this.ComUSBLight.ForeColor = System.Drawing.Color.White;
            this.ComUSBLight.Location = new System.Drawing.Point(139, 44);
            this.ComUSBLight.Name = "ComUSBLight";
            this.ComUSBLight.Size = new System.Drawing.Size(24, 24);
            this.ComUSBLight.TabIndex = 2;
            // 
            // PresetsOpenFileDialog
            // 
            this.PresetsOpenFileDialog.Filter = "XML files|*.xml|All files|*.*";
            this.PresetsOpenFileDialog.Title = "Open File";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(919, 668);
            this.Controls.Add(this.CommunicationGroupBox);
            this.Controls.Add(this.OutputGroupBox);
            this.Controls.Add(this.PostEQOutputGroupBox);
            this.Controls.Add(this.CompressorGroupBox);
            this.Controls.Add(this.CrossoverGroupBox);
            this.Controls.Add(this.PowerSaveGroupBox);
            this.Controls.Add(this.OutputEQGroupBox);
            this.Controls.Add(this.InputVolumeOffsetGroupBox);
            this.Controls.Add(this.MainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.MainMenu;
            this.Name = "MainForm";
            this.Text = "PowerShape 2.1 Configuration";
            this.MainMenu.ResumeLayout(false);
            this.MainMenu.PerformLayout();
            this.InputVolumeOffsetGroupBox.ResumeLayout(false);
            this.InputVolumeOffsetGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InputVolumeOffsetDigitalNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InputVolumeOffsetAnalogNumericUpDown)).EndInit();
            this.OutputEQGroupBox.ResumeLayout(false);
            this.HighEQGroupBox.ResumeLayout(false);
            this.HighEQGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HighEQQNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HighEQTrackBar)).EndInit();
            this.Mid3EQGroupBox.ResumeLayout(false);
            this.Mid3EQGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid3EQQNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid3EQTrackBar)).EndInit();
            this.Mid2EQGroupBox.ResumeLayout(false);
            this.Mid2EQGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid2EQQNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid2EQTrackBar)).EndInit();
            this.Mid1EQGroupBox.ResumeLayout(false);
            this.Mid1EQGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid1EQQNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mid1EQTrackBar)).EndInit();
            this.LowEQGroupBox.ResumeLayout(false);
            this.LowEQGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LowEQPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LowEQQNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LowEQTrackBar)).EndInit();
            this.PowerSaveGroupBox.ResumeLayout(false);
            this.PowerSaveGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PowerSaveDelayNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PowerSaveThresholdNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpeakerOffsetsSubNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpeakerOffsetsLeftRightNumericUpDown)).EndInit();
            this.CrossoverGroupBox.ResumeLayout(false);
            this.CrossoverGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CrossoverSubLowPassFreqNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CrossoverLeftRightFreqNumericUpDown)).EndInit();
            this.CompressorGroupBox.ResumeLayout(false);
            this.CompressorGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CompressorGainTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressorReleaseNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressorAttackNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressorRatioNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressorThresholdNumericUpDown)).EndInit();
            this.PostEQOutputGroupBox.ResumeLayout(false);
            this.PostEQOutputGroupBox.PerformLayout();
            this.OutputGroupBox.ResumeLayout(false);
            this.OutputGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StereoEffectTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OutputVolumeTrackBar)).EndInit();
            this.CommunicationGroupBox.ResumeLayout(false);
            this.CommunicationGroupBox.PerformLayout();
            this.SerialGroupBox.ResumeLayout(false);
            this.SerialGroupBox.PerformLayout();
            this.NetworkGroupBox.ResumeLayout(false);
            this.NetworkGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NetworkIpAddressInput)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Designer Variables
        private System.Windows.Forms.MenuStrip MainMenu;
        private System.Windows.Forms.ToolStripMenuItem PresetsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NewPresetsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem OpenPresetsMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem SavePresetsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveAsPresetsMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem FactoryPresetsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem UserPresetsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem ExitPresetsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CommunicationMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SerialToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NetworkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AdvancedMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FirmwareUpdateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HelpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AboutHelpMenuItem;
        private System.Windows.Forms.GroupBox InputVolumeOffsetGroupBox;
        private System.Windows.Forms.Label InputVolumeOffsetsLabel;
        private System.Windows.Forms.Label InputVolumeOffsetDigitalLabel;
        private System.Windows.Forms.NumericUpDown InputVolumeOffsetDigitalNumericUpDown;
        private System.Windows.Forms.Label InputVolumeOffsetAnalogLabel;
        private System.Windows.Forms.NumericUpDown InputVolumeOffsetAnalogNumericUpDown;
        private System.Windows.Forms.GroupBox OutputEQGroupBox;
        private System.Windows.Forms.GroupBox Mid3EQGroupBox;
        private System.Windows.Forms.GroupBox Mid2EQGroupBox;
        private System.Windows.Forms.GroupBox Mid1EQGroupBox;
        private System.Windows.Forms.Label OutputEQHighLabel;
        private System.Windows.Forms.Label OutputEQMid3Label;
        private System.Windows.Forms.Label OutputEQMid2Label;
        private System.Windows.Forms.Label OutputEQMid1Label;
        private System.Windows.Forms.Label OutputEQFreqLabel;
        private System.Windows.Forms.Label OutputEQGainLabel;
        private System.Windows.Forms.Label OutputEQFilterLabel;
        private System.Windows.Forms.Label OutputEQQLabel;
        private System.Windows.Forms.Label OutputEQLowBandLabel;
        private System.Windows.Forms.GroupBox LowEQGroupBox;
        private System.Windows.Forms.Label OutputEQLabel;
        private System.Windows.Forms.SaveFileDialog PresetsSaveFileDialog;
        private System.Windows.Forms.GroupBox PowerSaveGroupBox;
        private System.Windows.Forms.RadioButton PowerSaveOffRadioButton;
        private System.Windows.Forms.RadioButton PowerSaveOnRadioButton;
        private System.Windows.Forms.Label PowerSaveLabel;
        private System.Windows.Forms.Label PowerSaveDelayLabel;
        private System.Windows.Forms.NumericUpDown PowerSaveDelayNumericUpDown;
        private System.Windows.Forms.Label PowerSaveThresholdLabel;
        private System.Windows.Forms.NumericUpDown PowerSaveThresholdNumericUpDown;
        private System.Windows.Forms.Label SpeakerOffsetsSubLabel;
        private System.Windows.Forms.NumericUpDown SpeakerOffsetsSubNumericUpDown;
        private System.Windows.Forms.Label SpeakerOffsetsLeftRightLabel;
        private System.Windows.Forms.NumericUpDown SpeakerOffsetsLeftRightNumericUpDown;
        private System.Windows.Forms.GroupBox CrossoverGroupBox;
        private System.Windows.Forms.Label CrossoverSpeakerOffsetsLabel;
        private System.Windows.Forms.ComboBox CrossoverSubLowPassFilterComboBox;
        private System.Windows.Forms.Label CrossoverSubLowPassFilterLabel;
        private System.Windows.Forms.Label CrossoverSubLowPassFreqLabel;
        private System.Windows.Forms.NumericUpDown CrossoverSubLowPassFreqNumericUpDown;
        private System.Windows.Forms.ComboBox CrossoverLeftRightHighPassFilterComboBox;
        private System.Windows.Forms.Label CrossoverLeftRightHighPassFilterLabel;
        private System.Windows.Forms.Label CrossoverLeftRightHighPassFreqLabel;
        private System.Windows.Forms.Label Crossover40HzHighPassLabel;
        private System.Windows.Forms.RadioButton Crossover40HzHighPassOffRadioButton;
        private System.Windows.Forms.RadioButton Crossover40HzHighPassOnRadioButton;
        private System.Windows.Forms.Label CrossoverLabel;
        private System.Windows.Forms.Label CrossoverSubLowPassLabel;
        private System.Windows.Forms.Label CrossoverLeftRightHighPassLabel;
        private System.Windows.Forms.NumericUpDown CrossoverLeftRightFreqNumericUpDown;
        private System.Windows.Forms.GroupBox CompressorGroupBox;
        private System.Windows.Forms.Label CompressorMakeupGainLabel;
        private System.Windows.Forms.TrackBar CompressorGainTrackBar;
        private System.Windows.Forms.Label CompressorGainLabel;
        private System.Windows.Forms.Label CompressorReleaseLabel;
        private System.Windows.Forms.Label OutputCompressorLabel2;
        private System.Windows.Forms.NumericUpDown CompressorReleaseNumericUpDown;
        private System.Windows.Forms.Label OutputCompressorLabel0;
        private System.Windows.Forms.Label CompressorAttackLabel;
        private System.Windows.Forms.NumericUpDown CompressorAttackNumericUpDown;
        private System.Windows.Forms.NumericUpDown CompressorRatioNumericUpDown;
        private System.Windows.Forms.Label OutputCompressorLabel5;
        private System.Windows.Forms.Label CompressorRatioLabel;
        private System.Windows.Forms.Label OutputCompressorLabel7;
        private System.Windows.Forms.Button CompressorFullResetButton;
        private System.Windows.Forms.Label OutputCompressorLabel9;
        private System.Windows.Forms.NumericUpDown CompressorThresholdNumericUpDown;
        private System.Windows.Forms.Label CompressorThresholdLabel;
        private System.Windows.Forms.Label CompressorLabel;
        private System.Windows.Forms.GroupBox PostEQOutputGroupBox;
        private System.Windows.Forms.Label PostEqOutputLabel8;
        private System.Windows.Forms.Label PostEqOutputLabel6;
        private System.Windows.Forms.Label PostEqOutputLabel4;
        private System.Windows.Forms.Label PostEqOutputLabel2;
        private System.Windows.Forms.Label PostEqOutputLabel0;
        private System.Windows.Forms.Label PostEqOutputLabel1;
        private System.Windows.Forms.Label PostEqOutputLabel3;
        private System.Windows.Forms.Label PostEqOutputLabel5;
        private System.Windows.Forms.Label PostEqOutputLabel7;
        private System.Windows.Forms.Label PostEqOutputLabel9;
        private NineRays.Win.Widgets.LevelBar PostEQLevelBar;
        private System.Windows.Forms.Label PostEQOutputLabel;
        private System.Windows.Forms.GroupBox OutputGroupBox;
        private System.Windows.Forms.Button StereoEffectMonoButton;
        private System.Windows.Forms.Label PostProcessingOutputLabel;
        private System.Windows.Forms.Button StereoEffectNormalButton;
        private NineRays.Win.Widgets.LevelBar PostProcessingRightLevelBar;
        private System.Windows.Forms.Button StereoEffectWideButton;
        private System.Windows.Forms.Label OutputVolumeNegInfLabel;
        private System.Windows.Forms.Label PostProcessingLabel8;
        private System.Windows.Forms.Label OutputVolume0Label;
        private System.Windows.Forms.Label PostProcessingLabel6;
        private System.Windows.Forms.Label OutputVolume24Label;
        private System.Windows.Forms.Label PostProcessingLabel4;
        private System.Windows.Forms.Label PostProcessingLabel2;
        private System.Windows.Forms.Label PostProcessingLabel0;
        private System.Windows.Forms.Label PostProcessingLabel1;
        private System.Windows.Forms.Label PostProcessingLabel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label PostProcessingLabel5;
        private System.Windows.Forms.Label StereoWideningLabel;
        private System.Windows.Forms.Label PostProcessingLabel7;
        private System.Windows.Forms.TrackBar StereoEffectTrackBar;
        private System.Windows.Forms.Label PostProcessingLabel9;
        private System.Windows.Forms.Label MasterOutputGainLabel;
        private NineRays.Win.Widgets.LevelBar PostProcessingLeftLevelBar;
        private System.Windows.Forms.TrackBar OutputVolumeTrackBar;
        private System.Windows.Forms.Label OutputVolumeLabel;
        private System.Windows.Forms.GroupBox CommunicationGroupBox;
        private System.Windows.Forms.GroupBox SerialGroupBox;
        private System.Windows.Forms.Button SerialPortConnectButton;
        private System.Windows.Forms.ComboBox SerialPortComboBox;
        private System.Windows.Forms.Label SerialPortLabel;
        private NineRays.Win.Widgets.Light ComSerialLight;
        private System.Windows.Forms.Label ComSerialLabel;
        private System.Windows.Forms.GroupBox NetworkGroupBox;
        private System.Windows.Forms.Label IpAddressLabel;
        private System.Windows.Forms.Label ComNetworkLabel;
        private System.Windows.Forms.Button NetworkConnectButton;
        private NineRays.Win.Widgets.Light ComNetworkLight;
        private System.Windows.Forms.Label ComLabel;
        private System.Windows.Forms.Label ComUSBLabel;
        private NineRays.Win.Widgets.Light ComUSBLight;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox LowEQPictureBox;
        private System.Windows.Forms.GroupBox HighEQGroupBox;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox HighEQComboBox;
        private System.Windows.Forms.NumericUpDown HighEQQNumericUpDown;
        private System.Windows.Forms.TrackBar HighEQTrackBar;
        private System.Windows.Forms.Label HighEQLabel;
        private System.Windows.Forms.ComboBox Mid3EQComboBox;
        private System.Windows.Forms.NumericUpDown Mid3EQQNumericUpDown;
        private System.Windows.Forms.TrackBar Mid3EQTrackBar;
        private System.Windows.Forms.Label Mid3EQLabel;
        private System.Windows.Forms.ComboBox Mid2EQComboBox;
        private System.Windows.Forms.NumericUpDown Mid2EQQNumericUpDown;
        private System.Windows.Forms.TrackBar Mid2EQTrackBar;
        private System.Windows.Forms.Label Mid2EQLabel;
        private System.Windows.Forms.ComboBox Mid1EQComboBox;
        private System.Windows.Forms.NumericUpDown Mid1EQQNumericUpDown;
        private System.Windows.Forms.TrackBar Mid1EQTrackBar;
        private System.Windows.Forms.Label Mid1EQLabel;
        private System.Windows.Forms.Button OutputEQResetButton;
        private System.Windows.Forms.Label PostEqVULabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox LowEQComboBox;
        private System.Windows.Forms.NumericUpDown LowEQQNumericUpDown;
        private System.Windows.Forms.TrackBar LowEQTrackBar;
        private System.Windows.Forms.Label LowEQLabel;
        private NineRays.Win.Widgets.LevelBar CompressorGainReductionLevelBar;
        private System.Windows.Forms.Button OutputMuteButton;
        private System.Windows.Forms.Button InputVolumeDigitalMuteButton;
        private System.Windows.Forms.Button InputVolumeAnalogMuteButton;
        private DevComponents.Editors.IpAddressInput NetworkIpAddressInput;
        private System.Windows.Forms.OpenFileDialog PresetsOpenFileDialog;
        #endregion
    }
    
}
