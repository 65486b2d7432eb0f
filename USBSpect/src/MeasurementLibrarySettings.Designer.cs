namespace USBSpect
{
    partial class MeasurementLibrarySettings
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
            this.periodLabel = new System.Windows.Forms.Label();
            this.periodValueNumeric = new System.Windows.Forms.NumericUpDown();
            this.periodUnitsCombo = new System.Windows.Forms.ComboBox();
            this.columnsLabel = new System.Windows.Forms.Label();
            this.columnsList = new System.Windows.Forms.CheckedListBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.periodValueNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // periodLabel
            // 
            this.periodLabel.AutoSize = true;
            this.periodLabel.Location = new System.Drawing.Point(12, 15);
            this.periodLabel.Name = "periodLabel";
            this.periodLabel.Size = new System.Drawing.Size(184, 13);
            this.periodLabel.TabIndex = 0;
            this.periodLabel.Text = "Show measurements of the last:";
            // 
            // periodValueNumeric
            // 
            this.periodValueNumeric.Location = new System.Drawing.Point(180, 12);
            this.periodValueNumeric.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.periodValueNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.periodValueNumeric.Name = "periodValueNumeric";
            this.periodValueNumeric.Size = new System.Drawing.Size(60, 20);
            this.periodValueNumeric.TabIndex = 1;
            // 
            // periodUnitsCombo
            // 
            this.periodUnitsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.periodUnitsCombo.FormattingEnabled = true;
            this.periodUnitsCombo.Location = new System.Drawing.Point(246, 12);
            this.periodUnitsCombo.Name = "periodUnitsCombo";
            this.periodUnitsCombo.Size = new System.Drawing.Size(100, 21);
            this.periodUnitsCombo.TabIndex = 2;
            // 
            // columnsLabel
            // 
            this.columnsLabel.AutoSize = true;
            this.columnsLabel.Location = new System.Drawing.Point(12, 44);
            this.columnsLabel.Name = "columnsLabel";
            this.columnsLabel.Size = new System.Drawing.Size(100, 13);
            this.columnsLabel.TabIndex = 3;
            this.columnsLabel.Text = "Visible columns:";
            // 
            // columnsList
            // 
            this.columnsList.CheckOnClick = true;
            this.columnsList.FormattingEnabled = true;
            this.columnsList.Location = new System.Drawing.Point(12, 62);
            this.columnsList.Name = "columnsList";
            this.columnsList.Size = new System.Drawing.Size(334, 169);
            this.columnsList.TabIndex = 4;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(190, 241);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(271, 241);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // MeasurementLibrarySettings
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(358, 276);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MeasurementLibrarySettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Measurement Library Settings";
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.columnsList);
            this.Controls.Add(this.columnsLabel);
            this.Controls.Add(this.periodUnitsCombo);
            this.Controls.Add(this.periodValueNumeric);
            this.Controls.Add(this.periodLabel);
            ((System.ComponentModel.ISupportInitialize)(this.periodValueNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label periodLabel;
        private System.Windows.Forms.NumericUpDown periodValueNumeric;
        private System.Windows.Forms.ComboBox periodUnitsCombo;
        private System.Windows.Forms.Label columnsLabel;
        private System.Windows.Forms.CheckedListBox columnsList;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
