namespace USBSpect
{
    partial class PreferencesForm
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
            this.autoScaleActiveCheck = new System.Windows.Forms.CheckBox();
            this.interpolateIntegersCheck = new System.Windows.Forms.CheckBox();
            this.slopeHalfWidthLabel = new System.Windows.Forms.Label();
            this.slopeHalfWidthNumeric = new System.Windows.Forms.NumericUpDown();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.slopeHalfWidthNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // autoScaleActiveCheck
            // 
            this.autoScaleActiveCheck.AutoSize = true;
            this.autoScaleActiveCheck.Location = new System.Drawing.Point(12, 12);
            this.autoScaleActiveCheck.Name = "autoScaleActiveCheck";
            this.autoScaleActiveCheck.Size = new System.Drawing.Size(210, 17);
            this.autoScaleActiveCheck.TabIndex = 0;
            this.autoScaleActiveCheck.Text = "Auto scale to the active spectrum only";
            this.autoScaleActiveCheck.UseVisualStyleBackColor = true;
            // 
            // interpolateIntegersCheck
            // 
            this.interpolateIntegersCheck.AutoSize = true;
            this.interpolateIntegersCheck.Location = new System.Drawing.Point(12, 38);
            this.interpolateIntegersCheck.Name = "interpolateIntegersCheck";
            this.interpolateIntegersCheck.Size = new System.Drawing.Size(170, 17);
            this.interpolateIntegersCheck.TabIndex = 1;
            this.interpolateIntegersCheck.Text = "Interpolate whole counts only";
            this.interpolateIntegersCheck.UseVisualStyleBackColor = true;
            // 
            // slopeHalfWidthLabel
            // 
            this.slopeHalfWidthLabel.AutoSize = true;
            this.slopeHalfWidthLabel.Location = new System.Drawing.Point(12, 66);
            this.slopeHalfWidthLabel.Name = "slopeHalfWidthLabel";
            this.slopeHalfWidthLabel.Size = new System.Drawing.Size(256, 13);
            this.slopeHalfWidthLabel.TabIndex = 2;
            this.slopeHalfWidthLabel.Text = "Interpolation slope half width (channels):";
            // 
            // slopeHalfWidthNumeric
            // 
            this.slopeHalfWidthNumeric.Location = new System.Drawing.Point(232, 64);
            this.slopeHalfWidthNumeric.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.slopeHalfWidthNumeric.Name = "slopeHalfWidthNumeric";
            this.slopeHalfWidthNumeric.Size = new System.Drawing.Size(60, 20);
            this.slopeHalfWidthNumeric.TabIndex = 3;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(136, 100);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(217, 100);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // PreferencesForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(304, 135);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreferencesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preferences";
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.slopeHalfWidthNumeric);
            this.Controls.Add(this.slopeHalfWidthLabel);
            this.Controls.Add(this.interpolateIntegersCheck);
            this.Controls.Add(this.autoScaleActiveCheck);
            ((System.ComponentModel.ISupportInitialize)(this.slopeHalfWidthNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox autoScaleActiveCheck;
        private System.Windows.Forms.CheckBox interpolateIntegersCheck;
        private System.Windows.Forms.Label slopeHalfWidthLabel;
        private System.Windows.Forms.NumericUpDown slopeHalfWidthNumeric;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
