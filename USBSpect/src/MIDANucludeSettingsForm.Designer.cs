namespace USBSpect
{
    partial class MIDANucludeSettingsForm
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
            this.nuclideTitle = new System.Windows.Forms.Label();
            this.nuclideLabel = new System.Windows.Forms.Label();
            this.effectiveAdultLabel = new System.Windows.Forms.Label();
            this.effectiveAdultNumeric = new USBSpect.Controls.NumericTextBox();
            this.effectiveChildLabel = new System.Windows.Forms.Label();
            this.effectiveChildNumeric = new USBSpect.Controls.NumericTextBox();
            this.effectiveInfantLabel = new System.Windows.Forms.Label();
            this.effectiveInfantNumeric = new USBSpect.Controls.NumericTextBox();
            this.thyroidAdultLabel = new System.Windows.Forms.Label();
            this.thyroidAdultNumeric = new USBSpect.Controls.NumericTextBox();
            this.thyroidChildLabel = new System.Windows.Forms.Label();
            this.thyroidChildNumeric = new USBSpect.Controls.NumericTextBox();
            this.thyroidInfantLabel = new System.Windows.Forms.Label();
            this.thyroidInfantNumeric = new USBSpect.Controls.NumericTextBox();
            this.correctionFactorLabel = new System.Windows.Forms.Label();
            this.correctionFactorNumeric = new USBSpect.Controls.NumericTextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nuclideTitle
            // 
            this.nuclideTitle.AutoSize = true;
            this.nuclideTitle.Location = new System.Drawing.Point(12, 12);
            this.nuclideTitle.Name = "nuclideTitle";
            this.nuclideTitle.Size = new System.Drawing.Size(52, 13);
            this.nuclideTitle.TabIndex = 0;
            this.nuclideTitle.Text = "Nuclide:";
            // 
            // nuclideLabel
            // 
            this.nuclideLabel.AutoSize = true;
            this.nuclideLabel.Location = new System.Drawing.Point(170, 12);
            this.nuclideLabel.Name = "nuclideLabel";
            this.nuclideLabel.Size = new System.Drawing.Size(58, 13);
            this.nuclideLabel.TabIndex = 1;
            this.nuclideLabel.Text = "<nuclide>";
            // 
            // effectiveAdultLabel
            // 
            this.effectiveAdultLabel.AutoSize = true;
            this.effectiveAdultLabel.Location = new System.Drawing.Point(12, 41);
            this.effectiveAdultLabel.Name = "effectiveAdultLabel";
            this.effectiveAdultLabel.Size = new System.Drawing.Size(136, 13);
            this.effectiveAdultLabel.TabIndex = 2;
            this.effectiveAdultLabel.Text = "Effective dose, adult:";
            // 
            // effectiveAdultNumeric
            // 
            this.effectiveAdultNumeric.DecimalPlaces = 15;
            this.effectiveAdultNumeric.Location = new System.Drawing.Point(170, 38);
            this.effectiveAdultNumeric.MaxValue = 1E+12D;
            this.effectiveAdultNumeric.MinValue = 0D;
            this.effectiveAdultNumeric.Name = "effectiveAdultNumeric";
            this.effectiveAdultNumeric.Size = new System.Drawing.Size(120, 20);
            this.effectiveAdultNumeric.StringFormat = "G6";
            this.effectiveAdultNumeric.TabIndex = 3;
            this.effectiveAdultNumeric.Value = 0D;
            // 
            // effectiveChildLabel
            // 
            this.effectiveChildLabel.AutoSize = true;
            this.effectiveChildLabel.Location = new System.Drawing.Point(12, 67);
            this.effectiveChildLabel.Name = "effectiveChildLabel";
            this.effectiveChildLabel.Size = new System.Drawing.Size(136, 13);
            this.effectiveChildLabel.TabIndex = 4;
            this.effectiveChildLabel.Text = "Effective dose, child:";
            // 
            // effectiveChildNumeric
            // 
            this.effectiveChildNumeric.DecimalPlaces = 15;
            this.effectiveChildNumeric.Location = new System.Drawing.Point(170, 64);
            this.effectiveChildNumeric.MaxValue = 1E+12D;
            this.effectiveChildNumeric.MinValue = 0D;
            this.effectiveChildNumeric.Name = "effectiveChildNumeric";
            this.effectiveChildNumeric.Size = new System.Drawing.Size(120, 20);
            this.effectiveChildNumeric.StringFormat = "G6";
            this.effectiveChildNumeric.TabIndex = 5;
            this.effectiveChildNumeric.Value = 0D;
            // 
            // effectiveInfantLabel
            // 
            this.effectiveInfantLabel.AutoSize = true;
            this.effectiveInfantLabel.Location = new System.Drawing.Point(12, 93);
            this.effectiveInfantLabel.Name = "effectiveInfantLabel";
            this.effectiveInfantLabel.Size = new System.Drawing.Size(142, 13);
            this.effectiveInfantLabel.TabIndex = 6;
            this.effectiveInfantLabel.Text = "Effective dose, infant:";
            // 
            // effectiveInfantNumeric
            // 
            this.effectiveInfantNumeric.DecimalPlaces = 15;
            this.effectiveInfantNumeric.Location = new System.Drawing.Point(170, 90);
            this.effectiveInfantNumeric.MaxValue = 1E+12D;
            this.effectiveInfantNumeric.MinValue = 0D;
            this.effectiveInfantNumeric.Name = "effectiveInfantNumeric";
            this.effectiveInfantNumeric.Size = new System.Drawing.Size(120, 20);
            this.effectiveInfantNumeric.StringFormat = "G6";
            this.effectiveInfantNumeric.TabIndex = 7;
            this.effectiveInfantNumeric.Value = 0D;
            // 
            // thyroidAdultLabel
            // 
            this.thyroidAdultLabel.AutoSize = true;
            this.thyroidAdultLabel.Location = new System.Drawing.Point(12, 119);
            this.thyroidAdultLabel.Name = "thyroidAdultLabel";
            this.thyroidAdultLabel.Size = new System.Drawing.Size(124, 13);
            this.thyroidAdultLabel.TabIndex = 8;
            this.thyroidAdultLabel.Text = "Thyroid dose, adult:";
            // 
            // thyroidAdultNumeric
            // 
            this.thyroidAdultNumeric.DecimalPlaces = 15;
            this.thyroidAdultNumeric.Location = new System.Drawing.Point(170, 116);
            this.thyroidAdultNumeric.MaxValue = 1E+12D;
            this.thyroidAdultNumeric.MinValue = 0D;
            this.thyroidAdultNumeric.Name = "thyroidAdultNumeric";
            this.thyroidAdultNumeric.Size = new System.Drawing.Size(120, 20);
            this.thyroidAdultNumeric.StringFormat = "G6";
            this.thyroidAdultNumeric.TabIndex = 9;
            this.thyroidAdultNumeric.Value = 0D;
            // 
            // thyroidChildLabel
            // 
            this.thyroidChildLabel.AutoSize = true;
            this.thyroidChildLabel.Location = new System.Drawing.Point(12, 145);
            this.thyroidChildLabel.Name = "thyroidChildLabel";
            this.thyroidChildLabel.Size = new System.Drawing.Size(124, 13);
            this.thyroidChildLabel.TabIndex = 10;
            this.thyroidChildLabel.Text = "Thyroid dose, child:";
            // 
            // thyroidChildNumeric
            // 
            this.thyroidChildNumeric.DecimalPlaces = 15;
            this.thyroidChildNumeric.Location = new System.Drawing.Point(170, 142);
            this.thyroidChildNumeric.MaxValue = 1E+12D;
            this.thyroidChildNumeric.MinValue = 0D;
            this.thyroidChildNumeric.Name = "thyroidChildNumeric";
            this.thyroidChildNumeric.Size = new System.Drawing.Size(120, 20);
            this.thyroidChildNumeric.StringFormat = "G6";
            this.thyroidChildNumeric.TabIndex = 11;
            this.thyroidChildNumeric.Value = 0D;
            // 
            // thyroidInfantLabel
            // 
            this.thyroidInfantLabel.AutoSize = true;
            this.thyroidInfantLabel.Location = new System.Drawing.Point(12, 171);
            this.thyroidInfantLabel.Name = "thyroidInfantLabel";
            this.thyroidInfantLabel.Size = new System.Drawing.Size(130, 13);
            this.thyroidInfantLabel.TabIndex = 12;
            this.thyroidInfantLabel.Text = "Thyroid dose, infant:";
            // 
            // thyroidInfantNumeric
            // 
            this.thyroidInfantNumeric.DecimalPlaces = 15;
            this.thyroidInfantNumeric.Location = new System.Drawing.Point(170, 168);
            this.thyroidInfantNumeric.MaxValue = 1E+12D;
            this.thyroidInfantNumeric.MinValue = 0D;
            this.thyroidInfantNumeric.Name = "thyroidInfantNumeric";
            this.thyroidInfantNumeric.Size = new System.Drawing.Size(120, 20);
            this.thyroidInfantNumeric.StringFormat = "G6";
            this.thyroidInfantNumeric.TabIndex = 13;
            this.thyroidInfantNumeric.Value = 0D;
            // 
            // correctionFactorLabel
            // 
            this.correctionFactorLabel.AutoSize = true;
            this.correctionFactorLabel.Location = new System.Drawing.Point(12, 197);
            this.correctionFactorLabel.Name = "correctionFactorLabel";
            this.correctionFactorLabel.Size = new System.Drawing.Size(112, 13);
            this.correctionFactorLabel.TabIndex = 14;
            this.correctionFactorLabel.Text = "Correction factor:";
            // 
            // correctionFactorNumeric
            // 
            this.correctionFactorNumeric.DecimalPlaces = 15;
            this.correctionFactorNumeric.Location = new System.Drawing.Point(170, 194);
            this.correctionFactorNumeric.MaxValue = 1E+12D;
            this.correctionFactorNumeric.MinValue = 0D;
            this.correctionFactorNumeric.Name = "correctionFactorNumeric";
            this.correctionFactorNumeric.Size = new System.Drawing.Size(120, 20);
            this.correctionFactorNumeric.StringFormat = "G6";
            this.correctionFactorNumeric.TabIndex = 15;
            this.correctionFactorNumeric.Value = 0D;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(134, 228);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 20;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(215, 228);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 21;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // MIDANucludeSettingsForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(302, 263);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MIDANucludeSettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Nuclide Settings";
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.correctionFactorNumeric);
            this.Controls.Add(this.correctionFactorLabel);
            this.Controls.Add(this.thyroidInfantNumeric);
            this.Controls.Add(this.thyroidInfantLabel);
            this.Controls.Add(this.thyroidChildNumeric);
            this.Controls.Add(this.thyroidChildLabel);
            this.Controls.Add(this.thyroidAdultNumeric);
            this.Controls.Add(this.thyroidAdultLabel);
            this.Controls.Add(this.effectiveInfantNumeric);
            this.Controls.Add(this.effectiveInfantLabel);
            this.Controls.Add(this.effectiveChildNumeric);
            this.Controls.Add(this.effectiveChildLabel);
            this.Controls.Add(this.effectiveAdultNumeric);
            this.Controls.Add(this.effectiveAdultLabel);
            this.Controls.Add(this.nuclideLabel);
            this.Controls.Add(this.nuclideTitle);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label nuclideTitle;
        private System.Windows.Forms.Label nuclideLabel;
        private System.Windows.Forms.Label effectiveAdultLabel;
        private USBSpect.Controls.NumericTextBox effectiveAdultNumeric;
        private System.Windows.Forms.Label effectiveChildLabel;
        private USBSpect.Controls.NumericTextBox effectiveChildNumeric;
        private System.Windows.Forms.Label effectiveInfantLabel;
        private USBSpect.Controls.NumericTextBox effectiveInfantNumeric;
        private System.Windows.Forms.Label thyroidAdultLabel;
        private USBSpect.Controls.NumericTextBox thyroidAdultNumeric;
        private System.Windows.Forms.Label thyroidChildLabel;
        private USBSpect.Controls.NumericTextBox thyroidChildNumeric;
        private System.Windows.Forms.Label thyroidInfantLabel;
        private USBSpect.Controls.NumericTextBox thyroidInfantNumeric;
        private System.Windows.Forms.Label correctionFactorLabel;
        private USBSpect.Controls.NumericTextBox correctionFactorNumeric;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
