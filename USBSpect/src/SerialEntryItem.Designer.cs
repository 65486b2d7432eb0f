namespace USBSpect
{
    partial class SerialEntryItem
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.deviceLabel = new System.Windows.Forms.Label();
            this.serialCombo = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // deviceLabel
            // 
            this.deviceLabel.AutoEllipsis = true;
            this.deviceLabel.Location = new System.Drawing.Point(3, 6);
            this.deviceLabel.Name = "deviceLabel";
            this.deviceLabel.Size = new System.Drawing.Size(150, 13);
            this.deviceLabel.TabIndex = 0;
            this.deviceLabel.Text = "<device>";
            // 
            // serialCombo
            // 
            this.serialCombo.FormattingEnabled = true;
            this.serialCombo.Location = new System.Drawing.Point(159, 3);
            this.serialCombo.Name = "serialCombo";
            this.serialCombo.Size = new System.Drawing.Size(180, 21);
            this.serialCombo.TabIndex = 1;
            this.serialCombo.TextChanged += new System.EventHandler(this.serialCombo_TextChanged);
            this.serialCombo.SelectedIndexChanged += new System.EventHandler(this.serialCombo_TextChanged);
            // 
            // SerialEntryItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SerialEntryItem";
            this.Size = new System.Drawing.Size(345, 28);
            this.Controls.Add(this.serialCombo);
            this.Controls.Add(this.deviceLabel);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label deviceLabel;
        private System.Windows.Forms.ComboBox serialCombo;
    }
}
