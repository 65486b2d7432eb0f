namespace USBSpect
{
    partial class SigmaConfiguration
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gainLabel = new System.Windows.Forms.Label();
            this.biasLabel = new System.Windows.Forms.Label();
            this.gainNumeric = new System.Windows.Forms.NumericUpDown();
            this.biasNumeric = new System.Windows.Forms.NumericUpDown();
            this.writeGainButton = new System.Windows.Forms.Button();
            this.writeBiasButton = new System.Windows.Forms.Button();
            this.incGainButton = new System.Windows.Forms.Button();
            this.incBiasButton = new System.Windows.Forms.Button();
            this.decGainButton = new System.Windows.Forms.Button();
            this.decBiasButton = new System.Windows.Forms.Button();
            this.statusText = new System.Windows.Forms.TextBox();
            this.currentGainLabel = new System.Windows.Forms.Label();
            this.currentBiasLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.currentSerialLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lldLabel = new System.Windows.Forms.Label();
            this.currentLLDLabel = new System.Windows.Forms.Label();
            this.lldNumeric = new System.Windows.Forms.NumericUpDown();
            this.decLLDButton = new System.Windows.Forms.Button();
            this.writeLLDButton = new System.Windows.Forms.Button();
            this.incLLDButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gainNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.biasNumeric)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lldNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // gainLabel
            // 
            this.gainLabel.AutoSize = true;
            this.gainLabel.Location = new System.Drawing.Point(5, 55);
            this.gainLabel.Name = "gainLabel";
            this.gainLabel.Size = new System.Drawing.Size(32, 13);
            this.gainLabel.TabIndex = 0;
            this.gainLabel.Text = "Gain:";
            // 
            // biasLabel
            // 
            this.biasLabel.AutoSize = true;
            this.biasLabel.Location = new System.Drawing.Point(5, 84);
            this.biasLabel.Name = "biasLabel";
            this.biasLabel.Size = new System.Drawing.Size(30, 13);
            this.biasLabel.TabIndex = 1;
            this.biasLabel.Text = "Bias:";
            // 
            // gainNumeric
            // 
            this.gainNumeric.Location = new System.Drawing.Point(131, 53);
            this.gainNumeric.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.gainNumeric.Name = "gainNumeric";
            this.gainNumeric.Size = new System.Drawing.Size(71, 20);
            this.gainNumeric.TabIndex = 3;
            // 
            // biasNumeric
            // 
            this.biasNumeric.Location = new System.Drawing.Point(131, 82);
            this.biasNumeric.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.biasNumeric.Name = "biasNumeric";
            this.biasNumeric.Size = new System.Drawing.Size(71, 20);
            this.biasNumeric.TabIndex = 4;
            // 
            // writeGainButton
            // 
            this.writeGainButton.Location = new System.Drawing.Point(217, 50);
            this.writeGainButton.Name = "writeGainButton";
            this.writeGainButton.Size = new System.Drawing.Size(44, 23);
            this.writeGainButton.TabIndex = 5;
            this.writeGainButton.Text = "Write";
            this.writeGainButton.UseVisualStyleBackColor = true;
            this.writeGainButton.Click += new System.EventHandler(this.writeGainButton_Click);
            // 
            // writeBiasButton
            // 
            this.writeBiasButton.Location = new System.Drawing.Point(217, 79);
            this.writeBiasButton.Name = "writeBiasButton";
            this.writeBiasButton.Size = new System.Drawing.Size(44, 23);
            this.writeBiasButton.TabIndex = 6;
            this.writeBiasButton.Text = "Write";
            this.writeBiasButton.UseVisualStyleBackColor = true;
            this.writeBiasButton.Click += new System.EventHandler(this.writeBiasButton_Click);
            // 
            // incGainButton
            // 
            this.incGainButton.Location = new System.Drawing.Point(267, 50);
            this.incGainButton.Name = "incGainButton";
            this.incGainButton.Size = new System.Drawing.Size(35, 23);
            this.incGainButton.TabIndex = 7;
            this.incGainButton.Text = "Inc";
            this.incGainButton.UseVisualStyleBackColor = true;
            this.incGainButton.Click += new System.EventHandler(this.incGainButton_Click);
            // 
            // incBiasButton
            // 
            this.incBiasButton.Location = new System.Drawing.Point(267, 79);
            this.incBiasButton.Name = "incBiasButton";
            this.incBiasButton.Size = new System.Drawing.Size(35, 23);
            this.incBiasButton.TabIndex = 8;
            this.incBiasButton.Text = "Inc";
            this.incBiasButton.UseVisualStyleBackColor = true;
            this.incBiasButton.Click += new System.EventHandler(this.incBiasButton_Click);
            // 
            // decGainButton
            // 
            this.decGainButton.Location = new System.Drawing.Point(308, 50);
            this.decGainButton.Name = "decGainButton";
            this.decGainButton.Size = new System.Drawing.Size(35, 23);
            this.decGainButton.TabIndex = 9;
            this.decGainButton.Text = "Dec";
            this.decGainButton.UseVisualStyleBackColor = true;
            this.decGainButton.Click += new System.EventHandler(this.decGainButton_Click);
            // 
            // decBiasButton
            // 
            this.decBiasButton.Location = new System.Drawing.Point(308, 79);
            this.decBiasButton.Name = "decBiasButton";
            this.decBiasButton.Size = new System.Drawing.Size(35, 23);
            this.decBiasButton.TabIndex = 10;
            this.decBiasButton.Text = "Dec";
            this.decBiasButton.UseVisualStyleBackColor = true;
            this.decBiasButton.Click += new System.EventHandler(this.decBiasButton_Click);
            // 
            // statusText
            // 
            this.statusText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusText.Location = new System.Drawing.Point(6, 148);
            this.statusText.Multiline = true;
            this.statusText.Name = "statusText";
            this.statusText.ReadOnly = true;
            this.statusText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.statusText.Size = new System.Drawing.Size(337, 104);
            this.statusText.TabIndex = 11;
            // 
            // currentGainLabel
            // 
            this.currentGainLabel.AutoSize = true;
            this.currentGainLabel.Location = new System.Drawing.Point(66, 55);
            this.currentGainLabel.Name = "currentGainLabel";
            this.currentGainLabel.Size = new System.Drawing.Size(59, 13);
            this.currentGainLabel.TabIndex = 12;
            this.currentGainLabel.Text = "(Unknown)";
            // 
            // currentBiasLabel
            // 
            this.currentBiasLabel.AutoSize = true;
            this.currentBiasLabel.Location = new System.Drawing.Point(66, 84);
            this.currentBiasLabel.Name = "currentBiasLabel";
            this.currentBiasLabel.Size = new System.Drawing.Size(59, 13);
            this.currentBiasLabel.TabIndex = 13;
            this.currentBiasLabel.Text = "(Unknown)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Serial No.";
            // 
            // currentSerialLabel
            // 
            this.currentSerialLabel.AutoSize = true;
            this.currentSerialLabel.Location = new System.Drawing.Point(66, 26);
            this.currentSerialLabel.Name = "currentSerialLabel";
            this.currentSerialLabel.Size = new System.Drawing.Size(59, 13);
            this.currentSerialLabel.TabIndex = 23;
            this.currentSerialLabel.Text = "(Unknown)";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lldLabel);
            this.groupBox1.Controls.Add(this.currentLLDLabel);
            this.groupBox1.Controls.Add(this.lldNumeric);
            this.groupBox1.Controls.Add(this.decLLDButton);
            this.groupBox1.Controls.Add(this.writeLLDButton);
            this.groupBox1.Controls.Add(this.incLLDButton);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.currentSerialLabel);
            this.groupBox1.Controls.Add(this.gainLabel);
            this.groupBox1.Controls.Add(this.biasLabel);
            this.groupBox1.Controls.Add(this.currentBiasLabel);
            this.groupBox1.Controls.Add(this.gainNumeric);
            this.groupBox1.Controls.Add(this.currentGainLabel);
            this.groupBox1.Controls.Add(this.biasNumeric);
            this.groupBox1.Controls.Add(this.statusText);
            this.groupBox1.Controls.Add(this.writeGainButton);
            this.groupBox1.Controls.Add(this.decBiasButton);
            this.groupBox1.Controls.Add(this.writeBiasButton);
            this.groupBox1.Controls.Add(this.decGainButton);
            this.groupBox1.Controls.Add(this.incGainButton);
            this.groupBox1.Controls.Add(this.incBiasButton);
            this.groupBox1.Location = new System.Drawing.Point(12, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(352, 258);
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sigma / TN15";
            // 
            // lldLabel
            // 
            this.lldLabel.AutoSize = true;
            this.lldLabel.Location = new System.Drawing.Point(5, 113);
            this.lldLabel.Name = "lldLabel";
            this.lldLabel.Size = new System.Drawing.Size(30, 13);
            this.lldLabel.TabIndex = 24;
            this.lldLabel.Text = "LLD:";
            // 
            // currentLLDLabel
            // 
            this.currentLLDLabel.AutoSize = true;
            this.currentLLDLabel.Location = new System.Drawing.Point(66, 113);
            this.currentLLDLabel.Name = "currentLLDLabel";
            this.currentLLDLabel.Size = new System.Drawing.Size(59, 13);
            this.currentLLDLabel.TabIndex = 29;
            this.currentLLDLabel.Text = "(Unknown)";
            // 
            // lldNumeric
            // 
            this.lldNumeric.Location = new System.Drawing.Point(131, 111);
            this.lldNumeric.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.lldNumeric.Name = "lldNumeric";
            this.lldNumeric.Size = new System.Drawing.Size(71, 20);
            this.lldNumeric.TabIndex = 25;
            // 
            // decLLDButton
            // 
            this.decLLDButton.Location = new System.Drawing.Point(308, 108);
            this.decLLDButton.Name = "decLLDButton";
            this.decLLDButton.Size = new System.Drawing.Size(35, 23);
            this.decLLDButton.TabIndex = 28;
            this.decLLDButton.Text = "Dec";
            this.decLLDButton.UseVisualStyleBackColor = true;
            this.decLLDButton.Click += new System.EventHandler(this.decLLDButton_Click);
            // 
            // writeLLDButton
            // 
            this.writeLLDButton.Location = new System.Drawing.Point(217, 108);
            this.writeLLDButton.Name = "writeLLDButton";
            this.writeLLDButton.Size = new System.Drawing.Size(44, 23);
            this.writeLLDButton.TabIndex = 26;
            this.writeLLDButton.Text = "Write";
            this.writeLLDButton.UseVisualStyleBackColor = true;
            this.writeLLDButton.Click += new System.EventHandler(this.writeLLDButton_Click);
            // 
            // incLLDButton
            // 
            this.incLLDButton.Location = new System.Drawing.Point(267, 108);
            this.incLLDButton.Name = "incLLDButton";
            this.incLLDButton.Size = new System.Drawing.Size(35, 23);
            this.incLLDButton.TabIndex = 27;
            this.incLLDButton.Text = "Inc";
            this.incLLDButton.UseVisualStyleBackColor = true;
            this.incLLDButton.Click += new System.EventHandler(this.incLLDButton_Click);
            // 
            // SigmaConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(376, 279);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SigmaConfiguration";
            this.Text = "Sigma Configuration 1.0.0";
            ((System.ComponentModel.ISupportInitialize)(this.gainNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.biasNumeric)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lldNumeric)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label gainLabel;
        private System.Windows.Forms.Label biasLabel;
        private System.Windows.Forms.NumericUpDown gainNumeric;
        private System.Windows.Forms.NumericUpDown biasNumeric;
        private System.Windows.Forms.Button writeGainButton;
        private System.Windows.Forms.Button writeBiasButton;
        private System.Windows.Forms.Button incGainButton;
        private System.Windows.Forms.Button incBiasButton;
        private System.Windows.Forms.Button decGainButton;
        private System.Windows.Forms.Button decBiasButton;
        private System.Windows.Forms.TextBox statusText;
        private System.Windows.Forms.Label currentGainLabel;
        private System.Windows.Forms.Label currentBiasLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label currentSerialLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lldLabel;
        private System.Windows.Forms.Label currentLLDLabel;
        private System.Windows.Forms.NumericUpDown lldNumeric;
        private System.Windows.Forms.Button decLLDButton;
        private System.Windows.Forms.Button writeLLDButton;
        private System.Windows.Forms.Button incLLDButton;
    }
}
