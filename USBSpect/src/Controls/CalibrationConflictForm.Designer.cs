namespace USBSpect.Controls
{
    partial class CalibrationConflictForm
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
            this.optionOneRadio = new System.Windows.Forms.RadioButton();
            this.optionTwoRadio = new System.Windows.Forms.RadioButton();
            this.applyButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // optionOneRadio
            // 
            this.optionOneRadio.AutoSize = true;
            this.optionOneRadio.Checked = true;
            this.optionOneRadio.Location = new System.Drawing.Point(39, 63);
            this.optionOneRadio.Name = "optionOneRadio";
            this.optionOneRadio.Size = new System.Drawing.Size(156, 17);
            this.optionOneRadio.TabIndex = 0;
            this.optionOneRadio.TabStop = true;
            this.optionOneRadio.Text = "Channel {0}, Energy {1}keV";
            this.optionOneRadio.UseVisualStyleBackColor = true;
            // 
            // optionTwoRadio
            // 
            this.optionTwoRadio.AutoSize = true;
            this.optionTwoRadio.Location = new System.Drawing.Point(39, 86);
            this.optionTwoRadio.Name = "optionTwoRadio";
            this.optionTwoRadio.Size = new System.Drawing.Size(155, 17);
            this.optionTwoRadio.TabIndex = 1;
            this.optionTwoRadio.TabStop = true;
            this.optionTwoRadio.Text = "Channel {0}, Energy {1)keV";
            this.optionTwoRadio.UseVisualStyleBackColor = true;
            // 
            // applyButton
            // 
            this.applyButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.applyButton.Location = new System.Drawing.Point(161, 119);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(75, 23);
            this.applyButton.TabIndex = 2;
            this.applyButton.Text = "Apply";
            this.applyButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(372, 47);
            this.label1.TabIndex = 3;
            this.label1.Text = "Duplicate calibration points found. Please choose the calibration point you would" +
                " like to keep:";
            // 
            // CalibrationConflictForm
            // 
            this.AcceptButton = this.applyButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 154);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.optionTwoRadio);
            this.Controls.Add(this.optionOneRadio);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalibrationConflictForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Duplicate Calibration Points";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton optionOneRadio;
        private System.Windows.Forms.RadioButton optionTwoRadio;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Label label1;
    }
}
