namespace USBSpect
{
    partial class ActivityAnalysisConfigFavourites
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.defaultConfigLabel = new System.Windows.Forms.Label();
            this.setDefaultButton = new System.Windows.Forms.Button();
            this.renameButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.lstConfigurations = new System.Windows.Forms.ListBox();
            this.openDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveDialog = new System.Windows.Forms.SaveFileDialog();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.defaultConfigLabel);
            this.groupBox1.Controls.Add(this.setDefaultButton);
            this.groupBox1.Controls.Add(this.renameButton);
            this.groupBox1.Controls.Add(this.removeButton);
            this.groupBox1.Controls.Add(this.lstConfigurations);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(385, 276);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // defaultConfigLabel
            // 
            this.defaultConfigLabel.AutoSize = true;
            this.defaultConfigLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.defaultConfigLabel.Location = new System.Drawing.Point(92, 252);
            this.defaultConfigLabel.Name = "defaultConfigLabel";
            this.defaultConfigLabel.Size = new System.Drawing.Size(138, 13);
            this.defaultConfigLabel.TabIndex = 6;
            this.defaultConfigLabel.Text = "Default Configuration =";
            // 
            // setDefaultButton
            // 
            this.setDefaultButton.Enabled = false;
            this.setDefaultButton.Location = new System.Drawing.Point(6, 19);
            this.setDefaultButton.Name = "setDefaultButton";
            this.setDefaultButton.Size = new System.Drawing.Size(75, 23);
            this.setDefaultButton.TabIndex = 5;
            this.setDefaultButton.Text = "Set Default";
            this.setDefaultButton.UseVisualStyleBackColor = true;
            this.setDefaultButton.Click += new System.EventHandler(this.SetDefaultButton_Click);
            // 
            // renameButton
            // 
            this.renameButton.Enabled = false;
            this.renameButton.Location = new System.Drawing.Point(6, 48);
            this.renameButton.Name = "renameButton";
            this.renameButton.Size = new System.Drawing.Size(75, 23);
            this.renameButton.TabIndex = 4;
            this.renameButton.Text = "Rename";
            this.renameButton.UseVisualStyleBackColor = true;
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Enabled = false;
            this.removeButton.Location = new System.Drawing.Point(6, 77);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(75, 23);
            this.removeButton.TabIndex = 1;
            this.removeButton.Text = "&Remove";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removebutton_Click);
            // 
            // lstConfigurations
            // 
            this.lstConfigurations.FormattingEnabled = true;
            this.lstConfigurations.Location = new System.Drawing.Point(92, 20);
            this.lstConfigurations.Name = "lstConfigurations";
            this.lstConfigurations.Size = new System.Drawing.Size(287, 225);
            this.lstConfigurations.Sorted = true;
            this.lstConfigurations.TabIndex = 0;
            this.lstConfigurations.SelectedValueChanged += new System.EventHandler(this.lstConfigurations_SelectedValueChanged);
            // 
            // openDialog
            // 
            this.openDialog.DefaultExt = "*.msa";
            this.openDialog.Filter = "Multispect Analysis Configuration (*.msa)|*.msa";
            this.openDialog.Title = "Import Analysis Configuration";
            // 
            // saveDialog
            // 
            this.saveDialog.DefaultExt = "*.msa";
            this.saveDialog.Filter = "Multispect Analysis Configuration (*.msa)|*.msa";
            this.saveDialog.Title = "Export Analysis Configuration";
            // 
            // ActivityAnalysisConfigFavourites
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(409, 300);
            this.Controls.Add(this.groupBox1);
            this.Name = "ActivityAnalysisConfigFavourites";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Organise Activity Analysis Favourites";
            this.Load += new System.EventHandler(this.AnalysisConfigFavourites_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox lstConfigurations;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Button renameButton;
        private System.Windows.Forms.OpenFileDialog openDialog;
        private System.Windows.Forms.SaveFileDialog saveDialog;
        private System.Windows.Forms.Label defaultConfigLabel;
        private System.Windows.Forms.Button setDefaultButton;
    }
}
