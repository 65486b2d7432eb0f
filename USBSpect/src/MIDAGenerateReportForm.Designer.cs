namespace USBSpect
{
	partial class MIDAGenerateReportForm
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
			this.powerStationLabel = new System.Windows.Forms.Label();
			this.powerStationText = new System.Windows.Forms.TextBox();
			this.correctionFactorLabel = new System.Windows.Forms.Label();
			this.correctionFactorNumeric = new System.Windows.Forms.NumericUpDown();
			this.notesLabel = new System.Windows.Forms.Label();
			this.notesText = new System.Windows.Forms.TextBox();
			this.openReportCheck = new System.Windows.Forms.CheckBox();
			this.saveButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.correctionFactorNumeric)).BeginInit();
			this.SuspendLayout();
			// 
			// powerStationLabel
			// 
			this.powerStationLabel.AutoSize = true;
			this.powerStationLabel.Location = new System.Drawing.Point(12, 15);
			this.powerStationLabel.Name = "powerStationLabel";
			this.powerStationLabel.Size = new System.Drawing.Size(72, 13);
			this.powerStationLabel.TabIndex = 0;
			this.powerStationLabel.Text = "Power station";
			// 
			// powerStationText
			// 
			this.powerStationText.Location = new System.Drawing.Point(124, 12);
			this.powerStationText.Name = "powerStationText";
			this.powerStationText.Size = new System.Drawing.Size(260, 20);
			this.powerStationText.TabIndex = 1;
			// 
			// correctionFactorLabel
			// 
			this.correctionFactorLabel.AutoSize = true;
			this.correctionFactorLabel.Location = new System.Drawing.Point(12, 41);
			this.correctionFactorLabel.Name = "correctionFactorLabel";
			this.correctionFactorLabel.Size = new System.Drawing.Size(88, 13);
			this.correctionFactorLabel.TabIndex = 2;
			this.correctionFactorLabel.Text = "Correction factor";
			// 
			// correctionFactorNumeric
			// 
			this.correctionFactorNumeric.DecimalPlaces = 2;
			this.correctionFactorNumeric.Location = new System.Drawing.Point(124, 39);
			this.correctionFactorNumeric.Name = "correctionFactorNumeric";
			this.correctionFactorNumeric.Size = new System.Drawing.Size(97, 20);
			this.correctionFactorNumeric.TabIndex = 3;
			// 
			// notesLabel
			// 
			this.notesLabel.AutoSize = true;
			this.notesLabel.Location = new System.Drawing.Point(12, 68);
			this.notesLabel.Name = "notesLabel";
			this.notesLabel.Size = new System.Drawing.Size(70, 13);
			this.notesLabel.TabIndex = 4;
			this.notesLabel.Text = "Report Notes";
			// 
			// notesText
			// 
			this.notesText.Location = new System.Drawing.Point(12, 84);
			this.notesText.Multiline = true;
			this.notesText.Name = "notesText";
			this.notesText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.notesText.Size = new System.Drawing.Size(372, 96);
			this.notesText.TabIndex = 5;
			this.notesText.WordWrap = false;
			// 
			// openReportCheck
			// 
			this.openReportCheck.AutoSize = true;
			this.openReportCheck.Location = new System.Drawing.Point(12, 190);
			this.openReportCheck.Name = "openReportCheck";
			this.openReportCheck.Size = new System.Drawing.Size(145, 17);
			this.openReportCheck.TabIndex = 6;
			this.openReportCheck.Text = "Open report once saved";
			this.openReportCheck.UseVisualStyleBackColor = true;
			// 
			// saveButton
			// 
			this.saveButton.Location = new System.Drawing.Point(228, 217);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(75, 23);
			this.saveButton.TabIndex = 7;
			this.saveButton.Text = "&Save";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(309, 217);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "&Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "pdf";
			this.saveFileDialog.Filter = "PDF Document (*.pdf)|*.pdf";
			this.saveFileDialog.Title = "Generate MIDA Report";
			// 
			// MIDAGenerateReportForm
			// 
			this.AcceptButton = this.saveButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(396, 252);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.openReportCheck);
			this.Controls.Add(this.notesText);
			this.Controls.Add(this.notesLabel);
			this.Controls.Add(this.correctionFactorNumeric);
			this.Controls.Add(this.correctionFactorLabel);
			this.Controls.Add(this.powerStationText);
			this.Controls.Add(this.powerStationLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MIDAGenerateReportForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Generate MIDA Report...";
			this.Load += new System.EventHandler(this.MIDAGenerateReportForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.correctionFactorNumeric)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label powerStationLabel;
		private System.Windows.Forms.TextBox powerStationText;
		private System.Windows.Forms.Label correctionFactorLabel;
		private System.Windows.Forms.NumericUpDown correctionFactorNumeric;
		private System.Windows.Forms.Label notesLabel;
		private System.Windows.Forms.TextBox notesText;
		private System.Windows.Forms.CheckBox openReportCheck;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
	}
}
