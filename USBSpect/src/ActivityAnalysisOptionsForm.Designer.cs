namespace USBSpect
{
    partial class ActivityAnalysisOptionsForm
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
            this.groupBoxBackground = new System.Windows.Forms.GroupBox();
            this.groupBoxConfidence = new System.Windows.Forms.GroupBox();
            this.groupBoxSample = new System.Windows.Forms.GroupBox();
            this.labelLower = new System.Windows.Forms.Label();
            this.numericUpDownLowerBackgroundWindow = new System.Windows.Forms.NumericUpDown();
            this.labelUpper = new System.Windows.Forms.Label();
            this.numericUpDownUpperBackgroundWindow = new System.Windows.Forms.NumericUpDown();
            this.labelPeakROIWidth = new System.Windows.Forms.Label();
            this.comboBoxPeakROIWidthConfidence = new System.Windows.Forms.ComboBox();
            this.labelCritical = new System.Windows.Forms.Label();
            this.comboBoxCriticalConfidence = new System.Windows.Forms.ComboBox();
            this.labelConfidence = new System.Windows.Forms.Label();
            this.comboBoxConfidenceConfidence = new System.Windows.Forms.ComboBox();
            this.labelContainer = new System.Windows.Forms.Label();
            this.comboBoxContainer = new System.Windows.Forms.ComboBox();
            this.labelBeakerVolume = new System.Windows.Forms.Label();
            this.numericUpDownBeakerVolume = new System.Windows.Forms.NumericUpDown();
            this.labelBeakerWeight = new System.Windows.Forms.Label();
            this.numericUpDownBeakerWeight = new System.Windows.Forms.NumericUpDown();
            this.groupBoxBackground.SuspendLayout();
            this.groupBoxConfidence.SuspendLayout();
            this.groupBoxSample.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLowerBackgroundWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpperBackgroundWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBeakerVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBeakerWeight)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxBackground
            // 
            this.groupBoxBackground.Controls.Add(this.labelLower);
            this.groupBoxBackground.Controls.Add(this.numericUpDownLowerBackgroundWindow);
            this.groupBoxBackground.Controls.Add(this.labelUpper);
            this.groupBoxBackground.Controls.Add(this.numericUpDownUpperBackgroundWindow);
            this.groupBoxBackground.Location = new System.Drawing.Point(12, 12);
            this.groupBoxBackground.Name = "groupBoxBackground";
            this.groupBoxBackground.Size = new System.Drawing.Size(280, 78);
            this.groupBoxBackground.TabIndex = 0;
            this.groupBoxBackground.TabStop = false;
            this.groupBoxBackground.Text = "Background windows";
            // 
            // groupBoxConfidence
            // 
            this.groupBoxConfidence.Controls.Add(this.labelPeakROIWidth);
            this.groupBoxConfidence.Controls.Add(this.comboBoxPeakROIWidthConfidence);
            this.groupBoxConfidence.Controls.Add(this.labelCritical);
            this.groupBoxConfidence.Controls.Add(this.comboBoxCriticalConfidence);
            this.groupBoxConfidence.Controls.Add(this.labelConfidence);
            this.groupBoxConfidence.Controls.Add(this.comboBoxConfidenceConfidence);
            this.groupBoxConfidence.Location = new System.Drawing.Point(12, 96);
            this.groupBoxConfidence.Name = "groupBoxConfidence";
            this.groupBoxConfidence.Size = new System.Drawing.Size(280, 106);
            this.groupBoxConfidence.TabIndex = 1;
            this.groupBoxConfidence.TabStop = false;
            this.groupBoxConfidence.Text = "Confidence levels";
            // 
            // groupBoxSample
            // 
            this.groupBoxSample.Controls.Add(this.labelContainer);
            this.groupBoxSample.Controls.Add(this.comboBoxContainer);
            this.groupBoxSample.Controls.Add(this.labelBeakerVolume);
            this.groupBoxSample.Controls.Add(this.numericUpDownBeakerVolume);
            this.groupBoxSample.Controls.Add(this.labelBeakerWeight);
            this.groupBoxSample.Controls.Add(this.numericUpDownBeakerWeight);
            this.groupBoxSample.Location = new System.Drawing.Point(12, 208);
            this.groupBoxSample.Name = "groupBoxSample";
            this.groupBoxSample.Size = new System.Drawing.Size(280, 106);
            this.groupBoxSample.TabIndex = 2;
            this.groupBoxSample.TabStop = false;
            this.groupBoxSample.Text = "Sample";
            // 
            // labelLower
            // 
            this.labelLower.AutoSize = true;
            this.labelLower.Location = new System.Drawing.Point(10, 22);
            this.labelLower.Name = "labelLower";
            this.labelLower.Size = new System.Drawing.Size(76, 13);
            this.labelLower.TabIndex = 0;
            this.labelLower.Text = "Lower (keV):";
            // 
            // numericUpDownLowerBackgroundWindow
            // 
            this.numericUpDownLowerBackgroundWindow.DecimalPlaces = 1;
            this.numericUpDownLowerBackgroundWindow.Location = new System.Drawing.Point(150, 20);
            this.numericUpDownLowerBackgroundWindow.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownLowerBackgroundWindow.Name = "numericUpDownLowerBackgroundWindow";
            this.numericUpDownLowerBackgroundWindow.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownLowerBackgroundWindow.TabIndex = 1;
            this.numericUpDownLowerBackgroundWindow.ValueChanged += new System.EventHandler(this.OptionChanged);
            // 
            // labelUpper
            // 
            this.labelUpper.AutoSize = true;
            this.labelUpper.Location = new System.Drawing.Point(10, 48);
            this.labelUpper.Name = "labelUpper";
            this.labelUpper.Size = new System.Drawing.Size(76, 13);
            this.labelUpper.TabIndex = 2;
            this.labelUpper.Text = "Upper (keV):";
            // 
            // numericUpDownUpperBackgroundWindow
            // 
            this.numericUpDownUpperBackgroundWindow.DecimalPlaces = 1;
            this.numericUpDownUpperBackgroundWindow.Location = new System.Drawing.Point(150, 46);
            this.numericUpDownUpperBackgroundWindow.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownUpperBackgroundWindow.Name = "numericUpDownUpperBackgroundWindow";
            this.numericUpDownUpperBackgroundWindow.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownUpperBackgroundWindow.TabIndex = 3;
            this.numericUpDownUpperBackgroundWindow.ValueChanged += new System.EventHandler(this.OptionChanged);
            // 
            // labelPeakROIWidth
            // 
            this.labelPeakROIWidth.AutoSize = true;
            this.labelPeakROIWidth.Location = new System.Drawing.Point(10, 22);
            this.labelPeakROIWidth.Name = "labelPeakROIWidth";
            this.labelPeakROIWidth.Size = new System.Drawing.Size(94, 13);
            this.labelPeakROIWidth.TabIndex = 0;
            this.labelPeakROIWidth.Text = "Peak ROI width:";
            // 
            // comboBoxPeakROIWidthConfidence
            // 
            this.comboBoxPeakROIWidthConfidence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPeakROIWidthConfidence.FormattingEnabled = true;
            this.comboBoxPeakROIWidthConfidence.Location = new System.Drawing.Point(150, 19);
            this.comboBoxPeakROIWidthConfidence.Name = "comboBoxPeakROIWidthConfidence";
            this.comboBoxPeakROIWidthConfidence.Size = new System.Drawing.Size(80, 21);
            this.comboBoxPeakROIWidthConfidence.TabIndex = 1;
            this.comboBoxPeakROIWidthConfidence.SelectedIndexChanged += new System.EventHandler(this.OptionChanged);
            // 
            // labelCritical
            // 
            this.labelCritical.AutoSize = true;
            this.labelCritical.Location = new System.Drawing.Point(10, 49);
            this.labelCritical.Name = "labelCritical";
            this.labelCritical.Size = new System.Drawing.Size(94, 13);
            this.labelCritical.TabIndex = 2;
            this.labelCritical.Text = "Critical limit:";
            // 
            // comboBoxCriticalConfidence
            // 
            this.comboBoxCriticalConfidence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCriticalConfidence.FormattingEnabled = true;
            this.comboBoxCriticalConfidence.Location = new System.Drawing.Point(150, 46);
            this.comboBoxCriticalConfidence.Name = "comboBoxCriticalConfidence";
            this.comboBoxCriticalConfidence.Size = new System.Drawing.Size(80, 21);
            this.comboBoxCriticalConfidence.TabIndex = 3;
            this.comboBoxCriticalConfidence.SelectedIndexChanged += new System.EventHandler(this.OptionChanged);
            // 
            // labelConfidence
            // 
            this.labelConfidence.AutoSize = true;
            this.labelConfidence.Location = new System.Drawing.Point(10, 76);
            this.labelConfidence.Name = "labelConfidence";
            this.labelConfidence.Size = new System.Drawing.Size(112, 13);
            this.labelConfidence.TabIndex = 4;
            this.labelConfidence.Text = "Confidence limits:";
            // 
            // comboBoxConfidenceConfidence
            // 
            this.comboBoxConfidenceConfidence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxConfidenceConfidence.FormattingEnabled = true;
            this.comboBoxConfidenceConfidence.Location = new System.Drawing.Point(150, 73);
            this.comboBoxConfidenceConfidence.Name = "comboBoxConfidenceConfidence";
            this.comboBoxConfidenceConfidence.Size = new System.Drawing.Size(80, 21);
            this.comboBoxConfidenceConfidence.TabIndex = 5;
            this.comboBoxConfidenceConfidence.SelectedIndexChanged += new System.EventHandler(this.OptionChanged);
            // 
            // labelContainer
            // 
            this.labelContainer.AutoSize = true;
            this.labelContainer.Location = new System.Drawing.Point(10, 22);
            this.labelContainer.Name = "labelContainer";
            this.labelContainer.Size = new System.Drawing.Size(64, 13);
            this.labelContainer.TabIndex = 0;
            this.labelContainer.Text = "Container:";
            // 
            // comboBoxContainer
            // 
            this.comboBoxContainer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContainer.FormattingEnabled = true;
            this.comboBoxContainer.Location = new System.Drawing.Point(150, 19);
            this.comboBoxContainer.Name = "comboBoxContainer";
            this.comboBoxContainer.Size = new System.Drawing.Size(120, 21);
            this.comboBoxContainer.TabIndex = 1;
            this.comboBoxContainer.SelectedIndexChanged += new System.EventHandler(this.OptionChanged);
            // 
            // labelBeakerVolume
            // 
            this.labelBeakerVolume.AutoSize = true;
            this.labelBeakerVolume.Location = new System.Drawing.Point(10, 49);
            this.labelBeakerVolume.Name = "labelBeakerVolume";
            this.labelBeakerVolume.Size = new System.Drawing.Size(70, 13);
            this.labelBeakerVolume.TabIndex = 2;
            this.labelBeakerVolume.Text = "Volume (l):";
            // 
            // numericUpDownBeakerVolume
            // 
            this.numericUpDownBeakerVolume.DecimalPlaces = 3;
            this.numericUpDownBeakerVolume.Location = new System.Drawing.Point(150, 47);
            this.numericUpDownBeakerVolume.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownBeakerVolume.Name = "numericUpDownBeakerVolume";
            this.numericUpDownBeakerVolume.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownBeakerVolume.TabIndex = 3;
            this.numericUpDownBeakerVolume.ValueChanged += new System.EventHandler(this.OptionChanged);
            // 
            // labelBeakerWeight
            // 
            this.labelBeakerWeight.AutoSize = true;
            this.labelBeakerWeight.Location = new System.Drawing.Point(10, 75);
            this.labelBeakerWeight.Name = "labelBeakerWeight";
            this.labelBeakerWeight.Size = new System.Drawing.Size(76, 13);
            this.labelBeakerWeight.TabIndex = 4;
            this.labelBeakerWeight.Text = "Weight (kg):";
            // 
            // numericUpDownBeakerWeight
            // 
            this.numericUpDownBeakerWeight.DecimalPlaces = 3;
            this.numericUpDownBeakerWeight.Location = new System.Drawing.Point(150, 73);
            this.numericUpDownBeakerWeight.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownBeakerWeight.Name = "numericUpDownBeakerWeight";
            this.numericUpDownBeakerWeight.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownBeakerWeight.TabIndex = 5;
            this.numericUpDownBeakerWeight.ValueChanged += new System.EventHandler(this.OptionChanged);
            // 
            // ActivityAnalysisOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 326);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ActivityAnalysisOptionsForm";
            this.ShowInTaskbar = false;
            this.Text = "Activity Analysis Options";
            this.Controls.Add(this.groupBoxSample);
            this.Controls.Add(this.groupBoxConfidence);
            this.Controls.Add(this.groupBoxBackground);
            this.groupBoxBackground.ResumeLayout(false);
            this.groupBoxBackground.PerformLayout();
            this.groupBoxConfidence.ResumeLayout(false);
            this.groupBoxConfidence.PerformLayout();
            this.groupBoxSample.ResumeLayout(false);
            this.groupBoxSample.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLowerBackgroundWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpperBackgroundWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBeakerVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBeakerWeight)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxBackground;
        private System.Windows.Forms.GroupBox groupBoxConfidence;
        private System.Windows.Forms.GroupBox groupBoxSample;
        private System.Windows.Forms.Label labelLower;
        private System.Windows.Forms.NumericUpDown numericUpDownLowerBackgroundWindow;
        private System.Windows.Forms.Label labelUpper;
        private System.Windows.Forms.NumericUpDown numericUpDownUpperBackgroundWindow;
        private System.Windows.Forms.Label labelPeakROIWidth;
        private System.Windows.Forms.ComboBox comboBoxPeakROIWidthConfidence;
        private System.Windows.Forms.Label labelCritical;
        private System.Windows.Forms.ComboBox comboBoxCriticalConfidence;
        private System.Windows.Forms.Label labelConfidence;
        private System.Windows.Forms.ComboBox comboBoxConfidenceConfidence;
        private System.Windows.Forms.Label labelContainer;
        private System.Windows.Forms.ComboBox comboBoxContainer;
        private System.Windows.Forms.Label labelBeakerVolume;
        private System.Windows.Forms.NumericUpDown numericUpDownBeakerVolume;
        private System.Windows.Forms.Label labelBeakerWeight;
        private System.Windows.Forms.NumericUpDown numericUpDownBeakerWeight;
    }
}
