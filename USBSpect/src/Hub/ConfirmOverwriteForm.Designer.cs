namespace USBSpect.Hub
{
    partial class ConfirmOverwriteForm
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
            this.questionLabel = new System.Windows.Forms.Label();
            this.existingTitleLabel = new System.Windows.Forms.Label();
            this.existingDateLabel = new System.Windows.Forms.Label();
            this.importTitleLabel = new System.Windows.Forms.Label();
            this.importDateLabel = new System.Windows.Forms.Label();
            this.newerLabel = new System.Windows.Forms.Label();
            this.applyToAllCheck = new System.Windows.Forms.CheckBox();
            this.overwriteButton = new System.Windows.Forms.Button();
            this.skipButton = new System.Windows.Forms.Button();
            this.abortButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // questionLabel
            // 
            this.questionLabel.Location = new System.Drawing.Point(12, 12);
            this.questionLabel.Name = "questionLabel";
            this.questionLabel.Size = new System.Drawing.Size(360, 30);
            this.questionLabel.TabIndex = 0;
            this.questionLabel.Text = "This measurement is already in the database. Overwrite it with the imported one?";
            // 
            // existingTitleLabel
            // 
            this.existingTitleLabel.AutoSize = true;
            this.existingTitleLabel.Location = new System.Drawing.Point(12, 50);
            this.existingTitleLabel.Name = "existingTitleLabel";
            this.existingTitleLabel.Size = new System.Drawing.Size(160, 13);
            this.existingTitleLabel.TabIndex = 1;
            this.existingTitleLabel.Text = "In the database, modified:";
            // 
            // existingDateLabel
            // 
            this.existingDateLabel.AutoSize = true;
            this.existingDateLabel.Location = new System.Drawing.Point(170, 50);
            this.existingDateLabel.Name = "existingDateLabel";
            this.existingDateLabel.Size = new System.Drawing.Size(10, 13);
            this.existingDateLabel.TabIndex = 2;
            this.existingDateLabel.Text = "-";
            // 
            // importTitleLabel
            // 
            this.importTitleLabel.AutoSize = true;
            this.importTitleLabel.Location = new System.Drawing.Point(12, 70);
            this.importTitleLabel.Name = "importTitleLabel";
            this.importTitleLabel.Size = new System.Drawing.Size(118, 13);
            this.importTitleLabel.TabIndex = 3;
            this.importTitleLabel.Text = "Imported, modified:";
            // 
            // importDateLabel
            // 
            this.importDateLabel.AutoSize = true;
            this.importDateLabel.Location = new System.Drawing.Point(170, 70);
            this.importDateLabel.Name = "importDateLabel";
            this.importDateLabel.Size = new System.Drawing.Size(10, 13);
            this.importDateLabel.TabIndex = 4;
            this.importDateLabel.Text = "-";
            // 
            // newerLabel
            // 
            this.newerLabel.AutoSize = true;
            this.newerLabel.Location = new System.Drawing.Point(12, 92);
            this.newerLabel.Name = "newerLabel";
            this.newerLabel.Size = new System.Drawing.Size(4, 13);
            this.newerLabel.TabIndex = 5;
            this.newerLabel.Text = "";
            // 
            // applyToAllCheck
            // 
            this.applyToAllCheck.AutoSize = true;
            this.applyToAllCheck.Location = new System.Drawing.Point(12, 116);
            this.applyToAllCheck.Name = "applyToAllCheck";
            this.applyToAllCheck.Size = new System.Drawing.Size(215, 17);
            this.applyToAllCheck.TabIndex = 6;
            this.applyToAllCheck.Text = "Do this for all remaining measurements";
            this.applyToAllCheck.UseVisualStyleBackColor = true;
            // 
            // overwriteButton
            // 
            this.overwriteButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.overwriteButton.Location = new System.Drawing.Point(135, 145);
            this.overwriteButton.Name = "overwriteButton";
            this.overwriteButton.Size = new System.Drawing.Size(75, 23);
            this.overwriteButton.TabIndex = 7;
            this.overwriteButton.Text = "Overwrite";
            this.overwriteButton.UseVisualStyleBackColor = true;
            // 
            // skipButton
            // 
            this.skipButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.skipButton.Location = new System.Drawing.Point(216, 145);
            this.skipButton.Name = "skipButton";
            this.skipButton.Size = new System.Drawing.Size(75, 23);
            this.skipButton.TabIndex = 8;
            this.skipButton.Text = "Skip";
            this.skipButton.UseVisualStyleBackColor = true;
            // 
            // abortButton
            // 
            this.abortButton.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.abortButton.Location = new System.Drawing.Point(297, 145);
            this.abortButton.Name = "abortButton";
            this.abortButton.Size = new System.Drawing.Size(75, 23);
            this.abortButton.TabIndex = 9;
            this.abortButton.Text = "Stop Import";
            this.abortButton.UseVisualStyleBackColor = true;
            // 
            // ConfirmOverwriteForm
            // 
            this.AcceptButton = this.overwriteButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.skipButton;
            this.ClientSize = new System.Drawing.Size(384, 180);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmOverwriteForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Measurement Already Imported";
            this.Controls.Add(this.abortButton);
            this.Controls.Add(this.skipButton);
            this.Controls.Add(this.overwriteButton);
            this.Controls.Add(this.applyToAllCheck);
            this.Controls.Add(this.newerLabel);
            this.Controls.Add(this.importDateLabel);
            this.Controls.Add(this.importTitleLabel);
            this.Controls.Add(this.existingDateLabel);
            this.Controls.Add(this.existingTitleLabel);
            this.Controls.Add(this.questionLabel);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label questionLabel;
        private System.Windows.Forms.Label existingTitleLabel;
        private System.Windows.Forms.Label existingDateLabel;
        private System.Windows.Forms.Label importTitleLabel;
        private System.Windows.Forms.Label importDateLabel;
        private System.Windows.Forms.Label newerLabel;
        private System.Windows.Forms.CheckBox applyToAllCheck;
        private System.Windows.Forms.Button overwriteButton;
        private System.Windows.Forms.Button skipButton;
        private System.Windows.Forms.Button abortButton;
    }
}
