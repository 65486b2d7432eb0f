namespace USBSpect
{
	partial class GenerateReportForm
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
			this.openReportCheck = new System.Windows.Forms.CheckBox();
			this.saveButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.includeInReportGroup.SuspendLayout();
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
			this.includeInReportGroup.Location = new System.Drawing.Point(13, 13);
			this.includeInReportGroup.Name = "includeInReportGroup";
			this.includeInReportGroup.Size = new System.Drawing.Size(199, 255);
			this.includeInReportGroup.TabIndex = 0;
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
			this.includeActivityAnalysisCheck.Size = new System.Drawing.Size(148, 17);
			this.includeActivityAnalysisCheck.TabIndex = 8;
			this.includeActivityAnalysisCheck.Text = "Simplified Activity Analysis";
			this.includeActivityAnalysisCheck.UseVisualStyleBackColor = true;
			// 
			// includePeakAreaAnalysisCheck
			// 
			this.includePeakAreaAnalysisCheck.AutoSize = true;
			this.includePeakAreaAnalysisCheck.Location = new System.Drawing.Point(42, 160);
			this.includePeakAreaAnalysisCheck.Name = "includePeakAreaAnalysisCheck";
			this.includePeakAreaAnalysisCheck.Size = new System.Drawing.Size(117, 17);
			this.includePeakAreaAnalysisCheck.TabIndex = 6;
			this.includePeakAreaAnalysisCheck.Text = "Peak Area Analysis";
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
			// openReportCheck
			// 
			this.openReportCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.openReportCheck.AutoSize = true;
			this.openReportCheck.Checked = true;
			this.openReportCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.openReportCheck.Location = new System.Drawing.Point(54, 274);
			this.openReportCheck.Name = "openReportCheck";
			this.openReportCheck.Size = new System.Drawing.Size(132, 17);
			this.openReportCheck.TabIndex = 1;
			this.openReportCheck.Text = "Open report after save";
			this.openReportCheck.UseVisualStyleBackColor = true;
			// 
			// saveButton
			// 
			this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.saveButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.saveButton.Location = new System.Drawing.Point(42, 297);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(75, 23);
			this.saveButton.TabIndex = 2;
			this.saveButton.Text = "&Save";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(124, 297);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "&Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "pdf";
			this.saveFileDialog.Filter = "PDF Document (*.pdf)|*.pdf";
			this.saveFileDialog.Title = "Generate PDF Report";
			// 
			// GenerateReportForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(224, 332);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.openReportCheck);
			this.Controls.Add(this.includeInReportGroup);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GenerateReportForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Generate Report...";
			this.Load += new System.EventHandler(this.GenerateReportForm_Load);
			this.includeInReportGroup.ResumeLayout(false);
			this.includeInReportGroup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.GroupBox includeInReportGroup;
		private System.Windows.Forms.CheckBox includePeakAreaAnalysisCheck;
		private System.Windows.Forms.CheckBox includeSpectrumCheck;
		private System.Windows.Forms.CheckBox includeLocationCheck;
		private System.Windows.Forms.CheckBox includeDescriptionCheck;
		private System.Windows.Forms.CheckBox includeActivityAnalysisCheck;
		private System.Windows.Forms.CheckBox openReportCheck;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.CheckBox includeDetectorCheck;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.CheckBox includeRadBarCheck;
		private System.Windows.Forms.CheckBox includeRNIDCheck;
		private System.Windows.Forms.CheckBox includeNeutronDataCheck;
		private System.Windows.Forms.CheckBox includePeakActivityAnalysisCheck;
	}
}
