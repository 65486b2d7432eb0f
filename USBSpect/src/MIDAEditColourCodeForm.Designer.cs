namespace USBSpect
{
    partial class MIDAEditColourCodeForm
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
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameText = new System.Windows.Forms.TextBox();
            this.airborneActivityLabel = new System.Windows.Forms.Label();
            this.airborneActivityNumeric = new USBSpect.Controls.NumericTextBox();
            this.evacuationERLLabel = new System.Windows.Forms.Label();
            this.evacuationERLNumeric = new USBSpect.Controls.NumericTextBox();
            this.colourLabel = new System.Windows.Forms.Label();
            this.colourPanel = new System.Windows.Forms.Panel();
            this.colourButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(12, 15);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(34, 13);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Name:";
            // 
            // nameText
            // 
            this.nameText.Location = new System.Drawing.Point(170, 12);
            this.nameText.Name = "nameText";
            this.nameText.Size = new System.Drawing.Size(160, 20);
            this.nameText.TabIndex = 1;
            // 
            // airborneActivityLabel
            // 
            this.airborneActivityLabel.AutoSize = true;
            this.airborneActivityLabel.Location = new System.Drawing.Point(12, 41);
            this.airborneActivityLabel.Name = "airborneActivityLabel";
            this.airborneActivityLabel.Size = new System.Drawing.Size(172, 13);
            this.airborneActivityLabel.TabIndex = 2;
            this.airborneActivityLabel.Text = "Airborne activity threshold:";
            // 
            // airborneActivityNumeric
            // 
            this.airborneActivityNumeric.DecimalPlaces = 15;
            this.airborneActivityNumeric.Location = new System.Drawing.Point(170, 38);
            this.airborneActivityNumeric.MaxValue = 1E+12D;
            this.airborneActivityNumeric.MinValue = 0D;
            this.airborneActivityNumeric.Name = "airborneActivityNumeric";
            this.airborneActivityNumeric.Size = new System.Drawing.Size(120, 20);
            this.airborneActivityNumeric.StringFormat = "G6";
            this.airborneActivityNumeric.TabIndex = 3;
            this.airborneActivityNumeric.Value = 0D;
            // 
            // evacuationERLLabel
            // 
            this.evacuationERLLabel.AutoSize = true;
            this.evacuationERLLabel.Location = new System.Drawing.Point(12, 67);
            this.evacuationERLLabel.Name = "evacuationERLLabel";
            this.evacuationERLLabel.Size = new System.Drawing.Size(154, 13);
            this.evacuationERLLabel.TabIndex = 4;
            this.evacuationERLLabel.Text = "Evacuation ERL threshold:";
            // 
            // evacuationERLNumeric
            // 
            this.evacuationERLNumeric.DecimalPlaces = 15;
            this.evacuationERLNumeric.Location = new System.Drawing.Point(170, 64);
            this.evacuationERLNumeric.MaxValue = 1E+12D;
            this.evacuationERLNumeric.MinValue = 0D;
            this.evacuationERLNumeric.Name = "evacuationERLNumeric";
            this.evacuationERLNumeric.Size = new System.Drawing.Size(120, 20);
            this.evacuationERLNumeric.StringFormat = "G6";
            this.evacuationERLNumeric.TabIndex = 5;
            this.evacuationERLNumeric.Value = 0D;
            // 
            // colourLabel
            // 
            this.colourLabel.AutoSize = true;
            this.colourLabel.Location = new System.Drawing.Point(12, 95);
            this.colourLabel.Name = "colourLabel";
            this.colourLabel.Size = new System.Drawing.Size(46, 13);
            this.colourLabel.TabIndex = 6;
            this.colourLabel.Text = "Colour:";
            // 
            // colourPanel
            // 
            this.colourPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colourPanel.Location = new System.Drawing.Point(170, 92);
            this.colourPanel.Name = "colourPanel";
            this.colourPanel.Size = new System.Drawing.Size(40, 20);
            this.colourPanel.TabIndex = 7;
            // 
            // colourButton
            // 
            this.colourButton.Location = new System.Drawing.Point(216, 90);
            this.colourButton.Name = "colourButton";
            this.colourButton.Size = new System.Drawing.Size(75, 23);
            this.colourButton.TabIndex = 8;
            this.colourButton.Text = "Choose...";
            this.colourButton.UseVisualStyleBackColor = true;
            this.colourButton.Click += new System.EventHandler(this.colourButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(174, 126);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 9;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(255, 126);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 10;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // MIDAEditColourCodeForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(342, 161);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MIDAEditColourCodeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Colour Code";
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.colourButton);
            this.Controls.Add(this.colourPanel);
            this.Controls.Add(this.colourLabel);
            this.Controls.Add(this.evacuationERLNumeric);
            this.Controls.Add(this.evacuationERLLabel);
            this.Controls.Add(this.airborneActivityNumeric);
            this.Controls.Add(this.airborneActivityLabel);
            this.Controls.Add(this.nameText);
            this.Controls.Add(this.nameLabel);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameText;
        private System.Windows.Forms.Label airborneActivityLabel;
        private USBSpect.Controls.NumericTextBox airborneActivityNumeric;
        private System.Windows.Forms.Label evacuationERLLabel;
        private USBSpect.Controls.NumericTextBox evacuationERLNumeric;
        private System.Windows.Forms.Label colourLabel;
        private System.Windows.Forms.Panel colourPanel;
        private System.Windows.Forms.Button colourButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
