namespace SQLInstaller
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel progressPanel;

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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.progressPanel = new System.Windows.Forms.Panel();
            this.progress = new System.Windows.Forms.ProgressBar();
            this.statusLabel = new System.Windows.Forms.Label();
            this.nextButton = new System.Windows.Forms.Button();
            this.logoPicture = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.completePanel = new System.Windows.Forms.Panel();
            this.messageText = new System.Windows.Forms.TextBox();
            this.messageTitleText = new System.Windows.Forms.Label();
            this.progressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).BeginInit();
            this.completePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressPanel
            // 
            this.progressPanel.Controls.Add(this.progress);
            this.progressPanel.Controls.Add(this.statusLabel);
            this.progressPanel.Location = new System.Drawing.Point(14, 91);
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Size = new System.Drawing.Size(540, 225);
            this.progressPanel.TabIndex = 0;
            // 
            // progress
            // 
            this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progress.Location = new System.Drawing.Point(16, 62);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(508, 23);
            this.progress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progress.TabIndex = 3;
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(12, 20); 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(189, 13);
            this.statusLabel.TabIndex = 2;
            this.statusLabel.Text = "Installing Microsoft SQL 2014 LocalDB";
            // 
            // nextButton
            // 
            this.nextButton.Location = new System.Drawing.Point(477, 322);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(75, 23);
            this.nextButton.TabIndex = 3;
            this.nextButton.Text = "&Finish";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // logoPicture
            // 
            this.logoPicture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logoPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.logoPicture.Image = global::SQLInstaller.Properties.Resources.Banner;
            this.logoPicture.Location = new System.Drawing.Point(-2, 0);
            this.logoPicture.Name = "logoPicture";
            this.logoPicture.Size = new System.Drawing.Size(568, 82);
            this.logoPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.logoPicture.TabIndex = 5;
            this.logoPicture.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(9, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(238, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Spectrometer Dependencies";
            // 
            // completePanel
            // 
            this.completePanel.Controls.Add(this.messageText);
            this.completePanel.Controls.Add(this.messageTitleText);
            this.completePanel.Location = new System.Drawing.Point(10, 91);
            this.completePanel.Name = "completePanel";
            this.completePanel.Size = new System.Drawing.Size(540, 225);
            this.completePanel.TabIndex = 6;
            // 
            // messageText
            // 
            this.messageText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.messageText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.messageText.Location = new System.Drawing.Point(16, 46);
            this.messageText.Multiline = true;
            this.messageText.Name = "messageText";
            this.messageText.ReadOnly = true;
            this.messageText.Size = new System.Drawing.Size(506, 123);
            this.messageText.TabIndex = 1;
            this.messageText.TabStop = false;
            this.messageText.Text = "Message";
            // 
            // messageTitleText
            // 
            this.messageTitleText.AutoSize = true;
            this.messageTitleText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.messageTitleText.Location = new System.Drawing.Point(14, 17);
            this.messageTitleText.Name = "messageTitleText";
            this.messageTitleText.Size = new System.Drawing.Size(32, 13);
            this.messageTitleText.TabIndex = 0;
            this.messageTitleText.Text = "Title";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(564, 355);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.logoPicture);
            this.Controls.Add(this.progressPanel);
            this.Controls.Add(this.completePanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "Database Installation";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.progressPanel.ResumeLayout(false);
            this.progressPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).EndInit();
            this.completePanel.ResumeLayout(false);
            this.completePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ProgressBar progress;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.PictureBox logoPicture;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel completePanel;
        private System.Windows.Forms.TextBox messageText;
        private System.Windows.Forms.Label messageTitleText;
    }
}
