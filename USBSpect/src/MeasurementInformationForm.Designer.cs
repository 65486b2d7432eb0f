namespace USBSpect
{
    partial class MeasurementInformationForm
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
            this.notesLabel = new System.Windows.Forms.Label();
            this.notesText = new System.Windows.Forms.TextBox();
            this.detailsList = new System.Windows.Forms.ListView();
            this.propertyColumn = new System.Windows.Forms.ColumnHeader();
            this.valueColumn = new System.Windows.Forms.ColumnHeader();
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
            this.nameText.Location = new System.Drawing.Point(70, 12);
            this.nameText.MaxLength = 255;
            this.nameText.Name = "nameText";
            this.nameText.Size = new System.Drawing.Size(322, 20);
            this.nameText.TabIndex = 1;
            // 
            // notesLabel
            // 
            this.notesLabel.AutoSize = true;
            this.notesLabel.Location = new System.Drawing.Point(12, 41);
            this.notesLabel.Name = "notesLabel";
            this.notesLabel.Size = new System.Drawing.Size(40, 13);
            this.notesLabel.TabIndex = 2;
            this.notesLabel.Text = "Notes:";
            // 
            // notesText
            // 
            this.notesText.Location = new System.Drawing.Point(70, 38);
            this.notesText.Multiline = true;
            this.notesText.Name = "notesText";
            this.notesText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.notesText.Size = new System.Drawing.Size(322, 60);
            this.notesText.TabIndex = 3;
            // 
            // detailsList
            // 
            this.detailsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.propertyColumn,
            this.valueColumn});
            this.detailsList.FullRowSelect = true;
            this.detailsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.detailsList.Location = new System.Drawing.Point(12, 106);
            this.detailsList.Name = "detailsList";
            this.detailsList.Size = new System.Drawing.Size(380, 180);
            this.detailsList.TabIndex = 4;
            this.detailsList.UseCompatibleStateImageBehavior = false;
            this.detailsList.View = System.Windows.Forms.View.Details;
            // 
            // propertyColumn
            // 
            this.propertyColumn.Text = "Property";
            this.propertyColumn.Width = 130;
            // 
            // valueColumn
            // 
            this.valueColumn.Text = "Value";
            this.valueColumn.Width = 240;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(236, 296);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(317, 296);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // MeasurementInformationForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(404, 331);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MeasurementInformationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Measurement Information";
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.detailsList);
            this.Controls.Add(this.notesText);
            this.Controls.Add(this.notesLabel);
            this.Controls.Add(this.nameText);
            this.Controls.Add(this.nameLabel);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameText;
        private System.Windows.Forms.Label notesLabel;
        private System.Windows.Forms.TextBox notesText;
        private System.Windows.Forms.ListView detailsList;
        private System.Windows.Forms.ColumnHeader propertyColumn;
        private System.Windows.Forms.ColumnHeader valueColumn;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
