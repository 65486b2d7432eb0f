namespace USBSpect.Controls
{
    partial class RateMonitorControl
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
            this.monitorsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // monitorsPanel
            // 
            this.monitorsPanel.AutoScroll = true;
            this.monitorsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.monitorsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.monitorsPanel.Location = new System.Drawing.Point(0, 0);
            this.monitorsPanel.Name = "monitorsPanel";
            this.monitorsPanel.Size = new System.Drawing.Size(600, 300);
            this.monitorsPanel.TabIndex = 0;
            this.monitorsPanel.WrapContents = false;
            this.monitorsPanel.Resize += new System.EventHandler(this.monitorsPanel_Resize);
            // 
            // RateMonitorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RateMonitorControl";
            this.Size = new System.Drawing.Size(600, 300);
            this.Controls.Add(this.monitorsPanel);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel monitorsPanel;
    }
}
