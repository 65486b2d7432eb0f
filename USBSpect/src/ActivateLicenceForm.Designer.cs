namespace USBSpect
{
    partial class ActivateLicenceForm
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
            this.introLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameText = new System.Windows.Forms.TextBox();
            this.organisationLabel = new System.Windows.Forms.Label();
            this.organisationText = new System.Windows.Forms.TextBox();
            this.keyLabel = new System.Windows.Forms.Label();
            this.keyText = new System.Windows.Forms.TextBox();
            this.resultLabel = new System.Windows.Forms.Label();
            this.activateButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // introLabel
            // 
            this.introLabel.Location = new System.Drawing.Point(12, 9);
            this.introLabel.Name = "introLabel";
            this.introLabel.Size = new System.Drawing.Size(380, 30);
            this.introLabel.TabIndex = 0;
            this.introLabel.Text = "Enter the licence key you received with your purchase. It is sent to the licence server for activation.";
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(12, 49);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(34, 13);
            this.nameLabel.TabIndex = 1;
            this.nameLabel.Text = "Name:";
            // 
            // nameText
            // 
            this.nameText.Location = new System.Drawing.Point(100, 46);
            this.nameText.Name = "nameText";
            this.nameText.Size = new System.Drawing.Size(292, 20);
            this.nameText.TabIndex = 2;
            // 
            // organisationLabel
            // 
            this.organisationLabel.AutoSize = true;
            this.organisationLabel.Location = new System.Drawing.Point(12, 75);
            this.organisationLabel.Name = "organisationLabel";
            this.organisationLabel.Size = new System.Drawing.Size(82, 13);
            this.organisationLabel.TabIndex = 3;
            this.organisationLabel.Text = "Organisation:";
            // 
            // organisationText
            // 
            this.organisationText.Location = new System.Drawing.Point(100, 72);
            this.organisationText.Name = "organisationText";
            this.organisationText.Size = new System.Drawing.Size(292, 20);
            this.organisationText.TabIndex = 4;
            // 
            // keyLabel
            // 
            this.keyLabel.AutoSize = true;
            this.keyLabel.Location = new System.Drawing.Point(12, 101);
            this.keyLabel.Name = "keyLabel";
            this.keyLabel.Size = new System.Drawing.Size(76, 13);
            this.keyLabel.TabIndex = 5;
            this.keyLabel.Text = "Licence key:";
            // 
            // keyText
            // 
            this.keyText.Location = new System.Drawing.Point(100, 98);
            this.keyText.Name = "keyText";
            this.keyText.Size = new System.Drawing.Size(292, 20);
            this.keyText.TabIndex = 6;
            // 
            // resultLabel
            // 
            this.resultLabel.Location = new System.Drawing.Point(12, 127);
            this.resultLabel.Name = "resultLabel";
            this.resultLabel.Size = new System.Drawing.Size(380, 30);
            this.resultLabel.TabIndex = 7;
            this.resultLabel.Text = "";
            // 
            // activateButton
            // 
            this.activateButton.Location = new System.Drawing.Point(236, 165);
            this.activateButton.Name = "activateButton";
            this.activateButton.Size = new System.Drawing.Size(75, 23);
            this.activateButton.TabIndex = 8;
            this.activateButton.Text = "Activate";
            this.activateButton.UseVisualStyleBackColor = true;
            this.activateButton.Click += new System.EventHandler(this.activateButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(317, 165);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "Close";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ActivateLicenceForm
            // 
            this.AcceptButton = this.activateButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(404, 200);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivateLicenceForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Activate Licence";
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.activateButton);
            this.Controls.Add(this.resultLabel);
            this.Controls.Add(this.keyText);
            this.Controls.Add(this.keyLabel);
            this.Controls.Add(this.organisationText);
            this.Controls.Add(this.organisationLabel);
            this.Controls.Add(this.nameText);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.introLabel);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label introLabel;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameText;
        private System.Windows.Forms.Label organisationLabel;
        private System.Windows.Forms.TextBox organisationText;
        private System.Windows.Forms.Label keyLabel;
        private System.Windows.Forms.TextBox keyText;
        private System.Windows.Forms.Label resultLabel;
        private System.Windows.Forms.Button activateButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
