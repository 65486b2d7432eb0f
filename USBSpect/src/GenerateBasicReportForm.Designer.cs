namespace USBSpect
{
    partial class GenerateBasicReportForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox includeInReportGroup;
        private System.Windows.Forms.CheckBox includePeakActivityAnalysisCheck;
        private System.Windows.Forms.CheckBox includeNeutronDataCheck;
        private System.Windows.Forms.CheckBox includeRNIDCheck;
        private System.Windows.Forms.CheckBox includeRadBarCheck;
        private System.Windows.Forms.CheckBox includeDetectorCheck;
        private System.Windows.Forms.CheckBox includeActivityAnalysisCheck;
        private System.Windows.Forms.CheckBox includePeakAreaAnalysisCheck;
        private System.Windows.Forms.CheckBox includeSpectrumCheck;
        private System.Windows.Forms.CheckBox includeLocationCheck;
        private System.Windows.Forms.CheckBox includeDescriptionCheck;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button saveButton;
        private C1.C1Report.C1Report c1Report1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerateBasicReportForm));
            this.includeInReportGroup = new System.Windows.Forms.GroupBox();
            this.includePeakActivityAnalysisCheck = new System.Windows.Forms.CheckBox();
            this.includeNeutronDataCheck = new System.Windows.Forms.CheckBox();
            this.includeRNIDCheck = new System.Windows.Forms.CheckBox();
            this.includeRadBarCheck = new System.Windows.Forms.CheckBox();
            this.includeDetectorCheck = new System.Windows.Forms.CheckBox();
            this.includeActivityAnalysisCheck = new System.Windows.Forms.CheckBox();
            this.includePeakAreaAnalysisCheck = new System.Windows.Forms.CheckBox();
            this.includeSpectrumCheck = new System.Windows.Forms.CheckBox();
            this.includeLocationCheck = new System.Windows.Forms.CheckBox();
            this.includeDescriptionCheck = new System.Windows.Forms.CheckBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.c1Report1 = new C1.C1Report.C1Report();
            this.includeInReportGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Report1)).BeginInit();
            this.SuspendLayout();
            // 
            // includeInReportGroup
            // 
            this.includeInReportGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.includeInReportGroup.Controls.Add(this.includePeakActivityAnalysisCheck);
            this.includeInReportGroup.Controls.Add(this.includeNeutronDataCheck);
            this.includeInReportGroup.Controls.Add(this.includeRNIDCheck);
            this.includeInReportGroup.Controls.Add(this.includeRadBarCheck);
            this.includeInReportGroup.Controls.Add(this.includeDetectorCheck);
            this.includeInReportGroup.Controls.Add(this.includeActivityAnalysisCheck);
            this.includeInReportGroup.Controls.Add(this.includePeakAreaAnalysisCheck);
            this.includeInReportGroup.Controls.Add(this.includeSpectrumCheck);
            this.includeInReportGroup.Controls.Add(this.includeLocationCheck);
            this.includeInReportGroup.Controls.Add(this.includeDescriptionCheck);
            this.includeInReportGroup.Location = new System.Drawing.Point(12, 12);
            this.includeInReportGroup.Name = "includeInReportGroup";
            this.includeInReportGroup.Size = new System.Drawing.Size(222, 254);
            this.includeInReportGroup.TabIndex = 4;
            this.includeInReportGroup.TabStop = false;
            this.includeInReportGroup.Text = "Include in report";
            // 
            // includePeakActivityAnalysisCheck
            // 
            this.includePeakActivityAnalysisCheck.AutoSize = true;
            this.includePeakActivityAnalysisCheck.Location = new System.Drawing.Point(42, 183);
            this.includePeakActivityAnalysisCheck.Name = "includePeakActivityAnalysisCheck";
            this.includePeakActivityAnalysisCheck.Size = new System.Drawing.Size(129, 17);
            this.includePeakActivityAnalysisCheck.TabIndex = 7;
            this.includePeakActivityAnalysisCheck.Text = "Peak Activity Analysis";
            this.includePeakActivityAnalysisCheck.UseVisualStyleBackColor = true;
            // 
            // includeNeutronDataCheck
            // 
            this.includeNeutronDataCheck.AutoSize = true;
            this.includeNeutronDataCheck.Location = new System.Drawing.Point(42, 135);
            this.includeNeutronDataCheck.Name = "includeNeutronDataCheck";
            this.includeNeutronDataCheck.Size = new System.Drawing.Size(90, 17);
            this.includeNeutronDataCheck.TabIndex = 5;
            this.includeNeutronDataCheck.Text = "Neutron Data";
            this.includeNeutronDataCheck.UseVisualStyleBackColor = true;
            // 
            // includeRNIDCheck
            // 
            this.includeRNIDCheck.AutoSize = true;
            this.includeRNIDCheck.Location = new System.Drawing.Point(42, 229);
            this.includeRNIDCheck.Name = "includeRNIDCheck";
            this.includeRNIDCheck.Size = new System.Drawing.Size(91, 17);
            this.includeRNIDCheck.TabIndex = 9;
            this.includeRNIDCheck.Text = "RNID Results";
            this.includeRNIDCheck.UseVisualStyleBackColor = true;
            // 
            // includeRadBarCheck
            // 
            this.includeRadBarCheck.AutoSize = true;
            this.includeRadBarCheck.Location = new System.Drawing.Point(42, 112);
            this.includeRadBarCheck.Name = "includeRadBarCheck";
            this.includeRadBarCheck.Size = new System.Drawing.Size(62, 17);
            this.includeRadBarCheck.TabIndex = 4;
            this.includeRadBarCheck.Text = "RadBar";
            this.includeRadBarCheck.UseVisualStyleBackColor = true;
            // 
            // includeDetectorCheck
            // 
            this.includeDetectorCheck.AutoSize = true;
            this.includeDetectorCheck.Location = new System.Drawing.Point(42, 42);
            this.includeDetectorCheck.Name = "includeDetectorCheck";
            this.includeDetectorCheck.Size = new System.Drawing.Size(67, 17);
            this.includeDetectorCheck.TabIndex = 1;
            this.includeDetectorCheck.Text = "Detector";
            this.includeDetectorCheck.UseVisualStyleBackColor = true;
            // 
            // includeActivityAnalysisCheck
            // 
            this.includeActivityAnalysisCheck.AutoSize = true;
            this.includeActivityAnalysisCheck.Location = new System.Drawing.Point(42, 206);
            this.includeActivityAnalysisCheck.Name = "includeActivityAnalysisCheck";
            this.includeActivityAnalysisCheck.Size = new System.Drawing.Size(101, 17);
            this.includeActivityAnalysisCheck.TabIndex = 8;
            this.includeActivityAnalysisCheck.Text = "Activity Analysis";
            this.includeActivityAnalysisCheck.UseVisualStyleBackColor = true;
            // 
            // includePeakAreaAnalysisCheck
            // 
            this.includePeakAreaAnalysisCheck.AutoSize = true;
            this.includePeakAreaAnalysisCheck.Location = new System.Drawing.Point(42, 160);
            this.includePeakAreaAnalysisCheck.Name = "includePeakAreaAnalysisCheck";
            this.includePeakAreaAnalysisCheck.Size = new System.Drawing.Size(92, 17);
            this.includePeakAreaAnalysisCheck.TabIndex = 6;
            this.includePeakAreaAnalysisCheck.Text = "Peak Analysis";
            this.includePeakAreaAnalysisCheck.UseVisualStyleBackColor = true;
            // 
            // includeSpectrumCheck
            // 
            this.includeSpectrumCheck.AutoSize = true;
            this.includeSpectrumCheck.Location = new System.Drawing.Point(42, 89);
            this.includeSpectrumCheck.Name = "includeSpectrumCheck";
            this.includeSpectrumCheck.Size = new System.Drawing.Size(71, 17);
            this.includeSpectrumCheck.TabIndex = 3;
            this.includeSpectrumCheck.Text = "Spectrum";
            this.includeSpectrumCheck.UseVisualStyleBackColor = true;
            // 
            // includeLocationCheck
            // 
            this.includeLocationCheck.AutoSize = true;
            this.includeLocationCheck.Location = new System.Drawing.Point(42, 65);
            this.includeLocationCheck.Name = "includeLocationCheck";
            this.includeLocationCheck.Size = new System.Drawing.Size(112, 17);
            this.includeLocationCheck.TabIndex = 2;
            this.includeLocationCheck.Text = "Location + Picture";
            this.includeLocationCheck.UseVisualStyleBackColor = true;
            // 
            // includeDescriptionCheck
            // 
            this.includeDescriptionCheck.AutoSize = true;
            this.includeDescriptionCheck.Checked = true;
            this.includeDescriptionCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.includeDescriptionCheck.Location = new System.Drawing.Point(42, 19);
            this.includeDescriptionCheck.Name = "includeDescriptionCheck";
            this.includeDescriptionCheck.Size = new System.Drawing.Size(114, 17);
            this.includeDescriptionCheck.TabIndex = 0;
            this.includeDescriptionCheck.Text = "Report Description";
            this.includeDescriptionCheck.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(123, 272);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.saveButton.Location = new System.Drawing.Point(41, 272);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 6;
            this.saveButton.Text = "&Create";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // c1Report1
            // 
            this.c1Report1.DisposeC1Document = true;
            this.c1Report1.ReportDefinition = resources.GetString("c1Report1.ReportDefinition");
            this.c1Report1.ReportName = "c1Report1";
            // 
            // GenerateBasicReportForm
            // 
            this.AcceptButton = this.saveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(246, 307);
            this.Controls.Add(this.includeInReportGroup);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.saveButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GenerateBasicReportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Generate Report...";
            this.Load += new System.EventHandler(this.GenerateBasicReportForm_Load);
            this.includeInReportGroup.ResumeLayout(false);
            this.includeInReportGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Report1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
