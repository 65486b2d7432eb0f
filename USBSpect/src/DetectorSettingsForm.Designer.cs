namespace USBSpect
{
    partial class DetectorSettingsForm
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
            this.detectorInformationPanel = new USBSpect.Controls.DetectorInformationPanel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.settingsPage = new System.Windows.Forms.TabPage();
            this.energyCalibrationPage = new System.Windows.Forms.TabPage();
            this.resolutionCalibrationPage = new System.Windows.Forms.TabPage();
            this.efficiencyCalibrationPage = new System.Windows.Forms.TabPage();
            this.settingsGroup = new System.Windows.Forms.GroupBox();
            this.gainLabel = new System.Windows.Forms.Label();
            this.gainNumeric = new System.Windows.Forms.NumericUpDown();
            this.highVoltageLabel = new System.Windows.Forms.Label();
            this.highVoltageNumeric = new System.Windows.Forms.NumericUpDown();
            this.lldLabel = new System.Windows.Forms.Label();
            this.lldNumeric = new System.Windows.Forms.NumericUpDown();
            this.lldCursorButton = new System.Windows.Forms.Button();
            this.polarityLabel = new System.Windows.Forms.Label();
            this.polarityCombo = new System.Windows.Forms.ComboBox();
            this.applyButton = new System.Windows.Forms.Button();
            this.calibrationControl = new USBSpect.Controls.CalibrationControl();
            this.resolutionCalibrationControl = new USBSpect.Controls.ResolutionCalibrationControl();
            this.efficiencyCalibrationControl = new USBSpect.Controls.EfficiencyCalibrationControl();
            this.tabControl.SuspendLayout();
            this.settingsPage.SuspendLayout();
            this.energyCalibrationPage.SuspendLayout();
            this.resolutionCalibrationPage.SuspendLayout();
            this.efficiencyCalibrationPage.SuspendLayout();
            this.settingsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gainNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.highVoltageNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lldNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // detectorInformationPanel
            // 
            this.detectorInformationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.detectorInformationPanel.Location = new System.Drawing.Point(0, 0);
            this.detectorInformationPanel.Name = "detectorInformationPanel";
            this.detectorInformationPanel.Size = new System.Drawing.Size(640, 86);
            this.detectorInformationPanel.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.settingsPage);
            this.tabControl.Controls.Add(this.energyCalibrationPage);
            this.tabControl.Controls.Add(this.resolutionCalibrationPage);
            this.tabControl.Controls.Add(this.efficiencyCalibrationPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 86);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(640, 384);
            this.tabControl.TabIndex = 1;
            // 
            // settingsPage
            // 
            this.settingsPage.Controls.Add(this.settingsGroup);
            this.settingsPage.Location = new System.Drawing.Point(4, 22);
            this.settingsPage.Name = "settingsPage";
            this.settingsPage.Padding = new System.Windows.Forms.Padding(3);
            this.settingsPage.Size = new System.Drawing.Size(616, 334);
            this.settingsPage.TabIndex = 0;
            this.settingsPage.Text = "Settings";
            this.settingsPage.UseVisualStyleBackColor = true;
            // 
            // energyCalibrationPage
            // 
            this.energyCalibrationPage.Controls.Add(this.calibrationControl);
            this.energyCalibrationPage.Location = new System.Drawing.Point(4, 22);
            this.energyCalibrationPage.Name = "energyCalibrationPage";
            this.energyCalibrationPage.Size = new System.Drawing.Size(616, 334);
            this.energyCalibrationPage.TabIndex = 1;
            this.energyCalibrationPage.Text = "Energy Calibration";
            this.energyCalibrationPage.UseVisualStyleBackColor = true;
            // 
            // resolutionCalibrationPage
            // 
            this.resolutionCalibrationPage.Controls.Add(this.resolutionCalibrationControl);
            this.resolutionCalibrationPage.Location = new System.Drawing.Point(4, 22);
            this.resolutionCalibrationPage.Name = "resolutionCalibrationPage";
            this.resolutionCalibrationPage.Size = new System.Drawing.Size(616, 334);
            this.resolutionCalibrationPage.TabIndex = 2;
            this.resolutionCalibrationPage.Text = "Resolution Calibration";
            this.resolutionCalibrationPage.UseVisualStyleBackColor = true;
            // 
            // efficiencyCalibrationPage
            // 
            this.efficiencyCalibrationPage.Controls.Add(this.efficiencyCalibrationControl);
            this.efficiencyCalibrationPage.Location = new System.Drawing.Point(4, 22);
            this.efficiencyCalibrationPage.Name = "efficiencyCalibrationPage";
            this.efficiencyCalibrationPage.Size = new System.Drawing.Size(616, 334);
            this.efficiencyCalibrationPage.TabIndex = 3;
            this.efficiencyCalibrationPage.Text = "Efficiency Calibration";
            this.efficiencyCalibrationPage.UseVisualStyleBackColor = true;
            // 
            // settingsGroup
            // 
            this.settingsGroup.Controls.Add(this.gainLabel);
            this.settingsGroup.Controls.Add(this.gainNumeric);
            this.settingsGroup.Controls.Add(this.highVoltageLabel);
            this.settingsGroup.Controls.Add(this.highVoltageNumeric);
            this.settingsGroup.Controls.Add(this.lldLabel);
            this.settingsGroup.Controls.Add(this.lldNumeric);
            this.settingsGroup.Controls.Add(this.lldCursorButton);
            this.settingsGroup.Controls.Add(this.polarityLabel);
            this.settingsGroup.Controls.Add(this.polarityCombo);
            this.settingsGroup.Controls.Add(this.applyButton);
            this.settingsGroup.Location = new System.Drawing.Point(8, 8);
            this.settingsGroup.Name = "settingsGroup";
            this.settingsGroup.Size = new System.Drawing.Size(340, 180);
            this.settingsGroup.TabIndex = 0;
            this.settingsGroup.TabStop = false;
            this.settingsGroup.Text = "Device";
            // 
            // gainLabel
            // 
            this.gainLabel.AutoSize = true;
            this.gainLabel.Location = new System.Drawing.Point(12, 25);
            this.gainLabel.Name = "gainLabel";
            this.gainLabel.Size = new System.Drawing.Size(34, 13);
            this.gainLabel.TabIndex = 0;
            this.gainLabel.Text = "Gain:";
            // 
            // gainNumeric
            // 
            this.gainNumeric.Location = new System.Drawing.Point(130, 23);
            this.gainNumeric.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.gainNumeric.Name = "gainNumeric";
            this.gainNumeric.Size = new System.Drawing.Size(90, 20);
            this.gainNumeric.TabIndex = 1;
            this.gainNumeric.ValueChanged += new System.EventHandler(this.setting_Changed);
            // 
            // highVoltageLabel
            // 
            this.highVoltageLabel.AutoSize = true;
            this.highVoltageLabel.Location = new System.Drawing.Point(12, 53);
            this.highVoltageLabel.Name = "highVoltageLabel";
            this.highVoltageLabel.Size = new System.Drawing.Size(106, 13);
            this.highVoltageLabel.TabIndex = 2;
            this.highVoltageLabel.Text = "High voltage (V):";
            // 
            // highVoltageNumeric
            // 
            this.highVoltageNumeric.Location = new System.Drawing.Point(130, 51);
            this.highVoltageNumeric.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.highVoltageNumeric.Name = "highVoltageNumeric";
            this.highVoltageNumeric.Size = new System.Drawing.Size(90, 20);
            this.highVoltageNumeric.TabIndex = 3;
            this.highVoltageNumeric.ValueChanged += new System.EventHandler(this.setting_Changed);
            // 
            // lldLabel
            // 
            this.lldLabel.AutoSize = true;
            this.lldLabel.Location = new System.Drawing.Point(12, 81);
            this.lldLabel.Name = "lldLabel";
            this.lldLabel.Size = new System.Drawing.Size(88, 13);
            this.lldLabel.TabIndex = 4;
            this.lldLabel.Text = "LLD (channel):";
            // 
            // lldNumeric
            // 
            this.lldNumeric.Location = new System.Drawing.Point(130, 79);
            this.lldNumeric.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.lldNumeric.Name = "lldNumeric";
            this.lldNumeric.Size = new System.Drawing.Size(90, 20);
            this.lldNumeric.TabIndex = 5;
            this.lldNumeric.ValueChanged += new System.EventHandler(this.setting_Changed);
            // 
            // lldCursorButton
            // 
            this.lldCursorButton.Location = new System.Drawing.Point(226, 77);
            this.lldCursorButton.Name = "lldCursorButton";
            this.lldCursorButton.Size = new System.Drawing.Size(100, 23);
            this.lldCursorButton.TabIndex = 6;
            this.lldCursorButton.Text = "Set with cursor";
            this.lldCursorButton.UseVisualStyleBackColor = true;
            this.lldCursorButton.Click += new System.EventHandler(this.lldCursorButton_Click);
            // 
            // polarityLabel
            // 
            this.polarityLabel.AutoSize = true;
            this.polarityLabel.Location = new System.Drawing.Point(12, 109);
            this.polarityLabel.Name = "polarityLabel";
            this.polarityLabel.Size = new System.Drawing.Size(94, 13);
            this.polarityLabel.TabIndex = 7;
            this.polarityLabel.Text = "Input polarity:";
            // 
            // polarityCombo
            // 
            this.polarityCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.polarityCombo.FormattingEnabled = true;
            this.polarityCombo.Location = new System.Drawing.Point(130, 106);
            this.polarityCombo.Name = "polarityCombo";
            this.polarityCombo.Size = new System.Drawing.Size(120, 21);
            this.polarityCombo.TabIndex = 8;
            this.polarityCombo.SelectedIndexChanged += new System.EventHandler(this.setting_Changed);
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(226, 140);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(75, 23);
            this.applyButton.TabIndex = 9;
            this.applyButton.Text = "Apply";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // calibrationControl
            // 
            this.calibrationControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calibrationControl.Location = new System.Drawing.Point(0, 0);
            this.calibrationControl.Name = "calibrationControl";
            this.calibrationControl.Size = new System.Drawing.Size(616, 334);
            this.calibrationControl.TabIndex = 0;
            // 
            // resolutionCalibrationControl
            // 
            this.resolutionCalibrationControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resolutionCalibrationControl.Location = new System.Drawing.Point(0, 0);
            this.resolutionCalibrationControl.Name = "resolutionCalibrationControl";
            this.resolutionCalibrationControl.Size = new System.Drawing.Size(616, 334);
            this.resolutionCalibrationControl.TabIndex = 0;
            // 
            // efficiencyCalibrationControl
            // 
            this.efficiencyCalibrationControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.efficiencyCalibrationControl.Location = new System.Drawing.Point(0, 0);
            this.efficiencyCalibrationControl.Name = "efficiencyCalibrationControl";
            this.efficiencyCalibrationControl.Size = new System.Drawing.Size(616, 334);
            this.efficiencyCalibrationControl.TabIndex = 0;
            // 
            // DetectorSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 470);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(480, 400);
            this.Name = "DetectorSettingsForm";
            this.ShowInTaskbar = false;
            this.Text = "Detector Settings";
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.detectorInformationPanel);
            this.tabControl.ResumeLayout(false);
            this.tabControl.PerformLayout();
            this.settingsPage.ResumeLayout(false);
            this.settingsPage.PerformLayout();
            this.energyCalibrationPage.ResumeLayout(false);
            this.energyCalibrationPage.PerformLayout();
            this.resolutionCalibrationPage.ResumeLayout(false);
            this.resolutionCalibrationPage.PerformLayout();
            this.efficiencyCalibrationPage.ResumeLayout(false);
            this.settingsGroup.ResumeLayout(false);
            this.settingsGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gainNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.highVoltageNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lldNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private USBSpect.Controls.DetectorInformationPanel detectorInformationPanel;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage settingsPage;
        private System.Windows.Forms.TabPage energyCalibrationPage;
        private System.Windows.Forms.TabPage resolutionCalibrationPage;
        private System.Windows.Forms.GroupBox settingsGroup;
        private System.Windows.Forms.Label gainLabel;
        private System.Windows.Forms.NumericUpDown gainNumeric;
        private System.Windows.Forms.Label highVoltageLabel;
        private System.Windows.Forms.NumericUpDown highVoltageNumeric;
        private System.Windows.Forms.Label lldLabel;
        private System.Windows.Forms.NumericUpDown lldNumeric;
        private System.Windows.Forms.Button lldCursorButton;
        private System.Windows.Forms.Label polarityLabel;
        private System.Windows.Forms.ComboBox polarityCombo;
        private System.Windows.Forms.Button applyButton;
        private USBSpect.Controls.CalibrationControl calibrationControl;
        private USBSpect.Controls.ResolutionCalibrationControl resolutionCalibrationControl;
        private System.Windows.Forms.TabPage efficiencyCalibrationPage;
        private USBSpect.Controls.EfficiencyCalibrationControl efficiencyCalibrationControl;
    }
}
