namespace USBSpect
{
    partial class PeakAnalysisOptionsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.numericUpDownEnergyMax = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownEnergyMin = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownMinimumIntensity = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.numericUpDownFWnMN = new System.Windows.Forms.NumericUpDown();
            this.textBoxMinHalfLife = new System.Windows.Forms.TextBox();
            this.textBoxMaxHalfLife = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.comboBoxMinHalfLifeUnits = new System.Windows.Forms.ComboBox();
            this.comboBoxMaxHalfLifeUnits = new System.Windows.Forms.ComboBox();
            this.labelUpperBackground = new System.Windows.Forms.Label();
            this.labelLowerBackground = new System.Windows.Forms.Label();
            this.numericUpDownUpperBackgroundWindow = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.comboBoxPeakROIWidthConfidence = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.comboBoxConfidenceConfidence = new System.Windows.Forms.ComboBox();
            this.comboBoxCriticalConfidence = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.numericUpDownLowerBackgroundWindow = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEnergyMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEnergyMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinimumIntensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFWnMN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpperBackgroundWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLowerBackgroundWindow)).BeginInit();
            this.SuspendLayout();
            // 
            // numericUpDownEnergyMax
            // 
            this.numericUpDownEnergyMax.Increment = new decimal(new int[] {10, 0, 0, 0});
            this.numericUpDownEnergyMax.Location = new System.Drawing.Point(242, 230);
            this.numericUpDownEnergyMax.Maximum = new decimal(new int[] {4000, 0, 0, 0});
            this.numericUpDownEnergyMax.Name = "numericUpDownEnergyMax";
            this.numericUpDownEnergyMax.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownEnergyMax.TabIndex = 11;
            this.numericUpDownEnergyMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownEnergyMax, "Energy lines with an energy greater than this are not shown in the list or included in the analysis unless explicitly checked in the list");
            this.numericUpDownEnergyMax.Value = new decimal(new int[] {3000, 0, 0, 0});
            this.numericUpDownEnergyMax.ValueChanged += new System.EventHandler(this.numericUpDownEnergyMax_ValueChanged);
            // 
            // numericUpDownEnergyMin
            // 
            this.numericUpDownEnergyMin.Increment = new decimal(new int[] {10, 0, 0, 0});
            this.numericUpDownEnergyMin.Location = new System.Drawing.Point(156, 230);
            this.numericUpDownEnergyMin.Maximum = new decimal(new int[] {4000, 0, 0, 0});
            this.numericUpDownEnergyMin.Name = "numericUpDownEnergyMin";
            this.numericUpDownEnergyMin.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownEnergyMin.TabIndex = 10;
            this.numericUpDownEnergyMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownEnergyMin, "Energy lines with an energy less than this are not shown in the list or included in the analysis unless explicitly checked in the list");
            this.numericUpDownEnergyMin.Value = new decimal(new int[] {30, 0, 0, 0});
            this.numericUpDownEnergyMin.ValueChanged += new System.EventHandler(this.numericUpDownEnergyMin_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 229);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(43, 13);
            this.label6.TabIndex = 20;
            this.label6.Text = "Energy:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(225, 206);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(15, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "%";
            // 
            // numericUpDownMinimumIntensity
            // 
            this.numericUpDownMinimumIntensity.DecimalPlaces = 4;
            this.numericUpDownMinimumIntensity.Location = new System.Drawing.Point(156, 204);
            this.numericUpDownMinimumIntensity.Name = "numericUpDownMinimumIntensity";
            this.numericUpDownMinimumIntensity.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownMinimumIntensity.TabIndex = 9;
            this.numericUpDownMinimumIntensity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownMinimumIntensity, "Energy lines with a relative intensity less than this are not shown in the list or included in the analysis unless explicitly checked in the list");
            this.numericUpDownMinimumIntensity.ValueChanged += new System.EventHandler(this.numericUpDownMinimumIntensity_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 206);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(92, 13);
            this.label5.TabIndex = 17;
            this.label5.Text = "Minimum intensity:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 154);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Minimum Half Life";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(227, 232);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(16, 13);
            this.label7.TabIndex = 23;
            this.label7.Text = "to";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(313, 232);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(26, 13);
            this.label8.TabIndex = 24;
            this.label8.Text = "keV";
            // 
            // numericUpDownFWnMN
            // 
            this.numericUpDownFWnMN.DecimalPlaces = 2;
            this.numericUpDownFWnMN.Increment = new decimal(new int[] {1, 0, 0, 131072});
            this.numericUpDownFWnMN.Location = new System.Drawing.Point(156, 256);
            this.numericUpDownFWnMN.Maximum = new decimal(new int[] {49, 0, 0, 131072});
            this.numericUpDownFWnMN.Minimum = new decimal(new int[] {1, 0, 0, 131072});
            this.numericUpDownFWnMN.Name = "numericUpDownFWnMN";
            this.numericUpDownFWnMN.Size = new System.Drawing.Size(66, 20);
            this.numericUpDownFWnMN.TabIndex = 12;
            this.numericUpDownFWnMN.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownFWnMN, "The proportion of maximum for the second full width value (FWnM) in the analysis");
            this.numericUpDownFWnMN.Value = new decimal(new int[] {1, 0, 0, 65536});
            this.numericUpDownFWnMN.ValueChanged += new System.EventHandler(this.numericUpDownFWnMN_ValueChanged);
            // 
            // textBoxMinHalfLife
            // 
            this.textBoxMinHalfLife.Location = new System.Drawing.Point(156, 151);
            this.textBoxMinHalfLife.Name = "textBoxMinHalfLife";
            this.textBoxMinHalfLife.Size = new System.Drawing.Size(65, 20);
            this.textBoxMinHalfLife.TabIndex = 5;
            this.textBoxMinHalfLife.Text = "0";
            this.textBoxMinHalfLife.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.textBoxMinHalfLife, "Filter above minimum half-life (0 disables limit)");
            this.textBoxMinHalfLife.TextChanged += new System.EventHandler(this.textBoxMinHalfLife_TextChanged);
            this.textBoxMinHalfLife.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxMinHalfLife_Validating);
            // 
            // textBoxMaxHalfLife
            // 
            this.textBoxMaxHalfLife.Location = new System.Drawing.Point(156, 178);
            this.textBoxMaxHalfLife.Name = "textBoxMaxHalfLife";
            this.textBoxMaxHalfLife.Size = new System.Drawing.Size(65, 20);
            this.textBoxMaxHalfLife.TabIndex = 7;
            this.textBoxMaxHalfLife.Text = "0";
            this.textBoxMaxHalfLife.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.textBoxMaxHalfLife, "Filter below maximum half-life (0 disables limit)");
            this.textBoxMaxHalfLife.TextChanged += new System.EventHandler(this.textBoxMaxHalfLife_TextChanged);
            this.textBoxMaxHalfLife.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxMaxHalfLife_Validating);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(12, 258);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(131, 13);
            this.label10.TabIndex = 28;
            this.label10.Text = "Second proportion of max:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 152);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 19);
            this.label3.TabIndex = 43;
            this.label3.Text = "Minimum Half-Life";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(12, 181);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(93, 19);
            this.label14.TabIndex = 44;
            this.label14.Text = "Maximum Half-Life";
            // 
            // comboBoxMinHalfLifeUnits
            // 
            this.comboBoxMinHalfLifeUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMinHalfLifeUnits.FormattingEnabled = true;
            this.comboBoxMinHalfLifeUnits.Location = new System.Drawing.Point(225, 151);
            this.comboBoxMinHalfLifeUnits.Name = "comboBoxMinHalfLifeUnits";
            this.comboBoxMinHalfLifeUnits.Size = new System.Drawing.Size(82, 21);
            this.comboBoxMinHalfLifeUnits.TabIndex = 6;
            this.comboBoxMinHalfLifeUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxMinHalfLifeUnits_SelectedIndexChanged);
            // 
            // comboBoxMaxHalfLifeUnits
            // 
            this.comboBoxMaxHalfLifeUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaxHalfLifeUnits.FormattingEnabled = true;
            this.comboBoxMaxHalfLifeUnits.Location = new System.Drawing.Point(225, 178);
            this.comboBoxMaxHalfLifeUnits.Name = "comboBoxMaxHalfLifeUnits";
            this.comboBoxMaxHalfLifeUnits.Size = new System.Drawing.Size(82, 21);
            this.comboBoxMaxHalfLifeUnits.TabIndex = 8;
            this.comboBoxMaxHalfLifeUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxMaxHalfLifeUnits_SelectedIndexChanged);
            // 
            // labelUpperBackground
            // 
            this.labelUpperBackground.AutoSize = true;
            this.labelUpperBackground.Location = new System.Drawing.Point(254, 35);
            this.labelUpperBackground.Name = "labelUpperBackground";
            this.labelUpperBackground.Size = new System.Drawing.Size(47, 13);
            this.labelUpperBackground.TabIndex = 77;
            this.labelUpperBackground.Text = "(10 keV)";
            // 
            // labelLowerBackground
            // 
            this.labelLowerBackground.AutoSize = true;
            this.labelLowerBackground.Location = new System.Drawing.Point(254, 9);
            this.labelLowerBackground.Name = "labelLowerBackground";
            this.labelLowerBackground.Size = new System.Drawing.Size(47, 13);
            this.labelLowerBackground.TabIndex = 76;
            this.labelLowerBackground.Text = "(10 keV)";
            // 
            // numericUpDownUpperBackgroundWindow
            // 
            this.numericUpDownUpperBackgroundWindow.DecimalPlaces = 2;
            this.numericUpDownUpperBackgroundWindow.Location = new System.Drawing.Point(156, 33);
            this.numericUpDownUpperBackgroundWindow.Maximum = new decimal(new int[] {9999, 0, 0, 131072});
            this.numericUpDownUpperBackgroundWindow.Minimum = new decimal(new int[] {1, 0, 0, 65536});
            this.numericUpDownUpperBackgroundWindow.Name = "numericUpDownUpperBackgroundWindow";
            this.numericUpDownUpperBackgroundWindow.Size = new System.Drawing.Size(63, 20);
            this.numericUpDownUpperBackgroundWindow.TabIndex = 1;
            this.numericUpDownUpperBackgroundWindow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownUpperBackgroundWindow.Value = new decimal(new int[] {10, 0, 0, 0});
            this.numericUpDownUpperBackgroundWindow.ValueChanged += new System.EventHandler(this.numericUpDownUpperBackgroundWindow_ValueChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(12, 35);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(139, 13);
            this.label15.TabIndex = 74;
            this.label15.Text = "Upper Background window:";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(222, 35);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(26, 13);
            this.label16.TabIndex = 75;
            this.label16.Text = "keV";
            // 
            // comboBoxPeakROIWidthConfidence
            // 
            this.comboBoxPeakROIWidthConfidence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPeakROIWidthConfidence.FormatString = "P2";
            this.comboBoxPeakROIWidthConfidence.FormattingEnabled = true;
            this.comboBoxPeakROIWidthConfidence.Location = new System.Drawing.Point(156, 59);
            this.comboBoxPeakROIWidthConfidence.Name = "comboBoxPeakROIWidthConfidence";
            this.comboBoxPeakROIWidthConfidence.Size = new System.Drawing.Size(76, 21);
            this.comboBoxPeakROIWidthConfidence.TabIndex = 2;
            this.comboBoxPeakROIWidthConfidence.SelectedIndexChanged += new System.EventHandler(this.comboBoxPeakROIWidthConfidence_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 62);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(115, 13);
            this.label13.TabIndex = 73;
            this.label13.Text = "Peak ROI width factor:";
            // 
            // comboBoxConfidenceConfidence
            // 
            this.comboBoxConfidenceConfidence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxConfidenceConfidence.FormatString = "P2";
            this.comboBoxConfidenceConfidence.FormattingEnabled = true;
            this.comboBoxConfidenceConfidence.Location = new System.Drawing.Point(156, 121);
            this.comboBoxConfidenceConfidence.Name = "comboBoxConfidenceConfidence";
            this.comboBoxConfidenceConfidence.Size = new System.Drawing.Size(76, 21);
            this.comboBoxConfidenceConfidence.TabIndex = 4;
            this.comboBoxConfidenceConfidence.SelectedIndexChanged += new System.EventHandler(this.comboBoxConfidenceConfidence_SelectedIndexChanged);
            // 
            // comboBoxCriticalConfidence
            // 
            this.comboBoxCriticalConfidence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCriticalConfidence.FormatString = "P2";
            this.comboBoxCriticalConfidence.FormattingEnabled = true;
            this.comboBoxCriticalConfidence.Location = new System.Drawing.Point(156, 89);
            this.comboBoxCriticalConfidence.Name = "comboBoxCriticalConfidence";
            this.comboBoxCriticalConfidence.Size = new System.Drawing.Size(76, 21);
            this.comboBoxCriticalConfidence.TabIndex = 3;
            this.comboBoxCriticalConfidence.SelectedIndexChanged += new System.EventHandler(this.comboBoxCriticalConfidence_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(12, 124);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(121, 21);
            this.label12.TabIndex = 72;
            this.label12.Text = "Confidence limits:";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(12, 92);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(121, 18);
            this.label11.TabIndex = 71;
            this.label11.Text = "Critical limit:";
            // 
            // numericUpDownLowerBackgroundWindow
            // 
            this.numericUpDownLowerBackgroundWindow.DecimalPlaces = 2;
            this.numericUpDownLowerBackgroundWindow.Location = new System.Drawing.Point(156, 7);
            this.numericUpDownLowerBackgroundWindow.Maximum = new decimal(new int[] {9999, 0, 0, 131072});
            this.numericUpDownLowerBackgroundWindow.Minimum = new decimal(new int[] {1, 0, 0, 65536});
            this.numericUpDownLowerBackgroundWindow.Name = "numericUpDownLowerBackgroundWindow";
            this.numericUpDownLowerBackgroundWindow.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownLowerBackgroundWindow.TabIndex = 0;
            this.numericUpDownLowerBackgroundWindow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownLowerBackgroundWindow.Value = new decimal(new int[] {10, 0, 0, 0});
            this.numericUpDownLowerBackgroundWindow.ValueChanged += new System.EventHandler(this.numericUpDownLowerBackgroundWindow_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(139, 13);
            this.label1.TabIndex = 69;
            this.label1.Text = "Lower Background window:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(222, 9);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(26, 13);
            this.label9.TabIndex = 70;
            this.label9.Text = "keV";
            // 
            // PeakAnalysisOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(346, 285);
            this.Controls.Add(this.labelUpperBackground);
            this.Controls.Add(this.labelLowerBackground);
            this.Controls.Add(this.numericUpDownUpperBackgroundWindow);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.comboBoxPeakROIWidthConfidence);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.comboBoxConfidenceConfidence);
            this.Controls.Add(this.comboBoxCriticalConfidence);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.numericUpDownLowerBackgroundWindow);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.textBoxMaxHalfLife);
            this.Controls.Add(this.textBoxMinHalfLife);
            this.Controls.Add(this.comboBoxMaxHalfLifeUnits);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxMinHalfLifeUnits);
            this.Controls.Add(this.numericUpDownFWnMN);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.numericUpDownEnergyMax);
            this.Controls.Add(this.numericUpDownEnergyMin);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.numericUpDownMinimumIntensity);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label8);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PeakAnalysisOptionsForm";
            this.ShowInTaskbar = false;
            this.Text = "Peak Analysis Options";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEnergyMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEnergyMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinimumIntensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFWnMN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpperBackgroundWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLowerBackgroundWindow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.NumericUpDown numericUpDownEnergyMax;
        private System.Windows.Forms.NumericUpDown numericUpDownEnergyMin;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDownMinimumIntensity;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.NumericUpDown numericUpDownFWnMN;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxMinHalfLife;
        private System.Windows.Forms.TextBox textBoxMaxHalfLife;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox comboBoxMinHalfLifeUnits;
        private System.Windows.Forms.ComboBox comboBoxMaxHalfLifeUnits;
        private System.Windows.Forms.Label labelUpperBackground;
        private System.Windows.Forms.Label labelLowerBackground;
        private System.Windows.Forms.NumericUpDown numericUpDownUpperBackgroundWindow;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox comboBoxPeakROIWidthConfidence;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox comboBoxConfidenceConfidence;
        private System.Windows.Forms.ComboBox comboBoxCriticalConfidence;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numericUpDownLowerBackgroundWindow;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label9;
    }
}
