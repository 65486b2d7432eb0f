namespace USBSpect
{
    partial class BatchExportForm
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
            this.pathLabel = new System.Windows.Forms.Label();
            this.pathText = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.typeLabel = new System.Windows.Forms.Label();
            this.typeCombo = new System.Windows.Forms.ComboBox();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameText = new System.Windows.Forms.TextBox();
            this.tagsLabel = new System.Windows.Forms.Label();
            this.tagButton1 = new System.Windows.Forms.Button();
            this.tagButton2 = new System.Windows.Forms.Button();
            this.tagButton3 = new System.Windows.Forms.Button();
            this.tagButton4 = new System.Windows.Forms.Button();
            this.tagButton5 = new System.Windows.Forms.Button();
            this.tagButton6 = new System.Windows.Forms.Button();
            this.tagButton7 = new System.Windows.Forms.Button();
            this.tagButton8 = new System.Windows.Forms.Button();
            this.exportButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pathLabel
            // 
            this.pathLabel.AutoSize = true;
            this.pathLabel.Location = new System.Drawing.Point(12, 15);
            this.pathLabel.Name = "pathLabel";
            this.pathLabel.Size = new System.Drawing.Size(46, 13);
            this.pathLabel.TabIndex = 0;
            this.pathLabel.Text = "Folder:";
            // 
            // pathText
            // 
            this.pathText.Location = new System.Drawing.Point(90, 12);
            this.pathText.Name = "pathText";
            this.pathText.Size = new System.Drawing.Size(290, 20);
            this.pathText.TabIndex = 1;
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(386, 10);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // typeLabel
            // 
            this.typeLabel.AutoSize = true;
            this.typeLabel.Location = new System.Drawing.Point(12, 41);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new System.Drawing.Size(64, 13);
            this.typeLabel.TabIndex = 3;
            this.typeLabel.Text = "File type:";
            // 
            // typeCombo
            // 
            this.typeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeCombo.FormattingEnabled = true;
            this.typeCombo.Items.AddRange(new object[] {
            "Spectrum file (*.spe)",
            "ANSI N42.42 file (*.n42)",
            "Text file (*.txt)"});
            this.typeCombo.Location = new System.Drawing.Point(90, 38);
            this.typeCombo.Name = "typeCombo";
            this.typeCombo.Size = new System.Drawing.Size(200, 21);
            this.typeCombo.TabIndex = 4;
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(12, 68);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(64, 13);
            this.nameLabel.TabIndex = 5;
            this.nameLabel.Text = "File name:";
            // 
            // nameText
            // 
            this.nameText.Location = new System.Drawing.Point(90, 65);
            this.nameText.Name = "nameText";
            this.nameText.Size = new System.Drawing.Size(371, 20);
            this.nameText.TabIndex = 6;
            this.nameText.Text = "[NAME] [DATE] [TIME]";
            // 
            // tagsLabel
            // 
            this.tagsLabel.AutoSize = true;
            this.tagsLabel.Location = new System.Drawing.Point(12, 96);
            this.tagsLabel.Name = "tagsLabel";
            this.tagsLabel.Size = new System.Drawing.Size(46, 13);
            this.tagsLabel.TabIndex = 7;
            this.tagsLabel.Text = "Insert:";
            // 
            // tagButton1
            // 
            this.tagButton1.Location = new System.Drawing.Point(90, 92);
            this.tagButton1.Name = "tagButton1";
            this.tagButton1.Size = new System.Drawing.Size(90, 23);
            this.tagButton1.TabIndex = 8;
            this.tagButton1.Tag = "[NAME]";
            this.tagButton1.Text = "[NAME]";
            this.tagButton1.UseVisualStyleBackColor = true;
            this.tagButton1.Click += new System.EventHandler(this.tagButton_Click);
            // 
            // tagButton2
            // 
            this.tagButton2.Location = new System.Drawing.Point(183, 92);
            this.tagButton2.Name = "tagButton2";
            this.tagButton2.Size = new System.Drawing.Size(90, 23);
            this.tagButton2.TabIndex = 9;
            this.tagButton2.Tag = "[DATE]";
            this.tagButton2.Text = "[DATE]";
            this.tagButton2.UseVisualStyleBackColor = true;
            this.tagButton2.Click += new System.EventHandler(this.tagButton_Click);
            // 
            // tagButton3
            // 
            this.tagButton3.Location = new System.Drawing.Point(276, 92);
            this.tagButton3.Name = "tagButton3";
            this.tagButton3.Size = new System.Drawing.Size(90, 23);
            this.tagButton3.TabIndex = 10;
            this.tagButton3.Tag = "[TIME]";
            this.tagButton3.Text = "[TIME]";
            this.tagButton3.UseVisualStyleBackColor = true;
            this.tagButton3.Click += new System.EventHandler(this.tagButton_Click);
            // 
            // tagButton4
            // 
            this.tagButton4.Location = new System.Drawing.Point(369, 92);
            this.tagButton4.Name = "tagButton4";
            this.tagButton4.Size = new System.Drawing.Size(90, 23);
            this.tagButton4.TabIndex = 11;
            this.tagButton4.Tag = "[CREATEDDATE]";
            this.tagButton4.Text = "[CREATEDDATE]";
            this.tagButton4.UseVisualStyleBackColor = true;
            this.tagButton4.Click += new System.EventHandler(this.tagButton_Click);
            // 
            // tagButton5
            // 
            this.tagButton5.Location = new System.Drawing.Point(90, 119);
            this.tagButton5.Name = "tagButton5";
            this.tagButton5.Size = new System.Drawing.Size(90, 23);
            this.tagButton5.TabIndex = 12;
            this.tagButton5.Tag = "[CREATEDTIME]";
            this.tagButton5.Text = "[CREATEDTIME]";
            this.tagButton5.UseVisualStyleBackColor = true;
            this.tagButton5.Click += new System.EventHandler(this.tagButton_Click);
            // 
            // tagButton6
            // 
            this.tagButton6.Location = new System.Drawing.Point(183, 119);
            this.tagButton6.Name = "tagButton6";
            this.tagButton6.Size = new System.Drawing.Size(90, 23);
            this.tagButton6.TabIndex = 13;
            this.tagButton6.Tag = "[SERIAL]";
            this.tagButton6.Text = "[SERIAL]";
            this.tagButton6.UseVisualStyleBackColor = true;
            this.tagButton6.Click += new System.EventHandler(this.tagButton_Click);
            // 
            // tagButton7
            // 
            this.tagButton7.Location = new System.Drawing.Point(276, 119);
            this.tagButton7.Name = "tagButton7";
            this.tagButton7.Size = new System.Drawing.Size(90, 23);
            this.tagButton7.TabIndex = 14;
            this.tagButton7.Tag = "[LIVETIME]";
            this.tagButton7.Text = "[LIVETIME]";
            this.tagButton7.UseVisualStyleBackColor = true;
            this.tagButton7.Click += new System.EventHandler(this.tagButton_Click);
            // 
            // tagButton8
            // 
            this.tagButton8.Location = new System.Drawing.Point(369, 119);
            this.tagButton8.Name = "tagButton8";
            this.tagButton8.Size = new System.Drawing.Size(90, 23);
            this.tagButton8.TabIndex = 15;
            this.tagButton8.Tag = "[REALTIME]";
            this.tagButton8.Text = "[REALTIME]";
            this.tagButton8.UseVisualStyleBackColor = true;
            this.tagButton8.Click += new System.EventHandler(this.tagButton_Click);
            // 
            // exportButton
            // 
            this.exportButton.Location = new System.Drawing.Point(305, 160);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(75, 23);
            this.exportButton.TabIndex = 16;
            this.exportButton.Text = "Export";
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(386, 160);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 17;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // BatchExportForm
            // 
            this.AcceptButton = this.exportButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(473, 195);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BatchExportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Batch Export";
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.exportButton);
            this.Controls.Add(this.tagButton8);
            this.Controls.Add(this.tagButton7);
            this.Controls.Add(this.tagButton6);
            this.Controls.Add(this.tagButton5);
            this.Controls.Add(this.tagButton4);
            this.Controls.Add(this.tagButton3);
            this.Controls.Add(this.tagButton2);
            this.Controls.Add(this.tagButton1);
            this.Controls.Add(this.tagsLabel);
            this.Controls.Add(this.nameText);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.typeCombo);
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.pathText);
            this.Controls.Add(this.pathLabel);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label pathLabel;
        private System.Windows.Forms.TextBox pathText;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.Label typeLabel;
        private System.Windows.Forms.ComboBox typeCombo;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameText;
        private System.Windows.Forms.Label tagsLabel;
        private System.Windows.Forms.Button tagButton1;
        private System.Windows.Forms.Button tagButton2;
        private System.Windows.Forms.Button tagButton3;
        private System.Windows.Forms.Button tagButton4;
        private System.Windows.Forms.Button tagButton5;
        private System.Windows.Forms.Button tagButton6;
        private System.Windows.Forms.Button tagButton7;
        private System.Windows.Forms.Button tagButton8;
        private System.Windows.Forms.Button exportButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
