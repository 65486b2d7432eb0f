namespace USBSpect
{
    partial class GaussianForm
    {
        private System.ComponentModel.IContainer components;
        private C1.Win.C1Chart.C1Chart plotChart;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox statsGroup;
        private System.Windows.Forms.TextBox fwhmText;
        private System.Windows.Forms.Label fwhmTitleLabel;
        private System.Windows.Forms.TextBox sigmaText;
        private System.Windows.Forms.TextBox centroidText;
        private System.Windows.Forms.Label sigmaTitleLabel;
        private System.Windows.Forms.Label meanTitleLabel;
        private System.Windows.Forms.TextBox amplitudeText;
        private System.Windows.Forms.Label amplitudeTitleLabel;
        private System.Windows.Forms.GroupBox roiGroup;
        private System.Windows.Forms.NumericUpDown roiEndNumeric;
        private System.Windows.Forms.Label roiEndLabel;
        private System.Windows.Forms.NumericUpDown roiStartNumeric;
        private System.Windows.Forms.Label roiStartLabel;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Label roiStopKevLabel;
        private System.Windows.Forms.Label roiStartKevLabel;
        private System.Windows.Forms.Label centreEnergyLabel;
        private System.Windows.Forms.TextBox centroidEnergyText;
        private System.Windows.Forms.Label fwhmEnergyLabel;
        private System.Windows.Forms.TextBox areaText;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTip1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GaussianForm));
            this.plotChart = new C1.Win.C1Chart.C1Chart();
            this.panel1 = new System.Windows.Forms.Panel();
            this.roiGroup = new System.Windows.Forms.GroupBox();
            this.roiStopKevLabel = new System.Windows.Forms.Label();
            this.roiStartKevLabel = new System.Windows.Forms.Label();
            this.roiEndNumeric = new System.Windows.Forms.NumericUpDown();
            this.roiEndLabel = new System.Windows.Forms.Label();
            this.roiStartNumeric = new System.Windows.Forms.NumericUpDown();
            this.roiStartLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.statsGroup = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.areaText = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.centreEnergyLabel = new System.Windows.Forms.Label();
            this.centroidEnergyText = new System.Windows.Forms.TextBox();
            this.fwhmEnergyLabel = new System.Windows.Forms.Label();
            this.fwhmText = new System.Windows.Forms.TextBox();
            this.fwhmTitleLabel = new System.Windows.Forms.Label();
            this.sigmaText = new System.Windows.Forms.TextBox();
            this.centroidText = new System.Windows.Forms.TextBox();
            this.sigmaTitleLabel = new System.Windows.Forms.Label();
            this.meanTitleLabel = new System.Windows.Forms.Label();
            this.amplitudeText = new System.Windows.Forms.TextBox();
            this.amplitudeTitleLabel = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.plotChart)).BeginInit();
            this.panel1.SuspendLayout();
            this.roiGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.roiEndNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.roiStartNumeric)).BeginInit();
            this.statsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // plotChart
            // 
            this.plotChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plotChart.Location = new System.Drawing.Point(0, 0);
            this.plotChart.Name = "plotChart";
            this.plotChart.PropBag = resources.GetString("plotChart.PropBag");
            this.plotChart.Size = new System.Drawing.Size(784, 410);
            this.plotChart.TabIndex = 0;
            this.plotChart.ToolTip.Enabled = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.roiGroup);
            this.panel1.Controls.Add(this.closeButton);
            this.panel1.Controls.Add(this.statsGroup);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 410);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(784, 107);
            this.panel1.TabIndex = 1;
            // 
            // roiGroup
            // 
            this.roiGroup.Controls.Add(this.roiStopKevLabel);
            this.roiGroup.Controls.Add(this.roiStartKevLabel);
            this.roiGroup.Controls.Add(this.roiEndNumeric);
            this.roiGroup.Controls.Add(this.roiEndLabel);
            this.roiGroup.Controls.Add(this.roiStartNumeric);
            this.roiGroup.Controls.Add(this.roiStartLabel);
            this.roiGroup.Location = new System.Drawing.Point(12, 6);
            this.roiGroup.Name = "roiGroup";
            this.roiGroup.Size = new System.Drawing.Size(204, 98);
            this.roiGroup.TabIndex = 0;
            this.roiGroup.TabStop = false;
            this.roiGroup.Text = "ROI";
            // 
            // roiStopKevLabel
            // 
            this.roiStopKevLabel.AutoSize = true;
            this.roiStopKevLabel.Location = new System.Drawing.Point(122, 52);
            this.roiStopKevLabel.Name = "roiStopKevLabel";
            this.roiStopKevLabel.Size = new System.Drawing.Size(44, 13);
            this.roiStopKevLabel.TabIndex = 3;
            this.roiStopKevLabel.Text = "(--- keV)";
            // 
            // roiStartKevLabel
            // 
            this.roiStartKevLabel.AutoSize = true;
            this.roiStartKevLabel.Location = new System.Drawing.Point(122, 24);
            this.roiStartKevLabel.Name = "roiStartKevLabel";
            this.roiStartKevLabel.Size = new System.Drawing.Size(44, 13);
            this.roiStartKevLabel.TabIndex = 1;
            this.roiStartKevLabel.Text = "(--- keV)";
            // 
            // roiEndNumeric
            // 
            this.roiEndNumeric.Location = new System.Drawing.Point(64, 48);
            this.roiEndNumeric.Name = "roiEndNumeric";
            this.roiEndNumeric.Size = new System.Drawing.Size(52, 20);
            this.roiEndNumeric.TabIndex = 1;
            // 
            // roiEndLabel
            // 
            this.roiEndLabel.AutoSize = true;
            this.roiEndLabel.Location = new System.Drawing.Point(6, 52);
            this.roiEndLabel.Name = "roiEndLabel";
            this.roiEndLabel.Size = new System.Drawing.Size(48, 13);
            this.roiEndLabel.TabIndex = 2;
            this.roiEndLabel.Text = "ROI End";
            // 
            // roiStartNumeric
            // 
            this.roiStartNumeric.Location = new System.Drawing.Point(64, 22);
            this.roiStartNumeric.Name = "roiStartNumeric";
            this.roiStartNumeric.Size = new System.Drawing.Size(52, 20);
            this.roiStartNumeric.TabIndex = 0;
            // 
            // roiStartLabel
            // 
            this.roiStartLabel.AutoSize = true;
            this.roiStartLabel.Location = new System.Drawing.Point(6, 26);
            this.roiStartLabel.Name = "roiStartLabel";
            this.roiStartLabel.Size = new System.Drawing.Size(51, 13);
            this.roiStartLabel.TabIndex = 0;
            this.roiStartLabel.Text = "ROI Start";
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.Location = new System.Drawing.Point(697, 72);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // statsGroup
            // 
            this.statsGroup.Controls.Add(this.label2);
            this.statsGroup.Controls.Add(this.areaText);
            this.statsGroup.Controls.Add(this.label1);
            this.statsGroup.Controls.Add(this.centreEnergyLabel);
            this.statsGroup.Controls.Add(this.centroidEnergyText);
            this.statsGroup.Controls.Add(this.fwhmEnergyLabel);
            this.statsGroup.Controls.Add(this.fwhmText);
            this.statsGroup.Controls.Add(this.fwhmTitleLabel);
            this.statsGroup.Controls.Add(this.sigmaText);
            this.statsGroup.Controls.Add(this.centroidText);
            this.statsGroup.Controls.Add(this.sigmaTitleLabel);
            this.statsGroup.Controls.Add(this.meanTitleLabel);
            this.statsGroup.Controls.Add(this.amplitudeText);
            this.statsGroup.Controls.Add(this.amplitudeTitleLabel);
            this.statsGroup.Location = new System.Drawing.Point(222, 6);
            this.statsGroup.Name = "statsGroup";
            this.statsGroup.Size = new System.Drawing.Size(469, 98);
            this.statsGroup.TabIndex = 1;
            this.statsGroup.TabStop = false;
            this.statsGroup.Text = "Gaussian Stats";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(156, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "counts";
            // 
            // areaText
            // 
            this.areaText.Location = new System.Drawing.Point(63, 75);
            this.areaText.Name = "areaText";
            this.areaText.ReadOnly = true;
            this.areaText.Size = new System.Drawing.Size(87, 20);
            this.areaText.TabIndex = 19;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 78);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Area:";
            // 
            // centreEnergyLabel
            // 
            this.centreEnergyLabel.AutoSize = true;
            this.centreEnergyLabel.Location = new System.Drawing.Point(245, 26);
            this.centreEnergyLabel.Name = "centreEnergyLabel";
            this.centreEnergyLabel.Size = new System.Drawing.Size(29, 13);
            this.centreEnergyLabel.TabIndex = 18;
            this.centreEnergyLabel.Text = " keV";
            // 
            // centroidEnergyText
            // 
            this.centroidEnergyText.Location = new System.Drawing.Point(159, 23);
            this.centroidEnergyText.Name = "centroidEnergyText";
            this.centroidEnergyText.Size = new System.Drawing.Size(80, 20);
            this.centroidEnergyText.TabIndex = 1;
            this.toolTip1.SetToolTip(this.centroidEnergyText, "Type new value to add to Energy Calibration");
            this.centroidEnergyText.TextChanged += new System.EventHandler(this.centroidEnergyText_TextChanged);
            this.centroidEnergyText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.centroidEnergyText_KeyPress);
            this.centroidEnergyText.Validating += new System.ComponentModel.CancelEventHandler(this.centroidEnergyText_Validating);
            this.centroidEnergyText.Validated += new System.EventHandler(this.centroidEnergyText_Validated);
            // 
            // fwhmEnergyLabel
            // 
            this.fwhmEnergyLabel.AutoSize = true;
            this.fwhmEnergyLabel.Location = new System.Drawing.Point(156, 52);
            this.fwhmEnergyLabel.Name = "fwhmEnergyLabel";
            this.fwhmEnergyLabel.Size = new System.Drawing.Size(38, 13);
            this.fwhmEnergyLabel.TabIndex = 16;
            this.fwhmEnergyLabel.Text = "--- keV";
            // 
            // fwhmText
            // 
            this.fwhmText.Location = new System.Drawing.Point(63, 49);
            this.fwhmText.Name = "fwhmText";
            this.fwhmText.ReadOnly = true;
            this.fwhmText.Size = new System.Drawing.Size(87, 20);
            this.fwhmText.TabIndex = 2;
            // 
            // fwhmTitleLabel
            // 
            this.fwhmTitleLabel.AutoSize = true;
            this.fwhmTitleLabel.Location = new System.Drawing.Point(6, 52);
            this.fwhmTitleLabel.Name = "fwhmTitleLabel";
            this.fwhmTitleLabel.Size = new System.Drawing.Size(44, 13);
            this.fwhmTitleLabel.TabIndex = 14;
            this.fwhmTitleLabel.Text = "FWHM:";
            // 
            // sigmaText
            // 
            this.sigmaText.Location = new System.Drawing.Point(357, 24);
            this.sigmaText.Name = "sigmaText";
            this.sigmaText.ReadOnly = true;
            this.sigmaText.Size = new System.Drawing.Size(91, 20);
            this.sigmaText.TabIndex = 3;
            // 
            // centroidText
            // 
            this.centroidText.Location = new System.Drawing.Point(63, 23);
            this.centroidText.Name = "centroidText";
            this.centroidText.ReadOnly = true;
            this.centroidText.Size = new System.Drawing.Size(87, 20);
            this.centroidText.TabIndex = 0;
            // 
            // sigmaTitleLabel
            // 
            this.sigmaTitleLabel.AutoSize = true;
            this.sigmaTitleLabel.Location = new System.Drawing.Point(295, 26);
            this.sigmaTitleLabel.Name = "sigmaTitleLabel";
            this.sigmaTitleLabel.Size = new System.Drawing.Size(39, 13);
            this.sigmaTitleLabel.TabIndex = 11;
            this.sigmaTitleLabel.Text = "Sigma:";
            // 
            // meanTitleLabel
            // 
            this.meanTitleLabel.AutoSize = true;
            this.meanTitleLabel.Location = new System.Drawing.Point(6, 26);
            this.meanTitleLabel.Name = "meanTitleLabel";
            this.meanTitleLabel.Size = new System.Drawing.Size(49, 13);
            this.meanTitleLabel.TabIndex = 10;
            this.meanTitleLabel.Text = "Centroid:";
            // 
            // amplitudeText
            // 
            this.amplitudeText.Location = new System.Drawing.Point(357, 48);
            this.amplitudeText.Name = "amplitudeText";
            this.amplitudeText.ReadOnly = true;
            this.amplitudeText.Size = new System.Drawing.Size(91, 20);
            this.amplitudeText.TabIndex = 4;
            // 
            // amplitudeTitleLabel
            // 
            this.amplitudeTitleLabel.AutoSize = true;
            this.amplitudeTitleLabel.Location = new System.Drawing.Point(295, 50);
            this.amplitudeTitleLabel.Name = "amplitudeTitleLabel";
            this.amplitudeTitleLabel.Size = new System.Drawing.Size(56, 13);
            this.amplitudeTitleLabel.TabIndex = 8;
            this.amplitudeTitleLabel.Text = "Amplitude:";
            // 
            // GaussianForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 517);
            this.Controls.Add(this.plotChart);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 200);
            this.Name = "GaussianForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Gaussian Fitting";
            ((System.ComponentModel.ISupportInitialize)(this.plotChart)).EndInit();
            this.panel1.ResumeLayout(false);
            this.roiGroup.ResumeLayout(false);
            this.roiGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.roiEndNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.roiStartNumeric)).EndInit();
            this.statsGroup.ResumeLayout(false);
            this.statsGroup.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
