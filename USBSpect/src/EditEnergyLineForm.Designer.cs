namespace USBSpect
{
    partial class EditEnergyLineForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label relativeIntensityTitle;
        private System.Windows.Forms.Label intensityTitle;
        private System.Windows.Forms.Label energyTitle;
        private System.Windows.Forms.Label nuclideLabel;
        private System.Windows.Forms.Label nuclideTitle;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button cancelButton;
        private USBSpect.Controls.NumericTextBox relativeIntensityNumeric;
        private USBSpect.Controls.NumericTextBox intensityNumeric;
        private USBSpect.Controls.NumericTextBox energyNumeric;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditEnergyLineForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.relativeIntensityNumeric = new USBSpect.Controls.NumericTextBox();
            this.intensityNumeric = new USBSpect.Controls.NumericTextBox();
            this.energyNumeric = new USBSpect.Controls.NumericTextBox();
            this.relativeIntensityTitle = new System.Windows.Forms.Label();
            this.intensityTitle = new System.Windows.Forms.Label();
            this.energyTitle = new System.Windows.Forms.Label();
            this.nuclideLabel = new System.Windows.Forms.Label();
            this.nuclideTitle = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.saveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.relativeIntensityNumeric);
            this.groupBox1.Controls.Add(this.intensityNumeric);
            this.groupBox1.Controls.Add(this.energyNumeric);
            this.groupBox1.Controls.Add(this.relativeIntensityTitle);
            this.groupBox1.Controls.Add(this.intensityTitle);
            this.groupBox1.Controls.Add(this.energyTitle);
            this.groupBox1.Controls.Add(this.nuclideLabel);
            this.groupBox1.Controls.Add(this.nuclideTitle);
            this.groupBox1.Location = new System.Drawing.Point(13, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(303, 135);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // relativeIntensityNumeric
            // 
            this.relativeIntensityNumeric.BackColor = System.Drawing.Color.White;
            this.relativeIntensityNumeric.DecimalPlaces = 4;
            this.relativeIntensityNumeric.Location = new System.Drawing.Point(115, 97);
            this.relativeIntensityNumeric.MaxValue = 100D;
            this.relativeIntensityNumeric.MinValue = 0D;
            this.relativeIntensityNumeric.Name = "relativeIntensityNumeric";
            this.relativeIntensityNumeric.Size = new System.Drawing.Size(120, 20);
            this.relativeIntensityNumeric.StringFormat = "0.00";
            this.relativeIntensityNumeric.TabIndex = 8;
            this.relativeIntensityNumeric.Text = "0";
            this.relativeIntensityNumeric.Value = 0D;
            // 
            // intensityNumeric
            // 
            this.intensityNumeric.BackColor = System.Drawing.Color.White;
            this.intensityNumeric.DecimalPlaces = 4;
            this.intensityNumeric.Location = new System.Drawing.Point(115, 69);
            this.intensityNumeric.MaxValue = 100D;
            this.intensityNumeric.MinValue = 0D;
            this.intensityNumeric.Name = "intensityNumeric";
            this.intensityNumeric.Size = new System.Drawing.Size(120, 20);
            this.intensityNumeric.StringFormat = "0.00";
            this.intensityNumeric.TabIndex = 7;
            this.intensityNumeric.Text = "0";
            this.intensityNumeric.Value = 0D;
            // 
            // energyNumeric
            // 
            this.energyNumeric.BackColor = System.Drawing.Color.White;
            this.energyNumeric.DecimalPlaces = 4;
            this.energyNumeric.Location = new System.Drawing.Point(115, 42);
            this.energyNumeric.MaxValue = 9999.99D;
            this.energyNumeric.MinValue = 0D;
            this.energyNumeric.Name = "energyNumeric";
            this.energyNumeric.Size = new System.Drawing.Size(120, 20);
            this.energyNumeric.StringFormat = "0.00";
            this.energyNumeric.TabIndex = 6;
            this.energyNumeric.Text = "0";
            this.energyNumeric.Value = 0D;
            // 
            // relativeIntensityTitle
            // 
            this.relativeIntensityTitle.AutoSize = true;
            this.relativeIntensityTitle.Location = new System.Drawing.Point(15, 100);
            this.relativeIntensityTitle.Name = "relativeIntensityTitle";
            this.relativeIntensityTitle.Size = new System.Drawing.Size(91, 13);
            this.relativeIntensityTitle.TabIndex = 5;
            this.relativeIntensityTitle.Text = "Relative Intensity:";
            // 
            // intensityTitle
            // 
            this.intensityTitle.AutoSize = true;
            this.intensityTitle.Location = new System.Drawing.Point(15, 74);
            this.intensityTitle.Name = "intensityTitle";
            this.intensityTitle.Size = new System.Drawing.Size(66, 13);
            this.intensityTitle.TabIndex = 4;
            this.intensityTitle.Text = "Intensity (%):";
            // 
            // energyTitle
            // 
            this.energyTitle.AutoSize = true;
            this.energyTitle.Location = new System.Drawing.Point(15, 47);
            this.energyTitle.Name = "energyTitle";
            this.energyTitle.Size = new System.Drawing.Size(71, 13);
            this.energyTitle.TabIndex = 2;
            this.energyTitle.Text = "Energy (keV):";
            // 
            // nuclideLabel
            // 
            this.nuclideLabel.AutoSize = true;
            this.nuclideLabel.Location = new System.Drawing.Point(114, 25);
            this.nuclideLabel.Name = "nuclideLabel";
            this.nuclideLabel.Size = new System.Drawing.Size(53, 13);
            this.nuclideLabel.TabIndex = 1;
            this.nuclideLabel.Text = "<nuclide>";
            // 
            // nuclideTitle
            // 
            this.nuclideTitle.AutoSize = true;
            this.nuclideTitle.Location = new System.Drawing.Point(15, 25);
            this.nuclideTitle.Name = "nuclideTitle";
            this.nuclideTitle.Size = new System.Drawing.Size(46, 13);
            this.nuclideTitle.TabIndex = 0;
            this.nuclideTitle.Text = "Nuclide:";
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(86, 167);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 1;
            this.saveButton.Text = "&Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(167, 167);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // EditEnergyLineForm
            // 
            this.AcceptButton = this.saveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(328, 202);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EditEnergyLineForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Energy Line";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
